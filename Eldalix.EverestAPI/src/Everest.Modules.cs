/*
 * Sends scanned document images and requests from the device class out to files and to plug-in
 * modules. Two image savers each take an ArrayList holding a document id followed by four image
 * byte arrays in the order front 1, front 2, rear 1, rear 2. One writes them into a dated folder
 * under the external root, choosing the file extension from the device image format and optionally
 * encrypting the data. The other writes raw bytes into a per-instance temp folder for PDF
 * building. The module methods find a method by name on a module type field and invoke it by
 * reflection on the matching responder object. Module failures record an exception code, message,
 * flag and the "Exception" device state in shared fields, and the cloud path also stops feeding.
 */
using System;
using System.Runtime.Remoting;
using System.Management;
using System.Collections;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Cryptography;
using Eldalix.VisionAPI;
using Eldalix.Utilities.Settings;
using Eldalix.Utilities.MICR;

namespace Eldalix.EverestAPI
{
    public partial class Everest : IObserver
    {
        /// <summary>
        /// Expects imgargs to be an ArrayList with at least five items: an int document id at index
        /// 0, then four byte arrays for F1, F2, R1 and R2. There is no try around the casts or the
        /// writes, so a wrong item type throws InvalidCastException, and a null array throws
        /// NullReferenceException at its Length check. File errors leave the method without the
        /// exit log line.
        /// </summary>
        private void SaveImagesToExternal(object imgargs)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            // The cast fails with InvalidCastException if the caller passes anything other than an
            // ArrayList.
            ArrayList alargs = (ArrayList)imgargs;

            int docid = (int)alargs[0];
            Byte[] f1 = (Byte[])alargs[1];
            Byte[] f2 = (Byte[])alargs[2];
            Byte[] r1 = (Byte[])alargs[3];
            Byte[] r2 = (Byte[])alargs[4];

            // A failure to create the root directory is only logged and the method carries on. If
            // the folder is still missing, the FileStream constructor further down throws and ends
            // the method.
            if (!Directory.Exists(externalrootlocation))
            {
                try
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating external directory.");
                    Directory.CreateDirectory(externalrootlocation);
                }
                catch (Exception)
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure creating external root location.");
                }
            }

            string externalpath = "";
            // The time is read once, so the date folder and the time prefix in every file name
            // from this call come from the same instant.
            DateTime dt = DateTime.Now;


            // Builds the folder name as the year, then the month and day padded to two digits. For
            // example, month 3 and day 9 give "03" and "09". The year is not padded.
            externalpath = dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0');

            // A failure to create the date subfolder is only logged, and the later file creation
            // then fails with an exception.
            if (!Directory.Exists(externalrootlocation + dirslash + externalpath))
            {
                try
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating external date subdirectory.");
                    Directory.CreateDirectory(externalrootlocation + dirslash + externalpath);
                }
                catch (Exception)
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure creating external date subdirectory.");
                }
            }

            string extrafileprepend = "";
            // Builds a time prefix as two-digit hour (0–23), minute and second, then a three-digit
            // millisecond. Hour 9, minute 5, second 7 and millisecond 42 give "090507042".
            // FileMode.Create replaces an existing file, so two calls for the same document id
            // within the same millisecond write to the same name.
            extrafileprepend = dt.Hour.ToString().PadLeft(2, '0') + dt.Minute.ToString().PadLeft(2, '0') + dt.Second.ToString().PadLeft(2, '0') + dt.Millisecond.ToString().PadLeft(3, '0');

            // Save Images Front 1
            if (f1.Length != 0)
            {
                // Each image file is named as root, date folder, time prefix, "_DOCID", the id
                // padded to four digits, a side tag and the extension. Id 7 gives "0007", and ids
                // above 9999 simply get longer. Zero-length images are skipped and no file is
                // created for them.
                string extension = "";
                // Maps the front 1 image format to a file extension. Any format not listed here,
                // including every compressed or other value, falls through to "TIF".
                switch (deviceParameters1.ImagePropertiesFront1.Format)
                {
                    case ImageFormat.BMPUncompressed:
                    case ImageFormat.BMPUncompressedOpenMag:
                    case ImageFormat.BMPUncompressedRA4:
                    case ImageFormat.BMPUncompressedRA4OpenMag:
                    case ImageFormat.BMPUncompressedColor:
                    case ImageFormat.BMPUncompressedOpenMagColor:
                        extension = "BMP";
                        break;

                    case ImageFormat.JPGUncompressed:
                    case ImageFormat.JPGUncompressedOpenMag:
                    case ImageFormat.JPGUncompressedOpenMagRA4Mag:
                    case ImageFormat.JPGUncompressedRA4:
                    case ImageFormat.JPGUncompressedRA4OpenMag:
                    case ImageFormat.JPGUncompressedColor:
                        extension = "JPG";
                        break;

                    case ImageFormat.PNGUncompressed:
                    case ImageFormat.PNGUncompressedOpenMag:
                    case ImageFormat.PNGUncompressedOpenMagRA4Mag:
                        extension = "PNG";
                        break;

                    default:
                        extension = "TIF";
                        break;



                }

                // Write the image to the external directory
                using (FileStream fs = new FileStream(externalrootlocation + dirslash + externalpath + dirslash + extrafileprepend + "_DOCID" + docid.ToString().PadLeft(4, '0') + "_F1." + extension, FileMode.Create))
                {
                    // With encryption on, the image is cut into 50-byte pieces, and each piece is
                    // passed separately to Encrypt with the public key. The encrypted pieces are
                    // then appended one after another. A 120-byte image gives pieces of 50, 50 and
                    // 20 bytes. The file length depends on what Encrypt returns per piece, so
                    // reading the file back needs the same per-piece split.
                    if (UsePublicPrivateEncryption == true)
                    {
                        int curpos = 0;
                        int bytetoencrypt = 50;
                        int cnt = 0;
                        while (cnt < f1.Length)
                        {
                            // Shrinks the last piece to the bytes that remain. At curpos 100 of
                            // 120, 100+50 exceeds 120, so bytetoencrypt becomes 20 and the loop
                            // ends after that piece.
                            if ((curpos + 50) > f1.Length)
                            {
                                bytetoencrypt = f1.Length - curpos;
                            }
                            Byte[] bit = new Byte[bytetoencrypt];

                            Array.Copy(f1, cnt, bit, 0, bytetoencrypt);

                            Byte[] encrypted = Encrypt(PublicEncryptionKey, bit);
                            // Moves to the end of the stream before each write, so every encrypted
                            // piece follows the previous one.
                            fs.Position = fs.Length;
                            fs.Write(encrypted, 0, encrypted.Length);
                            // curpos and cnt always advance by the same amount. curpos decides the
                            // piece size and cnt is the copy offset and loop bound.
                            curpos = curpos + bytetoencrypt;
                            cnt = cnt + bytetoencrypt;
                        }
                    }

                    else
                    {
                        // Without encryption, the image bytes are written unchanged.
                        fs.Write(f1, 0, f1.Length);
                    }

                    
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Front image 1 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }

            // Save Images Front 2
            if (f2.Length != 0)
            {
                string extension = "";
                // Same extension mapping as front 1, but driven by the front 2 image properties.
                // It lists the same color variants as front 1.
                switch (deviceParameters1.ImagePropertiesFront2.Format)
                {
                    case ImageFormat.BMPUncompressed:
                    case ImageFormat.BMPUncompressedOpenMag:
                    case ImageFormat.BMPUncompressedRA4:
                    case ImageFormat.BMPUncompressedRA4OpenMag:
                    case ImageFormat.BMPUncompressedColor:
                    case ImageFormat.BMPUncompressedOpenMagColor:
                        extension = "BMP";
                        break;

                    case ImageFormat.JPGUncompressed:
                    case ImageFormat.JPGUncompressedOpenMag:
                    case ImageFormat.JPGUncompressedOpenMagRA4Mag:
                    case ImageFormat.JPGUncompressedRA4:
                    case ImageFormat.JPGUncompressedRA4OpenMag:
                    case ImageFormat.JPGUncompressedColor:
                        extension = "JPG";
                        break;

                    case ImageFormat.PNGUncompressed:
                    case ImageFormat.PNGUncompressedOpenMag:
                    case ImageFormat.PNGUncompressedOpenMagRA4Mag:
                        extension = "PNG";
                        break;

                    default:
                        extension = "TIF";
                        break;



                }

                // Write the image to the external directory
                using (FileStream fs = new FileStream(externalrootlocation + dirslash + externalpath + dirslash + extrafileprepend + "_DOCID" + docid.ToString().PadLeft(4, '0')  + "_F2." + extension, FileMode.Create))
                {
                    // Same 50-byte piece-by-piece encryption as front 1, applied to the front 2
                    // bytes.
                    if (UsePublicPrivateEncryption == true)
                    {
                        int curpos = 0;
                        int bytetoencrypt = 50;
                        int cnt = 0;
                        while (cnt < f2.Length)
                        {
                            if ((curpos + 50) > f2.Length)
                            {
                                bytetoencrypt = f2.Length - curpos;
                            }
                            Byte[] bit = new Byte[bytetoencrypt];

                            Array.Copy(f2, cnt, bit, 0, bytetoencrypt);

                            Byte[] encrypted = Encrypt(PublicEncryptionKey, bit);
                            fs.Position = fs.Length;
                            fs.Write(encrypted, 0, encrypted.Length);
                            curpos = curpos + bytetoencrypt;
                            cnt = cnt + bytetoencrypt;
                        }
                    }

                    else
                    {
                        fs.Write(f2, 0, f2.Length);
                    }
                    
                    
                    
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Front image 2 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }

            // Save Images Rear 1
            if (r1.Length != 0)
            {

                string extension = "";
                // The rear mapping has no color cases. A color BMP or JPG format set for rear 1
                // therefore falls to the default and gets "TIF".
                switch (deviceParameters1.ImagePropertiesRear1.Format)
                {
                    case ImageFormat.BMPUncompressed:
                    case ImageFormat.BMPUncompressedOpenMag:
                    case ImageFormat.BMPUncompressedRA4:
                    case ImageFormat.BMPUncompressedRA4OpenMag:
                        extension = "BMP";
                        break;

                    case ImageFormat.JPGUncompressed:
                    case ImageFormat.JPGUncompressedOpenMag:
                    case ImageFormat.JPGUncompressedOpenMagRA4Mag:
                    case ImageFormat.JPGUncompressedRA4:
                    case ImageFormat.JPGUncompressedRA4OpenMag:
                        extension = "JPG";
                        break;

                    case ImageFormat.PNGUncompressed:
                    case ImageFormat.PNGUncompressedOpenMag:
                    case ImageFormat.PNGUncompressedOpenMagRA4Mag:
                        extension = "PNG";
                        break;

                    default:
                        extension = "TIF";
                        break;



                }

                // Write the image to the external directory
                using (FileStream fs = new FileStream(externalrootlocation + dirslash + externalpath + dirslash + extrafileprepend + "_DOCID" + docid.ToString().PadLeft(4, '0')  + "_R1." + extension, FileMode.Create))
                {
                    // Same piece-by-piece encryption loop as the front images, over the rear 1
                    // bytes.
                    if (UsePublicPrivateEncryption == true)
                    {
                        int curpos = 0;
                        int bytetoencrypt = 50;
                        int cnt = 0;
                        while (cnt < r1.Length)
                        {
                            if ((curpos + 50) > r1.Length)
                            {
                                bytetoencrypt = r1.Length - curpos;
                            }
                            Byte[] bit = new Byte[bytetoencrypt];

                            Array.Copy(r1, cnt, bit, 0, bytetoencrypt);

                            Byte[] encrypted = Encrypt(PublicEncryptionKey, bit);
                            fs.Position = fs.Length;
                            fs.Write(encrypted, 0, encrypted.Length);
                            curpos = curpos + bytetoencrypt;
                            cnt = cnt + bytetoencrypt;
                        }
                    }

                    else
                    {
                        fs.Write(r1, 0, r1.Length);
                    }
                    
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rear image 1 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }

            // Save Images Rear 2
            if (r2.Length != 0)
            {

                string extension = "";
                // Uses the rear 2 image format with the same non-color case list as rear 1, so
                // unlisted formats also get "TIF" here.
                switch (deviceParameters1.ImagePropertiesRear2.Format)
                {
                    case ImageFormat.BMPUncompressed:
                    case ImageFormat.BMPUncompressedOpenMag:
                    case ImageFormat.BMPUncompressedRA4:
                    case ImageFormat.BMPUncompressedRA4OpenMag:
                        extension = "BMP";
                        break;

                    case ImageFormat.JPGUncompressed:
                    case ImageFormat.JPGUncompressedOpenMag:
                    case ImageFormat.JPGUncompressedOpenMagRA4Mag:
                    case ImageFormat.JPGUncompressedRA4:
                    case ImageFormat.JPGUncompressedRA4OpenMag:
                        extension = "JPG";
                        break;

                    case ImageFormat.PNGUncompressed:
                    case ImageFormat.PNGUncompressedOpenMag:
                    case ImageFormat.PNGUncompressedOpenMagRA4Mag:
                        extension = "PNG";
                        break;

                    default:
                        extension = "TIF";
                        break;



                }

                // Write the image to the external directory
                using (FileStream fs = new FileStream(externalrootlocation + dirslash + externalpath + dirslash + extrafileprepend + "_DOCID" + docid.ToString().PadLeft(4, '0')  + "_R2." + extension, FileMode.Create))
                {
                    // Same piece-by-piece encryption loop, over the rear 2 bytes.
                    if (UsePublicPrivateEncryption == true)
                    {
                        int curpos = 0;
                        int bytetoencrypt = 50;
                        int cnt = 0;
                        while (cnt < r2.Length)
                        {
                            if ((curpos + 50) > r2.Length)
                            {
                                bytetoencrypt = r2.Length - curpos;
                            }
                            Byte[] bit = new Byte[bytetoencrypt];

                            Array.Copy(r2, cnt, bit, 0, bytetoencrypt);

                            Byte[] encrypted = Encrypt(PublicEncryptionKey, bit);
                            fs.Position = fs.Length;
                            fs.Write(encrypted, 0, encrypted.Length);
                            curpos = curpos + bytetoencrypt;
                            cnt = cnt + bytetoencrypt;
                        }
                    }

                    else
                    {
                        fs.Write(r2, 0, r2.Length);
                    }

                    
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rear image 2 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }
            // Reached only if every write above succeeded, because no exception is caught in this
            // method.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Takes the same five-item ArrayList layout as SaveImagesToExternal, with no try around
        /// the casts or writes. It always writes the bytes as they are, with no encryption and no
        /// extension. The document id is not padded, so id 7 gives "_DOCID7_F1".
        /// </summary>
        private void SaveImagesForPDF(object imgargs)
        {

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            ArrayList alargs = (ArrayList)imgargs;

            int docid = (int)alargs[0];
            Byte[] f1 = (Byte[])alargs[1];
            Byte[] f2 = (Byte[])alargs[2];
            Byte[] r1 = (Byte[])alargs[3];
            Byte[] r2 = (Byte[])alargs[4];

            // Temp files go under the application path in Output, then PDFTMP, then this
            // instance's id, so each running instance gets its own folder.
            string exepath = GetEverestPath() + dirslash + "Output" + dirslash + "PDFTMP" + dirslash + this.appinstid;

            // A failure to create the temp folder is only logged, and a missing folder makes the
            // first FileStream below throw.
            if (!Directory.Exists(exepath))
            {
                try
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating temp PDF directory.");
                    Directory.CreateDirectory(exepath);
                }
                catch (Exception)
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Failure creating external root location.");
                }
            }

            string extrafileprepend = "";
            DateTime dt = DateTime.Now;

            // Same hour, minute, second and millisecond prefix as the external save, built in four
            // steps. All four files from one call share it.
            extrafileprepend = dt.Hour.ToString().PadLeft(2, '0');
            extrafileprepend += dt.Minute.ToString().PadLeft(2, '0');
            extrafileprepend += dt.Second.ToString().PadLeft(2, '0');
            extrafileprepend += dt.Millisecond.ToString().PadLeft(3, '0');

            // Save Images Front 1
            if (f1.Length != 0)
            {

                // Write the image to the temp PDF directory
                using (FileStream fs = new FileStream(exepath + dirslash + extrafileprepend + "_DOCID" + docid.ToString() + "_F1", FileMode.Create))
                {
                    // Writes the front 1 bytes unchanged. The file is created only when the array
                    // is non-empty, and the same holds for the other three sides.
                    fs.Write(f1, 0, f1.Length);
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Front image 1 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }

            // Save Images Front 2
            if (f2.Length != 0)
            {

                // Write the image to the temp PDF directory
                using (FileStream fs = new FileStream(exepath + dirslash + extrafileprepend + "_DOCID" + docid.ToString() + "_F2", FileMode.Create))
                {
                    fs.Write(f2, 0, f2.Length);
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Front image 2 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }

            // Save Images Rear 1
            if (r1.Length != 0)
            {

                // Write the image to the temp PDF directory
                using (FileStream fs = new FileStream(exepath + dirslash + extrafileprepend + "_DOCID" + docid.ToString() + "_R1", FileMode.Create))
                {
                    fs.Write(r1, 0, r1.Length);
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rear image 1 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }

            // Save Images Rear 2
            if (r2.Length != 0)
            {

                // Write the image to the temp PDF directory
                using (FileStream fs = new FileStream(exepath + dirslash + extrafileprepend + "_DOCID" + docid.ToString() + "_R2", FileMode.Create))
                {
                    fs.Write(r2, 0, r2.Length);
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rear image 2 successfully written externally for Doc ID: " + docid.ToString() + ".");
                }
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Looks up the public method "Generate" on the PDF module type and invokes it on the PDF
        /// responder with no arguments, so the module method must take no parameters. A missing
        /// method makes GetMethod return null and Invoke then throws. Errors are only logged at
        /// level 20.
        /// </summary>
        public void GeneratePDF()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            try
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Executing PDF generation.");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
                // The pdfmi field is overwritten on every call. GeneratePDFOnDemand reuses the
                // same field for a different method.
                pdfmi = pdftype.GetMethod("Generate");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking ExportImages function.");
                // An exception raised inside the module reaches the catch wrapped in
                // TargetInvocationException, so ex.Message is the wrapper's message rather than
                // the module's own.
                pdfmi.Invoke(pdfresponder, null);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to create PDF.  Exception: " + ex.Message);
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Returns the module's own bool result when the call succeeds. It returns false when the
        /// method is missing, the call throws, or the result is not a bool, because the failed cast
        /// is also caught.
        /// </summary>
        public bool GeneratePDFOnDemand(string xmlparameters)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            try
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Executing PDF generation on demand.");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
                pdfmi = pdftype.GetMethod("GeneratePDFOnDemand");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking function.");
                // A successful call returns from inside the try, so the exit log line below is
                // written only on the failure path.
                return (bool)pdfmi.Invoke(pdfresponder, new object[] { xmlparameters });

            }
            catch (Exception ex)
            {
                Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to create PDF on demand.  Exception: " + ex.Message);
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return false;
        }

        /// <summary>
        /// Expects an ArrayList with at least six items: XML data at index 0, byte arrays at
        /// indexes 1 and 3, and a request type string at index 5. Indexes 2 and 4 are not read. The
        /// casts run before the try, so a bad argument throws to the caller without setting any
        /// module exception state.
        /// </summary>
        public void SendToCloudModule(object parametersin)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            string dataxml = "";
            Byte[] f1 = null;
            Byte[] f2 = null;
            string requesttype = "";

            ArrayList alargs = (ArrayList)parametersin;

            dataxml = (string)alargs[0];
            f1 = (Byte[])alargs[1];
            f2 = (Byte[])alargs[3];
            requesttype = (string)alargs[5];

             try
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Executing Do SOAP request.");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
                cloudmi = cloudtype.GetMethod("DoSoapRequest");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking function.");
                // Passes seven arguments in a fixed order: a fixed endpoint string, the XML, image
                // one, null, image two, null and the request type. The module method must match
                // this parameter order and return a bool, or the call or cast throws and the catch
                // below handles it.
                if ((bool)cloudmi.Invoke(cloudresponder, new object[] { "http://depositserver.example/webdepositservice/deposit_checks.asmx", dataxml, f1, null, f2, null, requesttype }))
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Send SOAP request was successful.");
                }
                else
                {
                    // An explicit false from the module stops the feed and sets the module
                    // exception state. An exception thrown by the call goes to the catch below,
                    // which does the same.
                    Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exception occured cloud module.  Stopping feeding.");
                    // Stops the device feeding so that no further documents are scanned while the
                    // module is in its exception state.
                    visionAPIDotNetControl1.VxApiStopFeeding(1);

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting module exception code: 801.");
                    // Code 801 is shared with the print-request failure, so this code alone does
                    // not show which module failed.
                    moduleexceptioncode = 801;

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting module exception string.");
                    moduleexception = "The SOAP request failed.";
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Module exception string: " + moduleexception);

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting hasmoduleexception to TRUE.");
                    hasmoduleexception = true;

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting current device state to: Exception.");
                    this.CurrentDeviceState = "Exception";

                }



            }
            catch (Exception ex)
            {
                // Sets the same stop-feeding and exception state as the explicit-false branch, but
                // without the step-by-step log lines.
                Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to send to send SOAP request.  Exception: " + ex.Message);
                visionAPIDotNetControl1.VxApiStopFeeding(1);
                moduleexceptioncode = 801;
                moduleexception = "The SOAP request failed.";
                hasmoduleexception = true;
                this.CurrentDeviceState = "Exception";
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");

        }

        /// <summary>
        /// Invokes "PrintNewDocument" with no arguments on the printing responder, and does not
        /// read parametersin. Only an explicit false return stops feeding and sets code 801 with
        /// the exception state. An exception from the lookup or call is only logged and leaves the
        /// device state unchanged.
        /// </summary>
        public void SendPrintRequestToModule(object parametersin)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            try
            {

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
                printingmodulemi = printingmoduletype.GetMethod("PrintNewDocument");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking function.");
                // The result is cast to bool, so a module method returning another type throws
                // here and goes only to the logging catch.
                if ((bool)printingmodulemi.Invoke(printingmoduleresponder, null))
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Print job was successfully sent.");
                }
                else
                {
                    Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exception occured sending print job.");
                    visionAPIDotNetControl1.VxApiStopFeeding(1);

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting module exception code: 801.");
                    moduleexceptioncode = 801;

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting module exception string.");
                    moduleexception = "The print job request failed..";
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Module exception string: " + moduleexception);

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting hasmoduleexception to TRUE.");
                    hasmoduleexception = true;

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting current device state to: Exception.");
                    this.CurrentDeviceState = "Exception";

                }


            }
            catch (Exception ex)
            {
                Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to send print job.  Exception: " + ex.Message);
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");


        }

        /// <summary>
        /// Asks the smart card module for its reader status and returns the result converted to a
        /// string. A missing method, a module exception or a null result all end in the catch, and
        /// the method then returns an empty string.
        /// </summary>
        public object SendSmartCardRequestToModule(object parametersin)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            try
            {

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
                smartcardmodulemi = smartcardmoduletype.GetMethod("GetCurrentCardReaderStatus");
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking function.");
                // A null return makes r.ToString() throw in the next line, which sends the call
                // into the catch.
                object r = smartcardmodulemi.Invoke(smartcardmoduleresponder, null);
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Receive smart card status: " + r.ToString() + ".");
                return r.ToString();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to get smart card reader status.  Exception: " + ex.Message);
            }

            return "";
        }

        /// <summary>
        /// Only writes entry and exit log lines. No defaults are applied here.
        /// </summary>
        public void ExtendedImagingSetDefaults()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Passes the device parameters XML to the extended imaging module's "ParseXMLData" and
        /// treats any non-zero int result as failure. Failure sets code 601, the message, the flag
        /// and the "Exception" state, then returns false; zero returns true. There is no try here,
        /// so reflection or cast errors propagate to the caller. Unlike the cloud path, feeding is
        /// not stopped.
        /// </summary>
        public bool ExtendedImagingSetReceivedParameters(string xmldeviceparams)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
            exmi = extype.GetMethod("ParseXMLData");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking ParseXMLData function.");
            // The result is unboxed as int, so a module method returning any other type throws
            // InvalidCastException to the caller.
            if ((int)exmi.Invoke(exresponder, new object[] { xmldeviceparams }) != 0)
            {
                Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exception occured in extended imaging.  Return error on connect");

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting module exception code: 601.");

                moduleexceptioncode = 601;

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting module exception string.");
                moduleexception = "Extending imaging module was unable to connect to your output location.  Please verify your output directory path and credentials if they apply.";
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Module exception string: " + moduleexception);

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting hasmoduleexception to TRUE.");
                hasmoduleexception = true;

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting current device state to: Exception.");
                this.CurrentDeviceState = "Exception";

                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
                return false;
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return true;
        }


    }
}
