/*
 * Drives each HTTP route of a started engine and checks its answers against the files EngineHost
 * writes to the feeder. Most tests start a fresh EngineHost, wait for its listener, connect and
 * scan as app1, then fetch the URLs that /getitemlist.xml gives for each document. Fetched bytes
 * are compared with EngineHost.Image for that side's seed: id for the front, id + 100 for the
 * rear, id + 200 for the first snippet, and id + 300 or id + 400 for the extra files some tests
 * add. Other tests cover device state, stop, clear, disconnect and override, error codes, web
 * pages, CORS preflight, POST handled as GET and HTTPS.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Eldalix.Everest.Tests
{
    /// <summary>The engine's HTTP routes, each through the started engine and the scanner stand-in.</summary>
    public class EngineRouteTests
    {
        /// <summary>
        /// Connects and scans as app1 with only the installed parameters, then waits for the given
        /// count. Tests that need a posted configuration call Send themselves instead.
        /// </summary>
        internal static MatchCollection ScanAll(EngineHost engine, int documents)
        {
            Assert.Equal(200, engine.Get("/connect").Status);
            Assert.Equal("Feeding", engine.Get("/scan").Text);
            return engine.WaitForItems(documents);
        }

        [Fact]
        public void StartsAnswersItsVersionAndWritesItsLog()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                // The version text is expected to begin with "1.0.0,".
                Assert.StartsWith("1.0.0,", engine.Get("/getengineversion").Text);
                Assert.Equal(403, engine.Get("/logstatus").Status);
                // The log file is expected in the install folder once the engine answers.
                Assert.True(File.Exists(Path.Combine(EngineHost.InstallFolder, "EverestEngine.log")));
            }
        }

        [Fact]
        public void ScannedItemsComeBackThroughTheirUrls()
        {
            // The web GUI's default Group 4 front image, the designer's default second front image and two snippets.
            string snippet = "<Snippet1><Enabled>1</Enabled><IsFront>1</IsFront><Width>40</Width><Height>20</Height><Color>GRAY</Color></Snippet1>";
            // Uses GIV for the front; the test expects its URL to end in /F1.TIF and the image to
            // be served as TIFF.
            string configuration = "<Configuration><Checks><FrontImage1><Enabled>1</Enabled><Format>GIV</Format></FrontImage1>" + snippet + snippet.Replace("Snippet1", "Snippet2") + "</Checks></Configuration>";
            using (EngineHost engine = new EngineHost())
            {
                // The extra _F2.png and _S2.png files are written after the host starts but before
                // the scan, with seeds i + 300 and i + 400.
                for (int i = 1; i <= 3; i++)
                {
                    File.WriteAllBytes(Path.Combine(engine.Feeder, "doc" + i.ToString("D3") + "_F2.png"), EngineHost.Image(i + 300, 16));
                    File.WriteAllBytes(Path.Combine(engine.Feeder, "doc" + i.ToString("D3") + "_S2.png"), EngineHost.Image(i + 400, 16));
                }
                engine.WaitUntilListening();
                Assert.Equal(200, engine.Get("/connect").Status);
                Assert.Equal("Feeding", EngineHost.Send("POST", "/scan", "APPINSTID: app1\r\n", body: configuration).Text);
                MatchCollection items = engine.WaitForItems(3);
                foreach (Match item in items)
                {
                    int id = int.Parse(Regex.Match(item.Value, "<ID>(\\d+)</ID>").Groups[1].Value);
                    // Built from the instance name and the item's ID; the text must equal the MICR
                    // line written for that document.
                    string micrurl = "/MICR/app1/" + id + "/MICR.TXT";
                    Assert.Equal(engine.MicrLines[id - 1], engine.Get(micrurl).Text);
                    string front = Regex.Match(item.Value, "<FrontImage1>(.*?)</FrontImage1>").Groups[1].Value;
                    Assert.EndsWith("/F1.TIF", front);
                    Response image = engine.Get(front);
                    Assert.Contains("Content-Type: image/tiff", image.Head);
                    Assert.Equal(EngineHost.Image(id, 16), image.Body);
                    // Each pair holds an element name and its seed offset; for document 2,
                    // Snippet2 must return Image(402, 16).
                    foreach (string[] part in new[] { new[] { "FrontImage2", "300" }, new[] { "Snippet2", "400" } })
                    {
                        image = engine.Get(Regex.Match(item.Value, "<" + part[0] + ">(.*?)</" + part[0] + ">").Groups[1].Value);
                        Assert.Equal(200, image.Status);
                        Assert.Contains("Content-Type: image/", image.Head);
                        Assert.Equal(EngineHost.Image(id + int.Parse(part[1]), 16), image.Body);
                    }
                    string rear = Regex.Match(item.Value, "<RearImage1>(.*?)</RearImage1>").Groups[1].Value;
                    Assert.Equal(EngineHost.Image(id + 100, 16), engine.Get(rear).Body);
                    // The same URL requested as app2 is expected to answer 510.
                    Assert.Equal(510, engine.Get(micrurl, "app2").Status);
                }
                string json = engine.Get("/getitemlist.json").Text;
                // One "ID" key per document, and the whole answer must be a JSON array of exactly
                // three objects.
                Assert.Equal(3, Regex.Matches(json, "\"ID\": ").Count);
                Assert.Matches("^\\[\\{.*\\},\\{.*\\},\\{.*\\}\\]$", json);
                // Replace turns the escaped slashes back into "/", so the path sent is
                // /MICR/../../Settings.xml; the test expects 404 rather than the settings file.
                Assert.Equal(404, engine.Get("/MICR/..%2F..%2FSettings.xml".Replace("%2F", "/")).Status);
            }
        }

        [Fact]
        public void SnippetsAndTheirOcrComeBackThroughTheirUrls()
        {
            string snippet = "<Snippet1><Enabled>1</Enabled><IsFront>1</IsFront><Width>40</Width><Height>20</Height><Color>GRAY</Color><OCRReadEngine>E13BO</OCRReadEngine></Snippet1>";
            // Both installed snippets read OCR with E13BO, and the OCR text the test expects is
            // the document's MICR line.
            using (EngineHost engine = new EngineHost(checks: snippet + snippet.Replace("Snippet1>", "Snippet10>")))
            {
                for (int i = 1; i <= 3; i++)
                {
                    // Snippet10 reads its image from _S10.bmp, seeded id + 300.
                    File.WriteAllBytes(Path.Combine(engine.Feeder, "doc" + i.ToString("D3") + "_S10.bmp"), EngineHost.Image(i + 300, 16));
                }
                engine.WaitUntilListening();
                foreach (Match item in ScanAll(engine, 3))
                {
                    int id = int.Parse(Regex.Match(item.Value, "<ID>(\\d+)</ID>").Groups[1].Value);
                    Response image = engine.Get(Regex.Match(item.Value, "<Snippet1>(.*?)</Snippet1>").Groups[1].Value);
                    Assert.Equal(EngineHost.Image(id + 200, 16), image.Body);
                    string ocr = Regex.Match(item.Value, "<Snippet1OCRRead>.*?<OCRResultPath>(.*?)</OCRResultPath>").Groups[1].Value;
                    // The file name carries the snippet and read numbers, such as OCR_S1_R1.TXT
                    // for Snippet1.
                    Assert.Equal("/OCR/app1/" + id + "/OCR_S1_R1.TXT", ocr);
                    Assert.Equal(engine.MicrLines[id - 1], engine.Get(ocr).Text);
                    // The greedy .* takes the last OCRResultPath that follows Snippet10OCRRead in
                    // the item.
                    string ocr10 = Regex.Match(item.Value, "<Snippet10OCRRead>.*<OCRResultPath>(.*?)</OCRResultPath>").Groups[1].Value;
                    Assert.Equal("/OCR/app1/" + id + "/OCR_S10_R1.TXT", ocr10);
                    Assert.Equal(engine.MicrLines[id - 1], engine.Get(ocr10).Text);
                }
                Assert.Equal("ONLINE", engine.Get("/currentdevicestate").Text);
            }
        }

        [Fact]
        public void EachDocumentIsPrintedWithItsSequenceNumber()
        {
            // With base 100 and increment 5, document i is expected to be printed as 100 + 5 * i,
            // so 105, 110 and 115.
            string print = "<PrintArea1><PrintingEnabled>true</PrintingEnabled><PrintText>No. ${SEQUENCENUMBER}</PrintText><SequenceBase>100</SequenceBase><SequenceIncrement>5</SequenceIncrement></PrintArea1>";
            using (EngineHost engine = new EngineHost(checks: print))
            {
                engine.WaitUntilListening();
                ScanAll(engine, 3);
                for (int i = 1; i <= 3; i++)
                {
                    // The printed text is expected in a .printed file next to each document in the
                    // feeder.
                    Assert.Equal("No. " + (100 + 5 * i), File.ReadAllText(Path.Combine(engine.Feeder, "doc" + i.ToString("D3") + ".printed")));
                }
            }
        }

        [Fact]
        public void DeviceStateInformationAndException()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                ScanAll(engine, 3);
                Assert.Equal("ONLINE", engine.Get("/currentdevicestate").Text);
                // The expected serial number is the feeder folder's name, "f" followed by eight
                // hex digits.
                Assert.Contains("<SerialNumber>" + Path.GetFileName(engine.Feeder) + "</SerialNumber>", engine.Get("/deviceinformation").Text);
                Assert.StartsWith("CODE=", engine.Get("/getdeviceexception").Text);
                // Both exception routes are expected to return the same text.
                Assert.Equal(engine.Get("/getdeviceexception").Text, engine.Get("/deviceexception").Text);
            }
        }

        [Fact]
        public void StopClearDisconnectAndOverride()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                ScanAll(engine, 3);
                Assert.Equal(200, engine.Get("/stop").Status);
                Assert.Equal(200, engine.Get("/clear").Status);
                Assert.DoesNotContain("<Document>", engine.Get("/getitemlist.xml").Text);
                Assert.Equal(200, engine.Get("/disconnect").Status);
                // After stop, clear and disconnect, another instance is expected to connect.
                Assert.Equal(200, engine.Get("/connect", "app2").Status);

                // With app2 connected, a wrong override key is expected to get 520 and app3 still
                // 510. A reset with the key in the query string then lets app3 connect.
                Assert.Equal(520, engine.Get("/override?AppInstId=wrong-key", null).Status);
                Assert.Equal(510, engine.Get("/connect", "app3").Status);
                Assert.Equal(200, engine.Get("/reset?AppInstId=change-this-override-key", null).Status);
                Assert.Equal(200, engine.Get("/connect", "app3").Status);
            }
        }

        [Fact]
        public void ErrorAnswers()
        {
            // Forty documents with 2,000,000-byte sides keep the first scan running, so app1's
            // second /scan is expected to get 530.
            using (EngineHost engine = new EngineHost(documents: 40, imagesize: 2000000))
            {
                engine.WaitUntilListening();
                Assert.Equal(200, engine.Get("/connect").Status);
                Assert.Equal(510, engine.Get("/connect", "app2").Status);
                Assert.Equal(510, engine.Get("/scan", "app2").Status);
                Assert.Equal("Feeding", engine.Get("/scan").Text);
                Assert.Equal(530, engine.Get("/scan").Status);
            }
            // With StrictConnection on, only the configured AppInstId is expected to connect, and
            // any other gets 512.
            Dictionary<string, string> strict = new Dictionary<string, string> { { "StrictConnection/Enabled", "true" }, { "StrictConnection/AppInstId", "the-only-app" } };
            using (EngineHost engine = new EngineHost(settings: strict))
            {
                engine.WaitUntilListening();
                Assert.Equal(512, engine.Get("/connect", "app1").Status);
                Assert.Equal(200, engine.Get("/connect", "the-only-app").Status);
            }
        }

        [Fact]
        public void WebPagesFromTheWebLibrary()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                foreach (string page in new[] { "/", "/diagnostics.html" })
                {
                    Response answer = engine.Get(page);
                    Assert.Equal(200, answer.Status);
                    // No {UPPERCASE} token may be left in a page, so every placeholder of that
                    // form must have been filled.
                    Assert.DoesNotMatch("\\{[A-Z]+\\}", answer.Text);
                    Assert.Contains("Available for connection.", answer.Text);
                }
                Assert.Contains("id=\"scanStop\"", engine.Get("/default.html").Text);

                // The web GUI's Connect & Scan with JPEG at 300 dpi for the front image, as its script sends it.
                Assert.Equal(200, engine.Get("/connect", "EV_EN_INT").Status);
                string configuration = "<Configuration><Checks><FrontImage1><Enabled>1</Enabled><Format>JPEG</Format><Resolution>300</Resolution></FrontImage1>" +
                    "<RearImage1><Enabled>1</Enabled><Format>GIV</Format><Resolution>200</Resolution></RearImage1><DefaultPocket>2</DefaultPocket></Checks>" +
                    "<CredentialUserName></CredentialUserName><CredentialPassword></CredentialPassword></Configuration>";
                Assert.Equal("Feeding", EngineHost.Send("POST", "/scan", "APPINSTID: EV_EN_INT\r\n", body: configuration).Text);
                foreach (Match item in engine.WaitForItems(3, "EV_EN_INT"))
                {
                    int id = int.Parse(Regex.Match(item.Value, "<ID>(\\d+)</ID>").Groups[1].Value);
                    // The front URL is built by hand; a JPEG front is expected at F1.JPG under the
                    // EV_EN_INT folder.
                    Assert.Equal(EngineHost.Image(id, 16), engine.Get("/Images/EV_EN_INT/" + id + "/F1.JPG", "EV_EN_INT").Body);
                }
                // Reloaded with no APPINSTID header, the page is expected to show the posted JPEG
                // and 300 dpi choices as selected.
                string reloaded = engine.Get("/default.html", null).Text;
                Assert.Contains("<option value=\"Jpeg\" selected=\"selected\" >", reloaded);
                Assert.Contains("<option value=\"300\" selected=\"selected\">", reloaded);
                Assert.Contains("Available for connection.", reloaded);
                Assert.Equal(200, engine.Get("/connect").Status);
                // While app1 is connected, the page served to app2 is expected to offer override
                // instead of the stop button.
                string busy = engine.Get("/default.html", "app2").Text;
                Assert.DoesNotContain("id=\"scanStop\"", busy);
                Assert.Contains("onclick=\"override()\"", busy);
                Response icon = engine.Get("/favicon.ico");
                Assert.Contains("Content-Type: image/x-icon", icon.Head);
                // 0, 0, 1, 0 are the reserved word and the type 1 that begin an ICO file.
                Assert.Equal(new byte[] { 0, 0, 1, 0 }, new[] { icon.Body[0], icon.Body[1], icon.Body[2], icon.Body[3] });
            }
        }

        [Fact]
        public void ForbiddenRoutesAndMissingModules()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                foreach (string route in new[] { "/time", "/accesschallenge.php", "/getcacertder.php", "/getcacertpem.php", "/getuserconf.php" })
                {
                    Assert.Equal(403, engine.Get(route).Status);
                }
                // The card reader routes are expected to answer 800.
                Assert.Equal(800, engine.Get("/getcardreaderstatus").Status);
                Assert.Equal(800, engine.Get("/getcardstatus").Status);
                Assert.Equal(404, engine.Get("/everestcapture.pdf").Status);
            }
        }

        [Fact]
        public void OptionsAnswersThePreflightAndPostIsAnsweredLikeGet()
        {
            using (EngineHost engine = new EngineHost())
            {
                engine.WaitUntilListening();
                // The Origin header is expected to be echoed back in Access-Control-Allow-Origin.
                Response preflight = EngineHost.Send("OPTIONS", "/connect", "Origin: http://example.test\r\nAccess-Control-Request-Method: GET\r\n");
                Assert.Contains("Access-Control-Allow-Origin: http://example.test", preflight.Head);
                // A POST with a form body is expected to get the same answer as a GET of the
                // route.
                Response post = EngineHost.Send("POST", "/getengineversion", "", body: "x=1");
                Assert.Equal(200, post.Status);
                Assert.StartsWith("1.0.0,", post.Text);
            }
        }

        [Fact]
        public void HttpsServesTheSameRoutes()
        {
            using (EngineHost engine = new EngineHost(settings: new Dictionary<string, string> { { "Server/HttpsEnabled", "true" } }))
            {
                engine.WaitUntilListening();
                // WaitUntilListening polls only port 8080, so the test waits one more second
                // before using the HTTPS port 44343.
                Thread.Sleep(1000);
                Response answer = EngineHost.Send("GET", "/getengineversion", "", 44343, tls: true);
                Assert.StartsWith("1.0.0,", answer.Text);
            }
        }
    }
}
