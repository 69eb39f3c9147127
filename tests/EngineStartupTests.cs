/*
 * Starts the engine under chosen Settings.xml values and checks what each one visibly does: a UDP
 * announcement caught inside two private network namespaces, notifications that reach this class
 * through a TCP remoting bridge, images copied into a per-day folder, and a guardian service that
 * restarts a killed engine and stops it on shutdown. Run and WaitForEngine are the shared helpers
 * for running a command and polling the process list. Only the remoting test uses the received
 * list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Eldalix.EverestAPI;
using Xunit;

namespace Eldalix.Everest.Tests
{
    /// <summary>What Settings.xml switches on at the engine's start, and the guardian that keeps it running.</summary>
    public class EngineStartupTests : IObserver
    {
        /// <summary>
        /// Keeps notifications in the order they arrive, because the remoting test compares the
        /// exact sequence.
        /// </summary>
        private readonly List<string> received = new List<string>();

        /// <summary>
        /// Called for each notification once Cache.Attach(this) has registered this instance as an
        /// observer; the lock guards the list against calls from another thread.
        /// </summary>
        void IObserver.NotifyServer(string clientcommand)
        {
            lock (received)
            {
                received.Add(clientcommand);
            }
        }

        /// <summary>
        /// Reads all of stdout before WaitForExit, since waiting first can block when the output
        /// fills the pipe. The exit code is ignored.
        /// </summary>
        private static string Run(string file, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void BroadcastAnnouncesTheEngineInsideAPrivateNetwork()
        {
            // Two network namespaces joined by a veth pair: the datagram never leaves them.
            Run("ip", "netns add evbcast1");
            Run("ip", "netns add evbcast2");
            // The finally block deletes both namespaces even when setup or the assertion fails.
            try
            {
                Run("ip", "link add evbc1 netns evbcast1 type veth peer name evbc2 netns evbcast2");
                Run("ip", "-n evbcast1 addr add 10.213.0.1/24 dev evbc1");
                Run("ip", "-n evbcast2 addr add 10.213.0.2/24 dev evbc2");
                Run("ip", "-n evbcast1 link set evbc1 up");
                Run("ip", "-n evbcast2 link set evbc2 up");
                Run("ip", "-n evbcast1 link set lo up");
                // Gives outgoing datagrams in evbcast1 an interface to leave by, since the
                // namespace otherwise has only the /24 route.
                Run("ip", "-n evbcast1 route add default dev evbc1");
                // Binds UDP port 49516 on every address in evbcast2 and prints the payload of the
                // first datagram. After 20 seconds Python raises instead, stdout stays empty and
                // the assertion fails.
                ProcessStartInfo listen = new ProcessStartInfo("ip", "netns exec evbcast2 python3 -c \"import socket; s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM); " +
                    "s.bind(('', 49516)); s.settimeout(20); print(s.recvfrom(1000)[0].decode())\"") { UseShellExecute = false, RedirectStandardOutput = true };
                // The receiver is started before the engine host is created.
                using (Process receiver = Process.Start(listen))
                using (new EngineHost(settings: new Dictionary<string, string> { { "Server/BroadcastEnabled", "true" }, { "Server/FriendlyName", "Counter 7" } }, netns: "evbcast1"))
                {
                    // ReadToEnd returns once Python exits. The payload is ';'-separated: a fixed
                    // tag, the FriendlyName setting, 8080 and a trailing empty field.
                    Assert.Equal("EverestEngine;Counter 7;8080;", receiver.StandardOutput.ReadToEnd().Trim());
                }
            }
            finally
            {
                Run("ip", "netns del evbcast1");
                Run("ip", "netns del evbcast2");
            }
        }

        [Fact]
        public void EverNeXtGuiHearsTheEngineThroughTheRemotingBridge()
        {
            // The test takes the GUI side on port 65005 under "GUIInterface", while the engine's
            // side is reached on port 65004.
            ChannelServices.RegisterChannel(new TcpChannel(65005), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(EldalixRemoteObject), "GUIInterface", WellKnownObjectMode.Singleton);
            Cache.Attach(this);
            using (EngineHost engine = new EngineHost(settings: new Dictionary<string, string> { { "EverNeXt/IsEverNeXt", "true" } }))
            {
                engine.WaitUntilListening();
                EldalixRemoteObject bridge = (EldalixRemoteObject)Activator.GetObject(typeof(EldalixRemoteObject), "tcp://127.0.0.1:65004/EngineInterface");
                // The expected order says the engine reports availability true before /connect and
                // false after it.
                bridge.SetClientCommand("EngineAvailable", "");
                Assert.Equal(200, engine.Get("/connect").Status);
                bridge.SetClientCommand("EngineAvailable", "");
                bridge.SetClientCommand("CurrentDeviceState", "");
            }
            // Each entry is "command:::value", in the order of the three SetClientCommand calls.
            Assert.Equal(new[] { "EngineAvailable:::true", "EngineAvailable:::false", "CurrentDeviceState:::Online" }, received);
        }

        [Fact]
        public void WriteToExternalCopiesEachDocumentsImagesIntoADayFolder()
        {
            // A unique folder name: "x" plus the first 8 hex digits of a fresh GUID.
            string external = Path.Combine(Path.GetTempPath(), "x" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Dictionary<string, string> settings = new Dictionary<string, string> { { "AddOns/WriteToExternal", "true" }, { "AddOns/ExternalRootDirectory", external } };
            using (EngineHost engine = new EngineHost(settings: settings))
            {
                engine.WaitUntilListening();
                EngineRouteTests.ScanAll(engine, 3);
                // Waits up to 50 × 200 ms = 10 s for six files, a front and a rear for each of the
                // three documents.
                for (int i = 0; i < 50 && Directory.GetFiles(external, "*", SearchOption.AllDirectories).Length < 6; i++)
                {
                    Thread.Sleep(200);
                }
                string day = Assert.Single(Directory.GetDirectories(external));
                Assert.Equal(6, Directory.GetFiles(day).Length);
                for (int id = 1; id <= 3; id++)
                {
                    // The name pattern pads the id by hand, so for id 2 it is
                    // "*_DOCID0002_F1.JPG". Rear images use the content seed id + 100, which sets
                    // them apart from the fronts.
                    Assert.Equal(EngineHost.Image(id, 16), File.ReadAllBytes(Assert.Single(Directory.GetFiles(day, "*_DOCID000" + id + "_F1.JPG"))));
                    Assert.Equal(EngineHost.Image(id + 100, 16), File.ReadAllBytes(Assert.Single(Directory.GetFiles(day, "*_DOCID000" + id + "_R1.JPG"))));
                }
            }
            Directory.Delete(external, true);
        }

        [Fact]
        public void GuardianStartsTheEngineAgainWhenItDies()
        {
            string guardian = Path.Combine(EngineHost.InstallFolder, "guardian");
            string lockfile = Path.Combine(Path.GetTempPath(), "guardiantest.lock");
            // mono-service runs as a daemon and writes its PID to the -l: lock file, so
            // WaitForExit returns while the guardian keeps running.
            ProcessStartInfo start = new ProcessStartInfo("mono-service", "-l:" + lockfile + " EverestGuardian.exe") { UseShellExecute = false, WorkingDirectory = guardian };
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = EngineHost.InstallFolder;
            // MONO_IOMAP=all makes Mono ignore case and backslashes in file paths.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process.Start(start).WaitForExit();
            try
            {
                Process first = WaitForEngine(null);
                // The pause lets a duplicate engine appear if the guardian were to start one,
                // before the single-process check.
                Thread.Sleep(1500);
                Assert.Single(Process.GetProcessesByName("EverestEngine"));
                first.Kill();
                Process second = WaitForEngine(first.Id);
                Assert.NotEqual(first.Id, second.Id);
                // The Sandbox folder must be gone after the guardian stops, as the final assertion
                // checks.
                Directory.CreateDirectory(Path.Combine(guardian, "Sandbox"));
            }
            finally
            {
                // Sends SIGTERM to the PID recorded by mono-service, which stops the guardian.
                Run("kill", File.ReadAllText(lockfile).Trim());
            }
            for (int i = 0; i < 50 && Process.GetProcessesByName("EverestEngine").Length > 0; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Empty(Process.GetProcessesByName("EverestEngine"));
            Assert.False(Directory.Exists(Path.Combine(guardian, "Sandbox")));
        }

        /// <summary>
        /// Polls up to 100 × 100 ms = 10 s. With notid null, p.Id != notid is true for every
        /// process, so any engine matches. With the killed PID, that process is skipped while it
        /// still appears in the list.
        /// </summary>
        private static Process WaitForEngine(int? notid)
        {
            for (int i = 0; i < 100; i++)
            {
                Process engine = Process.GetProcessesByName("EverestEngine").FirstOrDefault(p => p.Id != notid);
                if (engine != null)
                {
                    return engine;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The guardian started no engine.");
        }
    }
}
