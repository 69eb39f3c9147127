/*
 * Extends an HTTP server so that a POST's XML body can change scanner state before the response is
 * built. Both constructors load a web assembly from the engine directory. The three shadowing
 * properties write each assigned value to a local field and to the base property, but read only
 * from the base. handlePOSTRequest picks a parser by the tags in the body: an export list, a
 * firmware update started on its own thread, or a configuration pushed to device 1. It then always
 * finishes through handleGETRequest.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using Eldalix.EverestAPI;
using Eldalix.VisionAPI;

namespace Eldalix.EverestAPI
{
    public partial class MyHttpServer : HttpServer
    {
        /// <summary>
        /// These fields are written only by the setters below; the getters return the base
        /// properties instead.
        /// </summary>
        private VisionAPIDotNetControl visionapiclass;
        private Everest evernextref;
        private DeviceParameters visionapideviceparameters;

        /// <summary>
        /// Assigned by both constructors.
        /// </summary>
        private Assembly webinterfaceassem;

        /// <summary>
        /// Always returns 0, whichever thread calls it.
        /// </summary>
        public int GetCurrentThreadId()
        {
            return 0;
        }

        /// <summary>
        /// Because of new, this property hides the base one, and the setter assigns both copies so
        /// base code reading base.VisionAPIClass sees the same object.
        /// </summary>
        public new VisionAPIDotNetControl VisionAPIClass
        {
            get
            {
                return base.VisionAPIClass;
            }
            set
            {
                visionapiclass = value;
                base.VisionAPIClass = value;
            }
        }

        public new Everest EverNextRef
        {
            get
            {
                return base.EverNextRef;
            }
            set
            {
                evernextref = value;
                base.EverNextRef = value;
            }
        }

        public new DeviceParameters VisionAPIDeviceParameters
        {
            get
            {
                return base.VisionAPIDeviceParameters;
            }
            set
            {
                visionapideviceparameters = value;
                base.VisionAPIDeviceParameters = value;
            }
        }

        /// <summary>
        /// Path separator used to build every file path in this class.
        /// </summary>
        private string dirslash = "/";

        public MyHttpServer(int port) : base(port)
        {
            Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Loading web library.");

            // Assembly.LoadFrom throws if the file cannot be loaded, so a failure here aborts
            // construction of the server.
            webinterfaceassem = Assembly.LoadFrom("/usr/local/bin/everestengine" + dirslash + "Eldalix.Everest.Web.dll");
        }

        public MyHttpServer(int port, int porthttps) : base(port, porthttps)
        {
            Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Loading web library.");

            webinterfaceassem = Assembly.LoadFrom("/usr/local/bin/everestengine" + dirslash + "Eldalix.Everest.Web.dll");
        }

        /// <summary>
        /// A POST's body, from the application that holds the connected scanner, is a request XML:
        /// an export, a firmware update or a scan configuration (DefaultParameters.xml's
        /// Override="true" elements are applied after it). Then the route answers as for a GET.
        /// </summary>
        public override void handlePOSTRequest(HttpProcessor p, System.IO.StreamReader inputData)
        {
            string body = inputData.ReadToEnd();
            // Everything after "?AppInstId=" in the URL is taken, so "/x?AppInstId=EV_EN_INT"
            // gives "EV_EN_INT"; without it, the APPINSTID header is used.
            string appinstid = p.http_url.Contains("?AppInstId=") ? p.http_url.Substring(p.http_url.IndexOf("?AppInstId=") + "?AppInstId=".Length) : (string)p.httpHeaders["APPINSTID"];
            // The body is applied only when it is non-blank, device 1 is current and the instance
            // id matches; otherwise the request is answered as a plain GET.
            if (body.Trim() != "" && EverNextRef.CurrentDeviceId == 1 && EverNextRef.AppInstId == appinstid)
            {
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Request XML received with: " + p.http_url);
                // The uppercase copy is used only to match tags without regard to case, while the
                // parsers receive the original body.
                string upperbody = body.ToUpper();
                if (upperbody.Contains("<EXPORTITEMLIST"))
                {
                    ParseXMLExportItemList(body);
                }
                else if (upperbody.Contains("<FWFILENAME"))
                {
                    System.Collections.ArrayList fwparams = ParseXMLDataUpdateFirmware(body);
                    if (fwparams != null)
                    {
                        // The firmware update runs on a new thread, so the response does not wait
                        // for it; fwparams is passed as the thread's start argument.
                        new System.Threading.Thread(EverNextRef.UpdateFirmwareThread).Start(fwparams);
                    }
                }
                else
                {
                    ParseXMLConfigurationInputChecks(body);
                    ParseXMLConfigurationRigid(body);
                    ParseXMLConfigurationInputDriverCropping(body);
                    // The override parsers run after the request parsers, so elements marked
                    // Override in the defaults file win over the request's values.
                    string defaults = System.IO.File.ReadAllText(GetEverestPath() + dirslash + "DefaultParameters.xml");
                    ParseXMLConfigurationInputChecksOverride(defaults);
                    ParseXMLConfigurationRigidOverride(defaults);
                    // Printing is enabled if any of the four print areas is enabled, and this code
                    // never sets it back to disabled.
                    if (EverNextRef.PrintEnabled || EverNextRef.PrintArea2Enabled || EverNextRef.PrintArea3Enabled || EverNextRef.PrintArea4Enabled)
                    {
                        EverNextRef.CurrentDeviceParameters.EnablePrint = PrintType.enable;
                    }
                    // The parameters are pushed to device 1 only after all parsing and overrides
                    // are done.
                    VisionAPIClass.VxApiSetDeviceParameters(1, EverNextRef.CurrentDeviceParameters);
                    EverNextRef.SetDataNeededForDocs();
                    if (appinstid == "EV_EN_INT")
                    {
                        SaveGuiState(body);
                    }
                }
            }
            // Runs for every POST, including those whose body was ignored.
            handleGETRequest(p);
        }

        private string GetEverestPath()
        {
            // Gives "/usr/local/bin/everestengine".
            return dirslash + "usr" + dirslash + "local" + dirslash + "bin" + dirslash + "everestengine";
        }

        private string GetOverrideKey()
        {
            Utilities.Settings.XMLFile settings = new Utilities.Settings.XMLFile(GetEverestPath() + dirslash + "Settings.xml");
            string key;

            try
            {
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Everest Engine - " + GetCurrentDateTimeStamp() + " :: Retrieving override key value.");
                key = settings.GetConfigValue("Override", "Key");

                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Everest Engine - " + GetCurrentDateTimeStamp() + " :: Override key successfully retrieved.");
            }
            catch (Exception e)
            {
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Everest Engine - " + GetCurrentDateTimeStamp() + " :: Failure getting override key.  Exception: " + e.Message);
                // If the settings read fails, a new random GUID is returned, so each failed call
                // yields a different key instead of throwing.
                key = Guid.NewGuid().ToString();
            }

            return key;
        }
    }
}
