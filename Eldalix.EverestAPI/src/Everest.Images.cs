/*
 * Saves a scanned document's output to disk under the Everest path: OCR text for each snippet, and
 * up to four images per document (front 1, front 2, rear 1, rear 2). When the device reports that
 * images are ready, the handler packs the document number and the four image buffers into an
 * ArrayList and passes it to SaveImages on a new thread. SaveImages picks a file extension from
 * each side's configured format and can re-encode TIFF data as JPEG. It writes each file either
 * plainly or encrypted with the public key in 50-byte chunks, then marks the matching item in
 * itemlist as having images. Finally it starts further threads for AddItemToList,
 * SaveImagesToExternal, extended imaging, PDF and cloud handlers, depending on the shared module
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Eldalix.VisionAPI;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Management;
using Eldalix.Utilities.Settings;
using Eldalix.Utilities.MICR;

namespace Eldalix.EverestAPI
{
    /// <summary>
    /// Performs all business rules and logic for the MICR library.
    /// </summary>
    public partial class Everest : IObserver
#pragma warning restore CS0436 // Type conflicts with imported type
    {
        #region Private Methods

        /// <summary>
        /// Writes one snippet's OCR text to
        /// Output/OCR/&lt;appinstid&gt;/&lt;docid&gt;/OCR_S&lt;snippetnumber&gt;_R1.TXT. The text
        /// is encrypted when UsePublicPrivateEncryption is set and written as plain text otherwise.
        /// </summary>
        private void SaveOcrData(int docid, int snippetnumber, string ocr)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            // CreateDirectory does nothing if the folder already exists, so every snippet of one
            // document ends up in the same folder.
            Directory.CreateDirectory(GetEverestPath() + dirslash + "Output" + dirslash + "OCR" + dirslash + appinstid + dirslash + docid.ToString());
            // The encrypted branch uses PublicEncryptionKey, so that key has to be set whenever
            // UsePublicPrivateEncryption is on.
            if (UsePublicPrivateEncryption)
            {
                // FileMode.Create truncates an existing file, so saving the same snippet number
                // twice keeps only the last text.
                using (FileStream fs = new FileStream(GetEverestPath() + dirslash + "Output" + dirslash + "OCR" + dirslash + appinstid + dirslash + docid.ToString() + dirslash + "OCR_S" + snippetnumber.ToString() + "_R1.TXT", FileMode.Create))
                {
                    // Encoding.Default depends on the runtime and the machine, so the same text
                    // can give a different byte count, and different chunk boundaries below, on
                    // different systems.
                    byte[] b = Encoding.Default.GetBytes(ocr);
                    // The OCR text is encrypted in 50-byte chunks, as the images are.
                    int i = 0;
                    // A do-while always runs at least once, so empty OCR text gives one pass with
                    // encryptsize 0 and a zero-length chunk is encrypted. For 120 bytes the chunks
                    // are 50, 50 and 20. Each encrypted result is appended in that order, so a
                    // reader has to split the file back into the same blocks to decrypt it.
                    do
                    {
                        int encryptsize = Math.Min(50, b.Length - i);
                        byte[] encchunk = new byte[encryptsize];
                        Array.Copy(b, i, encchunk, 0, encryptsize);
                        byte[] encryptedocrdata = Encrypt(this.PublicEncryptionKey, encchunk);
                        fs.Write(encryptedocrdata, 0, encryptedocrdata.Length);
                        i += encryptsize;
                    } while (i < b.Length);
                }

                Items item = itemlist.Find(
                          delegate (Items ci) { return ci.DocumentID == docid; }
                        );
            }
            else
            {
                // Passing false for append overwrites the file, which matches the Create mode used
                // by the encrypted branch.
                using (StreamWriter sw = new StreamWriter(GetEverestPath() + dirslash + "Output" + dirslash + "OCR" + dirslash + appinstid + dirslash + docid.ToString() + dirslash + "OCR_S" + snippetnumber.ToString() + "_R1.TXT", false))
                {
                    // StreamWriter writes UTF-8 by default, while the encrypted branch encodes the
                    // text with Encoding.Default before encrypting it.
                    sw.Write(ocr);
                }

                Items i = itemlist.Find(
                          delegate (Items ci) { return ci.DocumentID == docid; }
                        );
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Device callback for one scanned document's images, and it does no file work itself. It
        /// copies the document number and the four image buffers into an ArrayList and starts
        /// SaveImages on a new thread. This lets the callback return without waiting for disk
        /// writes or encryption.
        /// </summary>
        private void visionAPIDotNetControl1_DeviceImagesReadyEvent(object sender, VisionXAPIImageReadyEventArgs e)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback for DocID: " + e.Images.DocNumber.ToString());

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Images ready for doc ID: " + e.Images.DocNumber.ToString() + ".  Get scanned item from list.");

            ArrayList imgargs = new ArrayList();
            int docnumber = e.Images.DocNumber;

            // The order matters because SaveImages reads the list by index: 0 is the doc number,
            // then front 1, front 2, rear 1, rear 2. SaveImages also passes this same list on to
            // SaveImagesToExternal.
            imgargs.Add(docnumber);
            imgargs.Add(e.Images.FrontImage1);
            imgargs.Add(e.Images.FrontImage2);
            imgargs.Add(e.Images.RearImage1);
            imgargs.Add(e.Images.RearImage2);

            // Each document gets its own thread, so several documents can be saved at once. They
            // write to separate per-document folders but all look up and update the shared
            // itemlist.
            Thread t = new Thread(new ParameterizedThreadStart(SaveImages));
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SaveImages thread for doc ID: " + e.Images.DocNumber.ToString() + " Starting.");
            t.Start(imgargs);
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "SaveImages thread for doc ID: " + e.Images.DocNumber.ToString() + " Started.");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting callback for DocID: " + e.Images.DocNumber.ToString());
        }

        /// <summary>
        /// Worker for one document's images, taking the ArrayList built by the images-ready
        /// callback. Each side with data is written to Output/Images/&lt;appinstid&gt;/&lt;doc&gt;/
        /// as F1, F2, R1 or R2, with an extension chosen from that side's configured format. A side
        /// with a zero-length buffer gets no file. After the writes it updates the item, restores
        /// any original TIFF bytes that were converted, and starts the follow-on threads.
        /// </summary>
        private void SaveImages(object imgargs)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            // These stay empty for sides that are skipped. The restore checks further down compare
            // them with "TIF", so an empty value means nothing is restored for that side.
            string f1format = "";
            string f2format = "";
            string r1format = "";
            string r2format = "";

            // The list is unpacked by position, and the casts throw if its shape differs from what
            // the callback builds.
            ArrayList imgargslist = (ArrayList)imgargs;

            int currdocnum = (int)imgargslist[0];
            byte[] front1 = (byte[])imgargslist[1];
            byte[] front2 = (byte[])imgargslist[2];
            byte[] rear1 = (byte[])imgargslist[3];
            byte[] rear2 = (byte[])imgargslist[4];

            // Backups of the original TIFF bytes. They are filled only when a side is converted to
            // JPEG below and stay zero-length otherwise.
            byte[] _front1 = new byte[0];
            byte[] _front2 = new byte[0];
            byte[] _rear1 = new byte[0];
            byte[] _rear2 = new byte[0];

            // CreateDirectory is a no-op when the folder exists, so a rescan with the same doc
            // number reuses it.
            Directory.CreateDirectory(GetEverestPath() + dirslash + "Output" + dirslash + "Images" + dirslash + appinstid + dirslash + currdocnum.ToString());

            // A zero-length buffer means the device returned no image for this side, so no format
            // is read and no file is made.
            if (front1.Length != 0)
            {
                // The extension comes from the configured front 1 format in deviceParameters1, not
                // from the contents of the bytes.
                ImageFormat frontimageinfo_1 = deviceParameters1.ImagePropertiesFront1.Format;
                switch (frontimageinfo_1)
                {
                    case ImageFormat.ImageFormat_DibBinary:
                    case ImageFormat.ImageFormat_DibGray:
                    case ImageFormat.ImageFormat_DibGrayInverted:
                    case ImageFormat.ImageFormat_DibColor:
                    case ImageFormat.ImageFormat_DibEncodedBinary:
                    case ImageFormat.ImageFormat_DibEncodedGray:
                        //bmp
                        f1format = "BMP";
                        break;
                    case ImageFormat.ImageFormat_Blob:
                    case ImageFormat.ImageFormat_JBig2Encoded:
                    case ImageFormat.ImageFormat_JpegBinary:
                    case ImageFormat.ImageFormat_JpegGray:
                    case ImageFormat.ImageFormat_JpegColor:
                    case ImageFormat.ImageFormat_IomBlob:
                        //jpg
                        f1format = "JPG";
                        break;
                    case ImageFormat.ImageFormat_PngBinary:
                    case ImageFormat.ImageFormat_PngColor:
                    case ImageFormat.ImageFormat_PngGray:
                        //png
                        f1format = "PNG";
                        break;
                    // Any format not listed above, TIFF included, is saved with the TIF extension
                    // and can go through the browser-compatibility conversion.
                    default:
                        //tif
                        f1format = "TIF";
                        
                        // When browser compatibility is enabled for this side, the original bytes
                        // are first copied to _front1. front1 is then replaced by a JPEG
                        // re-encoding, so the write below uses the JPEG data. The extension chosen
                        // here is not changed.
                        if (browserimagecompatibilityenabled && browserimagecompatibilityfront1)
                        {
                            _front1 = new byte[front1.Length];
                            Array.Copy(front1, _front1, front1.Length);

                            byte[] jpgimage = null;

                            using (var ms = new MemoryStream(front1))
                            {
                                // Bitmap decodes the image from memory, and Save then re-encodes
                                // it as JPEG into msjpg.
                                using (Bitmap b = new Bitmap(ms))
                                {
                                    using (MemoryStream msjpg = new MemoryStream())
                                    {
                                        b.Save(msjpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        // Save leaves the stream position at the end, so the
                                        // stream is rewound before its bytes are read into
                                        // jpgimage.
                                        msjpg.Seek(0, SeekOrigin.Begin);
                                        jpgimage = new byte[msjpg.Length];
                                        msjpg.Read(jpgimage, 0, (int)msjpg.Length);
                                        // front1 now refers to a new array holding the JPEG bytes.
                                        // The array stored in imgargslist still holds the original
                                        // image.
                                        front1 = null;
                                        front1 = new byte[jpgimage.Length];
                                        jpgimage.CopyTo(front1, 0);
                                        jpgimage = null;
                                    }
                                }
                            }
                        }
                        break;
                }

                // FileMode.Create replaces an existing file, so rescanning the same doc number
                // overwrites F1.
                using (FileStream fs = new FileStream(GetEverestPath() + dirslash + "Output" + dirslash + "Images" + dirslash + appinstid + dirslash + currdocnum.ToString() + dirslash + "F1." + f1format, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption)
                    {
                        //must encrypt in 50 byte chunks due to restrictions of the RSA encryption algorithm
                        int totalbyteswritten = 0;
                        int encryptsize = 50;
                        // i is the offset of the current chunk. The loop's i++ plus i +=
                        // encryptsize - 1 advances it by exactly encryptsize. With 120 bytes,
                        // chunks of 50 start at 0 and 50. Then totalbyteswritten is 100, and 100 +
                        // 50 > 120 sets encryptsize to 20. The chunk at 100 brings i to 120 and
                        // ends the loop.
                        for (int i = 0; i < front1.Length; i++)
                        {
                            // Only the last chunk is shortened. totalbyteswritten and i always
                            // hold the same value, so Array.Copy never reads past the end of the
                            // buffer.
                            if (totalbyteswritten + 50 > front1.Length)
                            {
                                encryptsize = front1.Length - totalbyteswritten;
                            }

                            byte[] encchunk = new byte[encryptsize];
                            Array.Copy(front1, i, encchunk, 0, encryptsize);
                            byte[] encryptedimage = Encrypt(this.PublicEncryptionKey, encchunk);
                            // Moving to the end of the stream appends each encrypted block after
                            // the one before it.
                            fs.Position = fs.Length;
                            fs.Write(encryptedimage, 0, encryptedimage.Length);

                            totalbyteswritten += encryptsize;
                            i += encryptsize - 1;
                        }
                    }
                    else
                    {
                        // Without encryption the whole buffer, original or JPEG-converted, is
                        // written in one call.
                        fs.Write(front1, 0, front1.Length);
                    }

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Front image 1 successfully written for Doc ID: " + currdocnum.ToString() + ".");
                }
            }

            // Front 2 follows the same steps as front 1. It uses its own configured format, its
            // own browser flag, the _front2 backup and the F2 file name.
            if (front2.Length != 0)
            {
                ImageFormat frontimageinfo_2 = deviceParameters1.ImagePropertiesFront2.Format;
                switch (frontimageinfo_2)
                {
                    case ImageFormat.ImageFormat_DibBinary:
                    case ImageFormat.ImageFormat_DibGray:
                    case ImageFormat.ImageFormat_DibGrayInverted:
                    case ImageFormat.ImageFormat_DibColor:
                    case ImageFormat.ImageFormat_DibEncodedBinary:
                    case ImageFormat.ImageFormat_DibEncodedGray:
                        //bmp
                        f2format = "BMP";
                        break;
                    case ImageFormat.ImageFormat_Blob:
                    case ImageFormat.ImageFormat_JBig2Encoded:
                    case ImageFormat.ImageFormat_JpegBinary:
                    case ImageFormat.ImageFormat_JpegGray:
                    case ImageFormat.ImageFormat_JpegColor:
                    case ImageFormat.ImageFormat_IomBlob:
                        //jpg
                        f2format = "JPG";
                        break;
                    case ImageFormat.ImageFormat_PngBinary:
                    case ImageFormat.ImageFormat_PngColor:
                    case ImageFormat.ImageFormat_PngGray:
                        //png
                        f2format = "PNG";
                        break;
                    default:
                        //tif
                        f2format = "TIF";

                        // As for front 1: back up the original into _front2, then replace front2
                        // with its JPEG re-encoding.
                        if (browserimagecompatibilityenabled && browserimagecompatibilityfront2)
                        {
                            _front2 = new byte[front2.Length];
                            Array.Copy(front2, _front2, front2.Length);

                            byte[] jpgimage = null;

                            using (var ms = new MemoryStream(front2))
                            {
                                using (Bitmap b = new Bitmap(ms))
                                {
                                    using (MemoryStream msjpg = new MemoryStream())
                                    {
                                        b.Save(msjpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        msjpg.Seek(0, SeekOrigin.Begin);
                                        jpgimage = new byte[msjpg.Length];
                                        msjpg.Read(jpgimage, 0, (int)msjpg.Length);
                                        front2 = null;
                                        front2 = new byte[jpgimage.Length];
                                        jpgimage.CopyTo(front2, 0);
                                        jpgimage = null;
                                    }
                                }
                            }
                        }
                        break;
                }

                using (FileStream fs = new FileStream(GetEverestPath() + dirslash + "Output" + dirslash + "Images" + dirslash + appinstid + dirslash + currdocnum.ToString() + dirslash + "F2." + f2format, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption)
                    {
                        //must encrypt in 50 byte chunks due to restrictions of the RSA encryption algorithm
                        int totalbyteswritten = 0;
                        int encryptsize = 50;
                        // Same chunk walk as front 1: 50-byte chunks with a shorter final chunk,
                        // each encrypted block appended to F2.
                        for (int i = 0; i < front2.Length; i++)
                        {
                            if (totalbyteswritten + 50 > front2.Length)
                            {
                                encryptsize = front2.Length - totalbyteswritten;
                            }

                            byte[] encchunk = new byte[encryptsize];
                            Array.Copy(front2, i, encchunk, 0, encryptsize);
                            byte[] encryptedimage = Encrypt(this.PublicEncryptionKey, encchunk);
                            fs.Position = fs.Length;
                            fs.Write(encryptedimage,0,encryptedimage.Length);

                            totalbyteswritten += encryptsize;
                            i += encryptsize - 1;
                        }
                    }
                    else
                    {
                        fs.Write(front2, 0, front2.Length);
                    }

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Front image 2 successfully written for Doc ID: " + currdocnum.ToString() + ".");
                }
            }

            // Rear 1 follows the same steps, but its switch lists fewer values. DibEncodedBinary,
            // DibEncodedGray and IomBlob are absent, so for rear images they reach the TIF default
            // and, with browser compatibility on, the JPEG conversion.
            if (rear1.Length != 0)
            {
                ImageFormat rearimageinfo_1 = deviceParameters1.ImagePropertiesRear1.Format;
                switch (rearimageinfo_1)
                {
                    case ImageFormat.ImageFormat_DibBinary:
                    case ImageFormat.ImageFormat_DibGray:
                    case ImageFormat.ImageFormat_DibGrayInverted:
                    case ImageFormat.ImageFormat_DibColor:
                        //bmp
                        r1format = "BMP";
                        break;
                    case ImageFormat.ImageFormat_Blob:
                    case ImageFormat.ImageFormat_JBig2Encoded:
                    case ImageFormat.ImageFormat_JpegBinary:
                    case ImageFormat.ImageFormat_JpegGray:
                    case ImageFormat.ImageFormat_JpegColor:
                        //jpg
                        r1format = "JPG";
                        break;
                    case ImageFormat.ImageFormat_PngBinary:
                    case ImageFormat.ImageFormat_PngColor:
                    case ImageFormat.ImageFormat_PngGray:
                        //png
                        r1format = "PNG";
                        break;
                    default:
                        //tif
                        r1format = "TIF";
                        // The original rear 1 bytes go to _rear1 before rear1 is replaced by its
                        // JPEG re-encoding.
                        if (browserimagecompatibilityenabled && browserimagecompatibilityrear1)
                        {
                            _rear1 = new byte[rear1.Length];
                            Array.Copy(rear1, _rear1, rear1.Length);

                            byte[] jpgimage = null;

                            using (var ms = new MemoryStream(rear1))
                            {
                                using (Bitmap b = new Bitmap(ms))
                                {
                                    using (MemoryStream msjpg = new MemoryStream())
                                    {
                                        b.Save(msjpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        msjpg.Seek(0, SeekOrigin.Begin);
                                        jpgimage = new byte[msjpg.Length];
                                        msjpg.Read(jpgimage, 0, (int)msjpg.Length);
                                        rear1 = null;
                                        rear1 = new byte[jpgimage.Length];
                                        jpgimage.CopyTo(rear1, 0);
                                        jpgimage = null;
                                    }
                                }
                            }
                        }
                        break;
                }

                using (FileStream fs = new FileStream(GetEverestPath() + dirslash + "Output" + dirslash + "Images" + dirslash + appinstid + dirslash + currdocnum.ToString() + dirslash + "R1." + r1format, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption)
                    {
                        //must encrypt in 50 byte chunks due to restrictions of the RSA encryption algorithm
                        int totalbyteswritten = 0;
                        int encryptsize = 50;
                        // Same chunk walk as the front images, appending each encrypted block to
                        // R1.
                        for (int i = 0; i < rear1.Length; i++)
                        {
                            if (totalbyteswritten + 50 > rear1.Length)
                            {
                                encryptsize = rear1.Length - totalbyteswritten;
                            }

                            byte[] encchunk = new byte[encryptsize];
                            Array.Copy(rear1, i, encchunk, 0, encryptsize);
                            byte[] encryptedimage = Encrypt(this.PublicEncryptionKey, encchunk);
                            fs.Position = fs.Length;
                            fs.Write(encryptedimage, 0, encryptedimage.Length);

                            totalbyteswritten += encryptsize;
                            i += encryptsize - 1;
                        }
                    }
                    else
                    {
                        fs.Write(rear1, 0, rear1.Length);
                    }

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rear image 1 successfully written.");
                }
            }

            // Rear 2 mirrors rear 1: the same reduced format list, the _rear2 backup and the R2
            // file name.
            if (rear2.Length != 0)
            {
                ImageFormat rearimageinfo_2 = deviceParameters1.ImagePropertiesRear2.Format;
                switch (rearimageinfo_2)
                {
                    case ImageFormat.ImageFormat_DibBinary:
                    case ImageFormat.ImageFormat_DibGray:
                    case ImageFormat.ImageFormat_DibGrayInverted:
                    case ImageFormat.ImageFormat_DibColor:
                        //bmp
                        r2format = "BMP";
                        break;
                    case ImageFormat.ImageFormat_Blob:
                    case ImageFormat.ImageFormat_JBig2Encoded:
                    case ImageFormat.ImageFormat_JpegBinary:
                    case ImageFormat.ImageFormat_JpegGray:
                    case ImageFormat.ImageFormat_JpegColor:
                        //jpg
                        r2format = "JPG";
                        break;
                    case ImageFormat.ImageFormat_PngBinary:
                    case ImageFormat.ImageFormat_PngColor:
                    case ImageFormat.ImageFormat_PngGray:
                        //png
                        r2format = "PNG";
                        break;
                    default:
                        //tif
                        r2format = "TIF";

                        // The original rear 2 bytes go to _rear2 before rear2 is replaced by its
                        // JPEG re-encoding.
                        if (browserimagecompatibilityenabled && browserimagecompatibilityrear2)
                        {
                            _rear2 = new byte[rear2.Length];
                            Array.Copy(rear2, _rear2, rear2.Length);

                            byte[] jpgimage = null;

                            using (var ms = new MemoryStream(rear2))
                            {
                                using (Bitmap b = new Bitmap(ms))
                                {
                                    using (MemoryStream msjpg = new MemoryStream())
                                    {
                                        b.Save(msjpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        msjpg.Seek(0, SeekOrigin.Begin);
                                        jpgimage = new byte[msjpg.Length];
                                        msjpg.Read(jpgimage, 0, (int)msjpg.Length);
                                        rear2 = null;
                                        rear2 = new byte[jpgimage.Length];
                                        jpgimage.CopyTo(rear2, 0);
                                        jpgimage = null;
                                    }
                                }
                            }
                        }
                        break;
                }

                using (FileStream fs = new FileStream(GetEverestPath() + dirslash + "Output" + dirslash + "Images" + dirslash + appinstid + dirslash + currdocnum.ToString() + dirslash + "R2." + r2format, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption)
                    {
                        //must encrypt in 50 byte chunks due to restrictions of the RSA encryption algorithm
                        int totalbyteswritten = 0;
                        int encryptsize = 50;
                        // Same chunk walk again, appending each encrypted block to R2.
                        for (int i = 0; i < rear2.Length; i++)
                        {
                            if (totalbyteswritten + 50 > rear2.Length)
                            {
                                encryptsize = rear2.Length - totalbyteswritten;
                            }

                            byte[] encchunk = new byte[encryptsize];
                            Array.Copy(rear2, i, encchunk, 0, encryptsize);
                            byte[] encryptedimage = Encrypt(this.PublicEncryptionKey, encchunk);
                            fs.Position = fs.Length;
                            fs.Write(encryptedimage, 0, encryptedimage.Length);

                            totalbyteswritten += encryptsize;
                            i += encryptsize - 1;
                        }
                    }
                    else
                    {
                        fs.Write(rear2, 0, rear2.Length);
                    }

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rear image 2 successfully written.");
                }
            }

            // Finds the scanned item by document number. HasImages is set only after every present
            // side has been written to disk.
            Items i1 = itemlist.Find(
                        delegate (Items ci) { return ci.DocumentID == currdocnum; }
                    );
            i1.HasImages = true;

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if document is complete for doc id: " + currdocnum.ToString());
            // When the item reports IsComplete, AddItemToList runs on its own thread and receives
            // only the document number.
            if (i1.IsComplete)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Item complete.  Creating add item to list thread for doc id: " + currdocnum.ToString());
                Thread t = new Thread(new ParameterizedThreadStart(AddItemToList));
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum.ToString() + " Starting.");
                t.Start(currdocnum);
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum.ToString() + " Started.");
            }

            // These blocks undo the JPEG conversion before the images are handed on. Each
            // condition repeats the one that filled the backup: flags on, side present, format
            // TIF. So a backup is read only when it was filled, and the module copies below get
            // the original TIFF bytes rather than the JPEG.
            if (browserimagecompatibilityenabled && browserimagecompatibilityfront1 && front1.Length != 0 && f1format == "TIF")
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying backup buffer for front 1.");
                front1 = new byte[_front1.Length];
                Array.Copy(_front1, front1, _front1.Length);
            }
            if (browserimagecompatibilityenabled && browserimagecompatibilityfront2 && front2.Length != 0 && f2format == "TIF")
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying backup buffer for front 2.");
                front2 = new byte[_front2.Length];
                Array.Copy(_front2, front2, _front2.Length);
            }
            if (browserimagecompatibilityenabled && browserimagecompatibilityrear1 && rear1.Length != 0 && r1format == "TIF")
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying backup buffer for rear 1.");
                rear1 = new byte[_rear1.Length];
                Array.Copy(_rear1, rear1, _rear1.Length);
            }
            if (browserimagecompatibilityenabled && browserimagecompatibilityrear2 && rear2.Length != 0 && r2format == "TIF")
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Copying backup buffer for rear 2.");
                rear2 = new byte[_rear2.Length];
                Array.Copy(_rear2, rear2, _rear2.Length);
            }

            // The external copy is written on its own thread from the scanner's images, as the
            // caller passed them: the doc ID, then front 1, front 2, rear 1 and rear 2.
            if (writetoexternal)
            {
                Thread xt = new Thread(new ParameterizedThreadStart(SaveImagesToExternal));
                xt.Start(imgargslist);
            }

            // One set of copies is made and shared by the extended imaging, PDF and cloud threads.
            // Sides without an image stay as zero-length arrays.
            if (extendedimagingavailable || PdfModuleAvailable || cloudmoduleavailable)
            {
                byte[] _efront1 = new byte[0];
                byte[] _efront2 = new byte[0];
                byte[] _erear1 = new byte[0];
                byte[] _erear2 = new byte[0];

                if (front1.Length != 0)
                {
                    _efront1 = new byte[front1.Length];
                    Array.Copy(front1, _efront1, front1.Length);
                }

                if (front2.Length != 0)
                {
                    _efront2 = new byte[front2.Length];
                    Array.Copy(front2, _efront2, front2.Length);
                }

                if (rear1.Length != 0)
                {
                    _erear1 = new byte[rear1.Length];
                    Array.Copy(rear1, _erear1, rear1.Length);
                }

                if (rear2.Length != 0)
                {
                    _erear2 = new byte[rear2.Length];
                    Array.Copy(rear2, _erear2, rear2.Length);
                }

                if (extendedimagingavailable)
                {
                    // Extended imaging gets a list of varying length: document ID, doc type and
                    // MICR codeline, then one triple per present side. Each triple is the side
                    // name, the format as an int and the image bytes, in front 1, front 2, rear 1,
                    // rear 2 order. Absent sides add nothing, so the position of a side's triple
                    // changes with which sides were scanned.
                    ArrayList eiimageargs = new ArrayList();
                    eiimageargs.Add(i1.DocumentID);
                    eiimageargs.Add(i1.DocType);
                    eiimageargs.Add(i1.MicrCodeline);
                    if (_efront1.Length != 0)
                    {
                        eiimageargs.Add("front1");
                        eiimageargs.Add((int)deviceParameters1.ImagePropertiesFront1.Format);
                        eiimageargs.Add(_efront1);
                    }
                    if (_efront2.Length != 0)
                    {
                        eiimageargs.Add("front2");
                        eiimageargs.Add((int)deviceParameters1.ImagePropertiesFront2.Format);
                        eiimageargs.Add(_efront2);
                    }
                    if (_erear1.Length != 0)
                    {
                        eiimageargs.Add("rear1");
                        eiimageargs.Add((int)deviceParameters1.ImagePropertiesRear1.Format);
                        eiimageargs.Add(_erear1);
                    }
                    if (_erear2.Length != 0)
                    {
                        eiimageargs.Add("rear2");
                        eiimageargs.Add((int)deviceParameters1.ImagePropertiesRear2.Format);
                        eiimageargs.Add(_erear2);
                    }

                    Thread eit = new Thread(new ParameterizedThreadStart(SendToExtendedImaging));
                    eit.Start(eiimageargs);
                }

                // The PDF list has a fixed shape: the document number from the original list at
                // index 0, then the four image arrays. Sides that were not scanned are passed as
                // zero-length arrays.
                if (pdfmoduleavailable)
                {
                    ArrayList pdfimageargs = new ArrayList();
                    pdfimageargs.Add((int)imgargslist[0]);
                    pdfimageargs.Add(_efront1);
                    pdfimageargs.Add(_efront2);
                    pdfimageargs.Add(_erear1);
                    pdfimageargs.Add(_erear2);

                    Thread t = new Thread(new ParameterizedThreadStart(SaveImagesForPDF));
                    t.Start(pdfimageargs);
                }
                if (cloudmoduleavailable)
                {
                    // The cloud list starts with an empty string, then has the four image arrays
                    // in the same side order, with the item's MICR codeline last.
                    ArrayList cloudimageargs = new ArrayList();
                    cloudimageargs.Add("");
                    cloudimageargs.Add(_efront1);
                    cloudimageargs.Add(_efront2);
                    cloudimageargs.Add(_erear1);
                    cloudimageargs.Add(_erear2);
                    cloudimageargs.Add(i1.MicrCodeline);

                    Thread ct = new Thread(new ParameterizedThreadStart(SendToCloudModule));
                    ct.Start(cloudimageargs);
                }
            }

            // Clears this method's local references before it exits. The threads started above
            // keep references to the lists and arrays they were given.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Freeing image data.");
            if (front1 != null)
            {
                front1 = null;
            }
            if (front2 != null)
            {
                front2 = null;
            }
            if (rear1 != null)
            {
                rear1 = null;
            }
            if (rear2 != null)
            {
                rear2 = null;
            }
            imgargs = null;

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        #endregion
    }
}
