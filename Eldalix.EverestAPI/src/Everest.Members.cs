/*
 * Holds the engine state that many requests share: flags for what each scanned document needs,
 * print-area and pocket settings, handles to optional add-on assemblies, and the UDP announcement.
 * SetDataNeededForDocs turns CurrentDeviceParameters and the ten CheckSnippet engines into the
 * micrneeded, imgneeded, snipsneeded and ocrneeded flags. It must therefore run after both have
 * been set. Each Is...Available method calls LoadAddOn, which finds an assembly by file name,
 * creates one instance by reflection and hands the Type and object back through ref fields.
 * broadcastTimer_Elapsed sends one UDP datagram per tick, and BuildLogLineEntry builds the prefix
 * for every trace line written here.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Timers;
using Eldalix.VisionAPI;

namespace Eldalix.EverestAPI
{
    /// <summary>
    /// The members of Everest that the other pieces use and no piece declares.
    /// </summary>
    public partial class Everest : IObserver
    {
        internal bool backcompatenabled;
        /// <summary>
        /// Gates nothing in this text; the announcement itself is sent from broadcastTimer_Elapsed
        /// whenever the timer fires.
        /// </summary>
        private bool broadcastEnabled;
        private bool browserimagecompatibilityenabled;
        private bool browserimagecompatibilityfront1;
        private bool browserimagecompatibilityfront2;
        private bool browserimagecompatibilityrear1;
        private bool browserimagecompatibilityrear2;
        private bool carlaravailable;
        private bool cloudmoduleavailable;
        private bool firmwareupdateinprogress;
        private bool hasmoduleexception;
        private bool httpsenabled;
        /// <summary>
        /// The full-page and rigid need flags are separate from the check flags:
        /// SetDataNeededForDocs recomputes only micrneeded, imgneeded, snipsneeded and ocrneeded,
        /// so these keep whatever value another step last gave them.
        /// </summary>
        private bool imgneededfullpage;
        private bool micrneededfullpage;
        private bool micrneededrigid;
        private bool ocrneededfullpage;
        private bool snipsneededfullpage;
        /// <summary>
        /// Controls only the INFO line written after a successful broadcast; a failed broadcast is
        /// logged as ERR whether or not this is set.
        /// </summary>
        private bool includeudpinlog;
        private bool isevernext;
        private bool overrideprintertype;
        private bool printermoduleavailable;
        private bool useextendeddevicestateinfo;
        private bool useurlformicr;
        private bool writetoexternal;
        private int moduleexceptioncode;
        private VnType overrideprintertypevalue;
        /// <summary>
        /// Its Elapsed handler is broadcastTimer_Elapsed. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread, so the handler cannot assume it runs on the thread that built the
        /// engine.
        /// </summary>
        private System.Timers.Timer broadcastTimer;
        private MyHttpServer httpServer;
        private MyHttpServer httpServerHttps;
        private EldalixRemoteObject remoteobj;
        private EldalixRemoteObject remoteintf;
        internal DeviceInformation currentdeviceinformation;
        private DeviceType currentdevicetype;
        private int currentexceptioncode;
        internal bool printenabled;
        private bool printarea2enabled;
        private bool printarea3enabled;
        private bool printarea4enabled;
        internal bool useexceptionpocketing;
        internal bool useexceptionpocketingrigid;
        /// <summary>
        /// Untyped lists: nothing here checks what kind of element goes in, so readers must cast
        /// each item themselves.
        /// </summary>
        private ArrayList pocketexceptions;
        private ArrayList pocketexceptionsrigid;
        /// <summary>
        /// These four are overwritten on every call to SetDataNeededForDocs; a value set through
        /// MicrNeeded, ImgNeeded, SnipsNeeded or OcrNeeded lasts only until then.
        /// </summary>
        private bool micrneeded;
        private bool imgneeded;
        private bool snipsneeded;
        private bool ocrneeded;
        /// <summary>
        /// The rigid flags are not touched by SetDataNeededForDocs and keep whatever was assigned
        /// through their properties.
        /// </summary>
        private bool imgneededrigid;
        private bool snipsneededrigid;
        private bool ocrneededrigid;
        private bool strictconnectionenabled;
        private bool extendedimagingavailable;
        private bool pdfmoduleavailable;
        private bool smartcardmoduleavailable;

        /// <summary>
        /// Filled by IsCarLarAvailable through LoadAddOn: type is the add-on class and responder
        /// its single instance.
        /// </summary>
        private Type type;
        private object responder;
        private MethodInfo mi;
        /// <summary>
        /// Each Type/object pair below is written only through the ref parameters of LoadAddOn by
        /// the matching Is...ModuleAvailable method. A load that fails after the type is found can
        /// leave the Type set while the object keeps its old value, so the returned bool, not a
        /// non-null Type, is the test of success.
        /// </summary>
        private Type pdftype;
        private object pdfresponder;
        private MethodInfo pdfmi;
        private Type extype;
        private object exresponder;
        private MethodInfo exmi;
        private Type cloudtype;
        private object cloudresponder;
        private MethodInfo cloudmi;
        private Type printingmoduletype;
        private object printingmoduleresponder;
        private MethodInfo printingmodulemi;
        private Type smartcardmoduletype;
        private object smartcardmoduleresponder;
        private MethodInfo smartcardmodulemi;
        /// <summary>
        /// Set only by IsCarLarAvailable, to the return type of the add-on's ProcessItem method; it
        /// stays unset if that load fails.
        /// </summary>
        private Type resultstype;

        /// <summary>
        /// This and the properties that follow are plain pass-throughs: no validation, range check
        /// or notification, so any value, including null, is stored as given.
        /// </summary>
        public string AppInstId
        {
            get { return appinstid; }
            set { appinstid = value; }
        }

        public string ConfigStringParameters
        {
            get { return configstringparameters; }
            set { configstringparameters = value; }
        }

        public string CurrentDeviceState
        {
            get { return currentdevicestate; }
            set { currentdevicestate = value; }
        }

        public VnType CurrentPrinterType
        {
            get { return currentPrinterType; }
            set { currentPrinterType = value; }
        }

        public int DefaultPocket
        {
            get { return defaultpocket; }
            set { defaultpocket = value; }
        }

        public int DefaultPocketRigid
        {
            get { return defaultpocketrigid; }
            set { defaultpocketrigid = value; }
        }

        public string DeviceInformationXml
        {
            get { return deviceinformationxml; }
            set { deviceinformationxml = value; }
        }

        public int DoubleFeedConfidence
        {
            get { return doublefeedconfidence; }
            set { doublefeedconfidence = value; }
        }

        public int DoubleFeedDelay
        {
            get { return doublefeeddelay; }
            set { doublefeeddelay = value; }
        }

        public int DoubleFeedPower
        {
            get { return doublefeedpower; }
            set { doublefeedpower = value; }
        }

        public int ExceptionPocket
        {
            get { return exceptionpocket; }
            set { exceptionpocket = value; }
        }

        public int ExceptionPocketRigid
        {
            get { return exceptionpocketrigid; }
            set { exceptionpocketrigid = value; }
        }

        public string ExplictAppInstId
        {
            get { return explictappinstid; }
            set { explictappinstid = value; }
        }

        public int FrankingStartPosition
        {
            get { return frankingstartposition; }
            set { frankingstartposition = value; }
        }

        public EdgeAlignment FrankingTrailEdgeAlignment
        {
            get { return frankingtrailedgealignment; }
            set { frankingtrailedgealignment = value; }
        }

        public int HandDropDelay
        {
            get { return handdropdelay; }
            set { handdropdelay = value; }
        }

        public int HoleFilterLength
        {
            get { return holefilterlength; }
            set { holefilterlength = value; }
        }

        public int MaxDocLength
        {
            get { return maxdoclength; }
            set { maxdoclength = value; }
        }

        public int MaxSymbols
        {
            get { return maxsymbols; }
            set { maxsymbols = value; }
        }

        public int MinDocLength
        {
            get { return mindoclength; }
            set { mindoclength = value; }
        }

        public Font PrintFont
        {
            get { return printfont; }
            set { printfont = value; }
        }

        public string PrintImage
        {
            get { return printimage; }
            set { printimage = value; }
        }

        public int PrintImagePosition
        {
            get { return printimageposition; }
            set { printimageposition = value; }
        }

        public int PrintPosition
        {
            get { return printposition; }
            set { printposition = value; }
        }

        public string PrintString
        {
            get { return printstring; }
            set { printstring = value; }
        }

        public string PublicEncryptionKey
        {
            get { return publicencryptionkey; }
            set { publicencryptionkey = value; }
        }

        public OcrEnumEngine1Font RigidSnippet1Engine
        {
            get { return rigidsnippet1engine; }
            set { rigidsnippet1engine = value; }
        }

        public OcrRejectThreshold RigidSnippet1Threshold
        {
            get { return rigidsnippet1threshold; }
            set { rigidsnippet1threshold = value; }
        }

        public string XMLDocumentList
        {
            get { return xmldocumentlist; }
            set { xmldocumentlist = value; }
        }

        /// <summary>
        /// SetDataNeededForDocs reads this without a null check, so it must be assigned before that
        /// call or a NullReferenceException follows.
        /// </summary>
        public DeviceParameters CurrentDeviceParameters
        {
            get { return deviceParameters1; }
            set { deviceParameters1 = value; }
        }

        /// <summary>
        /// Base, increment and current number are three independent values here; nothing in these
        /// accessors keeps the number in step with the base or advances it by the increment.
        /// </summary>
        public long PrintArea1SequenceBase
        {
            get { return printarea1sequencebase; }
            set { printarea1sequencebase = value; }
        }

        public long PrintArea1SequenceIncrement
        {
            get { return printarea1sequenceincrement; }
            set { printarea1sequenceincrement = value; }
        }

        public long PrintArea1SequenceNumber
        {
            get { return printarea1sequencenumber; }
            set { printarea1sequencenumber = value; }
        }

        public long PrintArea2SequenceBase
        {
            get { return printarea2sequencebase; }
            set { printarea2sequencebase = value; }
        }

        public long PrintArea2SequenceIncrement
        {
            get { return printarea2sequenceincrement; }
            set { printarea2sequenceincrement = value; }
        }

        public long PrintArea2SequenceNumber
        {
            get { return printarea2sequencenumber; }
            set { printarea2sequencenumber = value; }
        }

        public Font PrintArea2Font
        {
            get { return printarea2font; }
            set { printarea2font = value; }
        }

        public string PrintArea2Image
        {
            get { return printarea2image; }
            set { printarea2image = value; }
        }

        public int PrintArea2ImagePosition
        {
            get { return printarea2imageposition; }
            set { printarea2imageposition = value; }
        }

        public int PrintArea2Position
        {
            get { return printarea2position; }
            set { printarea2position = value; }
        }

        public string PrintArea2String
        {
            get { return printarea2string; }
            set { printarea2string = value; }
        }

        public long PrintArea3SequenceBase
        {
            get { return printarea3sequencebase; }
            set { printarea3sequencebase = value; }
        }

        public long PrintArea3SequenceIncrement
        {
            get { return printarea3sequenceincrement; }
            set { printarea3sequenceincrement = value; }
        }

        public long PrintArea3SequenceNumber
        {
            get { return printarea3sequencenumber; }
            set { printarea3sequencenumber = value; }
        }

        public Font PrintArea3Font
        {
            get { return printarea3font; }
            set { printarea3font = value; }
        }

        public string PrintArea3Image
        {
            get { return printarea3image; }
            set { printarea3image = value; }
        }

        public int PrintArea3ImagePosition
        {
            get { return printarea3imageposition; }
            set { printarea3imageposition = value; }
        }

        public int PrintArea3Position
        {
            get { return printarea3position; }
            set { printarea3position = value; }
        }

        public string PrintArea3String
        {
            get { return printarea3string; }
            set { printarea3string = value; }
        }

        public long PrintArea4SequenceBase
        {
            get { return printarea4sequencebase; }
            set { printarea4sequencebase = value; }
        }

        public long PrintArea4SequenceIncrement
        {
            get { return printarea4sequenceincrement; }
            set { printarea4sequenceincrement = value; }
        }

        public long PrintArea4SequenceNumber
        {
            get { return printarea4sequencenumber; }
            set { printarea4sequencenumber = value; }
        }

        public Font PrintArea4Font
        {
            get { return printarea4font; }
            set { printarea4font = value; }
        }

        public string PrintArea4Image
        {
            get { return printarea4image; }
            set { printarea4image = value; }
        }

        public int PrintArea4ImagePosition
        {
            get { return printarea4imageposition; }
            set { printarea4imageposition = value; }
        }

        public int PrintArea4Position
        {
            get { return printarea4position; }
            set { printarea4position = value; }
        }

        public string PrintArea4String
        {
            get { return printarea4string; }
            set { printarea4string = value; }
        }

        /// <summary>
        /// The backing field is internal, so code in the same assembly can change it without
        /// passing through this setter.
        /// </summary>
        public DeviceInformation CurrentDeviceInformation
        {
            get { return currentdeviceinformation; }
            set { currentdeviceinformation = value; }
        }

        public DeviceType CurrentDeviceType
        {
            get { return currentdevicetype; }
            set { currentdevicetype = value; }
        }

        public int CurrentExceptionCode
        {
            get { return currentexceptioncode; }
            set { currentexceptioncode = value; }
        }

        public bool PrintEnabled
        {
            get { return printenabled; }
            set { printenabled = value; }
        }

        public bool PrintArea2Enabled
        {
            get { return printarea2enabled; }
            set { printarea2enabled = value; }
        }

        public bool PrintArea3Enabled
        {
            get { return printarea3enabled; }
            set { printarea3enabled = value; }
        }

        public bool PrintArea4Enabled
        {
            get { return printarea4enabled; }
            set { printarea4enabled = value; }
        }

        public bool UseExceptionPocketing
        {
            get { return useexceptionpocketing; }
            set { useexceptionpocketing = value; }
        }

        public bool UseExceptionPocketingRigid
        {
            get { return useexceptionpocketingrigid; }
            set { useexceptionpocketingrigid = value; }
        }

        /// <summary>
        /// The setter keeps the caller's list object itself, so later changes the caller makes to
        /// that list are seen here too.
        /// </summary>
        public ArrayList PocketExceptions
        {
            get { return pocketexceptions; }
            set { pocketexceptions = value; }
        }

        public ArrayList PocketExceptionsRigid
        {
            get { return pocketexceptionsrigid; }
            set { pocketexceptionsrigid = value; }
        }

        /// <summary>
        /// A value set here is replaced by the next SetDataNeededForDocs call.
        /// </summary>
        public bool MicrNeeded
        {
            get { return micrneeded; }
            set { micrneeded = value; }
        }

        public bool ImgNeeded
        {
            get { return imgneeded; }
            set { imgneeded = value; }
        }

        public bool SnipsNeeded
        {
            get { return snipsneeded; }
            set { snipsneeded = value; }
        }

        public bool OcrNeeded
        {
            get { return ocrneeded; }
            set { ocrneeded = value; }
        }

        public bool ImgNeededrigid
        {
            get { return imgneededrigid; }
            set { imgneededrigid = value; }
        }

        public bool SnipsNeededrigid
        {
            get { return snipsneededrigid; }
            set { snipsneededrigid = value; }
        }

        public bool OcrNeededrigid
        {
            get { return ocrneededrigid; }
            set { ocrneededrigid = value; }
        }

        public bool StrictConnectionEnabled
        {
            get { return strictconnectionenabled; }
            set { strictconnectionenabled = value; }
        }

        public bool ExtendedImagingAvailable
        {
            get { return extendedimagingavailable; }
            set { extendedimagingavailable = value; }
        }

        public bool PdfModuleAvailable
        {
            get { return pdfmoduleavailable; }
            set { pdfmoduleavailable = value; }
        }

        public bool SmartCardModuleAvailable
        {
            get { return smartcardmoduleavailable; }
            set { smartcardmoduleavailable = value; }
        }

        /// <summary>
        /// Auto-properties start at 0, false or the enum member whose value is 0 until something
        /// assigns them.
        /// </summary>
        public int CurrentDeviceId { get; set; }

        public int DelayStart { get; set; }

        /// <summary>
        /// Starts as SorterParameterValue.Disabled, the member with value 0, until assigned.
        /// </summary>
        public SorterParameterValue DoubleFeedDetectionEnabled { get; set; }

        public SorterParameterValue FullPocketDetectionEnabled { get; set; }

        public bool FrankingEnabled { get; set; }

        public bool FrankingFront1 { get; set; }

        public bool FrankingFront2 { get; set; }

        public bool IsPrintDriverMode { get; set; }

        public bool UsePublicPrivateEncryption { get; set; }

        public PrintType PrintArea2PrintType { get; set; }

        public PrintType PrintArea3PrintType { get; set; }

        public PrintType PrintArea4PrintType { get; set; }

        public int PrintDriverArea1X { get; set; }

        public int PrintDriverArea1Y { get; set; }

        public int PrintDriverArea2X { get; set; }

        public int PrintDriverArea2Y { get; set; }

        public int PrintDriverArea3X { get; set; }

        public int PrintDriverArea3Y { get; set; }

        public int PrintDriverArea4X { get; set; }

        public int PrintDriverArea4Y { get; set; }

        /// <summary>
        /// CheckSnippet1Engine is paired with SnippetProperties0, and so on up to
        /// CheckSnippet10Engine with SnippetProperties9. Its default is OcrEnumEngine1Font.None, so
        /// an enabled snippet without an engine adds no OCR need.
        /// </summary>
        public OcrEnumEngine1Font CheckSnippet1Engine { get; set; }

        /// <summary>
        /// Defaults to OCR_REJECT_THRESHOLD_MEDIUM, the only member of its enum, which has value 0.
        /// </summary>
        public OcrRejectThreshold CheckSnippet1Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet2Engine { get; set; }

        public OcrRejectThreshold CheckSnippet2Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet3Engine { get; set; }

        public OcrRejectThreshold CheckSnippet3Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet4Engine { get; set; }

        public OcrRejectThreshold CheckSnippet4Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet5Engine { get; set; }

        public OcrRejectThreshold CheckSnippet5Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet6Engine { get; set; }

        public OcrRejectThreshold CheckSnippet6Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet7Engine { get; set; }

        public OcrRejectThreshold CheckSnippet7Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet8Engine { get; set; }

        public OcrRejectThreshold CheckSnippet8Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet9Engine { get; set; }

        public OcrRejectThreshold CheckSnippet9Threshold { get; set; }

        public OcrEnumEngine1Font CheckSnippet10Engine { get; set; }

        public OcrRejectThreshold CheckSnippet10Threshold { get; set; }

        /// <summary>
        /// Sets what each check needs from the parameters that the device was given.
        /// </summary>
        public void SetDataNeededForDocs()
        {
            // The parameters are read once into a local, so all four flags come from the same
            // object even if the property is reassigned meanwhile.
            DeviceParameters parameters = CurrentDeviceParameters;
            micrneeded = parameters.EnableMicr;
            // Images are needed when any of the four sides has a format other than None. For
            // example, only Rear1 set to tiff gives true. The ImageProperties objects are
            // dereferenced, so a side set to null throws here.
            imgneeded = parameters.ImagePropertiesFront1.Format != ImageFormat.None || parameters.ImagePropertiesFront2.Format != ImageFormat.None
                || parameters.ImagePropertiesRear1.Format != ImageFormat.None || parameters.ImagePropertiesRear2.Format != ImageFormat.None;
            // The two arrays are built in the same order so that index i pairs snippet i with
            // engine i+1 by name; for example, SnippetProperties3 goes with CheckSnippet4Engine.
            SnippetProperties[] snippets = { parameters.SnippetProperties0, parameters.SnippetProperties1, parameters.SnippetProperties2, parameters.SnippetProperties3, parameters.SnippetProperties4,
                parameters.SnippetProperties5, parameters.SnippetProperties6, parameters.SnippetProperties7, parameters.SnippetProperties8, parameters.SnippetProperties9 };
            OcrEnumEngine1Font[] engines = { CheckSnippet1Engine, CheckSnippet2Engine, CheckSnippet3Engine, CheckSnippet4Engine, CheckSnippet5Engine,
                CheckSnippet6Engine, CheckSnippet7Engine, CheckSnippet8Engine, CheckSnippet9Engine, CheckSnippet10Engine };
            // Reset before the loop so that a true from an earlier call cannot survive when every
            // snippet is now disabled.
            snipsneeded = false;
            ocrneeded = false;
            for (int i = 0; i < snippets.Length; i++)
            {
                // Null snippets are skipped. Every Enable value other than Disabled counts,
                // including EnabledForDecision, FalseTrue and TrueTrue; the aliases Disable and No
                // equal Disabled and do not count.
                if (snippets[i] != null && snippets[i].Enable != SnippetEnable.Disabled)
                {
                    snipsneeded = true;
                    // The OR keeps ocrneeded true once any enabled snippet has an engine. For
                    // example, snippet 0 enabled with engine None and snippet 2 enabled with OCRA
                    // give snipsneeded true and ocrneeded true. A disabled snippet's engine is
                    // ignored.
                    ocrneeded = ocrneeded || engines[i] != OcrEnumEngine1Font.None;
                }
            }
        }

        /// <summary>
        /// Announces the engine on the local network: friendly name and ports, sent to the
        /// broadcast address on Server/BroadcastPort.
        /// </summary>
        private void broadcastTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The datagram always has four semicolon-separated fields. With name Lobby, HTTP port
            // 8080 and HTTPS off, it is "EverestEngine;Lobby;8080;"; the last field stays empty
            // rather than being dropped, so receivers can split on ';' and always find four parts.
            string announcement = "EverestEngine;" + friendlyName + ";" + httpPort + ";" + (httpsenabled ? httpPortHttps.ToString() : "");
            try
            {
                // A new socket is opened and disposed on every tick, so no socket stays open
                // between announcements.
                using (UdpClient client = new UdpClient())
                {
                    // Needed because the destination is the limited broadcast address; without it
                    // the socket refuses the send and the catch below logs the error.
                    client.EnableBroadcast = true;
                    byte[] datagram = Encoding.UTF8.GetBytes(announcement);
                    // UDP gives no delivery confirmation: a successful Send means only that the
                    // datagram left this host.
                    client.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Broadcast, udpBroadcastPort));
                }
                // Success is logged only when includeudpinlog is set, so a normal tick writes
                // nothing to the trace.
                if (includeudpinlog)
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "UDP broadcast sent: " + announcement);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged as ERR (20) and swallowed, so one failed send does not
                // stop later ticks.
                Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "UDP broadcast failed.  Exception: " + ex.Message);
            }
        }

        private bool IsCarLarAvailable()
        {
            // On failure the method returns false before touching resultstype, which keeps its
            // previous value.
            if (!LoadAddOn("CarLar", ref type, ref responder))
            {
                return false;
            }
            // The add-on class must have exactly one public method named ProcessItem: GetMethod
            // returns null when there is none, which makes .ReturnType throw, and throws
            // AmbiguousMatchException when there are overloads. Neither exception is caught here.
            resultstype = type.GetMethod("ProcessItem").ReturnType;
            return true;
        }

        private bool IsPDFModuleAvailable()
        {
            // These wrappers pass LoadAddOn's result straight through and add no step after
            // loading.
            return LoadAddOn("PDF", ref pdftype, ref pdfresponder);
        }

        private bool IsExtendedImagingModuleAvailable()
        {
            return LoadAddOn("ExtendedImaging", ref extype, ref exresponder);
        }

        private bool IsCloudModuleAvailable()
        {
            return LoadAddOn("Cloud", ref cloudtype, ref cloudresponder);
        }

        private bool IsPrintingModuleAvailable()
        {
            return LoadAddOn("Printing", ref printingmoduletype, ref printingmoduleresponder);
        }

        private bool IsSmartCardModuleAvailable()
        {
            return LoadAddOn("SmartCard", ref smartcardmoduletype, ref smartcardmoduleresponder);
        }

        /// <summary>
        /// An add-on module is the assembly Eldalix.Everest.[module].dll in the install folder,
        /// holding the class Eldalix.Everest.[module].[module]. Without it the engine runs on
        /// without that module.
        /// </summary>
        private bool LoadAddOn(string module, ref Type addontype, ref object addonresponder)
        {
            // The file name and class name both come from module. For module PDF, this builds
            // <install folder><dirslash>Eldalix.Everest.PDF.dll, and the class looked up below is
            // Eldalix.Everest.PDF.PDF.
            string path = GetEverestPath() + dirslash + "Eldalix.Everest." + module + ".dll";
            // An absent file is a normal case, logged as INFO (0) rather than as an error, and
            // neither ref argument is changed.
            if (!File.Exists(path))
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Add-on module not installed: " + module);
                return false;
            }
            try
            {
                // With throwOnError true, a missing class raises TypeLoadException instead of
                // returning null, so it ends in the catch below. addontype is written before the
                // instance is created, so it can already be set when CreateInstance fails.
                addontype = Assembly.LoadFrom(path).GetType("Eldalix.Everest." + module + "." + module, true);
                // CreateInstance needs a public parameterless constructor, and any exception
                // thrown by that constructor also lands in the catch.
                addonresponder = Activator.CreateInstance(addontype);
                return true;
            }
            catch (Exception ex)
            {
                // Every load or construction failure becomes an ERR line and a false result, so
                // the engine carries on without the module.
                Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "Add-on module " + module + " failed to load.  Exception: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Trace prefix: 0, 10, 20 and 40 are INFO, WARN, ERR and FATAL, as in the other classes.
        /// </summary>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {
            // Only the four listed codes have names. For example, 10 gives WARN, while 30 or a
            // LogDLL.LogEntryType value of 1 gives UNKN.
            string severity = entrytype == 0 ? "INFO" : entrytype == 10 ? "WARN" : entrytype == 20 ? "ERR" : entrytype == 40 ? "FATAL" : "UNKN";
            // Local time, not UTC, so lines written across a clock change do not sort by wall
            // time.
            DateTime t = DateTime.Now;
            // The prefix reads: time as year/month/day with no leading zeros on month and day,
            // then 24-hour HH.mm.ss.fff; then the assembly name, the runtime class name (a
            // subclass prints its own), process id, managed thread id, function name and severity,
            // joined by ">>>", and ending in " - " so that the message can be appended directly.
            return t.ToString("yyyy/M/d HH.mm.ss.fff") + ">>>" + Assembly.GetExecutingAssembly().GetName().Name + ">>>Class: " + GetType().Name + ">>>ProcessID: " + Process.GetCurrentProcess().Id +
                ">>>ThreadID: " + System.Threading.Thread.CurrentThread.ManagedThreadId + ">>>" + functionname + ">>>" + severity + " - ";
        }
    }
}
