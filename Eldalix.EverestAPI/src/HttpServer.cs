/*
 * Runs a TCP server that accepts connections on an HTTP port and, optionally, on a second HTTPS
 * port. Each accepted client goes to an HttpProcessor on its own thread, and concrete subclasses
 * supply the GET, OPTIONS and POST handling. listen and listenHttps each create a listener on all
 * interfaces, start it, arm one asynchronous accept and return. Each accept callback then ends the
 * accept, starts a processor thread and re-arms the next accept on the listener field, forming a
 * chain. The teardown methods stop and close the listener and null that field, which ends the
 * chain; the Close methods only stop it. Every step writes a Trace line built by
 * BuildLogLineEntry.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;
using Eldalix.VisionAPI;
using System.Diagnostics;
using System.Linq;
using Eldalix.Utilities.Settings;
using System.Reflection;

namespace Eldalix.EverestAPI
{
    /// <summary>
    /// Each HttpProcessor is built with a reference to this instance, which gives it access to the
    /// abstract handlers and the public properties below.
    /// </summary>
    public abstract class HttpServer
    {
        /// <summary>
        /// Assigned by listen and cleared by TearDownHttpServerProc, so CloseHTTPServer throws
        /// NullReferenceException if it is called before listen or after teardown.
        /// </summary>
        private TcpListener listener;
        private TcpListener listenerHttps;

        /// <summary>
        /// functionfailed is the exit code passed to Environment.Exit when a listener cannot start;
        /// both are public fields, so callers can change them before calling listen.
        /// </summary>
        public int functionsuccess = 0;
        public int functionfailed = 1;

        protected int port;
        /// <summary>
        /// Stays 0 with the one-argument constructor; listenHttps on port 0 would make TcpListener
        /// bind a port chosen by the operating system.
        /// </summary>
        protected int portHttps;
        private bool is_active = true;

        public abstract void handleGETRequest(HttpProcessor p);
        public abstract void handleOPTIONSRequest(HttpProcessor p);
        public abstract void handlePOSTRequest(HttpProcessor p, StreamReader inputData);

        public bool IsActive
        {
            get { return is_active; }
            set { is_active = value; }
        }


        /// <summary>
        /// Stops accepting without closing the underlying socket or clearing the field, unlike
        /// TearDownHttpServerProc; a pending accept then ends with an exception inside
        /// httpRequestAccepted.
        /// </summary>
        public void CloseHTTPServer()
        {
            listener.Stop();

        }
        public void CloseHttpsServer()
        {
            listenerHttps.Stop();
        }

        /// <summary>
        /// Create the HttpServer class with a http port.
        /// </summary>
        /// <param name="port"></param>
        public HttpServer(int port)
        {

            this.port = port;

        }

        /// <summary>
        /// Create the HttpServer class with both a http and a https port.
        /// </summary>
        /// <param name="port"></param>
        /// <param name="portHttps"></param>
        public HttpServer(int port, int portHttps)
        {

            this.port = port;
            this.portHttps = portHttps;

        }
        /// <summary>
        /// These three properties are plain holders set by whoever owns the server; they start
        /// null, and nothing in this class assigns them.
        /// </summary>
        private VisionAPIDotNetControl visionapiclass;
        public VisionAPIDotNetControl VisionAPIClass
        {
            get { return visionapiclass; }
            set{ visionapiclass = value; }
        }
        private Everest evernextref;
        public Everest EverNextRef
        {
            get { return evernextref; }
            set { evernextref = value; }
        }
        private DeviceParameters visionapideviceparameters;
        public DeviceParameters VisionAPIDeviceParameters
        {
            get { return visionapideviceparameters; }
            set { visionapideviceparameters = value; }
        }


        #region http
        /// <summary>
        /// Start Everest engine
        /// </summary>
        public void listen()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // Binds to IPAddress.Any, so the port is opened on every local interface.
            // ProcessRequestProc returns as soon as the first accept is armed, so listen does not
            // block while connections are served.
            listener = new TcpListener(IPAddress.Any, port);
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting HTTP listener.");
            ProcessRequestProc();
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        /// <summary>
        /// Start Everest engine for HTTPS
        /// </summary>
        public void listenHttps()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // Same sequence as listen but on portHttps and through the HTTPS callback chain. At
            // this level the listener is plain TCP; per connection, the only difference is that
            // the processor runs processHttps.
            listenerHttps = new TcpListener(IPAddress.Any, portHttps);
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting HTTPS listener.");
            ProcessRequestHttpsProc();
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        /// <summary>
        /// Http clients send and begin accepting connections again.
        /// </summary>
        /// <param name="result"></param>
        private void httpRequestAccepted(IAsyncResult result)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Request accepted.");
                // AsyncState is the listener that was passed to BeginAcceptTcpClient, and this
                // local hides the field. Inside the try, listener is the one that produced this
                // result, while this.listener below is whatever the field holds now.
                TcpListener listener = (TcpListener)result.AsyncState;
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Ending accept.");
                // Completes the accept; after Stop or teardown it throws instead, which sends
                // control to the catch.
                TcpClient s = listener.EndAcceptTcpClient(result);

                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Creating HTTP processor.");

                // Each client gets its own new foreground thread, so the request is handled there
                // while this callback goes on to re-arm the next accept, and a slow request does
                // not delay new connections.
                Thread thread = new Thread(CreateHttpProcessorProc);
                thread.Start(s);

                //Waits to get another request before Processing this one.
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "BEGIN_ACCEPT, new connection.");
                // Re-arming through the field ties the chain to the current listener. Once
                // teardown has set the field to null, this call throws, the retry in the catch
                // fails the same way, and no further accepts are armed.
                this.listener.BeginAcceptTcpClient(new AsyncCallback(httpRequestAccepted), listener);
            }
            catch (Exception e)
            {
                // The try's local is out of scope in this catch, so listener here refers to the
                // field.
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Error creating HTTP processor.  Exception: " + e.Message);
                try
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Trying to set up new BEGIN_ACCEPT");
                    listener.BeginAcceptTcpClient(new AsyncCallback(httpRequestAccepted), listener);
                }
                catch (Exception E1)
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Error creating HTTP processor.  Exception: " + E1);
                }

            }
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        /// <summary>
        /// Https clients send and begin accepting connections again
        /// </summary>
        /// <param name="result"></param>
        private void httpRequestAcceptedHttps(IAsyncResult result)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "HTTPS Request accepted.");
                // Same pattern as the HTTP callback: the local comes from AsyncState, and the
                // re-arm below goes through the listenerHttps field.
                TcpListener listenerHttps = (TcpListener)result.AsyncState;
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Ending accept.");
                TcpClient s = listenerHttps.EndAcceptTcpClient(result);

                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Creating HTTPS processor.");
                Thread thread = new Thread(CreateHttpProcessorHttpsProc);
                thread.Start(s);
                //Waits to get another request before Processing this one.
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "BEGIN_ACCEPT, new connection.");
                this.listenerHttps.BeginAcceptTcpClient(new AsyncCallback(httpRequestAcceptedHttps), listenerHttps);

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Error creating HTTP processor.  Exception: " + e.Message);

                try
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Trying to set up new BEGIN_ACCEPT");
                    // Retries on the field; after TearDownHttpsServerProc that field is null, so
                    // the retry fails, is logged, and the HTTPS chain ends.
                    listenerHttps.BeginAcceptTcpClient(new AsyncCallback(httpRequestAcceptedHttps), listenerHttps);
                }
                catch (Exception E1)
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Error creating HTTP processor.  Exception: " + E1);
                }
            }
        }

        /// <summary>
        /// Start processing http requests
        /// </summary>
        private void ProcessRequestProc()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Creating HTTP processor.");
                // The argument is the backlog of pending connections handed to the socket; the
                // operating system may limit it to a smaller value.
                listener.Start(80000);

                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Listener BEGIN_ACCEPT.");
                listener.BeginAcceptTcpClient(new AsyncCallback(httpRequestAccepted), listener);
            }
            catch
            {
                // Any exception from Start or BeginAcceptTcpClient lands here and is logged as a
                // port conflict. The whole process then exits with functionfailed (1 unless
                // changed), so listen never returns to its caller.
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Socket port already in use.  Closing engine.");
                Environment.Exit(functionfailed);
            }
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        /// <summary>
        /// Returns true only when a live listener was stopped, closed and cleared. It returns false
        /// when listen never ran or teardown already happened, so a second call just returns false.
        /// </summary>
        public bool TearDownHttpServerProc()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Shutting down HTTP server.");
                if (listener != null)
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Stopping HTTP listener.");
                    // responsible for stopping all HTTP traffic
                    listener.Stop();

                    // Make sure the Listener full closes.  Had a problem where the listener would stay active under certain
                    // situations.
                    listener.Server.Close();

                    // Clearing the field is what ends the accept chain in httpRequestAccepted and
                    // makes a later call here return false; it has to come after Stop and
                    // Server.Close, which need the instance.
                    listener = null;
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "HTTP listener stopped.  Exiting method.  Returning: TRUE");
                    return true;
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failure shutting down HTTP server.");
                // Process.Close only releases this Process object's resources and does not end the
                // process, so execution falls through to the log line and returns false.
                Process.GetCurrentProcess().Close();
            }
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.  Returning: FALSE");
            return false;
        }
        /// <summary>
        /// Mirrors TearDownHttpServerProc for listenerHttps, with the same true/false results; the
        /// HTTP and HTTPS listeners are torn down independently of each other.
        /// </summary>
        public bool TearDownHttpsServerProc()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Shutting down HTTP server.");
                if (listenerHttps != null)
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Stopping HTTPS listener.");
                    // responsible for stopping all HTTP traffic
                    listenerHttps.Stop();

                    // Make sure the Listener full closes.  Had a problem where the listener would stay active under certain
                    // situations.
                    listenerHttps.Server.Close();

                    listenerHttps = null;
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "HTTPS listener stopped.  Exiting method.  Returning: TRUE");
                    return true;
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failure shutting down HTTP server.");
                Process.GetCurrentProcess().Close();
            }
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.  Returning: FALSE");
            return false;
        }
        /// <summary>
        /// Start processing Https requests
        /// </summary>
        private void ProcessRequestHttpsProc()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Creating HTTPS processor.");
                // Same backlog and same exit-on-failure as ProcessRequestProc: if portHttps cannot
                // be bound, the whole process exits, including any HTTP listener already running.
                listenerHttps.Start(80000);

                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "HTTPS Listener BEGIN_ACCEPT.");
                listenerHttps.BeginAcceptTcpClient(new AsyncCallback(httpRequestAcceptedHttps), listenerHttps);
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Socket port already in use.  Closing engine.");
                Environment.Exit(functionfailed);
            }
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        /// <summary>
        /// Http Processor
        /// </summary>
        /// <param name="stateinfo"></param>
        private void CreateHttpProcessorProc(object stateinfo)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Creating HTTP processor.");
            // stateinfo is the TcpClient that httpRequestAccepted passed to Thread.Start.
            // process() runs synchronously on this dedicated thread, and the thread ends when it
            // returns; no exception handling is done here.
            HttpProcessor p = new HttpProcessor((TcpClient)stateinfo, this);
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting HTTP processor process.");
            p.process();
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting methode.");
        }
        /// <summary>
        /// Https processor
        /// </summary>
        /// <param name="stateinfo"></param>
        private void CreateHttpProcessorHttpsProc(object stateinfo)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Creating HTTPS processor.");
            // Identical to the HTTP path except that processHttps is called, so whether a client
            // gets HTTP or HTTPS handling depends only on which accept chain produced it.
            HttpProcessor p = new HttpProcessor((TcpClient)stateinfo, this);
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting HTTPS processor process.");
            p.processHttps();
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        #endregion
        /// <summary>
        /// Return the thread id written to log entries (always 0).
        /// </summary>
        /// <returns></returns>
        public int GetCurrentThreadId()
        {
            // Constant 0, so the ThreadID field of every log line reads 0. Lines can only be told
            // apart by the Pooled flag, which is False on the per-client threads created with new
            // Thread.
            return 0;
        }
        /// <summary>
        /// Create log file entry.
        /// </summary>
        /// <param name="entrytype"></param>
        /// <param name="functionname"></param>
        /// <returns></returns>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {
            string type = "";

            // Maps severity codes 0, 10, 20 and 40 to INFO, WARN, ERR and FATAL; any other value,
            // for example 15, yields UNKN. This class itself only passes 0 and 20.
            switch (entrytype)
            {
                case 0:
                    type = "INFO";
                    break;
                case 10:
                    type = "WARN";
                    break;
                case 20:
                    type = "ERR";
                    break;
                case 40:
                    type = "FATAL";
                    break;
                default:
                    type = "UNKN";
                    break;
            }
            // Fields are joined with '>>>', and the result ends with the severity and ' - ', so
            // callers append their message directly, as in '...>>>listen>>>INFO - Entered
            // method.'. The class name is the runtime subclass's name, not HttpServer.
            return GetCurrentDateTimeStamp() + ">>>" + Assembly.GetExecutingAssembly().GetName().Name + ">>>" + "Class: " + this.GetType().Name + ">>>" + "ProcessID: " + Process.GetCurrentProcess().Id.ToString() + ">>>" + "ThreadID: " + GetCurrentThreadId().ToString() + ">>>" + "Pooled: " + Thread.CurrentThread.IsThreadPoolThread.ToString() + ">>>" + functionname + ">>>" + type + " - ";
        }
        /// <summary>
        /// Return current timestamp.
        /// </summary>
        /// <returns></returns>
        private string GetCurrentDateTimeStamp()
        {
            DateTime dtnow = DateTime.Now;
            return dtnow.Year.ToString() + "/" + dtnow.Month.ToString() + "/" + dtnow.Day.ToString() + " " + dtnow.Hour.ToString().PadLeft(2, '0') + "." + dtnow.Minute.ToString().PadLeft(2, '0') + "." + dtnow.Second.ToString().PadLeft(2, '0') + "." + dtnow.Millisecond.ToString().PadLeft(3, '0');
        }
    }
}
