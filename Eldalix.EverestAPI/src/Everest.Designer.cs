using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Security.AccessControl;
using System.Security.Principal;
using Eldalix.VisionAPI;


namespace Eldalix.EverestAPI
{
    public partial class Everest : IObserver
    {
        public Eldalix.VisionAPI.VisionAPIDotNetControl visionAPIDotNetControl1;
        private Eldalix.VisionAPI.DeviceParameters deviceParameters1;
        private Eldalix.VisionAPI.ImageProperties imageProperties1;
        private Eldalix.VisionAPI.ImageProperties imageProperties2;
        private Eldalix.VisionAPI.ImageProperties imageProperties3;
        private Eldalix.VisionAPI.ImageProperties imageProperties4;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties1;
        private Eldalix.VisionAPI.Snippet snippet1;
        private Eldalix.VisionAPI.DeviceParameters rigidDeviceParameters;
        private Eldalix.VisionAPI.ImageProperties imageProperties5;
        private Eldalix.VisionAPI.ImageProperties imageProperties6;
        private Eldalix.VisionAPI.ImageProperties imageProperties7;
        private Eldalix.VisionAPI.ImageProperties imageProperties8;
        private Eldalix.VisionAPI.Snippet snippet2;
        private Eldalix.VisionAPI.DeviceParameters fullPageDeviceParameters;
        private Eldalix.VisionAPI.ImageProperties imageProperties9;
        private Eldalix.VisionAPI.ImageProperties imageProperties10;
        private Eldalix.VisionAPI.ImageProperties imageProperties11;
        private Eldalix.VisionAPI.ImageProperties imageProperties12;
        private Eldalix.VisionAPI.Snippet snippet3;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties2;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties3;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties4;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties5;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties6;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties7;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties8;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties9;
        private Eldalix.VisionAPI.SnippetProperties snippetProperties10;
        private Eldalix.VisionAPI.Snippet snippet4;
        private Eldalix.VisionAPI.Snippet snippet5;
        private Eldalix.VisionAPI.Snippet snippet6;
        private Eldalix.VisionAPI.Snippet snippet7;
        private Eldalix.VisionAPI.Snippet snippet8;
        private Eldalix.VisionAPI.Snippet snippet9;
        private Eldalix.VisionAPI.Snippet snippet10;

        private void InitializeComponent()
        {
            this.visionAPIDotNetControl1 = new Eldalix.VisionAPI.VisionAPIDotNetControl();
            this.deviceParameters1 = new Eldalix.VisionAPI.DeviceParameters();
            this.imageProperties1 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties2 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties3 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties4 = new Eldalix.VisionAPI.ImageProperties();
            this.snippetProperties1 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippet1 = new Eldalix.VisionAPI.Snippet();
            this.rigidDeviceParameters = new Eldalix.VisionAPI.DeviceParameters();
            this.imageProperties5 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties6 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties7 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties8 = new Eldalix.VisionAPI.ImageProperties();
            this.snippet2 = new Eldalix.VisionAPI.Snippet();
            this.fullPageDeviceParameters = new Eldalix.VisionAPI.DeviceParameters();
            this.imageProperties9 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties10 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties11 = new Eldalix.VisionAPI.ImageProperties();
            this.imageProperties12 = new Eldalix.VisionAPI.ImageProperties();
            this.snippet3 = new Eldalix.VisionAPI.Snippet();
            this.snippetProperties2 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties3 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties4 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties5 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties6 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties7 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties8 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties9 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippetProperties10 = new Eldalix.VisionAPI.SnippetProperties();
            this.snippet4 = new Eldalix.VisionAPI.Snippet();
            this.snippet5 = new Eldalix.VisionAPI.Snippet();
            this.snippet6 = new Eldalix.VisionAPI.Snippet();
            this.snippet7 = new Eldalix.VisionAPI.Snippet();
            this.snippet8 = new Eldalix.VisionAPI.Snippet();
            this.snippet9 = new Eldalix.VisionAPI.Snippet();
            this.snippet10 = new Eldalix.VisionAPI.Snippet();
            // 
            // deviceParameters1
            // 
            this.deviceParameters1.EnableMicr = true;
            this.deviceParameters1.EnablePrint = Eldalix.VisionAPI.PrintType.Dynamic;
            this.deviceParameters1.FeedMode = Eldalix.VisionAPI.FeedingMode.Singles;
            this.deviceParameters1.ImagePropertiesFront1 = this.imageProperties1;
            this.deviceParameters1.ImagePropertiesFront2 = this.imageProperties2;
            this.deviceParameters1.ImagePropertiesRear1 = this.imageProperties3;
            this.deviceParameters1.ImagePropertiesRear2 = this.imageProperties4;
            this.deviceParameters1.MicrFont = Eldalix.VisionAPI.MicrFont.UsFont;
            this.deviceParameters1.MicrSpaces = Eldalix.VisionAPI.MicrSpace.Blank;
            this.deviceParameters1.NReserved = 0;
            this.deviceParameters1.OneDocMode = false;
            this.deviceParameters1.RejectSymol = '!';
            this.deviceParameters1.Reserved = false;
            this.deviceParameters1.SaveMicrSamples = false;
            this.deviceParameters1.SnippetProperties0 = this.snippetProperties1;
            this.deviceParameters1.SnippetProperties1 = this.snippetProperties2;
            this.deviceParameters1.SnippetProperties2 = this.snippetProperties3;
            this.deviceParameters1.SnippetProperties3 = this.snippetProperties4;
            this.deviceParameters1.SnippetProperties4 = this.snippetProperties5;
            this.deviceParameters1.SnippetProperties5 = this.snippetProperties6;
            this.deviceParameters1.SnippetProperties6 = this.snippetProperties7;
            this.deviceParameters1.SnippetProperties7 = this.snippetProperties8;
            this.deviceParameters1.SnippetProperties8 = this.snippetProperties9;
            this.deviceParameters1.SnippetProperties9 = this.snippetProperties10;
            // 
            // imageProperties1
            // 
            this.imageProperties1.Format = Eldalix.VisionAPI.ImageFormat.Bitonal;
            this.imageProperties1.Threshold = ((short)(5));
            // 
            // imageProperties2
            // 
            this.imageProperties2.Format = Eldalix.VisionAPI.ImageFormat.GrayScale;
            this.imageProperties2.Threshold = ((short)(75));
            // 
            // imageProperties3
            // 
            this.imageProperties3.Format = Eldalix.VisionAPI.ImageFormat.Bitonal;
            this.imageProperties3.Threshold = ((short)(5));
            // 
            // imageProperties4
            // 
            this.imageProperties4.Format = Eldalix.VisionAPI.ImageFormat.GrayScale;
            this.imageProperties4.Threshold = ((short)(75));
            // 
            // snippetProperties1
            // 
            this.snippetProperties1.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties1.Front = true;
            this.snippetProperties1.SnippetPropertySettings = this.snippet1;
            // 
            // snippet1
            // 
            this.snippet1.Millimeters = true;
            // 
            // rigidDeviceParameters
            // 
            this.rigidDeviceParameters.EnableMicr = true;
            this.rigidDeviceParameters.EnablePrint = Eldalix.VisionAPI.PrintType.Dynamic;
            this.rigidDeviceParameters.FeedMode = Eldalix.VisionAPI.FeedingMode.Singles;
            this.rigidDeviceParameters.ImagePropertiesFront1 = this.imageProperties5;
            this.rigidDeviceParameters.ImagePropertiesFront2 = this.imageProperties6;
            this.rigidDeviceParameters.ImagePropertiesRear1 = this.imageProperties7;
            this.rigidDeviceParameters.ImagePropertiesRear2 = this.imageProperties8;
            this.rigidDeviceParameters.MicrFont = Eldalix.VisionAPI.MicrFont.UsFont;
            this.rigidDeviceParameters.MicrSpaces = Eldalix.VisionAPI.MicrSpace.Blank;
            this.rigidDeviceParameters.NReserved = 0;
            this.rigidDeviceParameters.OneDocMode = false;
            this.rigidDeviceParameters.RejectSymol = '!';
            this.rigidDeviceParameters.Reserved = false;
            this.rigidDeviceParameters.SaveMicrSamples = false;
            this.rigidDeviceParameters.SnippetProperties0 = this.snippetProperties1;
            this.rigidDeviceParameters.SnippetProperties1 = this.snippetProperties1;
            this.rigidDeviceParameters.SnippetProperties2 = this.snippetProperties1;
            this.rigidDeviceParameters.SnippetProperties3 = this.snippetProperties1;
            this.rigidDeviceParameters.SnippetProperties4 = this.snippetProperties1;
            this.rigidDeviceParameters.SnippetProperties5 = this.snippetProperties1;
            this.rigidDeviceParameters.SnippetProperties6 = this.snippetProperties1;
            // 
            // imageProperties5
            // 
            this.imageProperties5.Format = Eldalix.VisionAPI.ImageFormat.Bitonal;
            this.imageProperties5.Threshold = ((short)(5));
            // 
            // imageProperties6
            // 
            this.imageProperties6.Format = Eldalix.VisionAPI.ImageFormat.GrayScale;
            this.imageProperties6.Threshold = ((short)(75));
            // 
            // imageProperties7
            // 
            this.imageProperties7.Format = Eldalix.VisionAPI.ImageFormat.Bitonal;
            this.imageProperties7.Threshold = ((short)(5));
            // 
            // imageProperties8
            // 
            this.imageProperties8.Format = Eldalix.VisionAPI.ImageFormat.GrayScale;
            this.imageProperties8.Threshold = ((short)(75));
            // 
            // snippet2
            // 
            this.snippet2.Millimeters = true;
            // 
            // fullPageDeviceParameters
            // 
            this.fullPageDeviceParameters.EnableMicr = true;
            this.fullPageDeviceParameters.EnablePrint = Eldalix.VisionAPI.PrintType.Dynamic;
            this.fullPageDeviceParameters.FeedMode = Eldalix.VisionAPI.FeedingMode.Singles;
            this.fullPageDeviceParameters.ImagePropertiesFront1 = this.imageProperties9;
            this.fullPageDeviceParameters.ImagePropertiesFront2 = this.imageProperties10;
            this.fullPageDeviceParameters.ImagePropertiesRear1 = this.imageProperties11;
            this.fullPageDeviceParameters.ImagePropertiesRear2 = this.imageProperties12;
            this.fullPageDeviceParameters.MicrFont = Eldalix.VisionAPI.MicrFont.UsFont;
            this.fullPageDeviceParameters.MicrSpaces = Eldalix.VisionAPI.MicrSpace.Blank;
            this.fullPageDeviceParameters.NReserved = 0;
            this.fullPageDeviceParameters.OneDocMode = false;
            this.fullPageDeviceParameters.RejectSymol = '!';
            this.fullPageDeviceParameters.Reserved = false;
            this.fullPageDeviceParameters.SaveMicrSamples = false;
            this.fullPageDeviceParameters.SnippetProperties0 = this.snippetProperties1;
            this.fullPageDeviceParameters.SnippetProperties1 = this.snippetProperties1;
            this.fullPageDeviceParameters.SnippetProperties2 = this.snippetProperties1;
            this.fullPageDeviceParameters.SnippetProperties3 = this.snippetProperties1;
            this.fullPageDeviceParameters.SnippetProperties4 = this.snippetProperties1;
            this.fullPageDeviceParameters.SnippetProperties5 = this.snippetProperties1;
            this.fullPageDeviceParameters.SnippetProperties6 = this.snippetProperties1;
            // 
            // imageProperties9
            // 
            this.imageProperties9.Format = Eldalix.VisionAPI.ImageFormat.Bitonal;
            this.imageProperties9.Threshold = ((short)(5));
            // 
            // imageProperties10
            // 
            this.imageProperties10.Format = Eldalix.VisionAPI.ImageFormat.GrayScale;
            this.imageProperties10.Threshold = ((short)(75));
            // 
            // imageProperties11
            // 
            this.imageProperties11.Format = Eldalix.VisionAPI.ImageFormat.Bitonal;
            this.imageProperties11.Threshold = ((short)(5));
            // 
            // imageProperties12
            // 
            this.imageProperties12.Format = Eldalix.VisionAPI.ImageFormat.GrayScale;
            this.imageProperties12.Threshold = ((short)(75));
            // 
            // snippet3
            // 
            this.snippet3.Millimeters = true;
            // 
            // snippetProperties2
            // 
            this.snippetProperties2.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties2.Front = true;
            this.snippetProperties2.SnippetPropertySettings = this.snippet2;
            // 
            // snippetProperties3
            // 
            this.snippetProperties3.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties3.Front = true;
            this.snippetProperties3.SnippetPropertySettings = this.snippet3;
            // 
            // snippetProperties4
            // 
            this.snippetProperties4.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties4.Front = true;
            this.snippetProperties4.SnippetPropertySettings = this.snippet4;
            // 
            // snippetProperties5
            // 
            this.snippetProperties5.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties5.Front = true;
            this.snippetProperties5.SnippetPropertySettings = this.snippet5;
            // 
            // snippetProperties6
            // 
            this.snippetProperties6.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties6.Front = true;
            this.snippetProperties6.SnippetPropertySettings = this.snippet6;
            // 
            // snippetProperties7
            // 
            this.snippetProperties7.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties7.Front = true;
            this.snippetProperties7.SnippetPropertySettings = this.snippet7;
            // 
            // snippetProperties8
            // 
            this.snippetProperties8.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties8.Front = true;
            this.snippetProperties8.SnippetPropertySettings = this.snippet8;
            // 
            // snippetProperties9
            // 
            this.snippetProperties9.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties9.Front = true;
            this.snippetProperties9.SnippetPropertySettings = this.snippet9;
            // 
            // snippetProperties10
            // 
            this.snippetProperties10.Enable = Eldalix.VisionAPI.SnippetEnable.Disable;
            this.snippetProperties10.Front = true;
            this.snippetProperties10.SnippetPropertySettings = this.snippet10;
            // 
            // snippet4
            // 
            this.snippet4.Millimeters = true;
            // 
            // snippet5
            // 
            this.snippet5.Millimeters = true;
            // 
            // snippet6
            // 
            this.snippet6.Millimeters = true;
            // 
            // snippet7
            // 
            this.snippet7.Millimeters = true;
            // 
            // snippet8
            // 
            this.snippet8.Millimeters = true;
            // 
            // snippet9
            // 
            this.snippet9.Millimeters = true;
            // 
            // snippet10
            // 
            this.snippet10.Millimeters = true;
        }

         private static System.Text.UnicodeEncoding _encoder = new System.Text.UnicodeEncoding();

        public enum DeviceFeatureDeviceType
        {
            /// <summary>
            /// MyVision-X scanner
            /// </summary>
            MyVisionX = 0,
            /// <summary>
            /// Vision-X scanner
            /// </summary>
            VisionX = 1,
            /// <summary>
            /// Vision-S scanner
            /// </summary>
            VisionS = 2,
            /// <summary>
            /// ideal scanner
            /// </summary>
            IDeal = 3,
            /// <summary>
            /// wideal scanner
            /// </summary>
            wIDeal = 4,
            /// <summary>
            /// VXA4
            /// </summary>
            VXA4 = 5,
            /// <summary>
            /// reserved
            /// </summary>
            Reserved1 = 6,
            /// <summary>
            /// vision nxt scanner
            /// </summary>
            VisionNeXt = 7,
            /// <summary>
            /// vision scanning device (vsd)
            /// </summary>
            Vsd = 8,
        };

        private enum DriverCompare
        {
            /// <summary>
            /// failed to read the driver from unknown scanner
            /// </summary>
            EngineDriverReadFailure = -1,
            /// <summary>
            /// unknown scanner or no driver on scanner
            /// </summary>
            EngineDriverNotPresent,
            /// <summary>
            /// both drivers are equal
            /// </summary>
            EngineDriverSame,
            /// <summary>
            /// driver in scanner is newer than API driver
            /// </summary>
            EngineDriverNewer = 3,
            /// <summary>
            /// driver in scanner is older than API driver
            /// </summary>
            EngineDriverOlder
        };

        public enum PrintDocumentReturnResult
        {
            /// <summary>
            /// Printing is still going.  This would be returned for Stacker mode.
            /// </summary>
            InProcess = -1,
            /// <summary>
            /// Printing to the item failed.
            /// </summary>
            Failed = 0,
            /// <summary>
            /// Printing to the item was successful
            /// </summary>
            Success = 1,
            /// <summary>
            /// Printing to the item failed, device jam during printing in flight mode.
            /// </summary>
            Jammed = 2
        };

        public enum UpdateFirmwareResult
        {
            /// <summary>
            /// Update failed, waiting for the scanner to reset.
            /// </summary>
            Failed = 0,
            /// <summary>
            /// Firmware validation failed before attempting the update.
            /// </summary>
            FailedValidation,
            /// <summary>
            /// The firmware update succeeded.  Waiting for firmware restart.
            /// </summary>
            UpdatedFw,
            /// <summary>
            /// The FPGA update succeeded.  The scanner is waiting for a power cycle.
            /// </summary>
            UpdatedFpga,
            /// <summary>
            /// Update of FPGA and Firmware succeeded. The firmware restart is in process.
            /// </summary>
            UpdatedBoth,
        };

        public enum ValidateFirmwareResult
        {
            /// <summary>
            /// Validation failed or there is no scanner selected.
            /// </summary>
            Failed = 0,
            /// <summary>
            /// Waiting for firmware validation to complete in background process.
            /// </summary>
            Waiting,
            /// <summary>
            /// Firmware validation completed.
            /// </summary>
            Success,
        }

        public enum VnType
        {
            /// <summary>
            /// Print using IJC-AGP1 printer.
            /// </summary>
            Single = 0,
           /// <summary>
            /// Print using VisionAPI's Nozzle selection  AGP4
            /// </summary>
            Agp4 = 4,
             /// <summary>
            /// Print using VisionAPI's Nozzle selection  AGP14
            /// </summary>     
            Agp14 = 14,
            /// <summary>
            /// inkjet not available or supported
            /// </summary>
            InkjetNotAvailableOrSupported = 0x64,
        };
    }
}
