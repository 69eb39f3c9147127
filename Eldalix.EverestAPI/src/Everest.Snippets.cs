/*
 * Handles data the scanner produces for each document. Captured images are passed, by reflection,
 * to an extended imaging object held in extype and exresponder, and that module can be told to
 * close its network connections. Up to ten snippet images per document are written to disk, either
 * as plain bytes or encrypted in 50-byte chunks. A document that is ready is handed to
 * AddItemToList on a new thread. The extended imaging methods share the exmi field, and both need
 * extype and exresponder to be set before they run. The snippet and document-completed paths both
 * find their document in itemlist by DocumentID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using Eldalix.VisionAPI;
using static System.Collections.Specialized.BitVector32;
using System.Runtime.ExceptionServices;
using System.Deployment.Internal;
using Eldalix.Utilities.Settings;
using System.Reflection.Emit;
using System.Management;

namespace Eldalix.EverestAPI
{
    public partial class Everest:IObserver
    {
  
        #region Extended Imaging Functions
        /// <summary>
        /// Unpacks one ArrayList and calls the external ExportImages with it. Slots 0 to 2 hold an
        /// int, an int and a string. Each image after that takes three slots: a path, an int suffix
        /// type and a byte array. The three values are split into three parallel lists, so list
        /// index n refers to the same image in every list. If the call reports failure, feeding
        /// stops and the module exception state is set.
        /// </summary>
        private void SendToExtendedImaging(object imgargs)
        {
            // The casts below need an ArrayList whose first two slots are boxed ints and whose
            // third is a string or null. Any other shape throws InvalidCastException before
            // anything is logged.
            ArrayList args = (ArrayList)imgargs;
            int pf = (int)args[0];
            int s = (int)args[1];
            string opt = (string)args[2];
            List<string> imgpaths = new List<string>();
            List<int> suffixtype = new List<int>();
            List<byte[]> imgbytes = new List<byte[]>();

            // The bound Count - 2 makes sure i + 2 is a valid index, so only whole triples are
            // read. With Count 9 the loop reads slots 3 to 5 and 6 to 8. With Count 8 it reads
            // only 3 to 5 and ignores the last two slots. With Count 3 all three lists stay empty.
            for (int i = 3; i < (args.Count - 2); i += 3)
            {
                string imgpath = (string)args[i];
                int suffix = (int)args[i + 1];
                byte[] imgbyte = (byte[])args[i + 2];
                imgpaths.Add(imgpath);
                suffixtype.Add(suffix);
                imgbytes.Add(imgbyte);
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Entered method.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Executing external imaging.");
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Getting method");
            // The method is looked up by name on every call and stored in the shared exmi field.
            // ExtendedImaging_CloseNetworkConnections also writes this field.
            exmi = extype.GetMethod("ExportImages");
            // Null is changed to an empty string so ExportImages always gets a string for its
            // third argument.
            if (opt == null)
            {
                opt = "";
            }
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Invoking ExportImages function.");
            // The argument order must match the ExportImages parameter list exactly. The returned
            // object is unboxed as a bool. Exceptions thrown by the callee come back wrapped in
            // TargetInvocationException and are not caught here.
            if ((bool)exmi.Invoke(exresponder, new object[] { pf, s, opt, imgpaths, suffixtype, imgbytes }))
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "ExportImages was successful.");
            }
            else
            {
                // A false return is treated as a write failure. Feeding is stopped first, and then
                // the exception code, message and flag are set before the device state becomes
                // Exception. Observers of CurrentDeviceState therefore see the details already in
                // place.
                Trace.WriteLine(BuildLogLineEntry(10, MethodInfo.GetCurrentMethod().Name) + "Exception occured in extended imaging.  Stopping feeding.");
                visionAPIDotNetControl1.VxApiStopFeeding(1);

                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Setting module exception code: 601.");
                // Code 601 and the message below go together in the module exception state that
                // this method reports.
                moduleexceptioncode = 601;
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Setting module exception string.");
                moduleexception = "Extending imaging module was unable to write a file to the target location.";
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Module exception string: " + moduleexception);
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Setting hasmoduleexception to TRUE.");
                hasmoduleexception = true;
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Setting current device state to: Exception.");
                CurrentDeviceState = "Exception";
                
            }
            
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Exiting method.");
          
        }

        /// <summary>
        /// Asks the external module to close its network connections. It returns false only when
        /// the method cannot be found or an exception is thrown. If the callee itself returns
        /// false, this method logs a warning and still returns true.
        /// </summary>
        public bool ExtendedImaging_CloseNetworkConnections()
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Entered method.");
            try

            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Getting method CloseNetworkConnections");
                // This overwrites the shared exmi field. Any later user of exmi must look its own
                // method up again, as SendToExtendedImaging does.
                exmi = extype.GetMethod("CloseNetworkConnections");
                if (exmi == null)
                {
                    Trace.WriteLine(BuildLogLineEntry(10, MethodInfo.GetCurrentMethod().Name) + "Failed to find 'CloseNetworkConnections' function.");
                    return false;
                }
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Invoking CloseNetworkConnections function.");
                // Null is passed as the argument array because the target is called with no
                // parameters. The result is unboxed as a bool, so a null or non-bool return throws
                // and ends up in the catch below.
                if ((bool)exmi.Invoke(exresponder, null))
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "CloseNetworkConnections was successful.");
                    return true;
                }
                else
                {
                    Trace.WriteLine(BuildLogLineEntry(10, MethodInfo.GetCurrentMethod().Name) + "CloseNetworkConnections failed.  Will continue, but be aware of potential 'Multiple Connections to a shared resource' exception may arise.");
                    // A failed close is logged at level 10 but does not stop the caller. The only
                    // risk recorded is a later error about multiple connections to a shared
                    // resource.
                    return true;
                }

            }
            catch (Exception e)
            {

                // This catch also receives failures from inside the callee. Reflection wraps those
                // in TargetInvocationException, so the message and stack trace logged here belong
                // to the wrapper and not to the inner exception.
                Trace.WriteLine(BuildLogLineEntry(10, MethodInfo.GetCurrentMethod().Name) + "An error occurred closing existing network connections.  Exception: " + e.Message + ", Stack Trace: " + e.StackTrace);
                return false;
            }
        }
        #endregion


        /// <summary>
        /// Writes the ten snippet byte arrays of one document under
        /// &lt;EverestPath&gt;/Output/Snippets/&lt;appinstid&gt;/&lt;DocNumber&gt;/. It then marks
        /// the document as having snippets and starts AddItemToList if the document is complete.
        /// Snippet0 to Snippet9 map to files S1 to S10, and each array uses the SnippetProperties
        /// entry with the same index. Empty arrays produce no file.
        /// </summary>
        private void SaveSnippets(object eventargs)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Entered method.");
            Eldalix.VisionAPI.VisionXAPISnippetsReadyEventArgs e = (Eldalix.VisionAPI.VisionXAPISnippetsReadyEventArgs)eventargs;
            var currdocnum = e.Images.DocNumber;
            // Directory.CreateDirectory builds every missing level of the path and does nothing if
            // the folder already exists. That lets the ten FileStreams below open inside it.
            Directory.CreateDirectory(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum);
            Byte[] Snippet0 = e.Images.Snippet0;
            Byte[] Snippet1 = e.Images.Snippet1;
            Byte[] Snippet2 = e.Images.Snippet2;
            Byte[] Snippet3 = e.Images.Snippet3;
            Byte[] Snippet4 = e.Images.Snippet4;
            Byte[] Snippet5 = e.Images.Snippet5;
            Byte[] Snippet6 = e.Images.Snippet6;
            Byte[] Snippet7 = e.Images.Snippet7;
            Byte[] Snippet8 = e.Images.Snippet8;
            Byte[] Snippet9 = e.Images.Snippet9;
            // Each extension stays empty unless its matching snippet has data. Only non-empty
            // snippets get a file name built from it.
            string sp1Ext = "";
            string sp2Ext = "";
            string sp3Ext = "";
            string sp4Ext = "";
            string sp5Ext = "";
            string sp6Ext = "";
            string sp7Ext = "";
            string sp8Ext = "";
            string sp9Ext = "";
            string sp10Ext = "";



            // The extension comes from that snippet's settings. PVECFormatColor and PVECFormatGray
            // give .JPG, and any other colour gives .TIF. A Compression of 0 then replaces either
            // of these with .BMP. So a colour snippet with Compression 0 is saved as S1.BMP.
            if (Snippet0.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties0.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp1Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp1Ext = ".JPG";
                        break;
                    default:
                        sp1Ext = ".TIF";
                        break;
                }

                if (this.deviceParameters1.SnippetProperties0.SnippetPropertySettings.Compression == 0U)
                    sp1Ext = ".BMP";



                // FileMode.Create truncates an existing file. If the same document number is
                // processed again, its earlier S1 file is overwritten rather than appended to.
                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S1" + sp1Ext, FileMode.Create))
                {
                    // In encrypted mode the snippet is encrypted 50 bytes at a time with
                    // PublicEncryptionKey, and the ciphertexts are stored back to back. A 120-byte
                    // snippet becomes chunks of 50, 50 and 20. At globalIndex 100, 100 + 50 > 120,
                    // so dataChunk becomes 20 and the loop ends at 120. To read the file back, it
                    // must be split at Encrypt's output length for each chunk.
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        // globalIndex and chunkIndex start at 0 and grow by the same dataChunk, so
                        // they are always equal. Once dataChunk is shrunk for the last chunk, the
                        // loop ends after that pass.
                        while (chunkIndex < Snippet0.Length)
                        {
                            if ((globalIndex + 50) > Snippet0.Length)
                            {
                                dataChunk = Snippet0.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet0, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            // The position is set to the end before each write so every encrypted
                            // chunk is appended after the previous one. Because this stream only
                            // ever writes, the position is already there.
                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        // Without encryption the whole snippet is written in one call, and the
                        // file holds exactly the device bytes.
                        fileStream.Write(Snippet0, 0, Snippet0.Length);
                    }
                }
            }
            // This block and the ones after it repeat the Snippet0 steps. Here they use Snippet1,
            // SnippetProperties1 and file name S2.
            if (Snippet1.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties1.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp2Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp2Ext = ".JPG";
                        break;
                    default:
                        sp2Ext = ".TIF";
                        break;
                }

                // Compression 0 wins over the colour choice above, as it does for every snippet.
                if (this.deviceParameters1.SnippetProperties1.SnippetPropertySettings.Compression == 0U)
                    sp2Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S2" + sp2Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        // The encrypted loop works as it does for Snippet0. Any snippet of 50
                        // bytes or fewer becomes a single chunk.
                        while (chunkIndex < Snippet1.Length)
                        {
                            if ((globalIndex + 50) > Snippet1.Length)
                            {
                                dataChunk = Snippet1.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet1, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet1, 0, Snippet1.Length);
                    }
                }
            }
            // Snippet2 uses SnippetProperties2 and is written as S3.
            if (Snippet2.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties2.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp3Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp3Ext = ".JPG";
                        break;
                    default:
                        sp3Ext = ".TIF";
                        break;
                }

                if (this.deviceParameters1.SnippetProperties2.SnippetPropertySettings.Compression == 0U)
                    sp3Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S3" + sp3Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        // A 50-byte snippet gives exactly one chunk of 50. The loop condition then
                        // fails, because chunkIndex equals the length.
                        while (chunkIndex < Snippet2.Length)
                        {
                            if ((globalIndex + 50) > Snippet2.Length)
                            {
                                dataChunk = Snippet2.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet2, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet2, 0, Snippet2.Length);
                    }
                }
            }
            // Snippet3 uses SnippetProperties3 and is written as S4.
            if (Snippet3.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties3.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp4Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp4Ext = ".JPG";
                        break;
                    default:
                        sp4Ext = ".TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties3.SnippetPropertySettings.Compression == 0U)
                    sp4Ext = ".BMP";

                // The file name uses the snippet index plus one, so Snippet3 becomes S4 with the
                // extension chosen above.
                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S4" + sp4Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        while (chunkIndex < Snippet3.Length)
                        {
                            if ((globalIndex + 50) > Snippet3.Length)
                            {
                                dataChunk = Snippet3.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet3, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet3, 0, Snippet3.Length);
                    }
                }
            }
            // Snippet4 uses SnippetProperties4 and is written as S5.
            if (Snippet4.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties4.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp5Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp5Ext = ".JPG";
                        break;
                    default:
                        sp5Ext = ".TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties4.SnippetPropertySettings.Compression == 0U)
                    sp5Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S5" + sp5Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        // The chunking is the same as above. A 101-byte snippet gives chunks of
                        // 50, 50 and 1.
                        while (chunkIndex < Snippet4.Length)
                        {
                            if ((globalIndex + 50) > Snippet4.Length)
                            {
                                dataChunk = Snippet4.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet4, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet4, 0, Snippet4.Length);
                    }
                }
            }
            // Snippet5 uses SnippetProperties5 and is written as S6.
            if (Snippet5.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties5.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp6Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp6Ext = ".JPG";
                        break;
                    default:
                        sp6Ext = ".TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties5.SnippetPropertySettings.Compression == 0U)
                    sp6Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S6" + sp6Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        while (chunkIndex < Snippet5.Length)
                        {
                            if ((globalIndex + 50) > Snippet5.Length)
                            {
                                dataChunk = Snippet5.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet5, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet5, 0, Snippet5.Length);
                    }
                }
            }
            // Snippet6 uses SnippetProperties6 and is written as S7.
            if (Snippet6.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties6.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp7Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp7Ext = ".JPG";
                        break;
                    default:
                        sp7Ext = ".TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties6.SnippetPropertySettings.Compression == 0U)
                    sp7Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S7" + sp7Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        while (chunkIndex < Snippet6.Length)
                        {
                            if ((globalIndex + 50) > Snippet6.Length)
                            {
                                dataChunk = Snippet6.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet6, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet6, 0, Snippet6.Length);
                    }
                }
            }
            // Snippet7 uses SnippetProperties7 and is written as S8.
            if (Snippet7.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties7.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp8Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp8Ext = ".JPG";
                        break;
                    default:
                        sp8Ext = ".TIF";
                        break;
                }

                if (this.deviceParameters1.SnippetProperties7.SnippetPropertySettings.Compression == 0U)
                    sp8Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S8" + sp8Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        while (chunkIndex < Snippet7.Length)
                        {
                            if ((globalIndex + 50) > Snippet7.Length)
                            {
                                dataChunk = Snippet7.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet7, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet7, 0, Snippet7.Length);
                    }
                }
            }
            // Snippet8 uses SnippetProperties8 and is written as S9.
            if (Snippet8.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties8.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp9Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp9Ext = ".JPG";
                        break;
                    default:
                        sp9Ext = ".TIF";
                        break;
                }

                if (this.deviceParameters1.SnippetProperties8.SnippetPropertySettings.Compression == 0U)
                    sp9Ext = ".BMP";

                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S9" + sp9Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        while (chunkIndex < Snippet8.Length)
                        {
                            if ((globalIndex + 50) > Snippet8.Length)
                            {
                                dataChunk = Snippet8.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet8, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);

                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex = globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet8, 0, Snippet8.Length);
                    }
                }
            }
            // Snippet9 uses SnippetProperties9 and is written as S10, the last snippet file.
            if (Snippet9.Length != 0)
            {
                switch (this.deviceParameters1.SnippetProperties9.SnippetPropertySettings.Color)
                {
                    case SnippetColor.PVECFormatColor:
                        sp10Ext = ".JPG";
                        break;
                    case SnippetColor.PVECFormatGray:
                        sp10Ext = ".JPG";
                        break;
                    default:
                        sp10Ext = ".TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties9.SnippetPropertySettings.Compression == 0U)
                    sp10Ext = ".BMP";

                // The name is "S10" and has no leading zero. The files therefore sort S1, S10, S2
                // and so on when ordered as text.
                using (FileStream fileStream = new FileStream(GetEverestPath() + dirslash + @"Output" + dirslash + @"Snippets" + dirslash + appinstid + dirslash + currdocnum + dirslash + "S10" + sp10Ext, FileMode.Create))
                {
                    if (UsePublicPrivateEncryption == true)
                    {
                        var globalIndex = 0;
                        var dataChunk = 50;
                        var chunkIndex = 0;

                        while (chunkIndex < Snippet9.Length)
                        {
                            if ((globalIndex + 50) > Snippet9.Length)
                            {
                                dataChunk = Snippet9.Length - globalIndex;
                            }

                            byte[] encChunk = new byte[dataChunk];
                            Array.Copy(Snippet9, chunkIndex, encChunk, 0, dataChunk);
                            byte[] encData = Encrypt(PublicEncryptionKey, encChunk);


                            fileStream.Position = fileStream.Length;

                            fileStream.Write(encData, 0, encData.Length);

                            globalIndex =  globalIndex + dataChunk;
                            chunkIndex = chunkIndex + dataChunk;
                        }
                    }
                    else
                    {
                        fileStream.Write(Snippet9, 0, Snippet9.Length);
                    }
                }
            }

            // List.Find returns the first item whose DocumentID matches the event's document
            // number. Setting HasSnippets before IsComplete is read means this snippet delivery
            // can count toward completion.
            Items ii1 = itemlist.Find(pp => pp.DocumentID == currdocnum);
            ii1.HasSnippets = true;
            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Checking if document is complete for doc id: " + currdocnum);
            // Snippets may be the last part of a document to arrive. In that case this method
            // starts the hand-off that the completed-document handler would otherwise start.
            if (ii1.IsComplete)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Item complete.  Creating add item to list thread for doc id: " + currdocnum);
                // Thread.Start(object) needs a delegate that takes one object, so AddItemToList
                // receives the document number boxed as an object. The thread is not joined, and
                // this method returns while the item is still being added.
                Thread t = new Thread(AddItemToList);
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum + " Starting.");
                t.Start(currdocnum);
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum + " Started.");
            }

            Trace.WriteLine(BuildLogLineEntry(0, MethodInfo.GetCurrentMethod().Name) + "Exiting method.");
        }

      

        /// <summary>
        /// Runs when the device reports that a document is finished. If the item with that
        /// DocNumber still needs none of MICR, images, snippets or OCR, AddItemToList starts on a
        /// new thread. If any of these flags is still set, the hand-off is left to the data
        /// callbacks, as SaveSnippets does through IsComplete.
        /// </summary>
        private void visionAPIDotNetControl1_DeviceDocumentCompletedEvent(object sender, VisionXAPIEventArgs e)
        {
            Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Entered callback for DocID: " + e.DocNumber );
            // The lookup uses the same DocumentID match as SaveSnippets, so both paths work on the
            // same Items entry in itemlist.
            Items docc = itemlist.Find(pp => pp.DocumentID == e.DocNumber);
            // All four Needs flags must be false. A document still waiting for, say, OCR is not
            // queued here.
            if (!docc.NeedsMicr && !docc.NeedsImages && !docc.NeedsSnippets && !docc.NeedsOcr)
            {
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Item complete.  Creating add item to list thread for doc id: " + docc.DocumentID);
                Thread t = new Thread(AddItemToList);
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + docc.DocumentID + " Starting.");
                // The document ID is passed as the thread argument. AddItemToList runs at the same
                // time as the rest of this callback.
                t.Start(docc.DocumentID);
                Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + docc.DocumentID + " Started.");
            }
            // In one-document mode the state goes back to Online after every completed document.
            // This happens whether or not the item was queued above.
            if(deviceParameters1.OneDocMode == true)
            {
                CurrentDeviceState = "Online";
            }
            Trace.WriteLine(BuildLogLineEntry(0, System.Reflection.MethodBase.GetCurrentMethod().Name) + "Exiting callback for DocID: " + e.DocNumber);
           
        }
    }
}
