/*
 * Builds a temporary feeder folder in which each document has a text file with its codeline and
 * image files whose suffixes name a side and a slot. It then points the scanner library at that
 * folder through an environment variable and drives the control through selecting the device,
 * starting up, going online and feeding. Event handlers gather codelines, track states and images,
 * and put every document in pocket 1. The sorter exception event ends the run. The test then
 * checks the codelines, where each image landed, and that the feeder and track end empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Eldalix.VisionAPI;
using Xunit;

namespace Eldalix.Everest.Tests
{
    /// <summary>The scanner interface library as the engine drives it, over the scanner stand-in.</summary>
    public class ScannerInterfaceTests
    {
        [Fact]
        public void FeedsTheDocumentsOfTheFeederFolder()
        {
            // A random eight-character folder name keeps separate runs from sharing files.
            string feeder = Path.Combine(Path.GetTempPath(), "s" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(feeder);
            // The assertions expect a_F1 to fill FrontImage1 and a_R2 to fill RearImage2, while
            // FrontImage2 stays empty for this document.
            File.WriteAllText(Path.Combine(feeder, "a.txt"), ":011000015:12345<678<;0000012500;\n");
            File.WriteAllBytes(Path.Combine(feeder, "a_F1.jpg"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(feeder, "a_R2.tif"), new byte[] { 4, 5 });
            File.WriteAllText(Path.Combine(feeder, "b.txt"), "<12345678<0123456789>012345678901:\n");
            File.WriteAllBytes(Path.Combine(feeder, "b_F2.png"), new byte[] { 6 });
            // This is set before the control is created and the device list is read.
            Environment.SetEnvironmentVariable("EVEREST_SCANNER_FEEDER", feeder);

            VisionAPIDotNetControl control = new VisionAPIDotNetControl();
            List<string> micr = new List<string>();
            List<ImagesStruct> images = new List<ImagesStruct>();
            ManualResetEvent connected = new ManualResetEvent(false);
            ManualResetEvent ended = new ManualResetEvent(false);
            control.DeviceConnectedEvent += (s, e) => connected.Set();
            control.DeviceNewDocumentEvent += (s, e) => { };
            List<bool> trackFreeWhileFeeding = new List<bool>();
            // The track state is sampled inside the codeline callback, and both samples are
            // expected to be false.
            control.DeviceMicrAvailableEvent += (s, e) => { micr.Add(control.VxApiGetMicrCodeline(1)); trackFreeWhileFeeding.Add(control.VxApiIsTrackFree(1)); };
            control.DeviceSetItemOutputEvent += (s, e) => control.VxApiSetPocket(1, e.DocNumber, 1);
            // The lock guards the list in case image callbacks run on other threads.
            control.DeviceImagesReadyEvent += (s, e) => { lock (images) { images.Add(e.Images); } };
            control.DeviceSorterExceptionEvent += (s, e) => ended.Set();

            NativeDevice device = control.VxApiVApiGetDeviceList().devices[0];
            Assert.True(device.Connected);
            Assert.Equal(0, control.VxApiVApiSelectDevice(device.DeviceSerialNumber, device.DeviceType));
            Assert.Equal(1, control.VxApiStartup(device.DeviceSerialNumber, device.DeviceID));
            Assert.True(connected.WaitOne(10000));
            control.VxApiSetDeviceParameters(1, new DeviceParameters { EnableMicr = true });
            // Feeding before going online is expected to return 1, and after VxApiOnline it is
            // expected to return 0.
            Assert.Equal(1, control.VxApiStartFeeding(1));
            control.VxApiOnline(1);
            Assert.Equal(DeviceState.ONLINE, control.VxApiGetDeviceState(1));
            Assert.Equal(0, control.VxApiStartFeeding(1));
            Assert.True(ended.WaitOne(10000));
            // The pause lets image events that come after the sorter exception arrive before the
            // checks.
            Thread.Sleep(500);

            Assert.Equal(new[] { ":011000015:12345<678<;0000012500;", "<12345678<0123456789>012345678901:" }, micr);
            // Sorting by DocNumber makes index 0 document a and index 1 document b, whatever order
            // the images arrived in.
            images.Sort((x, y) => x.DocNumber - y.DocNumber);
            Assert.Equal(new byte[] { 1, 2, 3 }, images[0].FrontImage1);
            Assert.Equal(new byte[] { 4, 5 }, images[0].RearImage2);
            Assert.Empty(images[0].FrontImage2);
            Assert.Equal(new byte[] { 6 }, images[1].FrontImage2);
            Assert.True(control.VxApiIsFeederEmpty(1));
            Assert.Equal(new[] { false, false }, trackFreeWhileFeeding);
            Assert.True(control.VxApiIsTrackFree(1));
            control.VxApiShutDown(1);
            Directory.Delete(feeder, true);
        }
    }
}
