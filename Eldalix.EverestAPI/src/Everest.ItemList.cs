/*
 * Builds one Document node for a scanned check and appends it to the shared XML document list, and
 * turns device sorter exceptions into a device state. AddItemToList unboxes a document number,
 * looks the item up in itemlist, and concatenates ID, type, optional length, MICR, up to four
 * image paths, optional CAR/LAR results and up to ten snippet paths with their OCR result paths,
 * all driven by deviceParameters1 and the backcompatenabled flag. Image, snippet and OCR entries
 * are relative paths built from appinstid and the document number, so they name where files are
 * expected rather than carrying the data. The finished node is spliced in front of the list's
 * closing Documents tag inside a lock, and in print driver mode printresult is then set to
 * Success. The sorter exception callback sets CurrentDeviceState to Online or Exception depending
 * on the error code.
 */
using Microsoft.Win32;
using Eldalix.Utilities.Settings;
using Eldalix.VisionAPI;
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Management;
using System.Reflection;



namespace Eldalix.EverestAPI
{
    /// <name>Everest</name>
    /// <description>
    ///  Everest API
    ///  
    ///  This is the primary class for the Everest API and the Everest Print Driver.
    /// </description>			

    public partial class Everest : IObserver
    {

        #region private class methods

        /// <description>
        /// add item to XMl doc list for RTI
        /// </description>        
        private void AddItemToList(Object eventargs)
        {
            // Every log line is prefixed by BuildLogLineEntry with 0 and the current method's
            // name, so a trace shows which step a call last reached.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting doc number.");
            // The parameter is typed object, so the document number arrives boxed and must be
            // unboxed as an int; a boxed value of any other type throws InvalidCastException here
            // and nothing is listed.
            int docnumber = (int)eventargs;

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Finding item for doc id: " + docnumber.ToString());
            // Find returns the first item whose DocumentID equals docnumber. reqitem is read only
            // for the Length node and for the inline MICR text, so the lookup result matters only
            // when one of those two is written.
            Items reqitem = itemlist.Find(delegate(Items ci) { return ci.DocumentID == docnumber; });
            // docxml is built by plain string concatenation; apart from '<' in the inline MICR
            // codeline, every inserted value goes in as it is, so each one must already be valid
            // as element text.
            string docxml = "";

            // The node opens with the ID and a fixed Type of CHECK and stays open until the end,
            // after every optional child. Length is written only when backcompatenabled is false.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Building new doc node XML.");
            //add doc and type nodes
            docxml = "<Document><ID>" + docnumber.ToString() + "</ID><Type>CHECK</Type>";
            //length node
            if (!backcompatenabled)
                docxml += "<Length>" + reqitem.DocumentLength.ToString() + "</Length>";

            // The MICR element is always written: empty when MICR is disabled, a path when
            // useurlformicr is set, otherwise the codeline text with each '<' written as &lt;. For
            // docnumber 7 with useurlformicr set the text is /MICR/{appinstid}/7/MICR.TXT.
            if (this.deviceParameters1.EnableMicr)
            {
                //append micr data
                if (useurlformicr)
                    docxml += @"<MICR>/MICR/" + appinstid + @"/" + docnumber.ToString() + @"/MICR.TXT</MICR>";
                else
                    docxml += @"<MICR>" + reqitem.MicrCodeline.Replace("<", "&lt;") + @"</MICR>";
            }
            else
                docxml += @"<MICR></MICR>";


            #region Images

            #region FrontImage1

            //append front image 1
            if (this.deviceParameters1.ImagePropertiesFront1.Format != 0)
            {
                // Reaching this branch means front image 1 has a non-zero Format; a Format of 0
                // sends control to the else branch instead.
                string imageext = "";
                // Bitmap formats map to BMP, the JPEG variants to JPG, the PNG variants to PNG,
                // and every other non-zero format falls to TIF, so an ImageFormat value with no
                // case here is listed as a TIF file.
                switch (this.deviceParameters1.ImagePropertiesFront1.Format)
                {
                    //BMP
                    case ImageFormat.BilevelBitmap:
                    case ImageFormat.GrayBitmap:
                    case ImageFormat.ColorBitmap:
                    case ImageFormat.ColorLetterBitmap:
                        imageext = "BMP";
                        break;
                    //JPG
                    case ImageFormat.ColorJpegEx:
                    case ImageFormat.ColorJpeg:
                    case ImageFormat.LetterColorJpeg:
                    case ImageFormat.GrayExJpeg:
                    case ImageFormat.LetterColorJpegEx:
                    case ImageFormat.LetterGreyJpeg:
                        imageext = "JPG";
                        break;
                    //PNG
                    case ImageFormat.ColorPng:
                    case ImageFormat.GrayPng:
                    case ImageFormat.BilevelPng:
                        imageext = "PNG";
                        break;
                    //TIFF
                    default:
                        imageext = "TIF";
                        break;
                }
                // The path is relative with forward slashes: ColorPng, appinstid A and docnumber 7
                // give /Images/A/7/F1.PNG, where F1 marks front image 1.
                docxml += @"<FrontImage1>/Images/" + appinstid + @"/" + docnumber.ToString() + @"/F1." + imageext + @"</FrontImage1>";


                #region CAR/LAR Mobile

                // CAR/LAR runs only for front image 1 and only when carlaravailable is set. It
                // runs synchronously here, so the document is not listed until the engine call
                // returns or throws.
                if (carlaravailable)
                {
                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Executing CAR/LAR. Engine=1(Parascript), Config = 1.  Front image 1 of DocID: " + docnumber.ToString());

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting method");
                    // mi is not declared in this method, so this lookup overwrites member state
                    // that other code in the class can read. The method is resolved by name on the
                    // reflected type each time a document is processed.
                    mi = type.GetMethod("ProcessItem");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoking process function.");
                    // The engine receives an absolute file path: GetEverestPath() joined by
                    // dirslash with Output, Images, appinstid, the document number and F1 plus the
                    // extension chosen above, which mirrors the relative FrontImage1 path under
                    // the Output folder.
                    object retval = mi.Invoke(responder, new Object[] { GetEverestPath() + dirslash + @"Output" + dirslash + @"Images" + dirslash + appinstid + dirslash + docnumber.ToString() + dirslash + @"F1." + imageext });



                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting property type info: Amount");
                    // The result properties are looked up by name on resultstype; a name that type
                    // lacks gives a null PropertyInfo, and the matching GetValue call below then
                    // throws.
                    PropertyInfo pi1 = resultstype.GetProperty("Amount");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting property type info: Confidencet");
                    PropertyInfo pi2 = resultstype.GetProperty("Confidence");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting property type info: CarAmount");
                    PropertyInfo pi3 = resultstype.GetProperty("CarAmount");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting property type info: CarConfidence");
                    PropertyInfo pi4 = resultstype.GetProperty("CarConfidence");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting property type info: LarAmount");
                    PropertyInfo pi5 = resultstype.GetProperty("LarAmount");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Getting property type info: LarConfidence");
                    PropertyInfo pi6 = resultstype.GetProperty("LarConfidence");

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retriveing value.");
                    // Each value is read from the object ProcessItem returned, so that object must
                    // be an instance of resultstype for GetValue to succeed.
                    object val1 = pi1.GetValue(retval, null);
                    object val2 = pi2.GetValue(retval, null);
                    // val3 to val6 are read through pi3 to pi6, so the Car and Lar nodes carry
                    // their own amount and confidence.
                    object val3 = pi3.GetValue(retval, null);
                    object val4 = pi4.GetValue(retval, null);
                    object val5 = pi5.GetValue(retval, null);
                    object val6 = pi6.GetValue(retval, null); 

                    string amount = (string)val1;

                    Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Adding CAR/LAR result for Engine: 1(Parascript), Config: 1");
                    // All six values are written through ToString with no escaping, so a null
                    // value from the engine throws here. The combined pair comes first, then the
                    // CAR pair, then the LAR pair, all inside one CARLAR element.
                    docxml += "<CARLAR><CombinedAmount>" + val1.ToString() + "</CombinedAmount><CombinedConfidence>" +
                        val2.ToString() + "</CombinedConfidence><CarAmount>" + val3.ToString() + "</CarAmount><CarConfidence>" +
                        val4.ToString() + "</CarConfidence><LarAmount>" + val5.ToString() + "</LarAmount><LarConfidence>" +
                        val6.ToString() + "</LarConfidence></CARLAR>";
                }

                #endregion
            }
            else // if back compatable then add node with null value
            {
                // With backcompatenabled false a disabled image still gets an empty element, so
                // all four image slots appear in the node; with it true the element is left out
                // entirely.
                if (!backcompatenabled)
                    docxml += "<FrontImage1></FrontImage1>";
            }

            #endregion

            #region FrontImage2

            //append front image 2
            if (this.deviceParameters1.ImagePropertiesFront2.Format != 0)
            {
                // Front image 2 repeats the front image 1 extension mapping against its own Format
                // and writes F2 in the path; it has no CAR/LAR step.
                string imageext2 = "";
                switch (this.deviceParameters1.ImagePropertiesFront2.Format)
                {
                    //BMP
                    case ImageFormat.BilevelBitmap:
                    case ImageFormat.GrayBitmap:
                    case ImageFormat.ColorBitmap:
                    case ImageFormat.ColorLetterBitmap:
                        imageext2 = "BMP";
                        break;
                    //JPG
                    case ImageFormat.ColorJpegEx:
                    case ImageFormat.ColorJpeg:
                    case ImageFormat.LetterColorJpeg:
                    case ImageFormat.GrayExJpeg:
                    case ImageFormat.LetterColorJpegEx:
                    case ImageFormat.LetterGreyJpeg:
                        imageext2 = "JPG";
                        break;
                    //PNG
                    case ImageFormat.ColorPng:
                    case ImageFormat.GrayPng:
                    case ImageFormat.BilevelPng:
                        imageext2 = "PNG";
                        break;
                    //TIFF
                    default:
                        imageext2 = "TIF";
                        break;
                }
                // Example: GrayBitmap, appinstid A and docnumber 7 give /Images/A/7/F2.BMP.
                docxml += @"<FrontImage2>/Images/" + appinstid + @"/" + docnumber.ToString() + @"/F2." + imageext2 + @"</FrontImage2>";
            }
            else // if back compatable then add node with null value
            {
                // Same empty-element rule as front image 1: the element is written only when
                // backcompatenabled is false.
                if (!backcompatenabled)
                    docxml += "<FrontImage2></FrontImage2>";
            }
            #endregion

            #region RearImage1
            //append 3rd image
            if (this.deviceParameters1.ImagePropertiesRear1.Format != 0)
            {
                // Rear image 1 uses the same mapping against ImagePropertiesRear1.Format and
                // writes R1 in the path.
                string imageext3 = "";
                switch (this.deviceParameters1.ImagePropertiesRear1.Format)
                {
                    //BMP
                    case ImageFormat.BilevelBitmap:
                    case ImageFormat.GrayBitmap:
                    case ImageFormat.ColorBitmap:
                    case ImageFormat.ColorLetterBitmap:
                        imageext3 = "BMP";
                        break;
                    //JPG
                    case ImageFormat.ColorJpegEx:
                    case ImageFormat.ColorJpeg:
                    case ImageFormat.LetterColorJpeg:
                    case ImageFormat.GrayExJpeg:
                    case ImageFormat.LetterColorJpegEx:
                    case ImageFormat.LetterGreyJpeg:
                        imageext3 = "JPG";
                        break;
                    //PNG
                    case ImageFormat.ColorPng:
                    case ImageFormat.GrayPng:
                    case ImageFormat.BilevelPng:
                        imageext3 = "PNG";
                        break;
                    //TIFF
                    default:
                        imageext3 = "TIF";
                        break;
                }
                docxml += @"<RearImage1>/Images/" + appinstid + @"/" + docnumber.ToString() + @"/R1." + imageext3 + @"</RearImage1>";
            }
            else // if back compatable then add node with null value
            {
                // A missing rear image 1 follows the same empty-element rule as the front images.
                if (!backcompatenabled)
                    docxml += "<RearImage1></RearImage1>";
            }
            #endregion

            #region RearImage2
            //append 4th image
            if (this.deviceParameters1.ImagePropertiesRear2.Format != 0)
            {
                // Rear image 2 uses the same mapping against ImagePropertiesRear2.Format and
                // writes R2 in the path.
                string imageext4 = "";
                switch (this.deviceParameters1.ImagePropertiesRear2.Format)
                {
                    //BMP
                    case ImageFormat.BilevelBitmap:
                    case ImageFormat.GrayBitmap:
                    case ImageFormat.ColorBitmap:
                    case ImageFormat.ColorLetterBitmap:
                        imageext4 = "BMP";
                        break;
                    //JPG
                    case ImageFormat.ColorJpegEx:
                    case ImageFormat.ColorJpeg:
                    case ImageFormat.LetterColorJpeg:
                    case ImageFormat.GrayExJpeg:
                    case ImageFormat.LetterColorJpegEx:
                    case ImageFormat.LetterGreyJpeg:
                        imageext4 = "JPG";
                        break;
                    //PNG
                    case ImageFormat.ColorPng:
                    case ImageFormat.GrayPng:
                    case ImageFormat.BilevelPng:
                        imageext4 = "PNG";
                        break;
                    //TIFF
                    default:
                        imageext4 = "TIF";
                        break;
                }
                docxml += @"<RearImage2>/Images/" + appinstid + @"/" + docnumber.ToString() + @"/R2." + imageext4 + @"</RearImage2>";
            }
            else // if back compatable then add node with null value
            {
                // A missing rear image 2 follows the same empty-element rule as the front images.
                if (!backcompatenabled)
                    docxml += "<RearImage2></RearImage2>";
            }
            #endregion

            #endregion

            #region Snippets

            // first snippet
            if (this.deviceParameters1.SnippetProperties0.Enable == SnippetEnable.Enable)
            {
                // A snippet is written only when enabled; unlike the images, nothing at all is
                // added for a disabled snippet whatever backcompatenabled holds. Bilevel and any
                // unlisted colour give TIF, Color and Gray give JPG.
                string snippetext1 = "";
                switch (this.deviceParameters1.SnippetProperties0.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext1 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext1 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext1 = "JPG";
                        break;
                    default:
                        snippetext1 = "TIF";
                        break;
                }
                // Compression 0 overrides the colour choice: a Gray snippet with Compression 0 is
                // listed as S1.BMP rather than S1.JPG.
                if (this.deviceParameters1.SnippetProperties0.SnippetPropertySettings.Compression == 0)
                {
                    snippetext1 = "BMP";
                }
                // Example: a Color snippet with non-zero compression, appinstid A and docnumber 7
                // gives /Snippets/A/7/S1.JPG.
                docxml += @"<Snippet1>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S1." + snippetext1 + @"</Snippet1>";

                // An OCR read entry is added only when an engine font is set for this snippet. Its
                // result ID and file path are fixed per snippet, and the font element holds the
                // enum value's ToString text.
                if (CheckSnippet1Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet1OCRRead><OCRReadResult><OCRResultID>0101</OCRResultID><OCRReadFont>" + CheckSnippet1Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S1_R1.TXT</OCRResultPath></OCRReadResult></Snippet1OCRRead>";
            }

            // second snippet
            if (this.deviceParameters1.SnippetProperties1.Enable == SnippetEnable.Enable)
            {
                // Property indexes run one below the snippet number: SnippetProperties1 feeds
                // Snippet2, S2 and OCR_S2_R1, with CheckSnippet2Engine choosing the OCR entry.
                string snippetext2 = "";
                switch (this.deviceParameters1.SnippetProperties1.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext2 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext2 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext2 = "JPG";
                        break;
                    default:
                        snippetext2 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties1.SnippetPropertySettings.Compression == 0)
                {
                    snippetext2 = "BMP";
                }
                docxml += @"<Snippet2>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S2." + snippetext2 + @"</Snippet2>";

                if (CheckSnippet2Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet2OCRRead><OCRReadResult><OCRResultID>0201</OCRResultID><OCRReadFont>" + CheckSnippet2Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S2_R1.TXT</OCRResultPath></OCRReadResult></Snippet2OCRRead>";
            }

            // third snippet
            if (this.deviceParameters1.SnippetProperties2.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties2 feeds Snippet3 and CheckSnippet3Engine; colour, compression
                // and OCR rules are the same as for the first snippet.
                string snippetext3 = "";
                switch (this.deviceParameters1.SnippetProperties2.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext3 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext3 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext3 = "JPG";
                        break;
                    default:
                        snippetext3 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties2.SnippetPropertySettings.Compression == 0)
                {
                    snippetext3 = "BMP";
                }
                docxml += @"<Snippet3>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S3." + snippetext3 + @"</Snippet3>";

                if (CheckSnippet3Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet3OCRRead><OCRReadResult><OCRResultID>0301</OCRResultID><OCRReadFont>" + CheckSnippet3Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S3_R1.TXT</OCRResultPath></OCRReadResult></Snippet3OCRRead>";
            }

            // fourth snippet
            if (this.deviceParameters1.SnippetProperties3.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties3 feeds Snippet4 and CheckSnippet4Engine under the same rules.
                string snippetext4 = "";
                switch (this.deviceParameters1.SnippetProperties3.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext4 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext4 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext4 = "JPG";
                        break;
                    default:
                        snippetext4 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties3.SnippetPropertySettings.Compression == 0)
                {
                    snippetext4 = "BMP";
                }
                docxml += @"<Snippet4>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S4." + snippetext4 + @"</Snippet4>";

                if(CheckSnippet4Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet4OCRRead><OCRReadResult><OCRResultID>0401</OCRResultID><OCRReadFont>" + CheckSnippet4Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S4_R1.TXT</OCRResultPath></OCRReadResult></Snippet4OCRRead>";
            }

            // fifth snippet
            if (this.deviceParameters1.SnippetProperties4.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties4 feeds Snippet5 and CheckSnippet5Engine under the same rules.
                string snippetext5 = "";
                switch (this.deviceParameters1.SnippetProperties4.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext5 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext5 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext5 = "JPG";
                        break;
                    default:
                        snippetext5 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties4.SnippetPropertySettings.Compression == 0)
                {
                    snippetext5 = "BMP";
                }
                docxml += @"<Snippet5>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S5." + snippetext5 + @"</Snippet5>";

                if (CheckSnippet5Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet5OCRRead><OCRReadResult><OCRResultID>0501</OCRResultID><OCRReadFont>" + CheckSnippet5Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S5_R1.TXT</OCRResultPath></OCRReadResult></Snippet5OCRRead>";
            }

            // sixth snippet
            if (this.deviceParameters1.SnippetProperties5.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties5 feeds Snippet6 and CheckSnippet6Engine under the same rules.
                string snippetext6 = "";
                switch (this.deviceParameters1.SnippetProperties5.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext6 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext6 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext6 = "JPG";
                        break;
                    default:
                        snippetext6 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties5.SnippetPropertySettings.Compression == 0)
                {
                    snippetext6 = "BMP";
                }
                docxml += @"<Snippet6>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S6." + snippetext6 + @"</Snippet6>";

                if (CheckSnippet6Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet6OCRRead><OCRReadResult><OCRResultID>0601</OCRResultID><OCRReadFont>" + CheckSnippet6Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S6_R1.TXT</OCRResultPath></OCRReadResult></Snippet6OCRRead>";
            }

            // seventh
            if (this.deviceParameters1.SnippetProperties6.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties6 feeds Snippet7 and CheckSnippet7Engine under the same rules.
                string snippetext7 = "";
                switch (this.deviceParameters1.SnippetProperties6.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext7 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext7 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext7 = "JPG";
                        break;
                    default:
                        snippetext7 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties6.SnippetPropertySettings.Compression == 0)
                {
                    snippetext7 = "BMP";
                }
                docxml += @"<Snippet7>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S7." + snippetext7 + @"</Snippet7>";

                if (CheckSnippet7Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet7OCRRead><OCRReadResult><OCRResultID>0701</OCRResultID><OCRReadFont>" + CheckSnippet7Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S7_R1.TXT</OCRResultPath></OCRReadResult></Snippet7OCRRead>";
            }

            // eighth snippet
            if (this.deviceParameters1.SnippetProperties7.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties7 feeds Snippet8 and CheckSnippet8Engine under the same rules.
                string snippetext8 = "";
                switch (this.deviceParameters1.SnippetProperties7.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext8 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext8 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext8 = "JPG";
                        break;
                    default:
                        snippetext8 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties7.SnippetPropertySettings.Compression == 0)
                {
                    snippetext8 = "BMP";
                }
                docxml += @"<Snippet8>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S8." + snippetext8 + @"</Snippet8>";

                if (CheckSnippet8Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet8OCRRead><OCRReadResult><OCRResultID>0801</OCRResultID><OCRReadFont>" + CheckSnippet8Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S8_R1.TXT</OCRResultPath></OCRReadResult></Snippet8OCRRead>";
            }

            // ninth snippet
            if (this.deviceParameters1.SnippetProperties8.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties8 feeds Snippet9 and CheckSnippet9Engine under the same rules.
                string snippetext9 = "";
                switch (this.deviceParameters1.SnippetProperties8.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext9 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext9 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext9 = "JPG";
                        break;
                    default:
                        snippetext9 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties8.SnippetPropertySettings.Compression == 0)
                {
                    snippetext9 = "BMP";
                }
                docxml += @"<Snippet9>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S9." + snippetext9 + @"</Snippet9>";

                if (CheckSnippet9Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet9OCRRead><OCRReadResult><OCRResultID>0901</OCRResultID><OCRReadFont>" + CheckSnippet9Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S9_R1.TXT</OCRResultPath></OCRReadResult></Snippet9OCRRead>";
            }

            // 10th snippet
            if (this.deviceParameters1.SnippetProperties9.Enable == SnippetEnable.Enable)
            {
                // SnippetProperties9 feeds the last slot, Snippet10, under the same rules.
                string snippetext10 = "";
                switch (this.deviceParameters1.SnippetProperties9.SnippetPropertySettings.Color)
                {
                    case SnippetColor.Bilevel:
                        snippetext10 = "TIF";
                        break;
                    case SnippetColor.Color:
                        snippetext10 = "JPG";
                        break;
                    case SnippetColor.Gray:
                        snippetext10 = "JPG";
                        break;
                    default:
                        snippetext10 = "TIF";
                        break;
                }
                if (this.deviceParameters1.SnippetProperties9.SnippetPropertySettings.Compression == 0)
                {
                    snippetext10 = "BMP";
                }
                // Numbers are written as they are: the tenth snippet becomes S10 and OCR_S10_R1,
                // and S1 to S9 carry no zero padding.
                docxml += @"<Snippet10>/Snippets/" + appinstid + @"/" + docnumber.ToString() + @"/S10." + snippetext10 + @"</Snippet10>";
                
                if (CheckSnippet10Engine != OcrEnumEngine1Font.None)
                    docxml += @"<Snippet10OCRRead><OCRReadResult><OCRResultID>1001</OCRResultID><OCRReadFont>" + CheckSnippet10Engine.ToString() + @"</OCRReadFont><OCRResultPath>/OCR/" + appinstid + @"/" + docnumber.ToString() + @"/OCR_S10_R1.TXT</OCRResultPath></OCRReadResult></Snippet10OCRRead>";
            }

            #endregion
            
            // The fragment closes Document and then re-emits the list's closing Documents tag,
            // because the splice below replaces that tag with this text; the new node lands after
            // all earlier ones. For docnumber 7, '<Documents>...</Documents>' becomes
            // '<Documents>...<Document><ID>7</ID>...</Document></Documents>'.
            docxml += @"</Document></Documents>";
            
            // The node is fully built before the lock is taken, so the locked block holds only the
            // duplicate check and the splice.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Locking XML document list.");
            // The duplicate check and the splice happen in the same locked block. Leaving it early
            // through return also skips the printresult update and the remaining log lines.
            lock (XMLDocumentList)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Updating XML document list.");
                // The handlers that deliver a document's parts each queue it once they find it
                // complete, and two that finish together both do: the document is listed once.
                if (XMLDocumentList.Contains("<Document><ID>" + docnumber.ToString() + "</ID>"))
                    return;
                // string.Replace returns a new string, so the member is reassigned. If the list
                // holds no closing Documents tag, the text comes back unchanged and the node is
                // not added, with no error raised.
                XMLDocumentList = XMLDocumentList.Replace("</Documents>", docxml);
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "XML document list updated.");
            }
            // This line and everything after it run only when the node was actually added, not for
            // a document already in the list.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Unlocked XML document list.");
            
            //set print returned only if in print driver mode, will wait in print function otherwise
            if (IsPrintDriverMode)
                printresult = PrintDocumentReturnResult.Success;

            // When IsPrintDriverMode is false, printresult is left as it was.
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Add item to list complete.");
        }

        #region Callbacks

        /// <summary>
        /// Sorter exceptions are reduced to a device state: error code 316, which the log text
        /// calls feeder empty, returns the device to Online, and any other code is kept in
        /// currentexceptioncode and puts the device in Exception.
        /// </summary>
        void visionAPIDotNetControl1_DeviceSorterExceptionEvent(object sender, VisionXAPISorterExceptionEventArgs e)
        {
            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback.");

            Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if feeder empty code.");
            if ((int)e.ErrorCode != 316)
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Not feeder empty code.  Code: " + e.ErrorCode.ToString() + ".");
                // currentexceptioncode is written only for codes other than 316, so after a
                // feeder-empty event it still holds the previous exception's code.
                currentexceptioncode = (int)e.ErrorCode;
                this.CurrentDeviceState = "Exception";
            }
            else 
            {
                Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Feeder empty code.  Setting to online state.");
                // CurrentDeviceState is a plain string, so code reading it has to compare against
                // exactly Online or Exception.
                this.CurrentDeviceState = "Online";
            }
        }
                        
        #endregion

        #endregion

        #region non-API events

        private void tStripClose_Click(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
