/*
 * Runs as a Windows service that keeps an EverestEngine process running. OnStart creates a 500 ms
 * timer, and each tick looks for a process by that name and launches EverestEngine.exe from the
 * service's own folder if none is found. The tick handler pauses the timer while it checks, so the
 * next interval counts from the end of each check. OnStop stops the timer, kills every
 * EverestEngine process and deletes the Sandbox folder beside the service executable, tracing each
 * step and any failure.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Eldalix.EverestGuardian
{
    public class EverestGuardianService : ServiceBase
    {
        /// <summary>
        /// Shared by OnStart, the tick handler and ShutdownEngine, and created only in OnStart.
        /// </summary>
        private Timer guardianTimer;

        public EverestGuardianService()
        {
            Console.WriteLine("Initializing Guardian service");
            Trace.WriteLine("Initializing Guardian service");
            InitializeComponent();
        }

        private IContainer components;

        protected override void OnStart(string[] args)
        {
            guardianTimer = new Timer();
            // At 500 ms the engine is checked about twice a second.
            guardianTimer.Interval = 500;
            guardianTimer.Elapsed += guardiantimer_Elapsed;
            guardianTimer.Start();
        }

        protected override void OnStop()
        {
            guardianTimer.Stop();
            ShutdownEngine();
        }

        private void guardiantimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            guardianTimer.Stop();
            // Matches by process name only, so any running process with this name counts, whatever
            // folder it came from.
            if (Process.GetProcessesByName("EverestEngine").Length == 0)
            {
                Trace.WriteLine("Engine process is not running.  Launching engine.");
                try
                {
                    // The path is the service folder plus the file name, e.g.
                    // C:\Svc\EverestGuardian.exe gives C:\Svc\EverestEngine.exe.
                    Process.Start(new ProcessStartInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                                                       @"\EverestEngine.exe") {UseShellExecute = true});
                }
                catch (Exception ex)
                {
                    // The failure is only logged, and the timer restarts below, so the launch is
                    // retried on the next tick.
                    Trace.WriteLine("Error launching engine.  Exception: " + ex.Message);
                }
            }
            guardianTimer.Start();
        }

        /// <summary>
        ///     Stops the EverestEngine
        /// </summary>
        private void ShutdownEngine()
        {
            //Stop the timer from counting down before we shut down the EverestEngine
            Trace.WriteLine("Shutting down the engine.");
            // Stopping first keeps a pending tick from relaunching the engine while it is being
            // killed.
            guardianTimer.Stop();

            //Kill the engine process
            var processList = Process.GetProcessesByName("EverestEngine");
            if (processList.Length >= 0)
            {
                Trace.WriteLine("Closing engine process.");
                for (var i = 0; i < processList.Length; i++)
                {
                    // Kill ends the process at once, without letting it close itself.
                    processList[i].Kill();
                }
            }

            //Remove the sandbox
            try
            {
                Trace.WriteLine("Removing engine sandbox.");
                // Deletes the folder and everything inside it. Any error, such as a missing
                // folder, is caught and traced below.
                Directory.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Sandbox", true);
                Trace.WriteLine("Sandbox successfully removed.");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Error removing engine sandbox.  Exception: " + ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();

            ServiceName = "Service1";
        }
    }
}
