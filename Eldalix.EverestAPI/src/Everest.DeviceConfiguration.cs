/*
 * Turns the scanner's reported features and the current scan settings into XML text, encrypts
 * strings with RSA public keys, and answers commands that arrive over the remoting observer link.
 * BuildDeviceConfigurationXML calls GetDeviceFeatures first, then reads currentdeviceinformation
 * plus the driver and firmware versions, and stores the finished document in DeviceInformationXml;
 * on the way it also caches the firmware string in currentfirmwareversion. The backcompatenabled
 * flag switches several values between their own string form and an integer, and renames the card
 * and page elements. Scan-setting XML is built from deviceParameters1, and a helper supplies the
 * per-image Checks fragment. NotifyServer dispatches on the part of a command before ":::" and
 * replies through remoteintf.SetClientCommand, which SendToGUI also wraps.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Eldalix.VisionAPI;
using Eldalix.Utilities.Settings;
using Eldalix.Utilities.MICR;

namespace Eldalix.EverestAPI
{
    public partial class Everest : IObserver
    {
        #region Init Functions

        /// <summary>
        /// Builds the scanner description by appending one block after another to a single string,
        /// in a fixed order: Software, Hardware, MICR, Imaging, Printing, Franking, OCR, then the
        /// card and page blocks, all inside ScannerConfiguration and ScannerDetail. Values are
        /// concatenated directly, so each element holds whatever the field's ToString gives, except
        /// where backcompatenabled picks another form. Renaming, reordering or re-nesting an
        /// element changes the document placed in DeviceInformationXml.
        /// </summary>
        private void BuildDeviceConfigurationXML()
        {
            //Get all the settings needed for building the Device Configuration XML
            this.GetDeviceFeatures();

            // The XML declaration is written first, and every later step appends to this one
            // string. Each += therefore has to keep the opening and closing tags balanced by hand,
            // because nothing here checks the nesting.
            String deviceconfiguration =
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ScannerDetail><ScannerConfiguration>";

            //Build Software block
            string driverversion = visionAPIDotNetControl1.VxApiGetDriverRelease();
            string fwversion = "";
            // The firmware string is read once and used twice: it is cached in
            // currentfirmwareversion for other members of the class, and it is written into
            // FirmwareRelease below.
            fwversion = this.visionAPIDotNetControl1.VxApiGetFwVersion(1);
            this.currentfirmwareversion = fwversion;
            // ProductVersion is read from the file that holds the executing assembly, so
            // EngineVersion reports this engine's build rather than anything queried from the
            // device. It is prefixed with fixed text.
            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            deviceconfiguration += "<Software>" +
                                   "<EngineVersion>Eldalix Everest Engine " + fileVersionInfo.ProductVersion + "</EngineVersion>" +
                                   "<DriverVersion>" + driverversion + "</DriverVersion>" +
                                   "<FirmwareRelease>" + fwversion + "</FirmwareRelease>" +
                                   "</Software>";

            //Build Hardware block
            deviceconfiguration += "<Hardware><DeviceType>";
            // With backcompatenabled, the device type is appended in its own string form, which is
            // the member name if the field is an enum. Otherwise it is cast to int, so a value
            // whose underlying number is 3 is written as "3". DPM and each DPI field below follow
            // the same pattern.
            if (this.backcompatenabled)
            {
                deviceconfiguration += this.currentdeviceinformation.ConnectedDeviceType;
            }
            else
            {
                deviceconfiguration += ((int)this.currentdeviceinformation.ConnectedDeviceType).ToString();
            }
            deviceconfiguration += "</DeviceType>" +
                                   "<IDCardDescription>" + this.currentdeviceinformation.IdCardDescription + "</IDCardDescription>" +
                                   "<SerialNumber>" + this.currentdeviceinformation.SerialNumber + "</SerialNumber>" +
                                   "<IDCardSerialNumber>" + this.currentdeviceinformation.IdCardSerialNumber + "</IDCardSerialNumber>" +
                                   "<ExternalIDCard>" + this.currentdeviceinformation.ExternalIdCard + "</ExternalIDCard>" +
                                   "<ExternalIDCardSerialNumber>" + this.currentdeviceinformation.ExternalIdCardSerialNumber + "</ExternalIDCardSerialNumber>" +
                                   "<DPM>";
            if (this.backcompatenabled)
            {
                deviceconfiguration += this.currentdeviceinformation.Dpm;
            }
            else
            {
                // Same integer-versus-string choice as DeviceType: the numeric mode writes the
                // underlying number.
                deviceconfiguration += ((int)this.currentdeviceinformation.Dpm).ToString();
            }
            deviceconfiguration += "</DPM>" +
                                   "<FeederLimit>";
            if (this.backcompatenabled)
            {
                deviceconfiguration += this.currentdeviceinformation.FeederLimit;
            }
            else
            {
                // FeederLimit is a string. In back-compat mode it is copied verbatim. In the
                // numeric mode the exact literal "Unlimited" becomes 0 and anything else is
                // parsed, so "050" becomes 50. Because the comparison is case-sensitive, text such
                // as "unlimited" reaches int.Parse and throws FormatException, which ends the
                // build before DeviceInformationXml is assigned.
                if (this.currentdeviceinformation.FeederLimit == "Unlimited")
                {
                    deviceconfiguration += "0";
                }
                else
                {
                    // The parsed int is appended through its ToString, so leading zeros and
                    // surrounding formatting from the stored text are dropped.
                    deviceconfiguration += int.Parse(this.currentdeviceinformation.FeederLimit);
                }
            }
            // The remaining hardware fields are appended with no conversion, so each element
            // carries whatever text the field's ToString produces, in both modes.
            deviceconfiguration += "</FeederLimit>" +
                                   "<Pockets>" + this.currentdeviceinformation.Pockets + "</Pockets>" +
                                   "<ROHSCompliant>" + this.currentdeviceinformation.RohsCompliant + "</ROHSCompliant>" +
                                   "<MagCard>" + this.currentdeviceinformation.MagCard + "</MagCard>" +
                                   "<UltrasonicDFD>" + this.currentdeviceinformation.UltraSonicDfd + "</UltrasonicDFD>" +
                                   "<PhysicalPockets>" + this.currentdeviceinformation.PhysicalPockets + "</PhysicalPockets>" +
                                   "<ADF>" + this.currentdeviceinformation.Adf + "</ADF>" +
                                   "<FeederAlignment>" + this.currentdeviceinformation.FeederAlignment + "</FeederAlignment>" +
                                   "<FeederSD>" + this.currentdeviceinformation.FeederSd + "</FeederSD>" +
                                   "</Hardware>";

            //Build MICR Block
            deviceconfiguration += "<MICR>" +
                                   "<E13B>" + this.currentdeviceinformation.MicrE13b + "</E13B>" +
                                   "<CMC7>" + this.currentdeviceinformation.MicrCmc7 + "</CMC7>" +
                                   "<Auto>" + this.currentdeviceinformation.MicrAuto + "</Auto>" +
                                   "<OCRE13B>" + this.currentdeviceinformation.MicrOcrE13B + "</OCRE13B>" +
                                   "<OCRCMC7>" + this.currentdeviceinformation.MicrOcrCmc7 + "</OCRCMC7>" +
                                   "</MICR>";

            //Build Imaging Block
            deviceconfiguration += "<Imaging>" +
                                   "<FrontImages>" + this.currentdeviceinformation.ImageFront + "</FrontImages>" +
                                   "<FrontImageFastColor>" + this.currentdeviceinformation.ImageFrontFastColor + "</FrontImageFastColor>" +
                                   "<FrontImageTrueColor>" + this.currentdeviceinformation.ImageFrontTrueColor + "</FrontImageTrueColor>" +
                                   "<FrontImageFastDropout>" + this.currentdeviceinformation.ImageFrontFastDropout + "</FrontImageFastDropout>" +
                                   "<FrontImageFastDropoutIR>" + this.currentdeviceinformation.ImageFrontFastDropoutIr + "</FrontImageFastDropoutIR>" +
                                   "<FrontImageUV>" + this.currentdeviceinformation.ImageFrontUv + "</FrontImageUV>" +
                                   "<FrontImageDPI>";
            // Front and rear DPI use the same switch: back-compat writes the field's own text, and
            // the numeric mode writes its integer value.
            if (this.backcompatenabled)
            {
                deviceconfiguration += this.currentdeviceinformation.ImageFrontDpi;
            }
            else
            {
                deviceconfiguration += ((int)this.currentdeviceinformation.ImageFrontDpi).ToString();
            }
            deviceconfiguration += "</FrontImageDPI>" +
                                   "<RearImages>" + this.currentdeviceinformation.ImageRear + "</RearImages>" +
                                   "<RearImageFastColor>" + this.currentdeviceinformation.ImageRearFastColor + "</RearImageFastColor>" +
                                   "<RearImageTrueColor>" + this.currentdeviceinformation.ImageRearTrueColor + "</RearImageTrueColor>" +
                                   "<RearImageFastDropout>" + this.currentdeviceinformation.ImageRearFastDropout + "</RearImageFastDropout>" +
                                   "<RearImageFastDropoutIR>" + this.currentdeviceinformation.ImageRearFastDropoutIr + "</RearImageFastDropoutIR>" +
                                   "<RearImageUV>" + this.currentdeviceinformation.ImageRearUv + "</RearImageUV>" +
                                   "<RearImageDPI>";
            if (this.backcompatenabled)
            {
                deviceconfiguration += this.currentdeviceinformation.ImageRearDpi;
            }
            else
            {
                deviceconfiguration += ((int)this.currentdeviceinformation.ImageRearDpi).ToString();
            }
            deviceconfiguration += "</RearImageDPI>" +
                                   "</Imaging>";

            //Build Printing Block
            deviceconfiguration += "<Printing>" +
                                   "<PrinterType>" + this.currentdeviceinformation.PrinterType + "</PrinterType>" +
                                   "<PrinterLines>" + this.currentdeviceinformation.PrinterLines + "</PrinterLines>" +
                                   "<PrinterBitmap>" + this.currentdeviceinformation.PrinterBitmap + "</PrinterBitmap>" +
                                   "<PrinterBitmapHeight>" + this.currentdeviceinformation.PrinterBitmapHeight + "</PrinterBitmapHeight>" +
                                   "<SmartJet>" + this.currentdeviceinformation.SmartJet + "</SmartJet>" +
                                   "<PrinterMultiArea>" + this.currentdeviceinformation.PrinterMultiArea + "</PrinterMultiArea>" +
                                   "<PrinterService>";
            if (this.backcompatenabled)
            {
                deviceconfiguration += this.currentdeviceinformation.PrinterService;
            }
            else
            {
                // PrinterService is numeric. Back-compat writes the raw number, while the other
                // mode collapses it to a word: 0 gives False, and any nonzero value, for example 2
                // or -1, gives True.
                if (this.currentdeviceinformation.PrinterService == 0)
                {
                    //false
                    deviceconfiguration += "False";
                }
                else
                {
                    //true
                    deviceconfiguration += "True";
                }
            }
            // This append closes both PrinterService and the Printing block, so a new printing
            // field must be added before this line. In the OCR block that follows, OCRPage is a
            // fixed False that reads nothing from the device information.
            deviceconfiguration += "</PrinterService></Printing>";

            //Build Franking Block
            deviceconfiguration += "<Franking><FrankingAvailable>" + this.currentdeviceinformation.Franking + "</FrankingAvailable>" +
                                   "<FrankingLength>" + this.currentdeviceinformation.FrankingLength + "</FrankingLength></Franking>";

            //Build OCR Block
            deviceconfiguration += "<OCR><OCRAB>" + this.currentdeviceinformation.OcrAb + "</OCRAB>" +
                                   "<OCRMICR>" + this.currentdeviceinformation.OcrMicr + "</OCRMICR>" +
                                   "<OCRBarcode1D>" + this.currentdeviceinformation.OcrBarcode1D + "</OCRBarcode1D>" +
                                   "<OCRBarcode2D>" + this.currentdeviceinformation.OcrBarcode2D + "</OCRBarcode2D>" +
                                   "<OCRPage>False</OCRPage>" +
                                   "<OCREngine>" + this.currentdeviceinformation.OcrEngine + "</OCREngine>" +
                                   "<Barcode1DEngine>" + this.currentdeviceinformation.Barcode1DEngine + "</Barcode1DEngine>" +
                                   "<Barcode2DEngine>" + this.currentdeviceinformation.Barcode2DEngine + "</Barcode2DEngine>" +
                                   "<MICROCREngine>" + this.currentdeviceinformation.MicrOcrEngine + "</MICROCREngine>" +
                                   "<IQA>" + this.currentdeviceinformation.Iqa + "</IQA></OCR>";

            //Card Options block
            if (this.backcompatenabled)
            {
                // The flag chooses both the card wrapper name and the child names. Back-compat
                // emits RigidCard with CardsImageFrontDPI and CardsImageRearDPI holding the raw
                // DPI text. The other mode emits Cards with CardsFrontImageDPI and
                // CardsRearImageDPI holding integer DPI.
                deviceconfiguration += "<RigidCard>";
            }
            else
            {
                deviceconfiguration += "<Cards>";
            }
            // CardsSupported has the same name in both forms and sits just inside whichever
            // wrapper was opened.
            deviceconfiguration += "<CardsSupported>" + this.currentdeviceinformation.Cards + "</CardsSupported>";
            if (this.backcompatenabled)
            {
                deviceconfiguration += "<CardsImageFrontDPI>" + this.currentdeviceinformation.CardsImageFrontDpi + "</CardsImageFrontDPI>";
            }
            else
            {
                deviceconfiguration += "<CardsFrontImageDPI>" + ((int)this.currentdeviceinformation.CardsImageFrontDpi).ToString() + "</CardsFrontImageDPI>";
            }
            if (this.backcompatenabled)
            {
                deviceconfiguration += "<CardsImageRearDPI>" + this.currentdeviceinformation.CardsImageRearDpi + "</CardsImageRearDPI>";
            }
            else
            {
                deviceconfiguration += "<CardsRearImageDPI>" + ((int)this.currentdeviceinformation.CardsImageRearDpi).ToString() + "</CardsRearImageDPI>";
            }
            // The closing tag is picked by a separate test of the same flag. Both tests must stay
            // in step, or the wrapper will open with one name and close with the other.
            if (this.backcompatenabled)
            {
                deviceconfiguration += "</RigidCard>";
            }
            else
            {
                deviceconfiguration += "</Cards>";
            }

            //Page Options block
            if (this.backcompatenabled)
            {
                // The page block mirrors the card block. Back-compat uses FullPage with
                // PagesImageFrontDPI and PagesImageRearDPI; the other mode uses Pages with
                // PagesFrontImageDPI and PagesRearImageDPI and integer values.
                deviceconfiguration += "<FullPage>";
            }
            else
            {
                deviceconfiguration += "<Pages>";
            }
            // PagesSupported is shared by both forms, as CardsSupported is in the card block.
            deviceconfiguration += "<PagesSupported>" + this.currentdeviceinformation.Pages + "</PagesSupported>";
            if (this.backcompatenabled)
            {
                deviceconfiguration += "<PagesImageFrontDPI>" + this.currentdeviceinformation.PagesImageFrontDpi + "</PagesImageFrontDPI>";
            }
            else
            {
                deviceconfiguration += "<PagesFrontImageDPI>" + ((int)this.currentdeviceinformation.PagesImageFrontDpi).ToString() + "</PagesFrontImageDPI>";
            }
            if (this.backcompatenabled)
            {
                deviceconfiguration += "<PagesImageRearDPI>" + this.currentdeviceinformation.PagesImageRearDpi + "</PagesImageRearDPI>";
            }
            else
            {
                deviceconfiguration += "<PagesRearImageDPI>" + ((int)this.currentdeviceinformation.PagesImageRearDpi).ToString() + "</PagesRearImageDPI>";
            }
            // This must close the wrapper opened by the matching branch above; both tests read the
            // same unchanged flag.
            if (this.backcompatenabled)
            {
                deviceconfiguration += "</FullPage>";
            }
            else
            {
                deviceconfiguration += "</Pages>";
            }

            //Part of wrapping tags
            deviceconfiguration += "</ScannerConfiguration></ScannerDetail>";

            //Assign populated string to static var
            this.DeviceInformationXml = deviceconfiguration;
            // The complete document also goes to the trace listeners, so every rebuild appears in
            // full in the trace output.
            System.Diagnostics.Trace.WriteLine(this.DeviceInformationXml);
        }

        /// <summary>
        /// Builds scan-setting XML from deviceParameters1: a General section, a MICR section, and
        /// an Imaging section whose content comes from GetCurrentDeviceParametersImagingChecks.
        /// Enum settings are turned into fixed upper-case tokens by switch statements. Booleans go
        /// through ToString().ToUpper(), which gives TRUE or FALSE.
        /// </summary>
        private void BuildDeviceCurrentDeviceParameters()
        {
            //<ScanningConfiguration><DeviceParameters>
            string currentdeviceparameters = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><ScanningConfiguration>"; currentdeviceparameters += "<DeviceParameters";
            //<General>
            currentdeviceparameters += "<General>";
            // ToUpper turns the boolean's True or False into TRUE or FALSE, matching the other
            // upper-case tokens in this document.
            currentdeviceparameters += "<OneDocMode>" + this.deviceParameters1.OneDocMode.ToString().ToUpper() + "</OneDocMode>";
            string feedingmode = "";
            // Only two feed modes are mapped. Any other FeedMode value leaves feedingmode empty
            // and produces an empty FeedingMode element rather than an error.
            switch (this.deviceParameters1.FeedMode)
            {
                case FeedingMode.FeederHopper:
                    feedingmode = "HOPPERFEED";
                    break;
                case FeedingMode.FeederDrop:
                    feedingmode = "DROPFEED";
                    break;
            }
            currentdeviceparameters += "<FeedingMode>" + feedingmode + "</FeedingMode>";
            // SorterParameters and HandDropDelay are written as empty elements, and
            // UseAdvancedOptions is fixed at FALSE. None of the three reads deviceParameters1.
            currentdeviceparameters += "<SorterParameters>";
            currentdeviceparameters += "</SorterParameters>";
            currentdeviceparameters += "<HandDropDelay>";
            currentdeviceparameters += "</HandDropDelay>";
            currentdeviceparameters += "<UseAdvancedOptions>FALSE</UseAdvancedOptions>";
            currentdeviceparameters += "</General>";
            currentdeviceparameters += "<MICR>";
            // The MICR enable flag is upper-cased in the same way as OneDocMode.
            currentdeviceparameters += "<Enabled>" + this.deviceParameters1.EnableMicr.ToString().ToUpper() + "</Enabled>";
            string font = "";
            // Each MicrFont member maps to its upper-cased name, for example Cmc7Ocr to CMC7OCR. A
            // value with no case leaves Font empty.
            switch (this.deviceParameters1.MicrFont)
            {
                case MicrFont.Auto:
                    font = "AUTO";
                    break;
                case MicrFont.AutoOcr:
                    font = "AUTOOCR";
                    break;
                case MicrFont.Cmc7:
                    font = "CMC7";
                    break;
                case MicrFont.Cmc7Ocr:
                    font = "CMC7OCR";
                    break;
                case MicrFont.E13B:
                    font = "E13B";
                    break;
                case MicrFont.E13BOcr:
                    font = "E13BOCR";
                    break;
            }
            currentdeviceparameters += "<Font>" + font + "</Font>";
            string spaces = "";
            // MicrSpace.Both is written as ALL, not BOTH, so here the token differs from the enum
            // name. A value with no case leaves Spaces empty.
            switch (this.deviceParameters1.MicrSpaces)
            {
                case MicrSpace.Both:
                    spaces = "ALL";
                    break;
                case MicrSpace.One:
                    spaces = "ONE";
                    break;
                case MicrSpace.None:
                    spaces = "NONE";
                    break;
            }
            currentdeviceparameters += "<Spaces>" + spaces + "</Spaces>";
            // The reject symbol is appended exactly as stored, with no mapping or upper-casing.
            currentdeviceparameters += "<RejectSymbol>" + this.deviceParameters1.RejectSymol + "</RejectSymbol>";
            currentdeviceparameters += "</MICR>";
            currentdeviceparameters += "<Imaging>";
            // The helper returns a complete Checks fragment with its own opening and closing tags,
            // so this method only supplies the surrounding Imaging element.
            currentdeviceparameters += this.GetCurrentDeviceParametersImagingChecks();
            currentdeviceparameters += "</Imaging>";
        }

        /// <summary>
        /// Produces a Checks fragment with four sibling sections: FrontImage1, FrontImage2,
        /// RearImage1 and RearImage2. Each is built the same way from its own ImageProperties
        /// object: an Enabled flag, the format token, the integer resolution, the threshold, the
        /// paging token, and a fixed ColorDepth. Each section has its own copy of the switches, so
        /// a change to one mapping needs the same change in all four.
        /// </summary>
        private string GetCurrentDeviceParametersImagingChecks()
        {
            string currentdeviceparametersimagingchecks = "<Checks>";

            currentdeviceparametersimagingchecks += "<FrontImage1>";
            // Enabled is derived, not stored: it is FALSE exactly when the format is
            // ImageFormat.None. A front image with format Jpeg therefore yields TRUE here and JPEG
            // in Format below.
            if (this.deviceParameters1.ImagePropertiesFront1.Format == Eldalix.VisionAPI.ImageFormat.None)
            {
                currentdeviceparametersimagingchecks += "<Enabled>FALSE</Enabled>";
            }
            else
            {
                currentdeviceparametersimagingchecks += "<Enabled>TRUE</Enabled>";
            }
            string format = "";
            // The format tokens are not uniform. GIV, JPEG and BMP variants are run together
            // (GIVDROPOUTBLUE, JPEGCOLOR, BMPCOLOR), while the UV and PNG variants use underscores
            // (JPEG_UV, GIV_UV_NEGATIVE, PNG_COLOR). Whatever reads the output has to match each
            // spelling exactly.
            switch (this.deviceParameters1.ImagePropertiesFront1.Format)
            {
                case Eldalix.VisionAPI.ImageFormat.Giv:
                    format = "GIV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlue:
                    format = "GIVDROPOUTBLUE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlueTrueColor:
                    format = "GIVDROPOUTBLUETRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreen:
                    format = "GIVDROPOUTGREEN";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreenTrueColor:
                    format = "GIVDROPOUTGREENTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRed:
                    format = "GIVDROPOUTRED";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRedTrueColor:
                    format = "GIVDROPOUTREDTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutIr:
                    format = "GIVDROPOUTIR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Jpeg:
                    format = "JPEG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegColor:
                    format = "JPEGCOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegTrueColor:
                    format = "JPEGTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUv:
                    format = "JPEG_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUvNegative:
                    format = "JPEG_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUv:
                    format = "GIV_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUvNegative:
                    format = "GIV_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Png:
                    format = "PNG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngColor:
                    format = "PNG_COLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngTrueColor:
                    format = "PNG_TRUE_COLOR";
                    break;
                // The cases written with the bare name ImageFormat must name the same enum as the
                // qualified cases above, since the case constants in a C# switch have to convert
                // to the type being switched on.
                case ImageFormat.Bmp:
                    format = "BMP";
                    break;
                case ImageFormat.BmpColor:
                    format = "BMPCOLOR";
                    break;
                case ImageFormat.BmpTrueColor:
                    format = "BMPTRUECOLOR";
                    break;
                case ImageFormat.BmpNative:
                    format = "BMPNATIVE";
                    break;
                // The default branch handles None and any member not listed, writing NONE for
                // both. Only None sets Enabled to FALSE, so an unlisted non-None format is written
                // with Enabled TRUE and Format NONE.
                default:    // ImageFormat.None
                    format = "NONE";
                    break;
            }
            currentdeviceparametersimagingchecks += "<Format>" + format + "</Format>";
            // Resolution is written as the integer behind its value, not as a member name.
            currentdeviceparametersimagingchecks += "<Resolution>" + ((int)this.deviceParameters1.ImagePropertiesFront1.Resolution).ToString() + "</Resolution>";
            // Threshold is appended through its own ToString, with no range check or formatting.
            currentdeviceparametersimagingchecks += "<Threshold>" + this.deviceParameters1.ImagePropertiesFront1.Threshold + "</Threshold>";
            currentdeviceparametersimagingchecks += "<Paging>";
            string paging = "";
            // The Paging tag is opened before the switch and closed together with the token. A
            // value with no case therefore still yields a balanced but empty Paging element.
            switch (this.deviceParameters1.ImagePropertiesFront1.Paging)
            {
                case Eldalix.VisionAPI.ImagePaging.Multi:
                    paging = "MULTI";
                    break;
                case Eldalix.VisionAPI.ImagePaging.Single:
                    paging = "SINGLE";
                    break;
                case Eldalix.VisionAPI.ImagePaging.SingleMulti:
                    paging = "SINGLEMULTI";
                    break;
            }
            currentdeviceparametersimagingchecks += paging + "</Paging>";
            // ColorDepth is the constant 256 in every section; it is not read from the image
            // properties.
            currentdeviceparametersimagingchecks += "<ColorDepth>256</ColorDepth>";
            currentdeviceparametersimagingchecks += "</FrontImage1>";

            // Same steps as FrontImage1, but reading ImagePropertiesFront2.
            currentdeviceparametersimagingchecks += "<FrontImage2>";
            if (this.deviceParameters1.ImagePropertiesFront2.Format == Eldalix.VisionAPI.ImageFormat.None)
            {
                currentdeviceparametersimagingchecks += "<Enabled>FALSE</Enabled>";
            }
            else
            {
                currentdeviceparametersimagingchecks += "<Enabled>TRUE</Enabled>";
            }
            format = "";
            switch (this.deviceParameters1.ImagePropertiesFront2.Format)
            {
                case Eldalix.VisionAPI.ImageFormat.Giv:
                    format = "GIV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlue:
                    format = "GIVDROPOUTBLUE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlueTrueColor:
                    format = "GIVDROPOUTBLUETRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreen:
                    format = "GIVDROPOUTGREEN";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreenTrueColor:
                    format = "GIVDROPOUTGREENTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRed:
                    format = "GIVDROPOUTRED";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRedTrueColor:
                    format = "GIVDROPOUTREDTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutIr:
                    format = "GIVDROPOUTIR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Jpeg:
                    format = "JPEG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegColor:
                    format = "JPEGCOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegTrueColor:
                    format = "JPEGTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUv:
                    format = "JPEG_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUvNegative:
                    format = "JPEG_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUv:
                    format = "GIV_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUvNegative:
                    format = "GIV_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Png:
                    format = "PNG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngColor:
                    format = "PNG_COLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngTrueColor:
                    format = "PNG_TRUE_COLOR";
                    break;
                case ImageFormat.Bmp:
                    format = "BMP";
                    break;
                case ImageFormat.BmpColor:
                    format = "BMPCOLOR";
                    break;
                case ImageFormat.BmpTrueColor:
                    format = "BMPTRUECOLOR";
                    break;
                case ImageFormat.BmpNative:
                    format = "BMPNATIVE";
                    break;
                default:    // ImageFormat.None
                    format = "NONE";
                    break;
            }
            currentdeviceparametersimagingchecks += "<Format>" + format + "</Format>";
            currentdeviceparametersimagingchecks += "<Resolution>" + ((int)this.deviceParameters1.ImagePropertiesFront2.Resolution).ToString() + "</Resolution>";
            currentdeviceparametersimagingchecks += "<Threshold>" + this.deviceParameters1.ImagePropertiesFront2.Threshold + "</Threshold>";
            currentdeviceparametersimagingchecks += "<Paging>";
            // paging must be reset before each reuse. Its switch has no default, so without this
            // an unmatched value would repeat the previous section's token instead of leaving the
            // element empty.
            paging = "";
            switch (this.deviceParameters1.ImagePropertiesFront2.Paging)
            {
                case Eldalix.VisionAPI.ImagePaging.Multi:
                    paging = "MULTI";
                    break;
                case Eldalix.VisionAPI.ImagePaging.Single:
                    paging = "SINGLE";
                    break;
                case Eldalix.VisionAPI.ImagePaging.SingleMulti:
                    paging = "SINGLEMULTI";
                    break;
            }
            currentdeviceparametersimagingchecks += paging + "</Paging>";
            currentdeviceparametersimagingchecks += "<ColorDepth>256</ColorDepth>";
            currentdeviceparametersimagingchecks += "</FrontImage2>";

            // Same steps again, reading ImagePropertiesRear1.
            currentdeviceparametersimagingchecks += "<RearImage1>";
            if (this.deviceParameters1.ImagePropertiesRear1.Format == Eldalix.VisionAPI.ImageFormat.None)
            {
                currentdeviceparametersimagingchecks += "<Enabled>FALSE</Enabled>";
            }
            else
            {
                currentdeviceparametersimagingchecks += "<Enabled>TRUE</Enabled>";
            }
            format = "";
            switch (this.deviceParameters1.ImagePropertiesRear1.Format)
            {
                case Eldalix.VisionAPI.ImageFormat.Giv:
                    format = "GIV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlue:
                    format = "GIVDROPOUTBLUE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlueTrueColor:
                    format = "GIVDROPOUTBLUETRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreen:
                    format = "GIVDROPOUTGREEN";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreenTrueColor:
                    format = "GIVDROPOUTGREENTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRed:
                    format = "GIVDROPOUTRED";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRedTrueColor:
                    format = "GIVDROPOUTREDTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutIr:
                    format = "GIVDROPOUTIR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Jpeg:
                    format = "JPEG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegColor:
                    format = "JPEGCOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegTrueColor:
                    format = "JPEGTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUv:
                    format = "JPEG_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUvNegative:
                    format = "JPEG_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUv:
                    format = "GIV_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUvNegative:
                    format = "GIV_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Png:
                    format = "PNG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngColor:
                    format = "PNG_COLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngTrueColor:
                    format = "PNG_TRUE_COLOR";
                    break;
                case ImageFormat.Bmp:
                    format = "BMP";
                    break;
                case ImageFormat.BmpColor:
                    format = "BMPCOLOR";
                    break;
                case ImageFormat.BmpTrueColor:
                    format = "BMPTRUECOLOR";
                    break;
                case ImageFormat.BmpNative:
                    format = "BMPNATIVE";
                    break;
                default:    // ImageFormat.None
                    format = "NONE";
                    break;
            }
            currentdeviceparametersimagingchecks += "<Format>" + format + "</Format>";
            currentdeviceparametersimagingchecks += "<Resolution>" + ((int)this.deviceParameters1.ImagePropertiesRear1.Resolution).ToString() + "</Resolution>";
            currentdeviceparametersimagingchecks += "<Threshold>" + this.deviceParameters1.ImagePropertiesRear1.Threshold + "</Threshold>";
            currentdeviceparametersimagingchecks += "<Paging>";
            paging = "";
            switch (this.deviceParameters1.ImagePropertiesRear1.Paging)
            {
                case Eldalix.VisionAPI.ImagePaging.Multi:
                    paging = "MULTI";
                    break;
                case Eldalix.VisionAPI.ImagePaging.Single:
                    paging = "SINGLE";
                    break;
                case Eldalix.VisionAPI.ImagePaging.SingleMulti:
                    paging = "SINGLEMULTI";
                    break;
            }
            currentdeviceparametersimagingchecks += paging + "</Paging>";
            currentdeviceparametersimagingchecks += "<ColorDepth>256</ColorDepth>";
            currentdeviceparametersimagingchecks += "</RearImage1>";

            // Last section, reading ImagePropertiesRear2; its structure matches the three above.
            currentdeviceparametersimagingchecks += "<RearImage2>";
            if (this.deviceParameters1.ImagePropertiesRear2.Format == Eldalix.VisionAPI.ImageFormat.None)
            {
                currentdeviceparametersimagingchecks += "<Enabled>FALSE</Enabled>";
            }
            else
            {
                currentdeviceparametersimagingchecks += "<Enabled>TRUE</Enabled>";
            }
            format = "";
            switch (this.deviceParameters1.ImagePropertiesRear2.Format)
            {
                case Eldalix.VisionAPI.ImageFormat.Giv:
                    format = "GIV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlue:
                    format = "GIVDROPOUTBLUE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutBlueTrueColor:
                    format = "GIVDROPOUTBLUETRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreen:
                    format = "GIVDROPOUTGREEN";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutGreenTrueColor:
                    format = "GIVDROPOUTGREENTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRed:
                    format = "GIVDROPOUTRED";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutRedTrueColor:
                    format = "GIVDROPOUTREDTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivDropOutIr:
                    format = "GIVDROPOUTIR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Jpeg:
                    format = "JPEG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegColor:
                    format = "JPEGCOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegTrueColor:
                    format = "JPEGTRUECOLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUv:
                    format = "JPEG_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.JpegUvNegative:
                    format = "JPEG_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUv:
                    format = "GIV_UV";
                    break;
                case Eldalix.VisionAPI.ImageFormat.GivUvNegative:
                    format = "GIV_UV_NEGATIVE";
                    break;
                case Eldalix.VisionAPI.ImageFormat.Png:
                    format = "PNG";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngColor:
                    format = "PNG_COLOR";
                    break;
                case Eldalix.VisionAPI.ImageFormat.PngTrueColor:
                    format = "PNG_TRUE_COLOR";
                    break;
                case ImageFormat.Bmp:
                    format = "BMP";
                    break;
                case ImageFormat.BmpColor:
                    format = "BMPCOLOR";
                    break;
                case ImageFormat.BmpTrueColor:
                    format = "BMPTRUECOLOR";
                    break;
                case ImageFormat.BmpNative:
                    format = "BMPNATIVE";
                    break;
                default:    // ImageFormat.None
                    format = "NONE";
                    break;
            }
            currentdeviceparametersimagingchecks += "<Format>" + format + "</Format>";
            currentdeviceparametersimagingchecks += "<Resolution>" + ((int)this.deviceParameters1.ImagePropertiesRear2.Resolution).ToString() + "</Resolution>";
            currentdeviceparametersimagingchecks += "<Threshold>" + this.deviceParameters1.ImagePropertiesRear2.Threshold + "</Threshold>";
            currentdeviceparametersimagingchecks += "<Paging>";
            paging = "";
            switch (this.deviceParameters1.ImagePropertiesRear2.Paging)
            {
                case Eldalix.VisionAPI.ImagePaging.Multi:
                    paging = "MULTI";
                    break;
                case Eldalix.VisionAPI.ImagePaging.Single:
                    paging = "SINGLE";
                    break;
                case Eldalix.VisionAPI.ImagePaging.SingleMulti:
                    paging = "SINGLEMULTI";
                    break;
            }
            currentdeviceparametersimagingchecks += paging + "</Paging>";
            currentdeviceparametersimagingchecks += "<ColorDepth>256</ColorDepth>";
            currentdeviceparametersimagingchecks += "</RearImage2>";

            // Checks is closed only after all four sections, so the returned fragment can be
            // embedded as a whole inside an Imaging element.
            currentdeviceparametersimagingchecks += "</Checks>";

            return currentdeviceparametersimagingchecks;
        }

        /// <summary>
        /// Returns a Checks element containing one empty PrintArea element whose name carries the
        /// area number. For example, printarea 3 gives
        /// &lt;Checks&gt;&lt;PrintArea3&gt;&lt;/PrintArea3&gt;&lt;/Checks&gt;.
        /// </summary>
        private string GetCurrentDeviceParametersPrintingChecks(int doctypein, int printarea)
        {
            return "<Checks><PrintArea" + printarea.ToString() + ">" + "</PrintArea" + printarea.ToString() + "></Checks>";
        }

        private void Everest_Load(object sender, EventArgs e)
        {
        }

        #endregion Init Functions

        /// <summary>
        /// Shuts down the HTTP/HTTPS interface when the form closes, with trace lines before and
        /// after. Each line is prefixed by BuildLogLineEntry, which is given the current method's
        /// name obtained through reflection, here Everest_FormClosing.
        /// </summary>
        private void Everest_FormClosing(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Begin server teardown process.");
            // If StopHttpHttpsInterface throws, the end and exit lines are never written, so their
            // absence from the trace marks a teardown that did not finish.
            StopHttpHttpsInterface();
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "End server teardown process.");
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        #region Encryption Functions

        /// <summary>
        /// Encrypts text with an RSA public key given in the .NET XML key format and returns the
        /// ciphertext as comma-separated decimal byte values. The text is converted to bytes by the
        /// class's _encoder, and the padding is PKCS#1 v1.5 because the fOAEP argument is false.
        /// </summary>
        public string Encrypt(string publicKeyIn, string data)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            // FromXmlString replaces whatever key the provider holds after construction, so the
            // supplied public key is the one used. Malformed key text makes this call throw before
            // anything is encrypted.
            rsa.FromXmlString(publicKeyIn);
            byte[] dataToEncrypt = _encoder.GetBytes(data);
            // Only a single RSA block is produced. PKCS#1 v1.5 allows at most the modulus length
            // minus 11 bytes of input, so with a 2048-bit key any data over 245 bytes throws
            // CryptographicException rather than being split.
            byte[] encryptedByteArray = rsa.Encrypt(dataToEncrypt, false).ToArray();
            int length = encryptedByteArray.Count();
            int item = 0;
            StringBuilder sb = new StringBuilder();
            // The counter adds a comma after every byte except the last, so the bytes 12, 200 and
            // 7 become "12,200,7". Each byte is written as an unsigned decimal from 0 to 255.
            foreach (var x in encryptedByteArray)
            {
                item++;
                sb.Append(x);

                if (item < length)
                    sb.Append(",");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Byte-array overload. Here the key arrives as Base64 text of a CSP key blob instead of
        /// XML, and the ciphertext is returned as raw bytes with no text formatting. Invalid Base64
        /// makes Convert.FromBase64String throw FormatException. The single-block size limit and
        /// PKCS#1 v1.5 padding are the same as in the string overload.
        /// </summary>
        public Byte[] Encrypt(string publicKeyIn, byte[] data)
        {
            Byte[] publicKeyBytes = Convert.FromBase64String(publicKeyIn);
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.ImportCspBlob(publicKeyBytes);
            return rsa.Encrypt(data, false).ToArray();
        }

        #endregion Encryption Functions

        #region VisonAPI Event Handlers

        /// <summary>
        /// Maps three device error codes to spoken-style help messages. Every other code, including
        /// Sorter, returns an empty string, so an empty result means no message exists for that
        /// code.
        /// </summary>
        private string MapDeviceErrorCodeToAudioAssist(DeviceErrorCode err)
        {
            string resultString = "";
            switch (err)
            {
                case DeviceErrorCode.ImageScan:
                    resultString = "A problem occured scanning the image.  Please check to make sure that the document is not skewed.";
                    break;
                case DeviceErrorCode.Quality:
                    resultString = "An image error occured.  The item may be too light or too dark.  Please try to rescan the item.";
                    break;
                case DeviceErrorCode.PhotoPath:
                    resultString = "The document track still has an item in the path.  Check the covers to remove all items.  You can also check for small pieces of paper in the track that may be blocking the paper path.";
                    break;

            }
            return resultString;
        }

        #endregion VisonAPI Event Handlers

        /// <summary>
        /// Sends a command and its data to the connected client through remoteintf, the same
        /// channel NotifyServer uses for its replies.
        /// </summary>
        public void SendToGUI(string command, string info)
        {
            remoteintf.SetClientCommand(command, info);
        }

        //  Implements the Observer callback API
        public void NotifyServer(string commandin)
        {
            //This function is called by the remoting framework when the client 
            //needs to notify the server of a situation that needs its attention.  These include,
            //but are not limited to, progress updates for extended scans and random updates
            //if things go awry.
            //Check the first element after the split and strip out everything but the necessary info
            string commandtype = commandin.Split(new string[] { ":::" }, StringSplitOptions.None)[0];

            // Only the text before the first ":::" selects the case: "CurrentDeviceState:::extra"
            // gives CurrentDeviceState, and a command with no delimiter is used whole. Command
            // types not listed fall through the switch and get no reply.
            switch (commandtype)
            {
                case "EngineAvailable":
                    // EngineAvailable is answered true only while appinstid equals the empty
                    // string. Any other value, including null, is answered false.
                    if (appinstid == "")
                    {
                        remoteintf.SetClientCommand("EngineAvailable", "true");
                    }
                    else
                    {
                        remoteintf.SetClientCommand("EngineAvailable", "false");
                    }
                    break;
                // The state is upper-cased before the comparison, so Exception, EXCEPTION and
                // exception all take the exception branch.
                case "CurrentDeviceState":
                    //Parse out any exception information
                    if (this.currentdevicestate.ToUpper() == "EXCEPTION")
                    {
                        // In the exception state the reply carries the sorter exception after a
                        // ":::" delimiter, the same separator this method splits incoming commands
                        // on.
                        string currentex = this.GetCurrentSorterException();
                        remoteintf.SetClientCommand("CurrentDeviceState", "Exception:::" + currentex);
                    }
                    else
                    {
                        // Every other state is sent exactly as stored, without upper-casing.
                        remoteintf.SetClientCommand("CurrentDeviceState", this.currentdevicestate);
                    }
                    break;
                case "PlayAudioForException":
                    // Reads the current device error, then picks the text source: sorter errors
                    // are described by the sorter error string, and all other errors by the
                    // general device error string.
                    DeviceErrorCode deviceerror = this.visionAPIDotNetControl1.VxApiGetDeviceError(1);
                    string erroraudio = "";
                    if (deviceerror == DeviceErrorCode.Sorter)
                    {
                        erroraudio = this.visionAPIDotNetControl1.VxApiGetSorterErrorString(1);
                    }
                    else
                    {
                        erroraudio = this.visionAPIDotNetControl1.VxApiGetDeviceErrorString(1);
                    }
                    break;
            }

        }
    }
}
