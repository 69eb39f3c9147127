/*
 * Reads an XML configuration string for check scanning and writes what it finds onto the
 * EverNextRef object and its CurrentDeviceParameters. The single method walks the document once,
 * node by node, and treats it as a flat stream of tags rather than a tree. Section start tags such
 * as MICR, FRONTIMAGE1, SNIPPET3 or PRINTAREA2 only record which area the following leaf tags
 * belong to, and CHECKS, RIGID or FULLPAGE record which document kind is being described. Leaf
 * tags read their text and store it on the matching member, and most area settings are applied
 * only while the document kind is CheckType.Normal. Order inside a section matters: ENABLED or
 * PRINTINGENABLED must come before FORMAT or PRINTTYPE, and font parts are held in locals until
 * the PRINTFONT end tag builds the Font. Most handlers catch bad numbers or booleans and use a
 * fixed fallback or keep the old value, but ONEDOCMODE and malformed XML throw out of the method
 * with earlier settings already applied.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Runtime.Remoting;
using Eldalix;
using Eldalix.VisionAPI;
using System.Diagnostics;
using Eldalix.Utilities.MICR;
using System.Management;
using Eldalix.Utilities.Settings;
using System.Reflection;
using System.Security;

namespace Eldalix.EverestAPI
{
    /// <summary>
    /// Summary description for myHttpServer.
    /// </summary>
    public partial class MyHttpServer : HttpServer
    {
        #region Parsers

        /// <summary>
        /// Parses xmldata in one forward pass and applies each recognised setting as soon as its
        /// tag is read, so a document that fails partway leaves the earlier settings in place.
        /// State that spans several nodes lives only in locals: the current area, the document
        /// kind, the per-area font parts and the image-enabled flags. Each call therefore starts
        /// those from the same defaults. EverNextRef members that the document does not mention
        /// keep whatever value they already had, and PocketExceptions is the one collection rebuilt
        /// on every call. A null xmldata makes the StringReader constructor throw
        /// ArgumentNullException before anything is changed.
        /// </summary>
        public void ParseXMLConfigurationInputChecks(string xmldata)
        {
            
            // Every trace line in this method is prefixed by BuildLogLineEntry with the method's
            // own name, which is looked up through reflection each time a line is written. The
            // first argument is 0 on ordinary lines and 10 on the MICR font warnings further down.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entering method.");
            // The reader runs over an in-memory StringReader and never builds a tree. That is why
            // section membership has to be tracked by hand in currentAreaString instead of by
            // asking for a node's parent.
            XmlTextReader myXMLTextReader = new XmlTextReader(new StringReader(xmldata));
            // With no resolver, references in the document to external resources such as DTDs or
            // entities are not resolved or fetched while the reader runs.
            myXMLTextReader.XmlResolver = null;
            // Holds the name of the section that the next leaf tags belong to, for example
            // FRONTIMAGE1 or SNIPPET4. Only section start tags set it and end tags never clear it,
            // so a leaf that appears after its section has closed still applies to the last
            // section opened. A leaf that appears before any section sees the empty string and
            // matches no area case in the inner switches.
            string currentAreaString = "";
            // Holds the document kind from the most recent CHECKS, RIGID or FULLPAGE start tag,
            // stored as its int value. Most area handlers act only while it equals
            // CheckType.Normal, so sections under the other kinds are largely read and passed
            // over. Before any of those tags it holds 0.
            int checkType = 0;
            // Font parts for the four print areas are collected here from FONTFAMILY, FONTSIZE and
            // the three style tags. They become a Font only when that area's PRINTFONT end tag is
            // reached. Until a FONTFAMILY tag for the area is read, the family stays the empty
            // string.
            string printArea1FontFamily = "";
            // When FONTSIZE is missing, the size used is 10. An unparseable FONTSIZE gives 12
            // instead, so the two cases do not produce the same size.
            int printArea1FontSize = 10;
            // Each style starts as Regular. Bold, Italic and Underline are OR-ed in when their
            // tags say true. A false value never removes a flag already set, so two font blocks
            // for the same area in one document add their styles together.
            FontStyle printArea1FontStyle = FontStyle.Regular;
            string printArea2FontFamily = "";
            int printArea2FontSize = 10;
            FontStyle printArea2FontStyle = FontStyle.Regular;
            string printArea3FontFamily = "";
            int printArea3FontSize = 10;
            FontStyle printArea3FontStyle = FontStyle.Regular;
            string printArea4FontFamily = "";
            int printArea4FontSize = 10;
            FontStyle printArea4FontStyle = FontStyle.Regular;
            // These flags are raised when an image area's ENABLED is true in a normal document and
            // are never lowered during the call. In back-compat mode, FORMAT is applied only when
            // the matching flag is already set, so ENABLED must come before FORMAT inside that
            // image section.
            bool isFrontImage1Enabled = false;
            bool isFrontImage2Enabled = false;
            bool isRearImage1Enabled = false;
            bool isRearImage2Enabled = false;

            // A new list is created on every call. Exception entries from an earlier configuration
            // are dropped, and only the EXCEPTION tags of this document fill it. The list is
            // replaced before any tag is read, so this happens even if parsing fails later.
            EverNextRef.PocketExceptions = new ArrayList();

            // Read advances one node at a time, including whitespace, comments and text nodes, and
            // returns false at the end of the document. Malformed XML makes it throw XmlException,
            // which this method does not catch.
            while (myXMLTextReader.Read())
            {
                // Start tags, text, whitespace and every other non-end node go to the tag switch.
                // End tags go to the else branch, which reacts only to PRINTFONT. Text and
                // whitespace nodes have an empty Name, so they produce an empty tagName that
                // matches no case.
                if (myXMLTextReader.NodeType != XmlNodeType.EndElement)
                {
                    // Tag names are upper-cased, so FrontImage1, FRONTIMAGE1 and frontimage1
                    // select the same case. Values are not treated the same way everywhere: some
                    // handlers upper-case the text and others, such as FONT and OCRREADENGINE,
                    // compare it exactly.
                    string tagName = myXMLTextReader.Name.ToString().ToUpper();

                    switch (tagName)
                    {
                        // ONEDOCMODE is not tied to any section or document kind. An empty value
                        // leaves OneDocMode as it was.
                        case "ONEDOCMODE":
                            // ReadString returns the element's text and leaves the reader on the
                            // element's closing tag. The loop's next Read then moves past that
                            // closing tag, so leaf end tags never reach the else branch that
                            // watches for PRINTFONT.
                            string oneDoc = myXMLTextReader.ReadString();
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved OneDocMode.  Value: " + oneDoc);
                            if (oneDoc != "")
                            {
                                // bool.Parse accepts true or false in any letter case, with
                                // surrounding whitespace. Any other text, such as 1 or yes, throws
                                // FormatException. There is no catch around this call, so the
                                // exception leaves the method with the settings read so far
                                // already applied.
                                bool tempOneDocMode = bool.Parse(oneDoc);
                                EverNextRef.CurrentDeviceParameters.OneDocMode = tempOneDocMode;
                            }
                            break;

                        // FEEDINGMODE: HOPPER in any letter case selects Auto, except on the X920
                        // device type, which always gets Manual. Any other non-empty value selects
                        // Manual, and an empty value changes nothing.
                        case "FEEDINGMODE":
                            string feedingMode = myXMLTextReader.ReadString();
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved FeedingMode.  Value: " + feedingMode);
                            if (feedingMode != "")
                            {
                                // Worked cases: 'hopper' on X920 gives Manual, 'hopper' on any
                                // other device type gives Auto, and 'sheet' on any device type
                                // gives Manual.
                                if (feedingMode.ToUpper() == "HOPPER")
                                {

                                    // On the X920 device type the requested hopper mode is
                                    // replaced by Manual, and a trace line records the override.
                                    if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                    {
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: Feed mode");
                                        EverNextRef.CurrentDeviceParameters.FeedMode = FeedingMode.Manual;
                                    }
                                    else
                                    {
                                        EverNextRef.CurrentDeviceParameters.FeedMode = FeedingMode.Auto;
                                    }
                                    
                                }
                                else
                                {
                                    // Every non-empty value other than HOPPER lands here,
                                    // including misspellings, so a typo switches feeding to Manual
                                    // rather than keeping the old mode.
                                    EverNextRef.CurrentDeviceParameters.FeedMode = FeedingMode.Manual;
                                }
                            }
                            break;
                        // HANDDROPDELAY stores the parsed integer. The value 100 is used both when
                        // the text is empty and when Int32.Parse fails. For example, '250' gives
                        // 250, '' and 'abc' both give 100, and '-5' gives -5 because no range is
                        // enforced.
                        case "HANDDROPDELAY":
                            string handDropDelayString = myXMLTextReader.ReadString();
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved HandDropDelay.  Value: " + handDropDelayString);
                            if (handDropDelayString != "")
                            {
                                try
                                {
                                    // Int32.Parse allows surrounding whitespace and a sign, and
                                    // throws on overflow. Text beyond the int range, such as
                                    // '99999999999', therefore also falls back to 100.
                                    EverNextRef.HandDropDelay = Int32.Parse(handDropDelayString);
                                }
                                catch
                                {
                                    EverNextRef.HandDropDelay = 100;
                                }
                            }
                            else
                                EverNextRef.HandDropDelay = 100;
                            break;
                        case "USEADVANCEDOPTIONS":
                            string useAdvancedOptionsStr = myXMLTextReader.ReadString();
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved AdvancedOptions.  Value: " + useAdvancedOptionsStr);
                            try
                            {
                                bool useAdvancedOptions = bool.Parse(useAdvancedOptionsStr);
                            }
                            catch
                            {
                            }
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Advanced parameters: FALSE");
                            break;
                        // The MICR start tag only marks the section. Its children FONT, SPACES and
                        // ENABLED check currentAreaString to tell that they belong to it.
                        case "MICR":
                            currentAreaString = "MICR";
                            break;
                        // FONT is acted on only inside the MICR section. Elsewhere its text is not
                        // read, so the next Read lands on it as a nameless text node and it is
                        // ignored.
                        case "FONT":
            
                            if (currentAreaString == "MICR")
                            {
                                string fontName = myXMLTextReader.ReadString();
                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved MICRFont.  Value: " + fontName);
                                
                                // The value is matched exactly and case-sensitively. Text such as
                                // 'auto' or 'E13B ' with a trailing space matches no case, and
                                // MicrFont keeps its previous value.
                                switch(fontName)
                                {
                                    case "AUTO":
                                        EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.AnyMicrFontNonOCR;
                                        break;
                                    // Each +OCR variant (AUTOOCR, CMC7OCR and E13BOCR) is stored
                                    // as its non-OCR counterpart, with a warning traced at level
                                    // 10. Apart from that trace line, the caller gets no sign that
                                    // the requested font was changed.
                                    case "AUTOOCR":
                                        EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.AnyMicrFontNonOCR;
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "MICR font was set to a +OCR font.  These fonts are not available on X-base platforms.  The MICR font will be automatically set the non-OCR version of the font.");
                                        break;
                                    // CMC7 and E13B map directly to MicrFont.Cmc7 and
                                    // MicrFont.E13B.
                                    case "CMC7":
                                        EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.Cmc7;
                                        break;
                                    case "CMC7OCR":
                                        EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.Cmc7;
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "MICR font was set to a +OCR font.  These fonts are not available on X-base platforms.  The MICR font will be automatically set the non-OCR version of the font.");
                                        break;
                                    case "E13B":
                                        EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.E13B;
                                        break;
                                    case "E13BOCR":
                                        EverNextRef.CurrentDeviceParameters.MicrFont = MicrFont.E13B;
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "MICR font was set to a +OCR font.  These fonts are not available on X-base platforms.  The MICR font will be automatically set the non-OCR version of the font.");
                                        break;

                                }
                            }
                            
                            break;

                        // SPACES, which also applies only inside MICR, is upper-cased before
                        // matching, so 'all' and 'ALL' both give AcceptAllSpaces.
                        case "SPACES":
                            
                            if (currentAreaString == "MICR")
                            {
                                string micrSpaces = myXMLTextReader.ReadString();
                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved MICRSpaces.  Value: " + micrSpaces);

                                switch (micrSpaces.ToUpper())
                                {
                                    case "ALL":
                                        EverNextRef.CurrentDeviceParameters.MicrSpaces = MicrSpace.AcceptAllSpaces;
                                        break;
                                    case "NONE":
                                        EverNextRef.CurrentDeviceParameters.MicrSpaces = MicrSpace.AcceptNoSpaces;
                                        break;
                                    // Any other text, including an empty value or a misspelling,
                                    // falls back to AcceptSingleSpaces rather than keeping the old
                                    // setting.
                                    default:
                                        EverNextRef.CurrentDeviceParameters.MicrSpaces = MicrSpace.AcceptSingleSpaces;
                                        break;
                                }
                            }

                            break;

                        // REJECTSYMBOL is not tied to a section or document kind, so it applies
                        // wherever it appears.
                        case "REJECTSYMBOL":

                            string strRejectSymbol = myXMLTextReader.ReadString();
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved MICR reject symol.  Value: " + strRejectSymbol);
                            // Empty or whitespace-only text leaves RejectSymol unchanged.
                            if (strRejectSymbol.Trim().Length > 0)
                            {
                                // Only the first character after trimming is kept. For example, '
                                // ab ' yields 'a'.
                                char[] rejectSymbol = strRejectSymbol.Trim().Substring(0, 1).ToCharArray();
                                EverNextRef.CurrentDeviceParameters.RejectSymol = rejectSymbol[0];
                            }

                            break;

                        // CHECKS, RIGID and FULLPAGE set the document kind for every following tag
                        // until the next of these three appears. Under RIGID or FULLPAGE, the area
                        // handlers below mostly skip their work because they test for Normal.
                        case "CHECKS":
                            checkType = (int)CheckType.Normal;
                            break;
                        case "RIGID":
                            checkType = (int)CheckType.Rigid;
                            break;
                        case "FULLPAGE":
                            checkType = (int)CheckType.FullPage;
                            break;

                        // These image area start tags send the later ENABLED, FORMAT, RESOLUTION,
                        // THRESHOLD, PAGING and COLORDEPTH tags to ImagePropertiesFront1,
                        // ImagePropertiesFront2, ImagePropertiesRear1 and ImagePropertiesRear2
                        // respectively.
                        case "FRONTIMAGE1":
                            currentAreaString = "FRONTIMAGE1";
                            break;
                        case "FRONTIMAGE2":
                            currentAreaString = "FRONTIMAGE2";
                            break;
                        case "REARIMAGE1":
                            currentAreaString = "REARIMAGE1";
                            break;
                        case "REARIMAGE2":
                            currentAreaString = "REARIMAGE2";
                            break;
                        // Snippet tags are numbered from 1, while the parameter objects are
                        // numbered from 0. SNIPPET1 writes SnippetProperties0 and
                        // CheckSnippet1Engine, and SNIPPET10 writes SnippetProperties9 and
                        // CheckSnippet10Engine.
                        case "SNIPPET1":
                            currentAreaString = "SNIPPET1";
                            break;
                        case "SNIPPET2":
                            currentAreaString = "SNIPPET2";
                            break;
                        case "SNIPPET3":
                            currentAreaString = "SNIPPET3";
                            break;
                        case "SNIPPET4":
                            currentAreaString = "SNIPPET4";
                            break;
                        case "SNIPPET5":
                            currentAreaString = "SNIPPET5";
                            break;
                        case "SNIPPET6":
                            currentAreaString = "SNIPPET6";
                            break;
                        case "SNIPPET7":
                            currentAreaString = "SNIPPET7";
                            break;
                        case "SNIPPET8":
                            currentAreaString = "SNIPPET8";
                            break;
                        case "SNIPPET9":
                            currentAreaString = "SNIPPET9";
                            break;
                        case "SNIPPET10":
                            currentAreaString = "SNIPPET10";
                            break;
                        // Print area start tags route the print, font, sequence and image tags.
                        // Area 1 writes the unnumbered EverNextRef members such as PrintEnabled,
                        // PrintString, PrintFont and PrintImage, while areas 2 to 4 write members
                        // that carry their number.
                        case "PRINTAREA1":
                            currentAreaString = "PRINTAREA1";
                            break;
                        case "PRINTAREA2":
                            currentAreaString = "PRINTAREA2";
                            break;
                        case "PRINTAREA3":
                            currentAreaString = "PRINTAREA3";
                            break;
                        case "PRINTAREA4":
                            currentAreaString = "PRINTAREA4";
                            break;

                        // Every section shares the ENABLED tag. Its text is read once and turned
                        // into a bool, then sent on according to currentAreaString. In a section
                        // that the inner switch does not list, the value is read and dropped.
                        case "ENABLED":
                            string enableString = myXMLTextReader.ReadString();
                            bool enabled = false;
                            // Back-compat mode expects true or false text. For example, 'True'
                            // gives true, while '1' fails bool.Parse and gives false.
                            if (EverNextRef.BackCompatEnabled)
                            {
                                try
                                {
                                    enabled = bool.Parse(enableString);
                                }
                                catch
                                {
                                    enabled = false;
                                }
                            }
                            else
                            {
                                // Otherwise the text must be an integer, and only exactly 1 counts
                                // as enabled. For example, '1' gives true, '0' or '2' give false,
                                // and 'true' fails Int32.Parse, becomes 0 and gives false.
                                Int32 enableValue = 0;
                                try
                                {
                                    enableValue = Int32.Parse(enableString);
                                }
                                catch
                                {
                                    enableValue = 0;
                                }
                                if (enableValue == 1)
                                    enabled = true;
                                else
                                    enabled = false;
                            }

                            switch (currentAreaString)
                            {
                                // MICR reading is switched on or off whatever the document kind,
                                // because this case does not test checkType.
                                case "MICR":
                                    EverNextRef.CurrentDeviceParameters.EnableMicr = enabled;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved MICREnabled.  Value: " + enabled.ToString());
                                    break;

                                #region SAFE

                                // Front image 1 in a normal document: when disabled, its
                                // properties are reset to TIF, colour depth 256, normal paging,
                                // AUTO resolution and threshold 0. When enabled, only
                                // isFrontImage1Enabled is raised, and the properties are left for
                                // the FORMAT and related tags that follow. Outside a normal
                                // document nothing changes except the trace line.
                                case "FRONTIMAGE1":
                                    if (!enabled && checkType == (int)CheckType.Normal)
                                    {
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format = ImageFormat.TIF;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.ColorDepth = 256;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Paging = ImagePaging.NormalPaging;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Resolution = ImageResolution.AUTO;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Threshold = 0;
                                    }
                                    else if(enabled && checkType == (int)CheckType.Normal)
                                        isFrontImage1Enabled = true;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage1Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as FRONTIMAGE1, applied to ImagePropertiesFront2 and
                                // isFrontImage2Enabled.
                                case "FRONTIMAGE2":
                                    if (!enabled && checkType == (int)CheckType.Normal)
                                    {
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format = ImageFormat.TIF;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.ColorDepth = 256;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Paging = ImagePaging.NormalPaging;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Resolution = ImageResolution.AUTO;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Threshold = 0;
                                    }
                                    else if(enabled && checkType == (int)CheckType.Normal)
                                        isFrontImage2Enabled = true;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage2Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as FRONTIMAGE1, applied to ImagePropertiesRear1 and
                                // isRearImage1Enabled.
                                case "REARIMAGE1":
                                    if (!enabled && checkType == (int)CheckType.Normal)
                                    {
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format = ImageFormat.TIF;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.ColorDepth = 256;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Paging = ImagePaging.NormalPaging;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Resolution = ImageResolution.AUTO;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Threshold = 0;
                                    }
                                    else if(enabled && checkType == (int)CheckType.Normal)
                                        isRearImage1Enabled = true;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage1Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as FRONTIMAGE1, applied to ImagePropertiesRear2 and
                                // isRearImage2Enabled.
                                case "REARIMAGE2":
                                    if (!enabled && checkType == (int)CheckType.Normal)
                                    {
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format = ImageFormat.TIF;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.ColorDepth = 256;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Paging = ImagePaging.NormalPaging;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Resolution = ImageResolution.AUTO;
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Threshold = 0;
                                    }
                                    else if(enabled && checkType == (int)CheckType.Normal)
                                        isRearImage2Enabled = true;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage2Enabled.  Value: " + enabled.ToString());
                                    break;

                                // Snippet 1, held in SnippetProperties0: when disabled in a normal
                                // document, Enable is set to No and side, colour, compression,
                                // size, units, orientation and position are cleared. When enabled
                                // in a normal document, only Enable is set to Yes, and the
                                // remaining properties keep their values until later tags in the
                                // section overwrite them.
                                case "SNIPPET1":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties0.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet1Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties1.
                                case "SNIPPET2":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties1.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet2.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties2.
                                case "SNIPPET3":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties2.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet3Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties3.
                                case "SNIPPET4":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties3.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet4Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties4.
                                case "SNIPPET5":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties4.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet5Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties5.
                                case "SNIPPET6":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties5.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet6Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties6.
                                case "SNIPPET7":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties6.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet7Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties7.
                                case "SNIPPET8":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties7.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet8Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties8.
                                case "SNIPPET9":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties8.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet9Enabled.  Value: " + enabled.ToString());
                                    break;
                                // Same rule as SNIPPET1, applied to SnippetProperties9.
                                case "SNIPPET10":
                                        if (!enabled && checkType == (int)CheckType.Normal)
                                        {
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.Enable = SnippetEnable.No;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.Front = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Compression = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Height = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Millimeters = false;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Width = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Xposition = 0;
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Yposition = 0;
                                        }
                                        else if (checkType == (int)CheckType.Normal)
                                            EverNextRef.CurrentDeviceParameters.SnippetProperties9.Enable = SnippetEnable.Yes;
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet10Enabled.  Value: " + enabled.ToString());
                                    break;

                                // Print areas take their value from the raw text through
                                // bool.Parse, not from the enabled value worked out above, and
                                // they do so whether or not back-compat is on. So 'true' turns
                                // area 1 on, while '1' lands in the catch and turns it off.
                                case "PRINTAREA1":
                                    if (checkType == (int)CheckType.Normal)
                                    {
                                        string printEnableStr = enableString;
                                        try
                                        {
                                            // The X920 device type always has print area 1 off,
                                            // whatever the text says, and a trace line records the
                                            // override.
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea1.");
                                                EverNextRef.PrintEnabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintEnabled = bool.Parse(printEnableStr);
                                            }
                                        }
                                        catch
                                        {
                                            // Text other than true or false turns printing off for
                                            // this area.
                                            EverNextRef.PrintEnabled = false;
                                        }

                                        // Turning area 1 off also sets
                                        // CurrentDeviceParameters.EnablePrint to None. Turning it
                                        // on leaves EnablePrint unchanged until a later PRINTTYPE
                                        // tag sets it.
                                        if (!EverNextRef.PrintEnabled)
                                        {
                                            EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.None;
                                        }

                                        // The tag name in this line is read from the reader's
                                        // current node after ReadString, which is the closing
                                        // ENABLED tag. The result reads like 'Retrieved
                                        // ENABLEDPRINTAREA1'.
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnableStr);
                                    }
                                    break;
                                // Areas 2 to 4 follow the same X920 override and bool.Parse rule,
                                // but they only store their own flag. No device-level print type
                                // is cleared for them here.
                                case "PRINTAREA2":
                                     if (checkType == (int)CheckType.Normal)
                                    {
                                        string printEnableStr = enableString;
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea2.");
                                                EverNextRef.PrintArea2Enabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintArea2Enabled = bool.Parse(printEnableStr);
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea2Enabled = false;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnableStr);
                                    }
                                    break;
                                // Same as PRINTAREA2, storing PrintArea3Enabled.
                                case "PRINTAREA3":
                                    if (checkType == (int)CheckType.Normal)
                                    {
                                        string printEnableStr = enableString;
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea3.");
                                                EverNextRef.PrintArea3Enabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintArea3Enabled = bool.Parse(printEnableStr);
                                            }
                                            
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea3Enabled = false;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnableStr);
                                    }
                                    break;
                                // Same as PRINTAREA2, storing PrintArea4Enabled.
                                case "PRINTAREA4":
                                    if (checkType == (int)CheckType.Normal)
                                    {
                                        string printEnableStr = enableString;
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea4.");
                                                EverNextRef.PrintArea4Enabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintArea4Enabled = bool.Parse(printEnableStr);
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea4Enabled = false;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnableStr);
                                    }
                                    break;
                           
                                #endregion
                            }
                            
                            break;
                        // FORMAT is upper-cased and converted by StringToImageFormat. It applies
                        // only to the four image sections and only in a normal document.
                        case "FORMAT":
                            string formatStr = myXMLTextReader.ReadString().ToUpper();

                            switch (currentAreaString)
                            {
                                case "FRONTIMAGE1":
                                    // In back-compat mode the format is stored only if this
                                    // image's ENABLED tag was true earlier in the document.
                                    // Without back-compat it is stored regardless of ENABLED.
                                    // Example: with back-compat on, a FORMAT that comes before
                                    // ENABLED is ignored, because the flag is still false when
                                    // FORMAT is read.
                                    if (checkType == (int)CheckType.Normal && EverNextRef.BackCompatEnabled)
                                    {
                                        if (isFrontImage1Enabled)
                                            EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format = StringToImageFormat(formatStr);
                                    }
                                    else if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Format = StringToImageFormat(formatStr);
                                    break;
                                case "FRONTIMAGE2":
                                    if (checkType == (int)CheckType.Normal && EverNextRef.BackCompatEnabled)
                                    {
                                        if (isFrontImage2Enabled)
                                            EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format = StringToImageFormat(formatStr);
                                    }
                                    else if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Format = StringToImageFormat(formatStr);
                                    break;
                                case "REARIMAGE1":
                                    if (checkType == (int)CheckType.Normal && EverNextRef.BackCompatEnabled)
                                    {
                                        if (isRearImage1Enabled)
                                            EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format = StringToImageFormat(formatStr);
                                    }
                                    else if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Format = StringToImageFormat(formatStr);
                                    break;
                                case "REARIMAGE2":
                                    if (checkType == (int)CheckType.Normal && EverNextRef.BackCompatEnabled)
                                    {
                                        if (isRearImage2Enabled)
                                            EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format = StringToImageFormat(formatStr);
                                    }
                                    else if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Format = StringToImageFormat(formatStr);
                                    break;
                            }
                            // This line is written for every section, including ones where nothing
                            // was stored, so it shows what was read, not what was applied.
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentAreaString + "FORMAT.  Value: " + formatStr);
                            break;
                        // RESOLUTION is upper-cased, converted by StringToImageResolution and
                        // stored for the current image in a normal document. Unlike FORMAT, it
                        // does not check the enabled flags.
                        case "RESOLUTION":
                            string resolutionStr = myXMLTextReader.ReadString().ToUpper();

                            switch (currentAreaString)
                            {
                                case "FRONTIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Resolution = StringToImageResolution(resolutionStr);
                                    break;
                                case "FRONTIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Resolution = StringToImageResolution(resolutionStr);
                                    break;
                                case "REARIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Resolution = StringToImageResolution(resolutionStr);
                                    break;
                                case "REARIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Resolution = StringToImageResolution(resolutionStr);
                                    break;
                            }
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentAreaString + "RESOLUTION.  Value: " + resolutionStr);
                            break;
                        // THRESHOLD uses TryParse, so bad text leaves the threshold unchanged and
                        // skips the area switch entirely. For example, '128' stores 128, while 'x'
                        // stores nothing and writes no trace line.
                        case "THRESHOLD":
                            int threshold;
                            if (!Int32.TryParse(myXMLTextReader.ReadString().ToUpper(), out threshold))
                                break;
                            switch (currentAreaString)
                            {
                                case "FRONTIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Threshold = threshold;
                                    break;
                                case "FRONTIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Threshold = threshold;
                                    break;
                                case "REARIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Threshold = threshold;
                                    break;
                                case "REARIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Threshold = threshold;
                                    break;
                            }
                            break;

                        // PAGING is upper-cased and converted by StringToImagePaging for the
                        // current image in a normal document. Only FRONTIMAGE1 writes the extra
                        // timestamped trace line before storing.
                        case "PAGING":
                            string pagingStr = myXMLTextReader.ReadString().ToUpper();
                            switch (currentAreaString)
                            {
                                case "FRONTIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                    {
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "EE - " + DateTime.Now.ToString() + " >> ParseXMLConfigurationInputChecks >> Setting deviceparameters->ImagePropertiesFront1->Paging.  Value: " + pagingStr);
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.Paging = StringToImagePaging(pagingStr);
                                    }
                                    break;
                                case "FRONTIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.Paging = StringToImagePaging(pagingStr);
                                    break;
                                case "REARIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.Paging = StringToImagePaging(pagingStr);
                                    break;
                                case "REARIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.Paging = StringToImagePaging(pagingStr);
                                    break;
                            }
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentAreaString + "PAGING.  Value: " + pagingStr);
                            break;
                  
                        // COLORDEPTH falls back to 256 on unparseable text, the same depth a
                        // disabled image is reset to. Any integer is accepted as given, so '24'
                        // stores 24.
                        case "COLORDEPTH":
                            int colorDepth = 256;
                            try
                            {
                                colorDepth = Int32.Parse(myXMLTextReader.ReadString().ToUpper());
                            }
                            catch
                            {
                                colorDepth = 256;
                            }
                            // The depth is parsed before the area is known, so outside the image
                            // sections, or in a document that is not normal, it is computed,
                            // logged and dropped.
                            switch (currentAreaString)
                            {
                                case "FRONTIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront1.ColorDepth = colorDepth;
                                    break;
                                case "FRONTIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesFront2.ColorDepth = colorDepth;
                                    break;
                                case "REARIMAGE1":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear1.ColorDepth = colorDepth;
                                    break;
                                case "REARIMAGE2":
                                    if (checkType == (int)CheckType.Normal)
                                        EverNextRef.CurrentDeviceParameters.ImagePropertiesRear2.ColorDepth = colorDepth;
                                    break;
                            }
                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentAreaString + "COLORDEPTH.  Value: " + colorDepth.ToString());
                            break;

                        // PRINTINGENABLED is a second way to switch a print area on or off. It
                        // follows the same rules as ENABLED inside a print area: X920 is always
                        // off, other devices use bool.Parse, failure means off, and area 1 being
                        // off also sets EnablePrint to None. Unlike ENABLED, it checks the
                        // document kind and area before reading its text.
                        case "PRINTINGENABLED":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    // For area 1, the device-level EnablePrint is cleared whenever
                                    // PrintEnabled ends up false.
                                    case "PRINTAREA1":
                                        string printEnable1String = myXMLTextReader.ReadString();
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea1.");
                                                EverNextRef.PrintEnabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintEnabled = bool.Parse(printEnable1String);
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintEnabled = false;
                                        }

                                        if (!EverNextRef.PrintEnabled)
                                        {
                                            EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.None;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnable1String);
                                        break;
                                    // Areas 2 to 4 store only their own flag. Their print types
                                    // live on EverNextRef and are not reset here.
                                    case "PRINTAREA2":
                                        string printEnable2String = myXMLTextReader.ReadString();
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea2.");
                                                EverNextRef.PrintArea2Enabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintArea2Enabled = bool.Parse(printEnable2String);
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea2Enabled = false;
                                        }
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnable2String);
                                        break;
                                    case "PRINTAREA3":
                                        string printEnable3String = myXMLTextReader.ReadString();
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea3.");
                                                EverNextRef.PrintArea3Enabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintArea3Enabled = bool.Parse(printEnable3String);
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea3Enabled = false;
                                        }
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnable3String);
                                        break;
                                    case "PRINTAREA4":
                                        string printEnable4String = myXMLTextReader.ReadString();
                                        try
                                        {
                                            if (EverNextRef.CurrentDeviceType == DeviceType.X920)
                                            {
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Device is I:Deal. Setting static value for: PrintArea4.");
                                                EverNextRef.PrintArea4Enabled = false;
                                            }
                                            else
                                            {
                                                EverNextRef.PrintArea4Enabled = bool.Parse(printEnable4String);
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea4Enabled = false;
                                        }
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Retrieved " + myXMLTextReader.Name.ToString().ToUpper() + currentAreaString + ".  Value: " + printEnable4String);
                                        break;
                                }
                            }
                            break;

                        // PRINTTYPE depends on order. The area's enabled flag must already be
                        // true, either because its ENABLED or PRINTINGENABLED tag came earlier in
                        // this document or because a true value remains on EverNextRef from
                        // before. When the flag is false, the text is not read and the existing
                        // type is kept.
                        case "PRINTTYPE":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        if (EverNextRef.PrintEnabled)
                                        {
                                            string printType1String = myXMLTextReader.ReadString();
                                            // Area 1 writes the device parameter EnablePrint
                                            // directly, converting with StringToPrintType. Areas 2
                                            // to 4 keep their type in EverNextRef members instead.
                                            EverNextRef.CurrentDeviceParameters.EnablePrint = StringToPrintType(printType1String);
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        if (EverNextRef.PrintArea2Enabled)
                                        {
                                            string printType2String = myXMLTextReader.ReadString();
                                            EverNextRef.PrintArea2PrintType = StringToPrintType(printType2String);
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        if (EverNextRef.PrintArea3Enabled)
                                        {
                                            string printType3String = myXMLTextReader.ReadString();
                                            EverNextRef.PrintArea3PrintType = StringToPrintType(printType3String);
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        if (EverNextRef.PrintArea4Enabled)
                                        {
                                            string printType4String = myXMLTextReader.ReadString();
                                            EverNextRef.PrintArea4PrintType = StringToPrintType(printType4String);
                                        }
                                        break;
                                }
                            }
                            break;

                        // PRINTPOSITION and PRINTTEXTPOSITION are two names for the same per-area
                        // setting. Unparseable text gives 10, and any integer, negative ones
                        // included, is stored as parsed.
                        case "PRINTPOSITION":
                        case "PRINTTEXTPOSITION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        try
                                        {
                                            EverNextRef.PrintPosition = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintPosition = 10;
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        try
                                        {
                                            EverNextRef.PrintArea2Position = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea2Position = 10;
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        try
                                        {
                                            EverNextRef.PrintArea3Position = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea3Position = 10;
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        try
                                        {
                                            EverNextRef.PrintArea4Position = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea4Position = 10;
                                        }
                                        break;
                                }
                            }
                            break;

                        // This tag is recognised but sets nothing. Its text is not read, so the
                        // next Read sees it as a nameless text node and passes over it.
                        case "AGPPRINTQUALITY":
                            break;

                        // FONTFAMILY stores the family name exactly as written in the area's
                        // local. It is used only when the PRINTFONT end tag builds the Font.
                        case "FONTFAMILY":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        printArea1FontFamily = myXMLTextReader.ReadString();
                                        break;
                                    case "PRINTAREA2":
                                        printArea2FontFamily = myXMLTextReader.ReadString();
                                        break;
                                    case "PRINTAREA3":
                                        printArea3FontFamily = myXMLTextReader.ReadString();
                                        break;
                                    case "PRINTAREA4":
                                        printArea4FontFamily = myXMLTextReader.ReadString();
                                        break;
                                }
                            }
                            break;

                        // FONTSIZE is parsed as an integer and later cast to float for the Font,
                        // so '9' becomes 9.0f. Fractional text such as '9.5' fails Int32.Parse and
                        // becomes 12.
                        case "FONTSIZE":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        try
                                        {
                                            printArea1FontSize = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            // The failure value is 12, while a missing tag leaves
                                            // the initial 10.
                                            printArea1FontSize = 12;
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        try
                                        {
                                            printArea2FontSize = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            printArea2FontSize = 12;
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        try
                                        {
                                            printArea3FontSize = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            printArea3FontSize = 12;
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        try
                                        {
                                            printArea4FontSize = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            printArea4FontSize = 12;
                                        }
                                        break;
                                }
                            }
                            break;

                        // FONTBOLD: true adds Bold to the area's style. False or unparseable text
                        // adds nothing and does not remove a Bold set earlier.
                        case "FONTBOLD":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        bool isPrintArea1Bold = false;
                                        try
                                        {
                                            isPrintArea1Bold = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea1Bold = false;
                                        }
                                        // The bitwise OR keeps the flags already collected. For
                                        // example, bold true followed by italic true gives Bold |
                                        // Italic.
                                        if (isPrintArea1Bold)
                                            printArea1FontStyle |= FontStyle.Bold;
                                        break;
                                    case "PRINTAREA2":
                                        bool isPrintArea2Bold = false;
                                        try
                                        {
                                            isPrintArea2Bold = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea2Bold = false;
                                        }
                                        if (isPrintArea2Bold)
                                            printArea2FontStyle |= FontStyle.Bold;
                                        break;
                                    case "PRINTAREA3":
                                        bool isPrintArea3Bold = false;
                                        try
                                        {
                                            isPrintArea3Bold = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea3Bold = false;
                                        }
                                        if (isPrintArea3Bold)
                                            printArea3FontStyle |= FontStyle.Bold;
                                        break;
                                    case "PRINTAREA4":
                                        bool isPrintArea4Bold = false;
                                        try
                                        {
                                            isPrintArea4Bold = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea4Bold = false;
                                        }
                                        if (isPrintArea4Bold)
                                            printArea4FontStyle |= FontStyle.Bold;
                                        break;
                                }
                            }
                            break;

                        // FONTITALIC follows the same rule as FONTBOLD, adding Italic.
                        case "FONTITALIC":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        bool isPrintArea1Italic = false;
                                        try
                                        {
                                            isPrintArea1Italic = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea1Italic = false;
                                        }
                                        if (isPrintArea1Italic)
                                            printArea1FontStyle |= FontStyle.Italic;
                                        break;
                                    case "PRINTAREA2":
                                        bool isPrintArea2Italic = false;
                                        try
                                        {
                                            isPrintArea2Italic = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea2Italic = false;
                                        }
                                        if (isPrintArea2Italic)
                                            printArea2FontStyle |= FontStyle.Italic;
                                        break;
                                    case "PRINTAREA3":
                                        bool isPrintArea3Italic = false;
                                        try
                                        {
                                            isPrintArea3Italic = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea3Italic = false;
                                        }
                                        if (isPrintArea3Italic)
                                            printArea3FontStyle |= FontStyle.Italic;
                                        break;
                                    case "PRINTAREA4":
                                        bool isPrintArea4Italic = false;
                                        try
                                        {
                                            isPrintArea4Italic = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea4Italic = false;
                                        }
                                        if (isPrintArea4Italic)
                                            printArea4FontStyle |= FontStyle.Italic;
                                        break;
                                }
                            }
                            break;

                        // FONTUNDERLINE follows the same rule as FONTBOLD, adding Underline. All
                        // three style tags can be combined in any order within the area.
                        case "FONTUNDERLINE":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        bool isPrintArea1Underline = false;
                                        try
                                        {
                                            isPrintArea1Underline = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea1Underline = false;
                                        }
                                        if (isPrintArea1Underline)
                                            printArea1FontStyle |= FontStyle.Underline;
                                        break;
                                    case "PRINTAREA2":
                                        bool isPrintArea2Underline = false;
                                        try
                                        {
                                            isPrintArea2Underline = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea2Underline = false;
                                        }
                                        if (isPrintArea2Underline)
                                            printArea2FontStyle |= FontStyle.Underline;
                                        break;
                                    case "PRINTAREA3":
                                        bool isPrintArea3Underline = false;
                                        try
                                        {
                                            isPrintArea3Underline = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea3Underline = false;
                                        }
                                        if (isPrintArea3Underline)
                                            printArea3FontStyle |= FontStyle.Underline;
                                        break;
                                    case "PRINTAREA4":
                                        bool isPrintArea4Underline = false;
                                        try
                                        {
                                            isPrintArea4Underline = bool.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            isPrintArea4Underline = false;
                                        }
                                        if (isPrintArea4Underline)
                                            printArea4FontStyle |= FontStyle.Underline;
                                        break;
                                }
                            }
                            break;

                        // PRINTSTRING and PRINTTEXT are two names for the same setting. The text
                        // is stored first, then passed through
                        // DynamicPrinting.UpdateReturnNewLine, and its result replaces the stored
                        // value.
                        case "PRINTSTRING":
                        case "PRINTTEXT":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        EverNextRef.PrintString =  myXMLTextReader.ReadString();
                                        // Because the stored value is replaced in place, the
                                        // unprocessed text is not kept anywhere.
                                        EverNextRef.PrintString = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintString);
                                        break;
                                    case "PRINTAREA2":
                                        EverNextRef.PrintArea2String =  myXMLTextReader.ReadString();
                                        EverNextRef.PrintArea2String = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintArea2String);
                                        break;
                                    case "PRINTAREA3":
                                        EverNextRef.PrintArea3String =  myXMLTextReader.ReadString();
                                        EverNextRef.PrintArea3String = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintArea3String);
                                        break;
                                    case "PRINTAREA4":
                                        EverNextRef.PrintArea4String =  myXMLTextReader.ReadString();
                                        EverNextRef.PrintArea4String = DynamicPrinting.UpdateReturnNewLine(EverNextRef.PrintArea4String);
                                        break;
                                }
                                
                            }
                            break;

                        // PRINTIMAGE: blank or whitespace-only text clears the area's image to an
                        // empty string. Otherwise, print-driver mode passes the text to
                        // DecodeBase64ToBinaryFile and stores what it returns, and other modes
                        // store the text itself.
                        case "PRINTIMAGE":
                            if (checkType == (int)CheckType.Normal)
                            {
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        string printImageStr = myXMLTextReader.ReadString();
                                        if (printImageStr.Trim() != String.Empty)
                                        {
                                            // IsPrintDriverMode is read at the moment this tag is
                                            // parsed, so the stored form depends on the mode in
                                            // effect then.
                                            if(EverNextRef.IsPrintDriverMode)
                                                EverNextRef.PrintImage = DecodeBase64ToBinaryFile(printImageStr);
                                            else
                                                EverNextRef.PrintImage = printImageStr;
                                        }
                                        else
                                            EverNextRef.PrintImage = "";
                                        break;
                                    case "PRINTAREA2":
                                        string printArea2ImageStr = myXMLTextReader.ReadString();
                                        if (printArea2ImageStr.Trim() != String.Empty)
                                        {
                                            if(EverNextRef.IsPrintDriverMode)
                                                EverNextRef.PrintArea2Image = DecodeBase64ToBinaryFile(printArea2ImageStr);
                                            else
                                                EverNextRef.PrintArea2Image = printArea2ImageStr;
                                        }
                                        else
                                            EverNextRef.PrintArea2Image = "";
                                        break;
                                    case "PRINTAREA3":
                                        string printArea3ImageStr = myXMLTextReader.ReadString();
                                        if (printArea3ImageStr.Trim() != String.Empty)
                                        {
                                            if(EverNextRef.IsPrintDriverMode)
                                                EverNextRef.PrintArea3Image = DecodeBase64ToBinaryFile(printArea3ImageStr);
                                            else
                                                EverNextRef.PrintArea3Image = printArea3ImageStr;
                                        }
                                        else
                                            EverNextRef.PrintArea3Image = "";
                                        break;
                                    case "PRINTAREA4":
                                        string printArea4ImageStr = myXMLTextReader.ReadString();
                                        if (printArea4ImageStr.Trim() != String.Empty)
                                        {
                                            if(EverNextRef.IsPrintDriverMode)
                                                EverNextRef.PrintArea4Image = DecodeBase64ToBinaryFile(printArea4ImageStr);
                                            else
                                                EverNextRef.PrintArea4Image = printArea4ImageStr;
                                        }
                                        else
                                            EverNextRef.PrintArea4Image = "";
                                        break;
                                }
                                
                            }
                            break;
                        
                        // PRINTIMAGEPOSITION: an integer per print area, with 10 when the text
                        // does not parse.
                        case "PRINTIMAGEPOSITION":
                            if (checkType == (int)CheckType.Normal)
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        try
                                        {
                                            EverNextRef.PrintImagePosition = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintImagePosition = 10;
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        try
                                        {
                                            EverNextRef.PrintArea2ImagePosition = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea2ImagePosition = 10;
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        try
                                        {
                                            EverNextRef.PrintArea3ImagePosition = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea3ImagePosition = 10;
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        try
                                        {
                                            EverNextRef.PrintArea4ImagePosition = Int32.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea4ImagePosition = 10;
                                        }
                                        break;
                                }
                            break;
                        
                        // SEQUENCEBASE parses a 64-bit integer and stores it as the base. It also
                        // resets the running sequence number to that base, so sending a
                        // configuration again restarts numbering. Bad text changes neither value.
                        case "SEQUENCEBASE":
                            if (checkType == (int)CheckType.Normal)
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        try
                                        {
                                            EverNextRef.PrintArea1SequenceBase = Int64.Parse(myXMLTextReader.ReadString());
                                            // The running number is set only after the base
                                            // parsed, because an exception on the line above skips
                                            // this line.
                                            EverNextRef.PrintArea1SequenceNumber = EverNextRef.PrintArea1SequenceBase;
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        try
                                        {
                                            EverNextRef.PrintArea2SequenceBase = Int64.Parse(myXMLTextReader.ReadString());
                                            EverNextRef.PrintArea2SequenceNumber = EverNextRef.PrintArea2SequenceBase;
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        try
                                        {
                                            EverNextRef.PrintArea3SequenceBase = Int64.Parse(myXMLTextReader.ReadString());
                                            EverNextRef.PrintArea3SequenceNumber = EverNextRef.PrintArea3SequenceBase;
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        try
                                        {
                                            EverNextRef.PrintArea4SequenceBase = Int64.Parse(myXMLTextReader.ReadString());
                                            EverNextRef.PrintArea4SequenceNumber = EverNextRef.PrintArea4SequenceBase;
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                }
                            break;
                        
                        // SEQUENCEINCREMENT is 64-bit. Bad text keeps the previous increment, and
                        // no sign check is made, so '-1' is stored as -1.
                        case "SEQUENCEINCREMENT":
                            if (checkType == (int)CheckType.Normal)
                                switch (currentAreaString)
                                {
                                    case "PRINTAREA1":
                                        try
                                        {
                                            EverNextRef.PrintArea1SequenceIncrement = Int64.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        try
                                        {
                                            EverNextRef.PrintArea2SequenceIncrement = Int64.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        try
                                        {
                                            EverNextRef.PrintArea3SequenceIncrement = Int64.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        try
                                        {
                                            EverNextRef.PrintArea4SequenceIncrement = Int64.Parse(myXMLTextReader.ReadString());
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                }
                            break;
                            
                        
                       
                        // Franking settings are global rather than per area, but they still
                        // require a normal document. Unparseable text turns franking off.
                        case "FRANKINGENABLED":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.FrankingEnabled = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    EverNextRef.FrankingEnabled = false;
                                }
                            }
                            break;

                        // Selects whether front image 1 is franked. Unparseable text means false.
                        case "FRANKINGFRONTIMAGE1":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.FrankingFront1 = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    EverNextRef.FrankingFront1 = false;
                                }
                            }
                            break;

                        // Selects whether front image 2 is franked. Unparseable text means false.
                        case "FRANKINGFRONTIMAGE2":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.FrankingFront2 = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    EverNextRef.FrankingFront2 = false;
                                }
                            }
                            break;
                       
                        // true gives TrailingEdge and false gives LeadingEdge.
                        case "FRANKINGTRAILINGEDGE":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    if(bool.Parse(myXMLTextReader.ReadString()))
                                        EverNextRef.FrankingTrailEdgeAlignment = EdgeAlignment.TrailingEdge;
                                    else
                                        EverNextRef.FrankingTrailEdgeAlignment = EdgeAlignment.LeadingEdge;
                                }
                                catch
                                {
                                    // Unparseable text gives TrailingEdge, the same as true,
                                    // rather than the opposite of a valid false.
                                    EverNextRef.FrankingTrailEdgeAlignment = EdgeAlignment.TrailingEdge;
                                }
                            }
                            break;

                        // FRANKINGSTARTPOSITION uses 30 when the text does not parse.
                        case "FRANKINGSTARTPOSITION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.FrankingStartPosition = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    EverNextRef.FrankingStartPosition = 30;
                                }
                            }
                            break;
                       

                        // DEFAULTPOCKET: on a device that reports one pocket, any value other than
                        // 1 is replaced by 1. With more pockets the parsed value is kept without
                        // an upper-bound check. For example, Pockets 1 with value 3 gives 1,
                        // Pockets 4 with value 3 gives 3, and bad text gives 1.
                        case "DEFAULTPOCKET":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.DefaultPocket = Int32.Parse(myXMLTextReader.ReadString());
                                    // The pocket count comes from CurrentDeviceInformation, so it
                                    // has to be filled in before this method runs for the clamp to
                                    // take effect.
                                    if (EverNextRef.CurrentDeviceInformation.Pockets == 1 && EverNextRef.DefaultPocket != 1)
                                        EverNextRef.DefaultPocket = 1;
                                }
                                catch
                                {
                                    EverNextRef.DefaultPocket = 1;
                                }
                            }
                            break;
                        
                        // Unparseable text turns exception pocketing off.
                        case "USEEXCEPTIONPOCKETING":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.UseExceptionPocketing = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    EverNextRef.UseExceptionPocketing = false;
                                }
                            }
                            break;
                        
                        // EXCEPTIONPOCKET is forced to 1 on a one-pocket device whatever its
                        // value, and bad text also gives 1.
                        case "EXCEPTIONPOCKET":
                            if (checkType == (int)CheckType.Normal)
                            {
                                try
                                {
                                    EverNextRef.ExceptionPocket = Int32.Parse(myXMLTextReader.ReadString());
                                    if (EverNextRef.CurrentDeviceInformation.Pockets == 1)
                                        EverNextRef.ExceptionPocket = 1;
                                }
                                catch
                                {
                                    EverNextRef.ExceptionPocket = 1;
                                }
                            }
                            break;
                        
                        // Each EXCEPTION tag adds its text to PocketExceptions in document order.
                        // Duplicates and empty strings are kept as separate entries.
                        case "EXCEPTION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                string oneException = myXMLTextReader.ReadString();
                                EverNextRef.PocketExceptions.Add(oneException);
                            }
                            break;
                       

                        // ISFRONT applies only to snippet sections. Unparseable text gives false.
                        case "ISFRONT":
                            if (checkType == (int)CheckType.Normal)
                            {
                                bool isFront = false;
                                try 
                                {
                                    isFront =  bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    isFront = false;
                                }
                                // Outside a snippet section the parsed value is dropped, because
                                // no other area case appears here.
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.Front = isFront;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.Front = isFront;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.Front = isFront;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.Front = isFront;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.Front = isFront;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.Front = isFront;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.Front = isFront;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.Front = isFront;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.Front = isFront;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.Front = isFront;
                                        break;
                                }
                            }
                            break;

                        // COLOR for snippets is upper-cased before matching. GRAY gives GrayScale,
                        // COLOR gives COLOR, and anything else, including empty text, gives
                        // MONOCHROME.
                        case "COLOR":
                            if (checkType == (int)CheckType.Normal)
                            {
                                string colorStr = myXMLTextReader.ReadString().ToUpper();
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        // This is the same three-way mapping as the other
                                        // snippets, written to SnippetProperties0.
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;

                                        }
                                        break;
                                    case "SNIPPET2":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET3":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET4":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET5":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET6":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET7":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET8":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET9":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET10":
                                        switch (colorStr)
                                        {
                                            case "GRAY":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Color = SnippetColor.GrayScale;
                                                break;
                                            case "COLOR":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Color = SnippetColor.COLOR;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Color = SnippetColor.MONOCHROME;
                                                break;
                                        }
                                        break;
                                }
                            }
                            break;

                        // COMPRESSION is parsed as unsigned. Zero is stored as 0, while a positive
                        // value is passed with 1 to GetSnippetCompressionValue and its result is
                        // stored. Negative or non-numeric text throws inside the try and gives 0.
                        case "COMPRESSION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                uint compress = 0;
                                try
                                {
                                    compress = UInt32.Parse(myXMLTextReader.ReadString());
                                    // The stored number is the converted value, not the raw one,
                                    // unless the input was 0.
                                    if (compress > 0)
                                        compress = EverNextRef.GetSnippetCompressionValue(1,compress);
                                }
                                catch
                                {
                                    compress = 0;
                                }
                                // Outside a snippet section the value, including any conversion
                                // call, is computed and then dropped.
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Compression = compress;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Compression = compress;
                                        break;
                                }
                            }
                            break;

                        // ISMILLIMETERS sets the unit flag for the current snippet. Unparseable
                        // text means false.
                        case "ISMILLIMETERS":
                            if (checkType == (int)CheckType.Normal)
                            {
                                bool isMillimeters = false;
                                try
                                {
                                    isMillimeters = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    isMillimeters = false;
                                }
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Millimeters = isMillimeters;
                                        break;
                                }
                            }
                            break;

                        // ORIENTATION is upper-cased and matched against the codes CCW90R,
                        // CCW90RVM, CW90R, CW90RVM, UD, UDVM and VM. Anything else, including
                        // empty text, gives Landscape.
                        case "ORIENTATION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                string orientationStr = myXMLTextReader.ReadString().ToUpper();
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        // This is the same code-to-enum mapping for
                                        // SnippetProperties0. The other nine snippets repeat it
                                        // for their own index.
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET2":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET3":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET4":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET5":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET6":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET7":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET8":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET9":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                    case "SNIPPET10":
                                        switch (orientationStr)
                                        {
                                            case "CCW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRight;
                                                break;
                                            case "CCW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.YPlusToRightVerticalMirror;
                                                break;
                                            case "CW90R":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.YManusToRight;
                                                break;
                                            case "CW90RVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.YMinusToRightVerticalMirror;
                                                break;
                                            case "UD":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDown;
                                                break;
                                            case "UDVM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.UpsideDownVerticalMirror;
                                                break;
                                            case "VM":
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.VerticalMirrorEffect;
                                                break;
                                            default:
                                                EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Orientation = SnippetOrientation.Landscape;
                                                break;
                                        }
                                        break;
                                }
                            }
                            break;

                        // XPOSITION: an integer per snippet, 0 when unparseable, with no range
                        // check.
                        case "XPOSITION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                int xPosition = 0;
                                try
                                {
                                    xPosition = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    xPosition = 0;
                                }
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Xposition = xPosition;
                                        break;
                                }
                            }
                            break;

                        // YPOSITION: an integer per snippet, 0 when unparseable, with no range
                        // check.
                        case "YPOSITION":
                            if (checkType == (int)CheckType.Normal)
                            {
                                int yPosition = 0;
                                try
                                {
                                    yPosition = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    yPosition = 0;
                                }
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Yposition = yPosition;
                                        break;
                                }
                            }
                            break;

                        // WIDTH: an integer per snippet, 0 when unparseable. Zero is also the
                        // value a disabled snippet is reset to.
                        case "WIDTH":
                            if (checkType == (int)CheckType.Normal)
                            {
                                int width = 0;
                                try
                                {
                                    width = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    width = 0;
                                }
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Width = width;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Width = width;
                                        break;
                                }
                            }
                            break;

                        // HEIGHT: an integer per snippet, 0 when unparseable, matching the reset
                        // value used for a disabled snippet.
                        case "HEIGHT":
                            if (checkType == (int)CheckType.Normal)
                            {
                                int height = 0;
                                try
                                {
                                    height = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    height = 0;
                                }
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties0.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties1.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties2.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties3.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties4.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties5.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties6.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties7.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties8.SnippetPropertySettings.Height = height;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CurrentDeviceParameters.SnippetProperties9.SnippetPropertySettings.Height = height;
                                        break;
                                }
                            }
                            break;

                        // OCRREADENGINE is matched exactly and case-sensitively, so 'ocra' matches
                        // nothing. An unknown name leaves the snippet's engine unchanged. The
                        // engine is stored on EverNextRef rather than in the snippet's device
                        // parameters.
                        case "OCRREADENGINE":
                            if (checkType == (int)CheckType.Normal)
                            {
                                string ocrReadEngine = myXMLTextReader.ReadString();
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        // Outside a snippet section the text is read and dropped.
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRAFont; //1
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRBFont; //2
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRABFonts; //3
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRBukFont; //4
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRE13BOFont; //5
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRAalNumFont; //7
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRBalNumFont; //8
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRANFont; //10
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            // E13BO and OCRE13BO are two names for the same
                                            // engine, OCRE13BOFont.
                                            case "E13BO":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet1Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    // Same name-to-engine mapping as SNIPPET1, stored in
                                    // CheckSnippet2Engine.
                                    case "SNIPPET2":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet2Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET3":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet3Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET4":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet4Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET5":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet5Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET6":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet6Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET7":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet7Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET8":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet8Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET9":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet9Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                    case "SNIPPET10":
                                        switch (ocrReadEngine)
                                        {
                                            case "OCRA":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRAFont; //1;
                                                break;
                                            case "OCRB":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRBFont; //2;
                                                break;
                                            case "OCRAB":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRABFonts; //3;
                                                break;
                                            case "OCRBUK":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRBukFont; //4;
                                                break;
                                            case "OCRE13BO":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "OCRE13BOXOCRBUK":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRE13BOxOCRBUKFonts; //6;
                                                break;
                                            case "OCRAALNUM":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRAalNumFont; //7;
                                                break;
                                            case "OCRBALNUM":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRBalNumFont; //8;
                                                break;
                                            case "OCRB1403":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRB1403Fonts; //9;
                                                break;
                                            case "OCRAN":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRANFont; //10;
                                                break;
                                            case "BC128":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCode128Font; //16;
                                                break;
                                            case "BCUPCA":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeUPCAFont; //19;
                                                break;
                                            case "BCEAN13":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeEAN13Font; //20;
                                                break;
                                            case "BCUPCE":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeUPCEFont; //21;
                                                break;
                                            case "BCEAN8":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeEAN8Font; //22;
                                                break;
                                            case "BCPDF417":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodePDF417Font; //23;
                                                break;
                                            case "CMC7O":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.CMC7OCRFont; //24;
                                                break;
                                            case "BCCODABAR":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeCODABARFont; //25;
                                                break;
                                            case "E13BO":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.OCRE13BOFont; //5;
                                                break;
                                            case "BC39":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCode39Font; //17;
                                                break;
                                            case "BC2OF5":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCode2of5Font; //18;
                                                break;
                                            case "BCUCCEAN128":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeUCCEAN128Font; //26;
                                                break;
                                            case "BCAUTO":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeAutoFont; //27;
                                                break;
                                            case "DATAMATRIX":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.DataMatrixFont; //28
                                                break;
                                            case "PATCH":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.PatchFont; //30;
                                                break;
                                            case "BC2OF5NI":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCode2of5NIFont; //31;
                                                break;
                                            case "BC93":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCode93Font; //32;
                                                break;
                                            case "DATABAR":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.DataBarFont; //33;
                                                break;
                                            case "BCAUTO2D":
                                                EverNextRef.CheckSnippet10Engine = OcrEnumEngine1Font.BarCodeAuto2DFont; //34
                                                break;
                                        }
                                        break;
                                }
                            }
                            break;

                        // OCRREADTHRESHOLD falls back to 55 on bad text. The integer is cast
                        // straight to OcrRejectThreshold without a range check, so any number is
                        // stored even if the enum has no member for it.
                        case "OCRREADTHRESHOLD":
                            if (checkType == (int)CheckType.Normal)
                            {
                                int ocrReadThreshold = 55;
                                try
                                {
                                    ocrReadThreshold = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    ocrReadThreshold = 55;
                                }
                                switch (currentAreaString)
                                {
                                    case "SNIPPET1":
                                        // The threshold goes to an EverNextRef member, alongside
                                        // the engine chosen by OCRREADENGINE, not into
                                        // SnippetProperties.
                                        EverNextRef.CheckSnippet1Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET2":
                                        EverNextRef.CheckSnippet2Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET3":
                                        EverNextRef.CheckSnippet3Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET4":
                                        EverNextRef.CheckSnippet4Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET5":
                                        EverNextRef.CheckSnippet5Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET6":
                                        EverNextRef.CheckSnippet6Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET7":
                                        EverNextRef.CheckSnippet7Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET8":
                                        EverNextRef.CheckSnippet8Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET9":
                                        EverNextRef.CheckSnippet9Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                    case "SNIPPET10":
                                        EverNextRef.CheckSnippet10Threshold = (OcrRejectThreshold)ocrReadThreshold;
                                        break;
                                }
                            }
                            break;

                        // The double-feed and sorter settings from here on do not depend on the
                        // document kind or the area, so they apply wherever they appear.
                        case "DOUBLEFEEDDETECTIONENABLED":
                               bool dfdEnabled = false;
                                try
                                {
                                    dfdEnabled = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    dfdEnabled = false;
                                }
                                if (dfdEnabled)
                                    EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.SORTER_Enabled;
                                else
                                    EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.SORTER_Disabled;
                            break;

                        // DFDENABLED writes the same member as DOUBLEFEEDDETECTIONENABLED. When
                        // both appear, the later one in the document wins.
                        case "DFDENABLED":
                                bool dfdEnabled2 = false;
                                try
                                {
                                    dfdEnabled2 = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    dfdEnabled2 = false;
                                }
                                if (dfdEnabled2)
                                    EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.SORTER_Enabled;
                                else
                                    EverNextRef.DoubleFeedDetectionEnabled = SorterParameterValue.SORTER_Disabled;
                            break;

                        // DOUBLEFEEDPOWER uses 5 when the text does not parse. Any integer is
                        // stored as given.
                        case "DOUBLEFEEDPOWER":
                                int dfPower = 5;
                                try
                                {
                                    dfPower = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    dfPower = 5;
                                }
                                EverNextRef.DoubleFeedPower = dfPower;
                            
                            break;

                        // DOUBLEFEEDDELAY uses 50 when the text does not parse.
                        case "DOUBLEFEEDDELAY":
                            int dfDelay = 50;
                                try
                                {
                                    dfDelay = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    dfDelay = 50;
                                }
                                EverNextRef.DoubleFeedDelay = dfDelay;

                            break;

                        // DOUBLEFEEDCONFIDENCE uses 7 when the text does not parse.
                        case "DOUBLEFEEDCONFIDENCE":

                                int dfConfidence = 7;
                                try
                                {
                                    dfConfidence = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    dfConfidence = 7;
                                }
                                EverNextRef.DoubleFeedConfidence = dfConfidence;
                            
                            break;

                        // HOLEFILTERLENGTH uses 5 when the text does not parse.
                        case "HOLEFILTERLENGTH":
                                int hfLength = 5;
                                try
                                {
                                    hfLength = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    hfLength = 5;
                                }
                                EverNextRef.HoleFilterLength = hfLength;
                            
                            break;

                        // DELAYSTART uses 0 when the text does not parse.
                        case "DELAYSTART":
                                int delayStart = 0;
                                try
                                {
                                    delayStart = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    delayStart = 0;
                                }
                                EverNextRef.DelayStart = delayStart;
                           
                            break;

                        // MAXSYMBOLS uses 5 when the text does not parse.
                        case "MAXSYMBOLS":
                                int maxSymbols = 5;
                                try
                                {
                                    maxSymbols = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    maxSymbols = 5;
                                }
                                EverNextRef.MaxSymbols = maxSymbols;
                            
                            break;

                        // MINDOCLENGTH uses 80 when the text does not parse. It is not compared
                        // with MAXDOCLENGTH, so each is stored on its own.
                        case "MINDOCLENGTH":
                                int minDocLength = 80;
                                try
                                {
                                    minDocLength = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    minDocLength = 80;
                                }
                                EverNextRef.MinDocLength = minDocLength;
                            break;

                        // MAXDOCLENGTH uses 240 when the text does not parse.
                        case "MAXDOCLENGTH":
                                int maxDocLength = 240;
                                try
                                {
                                    maxDocLength = Int32.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    maxDocLength = 240;
                                }
                                EverNextRef.MaxDocLength = maxDocLength;
                            
                            break;

                        // FULLPOCKETDETECTIONENABLED is converted to the sorter's enabled or
                        // disabled value. Unparseable text means disabled.
                        case "FULLPOCKETDETECTIONENABLED":
                                bool fullPocketDetectionEnabled = false;
                                try
                                {
                                    fullPocketDetectionEnabled = bool.Parse(myXMLTextReader.ReadString());
                                }
                                catch
                                {
                                    fullPocketDetectionEnabled = false;
                                }
                                if (fullPocketDetectionEnabled)
                                    EverNextRef.FullPocketDetectionEnabled = SorterParameterValue.SORTER_Enabled;
                                else
                                    EverNextRef.FullPocketDetectionEnabled = SorterParameterValue.SORTER_Disabled;
                            break;

                        // SAVEIMAGESENABLED: unparseable text leaves WriteToExternal as it was,
                        // unlike most flags in this method, which fall back to false.
                        case "SAVEIMAGESENABLED":
                            try
                            {
                                if (bool.Parse(myXMLTextReader.ReadString()) == true)
                                    EverNextRef.WriteToExternal = true;
                                else
                                    EverNextRef.WriteToExternal = false;
                            }
                            catch
                            {
                            }
                            break;

                        // The root location is stored exactly as written, an empty string
                        // included.
                        case "SAVEIMAGESROOTLOCATION":
                            try
                            {
                                EverNextRef.ExternalRootLocation = myXMLTextReader.ReadString();
                            }
                            catch
                            {
                            }
                            break;
                    }
                }
                else if (myXMLTextReader.Name.ToString().ToUpper() == "PRINTFONT" && checkType == (int)CheckType.Normal)
                {
                    // This branch runs on the PRINTFONT end tag in a normal document and builds
                    // the current print area's Font from the collected family, size and style. The
                    // locals are not reset afterwards, so a later font block for the same area
                    // starts from these values.
                    switch (currentAreaString)
                    {
                        case "PRINTAREA1":
                            // Area 1 stores its font in the unnumbered PrintFont member. Areas 2
                            // to 4 use their numbered members.
                            EverNextRef.PrintFont = new Font(printArea1FontFamily, (float)printArea1FontSize, printArea1FontStyle);
                            break;
                        case "PRINTAREA2":
                            EverNextRef.PrintArea2Font = new Font(printArea2FontFamily, (float)printArea2FontSize, printArea2FontStyle);
                            break;
                        case "PRINTAREA3":
                            EverNextRef.PrintArea3Font = new Font(printArea3FontFamily, (float)printArea3FontSize, printArea3FontStyle);
                            break;
                        case "PRINTAREA4":
                            EverNextRef.PrintArea4Font = new Font(printArea4FontFamily, (float)printArea4FontSize, printArea4FontStyle);
                            break;
                    }
                    continue;
                }
            }
            // The reader is closed here only when the whole document was read without an exception
            // escaping the loop.
            myXMLTextReader.Close();
        }


        #endregion
    }
}
