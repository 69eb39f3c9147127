/*
 * Wraps a native document-sorting device library, reached through one NativeMethods instance, as a
 * .NET class. Its public VxApi methods turn managed arguments into native integers, flags and
 * structures, make one native call, and turn the result back into managed values. Most string
 * getters give the native side an ANSI buffer filled with spaces and read it back only when the
 * call returns functionsuccess. Device notifications arrive through SorterMessagesCallback, which
 * VxApiStartup registers. OnMsgSorterApi decodes each message code into event arguments and raises
 * the event either on the callback thread or on a new thread through RaiseApiEventThread. The
 * usingiqa flag, set by VxApiSetIqaParameter and cleared on connection, decides which of the two
 * ways images-ready events take.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.Threading;

using System.Security.Cryptography.X509Certificates;

using System.Resources;

namespace Eldalix.VisionAPI
{
    /// <summary>
    /// Class that exposes V-API as a Microsoft.NET library.
    /// </summary>
    public class VisionAPIDotNetControl
    {
        #region UnManagedLibrary
        const int WM_SORTER_API = 0x800A;
        /// <summary>
        /// Handle returned by the native StartUp call in VxApiStartup. It stays 0 until that method
        /// runs, and each later call to VxApiStartup overwrites it with the newest native return
        /// value. VxApiRs232Write also reads this field.
        /// </summary>
        public int activehandle;

        /// <summary>
        /// Gateway to the native library, used by the VxApi methods and by OnMsgSorterApi to
        /// release native image blocks. The constructor creates it, so it is set on any constructed
        /// instance. Calls that reach native code before VxApiStartup depend on whatever state the
        /// native side is in at that point.
        /// </summary>
        internal NativeMethods nativeMethods;

        #region DnApi Functions

        /// <summary>
        /// Signature the native library calls back with. Cdecl must match the convention the native
        /// side uses for the pointer handed over in VxApiStartup. serialNumber points to an ANSI
        /// string. msgCode selects the case in OnMsgSorterApi. data is either a plain value or the
        /// address of a native structure, depending on that code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void SorterMessages(int deviceType, IntPtr serialNumber, Int64 msgCode, Int64 data);

        #endregion

        #endregion

        // Holds initialized device serial numbers.
        private ArrayList deviceids;
        /// <summary>
        /// Holds the delegate whose function pointer VxApiStartup passes to native code. A pointer
        /// from Marshal.GetFunctionPointerForDelegate does not keep its delegate alive. This field
        /// is the reference that stops the garbage collector from reclaiming the delegate while
        /// native code can still call it. Each VxApiStartup call replaces it with a new delegate.
        /// </summary>
        private SorterMessages handler;

        /// <summary>
        /// When true, message code 7 (images ready) raises DeviceImagesReadyEvent synchronously on
        /// the native callback thread instead of on a new thread. VxApiSetIqaParameter sets and
        /// clears it according to its Test argument. A connection message (code 0) resets it to
        /// false, whether or not anyone subscribes to the connected event.
        /// </summary>
        private bool usingiqa = false;

        /// <summary>
        /// Native return value that this class treats as success. Comparisons that use it count any
        /// other value as failure, and the string getters then keep their space-filled buffers
        /// instead of reading native text.
        /// </summary>
        private int functionsuccess = 0;

        /// <summary>Default constructor.</summary>
        public VisionAPIDotNetControl()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking assembly rights.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Assembly validated.  Continuing to load.");

            // Creates the designer components container, which is the only thing
            // InitializeComponent sets up.
            InitializeComponent();

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Initialzing native calls.");
            // The native wrapper is created last, after logging. Every VxApi method that calls
            // native code, and the image-freeing steps in OnMsgSorterApi, go through this field,
            // so the instance is usable only after this constructor returns.
            nativeMethods = new NativeMethods();
        }

        /// <summary>
        /// Returns true when the certificate that signed this assembly's file matches callingcert,
        /// false otherwise. X509Certificate.CreateFromSignedFile reads the Authenticode signer from
        /// the file at the assembly's Location and throws when the file carries no signature. That
        /// exception, and any other thrown by the lookups or trace lines inside the try, goes to
        /// the catch, which logs the message and returns false.
        /// </summary>
        bool AssemblyCertificateIsValid(X509Certificate2 callingcert)
        {
            // Get the certificate of the assembly associated with this module.
            try
            {
                X509Certificate assemblycertificate = X509Certificate.CreateFromSignedFile(Assembly.GetAssembly(GetType()).Location);
                // Wraps the signer certificate as an X509Certificate2 so that PrivateKey and
                // FriendlyName can be read for the trace lines below. Only the wrapped object
                // takes part in the comparison.
                X509Certificate2 assemblycertificatedx = new X509Certificate2(assemblycertificate);

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Process: " + callingcert.PrivateKey.ToString());
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Process Signature: " + callingcert.FriendlyName);
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Library: " + assemblycertificatedx.PrivateKey.ToString());
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Library: " + assemblycertificatedx.FriendlyName.ToString());

                if (callingcert == assemblycertificatedx)
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Validated process assembly.");
                    return true;
                }
                else
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Process assembly failed validation.");
                    return false;
                }

            }
            catch (Exception e)
            {
                // Logs the exception message and reports false, so a file that cannot be read, a
                // missing signature and an exception from a trace line all look the same to the
                // caller as a mismatch.
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Process assembly failed validation.  Exception: " + e.Message);
                return false;
            }
        }
        

        /// <summary>
        /// Raised from OnMsgSorterApi for message code 0, synchronously on the thread running the
        /// native callback. Its args carry the raw message code in EventParam1 and the raw data
        /// value in EventParam2. Data is not read as an address for this event.
        /// </summary>
        [Description("Raised when the device has been successfully connected."), Category("VisionAPI Events")]
        public event DeviceConnectedEventHandler DeviceConnectedEvent;
        public delegate void DeviceConnectedEventHandler(object sender, VisionXAPIDeviceEventArgs e);

        /// <summary>
        /// Raised for message code 1, synchronously on the callback thread. Its args carry the same
        /// raw code and data fields as the connected event, with no document number.
        /// </summary>
        [Description("Raised when the device has been abnormally disconnected."), Category("VisionAPI Events")]
        public event DeviceDisconnectedEventHandler DeviceDisconnectedEvent;
        public delegate void DeviceDisconnectedEventHandler(object sender, VisionXAPIDeviceEventArgs e);

        /// <summary>
        /// Raised for message code 2 on the callback thread. DocNumber comes from the first 64-bit
        /// value at the address in data. Handlers run before the native callback returns.
        /// </summary>
        [Description("Raised when the device has started a new document cycle."), Category("VisionAPI Events")]
        public event DeviceNewDocumentEventHandler DeviceNewDocumentEvent;
        public delegate void DeviceNewDocumentEventHandler(object sender, VisionXAPIEventArgs e);

        /// <summary>
        /// Raised for message code 3, synchronously on the callback thread. DocNumber is read from
        /// the native structure at data, decoded the same way as for the new-document event.
        /// </summary>
        [Description("Raised when the device has MICR codeline available."), Category("VisionAPI Events")]
        public event DeviceMicrAvailableEventHandler DeviceMicrAvailableEvent;
        public delegate void DeviceMicrAvailableEventHandler(object sender, VisionXAPIEventArgs e);

        /// <summary>
        /// Raised for message code 4, synchronously on the callback thread. A handler that calls
        /// VxApiSetPocket for the document therefore does so before the native callback returns.
        /// </summary>
        [Description("Raised when the device is ready for the destination pocket to be set."), Category("VisionAPI Events")]
        public event DeviceSetItemOutputEventHandler DeviceSetItemOutputEvent;
        public delegate void DeviceSetItemOutputEventHandler(object sender, VisionXAPIEventArgs e);

        /// <summary>
        /// Raised for message code 5 on a new thread started for that one message. The native
        /// callback does not wait for it, and handlers for nearby documents can run at the same
        /// time.
        /// </summary>
        [Description("Raised when the device is ready for the destination pocket to be set."), Category("VisionAPI Events")]
        public event DeviceDocumentInsidePocketEventHandler DeviceDocumentInsidePocketEvent;
        public delegate void DeviceDocumentInsidePocketEventHandler(object sender, VisionXAPIEventArgs e);

        /// <summary>
        /// Raised for message code 6 on a new thread. ErrorCode holds only the low 16 bits of the
        /// 64-bit value found at the address in data.
        /// </summary>
        [Description("Raised when sorter exception has occured in the device."), Category("VisionAPI Events")]
        public event DeviceSorterExceptionEventHandler DeviceSorterExceptionEvent;
        public delegate void DeviceSorterExceptionEventHandler(object sender, VisionXAPISorterExceptionEventArgs e);

        /// <summary>
        /// Raised for message code 7 after the four image buffers have been copied into managed
        /// arrays and the native block has been freed. It is synchronous on the callback thread
        /// when usingiqa is true, and on a new thread otherwise.
        /// </summary>
        [Description("Raised when the images are ready in memory."), Category("VisionAPI Events")]
        public event DeviceImagesReadyEventHandler DeviceImagesReadyEvent;
        public delegate void DeviceImagesReadyEventHandler(object sender, VisionXAPIImageReadyEventArgs e);

        /// <summary>
        /// Raised for message code 8 on a new thread. It carries ten snippet slots copied into
        /// managed arrays, a front flag and the document number.
        /// </summary>
        [Description("Raised when the snippets are ready in memory."), Category("VisionAPI Events")]
        public event DeviceSnippetsReadyEventHandler DeviceSnippetsReadyEvent;
        public delegate void DeviceSnippetsReadyEventHandler(object sender, VisionXAPISnippetsReadyEventArgs e);

        /// <summary>
        /// Raised for message code 9 on a new thread. It carries the document number read from the
        /// structure at data before the thread starts.
        /// </summary>
        [Description("Raised when the document life cycle has completed."), Category("VisionAPI Events")]
        public event DeviceDocumentCompletedEventHandler DeviceDocumentCompletedEvent;
        public delegate void DeviceDocumentCompletedEventHandler(object sender, VisionXAPIEventArgs e);

        /// <summary>
        /// Raised for message code 10 on a new thread. data is used as a value, not an address: 0
        /// gives IsInStandby false and any other value gives true.
        /// </summary>
        [Description("Raised when the device has entered or returned from a standby state."), Category("VisionAPI Events")]
        public event DeviceStandbyEventHandler DeviceStandbyEvent;
        public delegate void DeviceStandbyEventHandler(object sender, VisionXAPIStandbyEventArgs e);

        /// <summary>
        /// Raised for message code 11 on a new thread. ReadResult is the data value itself,
        /// truncated to int and cast to MagCardResult with no range check.
        /// </summary>
        [Description("Raised when mag card data is available."), Category("VisionAPI Events")]
        public event DeviceMagCardEventHandler DeviceMagCardEvent;
        public delegate void DeviceMagCardEventHandler(object sender, VisionXAPIMagReadEventArgs e);

        /// <summary>
        /// Raised for message code 12, synchronously on the callback thread. Any device calls a
        /// handler makes therefore complete before the native callback returns.
        /// </summary>
        [Description("Raised when the device is ready for any downstream options to be set."), Category("VisionAPI Events")]
        public event DeviceSetDownstreamOptionsEventHandler DeviceSetDownstreamOptionsEvent;
        public delegate void DeviceSetDownstreamOptionsEventHandler(object sender, VisionXAPIEventArgs e);

        /// <summary>
        /// Raised for message code 13 on a new thread. Its four images are decoded exactly as for
        /// code 7, but this event takes the threaded path whatever the value of usingiqa.
        /// </summary>
        [Description("Raised when the compressed images for decisioning are ready in memory."), Category("VisionAPI Events")]
        public event DeviceCompressedImagesForDecisionEventHandler DeviceCompressedImagesForDecisionEvent;
        public delegate void DeviceCompressedImagesForDecisionEventHandler(object sender, VisionXAPIImageReadyEventArgs e);

        /// <summary>
        /// Entry point the native library calls through the pointer registered in VxApiStartup. It
        /// converts the serial number, logs the message and passes it to OnMsgSorterApi on the same
        /// thread. Any handler that OnMsgSorterApi raises synchronously therefore delays the return
        /// to native code.
        /// </summary>
        public void SorterMessagesCallback(int deviceType, IntPtr serialNumber, Int64 msgCode, Int64 data)
        {
            // Marshal.PtrToStringAnsi copies the ANSI text into a managed string, so the native
            // buffer does not need to outlive this call. A zero pointer yields null.
            String sn = (String)Marshal.PtrToStringAnsi(serialNumber);
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered function.  Device Type: " + deviceType + ", Serial Number: " + sn + ", MsgCode: " + msgCode + "Data Address: " + data);

            OnMsgSorterApi(sn, msgCode, data);
        }

        /// <summary>
        /// Thread body for the events OnMsgSorterApi raises asynchronously. It expects an ArrayList
        /// whose item 0 is a boxed int equal to the message code and whose item 1 is the event-args
        /// object for that code. The cast in each case must match the type added in OnMsgSorterApi,
        /// or the new thread throws InvalidCastException. A code with no case does nothing.
        /// </summary>
        private void RaiseApiEventThread(object eventargs)
        {
            ArrayList args = (ArrayList)eventargs;
            // Unboxing with (int) requires item 0 to be a boxed int exactly. The integer literals
            // added in OnMsgSorterApi are ints, so this holds.
            int type = (int)args[0];

            switch (type)
            {
                case 0:
                    VisionXAPIDeviceEventArgs conargs = (VisionXAPIDeviceEventArgs)args[1];
                    DeviceConnectedEvent(this, conargs);

                    break;
                case 1:
                    VisionXAPIDeviceEventArgs condargs = (VisionXAPIDeviceEventArgs)args[1];
                    DeviceDisconnectedEvent(this, condargs);

                    break;
                case 2:
                    VisionXAPIEventArgs newdoc = (VisionXAPIEventArgs)args[1];
                    DeviceNewDocumentEvent(this, newdoc);

                    break;
                case 3:
                    VisionXAPIEventArgs micrargs = (VisionXAPIEventArgs)args[1];
                    DeviceMicrAvailableEvent(this, micrargs);

                    break;
                case 4:
                    VisionXAPIEventArgs outargs = (VisionXAPIEventArgs)args[1];
                    DeviceSetItemOutputEvent(this, outargs);

                    break;
                case 5:
                    VisionXAPIEventArgs docinsideargs = (VisionXAPIEventArgs)args[1];
                    DeviceDocumentInsidePocketEvent(this, docinsideargs);

                    break;
                case 6:
                    VisionXAPISorterExceptionEventArgs sortererrors = (VisionXAPISorterExceptionEventArgs)args[1];
                    DeviceSorterExceptionEvent(this, sortererrors);

                    break;
                case 7:
                    VisionXAPIImageReadyEventArgs imargs = (VisionXAPIImageReadyEventArgs)args[1];
                    DeviceImagesReadyEvent(this, imargs);

                    break;
                case 8:
                    VisionXAPISnippetsReadyEventArgs snippargs = (VisionXAPISnippetsReadyEventArgs)args[1];
                    DeviceSnippetsReadyEvent(this, snippargs);

                    break;
                case 9:
                    VisionXAPIEventArgs doccompargs = (VisionXAPIEventArgs)args[1];
                    DeviceDocumentCompletedEvent(this, doccompargs);

                    break;
                case 10:
                    VisionXAPIStandbyEventArgs standbyargs = (VisionXAPIStandbyEventArgs)args[1];
                    DeviceStandbyEvent(this, standbyargs);

                    break;
                case 11:
                    VisionXAPIMagReadEventArgs magreadargs = (VisionXAPIMagReadEventArgs)args[1];
                    DeviceMagCardEvent(this, magreadargs);

                    break;
                case 12:
                    VisionXAPIEventArgs downstreamargs = (VisionXAPIEventArgs)args[1];
                    DeviceSetDownstreamOptionsEvent(this, downstreamargs);

                    break;
                case 13:
                    VisionXAPIImageReadyEventArgs imargsforiqa = (VisionXAPIImageReadyEventArgs)args[1];
                    DeviceCompressedImagesForDecisionEvent(this, imargsforiqa);

                    break;
            }
        }

        /// <summary>
        /// Decodes one native message and raises the matching event. data is a plain value for
        /// codes 0, 1, 10 and 11, and the address of a native structure for the rest. Each case
        /// first checks for subscribers; with none, data is not read. Codes 0 to 4 and 12 raise on
        /// the calling thread. Codes 5, 6, 8, 9, 10, 11 and 13, and code 7 unless usingiqa is set,
        /// start a new thread running RaiseApiEventThread. Unknown codes fall through the switch
        /// and are ignored.
        /// </summary>
        internal void OnMsgSorterApi(String sernum, Int64 msgcode, Int64 data)
        {
            switch (msgcode)
            {
                case 0:
                    // Device connected.
                    usingiqa = false;
                    if (DeviceConnectedEvent != (DeviceConnectedEventHandler)null)
                    {
                        VisionXAPIDeviceEventArgs conargs = new VisionXAPIDeviceEventArgs();
                        // Connection events pass the raw code and data through unchanged, rather
                        // than a document number read from memory.
                        conargs.EventParam1 = msgcode;
                        conargs.EventParam2 = data;

                        DeviceConnectedEvent(this, conargs);
                    }
                    break;
                case 1:
                    // Device disconnected.
                    if (DeviceDisconnectedEvent != (DeviceDisconnectedEventHandler)null)
                    {
                        VisionXAPIDeviceEventArgs condargs = new VisionXAPIDeviceEventArgs();
                        condargs.EventParam1 = msgcode;
                        condargs.EventParam2 = data;

                        DeviceDisconnectedEvent(this, condargs);
                    }
                    break;
                case 2:
                    // New document has started.
                    if (DeviceNewDocumentEvent != (DeviceNewDocumentEventHandler)null)
                    {
                        VisionXAPIEventArgs newdoc = new VisionXAPIEventArgs();
                        // data holds the address of a native structure whose first field is a
                        // 64-bit document number. ReadInt64 reads it, and the cast keeps the low
                        // 32 bits in the default unchecked context. A stored value of 4294967301
                        // (0x100000005) would therefore arrive as 5.
                        IntPtr structptr = new IntPtr(data);
                        newdoc.DocNumber = (int)Marshal.ReadInt64(structptr);
                        DeviceNewDocumentEvent(this, newdoc);
                    }
                    break;
                case 3:
                    // MICR codeline is available for doc.
                    if (DeviceMicrAvailableEvent != (DeviceMicrAvailableEventHandler)null)
                    {
                        VisionXAPIEventArgs micrargs = new VisionXAPIEventArgs();
                        // Same decoding as code 2: the first 64-bit value at the data address
                        // becomes the document number.
                        micrargs.DocNumber = (int)Marshal.ReadInt64((IntPtr)data);

                        DeviceMicrAvailableEvent(this, micrargs);
                    }
                    break;
                case 4:
                    // Output destination must be decided.
                    if (DeviceSetItemOutputEvent != (DeviceSetItemOutputEventHandler)null)
                    {
                        VisionXAPIEventArgs outargs = new VisionXAPIEventArgs();
                        // Document number for the pocket decision. Because this event is raised
                        // directly, the handler runs before this callback returns to native code.
                        outargs.DocNumber = (int)Marshal.ReadInt64(new IntPtr(data));

                        DeviceSetItemOutputEvent(this, outargs);
                    }
                    break;
                case 5:
                    // Document is inside the destination pocket.
                    if (DeviceDocumentInsidePocketEvent != (DeviceDocumentInsidePocketEventHandler)null)
                    {
                        VisionXAPIEventArgs docinsideargs = new VisionXAPIEventArgs();
                        // The document number is read here, on the callback thread, before any
                        // thread starts. The worker thread receives only the managed args and
                        // never reads native memory.
                        docinsideargs.DocNumber = (int)Marshal.ReadInt64((IntPtr)data);

                        // Packs the message code and args for RaiseApiEventThread. The number
                        // added here must equal the case number there, and the object type must
                        // match that case's cast.
                        ArrayList margs = new ArrayList();
                        margs.Add(5);
                        margs.Add(docinsideargs);

                        // One new thread per message. The callback returns without waiting, and
                        // handlers for consecutive documents may run concurrently or in a
                        // different order from the one in which the messages arrived.
                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
                case 6:
                    // Sorter exception.
                    if (DeviceSorterExceptionEvent != (DeviceSorterExceptionEventHandler)null)
                    {
                        // Only the low 16 bits of the 64-bit value at data are kept. For example,
                        // a stored 0x00030102 gives error code 0x0102, which is 258.
                        int errorcode = (int)(Marshal.ReadInt64((IntPtr)data) & 0x0000FFFF);

                        VisionXAPISorterExceptionEventArgs sortererror = new VisionXAPISorterExceptionEventArgs();
                        // The masked number is cast to DeviceErrorCode without checking that the
                        // enum defines it, so handlers may see a numeric value that has no named
                        // member.
                        sortererror.ErrorCode = (DeviceErrorCode)errorcode;

                        ArrayList margs = new ArrayList();
                        margs.Add(6);
                        margs.Add(sortererror);

                        // Handed to a new thread, as for code 5, so sorter-exception handlers do
                        // not hold up the native callback.
                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
                case 7:
                    // Images are available.
                    if (DeviceImagesReadyEvent != (DeviceImagesReadyEventHandler)null)
                    {
                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Instantiating event args.");

                        VisionXAPIImageReadyEventArgs imargs = new VisionXAPIImageReadyEventArgs();

                        ImagesStruct imstruct = new ImagesStruct();
                        NativeImagesStruct temp = new NativeImagesStruct();
                        NativeCompressedImages images = new NativeCompressedImages();

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Allocating images structure.");

                        // Case 7 reads a structure in two levels. NativeImagesStruct at data gives
                        // the document number and the address of a NativeCompressedImages, whose
                        // four entries each hold a buffer address and a byte length.
                        // PtrToStructure copies each level into managed fields, so later steps
                        // read the copies and touch native memory only for the buffer contents.
                        temp = (NativeImagesStruct)Marshal.PtrToStructure(new IntPtr(data), typeof(NativeImagesStruct));

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Instantiating returned images struct.");

                        // temp.Images is the address of the four image descriptors. After this
                        // copy, pBuffer and BufferLen for each slot come from managed fields.
                        images = (NativeCompressedImages)Marshal.PtrToStructure(temp.Images, typeof(NativeCompressedImages));

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting doc number.");

                        // The 64-bit DocNumber is cast to int, keeping its low 32 bits.
                        imstruct.SetDocNumber((int)temp.DocNumber);

                        byte[] image0;
                        byte[] image1;
                        byte[] image2;
                        byte[] image3;

                        // A zero address means that image slot was not produced. The slot becomes
                        // an empty array rather than null, so handlers can read Length on all four
                        // images without a null check.
                        if (images.images[0].pBuffer != 0)
                        {
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Image 0 buffer not 0.");
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Address: " + images.images[0].pBuffer.ToString() + ", Length: " + images.images[0].BufferLen.ToString());

                            // The managed array is sized from BufferLen, and Marshal.Copy below
                            // copies exactly that many bytes from pBuffer into it.
                            image0 = new byte[images.images[0].BufferLen];
                            IntPtr buffer0 = new IntPtr(images.images[0].pBuffer);

                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying data into IntPtr.");

                            // The bytes are copied out while the native block is still allocated.
                            // FreeImagesBuffer further down releases that block, and the copies
                            // must all be finished before then.
                            Marshal.Copy(buffer0, image0, 0, images.images[0].BufferLen);
                        }
                        else
                        {
                            image0 = new byte[0];
                        }
                        // Slots 1 to 3 follow the slot 0 rule: a zero address gives an empty
                        // array, and any other address copies BufferLen bytes.
                        if (images.images[1].pBuffer != 0)
                        {
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Image 1 buffer not 0.");

                            image1 = new byte[images.images[1].BufferLen];
                            IntPtr buffer1 = new IntPtr(images.images[1].pBuffer);

                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying data into IntPtr.");

                            Marshal.Copy(buffer1, image1, 0, images.images[1].BufferLen);
                        }
                        else
                        {
                            image1 = new byte[0];
                        }
                        if (images.images[2].pBuffer != 0)
                        {
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Image 2 buffer not 0.");


                            image2 = new byte[images.images[2].BufferLen];
                            IntPtr buffer2 = new IntPtr(images.images[2].pBuffer);

                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying data into IntPtr.");

                            Marshal.Copy(buffer2, image2, 0, images.images[2].BufferLen);
                        }

                        else
                        {
                            image2 = new byte[0];
                        }
                        if (images.images[3].pBuffer != 0)
                        {
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Image 3 buffer not 0.");


                            image3 = new byte[images.images[3].BufferLen];
                            IntPtr buffer3 = new IntPtr(images.images[3].pBuffer);

                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying data into IntPtr.");

                            Marshal.Copy(buffer3, image3, 0, images.images[3].BufferLen);
                        }
                        else
                        {
                            image3 = new byte[0];
                        }

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Freeing image buffer.");

                        // Releases the native block at data only after all four copies are done,
                        // because the pBuffer addresses were taken from the structure it holds.
                        // From here on the event uses only managed arrays.
                        int result = nativeMethods.FreeImagesBuffer(new IntPtr(data));

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting images for event args.");

                        // Slots 0 and 1 become the two front images, and slots 2 and 3 the two
                        // rear images. VxApiFreeImagesBuffer clears the same four properties.
                        imstruct.SetFrontImage1(image0);
                        imstruct.SetFrontImage2(image1);
                        imstruct.SetRearImage1(image2);
                        imstruct.SetRearImage2(image3);

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting images property.");

                        imargs.Images = imstruct;

                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating event params");

                        // With an IQA test enabled, the handler runs here on the callback thread,
                        // so native code does not continue until the handler returns. Otherwise
                        // the event goes to a new thread and the callback returns at once.
                        if (usingiqa == true)
                        {
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "IQA enabled. Raising event synchronously.");

                            DeviceImagesReadyEvent(this, imargs);
                        }
                        else
                        {
                            // Selector 7 routes the args to DeviceImagesReadyEvent in
                            // RaiseApiEventThread.
                            ArrayList margs = new ArrayList();
                            margs.Add(7);
                            margs.Add(imargs);

                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Raising event.");

                            Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                            th.Start(margs);
                        }
                    }
                    break;
                case 8:
                    // Snippets are available.
                    if (DeviceSnippetsReadyEvent != (DeviceSnippetsReadyEventHandler)null)
                    {
                        VisionXAPISnippetsReadyEventArgs snippargs = new VisionXAPISnippetsReadyEventArgs();

                        SnippetImagesStruct imstruct = new SnippetImagesStruct();
                        NativeImagesStruct temp = new NativeImagesStruct();
                        NativeSnippetCompressedImages images = new NativeSnippetCompressedImages();

                        // Snippets use the same outer NativeImagesStruct as images, but
                        // temp.Images points to a NativeSnippetCompressedImages with ten
                        // descriptors instead of four.
                        temp = (NativeImagesStruct)Marshal.PtrToStructure(new IntPtr(data), typeof(NativeImagesStruct));

                        images = (NativeSnippetCompressedImages)Marshal.PtrToStructure(temp.Images, typeof(NativeSnippetCompressedImages));

                        imstruct.SetDocNumber((int)temp.DocNumber);

                        // Only a value of exactly 1 marks the snippets as front. A value of 0, or
                        // any other value, means not front.
                        if (temp.SnippetFront == 1)
                        {
                            imstruct.SetSnippetIsFront(true);
                        }
                        else
                        {
                            imstruct.SetSnippetIsFront(false);
                        }

                        byte[] image0;
                        byte[] image1;
                        byte[] image2;
                        byte[] image3;
                        byte[] image4;
                        byte[] image5;
                        byte[] image6;
                        byte[] image7;
                        byte[] image8;
                        byte[] image9;

                        // Unlike the image cases, a snippet slot is tested by its length rather
                        // than its address. A zero BufferLen gives an empty array, and any other
                        // length copies that many bytes from pBuffer.
                        if (images.images[0].BufferLen != 0)
                        {
                            image0 = new byte[images.images[0].BufferLen];
                            IntPtr buffer0 = new IntPtr(images.images[0].pBuffer);

                            Marshal.Copy(buffer0, image0, 0, images.images[0].BufferLen);
                        }
                        else
                        {
                            image0 = new byte[0];
                        }
                        if (images.images[1].BufferLen != 0)
                        {
                            image1 = new byte[images.images[1].BufferLen];
                            IntPtr buffer1 = new IntPtr(images.images[1].pBuffer);

                            Marshal.Copy(buffer1, image1, 0, images.images[1].BufferLen);
                        }
                        else
                        {
                            image1 = new byte[0];
                        }
                        if (images.images[2].BufferLen != 0)
                        {
                            image2 = new byte[images.images[2].BufferLen];
                            IntPtr buffer2 = new IntPtr(images.images[2].pBuffer);

                            Marshal.Copy(buffer2, image2, 0, images.images[2].BufferLen);
                        }
                        else
                        {
                            image2 = new byte[0];
                        }
                        if (images.images[3].BufferLen != 0)
                        {
                            image3 = new byte[images.images[3].BufferLen];
                            IntPtr buffer3 = new IntPtr(images.images[3].pBuffer);

                            Marshal.Copy(buffer3, image3, 0, images.images[3].BufferLen);
                        }
                        else
                        {
                            image3 = new byte[0];
                        }
                        if (images.images[4].BufferLen != 0)
                        {
                            image4 = new byte[images.images[4].BufferLen];
                            IntPtr buffer4 = new IntPtr(images.images[4].pBuffer);

                            Marshal.Copy(buffer4, image4, 0, images.images[4].BufferLen);
                        }
                        else
                        {
                            image4 = new byte[0];
                        }
                        if (images.images[5].BufferLen != 0)
                        {
                            image5 = new byte[images.images[5].BufferLen];
                            IntPtr buffer5 = new IntPtr(images.images[5].pBuffer);

                            Marshal.Copy(buffer5, image5, 0, images.images[5].BufferLen);
                        }
                        else
                        {
                            image5 = new byte[0];
                        }
                        if (images.images[6].BufferLen != 0)
                        {
                            image6 = new byte[images.images[6].BufferLen];
                            IntPtr buffer6 = new IntPtr(images.images[6].pBuffer);

                            Marshal.Copy(buffer6, image6, 0, images.images[6].BufferLen);
                        }
                        else
                        {
                            image6 = new byte[0];
                        }
                        if (images.images[7].BufferLen != 0)
                        {
                            image7 = new byte[images.images[7].BufferLen];
                            IntPtr buffer7 = new IntPtr(images.images[7].pBuffer);

                            Marshal.Copy(buffer7, image7, 0, images.images[7].BufferLen);
                        }
                        else
                        {
                            image7 = new byte[0];
                        }
                        if (images.images[8].BufferLen != 0)
                        {
                            image8 = new byte[images.images[8].BufferLen];
                            IntPtr buffer8 = new IntPtr(images.images[8].pBuffer);

                            Marshal.Copy(buffer8, image8, 0, images.images[8].BufferLen);
                        }
                        else
                        {
                            image8 = new byte[0];
                        }
                        if (images.images[9].BufferLen != 0)
                        {
                            image9 = new byte[images.images[9].BufferLen];
                            IntPtr buffer9 = new IntPtr(images.images[9].pBuffer);

                            Marshal.Copy(buffer9, image9, 0, images.images[9].BufferLen);
                        }
                        else
                        {
                            image9 = new byte[0];
                        }

                        // Descriptor n goes to SetSnippetn, for n from 0 to 9. The array order
                        // therefore fixes which snippet setting each image belongs to.
                        imstruct.SetSnippet0(image0);
                        imstruct.SetSnippet1(image1);
                        imstruct.SetSnippet2(image2);
                        imstruct.SetSnippet3(image3);
                        imstruct.SetSnippet4(image4);
                        imstruct.SetSnippet5(image5);
                        imstruct.SetSnippet6(image6);
                        imstruct.SetSnippet7(image7);
                        imstruct.SetSnippet8(image8);
                        imstruct.SetSnippet9(image9);

                        snippargs.Images = imstruct;

                        // Selector 8 sends the snippets through RaiseApiEventThread on a new
                        // thread.
                        ArrayList margs = new ArrayList();
                        margs.Add(8);
                        margs.Add(snippargs);

                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
                case 9:
                    // Document life cycle has completed.
                    if (DeviceDocumentCompletedEvent != (DeviceDocumentCompletedEventHandler)null)
                    {
                        VisionXAPIEventArgs doccompargs = new VisionXAPIEventArgs();
                        // Document number read as for code 2, before the thread starts.
                        doccompargs.DocNumber = (int)Marshal.ReadInt64((IntPtr)data);

                        ArrayList margs = new ArrayList();
                        margs.Add(9);
                        margs.Add(doccompargs);

                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
                case 10:
                    // Device is in standby state.
                    if (DeviceStandbyEvent != (DeviceStandbyEventHandler)null)
                    {
                        VisionXAPIStandbyEventArgs standbyargs = new VisionXAPIStandbyEventArgs();
                        // Here data is the standby state itself, not an address. 0 means out of
                        // standby, and any nonzero value, for example 1 or 255, means in standby.
                        if (data == 0)
                        {
                            standbyargs.IsInStandby = false;
                        }
                        else
                        {
                            standbyargs.IsInStandby = true;
                        }

                        ArrayList margs = new ArrayList();
                        margs.Add(10);
                        margs.Add(standbyargs);

                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
                case 11:
                    // Mag card data is available.
                    if (DeviceMagCardEvent != (DeviceMagCardEventHandler)null)
                    {
                        VisionXAPIMagReadEventArgs magreadargs = new VisionXAPIMagReadEventArgs();

                        // data is the read result itself, not an address. The (int) cast keeps its
                        // low 32 bits in the default unchecked context before the enum cast, and
                        // no range check follows.
                        magreadargs.ReadResult = (MagCardResult)(int)data;

                        ArrayList margs = new ArrayList();
                        margs.Add(11);
                        margs.Add(magreadargs);

                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
                case 12:
                    // Set downstream options for the document.
                    if (DeviceSetDownstreamOptionsEvent != (DeviceSetDownstreamOptionsEventHandler)null)
                    {
                        VisionXAPIEventArgs downstreamargs = new VisionXAPIEventArgs();
                        // Raised directly, like code 4, so the handler's device calls finish
                        // before the native callback returns.
                        downstreamargs.DocNumber = (int)Marshal.ReadInt64((IntPtr)data);

                        DeviceSetDownstreamOptionsEvent(this, downstreamargs);
                    }
                    break;
                case 13:
                    // Compressed images for decision are available.
                    if (DeviceCompressedImagesForDecisionEvent != (DeviceCompressedImagesForDecisionEventHandler)null)
                    {
                        // Case 13 decodes the same two-level structure as case 7, with the same
                        // zero-address rule for each of the four slots. It frees the native block
                        // after copying and hands the event to a new thread in every case.
                        VisionXAPIImageReadyEventArgs imargs = new VisionXAPIImageReadyEventArgs();

                        ImagesStruct imstruct = new ImagesStruct();
                        NativeImagesStruct temp = new NativeImagesStruct();
                        NativeCompressedImages images = new NativeCompressedImages();

                        temp = (NativeImagesStruct)Marshal.PtrToStructure(new IntPtr(data), typeof(NativeImagesStruct));

                        images = (NativeCompressedImages)Marshal.PtrToStructure(temp.Images, typeof(NativeCompressedImages));

                        imstruct.SetDocNumber((int)temp.DocNumber);

                        byte[] image0;
                        byte[] image1;
                        byte[] image2;
                        byte[] image3;

                        if (images.images[0].pBuffer != 0)
                        {
                            image0 = new byte[images.images[0].BufferLen];
                            IntPtr buffer0 = new IntPtr(images.images[0].pBuffer);

                            Marshal.Copy(buffer0, image0, 0, images.images[0].BufferLen);
                        }
                        else
                        {
                            image0 = new byte[0];
                        }
                        if (images.images[1].pBuffer != 0)
                        {
                            image1 = new byte[images.images[1].BufferLen];
                            IntPtr buffer1 = new IntPtr(images.images[1].pBuffer);

                            Marshal.Copy(buffer1, image1, 0, images.images[1].BufferLen);
                        }
                        else
                        {
                            image1 = new byte[0];
                        }
                        if (images.images[2].pBuffer != 0)
                        {
                            image2 = new byte[images.images[2].BufferLen];
                            IntPtr buffer2 = new IntPtr(images.images[2].pBuffer);

                            Marshal.Copy(buffer2, image2, 0, images.images[2].BufferLen);
                        }

                        else
                        {
                            image2 = new byte[0];
                        }
                        if (images.images[3].pBuffer != 0)
                        {
                            image3 = new byte[images.images[3].BufferLen];
                            IntPtr buffer3 = new IntPtr(images.images[3].pBuffer);

                            Marshal.Copy(buffer3, image3, 0, images.images[3].BufferLen);
                        }
                        else
                        {
                            image3 = new byte[0];
                        }

                        // Released after the four copies, for the same reason as in case 7.
                        int result = nativeMethods.FreeImagesBuffer(new IntPtr(data));

                        imstruct.SetFrontImage1(image0);
                        imstruct.SetFrontImage2(image1);
                        imstruct.SetRearImage1(image2);
                        imstruct.SetRearImage2(image3);

                        imargs.Images = imstruct;

                        // Selector 13 routes the args to DeviceCompressedImagesForDecisionEvent in
                        // RaiseApiEventThread.
                        ArrayList margs = new ArrayList();
                        margs.Add(13);
                        margs.Add(imargs);

                        Thread th = new Thread(new ParameterizedThreadStart(RaiseApiEventThread));
                        th.Start(margs);
                    }
                    break;
            }
        }

        /// <summary>
        /// Set run-time operational parameters for the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="paramsin">New parameters for the device.</param>
        /// <returns>0 if successful, nonzero on error.</returns>
        public int VxApiSetDeviceParameters(int DeviceID, DeviceParameters paramsin)
        {
            // Fills the native structure field by field from paramsin. paramsin and every nested
            // properties object read below must be non-null; otherwise a NullReferenceException is
            // thrown before any native call is made.
            NativeDeviceParameters npars = new NativeDeviceParameters();

            // Populate unmanaged structure.
            if (paramsin.EnableMicr == true)
            {
                // Booleans become 1 or 0 because the native structure stores its flags as
                // integers.
                npars.bMICREnable = 1;
            }
            else
            {
                npars.bMICREnable = 0;
            }

            if (paramsin.SaveMicrSamples == true)
            {
                npars.bMICRSaveSamples = 1;
            }
            else
            {
                npars.bMICRSaveSamples = 0;
            }

            if (paramsin.OneDocMode == true)
            {
                npars.bOneDoc = 1;
            }
            else
            {
                npars.bOneDoc = 0;
            }

            // EnablePrint is a PrintType enum. It is cast to int and then to the unsigned native
            // field, so its numeric value goes through as is.
            npars.bPrintEnable = (ulong)(int)paramsin.EnablePrint;

            if (paramsin.Reserved == true)
            {
                npars.bReserved = 1;
            }
            else
            {
                npars.bReserved = 0;
            }

            npars.cRejectSymbol = paramsin.RejectSymol;

            // Each of the four image-property blocks is created new and filled from the managed
            // block of the same name. Every enum or int is cast to uint on the way.
            npars.ImagePropertiesFront1 = new NativeImageProperties();
            npars.ImagePropertiesFront1.ColorDepth = (uint)paramsin.ImagePropertiesFront1.ColorDepth;
            npars.ImagePropertiesFront1.Format = (uint)paramsin.ImagePropertiesFront1.Format;
            npars.ImagePropertiesFront1.Paging = (uint)paramsin.ImagePropertiesFront1.Paging;
            npars.ImagePropertiesFront1.Resolution = (uint)paramsin.ImagePropertiesFront1.Resolution;
            npars.ImagePropertiesFront1.Threshold = (uint)paramsin.ImagePropertiesFront1.Threshold;

            npars.ImagePropertiesFront2 = new NativeImageProperties();
            npars.ImagePropertiesFront2.ColorDepth = (uint)paramsin.ImagePropertiesFront2.ColorDepth;
            npars.ImagePropertiesFront2.Format = (uint)paramsin.ImagePropertiesFront2.Format;
            npars.ImagePropertiesFront2.Paging = (uint)paramsin.ImagePropertiesFront2.Paging;
            npars.ImagePropertiesFront2.Resolution = (uint)paramsin.ImagePropertiesFront2.Resolution;
            npars.ImagePropertiesFront2.Threshold = (uint)paramsin.ImagePropertiesFront2.Threshold;

            npars.ImagePropertiesRear1 = new NativeImageProperties();
            npars.ImagePropertiesRear1.ColorDepth = (uint)paramsin.ImagePropertiesRear1.ColorDepth;
            npars.ImagePropertiesRear1.Format = (uint)paramsin.ImagePropertiesRear1.Format;
            npars.ImagePropertiesRear1.Paging = (uint)paramsin.ImagePropertiesRear1.Paging;
            npars.ImagePropertiesRear1.Resolution = (uint)paramsin.ImagePropertiesRear1.Resolution;
            npars.ImagePropertiesRear1.Threshold = (uint)paramsin.ImagePropertiesRear1.Threshold;

            npars.ImagePropertiesRear2 = new NativeImageProperties();
            npars.ImagePropertiesRear2.ColorDepth = (uint)paramsin.ImagePropertiesRear2.ColorDepth;
            npars.ImagePropertiesRear2.Format = (uint)paramsin.ImagePropertiesRear2.Format;
            npars.ImagePropertiesRear2.Paging = (uint)paramsin.ImagePropertiesRear2.Paging;
            npars.ImagePropertiesRear2.Resolution = (uint)paramsin.ImagePropertiesRear2.Resolution;
            npars.ImagePropertiesRear2.Threshold = (uint)paramsin.ImagePropertiesRear2.Threshold;

            // Feeding mode, MICR font and MICR spacing are sent as the numbers of their enums, and
            // the reserved number as a uint.
            npars.nFeedingMode = (uint)paramsin.FeedMode;
            npars.nMICRFont = (uint)paramsin.MicrFont;
            npars.nMICRSpaces = (uint)paramsin.MicrSpaces;
            npars.nReserved = (uint)paramsin.NReserved;


            npars.SnippetProperties0 = new NativeSnippetProperties();
            npars.SnippetProperties1 = new NativeSnippetProperties();
            npars.SnippetProperties2 = new NativeSnippetProperties();
            npars.SnippetProperties3 = new NativeSnippetProperties();
            npars.SnippetProperties4 = new NativeSnippetProperties();
            npars.SnippetProperties5 = new NativeSnippetProperties();
            npars.SnippetProperties6 = new NativeSnippetProperties();
            npars.SnippetProperties7 = new NativeSnippetProperties();
            npars.SnippetProperties8 = new NativeSnippetProperties();
            npars.SnippetProperties9 = new NativeSnippetProperties();

            // The SnippetEnable value is sent as its number, with no mapping between the managed
            // and native meanings.
            npars.SnippetProperties0.Enable = (ulong)paramsin.SnippetProperties0.Enable;
            // Whether this should be performed for the front image or the rear image.
            // Used for every structure in the snippets array.
            if (paramsin.SnippetProperties0.Front == true)
            {
                npars.SnippetProperties0.Front = 1;
            }
            else
            {
                npars.SnippetProperties0.Front = 0;
            }

            npars.SnippetProperties0.Properties = new NativeSnippet();
            npars.SnippetProperties0.Properties.Color = (uint)paramsin.SnippetProperties0.SnippetPropertySettings.Color;
            // Compression is copied without a cast, so the managed and native fields share the
            // same type.
            npars.SnippetProperties0.Properties.Compression = paramsin.SnippetProperties0.SnippetPropertySettings.Compression;

            // Snippet height.
            npars.SnippetProperties0.Properties.Height = (uint)paramsin.SnippetProperties0.SnippetPropertySettings.Height;

            // Set this to true if the snippet dimensions are given in millimeters.
            if (paramsin.SnippetProperties0.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties0.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties0.Properties.Millimeters = 0;
            }

            npars.SnippetProperties0.Properties.Orientation = (uint)paramsin.SnippetProperties0.SnippetPropertySettings.Orientation;

            // Snippet width.
            npars.SnippetProperties0.Properties.Width = (uint)paramsin.SnippetProperties0.SnippetPropertySettings.Width;

            // Location where the snippet is extracted.
            npars.SnippetProperties0.Properties.Xposition = (uint)paramsin.SnippetProperties0.SnippetPropertySettings.Xposition;
            npars.SnippetProperties0.Properties.Yposition = (uint)paramsin.SnippetProperties0.SnippetPropertySettings.Yposition;

            // Snippet blocks 1 to 9 repeat the block 0 conversion exactly: Enable as a number,
            // Front and Millimeters as 1 or 0, and the remaining settings cast to uint.
            npars.SnippetProperties1.Enable = (ulong)paramsin.SnippetProperties1.Enable;
            if (paramsin.SnippetProperties1.Front == true)
            {
                npars.SnippetProperties1.Front = 1;
            }
            else
            {
                npars.SnippetProperties1.Front = 0;
            }

            npars.SnippetProperties1.Properties = new NativeSnippet();
            npars.SnippetProperties1.Properties.Color = (uint)paramsin.SnippetProperties1.SnippetPropertySettings.Color;
            npars.SnippetProperties1.Properties.Compression = paramsin.SnippetProperties1.SnippetPropertySettings.Compression;
            npars.SnippetProperties1.Properties.Height = (uint)paramsin.SnippetProperties1.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties1.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties1.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties1.Properties.Millimeters = 0;
            }

            npars.SnippetProperties1.Properties.Orientation = (uint)paramsin.SnippetProperties1.SnippetPropertySettings.Orientation;
            npars.SnippetProperties1.Properties.Width = (uint)paramsin.SnippetProperties1.SnippetPropertySettings.Width;
            npars.SnippetProperties1.Properties.Xposition = (uint)paramsin.SnippetProperties1.SnippetPropertySettings.Xposition;
            npars.SnippetProperties1.Properties.Yposition = (uint)paramsin.SnippetProperties1.SnippetPropertySettings.Yposition;

            npars.SnippetProperties2.Enable = (ulong)paramsin.SnippetProperties2.Enable;
            if (paramsin.SnippetProperties2.Front == true)
            {
                npars.SnippetProperties2.Front = 1;
            }
            else
            {
                npars.SnippetProperties2.Front = 0;
            }

            npars.SnippetProperties2.Properties = new NativeSnippet();
            npars.SnippetProperties2.Properties.Color = (uint)paramsin.SnippetProperties2.SnippetPropertySettings.Color;
            npars.SnippetProperties2.Properties.Compression = paramsin.SnippetProperties2.SnippetPropertySettings.Compression;
            npars.SnippetProperties2.Properties.Height = (uint)paramsin.SnippetProperties2.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties2.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties2.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties2.Properties.Millimeters = 0;
            }

            npars.SnippetProperties2.Properties.Orientation = (uint)paramsin.SnippetProperties2.SnippetPropertySettings.Orientation;
            npars.SnippetProperties2.Properties.Width = (uint)paramsin.SnippetProperties2.SnippetPropertySettings.Width;
            npars.SnippetProperties2.Properties.Xposition = (uint)paramsin.SnippetProperties2.SnippetPropertySettings.Xposition;
            npars.SnippetProperties2.Properties.Yposition = (uint)paramsin.SnippetProperties2.SnippetPropertySettings.Yposition;

            npars.SnippetProperties3.Enable = (ulong)paramsin.SnippetProperties3.Enable;
            if (paramsin.SnippetProperties3.Front == true)
            {
                npars.SnippetProperties3.Front = 1;
            }
            else
            {
                npars.SnippetProperties3.Front = 0;
            }

            npars.SnippetProperties3.Properties = new NativeSnippet();
            npars.SnippetProperties3.Properties.Color = (uint)paramsin.SnippetProperties3.SnippetPropertySettings.Color;
            npars.SnippetProperties3.Properties.Compression = paramsin.SnippetProperties3.SnippetPropertySettings.Compression;
            npars.SnippetProperties3.Properties.Height = (uint)paramsin.SnippetProperties3.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties3.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties3.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties3.Properties.Millimeters = 0;
            }

            npars.SnippetProperties3.Properties.Orientation = (uint)paramsin.SnippetProperties3.SnippetPropertySettings.Orientation;
            npars.SnippetProperties3.Properties.Width = (uint)paramsin.SnippetProperties3.SnippetPropertySettings.Width;
            npars.SnippetProperties3.Properties.Xposition = (uint)paramsin.SnippetProperties3.SnippetPropertySettings.Xposition;
            npars.SnippetProperties3.Properties.Yposition = (uint)paramsin.SnippetProperties3.SnippetPropertySettings.Yposition;

            npars.SnippetProperties4.Enable = (ulong)paramsin.SnippetProperties4.Enable;
            if (paramsin.SnippetProperties4.Front == true)
            {
                npars.SnippetProperties4.Front = 1;
            }
            else
            {
                npars.SnippetProperties4.Front = 0;
            }

            npars.SnippetProperties4.Properties = new NativeSnippet();
            npars.SnippetProperties4.Properties.Color = (uint)paramsin.SnippetProperties4.SnippetPropertySettings.Color;
            npars.SnippetProperties4.Properties.Compression = paramsin.SnippetProperties4.SnippetPropertySettings.Compression;
            npars.SnippetProperties4.Properties.Height = (uint)paramsin.SnippetProperties4.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties4.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties4.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties4.Properties.Millimeters = 0;
            }

            npars.SnippetProperties4.Properties.Orientation = (uint)paramsin.SnippetProperties4.SnippetPropertySettings.Orientation;
            npars.SnippetProperties4.Properties.Width = (uint)paramsin.SnippetProperties4.SnippetPropertySettings.Width;
            npars.SnippetProperties4.Properties.Xposition = (uint)paramsin.SnippetProperties4.SnippetPropertySettings.Xposition;
            npars.SnippetProperties4.Properties.Yposition = (uint)paramsin.SnippetProperties4.SnippetPropertySettings.Yposition;


            npars.SnippetProperties5.Enable = (ulong)paramsin.SnippetProperties5.Enable;
            if (paramsin.SnippetProperties5.Front == true)
            {
                npars.SnippetProperties5.Front = 1;
            }
            else
            {
                npars.SnippetProperties5.Front = 0;
            }

            npars.SnippetProperties5.Properties = new NativeSnippet();
            npars.SnippetProperties5.Properties.Color = (uint)paramsin.SnippetProperties5.SnippetPropertySettings.Color;
            npars.SnippetProperties5.Properties.Compression = paramsin.SnippetProperties5.SnippetPropertySettings.Compression;
            npars.SnippetProperties5.Properties.Height = (uint)paramsin.SnippetProperties5.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties5.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties5.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties5.Properties.Millimeters = 0;
            }

            npars.SnippetProperties5.Properties.Orientation = (uint)paramsin.SnippetProperties5.SnippetPropertySettings.Orientation;
            npars.SnippetProperties5.Properties.Width = (uint)paramsin.SnippetProperties5.SnippetPropertySettings.Width;
            npars.SnippetProperties5.Properties.Xposition = (uint)paramsin.SnippetProperties5.SnippetPropertySettings.Xposition;
            npars.SnippetProperties5.Properties.Yposition = (uint)paramsin.SnippetProperties5.SnippetPropertySettings.Yposition;

            npars.SnippetProperties6.Enable = (ulong)paramsin.SnippetProperties6.Enable;
            if (paramsin.SnippetProperties6.Front == true)
            {
                npars.SnippetProperties6.Front = 1;
            }
            else
            {
                npars.SnippetProperties6.Front = 0;
            }

            npars.SnippetProperties6.Properties = new NativeSnippet();
            npars.SnippetProperties6.Properties.Color = (uint)paramsin.SnippetProperties6.SnippetPropertySettings.Color;
            npars.SnippetProperties6.Properties.Compression = paramsin.SnippetProperties6.SnippetPropertySettings.Compression;
            npars.SnippetProperties6.Properties.Height = (uint)paramsin.SnippetProperties6.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties6.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties6.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties6.Properties.Millimeters = 0;
            }

            npars.SnippetProperties6.Properties.Orientation = (uint)paramsin.SnippetProperties6.SnippetPropertySettings.Orientation;
            npars.SnippetProperties6.Properties.Width = (uint)paramsin.SnippetProperties6.SnippetPropertySettings.Width;
            npars.SnippetProperties6.Properties.Xposition = (uint)paramsin.SnippetProperties6.SnippetPropertySettings.Xposition;
            npars.SnippetProperties6.Properties.Yposition = (uint)paramsin.SnippetProperties6.SnippetPropertySettings.Yposition;

            npars.SnippetProperties7.Enable = (ulong)paramsin.SnippetProperties7.Enable;
            if (paramsin.SnippetProperties7.Front == true)
            {
                npars.SnippetProperties7.Front = 1;
            }
            else
            {
                npars.SnippetProperties7.Front = 0;
            }

            npars.SnippetProperties7.Properties = new NativeSnippet();
            npars.SnippetProperties7.Properties.Color = (uint)paramsin.SnippetProperties7.SnippetPropertySettings.Color;
            npars.SnippetProperties7.Properties.Compression = paramsin.SnippetProperties7.SnippetPropertySettings.Compression;
            npars.SnippetProperties7.Properties.Height = (uint)paramsin.SnippetProperties7.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties7.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties7.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties7.Properties.Millimeters = 0;
            }

            npars.SnippetProperties7.Properties.Orientation = (uint)paramsin.SnippetProperties7.SnippetPropertySettings.Orientation;
            npars.SnippetProperties7.Properties.Width = (uint)paramsin.SnippetProperties7.SnippetPropertySettings.Width;
            npars.SnippetProperties7.Properties.Xposition = (uint)paramsin.SnippetProperties7.SnippetPropertySettings.Xposition;
            npars.SnippetProperties7.Properties.Yposition = (uint)paramsin.SnippetProperties7.SnippetPropertySettings.Yposition;

            npars.SnippetProperties8.Enable = (ulong)paramsin.SnippetProperties8.Enable;
            if (paramsin.SnippetProperties8.Front == true)
            {
                npars.SnippetProperties8.Front = 1;
            }
            else
            {
                npars.SnippetProperties8.Front = 0;
            }

            npars.SnippetProperties8.Properties = new NativeSnippet();
            npars.SnippetProperties8.Properties.Color = (uint)paramsin.SnippetProperties8.SnippetPropertySettings.Color;
            npars.SnippetProperties8.Properties.Compression = paramsin.SnippetProperties8.SnippetPropertySettings.Compression;
            npars.SnippetProperties8.Properties.Height = (uint)paramsin.SnippetProperties8.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties8.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties8.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties8.Properties.Millimeters = 0;
            }

            npars.SnippetProperties8.Properties.Orientation = (uint)paramsin.SnippetProperties8.SnippetPropertySettings.Orientation;
            npars.SnippetProperties8.Properties.Width = (uint)paramsin.SnippetProperties8.SnippetPropertySettings.Width;
            npars.SnippetProperties8.Properties.Xposition = (uint)paramsin.SnippetProperties8.SnippetPropertySettings.Xposition;
            npars.SnippetProperties8.Properties.Yposition = (uint)paramsin.SnippetProperties8.SnippetPropertySettings.Yposition;

            npars.SnippetProperties9.Enable = (ulong)paramsin.SnippetProperties9.Enable;
            if (paramsin.SnippetProperties9.Front == true)
            {
                npars.SnippetProperties9.Front = 1;
            }
            else
            {
                npars.SnippetProperties9.Front = 0;
            }

            npars.SnippetProperties9.Properties = new NativeSnippet();
            npars.SnippetProperties9.Properties.Color = (uint)paramsin.SnippetProperties9.SnippetPropertySettings.Color;
            npars.SnippetProperties9.Properties.Compression = paramsin.SnippetProperties9.SnippetPropertySettings.Compression;
            npars.SnippetProperties9.Properties.Height = (uint)paramsin.SnippetProperties9.SnippetPropertySettings.Height;
            if (paramsin.SnippetProperties9.SnippetPropertySettings.Millimeters == true)
            {
                npars.SnippetProperties9.Properties.Millimeters = 1;
            }
            else
            {
                npars.SnippetProperties9.Properties.Millimeters = 0;
            }

            npars.SnippetProperties9.Properties.Orientation = (uint)paramsin.SnippetProperties9.SnippetPropertySettings.Orientation;
            npars.SnippetProperties9.Properties.Width = (uint)paramsin.SnippetProperties9.SnippetPropertySettings.Width;
            npars.SnippetProperties9.Properties.Xposition = (uint)paramsin.SnippetProperties9.SnippetPropertySettings.Xposition;
            npars.SnippetProperties9.Properties.Yposition = (uint)paramsin.SnippetProperties9.SnippetPropertySettings.Yposition;


            // The log line lists the native values after conversion, so it shows what is actually
            // passed to SetDeviceParameters rather than the managed inputs.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Logging device parameters.");

            string devicestring = "";
            // Each entry is appended with no separator, so in the log a value runs straight into
            // the next label, for example MICREnable: 1Save Samples: 0.
            devicestring = devicestring + "MICREnable: " + npars.bMICREnable.ToString();
            devicestring = devicestring + "Save Samples: " + npars.bMICRSaveSamples.ToString();
            devicestring = devicestring + "OneDoc: " + npars.bOneDoc.ToString();
            devicestring = devicestring + "PrintEnable: " + npars.bPrintEnable.ToString();
            devicestring = devicestring + "bReserved: " + npars.bReserved.ToString();
            devicestring = devicestring + "RejectSymbol: " + npars.cRejectSymbol.ToString();
            devicestring = devicestring + "ImagePropertiesFront1ColorDepth: " + npars.ImagePropertiesFront1.ColorDepth.ToString();
            devicestring = devicestring + "ImagePropertiesFront1Format: " + npars.ImagePropertiesFront1.Format.ToString();
            devicestring = devicestring + "ImagePropertiesFront1Paging: " + npars.ImagePropertiesFront1.Paging.ToString();
            devicestring = devicestring + "ImagePropertiesFront1Resolution: " + npars.ImagePropertiesFront1.Resolution.ToString();
            devicestring = devicestring + "ImagePropertiesFront1Threshold: " + npars.ImagePropertiesFront1.Threshold.ToString();
            devicestring = devicestring + "ImagePropertiesFront2ColorDepth: " + npars.ImagePropertiesFront2.ColorDepth.ToString();
            devicestring = devicestring + "ImagePropertiesFront2Format: " + npars.ImagePropertiesFront2.Format.ToString();
            devicestring = devicestring + "ImagePropertiesFront2Paging: " + npars.ImagePropertiesFront2.Paging.ToString();
            devicestring = devicestring + "ImagePropertiesFront2Resolution: " + npars.ImagePropertiesFront2.Resolution.ToString();
            devicestring = devicestring + "ImagePropertiesFront2Threshold: " + npars.ImagePropertiesFront2.Threshold.ToString();
            devicestring = devicestring + "ImagePropertiesRear1ColorDepth: " + npars.ImagePropertiesRear1.ColorDepth.ToString();
            devicestring = devicestring + "ImagePropertiesRear1Format: " + npars.ImagePropertiesRear1.Format.ToString();
            devicestring = devicestring + "ImagePropertiesRear1Paging: " + npars.ImagePropertiesRear1.Paging.ToString();
            devicestring = devicestring + "ImagePropertiesRear1Resolution: " + npars.ImagePropertiesRear1.Resolution.ToString();
            devicestring = devicestring + "ImagePropertiesRear1Threshold: " + npars.ImagePropertiesRear1.Threshold.ToString();
            devicestring = devicestring + "ImagePropertiesRear2ColorDepth: " + npars.ImagePropertiesRear2.ColorDepth.ToString();
            devicestring = devicestring + "ImagePropertiesRear2Format: " + npars.ImagePropertiesRear2.Format.ToString();
            devicestring = devicestring + "ImagePropertiesRear2Paging: " + npars.ImagePropertiesRear2.Paging.ToString();
            devicestring = devicestring + "ImagePropertiesRear2Resolution: " + npars.ImagePropertiesRear2.Resolution.ToString();
            devicestring = devicestring + "ImagePropertiesRear2Threshold: " + npars.ImagePropertiesRear2.Threshold.ToString();
            devicestring = devicestring + "FeedingMode: " + npars.nFeedingMode.ToString();
            devicestring = devicestring + "MICRFot: " + npars.nMICRFont.ToString();
            devicestring = devicestring + "nReserved: " + npars.nReserved.ToString();
            devicestring = devicestring + "SnippetProperties0Enabled: " + npars.SnippetProperties0.Enable.ToString();
            devicestring = devicestring + "SnippetProperties0Front: " + npars.SnippetProperties0.Front.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesColor: " + npars.SnippetProperties0.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesCompression: " + npars.SnippetProperties0.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesHeight: " + npars.SnippetProperties0.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesMillimeters: " + npars.SnippetProperties0.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesOrientation: " + npars.SnippetProperties0.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesWidth: " + npars.SnippetProperties0.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesXPosition: " + npars.SnippetProperties0.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties0PropertiesYPosition: " + npars.SnippetProperties0.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties1Enabled: " + npars.SnippetProperties1.Enable.ToString();
            devicestring = devicestring + "SnippetProperties1Front: " + npars.SnippetProperties1.Front.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesColor: " + npars.SnippetProperties1.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesCompression: " + npars.SnippetProperties1.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesHeight: " + npars.SnippetProperties1.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesMillimeters: " + npars.SnippetProperties1.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesOrientation: " + npars.SnippetProperties1.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesWidth: " + npars.SnippetProperties1.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesXPosition: " + npars.SnippetProperties1.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties1PropertiesYPosition: " + npars.SnippetProperties1.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties2Enabled: " + npars.SnippetProperties2.Enable.ToString();
            devicestring = devicestring + "SnippetProperties2Front: " + npars.SnippetProperties2.Front.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesColor: " + npars.SnippetProperties2.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesCompression: " + npars.SnippetProperties2.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesHeight: " + npars.SnippetProperties2.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesMillimeters: " + npars.SnippetProperties2.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesOrientation: " + npars.SnippetProperties2.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesWidth: " + npars.SnippetProperties2.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesXPosition: " + npars.SnippetProperties2.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties2PropertiesYPosition: " + npars.SnippetProperties2.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties3Enabled: " + npars.SnippetProperties3.Enable.ToString();
            devicestring = devicestring + "SnippetProperties3Front: " + npars.SnippetProperties3.Front.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesColor: " + npars.SnippetProperties3.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesCompression: " + npars.SnippetProperties3.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesHeight: " + npars.SnippetProperties3.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesMillimeters: " + npars.SnippetProperties3.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesOrientation: " + npars.SnippetProperties3.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesWidth: " + npars.SnippetProperties3.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesXPosition: " + npars.SnippetProperties3.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties3PropertiesYPosition: " + npars.SnippetProperties3.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties4Enabled: " + npars.SnippetProperties4.Enable.ToString();
            devicestring = devicestring + "SnippetProperties4Front: " + npars.SnippetProperties4.Front.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesColor: " + npars.SnippetProperties4.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesCompression: " + npars.SnippetProperties4.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesHeight: " + npars.SnippetProperties4.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesMillimeters: " + npars.SnippetProperties4.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesOrientation: " + npars.SnippetProperties4.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesWidth: " + npars.SnippetProperties4.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesXPosition: " + npars.SnippetProperties4.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties4PropertiesYPosition: " + npars.SnippetProperties4.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties5Enabled: " + npars.SnippetProperties5.Enable.ToString();
            devicestring = devicestring + "SnippetProperties5Front: " + npars.SnippetProperties5.Front.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesColor: " + npars.SnippetProperties5.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesCompression: " + npars.SnippetProperties5.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesHeight: " + npars.SnippetProperties5.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesMillimeters: " + npars.SnippetProperties5.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesOrientation: " + npars.SnippetProperties5.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesWidth: " + npars.SnippetProperties5.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesXPosition: " + npars.SnippetProperties5.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties5PropertiesYPosition: " + npars.SnippetProperties5.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties6Enabled: " + npars.SnippetProperties6.Enable.ToString();
            devicestring = devicestring + "SnippetProperties6Front: " + npars.SnippetProperties6.Front.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesColor: " + npars.SnippetProperties6.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesCompression: " + npars.SnippetProperties6.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesHeight: " + npars.SnippetProperties6.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesMillimeters: " + npars.SnippetProperties6.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesOrientation: " + npars.SnippetProperties6.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesWidth: " + npars.SnippetProperties6.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesXPosition: " + npars.SnippetProperties6.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties6PropertiesYPosition: " + npars.SnippetProperties6.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties7Enabled: " + npars.SnippetProperties7.Enable.ToString();
            devicestring = devicestring + "SnippetProperties7Front: " + npars.SnippetProperties7.Front.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesColor: " + npars.SnippetProperties7.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesCompression: " + npars.SnippetProperties7.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesHeight: " + npars.SnippetProperties7.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesMillimeters: " + npars.SnippetProperties7.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesOrientation: " + npars.SnippetProperties7.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesWidth: " + npars.SnippetProperties7.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesXPosition: " + npars.SnippetProperties7.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties7PropertiesYPosition: " + npars.SnippetProperties7.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties8Enabled: " + npars.SnippetProperties8.Enable.ToString();
            devicestring = devicestring + "SnippetProperties8Front: " + npars.SnippetProperties8.Front.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesColor: " + npars.SnippetProperties8.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesCompression: " + npars.SnippetProperties8.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesHeight: " + npars.SnippetProperties8.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesMillimeters: " + npars.SnippetProperties8.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesOrientation: " + npars.SnippetProperties8.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesWidth: " + npars.SnippetProperties8.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesXPosition: " + npars.SnippetProperties8.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties8PropertiesYPosition: " + npars.SnippetProperties8.Properties.Yposition.ToString();
            devicestring = devicestring + "SnippetProperties9Enabled: " + npars.SnippetProperties9.Enable.ToString();
            devicestring = devicestring + "SnippetProperties9Front: " + npars.SnippetProperties9.Front.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesColor: " + npars.SnippetProperties9.Properties.Color.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesCompression: " + npars.SnippetProperties9.Properties.Compression.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesHeight: " + npars.SnippetProperties9.Properties.Height.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesMillimeters: " + npars.SnippetProperties9.Properties.Millimeters.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesOrientation: " + npars.SnippetProperties9.Properties.Orientation.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesWidth: " + npars.SnippetProperties9.Properties.Width.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesXPosition: " + npars.SnippetProperties9.Properties.Xposition.ToString();
            devicestring = devicestring + "SnippetProperties9PropertiesYPosition: " + npars.SnippetProperties9.Properties.Yposition.ToString();
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Native device parameters: " + devicestring + ".");

            // The native result is returned to the caller unchanged. Any value other than
            // functionsuccess is also written to the trace with its code.
            int result = nativeMethods.SetDeviceParameters(DeviceID, npars);
            if (result != functionsuccess)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SetDeviceParameters failed.  Code: " + result.ToString() + ".");
            }

            return result;
        }

        /// <summary>
        /// Retrieve run-time operational parameters from the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Device operational parameters object if successful, null on error.</returns>
        public DeviceParameters VxApiGetDeviceParameters(int DeviceID)
        {
            // Create unmanaged structure to get run-time parameters from the device.
            NativeDeviceParameters npars = new NativeDeviceParameters();
            // mpars is returned only when the native call succeeds. On failure the method returns
            // null, so callers must check the result before using it.
            DeviceParameters mpars = new DeviceParameters();

            // The native side writes into an unmanaged block the size of NativeDeviceParameters.
            // The blank structure is copied in first, so the block starts from known values.
            IntPtr tempptr = Marshal.AllocHGlobal(Marshal.SizeOf(npars));
            Marshal.StructureToPtr(npars, tempptr, true);
            int result = nativeMethods.GetDeviceParameters(DeviceID, tempptr);
            if (result == functionsuccess)
            {
                // PtrToStructure copies the filled block back into a managed structure. From here
                // on only that managed copy is read.
                npars = (NativeDeviceParameters)Marshal.PtrToStructure(tempptr, typeof(NativeDeviceParameters));

                // Only a native 1 becomes true. 0 and any other value become false, so a stored 2
                // reads as false.
                if (npars.bMICREnable == 1)
                {
                    mpars.EnableMicr = true;
                }
                else
                {
                    mpars.EnableMicr = false;
                }

                if (npars.bMICRSaveSamples == 1)
                {
                    mpars.SaveMicrSamples = true;
                }
                else
                {
                    mpars.SaveMicrSamples = false;
                }

                if (npars.bOneDoc == 1)
                {
                    mpars.OneDocMode = true;
                }
                else
                {
                    mpars.OneDocMode = false;
                }

                // Numeric native fields are cast straight to their enums with no range check, so
                // an unknown number appears as an unnamed enum value.
                mpars.EnablePrint = (PrintType)npars.bPrintEnable;

                if (npars.bReserved == 1)
                {
                    mpars.Reserved = true;
                }
                else
                {
                    mpars.Reserved = false;
                }

                // Copied without conversion, the reverse of the assignment in
                // VxApiSetDeviceParameters.
                mpars.RejectSymol = npars.cRejectSymbol;

                mpars.FeedMode = (FeedingMode)npars.nFeedingMode;

                mpars.MicrFont = (MicrFont)npars.nMICRFont;

                mpars.MicrSpaces = (MicrSpace)npars.nMICRSpaces;

                // The unsigned native value is cast back to int, reversing the uint cast in
                // VxApiSetDeviceParameters.
                mpars.NReserved = (int)npars.nReserved;

                // Each image-property block is rebuilt as a new ImageProperties object. Each
                // native uint is cast back to int or to its enum.
                mpars.ImagePropertiesFront1 = new ImageProperties();
                mpars.ImagePropertiesFront1.ColorDepth = (int)npars.ImagePropertiesFront1.ColorDepth;

                mpars.ImagePropertiesFront1.Format = (ImageFormat)npars.ImagePropertiesFront1.Format;

                mpars.ImagePropertiesFront1.Paging = (ImagePaging)npars.ImagePropertiesFront1.Paging;

                mpars.ImagePropertiesFront1.Resolution = (ImageResolution)npars.ImagePropertiesFront1.Resolution;

                mpars.ImagePropertiesFront1.Threshold = (int)npars.ImagePropertiesFront1.Threshold;

                mpars.ImagePropertiesFront2 = new ImageProperties();
                mpars.ImagePropertiesFront2.ColorDepth = (int)npars.ImagePropertiesFront2.ColorDepth;

                mpars.ImagePropertiesFront2.Format = (ImageFormat)npars.ImagePropertiesFront2.Format;

                mpars.ImagePropertiesFront2.Paging = (ImagePaging)npars.ImagePropertiesFront2.Paging;

                mpars.ImagePropertiesFront2.Resolution = (ImageResolution)npars.ImagePropertiesFront2.Resolution;

                mpars.ImagePropertiesFront2.Threshold = (int)npars.ImagePropertiesFront2.Threshold;

                mpars.ImagePropertiesRear1 = new ImageProperties();
                mpars.ImagePropertiesRear1.ColorDepth = (int)npars.ImagePropertiesRear1.ColorDepth;

                mpars.ImagePropertiesRear1.Format = (ImageFormat)npars.ImagePropertiesRear1.Format;

                mpars.ImagePropertiesRear1.Paging = (ImagePaging)npars.ImagePropertiesRear1.Paging;

                mpars.ImagePropertiesRear1.Resolution = (ImageResolution)npars.ImagePropertiesRear1.Resolution;

                mpars.ImagePropertiesRear1.Threshold = (int)npars.ImagePropertiesRear1.Threshold;

                mpars.ImagePropertiesRear2 = new ImageProperties();
                mpars.ImagePropertiesRear2.ColorDepth = (int)npars.ImagePropertiesRear2.ColorDepth;

                mpars.ImagePropertiesRear2.Format = (ImageFormat)npars.ImagePropertiesRear2.Format;

                mpars.ImagePropertiesRear2.Paging = (ImagePaging)npars.ImagePropertiesRear2.Paging;

                mpars.ImagePropertiesRear2.Resolution = (ImageResolution)npars.ImagePropertiesRear2.Resolution;

                mpars.ImagePropertiesRear2.Threshold = (int)npars.ImagePropertiesRear2.Threshold;

                // All ten managed snippet objects are created before any of them is filled.
                mpars.SnippetProperties0 = new SnippetProperties();
                mpars.SnippetProperties1 = new SnippetProperties();
                mpars.SnippetProperties2 = new SnippetProperties();
                mpars.SnippetProperties3 = new SnippetProperties();
                mpars.SnippetProperties4 = new SnippetProperties();
                mpars.SnippetProperties5 = new SnippetProperties();
                mpars.SnippetProperties6 = new SnippetProperties();
                mpars.SnippetProperties7 = new SnippetProperties();
                mpars.SnippetProperties8 = new SnippetProperties();
                mpars.SnippetProperties9 = new SnippetProperties();


                mpars.SnippetProperties0.Enable = (SnippetEnable)npars.SnippetProperties0.Enable;

                if (npars.SnippetProperties0.Front == 1)
                {
                    mpars.SnippetProperties0.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties0.Front == 0)
                {
                    mpars.SnippetProperties0.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties0.Enable = (SnippetEnable.EnabledForDecision);
                }

                // Snippet settings come back through a new Snippet object. Color and orientation
                // are cast to their enums, compression is copied, and sizes and positions are cast
                // to int. Millimeters is true only for a native 1.
                mpars.SnippetProperties0.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties0.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties0.Properties.Color;

                mpars.SnippetProperties0.SnippetPropertySettings.Compression = npars.SnippetProperties0.Properties.Compression;

                mpars.SnippetProperties0.SnippetPropertySettings.Height = (int)npars.SnippetProperties0.Properties.Height;

                if (npars.SnippetProperties0.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties0.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties0.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties0.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties0.Properties.Orientation;

                mpars.SnippetProperties0.SnippetPropertySettings.Width = (int)npars.SnippetProperties0.Properties.Width;

                mpars.SnippetProperties0.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties0.Properties.Xposition;

                mpars.SnippetProperties0.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties0.Properties.Yposition;


                mpars.SnippetProperties1.Enable = (SnippetEnable)npars.SnippetProperties1.Enable;

                if (npars.SnippetProperties1.Front == 1)
                {
                    mpars.SnippetProperties1.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties1.Front == 0)
                {
                    mpars.SnippetProperties1.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties1.Enable = (SnippetEnable.EnabledForDecision);
                }

                // Blocks 1 to 9 use the same conversions as block 0.
                mpars.SnippetProperties1.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties1.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties1.Properties.Color;

                mpars.SnippetProperties1.SnippetPropertySettings.Compression = npars.SnippetProperties1.Properties.Compression;

                mpars.SnippetProperties1.SnippetPropertySettings.Height = (int)npars.SnippetProperties1.Properties.Height;

                if (npars.SnippetProperties1.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties1.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties1.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties1.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties1.Properties.Orientation;

                mpars.SnippetProperties1.SnippetPropertySettings.Width = (int)npars.SnippetProperties1.Properties.Width;

                mpars.SnippetProperties1.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties1.Properties.Xposition;

                mpars.SnippetProperties1.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties1.Properties.Yposition;


                mpars.SnippetProperties2.Enable = (SnippetEnable)npars.SnippetProperties2.Enable;

                if (npars.SnippetProperties2.Front == 1)
                {
                    mpars.SnippetProperties2.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties2.Front == 0)
                {
                    mpars.SnippetProperties2.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties2.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties2.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties2.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties2.Properties.Color;

                mpars.SnippetProperties2.SnippetPropertySettings.Compression = npars.SnippetProperties2.Properties.Compression;

                mpars.SnippetProperties2.SnippetPropertySettings.Height = (int)npars.SnippetProperties2.Properties.Height;

                if (npars.SnippetProperties2.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties2.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties2.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties2.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties2.Properties.Orientation;

                mpars.SnippetProperties2.SnippetPropertySettings.Width = (int)npars.SnippetProperties2.Properties.Width;

                mpars.SnippetProperties2.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties2.Properties.Xposition;

                mpars.SnippetProperties2.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties2.Properties.Yposition;


                mpars.SnippetProperties3.Enable = (SnippetEnable)npars.SnippetProperties3.Enable;

                if (npars.SnippetProperties3.Front == 1)
                {
                    mpars.SnippetProperties3.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties3.Front == 0)
                {
                    mpars.SnippetProperties3.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties3.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties3.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties3.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties3.Properties.Color;

                mpars.SnippetProperties3.SnippetPropertySettings.Compression = npars.SnippetProperties3.Properties.Compression;

                mpars.SnippetProperties3.SnippetPropertySettings.Height = (int)npars.SnippetProperties3.Properties.Height;

                if (npars.SnippetProperties3.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties3.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties3.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties3.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties3.Properties.Orientation;

                mpars.SnippetProperties3.SnippetPropertySettings.Width = (int)npars.SnippetProperties3.Properties.Width;

                mpars.SnippetProperties3.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties3.Properties.Xposition;

                mpars.SnippetProperties3.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties3.Properties.Yposition;


                mpars.SnippetProperties4.Enable = (SnippetEnable)npars.SnippetProperties4.Enable;

                if (npars.SnippetProperties4.Front == 1)
                {
                    mpars.SnippetProperties4.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties4.Front == 0)
                {
                    mpars.SnippetProperties4.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties4.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties4.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties4.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties4.Properties.Color;

                mpars.SnippetProperties4.SnippetPropertySettings.Compression = npars.SnippetProperties4.Properties.Compression;

                mpars.SnippetProperties4.SnippetPropertySettings.Height = (int)npars.SnippetProperties4.Properties.Height;

                if (npars.SnippetProperties4.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties4.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties4.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties4.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties4.Properties.Orientation;

                mpars.SnippetProperties4.SnippetPropertySettings.Width = (int)npars.SnippetProperties4.Properties.Width;

                mpars.SnippetProperties4.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties4.Properties.Xposition;

                mpars.SnippetProperties4.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties4.Properties.Yposition;


                mpars.SnippetProperties5.Enable = (SnippetEnable)npars.SnippetProperties5.Enable;

                if (npars.SnippetProperties5.Front == 1)
                {
                    mpars.SnippetProperties5.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties5.Front == 0)
                {
                    mpars.SnippetProperties5.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties5.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties5.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties5.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties5.Properties.Color;

                mpars.SnippetProperties5.SnippetPropertySettings.Compression = npars.SnippetProperties5.Properties.Compression;

                mpars.SnippetProperties5.SnippetPropertySettings.Height = (int)npars.SnippetProperties5.Properties.Height;

                if (npars.SnippetProperties5.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties5.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties5.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties5.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties5.Properties.Orientation;

                mpars.SnippetProperties5.SnippetPropertySettings.Width = (int)npars.SnippetProperties5.Properties.Width;

                mpars.SnippetProperties5.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties5.Properties.Xposition;

                mpars.SnippetProperties5.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties5.Properties.Yposition;


                mpars.SnippetProperties6.Enable = (SnippetEnable)npars.SnippetProperties6.Enable;

                if (npars.SnippetProperties6.Front == 1)
                {
                    mpars.SnippetProperties6.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties6.Front == 0)
                {
                    mpars.SnippetProperties6.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties6.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties6.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties6.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties6.Properties.Color;

                mpars.SnippetProperties6.SnippetPropertySettings.Compression = npars.SnippetProperties6.Properties.Compression;

                mpars.SnippetProperties6.SnippetPropertySettings.Height = (int)npars.SnippetProperties6.Properties.Height;

                if (npars.SnippetProperties6.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties6.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties6.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties6.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties6.Properties.Orientation;

                mpars.SnippetProperties6.SnippetPropertySettings.Width = (int)npars.SnippetProperties6.Properties.Width;

                mpars.SnippetProperties6.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties6.Properties.Xposition;

                mpars.SnippetProperties6.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties6.Properties.Yposition;


                mpars.SnippetProperties7.Enable = (SnippetEnable)npars.SnippetProperties7.Enable;

                if (npars.SnippetProperties7.Front == 1)
                {
                    mpars.SnippetProperties7.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties7.Front == 0)
                {
                    mpars.SnippetProperties7.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties7.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties7.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties7.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties7.Properties.Color;

                mpars.SnippetProperties7.SnippetPropertySettings.Compression = npars.SnippetProperties7.Properties.Compression;

                mpars.SnippetProperties7.SnippetPropertySettings.Height = (int)npars.SnippetProperties7.Properties.Height;

                if (npars.SnippetProperties7.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties7.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties7.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties7.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties7.Properties.Orientation;

                mpars.SnippetProperties7.SnippetPropertySettings.Width = (int)npars.SnippetProperties7.Properties.Width;

                mpars.SnippetProperties7.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties7.Properties.Xposition;

                mpars.SnippetProperties7.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties7.Properties.Yposition;


                mpars.SnippetProperties8.Enable = (SnippetEnable)npars.SnippetProperties8.Enable;

                if (npars.SnippetProperties8.Front == 1)
                {
                    mpars.SnippetProperties8.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties8.Front == 0)
                {
                    mpars.SnippetProperties8.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties8.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties8.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties8.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties8.Properties.Color;

                mpars.SnippetProperties8.SnippetPropertySettings.Compression = npars.SnippetProperties8.Properties.Compression;

                mpars.SnippetProperties8.SnippetPropertySettings.Height = (int)npars.SnippetProperties8.Properties.Height;

                if (npars.SnippetProperties8.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties8.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties8.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties8.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties8.Properties.Orientation;

                mpars.SnippetProperties8.SnippetPropertySettings.Width = (int)npars.SnippetProperties8.Properties.Width;

                mpars.SnippetProperties8.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties8.Properties.Xposition;

                mpars.SnippetProperties8.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties8.Properties.Yposition;


                mpars.SnippetProperties9.Enable = (SnippetEnable)npars.SnippetProperties9.Enable;

                if (npars.SnippetProperties9.Front == 1)
                {
                    mpars.SnippetProperties9.Enable = (SnippetEnable.Enabled);
                }
                else if (npars.SnippetProperties9.Front == 0)
                {
                    mpars.SnippetProperties9.Enable = (SnippetEnable.Disabled);
                }
                else
                {
                    mpars.SnippetProperties9.Enable = (SnippetEnable.EnabledForDecision);
                }

                mpars.SnippetProperties9.SnippetPropertySettings = new Snippet();
                mpars.SnippetProperties9.SnippetPropertySettings.Color = (SnippetColor)npars.SnippetProperties9.Properties.Color;

                mpars.SnippetProperties9.SnippetPropertySettings.Compression = npars.SnippetProperties9.Properties.Compression;

                mpars.SnippetProperties9.SnippetPropertySettings.Height = (int)npars.SnippetProperties9.Properties.Height;

                if (npars.SnippetProperties9.Properties.Millimeters == 1)
                {
                    mpars.SnippetProperties9.SnippetPropertySettings.Millimeters = true;
                }
                else
                {
                    mpars.SnippetProperties9.SnippetPropertySettings.Millimeters = false;
                }

                mpars.SnippetProperties9.SnippetPropertySettings.Orientation = (SnippetOrientation)npars.SnippetProperties9.Properties.Orientation;

                mpars.SnippetProperties9.SnippetPropertySettings.Width = (int)npars.SnippetProperties9.Properties.Width;

                mpars.SnippetProperties9.SnippetPropertySettings.Xposition = (int)npars.SnippetProperties9.Properties.Xposition;

                mpars.SnippetProperties9.SnippetPropertySettings.Yposition = (int)npars.SnippetProperties9.Properties.Yposition;
            }
            else
            {
                // Failure is reported only through the null return. No exception is thrown and no
                // error is logged here.
                mpars = null;
            }

            return mpars;
        }

        /// <summary>
        /// Set the engine to be used by the device.
        /// </summary>
        /// <returns>VAPI error code, kVApiErrorHardware if engine is not loaded.</returns>
        public VApiErrorCode VxApiVApiSetDeviceEngine(DeviceEngine engine)
        {
            // The DeviceEngine value is sent as its number, and the native int result is cast to
            // VApiErrorCode with no range check.
            int result = nativeMethods.VApiSetDeviceEngine((int)engine);

            return (VApiErrorCode)result;
        }

        /// <summary>
        /// Initializes the device software driver.
        /// </summary>
        /// <param name="serialNumber">Device serial number from the carrier sheet.</param>
        /// <param name="deviceId">ID number of the device.</param>
        /// <returns>Handle of the physical device instance, 0 if initialization failed.</returns>
        public int VxApiStartup(String serialNumber, int deviceId)
        {
            // The new delegate is stored in the handler field before its pointer is taken, so it
            // stays reachable for as long as this object holds it. Each call replaces the field
            // with a fresh delegate.
            handler = new SorterMessages(SorterMessagesCallback);
            // The serial number, the callback pointer and the device ID go to the native StartUp.
            // Its return value is kept in activehandle and also returned.
            activehandle = nativeMethods.StartUp(serialNumber, Marshal.GetFunctionPointerForDelegate(handler), deviceId);

            return activehandle;
        }

        /// <summary>
        /// Stops all communication with the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device to shutdown.</param>
        /// <returns>Nonzero on successful shutdown, zero on error.</returns>
        public int VxApiShutDown(int DeviceID)
        {
            // Returns the native result as is. The handler delegate and activehandle keep the
            // values VxApiStartup left in them.
            int result = nativeMethods.ShutDown(DeviceID);

            return (int)result;
        }

        /// <summary>
        /// Free access to the native library.
        /// </summary>
        /// <returns>TRUE if successful, FALSE on error or if FreeLibrary does not succeed.</returns>
        public Boolean VxApiFreeLibrary()
        {
            // Returns the result of the native wrapper's FreeVApiLibrary directly, with no other
            // cleanup in this class.
            return nativeMethods.FreeVApiLibrary();
        }

        /// <summary>
        /// Sends Online message to the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero if successful, nonzero on error.</returns>
        public int VxApiOnline(int DeviceID)
        {
            // Passes the device ID to the native OnLine call and returns its result unchanged.
            int result = nativeMethods.OnLine(DeviceID);

            return (int)result;
        }

        /// <summary>
        /// Begin starting to feed documents.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero if successful, nonzero on error.</returns>
        public int VxApiStartFeeding(int DeviceID)
        {
            // Passes the device ID to the native StartFeeding call and returns its result
            // unchanged.
            int result = nativeMethods.StartFeeding(DeviceID);

            return (int)result;
        }

        /// <summary>
        /// Stops feeding documents.  May block up to the time specified in the device's configuration file.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero if successful, nonzero on error.</returns>
        public int VxApiStopFeeding(int DeviceID)
        {
            // Passes the device ID to the native StopFeeding call. This thread waits for as long
            // as that call takes.
            int result = nativeMethods.StopFeeding(DeviceID);

            return (int)result;
        }

        /// <summary>
        /// Sends an item to an output pocket.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="docid">ID number of the item to be redirected.</param>
        /// <param name="pocket">Pocket number to send the item.</param>
        /// <returns>Zero on success, nonzero on error.</returns>
        public int VxApiSetPocket(int DeviceID, int docid, int pocket)
        {
            // The document ID and the pocket number go to the native SetPocket unchanged. Its
            // result is returned without interpretation.
            int result = nativeMethods.SetPocket(DeviceID, docid, pocket);

            return (int)result;
        }

        /// <summary>
        /// Retrieves the MICR codeline for the item.  
        /// You will receive a MICR available event and then use the document ID passed therein to retrieve the MICR data.
        /// </summary>
        /// <returns>Returns codeline upon success, empty string if use fails.</returns>
        public string VxApiGetMicrCodeline(int DeviceID)
        {
            // Builds a string of 255 spaces, so StringToHGlobalAnsi allocates a 256-byte block:
            // 255 characters plus the terminator. The native side writes into that block, and 255
            // is passed as its usable length.
            string codeline = "";
            codeline = codeline.PadLeft(255, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(codeline);

            int structresult = nativeMethods.GetMicrCodeline(DeviceID, result, 255);
            // The block is read back, up to its first zero byte, only on success. On failure the
            // method returns the 255 spaces it started with.
            if (structresult == functionsuccess)
            {
                codeline = Marshal.PtrToStringAnsi(result);
            }

            return codeline;
        }

        /// <summary>
        /// Retrieves comprehensive MICR data.
        /// You will receive a MICR available event and then use the document ID passed therein to retrieve the MICR data.
        /// </summary>
        /// <param name="MicrRejectCount">Number of MICR rejects due to noise.</param>
        /// <param name="OcrRejectsFixed">Number of OCR rejects that were fixed.</param>
        /// <param name="MicrWaveformLevel">Indicates if the MICR is dropping out.</param>
        /// <returns>Returns codeline upon success, empty string if use fails.</returns>
        public string VxApiGetMicrCodeline(int DeviceID, ref int MicrRejectCount, ref int OcrRejectsFixed, ref int MicrWaveformLevel)
        {
            string codeline = "";
            codeline = codeline.PadLeft(255, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(codeline);

            // Uses the same buffer scheme as the one-argument overload. The three ref counters are
            // handed to the native call, which can write to them. Their values are not reset here
            // when the call fails.
            int structresult = nativeMethods.GetMicrCodelineEx(DeviceID, result, 255, ref MicrRejectCount, ref OcrRejectsFixed, ref MicrWaveformLevel);

            if (structresult == functionsuccess)
            {
                codeline = Marshal.PtrToStringAnsi(result);
            }

            return codeline;
        }

        /// <summary>
        /// Retrieves the release string for the API that this control is wrapping.
        /// </summary>
        /// <returns>Release string.</returns>
        public string VxApiGetApiRelease()
        {
            // 256 spaces give a 257-byte block, with 256 passed as its length. On failure the
            // caller gets the 256 spaces.
            string release = "";
            release = release.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(release);

            int structresult = nativeMethods.GetApiRelease(result, 256);
            if (structresult == functionsuccess)
            {
                release = Marshal.PtrToStringAnsi(result);
            }

            return release;
        }

        /// <summary>
        /// Retrieve the release string for the engine in use by the device.
        /// </summary>
        /// <param name="devicetype">Device type enum value.</param>
        /// <returns>Engine version string.</returns>
        public string VxApiGetEngineApiRelease(DeviceType devicetype)
        {
            string release = "";
            // This getter uses 250 characters instead of 255. The devicetype enum is sent as its
            // number.
            release = release.PadLeft(250, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(release);

            int structresult = nativeMethods.GetEngineApiRelease((int)devicetype, result, 250);
            if (structresult == functionsuccess)
            {
                release = Marshal.PtrToStringAnsi(result);
            }

            return release;
        }

        /// <summary>
        /// Retrieve the release string for the driver controlling the device.
        /// </summary>
        /// <returns>Version string.</returns>
        public string VxApiGetDriverRelease()
        {
            string release = "";
            release = release.PadLeft(255, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(release);

            // Same 255-character buffer scheme. On failure the caller gets 255 spaces.
            int structresult = nativeMethods.GetDriverRelease(result, 255);
            if (structresult == functionsuccess)
            {
                release = Marshal.PtrToStringAnsi(result);
            }

            return release;
        }

        /// <summary>
        /// Retrieve the FW version that is installed on the device at the moment.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>FW version string.</returns>
        public string VxApiGetFwVersion(int DeviceID)
        {
            string release = "";
            release = release.PadLeft(255, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(release);

            // Same 255-character buffer scheme, keyed by device ID. On failure the caller gets 255
            // spaces.
            int structresult = nativeMethods.GetFwVersion(DeviceID, result, 255);
            if (structresult == functionsuccess)
            {
                release = Marshal.PtrToStringAnsi(result);
            }

            return release;
        }

        /// <summary>
        /// Retrieve the last API error.
        /// </summary>
        /// <returns>Error code.</returns>
        public ApiErrorCode VxApiGetApiError()
        {
            // error starts at -1. The value returned is whatever error holds after the call, so if
            // the native side writes nothing the caller gets -1 cast to ApiErrorCode.
            int error = -1;
            int result = nativeMethods.GetApiError(ref error);

            return (ApiErrorCode)error;
        }

        /// <summary>
        /// Retrieve the last API error string associated with the error code.
        /// </summary>
        /// <returns>Error string.</returns>
        public string VxApiGetApiErrorString()
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(error);

            // 256-character buffer, read back only on success.
            int structresult = nativeMethods.GetApiErrorString(result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Retrieves the last engine error code.
        /// </summary>
        /// <param name="devicetype">Device type enum value.</param>
        /// <returns>Error code.</returns>
        public ApiErrorCode VxApiGetEngineApiError(DeviceType devicetype)
        {
            // Same -1 starting value as VxApiGetApiError, with the device type sent as its number.
            int error = -1;
            int result = nativeMethods.GetEngineApiError((int)devicetype, ref error);

            return (ApiErrorCode)error;
        }

        /// <summary>
        /// Retrieves the last engine error in textual format.
        /// </summary>
        /// <param name="devicetype">Device type enum value.</param>
        /// <returns>Error string.</returns>
        public string VxApiGetEngineApiErrorString(DeviceType devicetype)
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(error);

            // 256-character buffer for the engine error text, with the device type sent as its
            // number.
            int structresult = nativeMethods.GetEngineApiErrorString((int)devicetype, result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Get the last driver-level error code for the device.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Error code.</returns>
        public UsbErrorCode VxApiGetUsbError(int DeviceID)
        {
            int error = -1;
            // -1 starting value. Whatever the native side leaves in error is cast to UsbErrorCode.
            int result = nativeMethods.GetUsbError(DeviceID, ref error);

            return (UsbErrorCode)error;
        }

        /// <summary>
        /// Get the last driver-level error in textual format.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Error string.</returns>
        public string VxApiGetUsbErrorString(int DeviceID)
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(error);

            // 256-character buffer, read back only on success.
            int structresult = nativeMethods.GetUsbErrorString(DeviceID, result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Get the last device-level error code from the device.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Error code.</returns>
        public DeviceErrorCode VxApiGetDeviceError(int DeviceID)
        {
            int error = -1;
            // -1 starting value. Whatever the native side leaves in error is cast to
            // DeviceErrorCode.
            int result = nativeMethods.GetDeviceError(DeviceID, ref error);

            return (DeviceErrorCode)error;
        }

        /// <summary>
        /// Get the last device-level error string associated with the error code.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Error string.</returns>
        public string VxApiGetDeviceErrorString(int DeviceID)
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(error);

            // 256-character buffer, read back only on success.
            int structresult = nativeMethods.GetDeviceErrorString(DeviceID, result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Get the last sorter exception error code from the device.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Error code.</returns>
        public SorterErrorCode VxApiGetSorterError(int DeviceID)
        {
            int error = -1;
            // -1 starting value. Whatever the native side leaves in error is cast to
            // SorterErrorCode.
            int result = nativeMethods.GetSorterError(DeviceID, ref error);

            return (SorterErrorCode)error;
        }

        /// <summary>
        /// Get the last sorter exception error string associated with the error code.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Error string.</returns>
        public string VxApiGetSorterErrorString(int DeviceID)
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAuto(error);

            int structresult = nativeMethods.GetSorterErrorString(DeviceID, result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Set a new operational speed for the device. If you set the speed while feeding it will take effect in about 2 seconds.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <param name="dpm">Document per minute rating to use.</param>
        /// <returns>Zero if successful, nonzero on error.</returns>
        public int VxApiSetMaxDPM(int DeviceID, DpmValue dpm)
        {
            // The DpmValue is sent as its number, and the native result is returned unchanged.
            int result = nativeMethods.SetMaxDPM(DeviceID, (int)dpm);

            return result;
        }

        /// <summary>
        /// Retrieve the set maximum operational speed for the device.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>DpmValue.</returns>
        public DpmValue VxApiGetMaxDPM(int DeviceID)
        {
            // Same -1 starting value as the error getters. If nothing is written, the result is -1
            // cast to DpmValue.
            int dpmval = -1;
            int result = nativeMethods.GetMaxDPM(DeviceID, ref dpmval);

            return (DpmValue)dpmval;
        }

        /// <summary>
        /// Get the serial number from the device.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Serial number string.</returns>
        public string VxApiGetSerialNumber(int DeviceID)
        {
            string serialnum = "";
            // 255-character buffer. On failure the caller gets 255 spaces instead of a serial
            // number.
            serialnum = serialnum.PadLeft(255, ' ');
            IntPtr serial = Marshal.StringToHGlobalAnsi(serialnum);

            int structresult = nativeMethods.GetSerialNumber(DeviceID, serial, 255);
            if (structresult == functionsuccess)
            {
                serialnum = Marshal.PtrToStringAnsi(serial);
            }

            return serialnum;
        }

        /// <summary>
        /// Get the state of the device, files or batch.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Device state.</returns>
        public DeviceState VxApiGetDeviceState(int DeviceID)
        {
            // -1 starting value. Whatever the native side leaves in deviceState is cast to
            // DeviceState.
            int deviceState = -1;
            int result = nativeMethods.GetDeviceState(DeviceID, ref deviceState);

            return (DeviceState)deviceState;
        }

        /// <summary>
        /// Retrieve the textual representation of the device status.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Device state string.</returns>
        public string VxApiGetDeviceStateString(int DeviceID)
        {
            string state = "";
            state = state.PadLeft(256, ' ');
            // 256-character buffer, read back only on success.
            IntPtr result = Marshal.StringToHGlobalAnsi(state);

            int structresult = nativeMethods.GetDeviceStateString(DeviceID, result, 256);

            if (structresult == functionsuccess)
            {
                state = Marshal.PtrToStringAnsi(result);
            }

            return (string)state;
        }

        /// <summary>
        /// Send the global parameter list down to the device when you have changed the parameter list.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero upon success, nonzero on error.</returns>
        public int VxApiChangeParameters(int DeviceID)
        {
            // Passes the device ID to the native ChangeParameters call and returns its result
            // unchanged.
            int result = nativeMethods.ChangeParameters(DeviceID);

            return result;
        }

        /// <summary>
        /// Set a sorter parameter for the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="parameter">Parameter to set.</param>
        /// <param name="parametervalue">Parameter value.</param>
        /// <returns>Result code of the native call.</returns>
        public int VxApiSetSorterParameter(int DeviceID, SorterParameter parameter, SorterParameterValue parametervalue)
        {
            // Both enums are sent as their numbers, and the native result is returned unchanged.
            int result = nativeMethods.SetSorterParameter(DeviceID, (int)parameter, (int)parametervalue);

            return result;
        }

        /// <summary>
        /// Get a sorter parameter setting for the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="parameterin">Parameter enum.</param>
        /// <returns>Parameter structure.</returns>
        public AParameter VxApiGetSorterParameter(int DeviceID, SorterParameter parameterin)
        {
            // The managed result starts with zeros and empty strings, and these remain when the
            // native call fails. A failure therefore looks like a parameter with all-zero limits
            // and no description.
            AParameter mpar = new AParameter();
            mpar.Default = 0;
            mpar.Description = "";
            mpar.Max = 0;
            mpar.Min = 0;
            mpar.Unit = "";
            mpar.Value = 0;

            NativeAParameter npar = new NativeAParameter();
            // NativeAParameter is copied into a fresh unmanaged block for the native side to fill.
            // It is copied back into managed form only after the call succeeds.
            IntPtr tempptr = Marshal.AllocHGlobal(Marshal.SizeOf(npar));
            Marshal.StructureToPtr(npar, tempptr, true);
            int result = nativeMethods.GetSorterParameter(DeviceID, (int)parameterin, tempptr);
            if (result == functionsuccess)
            {
                npar = (NativeAParameter)Marshal.PtrToStructure(tempptr, typeof(NativeAParameter));
                mpar.Default = npar.Default;
                mpar.Description = npar.Description;
                mpar.Max = npar.Max;
                mpar.Min = npar.Min;
                mpar.Unit = npar.Unit;
                mpar.Value = npar.Value;
            }

            return mpar;
        }

        /// <summary>
        /// Free the pocket track when V-API is tracking it.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="pocket">Pocket to free.</param>
        /// <returns>Zero upon success, nonzero on error.</returns>
        public int VxApiFreeTrack(int DeviceID, int pocket)
        {
            // The pocket number is passed unchanged, and the native result is returned.
            int result = nativeMethods.FreeTrack(DeviceID, pocket);

            return result;
        }

        /// <summary>
        /// Get the document length from the MICR check stripe.
        /// For some checks this may not be available until the entire codeline has been read.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="docid">ID number of document for which length is to be found.</param>
        /// <returns>0 until the length is available, the actual document length once it is available.</returns>
        public int VxApiGetDocumentLength(int DeviceID, int docid)
        {
            // doclength starts at 0, and 0 also means the length is not yet known. A failed call
            // and a length that is not yet available both return 0.
            int doclength = 0;
            int result = nativeMethods.GetDocumentLength(DeviceID, docid, ref doclength);

            return doclength;
        }

        /// <summary>
        /// Retrieve the OCR codeline from an image of a check.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="imageaddress">Address of the image from which to extract the codeline.</param>
        /// <param name="ocrfont">OCR font enum value to use in the extraction.</param>
        /// <param name="rejecthreshold">OCR reject threshold.</param>
        /// <returns>OCR codeline.</returns>
        public string VxApiGetOCRCodeline(int DeviceID, int imageaddress, OcrEnumEngine1Font ocrfont, OcrRejectThreshold rejecthreshold)
        {
            string codeline = "";
            codeline = codeline.PadLeft(255, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(codeline);

            // imageaddress is an int converted to IntPtr. The font and threshold enums go as their
            // numbers, and the output uses a 255-character buffer read back only on success.
            int structresult = nativeMethods.GetOCRCodeline(DeviceID, (IntPtr)imageaddress, result, 255, (int)ocrfont, (int)rejecthreshold);
            if (structresult == functionsuccess)
            {
                codeline = Marshal.PtrToStringAnsi(result);
            }

            return codeline;
        }

        /// <summary>
        /// Set the number of cross-stream reference lines of the duplicate print.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="lines">Number of reference lines.</param>
        /// <returns>Zero if successful, nonzero on error.</returns>
        public int VxApiSetAGPLines(int DeviceID, AgpLines lines)
        {
            // The AgpLines value is sent as its number.
            int result = nativeMethods.SetAGPLines(DeviceID, (int)lines);

            return result;
        }

        /// <summary>
        /// Set the maximum number of items that will be consecutively fed while feeding.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="limit">Maximum number of documents to feed.</param>
        /// <returns>Zero on success, nonzero on error.</returns>
        public int VxApiSetFeederLimit(int DeviceID, FeederLimit limit)
        {
            // The FeederLimit value is sent as its number.
            int result = nativeMethods.SetFeederLimit(DeviceID, (int)limit);

            return result;
        }

        /// <summary>
        /// Sets the time the sorter engine will wait for a document to be removed before draining the pocket.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero on success, nonzero on error.</returns>
        public int VxApiSetHandDropDly(int DeviceID, int delay)
        {
            // The delay is passed as given, with no range check here.
            int result = nativeMethods.SetHandDropDly(DeviceID, delay);

            return result;
        }

        /// <summary>
        /// Command unsupported.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero.</returns>
        public int VxApiRs232SetBaud(int DeviceID, int baudrate)
        {
            return 0;
        }

        /// <summary>
        /// Command unsupported.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>-1.</returns>
        public int VxApiRs232GetLen(int DeviceID)
        {
            int length = -1;

            return length;
        }

        /// <summary>
        /// Retrieves the number of payment ink drops actually printed on the document.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Drops counter.</returns>
        public Int64 VxApiReadPrinterDropsCounter(int DeviceID)
        {
            // drops starts at -1, so -1 comes back if the native side writes nothing.
            long drops = -1;
            int result = nativeMethods.ReadPrinterDropsCounter(DeviceID, ref drops);

            return drops;
        }

        /// <summary>
        /// Resets the number of payment ink drops on the device.  This is persistent, as it stored on the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero on success, nonzero on error.</returns>
        public int VxApiResetPrinterDropsCounter(int DeviceID)
        {
            // Passes the device ID to the native reset call and returns its result unchanged.
            int result = nativeMethods.ResetPrinterDropsCounter(DeviceID);

            return result;
        }

        /// <summary>
        /// Retrieves the number of accumulators on the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Accumulator count.</returns>
        public int VxApiGetAvailablePockets(int DeviceID)
        {
            // pockets starts at -1, so -1 comes back if the native side writes nothing.
            int pockets = -1;
            int result = nativeMethods.GetAvailablePockets(DeviceID, ref pockets);

            return pockets;
        }

        /// <summary>
        /// Sets the number of accumulators to use on the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="pocket">Maximum number of pockets to use.</param>
        /// <returns>Zero on success, nonzero on error.</returns>
        public int VxApiSetMaxPocket(int DeviceID, int pocket)
        {
            // The pocket count is passed unchanged.
            int result = nativeMethods.SetMaxPocket(DeviceID, (int)pocket);

            return result;
        }

        /// <summary>
        /// Retrieves a boolean that effectively says whether documents are left in the device to process.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>TRUE if feeder is empty, FALSE otherwise.</returns>
        public Boolean VxApiIsFeederEmpty(int DeviceID)
        {
            // The branches return the native answer unchanged: true stays true and false stays
            // false.
            Boolean result = nativeMethods.IsFeederEmpty(DeviceID);

            if (result == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the pocket track is occupied by a currently active document.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Result of the native track check.</returns>
        public Boolean VxApiIsTrackFree(int DeviceID)
        {
            // Returns the native answer unchanged.
            Boolean result = nativeMethods.IsTrackFree(DeviceID);

            return result;
        }

        /// <summary>
        /// Retrieve the version number of the library.
        /// </summary>
        /// <returns>Version number.</returns>
        public string VxApiVApiGetVersion()
        {
            string release = "";
            release = release.PadLeft(255, ' ');
            // 255-character buffer for the library version, read back only on success.
            IntPtr result = Marshal.StringToHGlobalAnsi(release);

            int structresult = nativeMethods.VApiGetVersion(result, 255);
            if (structresult == functionsuccess)
            {
                release = Marshal.PtrToStringAnsi(result);
            }

            return (string)release;
        }

        /// <summary>
        /// Retrieve the last API error.
        /// </summary>
        /// <returns>VAPI error code.</returns>
        public VApiErrorCode VxApiVApiGetError()
        {
            // Returns the native error number cast to VApiErrorCode with no range check.
            int result = nativeMethods.VApiGetError();

            return (VApiErrorCode)result;
        }

        /// <summary>
        /// Retrieve the last API error string associated with the error code.
        /// </summary>
        /// <param name="errorcode">Error code.</param>
        /// <returns>Error string.</returns>
        public string VxApiVApiGetErrorString(int errorcode)
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(error);

            // Takes an error code and fills a 256-character buffer. The text is read back only on
            // success, as in VxApiVApiGetErrorStringFromCode, which calls a different native
            // function.
            int structresult = nativeMethods.VApiGetErrorString(errorcode, result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Retrieve the API error string for the given error code.
        /// </summary>
        /// <param name="errorcode">Error code.</param>
        /// <returns>Error string.</returns>
        public string VxApiVApiGetErrorStringFromCode(int errorcode)
        {
            string error = "";
            error = error.PadLeft(256, ' ');
            IntPtr result = Marshal.StringToHGlobalAnsi(error);

            // Same scheme as VxApiVApiGetErrorString, but calls the native
            // VApiGetErrorStringFromCode.
            int structresult = nativeMethods.VApiGetErrorStringFromCode(errorcode, result, 256);
            if (structresult == functionsuccess)
            {
                error = Marshal.PtrToStringAnsi(result);
            }

            return error;
        }

        /// <summary>
        /// Retrieve the sorter personality variant of the document.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="docid">ID for which to find the personality variant.</param>
        /// <returns>Personality enum.</returns>
        public DocumentType VxApiGetDocumentType(int DeviceID, int docid)
        {
            // doctype starts at 0, so a call that writes nothing returns the value 0 cast to
            // DocumentType.
            int doctype = 0;
            int result = nativeMethods.GetDocumentType(DeviceID, docid, ref doctype);

            return (DocumentType)doctype;
        }

        /// <summary>
        /// Retrive encrypted hexadecimal string from the device containing the track data.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Variable length secured mag card data string.</returns>
        public string VxApiGetMagCardResult(int DeviceID)
        {
            string resultstring = "";
            resultstring = resultstring.PadLeft(256, ' ');
            // 256-character buffer. The result holds whatever text the native call writes, or 256
            // spaces on failure.
            IntPtr result = Marshal.StringToHGlobalAnsi(resultstring);

            int structresult = nativeMethods.GetMagCardResult(DeviceID, result, 256);
            if (structresult == functionsuccess)
            {
                resultstring = Marshal.PtrToStringAnsi(result);
            }

            return resultstring;
        }

        /// <summary>
        /// Enable the franking unit at specific position on the given edge.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="alignment">The edge where franking will start.</param>
        /// <param name="startposition">The franking offset from the given edge mesured from the leading corner of the document mesured in mm.</param>
        /// <returns>Zero upon success, nonzero on error.</returns>
        public int VxApiEnableFranking(int DeviceID, EdgeAlignment alignment, int startposition)
        {
            // The alignment enum goes as its number, and startposition is passed as given.
            int result = nativeMethods.EnableFranking(DeviceID, (int)alignment, startposition);

            return (int)result;
        }

        /// <summary>
        /// Reads an indefinite  historical counter from the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="type">Counter type.</param>
        /// <returns>Counter value.</returns>
        public Int64 VxApiGetHistoricalCounter(int DeviceID, CounterType type)
        {
            // 64-bit counter with a -1 starting value, so -1 comes back if nothing is written.
            long result = -1;
            int structresult = nativeMethods.GetHistoricalCounter(DeviceID, (int)type, ref result);

            return result;
        }

        /// <summary>
        /// Resets an indefinite historical counter from the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="type">Counter type.</param>
        /// <returns>Count of the counter after the reset.</returns>
        public int VxApiResetHistoricalCounter(int DeviceID, CounterType type)
        {
            // The counter type is sent as its number, and the native return is passed back as is.
            int result = nativeMethods.ResetHistoricalCounter(DeviceID, (int)type);

            return result;
        }



        /// <summary>
        /// Disables the downstream image.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="docid">ID number of the document to be altered.</param>
        /// <returns>Result code of the native call.</returns>
        public int VxApiDisableDownStreamImage(int DeviceID, int docid)
        {
            // The document ID is passed unchanged, and the native result is returned.
            int result = nativeMethods.DisableDownstreamImage(DeviceID, docid);

            return result;
        }

        /// <summary>
        /// Check whether there was a double feeding.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>true if there was a double feeding, false otherwise.</returns>
        public Boolean VxApiGetDoubleFeedingResult(int DeviceID, int docid)
        {
            // The native result of 0, equal to functionsuccess, is read as "double feed happened".
            // Any other value, or a failed call, returns false.
            int result = -1;
            int structresult = nativeMethods.GetDoubleFeedingResult(DeviceID, docid, ref result);
            if (structresult == functionsuccess)
            {
                if (result == functionsuccess)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Set the feeding mode of the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="feedingmode">Feeding mode to use.</param>
        /// <returns>Result code of the native call.</returns>
        public int VxApiSetFeedingMode(int DeviceID, VisionSFeedingMode feedingmode)
        {
            // The feeding mode is sent as its number.
            int result = nativeMethods.SetFeedingMode(DeviceID, (int)feedingmode);

            return result;
        }

        /// <summary>
        /// Sets the gamma and brightness numbers from the device.  This must be done while the device is online.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="contrast">Contrast value.</param>
        /// <param name="brightness">Brightness value.</param>
        /// <param name="front">Specifies what image should be adjusted.</param>
        /// <returns>Zero upon failure.</returns>
        public int VxApiSetImageAdjustment(int DeviceID, int contrast, int brightness, Boolean front)
        {
            // The boolean becomes 1 for front and 0 otherwise, because the native call takes an
            // int.
            int frontint = 0;
            if (front)
            {
                frontint = 1;
            }
            else
            {
                frontint = 0;
            }

            int result = nativeMethods.SetImageAdjustment(DeviceID, contrast, brightness, frontint);

            return result;
        }

        /// <summary>
        /// Get cummulated properties of the devices connected to the currently active USB port.
        /// </summary>
        /// <param name="DeviceID">DeviceID of the device returned by the login event.</param>
        /// <returns>Device properties, null on error.</returns>
        public Devices VxApiGetIDCardDescription(int DeviceID)
        {
            // devices is returned filled on success and replaced by null on failure, so callers
            // must check before use.
            Devices devices = new Devices();
            NativeDevices ndevices = new NativeDevices();

            string description = "";
            description = description.PadLeft(255, ' ');
            IntPtr descriptionptr = Marshal.StringToHGlobalAnsi(description);

            int descriptionlength = 255;

            // descriptionptr and descriptionlength are passed by reference, so the native side may
            // change them. The description is then read from whatever address descriptionptr holds
            // after the call.
            int structresult = nativeMethods.GetIDCardDescription(DeviceID, ref descriptionptr, ref descriptionlength, ref ndevices);
            if (structresult == functionsuccess)
            {
                devices.Description = Marshal.PtrToStringAnsi(descriptionptr);

                devices.FeederLimit = (FeederLimit)ndevices.FeederLimit;

                // Each capability flag follows the same rule: only a native 1 becomes true.
                if (ndevices.ImageFront == 1)
                {
                    devices.ImageFront = true;
                }
                else
                {
                    devices.ImageFront = false;
                }

                if (ndevices.ImageFrontClr == 1)
                {
                    devices.ImageFrontClr = true;
                }
                else
                {
                    devices.ImageFrontClr = false;
                }

                if (ndevices.ImageFrontDropOut == 1)
                {
                    devices.ImageFrontDropOut = true;
                }
                else
                {
                    devices.ImageFrontDropOut = false;
                }

                if (ndevices.ImageRear == 1)
                {
                    devices.ImageRear = true;
                }
                else
                {
                    devices.ImageRear = false;
                }

                if (ndevices.ImageRearClr == 1)
                {
                    devices.ImageRearClr = true;
                }
                else
                {
                    devices.ImageRearClr = false;
                }

                if (ndevices.ImageRearDropOut == 1)
                {
                    devices.ImageRearDropOut = true;
                }
                else
                {
                    devices.ImageRearDropOut = false;
                }

                if (ndevices.Inkjet == 1)
                {
                    devices.Inkjet = true;
                }
                else
                {
                    devices.Inkjet = false;
                }

                if (ndevices.InkjetGraphic == 1)
                {
                    devices.InkjetGraphic = true;
                }
                else
                {
                    devices.InkjetGraphic = false;
                }

                // InkjetLines and SerialNumber are copied without conversion. FeederLimit and
                // MaxDPM are cast to their enums.
                devices.InkjetLines = ndevices.InkjetLines;

                if (ndevices.InkjetMultiline == 1)
                {
                    devices.InkjetMultiline = true;
                }
                else
                {
                    devices.InkjetMultiline = false;
                }

                devices.MaxDpm = (DpmValue)ndevices.MaxDPM;

                if (ndevices.MicrAUTO == 1)
                {
                    devices.MicrAuto = true;
                }
                else
                {
                    devices.MicrAuto = false;
                }

                if (ndevices.MicrCMC7 == 1)
                {
                    devices.MicrCmc7 = true;
                }
                else
                {
                    devices.MicrCmc7 = false;
                }

                if (ndevices.MicrE13B == 1)
                {
                    devices.MicrE13b = true;
                }
                else
                {
                    devices.MicrE13b = false;
                }

                if (ndevices.OcrAB == 1)
                {
                    devices.OcrAB = true;
                }
                else
                {
                    devices.OcrAB = false;
                }

                if (ndevices.OcrBarcode1D == 1)
                {
                    devices.OcrBarcode1D = true;
                }
                else
                {
                    devices.OcrBarcode1D = false;
                }

                if (ndevices.OcrBarcode2D == 1)
                {
                    devices.OcrBarcode2D = true;
                }
                else
                {
                    devices.OcrBarcode2D = false;
                }

                if (ndevices.OcrMicr == 1)
                {
                    devices.OcrMicr = true;
                }
                else
                {
                    devices.OcrMicr = false;
                }

                devices.SerialNumber = ndevices.SerialNumber;
            }
            else
            {
                devices = null;
            }

            return devices;
        }

        /// <summary>
        /// Free the images struct buffers that the API provides upon an ImagesReady event.
        /// </summary>
        /// <param name="imagestruct">The struct to free.</param>
        /// <returns>Zero.</returns>
        public int VxApiFreeImagesBuffer(ImagesStruct imagestruct)
        {
            // Clears the four managed image arrays so they can be collected once nothing else
            // refers to them. For images from events 7 and 13, the native block was already freed
            // in OnMsgSorterApi before the event was raised, so nothing native is released here.
            imagestruct.SetFrontImage1(null);
            imagestruct.SetFrontImage2(null);
            imagestruct.SetRearImage1(null);
            imagestruct.SetRearImage2(null);

            imagestruct = null;

            return 0;
        }

        /// <summary>
        /// Frees the snippet image buffer.
        /// </summary>
        /// <param name="imagestruct">SnippetImagesStruct structure.</param>
        /// <returns>One.</returns>
        public int VxApiFreeSnippetBuffer(SnippetImagesStruct imagestruct)
        {
            return 1;
        }

        /// <summary>
        /// Retrieves a list of the available devices on the current platform.
        /// </summary>
        /// <returns>A structure containing the device information.</returns>
        public NativeDeviceList VxApiVApiGetDeviceList()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            // Builds a list with eight device slots and copies it into an unmanaged block. 8 is
            // passed as the capacity, and devicenumber receives the count the native side reports.
            NativeDeviceList intlist = new NativeDeviceList();
            intlist.devices = new NativeDevice[8];
            for (int i = 0; i < intlist.devices.Length; i++)
            {
                intlist.devices[i] = new NativeDevice();
            }

            IntPtr inttemp = Marshal.AllocHGlobal(Marshal.SizeOf(intlist));
            Marshal.StructureToPtr(intlist, inttemp, true);
            int devicenumber = 0;
            int returned = nativeMethods.VApiGetDeviceList(inttemp, 8, ref devicenumber);
            // The filled block is copied back only when the native side returns 0. Otherwise the
            // blank eight-slot list is returned.
            if (returned == 0)
            {
                intlist = (NativeDeviceList)Marshal.PtrToStructure(inttemp, typeof(NativeDeviceList));
            }

            return intlist;
        }

        /// <summary>
        /// Sets the Engine (VisionX or Visid) that is going to be loaded.
        /// </summary>
        /// <param name="serialnumber">Serial number of the device to be selected.</param>
        /// <param name="devicetype">Type of device obtained from the device list.</param>
        /// <returns>Result code of the native call.</returns>
        public int VxApiVApiSelectDevice(string serialnumber, int devicetype)
        {
            // The serial number goes to native code as an ANSI copy in unmanaged memory, together
            // with the device type.
            IntPtr sn = Marshal.StringToHGlobalAnsi(serialnumber);

            int result = nativeMethods.VApiSelectDevice(sn, devicetype);

            return result;
        }

        /// <summary>
        /// Overrides the value from flash is used for a specific parameter and document type.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="DocType">Document type for which the parameter should be set.</param>
        /// <param name="Parameter">Parameter type enum value.</param>
        /// <param name="ParameterValue">Value for the parameter enum.</param>
        /// <returns>Zero on success, nonzero on error.</returns>
        public int VxApiSetDocProcessingParam(int DeviceID, DocumentType DocType, DocumentProcessingParameter Parameter, Enum ParameterValue)
        {
            // Image format, resolution and paging values are passed by their number.
            return VxApiSetDocProcessingParam(DeviceID, DocType, Parameter, (DocumentProcessingParameterValue)Convert.ToInt32(ParameterValue));
        }

        /// <summary>
        /// Typed overload that does the work; the Enum overload converts its value and calls this
        /// one. The value is copied into a local int and passed by reference with 4, its size in
        /// bytes, so the native side reads a 32-bit value.
        /// </summary>
        public int VxApiSetDocProcessingParam(int DeviceID, DocumentType DocType, DocumentProcessingParameter Parameter, DocumentProcessingParameterValue ParameterValue)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // Logs the enum names and the numeric value, so the trace shows exactly which number
            // is sent.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Document type: " + DocType.ToString() + ", Parameter: " + Parameter.ToString() + ", ParameterValue:" + ((int)ParameterValue).ToString() + ".");

            int result = 0;
            int paramval = (int)ParameterValue;
            result = nativeMethods.SetDocProcessingParam(DeviceID, (int)DocType, (int)Parameter, ref paramval, 4);

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SetDocProcessingParam result: " + result.ToString());
            return result;
        }

        /// <summary>
        /// Sets extended parameter feature for the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="ParamID">Defines param to override</param>
        /// <param name="ParameterValue">Values for the feature.</param>
        /// <returns>Zero if successful, nonzero on error.</returns>
        public int VxApiSetExtendedParameter(int DeviceID, ExtendedParameter ParamID, ExtendedParameterValues ParameterValue)
        {
            // Same scheme as VxApiSetDocProcessingParam: the value goes by reference with size 4u,
            // and the parameter ID goes as an unsigned number.
            int val = (int)ParameterValue;
            int result = nativeMethods.SetExtendedParameter(DeviceID, (uint)ParamID, ref val, 4u);

            return result;
        }

        /// <summary>
        /// Gets extended parameter feature for the device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="extendedParam">Param to interrogate.</param>
        /// <returns>Values for the feature.</returns>
        public int VxApiGetExtendedParameter(int DeviceID, ExtendedParameter extendedParam)
        {
            int result = 0;
            int flags = 0;
            int paramvalue = 0;
            int bufflen = 4;
            // flags, the value and the buffer length are all passed by reference. bufflen starts
            // at 4, the size of paramvalue.
            result = nativeMethods.GetExtendedParameter(DeviceID, (int)extendedParam, ref flags, ref paramvalue, ref bufflen);

            // Only paramvalue is returned. On failure -1 comes back, which cannot be told apart
            // from a stored value of -1.
            if (result == functionsuccess)
            {
                return paramvalue;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads the printer cartridge information.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Cartridge information, null on error.</returns>
        public PrinterCartridgeInfo VxApiGetPrinterCartridgeInfoInserted(int DeviceID)
        {
            PrinterCartridgeInfo result = new PrinterCartridgeInfo();
            Boolean inserted = false;
            int cartridgeid = 0;
            // A filled PrinterCartridgeInfo is returned on success, and null on failure.
            int structresult = nativeMethods.GetPrinterCartridgeInfo(DeviceID, ref inserted, ref cartridgeid);
            if (structresult == functionsuccess)
            {
                result.cartridgeid = cartridgeid;
                result.inserted = inserted;
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Retrieve the features of a specified attached device.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="FeatureID">Feature to retrieve.</param>
        /// <returns>Feature value as a string.</returns>
        public string VxApiGetDeviceFeature(int DeviceID, DeviceFeature FeatureID)
        {
            // Chooses the buffer by feature. Serial-number features fill an 11-character text
            // buffer. Numeric features fill an int that is returned as its decimal string. Every
            // other feature is read as an int flag and reported as True or False.
            switch (FeatureID)
            {
                case DeviceFeature.SerialNumber:
                case DeviceFeature.IdCardSerialNumber:
                case DeviceFeature.ExternalIdCardSerialNumber:
                    {
                        string result = "";
                        // 11 spaces give a 12-byte ANSI block, with 11 passed as its length. On
                        // failure the 11 spaces are returned.
                        result = result.PadLeft(11, ' ');
                        IntPtr ret = Marshal.StringToHGlobalAnsi(result);
                        int structresult = nativeMethods.GetDeviceFeature(DeviceID, (int)FeatureID, ret, 11);
                        if (structresult == functionsuccess)
                        {
                            result = Marshal.PtrToStringAnsi(ret);
                        }
                        return result;
                    }
                case DeviceFeature.DeviceType:
                case DeviceFeature.Dpm:
                case DeviceFeature.FeederLimit:
                case DeviceFeature.PrinterType:
                case DeviceFeature.PrinterLines:
                case DeviceFeature.PrinterBitmapHeight:
                case DeviceFeature.FrontImageDpi:
                case DeviceFeature.RearImageDpi:
                case DeviceFeature.Pockets:
                case DeviceFeature.FrankingLength:
                case DeviceFeature.Reserved1:
                case DeviceFeature.CardsImageFrontDpi:
                case DeviceFeature.CardsImageRearDpi:
                case DeviceFeature.PagesImageFrontDpi:
                case DeviceFeature.PagesImageRearDpi:
                case DeviceFeature.PrinterService:
                    {
                        int result = -1;
                        // result starts at -1, and the native side writes the feature value as a
                        // 4-byte int.
                        int structresult = nativeMethods.GetDeviceFeature(DeviceID, (int)FeatureID, ref result, 4);
                        if (structresult == functionsuccess)
                        {
                            // A zero value has special text for two features: FeederLimit gives
                            // Unlimited and PrinterLines gives 4. For the other numeric features,
                            // zero reaches the break and the method returns an empty string. For
                            // example, Pockets reported as 0 returns an empty string, while
                            // Pockets reported as 4 returns 4.
                            if (result == 0)
                            {
                                if (FeatureID == DeviceFeature.FeederLimit)
                                {
                                    return "Unlimited";
                                }
                                else if (FeatureID == DeviceFeature.PrinterLines)
                                {
                                    return "4";
                                }
                            }
                            else
                            {
                                return result.ToString();
                            }
                        }
                        else
                        {
                            // A failed native call returns -1 as text.
                            return "-1";
                        }
                        break;
                    }
                default:
                    {
                        int result = -1;
                        int structresult = nativeMethods.GetDeviceFeature(DeviceID, (int)FeatureID, ref result, 4);
                        if (structresult == functionsuccess)
                        {
                            // Only a value of exactly 1 reads as True. A failed call also reads as
                            // False, so failure and an absent feature look the same.
                            if (result == 1)
                            {
                                return "True";
                            }
                            else
                            {
                                return "False";
                            }
                        }
                        else
                        {
                            return "False";
                        }
                    }
            }

            // Reached only from the numeric branch, when the value is 0 and the feature is neither
            // FeederLimit nor PrinterLines.
            return "";
        }

        /// <summary>
        /// A read function to receive data via the serial interface COM1.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="length">Amount of data to read.</param>
        /// <returns>Data array of the requested length.</returns>
        public byte[] VxApiRs232Read(int DeviceID, int length)
        {
            // Allocates the managed result and an unmanaged block of the same length. On success
            // the block is copied in. On failure the zero-filled array is returned, so a failed
            // read and a read of zeros look alike.
            byte[] resultbuffer = new byte[length];
            IntPtr Buffer = Marshal.AllocHGlobal(length);
            int result = nativeMethods.Rs232Read(DeviceID, Buffer, length);
            if (result == functionsuccess)
            {
                Marshal.Copy(Buffer, resultbuffer, 0, length);
                Marshal.FreeHGlobal(Buffer);

                return resultbuffer;
            }
            else
            {
                return resultbuffer;
            }
        }

        /// <summary>
        /// A write function to send data via the serial interface COM1.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="pBuffer">Address of the data to write.</param>
        /// <param name="Len">Amount of data to write.</param>
        /// <returns>Result code of the native call.</returns>
        public int VxApiRs232Write(int DeviceID, IntPtr pBuffer, int Len)
        {
            int result = nativeMethods.Rs232Write(activehandle, pBuffer, Len);

            return result;
        }

        /// <summary>
        /// Retrieve encrypted data from Crypto Authentication Hardware Solution ID Card.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Encrypted, Authenticated and Compressed data or an empty array if API has failed. Max buffer size is 200 bytes.</returns>
        public byte[] VxApiReadCryptedIDCard(int DeviceID)
        {
            // The 200-byte managed array sets the size of the unmanaged block. The native call
            // reports in len how many bytes it wrote, and only that many are copied into a new
            // array of that size.
            byte[] resultbuffer = new byte[200];
            int len = 0;
            IntPtr tempptr = Marshal.AllocHGlobal(resultbuffer.Length);
            int result = nativeMethods.ReadCryptedIDCard(DeviceID, tempptr, ref len);
            if (result == functionsuccess)
            {
                byte[] trimmedresultbuffer = new byte[len];
                Marshal.Copy(tempptr, trimmedresultbuffer, 0, len);
                Marshal.FreeHGlobal(tempptr);

                return trimmedresultbuffer;
            }
            else
            {
                // Failure returns an empty array, never null.
                return new byte[0];
            }
        }

        /// <summary>
        /// Upgrade the connected ID card with new firmware.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>Zero upon success, failure if device is not in the right state, the ID card is not attached or the inputted file has wrong format.</returns>
        public int VxApiUpgradeIDCard(int DeviceID, string IDCardFile)
        {
            try
            {
                // Reads the whole ID card file into memory, copies it into an unmanaged block of
                // the same size, and passes the block and its length to UpgradeIDCard.
                FileStream inputfilestream = new FileStream(IDCardFile, FileMode.Open);
                byte[] bytebuff = new byte[inputfilestream.Length];
                inputfilestream.Read(bytebuff, 0, (int)inputfilestream.Length);
                inputfilestream.Close();
                IntPtr tempptr = Marshal.AllocHGlobal(bytebuff.Length);
                Marshal.Copy(bytebuff, 0, tempptr, bytebuff.Length);
                int result = nativeMethods.UpgradeIDCard(DeviceID, tempptr, bytebuff.Length);

                return result;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets IQA parameter.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="ImageNumber">Image for which the parameter should be set.</param>
        /// <param name="Test">Test to be affacted by the parameter change.</param>
        /// <param name="Parameter">Parameter to be set.</param>
        /// <param name="Value">New value to be set.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetIqaParameter(int DeviceID, IqaImage ImageNumber, IqaTest Test, IqaParameter Parameter, int Value)
        {
            // The native call is made first. usingiqa then follows the Test argument alone,
            // whatever the native result or image number.
            int result = nativeMethods.SetIQAParameter(DeviceID, (uint)ImageNumber, (int)Test, (int)Parameter, Value);

            // Test Enable makes OnMsgSorterApi raise images-ready events synchronously, and Test
            // Disable returns them to the threaded path. Other tests leave the flag unchanged.
            if (Test == IqaTest.Enable)
            {
                usingiqa = true;
            }
            else if (Test == IqaTest.Disable)
            {
                usingiqa = false;
            }

            return result;
        }

        /// <summary>
        /// Sets IQA value.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="ImageNumber">Image for which the parameter should be set.</param>
        /// <param name="Test">Test to be affacted by the parameter change.</param>
        /// <param name="ValueType">Parameter to be set.</param>
        /// <param name="Value">New value to be set.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetIqaValue(int DeviceID, IqaImage ImageNumber, IqaTest Test, IqaValueType ValueType, int Value)
        {
            // Uses the same native SetIQAParameter as VxApiSetIqaParameter, with the value type in
            // the parameter position. Unlike that method, it does not change usingiqa.
            int result = nativeMethods.SetIQAParameter(DeviceID, (uint)ImageNumber, (int)Test, (int)ValueType, Value);
            return result;
        }

        /// <summary>
        /// Retrieves a particular IQA result.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="DocID">Document number for which the result exist.</param>
        /// <param name="ImageNumber">Image for which the result should be retrieved.</param>
        /// <param name="Test">Test for which the result status should be retrieved.</param>
        /// <returns>IQA result.</returns>
        public IqaResult VxApiGetIqaResults(int DeviceID, int DocID, IqaImage ImageNumber, IqaTest Test)
        {
            int result = 0;
            int structresult = nativeMethods.GetIQAResults(DeviceID, DocID, (uint)ImageNumber, (int)Test, ref result);
            if (structresult == functionsuccess)
            {
                // 0 maps to NotTested, 1 to DefectPresent and 2 to DefectNotPresent. Any other
                // number, and any failed call, also give NotTested.
                switch (result)
                {
                    case 0:
                        return IqaResult.NotTested;
                    case 1:
                        return IqaResult.DefectPresent;
                    case 2:
                        return IqaResult.DefectNotPresent;
                    default:
                        return IqaResult.NotTested;
                }
            }
            else
            {
                return IqaResult.NotTested;
            }
        }

        /// <summary>
        /// Get the last IQA error code.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>V-API error code.</returns>
        public DeviceErrorCode VxApiGetIqaLastError(int DeviceID)
        {
            int result = -1;
            // -1 starting value. Whatever the native side leaves in result is cast to
            // DeviceErrorCode.
            int structresult = nativeMethods.GetIQALastError(DeviceID, ref result);

            return (DeviceErrorCode)result;
        }

        /// <summary>
        /// Get the last IQA error string.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <returns>IQA error string.</returns>
        public string VxApiGetIqaLastErrorString(int DeviceID)
        {
            string iqastring = "";
            iqastring = iqastring.PadLeft(256, ' ');

            IntPtr result = Marshal.StringToHGlobalAnsi(iqastring);

            // 256-character buffer, read back only on success.
            int structresult = nativeMethods.GetIQALastErrorString(DeviceID, result, 256);
            if (structresult == functionsuccess)
            {
                iqastring = Marshal.PtrToStringAnsi(result);
            }

            return iqastring;
        }

        /// <summary>
        /// Get an IQA value passed with the ImageReady event.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="DocID">Document ID for which the values should be returned.</param>
        /// <param name="ImageNumber">Image for which the IQA value should be returned.</param>
        /// <param name="Value">Value to be retrieved.</param>
        /// <returns>IQA value upon success, zero upon failure.</returns>
        public int VxApiGetIqaValues(int DeviceID, int DocID, IqaImage ImageNumber, IqaValueType Value)
        {
            int iqavalue = 0;
            IntPtr tempstrct = new IntPtr(iqavalue);
            int result = nativeMethods.GetIQAValues(DeviceID, DocID, (int)ImageNumber, (int)Value, tempstrct);

            if (result == functionsuccess)
            {
                return tempstrct.ToInt32();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets a unit property of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="Property">Property enum value.</param>
        /// <param name="Value">New value for the property.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetVirtualEndorsementAreaProperty(int DeviceID, VirtualEndorsementArea Area, VirtualEndorsementProperty Property, VirtualEndorsementValue Value)
        {
            // The value is placed in a pointer-sized slot and passed by reference, so the native
            // side receives the address of a slot holding the number.
            uint propint = (uint)Value;
            IntPtr proptr = new IntPtr(propint);
            int result = nativeMethods.SetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)Property, ref proptr);
            return result;
        }

        /// <summary>
        /// Sets a rectangle property of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="Rect">Rectangle value.</param>
        /// <returns>Zero upon success.</returns>
        public unsafe int VxApiSetVirtualEndorsementAreaRectangle(int DeviceID, VirtualEndorsementArea Area, Rectangle Rect)
        {
            // Converts from a Rectangle's position and size to RECT edges. Rectangle(10, 20, 100,
            // 50) becomes Left 10, Top 20, Right 110, Bottom 70.
            RECT temprect = new RECT();
            temprect._Bottom = Rect.Bottom;
            temprect._Left = Rect.Left;
            temprect._Right = Rect.Right;
            temprect._Top = Rect.Top;

            // sizeof on RECT is why the method is marked unsafe. The RECT is copied into unmanaged
            // memory, and that block's pointer is passed by reference, as for the unit property.
            IntPtr tempptr = Marshal.AllocHGlobal(sizeof(RECT));
            Marshal.StructureToPtr(temprect, tempptr, false);

            int result = nativeMethods.SetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)VirtualEndorsementProperty.ERectangle, ref tempptr);
            return result;
        }

        /// <summary>
        /// Sets a text color property of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="Clr">Color value.</param>
        /// <returns>Zero upon success.</returns>
        public unsafe int VxApiSetVirtualEndorsementAreaColor(int DeviceID, VirtualEndorsementArea Area, Color Clr)
        {
            // COLORREF is built from the Color and copied into unmanaged memory. sizeof on it is
            // what needs the unsafe modifier.
            COLORREF tempclr = new COLORREF(Clr);
            IntPtr tempptr = Marshal.AllocHGlobal(sizeof(COLORREF));
            Marshal.StructureToPtr(tempclr, tempptr, false);

            int result = nativeMethods.SetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)VirtualEndorsementProperty.ETextColor, ref tempptr);

            return result;
        }

        /// <summary>
        /// Sets a text font property of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="fnt">Font value.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetVirtualEndorsementAreaFont(int DeviceID, VirtualEndorsementArea Area, Font fnt)
        {
            // ToLogFont fills the object passed to it. logfontobj is the reference that holds the
            // filled font data, and it is what gets marshaled.
            LOGFONT templogfont = new LOGFONT();
            object logfontobj = templogfont;
            fnt.ToLogFont(logfontobj);
            IntPtr tempptr = new IntPtr();
            tempptr = Marshal.AllocHGlobal(Marshal.SizeOf(logfontobj));
            Marshal.StructureToPtr(logfontobj, tempptr, false);
            int result = nativeMethods.SetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)VirtualEndorsementProperty.ETextFont, ref tempptr);
            return result;
        }

        /// <summary>
        /// Sets a text value of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="Text">Text to print.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetVirtualEndorsement(int DeviceID, VirtualEndorsementArea Area, string Text)
        {
            IntPtr textptr = Marshal.StringToHGlobalAnsi(Text);
            IntPtr nullptr = IntPtr.Zero;
            // The text goes as an ANSI copy, with a zero bitmap pointer and a final 0.
            int result = nativeMethods.SetVirtualEndorsement(DeviceID, (int)Area, textptr, nullptr, 0);
            return result;
        }

        /// <summary>
        /// Sets a bitmap and a text value of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="Text">Text to print.</param>
        /// <param name="BitmapPath">Path of the bitmap to print.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetVirtualEndorsement(int DeviceID, VirtualEndorsementArea Area, string Text, string BitmapPath)
        {
            IntPtr textptr = Marshal.StringToHGlobalAnsi(Text);
            IntPtr bmpptr = Marshal.StringToHGlobalAnsi(BitmapPath);
            // The final argument is 0 again, with the bitmap path passed as a second ANSI string.
            int result = nativeMethods.SetVirtualEndorsement(DeviceID, (int)Area, textptr, bmpptr, 0);
            return result;
        }

        /// <summary>
        /// Sets a bitmap and a text value of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to modify.</param>
        /// <param name="Text">Text to print.</param>
        /// <param name="BitmapImageAddress">Address of the bitmap image in memory.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiSetVirtualEndorsement(int DeviceID, VirtualEndorsementArea Area, string Text, long BitmapImageAddress)
        {
            IntPtr textptr = Marshal.StringToHGlobalAnsi(Text);
            IntPtr imgbufptr = new IntPtr(BitmapImageAddress);
            // The three overloads differ in the fourth argument and the final flag: no bitmap or a
            // path with 0, and an in-memory address with 1.
            int result = nativeMethods.SetVirtualEndorsement(DeviceID, (int)Area, textptr, imgbufptr, 1);
            return result;
        }

        /// <summary>
        /// Gets the text color of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to return.</param>
        /// <returns>Text color property of the inputted area.</returns>
        public unsafe Color VxApiGetVirtualEndorsementAreaColor(int DeviceID, VirtualEndorsementArea Area)
        {
            // A blank COLORREF is copied into unmanaged memory for the native side to fill. On
            // success it is read back and converted with GetColor. Otherwise a default Color is
            // returned, whose IsEmpty is true.
            COLORREF color = new COLORREF();
            IntPtr clrptr = Marshal.AllocHGlobal(sizeof(COLORREF));
            Marshal.StructureToPtr(color, clrptr, false);

            int result = nativeMethods.GetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)VirtualEndorsementProperty.ETextColor, clrptr);

            if (result == functionsuccess)
            {
                Color returncolor = new Color();
                color = Marshal.PtrToStructure<COLORREF>(clrptr);
                returncolor = color.GetColor();

                return returncolor;
            }

            return new Color();
        }

        /// <summary>
        /// Gets the text font of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to return.</param>
        /// <returns>Text font value for the area.</returns>
        public Font VxApiGetVirtualEndorsementAreaFont(int DeviceID, VirtualEndorsementArea Area)
        {
            // Same fill-and-read-back scheme with LOGFONT. Font.FromLogFont builds the result, and
            // failure returns SystemFonts.DefaultFont rather than null.
            LOGFONT fontinst = new LOGFONT();
            IntPtr fontptr = Marshal.AllocHGlobal(Marshal.SizeOf(fontinst));
            Marshal.StructureToPtr(fontinst, fontptr, false);

            int result = nativeMethods.GetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)VirtualEndorsementProperty.ETextFont, fontptr);
            if (result == functionsuccess)
            {
                fontinst = Marshal.PtrToStructure<LOGFONT>(fontptr);
                Font retfnt = Font.FromLogFont(fontinst);
                return retfnt;
            }

            return SystemFonts.DefaultFont;
        }

        /// <summary>
        /// Gets a unit property of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Area enum value.</param>
        /// <param name="Property">Property to return.</param>
        /// <returns>A value for the feature.</returns>
        public VirtualEndorsementValue VxApiGetVirtualEndorsementAreaProperty(int DeviceID, VirtualEndorsementArea Area, VirtualEndorsementProperty Property)
        {
            uint val = 0;
            IntPtr tempptr = new IntPtr(val);

            int result = nativeMethods.GetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)Property, tempptr);
            if (result == functionsuccess)
            {
                val = (uint)Marshal.ReadInt32(tempptr);
            }

            return (VirtualEndorsementValue)val;
        }

        /// <summary>
        /// Gets the rectangle property of the virtual endorsement area.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Area">Endorsement area to return.</param>
        /// <returns>Rectangle property for the area.</returns>
        public unsafe Rectangle VxApiGetVirtualEndorsementAreaRectangle(int DeviceID, VirtualEndorsementArea Area)
        {
            // Reverse of the rectangle setter. Left 10, Top 20, Right 110, Bottom 70 read back
            // gives Rectangle(10, 20, 100, 50). Failure returns an empty Rectangle.
            RECT temprect = new RECT();
            IntPtr tempptr = Marshal.AllocHGlobal(sizeof(RECT));
            Marshal.StructureToPtr(temprect, tempptr, false);

            int result = nativeMethods.GetVirtualEndorsementAreaProperty(DeviceID, (int)Area, (int)VirtualEndorsementProperty.ERectangle, tempptr);

            if (result == functionsuccess)
            {
                temprect = Marshal.PtrToStructure<RECT>(tempptr);
                Rectangle returnrect = new Rectangle(temprect._Left, temprect._Top, (temprect._Right - temprect._Left), (temprect._Bottom - temprect._Top));

                return returnrect;
            }

            return new Rectangle();
        }

        /// <summary>
        /// Process the given image and create a PDF file ready to be sent to Anytime Formtracking System
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="ImageAddress">ImageAddress.</param>
        /// <param name="destinationpdfname">Output image file name.</param>
        /// <returns>Zero upon success.</returns>
        public int VxApiProcessPage(int DeviceID, int ImageAddress, string destinationpdfname)
        {
            // ImageAddress is an int turned into an IntPtr, and the output file name is passed as
            // an ANSI copy.
            IntPtr imgptr = new IntPtr(ImageAddress);
            IntPtr namebuf = Marshal.StringToHGlobalAnsi(destinationpdfname);

            int result = nativeMethods.ProcessPage(DeviceID, imgptr, namebuf);
            return result;
        }

        /// <summary>
        /// Programmatically enable/disable the franking unit.
        /// </summary>
        /// <param name="DeviceID">ID number of the device responding to event.</param>
        /// <param name="Enable">true to enable the franking unit.</param>
        /// <param name="SmartFranking">true to do imprinting under control of the operator.</param>
        /// <returns>Returns zero upon success.</returns>
        public int VxApiSetFrankingMode(int DeviceID, Boolean Enable, Boolean SmartFranking)
        {
            // Both booleans become 1 or 0 for the native int parameters.
            int enableint = 0;
            if (Enable)
            {
                enableint = 1;
            }
            else
            {
                enableint = 0;
            }

            int smartint = 0;
            if (SmartFranking)
            {
                smartint = 1;
            }
            else
            {
                smartint = 0;
            }

            int result = nativeMethods.SetFrankingMode(DeviceID, enableint, smartint);
            return result;
        }

        /// <summary>
        /// Sends one printer setting, choosing how PrintValue is marshaled from PrintParameter.
        /// PrintValue must box the type that parameter expects: bool, Font, string or int. Any
        /// other type throws InvalidCastException at the cast, before the native call. Parameters
        /// without a case are not sent, and 0 is returned. Any unmanaged block allocated is freed
        /// after the call.
        /// </summary>
        public int VxApiSetPrinterParam(int DeviceID, MultiLinePrintingGroup Group, MultiLinePrintingParameter PrintParameter, Object PrintValue)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            int result = 0;
            IntPtr tempptr = IntPtr.Zero;

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Printing Parameter: " + PrintParameter.ToString() + ".");

            switch (PrintParameter)
            {
                case MultiLinePrintingParameter.Enable:
                case MultiLinePrintingParameter.TrailingEdge:
                    bool enableval = (bool)PrintValue;
                    // Marshal.SizeOf of a boxed bool is 4, the size of the Win32 BOOL it marshals
                    // as, so the block fits the 32-bit value written next.
                    tempptr = Marshal.AllocHGlobal(Marshal.SizeOf(enableval));
                    int boolval = 0;
                    if (enableval)
                    {
                        boolval = 1;
                    }
                    else
                    {
                        boolval = 0;
                    }
                    Marshal.WriteInt32(tempptr, boolval);
                    // The size sent is that of an int, 4 bytes, matching the WriteInt32 above.
                    result = nativeMethods.SetPrinterParam(DeviceID, (int)Group, (int)PrintParameter, tempptr, Marshal.SizeOf(boolval));
                    break;
                case MultiLinePrintingParameter.Font:
                    LOGFONT logFontObj = new LOGFONT();
                    tempptr = Marshal.AllocHGlobal(Marshal.SizeOf(logFontObj));
                    Font fontval = (Font)PrintValue;
                    object boxedlogfont = logFontObj;
                    // ToLogFont fills the boxed object. Assigning it back makes logFontObj hold
                    // the filled data that is marshaled below.
                    fontval.ToLogFont(boxedlogfont);
                    logFontObj = (LOGFONT)boxedlogfont;
                    Marshal.StructureToPtr(logFontObj, tempptr, true);
                    result = nativeMethods.SetPrinterParam(DeviceID, (int)Group, (int)PrintParameter, tempptr, Marshal.SizeOf(logFontObj));
                    break;
                case MultiLinePrintingParameter.Text:
                case MultiLinePrintingParameter.Image:
                    string textval = (string)PrintValue;
                    tempptr = Marshal.StringToHGlobalAnsi(textval);
                    // The length passed is the character count without the terminating zero. For
                    // Text "PAID" the block holds 5 bytes and 4 is sent.
                    result = nativeMethods.SetPrinterParam(DeviceID, (int)Group, (int)PrintParameter, tempptr, textval.Length);
                    break;
                case MultiLinePrintingParameter.TextPosition:
                case MultiLinePrintingParameter.ImgSrcType:
                case MultiLinePrintingParameter.ImagePosition:
                case MultiLinePrintingParameter.PrintQuality:
                    // The cast needs a boxed int. A boxed long or string throws
                    // InvalidCastException before anything is allocated.
                    int intval = (int)PrintValue;
                    tempptr = Marshal.AllocHGlobal(Marshal.SizeOf(intval));
                    Marshal.WriteInt32(tempptr, intval);
                    result = nativeMethods.SetPrinterParam(DeviceID, (int)Group, (int)PrintParameter, tempptr, Marshal.SizeOf(intval));
                    break;
                case MultiLinePrintingParameter.Done:
                    // Done sends no data: a zero pointer and length 0.
                    result = nativeMethods.SetPrinterParam(DeviceID, (int)Group, (int)PrintParameter, IntPtr.Zero, 0);
                    break;
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SetPrinterParam returned: " + result.ToString() + ".");

            // Frees whichever block was allocated. For Done or a parameter without a case, tempptr
            // is still zero, and FreeHGlobal does nothing for IntPtr.Zero.
            Marshal.FreeHGlobal(tempptr);

            return result;
        }

        public int VxApiSendPrinterData(int DeviceID, int head, Font theFont, string printtext, int position, string imagepath, int imageposition, PrintSource imageSourceType)
        {
            // Passes the font and strings to the native SendPrinterData as given and returns its
            // result.
            int result = nativeMethods.SendPrinterData(DeviceID, head, theFont, printtext, position, imagepath, imageposition, 0);
            return result;
        }

        public int VxApiF2(int p1, byte[] p2)
        {
            // Forwards p1 as uint, together with p2, to SetTimeLeds and returns its result.
            int result = nativeMethods.SetTimeLeds((uint)p1, p2);
            return result;
        }

        public int VxApiF50(int p1)
        {
            // Forwards p1 as uint to ImageCalibration and returns its result.
            int result = nativeMethods.ImageCalibration((uint)p1);

            return result;
        }

        public bool VxApiF8001(int p1, byte[] p2)
        {
            return nativeMethods.F8001(p1, p2);
        }

        public bool VxApiF8002(int p1, byte[] p2)
        {
            return nativeMethods.F8002(p1, p2);
        }

        public bool VxApiF104(int p1)
        {
            return nativeMethods.F104(p1);
        }



        /// <summary>
        /// Returns 0. BuildLogLineEntry uses it for the ThreadID field of every log header, so that
        /// field always reads 0.
        /// </summary>
        public int GetCurrentThreadId()
        {
            return 0;
        }

        /// <summary>
        /// Takes an entry type value and the name of the calling function and composes an entry header for the logfile.
        /// </summary>
        /// <param name="entrytype">Entry type value.</param>
        /// <param name="functionname">Function making the call.</param>
        /// <returns>Log line header.</returns>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {
            // entrytype picks the level label: 0 gives INFO, 10 WARN, 20 ERR, 40 FATAL, and
            // anything else UNKN. Every call in this class passes 0.
            string logentrytype = "";
            switch (entrytype)
            {
                case 0:
                    logentrytype = "INFO";
                    break;
                case 10:
                    logentrytype = "WARN";
                    break;
                case 20:
                    logentrytype = "ERR";
                    break;
                case 40:
                    logentrytype = "FATAL";
                    break;
                default:
                    logentrytype = "UNKN";
                    break;
            }

            // The header fields are joined by >>> in this order: timestamp, assembly name, class,
            // process ID, thread ID, pooled flag, function name, then the level followed by " - ".
            // The caller appends its message directly after that.
            string logentry = GetCurrentDateTimeStamp() + ">>>" + Assembly.GetExecutingAssembly().GetName().Name + ">>>Class: " + this.GetType().Name + ">>>ProcessID: " + Process.GetCurrentProcess().Id.ToString() + ">>>ThreadID: " + GetCurrentThreadId().ToString() + ">>>Pooled: " + Thread.CurrentThread.IsThreadPoolThread.ToString() + ">>>" + functionname + ">>>" + logentrytype + " - ";

            return logentry;
        }

        private string GetCurrentDateTimeStamp()
        {
            DateTime now = DateTime.Now;
            return now.Year.ToString() + "/" + now.Month.ToString() + "/" + now.Day.ToString() + " " + now.Hour.ToString().PadLeft(2, '0') + "." + now.Minute.ToString().PadLeft(2, '0') + "." + now.Second.ToString().PadLeft(2, '0') + "." + now.Millisecond.ToString().PadLeft(3, '0');
        }

        #region IContainer
        /// <summary>
        /// Required by the designer.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Required by the designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
