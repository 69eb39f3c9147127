/*
 * Two XML parsers on the server read a request string node by node with an XmlTextReader that has
 * no resolver, so external resources are not fetched. The cropping parser keeps two pieces of
 * local state, the last seen device-area mode and the last seen print area, and writes integer
 * offsets and image positions into EverNextRef only while that mode is checks. The export parser
 * collects a module title and a function name, then acts when the closing EXPORTITEMLIST tag
 * arrives. For PDF with CREATEPDFONDEMAND it passes the whole original XML string to
 * EverNextRef.GeneratePDFOnDemand and returns that result. Otherwise it returns false.
 */
#pragma warning disable CS0108
using Eldalix.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Eldalix.EverestAPI
{
    public partial class MyHttpServer : HttpServer
    {
        /// <summary>
        /// Settings apply in document order, and end elements are skipped, so a mode or print area
        /// stays in force until another start element replaces it. For example, in
        /// &lt;RIGID/&gt;&lt;PRINTDRIVERAREA1X&gt;5&lt;/PRINTDRIVERAREA1X&gt; the mode is still 1
        /// when the offset arrives, so the 5 is ignored.
        /// </summary>
        public void ParseXMLConfigurationInputDriverCropping(string xmldata)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entering method.");
            // Clearing XmlResolver stops the reader from resolving external DTDs or entities
            // referenced by the incoming document.
            XmlTextReader xmlData = new XmlTextReader(new StringReader(xmldata));
            xmlData.XmlResolver = null;
            xmlData.XmlResolver = null;

            // While this stays empty, PRINTIMAGEPOSITION elements match none of the inner cases
            // and are ignored.
            string currentPrintIndex = "";
            // 0 = checks, 1 = rigid, 2 = full page
            int currentDeviceAreaMode = 0;

            // Text and whitespace nodes have an empty Name, so they fall through the switch
            // without effect.
            while (xmlData.Read())
            {
                // Only start elements (and other non-end nodes) are examined, and closing tags
                // never reset the mode or print area.
                if (xmlData.NodeType != XmlNodeType.EndElement)
                {
                    // Upper-casing makes element names case-insensitive, so "PrintDriverArea1X"
                    // and "PRINTDRIVERAREA1X" take the same branch.
                    switch (xmlData.Name.ToString().ToUpper())
                    {
                        // Mode starts at 0, so offsets are accepted even if no CHECKS element
                        // appears before them.
                        case "CHECKS":
                            currentDeviceAreaMode = 0;
                            break;
                        case "RIGID":
                            currentDeviceAreaMode = 1;
                            break;
                        case "FULLPAGE":
                            currentDeviceAreaMode = 2;
                            break;
                        case "PRINTAREA1":
                            currentPrintIndex = "PRINTAREA1";
                            break;
                        case "PRINTAREA2":
                            currentPrintIndex = "PRINTAREA2";
                            break;
                        case "PRINTAREA3":
                            currentPrintIndex = "PRINTAREA3";
                            break;
                        case "PRINTAREA4":
                            currentPrintIndex = "PRINTAREA4";
                            break;

                        // The offset is read only in checks mode. In rigid or full-page mode its
                        // text node is left for the next Read, where it matches no case.
                        // ReadString consumes the element's text, and a non-numeric, empty or
                        // out-of-int-range value throws inside int.Parse. That failure is logged
                        // and the previous offset is kept.
                        case "PRINTDRIVERAREA1X":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea1X = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea1. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA1Y":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea1Y = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea1. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA2X":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea2X = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea1. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA2Y":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea2Y = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea2. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA3X":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea3X = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea3. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA3Y":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea3Y = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea3. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA4X":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea4X = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea4. Exception: " + xcpt.Message);
                                }
                            }
                            break;
                        case "PRINTDRIVERAREA4Y":
                            if (currentDeviceAreaMode == 0)
                            {
                                try
                                {
                                    EverNextRef.PrintDriverArea4Y = int.Parse(xmlData.ReadString());
                                }
                                catch (Exception xcpt)
                                {
                                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failed to get cropping offset for PrintArea4. Exception: " + xcpt.Message);
                                }
                            }
                            break;

                        // Where the position is stored depends on the most recent PRINTAREAn
                        // element, not on anything inside this element. Unlike the offsets, a
                        // parse failure here sets the position to 0 instead of keeping the old
                        // value.
                        case "PRINTIMAGEPOSITION":
                            if (currentDeviceAreaMode == 0)
                            {
                                switch (currentPrintIndex)
                                {
                                    case "PRINTAREA1":
                                        try
                                        {
                                            EverNextRef.PrintImagePosition = int.Parse(xmlData.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintImagePosition = 0;
                                        }
                                        break;
                                    case "PRINTAREA2":
                                        try
                                        {
                                            EverNextRef.PrintArea2ImagePosition = int.Parse(xmlData.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea2ImagePosition = 0;
                                        }
                                        break;
                                    case "PRINTAREA3":
                                        try
                                        {
                                            EverNextRef.PrintArea3ImagePosition = int.Parse(xmlData.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea3ImagePosition = 0;
                                        }
                                        break;
                                    case "PRINTAREA4":
                                        try
                                        {
                                            EverNextRef.PrintArea4ImagePosition = int.Parse(xmlData.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.PrintArea4ImagePosition = 0;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            // Malformed XML makes Read throw an XmlException that is not caught here, so the
            // method then leaves before this Close.
            xmlData.Close();
        }

        /// <summary>
        /// Returns true only when the end of an EXPORTITEMLIST element is reached after a PDF
        /// module title and a CREATEPDFONDEMAND function have been seen, and GeneratePDFOnDemand
        /// then returns true. If several MODULEFUNCTION elements appear, the last one read before
        /// that end tag wins.
        /// </summary>
        public bool ParseXMLExportItemList(string xmldata)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            XmlTextReader xmlData = new XmlTextReader(new StringReader(xmldata));
            xmlData.XmlResolver = null;
            xmlData.XmlResolver = null;

            // Both start empty, so nothing is invoked unless the document supplies both a PDF
            // module title and the function name.
            string moduleToInvoke = "";
            string methodToInvoke = "";

            while (xmlData.Read())
            {
                if (xmlData.NodeType != XmlNodeType.EndElement)
                {
                    switch (xmlData.Name.ToString().ToUpper())
                    {
                        // This element is matched only so it can be passed over. Later reads still
                        // step into its children, which go through the same switch.
                        case "MODULEINNERXMLPARAMS":
                            break;
                        case "EXPORTITEMLISTMODULE":
                            {
                                string moduleTitle = xmlData.ReadString();
                                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Module: " + moduleTitle);
                                // A title other than PDF (compared case-insensitively) leaves any
                                // earlier PDF choice in place rather than clearing it.
                                if (moduleTitle.ToUpper() == "PDF") { moduleToInvoke = "PDF"; }
                            }
                            break;
                        case "MODULEFUNCTION":
                            {
                                string moduleFunction = xmlData.ReadString();
                                // Stored as written; the later comparison upper-cases it, so
                                // "CreatePdfOnDemand" also matches.
                                methodToInvoke = moduleFunction;
                                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "ModuleFunction: " + moduleFunction);
                            }
                            break;
                    }
                }
                else
                {
                    // This branch sees only end elements. The decision is made at the closing
                    // EXPORTITEMLIST tag, using whatever values were collected before it.
                    if (xmlData.Name.ToString().ToUpper() == "EXPORTITEMLIST")
                    {
                        Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Reached end of ExportItemList");
                        if (moduleToInvoke.ToUpper() == "PDF")
                        {
                            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Module to invoke: PDF");
                            if (methodToInvoke.ToUpper() == "CREATEPDFONDEMAND")
                            {
                                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Method to invoke: GeneratePDFOnDemand");
                                // The generator receives the entire original XML string, not the
                                // reader's position, so it must locate its own parameters in the
                                // document.
                                bool retval = EverNextRef.GeneratePDFOnDemand(xmldata);
                                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "GeneratePDFOnDemand completed.  Returning: " + retval.ToString());
                                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                                return retval;
                            }
                        }
                    }
                }
            }

            // Reached when the document ends without a closing EXPORTITEMLIST tag that follows
            // both a PDF module title and a CREATEPDFONDEMAND function. This line logs with level
            // argument 20 instead of the 0 used elsewhere.
            Trace.WriteLine(BuildLogLineEntry(20, MethodBase.GetCurrentMethod().Name) + "PDF creation failed.  Returning: FALSE");
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return false;
        }
    }
}
