/*
 * Applies overrides from an XML configuration string to the live scanner settings reached through
 * EverNextRef, working through the document one reader node at a time. Only elements whose own
 * Override attribute parses as true are acted on, plus end tags while a print-font block is open.
 * Container elements record which MICR, image, snippet or print-area block later keys belong to
 * (parent) and which section they sit in (parentindex: checks, rigid or full page), and most keys
 * take effect only in the checks section. Some keys depend on keys read earlier in the same
 * string, such as ENABLED before FORMAT and PRINTINGENABLED before PRINTTYPE. Print-font values
 * are gathered in local variables and turned into a font only when the PRINTFONT end tag arrives.
 */
#region Using
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Xml;

using System.Diagnostics;
using Eldalix.VisionAPI;
#endregion

namespace Eldalix.EverestAPI
{
	#region Old Everest Code~

	/// <summary>
	/// Summary description for MyHttpServer.
	/// </summary>
	public partial class MyHttpServer : HttpServer
	{
		/// <summary>
		/// Walks xmldata with a forward-only XmlTextReader. For each overridden element it reads
		/// the element's text with ReadString and writes the parsed value into EverNextRef or
		/// EverNextRef.CurrentDeviceParameters. Nothing is returned: the result is the changed
		/// shared state, and settings applied before a failure stay applied. Most keys catch their
		/// own parse errors and either fall back to a fixed default or keep the previous setting. A
		/// malformed document, or a key parsed outside any try block, throws out of the method and
		/// leaves the remaining keys unread.
		/// </summary>
		public void ParseXMLConfigurationInputChecksOverride(string xmldata)
		{
			System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entering method.");
			// The reader works over an in-memory StringReader, so the whole configuration must
			// already be in xmldata. A null string makes the StringReader constructor throw before
			// any setting changes.
			XmlTextReader xr = new XmlTextReader(new StringReader(xmldata));

			// Name of the last overridden container element: "MICR", an image, a snippet or a
			// print area. Keys that depend on a container dispatch on this value. A key that
			// appears after a container not itself marked Override is therefore routed to
			// whichever container was recorded before it. While the value is still the initial
			// empty string, no container-dependent case matches, and the key is dropped.
			string parent = "";
			// Section selector set by the CHECKS (0), RIGID (1) and FULLPAGE (2) elements. It
			// starts at 0, so keys read before any section element count as checks settings.
			// Almost every image, snippet, print, pocket and franking key is applied only while it
			// is 0. Under RIGID or FULLPAGE those cases break before reading, and the text node
			// they leave behind is ignored by the loop because it has no attributes.
			int parentindex = 0;
			// Family name, size and style for each print area's font are kept here across loop
			// iterations. They are combined into a System.Drawing.Font only at the PRINTFONT end
			// tag. An area that never gets an overridden FONTFAMILY is built with the empty family
			// name.
			string printareastring1 = "";
			// Sizes start at 10 points when no FONTSIZE override is given. A FONTSIZE value that
			// int.Parse rejects sets 12 instead, so a missing size and a malformed size produce
			// different fonts.
			int printareafont1 = 10;
			// Styles start as Regular and are only ever widened by a bitwise OR with Bold, Italic
			// or Underline. Nothing in the method removes a flag once it is set, so a later false
			// value for FONTBOLD leaves an earlier true in place for the rest of the call.
			System.Drawing.FontStyle printareastyle1 = FontStyle.Regular;
			string printareastring2 = "";
			int printareafont2 = 10;
			System.Drawing.FontStyle printareastyle2 = FontStyle.Regular;
			string printareastring3 = "";
			int printareafont3 = 10;
			System.Drawing.FontStyle printareastyle3 = FontStyle.Regular;
			string printareastring4 = "";
			System.Drawing.FontStyle printareastyle4 = FontStyle.Regular;
			// In order, these record that FRONTIMAGE1, FRONTIMAGE2, REARIMAGE1 and REARIMAGE2 were
			// enabled in the checks section during this call. In back-compatible mode a FORMAT key
			// for an image is applied only if its flag is already set. ENABLED must therefore come
			// before FORMAT for that image in the document.
			bool useprintarea1 = false;
			bool useprintarea2 = false;
			bool useprintarea3 = false;
			bool useprintarea4 = false;

			// Stays true until the first accepted EXCEPTION key. That key replaces
			// EverNextRef.PocketExceptions with a new list and clears this flag. The document's
			// exception values therefore replace any list set earlier, while the later EXCEPTION
			// keys in the same call append to the new list.
			bool allowOverride = true;

			// Set when an overridden PRINTFONT element opens under CHECKS, so that the end tags
			// inside it reach the branch below, which builds the print font at PRINTFONT's own.
			bool printfontoverride = false;

			// Each Read advances to the next node of any kind: element, text, whitespace or end
			// tag. Nodes without an Override attribute fail the test below and are ignored. This
			// includes the text nodes left behind when a case breaks without calling ReadString.
			while (xr.Read())
			{
				// Reset for every node so that one overridden element does not mark the nodes
				// after it.
				bool OverrideIDE = false;

				try
				{
					// GetAttribute returns null when an element has other attributes but no
					// Override attribute; bool.Parse then throws and the catch clears the flag.
					// bool.Parse accepts true or false in any letter case, with surrounding
					// whitespace, so Override=" TRUE " counts while "1" or "yes" do not. The
					// attribute name itself must match case exactly.
					if (xr.AttributeCount > 0)
					{
						OverrideIDE = bool.Parse(xr.GetAttribute("Override"));
					}
				}
				catch
				{
					OverrideIDE = false;
				}

				// End tags carry no attributes, so OverrideIDE is false for them. The second
				// condition is the only way an end tag gets through, and only while a print-font
				// block opened under CHECKS is still open. Any other end tag is dropped here.
				if (OverrideIDE || (printfontoverride && xr.NodeType == XmlNodeType.EndElement))
				{
					// Start elements go to the key switch. End tags that passed the test above go
					// to the PRINTFONT branch at the bottom of the loop.
					if (xr.NodeType != XmlNodeType.EndElement)
					{
						// Element names are upper-cased before matching, so tags match in any
						// letter case, and a literal case label only matches if it is written in
						// upper case. Names that match no label are read past without effect.
						switch (xr.Name.ToString().ToUpper())
						{
							//Configuration file keys
							case EverestXMLProperties.ONEDOCMODE:
							// An empty value leaves OneDocMode unchanged. A non-empty value goes
							// to bool.Parse with no surrounding catch, so any text other than true
							// or false throws out of the method and the remaining keys are not
							// read.
							string strOneDocMode = xr.ReadString();
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved OneDocMode.  Value: " + strOneDocMode);
							if (strOneDocMode != "")
							{
								bool boOneDocMode = bool.Parse(strOneDocMode);
								EverNextRef.CurrentDeviceParameters.OneDocMode = boOneDocMode;
							}
							break;

							case EverestXMLProperties.FEEDINGMODE:
							// HOPPER, compared case-insensitively, selects Standard feeding,
							// except on an iDeal device, which is given Continuous instead. Any
							// other non-empty text selects Continuous. For example, "hopper" on a
							// non-iDeal device gives Standard, and "manual" on any device gives
							// Continuous. An empty value leaves FeedMode as it was.
							string strFeedMode = xr.ReadString();
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved FeedingMode.  Value: " + strFeedMode);
							if (strFeedMode != "")
							{
								if (strFeedMode.ToUpper() == "HOPPER")
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: Feed mode");
										EverNextRef.CurrentDeviceParameters.FeedMode = FeedingMode.Continuous;
									}
									else
									{
										EverNextRef.CurrentDeviceParameters.FeedMode = FeedingMode.Standard;
									}
								}
								else
								{
									EverNextRef.CurrentDeviceParameters.FeedMode = FeedingMode.Continuous;
								}
							}
							break;

							case EverestXMLProperties.HANDDROPDELAY:
							// Both an empty value and text that int.Parse rejects set the delay to
							// 100. Rejected text includes words and numbers outside the int range.
							// Only a valid integer, negative ones included, is stored as given.
							string strHandDropDelay = xr.ReadString();
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved HandDropDelay.  Value: " + strHandDropDelay);
							if (strHandDropDelay != "")
							{
								try
								{
									EverNextRef.HandDropDelay = int.Parse(strHandDropDelay);
								}
								catch
								{
									EverNextRef.HandDropDelay = 100;
								}
							}
							else
							{
								EverNextRef.HandDropDelay = 100;
							}
							break;

							case EverestXMLProperties.USEADVANCEDOPTIONS:
							string strAdvancedOptions = xr.ReadString();
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved AdvancedOptions.  Value: " + strAdvancedOptions);
							try
							{
								bool.Parse(strAdvancedOptions);
							}
							catch
							{
							}
							finally
							{
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Advanced parameters: FALSE");
							}
							break;

							case EverestXMLProperties.MICR: 
							// Stores the literal "MICR" as the container. The FONT, SPACES and
							// ENABLED keys test for that literal. parentindex is not changed, and
							// none of the MICR keys check it, so MICR settings apply in whichever
							// section is current.
							parent = "MICR";
							break;

							case EverestXMLProperties.FONT:
							// Applied only while the last container was MICR; elsewhere the
							// element is skipped and its text is ignored. The value is matched
							// exactly, without upper-casing or trimming, so "e13b" matches no case
							// and MicrFont keeps its previous value.
							if (parent == "MICR")
							{
								string strMicrFont = xr.ReadString();
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved MICRFont.  Value: " + strMicrFont);
								switch (strMicrFont)
								{
									case "AUTO":
									EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.Autodetect;
									break;
									// Each OCR-suffixed name is stored as its plain counterpart
									// and a notice is logged. For example, E13BOCR becomes E13B
									// and CMC7OCR becomes CMC7.
									case "AUTOOCR":
									EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.Autodetect;
									System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, MethodBase.GetCurrentMethod().Name) + "MICR font was set to a +OCR font.  These fonts are not available on X-base platforms.  The MICR font will be automatically set the non-OCR version of the font.");
									break;
									case "CMC7":
									EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.CMC7;
									break;
									case "CMC7OCR":
									EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.CMC7;
									System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, MethodBase.GetCurrentMethod().Name) + "MICR font was set to a +OCR font.  These fonts are not available on X-base platforms.  The MICR font will be automatically set the non-OCR version of the font.");
									break;
									case "E13B":
									EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.E13B;
									break;
									case "E13BOCR":
									EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.E13B;
									System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, MethodBase.GetCurrentMethod().Name) + "MICR font was set to a +OCR font.  These fonts are not available on X-base platforms.  The MICR font will be automatically set the non-OCR version of the font.");
									break;
								}
							}
							break;

							case EverestXMLProperties.SPACES:
							// Applied only under a MICR container. The value is upper-cased before
							// matching, so "all" and "None" are accepted. Any other text,
							// including an empty value, sets MicrSpace.Default rather than keeping
							// the previous setting.
							if (parent == "MICR")
							{
								string strMicrSpaces = xr.ReadString();
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved MICRSpaces.  Value: " + strMicrSpaces);
								switch (strMicrSpaces.ToUpper())
								{
									case "ALL":
									EverNextRef.CurrentDeviceParameters.MicrSpaces = MicrSpace.All;
									break;
									case "NONE":
									EverNextRef.CurrentDeviceParameters.MicrSpaces = MicrSpace.None;
									break;
									default:
									EverNextRef.CurrentDeviceParameters.MicrSpaces = MicrSpace.Default;
									break;
								}
							}
							break;

							case EverestXMLProperties.REJECTSYMBOL:
							// Not tied to a container or section. Only the first character after
							// trimming is kept: "  ?x" stores '?'. A blank or whitespace-only
							// value leaves the symbol unchanged.
							string strRejectSymbol = xr.ReadString();
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved MICR reject symol.  Value: " + strRejectSymbol);
							if (strRejectSymbol.Trim().Length > 0)
							{
								// The length test above guarantees that the trimmed text has at
								// least one character, so Substring(0, 1) cannot fail here.
								char[] c = strRejectSymbol.Trim().Substring(0, 1).ToCharArray();
								EverNextRef.CurrentDeviceParameters.RejectSymol = c[0];
							}
							break;

							// The three section elements set parentindex but leave parent alone.
							// Until a new container element appears, child keys still target the
							// container seen before the section changed, now gated by the new
							// section value.
							case EverestXMLProperties.CHECKS: 
							parentindex = 0;
							break;

							case EverestXMLProperties.RIGID:
							// RIGID and FULLPAGE only move parentindex away from 0. Nothing in
							// this method applies keys specifically to those sections, so
							// overrides inside them are skipped by the checks-section gates below,
							// apart from the keys that have no gate.
							parentindex = 1;
							break;

							case EverestXMLProperties.FULLPAGE:
							parentindex = 2;
							break;

							case EverestXMLProperties.FRONTIMAGE1:
							// Each image container stores its own constant as parent. ENABLED,
							// FORMAT, RESOLUTION, THRESHOLD, PAGING and COLORDEPTH then compare
							// parent against these same constants to choose ImagePropertiesFront1,
							// Front2, Rear1 or Rear2.
							parent = EverestXMLProperties.FRONTIMAGE1; 
							break;

							case EverestXMLProperties.FRONTIMAGE2:
							parent = EverestXMLProperties.FRONTIMAGE2; break;

							case EverestXMLProperties.REARIMAGE1:
							parent = EverestXMLProperties.REARIMAGE1; break;

							case EverestXMLProperties.REARIMAGE2:
							parent = EverestXMLProperties.REARIMAGE2; break;

							// The ten snippet containers map one-based names onto zero-based
							// slots: SNIPPET1 to SnippetProperties0, up to SNIPPET10 to
							// SnippetProperties9. The OCR keys use CheckSnippet1 through
							// CheckSnippet10 members with the same numbers as the container names.
							case EverestXMLProperties.SNIPPET1:
							parent = EverestXMLProperties.SNIPPET1; break;

							case EverestXMLProperties.SNIPPET2:
							parent = EverestXMLProperties.SNIPPET2; break;

							case EverestXMLProperties.SNIPPET3:
							parent = EverestXMLProperties.SNIPPET3; break;

							case EverestXMLProperties.SNIPPET4:
							parent = EverestXMLProperties.SNIPPET4; break;

							case EverestXMLProperties.SNIPPET5:
							parent = EverestXMLProperties.SNIPPET5; break;

							case EverestXMLProperties.SNIPPET6:
							parent = EverestXMLProperties.SNIPPET6; break;

							case EverestXMLProperties.SNIPPET7:
							parent = EverestXMLProperties.SNIPPET7; break;

							case EverestXMLProperties.SNIPPET8:
							parent = EverestXMLProperties.SNIPPET8; break;

							case EverestXMLProperties.SNIPPET9:
							parent = EverestXMLProperties.SNIPPET9; break;

							case EverestXMLProperties.SNIPPET10:
							parent = EverestXMLProperties.SNIPPET10; break;

							// Print-area containers route ENABLED, PRINTINGENABLED, PRINTTYPE,
							// position, font, text, sequence and image keys. Area 1 uses the
							// unnumbered EverNextRef members such as PrintEnabled, PrintString and
							// PrintFont, plus CurrentDeviceParameters.EnablePrint. Areas 2 to 4
							// use the PrintAreaN members.
							case EverestXMLProperties.PRINTAREA1:
							parent = EverestXMLProperties.PRINTAREA1; break;

							case EverestXMLProperties.PRINTAREA2:
							parent = EverestXMLProperties.PRINTAREA2; break;

							case EverestXMLProperties.PRINTAREA3:
							parent = EverestXMLProperties.PRINTAREA3; break;

							case EverestXMLProperties.PRINTAREA4:
							parent = EverestXMLProperties.PRINTAREA4; break;

							case EverestXMLProperties.ENABLED:
							// One element name serves every container. The text is first turned
							// into a bool, then parent decides what that bool switches. In both
							// syntaxes an empty or malformed value counts as disabled.
							string strChecksItemEnabled = xr.ReadString();
							bool boChecksItemEnabled = false;
							// The back-compatible syntax takes the words true and false, so "1"
							// counts as disabled here.
							if (EverNextRef.BackCompatEnabled == true)
							{
								try
								{
									boChecksItemEnabled = bool.Parse(strChecksItemEnabled);
								}
								catch
								{
									boChecksItemEnabled = false;
								}
							}
							else //!BackCompatEnabled - use new syntax for boolean evaluation
							{
								// The newer syntax enables only on the integer 1. "1" gives true,
								// while "0", "2", "true" and an empty value all give false.
								int iChecksItemEnabled = 0;
								try
								{
									iChecksItemEnabled = int.Parse(strChecksItemEnabled);
								}
								catch
								{
									iChecksItemEnabled = 0;
								}
								if (iChecksItemEnabled == 1)
								{
									boChecksItemEnabled = true;
								}
								else 
								{
									boChecksItemEnabled = false;
								}
							}

							// MICR is switched in any section. Images and snippets change only
							// when parentindex is 0, and print areas return early outside the
							// checks section. The log lines for images and snippets run even when
							// nothing was changed.
							switch (parent)
							{
								case "MICR":
								EverNextRef.CurrentDeviceParameters.EnableMicr = boChecksItemEnabled;
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved MICREnabled.  Value: " + boChecksItemEnabled.ToString());
								break;
								case EverestXMLProperties.FRONTIMAGE1:
								// Disabling an image under CHECKS rewrites it to fixed settings:
								// bitonal format, colour depth 256, simplex paging, 200 dpi and
								// threshold 0. This overwrites any resolution, paging, depth or
								// threshold keys read earlier for that image, though keys of those
								// kinds that come after ENABLED still apply.
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format = ImageFormat.Bitonal;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.ColorDepth = 256;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Paging = ImagePaging.Simplex;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Resolution = ImageResolution.Dpi200;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Threshold = 0;

								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									// Enabling leaves the image's properties untouched and only
									// sets the local flag, which lets a later FORMAT key through
									// in back-compatible mode.
									useprintarea1 = true;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage1Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.FRONTIMAGE2:
								// Same reset-or-flag rule as the first front image, applied to
								// ImagePropertiesFront2 and useprintarea2.
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format = ImageFormat.Bitonal;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.ColorDepth = 256;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Paging = ImagePaging.Simplex;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Resolution = ImageResolution.Dpi200;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Threshold = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									useprintarea2 = true;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage2Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.REARIMAGE1:
								// Same rule again for ImagePropertiesRear1, using useprintarea3.
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format = ImageFormat.Bitonal;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.ColorDepth = 256;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Paging = ImagePaging.Simplex;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Resolution = ImageResolution.Dpi200;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Threshold = 0;

								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									useprintarea3 = true;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage1Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								// Same rule for ImagePropertiesRear2, using useprintarea4.
								case EverestXMLProperties.REARIMAGE2:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format = ImageFormat.Bitonal;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.ColorDepth = 256;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Paging = ImagePaging.Simplex;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Resolution = ImageResolution.Dpi200;
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Threshold = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									useprintarea4 = true;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage2Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET1:
								// A disabled snippet slot is marked FalseTrue and its settings are
								// cleared: Front off, black and white, compression 0, Millimeters
								// off, normal orientation, and position and size all 0. An enabled
								// slot only has Enable set to TrueTrue, and keeps its current
								// position and size until later keys change them.
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties0.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet1Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								// Snippets 2 to 10 repeat this pattern, each acting on the
								// parameter slot numbered one lower than its name.
								case EverestXMLProperties.SNIPPET2:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties1.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet2.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET3:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties2.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet3Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET4:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties3.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet4Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET5:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties4.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet5Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET6:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties5.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet6Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET7:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties6.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet7Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET8:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties7.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet8Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET9:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties8.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet9Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.SNIPPET10:
								if ((boChecksItemEnabled == false) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.Enable = SnippetEnable.FalseTrue;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.Front = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Color = SnippetColor.BlackWhite;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Compression = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Height = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Millimeters = false;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.Normal;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Width = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Xposition = 0;
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Yposition = 0;
								}
								else if ((boChecksItemEnabled == true) && (parentindex == 0))
								{
									EverNextRef.CurrentDeviceParameters.SnippetProperties9.Enable = SnippetEnable.TrueTrue;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet10Enabled.  Value: " + boChecksItemEnabled.ToString());    
								break;
								case EverestXMLProperties.PRINTAREA1:
								// Outside the checks section this breaks before any change. Here
								// the raw text is parsed with bool.Parse, not the converted flag,
								// so a print area follows the true/false words even when the 1/0
								// syntax is active. Under that syntax "1" disables the area.
								if (parentindex != 0)
								{break;}
								string strPrintEnabled = strChecksItemEnabled;
								try
								{
									// On an iDeal device PrintEnabled is forced to false whatever
									// the value says.
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea1.");
										EverNextRef.PrintEnabled = false;
									}
									else
									{
										EverNextRef.PrintEnabled = bool.Parse(strPrintEnabled);
									}
								}
								catch
								{
									EverNextRef.PrintEnabled = false;
								}
								finally //default to print area disabled
								{
									// Runs after both the try and the catch. Every outcome that
									// leaves PrintEnabled false therefore also sets EnablePrint to
									// None: an iDeal device, unparseable text or a false value. A
									// true value leaves EnablePrint as it is, for PRINTTYPE to
									// set.
									if (!EverNextRef.PrintEnabled)
									{
										EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.None;
									}
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintEnabled);
								break;
								case EverestXMLProperties.PRINTAREA2:
								// Areas 2 to 4 follow the same parse and iDeal rules but only set
								// their PrintAreaNEnabled flag. Nothing else changes when they are
								// disabled.
								if (parentindex != 0)
								{break;}
								string strPrintEnabled2 = strChecksItemEnabled;
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea2.");
										EverNextRef.PrintArea2Enabled = false;
									}
									else
									{
										EverNextRef.PrintArea2Enabled = bool.Parse(strPrintEnabled2);
									}
								}
								catch
								{
									EverNextRef.PrintArea2Enabled = false;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintEnabled2);
								break;
								case EverestXMLProperties.PRINTAREA3:
								if (parentindex != 0)
								{break;}
								string strPrintEnabled3 = strChecksItemEnabled;
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea3.");
										EverNextRef.PrintArea3Enabled = false;
									}
									else
									{
										EverNextRef.PrintArea3Enabled = bool.Parse(strPrintEnabled3);
									}
								}
								catch
								{
									EverNextRef.PrintArea3Enabled = false;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintEnabled3);
								break;
								case EverestXMLProperties.PRINTAREA4:
								if (parentindex != 0)
								{break;}
								string strPrintEnabled4 = strChecksItemEnabled;
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea4.");
										EverNextRef.PrintArea4Enabled = false;
									}
									else
									{
										EverNextRef.PrintArea4Enabled = bool.Parse(strPrintEnabled4);
									}
								}
								catch
								{
									EverNextRef.PrintArea4Enabled = false;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintEnabled4);
								break;
							}
							break;

							case EverestXMLProperties.FORMAT:
							// The value is upper-cased, converted by StringToImageFormat, and
							// applied only in the checks section to whichever image container is
							// current. The log line after the switch runs even when no image was
							// changed.
							string strFormat = xr.ReadString().ToUpper();
							switch (parent)
							{
								case EverestXMLProperties.FRONTIMAGE1:
								if (parentindex == 0)
								{
									// Without back-compatibility the format is applied
									// unconditionally. In back-compatible mode it is applied only
									// if this image's ENABLED key was read as true earlier in this
									// same call. For example, under FRONTIMAGE1, ENABLED true
									// followed by FORMAT applies the format; FORMAT placed before
									// ENABLED, or inside a disabled image, is dropped.
									if (EverNextRef.BackCompatEnabled == false)
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format = StringToImageFormat(strFormat);
									}
									else if (EverNextRef.BackCompatEnabled == true && useprintarea1 == true )
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format = StringToImageFormat(strFormat);
									}
								}
								break;
								case EverestXMLProperties.FRONTIMAGE2:
								if (parentindex == 0)
								{
									if (EverNextRef.BackCompatEnabled == false)
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format = StringToImageFormat(strFormat);
									}
									else if (EverNextRef.BackCompatEnabled == true && useprintarea2 == true )
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format = StringToImageFormat(strFormat);
									}
								}
								break;
								case EverestXMLProperties.REARIMAGE1:
								if (parentindex == 0)
								{
									if (EverNextRef.BackCompatEnabled == false)
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format = StringToImageFormat(strFormat);
									}
									else if (EverNextRef.BackCompatEnabled == true && useprintarea3 == true )
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format = StringToImageFormat(strFormat);
									}
								}
								break;
								case EverestXMLProperties.REARIMAGE2:
								if (parentindex == 0)
								{
									if (EverNextRef.BackCompatEnabled == false)
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format = StringToImageFormat(strFormat);
									}
									else if (EverNextRef.BackCompatEnabled == true && useprintarea4 == true )
									{
										EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format = StringToImageFormat(strFormat);
									}
								}
								break;
							}
							//Configuration file key
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + parent + "FORMAT.  Value: " + strFormat);
							break;

							case EverestXMLProperties.RESOLUTION:
							// The value is upper-cased, converted by StringToImageResolution, and
							// applied to the current image only in the checks section.
							string strResolution = xr.ReadString().ToUpper();
							switch (parent)
							{
								case EverestXMLProperties.FRONTIMAGE1:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Resolution = StringToImageResolution(strResolution);
								break;
								case EverestXMLProperties.FRONTIMAGE2:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Resolution = StringToImageResolution(strResolution);
								break;
								case EverestXMLProperties.REARIMAGE1:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Resolution = StringToImageResolution(strResolution);
								break;
								case EverestXMLProperties.REARIMAGE2:
								// The second rear image tests parentindex == 0 instead of breaking
								// early on a non-zero value. Both forms apply the value only in
								// the checks section.
								if (parentindex == 0)
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Resolution = StringToImageResolution(strResolution);
								}
								break;
							}
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + parent + "RESOLUTION.  Value: " + strResolution);
							break;

							// Unlike the other numeric fields, a non-integer value here is not
							// replaced by a default: no threshold is set.
							case EverestXMLProperties.THRESHOLD:
							int intThresholdLevel;
							if (!int.TryParse(xr.ReadString().ToUpper(), out intThresholdLevel))
							{break;}
							switch (parent)
							{
								case EverestXMLProperties.FRONTIMAGE1:
								if (parentindex != 0)
								{break;}
								// Any parsed integer replaces the image's threshold, including 0
								// and negative numbers. An ENABLED false that follows it in the
								// same image sets the threshold back to 0.
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Threshold = intThresholdLevel;
								break;
								case EverestXMLProperties.FRONTIMAGE2:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Threshold = intThresholdLevel;
								break;
								case EverestXMLProperties.REARIMAGE1:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Threshold = intThresholdLevel;
								break;
								case EverestXMLProperties.REARIMAGE2:
								if (parentindex == 0)
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Threshold = intThresholdLevel;
								}
								break;
							}
							break;

							case EverestXMLProperties.PAGING:
							// The value is upper-cased, converted by StringToImagePaging, and
							// applied to the current image under CHECKS. Only the first front
							// image logs the value before setting it; the general log line after
							// the switch runs for every container.
							string strPaging = xr.ReadString().ToUpper();
							switch (parent)
							{
								case EverestXMLProperties.FRONTIMAGE1:
								if (parentindex != 0)
								{break;}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "EE - " + System.DateTime.Now.ToString() + " >> ParseXMLConfigurationInputChecks >> Setting deviceparameters->ImagePropertiesFront1->Paging.  Value: " + strPaging);
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Paging = StringToImagePaging(strPaging);
								break;
								case EverestXMLProperties.FRONTIMAGE2:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Paging = StringToImagePaging(strPaging);
								break;
								case EverestXMLProperties.REARIMAGE1:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Paging = StringToImagePaging(strPaging);
								break;
								case EverestXMLProperties.REARIMAGE2:
								if (parentindex == 0)
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Paging = StringToImagePaging(strPaging);
								}
								break;
							}
							//Configuration file key
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + parent + "PAGING.  Value: " + strPaging);

							break;

							case EverestXMLProperties.COLORDEPTH:
							// A value that int.Parse rejects, including an empty one, falls back
							// to 256. This is the same depth that disabling an image sets, and the
							// fallback is applied to the current image like a real value.
							int intColorDepth = 256;
							try
							{
								intColorDepth = int.Parse(xr.ReadString().ToUpper());
							}
							catch
							{
								intColorDepth = 256;
							}
							switch (parent)
							{
								case EverestXMLProperties.FRONTIMAGE1:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.ColorDepth = intColorDepth;
								break;
								case EverestXMLProperties.FRONTIMAGE2:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.ColorDepth = intColorDepth;
								break;
								case EverestXMLProperties.REARIMAGE1:
								if (parentindex != 0)
								{break;}
								EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.ColorDepth = intColorDepth;
								break;
								case EverestXMLProperties.REARIMAGE2:
								if (parentindex == 0)
								{
									EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.ColorDepth = intColorDepth;
								}
								break;
							}
							System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + parent + "COLORDEPTH.  Value: " + intColorDepth.ToString());
							break;

							case EverestXMLProperties.PRINTINGENABLED: 
							// Checked for the section before reading, so outside CHECKS the
							// element is skipped. Its value sets the same enable flags as ENABLED
							// does under a print area, with the same iDeal override and the same
							// fallback to false. Unlike ENABLED, it always uses the true/false
							// words.
							if (parentindex != 0)
							{break;}
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								string strPrintingEnabled1 = xr.ReadString();
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea1");
										EverNextRef.PrintEnabled = false;
									}
									else
									{
										EverNextRef.PrintEnabled = bool.Parse(strPrintingEnabled1);
									}
								}
								catch
								{
									EverNextRef.PrintEnabled = false;
								}									
								finally //default to print area disabled
								{
									// As with ENABLED, only print area 1 ties a false result to
									// EnablePrint, which becomes None. Areas 2 to 4 just keep
									// their flag.
									if (!EverNextRef.PrintEnabled)
									{
										EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.None;
									}
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintingEnabled1);
								break;
								case EverestXMLProperties.PRINTAREA2:
								string strPrintingEnabled2 = xr.ReadString();
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea2");
										EverNextRef.PrintArea2Enabled = false;
									}
									else
									{
										EverNextRef.PrintArea2Enabled = bool.Parse(strPrintingEnabled2);
									}
								}
								catch
								{
									EverNextRef.PrintArea2Enabled = false;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintingEnabled2);
								break;
								case EverestXMLProperties.PRINTAREA3:
								string strPrintingEnabled3 = xr.ReadString();
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea3");
										EverNextRef.PrintArea3Enabled = false;
									}
									else
									{
										EverNextRef.PrintArea3Enabled = bool.Parse(strPrintingEnabled3);
									}
								}
								catch
								{
									EverNextRef.PrintArea3Enabled = false;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintingEnabled3);
								break;
								case EverestXMLProperties.PRINTAREA4:
								string strPrintingEnabled4 = xr.ReadString();
								try
								{
									if (EverNextRef.CurrentDeviceType == DeviceType.iDeal)
									{
										System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea4");
										EverNextRef.PrintArea4Enabled = false;
									}
									else
									{
										EverNextRef.PrintArea4Enabled = bool.Parse(strPrintingEnabled4);
									}
								}
								catch
								{
									EverNextRef.PrintArea4Enabled = false;
								}
								System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + xr.Name.ToString().ToUpper() + parent + ".  Value: " + strPrintingEnabled4);
								break;
							}
							break;

							case EverestXMLProperties.PRINTTYPE:
							//Configuration file key
							if (parentindex != 0)
							{break;}
							// The print type is applied only when the area's enable flag is
							// already true. PRINTINGENABLED or ENABLED must therefore come first
							// in the document, or the flag must have been set by an earlier call.
							// For area 1 the converted type goes straight into
							// CurrentDeviceParameters.EnablePrint; areas 2 to 4 keep theirs in
							// PrintAreaNPrintType.
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								if (!EverNextRef.PrintEnabled)
								{break;}
								string strPrintType = xr.ReadString();
								EverNextRef.CurrentDeviceParameters.EnablePrint = StringToPrintType(strPrintType);
								break;
								case EverestXMLProperties.PRINTAREA2:
								if (!EverNextRef.PrintArea2Enabled)
								{break;}
								string strPrintType2 = xr.ReadString();
								EverNextRef.PrintArea2PrintType = StringToPrintType(strPrintType2);
								break;
								case EverestXMLProperties.PRINTAREA3:
								if (!EverNextRef.PrintArea3Enabled)
								{break;}
								string strPrintType3 = xr.ReadString();
								EverNextRef.PrintArea3PrintType = StringToPrintType(strPrintType3);
								break;
								case EverestXMLProperties.PRINTAREA4:
								if (!EverNextRef.PrintArea4Enabled)
								{break;}
								string strPrintType4 = xr.ReadString();
								EverNextRef.PrintArea4PrintType = StringToPrintType(strPrintType4);
								break;
							}
							break;

							// PRINTPOSITION and PRINTTEXTPOSITION are two element names for the
							// same per-area setting. Whichever of the two appears last in the
							// document wins.
							case "PRINTPOSITION":
							case "PRINTTEXTPOSITION":
							//Configuration file keys
							if (parentindex != 0)
							{break;}
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								try
								{
									// ReadString is inside the try, so a failure to read and a
									// value that int.Parse rejects both end in the fallback.
									EverNextRef.PrintPosition = int.Parse(xr.ReadString());
								}
								catch
								{
									// Malformed or empty text sets the position to 10 rather than
									// keeping the previous value. The same fallback is used for
									// areas 2 to 4.
									EverNextRef.PrintPosition = 10;
								}
								break;
								case EverestXMLProperties.PRINTAREA2:
								try
								{
									EverNextRef.PrintArea2Position = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintArea2Position = 10;
								}
								break;
								case EverestXMLProperties.PRINTAREA3:
								try
								{
									EverNextRef.PrintArea3Position = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintArea3Position = 10;
								}
								break;
								case EverestXMLProperties.PRINTAREA4:
								try
								{
									EverNextRef.PrintArea4Position = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintArea4Position = 10;
								}
								break;
							}
							break;

							case "AGPPRINTQUALITY":
							// Recognised so that it matches a case. Its value is never read and
							// nothing changes.
							break;

							case EverestXMLProperties.USEEXCEPTIONPOCKETING:
							if (parentindex != 0)
							{break;}
							// A value that bool.Parse rejects turns exception pocketing off rather
							// than keeping the previous setting.
							try
							{
								EverNextRef.UseExceptionPocketing = bool.Parse(xr.ReadString());
							}
							catch
							{
								EverNextRef.UseExceptionPocketing = false;
							}
							break;

							case EverestXMLProperties.EXCEPTIONPOCKET:
							// Configuration file key
							if (parentindex != 0)
							{break;}
							try
							{
								// A device reporting exactly one pocket always gets pocket 1. For
								// example, a value of 3 on a one-pocket device is stored and then
								// overwritten with 1. Malformed text also gives 1.
								EverNextRef.ExceptionPocket = int.Parse(xr.ReadString());
								if (EverNextRef.CurrentDeviceInformation.Pockets == 1)
								{
									EverNextRef.ExceptionPocket = 1;
								}
							}
							catch
							{
								EverNextRef.ExceptionPocket = 1;
							}
							break;

							case EverestXMLProperties.EXCEPTION:
							// Configuration file key
							if (parentindex != 0)
							{break;}
							// Exceptions are collected only if UseExceptionPocketing is already
							// true when this element is reached. USEEXCEPTIONPOCKETING must
							// therefore precede the EXCEPTION list, or have been enabled by an
							// earlier call. When pocketing is off the text is read and dropped.
							string strException = xr.ReadString();
							if (EverNextRef.UseExceptionPocketing)
							{
								// On the first accepted exception of this call, the old list is
								// replaced. For example, with a previous list of A and B, a
								// document with EXCEPTION X followed by Y leaves the list as X, Y.
								// Repeated values are added again, since nothing checks for
								// duplicates.
								if (allowOverride)
								{
									EverNextRef.PocketExceptions = new ArrayList();
									allowOverride = false;
								}
								EverNextRef.PocketExceptions.Add(strException);
							}
							break;

							case "ISFRONT":
							if (parentindex != 0)
							{break;}
							// Sets whether the current snippet is on the front. Malformed text
							// clears Front. Containers other than a snippet are ignored.
							bool boSnippetFront = false;
							try
							{
								boSnippetFront = bool.Parse(xr.ReadString());
							}
							catch
							{
								boSnippetFront = false;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.Front = boSnippetFront;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.Front = boSnippetFront;
								break;
							}
							break;

							case "COLOR":
							if (parentindex != 0)
							{break;}
							// The value is upper-cased. GRAY and COLOR select those modes;
							// anything else, including empty text, selects black and white.
							string strSnippetColor = xr.ReadString().ToUpper();
							SnippetColor snippetColor;
							switch (strSnippetColor)
							{
								case "GRAY":
								snippetColor = SnippetColor.Gray;
								break;
								case "COLOR":
								snippetColor = SnippetColor.Color;
								break;
								default:
								snippetColor = SnippetColor.BlackWhite;
								break;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Color = snippetColor;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Color = snippetColor;
								break;
							}
							break;

							case "COMPRESSION":
							if (parentindex != 0)
							{break;}
							// uint.Parse rejects negative numbers and non-numeric text, and those
							// give 0. A value of 0 is stored as it is.
							uint uiSnippetCompression = 0;
							try
							{
								uiSnippetCompression = uint.Parse(xr.ReadString());
								if (uiSnippetCompression > 0)
								{
									// A non-zero value is replaced by the result of
									// EverNextRef.GetSnippetCompressionValue called with 1 as its
									// first argument, and that result is stored. If the call
									// throws, the catch stores 0 instead.
									uiSnippetCompression = EverNextRef.GetSnippetCompressionValue(1, uiSnippetCompression);
								}
							}
							catch
							{
								uiSnippetCompression = 0;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Compression = uiSnippetCompression;
								break;
							}
							break;

							case "ISMILLIMETERS":
							if (parentindex != 0)
							{break;}
							// Malformed text clears Millimeters. The flag is stored on its own;
							// the XPOSITION, YPOSITION, WIDTH and HEIGHT values are stored exactly
							// as given.
							bool boSnippetMillimeters = false;
							try
							{
								boSnippetMillimeters = bool.Parse(xr.ReadString());
							}
							catch
							{
								boSnippetMillimeters = false;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Millimeters = boSnippetMillimeters;
								break;
							}
							break;

							case "ORIENTATION":
							if (parentindex != 0)
							{break;}
							// The value is upper-cased and matched against seven short codes. Any
							// other text, including an empty value, resets the snippet to Normal
							// orientation rather than keeping its previous one.
							string strSnippetOrientation = xr.ReadString().ToUpper();
							SnippetOrientation snippetOrientation;
							switch (strSnippetOrientation)
							{
								case "CCW90R":
								snippetOrientation = SnippetOrientation.Ccw90Rotate;
								break;
								case "CCW90RVM":
								snippetOrientation = SnippetOrientation.Ccw90RotateVerticalMirror;
								break;
								case "CW90R":
								snippetOrientation = SnippetOrientation.Cw90Rotate;
								break;
								case "CW90RVM":
								snippetOrientation = SnippetOrientation.Cw90RotateVerticalMirror;
								break;
								case "UD":
								snippetOrientation = SnippetOrientation.UpsideDown;
								break;
								case "UDVM":
								snippetOrientation = SnippetOrientation.UpsideDownVerticalMirror;
								break;
								case "VM":
								snippetOrientation = SnippetOrientation.VerticalMirror;
								break;
								default:
								snippetOrientation = SnippetOrientation.Normal;
								break;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = snippetOrientation;
								break;
							}
							break;

							case "XPOSITION":
							if (parentindex != 0)
							{break;}
							// Malformed text stores 0 rather than keeping the previous position.
							// Negative integers pass int.Parse and are stored as they are.
							int intSnippetXPosition = 0;
							try
							{
								intSnippetXPosition = int.Parse(xr.ReadString());
							}
							catch
							{
								intSnippetXPosition = 0;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Xposition = intSnippetXPosition;
								break;
							}
							break;

							case "YPOSITION":
							if (parentindex != 0)
							{break;}
							// Same rule as XPOSITION: malformed text gives 0, and any parsed
							// integer is stored for the current snippet slot.
							int intSnippetYPosition = 0;
							try
							{
								intSnippetYPosition = int.Parse(xr.ReadString());
							}
							catch
							{
								intSnippetYPosition = 0;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Yposition = intSnippetYPosition;
								break;
							}
							break;

							case "WIDTH":
							if (parentindex != 0)
							{break;}
							// Malformed text stores a width of 0. This is the same value a
							// disabled snippet gets, so a bad width looks like an unset one.
							int intSnippetWidth = 0;
							try
							{
								intSnippetWidth = int.Parse(xr.ReadString());
							}
							catch
							{
								intSnippetWidth = 0;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Width = intSnippetWidth;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Width = intSnippetWidth;
								break;
							}
							break;

							case "HEIGHT":
							if (parentindex != 0)
							{break;}
							// Malformed text stores a height of 0, matching the cleared value of a
							// disabled snippet.
							int intSnippetHeight = 0;
							try
							{
								intSnippetHeight = int.Parse(xr.ReadString());
							}
							catch
							{
								intSnippetHeight = 0;
							}
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Height = intSnippetHeight;
								break;
								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Height = intSnippetHeight;
								break;
							}
							break;

							case EverestXMLProperties.OCRREADENGINE:
							if (parentindex != 0)
							{break;}

							// The engine name is matched exactly, without upper-casing or
							// trimming, so "ocra" or " OCRA" changes nothing. An unknown name
							// leaves the snippet's engine as it was. OCRE13BO and E13BO both
							// select OcrE13BO.
							string _strSnippetOCR = xr.ReadString();

							// Each snippet has its own CheckSnippetNEngine member, so the same
							// list of names is repeated for every snippet. A name added to one
							// list must be added to all ten for the snippets to behave alike.
							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								// Same name list as the first snippet, writing
								// CheckSnippet2Engine.
								case EverestXMLProperties.SNIPPET2:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET3:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET4:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET5:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET6:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET7:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET8:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET9:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;

								case EverestXMLProperties.SNIPPET10:
								switch (_strSnippetOCR)
								{
									case "OCRA":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrA;
									break;
									case "OCRB":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrB;
									break;
									case "OCRAB":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrAB;
									break;
									case "OCRBUK":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBUK;
									break;
									case "OCRE13BO":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "OCRE13BOXOCRBUK":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrE13BOxOCRBUK;
									break;
									case "OCRAALNUM":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrAALnum;
									break;
									case "OCRBALNUM":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBALnum;
									break;
									case "OCRB1403":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrB1403;
									break;
									case "OCRAN":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrAN;
									break;
									case "BC128":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBC128;
									break;
									case "BCUPCA":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCUPCA;
									break;
									case "BCEAN13":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCEAN13;
									break;
									case "BCUPCE":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCUPCE;
									break;
									case "BCEAN8":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCEAN8;
									break;
									case "BCPDF417":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCPDF417;
									break;
									case "CMC7O":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrCMC7O;
									break;
									case "BCCODABAR":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCCodabar;
									break;
									case "E13BO":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrE13BO;
									break;
									case "BC39":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBC39;
									break;
									case "BC2OF5":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBC2of5;
									break;
									case "BCUCCEAN128":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCUCCEAN128;
									break;
									case "BCAUTO":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCAuto;
									break;
									case "DATAMATRIX":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrDataMatrix;
									break;
									case "PATCH":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrPatch;
									break;
									case "BC2OF5NI":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBC2of5NI;
									break;
									case "BC93":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBC93;
									break;
									case "DATABAR":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrDataBar;
									break;
									case "BCAUTO2D":
									EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OcrBCAuto2D;
									break;
								}
								break;
							}
							break;

							case EverestXMLProperties.OCRREADTHRESHOLD:
							//Configuration File
							if (parentindex != 0)
							{break;}

							// 55 is both the starting value and the value stored when the text
							// does not parse as an integer.
							int _iSnippetOCRThreshold = 55;
							try
							{
								_iSnippetOCRThreshold = int.Parse(xr.ReadString());
							}
							catch
							{
								_iSnippetOCRThreshold = 55;
							}

							switch (parent)
							{
								case EverestXMLProperties.SNIPPET1:
								// The integer is cast directly to OcrRejectThreshold. A C# enum
								// cast does not check that the number is a defined member, so any
								// parsed value is stored.
								EverNextRef.CheckSnippet1Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET2:
								EverNextRef.CheckSnippet2Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET3:
								EverNextRef.CheckSnippet3Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET4:
								EverNextRef.CheckSnippet4Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET5:
								EverNextRef.CheckSnippet5Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET6:
								EverNextRef.CheckSnippet6Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET7:
								EverNextRef.CheckSnippet7Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET8:
								EverNextRef.CheckSnippet8Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET9:
								EverNextRef.CheckSnippet9Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;

								case EverestXMLProperties.SNIPPET10:
								EverNextRef.CheckSnippet10Threshold = (OcrRejectThreshold) _iSnippetOCRThreshold;
								break;
							}
							break;//end ocrreadthreshold

							case EverestXMLProperties.PRINTFONT:
							// Opens a font block only in the checks section. Under RIGID or
							// FULLPAGE it sets the flag to false, so that block's end tag builds
							// nothing. PRINTFONT must itself carry Override for its end tag to
							// reach the font builder.
							printfontoverride = (parentindex == 0);
							break;

							case EverestXMLProperties.FONTFAMILY:
							// The family name is stored only in the local for the current print
							// area. FONTFAMILY is not tied to an open PRINTFONT block, so a value
							// read outside one is still used by the next PRINTFONT end tag for
							// that area in the same call.
							if (parentindex == 0)
							{
								switch (parent)
								{
									case EverestXMLProperties.PRINTAREA1:
									printareastring1 = xr.ReadString();
									//Configuration file key
									break;
									case EverestXMLProperties.PRINTAREA2:
									printareastring2 = xr.ReadString();
									//Configuration file key
									break;
									case EverestXMLProperties.PRINTAREA3:
									printareastring3 = xr.ReadString();
									//Configuration file key
									break;
									case EverestXMLProperties.PRINTAREA4:
									printareastring4 = xr.ReadString();
									//Configuration file key
									break;
								}
							}
							break;

							case EverestXMLProperties.FONTSIZE:
							// Sizes are held in the locals until the end tag. For areas 1 to 3,
							// malformed text gives 12, while an absent FONTSIZE leaves the
							// starting 10.
							if (parentindex == 0)
							{
								switch (parent)
								{
									case EverestXMLProperties.PRINTAREA1:
									try
									{
										printareafont1 = int.Parse(xr.ReadString());
									}
									catch
									{
										printareafont1 = 12;
									}
									break;
									case EverestXMLProperties.PRINTAREA2:
									try
									{
										printareafont2 = int.Parse(xr.ReadString());
									}
									catch
									{
										printareafont2 = 12;
									}
									break;
									case EverestXMLProperties.PRINTAREA3:
									try
									{
										printareafont3 = int.Parse(xr.ReadString());
									}
									catch
									{
										printareafont3 = 12;
									}
									break;
									case EverestXMLProperties.PRINTAREA4:
									try
									{
										int.Parse(xr.ReadString());
									}
									catch
									{
									}
									break;
								}
							}
							break;
							case EverestXMLProperties.FONTBOLD:
							// Malformed text counts as false. Each area has its own style
							// accumulator, so BOLD under PRINTAREA2 never affects PRINTAREA1.
							if (parentindex == 0)
							{
								switch(parent)
								{
									case EverestXMLProperties.PRINTAREA1:
									bool bo1 = false;
									try
									{
										bo1 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo1 = false;
									}
									finally
									{}
									if (bo1)
									{
										// Bold is ORed into the existing style. If the area
										// already had Italic, the result is Bold | Italic.
										printareastyle1 = printareastyle1 | FontStyle.Bold;
									}
									break;
									case EverestXMLProperties.PRINTAREA2:
									bool bo2 = false;
									try
									{
										bo2 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo2 = false;
									}
									finally
									{}
									if (bo2)
									{
										printareastyle2 = printareastyle2 | FontStyle.Bold;
									}
									break;
									case EverestXMLProperties.PRINTAREA3:
									bool bo3 = false;
									try
									{
										bo3 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo3 = false;
									}
									finally
									{}
									if (bo3)
									{
										printareastyle3 = printareastyle3 | FontStyle.Bold;
									}
									break;
									case EverestXMLProperties.PRINTAREA4:
									bool bo4 = false;
									try
									{
										bo4 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo4 = false;
									}
									finally
									{}
									if (bo4)
									{
										printareastyle4 = printareastyle4 | FontStyle.Bold;
									}
									break;
								}
							}
							break;
							case EverestXMLProperties.FONTITALIC:
							// Same per-area accumulation as FONTBOLD, using the Italic flag.
							// Malformed text counts as false and leaves the style unchanged.
							if (parentindex == 0)
							{
								switch(parent)
								{
									case EverestXMLProperties.PRINTAREA1:
									bool bo1 = false;
									try
									{
										bo1 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo1 = false;
									}
									finally
									{}
									if (bo1)
									{
										printareastyle1 = printareastyle1 | FontStyle.Italic;
									}
									break;
									case EverestXMLProperties.PRINTAREA2:
									bool bo2 = false;
									try
									{
										bo2 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo2 = false;
									}
									finally
									{}
									if (bo2)
									{
										printareastyle2 = printareastyle2 | FontStyle.Italic;
									}
									break;
									case EverestXMLProperties.PRINTAREA3:
									bool bo3 = false;
									try
									{
										bo3 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo3 = false;
									}
									finally
									{}
									if (bo3)
									{
										printareastyle3 = printareastyle3 | FontStyle.Italic;
									}
									break;
									case EverestXMLProperties.PRINTAREA4:
									bool bo4 = false;
									try
									{
										bo4 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo4 = false;
									}
									finally
									{}
									if (bo4)
									{
										printareastyle4 = printareastyle4 | FontStyle.Italic;
									}
									break;
								}
							}
							break;
							case EverestXMLProperties.FONTUNDERLINE:
							// For example, under PRINTAREA1, BOLD true, ITALIC false and UNDERLINE
							// true give Bold | Underline when the PRINTFONT end tag builds the
							// font.
							if (parentindex == 0)
							{
								switch(parent)
								{
									case EverestXMLProperties.PRINTAREA1:
									bool bo1 = false;
									try
									{
										bo1 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo1 = false;
									}
									finally
									{}
									if (bo1)
									{
										printareastyle1 = printareastyle1 | FontStyle.Underline;
									}
									break;
									case EverestXMLProperties.PRINTAREA2:
									bool bo2 = false;
									try
									{
										bo2 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo2 = false;
									}
									finally
									{}
									if (bo2)
									{
										printareastyle2 = printareastyle2 | FontStyle.Underline;
									}
									break;
									case EverestXMLProperties.PRINTAREA3:
									bool bo3 = false;
									try
									{
										bo3 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo3 = false;
									}
									finally
									{}
									if (bo3)
									{
										printareastyle3 = printareastyle3 | FontStyle.Underline;
									}
									break;
									case EverestXMLProperties.PRINTAREA4:
									bool bo4 = false;
									try
									{
										bo4 = Boolean.Parse(xr.ReadString());
									}
									catch
									{
										bo4 = false;
									}
									finally
									{}
									if (bo4)
									{
										printareastyle4 = printareastyle4 | FontStyle.Underline;
									}
									break;
								}
							}
							break;
							case EverestXMLProperties.PRINTSTRING:
							case EverestXMLProperties.PRINTTEXT:
							// PRINTSTRING and PRINTTEXT are two element names for the same
							// setting, applied only in the checks section. Whichever of the two
							// appears last in the document wins.
							if (parentindex == 0)
							{
								switch (parent)
								{
									case EverestXMLProperties.PRINTAREA1:
									EverNextRef.PrintString = xr.ReadString();
									// The raw text is stored first and then replaced by the result
									// of DynamicPrinting.UpdateReturnNewLine. Once the method
									// finishes, PrintString holds only the converted form.
									EverNextRef.PrintString = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintString);
									break;
									case EverestXMLProperties.PRINTAREA2:
									EverNextRef.PrintArea2String = xr.ReadString();
									EverNextRef.PrintArea2String = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintArea2String);
									break;
									case EverestXMLProperties.PRINTAREA3:
									EverNextRef.PrintArea3String = xr.ReadString();
									EverNextRef.PrintArea3String = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintArea3String);
									break;
									case EverestXMLProperties.PRINTAREA4:
									EverNextRef.PrintArea4String = xr.ReadString();
									EverNextRef.PrintArea4String = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintArea4String);
									break;
								}
							}
							break;
							case EverestXMLProperties.SEQUENCEBASE:
							// Sets the base for the current print area in the checks section.
							if (parentindex != 0)
							{break;}
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								try
								{
									EverNextRef.PrintArea1SequenceBase = long.Parse(xr.ReadString());
									// Setting the base also restarts the running sequence number
									// at that base, so a value of 1000 sets both to 1000.
									// Malformed text, or a number outside the long range, is
									// ignored and leaves both values as they were.
									EverNextRef.PrintArea1SequenceNumber = EverNextRef.PrintArea1SequenceBase;
								}
								catch
								{
								}
								break;
								case EverestXMLProperties.PRINTAREA2:
								try
								{
									EverNextRef.PrintArea2SequenceBase = long.Parse(xr.ReadString());
									EverNextRef.PrintArea2SequenceNumber = EverNextRef.PrintArea2SequenceBase;
								}
								catch
								{
								}
								break;
								case EverestXMLProperties.PRINTAREA3:
								try
								{
									EverNextRef.PrintArea3SequenceBase = long.Parse(xr.ReadString());
									EverNextRef.PrintArea3SequenceNumber = EverNextRef.PrintArea3SequenceBase;
								}
								catch
								{
								}
								break;
								case EverestXMLProperties.PRINTAREA4:
								try
								{
									EverNextRef.PrintArea4SequenceBase = long.Parse(xr.ReadString());
									EverNextRef.PrintArea4SequenceNumber = EverNextRef.PrintArea4SequenceBase;
								}
								catch
								{
								}
								break;
							}
							break;
						
							case EverestXMLProperties.SEQUENCEINCREMENT:
							// Only the increment changes; the current sequence number keeps its
							// value. Malformed text is ignored and the previous increment stays.
							if (parentindex != 0)
							{break;}
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								try
								{
									EverNextRef.PrintArea1SequenceIncrement = long.Parse(xr.ReadString());
								}
								catch
								{
								}
								break;
								case EverestXMLProperties.PRINTAREA2:
								try
								{
									EverNextRef.PrintArea2SequenceIncrement = long.Parse(xr.ReadString());
								}
								catch
								{
								}
								break;
								case EverestXMLProperties.PRINTAREA3:
								try
								{
									EverNextRef.PrintArea3SequenceIncrement = long.Parse(xr.ReadString());
								}
								catch
								{
								}
								break;
								case EverestXMLProperties.PRINTAREA4:
								try
								{
									EverNextRef.PrintArea4SequenceIncrement = long.Parse(xr.ReadString());
								}
								catch
								{
								}
								break;
							}
							break;
						
							case EverestXMLProperties.PRINTIMAGE:
							//Configuration File keys
							if (parentindex != 0)
							{break;}
							// Shared by all four area branches; each branch assigns it from
							// ReadString before using it.
							string strImage;
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								strImage = xr.ReadString();
								// A blank or whitespace-only value clears the print image. In
								// print-driver mode the value is passed through
								// DecodeBase64ToBinaryFile, and otherwise the text is stored
								// as given.
								if (strImage.Trim() != "")
								{
									if (EverNextRef.IsPrintDriverMode)
									{
										EverNextRef.PrintImage = DecodeBase64ToBinaryFile(strImage);
									}
									else
									{
										EverNextRef.PrintImage = strImage;
									}
								}
								else
								{
									EverNextRef.PrintImage = "";
								}
								break;
								case EverestXMLProperties.PRINTAREA2:
								// Areas 2 to 4 apply the same rule to PrintAreaNImage: a blank
								// value clears the image, and otherwise the text is decoded or
								// stored as given.
								strImage = xr.ReadString();
								if (strImage.Trim() != "")
								{
									if (EverNextRef.IsPrintDriverMode)
									{
										EverNextRef.PrintArea2Image = DecodeBase64ToBinaryFile(strImage);
									}
									else
									{
										EverNextRef.PrintArea2Image = strImage;
									}
								}
								else
								{
									EverNextRef.PrintArea2Image = "";
								}
								break;
								case EverestXMLProperties.PRINTAREA3:
								strImage = xr.ReadString();
								if (strImage.Trim() != "")
								{
									if (EverNextRef.IsPrintDriverMode)
									{
										EverNextRef.PrintArea3Image = DecodeBase64ToBinaryFile(strImage);
									}
									else
									{
										EverNextRef.PrintArea3Image = strImage;
									}
								}
								else
								{
									EverNextRef.PrintArea3Image = "";
								}
								break;
								case EverestXMLProperties.PRINTAREA4:
								strImage = xr.ReadString();
								if (strImage.Trim() != "")
								{
									if (EverNextRef.IsPrintDriverMode)
									{
										EverNextRef.PrintArea4Image = DecodeBase64ToBinaryFile(strImage);
									}
									else
									{
										EverNextRef.PrintArea4Image = strImage;
									}
								}
								else
								{
									EverNextRef.PrintArea4Image = "";
								}
								break;
							}
							break;
						
							case EverestXMLProperties.PRINTIMAGEPOSITION:
							// Applied per print area in the checks section. Malformed text sets
							// the image position to 10, the same fallback used for text positions.
							if (parentindex != 0)
							{break;}
							switch (parent)
							{
								case EverestXMLProperties.PRINTAREA1:
								try
								{
									EverNextRef.PrintImagePosition = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintImagePosition = 10;
								}
								break;
								case EverestXMLProperties.PRINTAREA2:
								try
								{
									EverNextRef.PrintArea2ImagePosition = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintArea2ImagePosition = 10;
								}
								break;
								case EverestXMLProperties.PRINTAREA3:
								try
								{
									EverNextRef.PrintArea3ImagePosition = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintArea3ImagePosition = 10;
								}
								break;
								case EverestXMLProperties.PRINTAREA4:
								try
								{
									EverNextRef.PrintArea4ImagePosition = int.Parse(xr.ReadString());
								}
								catch
								{
									EverNextRef.PrintArea4ImagePosition = 10;
								}
								break;
							}
							break;

							case EverestXMLProperties.FRANKINGENABLED:
							// Applied only in the checks section. Malformed text turns franking
							// off rather than keeping the previous setting.
							if (parentindex != 0)
							{break;}
							try
							{
								EverNextRef.FrankingEnabled = bool.Parse(xr.ReadString());
							}
							catch
							{
								EverNextRef.FrankingEnabled = false;
							}
							break;

							case EverestXMLProperties.FRANKINGFRONTIMAGE1:
							if (parentindex != 0)
							{break;}
							// Malformed text clears FrankingFront1; FRANKINGFRONTIMAGE2 below
							// follows the same rule for FrankingFront2.
							try
							{
								EverNextRef.FrankingFront1 = bool.Parse(xr.ReadString());
							}
							catch
							{
								EverNextRef.FrankingFront1 = false;
							}
							break;

							case EverestXMLProperties.FRANKINGFRONTIMAGE2:
							//Configuration file key
							if (parentindex != 0)
							{break;}
							try
							{
								EverNextRef.FrankingFront2 = bool.Parse(xr.ReadString());
							}
							catch
							{
								EverNextRef.FrankingFront2 = false;
							}
							break;

							case EverestXMLProperties.FRANKINGTRAILINGEDGE:
							//Configuration file key
							if (parentindex != 0)
							{break;}
							// True selects trailing-edge alignment and false selects leading.
							// Malformed text also selects trailing, so trailing is the fallback
							// here, while the other franking switches fall back to off.
							try
							{
								if (bool.Parse(xr.ReadString()) == true)
								{
									EverNextRef.FrankingTrailEdgeAlignment = EdgeAlignment.Trailing;
								}
								else
								{
									EverNextRef.FrankingTrailEdgeAlignment = EdgeAlignment.Leading;
								}
							}
							catch
							{
								EverNextRef.FrankingTrailEdgeAlignment = EdgeAlignment.Trailing;
							}
							break;

							case EverestXMLProperties.FRANKINGSTARTPOSITION:
							//Configuration file key
							if (parentindex != 0)
							{break;}
							// Malformed text sets the start position to 30. Any parsed integer,
							// including a negative one, is stored as given.
							try
							{
								EverNextRef.FrankingStartPosition = int.Parse(xr.ReadString());
							}
							catch
							{
								EverNextRef.FrankingStartPosition = 30;
							}
							break;

							case EverestXMLProperties.DEFAULTPOCKET:
							//Configuration file key
							if (parentindex != 0)
							{break;}
							// Same one-pocket rule as EXCEPTIONPOCKET: a device with exactly one
							// pocket always gets 1, and malformed text also gives 1.
							try
							{
								EverNextRef.DefaultPocket = int.Parse(xr.ReadString());
								if (EverNextRef.CurrentDeviceInformation.Pockets == 1)
								{
									EverNextRef.DefaultPocket = 1;
								}
							}
							catch
							{
								EverNextRef.DefaultPocket = 1;
							}
							break;

							case "DOUBLEFEEDDETECTIONENABLED":
							// From here down, the sorter keys have no section check and apply
							// wherever they appear, including under RIGID and FULLPAGE. A
							// malformed value disables double-feed detection.
							bool boDoubleFeedDetection = false;
							try
							{
								boDoubleFeedDetection = bool.Parse(xr.ReadString());
							}
							catch
							{
								boDoubleFeedDetection = false;
							}
							if (boDoubleFeedDetection)
							{
								EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.Enabled;
							}
							else
							{
								EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.Disabled;
							}
							break;

							case "DFDENEABLED":
							// DFDENEABLED is a second element name for the same
							// DoubleFeedDetectionEnabled setting. Whichever of the two appears
							// last in the document wins.
							bool boDfdEnabled = false;
							try
							{
								boDfdEnabled = bool.Parse(xr.ReadString());
							}
							catch
							{
								boDfdEnabled = false;
							}
							if (boDfdEnabled)
							{
								EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.Enabled;
							}
							else
							{
								EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.Disabled;
							}
							break;

							case "DOUBLEFEEDPOWER":
							// Each numeric sorter key has its own fallback for malformed text:
							// power 5, delay 50, confidence 7, hole filter length 5, delay start
							// 0, max symbols 5, minimum document length 80 and maximum 240. Parsed
							// values are stored as given.
							int intDoubleFeedPower = 5;
							try
							{
								intDoubleFeedPower = int.Parse(xr.ReadString());
							}
							catch
							{
								intDoubleFeedPower = 5;
							}
							EverNextRef.DoubleFeedPower = intDoubleFeedPower;
							break;

							case "DOUBLEFEEDDELAY":
							// A malformed delay stores 50 rather than keeping the previous delay.
							int intDoubleFeedDelay = 50;
							try
							{
								intDoubleFeedDelay = int.Parse(xr.ReadString());
							}
							catch
							{
								intDoubleFeedDelay = 50;
							}
							EverNextRef.DoubleFeedDelay = intDoubleFeedDelay;
							break;

							case "DOUBLEFEEDCONFIDENCE":
							// A malformed confidence stores 7.
							int intDoubleFeedConfidence = 7;
							try
							{
								intDoubleFeedConfidence = int.Parse(xr.ReadString());
							}
							catch
							{
								intDoubleFeedConfidence = 7;
							}
							EverNextRef.DoubleFeedConfidence = intDoubleFeedConfidence;
							break;

							case "HOLEFILTERLENGTH":
							// A malformed hole filter length stores 5.
							int intHoleFilterLength = 5;
							try
							{
								intHoleFilterLength = int.Parse(xr.ReadString());
							}
							catch
							{
								intHoleFilterLength = 5;
							}
							EverNextRef.HoleFilterLength = intHoleFilterLength;
							break;

							case "DELAYSTART":
							// A malformed start delay stores 0.
							int intDelayStart = 0;
							try
							{
								intDelayStart = int.Parse(xr.ReadString());
							}
							catch
							{
								intDelayStart = 0;
							}
							EverNextRef.DelayStart = intDelayStart;
							break;

							case "MAXSYMBOLS":
							// A malformed symbol limit stores 5.
							int intMaxSymbols = 5;
							try
							{
								intMaxSymbols = int.Parse(xr.ReadString());
							}
							catch
							{
								intMaxSymbols = 5;
							}
							EverNextRef.MaxSymbols = intMaxSymbols;
							break;

							case "MINDOCLENGTH":
							// The minimum and maximum document lengths are set independently, and
							// neither is compared with the other.
							int intMinDocLength = 80;
							try
							{
								intMinDocLength = int.Parse(xr.ReadString());
							}
							catch
							{
								intMinDocLength = 80;
							}
							EverNextRef.MinDocLength = intMinDocLength;
							break;

							case "MAXDOCLENGTH":
							// A malformed maximum stores 240. A document that sets only the
							// minimum leaves the maximum from earlier settings.
							int intMaxDocLength = 240;
							try
							{
								intMaxDocLength = int.Parse(xr.ReadString());
							}
							catch
							{
								intMaxDocLength = 240;
							}
							EverNextRef.MaxDocLength = intMaxDocLength;
							break;

							case "FULLPOCKETDETECTIONENABLED":
							// A malformed value disables full-pocket detection, mapping the bool
							// onto the sorter's Enabled or Disabled value like the double-feed
							// switch.
							bool boFullPocketDetection = false;
							try
							{
								boFullPocketDetection = bool.Parse(xr.ReadString());
							}
							catch
							{
								boFullPocketDetection = false;
							}
							if (boFullPocketDetection)
							{
								EverNextRef.FullPocketDetectionEnabled = SorterParameterValue.Enabled;
							}
							else
							{
								EverNextRef.FullPocketDetectionEnabled = SorterParameterValue.Disabled;
							}
							break;

							case "SAVEIMAGESENABLED":
							// Unlike the other sorter switches, malformed text here is swallowed
							// and WriteToExternal keeps its previous value.
							try
							{
								if (bool.Parse(xr.ReadString()))
								{
									EverNextRef.WriteToExternal = true;
								}
								else
								{
									EverNextRef.WriteToExternal = false;
								}
							}
							catch
							{
							}
							break;

							case "SAVEIMAGESROOTLOCATION":
							try
							{
								// The root location is stored exactly as read, with no trimming
								// and empty text included.
								EverNextRef.ExternalRootLocation = xr.ReadString();
							}
							catch
							{
							}
							break;
						}
					}// end if xr.nodetype != xmlnodetype.endelement
					else if (xr.Name.ToString().ToUpper() == EverestXMLProperties.PRINTFONT && parentindex == 0)
					{
						// Closes the font block first. Later end tags are then dropped again until
						// another overridden PRINTFONT opens a block.
						printfontoverride = false;
						// The font goes to the print area recorded in parent. If parent is not a
						// print area, no font is built, but the gathered values stay in the locals
						// for a later block in the same call.
						switch (parent)
						{
							case EverestXMLProperties.PRINTAREA1:
							// System.Drawing.Font measures the size in points, converted from the
							// integer. It substitutes a default family when the name is not
							// available, and throws for a size of zero or less, which leaves the
							// method.
							EverNextRef.PrintFont = new System.Drawing.Font(printareastring1, printareafont1, printareastyle1);
							break;
							case EverestXMLProperties.PRINTAREA2:
							EverNextRef.PrintArea2Font = new System.Drawing.Font(printareastring2, printareafont2, printareastyle2);
							break;
							case EverestXMLProperties.PRINTAREA3:
							EverNextRef.PrintArea3Font = new System.Drawing.Font(printareastring3, printareafont3, printareastyle3);
							break;
							case EverestXMLProperties.PRINTAREA4:
							EverNextRef.PrintArea4Font = new System.Drawing.Font(printareastring4, printareafont3, printareastyle4);
							break;
						}
					}
				}//end if OverrideIDE

			}//end while xr.Read()
			// Reached when Read returns false at the end of the string. Exceptions thrown inside
			// the loop propagate without passing through here.
			xr.Close();
		}
	}
	#endregion


}
