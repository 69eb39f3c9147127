/*
 * Builds the engine core that links a scanning device, driven through visionAPIDotNetControl1, to
 * HTTP-based client apps, and holds default settings for printing, franking, pockets, card
 * imaging, device DSP and snippet compression. The constructor wires the device events and loads
 * settings. It may also expose a local .NET Remoting bridge, then probes optional modules, may
 * start a one-second broadcast timer, and finally starts a separate thread for the web interfaces.
 * On that thread StartHttpInterface creates the HTTP server and, when httpsenabled is set, the
 * HTTPS server, then listens HTTP first and HTTPS second. StopHttpHttpsInterface tears them down
 * in the same order.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Management;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.IO.Compression;
using System.Drawing;
using System.Timers;

using Eldalix.Utilities.Settings;
using Eldalix.Utilities.MICR;
using Eldalix.VisionAPI;

namespace Eldalix.EverestAPI
{
    public partial class Everest : IObserver
    {
        /// <summary>
        /// Default listening ports. StartHttpServerProc passes httpPort to the HTTP server, and
        /// StartHttpServerHttpsProc passes both httpPort and httpPortHttps to the HTTPS server,
        /// using whatever values they hold once LoadSettings has run on the HTTP thread.
        /// </summary>
        private int httpPort = 8080;
        private int httpPortHttps = 44343;
        private string friendlyName = "";
        private int udpBroadcastPort = 49516;
        /// <summary>
        /// A separate flag from backcompatenabled, which the BackCompatEnabled property wraps; the
        /// two are not linked anywhere in this code.
        /// </summary>
        private bool driverbackcompatenabled = true;

        private List<Items> itemlist = new List<Items>();

        /// <summary>
        /// Starts as an XML declaration with an empty Documents root element, so the string is
        /// already a well-formed document before any item is recorded in it.
        /// </summary>
        private string xmldocumentlist = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents></Documents>";
        private string deviceinformationxml = "";
        private string appinstid = "";
        private string explictappinstid = "";

        //Print-in-Flight Parameters
        private int printposition = 10;
        private int printarea2position = 10;
        private int printarea3position = 10;
        private int printarea4position = 10;
        /// <summary>
        /// Each print area gets its own Font instance, 10-point regular Arial, so replacing one
        /// area's font leaves the other three untouched.
        /// </summary>
        private Font printfont = new Font("Arial", 10, FontStyle.Regular);
        private Font printarea2font = new Font("Arial", 10, FontStyle.Regular);
        private Font printarea3font = new Font("Arial", 10, FontStyle.Regular);
        private Font printarea4font = new Font("Arial", 10, FontStyle.Regular);
        private string printstring = "";
        private string printarea2string = "";
        private string printarea3string = "";
        private string printarea4string = "";
        private string printimage = "";
        private string printarea2image = "";
        private string printarea3image = "";
        private string printarea4image = "";
        private int printimageposition = 10;
        private int printarea2imageposition = 10;
        private int printarea3imageposition = 10;
        private int printarea4imageposition = 10;
        private long printarea1sequencebase = -1; //If != -1, then the value for this area is the base filter to use and subsequent prints of this area will auto-increment this sequence
        private long printarea1sequenceincrement = 1; //How much to increment the sequence by
        private long printarea2sequencebase = -1; //If != -1, then the value for this area is the base filter to use and subsequent prints of this area will auto-increment this sequence
        private long printarea2sequenceincrement = 1; //How much to increment the sequence by
        private long printarea3sequencebase = -1; //If != -1, then the value for this area is the base filter to use and subsequent prints of this area will auto-increment this sequence
        private long printarea3sequenceincrement = 1; //How much to increment the sequence by
        private long printarea4sequencebase = -1; //If != -1, then the value for this area is the base filter to use and subsequent prints of this area will auto-increment this sequence
        /// <summary>
        /// Every area's running sequence number starts at 1. The area 4 fields are not grouped like
        /// areas 1 to 3: its sequence number sits here and its increment at the end of the block,
        /// so an edit to one area must be checked against all four sets.
        /// </summary>
        private long printarea4sequencenumber = 1;
        private long printarea1sequencenumber = 1;
        private long printarea2sequencenumber = 1;
        private long printarea3sequencenumber = 1;
        private long printarea4sequenceincrement = 1; //How much to increment the sequence by
        

        //Franking parameters
        private VisionAPI.EdgeAlignment frankingtrailedgealignment = VisionAPI.EdgeAlignment.LEAD;
        /// <summary>
        /// Franking defaults are LEAD edge alignment and start position 30. The downstream-options
        /// handler below reads the FrankingTrailEdgeAlignment and FrankingStartPosition properties,
        /// not these fields directly.
        /// </summary>
        private int frankingstartposition = 30;
        //Output: Default Pocket Parameters
        private int defaultpocket = 1;
        /// <summary>
        /// Normal, rigid and full-page items all default to pocket 1, and so do the exception
        /// pockets below, so by default the normal and exception pocket values are identical for
        /// all three item kinds.
        /// </summary>
        private int defaultpocketrigid = 1;
        private int defaultpocketfullpage = 1;

        //Output: Exception Pocket Parameters
        private int exceptionpocket = 1;
        private int exceptionpocketrigid = 1;
        private int exceptionpocketfullpage = 1;

        //Misc User-Initiated Parameters
        private string currentdevicestate = "Offline";

        //Module Exception Conditions
        private string moduleexception = "";

        //Encryption
        private string publicencryptionkey = "";
        
        //RigiSnips
        private VisionAPI.OcrEnumEngine1Font rigidsnippet1engine = VisionAPI.OcrEnumEngine1Font.Eng;
        /// <summary>
        /// Defaults for the first rigid-card snippet's OCR are the Eng font engine value and the
        /// medium reject threshold.
        /// </summary>
        private VisionAPI.OcrRejectThreshold rigidsnippet1threshold = VisionAPI.OcrRejectThreshold.OCR_REJECT_THRESHOLD_MEDIUM;

        //Extended Card Processing
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage1Format = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage1Quality = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage1Resolution = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage1ColorDepth = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage1Paging = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;

        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage2Format = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage2Quality = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage2Resolution = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage2ColorDepth = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardFrontImage2Paging = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;

        private VisionAPI.DocumentProcessingParameterValue exCardRearImage1Format = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage1Quality = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage1Resolution = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage1ColorDepth = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage1Paging = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;

        private VisionAPI.DocumentProcessingParameterValue exCardRearImage2Format = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage2Quality = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage2Resolution = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage2ColorDepth = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;
        private VisionAPI.DocumentProcessingParameterValue exCardRearImage2Paging = VisionAPI.DocumentProcessingParameterValue.UNDEFINED;

        //Printer Parameters
        private VnType currentPrinterType = VnType.Agp4;
        private string toptext = "";
        private string middletext = "";
        private string bottomtext = "";
        private string footertext = "";
        private string topimage = "";
        private string middleimage = "";
        private string bottomimage = "";
        private string footerimage = "";
        /// <summary>
        /// Text offsets default to -100 for the top and middle areas but to positive values for
        /// bottom (10) and footer (55). Image offsets are 100, 40 and 40 for top, middle and
        /// bottom, and there is no offset field for the footer image.
        /// </summary>
        private int toptextoffset = -100;
        private int middletextoffset = -100;
        private int bottomtextoffset = 10;
        private int footertextoffset = 55;
        private int topimageoffset = 100;
        private int middleimageoffset = 40;
        private int bottomimageoffset = 40;
        private PrintDocumentReturnResult printresult = PrintDocumentReturnResult.InProcess;

        //Device DSP setup
        private int doublefeedpower = 5;
        private int doublefeeddelay = 50;
        private int doublefeedconfidence = 7;
        private int holefilterlength = 5;
        private int maxsymbols = 80;
        private int mindoclength = 80;
        private int maxdoclength = 240;
        private string configstringparameters = "";
        private int handdropdelay = 100;

        //Cached list of driver inf file names
        private List<string> inffiles = new List<string>();

        private int dummydocuments = 1;

        //Keeps track of Everest's current ssl protocol
        private string currentfirmwareversion = "";
        /// <summary>
        /// Defaults to TLS 1.2; the CurrentSslProtocol property reads and replaces it with no
        /// checks.
        /// </summary>
        private SslProtocols currentsslprotocol = SslProtocols.Tls12;

        //Keeps track of a root folder on an attached device as a path to write output files to (such as a USB flash drive mounted at path \\mydevicename\USB
        private string externalrootlocation = "";

        /// <summary>
        /// Path separator used by GetEverestPath; with a forward slash the paths it builds are
        /// Unix-style.
        /// </summary>
        private string dirslash = "/";

        //Snippet compression
        private uint SNIPPET_COMPRESSION_TYPE_MASK = 0xFF;
        /// <summary>
        /// Together with the type mask above, these masks split a 32-bit value into three
        /// non-overlapping fields: bits 0-7 carry the type (1 for JPEG), bits 8-15 a parameter, and
        /// bits 16-31 a reserved field, for which SNIPPET_COMPRESSION_RESERVED supplies a value.
        /// For example, 0x55534B01 masked with 0xFF gives 1, masked with 0xFF00 and shifted right
        /// by 8 gives 0x4B (75), and masked with 0xFFFF0000 gives 0x55530000.
        /// </summary>
        private uint SNIPPET_COMPRESSION_TYPE_JPEG = 1;
        private uint SNIPPET_COMPRESSION_PARM_MASK = 0xFF00;
        private uint SNIPPET_COMPRESSION_RESERVED_MASK = 0xFFFF0000;
        private uint SNIPPET_COMPRESSION_RESERVED = 0x55530000;

        /// <summary>
        /// Plain accessor; OcrNeededfullpage depends on the value stored here at the moment its own
        /// setter runs.
        /// </summary>
        public bool SnipsNeededfullpage
        {
            get { return snipsneededfullpage; }
            set { snipsneededfullpage = value; }
        }

        public bool OcrNeededfullpage
        {
            get { return ocrneededfullpage; }
            // A true value is dropped while snippets are off: with SnipsNeededfullpage false,
            // setting true stores false. The test runs only inside this setter, so
            // SnipsNeededfullpage has to be set first, and clearing it afterwards leaves this flag
            // as it was.
            set
            {
                //OCR on full page is only possible when snippets are needed
                if (snipsneededfullpage && value)
                {
                    ocrneededfullpage = true;
                }
                else
                {
                    ocrneededfullpage = false;
                }
            }
        }

        public bool WriteToExternal
        {
            get { return writetoexternal; }
            set { writetoexternal = value; }
        }

        public string ExternalRootLocation
        {
            get { return externalrootlocation; }
            set { externalrootlocation = value; }
        }

        /// <summary>
        /// The overall browser-compatibility switch sits beside one flag per image slot (front 1,
        /// front 2, rear 1, rear 2). Each accessor stores its own flag without looking at the
        /// others.
        /// </summary>
        public bool BrowserImageCompatibilityEnabled
        {
            get { return browserimagecompatibilityenabled; }
            set { browserimagecompatibilityenabled = value; }
        }

        public bool BrowserImageCompatibilityFront1
        {
            get { return browserimagecompatibilityfront1; }
            set { browserimagecompatibilityfront1 = value; }
        }

        public bool BrowserImageCompatibilityFront2
        {
            get { return browserimagecompatibilityfront2; }
            set { browserimagecompatibilityfront2 = value; }
        }

        public bool BrowserImageCompatibilityRear1
        {
            get { return browserimagecompatibilityrear1; }
            set { browserimagecompatibilityrear1 = value; }
        }

        public bool BrowserImageCompatibilityRear2
        {
            get { return browserimagecompatibilityrear2; }
            set { browserimagecompatibilityrear2 = value; }
        }

        /// <summary>
        /// HasModuleException, ModuleExceptionCode and ModuleException are set independently.
        /// Nothing here keeps the flag, code and message in step, so whoever sets one of them also
        /// has to set the other two.
        /// </summary>
        public bool HasModuleException
        {
            get { return hasmoduleexception; }
            set { hasmoduleexception = value; }
        }

        public int ModuleExceptionCode
        {
            get { return moduleexceptioncode; }
            set { moduleexceptioncode = value; }
        }

        public string ModuleException
        {
            get { return moduleexception; }
            set { moduleexception = value; }
        }

        public bool FirmwareUpdateInProgress
        {
            get { return firmwareupdateinprogress; }
            set { firmwareupdateinprogress = value; }
        }

        /// <summary>
        /// Wraps backcompatenabled, which is a different field from driverbackcompatenabled
        /// declared near the top.
        /// </summary>
        public bool BackCompatEnabled
        {
            get { return backcompatenabled; }
            set { backcompatenabled = value; }
        }

        public bool UseExtendedDevStateInfo
        {
            get { return useextendeddevicestateinfo; }
            set { useextendeddevicestateinfo = value; }
        }

        public SslProtocols CurrentSslProtocol
        {
            get { return currentsslprotocol; }
            set { currentsslprotocol = value; }
        }

        /// <summary>
        /// Runs the whole startup sequence on the calling thread except the web interfaces, which
        /// start on their own thread at the end, so the constructor returns before any server is
        /// listening.
        /// </summary>
        public Everest()
        {

            
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Initializing Everest Engine for OSX Platforms.");

            //For performance improvement, load up a static list object with the inf prefix for checking later
            inffiles = new List<string>();
            // Thirteen driver file names are added, each a full name ending in .inf. This new list
            // replaces the one created by the field initializer.
            inffiles.Add("VX1.inf");
            inffiles.Add("VX2.inf");
            inffiles.Add("MVX1.inf");
            inffiles.Add("MVX2.inf");
            inffiles.Add("MVX.inf");
            inffiles.Add("IDeal.inf");
            inffiles.Add("I-Deal_ID.inf");
            inffiles.Add("I-Deal_WD.inf");
            inffiles.Add("VX-A4Pg.inf");
            inffiles.Add("wIDeal.inf");
            inffiles.Add("Windriver.inf");
            inffiles.Add("X2.inf");
            inffiles.Add("Eldalix.inf");

            //Register All Events
            InitializeComponent();

            //Register Device Connect Event
            visionAPIDotNetControl1.DeviceConnectedEvent += new Eldalix.VisionAPI.VisionAPIDotNetControl.DeviceConnectedEventHandler(visionAPIDotNetControl1_DeviceConnectedEvent);
            //Register Device New Document Event
            visionAPIDotNetControl1.DeviceNewDocumentEvent += new Eldalix.VisionAPI.VisionAPIDotNetControl.DeviceNewDocumentEventHandler(visionAPIDotNetControl1_DeviceNewDocumentEvent);
            //Register Device MICR Available Event
            visionAPIDotNetControl1.DeviceMicrAvailableEvent += new Eldalix.VisionAPI.VisionAPIDotNetControl.DeviceMicrAvailableEventHandler(visionAPIDotNetControl1_DeviceMicrAvailableEvent);
            //Register Device Set Item Output Event
            visionAPIDotNetControl1.DeviceSetItemOutputEvent += new Eldalix.VisionAPI.VisionAPIDotNetControl.DeviceSetItemOutputEventHandler(visionAPIDotNetControl1_DeviceSetItemOutputEvent);
            //Register Device Document Inside Pocket Event
            visionAPIDotNetControl1.DeviceDocumentInsidePocketEvent += new VisionAPIDotNetControl.DeviceDocumentInsidePocketEventHandler(visionAPIDotNetControl1_DeviceDocumentInsidePocketEvent);
            //Register Sorter Exception Event
            visionAPIDotNetControl1.DeviceSorterExceptionEvent += new VisionAPIDotNetControl.DeviceSorterExceptionEventHandler(visionAPIDotNetControl1_DeviceSorterExceptionEvent);
            //Register Image Ready Event
            visionAPIDotNetControl1.DeviceImagesReadyEvent += new VisionAPIDotNetControl.DeviceImagesReadyEventHandler(visionAPIDotNetControl1_DeviceImagesReadyEvent);
            //Register Snippets Ready Event
            visionAPIDotNetControl1.DeviceSnippetsReadyEvent += new VisionAPIDotNetControl.DeviceSnippetsReadyEventHandler(visionAPIDotNetControl1_DeviceSnippetsReadyEvent);
            //Register Document Completed Event
            visionAPIDotNetControl1.DeviceDocumentCompletedEvent += new VisionAPIDotNetControl.DeviceDocumentCompletedEventHandler(visionAPIDotNetControl1_DeviceDocumentCompletedEvent);

            //Register Set Downstreaming Events
            visionAPIDotNetControl1.DeviceSetDownstreamOptionsEvent += new Eldalix.VisionAPI.VisionAPIDotNetControl.DeviceSetDownstreamOptionsEventHandler(VisionAPIDotNetControl1_DeviceSetDownstreamOptionsEvent);

            // Settings.xml decides the EverNeXt bridge and the broadcast below.
            LoadSettings();

            //Initialize something to serve ad bridge from everest sockets to NEX databinding
            if (isevernext)
            {
                // remoteobj gets a plain local instance. remoteintf is given one too, but it is
                // replaced two lines down by a proxy to the GUIInterface endpoint on port 65005 of
                // the local host.
                remoteobj = new EldalixRemoteObject();
                remoteintf = new EldalixRemoteObject();

                // Activator.GetObject only builds a proxy and opens no connection, so this
                // succeeds even when nothing listens on 65005; a failure would only surface on the
                // first call made through remoteintf.
                remoteintf = (EldalixRemoteObject)Activator.GetObject(typeof(EldalixRemoteObject), "tcp://127.0.0.1:65005/GUIInterface");
                // The same EldalixRemoteObject type is published under two URIs, GUIInterface here
                // and EngineInterface after the channel. Both use Singleton mode, so every client
                // of a given URI shares one server-side instance.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(EldalixRemoteObject), "GUIInterface", WellKnownObjectMode.Singleton);
                Hashtable serverChannelProperties = new Hashtable();
                serverChannelProperties["name"] = "enserverchannel";
                // The TCP server channel listens on port 65004, and rejectRemoteRequests set to
                // true makes it refuse connections from other machines, so only local processes
                // can reach these endpoints.
                serverChannelProperties["port"] = 65004;
                serverChannelProperties["rejectRemoteRequests"] = true;
                // Registering a second channel named enserverchannel in the same process throws,
                // and so can opening a port that is already in use. Nothing here catches these
                // exceptions, so they escape the constructor. The false argument turns off
                // ensureSecurity for the channel.
                ChannelServices.RegisterChannel(new TcpServerChannel(serverChannelProperties, null), false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(EldalixRemoteObject), "EngineInterface", WellKnownObjectMode.Singleton);

                // Registers this engine with Cache as an observer, which the class's IObserver
                // implementation allows; this happens only when the EverNeXt bridge is built.
                Cache.Attach(this);
            }

            // Each optional-module flag is set once here from its probe, in the order CarLar, PDF,
            // extended imaging, cloud, printing and smart card. Each if/else pair has the same
            // effect as assigning the probe's return value directly.
            if (IsCarLarAvailable())
            {
                carlaravailable = true;
            }
            else
            {
                carlaravailable = false;
            }

            if (IsPDFModuleAvailable())
            {
                pdfmoduleavailable = true;
            }
            else
            {
                pdfmoduleavailable = false;
            }

            if (IsExtendedImagingModuleAvailable())
            {
                extendedimagingavailable = true;
            }
            else
            {
                extendedimagingavailable = false;
            }

            if (IsCloudModuleAvailable())
            {
                cloudmoduleavailable = true;
            }
            else
            {
                cloudmoduleavailable = false;
            }

            if (IsPrintingModuleAvailable())
            {
                printermoduleavailable = true;
            }
            else
            {
                printermoduleavailable = false;
            }

            if (IsSmartCardModuleAvailable())
            {
                smartcardmoduleavailable = true;
            }
            else
            {
                smartcardmoduleavailable = false;
            }

            if (broadcastEnabled)
            {
                //Periodic Timer for Broadcast
                broadcastTimer = new System.Timers.Timer();
                // System.Timers.Timer repeats by default (AutoReset is true) and raises Elapsed on
                // a thread-pool thread. broadcastTimer_Elapsed therefore runs every second
                // alongside the device and HTTP threads, and a call that takes longer than a
                // second can overlap the next one.
                broadcastTimer.Interval = 1000;
                broadcastTimer.Elapsed += new ElapsedEventHandler(broadcastTimer_Elapsed);
                broadcastTimer.Start();
            }

            //Starting up socket infrastructure
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Engine core initialized.  Beginning initialzing HTTP/HTTPS interfaces.");

            // This raises the priority of the thread running the constructor, not of httpPThread,
            // which starts at the default Normal priority.
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            // httpPThread is a foreground thread (IsBackground defaults to false), so the process
            // keeps running while StartHttpInterface, including its listen retry loop, is still
            // executing. No reference to the thread is kept once the constructor returns.
            Thread httpPThread = new Thread(new ThreadStart(StartHttpInterface));
            httpPThread.Start();
        }

        /// <summary>
        /// Handles the downstream options event by enabling franking when it is configured
        /// </summary>
        private void VisionAPIDotNetControl1_DeviceSetDownstreamOptionsEvent(object sender, Eldalix.VisionAPI.VisionXAPIEventArgs e)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            //Process franking if enabled
            if (FrankingEnabled)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Franking enabled. Enabling roller.");
                // Franking is switched on at each downstream-options event. With FrankingEnabled
                // false, this handler only logs and makes no device call.
                visionAPIDotNetControl1.VxApiEnableFranking(1, FrankingTrailEdgeAlignment, FrankingStartPosition);
            }
            else
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Franking not enabled.");
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Sets up the HTTP server (and the HTTPS server when enabled) bridging the device APIs and the
        /// HTTP-based Eldalix GUI Apps, then starts listening for connections
        /// </summary>
        private void StartHttpInterface()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Initialize HTTP interface begin.");
            // StartHttpServerProc catches and logs its own setup exceptions, so a server that
            // could not be created does not end this method at this step.
            StartHttpServerProc();
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Initialize HTTP interface end.");

            // httpsenabled is read here before StartHttpServerHttpsProc reloads settings, and that
            // method tests it again after the reload. The later test before listenHttps reads the
            // reloaded value, which is the same one that decided whether httpServerHttps was
            // created.
            if (httpsenabled)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Initialize HTTPS interface begin.");
                // Exceptions from StartHttpServerHttpsProc are not caught here. One would end this
                // method before any listening begins, HTTP included.
                StartHttpServerHttpsProc();
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Initialize HTTPS interface end.");
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "HTTP/HTTPS interfaces initialized.");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Begin listening for HTTP connections.");
            // This call only returns once the HTTP listen succeeds (or when no HTTP server was
            // created), so HTTPS listening below does not begin until HTTP is up.
            attemptSocketListen();

            if (httpsenabled)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Begin listening for HTTPS connections.");
                // listenHttps is called once, with no retry loop around it, unlike the HTTP listen
                // above.
                httpServerHttps.listenHttps();
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "HTTP interface(s) initialized.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Engine core running.  Awaiting connections.");
        }

        /// <summary>
        /// httpServer is used without a null check, so this may only be called after
        /// StartHttpServerProc has created the HTTP server.
        /// </summary>
        private void StopHttpHttpsInterface()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Begin HTTP server teardown.");
            // httpServer performs the HTTP teardown and httpServerHttps, when it was created,
            // performs the HTTPS one.
            httpServer.TearDownHttpServerProc();
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "HTTP server teardown complete.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Begin HTTPS server teardown.");
            if (httpServerHttps != null)
            {
                httpServerHttps.TearDownHttpsServerProc();
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "HTTPS server teardown complete.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        private string GetEverestPath()
        {
            // With dirslash set to a forward slash, this returns /usr/local/bin/everestengine, a
            // location built from constants and not from settings.
            string path = dirslash + "usr" + dirslash + "local" + dirslash + "bin" + dirslash + "everestengine";
            return path;
        }

        //Legacy MAG READ Card Code
        private void visionAPIDotNetControl1_DeviceMagCardEvent(object sender, VisionXAPIMagReadEventArgs e)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Reading mag data.");

            // This handler only issues the request; whatever VxApiGetMagCardResult hands back is
            // neither kept nor passed on here.
            visionAPIDotNetControl1.VxApiGetMagCardResult(1);
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Creates and sets up the HTTP server
        /// </summary>
        private void StartHttpServerProc()
        {

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            try
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Loading settings.");

                //Load settings file
                try
                {
                    // Settings are read again here on the HTTP thread, after the constructor's
                    // read, so the port passed to MyHttpServer reflects the settings as they stand
                    // at this moment.
                    LoadSettings();
                }
                catch (Exception loadExcep)
                {
                    Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "An exception occured while loading settings.  Exception: " + loadExcep.Message);
                }

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating HTTP server.");
                // If LoadSettings throws, the exception is logged and the server is still
                // created with the current port value.
                httpServer = new MyHttpServer(httpPort);

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Assigning device controller in server.");
                // The HTTP server shares the engine's single device control and receives a
                // reference back to this engine; the HTTPS server is given the same two objects,
                // so both interfaces drive one device.
                httpServer.VisionAPIClass = visionAPIDotNetControl1;

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Linking objects.");
                httpServer.EverNextRef = (Everest)this;

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempting to listen on socket.");
            }
            catch (SocketException sockExcep)
            {
                // Errors are logged and swallowed. If the failure came after construction,
                // httpServer exists but may lack VisionAPIClass or EverNextRef, and
                // attemptSocketListen will still listen on it.
                Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "A socket exception occured.  Exception: " + sockExcep.Message +
                    ", Socket Error Code: " + sockExcep.SocketErrorCode.ToString());
            }
            catch (Exception e)
            {
                Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "An exception occured.  Exception: " + e.Message);
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// This function handles repeatedly attempting to listen on a socket when listening fails
        /// </summary>
        private void attemptSocketListen()
        {
            // Loops until listen returns normally or httpServer is found null. The null test is
            // inside the loop, so it is repeated on every attempt.
            while (true)
            {
            try
            {
                if (httpServer == null)
                {
                    Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "HTTP server was not created.  Cannot listen.");
                    return;
                }
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Beginning to listen on HTTP server.");
                httpServer.listen();
                return;
            }
            catch (SocketException sockExcep)
            {
                Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "A socket exception occured.  Exception: " + sockExcep.Message +
                    ", Socket Error Code: " + sockExcep.SocketErrorCode.ToString());
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempting to listen on socket.");
                // Retries after a short pause with no attempt limit.
                Thread.Sleep(1000);
            }
            catch (Exception e)
            {
                // Any other exception gets the same one-second wait and retry as a socket error;
                // the only difference between the two branches is that the socket branch also logs
                // the socket error code.
                Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "An exception occured.  Exception: " + e.Message);
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Attempting to listen on socket.");
                Thread.Sleep(1000);
            }
            }
        }

        private void attemptSocketListenHttps()
        {
        }

        /// <summary>
        /// Creates and sets up the HTTPS server when HTTPS is enabled
        /// </summary>
        private void StartHttpServerHttpsProc()
        {

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // Unlike StartHttpServerProc, this method has no try/catch, so an exception from
            // LoadSettings or from creating the HTTPS server propagates up to StartHttpInterface.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Loading settings.");

            //Load settings file
            LoadSettings();

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if HTTPS is enabled.");
            // If the reload has turned httpsenabled off, no HTTPS server is created.
            // StartHttpInterface's later test reads the same field and then skips listenHttps.
            if (httpsenabled)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating HTTPS server.");
                // This overload receives both ports, for example 8080 and 44343 with the field
                // defaults. The server is then given the same device control and engine reference
                // as the HTTP server.
                httpServerHttps = new MyHttpServer(httpPort, httpPortHttps);

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Assigning device controller in server.");
                httpServerHttps.VisionAPIClass = visionAPIDotNetControl1;

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Linking objects.");
                httpServerHttps.EverNextRef = (Everest)this;

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Beginning to listen on HTTPS server.");
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
    }
}
