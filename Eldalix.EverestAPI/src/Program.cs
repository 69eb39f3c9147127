using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Eldalix.EverestAPI
{
    /// <summary>
    /// Entry point of EverestEngine.exe: sets up the log, creates the engine (whose constructor
    /// starts the HTTP server on its own thread) and keeps the process running.
    /// </summary>
    internal static class Program
    {
        internal static LogManagement logmanagement;

        private static void Main()
        {
            logmanagement = new LogManagement("/usr/local/bin/everestengine");
            logmanagement.StartNewLogFile();
            Everest engine = new Everest();
            GC.KeepAlive(engine);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>
    /// The engine's trace goes to EverestEngine.log in the install folder. A new cycle keeps the
    /// finished log under a time-stamped name, with a copy of the interface library's log
    /// (VisionAPI.log) beside it.
    /// </summary>
    internal class LogManagement
    {
        private readonly string folder;
        private TextWriterTraceListener listener;

        public LogManagement(string folder)
        {
            this.folder = folder;
        }

        private string LogPath
        {
            get { return Path.Combine(folder, "EverestEngine.log"); }
        }

        public void CopyVisionApiLog()
        {
            string visionapilog = Path.Combine(folder, "VisionAPI.log");
            if (File.Exists(visionapilog))
            {
                File.Copy(visionapilog, Path.Combine(folder, "VisionAPI_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".log"), true);
            }
        }

        public void StartNewLogFile()
        {
            lock (this)
            {
                if (listener != null)
                {
                    Trace.Listeners.Remove(listener);
                    listener.Close();
                    File.Move(LogPath, Path.Combine(folder, "EverestEngine_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".log"));
                }
                listener = new TextWriterTraceListener(LogPath);
                Trace.Listeners.Add(listener);
                Trace.AutoFlush = true;
            }
        }
    }
}
