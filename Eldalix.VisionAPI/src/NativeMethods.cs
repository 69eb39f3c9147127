using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using System.Threading;



namespace Eldalix.VisionAPI
{
    /// <summary>
    /// Wraps every entry point of the scanner interface library. Each public method loads the
    /// library on first use, resolves one symbol by name, binds it to a private delegate and
    /// invokes it. The native return code is handed back unchanged unless the method says
    /// otherwise.
    /// </summary>
    internal class NativeMethods
    {
        #region Constants

        /// <summary>
        /// Passed to dlopen as a bare file name, so the dynamic loader's normal search order
        /// decides which copy of the library is opened.
        /// </summary>
        private const string APIDLL = "Interface.dylib";
        /// <summary>
        /// With lazy binding, undefined symbols inside the library are resolved only when first
        /// called. A missing dependency therefore surfaces at call time, not inside dlopen.
        /// </summary>
        private const int RTLD_LAZY = 1;
        private const int RTLD_NOW = 2;

        #endregion Constants

        #region ImportedMethods

        /// <summary>
        /// These three imports bind to kernel32 and resolve only on Windows. Loading in this class
        /// goes through dlopen and dlsym instead.
        /// </summary>
        [DllImport("kernel32")]
        public static extern IntPtr LoadLibrary(string lpLibFileName);

        [DllImport("kernel32")]
        public static extern bool FreeLibrary(IntPtr hLibModule);

        [DllImport("kernel32", CharSet=CharSet.Ansi)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        /// <summary>
        /// Unix dynamic-loader entry points used to open the interface library and look up its
        /// exports.
        /// </summary>
        [DllImport("libdl")]
        static extern IntPtr dlopen(string filename, int flags);

        [DllImport("libdl")]
        static extern IntPtr dlsym(IntPtr handle, string symbol);

        [DllImport("libdl")]
        static extern IntPtr dlclose(IntPtr handle);

        /// <summary>
        /// Removes a POSIX named semaphore by name. It returns 0 on success and -1 when the name
        /// does not exist or cannot be removed.
        /// </summary>
        [DllImport("libSystem")]
        static extern int sem_unlink([MarshalAs(UnmanagedType.LPStr)] string libarayName);

        #endregion ImportedMethods

        #region Properties

        /// <summary>
        /// Handle returned by dlopen. Zero means "not loaded yet", and every wrapper checks it
        /// before resolving a symbol. If dlopen fails, the value stays zero, so the next call tries
        /// to load the library again.
        /// </summary>
        public IntPtr hmod { get; set; } = IntPtr.Zero;

        #endregion Properties

        #region Vehicle Methods

        /// <summary>
        /// dlsym returns IntPtr.Zero when the symbol is absent.
        /// Marshal.GetDelegateForFunctionPointer then throws ArgumentNullException in the calling
        /// wrapper, so a wrong entry-point name shows up as that exception.
        /// </summary>
        private IntPtr GetAddressOfFunction(IntPtr libhandle, String funcnme)
        {
            return dlsym(libhandle, funcnme);
        }

        /// <summary>
        /// Builds the prefix placed before every trace message: timestamp, assembly name, class,
        /// process id, managed thread id, pool flag, method name and severity tag. Severity values
        /// outside the four known LogEntryType members are tagged "UNKN".
        /// </summary>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {
            string entrytext = "";

            switch (entrytype)
            {
                case (int)LogDLL.LogEntryType.Info:
                    entrytext = "INFO";
                    break;

                case (int)LogDLL.LogEntryType.Warn:
                    entrytext = "WARN";
                    break;

                case (int)LogDLL.LogEntryType.Error:
                    entrytext = "ERR";
                    break;

                case (int)LogDLL.LogEntryType.Fatal:
                    entrytext = "FATAL";
                    break;

                default:
                    entrytext = "UNKN";
                    break;
            }

            // The process id and assembly name are looked up again on every log line. This keeps
            // the prefix self-contained, at the cost of a Process object per call.
            string logline = GetCurrentDateTimeStamp() + ">>>" + Assembly.GetExecutingAssembly().GetName().Name + ">>>Class: " + this.GetType().Name + ">>>ProcessID: " + Process.GetCurrentProcess().Id + ">>>ThreadID: " + GetCurrentThreadId() + ">>>>>>Pooled: " + Thread.CurrentThread.IsThreadPoolThread + ">>>" + functionname + ">>>" + entrytext + " - ";

            return (logline);
        }

        /// <summary>
        /// Returns the managed thread id, not the operating-system thread id. Log lines from the
        /// same OS thread can show different values if the runtime maps threads differently.
        /// </summary>
        public int GetCurrentThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }

        private string GetCurrentDateTimeStamp()
        {
            DateTime localtime = System.DateTime.Now;

            return localtime.Year.ToString() + "/" + localtime.Month.ToString() + "/" + localtime.Day.ToString() + " " + localtime.Hour.ToString().PadLeft(2, '0') + "." + localtime.Minute.ToString().PadLeft(2, '0') + "." + localtime.Second.ToString().PadLeft(2, '0') + "." + localtime.Millisecond.ToString().PadLeft(3, '0');
        }

        #endregion Vehicle Methods

        #region MethodsReferancedFromCSHost
        // Define the prototypes of the functions being requested
        #region Delegates

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ChangeParametersFunc(int DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int DisableDownstreamImageFunc(int DeviceID, int DocID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int EnabledFrankingFunc(int DeviceID, long TrailingEdgeAlignment, long StartPosition);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int FreeImagesBufferFunc(IntPtr ImageStruct);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int FreeSnippetBufferFunc(IntPtr ImageStruct);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int FreeTrackFunc(int DeviceID, int ucPocket);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetApiErrorFunc(ref int pdwError);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetApiErrorStringFunc(IntPtr pcErrorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetApiReleaseFunc(IntPtr sVersion, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetAvailablePocketsFunc(int DeviceID, ref int pucPockets);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceErrorFunc(int DeviceID, ref int pdwError);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceErrorStringFunc(int DeviceID, IntPtr pcErrorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceFeatureFunc(int DeviceID, int FeatureID, IntPtr lpReturnedBuffer, int BufferSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceFeatureIntFunc(int DeviceID, int FeatureID, ref int lpReturnedBuffer, int BufferSize);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceParametersFunc(int DeviceID, IntPtr DeviceParam);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceStateFunc(int DeviceID, ref int pdwDeviceState);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDeviceStateStringFunc(int DeviceID, IntPtr pcDeviceStateString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDocumentLengthFunc(int DeviceID, int dwDocId, ref int pdwDocLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDocumentTypeFunc(int DeviceID, int DocID, ref int DocType);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDoubleFeedingResultFunc(int DeviceID, int dwDocID, ref int pbDetected);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetDriverReleaseFunc(IntPtr sVersion, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetEngineApiErrorFunc(int devicetype, ref int pdwError);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetEngineApiErrorStringFunc(int devicetype, IntPtr pcErrorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetEngineApiReleaseFunc(int devicetype, IntPtr sVersion, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetExtendedParameterFunc(int DeviceID, int ParamID, ref int ParamType, ref int DataValue, ref int DataLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetFullPocketStatusFunc(int DeviceID, IntPtr pStatus, int bWarning);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetFwVersionFunc(int DeviceID, IntPtr sVersion, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetHistoricalCounterFunc(int DeviceID, int CounterID, ref long pValue);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetIDCardDescriptionFunc(int DeviceID, ref IntPtr pDescription, ref int pLen, ref NativeDevices Devices);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetIQALastErrorFunc(int DeviceID, ref int Error);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetIQALastErrorStringFunc(int DeviceID, IntPtr ErrorString, int MaxErrorStringLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetIQAResultsFunc(int DeviceID, int DocID, uint ImageNumber, int Test, ref int Value);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetIQAValuesFunc(int DeviceID, int DocID, int ImageNumber, int Parameter, IntPtr Value);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetMagCardResultFunc(int DeviceID, IntPtr sResult, int BufferLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetMaxDpmFunc(int DeviceID, ref int Dpm);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetMicrCodelineExFunc(int DeviceID, IntPtr pcDestination, int dwMaxLength, ref int MicrRejectCount, ref int OcrFixedCount, ref int MicrWaveformlevel);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetMicrCodelineFunc(int DeviceID, IntPtr pcDestination, int dwMaxLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetOCRCodelineFunc(int DeviceID, IntPtr pBmp, IntPtr pDestString, int StringLen, int Font, int Threshold);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetPrinterCartridgeInfoFunc(int DeviceID, ref bool pInserted, ref int pCartridgeID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetSerialNumberFunc(int DeviceID, IntPtr pSerialNumber, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetSorterErrorFunc(int DeviceID, ref int pdwError);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetSorterErrorStringFunc(int DeviceID, IntPtr pcErrorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetSorterParameterFunc(int DeviceID, int unParamId, IntPtr pParamStruct);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetUsbErrorFunc(int DeviceID, ref int pdwError);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetUsbErrorStringFunc(int DeviceID, IntPtr pcErrorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetVirtualEndorsementAreaPropertyFunc(int DeviceID, int AreaID, int PropID, IntPtr pData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int ImageCalibrationFunc(UInt32 DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int IsFeederEmptyFunc(int DeviceID, ref int pFlag);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int IsTrackFreeFunc(int DeviceID, IntPtr pFlag);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int OnLineFunc(int DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ProcessPageFunc(int DeviceID, IntPtr pBmp, IntPtr PDFFileName);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ReadCryptedIDCardFunc(int DeviceID, IntPtr pIDCard, ref int pLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ReadPrinterDropsCounterFunc(int DeviceID, ref long pdwDropsCounter);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int RebootFunc(UInt32 DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ResetHistoricalCounterFunc(int DeviceID, int CounterID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ResetPrinterDropsCounterFunc(int DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int Rs232GetLenFunc(int DeviceID, ref int pLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int Rs232ReadFunc(int DeviceID, IntPtr pBuffer, int Len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int Rs232SetBaudFunc(int DeviceID, int Baudrate);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int Rs232WriteFunc(int DeviceID, IntPtr pBuffer, int Len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int SendPrinterDataMemImageFunc(UInt32 DeviceID, UInt32 Head, IntPtr lfFont, IntPtr Text, UInt32 TextPosition, IntPtr ImgPath, UInt32 ImagePosition, UInt32 SrcType);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetAGPLinesFunc(int DeviceID, int Lines);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetDeviceParametersFunc(int DeviceID, NativeDeviceParameters DeviceParam);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetDocProcessingParamFunc(int DeviceID, int DocType, int Parameter, ref int pValue, int Length);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetExtendedParameterFunc(int DeviceID, uint ParamID, ref int pData, uint Length);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetFeederLimitFunc(int DeviceID, int Limit);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetFeedingModeFunc(int DeviceID, int Mode);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetFrankingModeFunc(int DeviceID, int Enable, int SmartFranking);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetHandDropDlyFunc(int DeviceID, int Dly);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetIQAParameterFunc(int DeviceID, uint ImageNumber, int Test, int Parameter, int Value);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetImageAdjustmentFunc(int DeviceID, int Contrast, int Brightness, int Front);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetMaxDpmFunc(int DeviceID, int Dpm);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetMaxPocketFunc(int DeviceID, int Pocket);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetPocketFunc(int DeviceID, int dwDocId, int ucPocket);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetPrinterParamFunc(UInt32 DeviceID, UInt32 GroupID, UInt32 ParamID, IntPtr ParamData, UInt32 Length);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetSorterParameterFunc(int DeviceID, int unParamId, int unParamValue);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SetTimeLedsFunc(UInt32 DeviceID, IntPtr ParamData, UInt32 Length);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetVirtualEndorsementAreaPropertyFunc(int DeviceID, int AreaID, int PropID, ref IntPtr pData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int SetVirtualEndorsementFunc(int DeviceID, int AreaID, IntPtr sText, IntPtr sBmpPath, int BmpSrcType);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int ShutDownFunc(int deviceid);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int StartFeedingFunc(int DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int StartUpFunc(IntPtr serialNumber, IntPtr callbackFunction, ref int deviceId);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int StopFeedingFunc(int DeviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int UpgradeIDCardFunc(int DeviceID, IntPtr pIDCardUpgrade, int Len);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiGetDeviceListFunc(IntPtr pDevList, int Length, ref int DetectedDevices);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiGetErrorFunc();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiGetErrorStringFromCodeFunc(int errorCode, IntPtr errorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiGetErrorStringFunc(int ErrorCode, IntPtr sErrorString, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiGetVersionFunc(IntPtr sVersion, int MaxLen);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiSelectDeviceFunc(IntPtr SerialNumber, int DeviceType);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiSetDeviceEngineFunc(int EngineSelector);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int VApiUnloadFunc();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int WriteFpgaFunc(UInt32 DeviceID, IntPtr FwAddress, UInt32 FwSize);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int WriteFwFunc(UInt32 DeviceID, IntPtr FwAddress, UInt32 FwSize);

        #endregion Delegates

        #region Vehicle Code

        private int LoadLibraryXPlatformcount = 0;

        /// <summary>
        /// Only writes entry and exit traces. The library is not loaded until the first wrapper
        /// call or StartUp.
        /// </summary>
        public NativeMethods()
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Always returns true and never calls dlclose. The handle in hmod stays valid, and later
        /// calls reuse it without reloading.
        /// </summary>
        public bool FreeVApiLibrary()
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            // We must make sure that the API was not called too soon after VApiLoad, 
            // which could result in a crash
            // especially crashing if several libraries were loaded.
            Thread.Sleep(1000);

            // Reports the instance counter in the log only. Nothing in this method changes it.
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "LIB handle instance count before Free: " + LoadLibraryXPlatformcount + ".");

            bool worked = true;

            // If we are using Interface.dylib as a daemon on Mac,
            // we do not want to release the API library or we will force the daemon to start up.
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Running as Daemon on macOS. Will NOT release library.");

            return (worked);
        }

        /// <summary>
        /// Clears the two named one-instance semaphores, then opens the library. The unlinks must
        /// come before dlopen so the library's own one-instance check runs after the names are
        /// gone.
        /// </summary>
        public IntPtr LoadLibraryXPlatform(string library)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entry point: " + library);
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Unlinking VXEngine semaphore.");

            // Each unlink is wrapped separately. A failure to reach libSystem for the first name
            // still lets the second one be attempted and the load go ahead.
            try
            {
                // A result of -1 usually just means no semaphore by that name existed. The value
                // is only logged and never stops the load.
                int rc = sem_unlink("VXEngineDll_OneInstanceTest");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Initializing... VXEngine unlink result: " + rc + ".");
            }
            catch (Exception pex)
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Failed to unlink VXEngine.  Exception: " + pex.Message);
            }

            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Unlinking VXEngine semaphore.");

            try
            {
                int rc = sem_unlink("IDEngineDll_OneInstanceTest");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Initializing... IDEngine unlink result: " + rc + ".");
            }
            catch (Exception pex)
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Failed to unlink VXEngine.  Exception: " + pex.Message);
            }

            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");

            // Returns IntPtr.Zero if the library or one of its load-time dependencies cannot be
            // found. Callers store that value in hmod without checking it.
            IntPtr result = dlopen(library, RTLD_LAZY);

            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Library handle: " + result + ".");

            return (result);
        }

        /// <summary>
        /// Loads the library if needed, converts the serial number to an ANSI C string and passes
        /// it, with the caller's callback pointer, to the native StartUp.
        /// </summary>
        public int StartUp(string serialNumber, IntPtr callback, int deviceId)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered StartUp");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Creating seial ptr.");

            // The native side gets a pointer to unmanaged ANSI memory. Characters outside the
            // current ANSI code page are replaced during the conversion.
            IntPtr serialPtr = Marshal.StringToHGlobalAnsi(serialNumber);
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Getting address of StartUp");

            // The decorated C++ name is passed through
            // NativeFunctionStrings.ResolveEntryPointForArchitecture before lookup, like every
            // other export except VApiGetErrorStringFromCode.
            IntPtr address = dlsym(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?StartUp@@YGKPAUHWND__@@I@Z"));

            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Getting delegate");
            StartUpFunc fct = (StartUpFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(StartUpFunc));

            int retVal = 0;
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Invoking StartUp: serial: " + serialNumber);
            // The callback pointer must stay valid for as long as the library may call it. If it
            // came from a managed delegate, that delegate must be kept reachable by the caller.
            retVal = fct.Invoke(serialPtr, callback, ref deviceId);

            return retVal;
        }

        /// <summary>
        /// Releases the device in the library. The library handle itself stays loaded.
        /// </summary>
        public int ShutDown(int deviceid)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ShutDown@@YGHK@Z"));

            ShutDownFunc fct = (ShutDownFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ShutDownFunc));

            return fct.Invoke(deviceid);
        }

        /// <summary>
        /// The upgrade image is passed as a raw pointer plus length. The caller owns that memory
        /// and must keep it valid until the call returns.
        /// </summary>
        public int UpgradeIDCard(int deviceid, IntPtr pIDCardUpgrade, int Len)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?UpgradeIDCard@@YGHKPAEK@Z"));

            UpgradeIDCardFunc fct = (UpgradeIDCardFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(UpgradeIDCardFunc));

            return fct.Invoke(deviceid, pIDCardUpgrade, Len);
        }

        /// <summary>
        /// The native side writes the state code through the ref argument. The method's return
        /// value is the call's status, not the state.
        /// </summary>
        public int GetDeviceState(int deviceid, ref int pdwDeviceState)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceState@@YGHKPAK@Z"));

            GetDeviceStateFunc fct = (GetDeviceStateFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceStateFunc));

            return fct.Invoke(deviceid, ref pdwDeviceState);
        }

        /// <summary>
        /// The parameter structure is marshalled by value. Its managed layout must match the native
        /// structure field for field, or the library reads shifted values.
        /// </summary>
        public int SetDeviceParameters(int DeviceID, NativeDeviceParameters DeviceParam)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetDeviceParameters@@YGHKU_DeviceParameters@@@Z"));

            SetDeviceParametersFunc fct = (SetDeviceParametersFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetDeviceParametersFunc));

            return fct.Invoke(DeviceID, DeviceParam);
        }
        /// <summary>
        /// The caller supplies an unmanaged buffer of at least MaxLen bytes for the version text.
        /// This buffer rule applies to every string-returning wrapper below that takes a pointer
        /// and a maximum length.
        /// </summary>
        public int GetApiRelease(IntPtr sVersion, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetApiRelease@@YGHPADE@Z"));

            GetApiReleaseFunc fct = (GetApiReleaseFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetApiReleaseFunc));

            return fct.Invoke(sVersion, MaxLen);
        }

        public int GetEngineApiRelease(int devicetype, IntPtr sVersion, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetEngineApiRelease@@YGHHPADE@Z"));

            GetEngineApiReleaseFunc fct = (GetEngineApiReleaseFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetEngineApiReleaseFunc));

            return fct.Invoke(devicetype, sVersion, MaxLen);
        }

        public int GetDriverRelease(IntPtr sVersion, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDriverRelease@@YGHPADE@Z"));

            GetDriverReleaseFunc fct = (GetDriverReleaseFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDriverReleaseFunc));

            return fct.Invoke(sVersion, MaxLen);
        }

        public int GetFwVersion(int DeviceID, IntPtr sVersion, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetFwVersion@@YGHKPADE@Z"));

            GetFwVersionFunc fct = (GetFwVersionFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetFwVersionFunc));

            return fct.Invoke(DeviceID, sVersion, MaxLen);
        }

        /// <summary>
        /// Reads the library-wide last error code into pdwError. It is not tied to a device.
        /// </summary>
        public int GetApiError(ref int pdwError)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetApiError@@YGHPAK@Z"));

            GetApiErrorFunc fct = (GetApiErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetApiErrorFunc));

            return fct.Invoke(ref pdwError);
        }

        public int GetApiErrorString(IntPtr pcErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetApiErrorString@@YGHPADH@Z"));

            GetApiErrorStringFunc fct = (GetApiErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetApiErrorStringFunc));

            return fct.Invoke(pcErrorString, MaxLen);
        }

        /// <summary>
        /// devicetype picks which engine's error is reported, so the same numeric code can mean
        /// different things per engine.
        /// </summary>
        public int GetEngineApiError(int devicetype, ref int pdwError)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetEngineApiError@@YGHHPAK@Z"));

            GetEngineApiErrorFunc fct = (GetEngineApiErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetEngineApiErrorFunc));

            return fct.Invoke(devicetype, ref pdwError);
        }

        public int GetEngineApiErrorString(int devicetype, IntPtr pcErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetEngineApiErrorString@@YGHHPADH@Z"));

            GetEngineApiErrorStringFunc fct = (GetEngineApiErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetEngineApiErrorStringFunc));

            return fct.Invoke(devicetype, pcErrorString, MaxLen);
        }

        public int GetUsbError(int DeviceID, ref int pdwError)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetUsbError@@YGHKPAK@Z"));

            GetUsbErrorFunc fct = (GetUsbErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetUsbErrorFunc));

            return fct.Invoke(DeviceID, ref pdwError);
        }

        public int GetUsbErrorString(int DeviceID, IntPtr pcErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetUsbErrorString@@YGHKPADH@Z"));

            GetUsbErrorStringFunc fct = (GetUsbErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetUsbErrorStringFunc));

            return fct.Invoke(DeviceID, pcErrorString, MaxLen);
        }

        public int GetDeviceError(int DeviceID, ref int pdwError)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceError@@YGHKPAK@Z"));

            GetDeviceErrorFunc fct = (GetDeviceErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceErrorFunc));

            return fct.Invoke(DeviceID, ref pdwError);
        }

        public int GetDeviceErrorString(int DeviceID, IntPtr pcErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceErrorString@@YGHKPADH@Z"));

            GetDeviceErrorStringFunc fct = (GetDeviceErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceErrorStringFunc));

            return fct.Invoke(DeviceID, pcErrorString, MaxLen);
        }

        public int GetSorterError(int DeviceID, ref int pdwError)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetSorterError@@YGHKPAK@Z"));

            GetSorterErrorFunc fct = (GetSorterErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetSorterErrorFunc));

            return fct.Invoke(DeviceID, ref pdwError);
        }

        public int GetSorterErrorString(int DeviceID, IntPtr pcErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetSorterErrorString@@YGHKPADH@Z"));

            GetSorterErrorStringFunc fct = (GetSorterErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetSorterErrorStringFunc));

            return fct.Invoke(DeviceID, pcErrorString, MaxLen);
        }

        /// <summary>
        /// Sets the throughput limit. The value is forwarded as is, and the library decides on
        /// range checking.
        /// </summary>
        public int SetMaxDPM(int DeviceID, int Dpm)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetMaxDPM@@YGHKH@Z"));

            SetMaxDpmFunc fct = (SetMaxDpmFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetMaxDpmFunc));

            return fct.Invoke(DeviceID, Dpm);
        }

        public int GetMaxDPM(int DeviceID, ref int Dpm)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetMaxDPM@@YGHKPAH@Z"));

            GetMaxDpmFunc fct = (GetMaxDpmFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetMaxDpmFunc));

            return fct.Invoke(DeviceID, ref Dpm);
        }

        public int GetSerialNumber(int DeviceID, IntPtr pSerialNumber, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetSerialNumber@@YGHKPADE@Z"));

            GetSerialNumberFunc fct = (GetSerialNumberFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetSerialNumberFunc));

            return fct.Invoke(DeviceID, pSerialNumber, MaxLen);
        }
        /// <summary>
        /// pLen is passed by reference so the library can use it in both directions. The caller
        /// should set it to the size of the pIDCard buffer before the call.
        /// </summary>
        public int ReadCryptedIDCard(int DeviceID, IntPtr pIDCard, ref int pLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ReadCryptedIDCard@@YGHKPAE0@Z"));

            ReadCryptedIDCardFunc fct = (ReadCryptedIDCardFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ReadCryptedIDCardFunc));

            return fct.Invoke(DeviceID, pIDCard, ref pLen);
        }
        /// <summary>
        /// pDescription is passed by reference, so the library can set the pointer itself. The
        /// memory it then points to belongs to the library.
        /// </summary>
        public int GetIDCardDescription(int DeviceID, ref IntPtr pDescription, ref int pLen, ref NativeDevices Devices)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetIDCardDescription@@YGHKPAPADPAHPAU_tagDevices@@@Z"));

            GetIDCardDescriptionFunc fct = (GetIDCardDescriptionFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetIDCardDescriptionFunc));

            return fct.Invoke(DeviceID, ref pDescription, ref pLen, ref Devices);
        }

        public int GetDeviceStateString(int DeviceID, IntPtr pcDeviceStateString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceStateString@@YGHKPADH@Z"));

            GetDeviceStateStringFunc fct = (GetDeviceStateStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceStateStringFunc));

            return fct.Invoke(DeviceID, pcDeviceStateString, MaxLen);
        }
        public int OnLine(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?OnLine@@YGHK@Z"));

            OnLineFunc fct = (OnLineFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(OnLineFunc));

            return fct.Invoke(DeviceID);
        }

        public int ChangeParameters(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ChangeParameters@@YGHK@Z"));

            ChangeParametersFunc fct = (ChangeParametersFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ChangeParametersFunc));

            return fct.Invoke(DeviceID);
        }

        public int SetSorterParameter(int DeviceID, int unParamId, int unParamValue)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetSorterParameter@@YGHKGG@Z"));

            SetSorterParameterFunc fct = (SetSorterParameterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetSorterParameterFunc));

            return fct.Invoke(DeviceID, unParamId, unParamValue);
        }

        public int GetSorterParameter(int DeviceID, int unParamId, IntPtr pParamStruct)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetSorterParameter@@YGHKGPAU_AParameter@@@Z"));

            GetSorterParameterFunc fct = (GetSorterParameterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetSorterParameterFunc));

            return fct.Invoke(DeviceID, unParamId, pParamStruct);
        }

        public int GetDeviceParameters(int DeviceID, IntPtr DeviceParam)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceParameters@@YGHKPAU_DeviceParameters@@@Z"));

            GetDeviceParametersFunc fct = (GetDeviceParametersFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceParametersFunc));

            return fct.Invoke(DeviceID, DeviceParam);
        }

        public int StartFeeding(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?StartFeeding@@YGHK@Z"));

            StartFeedingFunc fct = (StartFeedingFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(StartFeedingFunc));

            return fct.Invoke(DeviceID);
        }

        public int StopFeeding(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?StopFeeding@@YGHK@Z"));

            StopFeedingFunc fct = (StopFeedingFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(StopFeedingFunc));

            return fct.Invoke(DeviceID);
        }

        /// <summary>
        /// The pocket number is an int here and is passed as a full int through the delegate.
        /// </summary>
        public int FreeTrack(int DeviceID, int ucPocket)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?FreeTrack@@YGHKE@Z"));

            FreeTrackFunc fct = (FreeTrackFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(FreeTrackFunc));

            return fct.Invoke(DeviceID, ucPocket);
        }

        public int SetPocket(int DeviceID, int dwDocId, int ucPocket)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetPocket@@YGHKKE@Z"));

            SetPocketFunc fct = (SetPocketFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetPocketFunc));

            return fct.Invoke(DeviceID, dwDocId, ucPocket);
        }

        public int GetDocumentLength(int DeviceID, int dwDocId, ref int pdwDocLength)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDocumentLength@@YGHKKPAK@Z"));

            GetDocumentLengthFunc fct = (GetDocumentLengthFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDocumentLengthFunc));

            return fct.Invoke(DeviceID, dwDocId, ref pdwDocLength);
        }

        /// <summary>
        /// pcDestination must hold at least dwMaxLength bytes. The code line is written there as a
        /// C string.
        /// </summary>
        public int GetMicrCodeline(int DeviceID, IntPtr pcDestination, int dwMaxLength)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetMicrCodeline@@YGHKPADK@Z"));

            GetMicrCodelineFunc fct = (GetMicrCodelineFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetMicrCodelineFunc));

            return fct.Invoke(DeviceID, pcDestination, dwMaxLength);
        }

        /// <summary>
        /// The three counters are written by the library through ref arguments. Their prior values
        /// are overwritten.
        /// </summary>
        public int GetMicrCodelineEx(int DeviceID, IntPtr pcDestination, int dwMaxLength, ref int RejectCount, ref int OcrFixed, ref int WaveLevel)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetMicrCodelineEx@@YGHKPADKPAH11@Z"));

            GetMicrCodelineExFunc fct = (GetMicrCodelineExFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetMicrCodelineExFunc));

            return fct.Invoke(DeviceID, pcDestination, dwMaxLength, ref RejectCount, ref OcrFixed, ref WaveLevel);
        }

        /// <summary>
        /// pBmp is an image already in unmanaged memory. Font and Threshold are forwarded
        /// unchecked.
        /// </summary>
        public int GetOCRCodeline(int DeviceID, IntPtr pBmp, IntPtr pDestString, int StringLen, int Font, int Threshold)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetOCRCodeline@@YGHKPAEPADKHH@Z"));

            GetOCRCodelineFunc fct = (GetOCRCodelineFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetOCRCodelineFunc));

            return fct.Invoke(DeviceID, pBmp, pDestString, StringLen, Font, Threshold);
        }

        /// <summary>
        /// ImageStruct must be a buffer the library itself handed out. Freeing it twice, or freeing
        /// managed memory through it, corrupts the native heap.
        /// </summary>
        public int FreeImagesBuffer(IntPtr ImageStruct)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?FreeImagesBuffer@@YGHPAU_ImagesStruct@@@Z"));

            FreeImagesBufferFunc fct = (FreeImagesBufferFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(FreeImagesBufferFunc));

            return fct.Invoke(ImageStruct);
        }

        /// <summary>
        /// Same ownership rule as FreeImagesBuffer, for snippet buffers.
        /// </summary>
        public int FreeSnippetBuffer(IntPtr ImageStruct)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?FreeSnippetBuffer@@YGHPAU_ImagesStruct@@@Z"));

            FreeSnippetBufferFunc fct = (FreeSnippetBufferFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(FreeSnippetBufferFunc));

            return fct.Invoke(ImageStruct);
        }

        public int SetImageAdjustment(int DeviceID, int Contrast, int Brightness, int Front)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetImageAdjustment@@YGHKHHH@Z"));

            SetImageAdjustmentFunc fct = (SetImageAdjustmentFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetImageAdjustmentFunc));

            return fct.Invoke(DeviceID, Contrast, Brightness, Front);
        }

        public int SetAGPLines(int DeviceID, int Lines)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetAGPLines@@YGHKE@Z"));

            SetAGPLinesFunc fct = (SetAGPLinesFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetAGPLinesFunc));

            return fct.Invoke(DeviceID, Lines);
        }

        public int SetFeederLimit(int DeviceID, int Limit)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetFeederLimit@@YGHKE@Z"));

            SetFeederLimitFunc fct = (SetFeederLimitFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetFeederLimitFunc));

            return fct.Invoke(DeviceID, Limit);
        }

        public int SetHandDropDly(int DeviceID, int Dly)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetHandDropDly@@YGHKK@Z"));

            SetHandDropDlyFunc fct = (SetHandDropDlyFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetHandDropDlyFunc));

            return fct.Invoke(DeviceID, Dly);
        }

        public int ReadPrinterDropsCounter(int DeviceID, ref long pdwDropsCounter)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ReadPrinterDropsCounter@@YGHKPAK@Z"));

            ReadPrinterDropsCounterFunc fct = (ReadPrinterDropsCounterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ReadPrinterDropsCounterFunc));

            return fct.Invoke(DeviceID, ref pdwDropsCounter);
        }

        public int ResetPrinterDropsCounter(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ResetPrinterDropsCounter@@YGHK@Z"));

            ResetPrinterDropsCounterFunc fct = (ResetPrinterDropsCounterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ResetPrinterDropsCounterFunc));

            return fct.Invoke(DeviceID);
        }

        public int GetAvailablePockets(int DeviceID, ref int pucPockets)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetAvailablePockets@@YGHKPAE@Z"));

            GetAvailablePocketsFunc fct = (GetAvailablePocketsFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetAvailablePocketsFunc));

            return fct.Invoke(DeviceID, ref pucPockets);
        }

        public int SetMaxPocket(int DeviceID, int Pocket)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetMaxPocket@@YGHKE@Z"));

            SetMaxPocketFunc fct = (SetMaxPocketFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetMaxPocketFunc));

            return fct.Invoke(DeviceID, Pocket);
        }

        /// <summary>
        /// True only when the library writes exactly 1 into the flag. Any other value, including
        /// the initial 0 left by a failed call, reads as "not empty". The native return code is not
        /// checked.
        /// </summary>
        public bool IsFeederEmpty(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?IsFeederEmpty@@YGHKPAH@Z"));

            IsFeederEmptyFunc fct = (IsFeederEmptyFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(IsFeederEmptyFunc));


            int retVal = 0;
            int pFlag = 0;
            retVal = fct.Invoke(DeviceID, ref pFlag);
            if (pFlag == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The bool is the flag the library writes, nonzero when the track is free. A zero return
        /// from the call gives false whatever the flag would have held.
        /// </summary>
        public bool IsTrackFree(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?IsTrackFree@@YGHKPAH@Z"));

            IsTrackFreeFunc fct = (IsTrackFreeFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(IsTrackFreeFunc));


            int retVal = 0;
            int pFlag = 0;
            // Marshal.SizeOf on an int is 4, so the library gets a 4-byte slot, initialised to 0,
            // to write into.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(pFlag));
            try
            {
                Marshal.WriteInt32(ptr, pFlag);
                retVal = fct.Invoke(DeviceID, ptr);
                if (retVal == 0)
                {
                    return false;
                }
                else
                {
                    pFlag = Marshal.ReadInt32(ptr);
                    return pFlag != 0;
                }
            }
            finally
            {
                // Freed in finally, so the slot is released even if the native call throws.
                Marshal.FreeHGlobal(ptr);
            }
        }

        public int VApiGetVersion(IntPtr sVersion, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiGetVersion@@YGKPADK@Z"));

            VApiGetVersionFunc fct = (VApiGetVersionFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiGetVersionFunc));

            return fct.Invoke(sVersion, MaxLen);
        }

        public int VApiSetDeviceEngine(int EngineSelector)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiSetDeviceEngine@@YGKK@Z"));

            VApiSetDeviceEngineFunc fct = (VApiSetDeviceEngineFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiSetDeviceEngineFunc));

            return fct.Invoke(EngineSelector);
        }

        /// <summary>
        /// Takes no device argument. It reports the library-level last error.
        /// </summary>
        public int VApiGetError()
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiGetError@@YGKXZ"));

            VApiGetErrorFunc fct = (VApiGetErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiGetErrorFunc));

            return fct.Invoke();
        }

        public int VApiGetErrorString(int ErrorCode, IntPtr sErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiGetErrorString@@YGKKPADH@Z"));

            VApiGetErrorStringFunc fct = (VApiGetErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiGetErrorStringFunc));

            return fct.Invoke(ErrorCode, sErrorString, MaxLen);
        }
        
        /// <summary>
        /// Calls the library's own unload routine. The dlopen handle in hmod is left in place and
        /// reused by later calls.
        /// </summary>
        public int VApiUnload()
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiUnload@@YGHXZ"));

            VApiUnloadFunc fct = (VApiUnloadFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiUnloadFunc));

            return fct.Invoke();
        }

        public int VApiGetErrorStringFromCode(int ErrorCode, IntPtr sErrorString, int MaxLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            // Looked up by its plain undecorated name, without ResolveEntryPointForArchitecture.
            // The library must export it under exactly this name.
            IntPtr address = GetAddressOfFunction(hmod, "VApiGetErrorStringFromCode");

            VApiGetErrorStringFromCodeFunc fct = (VApiGetErrorStringFromCodeFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiGetErrorStringFromCodeFunc));

            return fct.Invoke(ErrorCode, sErrorString, MaxLen);
        }

        public int GetDocumentType(int DeviceID, int DocID, ref int DocType)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDocumentType@@YGHKKPAK@Z"));

            GetDocumentTypeFunc fct = (GetDocumentTypeFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDocumentTypeFunc));

            return fct.Invoke(DeviceID, DocID, ref DocType);
        }

        public int GetMagCardResult(int DeviceID, IntPtr sResult, int BufferLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address =  GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetMagCardResult@@YGHKPADK@Z"));

            GetMagCardResultFunc fct = (GetMagCardResultFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetMagCardResultFunc));

            return fct.Invoke(DeviceID, sResult, BufferLen);
        }

        /// <summary>
        /// The two int arguments widen implicitly to the delegate's long parameters at Invoke.
        /// </summary>
        public int EnableFranking(int DeviceID, int TrailingEdgeAlignment, int StartPosition)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?EnableFranking@@YGHKKK@Z"));

            EnabledFrankingFunc fct = (EnabledFrankingFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(EnabledFrankingFunc));

            int retVal = 0;
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Calling enablefranking delegate. TrailEdgeAlignment: " + TrailingEdgeAlignment + ", StartPosition: " + StartPosition);
            retVal = fct.Invoke(DeviceID, TrailingEdgeAlignment, StartPosition);
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "enablefranking call complete. Result: " + retVal + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");

            return retVal;
        }

        public int GetHistoricalCounter(int DeviceID, int CounterID, ref long pValue)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetHistoricalCounter@@YGHKKPAK@Z"));

            GetHistoricalCounterFunc fct = (GetHistoricalCounterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetHistoricalCounterFunc));

            return fct.Invoke(DeviceID, CounterID, ref pValue);
        }

        public int ResetHistoricalCounter(int DeviceID, int CounterID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ResetHistoricalCounter@@YGHKK@Z"));

            ResetHistoricalCounterFunc fct = (ResetHistoricalCounterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ResetHistoricalCounterFunc));

            return fct.Invoke(DeviceID, CounterID);
        }

        /// <summary>
        /// A ref bool is marshalled by default as a 4-byte Win32 BOOL. The library must write a
        /// full 32-bit value there.
        /// </summary>
        public int GetPrinterCartridgeInfo(int DeviceID, ref bool pInserted, ref int pCartridgeID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetPrinterCartridgeInfo@@YGHKPAHPAK@Z"));

            GetPrinterCartridgeInfoFunc fct = (GetPrinterCartridgeInfoFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetPrinterCartridgeInfoFunc));

            return fct.Invoke(DeviceID, ref pInserted, ref pCartridgeID);
        }

        /// <summary>
        /// Buffer-pointer overload. The caller allocates BufferSize bytes at lpReturnedBuffer.
        /// </summary>
        public int GetDeviceFeature(int DeviceID, int FeatureID, IntPtr lpReturnedBuffer, int BufferSize)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceFeature@@YGHKKPAXK@Z"));

            GetDeviceFeatureFunc fct = (GetDeviceFeatureFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceFeatureFunc));

            return fct.Invoke(DeviceID, FeatureID, lpReturnedBuffer, BufferSize);
        }

        /// <summary>
        /// Same export as the buffer overload, bound through a different delegate shape. The
        /// library gets a pointer to one 4-byte int, so BufferSize should describe no more than 4
        /// bytes or the write runs past the int.
        /// </summary>
        public int GetDeviceFeature(int DeviceID, int FeatureID, ref int lpReturnedBuffer, int BufferSize)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDeviceFeature@@YGHKKPAXK@Z"));

            GetDeviceFeatureIntFunc fct = (GetDeviceFeatureIntFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDeviceFeatureIntFunc));

            return fct.Invoke(DeviceID, FeatureID, ref lpReturnedBuffer, BufferSize);
        }

        public int DisableDownstreamImage(int DeviceID, int DocID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            // The export name spells "DownStream" with a capital S, unlike this method's name. The
            // symbol lookup depends on that exact spelling.
            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?DisableDownStreamImage@@YGHKK@Z"));

            DisableDownstreamImageFunc fct = (DisableDownstreamImageFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(DisableDownstreamImageFunc));

            return fct.Invoke(DeviceID, DocID);
        }

        public int GetFullPocketStatus(int DeviceID, IntPtr pStatus, int bWarning)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetFullPocketStatus@@YGHKPAKH@Z"));

            GetFullPocketStatusFunc fct = (GetFullPocketStatusFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetFullPocketStatusFunc));

            return fct.Invoke(DeviceID, pStatus, bWarning);
        }

        public int GetDoubleFeedingResult(int DeviceID, int dwDocID, ref int pbDetected)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetDoubleFeedingResult@@YGHKKPAH@Z"));

            GetDoubleFeedingResultFunc fct = (GetDoubleFeedingResultFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetDoubleFeedingResultFunc));

            return fct.Invoke(DeviceID, dwDocID, ref pbDetected);
        }

        public int SetFeedingMode(int DeviceID, int Mode)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetFeedingMode@@YGHKE@Z"));

            SetFeedingModeFunc fct = (SetFeedingModeFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetFeedingModeFunc));

            return fct.Invoke(DeviceID, Mode);
        }

        public int GetVirtualEndorsementAreaProperty(int DeviceID, int AreaID, int PropID, IntPtr pData)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetVirtualEndorsementAreaProperty@@YGHKKKPAX@Z"));

            GetVirtualEndorsementAreaPropertyFunc fct = (GetVirtualEndorsementAreaPropertyFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetVirtualEndorsementAreaPropertyFunc));

            return fct.Invoke(DeviceID, AreaID, PropID, pData);
        }

        /// <summary>
        /// pData is passed by reference, so the library receives the address of the IntPtr and may
        /// replace its value.
        /// </summary>
        public int SetVirtualEndorsementAreaProperty(int DeviceID, int AreaID, int PropID, ref IntPtr pData)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetVirtualEndorsementAreaProperty@@YGHKKKPAX@Z"));

            SetVirtualEndorsementAreaPropertyFunc fct = (SetVirtualEndorsementAreaPropertyFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetVirtualEndorsementAreaPropertyFunc));

            return fct.Invoke(DeviceID, AreaID, PropID, ref pData);
        }

        public int SetVirtualEndorsement(int DeviceID, int AreaID, IntPtr sText, IntPtr sBmpPath, int BmpSrcType)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetVirtualEndorsement@@YGHKKPAD0K@Z"));

            SetVirtualEndorsementFunc fct = (SetVirtualEndorsementFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetVirtualEndorsementFunc));

            return fct.Invoke(DeviceID, AreaID, sText, sBmpPath, BmpSrcType);
        }

        /// <summary>
        /// pDevList must hold Length bytes. DetectedDevices receives the count the library found.
        /// </summary>
        public int VApiGetDeviceList(IntPtr pDevList, int Length, ref int DetectedDevices)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiGetDeviceList@@YGKPAU_DeviceListStruct@@KPAK@Z"));

            VApiGetDeviceListFunc fct = (VApiGetDeviceListFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiGetDeviceListFunc));

            return fct.Invoke(pDevList, Length, ref DetectedDevices);
        }

        public int VApiSelectDevice(IntPtr SerialNumber, int DeviceType)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?VApiSelectDevice@@YGKPADK@Z"));

            VApiSelectDeviceFunc fct = (VApiSelectDeviceFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(VApiSelectDeviceFunc));

            return fct.Invoke(SerialNumber, DeviceType);
        }
        public int SetDocProcessingParam(int DeviceID, int DocType, int Parameter, ref int pValue, int Length)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetDocProcessingParam@@YGHKKKPAXK@Z"));

            SetDocProcessingParamFunc fct = (SetDocProcessingParamFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetDocProcessingParamFunc));

            return fct.Invoke(DeviceID, DocType, Parameter, ref pValue, Length);
        }

        /// <summary>
        /// ParamID and Length are unsigned in the delegate. A negative value from the caller cannot
        /// reach this signature without an explicit cast.
        /// </summary>
        public int SetExtendedParameter(int DeviceID, UInt32 ParamID, ref int pData, UInt32 Length)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetExtendedParameter@@YGHKIPAXI@Z"));

            SetExtendedParameterFunc fct = (SetExtendedParameterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetExtendedParameterFunc));

            return fct.Invoke(DeviceID, ParamID, ref pData, Length);
        }

        public int GetExtendedParameter(int DeviceID, int ParamID, ref int ParamType, ref int DataValue, ref int DataLength)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetExtendedParameter@@YGHKIPAIPAX0@Z"));

            GetExtendedParameterFunc fct = (GetExtendedParameterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetExtendedParameterFunc));

            return fct.Invoke(DeviceID, ParamID, ref ParamType, ref DataValue, ref DataLength);
        }

        public int Rs232SetBaud(int DeviceID, int Baudrate)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?Rs232SetBaud@@YGHKI@Z"));

            Rs232SetBaudFunc fct = (Rs232SetBaudFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(Rs232SetBaudFunc));

            return fct.Invoke(DeviceID, Baudrate);
        }

        public int Rs232Write(int DeviceID, IntPtr pBuffer, int Len)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?Rs232Write@@YGHKPAEE@Z"));

            Rs232WriteFunc fct = (Rs232WriteFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(Rs232WriteFunc));

            return fct.Invoke(DeviceID, pBuffer, Len);
        }

        public int Rs232GetLen(int DeviceID, ref int pLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?Rs232GetLen@@YGHKPAE@Z"));

            Rs232GetLenFunc fct = (Rs232GetLenFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(Rs232GetLenFunc));

            return fct.Invoke(DeviceID, ref pLen);
        }

        public int Rs232Read(int DeviceID, IntPtr pBuffer, int Len)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?Rs232Read@@YGHKPAEE@Z"));

            Rs232ReadFunc fct = (Rs232ReadFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(Rs232ReadFunc));

            return fct.Invoke(DeviceID, pBuffer, Len);
        }

        public int SetIQAParameter(int DeviceID, UInt32 ImageNumber, int Test, int Parameter, int Value)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetIQAParameter@@YGHKIKKH@Z"));

            SetIQAParameterFunc fct = (SetIQAParameterFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetIQAParameterFunc));

            return fct.Invoke(DeviceID, ImageNumber, Test, Parameter, Value);
        }

        public int GetIQAResults(int DeviceID, int DocID, UInt32 ImageNumber, int Test, ref int Value)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetIQAResults@@YGHKKIKPAH@Z"));

            GetIQAResultsFunc fct = (GetIQAResultsFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetIQAResultsFunc));

            return fct.Invoke(DeviceID, DocID, ImageNumber, Test, ref Value);
        }

        public int GetIQAValues(int DeviceID, int DocID, int ImageNumber, int Parameter, IntPtr Value)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetIQAValues@@YGHKKIKPAH@Z"));

            GetIQAValuesFunc fct = (GetIQAValuesFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetIQAValuesFunc));

            return fct.Invoke(DeviceID, DocID, ImageNumber, Parameter, Value);
        }

        public int GetIQALastError(int DeviceID, ref int Error)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetIQALastError@@YGHKPAH@Z"));

            GetIQALastErrorFunc fct = (GetIQALastErrorFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetIQALastErrorFunc));

            return fct.Invoke(DeviceID, ref Error);
        }

        public int GetIQALastErrorString(int DeviceID, IntPtr ErrorString, int MaxErrorStringLen)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?GetIQALastErrorString@@YGHKPADK@Z"));

            GetIQALastErrorStringFunc fct = (GetIQALastErrorStringFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(GetIQALastErrorStringFunc));

            return fct.Invoke(DeviceID, ErrorString, MaxErrorStringLen);
        }

        public int ProcessPage(int DeviceID, IntPtr pBmp, IntPtr PDFFileName)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?ProcessPage@@YGHKPAEPAD@Z"));

            ProcessPageFunc fct = (ProcessPageFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ProcessPageFunc));

            return fct.Invoke(DeviceID, pBmp, PDFFileName);
        }

        public int SetFrankingMode(int DeviceID, int Enable, int SmartFranking)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetFrankingMode@@YGHKHH@Z"));

            SetFrankingModeFunc fct = (SetFrankingModeFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetFrankingModeFunc));

            return fct.Invoke(DeviceID, Enable, SmartFranking);
        }

        /// <summary>
        /// Each int is cast to UInt32. A negative value reinterprets rather than failing: -1
        /// becomes 4294967295.
        /// </summary>
        public int SetPrinterParam(int DeviceID, int GroupID, int ParamID, IntPtr ParamData, int DataLength)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SetPrinterParam@@YGHKKKPAXK@Z"));

            SetPrinterParamFunc fct = (SetPrinterParamFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetPrinterParamFunc));

            return fct.Invoke((UInt32)DeviceID, (UInt32)GroupID, (UInt32)ParamID, ParamData, (UInt32)DataLength);
        }

        /// <summary>
        /// Builds a font structure from PrintFont and sends text, plus an optional image path, to
        /// the endorsement printer. Unlike the other wrappers, it writes no entry trace.
        /// </summary>
        public int SendPrinterData(int DeviceID, int Head, System.Drawing.Font PrintFont, string printText, int TextPosition, string imagePath, int imagePosition, int ImgSrcType)
        {
            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?SendPrinterData@@YGHKKUtagLOGFONTA@@PADK1KK@Z"));

            SendPrinterDataMemImageFunc fct = (SendPrinterDataMemImageFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SendPrinterDataMemImageFunc));

            int retVal = 0;


            VApiFont apifont = new VApiFont();
            Trace.WriteLine(BuildLogLineEntry((int) LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Size of VApiFont: " + Marshal.SizeOf(apifont) + ".");


            apifont.characterSet = VApiCharSet.VAPI_ANSI_CHARSET;
            apifont.characterFamily = VApiCharFamily.VAPI_FAMILY_NONE;
            // Height and width both come from the font's point size, truncated toward zero: a
            // 10.5-point font gives 10 for each.
            apifont.height = (int)PrintFont.Size;
            apifont.italic = 0;
            // The face name is fixed. Only the size of PrintFont is taken; its family, style and
            // weight are not.
            apifont.lfFaceName = "Arial";
            apifont.underline = 0;
            apifont.weight = VApiFontWeight.VAPI_NORMAL_WEIGHT;
            apifont.width = (int)PrintFont.Size;

            IntPtr ptrfont = Marshal.AllocHGlobal(Marshal.SizeOf(apifont));
            // fDeleteOld is false because the memory was just allocated and holds no earlier
            // structure to release.
            Marshal.StructureToPtr(apifont, ptrfont, false);



            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font char set: " + apifont.characterSet + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font char family: " + apifont.characterFamily + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font height: " + apifont.height + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font italic: " + apifont.italic + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font facename: " + apifont.lfFaceName + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font underline: " + apifont.underline + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font weight: " + apifont.weight + ".");
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Font width " + apifont.width + ".");


            IntPtr printString = Marshal.StringToHGlobalAnsi(printText);


            // An empty or whitespace-only path sends text only, with a null image pointer and
            // image position 0. A null imagePath throws NullReferenceException at Trim.
            if (imagePath.Trim() == "")
            {
                // The head argument sent is always 0, whatever value Head holds.
                retVal = fct.Invoke((UInt32)DeviceID, (UInt32)0, ptrfont, printString, (UInt32)TextPosition, IntPtr.Zero, (UInt32)0, (UInt32)0);
            }
            else
            {
                IntPtr imagePtr = Marshal.StringToHGlobalAnsi(imagePath);

                retVal = fct.Invoke((UInt32)DeviceID, (UInt32)0, ptrfont, printString, (UInt32)TextPosition, imagePtr, (UInt32)imagePosition, (UInt32)0);
            }


            return retVal;
        }

        /// <summary>
        /// Copies the byte array to unmanaged memory and passes it with its length, using the C
        /// calling convention.
        /// </summary>
        public int SetTimeLeds(UInt32 DeviceID, byte[] data)
        {

            int retVal = 0;
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?f2@@YGHKPAEK@Z"));

            SetTimeLedsFunc fct = (SetTimeLedsFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(SetTimeLedsFunc));

            // For a byte array this is 1 × Length bytes. An empty array throws
            // IndexOutOfRangeException at data[0] before anything is allocated.
            int size = Marshal.SizeOf(data[0]) * data.Length;

            IntPtr pnt = Marshal.AllocHGlobal(size);

            try
            {
                // Copy the array to unmanaged memory.
                Marshal.Copy(data, 0, pnt, data.Length);

                // Call the function.
                retVal = fct.Invoke(DeviceID, pnt, (UInt32)data.Length);
            }
            finally
            {
                // Released in finally, so the copy is freed even if the native call throws.
                Marshal.FreeHGlobal(pnt);
            }

            return retVal;
        }

        /// <summary>
        /// Uses the Cdecl delegate with an unsigned device id. The empty finally block adds no
        /// cleanup.
        /// </summary>
        public int ImageCalibration(UInt32 DeviceID)
        {

            int retVal = 0;
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?f50@@YGHK@Z"));

            ImageCalibrationFunc fct = (ImageCalibrationFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(ImageCalibrationFunc));

            try
            {
                retVal = fct.Invoke(DeviceID);
            }
            finally
            {
            }

            return retVal;
        }

        /// <summary>
        /// Copies the byte array into unmanaged memory, hands pointer and length to the export
        /// through WriteFwFunc, then frees the copy. A native return of 0 maps to false; anything
        /// else maps to true.
        /// </summary>
        public bool F8001(int DeviceID, byte[] Firmware)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?f8001@@YGHKPAEK@Z"));

            WriteFwFunc fct = (WriteFwFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(WriteFwFunc));


            IntPtr pnt = Marshal.AllocHGlobal(Firmware.Length);

            Marshal.Copy(Firmware, 0, pnt, Firmware.Length);

            // The library must finish with the buffer before returning, because the memory is
            // freed right after this call.
            int retVal = fct.Invoke((UInt32)DeviceID, pnt, (UInt32)Firmware.Length);

            Marshal.FreeHGlobal(pnt);

            if (retVal == 0)
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "FAILED.");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return false;
            }
            else
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "SUCCESS.");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return true;
            }
        }

        /// <summary>
        /// Same copy, call, free and 0-means-false pattern as F8001, bound through WriteFpgaFunc.
        /// </summary>
        public bool F8002(int DeviceID, byte[] Firmware)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?f8002@@YGHKPAEK@Z"));

            WriteFpgaFunc fct = (WriteFpgaFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(WriteFpgaFunc));

            IntPtr pnt = Marshal.AllocHGlobal(Firmware.Length);

            Marshal.Copy(Firmware, 0, pnt, Firmware.Length);

            int retVal = fct.Invoke((UInt32)DeviceID, pnt, (UInt32)Firmware.Length);

            Marshal.FreeHGlobal(pnt);

            if (retVal == 0)
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "FAILED");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return false;
            }
            else
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "SUCCESS.");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return true;
            }
        }

        /// <summary>
        /// Calls the export through RebootFunc with the device id cast to UInt32. A native return
        /// of 0 maps to false; anything else maps to true.
        /// </summary>
        public bool F104(int DeviceID)
        {
            Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            if (hmod == IntPtr.Zero)
            {
                hmod = LoadLibraryXPlatform(APIDLL);
            }

            IntPtr address = GetAddressOfFunction(hmod, NativeFunctionStrings.ResolveEntryPointForArchitecture("?f104@@YGHK@Z"));

            RebootFunc fct = (RebootFunc)Marshal.GetDelegateForFunctionPointer(address, typeof(RebootFunc));

            int retVal = fct.Invoke((UInt32)DeviceID);

            if (retVal == 0)
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "FAILED.");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return false;
            }
            else
            {
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "SUCCESS.");
                Trace.WriteLine(BuildLogLineEntry((int)LogDLL.LogEntryType.Info, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return true;
            }
        }
        #endregion Vehicle Code
        #endregion MethodsReferancedFromCSHost
    }

}
