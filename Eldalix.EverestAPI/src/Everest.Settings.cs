/*
 * Reads the engine's settings from Settings.xml into fields of the partial Everest class.
 * Separately, it asks the attached device, through the VisionAPI control, for each of its features
 * and gathers them into a fresh DeviceInformation object. LoadSettings handles every value on its
 * own: a missing or unparseable entry falls back to a fixed default for that value alone, and
 * loading carries on. GetDeviceFeatures instead wraps almost all of its queries in one try, so the
 * first failing query ends the run and leaves the object only partly filled. Both methods write
 * instance fields that the rest of the class reads, and both trace each step at debug level.
 */
using Eldalix.VisionAPI;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security.Authentication;
using Eldalix.Utilities.MICR;
using Eldalix.Utilities.Settings;

namespace Eldalix.EverestAPI {
    public partial class Everest : IObserver {
        #region Private Functions
        /// <summary>
        /// Loads every engine setting from Settings.xml in the Everest folder, building the path
        /// from GetEverestPath() and the class's dirslash separator. Each value is read in its own
        /// try/catch and logged. On any exception it is replaced by a default, whether the entry is
        /// missing, null or fails to parse, and the next value is still read.
        /// </summary>
        private void LoadSettings() {
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Loading engine settings.");

            // The XMLFile creation sits outside every try, so an error raised here leaves the
            // method before any setting is assigned and passes to the caller.
            XMLFile xmlfile = new XMLFile(GetEverestPath() + this.dirslash + "Settings.xml");

            //HTTP port
            try {
                // int.Parse throws on empty, non-numeric or out-of-range text (for example "80a"
                // or "99999999999"), and the catch then falls back to 8080. A parsed number is not
                // checked against the valid port range.
                httpPort = int.Parse(xmlfile.GetConfigValue("Server", "Port"));
            } catch {
                httpPort = 8080;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "HTTP port - " + httpPort.ToString());

            //HTTPS enabled
            try {
                // bool.Parse accepts only "True" or "False", in any letter case and with
                // surrounding white space. Text such as "1" or "yes" throws and leaves HTTPS off.
                httpsenabled = bool.Parse(xmlfile.GetConfigValue("Server", "HttpsEnabled"));
            } catch {
                httpsenabled = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "HTTPS enabled: " + httpsenabled.ToString());

            //HTTPS port
            try {
                // The HTTPS port is read even when HTTPS is off, so the field is always assigned.
                // It falls back to 44343 on any error.
                httpPortHttps = int.Parse(xmlfile.GetConfigValue("Server", "HttpsPort"));
            } catch {
                httpPortHttps = 44343;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "HTTPS port - " + httpPortHttps.ToString());

            //UDP broadcast enabled
            try {
                // The broadcast flag and the broadcast port are read separately. A bad port entry
                // with broadcast on still leaves broadcast enabled, using port 9050.
                broadcastEnabled = bool.Parse(xmlfile.GetConfigValue("Server", "BroadcastEnabled"));
            } catch {
                broadcastEnabled = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "UDP broadcast enabled - " + broadcastEnabled.ToString());

            //UDP broadcast port
            try {
                udpBroadcastPort = int.Parse(xmlfile.GetConfigValue("Server", "BroadcastPort"));
            } catch {
                udpBroadcastPort = 9050;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "UDP broadcast port - " + udpBroadcastPort.ToString());

            //Friendly name
            try {
                // Two-level fallback: if the FriendlyName entry can't be read, the machine's DNS
                // host name is used. Only if that call also throws is the fixed text stored, so
                // friendlyName is assigned on every path.
                friendlyName = xmlfile.GetConfigValue("Server", "FriendlyName");
            } catch {
                try {
                    friendlyName = System.Net.Dns.GetHostName();
                } catch {
                    friendlyName = "No Friendly Name Set";
                }
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Friendly name - " + friendlyName);

            //Strict connection enabled
            try {
                strictconnectionenabled = bool.Parse(xmlfile.GetConfigValue("StrictConnection", "Enabled"));
            } catch {
                strictconnectionenabled = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Strict connection enabled - " + strictconnectionenabled.ToString());

            //Explict app instid
            try {
                // The ID text is stored as read, without any parsing or check of its form.
                explictappinstid = xmlfile.GetConfigValue("StrictConnection", "AppInstId");
            } catch {
                // Because the AppInstId block runs after the Enabled block, an unreadable
                // AppInstId turns strict connection off even when Enabled was parsed as True
                // above. Reordering these two blocks would change which value wins.
                strictconnectionenabled = false;
                explictappinstid = "";
            }
            // Only a fixed notice is logged here; the stored ID itself never reaches the trace.
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Explict application instance ID - (FOR SECURITY NOT DISPLAYED)");

            //Is EverNeXt?
            try {
                isevernext = bool.Parse(xmlfile.GetConfigValue("EverNeXt", "IsEverNeXt"));
            } catch {
                isevernext = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Is EverNeXt device - " + isevernext.ToString());

            //Include UDP broadcast in the trace
            try {
                // Defaults to false, so UDP broadcast traffic stays out of the log unless the
                // entry reads True.
                includeudpinlog = bool.Parse(xmlfile.GetConfigValue("Logging", "IncludeUDPBroadcast"));
            } catch {
                includeudpinlog = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Include UDP broadcast trace in log - " + includeudpinlog.ToString());

            //Write to external
            try {
                writetoexternal = bool.Parse(xmlfile.GetConfigValue("AddOns", "WriteToExternal"));
            } catch {
                writetoexternal = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "External write enabled: " + writetoexternal.ToString());

            //External root directory
            if (writetoexternal) {
                try {
                    externalrootlocation = xmlfile.GetConfigValue("AddOns", "ExternalRootDirectory");
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "External root directory: " + externalrootlocation.ToString());
                } catch (Exception ex) {
                    writetoexternal = false;
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "External root directory not found.  Disabling external.  Exception: " + ex.Message.ToString());
                }
            } else {
                // With external writing off, the root location is cleared so no earlier value
                // lingers.
                externalrootlocation = "";
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "External functions not enabled.  External root directory will not be checked.");
            }

            //Image compatibility
            try {
                // Like most flags in this method, the advanced settings fall back to false on any
                // read or parse error. The trace line for this flag comes after the UseUrlForMicr
                // block below.
                browserimagecompatibilityenabled = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "BrowserImageCompatibility"));
            } catch {
                browserimagecompatibilityenabled = false;
            }

            //Use URL from Store for MICR
            try {
                // Stored in useurlformicr, which is read here but not traced.
                useurlformicr = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "UseUrlForMicr"));
            } catch {
                useurlformicr = false;
            }

            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Browser image compatibility enabled: " + browserimagecompatibilityenabled.ToString());

            //Front image 1 tiff compatible
            try {
                // The four per-image TIFF compatibility flags (front 1, front 2, rear 1, rear 2)
                // are read independently. One bad entry turns off only its own image's flag.
                browserimagecompatibilityfront1 = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "FrontImage1TiffCompatible"));
            } catch {
                browserimagecompatibilityfront1 = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Front image 1 tiff compatibility enabled: " + browserimagecompatibilityfront1.ToString());

            //Front image 2 tiff compatible
            try {
                browserimagecompatibilityfront2 = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "FrontImage2TiffCompatible"));
            } catch {
                browserimagecompatibilityfront2 = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Front image 2 tiff compatibility enabled: " + browserimagecompatibilityfront2.ToString());

            //Back image 1 tiff compatible
            try {
                browserimagecompatibilityrear1 = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "RearImage1TiffCompatible"));
            } catch {
                browserimagecompatibilityrear1 = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Rear image 1 tiff compatibility enabled: " + browserimagecompatibilityrear1.ToString());

            //Back image 2 tiff compatible
            try {
                browserimagecompatibilityrear2 = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "RearImage2TiffCompatible"));
            } catch {
                browserimagecompatibilityrear2 = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Rear image 2 tiff compatibility enabled: " + browserimagecompatibilityrear2.ToString());

            //Driver's Licenses backwards compatible?
            try {
                // Unlike the other flags, this one falls back to true, so a missing or malformed
                // entry keeps driver license backwards compatibility on.
                driverbackcompatenabled = bool.Parse(xmlfile.GetConfigValue("AdvancedSettings", "DriverLicenseCompatEnabled"));
            } catch {
                driverbackcompatenabled = true;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Driver license backwards compatibility enabled - " + driverbackcompatenabled.ToString());


            //TLS Version
            try {
                // The SSLProtocol text is upper-cased before matching, so "tls11" and "Tls11" both
                // pick Tls11.
                string temptlsversion = xmlfile.GetConfigValue("Server", "SSLProtocol");

                // Any text not listed, including "TLS12" or a typo, reaches default and gives
                // Tls12. A null value makes ToUpper throw, and the catch below also gives Tls12.
                switch (temptlsversion.ToUpper()) {
                    case "TLS10":
                        this.currentsslprotocol = SslProtocols.Tls;
                        break;
                    case "TLS11":
                        this.currentsslprotocol = SslProtocols.Tls11;
                        break;
                    case "SSL2":
                        this.currentsslprotocol = SslProtocols.Ssl2;
                        break;
                    case "SSL3":
                        this.currentsslprotocol = SslProtocols.Ssl3;
                        break;
                    default:
                        this.currentsslprotocol = SslProtocols.Tls12;
                        break;
                }
            } catch {
                this.currentsslprotocol = SslProtocols.Tls12;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "SSL protocol - " + currentsslprotocol.ToString());

            //Using backcompat-mode HTTP parsing?
            try {
                // Selects the original HTTP parsing mode only when the entry parses as True;
                // otherwise false.
                backcompatenabled = bool.Parse(xmlfile.GetConfigValue("EngineCompatibility", "UseOriginalHTTP"));
            } catch {
                backcompatenabled = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Use original HTTP - " + backcompatenabled.ToString());

            //Using extended / advanced device state information?
            try {
                // Extended device state information is off unless this entry parses as True.
                useextendeddevicestateinfo = bool.Parse(xmlfile.GetConfigValue("EngineCompatibility", "UseExtendedDeviceState"));
            } catch {
                useextendeddevicestateinfo = false;
            }
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Use extended device state - " + useextendeddevicestateinfo.ToString());

            //Overriding the printer type?
            try {
                // The override type is only read when the enable flag parses as True. The flag and
                // the type share one catch, so if the flag reads True but PrinterTypeOverride is
                // missing or non-numeric, overrideprintertype is set back to false and
                // overrideprintertypevalue keeps its prior value.
                overrideprintertype = bool.Parse(xmlfile.GetConfigValue("PrinterOverride", "PrinterTypeOverrideEnabled"));
                // The cast to VnType does not check that the number names a defined member. Any
                // integer, such as 99, is accepted and then logs as the bare number.
                if (overrideprintertype == true) {
                    //Yes - set what we're overriding the printer to
                    overrideprintertypevalue = (VnType)int.Parse(xmlfile.GetConfigValue("PrinterOverride", "PrinterTypeOverride"));
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Private setting enabled: PrinterTypeOverride. Value: " + overrideprintertypevalue.ToString());
                }
            } catch (Exception) {
                overrideprintertype = false;
            }
        }
        /// <summary>
        /// Rebuilds currentdeviceinformation by asking the VisionAPI control for each feature,
        /// passing 1 as the first argument every time. Each returned string is parsed into a bool,
        /// an int or an enum value. The new object replaces the old one before any query, so after
        /// a failed run the field holds the partly filled new object rather than the previous one.
        /// </summary>
        private void GetDeviceFeatures() {
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Entering method.");
            currentdeviceinformation = new DeviceInformation();

            // One try covers all the queries that follow, so the first exception from the control
            // or from a Parse ends the whole run. Every feature later in the list then keeps the
            // default value of a new DeviceInformation, which means the order of these queries
            // decides which fields survive a failure. Only the device type, printer service and
            // printer type queries have their own inner catches.
            try {
                //ADF
                currentdeviceinformation.Adf = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Adf));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "ADF: " + currentdeviceinformation.Adf.ToString());

                //1D engine
                currentdeviceinformation.Barcode1DEngine = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrBarcode1DEngine));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Barcode1D engine: " + currentdeviceinformation.Barcode1DEngine.ToString());

                //2D engine
                currentdeviceinformation.Barcode2DEngine = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrBarcode2DEngine));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Barcode2D engine: " + currentdeviceinformation.Barcode2DEngine.ToString());

                //cards
                currentdeviceinformation.Cards = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Cards));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Cards: " + currentdeviceinformation.Cards.ToString());

                // Both card DPI queries sit inside this branch, so a device without card support
                // is never asked for them and can't fail the run there. The enum casts accept any
                // integer the control returns.
                if (currentdeviceinformation.Cards == true) {
                    //cards image front dpi
                    currentdeviceinformation.CardsImageFrontDpi = (Eldalix.VisionAPI.ImageResolution)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.CardsImageFrontDpi));
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Cards Image Front DPI: " + currentdeviceinformation.CardsImageFrontDpi.ToString());

                    //cards image rear dpi
                    currentdeviceinformation.CardsImageRearDpi = (Eldalix.VisionAPI.ImageResolution)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.CardsImageRearDpi));
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Cards Image Rear DPI: " + currentdeviceinformation.CardsImageRearDpi.ToString());
                } else {
                    //not applicable - set it to none so we can still create a valid object
                    currentdeviceinformation.CardsImageFrontDpi = (Eldalix.VisionAPI.ImageResolution)0;
                    currentdeviceinformation.CardsImageRearDpi = (Eldalix.VisionAPI.ImageResolution)0;
                }

                //connected device type - wrapping this in a try in case it produces an error and then we'll set it to MyVisionX - old MyVision 800/842s
                try {
                    // This inner catch keeps a failed device-type query from reaching the outer
                    // catch, so the queries after it still run.
                    currentdeviceinformation.ConnectedDeviceType = (DeviceFeatureDeviceType)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ConnectedDeviceType));
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Connected device type: " + currentdeviceinformation.ConnectedDeviceType.ToString());
                } catch (Exception) {
                    //something went wrong when we tried to get the device type, so assume it's MyVision 800 or 842
                    Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Failed to get device type from feature request.  Setting to MyVisionX.");
                    currentdeviceinformation.ConnectedDeviceType = DeviceFeatureDeviceType.MyVisionX;
                }

                //DPM
                currentdeviceinformation.Dpm = (Eldalix.VisionAPI.DpmValue)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Dpm));
                // The DPM value is parsed as an integer and cast to DpmValue without checking that
                // the value is defined.
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "DPM: " + currentdeviceinformation.Dpm.ToString());

                //external id card
                currentdeviceinformation.ExternalIdCard = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ExternalIdCard));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "External ID card: " + currentdeviceinformation.ExternalIdCard.ToString());

                //external id card serial number
                currentdeviceinformation.ExternalIdCardSerialNumber = visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ExternalIdCardSerialNumber);
                // Serial numbers are stored and logged as the raw text the control returns,
                // without parsing.
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "External ID card serial number: " + currentdeviceinformation.ExternalIdCardSerialNumber);

                //feeder alignment
                currentdeviceinformation.FeederAlignment = false;
                // FeederAlignment is set without querying the device, and this line logs it as not
                // applicable.
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Feeder Alignment: False (N/A)");

                //feeder limit
                currentdeviceinformation.FeederLimit = visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.FeederLimit);
                // FeederLimit is kept as a string, so no parse step here can end the run.
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Feeder limit: " + currentdeviceinformation.FeederLimit);

                //feeder sd
                currentdeviceinformation.FeederSd = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.FeederSd));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Feeder SD: " + currentdeviceinformation.FeederSd.ToString());

                //franking
                currentdeviceinformation.Franking = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Franking));
                // FrankingLength is only queried when franking is reported, so a device without
                // franking is never asked for a length. Neither franking value is traced.
                if (currentdeviceinformation.Franking == true) {
                    currentdeviceinformation.FrankingLength = int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.FrankingLength));
                } else {
                    currentdeviceinformation.FrankingLength = 0;
                }

                //front image
                currentdeviceinformation.ImageFront = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFront));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "FrontImage: " + currentdeviceinformation.ImageFront.ToString());

                // The front DPI is only requested when front imaging is reported; otherwise it is
                // set to ImageResolution 0.
                if (currentdeviceinformation.ImageFront == true) {
                    currentdeviceinformation.ImageFrontDpi = (Eldalix.VisionAPI.ImageResolution)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFrontDpi));
                } else {
                    currentdeviceinformation.ImageFrontDpi = (Eldalix.VisionAPI.ImageResolution)0;
                }

                // These color and dropout flags are queried whether or not the matching side
                // supports imaging. Each call must return a parseable True/False, or the run stops
                // at that call.
                currentdeviceinformation.ImageFrontFastColor = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFrontFastColor));
                currentdeviceinformation.ImageFrontFastDropout = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFrontFastDropout));
                currentdeviceinformation.ImageFrontFastDropoutIr = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFrontFastDropoutIr));
                currentdeviceinformation.ImageFrontTrueColor = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFrontTrueColor));
                currentdeviceinformation.ImageRear = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRear));
                // The same guard as the front side: the rear DPI is only queried when rear imaging
                // is reported.
                if (currentdeviceinformation.ImageRear == true) {
                    currentdeviceinformation.ImageRearDpi = (Eldalix.VisionAPI.ImageResolution)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearDpi));
                } else {
                    currentdeviceinformation.ImageRearDpi = (Eldalix.VisionAPI.ImageResolution)0;
                }
                currentdeviceinformation.ImageRearFastColor = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearFastColor));
                currentdeviceinformation.ImageRearFastDropout = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearFastDropout));
                currentdeviceinformation.ImageRearFastDropoutIr = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearFastDropoutIr));
                currentdeviceinformation.ImageRearTrueColor = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearTrueColor));

                // The ID card serial number is stored as raw text, like the device serial number
                // below.
                currentdeviceinformation.IdCardSerialNumber = visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.SerialNumberIdCard);
                currentdeviceinformation.ImageFrontUv = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageFrontUV));
                currentdeviceinformation.ImageRearUv = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearUV));
                currentdeviceinformation.Iqa = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.IQA));
                currentdeviceinformation.MagCard = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.MagCard));
                // The MICR capability flags are each parsed from their own feature query. A
                // failure in any of them stops the run before the OCR and page features below are
                // set.
                currentdeviceinformation.MicrAuto = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.MicrAuto));
                currentdeviceinformation.MicrCmc7 = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Cmc7));
                currentdeviceinformation.MicrE13b = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.E13bN));
                currentdeviceinformation.MicrOcrCmc7 = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrMicrCmc7Engine));
                currentdeviceinformation.MicrOcrE13B = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrMicrE13BEngine));
                currentdeviceinformation.MicrOcrEngine = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrMicrEngine));

                currentdeviceinformation.ImageRearUv = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.ImageRearUV));
                currentdeviceinformation.OcrAb = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrAb));
                currentdeviceinformation.OcrBarcode1D = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrBarcode1D));
                currentdeviceinformation.OcrBarcode2D = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrBarcode2D));
                currentdeviceinformation.OcrEngine = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrEngine));
                currentdeviceinformation.OcrMicr = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrMicr));
                currentdeviceinformation.OcrPage = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.OcrPage));

                //pages
                currentdeviceinformation.Pages = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Pages));
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Pages: " + currentdeviceinformation.Pages.ToString());
                // Both page DPI values are queried only when page scanning is reported, and both
                // are set to 0 otherwise.
                if (currentdeviceinformation.Pages == true) {
                    currentdeviceinformation.PagesImageFrontDpi = (Eldalix.VisionAPI.ImageResolution)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PagesImageFrontDpi));
                    currentdeviceinformation.PagesImageRearDpi = (Eldalix.VisionAPI.ImageResolution)int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PagesImageRearDpi));
                } else {
                    currentdeviceinformation.PagesImageFrontDpi = (Eldalix.VisionAPI.ImageResolution)0;
                    currentdeviceinformation.PagesImageRearDpi = (Eldalix.VisionAPI.ImageResolution)0;
                }

                currentdeviceinformation.PhysicalPockets = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PhysicalPockets));
                // Pockets is parsed as an integer count, while PhysicalPockets just above is a
                // True/False flag.
                currentdeviceinformation.Pockets = int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.Pockets));
                currentdeviceinformation.PrinterBitmap = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PrinterBitmap));
                // PrinterBitmapHeight and PrinterMultiArea are set to fixed values rather than
                // queried.
                currentdeviceinformation.PrinterBitmapHeight = 0;
                currentdeviceinformation.PrinterLines = int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PrinterLines));
                currentdeviceinformation.PrinterMultiArea = false;
                // An error reading the printer-service value is swallowed. PrinterService then
                // keeps whatever the new DeviceInformation holds, and the run goes on.
                try {
                    currentdeviceinformation.PrinterService = int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PrinterServiceAvailable));
                } catch { }//ignore error
                try {
                    // As with the device type, this inner catch keeps a failed printer-type query
                    // from ending the run.
                    currentdeviceinformation.PrinterType = int.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.PrinterType));
                } catch {  //not supported gets reported as not supported so setting the default is 'None'
                    currentdeviceinformation.PrinterType = 0;
                }
                // The last four queries run only if every query above without its own catch
                // succeeded.
                currentdeviceinformation.RohsCompliant = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.RoHs));
                currentdeviceinformation.SerialNumber = visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.SerialNumber);
                currentdeviceinformation.SmartJet = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.SmartJet));
                currentdeviceinformation.UltraSonicDfd = bool.Parse(visionAPIDotNetControl1.VxApiGetDeviceFeature(1, DeviceFeature.UltraSonicDfd));

            } catch (Exception ex) {
                // Only the exception message is traced and nothing is rethrown, so the caller
                // can't tell a complete DeviceInformation from one cut short.
                Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Exception: " + ex.Message);
            }
            // Reached on both the success and the failure path, because the catch above falls
            // through.
            Trace.WriteLine(BuildLogLineEntry(Level.Debug, MethodBase.GetCurrentMethod().Name) + "Exiting method");
        }
        #endregion
    }
}
