/*
 * Posts request XML to a started engine and checks how it changes what gets scanned. Two tests
 * post a configuration to /scan and read the results from /getitemlist.xml, comparing fetched
 * image bytes with the seeds EngineHost used for the feeder files. The third posts firmware update
 * requests to /currentdevicestate and polls the device state until it settles. Each test owns one
 * EngineHost for its whole run.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Eldalix.Everest.Tests
{
    /// <summary>Request XML posted to the started engine: scan configuration, its overrides, firmware updates.</summary>
    public class EnginePostTests
    {
        /// <summary>
        /// Enables FrontImage1 as PNG_COLOR and one front GRAY snippet of 40 by 20. The first test
        /// derives a competing configuration from it by renaming the format and the snippet.
        /// </summary>
        private const string Configuration = "<Configuration><Checks><FrontImage1><Enabled>1</Enabled><Format>PNG_COLOR</Format></FrontImage1>" +
            "<Snippet1><Enabled>1</Enabled><IsFront>1</IsFront><Width>40</Width><Height>20</Height><Color>GRAY</Color></Snippet1></Checks></Configuration>";

        private static Response Post(string path, string appinstid, string body)
        {
            // Uses Send's default port 8080 without TLS. The non-empty body makes Send add a
            // Content-Length header.
            return EngineHost.Send("POST", path, "APPINSTID: " + appinstid + "\r\n", body: body);
        }

        [Fact]
        public void PostedConfigurationIsAppliedToTheScan()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                Assert.Equal(200, engine.Get("/connect").Status);
                string other = Configuration.Replace("PNG_COLOR", "BMP_COLOR").Replace("Snippet1", "Snippet2");
                // app2 posts while app1 holds the connection. The test expects 510 and expects
                // neither app2's BMP format nor its Snippet2 in the scanned items.
                Assert.Equal(510, Post("/scan", "app2", other).Status);
                // A client may write its header names in lower case.
                Assert.Equal("Feeding", EngineHost.Send("POST", "/scan", "APPINSTID: app1\r\n", body: Configuration, lengthHeader: "content-length").Text);
                foreach (Match item in engine.WaitForItems(3))
                {
                    int id = int.Parse(Regex.Match(item.Value, "<ID>(\\d+)</ID>").Groups[1].Value);
                    // Fetched as the item list gives it; the bytes must equal seed id, the front
                    // file written for that document, served as PNG per the posted format.
                    Response front = engine.Get(Regex.Match(item.Value, "<FrontImage1>(.*?)</FrontImage1>").Groups[1].Value);
                    Assert.Contains("Content-Type: image/png", front.Head);
                    Assert.Equal(EngineHost.Image(id, 16), front.Body);
                    // Seed id + 200 is the document's _S1.bmp file.
                    Assert.Equal(EngineHost.Image(id + 200, 16), engine.Get(Regex.Match(item.Value, "<Snippet1>(.*?)</Snippet1>").Groups[1].Value).Body);
                    Assert.DoesNotContain("<Snippet2>", item.Value);
                }
            }
        }

        [Fact]
        public void InstalledOverridesWinOverThePostedConfiguration()
        {
            // Adds FrontImage1 with Override attributes to the installed Checks; the test expects
            // its JPEG format to win over the posted PNG_COLOR.
            using (EngineHost engine = new EngineHost(checks: "<FrontImage1 Override=\"true\"><Format Override=\"true\">JPEG</Format></FrontImage1>"))
            {
                engine.WaitUntilListening();
                Assert.Equal(200, engine.Get("/connect").Status);
                Assert.Equal("Feeding", Post("/scan", "app1", Configuration).Text);
                foreach (Match item in engine.WaitForItems(3))
                {
                    // \d matches a single digit, which holds for the three documents scanned here.
                    Assert.Matches("<FrontImage1>/Images/app1/\\d/F1.JPG</FrontImage1>", item.Value);
                    // The posted snippet, which no override touches, is still expected to be
                    // applied.
                    Assert.Contains("<Snippet1>", item.Value);
                }
            }
        }

        [Fact]
        public void FirmwareUpdateFromTheFirmwareFolder()
        {
            string folder = Path.Combine(EngineHost.InstallFolder, "FW");
            // The folder is created under the install folder and removed in finally, even when an
            // assertion fails.
            Directory.CreateDirectory(folder);
            // The first line is the release the test later expects from /deviceinformation.
            File.WriteAllText(Path.Combine(folder, "test-firmware.bin"), "9.8.7\nimage bytes\n");
            try
            {
                using (EngineHost engine = new EngineHost())
                {
                    engine.WaitUntilListening();
                    Assert.Contains("<option value=\"test-firmware.bin\">", engine.Get("/diagnostics.html").Text);
                    Assert.Equal(200, engine.Get("/connect").Status);
                    string request = "<FirmwareUpdate><UpdateFW>true</UpdateFW><UpdateFPGA>true</UpdateFPGA><FWFileName>{0}</FWFileName></FirmwareUpdate>";
                    // A file name that climbs out of the firmware folder; the state is expected to
                    // stay ONLINE, checked again a second later.
                    Assert.Equal("ONLINE", Post("/currentdevicestate", "app1", string.Format(request, "../Settings.xml")).Text);
                    Thread.Sleep(1000);
                    Assert.Equal("ONLINE", engine.Get("/currentdevicestate").Text);
                    Post("/currentdevicestate", "app1", string.Format(request, "missing.bin"));
                    // Up to 25 polls 200 ms apart, about 5 seconds, for a file that does not exist
                    // to end in FAILED.
                    for (int i = 0; i < 25 && engine.Get("/currentdevicestate").Text != "FAILED"; i++)
                    {
                        Thread.Sleep(200);
                    }
                    Assert.Equal("FAILED", engine.Get("/currentdevicestate").Text);
                    Post("/currentdevicestate", "app1", string.Format(request, "test-firmware.bin"));
                    // Up to 100 polls, about 20 seconds, for the real file to reach UPDATEDBOTH.
                    for (int i = 0; i < 100 && engine.Get("/currentdevicestate").Text != "UPDATEDBOTH"; i++)
                    {
                        Thread.Sleep(200);
                    }
                    Assert.Equal("UPDATEDBOTH", engine.Get("/currentdevicestate").Text);
                    Assert.Contains("<FirmwareRelease>9.8.7</FirmwareRelease>", engine.Get("/deviceinformation").Text);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
