/*
 * Turns the scanner's current error state into one "CODE=…,DESCRIPTION=…" text built on internal
 * ids, and pushes a four-row multi-line print layout to the scanner. GetCurrentSorterException
 * reads the device error first. A sorter-specific error keeps the sorter's own numeric code; any
 * other device error goes through MapErrorCodeToNewID. In both cases a USB pair, mapped by
 * MapUsbErrorCodeToNewID, is appended when a USB error is present. SetAgp14Printing advances
 * per-area sequence counters, expands dynamic variables in each enabled row's text, sends nine
 * parameters per row plus one spacing setting, and judges success by the sum of the returned
 * values; every call targets device 1 through visionAPIDotNetControl1.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;


using System.Diagnostics;
using System.Drawing;


namespace Eldalix.EverestAPI
{
    /***************************************************************************/
    public partial class Everest : IObserver
    {
        /***************************************************************************/
        // This function resides where it's needed (scanner vendor controller).
        // It keeps a single mapping from the scanner vendor error codes to the
        // internal error ids, so downstream code using this id and its respective
        // string does not depend on vendor error code changes.
        /***************************************************************************/
        public string GetCurrentSorterException()
        {
            // Both branches below assign this, and each assembled string begins with "CODE=", so
            // the method never returns the empty initial value.
            string errortext = "";
            // The DEVICE_ERROR_NONE start value is replaced at once by the query below; the
            // argument 1 is the device number passed to every VxApi call in this file.
            VisionAPI.DeviceErrorCode currenterrorcode_ = VisionAPI.DeviceErrorCode.DEVICE_ERROR_NONE;
            currenterrorcode_ = visionAPIDotNetControl1.VxApiGetDeviceError(1);

            // Sorter-specific errors report the sorter's raw enum value as the code. Every other
            // device error, including DEVICE_ERROR_NONE, is translated to an internal id in the
            // else branch.
            if (currenterrorcode_ == VisionAPI.DeviceErrorCode.DEVICE_ERROR_SORTER_SPECIFIC)
            {
                // The sorter code is used unmapped: its integer value is written straight into the
                // text, unlike the device and USB codes, which go through the mapping tables.
                VisionAPI.SorterErrorCode sortererrorid = visionAPIDotNetControl1.VxApiGetSorterError(1);
                // The USB error is read in both branches because a USB fault can accompany either
                // a sorter-specific or a general device error.
                VisionAPI.UsbErrorCode usberrorid = visionAPIDotNetControl1.VxApiGetUsbError(1);
                string usberrorstring = "";
                string sortererrorstring = "";
                string device_sorter_usb_errorstring = "";
                // The sorter description comes from the API as is and is placed after
                // "DESCRIPTION=" without escaping, so commas inside it would blend into the field
                // separators.
                sortererrorstring = visionAPIDotNetControl1.VxApiGetSorterErrorString(1);

                // Only add USB if there is a USB internal part of the error.
                if (usberrorid != VisionAPI.UsbErrorCode.USB_ERROR_NONE)
                {
                    // The USB description and the mapped id are only fetched when a USB error
                    // exists, so no USB pair is added for USB_ERROR_NONE.
                    usberrorstring = visionAPIDotNetControl1.VxApiGetUsbErrorString(1);
                    // MapUsbErrorCodeToNewID returns an id from 341 to 372, or -1 for a value it
                    // does not list.
                    int newerrorcode = MapUsbErrorCodeToNewID(usberrorid);
                    // Two CODE/DESCRIPTION pairs are joined by a comma. With sorter value 5 and a
                    // USB communication timeout, for example, the text reads
                    // "CODE=5,DESCRIPTION=<sorter text>,CODE=341,DESCRIPTION=<usb text>".
                    device_sorter_usb_errorstring = "CODE=" + ((int)sortererrorid).ToString() + ",DESCRIPTION=" + sortererrorstring + ",CODE=" + newerrorcode + ",DESCRIPTION=" + usberrorstring;
                }
                else
                    device_sorter_usb_errorstring = "CODE=" + ((int)sortererrorid).ToString() + ",DESCRIPTION=" + sortererrorstring;

                // Only this string is returned for the sorter-specific case; the device-level
                // description is not read on this path.
                errortext = device_sorter_usb_errorstring;
            }
            else
            {
                // Sorter and/or USB error did not occur within this error; get current State.
                int newdevicecode = MapErrorCodeToNewID(currenterrorcode_);

                // At this point the device code has already been mapped. For
                // DEVICE_ERROR_RIGHT_JAM it is 294. DEVICE_ERROR_NONE is not listed in the table,
                // so it falls to the default and yields -1.
                VisionAPI.UsbErrorCode usberrorid = visionAPIDotNetControl1.VxApiGetUsbError(1);
                // The device description is fetched even when the mapped code is -1, so a no-error
                // state still produces text such as "CODE=-1,DESCRIPTION=<device text>".
                string currentdevicesorterstring = visionAPIDotNetControl1.VxApiGetDeviceErrorString(1);
                string usberrorstring = "";
                string alldeviceerrorstring = "";

                // As in the sorter branch, the second pair is added only when the USB error is not
                // USB_ERROR_NONE.
                if (usberrorid != VisionAPI.UsbErrorCode.USB_ERROR_NONE)
                {
                    int newerrorcode = MapUsbErrorCodeToNewID(usberrorid);
                    usberrorstring = visionAPIDotNetControl1.VxApiGetUsbErrorString(1);
                    // Example: a left jam with a USB transport failure gives
                    // "CODE=310,DESCRIPTION=<device text>,CODE=346,DESCRIPTION=<usb text>".
                    alldeviceerrorstring = "CODE=" + newdevicecode + ",DESCRIPTION=" + currentdevicesorterstring + ",CODE=" + newerrorcode + ",DESCRIPTION=" + usberrorstring;
                }
                else
                    alldeviceerrorstring = "CODE=" + newdevicecode + ",DESCRIPTION=" + currentdevicesorterstring;

                // A caller can tell the two pairs apart by their order: the device pair always
                // comes first and the USB pair second.
                errortext = alldeviceerrorstring;

            }
            // The result is a single string; callers that need the numbers must parse the CODE=
            // fields back out.
            return errortext;
        }

        /// <summary>
        /// Translates a device error enum into an internal id. Each listed value has its own id:
        /// most fall in the 287–331 band and none repeats, while unlisted values return -1.
        /// Changing a returned number changes the CODE field that downstream consumers of
        /// GetCurrentSorterException see.
        /// </summary>
        private int MapErrorCodeToNewID(VisionAPI.DeviceErrorCode currentErrorCode)
        {
            switch (currentErrorCode)
            {
                // Case order does not follow id order; for example, endorsing failure is 309 while
                // the right jam below is 294, so look up a code by its enum name rather than by
                // position.
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_ENDORSING_FAILED:
                    {
                        return 309;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_RIGHT_JAM:
                    {
                        return 294;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_LEFT_JAM:
                    {
                        return 310;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_STAPLE_JAM:
                    {
                        return 316;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_SKEW_JAM:
                    {
                        return 312;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_PAPER_MISSMATCH:
                    {
                        return 314;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_OUT_OF_SEQUENCE:
                    {
                        return 306;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_CHECK_INSTALLED:
                    {
                        return 299;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_INTERNAL_1:
                    {
                        return 317;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_STORAGE_FULL:
                    {
                        return 325;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_CPU_STACK:
                    {
                        return 327;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_NO_LRC_KEY:
                    {
                        return 295;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_SCRATCH_SURFACE:
                    {
                        return 318;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_UNEXPECTED_STOP1:
                    {
                        return 296;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_MODULE_NOT_READY:
                    {
                        return 303;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_BLOCKAGE:
                    {
                        return 298;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_CHECK_OCR_BAND_REQUIRED:
                    {
                        return 313;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_BATTERY_LEVEL_LOW:
                    {
                        // Battery-low returns 3, the only listed device id outside the 287–331
                        // band used by the other cases.
                        return 3;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_DOUBLE:
                    {
                        return 322;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_NO_RESOURCE:
                    {
                        return 315;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_COVER_OPEN:
                    {
                        return 307;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_JOB_CONTROL:
                    {
                        return 308;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_JOB_CONTROL_NO_JOB_FOUND:
                    {
                        return 331;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_JOB_CONTROL_JOB_DELETED:
                    {
                        return 328;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_JOB_CONTROL_RECORD_SEQUENCE_CORRUPTED_NEXT:
                    {
                        return 329;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_LOW_VOLTAGE:
                    {
                        return 321;
                    }
                // DEVICE_ERROR_UNASSIGNED is listed explicitly but returns the same -1 as the
                // default, so a caller cannot tell it apart from an unmapped code.
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_UNASSIGNED:
                    {
                        return -1;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_MEMORY_NOT_FOUND:
                    {
                        return 304;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_BLANK_PAGE:
                    {
                        return 305;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_BLACK_PAGE:
                    {
                        return 292;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_RESISTOR_NOT_FOUND:
                    {
                        return 297;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_RETRACTED:
                    {
                        return 302;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_FULL:
                    {
                        return 319;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_IR_PACK_TOO_THICK:
                    {
                        return 320;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_INTERNAL_2:
                    {
                        return 301;
                    }
                // INTERNAL_3 maps to 287, the lowest id in the device band, while INTERNAL_1 maps
                // to 317 and INTERNAL_2 to 301.
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_INTERNAL_3:
                    {
                        return 287;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_GENERIC_ERROR:
                    {
                        return 323;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_IGNORE:
                    {
                        return 330;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_IMAGES_EXCEEDED:
                    {
                        return 288;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_DEVICE_MODEL_DEPENDENT:
                    {
                        return 289;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_OCR_ROI_OUT_OF_RANGE:
                    {
                        return 290;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_CHECK_OCR_BAND_DURING_OCR:
                    {
                        return 326;
                    }
                case VisionAPI.DeviceErrorCode.DEVICE_ERROR_OCR_GENERIC_ERROR:
                    {
                        return 291;
                    }
                // This covers DEVICE_ERROR_NONE, DEVICE_ERROR_SORTER_SPECIFIC and any enum value
                // added later; they all produce -1 in the CODE field.
                default:
                    {
                        //Unknown error code, even guessing that this is a device issue and not a code usb specific one
                        //We will return no error.
                        return -1;
                    }
            }
        }

        /// <summary>
        /// Translates a USB error enum into an internal id. The listed cases return consecutive ids
        /// from 341 to 372, one per case in the order written, which stays clear of the 287–331
        /// device band. Only -1 is shared with the device table.
        /// </summary>
        private int MapUsbErrorCodeToNewID(VisionAPI.UsbErrorCode currentErrorCode)
        {
            switch (currentErrorCode)
            {
                // Example: USB_ERROR_COMMUNICATION_TIMEOUT is 341 and each following case adds
                // one, ending with USB_ERROR_USB_DEVICE_GENERIC_ERROR at 372.
                case VisionAPI.UsbErrorCode.USB_ERROR_COMMUNICATION_TIMEOUT:
                    {
                        return 341;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SEQUENCE_FAILURE:
                    {
                        return 342;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_TRANSFER_FEED_POCKET_EMPTY:
                    {
                        return 343;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_TRANSFER_STACK_POCKET_FULL:
                    {
                        return 344;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SEND_MESSAGE_FAILURE:
                    {
                        return 345;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_TRANSPORT_FAILURE:
                    {
                        return 346;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_NO_REPLY_RECEIVED:
                    {
                        return 347;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_INCOMPLETE_REPLY_RECEIVED:
                    {
                        return 348;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_NOT_CONNECTED:
                    {
                        return 349;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_ALREADY_CONNECTED:
                    {
                        return 350;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_READ_ERROR:
                    {
                        return 351;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_WRITE_ERROR:
                    {
                        return 352;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_LIB_ABORT_ERROR:
                    {
                        return 353;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_THREAD_EXIT:
                    {
                        return 354;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_WRITE_SEND_ERROR:
                    {
                        return 355;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_READ_SEND_ERROR:
                    {
                        return 356;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_TIMEOUT_SEND_ERROR:
                    {
                        return 357;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_INVALID_SEND:
                    {
                        return 358;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_INIT_EP_ERROR:
                    {
                        return 359;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_MALLOC_ERROR:
                    {
                        return 360;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_TIMEOUT_ERROR:
                    {
                        return 361;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_CONNECTION_ERROR:
                    {
                        return 362;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_SORTER_FOUND_ALREADY_CONNECTED_USB:
                    {
                        return 363;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_PC_ADAPTER_NOT_FOUND:
                    {
                        return 364;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_HUNG:
                    {
                        return 365;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_DEVICE_INVALID_ENDPOINT:
                    {
                        return 366;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_NO_DEVICE:
                    {
                        return 367;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_DEVICE_FAILED:
                    {
                        return 368;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_MEM_ALLOC_FAIL:
                    {
                        return 369;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_UNKOWN_MESSAGE:
                    {
                        return 370;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_NOT_SUPPORTED:
                    {
                        return 371;
                    }
                case VisionAPI.UsbErrorCode.USB_ERROR_USB_DEVICE_GENERIC_ERROR:
                    {
                        return 372;
                    }
                // USB_ERROR_NONE is not listed and would map to -1, but GetCurrentSorterException
                // only calls this method after ruling that value out.
                default:
                    {
                        //Unknown error code
                        return -1;
                    }
            }
        }


        /***************************************************************************/
        public bool SetAgp14Printing(string toptext, int toptextoffset, string topimage, int topimageoffset,
                                     string middletext, int middletextoffset, string middleimage, int middleimageoffset,
                                     string bottomtext, int bottomtextoffset, string bottomimage, int bottomimageoffset,
                                     string footertext, int footertextoffset, string footerimage, int footerimageoffset,
                                     bool updatesequencenumber)
        {
            // This running total gains the return value of every VxApiSetPrinterParam call below,
            // and the final check compares it with the number of calls made.
            int ret_val = 0;

            // The time is read once so that all four rows expand their date and time variables
            // with the same instant.
            DateTime now = DateTime.Now;       // Pick up current time

            // The top row is governed by printenabled, while the other three rows each have their
            // own printareaNenabled flag.
            if (printenabled)
            {
                // The counter advances only when a sequence base is set (greater than -1) and the
                // caller asks for an update. For example, number 100 with increment 1 becomes 101
                // before the text is expanded. The non-short-circuit & evaluates both operands,
                // which has no side effect here.
                if (this.PrintArea1SequenceBase > -1 & updatesequencenumber)
                {
                    this.printarea1sequencenumber += this.printarea1sequenceincrement;
                }
                

                // Update Everest printing string
                toptext = DynamicPrinting.UpdateDynamicVariables(toptext, 0, PrintArea1SequenceBase, PrintArea1SequenceIncrement,
                                                 PrintArea1SequenceNumber, now);

                // Dynamic variables are only expanded for an enabled row, and the row is switched
                // on here.
                ret_val = visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, true);

            }
            else
            {
                // For a disabled row the text is not expanded and the counter is not touched. The
                // raw toptext is still sent as PARAM_TEXT below.
                ret_val = visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, false);
            }
            // These eight settings are sent whether or not the row is enabled, so each row always
            // costs nine calls in total. That fixed count is what the final check relies on.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_PRINT_ON_FRONT, false);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_SOURCE_TYPE, 0);
            // The top row uses printfont, while the other rows use printarea2font, printarea3font
            // and printarea4font respectively.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_FONT, this.printfont);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_MICR_CHAR, 0);
            // This is the text after dynamic-variable expansion when the row is enabled, or the
            // caller's text unchanged when it is not.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_TEXT, toptext);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_OFFSET, toptextoffset);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMG, topimage);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_TOP_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMAGE_OFFSET, topimageoffset);

            // The middle row repeats the top-row pattern with the printarea2 flag, counter,
            // increment and base.
            if (printarea2enabled)
            {
                // The same base and update checks guard this counter, so a base of -1 leaves
                // printarea2sequencenumber unchanged even when updatesequencenumber is true.
                if (this.PrintArea2SequenceBase > -1 & updatesequencenumber)
                {
                    this.printarea2sequencenumber += this.printarea2sequenceincrement;
                }
                // Update Everest printing string
                middletext = DynamicPrinting.UpdateDynamicVariables(middletext, 0, PrintArea2SequenceBase, PrintArea2SequenceIncrement, 
                                                    PrintArea2SequenceNumber, now);

                // Like the top row, the middle row is enabled only after its text has been
                // expanded.
                ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                    VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, true);
            }
            else
            {
                // The disabled branch still counts toward the total, so the later PARAM_FONT and
                // PARAM_TEXT calls run either way.
                ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                    VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, false);
            }
            // The middle row receives the same front-side and source-type values as the other
            // rows.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_PRINT_ON_FRONT, false);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_SOURCE_TYPE, 0);

            //  Using printarea2font for Everest parameter call (PARAM_FONT).
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) +
                "Setting Print Area 2 Font: " + PrintArea2Font.Name.ToString() + ", Size: " + PrintArea2Font.Size.ToString() + ".");

            // The middle row's font is traced before and after this call, so the log shows whether
            // the call returned. The traced name and size come from the PrintArea2Font property,
            // while the value sent is the printarea2font field.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                            VisionAPI.MultiLinePrintingParameter.PARAM_FONT, printarea2font);


            // BuildLogLineEntry with level 0 and the current method name prefixes each trace line
            // in this method.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + 
                "Print Area 2 Font Set. Setting image source type.");

            // The log message above mentions an image source type, but the next call sets the MICR
            // character to 0, as every row does at this step.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_MICR_CHAR, 0);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_TEXT, middletext);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_OFFSET, middletextoffset);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMG, middleimage);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_MIDDLE_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMAGE_OFFSET, middleimageoffset);

            // The third row is addressed as GROUP_END_ROW and is driven by the bottom-text
            // arguments and the printarea3 fields.
            if (printarea3enabled)
            {
                if (this.PrintArea3SequenceBase > -1 & updatesequencenumber)
                {
                    this.printarea3sequencenumber += this.printarea3sequenceincrement;
                }
                // Update Everest printing string
                bottomtext = DynamicPrinting.UpdateDynamicVariables(bottomtext, 0, PrintArea3SequenceBase, PrintArea3SequenceIncrement, 
                                                    PrintArea3SequenceNumber, now);

                // The enable flag is sent to GROUP_END_ROW after the bottom text has been
                // expanded.
                ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                    VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, true);

            }
            else
            {
                // A disabled third row still goes through all its parameter calls below, keeping
                // the per-row count at nine.
                ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                    VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, false);

            }

            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_PRINT_ON_FRONT, false);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_SOURCE_TYPE, 0);
            // The third row takes its font from the printarea3font field.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_FONT, this.printarea3font);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_MICR_CHAR, 0);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_TEXT, bottomtext);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_OFFSET, bottomtextoffset);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMG, bottomimage);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_END_ROW,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMAGE_OFFSET, bottomimageoffset);

            // The fourth row is addressed as GROUP_FOOTER and uses the footer arguments with the
            // printarea4 counter and fields.
            if (printarea4enabled)
            {
                if (this.PrintArea4SequenceBase > -1 & updatesequencenumber)
                {
                    this.printarea4sequencenumber += this.printarea4sequenceincrement;
                }
                // Update Everest printing string
                footertext = DynamicPrinting.UpdateDynamicVariables(footertext, 0, PrintArea4SequenceBase, PrintArea4SequenceIncrement, 
                                                    PrintArea4SequenceNumber, now);
                // The footer is enabled only after its text has gone through
                // UpdateDynamicVariables with the printarea4 sequence values.
                ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                    VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, true);

            }
            else
            {
                // Even when disabled, the footer still receives all nine parameters, like the
                // other rows.
                ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                    VisionAPI.MultiLinePrintingParameter.PARAM_PRINTER_ENABLE, false);
            }

            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_PRINT_ON_FRONT, false);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_SOURCE_TYPE, 0);
            // The footer takes its font from the printarea4font field.
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_FONT, this.printarea4font);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_MICR_CHAR, 0);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_TEXT, footertext);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_OFFSET, footertextoffset);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMG, footerimage);
            ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_FOOTER, 
                                                VisionAPI.MultiLinePrintingParameter.PARAM_IMAGE_OFFSET, footerimageoffset);
	        // This one call is not tied to any row (GROUP_NOTSET) and sets line spacing to 0. It
	        // brings the total number of calls to 37.
	        ret_val += visionAPIDotNetControl1.VxApiSetPrinterParam(1, VisionAPI.MultiLinePrintingGroup.GROUP_NOTSET,
                                                VisionAPI.MultiLinePrintingParameter.PARAM_SPACE_BETWEEN_LINES, 0);


            // There are 37 calls in all, nine for each of the four rows plus the spacing call. The
            // check passes only when the returned values add up to exactly 37, as they do when
            // every call returns 1.
            if (ret_val == 37)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + 
                    "All AGP 14 printer parameters successfully set.");
                // Success is logged and reported only for that exact total. The sequence counters
                // have already advanced by this point, whatever the outcome.
                return true;
            }
            else
            {
                // The logged total helps show how far the sum fell short of 37. The method then
                // returns false, with no retry and no rollback of the counters.
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + 
                    "AGP 14 printer parameter failure.  Total set: " + ret_val.ToString() + ".");
                return false;
            }
        }
    }

}
