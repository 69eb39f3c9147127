/*
 * Runs the installed engine as a child process for one test and gives the test a raw HTTP client
 * for it. The constructor writes a feeder folder of MICR text and seeded random image bytes,
 * rewrites Settings.xml and DefaultParameters.xml in the install folder, then starts mono. Dispose
 * kills the process and writes both files back, so a host must be disposed before the next one
 * starts. Every host edits the same install folder and uses the same ports, so the assembly turns
 * test parallelization off. Response splits the bytes that Send reads into status, header text and
 * body.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Eldalix.Everest.Tests
{
    /// <summary>
    /// Starts the installed engine as start-engine.sh does (mono EverestEngine.exe in
    /// /usr/local/bin/everestengine), with Settings.xml changed and DefaultParameters.xml's Checks
    /// added to as a test asks, and a feeder folder of documents for the scanner stand-in.
    /// </summary>
    public sealed class EngineHost : IDisposable
    {
        public const string InstallFolder = "/usr/local/bin/everestengine";
        private readonly Process process;
        /// <summary>
        /// Original texts of the two XML files, written back unchanged by Dispose.
        /// </summary>
        private readonly string savedSettings;
        private readonly string savedParameters;
        public readonly string Feeder;
        /// <summary>
        /// One entry per document in feeder order, so index i - 1 holds the line written to
        /// docNNN.txt with NNN = i; tests look lines up by item ID this way.
        /// </summary>
        public readonly List<string> MicrLines = new List<string>();

        public EngineHost(int documents = 3, Dictionary<string, string> settings = null, string netns = null, int imagesize = 16, string checks = "")
        {
            Feeder = Path.Combine(Path.GetTempPath(), "f" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Feeder);
            for (int i = 1; i <= documents; i++)
            {
                // For i = 1 this gives ":011000011:12345678<1001<;0000012510;", so each document's
                // line differs by its number.
                string micr = ":01100001" + i + ":12345678<100" + i + "<;00000125" + i + "0;";
                MicrLines.Add(micr);
                File.WriteAllText(Path.Combine(Feeder, "doc" + i.ToString("D3") + ".txt"), micr + "\n");
                // Seeds i, i + 100 and i + 200 keep the front, rear and snippet bytes distinct for
                // up to 100 documents. Tests rebuild the expected bytes from the same seeds.
                File.WriteAllBytes(Path.Combine(Feeder, "doc" + i.ToString("D3") + "_F1.jpg"), Image(i, imagesize));
                File.WriteAllBytes(Path.Combine(Feeder, "doc" + i.ToString("D3") + "_R1.jpg"), Image(i + 100, imagesize));
                File.WriteAllBytes(Path.Combine(Feeder, "doc" + i.ToString("D3") + "_S1.bmp"), Image(i + 200, imagesize));
            }

            string settingsPath = Path.Combine(InstallFolder, "Settings.xml");
            savedSettings = File.ReadAllText(settingsPath);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(savedSettings);
            // Each key is an XPath relative to the root element, such as StrictConnection/Enabled.
            // A key that selects no node makes SelectSingleNode return null, and the assignment
            // then throws.
            foreach (KeyValuePair<string, string> setting in settings ?? new Dictionary<string, string>())
            {
                xml.DocumentElement.SelectSingleNode(setting.Key).InnerText = setting.Value;
            }
            xml.Save(settingsPath);
            string parametersPath = Path.Combine(InstallFolder, "DefaultParameters.xml");
            savedParameters = File.ReadAllText(parametersPath);
            // The checks text goes in before the closing Checks tag; with the default empty string
            // the file is written back unchanged.
            File.WriteAllText(parametersPath, savedParameters.Replace("</Checks>", checks + "</Checks>"));
            // Removes any Output folder left by an earlier host before the engine starts.
            if (Directory.Exists(Path.Combine(InstallFolder, "Output")))
            {
                Directory.Delete(Path.Combine(InstallFolder, "Output"), true);
            }

            // With a namespace name, "ip netns exec" runs the same mono command inside that
            // network namespace.
            ProcessStartInfo start = netns == null
                ? new ProcessStartInfo("mono", "EverestEngine.exe")
                : new ProcessStartInfo("ip", "netns exec " + netns + " mono EverestEngine.exe");
            start.WorkingDirectory = InstallFolder;
            // EnvironmentVariables only reach the child process when UseShellExecute is false.
            start.UseShellExecute = false;
            // Lets the loader find native libraries placed in the install folder.
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = InstallFolder;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Points the engine at this host's feeder folder.
            start.EnvironmentVariables["EVEREST_SCANNER_FEEDER"] = Feeder;
            process = Process.Start(start);
        }

        /// <summary>Bytes that stand for one image: distinct for each document and side.</summary>
        public static byte[] Image(int seed, int size)
        {
            byte[] bytes = new byte[size];
            // A Random with a fixed seed yields the same bytes on every call, so a test can
            // rebuild the expected image from the seed and size alone.
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        public void WaitUntilListening(int port = 8080)
        {
            // Up to 100 polls 200 ms apart, about 20 seconds plus request time. Connection errors
            // before the server listens are swallowed and retried.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // A null appinstid sends no APPINSTID header.
                    if (Get("/getengineversion", null, port).Status == 200)
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("The engine did not start listening.");
        }

        /// <summary>The scanned items of /getitemlist.xml, once there are as many as expected.</summary>
        public MatchCollection WaitForItems(int documents, string appinstid = "app1")
        {
            // Up to 150 polls 200 ms apart, about 30 seconds. It returns only when the count
            // equals documents exactly, so extra items also end in the timeout.
            for (int i = 0; i < 150; i++)
            {
                // Without RegexOptions.Singleline the dot does not cross line ends, so a Document
                // element must sit on one line to match. The lazy .*? keeps each match to one
                // element.
                MatchCollection items = Regex.Matches(Get("/getitemlist.xml", appinstid).Text, "<Document>.*?</Document>");
                if (items.Count == documents)
                {
                    return items;
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("The scanned items did not all arrive.");
        }

        public Response Get(string path, string appinstid = "app1", int port = 8080)
        {
            // A null appinstid leaves the header out; an empty string still sends an empty
            // APPINSTID header.
            return Send("GET", path, appinstid == null ? "" : "APPINSTID: " + appinstid + "\r\n", port);
        }

        /// <summary>
        /// Opens a new connection per request and reads until the engine closes it. Each line in
        /// headers must end in \r\n.
        /// </summary>
        public static Response Send(string method, string path, string headers, int port = 8080, bool tls = false, string body = "", string lengthHeader = "Content-Length")
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                Stream stream = client.GetStream();
                if (tls)
                {
                    // The callback returns true for every certificate, so the handshake completes
                    // with whatever certificate the engine presents.
                    SslStream ssl = new SslStream(stream, false, (s, c, ch, e) => true);
                    ssl.AuthenticateAsClient("localhost");
                    stream = ssl;
                }
                // The length counts the body's characters, which equals its ASCII bytes.
                // lengthHeader lets a test spell the header differently, such as content-length.
                // An empty body sends no length header at all.
                byte[] request = Encoding.ASCII.GetBytes(method + " " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n" + headers +
                    (body.Length > 0 ? lengthHeader + ": " + body.Length + "\r\n" : "") + "\r\n" + body);
                stream.Write(request, 0, request.Length);
                // When the 30 second read timeout fires, the IOException below is swallowed and
                // whatever has arrived is parsed.
                stream.ReadTimeout = 30000;
                MemoryStream answer = new MemoryStream();
                try
                {
                    stream.CopyTo(answer);
                }
                catch (IOException)
                {
                }
                return new Response(answer.ToArray());
            }
        }

        public void Dispose()
        {
            try
            {
                // Kill throws if the process has already exited; that is ignored so the files are
                // still restored.
                process.Kill();
            }
            catch (Exception)
            {
            }
            // Waits up to 10 seconds before the XML files are rewritten under the engine.
            process.WaitForExit(10000);
            File.WriteAllText(Path.Combine(InstallFolder, "Settings.xml"), savedSettings);
            File.WriteAllText(Path.Combine(InstallFolder, "DefaultParameters.xml"), savedParameters);
            // File.Delete does not throw when the file is absent.
            File.Delete(Path.Combine(InstallFolder, "savedguistate.xml"));
            Directory.Delete(Feeder, true);
        }
    }

    /// <summary>An HTTP answer: status code, header lines and body bytes.</summary>
    public sealed class Response
    {
        /// <summary>
        /// 0 when no status code can be parsed, as for an empty answer.
        /// </summary>
        public readonly int Status;
        public readonly string Head;
        public readonly byte[] Body;

        public Response(byte[] raw)
        {
            // The engine ends its text answers' header lines with "\n" alone, its images' with "\r\n".
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(raw);
            // Only an answer starting with exactly "HTTP/1.1 200 OK\r\n" is split at a blank CRLF
            // line; every other answer is split at "\n\n".
            string separator = text.StartsWith("HTTP/1.1 200 OK\r\n") ? "\r\n\r\n" : "\n\n";
            // ISO-8859-1 maps each byte to one char, so an index in text is also a byte offset in
            // raw, which the Body arithmetic relies on.
            int end = text.IndexOf(separator, StringComparison.Ordinal);
            Head = end < 0 ? text : text.Substring(0, end);
            // Example: 30 raw bytes with "\r\n\r\n" found at index 20 give a 6-byte body copied
            // from offset 24. Without a separator, Head is the whole text and Body is empty.
            Body = new byte[end < 0 ? 0 : raw.Length - end - separator.Length];
            Array.Copy(raw, raw.Length - Body.Length, Body, 0, Body.Length);
            string[] status = Head.Split(' ');
            // "HTTP/1.1 404 Not Found" splits into "HTTP/1.1", "404", and so on, giving 404.
            Status = status.Length > 1 && int.TryParse(status[1], out int code) ? code : 0;
        }

        public string Text
        {
            // Decodes the body as UTF-8 for text comparisons; image checks use Body directly.
            get { return Encoding.UTF8.GetString(Body); }
        }
    }
}
