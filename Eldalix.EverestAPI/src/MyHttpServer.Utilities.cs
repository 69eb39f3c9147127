/*
 * Helpers for the HTTP server class that turn strings into sorter settings, prepare print images
 * and manage output files. Firmware requests are parsed into a path plus two flags, and
 * IsPathInsideFolder resolves that path and confines it to the FW folder before it is returned.
 * For printing, CreateBitmapsFromCapturedImages crops a captured image, passes it through
 * ConvertToBitonal and patches the saved file's header, using GUID-named files under PRTTMP. The
 * enum helpers map strings and device or USB error codes to API values or numeric IDs, and each
 * has a fallback for unknown input. Every trace line in these methods starts with the prefix from
 * BuildLogLineEntry, which stamps local time through GetCurrentDateTimeStamp.
 */
using System;
using System.Collections;
using System.Text;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Runtime.Remoting;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Threading;
using System.Management;
using System.Runtime.InteropServices;
using Eldalix.Utilities.Settings;
using Eldalix.Utilities.MICR;
using System.Security.Cryptography;
using Eldalix.EverestAPI;

namespace Eldalix.EverestAPI
{
    public partial class MyHttpServer : HttpServer
    {

        /// <summary>
        /// Builds the HTML option list for a firmware selector from the file names in fwdir, with a
        /// "none" placeholder first. If the folder cannot be read, the exception is logged and only
        /// the placeholder is returned, so the result always starts with that option.
        /// </summary>
        private string BuildFwFilesList(string fwdir)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            string tmpRetVal = "<option value=\"none\">--Select Firmware--</option>";
            try
            {
                System.IO.DirectoryInfo dirinfo = new System.IO.DirectoryInfo(fwdir);
                System.IO.FileInfo[] fileinfos = dirinfo.GetFiles();

                //  Sort the files in reverse order
                Array.Sort<System.IO.FileInfo>(fileinfos, delegate(System.IO.FileInfo f1, System.IO.FileInfo f2)
                                                              { return f2.Name.CompareTo(f1.Name); });

                // The sort compares names as text in descending order, so fw_2.bin comes before
                // fw_10.bin and names starting with Z come before names starting with A. The loop
                // emits them in that order.
                for (int i = 0; i < fileinfos.Length; i++)
                {
                    // Each file name is both the option value and its visible label. Only files
                    // appear, because GetFiles does not return subfolders.
                    tmpRetVal += "<option value=\"" + fileinfos[i].Name + "\">" + fileinfos[i].Name + "</option>";
                }

            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "An error occurred retrieving .  Exception: " +
                                   e.Message + ", Stack Trace: " + e.StackTrace);
            }

            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return tmpRetVal;
        }


        /// <summary>
        /// Reads the firmware-update request XML and returns a three-item ArrayList: the full
        /// firmware file path (string), then the firmware and FPGA update flags (bool). It returns
        /// null when the XML cannot be read, when building the path fails, or when the name would
        /// lead outside the FW folder, so callers must test for null before indexing.
        /// </summary>
        public ArrayList ParseXMLDataUpdateFirmware(string xmldata)
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            ArrayList xmlparms = new ArrayList();

            try
            {
                // A null xmldata makes the StringReader constructor throw; the outer catch turns
                // that into a null result.
                XmlTextReader xmlin = new XmlTextReader(new StringReader(xmldata));
                // Clearing XmlResolver stops the reader from fetching external resources, such as
                // DTDs, that the request text refers to.
                xmlin.XmlResolver = null;

                // Both flags default to true, so a request that omits UPDATEFW or UPDATEFPGA still
                // updates that part.
                bool bUpdateFw = true;
                bool bUpdateFpga = true;

                // Despite its name, filename holds the firmware folder. It is both the base for
                // the joined path and the boundary that IsPathInsideFolder checks.
                string filename = GetEverestPath() + dirslash + "FW";
                string fwfilename = "";
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Beginning to read XML elements.");

                while (xmlin.Read())
                {
                    // End tags are skipped so that the closing tag of a matched element is not
                    // handled as a second match. Names are compared upper-cased, so updatefw and
                    // UpdateFw match the same case.
                    if (xmlin.NodeType != XmlNodeType.EndElement)
                    {
                        switch (xmlin.Name.ToString().ToUpper())
                        {
                            case "UPDATEFW":
                                {
                                    try
                                    {
                                        // bool.Parse accepts only "true" or "false" in any case,
                                        // with surrounding spaces allowed. Text such as "1" or
                                        // "yes" throws and falls back to true.
                                        bUpdateFw = bool.Parse(xmlin.ReadString());
                                    }
                                    catch
                                    {
                                        bUpdateFw = true;
                                    }
                                    break;
                                }
                            case "UPDATEFPGA":
                                {
                                    try
                                    {
                                        bUpdateFpga = bool.Parse(xmlin.ReadString());
                                    }
                                    catch
                                    {
                                        bUpdateFpga = true;
                                    }
                                    break;
                                }
                            case "FWFILENAME":
                                {
                                    try
                                    {
                                        // ReadString collects the element's text. If an element
                                        // appears more than once, the later value overwrites the
                                        // earlier one, and the same holds for both flags.
                                        fwfilename = xmlin.ReadString();
                                    }
                                    catch
                                    {
                                        fwfilename = "";
                                    }
                                    break;
                                }
                        }
                    }
                }
                xmlin.Close();

                // The name from the request is appended as it is, so it may contain separators or
                // ".." segments. The check below resolves those before the path is accepted.
                string fwpath = filename + dirslash + fwfilename;
                // Example: with folder C:\App\FW and name ..\x.bin, the full path is C:\App\x.bin,
                // which lies outside the folder, so the method logs an error and returns null.
                if (!IsPathInsideFolder(filename, fwpath))
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Firmware file name does not refer to a file in the firmware folder.");
                    return null;
                }

                // Callers read items by index: 0 is the path, 1 the firmware flag and 2 the FPGA
                // flag.
                xmlparms.Add(fwpath);
                xmlparms.Add(bUpdateFw);
                xmlparms.Add(bUpdateFpga);
                
            }
            catch (Exception e)
            {
                // Any failure lands here and yields null, including malformed XML or a path that
                // Path.GetFullPath rejects. The message is logged at INFO level (type 0).
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failed to load XML parameter data.  Exception: " + e.Message);
                return null;
            }

            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting method.");
            return xmlparms;

        }



        /// <summary>
        /// Resolves both paths to absolute form and tests whether the candidate begins with the
        /// base plus one separator, ignoring case.
        /// </summary>
        private static bool IsPathInsideFolder(string basePath, string candidate)
        {
            // The separator is appended after any existing ones are trimmed. This keeps
            // C:\App\FW2\a.bin from counting as inside C:\App\FW, and a base given with or without
            // a trailing slash behaves the same.
            string fullBase = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullCandidate = Path.GetFullPath(candidate);
            return fullCandidate.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the sorter settings held on EverNextRef to sorter 1, one VxApiSetSorterParameter
        /// call per parameter. The detection enable flags are passed as they are; numeric settings
        /// are first cast to SorterParameterValue.
        /// </summary>
        private void SetSorterParameters()
        {

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOUBLE_FEED_DETECTION,
                                                     EverNextRef.DoubleFeedDetectionEnabled);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOUBLE_FEED_POWER_THRESHOLD,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.DoubleFeedPower);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOUBLE_FEED_CONFIDENCE_THRESHOLD,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.DoubleFeedConfidence);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOUBLE_FEED_DELAY_THRESHOLD,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.DoubleFeedDelay);



            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_START_DELAY,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.DelayStart);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_HOLE_FILTERING_MAXIMUM_LENGTH,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.HoleFilterLength);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOCUMENT_MAXIMUM_LENGTH,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.MaxDocLength);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOCUMENT_MINIMUM_LENGTH,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.MinDocLength);

            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_DOCUMENT_MAX_SYMBOLS,
                                                     (Eldalix.VisionAPI.SorterParameterValue)EverNextRef.MaxSymbols);
            
            VisionAPIClass.VxApiSetSorterParameter(1,
                                                     Eldalix.VisionAPI.SorterParameter.SPCM_FULL_POCKET_DETECTION,
                                                     EverNextRef.FullPocketDetectionEnabled);
        }

        /// <summary>
        /// Converts a flat Documents/Document XML string into a JSON array of objects by replacing
        /// text rather than parsing. Because the replacements match literal text, it expects the
        /// exact header shown, no attributes, no whitespace between tags, and one level of child
        /// elements that hold text.
        /// </summary>
        private string XmlToJson(string xmlin)
        {
            string tmpRetVal = "";

            tmpRetVal = xmlin;
            // The declaration and the Documents tag must appear exactly like this, with nothing
            // between them, or the opening bracket is never produced.
            tmpRetVal = tmpRetVal.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Documents>", "[");
            tmpRetVal = tmpRetVal.Replace("</Documents>", "]");
            // The adjacent closing and opening pair is replaced before the single tags. Replacing
            // the single tags first would leave "}{" between objects with no comma.
            tmpRetVal = tmpRetVal.Replace("</Document><Document>", "},{");
            tmpRetVal = tmpRetVal.Replace("<Document>", "{");
            tmpRetVal = tmpRetVal.Replace("</Document>", "}");

            /*  Remove "<" and ">" formatting around all element names, and add
             *  an additional "," for each closing element string as we remove them.
             */
            int nPos = -1;
            int nStart = 0;
            // Each pass finds the next closing tag and replaces every copy of it with a quote and
            // a comma at once. The Document tags are already gone, so every remaining "</" belongs
            // to a field element.
            do
            {
                nPos = tmpRetVal.IndexOf("</", nStart);

                if (nPos >= 0)
                {
                    int endpos = tmpRetVal.IndexOf(">", nPos);

                    if (endpos != -1)
                    {
                        string strsubstr = tmpRetVal.Substring(nPos, endpos - nPos + 1);
                        tmpRetVal = tmpRetVal.Replace(strsubstr, "\",");
                    }
                }
                // Moving two characters past the match lands after the inserted quote and comma,
                // so the search does not revisit them. The loop ends once IndexOf returns -1.
                nStart = nPos + 2;


            } while (nPos != -1);

            // Worked example: [{<A>1</A><B>2</B>}] becomes [{<A>1",<B>2",}] after the loop and
            // [{<A": "1",<B": "2",}] here. The next steps drop the trailing comma and turn the
            // remaining "<" into quotes, giving [{"A": "1","B": "2"}].
            tmpRetVal = tmpRetVal.Replace(">", "\": \"");
            tmpRetVal = tmpRetVal.Replace(",}", "}");
            tmpRetVal = tmpRetVal.Replace("<", "\"");
            // &lt; is decoded last so that a literal "<" in a value is not turned into a quote by
            // the step before.
            tmpRetVal = tmpRetVal.Replace("&lt;", "<");

            return tmpRetVal;          

        }

        public Boolean ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Produces a 1-bit BMP for printing from a captured image. It crops a band from the
        /// source, converts the band to black and white, rewrites four header bytes, and saves the
        /// result under PRTTMP with a new GUID name. The returned path ends in .bmp.
        /// </summary>
        private string CreateBitmapsFromCapturedImages(string bmpImagePath, 
                                                        int xoffset, 
                                                        int yStart, 
                                                        int height, 
                                                        int printedbmpoffset)
        {
            // The intermediate file has a GUID name and no extension. It first receives a full
            // copy of the source and is later overwritten with the cropped band.
            string filename = GetEverestPath() + dirslash + "PRTTMP" + dirslash + Guid.NewGuid().ToString();

            Bitmap b = (Bitmap)Bitmap.FromFile(bmpImagePath);
            b.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);

            // The crop starts at (xoffset, yStart) and trims printedbmpoffset pixels from the
            // right edge. For example, a 1200-pixel-wide source with xoffset 100 and
            // printedbmpoffset 50 gives a 1050-pixel band of the given height. A zero or negative
            // width makes the Bitmap constructor throw.
            Rectangle cropRect = new Rectangle(xoffset, yStart, b.Width - xoffset - printedbmpoffset, height);
            Bitmap target = new Bitmap(cropRect.Width, cropRect.Height);

            using (Graphics g = Graphics.FromImage(target))
            {
                // The destination rectangle is the same size as cropRect, so pixels are copied one
                // to one with no scaling.
                g.DrawImage(b, new Rectangle(0, 0, target.Width, target.Height),
                                cropRect,  
                                GraphicsUnit.Pixel);

                g.Save();

            }

            b.Dispose();
            target.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
            target.Dispose();

            // Passing keepdpi as true keeps the band's own resolution in the 1-bit image instead
            // of forcing 200 dpi. b2 keeps the intermediate file open until it is disposed below.
            Bitmap b2 = (Bitmap)Bitmap.FromFile(filename);
            Bitmap bitonalBitmap = ConvertToBitonal(b2, true);
            string fileName2 = GetEverestPath() + dirslash + "PRTTMP" + dirslash + Guid.NewGuid().ToString() + ".bmp";
            // The bitonal image is first saved under a .tmp name because its header is then
            // patched in a byte copy written to the final .bmp name.
            bitonalBitmap.Save(fileName2 + ".tmp", System.Drawing.Imaging.ImageFormat.Bmp);

            FileStream fs = new FileStream(fileName2 + ".tmp", FileMode.Open);
            // The new value is the .tmp file length minus 62, taken as four bytes in the machine's
            // byte order. For a 10,062-byte file it is 10,000, which on a little-endian machine is
            // 10 27 00 00 in hex.
            byte[] newsize = BitConverter.GetBytes((int)fs.Length - 62);

            byte[] bytes;
            bytes = new byte[fs.Length];
            int numBytesToRead = 4;
            int nStartPos = 34;
            int tmp = 0;

            // The whole .tmp file is copied into memory byte by byte, except positions 34 to 37,
            // which receive the four bytes above in order.
            for (int i = 0; i < fs.Length; i++)
            {
                int b2test = fs.ReadByte();

                if (i >= nStartPos && i <= nStartPos + numBytesToRead - 1)
                {
                    bytes[i] = newsize[tmp];
                    tmp++;
                }
                else
                {
                    // ReadByte returns an int. Taking byte 0 of its BitConverter form keeps the
                    // low byte, which on little-endian machines is the byte that was read.
                    bytes[i] = BitConverter.GetBytes(b2test)[0];
                }

            }

            fs.Close();

            // The patched bytes are written to the .bmp name with FileMode.Create, which replaces
            // any file of that name. The .tmp copy is deleted afterwards and errors are ignored.
            FileStream fs2 = new FileStream(fileName2, FileMode.Create);
            fs2.Write(bytes, 0, bytes.Length);
            fs2.Close();

            b2.Dispose();
            bitonalBitmap.Dispose();

            b2 = null;
            bitonalBitmap = null;

            try
            {
                File.Delete(fileName2 + ".tmp");
            }
            catch (Exception)
            {
            }


            return fileName2;

        }

        /// <summary>
        /// Turns any bitmap into a new 1-bit-per-pixel image. For each 32-bit pixel it sums three
        /// bytes and sets the pixel's bit when the sum exceeds 550. The input is not disposed here;
        /// the caller keeps it and also receives the new bitmap.
        /// </summary>
        public static Bitmap ConvertToBitonal(Bitmap original, bool keepdpi)
        {
            Bitmap source = null;

            // Inputs that are not 32bpp ARGB are redrawn into a 32bpp ARGB copy so the loop below
            // can assume four bytes per pixel. keepdpi sets the copy's resolution to the original
            // or a fixed 200 dpi, and it has no effect when the input is already 32bpp ARGB.
            if (original.PixelFormat != PixelFormat.Format32bppArgb)
            {
                source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
                if (keepdpi == true)
                {
                    source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                }
                else
                {
                    source.SetResolution(200F, 200F);
                }

                using (Graphics g = Graphics.FromImage(source))
                {
                    g.DrawImageUnscaled(original, 0, 0);
                }
            }
            else
            {
                source = original;
            }

            BitmapData sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height),
                                       ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // The whole locked area, including row padding counted in Stride, is copied into a
            // managed array so pixels can still be read by index after UnlockBits.
            int byteCount = sourceData.Stride * sourceData.Height;
            byte[] sourceBuffer = new byte[byteCount];

            Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, byteCount);
            source.UnlockBits(sourceData);

            Bitmap bitonalBitmap = new Bitmap(source.Width, source.Height, PixelFormat.Format1bppIndexed);
            bitonalBitmap.SetResolution(source.HorizontalResolution, source.VerticalResolution);
            BitmapData bitonalData = bitonalBitmap.LockBits(new Rectangle(0, 0, bitonalBitmap.Width, bitonalBitmap.Height),
                                       ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

            byteCount = bitonalData.Stride * bitonalData.Height;
            byte[] bitonalBuffer = new byte[byteCount];

            int sourceIndex = 0;
            int destinationIndex = 0;
            byte pixelByte = 0;
            // bit is the mask for the current pixel within the output byte. It starts at the high
            // bit, 128, so the leftmost pixel of each group of eight lands in the most significant
            // bit.
            int bit = 128;
            int height = source.Height;
            int width = source.Width;
            int threshold = 550;

            for (int y = 0; y < height; y++)
            {
                // Each row starts at its own Stride offset in both buffers. Padding at the end of
                // a row is skipped in the source and left as zero in the output.
                sourceIndex = y * sourceData.Stride;
                destinationIndex = y * bitonalData.Stride;
                pixelByte = 0;
                bit = 128;

                for (int x = 0; x < width; x++)
                {
                    // The sum uses the bytes at offsets 1, 2 and 3 of the four-byte pixel, so it
                    // ranges from 0 to 765. For bytes 200, 180 and 190 the sum is 570, which is
                    // above 550, so the bit is set. For 150, 150 and 150 the sum is 450 and the
                    // bit stays clear.
                    if (sourceBuffer[sourceIndex + 1] + sourceBuffer[sourceIndex + 2] + sourceBuffer[sourceIndex + 3] > threshold)
                    {
                        pixelByte += (byte)bit;
                    }

                    // After eight pixels the mask has shifted down to 1. The packed byte is then
                    // stored and the mask resets for the next group.
                    if (bit == 1)
                    {
                        bitonalBuffer[destinationIndex] = pixelByte;
                        destinationIndex++;
                        pixelByte = 0;
                        bit = 128;
                    }
                    else
                    {
                        bit >>= 1;
                    }

                    sourceIndex += 4;
                }

                // A row whose width is not a multiple of eight ends with a partial byte. At width
                // 10, the second byte holds two pixels in its top bits and the mask stands at 32,
                // so that byte is written here.
                if (bit != 128)
                {
                    bitonalBuffer[destinationIndex] = pixelByte;
                }
            }

            // byteCount was reassigned to the output size, so the whole bitonal buffer, padding
            // included, is written back.
            Marshal.Copy(bitonalBuffer, 0, bitonalData.Scan0, byteCount);
            bitonalBitmap.UnlockBits(bitonalData);

            // Only the temporary 32bpp copy is disposed. When the input was already 32bpp ARGB,
            // source is the caller's bitmap and stays alive.
            if (source != original)
            {
                source.Dispose();
            }

            return bitonalBitmap;
        }


        /// <summary>
        /// Deletes one item's Images, MICR, Snippets and OCR folders under Output, each at guiId
        /// then itemId joined with dirslash, and each recursively. data must be an ArrayList with
        /// at least two non-null entries; otherwise the cast, the index or ToString throws before
        /// anything is deleted.
        /// </summary>
        public void RemoveItemData(object data)
        {
            ArrayList internaldata = (ArrayList)data;

            string guiId = internaldata[0].ToString();
            string itemId = internaldata[1].ToString();

            // Each folder has its own try, so a missing or locked folder does not stop the others
            // from being removed. Failures are ignored without logging.
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "Images" +
                                            dirslash + guiId + dirslash + itemId, true);
            }
            catch (Exception)
            {
            }
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "MICR" +
                                            dirslash + guiId + dirslash + itemId, true);
            }
            catch (Exception)
            {
            }
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "Snippets" +
                                            dirslash + guiId + dirslash + itemId, true);
            }
            catch (Exception)
            {
            }
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "OCR" +
                                            dirslash + guiId + dirslash + itemId, true);
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Clears the current application instance's folders, named by EverNextRef.AppInstId, in
        /// the same four output areas used for single items. When the PDF module is available, it
        /// also removes the temporary capture PDF and the PDFTMP folder. Each step fails on its own
        /// without stopping the rest.
        /// </summary>
        public void RemoveAppInstData(object data)
        {
            string strAppInstId_Numeric = ((ArrayList)data)[0].ToString();

            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "Images" +
                                            dirslash + EverNextRef.AppInstId, true);
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "MICR" +
                                            dirslash + EverNextRef.AppInstId, true);
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "Snippets" +
                                            dirslash + EverNextRef.AppInstId, true);
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
            try
            {
                System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "OCR" +
                                            dirslash + EverNextRef.AppInstId, true);
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }

            if (EverNextRef.PdfModuleAvailable)
            {
                try
                {
                    // File.Delete does not throw when the file is absent, so this catch reports
                    // only failures such as a locked PDF. These are logged as warnings (type 10).
                    System.IO.File.Delete(GetEverestPath() + dirslash + "everestcapture.pdf");
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(10, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failure removing temp PDF.");
                }

                try
                {
                    // A failure here is logged at INFO level (type 0), unlike the PDF file above.
                    System.IO.Directory.Delete(GetEverestPath() + dirslash + "Output" + dirslash + "PDFTMP", true);
                }
                catch
                {
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Failure removing temp PDF images.");
                }
            }



        }

        /// <summary>
        /// Rolls the logs by copying the API log through CopyVisionApiLog and then starting a new
        /// log file. If the copy throws, the new file is not started and the error is only logged.
        /// </summary>
        public void StartNewLogCycle()
        {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered method.");
            try
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Copy VisionAPI log.");
                Program.logmanagement.CopyVisionApiLog();
                Program.logmanagement.StartNewLogFile();
                
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(20, System.Reflection.MethodBase.GetCurrentMethod().Name) 
                    + "An error occurred attempting to start a new log cycle.  Exception: " + e.Message + ", Stack Trace: " + e.StackTrace);
            }
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exting method.");
        }

        /// <summary>
        /// Reads the current exception code from EverNextRef, asks the sorter API for its text, and
        /// returns a flat key=value string. For example, code 12 gives "CODE=12,DESCRIPTION="
        /// followed by that text.
        /// </summary>
        public String GetCurrentSorterException()
        {
            int nExceptionCode = EverNextRef.CurrentExceptionCode;
            string strErrorString = VisionAPIClass.VxApiVApiGetErrorStringFromCode(nExceptionCode);

            return "CODE=" + nExceptionCode.ToString() + ",DESCRIPTION=" + strErrorString;
            
        }

        /// <summary>
        /// Translates a device error enum value into a fixed numeric ID, one ID per listed value.
        /// Any value not listed yields -1, so callers must treat -1 as unmapped.
        /// </summary>
        private int MapErrorCodeToNewID(Eldalix.VisionAPI.DeviceErrorCode currentErrorCode)
        {
            // The IDs here fall between 287 and 330 but are not in case order. A new case needs
            // its number checked against this whole table and against the USB table, which starts
            // at 341.
            switch (currentErrorCode)
            {
                case Eldalix.VisionAPI.DeviceErrorCode.DVC_INVALID_DEVICE:
                    return 308;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_CANT_SCAN_PROCESSING:
                    return 294;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_DEVICE_NOT_INIT:
                    return 309;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_ILLEGAL_CALL:
                    return 315;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_FILE_NOT_FOUND:
                    return 311;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_RESOURCES_NOT_FOUND:
                    return 313;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_BAD_PROPERTY:
                    return 305;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_DOUBLE_DOC:
                    return 299;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_CMC7:
                    return 316;

                case Eldalix.VisionAPI.DeviceErrorCode.E13B_ADJUSTMENT_NOT_COMPLETED:
                    return 324;

                case Eldalix.VisionAPI.DeviceErrorCode.E13B_NO_FONT_MATCH:
                    return 326;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_LENGTH:
                    return 295;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_SORTER_PROPERTY:
                    return 317;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_MFD:
                    return 296;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_UNABLE_TO_SCAN:
                    return 302;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_LISI2:
                    return 298;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_NOT_SORTER_COMMAND:
                    return 312;

                case Eldalix.VisionAPI.DeviceErrorCode.BAD_GLOBAL_DATA:
                    return 323;

                case Eldalix.VisionAPI.DeviceErrorCode.AGP_IMAGE_SCALING_FORBIDDEN:
                    return 321;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_SORTER:
                    return 314;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_SORTER_STANDARD_CHANGED:
                    return 306;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_SORTER_INVALID_FORMAT:
                    return 307;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_UNITS_NEED_DELIVERY:
                    return 330;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_PERIPHERAL_FAILED:
                    return 327;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_USING_SIM:
                    return 328;

                case Eldalix.VisionAPI.DeviceErrorCode.GENERAL_IO:
                    return 320;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_MICR_NOT_DETECTED:
                    return 310;

                case Eldalix.VisionAPI.DeviceErrorCode.MEMORY_ALLOCATION_FAILED:
                    return 303;

                case Eldalix.VisionAPI.DeviceErrorCode.SOCKET_DISCONNECTED:
                    return 304;

                case Eldalix.VisionAPI.DeviceErrorCode.AGP_IMAGE_QUALITY_UNSUPPORTED:
                    return 292;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_LISI2_NOT_AVAILABLE:
                    return 297;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_OPERATION_CANCELED:
                    return 301;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_SORTER_PARAMETERS_REJECTED:
                    return 318;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_PROTECTED_MODE:
                    return 319;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_GENERAL_ERROR:
                    return 300;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_BAD_CONFIG:
                    return 287;

                case Eldalix.VisionAPI.DeviceErrorCode.AGP_AUTO_PAPER_ERROR:
                    return 322;

                case Eldalix.VisionAPI.DeviceErrorCode.AGP_METADATA_ERROR:
                    return 329;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_PARAMETER_FAILED:
                    return 288;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_MAGFWD_DISABLED:
                    return 289;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_MAGFWD_UNAVAILABLE:
                    return 290;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_TOO_LONG:
                    return 325;

                case Eldalix.VisionAPI.DeviceErrorCode.DVC_READER:
                    return 291;

                default:
                    return -1;

            }
        }

        /// <summary>
        /// Uses the same pattern for USB-level errors. The listed values map to IDs that rise by
        /// one from 341 to 372 in case order, and any other value returns -1.
        /// </summary>
        private int MapUsbErrorCodeToNewID(Eldalix.VisionAPI.UsbErrorCode currentErrorCode)
        {
            switch (currentErrorCode)
            {

                case Eldalix.VisionAPI.UsbErrorCode.SCANIO_DET_ERR:
                    return 341;

                case Eldalix.VisionAPI.UsbErrorCode.SCANIO_COM_ERR:
                    return 342;

                case Eldalix.VisionAPI.UsbErrorCode.I_TBL_ERR:
                    return 343;

                case Eldalix.VisionAPI.UsbErrorCode.JAM_D_ERR:
                    return 344;

                case Eldalix.VisionAPI.UsbErrorCode.JAM_M_ERR:
                    return 345;

                case Eldalix.VisionAPI.UsbErrorCode.JAM_Y_ERR:
                    return 346;

                case Eldalix.VisionAPI.UsbErrorCode.MP_ERR:
                    return 347;

                case Eldalix.VisionAPI.UsbErrorCode.MYLAR_ERR:
                    return 348;

                case Eldalix.VisionAPI.UsbErrorCode.DVC_GENERAL_ERROR_USB:
                    return 349;

                case Eldalix.VisionAPI.UsbErrorCode.USB_DWN_ERROR:
                    return 350;

                case Eldalix.VisionAPI.UsbErrorCode.USB_UP_ERROR:
                    return 351;

                case Eldalix.VisionAPI.UsbErrorCode.USB_TR_ERROR:
                    return 352;

                case Eldalix.VisionAPI.UsbErrorCode.USB_PIPE_ERROR:
                    return 353;

                case Eldalix.VisionAPI.UsbErrorCode.USB_INCOMPLETE_DATA:
                    return 354;

                case Eldalix.VisionAPI.UsbErrorCode.USB_RESCAN:
                    return 355;

                case Eldalix.VisionAPI.UsbErrorCode.LISI_UNREAD:
                    return 356;

                case Eldalix.VisionAPI.UsbErrorCode.USB_ENCODER_ERROR:
                    return 357;

                case Eldalix.VisionAPI.UsbErrorCode.USB_TIMEOUT_ERROR:
                    return 358;

                case Eldalix.VisionAPI.UsbErrorCode.SORTER_SCANNER_READY:
                    return 359;

                case Eldalix.VisionAPI.UsbErrorCode.SORTER_SCANNER_NOT_READY:
                    return 360;

                case Eldalix.VisionAPI.UsbErrorCode.SCANIO_COM_ERR_READ:
                    return 361;

                case Eldalix.VisionAPI.UsbErrorCode.I_CM_IN:
                    return 362;

                case Eldalix.VisionAPI.UsbErrorCode.T_CM_IN:
                    return 363;

                case Eldalix.VisionAPI.UsbErrorCode.B_CM_IN:
                    return 364;

                case Eldalix.VisionAPI.UsbErrorCode.D_CK_IN:
                    return 365;

                case Eldalix.VisionAPI.UsbErrorCode.TU_CK_IN:
                    return 366;

                case Eldalix.VisionAPI.UsbErrorCode.TL_CK_IN:
                    return 367;

                case Eldalix.VisionAPI.UsbErrorCode.BU_CK_IN:
                    return 368;

                case Eldalix.VisionAPI.UsbErrorCode.BL_CK_IN:
                    return 369;

                case Eldalix.VisionAPI.UsbErrorCode.TUTL_CK_IN:
                    return 370;

                case Eldalix.VisionAPI.UsbErrorCode.BUBL_CK_IN:
                    return 371;

                case Eldalix.VisionAPI.UsbErrorCode.INVALID_SCN_ACE_HW:
                    return 372;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Parsing ignores case and accepts names with or without underscores for most formats; UV
        /// and PNG formats accept only the underscore form. BITMAP is BMP, as the web GUI's saved
        /// state names it. Unknown text maps to IF_NONE, and null throws.
        /// </summary>
        public Eldalix.VisionAPI.ImageFormat StringToImageFormat(String formatIn)
        {
            switch (formatIn.ToUpper())
            {
                case "NONE":
                    return Eldalix.VisionAPI.ImageFormat.IF_NONE;
                case "GIV":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV;
                case "GIVDROPOUTBLUE":
                case "GIV_DROPOUT_BLUE":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_BLUE;
                case "GIVDROPOUTBLUETRUECOLOR":
                case "GIV_DROPOUT_BLUE_TRUE_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_BLUE_TRUE_COLOR;
                case "GIVDROPOUTGREEN":
                case "GIV_DROPOUT_GREEN":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_GREEN;
                case "GIVDROPOUTGREENTRUECOLOR":
                case "GIV_DROPOUT_GREEN_TRUE_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_GREEN_TRUE_COLOR;
                case "GIVDROPOUTRED":
                case "GIV_DROPOUT_RED":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_RED;
                case "GIVDROPOUTREDTRUECOLOR":
                case "GIV_DROPOUT_RED_TRUE_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_RED_TRUE_COLOR;
                case "GIVDROPOUTIR":
                case "GIV_DROPOUT_IR":
                    return Eldalix.VisionAPI.ImageFormat.IF_GIV_DROPOUT_IR;
                case "JPEG":
                    return Eldalix.VisionAPI.ImageFormat.IF_JPEG;
                case "JPEGCOLOR":
                case "JPEG_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_JPEG_COLOR;
                case "JPEGTRUECOLOR":
                case "JPEG_TRUE_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_JPEG_TRUE_COLOR;
                case "BMP":
                case "BITMAP":
                    return Eldalix.VisionAPI.ImageFormat.IF_BMP;
                case "BMPCOLOR":
                case "BMP_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_BMP_COLOR;
                case "BMPTRUECOLOR":
                // BITMAPTRUECOLOR is an extra alias for true-colour BMP. The colour BMP has no
                // BITMAP spelling, so "BITMAPCOLOR" falls through to IF_NONE.
                case "BITMAPTRUECOLOR":
                case "BMP_TRUE_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_BMP_TRUE_COLOR;
                // Only these two spellings are accepted for native BMP; "NATIVEBMP" and
                // "BMP_NATIVE" both give IF_NONE.
                case "BMPNATIVE":
                case "NATIVE_BMP":
                    return Eldalix.VisionAPI.ImageFormat.IF_NATIVE_BMP;
                // The UV cases return members prefixed IV_ rather than IF_, so a search for IF_
                // alone misses them.
                case "JPEG_UV":
                    return Eldalix.VisionAPI.ImageFormat.IV_JPEG_UV;
                case "JPEG_UV_NEGATIVE":
                    return Eldalix.VisionAPI.ImageFormat.IV_JPEG_UV_NEGATIVE;
                case "GIV_UV":
                    return Eldalix.VisionAPI.ImageFormat.IV_GIV_UV;
                case "GIV_UV_NEGATIVE":
                    return Eldalix.VisionAPI.ImageFormat.IV_GIV_UV_NEGATIVE;
                case "PNG":
                    return Eldalix.VisionAPI.ImageFormat.IF_PNG;
                case "PNG_COLOR":
                    return Eldalix.VisionAPI.ImageFormat.IF_PNG_COLOR;
                case "PNG_TRUE_COLOR":
                    return Eldalix.VisionAPI.ImageFormat. IF_PNG_TRUE_COLOR;


                // Unknown text gives IF_NONE, the same value as an explicit "none", so callers
                // cannot tell a typo from a request for no image.
                default:
                    return Eldalix.VisionAPI.ImageFormat.IF_NONE;

            }
        }

        /// <summary>
        /// Maps dpi text to the resolution enum. Only the exact strings 100, 200, 300 and 600
        /// match. Anything else, such as "200 " with a space or "200dpi", returns default, the
        /// enum's zero value, and null throws at ToUpper.
        /// </summary>
        public Eldalix.VisionAPI.ImageResolution StringToImageResolution(String resolutionin)
        {
            switch (resolutionin.ToUpper())
            {
                case "100":
                    return Eldalix.VisionAPI.ImageResolution.IR_100;
                case "200":
                    return Eldalix.VisionAPI.ImageResolution.IR_200;
                case "300":
                    return Eldalix.VisionAPI.ImageResolution.IR_300;
                case "600":
                    return Eldalix.VisionAPI.ImageResolution.IR_600;
                default:
                    return default(Eldalix.VisionAPI.ImageResolution);
            }
        }

        /// <summary>
        /// Any text other than SINGLE or MULTI, in any case and including an empty string, selects
        /// IP_SINGLE_MULTI. Null throws at ToUpper.
        /// </summary>
        public Eldalix.VisionAPI.ImagePaging StringToImagePaging(String pagingin)
        {
            switch (pagingin.ToUpper())
            {
                case "SINGLE":
                    return Eldalix.VisionAPI.ImagePaging.IP_SINGLE;

                case "MULTI":
                    return Eldalix.VisionAPI.ImagePaging.IP_MULTI;

                default:
                    return Eldalix.VisionAPI.ImagePaging.IP_SINGLE_MULTI;
            }
        }

        /// <summary>
        /// Only LEADING, in any case, selects leading inline printing. Every other string,
        /// including an empty one or a typo, falls back to trailing inline.
        /// </summary>
        public Eldalix.VisionAPI.PrintType StringToPrintType(String printtypein)
        {
            switch (printtypein.ToUpper())
            {
                case "LEADING":
                    return Eldalix.VisionAPI.PrintType.PT_LEADINGINLINE;
                default:
                    return Eldalix.VisionAPI.PrintType.PT_TRAILINGINLINE;
            }
        }

        /// <summary>
        /// DRAFT and HIGH select those modes. There is no NORMAL case, so the word "normal" and any
        /// unknown text both reach the default, and null throws at ToUpper.
        /// </summary>
        public Eldalix.VisionAPI.AgpPrintQuality StringToPrintQuality(String printqualityin)
        {
            switch (printqualityin.ToUpper())
            {
                case "DRAFT":
                    return Eldalix.VisionAPI.AgpPrintQuality.AGP_PRINTQUALITY_DRAFT_MODE;

                case "HIGH":
                    return Eldalix.VisionAPI.AgpPrintQuality.AGP_PRINTQUALITY_HIGH_MODE;

                default:
                    return Eldalix.VisionAPI.AgpPrintQuality.AGP_PRINTQUALITY_NORMAL_MODE;
            }

        }


        /// <summary>
        /// Builds the prefix for every trace line in these methods: timestamp, assembly name,
        /// runtime class name, process ID, thread ID, pool flag, caller name, then a level label.
        /// entrytype values 0, 10, 20 and 40 give INFO, WARN, ERR and FATAL; any other number gives
        /// UNKN.
        /// </summary>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {

            string strReturn = "";

            switch (entrytype)
            {
                case 0:
                    strReturn = "INFO";
                    break;
                case 10:
                    strReturn = "WARN";
                    break;
                case 20:
                    strReturn = "ERR";
                    break;
                case 40:
                    strReturn = "FATAL";
                    break;
                default:
                    strReturn = "UNKN";
                    break;
            }



            // GetType() reports the runtime type, so an instance of a subclass logs its own class
            // name. A type-20 call from ParseXMLDataUpdateFirmware ends in
            // ">>>ParseXMLDataUpdateFirmware>>>ERR - ", and the message text follows directly.
            return GetCurrentDateTimeStamp() + ">>>" + Assembly.GetExecutingAssembly().GetName().Name + ">>>Class: " + GetType().Name + ">>>ProcessID: " + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() +
                    ">>>ThreadID: " + GetCurrentThreadId().ToString() + ">>>Pooled: " + Thread.CurrentThread.IsThreadPoolThread.ToString() + ">>>" + functionname + ">>>" + strReturn + " - ";

        }


        private string GetCurrentDateTimeStamp()
        {
            DateTime t = DateTime.Now;

            return t.Year.ToString() + "/" +
                    t.Month.ToString() + "/" +
                    t.Day.ToString() + " " +
                    t.Hour.ToString().PadLeft(2, '0') + "." +
                    t.Minute.ToString().PadLeft(2, '0') + "." +
                    t.Second.ToString().PadLeft(2, '0') + "." +
                    t.Millisecond.ToString().PadLeft(3, '0');
        }

        /// <summary>
        /// Writes the decoded bytes as they are to a new GUID-named file
        /// under PrintData. It returns that path, or an empty string when the input is null, is not
        /// valid Base64, or cannot be written.
        /// </summary>
        public string DecodeBase64ToBinaryFile(string base64String)
        {
            byte[] byteStringAsBytes;
            try
            {
                byteStringAsBytes = System.Convert.FromBase64String(base64String);
            }
            catch (System.ArgumentNullException)
            {
                return "";
            }
            catch (System.FormatException)
            {
                return "";
            }

            string filename = GetEverestPath() + dirslash + "PrintData";
            // CreateDirectory does nothing when PrintData already exists. The folder is created
            // only after decoding succeeds, so bad input leaves no folder behind.
            System.IO.Directory.CreateDirectory(filename);

            // The GUID name has no extension. An empty string decodes to zero bytes, so it still
            // produces a zero-length file and returns its path.
            filename += dirslash + System.Guid.NewGuid().ToString();

            try
            {
                // FileMode.Create overwrites any existing file of the same name, and the using
                // block closes the stream even when Write throws.
                using (FileStream fs = new FileStream(filename,FileMode.Create, FileAccess.Write))
                {
                    fs.Write(byteStringAsBytes, 0, byteStringAsBytes.Length);
                }
            }
            catch (Exception)
            {
                return "";
               
            }


            return filename;
        }


    }
}
