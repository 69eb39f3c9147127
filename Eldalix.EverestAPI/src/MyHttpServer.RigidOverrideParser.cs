/*
 * Applies an XML override document to the Rigid document processing settings, in document order.
 * The XML is streamed with an XmlTextReader, and only elements whose Override attribute parses as
 * true are acted on. Section elements record context in local variables: the document type, or
 * which image or snippet is current. Leaf elements read their text and pass a value to
 * VisionAPIClass.VxApiSetDocProcessingParam or store it in EverNextRef fields. Leaves act only
 * while the type is Rigid, and SNIPPET1 is the only snippet section with leaf handling. Because
 * context is held in locals and flags, element order decides where each leaf applies and which
 * write wins.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;
using System.Drawing;
using Eldalix.VisionAPI;
using System.Reflection;
using Eldalix.Utilities.Settings;
using System.Security.Cryptography;


namespace Eldalix.EverestAPI 
{
    public partial class MyHttpServer : HttpServer
    {
        /// <summary>
        /// Returns nothing; every result is a side effect. These are writes to the library's Rigid
        /// parameters for scan destination TASK_SCAN_DEST_CUO and assignments to EverNextRef
        /// fields. Leaves that parse a boolean or number catch the failure and use a fallback:
        /// false, 0, 1, 55 or 256, depending on the leaf. THRESHOLD is the exception and is skipped
        /// instead. XML that is not well formed makes Read throw, and settings from elements
        /// already processed stay applied, so a partial override is possible. A null xmldata makes
        /// the StringReader constructor throw before any setting changes.
        /// </summary>
        public void ParseXMLConfigurationRigidOverride(string xmldata)
        {
            // Each trace message here starts with BuildLogLineEntry(0, name), where the name is
            // taken by reflection at every call, followed by the message text.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entering method.");

            // The reader runs over an in-memory StringReader, so the whole document must already
            // be in xmldata. XmlTextReader reports text, whitespace, comments and end tags as
            // separate nodes, and the loop below ignores all of them except elements.
            System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(new System.IO.StringReader(xmldata));
            // Uppercase name of the last image or snippet section that carried Override=true. It
            // is never cleared, and nesting is not checked. A leaf is therefore applied to this
            // section even when it sits under a non-override element or after the section's end
            // tag.
            string currentParentNode = "";
            // Holds the int value of DocumentType chosen by the last overriding CHECKS, RIGID or
            // FULLPAGE element. Every leaf case compares it with DocumentType.Rigid, so leaves
            // after a CHECKS or FULLPAGE section change no settings until another overriding RIGID
            // element appears.
            int currDocType = 0;
            // Records which of the four images an ENABLED leaf switched on during this call: front
            // 1, front 2, rear 1 and rear 2. All four start false on each call. Only FORMAT reads
            // them, and only when EverNextRef.BackCompatEnabled is set.
            bool res1Enabled = false;
            bool res2Enabled = false;
            bool rear1Enabled = false;
            bool rear2Enabled = false;
            // Recomputed for every element before the name switch, so a true from one element
            // never carries over to the next.
            bool rigidOverrideValue;

            // The rigid exception list is replaced with an empty one before parsing starts. The
            // overriding EXCEPTION leaves of this document therefore become the entire list. A
            // document with no such leaves, or one whose parsing throws, leaves the list empty.
            EverNextRef.PocketExceptionsRigid = new System.Collections.ArrayList();
            
            // The reader advances one node per pass. Leaf cases call ReadString, which consumes
            // the element's text, so that text is not met again as a separate node later in the
            // loop.
            while (xmlReader.Read())
            {
                // Start tags and self-closing tags are examined here. A self-closing leaf such as
                // <ENABLED Override="true"/> gives an empty string from ReadString, so that leaf's
                // parse fallback applies.
                if(xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    rigidOverrideValue = false;

                    try
                    {
                        if(xmlReader.AttributeCount > 0)
                        {
                            // GetAttribute returns null when the element has other attributes but
                            // no Override, and bool.Parse then throws. bool.Parse ignores case and
                            // surrounding whitespace, so "True" and " true " both count. Text such
                            // as "1" or "yes" throws FormatException and ends as false.
                            rigidOverrideValue = bool.Parse(xmlReader.GetAttribute("Override"));
                        }
                    }
                    catch
                    {                      
                        // A skipped element also loses its section role: its name does not update
                        // currentParentNode or currDocType. Its children are still visited by the
                        // loop and judged by their own Override attributes.
                        rigidOverrideValue = false;
                    }

                    // Every element that should have an effect needs Override="true", section
                    // elements included. For example, <RIGID Override="true"> selects the Rigid
                    // type, while a plain <RIGID> leaves the previous type in force.
                    if (rigidOverrideValue == true)
                    {
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Override attribute found.");
                    
                        // Names are compared after ToUpper, so Rigid, rigid and RIGID are treated
                        // alike. Names not listed fall through the switch without effect.
                        switch (xmlReader.Name.ToString().ToUpper())
                        {
                            // Selecting CHECKS sets a type that no leaf case accepts, so leaves
                            // inside a CHECKS section are read past without changing any
                            // parameter.
                            case "CHECKS":
                                currDocType = (int)DocumentType.Check;
                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current Document Type: " + currDocType.ToString());
                                break;

                            // Leaf handling becomes active from here until another overriding
                            // CHECKS or FULLPAGE element. currentParentNode keeps whatever section
                            // was set before, even one set inside an earlier CHECKS section.
                            case "RIGID":
                                currDocType = (int)DocumentType.Rigid;
                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current Document Type: " + currDocType.ToString());
                                break;

                            // FULLPAGE selects DocumentType.FullPage1bit, which, like CHECKS,
                            // disables the leaf cases.
                            case "FULLPAGE":
                                currDocType = (int)DocumentType.FullPage1bit;
                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current Document Type: " + currDocType.ToString());
                                break;

                            // The image sections map to parameter indexes 1 to 4: FRONTIMAGE1 to
                            // 1, FRONTIMAGE2 to 2, REARIMAGE1 to 3 and REARIMAGE2 to 4. ENABLED,
                            // FORMAT, RESOLUTION, THRESHOLD, PAGING and COLORDEPTH all use this
                            // mapping.
                            case "FRONTIMAGE1":
                                currentParentNode = "FRONTIMAGE1";
                                break;

                            case "FRONTIMAGE2":
                                currentParentNode = "FRONTIMAGE2";
                                break;

                            case "REARIMAGE1":
                                currentParentNode = "REARIMAGE1";
                                break;

                            case "REARIMAGE2":
                                currentParentNode = "REARIMAGE2";
                                break;

                            // SNIPPET1 is the only snippet section that any leaf branch compares
                            // against.
                            case "SNIPPET1":
                                currentParentNode = "SNIPPET1";
                                break;

                            // SNIPPET2 through SNIPPET10 only change currentParentNode. Leaves
                            // inside them then match no snippet branch and are dropped instead of
                            // falling through to SNIPPET1's settings.
                            case "SNIPPET2":
                                currentParentNode = "SNIPPET2";
                                break;

                            case "SNIPPET3":
                                currentParentNode = "SNIPPET3";
                                break;

                            case "SNIPPET4":
                                currentParentNode = "SNIPPET4";
                                break;

                            case "SNIPPET5":
                                currentParentNode = "SNIPPET5";
                                break;

                            case "SNIPPET6":
                                currentParentNode = "SNIPPET6";
                                break;

                            case "SNIPPET7":
                                currentParentNode = "SNIPPET7";
                                break;

                            case "SNIPPET8":
                                currentParentNode = "SNIPPET8";
                                break;

                            case "SNIPPET9":
                                currentParentNode = "SNIPPET9";
                                break;

                            case "SNIPPET10":
                                currentParentNode = "SNIPPET10";
                                break;

                            // ENABLED acts on the current section. When it turns an image on it
                            // writes a fixed set of defaults. That section's FORMAT, RESOLUTION,
                            // THRESHOLD, PAGING and COLORDEPTH leaves therefore keep their values
                            // only if they come after ENABLED in the document; any that come
                            // before are overwritten.
                            case "ENABLED":
                                {
                                    // The text is read before the section switch, so it is
                                    // consumed whatever the document type or section, even when no
                                    // branch uses it.
                                    string tempEnabled = xmlReader.ReadString();
                                    bool tempBoolEnabled = false;

                                    try
                                    {
                                        // An empty or non-boolean value gives false. For a Rigid
                                        // image or SNIPPET1, false actively disables the item
                                        // rather than leaving it unchanged.
                                        tempBoolEnabled = bool.Parse(tempEnabled);
                                    }
                                    catch
                                    {
                                        tempBoolEnabled = false;
                                    }

                                    // Logged for every ENABLED leaf. This includes leaves under
                                    // SNIPPET2 to SNIPPET10, and leaves read before any section,
                                    // which log an empty name; in those cases the switch below has
                                    // no matching branch.
                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Current parent node: " + currentParentNode.ToString());

                                    switch (currentParentNode)
                                    {
                                        // Worked case: inside an overriding RIGID section,
                                        // <FRONTIMAGE1 Override="true"> followed by <ENABLED
                                        // Override="true">true</ENABLED> makes five library calls
                                        // for index 1 and sets res1Enabled. With text false, the
                                        // same input makes one call that sets the indicator to
                                        // ImageNot.
                                        case "FRONTIMAGE1":
                                            if ((tempBoolEnabled == true) && (currDocType == (int)DocumentType.Rigid))
                                            {
                                                // Enabling writes, in order, the indicator ImageYes,
                                                // colour ImageColor, ImageNoCompression,
                                                // ImageResolution200 and ImageThreshold5. Each is a
                                                // separate VxApiSetDocProcessingParam call for the
                                                // CUO destination and the Rigid type.
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator1, DocumentProcessingParameterValue.ImageYes);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Color, DocumentProcessingParameterValue.ImageColor);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Compression, DocumentProcessingParameterValue.ImageNoCompression);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Resolution, DocumentProcessingParameterValue.ImageResolution200);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Threshold, DocumentProcessingParameterValue.ImageThreshold5);
                                                // Lets a later FORMAT leaf for image 1 take effect
                                                // when EverNextRef.BackCompatEnabled is set.
                                                res1Enabled = true;
                                                // ImgNeededrigid is only ever set to true in this
                                                // method. Turning every image off does not clear a
                                                // true left by an earlier element or an earlier
                                                // call.
                                                EverNextRef.ImgNeededrigid = true;
                                            }
                                            else
                                            {
                                                // The disabling call is gated on Rigid too, so a
                                                // false ENABLED under CHECKS or FULLPAGE leaves the
                                                // library untouched. Only the indicator changes; the
                                                // colour, compression, resolution and threshold
                                                // values keep their previous settings.
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator1, DocumentProcessingParameterValue.ImageNot);
                                                    res1Enabled = false;
                                                }
                                            }

                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage1Enabled.  Value: " + tempBoolEnabled.ToString());
                                            break;

                                        // Same pattern as FRONTIMAGE1, using the Image2 parameters
                                        // and res2Enabled.
                                        case "FRONTIMAGE2":
                                            if ((tempBoolEnabled == true) && (currDocType == (int)DocumentType.Rigid))
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator2, DocumentProcessingParameterValue.ImageYes);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Color, DocumentProcessingParameterValue.ImageColor);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Compression, DocumentProcessingParameterValue.ImageNoCompression);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Resolution, DocumentProcessingParameterValue.ImageResolution200);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Threshold, DocumentProcessingParameterValue.ImageThreshold5);
                                                res2Enabled = true;
                                                EverNextRef.ImgNeededrigid = true;
                                            }
                                            else
                                            {
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator2, DocumentProcessingParameterValue.ImageNot);
                                                    res2Enabled = false;
                                                }
                                            }

                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage2Enabled.  Value: " + tempBoolEnabled.ToString());
                                            break;

                                        // Same pattern for the first rear image, which uses
                                        // parameter index 3 and rear1Enabled.
                                        case "REARIMAGE1":
                                            if ((tempBoolEnabled == true) && (currDocType == (int)DocumentType.Rigid))
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator3, DocumentProcessingParameterValue.ImageYes);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Color, DocumentProcessingParameterValue.ImageColor);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Compression, DocumentProcessingParameterValue.ImageNoCompression);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Resolution, DocumentProcessingParameterValue.ImageResolution200);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Threshold, DocumentProcessingParameterValue.ImageThreshold5);
                                                rear1Enabled = true;
                                                EverNextRef.ImgNeededrigid = true;
                                            }
                                            else
                                            {
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator3, DocumentProcessingParameterValue.ImageNot);
                                                    rear1Enabled = false;
                                                }
                                            }

                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage1Enabled.  Value: " + tempBoolEnabled.ToString());
                                            break;

                                        // Same pattern for the second rear image, which uses
                                        // parameter index 4 and rear2Enabled.
                                        case "REARIMAGE2":
                                            if ((tempBoolEnabled == true) && (currDocType == (int)DocumentType.Rigid))
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator4, DocumentProcessingParameterValue.ImageYes);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Color, DocumentProcessingParameterValue.ImageColor);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Compression, DocumentProcessingParameterValue.ImageNoCompression);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Resolution, DocumentProcessingParameterValue.ImageResolution200);
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Threshold, DocumentProcessingParameterValue.ImageThreshold5);
                                                rear2Enabled = true;
                                                EverNextRef.ImgNeededrigid = true;
                                            }
                                            else
                                            {
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator4, DocumentProcessingParameterValue.ImageNot);
                                                    rear2Enabled = false;
                                                }
                                            }

                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage2Enabled.  Value: " + tempBoolEnabled.ToString());
                                            break;

                                        // For SNIPPET1, ENABLED only toggles the OCR read status.
                                        // Side, colour, compression, scale, orientation, position,
                                        // size, threshold and engine each come from their own
                                        // leaves further down.
                                        case "SNIPPET1":
                                            if ((tempBoolEnabled == true) && (currDocType == (int)DocumentType.Rigid))
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOCRRead1Status, DocumentProcessingParameterValue.StatusEnabled);
                                                // The OCRREADENGINE case copies SnipsNeededrigid
                                                // into OcrNeededrigid, so it counts only if
                                                // SNIPPET1's ENABLED appears before OCRREADENGINE.
                                                // Like ImgNeededrigid, it is never reset to false in
                                                // this method.
                                                EverNextRef.SnipsNeededrigid = true;
                                            }
                                            else
                                            {
                                                // Disabling leaves SnipsNeededrigid as it was, so a
                                                // true set earlier still makes OCRREADENGINE mark
                                                // OCR as needed.
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOCRRead1Status, DocumentProcessingParameterValue.StatusDisabled);
                                                }
                                            }

                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet1Enabled.  Value: " + tempBoolEnabled.ToString());
                                            break;
                                    }
                                }
                                break;

                            // ISFRONT chooses the side snippet 1 is read from. It has an effect
                            // only under SNIPPET1 in a Rigid section, and its text is not read at
                            // all outside Rigid.
                            case "ISFRONT":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        bool tempFront = false;

                                        try
                                        {
                                            // Text that is not true or false, including an empty
                                            // element, parses to false and selects the rear side
                                            // rather than leaving the side unchanged.
                                            tempFront = bool.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempFront = false;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            if (tempFront == true)
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadSide1, DocumentProcessingParameterValue.OcrSideFront);
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 is front: True");
                                            }
                                            else
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadSide1, DocumentProcessingParameterValue.OcrSideRear);
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 is front: False");
                                            }
                                        }
                                    }
                                }
                                break;

                            // The element name COLOR is also one of its accepted values, so <COLOR
                            // Override="true">color</COLOR> selects colour imaging for snippet 1.
                            case "COLOR":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        // Uppercased, so gray, Gray and GRAY all match. The text
                                        // is not trimmed, so " gray " falls to the default branch.
                                        string tempColor = xmlReader.ReadString().ToUpper();

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            switch (tempColor)
                                            {
                                                case "GRAY":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadColor1, DocumentProcessingParameterValue.OcrImageFormatGray);
                                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 color: Grayscale");
                                                    break;

                                                case "COLOR":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadColor1, DocumentProcessingParameterValue.OcrImageFormatColor);
                                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 color: Color");
                                                    break;

                                                // Any other text, including empty or misspelled
                                                // values, selects the binary format rather than
                                                // keeping the previous setting.
                                                default:
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadColor1, DocumentProcessingParameterValue.OcrImageFormatBinary);
                                                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 color: Black and White");
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;

                            // COMPRESSION expects a non-negative integer. Zero is sent as 0, and a
                            // positive value is first translated by
                            // EverNextRef.GetSnippetCompressionValue with snippet index 1.
                            case "COMPRESSION":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        uint tempCompression = 0;

                                        try
                                        {
                                            // uint.Parse throws OverflowException for negatives
                                            // and FormatException for non-digits. Both, and any
                                            // exception from the translation call, are caught and
                                            // give 0. Example: "-5" sends 0, while "75" sends
                                            // whatever GetSnippetCompressionValue(1, 75) returns.
                                            tempCompression = uint.Parse(xmlReader.ReadString());
                                            // The translation runs before the SNIPPET1 check, so
                                            // it is called even when the leaf is then ignored
                                            // because another section is current.
                                            if (tempCompression > 0)
                                            {
                                                tempCompression = EverNextRef.GetSnippetCompressionValue(1, tempCompression);
                                            }
                                        }
                                        catch
                                        {
                                            tempCompression = 0;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            // The uint is cast through int to the enum, so the
                                            // translated number is passed as a raw value. In the
                                            // default unchecked context, a value above
                                            // int.MaxValue becomes negative.
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadCompression1, (DocumentProcessingParameterValue)(int)tempCompression);
                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 compression: " + tempCompression.ToString());
                                        }
                                    }
                                }
                                break;

                            // ISMILLIMETERS picks the scale unit for snippet 1. Only text parsing
                            // to true selects millimetres; anything else, including bad text,
                            // selects inches.
                            case "ISMILLIMETERS":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        bool tempIsMillimeters = false;

                                        try
                                        {
                                            tempIsMillimeters = bool.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempIsMillimeters = false;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            if (tempIsMillimeters == true)
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadScale1, DocumentProcessingParameterValue.OcrScaleMillimeters);
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 is millimeters: True");
                                            }
                                            else
                                            {
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadScale1, DocumentProcessingParameterValue.OcrScaleInches);
                                                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 is millimeters: False");
                                            }
                                        }
                                    }
                                }
                                break;

                            // ORIENTATION maps short codes to snippet 1 orientation values:
                            // CCW90R, CW90R, UD and VM, plus the first three with a VM suffix.
                            // Example: "cw90rvm" is uppercased to CW90RVM and sends
                            // SnipRead90RotationCwVm.
                            case "ORIENTATION":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        string tempOrientation = xmlReader.ReadString().ToUpper();

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            switch(tempOrientation)
                                            {
                                                case "CCW90R":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipRead90RotationCcw);
                                                    break;

                                                case "CCW90RVM":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipRead90RotationCcwVm);
                                                    break;

                                                case "CW90R":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipRead90RotationCw);
                                                    break;

                                                case "CW90RVM":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipRead90RotationCwVm);
                                                    break;

                                                case "UD":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipReadInvert);
                                                    break;

                                                case "UDVM":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipReadInvertVm);
                                                    break;

                                                case "VM":
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipReadVm);
                                                    break;

                                                // Unknown or empty text resets snippet 1's
                                                // orientation to SnipReadNone instead of keeping the
                                                // previous value.
                                                default:
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadOrientation1, DocumentProcessingParameterValue.SnipReadNone);
                                                    break;
                                            }

                                            // The log shows the uppercased input, not the chosen
                                            // value. An unknown code is therefore logged as typed
                                            // even though SnipReadNone was applied.
                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 orientation: " + tempOrientation.ToString());
                                        }
                                    }
                                }
                                break;

                            // XPOSITION, YPOSITION, WIDTH and HEIGHT share one shape. Each parses
                            // an int with 0 as the fallback and sends it as a raw value for
                            // SNIPPET1 only. Each then logs whenever the type is Rigid, whatever
                            // the section.
                            case "XPOSITION":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        int tempXPosition = 0;

                                        try
                                        {
                                            // int.Parse accepts surrounding whitespace and a
                                            // leading sign, so " -12 " parses to -12 and is sent
                                            // as -12.
                                            tempXPosition = int.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempXPosition = 0;
                                        }

                                        // The cast carries the number itself: text 120 sends
                                        // (DocumentProcessingParameterValue)120, not a named
                                        // option.
                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadX1, (DocumentProcessingParameterValue)tempXPosition);
                                        }

                                        // This line runs for any section even though the message
                                        // names Snippet1, so the log alone does not show whether
                                        // the value reached snippet 1.
                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 X position: " + tempXPosition.ToString());
                                    }
                                }
                                break;

                            // Vertical counterpart of XPOSITION, sending the value through
                            // ParamSnipReadY1.
                            case "YPOSITION":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        int tempYPosition = 0;

                                        try
                                        {
                                            tempYPosition = int.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempYPosition = 0;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadY1, (DocumentProcessingParameterValue)tempYPosition);
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 Y position: " + tempYPosition.ToString());

                                    }
                                }
                                break;

                            // OCRREADTHRESHOLD is stored in EverNextRef.RigidSnippet1Threshold and
                            // is not passed to VxApiSetDocProcessingParam here.
                            case "OCRREADTHRESHOLD":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        // 55 is both the starting value and the fallback for
                                        // unparsable text. The value is always logged when the
                                        // type is Rigid, but stored only under SNIPPET1.
                                        int tempThreshold = 55;

                                        try
                                        {
                                            tempThreshold = int.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempThreshold = 55;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            // The int is cast to OcrRejectThreshold without a
                                            // range check, so text 70 stores
                                            // (OcrRejectThreshold)70.
                                            EverNextRef.RigidSnippet1Threshold = (OcrRejectThreshold)tempThreshold;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "OCR Engine Threshold: " + tempThreshold.ToString());
                                    }
                                }
                                break;

                            // Width of snippet 1, handled like XPOSITION: fallback 0, applied only
                            // under SNIPPET1, logged for any section.
                            case "WIDTH":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        int tempWidth = 0;

                                        try
                                        {
                                            tempWidth = int.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempWidth = 0;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadWidth1, (DocumentProcessingParameterValue)tempWidth);
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 width: " + tempWidth.ToString());
                                    }
                                }
                                break;

                            // Height of snippet 1, handled like WIDTH but through
                            // ParamSnipReadHeight1.
                            case "HEIGHT":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        int tempHeight = 0;

                                        try
                                        {
                                            tempHeight = int.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            tempHeight = 0;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamSnipReadHeight1, (DocumentProcessingParameterValue)tempHeight);
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Snippet1 height: " + tempHeight.ToString());
                                    }
                                }
                                break;

                            // Sets OcrNeededrigid from SnipsNeededrigid for any section. Under
                            // SNIPPET1 it also selects the font or barcode type used for snippet
                            // 1.
                            case "OCRREADENGINE":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        // Unlike most string leaves here, this text is neither
                                        // uppercased nor trimmed. "ocra" and " OCRA" therefore
                                        // match no case below.
                                        string tempOCREngine = xmlReader.ReadString();

                                        // OCR is marked as needed exactly when SnipsNeededrigid is
                                        // true at this point. With SNIPPET1's ENABLED true earlier
                                        // in the document this gives true. Placed before that
                                        // ENABLED, this leaf copies whatever SnipsNeededrigid
                                        // already held.
                                        if (EverNextRef.SnipsNeededrigid == true)
                                        {
                                            EverNextRef.OcrNeededrigid = true;
                                        }
                                        else
                                        {
                                            EverNextRef.OcrNeededrigid = false;
                                        }

                                        if (currentParentNode == "SNIPPET1")
                                        {
                                            // The switch has no default branch. An unmatched name
                                            // leaves RigidSnippet1Engine at its previous value,
                                            // while the log below still prints that name.
                                            switch (tempOCREngine)
                                            {
                                                case "OCRA":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRA1Font;
                                                    break;

                                                case "OCRB":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRBFontSet1;
                                                    break;

                                                case "OCRAB":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRAB1Font;
                                                    break;

                                                case "OCRBUK":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRBUK1Font;
                                                    break;

                                                case "OCRE13BO":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRE13BO;
                                                    break;

                                                case "OCRE13BOXOCRBUK":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRE13BOXOCRBUK;
                                                    break;

                                                case "OCRAALNUM":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRA1FontAlphaNum;
                                                    break;

                                                case "OCRBALNUM":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRB1FontAlphaNum;
                                                    break;

                                                case "OCRB1403":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRB1FontE13B;
                                                    break;

                                                case "OCRAN":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRAN;
                                                    break;

                                                case "BC128":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Code128;
                                                    break;

                                                case "BCUPCA":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.UpcA;
                                                    break;

                                                case "BCEAN13":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Ean3;
                                                    break;

                                                case "BCUPCE":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.UpcE;
                                                    break;

                                                case "BCEAN8":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Ean8;
                                                    break;

                                                case "BCPDF417":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Pdf417;
                                                    break;

                                                case "CMC7O":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Cmc7O;
                                                    break;

                                                case "BCCODABAR":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Codabar;
                                                    break;

                                                // E13BO is a second spelling that stores the same
                                                // OcrEnumEngine1Font.OCRE13BO value as the OCRE13BO
                                                // case above.
                                                case "E13BO":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRE13BO;
                                                    break;

                                                case "BC39":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Code3Of9;
                                                    break;

                                                case "BC2OF5":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Code2Of5;
                                                    break;

                                                case "BCUCCEAN128":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.UccEan128;
                                                    break;

                                                case "BCAUTO":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.AutoDetect1D;
                                                    break;

                                                case "DATAMATRIX":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.DataMatrix;
                                                    break;

                                                case "PATCH":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.PatchCodes;
                                                    break;

                                                case "BC2OF5NI":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Code2Of5NonIntleave;
                                                    break;

                                                case "BC93":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Code93;
                                                    break;

                                                case "DATABAR":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.Code9814;
                                                    break;

                                                case "BCAUTO2D":
                                                    EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.AutoDetect2D;
                                                    break;

                                            }

                                            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "OCR engine: " + tempOCREngine);
                                        }
                                    }
                                }
                                break;

                            // FORMAT writes the image's indicator parameter, which ENABLED also
                            // writes. The value comes from StringToImageFormat applied to the
                            // uppercased text, and whichever leaf comes later in the document
                            // decides the indicator.
                            case "FORMAT":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        string tempFormat = xmlReader.ReadString().ToUpper();

                                        switch (currentParentNode)
                                        {
                                            case "FRONTIMAGE1":
                                                // With EverNextRef.BackCompatEnabled set, FORMAT
                                                // applies only if an ENABLED earlier in this call
                                                // turned the image on. Otherwise it applies whatever
                                                // ENABLED did, and can replace the ImageNot that a
                                                // false ENABLED wrote.
                                                if (EverNextRef.BackCompatEnabled)
                                                {
                                                    if (res1Enabled == true)
                                                    {
                                                        VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator1, StringToImageFormat(tempFormat));
                                                    }
                                                }
                                                else
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator1, StringToImageFormat(tempFormat));
                                                }
                                                break;

                                            case "FRONTIMAGE2":
                                                if (EverNextRef.BackCompatEnabled)
                                                {
                                                    if (res2Enabled == true)
                                                    {
                                                        VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator2, StringToImageFormat(tempFormat));
                                                    }
                                                }
                                                else
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator2, StringToImageFormat(tempFormat));
                                                }
                                                break;

                                            case "REARIMAGE1":
                                                if (EverNextRef.BackCompatEnabled)
                                                {
                                                    if (rear1Enabled == true)
                                                    {
                                                        VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator3, StringToImageFormat(tempFormat));
                                                    }
                                                }
                                                else
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator3, StringToImageFormat(tempFormat));
                                                }
                                                break;

                                            case "REARIMAGE2":
                                                if (EverNextRef.BackCompatEnabled)
                                                {
                                                    if (rear2Enabled == true)
                                                    {
                                                        VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator4, StringToImageFormat(tempFormat));
                                                    }
                                                }
                                                else
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamImageIndicator4, StringToImageFormat(tempFormat));
                                                }
                                                break;

                                            // FORMAT under a snippet section, or before any
                                            // section, changes nothing, though the line below
                                            // still logs it.
                                            default:
                                                break;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentParentNode + "FORMAT.  Value: " + tempFormat);
                                    }
                                }
                                break;

                            // RESOLUTION, THRESHOLD, PAGING and COLORDEPTH each write one
                            // output-image parameter for the current image section. Inside the
                            // outer Rigid test, the inner Rigid tests in these cases always hold.
                            case "RESOLUTION":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        string tempRes = xmlReader.ReadString().ToUpper();

                                        switch (currentParentNode)
                                        {
                                            case "FRONTIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    // StringToImageResolution converts the uppercased
                                                    // text. This case only routes the result to the
                                                    // parameter for index 1, replacing the
                                                    // ImageResolution200 that an earlier ENABLED wrote.
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Resolution, StringToImageResolution(tempRes));
                                                }
                                                break;

                                            case "FRONTIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Resolution, StringToImageResolution(tempRes));
                                                }
                                                break;

                                            case "REARIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Resolution, StringToImageResolution(tempRes));
                                                }
                                                break;

                                            case "REARIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Resolution, StringToImageResolution(tempRes));
                                                }
                                                break;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentParentNode + "RESOLUTION.  Value: " + tempRes);
                                    }
                                }
                                break;

                            case "THRESHOLD":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        // Unlike the other numeric leaves, this parse has no
                                        // fallback value: empty or non-numeric text sets no
                                        // threshold.
                                        int tempThreshold;
                                        // A failed TryParse runs break, which leaves the
                                        // element-name switch, so no trace line is written for
                                        // that leaf either.
                                        if (!int.TryParse(xmlReader.ReadString().ToUpper(), out tempThreshold))
                                            break;

                                        switch (currentParentNode)
                                        {
                                            case "FRONTIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    // The parsed int is sent as a raw value. For
                                                    // example, text 12 sends
                                                    // (DocumentProcessingParameterValue)12 to
                                                    // ParamOutputImage1Threshold and replaces the
                                                    // ImageThreshold5 from an earlier ENABLED.
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Threshold, (DocumentProcessingParameterValue)tempThreshold);
                                                }
                                                break;

                                            case "FRONTIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Threshold, (DocumentProcessingParameterValue)tempThreshold);
                                                }
                                                break;

                                            case "REARIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Threshold, (DocumentProcessingParameterValue)tempThreshold);
                                                }
                                                break;

                                            case "REARIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Threshold, (DocumentProcessingParameterValue)tempThreshold);
                                                }
                                                break;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentParentNode + "THRESHOLD.  Value: " + tempThreshold.ToString());
                                    }
                                }
                                break;

                            // PAGING text goes through StringToImagePaging and is written to the
                            // current image's compression parameter, replacing the
                            // ImageNoCompression value that ENABLED sets.
                            case "PAGING":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        string tempPaging = xmlReader.ReadString().ToUpper();

                                        switch (currentParentNode)
                                        {
                                            case "FRONTIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Compression, StringToImagePaging(tempPaging));
                                                }
                                                break;

                                            case "FRONTIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Compression, StringToImagePaging(tempPaging));
                                                }
                                                break;

                                            case "REARIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Compression, StringToImagePaging(tempPaging));
                                                }
                                                break;

                                            case "REARIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Compression, StringToImagePaging(tempPaging));
                                                }
                                                break;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentParentNode + "PAGING.  Value: " + tempPaging);
                                    }
                                }
                                break;

                            // COLORDEPTH sends the number straight into the image's colour
                            // parameter, and no trace line is written for it.
                            case "COLORDEPTH":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        // 256 is both the initial value and the fallback. Empty or
                                        // non-numeric text therefore sends 256 rather than keeping
                                        // the ImageColor that ENABLED wrote.
                                        int colorDepth = 256;

                                        try
                                        {
                                            colorDepth = int.Parse(xmlReader.ReadString().ToUpper());
                                        }
                                        catch
                                        {
                                            colorDepth = 256;
                                        }

                                        switch (currentParentNode)
                                        {
                                            case "FRONTIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage1Color, (DocumentProcessingParameterValue)colorDepth);
                                                }
                                                break;

                                            case "FRONTIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage2Color, (DocumentProcessingParameterValue)colorDepth);
                                                }
                                                break;

                                            case "REARIMAGE1":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage3Color, (DocumentProcessingParameterValue)colorDepth);
                                                }
                                                break;

                                            case "REARIMAGE2":
                                                if (currDocType == (int)DocumentType.Rigid)
                                                {
                                                    VisionAPIClass.VxApiSetDocProcessingParam((int)TaskScanDest.TASK_SCAN_DEST_CUO, DocumentType.Rigid, DocumentProcessingParameter.ParamOutputImage4Color, (DocumentProcessingParameterValue)colorDepth);
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;

                            // DEFAULTPOCKET and EXCEPTIONPOCKET store pocket numbers on
                            // EverNextRef instead of calling the library, and they ignore the
                            // current section.
                            case "DEFAULTPOCKET":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        try
                                        {
                                            EverNextRef.DefaultPocketRigid = int.Parse(xmlReader.ReadString());
                                            // A device reporting exactly one pocket always gets
                                            // pocket 1, whatever the text. Otherwise the parsed
                                            // number is kept as given, so 3 stays 3 and 0 stays 0.
                                            if (EverNextRef.CurrentDeviceInformation.Pockets == 1)
                                            {
                                                EverNextRef.DefaultPocketRigid = 1;
                                            }
                                        }
                                        catch
                                        {
                                            // Unparsable text also gives pocket 1. Because the
                                            // parsed value was assigned first, any exception later
                                            // in the try still ends with 1.
                                            EverNextRef.DefaultPocketRigid = 1;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rigid default pocket: " + EverNextRef.DefaultPocketRigid.ToString());
                                    }
                                }
                                break;

                            // Read as a boolean with false as the fallback, so a malformed value
                            // turns rigid exception pocketing off.
                            case "USEEXCEPTIONPOCKETING":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        try
                                        {
                                            EverNextRef.UseExceptionPocketingRigid = bool.Parse(xmlReader.ReadString());
                                        }
                                        catch
                                        {
                                            EverNextRef.UseExceptionPocketingRigid = false;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rigid use exception pocketing: " + EverNextRef.UseExceptionPocketingRigid.ToString());
                                    }
                                }
                                break;

                            // Same rules as DEFAULTPOCKET: a single-pocket device forces 1, and
                            // bad text gives 1.
                            case "EXCEPTIONPOCKET":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        try
                                        {
                                            EverNextRef.ExceptionPocketRigid = int.Parse(xmlReader.ReadString());
                                            if (EverNextRef.CurrentDeviceInformation.Pockets == 1)
                                            {
                                                EverNextRef.ExceptionPocketRigid = 1;
                                            }
                                        }
                                        catch
                                        {
                                            EverNextRef.ExceptionPocketRigid = 1;
                                        }

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rigid exception pocket: " + EverNextRef.ExceptionPocketRigid.ToString());
                                    }
                                }
                                break;

                            // Each overriding EXCEPTION leaf in a Rigid section appends to the
                            // list emptied at the start of the call. The current section is not
                            // checked.
                            case "EXCEPTION":
                                {
                                    if (currDocType == (int)DocumentType.Rigid)
                                    {
                                        // The text is stored exactly as read: no case change,
                                        // trimming or duplicate check. An empty element adds an
                                        // empty string, and repeating a value adds it twice.
                                        string tempBoolEnabled = xmlReader.ReadString();

                                        EverNextRef.PocketExceptionsRigid.Add(tempBoolEnabled);

                                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Rigid exception added: " + tempBoolEnabled);
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            xmlReader.Close();
        }

    }
}
