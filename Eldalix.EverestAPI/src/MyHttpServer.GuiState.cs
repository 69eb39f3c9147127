/*
 * Handles three jobs for the HTTP server's GUI. It answers OPTIONS requests by passing the
 * request's Origin header to the processor's response writer, and it maps a fixed list of static
 * asset paths to MIME types. It also saves the GUI settings and later restores them into the page.
 * SaveGuiState reduces and escapes the incoming settings XML and writes it to savedguistate.xml
 * under the Everest path. LoadGuiState reads that file and passes it to ParseGuiState, which marks
 * matching options as selected in the page HTML and fills its placeholders; on a missing or
 * unreadable file it uses SetDefaultGuiStateSelected instead. All HTML editing is plain string
 * search and replace, so these methods depend on the exact text of the page template.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Diagnostics;

namespace Eldalix.EverestAPI
{
    public partial class MyHttpServer : HttpServer
    {
        /// <summary>
        /// Handles an HTTP OPTIONS request. It logs each header slot, hands the Origin header value
        /// to the processor's success writer for OPTIONS, and then flushes the output stream.
        /// </summary>
        public override void handleOPTIONSRequest(HttpProcessor p)
        {
            // Each log line is prefixed by BuildLogLineEntry with a result code and the current
            // method's name, read through reflection.
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // The index is used only by the header logging loop below.
            int sx = 0;
            string originheader;

            // Looks up each integer index from 0 to Count - 1 and logs the result. The ?. turns a
            // null lookup result into an empty value in the log text instead of throwing.
            for (sx = 0; sx < p.httpHeaders.Count; sx++)
            {


                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Received Header: " + p.httpHeaders[sx]?.ToString() + ", Method: OPTIONS");

            }

            // The explicit cast throws InvalidCastException if the stored value is not a string. A
            // null value passes through the cast and is handed on as null.
            originheader = (string)p.httpHeaders["Origin"];
            p.writeSuccessOptionsRequest(originheader);
            // Flushes the underlying stream so the written response is pushed out before the
            // method logs its exit.
            p.outputStream.BaseStream.Flush();
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Acts as an allow-list for static files. It returns the MIME type for a listed asset
        /// path, or an empty string when the path is not listed. A null argument throws at ToUpper.
        /// </summary>
        private string IsUrlAllowed(string fileURL)
        {
            // Upper-casing makes the match case-insensitive, so "/Skin.css" becomes "/SKIN.CSS"
            // and yields "text/css". Matching is still exact: the leading slash is required, and
            // any query string or extra path segment makes the lookup fall to the default.
            switch (fileURL.ToUpper())
            {
                case "/IMG_ELDALIX_LOGO.PNG":
                case "/EXPAND_ICON.PNG":
                case "/COLLAPSE_ICON.PNG":
                case "/BACKGROUND.PNG":
                case "/BACKGROUND_SIDE.PNG":
                case "/BACKGROUND_SIDE_SHADOW.PNG":
                case "/BUTTON_BLUE.PNG":
                case "/BUTTON_BLUE_HOVER.PNG":
                case "/BUTTON_GREEN.PNG":
                case "/BUTTON_GREEN_HOVER.PNG":
                case "/BUTTON_GREY.PNG":
                case "/BUTTON_GREY_HOVER.PNG":
                case "/BUTTON_RED.PNG":
                case "/BUTTON_RED_HOVER.PNG":
                case "/LOGO_EVEREST.PNG":
                case "/LOGO_ELDALIX.PNG":
                case "/SPINNER.PNG":
                case "/VX1.PNG":
                case "/VN.PNG":
                case "/IDEAL.PNG":
                case "/WIDEAL.PNG":
                case "/A4.PNG":
                case "/UP.PNG":
                case "/DOWN.PNG":
                case "/EVERESTSETTINGS.PNG":
                case "/EVERESTINFO.PNG":
                case "/PRODUCTNAMELOGO.PNG":
                    // Every PNG asset in the list above shares this one return value.
                    return "image/png";
                case "/DOWN.GIF":
                case "/DOWN_DISABLED.GIF":
                case "/SPINNER.GIF":
                case "/UP.GIF":
                    return "image/gif";
                case "/EVERNEXT.JS":
                case "/JQUERY.FORM.JS":
                case "/JQUERY-1.7.1.MIN.JS":
                    return "text/javascript";
                case "/SKIN.CSS":
                    return "text/css";
                // An empty string marks a path outside the allow-list; no exception is raised for
                // unknown paths.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Reads the settings XML given as a string and builds a smaller SAVEDSTATE document from
        /// it. Format and resolution values are filed under front or rear, depending on the most
        /// recent image container. Free-text values are escaped, and credentials are reduced to a
        /// presence marker. The result overwrites savedguistate.xml in the Everest path, and
        /// ParseGuiState reads the element names written here.
        /// </summary>
        private void SaveGuiState(string xmlconfiguration)
        {
            // The reader works over the in-memory string, so parsing never touches the file system
            // for the input itself.
            XmlTextReader xmltr = new XmlTextReader(new StringReader(xmlconfiguration));
            // With a null resolver, the reader does not fetch external resources such as DTDs or
            // entities referenced by the input. Parsing then depends only on the given string.
            xmltr.XmlResolver = null;
            // Records which side the next FORMAT or RESOLUTION element belongs to: 0 for front, 2
            // for rear. It starts at 0, so a FORMAT seen before any FRONTIMAGE1 or REARIMAGE1
            // element is saved as the front format.
            int frontrearidx = 0;
            string frontformat = "";
            string rearformat = "";
            string fronttres = "";
            string reartres = "";
            string filesaveformat = "";
            string savedirectory = "";
            // The output is built by string concatenation. The SAVEDSTATE root is opened here and
            // closed after the loop, and the element order in the file follows the order in which
            // elements appear in the input.
            string xmlsavedconfig = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            xmlsavedconfig = xmlsavedconfig + "<SAVEDSTATE>";
            // A malformed input makes Read throw XmlException, which leaves this method before
            // anything is written to disk.
            while (xmltr.Read())
            {
                // End tags are skipped so they cannot match a case a second time. Text and
                // whitespace nodes have an empty Name and fall through every case.
                if (xmltr.NodeType != XmlNodeType.EndElement)
                {
                    // Names are compared upper-cased, so FrontImage1 and FRONTIMAGE1 behave alike.
                    switch (xmltr.Name.ToString().ToUpper())
                    {
                        // Container elements only switch the side. Their own content is not read
                        // here, and the nested FORMAT and RESOLUTION elements are reached by later
                        // Read calls.
                        case "FRONTIMAGE1":
                            {
                                frontrearidx = 0;
                                break;
                            }
                        case "REARIMAGE1":
                            {
                                // From here on, FORMAT and RESOLUTION elements are saved as rear
                                // values until another FRONTIMAGE1 switches back.
                                frontrearidx = 2;
                                break;
                            }
                        case "FORMAT":
                            {
                                if (frontrearidx == 0)
                                {
                                    // ReadString returns the element's text and leaves the reader
                                    // on its end tag, which the next Read steps past.
                                    // SecurityElement.Escape turns <, >, &, quotes and apostrophes
                                    // into entities so the value cannot break the saved XML.
                                    frontformat = xmltr.ReadString();
                                    xmlsavedconfig = xmlsavedconfig + "<FRONT1FORMAT>" + System.Security.SecurityElement.Escape(frontformat) + "</FRONT1FORMAT>";

                                }
                                else if (frontrearidx == 2)
                                {
                                    // This is the same read-and-escape step as for the front side,
                                    // but written under REAR1FORMAT.
                                    rearformat = xmltr.ReadString();
                                    xmlsavedconfig = xmlsavedconfig + "<REAR1FORMAT>" + System.Security.SecurityElement.Escape(rearformat) + "</REAR1FORMAT>";
                                }

                                break;
                            }
                        // Uses the same side rule as FORMAT: a RESOLUTION inside REARIMAGE1
                        // becomes REAR1RESOLUTION, and any other becomes FRONT1RESOLUTION.
                        case "RESOLUTION":
                            {
                                if (frontrearidx == 0)
                                {
                                    fronttres = xmltr.ReadString();
                                    xmlsavedconfig = xmlsavedconfig + "<FRONT1RESOLUTION>" + System.Security.SecurityElement.Escape(fronttres) + "</FRONT1RESOLUTION>";

                                }
                                else if (frontrearidx == 2)
                                {
                                    // Rear resolution text is escaped before it is appended, like
                                    // every other free-text value.
                                    reartres = xmltr.ReadString();
                                    xmlsavedconfig = xmlsavedconfig + "<REAR1RESOLUTION>" + System.Security.SecurityElement.Escape(reartres) + "</REAR1RESOLUTION>";
                                }
                                break;

                            }
                        // Input and saved names differ here: IMAGEDEFINITIONFORMAT is stored as
                        // FILESAVEFORMAT, the name ParseGuiState looks for.
                        case "IMAGEDEFINITIONFORMAT":
                            {
                                filesaveformat = xmltr.ReadString();
                                // A repeated element in the input produces a repeated element in
                                // the output; nothing here removes duplicates.
                                xmlsavedconfig = xmlsavedconfig + "<FILESAVEFORMAT>" + System.Security.SecurityElement.Escape(filesaveformat) + "</FILESAVEFORMAT>";
                                break;
                            }
                        // IMAGEDEFINITIONDESTINATIONDIRECTORY is stored as SAVEDIRECTORY, and its
                        // escaped path text is kept as given.
                        case "IMAGEDEFINITIONDESTINATIONDIRECTORY":
                            {
                                savedirectory = xmltr.ReadString();
                                xmlsavedconfig = xmlsavedconfig + "<SAVEDIRECTORY>" + System.Security.SecurityElement.Escape(savedirectory) + "</SAVEDIRECTORY>";
                                break;
                            }
                        // The credential text is never written. Only the marker CREDENTIAL PRESENT
                        // or an empty element records whether one was supplied, and ParseGuiState
                        // only tests for a non-empty value.
                        case "CREDENTIALUSERNAME":
                            {
                                if (xmltr.ReadString() != "")
                                {
                                    xmlsavedconfig += "<CREDENTIALUSERNAME>CREDENTIAL PRESENT</CREDENTIALUSERNAME>";
                                }
                                else
                                {
                                    xmlsavedconfig += "<CREDENTIALUSERNAME></CREDENTIALUSERNAME>";
                                }

                                break;
                            }
                        // The password gets the same presence-only treatment as the user name, so
                        // no password text reaches the file.
                        case "CREDENTIALPASSWORD":
                            {
                                if (xmltr.ReadString() != "")
                                {
                                    xmlsavedconfig += "<CREDENTIALPASSWORD>CREDENTIAL PRESENT</CREDENTIALPASSWORD>";
                                }
                                else
                                {
                                    xmlsavedconfig += "<CREDENTIALPASSWORD></CREDENTIALPASSWORD>";
                                }
                                break;
                            }
                        // The pocket value is copied unchanged apart from escaping. ParseGuiState
                        // later treats only "1" specially.
                        case "DEFAULTPOCKET":
                            {
                                string defpocket = xmltr.ReadString();
                                xmlsavedconfig = xmlsavedconfig + "<DEFAULTPOCKET>" + System.Security.SecurityElement.Escape(defpocket) + "</DEFAULTPOCKET>";
                                break;

                            }
                    }
                }


            }
            // The root is closed after the whole input has been consumed, so the file is written
            // only after a complete parse.
            xmlsavedconfig += "</SAVEDSTATE>";

            // With append set to false, any previous file is overwritten, so each save replaces
            // the whole state. Settings missing from this input are therefore absent afterwards.
            using (StreamWriter sw = new StreamWriter(GetEverestPath() + dirslash + @"savedguistate.xml", false))
            {
                sw.Write(xmlsavedconfig);
            }

        }

        /// <summary>
        /// Applies saved state XML to the page HTML and returns the edited HTML. It first cuts out
        /// four select blocks by text search, then walks the XML and, for each known element, adds
        /// a selected attribute to one option or fills a placeholder. A malformed XML string throws
        /// out of this method, and the caller catches it.
        /// </summary>
        private string ParseGuiState(string htmldatain, string xmldata)
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // Reads the SAVEDSTATE document produced by SaveGuiState. The SAVEDSTATE root itself
            // matches no case and is ignored.
            XmlTextReader xmltr = new XmlTextReader(new StringReader(xmldata));
            // Each select is tracked by start index, end index, original block text and a working
            // copy that receives the selected attributes. A value of -1 means not found.
            int f1optionsindex = -1;
            int f1optionsendindex = -1;
            int r1optionsindex = -1;
            int r1optionsendindex = -1;
            string f1optionsstr = "";
            string r1optionsstr = "";
            string f1optionsstrwithselected = "";
            string r1optionsstrwithselected = "";
            int f1resoptionsindex = -1;
            int f1resoptionsendindex = -1;
            int r1resoptionsindex = -1;
            int r1resoptionsendindex = -1;
            string f1resoptionsstr = "";
            string r1resoptionsstr = "";
            string f1resoptionsstrwithselected = "";
            string r1resoptionsstrwithselected = "";


            // The select is located by its exact opening text including the id attribute. A
            // different attribute order, quote style or spacing in the template means it is not
            // found.
            f1optionsindex = htmldatain.IndexOf(@"<select id=""front1format""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1optionsindex: " + f1optionsindex.ToString());
            if (f1optionsindex >= 0)
            {
                // The search for the closing tag starts at the select's own start, so it finds
                // that select's </select> rather than an earlier one.
                f1optionsendindex = htmldatain.IndexOf("</select>", f1optionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1optionsendindex: " + f1optionsendindex.ToString());
            }
            // The rear format list is located the same way and independently of the front list's
            // result.
            r1optionsindex = htmldatain.IndexOf(@"<select id=""rear1format""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r11optionsindex: " + r1optionsindex.ToString());
            if (r1optionsindex >= 0)
            {
                r1optionsendindex = htmldatain.IndexOf("</select>", r1optionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r1optionsendindex: " + r1optionsendindex.ToString());

            }
            // The resolution lists use the same start-and-end search as the format lists.
            f1resoptionsindex = htmldatain.IndexOf(@"<select id=""front1resolution""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1resoptionsindex: " + f1resoptionsindex.ToString());
            if (f1resoptionsindex >= 0)
            {
                f1resoptionsendindex = htmldatain.IndexOf("</select>", f1resoptionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1resoptionsendindex: " + f1resoptionsendindex.ToString());
            }
            r1resoptionsindex = htmldatain.IndexOf(@"<select id=""rear1resolution""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r1resoptionsindex: " + r1resoptionsindex.ToString());
            if (r1resoptionsindex >= 0)
            {
                r1resoptionsendindex = htmldatain.IndexOf("</select>", r1resoptionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r1resoptionsendindex: " + r1resoptionsendindex.ToString());
            }
            // For example, a start at 100 and </select> at 400 give a 300-character block. It runs
            // from the < of <select up to, but not including, </select>.
            if (f1optionsindex != -1 && f1optionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting f1 substring");
                f1optionsstr = htmldatain.Substring(f1optionsindex, (f1optionsendindex - f1optionsindex));
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "F1 options sub: " + f1optionsstr);
                // The working copy starts equal to the original. The original is kept so the later
                // Replace can find it in the HTML.
                f1optionsstrwithselected = f1optionsstr;
            }

            // The rear block is cut from the unedited HTML here, before any option is marked, so
            // its text matches the page as loaded.
            if (r1optionsindex != -1 && r1optionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting r1 substring");
                r1optionsstr = htmldatain.Substring(r1optionsindex, (r1optionsendindex - r1optionsindex));
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "R1 options sub: " + r1optionsstr);
                r1optionsstrwithselected = r1optionsstr;
            }

            // The front resolution block and its working copy are prepared only when both indexes
            // were found.
            if (f1resoptionsindex != -1 && f1resoptionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting f1res substring");
                f1resoptionsstr = htmldatain.Substring(f1resoptionsindex, (f1resoptionsendindex - f1resoptionsindex));
                f1resoptionsstrwithselected = f1resoptionsstr;
            }

            // The rear resolution block is prepared the same way; its substring excludes the
            // closing tag.
            if (r1resoptionsindex != -1 && r1resoptionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting r1 substring");
                r1resoptionsstr = htmldatain.Substring(r1resoptionsindex, (r1resoptionsendindex - r1resoptionsindex));
                r1resoptionsstrwithselected = r1resoptionsstr;
            }

            while (xmltr.Read())
            {
                // Closing tags are skipped as in SaveGuiState, so each element is handled once, at
                // its start tag.
                if (xmltr.NodeType != XmlNodeType.EndElement)
                {
                    string frontpocketformat;
                    string rearpocketformat;
                    string fronttresolution;
                    string reartresolution;
                    string defaultpocket;
                    string filesaveformat;
                    string savedirectory;

                    // Element names are upper-cased before matching, so saved files with different
                    // name casing still match.
                    switch (xmltr.Name.ToString().ToUpper())
                    {

                        case "FRONT1FORMAT":
                            {
                                frontpocketformat = xmltr.ReadString();
                                // Nothing is changed when the select is missing, but ReadString
                                // above has already consumed the value.
                                if (f1optionsindex == -1 || f1optionsendindex == -1)
                                {
                                }


                                else if (frontpocketformat.ToUpper() == "GIV")
                                {
                                    // Offset 23 is the length of <option value="Group 4", so the
                                    // attribute goes right after the closing quote of value. The
                                    // leading space keeps it apart from the quote. Every format
                                    // branch follows this pattern.
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"Group 4\"") + 23, " selected=\"selected\"");
                                    // Replace swaps every occurrence of the original block text
                                    // for the edited copy. Because the original text is gone
                                    // afterwards, a second FRONT1FORMAT element in the XML changes
                                    // nothing, so only the first one takes effect.
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "JPEG")
                                {
                                    // Offset 20 equals the length of <option value="Jpeg", so the
                                    // attribute lands directly after the value's closing quote.
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"Jpeg\"") + 20, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);

                                }
                                else if (frontpocketformat.ToUpper() == "JPEGTRUECOLOR")
                                {
                                    // Offset 21 equals the length of <option value="JpegC".
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"JpegC\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "BITMAP")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"Bitmap\"") + 22, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "BITMAPTRUECOLOR")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"BitmapC\"") + 23, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "JPEG_UV")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"jpguv\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "JPEG_UV_NEGATIVE")
                                {
                                    // Offset 24 equals the length of <option value="jpguvneg".
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"jpguvneg\"") + 24, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "GIV_UV")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"givuv\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "GIV_UV_NEGATIVE")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"givuvneg\"") + 24, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "PNG")
                                {
                                    // Offset 19 equals the length of <option value="png", the
                                    // shortest prefix in this list.
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"png\"") + 19, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "PNG_COLOR")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"pngc\"") + 20, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else if (frontpocketformat.ToUpper() == "PNG_TRUE_COLOR")
                                {
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"pngtc\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                else
                                {
                                    // Any unrecognised or empty saved value selects Group 4, the
                                    // same option as GIV.
                                    f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"Group 4\"") + 23, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
                                }
                                break;
                            }
                        // Rear format handling mirrors the front branch: the same values, the same
                        // offsets and the same Group 4 fallback.
                        case "REAR1FORMAT":
                            {
                                rearpocketformat = xmltr.ReadString();
                                if (r1optionsindex == -1 || r1optionsendindex == -1)
                                {
                                }

                                else if (rearpocketformat.ToUpper() == "GIV")
                                {
                                    // The insertion applies only to the rear working copy, and the
                                    // Replace targets only the rear block text.
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"Group 4\"") + 23, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "JPEG")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"Jpeg\"") + 20, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);

                                }
                                else if (rearpocketformat.ToUpper() == "JPEGTRUECOLOR")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"JpegC\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "BITMAP")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"Bitmap\"") + 22, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "BITMAPTRUECOLOR")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"BitmapC\"") + 23, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "JPEG_UV")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"jpguv\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "JPEG_UV_NEGATIVE")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"jpguvneg\"") + 24, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "GIV_UV")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"givuv\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "GIV_UV_NEGATIVE")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"givuvneg\"") + 24, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "PNG")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"png\"") + 19, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "PNG_COLOR")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"pngc\"") + 20, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else if (rearpocketformat.ToUpper() == "PNG_TRUE_COLOR")
                                {
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"pngtc\"") + 21, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                else
                                {
                                    // An unrecognised rear format also falls back to Group 4.
                                    r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"Group 4\"") + 23, " selected=\"selected\"");
                                    htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
                                }
                                break;
                            }
                        // Unlike the format lists, values other than 100, 200, 300 and 600 leave
                        // the resolution list without any selection.
                        case "FRONT1RESOLUTION":
                            {
                                fronttresolution = xmltr.ReadString();
                                if (f1resoptionsindex == -1 || f1resoptionsendindex == -1)
                                {

                                }
                                else
                                {
                                    if (fronttresolution.ToUpper() == "100")
                                    {
                                        // Offset 20 is one past the 19 characters of <option
                                        // value="100", and the inserted text has no leading space.
                                        // This relies on the template having one separator
                                        // character, such as a space, after the value's closing
                                        // quote; the attribute lands after that character.
                                        f1resoptionsstrwithselected = f1resoptionsstrwithselected.Insert(f1resoptionsstrwithselected.IndexOf("<option value=\"100\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(f1resoptionsstr, f1resoptionsstrwithselected);
                                    }
                                    else if (fronttresolution.ToUpper() == "200")
                                    {
                                        f1resoptionsstrwithselected = f1resoptionsstrwithselected.Insert(f1resoptionsstrwithselected.IndexOf("<option value=\"200\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(f1resoptionsstr, f1resoptionsstrwithselected);
                                    }
                                    else if (fronttresolution.ToUpper() == "300")
                                    {
                                        f1resoptionsstrwithselected = f1resoptionsstrwithselected.Insert(f1resoptionsstrwithselected.IndexOf("<option value=\"300\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(f1resoptionsstr, f1resoptionsstrwithselected);
                                    }
                                    else if (fronttresolution.ToUpper() == "600")
                                    {

                                        // The 600 option uses the same 20-character offset as the
                                        // other resolution values.
                                        f1resoptionsstrwithselected = f1resoptionsstrwithselected.Insert(f1resoptionsstrwithselected.IndexOf("<option value=\"600\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(f1resoptionsstr, f1resoptionsstrwithselected);
                                    }
                                }
                                break;
                            }
                        // Rear resolution mirrors the front branch and uses the same
                        // one-past-the-quote offset.
                        case "REAR1RESOLUTION":
                            {
                                reartresolution = xmltr.ReadString();
                                if (r1resoptionsindex == -1 || r1resoptionsendindex == -1)
                                {

                                }
                                else
                                {
                                    if (reartresolution.ToUpper() == "100")
                                    {
                                        // The rear working copy is edited here, and only the rear
                                        // block text is replaced in the page.
                                        r1resoptionsstrwithselected = r1resoptionsstrwithselected.Insert(r1resoptionsstrwithselected.IndexOf("<option value=\"100\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(r1resoptionsstr, r1resoptionsstrwithselected);
                                    }
                                    else if (reartresolution.ToUpper() == "200")
                                    {
                                        r1resoptionsstrwithselected = r1resoptionsstrwithselected.Insert(r1resoptionsstrwithselected.IndexOf("<option value=\"200\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(r1resoptionsstr, r1resoptionsstrwithselected);
                                    }
                                    else if (reartresolution.ToUpper() == "300")
                                    {
                                        r1resoptionsstrwithselected = r1resoptionsstrwithselected.Insert(r1resoptionsstrwithselected.IndexOf("<option value=\"300\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(r1resoptionsstr, r1resoptionsstrwithselected);
                                    }
                                    else if (reartresolution.ToUpper() == "600")
                                    {
                                        r1resoptionsstrwithselected = r1resoptionsstrwithselected.Insert(r1resoptionsstrwithselected.IndexOf("<option value=\"600\"") + 20, "selected=\"selected\"");
                                        htmldatain = htmldatain.Replace(r1resoptionsstr, r1resoptionsstrwithselected);
                                    }
                                }
                                break;
                            }
                        // Only the exact string "1" selects the rear tray option; any other value,
                        // empty included, selects option 2. Both replacements must match the
                        // template text exactly, including the space before >, or the list is left
                        // unchanged.
                        case "DEFAULTPOCKET":
                            {
                                defaultpocket = xmltr.ReadString();
                                if (defaultpocket == "1")
                                {
                                    htmldatain = htmldatain.Replace(@"<option value=""1"" >Rear tray</option>", @"<option value=""1"" selected =""selected"" >Rear tray</option>");
                                }
                                else
                                {
                                    htmldatain = htmldatain.Replace(@"<option value=""2"" >Return to front feeder</option>", @"<option value=""2"" selected =""selected"" >Return to front feeder</option>");
                                }
                                break;
                            }
                        // This comparison is case-sensitive, unlike the format lists. The whole
                        // opening of the filesaveformat select with its four options is replaced
                        // by a copy carrying selected="true" on the matching option. Any other
                        // value leaves the list unchanged.
                        case "FILESAVEFORMAT":
                            {
                                filesaveformat = xmltr.ReadString();
                                if (filesaveformat == "TIFF")
                                {
                                    // The search text must match the template character for
                                    // character, so a change to any option label or value there
                                    // stops this selection from applying.
                                    htmldatain = htmldatain.Replace(@"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>", @"<select id=""filesaveformat"" name=""filesaveformat""><option selected=""true"" value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>");
                                }
                                else if (filesaveformat == "TIFFMULTI")
                                {
                                    htmldatain = htmldatain.Replace(@"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>", @"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option selected=""true"" value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>");
                                }
                                else if (filesaveformat == "JPEG")
                                {
                                    htmldatain = htmldatain.Replace(@"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>", @"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option selected=""true"" value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>");
                                }
                                else if (filesaveformat == "GIF")
                                {
                                    htmldatain = htmldatain.Replace(@"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option value=""FILEGIFFRONT"">Gif</option>", @"<select id=""filesaveformat"" name=""filesaveformat""><option value=""FILETIFFFRONT"">Tiff</option><option value=""FILETIFFMULTI"">Multi-page Tiff</option><option value=""FILEJPEGFRONT"">Jpeg</option><option selected=""true"" value=""FILEGIFFRONT"">Gif</option>");
                                }


                                break;
                            }
                        // HtmlEncode turns characters such as < and & into entities, so the stored
                        // path shows as text rather than markup. With no SAVEDIRECTORY element in
                        // the file, the {SAVEDIRECTORY} placeholder stays in the page.
                        case "SAVEDIRECTORY":
                            {
                                savedirectory = xmltr.ReadString();
                                htmldatain = htmldatain.Replace("{SAVEDIRECTORY}", System.Net.WebUtility.HtmlEncode(savedirectory));
                                break;
                            }
                        // Only presence is tested, which matches what SaveGuiState stores. The
                        // placeholder receives a notice and never a stored value, and it stays in
                        // the HTML if the element is absent.
                        case "CREDENTIALUSERNAME":
                            {
                                if (xmltr.ReadString() != "")
                                {
                                    htmldatain = htmldatain.Replace("{CREDUSER}", "Credential stored.  You can enter new credential here.");

                                }
                                else
                                {
                                    htmldatain = htmldatain.Replace("{CREDUSER}", "");
                                }
                                break;

                            }
                        // Same presence test for the password placeholder.
                        case "CREDENTIALPASSWORD":
                            {
                                if (xmltr.ReadString() != "")
                                {
                                    htmldatain = htmldatain.Replace("{CREDPWD}", "Credential stored.  You can enter new credential here.");

                                }
                                else
                                {
                                    htmldatain = htmldatain.Replace("{CREDPWD}", "");
                                }
                                break;

                            }

                    }
                }
            }

            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            // The returned string carries every edit made above. The caller's own string is not
            // changed.
            return htmldatain;

        }

        /// <summary>
        /// Returns the page HTML with the saved settings applied, or with defaults when
        /// savedguistate.xml is absent or cannot be read or parsed.
        /// </summary>
        private string LoadGuiState(string htmldatain)
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");

            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");

            // The path is built the same way as in SaveGuiState, so both methods use the same
            // file.
            if (File.Exists(GetEverestPath() + dirslash + @"savedguistate.xml"))
            {
                // The try covers both the file read and the XML parse, so an I/O error or
                // malformed XML falls back to defaults instead of failing the page.
                try
                {
                    string configurationsasxml = "";
                    using (StreamReader sr = new StreamReader(GetEverestPath() + dirslash + @"savedguistate.xml"))
                    {
                        // The whole file is read into memory before parsing, and the reader is
                        // disposed before ParseGuiState runs.
                        configurationsasxml = sr.ReadToEnd();
                    }
                    // htmldatain is reassigned only when ParseGuiState returns. If it throws, the
                    // defaults below are applied to the unchanged template rather than to a partly
                    // edited page.
                    htmldatain = this.ParseGuiState(htmldatain, configurationsasxml);
                }
                catch (Exception x)
                {
                    Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_ERROR, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to load saved GUI state.  Exception: " + x.Message);
                    htmldatain = this.SetDefaultGuiStateSelected(htmldatain);
                }

            }
            else
            {
                // A missing file is logged at error level but is an expected state before the
                // first save.
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_ERROR, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Saved GUI state is not found.");

                htmldatain = this.SetDefaultGuiStateSelected(htmldatain);
            }
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return htmldatain;
        }


        /// <summary>
        /// Applies a fixed set of defaults: Group 4 for both format lists, 200 for both resolution
        /// lists, option 2 for the pocket list, and empty credential placeholders. It leaves the
        /// file save format list and the {SAVEDIRECTORY} placeholder as they are.
        /// </summary>
        private string SetDefaultGuiStateSelected(string htmldatain)
        {
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            int f1optionsindex = -1;
            int f1optionsendindex = -1;
            int r1optionsindex = -1;
            int r1optionsendindex = -1;
            string f1optionsstr = "";
            string r1optionsstr = "";
            string f1optionsstrwithselected = "";
            string r1optionsstrwithselected = "";
            int f1resoptionsindex = -1;
            int f1resoptionsendindex = -1;
            int r1resoptionsindex = -1;
            int r1resoptionsendindex = -1;
            string f1resoptionsstr = "";
            string r1resoptionsstr = "";
            string f1resoptionsstrwithselected = "";
            string r1resoptionsstrwithselected = "";


            // The four select blocks are located with the same text search as in ParseGuiState.
            // Here each block is edited and replaced as soon as it is found.
            f1optionsindex = htmldatain.IndexOf(@"<select id=""front1format""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1optionsindex: " + f1optionsindex.ToString());
            if (f1optionsindex >= 0)
            {
                f1optionsendindex = htmldatain.IndexOf("</select>", f1optionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1optionsendindex: " + f1optionsendindex.ToString());
            }
            r1optionsindex = htmldatain.IndexOf(@"<select id=""rear1format""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r11optionsindex: " + r1optionsindex.ToString());
            if (r1optionsindex >= 0)
            {
                r1optionsendindex = htmldatain.IndexOf("</select>", r1optionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r1optionsendindex: " + r1optionsendindex.ToString());

            }
            f1resoptionsindex = htmldatain.IndexOf(@"<select id=""front1resolution""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1resoptionsindex: " + f1resoptionsindex.ToString());
            if (f1resoptionsindex >= 0)
            {
                f1resoptionsendindex = htmldatain.IndexOf("</select>", f1resoptionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "f1resoptionsendindex: " + f1resoptionsendindex.ToString());
            }
            r1resoptionsindex = htmldatain.IndexOf(@"<select id=""rear1resolution""");
            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r1resoptionsindex: " + r1resoptionsindex.ToString());
            if (r1resoptionsindex >= 0)
            {
                r1resoptionsendindex = htmldatain.IndexOf("</select>", r1resoptionsindex);
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "r1resoptionsendindex: " + r1resoptionsendindex.ToString());
            }

            if (f1optionsindex != -1 && f1optionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting f1 substring");
                f1optionsstr = htmldatain.Substring(f1optionsindex, (f1optionsendindex - f1optionsindex));
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "F1 options sub: " + f1optionsstr);
                f1optionsstrwithselected = f1optionsstr;
                // Offset 24 is one past the 23 characters of <option value="Group 4", and the
                // inserted text has no leading space. This relies on one separator character after
                // the closing quote, the same pattern ParseGuiState uses for resolutions.
                f1optionsstrwithselected = f1optionsstrwithselected.Insert(f1optionsstrwithselected.IndexOf("<option value=\"Group 4\"") + 24, "selected=\"selected\"");
                htmldatain = htmldatain.Replace(f1optionsstr, f1optionsstrwithselected);
            }

            // The rear format block is cut from the HTML after the front edit. This works because
            // the front Replace does not alter the rear block's text.
            if (r1optionsindex != -1 && r1optionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting r1 substring");
                r1optionsstr = htmldatain.Substring(r1optionsindex, (r1optionsendindex - r1optionsindex));
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "R1 options sub: " + r1optionsstr);
                r1optionsstrwithselected = r1optionsstr;
                r1optionsstrwithselected = r1optionsstrwithselected.Insert(r1optionsstrwithselected.IndexOf("<option value=\"Group 4\"") + 24, "selected=\"selected\"");
                htmldatain = htmldatain.Replace(r1optionsstr, r1optionsstrwithselected);
            }

            if (f1resoptionsindex != -1 && f1resoptionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting f1res substring");
                f1resoptionsstr = htmldatain.Substring(f1resoptionsindex, (f1resoptionsendindex - f1resoptionsindex));
                f1resoptionsstrwithselected = f1resoptionsstr;
                // Offset 20 is again one past the 19-character option prefix; 200 is the default
                // for both sides.
                f1resoptionsstrwithselected = f1resoptionsstrwithselected.Insert(f1resoptionsstrwithselected.IndexOf("<option value=\"200\"") + 20, "selected=\"selected\"");
                htmldatain = htmldatain.Replace(f1resoptionsstr, f1resoptionsstrwithselected);
            }

            // Rear resolution gets the same 200 default as the front.
            if (r1resoptionsindex != -1 && r1resoptionsendindex != -1)
            {
                Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Getting r1 substring");
                r1resoptionsstr = htmldatain.Substring(r1resoptionsindex, (r1resoptionsendindex - r1resoptionsindex));
                r1resoptionsstrwithselected = r1resoptionsstr;
                r1resoptionsstrwithselected = r1resoptionsstrwithselected.Insert(r1resoptionsstrwithselected.IndexOf("<option value=\"200\"") + 20, "selected=\"selected\"");
                htmldatain = htmldatain.Replace(r1resoptionsstr, r1resoptionsstrwithselected);
            }
            // Selects option 2 by exact text match, as ParseGuiState does for any pocket value
            // other than "1".
            htmldatain = htmldatain.Replace(@"<option value=""2"" >Return to front feeder</option>", @"<option value=""2"" selected =""selected"" >Return to front feeder</option>");
            // Both credential placeholders are cleared, since no stored credential is known on
            // this path.
            htmldatain = htmldatain.Replace("{CREDUSER}", "");
            htmldatain = htmldatain.Replace("{CREDPWD}", "");

            Trace.WriteLine(this.BuildLogLineEntry((int)EVERESTRESULTS.EV_RESULT_OK, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return htmldatain;
        }
    }   
}
