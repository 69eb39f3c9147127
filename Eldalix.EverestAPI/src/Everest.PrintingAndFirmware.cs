/*
 * Sets up the scanner's printer, handles per-document device events and runs firmware updates for
 * the Everest class. When the device reports a new document, the handler adds an Items record to
 * itemlist. It then sends print data through SetAgpPrinterDriverPrinting, SetAgp14Printing or a
 * single VxApiSendPrinterData call, depending on mode and printer type. The four print areas
 * follow one pattern: an enable flag, a sequence counter advanced by its increment, and text
 * expanded by DynamicPrinting before it is sent. UpdateFirmwareThread reads a firmware file and
 * calls UpdateFirmware, which steps through update, reboot and validation, polls ValidateFwUpdate,
 * and writes each stage to the currentdevicestate string.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using Eldalix.Utilities;
using Eldalix.VisionAPI;

namespace Eldalix.EverestAPI
{
	public partial class Everest : IObserver
	{
		/// <summary>
		/// Sets up multi-line print groups 1 to 4, plus one setting on group 5, and returns whether
		/// every parameter call added up as expected. Each group's enable flag decides its printon
		/// value. Only enabled groups advance their counter and expand their text; disabled groups
		/// still get the other eight parameters, with their text sent unexpanded. Passing false for
		/// updatesequencenumber leaves all four counters unchanged, as the print-driver path in the
		/// new-document handler does.
		/// </summary>
		public bool SetAgpPrinterDriverPrinting (string toptext, int toptextoffset, string topimage, int topimageoffset, string middletext, int middletextoffset, string middleimage, int middleimageoffset,
			string bottomtext, int bottomtextoffset, string bottomimage, int bottomimageoffset, string footertext, int footertextoffset, string footerimage, int footerimageoffset, bool updatesequencenumber)
		{
			// On an Agp4 printer, only the top text and image are sent, through one
			// VxApiSendPrinterData call, and success means that call returned 1. The other areas
			// and updatesequencenumber are ignored on this path.
			if (CurrentPrinterType == VnType.Agp4)
			{
				if (visionAPIDotNetControl1.VxApiSendPrinterData(1, 0, printfont, toptext, toptextoffset, topimage, topimageoffset, PrintSource.Image) == 1)
					return true;
				return false;
			}
			// Running total of the values returned by the VxApiSetPrinterParam calls below; it is
			// compared with 37 at the end.
			int iprintresult = 0;
			// Read once, so all four areas expand their date and time variables from the same
			// moment.
			DateTime printdatetime = DateTime.Now;
			if (printenabled)
			{
				// A base of -1 or lower turns sequencing off for this area. The counter field is
				// advanced before UpdateDynamicVariables runs. Example: number 10 with increment 5
				// becomes 15 for this document.
				if (PrintArea1SequenceBase > -1 && updatesequencenumber == true)
					printarea1sequencenumber = printarea1sequencenumber + printarea1sequenceincrement;
				toptext = DynamicPrinting.UpdateDynamicVariables(toptext, 0, PrintArea1SequenceBase, PrintArea1SequenceIncrement, PrintArea1SequenceNumber, printdatetime);

				// Both branches assign rather than add, which starts the total for this call.
				iprintresult = visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_printon, true);
			}
			else
				iprintresult = visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_printon, false);
			// Invert off, scale 0 and source 0 are the same for every group; only the font, text,
			// positions and image differ between areas.
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_invert, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_scale, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_font, printfont);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_src, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_data, toptext);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_pos, toptextoffset);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_img, topimage);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup1, MultiLinePrintingParameter.mlpp1_imgoffset, topimageoffset);

			// Areas 2 to 4 repeat area 1's steps against groups 2 to 4, each with its own enable
			// flag, counter, font and text. The single updatesequencenumber argument governs all
			// four counters.
			if (printarea2enabled)
			{
				if (PrintArea2SequenceBase > -1 && updatesequencenumber == true)
					printarea2sequencenumber = printarea2sequencenumber + printarea2sequenceincrement;
				middletext = DynamicPrinting.UpdateDynamicVariables(middletext, 0, PrintArea2SequenceBase, PrintArea2SequenceIncrement, PrintArea2SequenceNumber, printdatetime);

				iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_printon, true);
			}
			else
				iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_printon, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_invert, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_scale, 0);
			// These two trace lines surround the font call for group 2 only; the other groups set
			// their font without logging.
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting Print Area 2 Font: " + this.PrintArea2Font.Name.ToString() + ", Size: " + this.PrintArea2Font.Size.ToString() + ".");
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_font, printarea2font);
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Print Area 2 Font Set. Setting image source type.");
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_src, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_data, middletext);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_pos, middletextoffset);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_img, middleimage);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup2, MultiLinePrintingParameter.mlpp1_imgoffset, middleimageoffset);

			if (printarea3enabled)
			{
				if (PrintArea3SequenceBase > -1 && updatesequencenumber == true)
					printarea3sequencenumber = printarea3sequencenumber + printarea3sequenceincrement;
				bottomtext = DynamicPrinting.UpdateDynamicVariables(bottomtext, 0, PrintArea3SequenceBase, PrintArea3SequenceIncrement, PrintArea3SequenceNumber, printdatetime);

				iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_printon, true);
			}
			else
				iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_printon, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_invert, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_scale, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_font, printarea3font);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_src, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_data, bottomtext);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_pos, bottomtextoffset);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_img, bottomimage);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup3, MultiLinePrintingParameter.mlpp1_imgoffset, bottomimageoffset);

			if (printarea4enabled)
			{
				if (PrintArea4SequenceBase > -1 && updatesequencenumber == true)
					printarea4sequencenumber = printarea4sequencenumber + printarea4sequenceincrement;
				footertext = DynamicPrinting.UpdateDynamicVariables(footertext, 0, PrintArea4SequenceBase, PrintArea4SequenceIncrement, PrintArea4SequenceNumber, printdatetime);

				iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_printon, true);
			}
			else
				iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_printon, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_invert, false);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_scale, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_font, printarea4font);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_src, 0);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_data, footertext);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_pos, footertextoffset);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_img, footerimage);
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup4, MultiLinePrintingParameter.mlpp1_imgoffset, footerimageoffset);

			// Group 5 gets a single parameter, which adds one more call to the total.
			iprintresult = iprintresult + visionAPIDotNetControl1.VxApiSetPrinterParam(1, MultiLinePrintingGroup.MultiLinePrintingGroup5, MultiLinePrintingParameter.mlpp1_universaldistancepost, 0);

			// 37 is the number of VxApiSetPrinterParam calls made above: nine for each of groups 1
			// to 4 plus one for group 5. The check passes when each call contributes 1. Any other
			// total, such as 36 when one call contributes 0, is logged and gives false.
			if (iprintresult == 37)
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "All AGP 14 printer parameters successfully set.");
				return true;
			}
			else
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "AGP 14 printer parameter failure.  Total set: " + iprintresult.ToString() + ".");
				return false;
			}
		}


		/// <summary>
		/// Runs when the device announces a new document. It picks the needed-data flags by
		/// document type, appends an Items record carrying the document number and type to
		/// itemlist, and then starts printing for that document.
		/// </summary>
		private void visionAPIDotNetControl1_DeviceNewDocumentEvent(object sender, VisionAPI.VisionXAPIEventArgs e)
		{
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback for DocID: " + e.DocNumber.ToString());
            // The type the device reports for this document number decides which set of four flags
            // the new record gets.
            DocumentType thistype = visionAPIDotNetControl1.VxApiGetDocumentType(1, e.DocNumber);
			Items litem;
			switch (thistype)
			{
				// Full-page documents on an Agp4 device use the general flags; on other devices
				// they use the full-page set.
				case DocumentType.FullPage:
					if (CurrentDeviceType == DeviceType.Agp4)
						litem = new Items(micrneeded, imgneeded, snipsneeded, ocrneeded);
					else
						litem = new Items(micrneededfullpage, imgneededfullpage, snipsneededfullpage, ocrneededfullpage);
					break;
				case DocumentType.Rigid:
					litem = new Items(micrneededrigid, imgneededrigid, snipsneededrigid, ocrneededrigid);
					break;
				// Any type other than FullPage and Rigid falls back to the general flags.
				default:
					litem = new Items(micrneeded, imgneeded, snipsneeded, ocrneeded);
					break;
			}
			litem.DocumentID = e.DocNumber;
            litem.DocType = thistype;
			itemlist.Add(litem);

			// Print-driver mode sends only the four stored images, with empty text and text
			// offsets of 0. It passes false so no sequence counter moves.
			if (this.IsPrintDriverMode)
			{
				this.SetAgpPrinterDriverPrinting("", 0, PrintImage, PrintImagePosition, "", 0, PrintArea2Image, PrintArea2ImagePosition, "", 0, PrintArea3Image, PrintArea3ImagePosition, "", 0, PrintArea4Image, PrintArea4ImagePosition, false);
			}
			else if (currentdeviceinformation.PrinterType != Devices.VN_NONE)
			{
				// When a printer is attached and it is an Agp14, all four stored areas go through
				// SetAgp14Printing with sequence updating on. This happens only if at least one
				// area is enabled; otherwise nothing is printed.
				if (this.currentPrinterType == VnType.Agp14)
				{
					if (printenabled || printarea2enabled || printarea3enabled || printarea4enabled)
					{
						Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Sending printer data.  AGP14 (> 4 lines)");
						SetAgp14Printing(this.printstring,
							this.printposition,
							this.printimage,
							this.printimageposition,
							this.printarea2string,
							this.printarea2position,
							this.printarea2image,
							this.printarea2imageposition,
							this.printarea3string,
							this.printarea3position,
							this.printarea3image,
							this.printarea3imageposition,
							this.printarea4string,
							this.printarea4position,
							this.printarea4image,
							this.printarea4imageposition,
							true);
					}
				}
				else if (this.printenabled) //Non AGP
				{
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Sending printer data.  Non-AGP.");
					// Other printers print area 1 only, and only when it is enabled. Here the
					// counter advances once per document whenever the base is above -1, with no
					// separate flag to suppress it.
					if (this.PrintArea1SequenceBase > -1)
						this.printarea1sequencenumber = this.printarea1sequencenumber + this.printarea1sequenceincrement;
					// The stored print string is expanded here with the time read at this moment,
					// so each document gets its own timestamp.
					string sPrintString = DynamicPrinting.UpdateDynamicVariables(this.PrintString, 0, this.printarea1sequencebase, this.PrintArea1SequenceIncrement, this.PrintArea1SequenceNumber, System.DateTime.Now);
					// Device 1, the area 1 font, the expanded text, and the stored text and image
					// positions are sent in one call.
					visionAPIDotNetControl1.VxApiSendPrinterData(
						1,
						0,
						this.printfont,
						sPrintString,
						this.printposition,
						this.printimage,
						this.printimageposition,
						VisionAPI.PrintSource.Image );
				}
			}
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exting callback for DocID: " + e.DocNumber.ToString());
		}

		/// <summary>
		/// Advances each area's counter by its increment when that area's base is 0 or more, which
		/// for integers matches the &gt; -1 test used elsewhere. Example: base 0, number 7,
		/// increment 1 gives 8; a base of -1 leaves the counter unchanged. Exceptions are logged
		/// and not rethrown.
		/// </summary>
		public void UpdateSequenceNumber()
		{
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
			try
			{
				if (printarea1sequencebase >= 0)
					printarea1sequencenumber = printarea1sequencenumber + printarea1sequenceincrement;
				if (printarea2sequencebase >= 0)
					printarea2sequencenumber = printarea2sequencenumber + printarea2sequenceincrement;
				if (printarea3sequencebase >= 0)
					printarea3sequencenumber = printarea3sequencenumber + printarea3sequenceincrement;
				if (printarea4sequencebase >= 0)
					printarea4sequencenumber = printarea4sequencenumber + printarea4sequenceincrement;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(BuildLogLineEntry((int)MessageType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occurred updating sequencenumber.  Exception: " + ex.Message + ", Stack Trace: " + ex.StackTrace);
			}
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
		}

		/// <summary>
		/// Starts SaveSnippets and SaveOcr on two new threads and returns without waiting for
		/// either. Both threads receive the same event arguments object, so they run at the same
		/// time over the same snippet data.
		/// </summary>
		private void visionAPIDotNetControl1_DeviceSnippetsReadyEvent(object sender, VisionAPI.VisionXAPISnippetsReadyEventArgs e)
		{
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback for DocID: " + e.Images.DocNumber.ToString());

			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippets ready for doc ID: " + e.Images.DocNumber.ToString() + ".  Get scanned item from list.");

					// ParameterizedThreadStart is used so the event arguments can be handed to
					// SaveSnippets through Start.
					Thread t1 = new Thread(new ParameterizedThreadStart(this.SaveSnippets));
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SaveSnippets thread for doc ID: " + e.Images.DocNumber.ToString() + " Starting.");
					t1.Start(e);
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SaveSnippets thread for doc ID: " + e.Images.DocNumber.ToString() + " Started.");

					Thread t2 = new Thread(this.SaveOcr);
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SaveOCR thread for doc ID: " + e.Images.DocNumber.ToString() + " Starting.");
					t2.Start(e);
					Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SaveOCR thread for doc ID: " + e.Images.DocNumber.ToString() + " Started.");

			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exting callback for DocID: " + e.Images.DocNumber.ToString());
		}

		/// <summary>
		/// Thread entry point for a firmware update. fwpupparams must be an ArrayList holding the
		/// file path, the firmware flag and the FPGA flag at indexes 0, 1 and 2. When
		/// UpdateFirmware returns, its result is turned into the final currentdevicestate string:
		/// UpdatedBoth, UpdatedFw, UpdatedFpga, FailedValidation or Failed.
		/// </summary>
		public void UpdateFirmwareThread(Object fwpupparams)
		{
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
			ArrayList fwpup = (ArrayList)fwpupparams;
			string fwFilePath = (string)fwpup[0];
			bool updateFw = (bool)fwpup[1];
			bool updateFpga = (bool)fwpup[2];
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Open FW stream.");
			// FileMode.Open throws if the file is missing. The exception is caught below, so the
			// thread ends with currentdevicestate set to "Failed".
			try
			{
			using (FileStream fs = new FileStream(fwFilePath, FileMode.Open, FileAccess.Read))
			{
				// The whole file is read into one buffer sized from the stream length, so its
				// length must fit in an int.
				byte[] Firmware = new byte[fs.Length];
				fs.Read(Firmware, 0, (int)fs.Length);
				// currentfirmwareversion is the version that validation compares against after the
				// reboot.
				switch (this.UpdateFirmware(Firmware, updateFw, updateFpga, this.currentfirmwareversion))
				{
					case UpdateFirmwareResult.UpdatedBoth:
						this.currentdevicestate = "UpdatedBoth";
						break;
					case UpdateFirmwareResult.UpdatedFw:
						this.currentdevicestate = "UpdatedFw";
						break;
					case UpdateFirmwareResult.UpdatedFpga:
						this.currentdevicestate = "UpdatedFpga";
						break;
					case UpdateFirmwareResult.FailedValidation:
						this.currentdevicestate = "FailedValidation";
						break;
					// Covers UpdateFirmwareResult.Failed and any other value.
					default:
						this.currentdevicestate = "Failed";
						break;
				}
			}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(BuildLogLineEntry((int)MessageType.ERROR, MethodBase.GetCurrentMethod().Name) + "An error occurred updating firmware.  Exception: " + ex.Message + ", Stack Trace: " + ex.StackTrace);
				this.currentdevicestate = "Failed";
			}
		}

		/// <summary>
		/// Runs the steps in a fixed order: firmware, then FPGA, then reboot, then validation,
		/// writing each stage to currentdevicestate. If any device call returns false, the method
		/// returns Failed at once and skips the later steps. For example, a failed firmware call
		/// means the FPGA call is never made.
		/// </summary>
		public UpdateFirmwareResult UpdateFirmware(byte[] Firmware, bool UpdateFw, bool UpdateFpga, string OldFwVersion)
		{
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
			this.currentdevicestate = "Updating";
			if (UpdateFw)
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Should update FW: TRUE.");
				this.currentdevicestate = "UpdatingFW";
				if (!this.visionAPIDotNetControl1.VxApiF8001(1, Firmware))
				{
					Trace.WriteLine(BuildLogLineEntry((int)MessageType.ERROR, MethodBase.GetCurrentMethod().Name) + "Update FW failed.");
					return UpdateFirmwareResult.Failed;
				}
				// Polls every 100 ms and moves on only when the device reports ONLINE. This keeps
				// the FPGA call and the reboot from being issued until the device reaches that
				// state.
				do
				{
					System.Threading.Thread.Sleep(100);
				} while (this.visionAPIDotNetControl1.VxApiGetDeviceState(1) != DeviceState.ONLINE);
			}
			if (UpdateFpga)
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Should update FPGA: TRUE.");
				this.currentdevicestate = "UpdatingFpga";
				// The FPGA call receives its own copy of the bytes rather than the Firmware array
				// itself.
				byte[] firmware = new byte[Firmware.Length];
				Array.Copy(Firmware, firmware, Firmware.Length);
				if (!this.visionAPIDotNetControl1.VxApiF8002(1, firmware))
				{
					Trace.WriteLine(BuildLogLineEntry((int)MessageType.ERROR, MethodBase.GetCurrentMethod().Name) + "Update FPGA failed.");
					return UpdateFirmwareResult.Failed;
				}
				do
				{
					System.Threading.Thread.Sleep(100);
				} while (this.visionAPIDotNetControl1.VxApiGetDeviceState(1) != DeviceState.ONLINE);
			}

			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rebooting device.");
			this.currentdevicestate = "Rebooting";
			// Reached after whichever parts were requested; VxApiF104 returning false gives
			// Failed.
			if (!this.visionAPIDotNetControl1.VxApiF104(1))
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Reboot failed.");
				return UpdateFirmwareResult.Failed;
			}

			this.currentdevicestate = "Validating";
			ValidateFirmwareResult VfuResult = ValidateFirmwareResult.Waiting;
			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Begin validating new FW version.");
			// Asks ValidateFwUpdate once a second and keeps looping while it answers Waiting.
			do
			{
				VfuResult = this.ValidateFwUpdate(OldFwVersion);
				if (VfuResult == ValidateFirmwareResult.Waiting)
				{
					Trace.WriteLine( BuildLogLineEntry( 0, MethodBase.GetCurrentMethod().Name) + "Waiting for device to reconnect.");
					System.Threading.Thread.Sleep(1000);
				}
			} while (VfuResult == ValidateFirmwareResult.Waiting);
			if (VfuResult == ValidateFirmwareResult.Failed)
			{
				Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Validation failed.");
				return UpdateFirmwareResult.FailedValidation;
			}

			Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Validation suceeded.");
			// The success result names what was requested: both flags give UpdatedBoth, and
			// UpdateFw alone gives UpdatedFw.
			if (UpdateFw && UpdateFpga)
				return UpdateFirmwareResult.UpdatedBoth;
			if (UpdateFw)
				return UpdateFirmwareResult.UpdatedFw;
			return UpdateFirmwareResult.UpdatedFpga;
		}

		/// <summary>
		/// Answers Waiting until currentdevicestate reads ONLINE in any letter case, then compares
		/// the device's reported version with OldFwVersion. Any difference counts as success, even
		/// a version that is lower. An unchanged version, such as 1.2 before and after, gives
		/// Failed.
		/// </summary>
		public ValidateFirmwareResult ValidateFwUpdate(string OldFwVersion)
		{
			if (this.currentdevicestate.ToUpper() == "ONLINE")
			{
				string NewFwVersion = this.visionAPIDotNetControl1.VxApiGetFwVersion(1);
				if (NewFwVersion != OldFwVersion)
					return ValidateFirmwareResult.Success;
				return ValidateFirmwareResult.Failed;
			}
			return ValidateFirmwareResult.Waiting;
		}
	}
}
