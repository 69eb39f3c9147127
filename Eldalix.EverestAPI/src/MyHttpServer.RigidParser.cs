/*
 * Reads an XML configuration string element by element and turns the rigid-document settings in it
 * into document-processing parameters for the vision API and into rigid-specific fields on
 * EverNextRef. Two pieces of local state steer every leaf element: the section mode chosen by the
 * last CHECKS, RIGID or FULLPAGE start tag, and the name of the last image or snippet element
 * opened. Leaf values take effect only while the mode is the one set by RIGID (NONCHECK), and
 * per-slot settings only reach SNIPPET1 and the four image slots. Start tags set this state and
 * end tags never clear it, so the order of elements in the document decides what each value
 * applies to.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Collections;
using Eldalix.Utilities;
using Eldalix.VisionAPI;
using System.Diagnostics;

namespace Eldalix.EverestAPI
{
    public partial class MyHttpServer : HttpServer
    {
        /// <summary>
        /// Streams through xmldata once and pushes each recognised setting as it is met, with no
        /// result value. Parse failures of individual values fall back to defaults inside the loop.
        /// An XmlException from malformed markup is not caught here, and parameters already sent
        /// before that point are not undone by this method.
        /// </summary>
        public void ParseXMLConfigurationRigid(string xmldata)
        {

            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Entering method.");
            // The reader runs over an in-memory copy of the string, so no file or network source
            // is read here. A null xmldata makes the StringReader constructor throw
            // ArgumentNullException before any setting is touched.
            XmlTextReader reader = new XmlTextReader(new StringReader(xmldata));
            // With a null resolver the reader does not fetch external DTDs or entities named in
            // the document, so parsing depends only on the text passed in.
            reader.XmlResolver = null;
            reader.XmlResolver = null;

            // Starts empty, so any leaf element met before the first image or snippet element
            // matches no inner case and sets nothing for a slot.
            String currentNodeName = "";
            // Starts in check mode, so leaf elements that appear before any RIGID element are
            // ignored, because every leaf branch below requires NONCHECK.
            int currentDocument = (int)DocumentTypes.CHECK;
            // These four local flags record whether each image slot was enabled in this parse.
            // They are read only by the FORMAT branch, and only when EverNextRef.BackCompatEnabled
            // is true.
            bool FrontImage1Enabled = false;
            bool FrontImage2Enabled = false;
            bool RearImage1Enabled = false;
            bool RearImage2Enabled = false;
            // A new list replaces PocketExceptionsRigid on every call, even when the document has
            // no RIGID section, so exception entries from an earlier parse do not carry over into
            // this one.
            EverNextRef.PocketExceptionsRigid = new ArrayList();
            // Each Read advances one node through the document; text, comments and end tags pass
            // through the loop without effect because only start elements are handled below.
            while (reader.Read())
            {

                // Only start tags are handled. Because end tags are skipped, leaving a RIGID or
                // SNIPPET1 element does not reset the mode or the current slot; they stay until
                // another start tag of the same kind replaces them.
                if (reader.NodeType == XmlNodeType.Element)
                {

                    // Element names are matched after upper-casing, so "rigid" and "Rigid" both
                    // select the RIGID case. Name is the qualified name, so a prefixed element
                    // such as "x:RIGID" would match no case.
                    switch (reader.Name.ToString().ToUpper())
                    {
                        case ("CHECKS"):
                            // CHECKS mode only changes the mode; no branch below acts on leaf
                            // elements while it is current, so check settings in that section are
                            // skipped here.
                            currentDocument = (int)DocumentTypes.CHECK;
                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Current Document Type: " + currentDocument);
                            break;
                        case ("RIGID"):
                            // RIGID selects NONCHECK, the only mode in which the leaf cases below
                            // send parameters or write the rigid fields on EverNextRef.
                            currentDocument = (int)DocumentTypes.NONCHECK;
                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Current Document Type: " + currentDocument);
                            break;
                        case ("FULLPAGE"):
                            // FULLPAGE mode, like CHECKS, only switches the mode here; later leaf
                            // elements under it are read past without effect.
                            currentDocument = (int)DocumentTypes.NONCHECK_NOPROCESSING;
                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Current Document Type: " + currentDocument);
                            break;
                        case ("FRONTIMAGE1"):
                            // Image slot names are kept as the current slot until the next slot
                            // element, so for example a FORMAT that appears after FRONTIMAGE1
                            // closes but before FRONTIMAGE2 opens still applies to FRONTIMAGE1.
                            currentNodeName = "FRONTIMAGE1";
                            break;
                        case ("FRONTIMAGE2"):
                            currentNodeName = "FRONTIMAGE2";
                            break;
                        case ("REARIMAGE1"):
                            currentNodeName = "REARIMAGE1";
                            break;
                        case ("REARIMAGE2"):
                            currentNodeName = "REARIMAGE2";
                            break;
                        case ("SNIPPET1"):
                            // SNIPPET1 through SNIPPET10 all set the current slot, but only
                            // SNIPPET1 has matching cases in the inner switches. Leaf elements
                            // under SNIPPET2 to SNIPPET10 therefore set nothing, apart from the
                            // OCR-needed flag described at OCRREADENGINE.
                            currentNodeName = "SNIPPET1";
                            break;
                        case ("SNIPPET2"):
                            currentNodeName = "SNIPPET2";
                            break;
                        case ("SNIPPET3"):
                            currentNodeName = "SNIPPET3";
                            break;
                        case ("SNIPPET4"):
                            currentNodeName = "SNIPPET4";
                            break;
                        case ("SNIPPET5"):
                            currentNodeName = "SNIPPET5";
                            break;
                        case ("SNIPPET6"):
                            currentNodeName = "SNIPPET6";
                            break;
                        case ("SNIPPET7"):
                            currentNodeName = "SNIPPET7";
                            break;
                        case ("SNIPPET8"):
                            currentNodeName = "SNIPPET8";
                            break;
                        case ("SNIPPET9"):
                            currentNodeName = "SNIPPET9";
                            break;
                        case ("SNIPPET10"):
                            currentNodeName = "SNIPPET10";
                            break;
                        case ("ENABLED"):
                            // The text is read before the mode is checked, so in CHECKS or
                            // FULLPAGE sections the value is consumed and then dropped. An empty
                            // element yields an empty string.
                            string isEnabled = reader.ReadString();
                            bool isImageEnabled = false;
                            // Boolean.Parse accepts only "true" or "false" in any letter case,
                            // with surrounding white space allowed. Anything else, such as "1",
                            // "yes" or an empty element, throws and is treated as false.
                            try { isImageEnabled = Boolean.Parse(isEnabled); }
                            catch { isImageEnabled = false; }

                            // This trace is written for every ENABLED element in every mode and
                            // for every slot, including slots with no case below.
                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Current parent node: " + currentNodeName);
                            switch (currentNodeName)
                            {
                                case ("FRONTIMAGE1"):
                                    // Enabling is applied only in rigid mode; in other modes
                                    // neither this branch nor the disabling branch runs, so
                                    // nothing is sent and the local flag keeps its value.
                                    if ((isImageEnabled == true) && (currentDocument == (int)DocumentTypes.NONCHECK))
                                    {
                                        // Enabling sends a full default set for the slot: 16-level
                                        // grayscale, paging off, resolution 200 and a fixed
                                        // threshold. Later FORMAT, COLORDEPTH, PAGING, RESOLUTION
                                        // or THRESHOLD elements override these only if they come
                                        // after ENABLED; an ENABLED placed after them resets the
                                        // slot to these defaults.
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontEnable, DocumentProcessingParameterValue.ENABLED);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontColorDepth, DocumentProcessingParameterValue.GRAYSCALE_16);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontPaging, DocumentProcessingParameterValue.PAGING_OFF);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontResolution, DocumentProcessingParameterValue.RESOLUTION_200);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontThreshold, DocumentProcessingParameterValue.IDT_THRESHOLD_CHECK1E13B);
                                        FrontImage1Enabled = true;
                                        // ImgNeededrigid is only ever set to true in this method;
                                        // a later disabled slot does not clear it, so one enabled
                                        // image slot keeps it true for the rest of the parse.
                                        EverNextRef.ImgNeededrigid = true;
                                    }
                                    else
                                    {
                                        // In rigid mode a false or unparsable value sends DISABLED
                                        // for the slot's enable parameter and clears the local
                                        // flag used by FORMAT.
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontEnable, DocumentProcessingParameterValue.DISABLED);
                                            FrontImage1Enabled = false;
                                        }
                                    }
                                    Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage1Enabled.  Value: " + isImageEnabled);
                                    break;
                                case ("FRONTIMAGE2"):
                                    // FRONTIMAGE2 drives the CsOutputImageRear group of
                                    // parameters, not a second front group; each of its settings
                                    // below follows the same mapping.
                                    if ((isImageEnabled == true) && (currentDocument == (int)DocumentTypes.NONCHECK))
                                    {
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearEnable, DocumentProcessingParameterValue.ENABLED);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearColorDepth, DocumentProcessingParameterValue.GRAYSCALE_16);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearPaging, DocumentProcessingParameterValue.PAGING_OFF);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearResolution, DocumentProcessingParameterValue.RESOLUTION_200);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearThreshold, DocumentProcessingParameterValue.IDT_THRESHOLD_CHECK1E13B);
                                        FrontImage2Enabled = true;
                                        EverNextRef.ImgNeededrigid = true;
                                    }
                                    else
                                    {
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearEnable, DocumentProcessingParameterValue.DISABLED);
                                            FrontImage2Enabled = false;
                                        }
                                    }
                                    Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved FrontImage2Enabled.  Value: " + isImageEnabled);
                                    break;
                                case ("REARIMAGE1"):
                                    // REARIMAGE1 drives the CsOutputImageFrontMicr group of
                                    // parameters, and the FORMAT, RESOLUTION, THRESHOLD, PAGING
                                    // and COLORDEPTH cases use the same mapping for this slot.
                                    if ((isImageEnabled == true) && (currentDocument == (int)DocumentTypes.NONCHECK))
                                    {
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrEnable, DocumentProcessingParameterValue.ENABLED);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrColorDepth, DocumentProcessingParameterValue.GRAYSCALE_16);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrPaging, DocumentProcessingParameterValue.PAGING_OFF);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrResolution, DocumentProcessingParameterValue.RESOLUTION_200);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrThreshold, DocumentProcessingParameterValue.IDT_THRESHOLD_CHECK1E13B);
                                        RearImage1Enabled = true;
                                        EverNextRef.ImgNeededrigid = true;
                                    }
                                    else
                                    {
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrEnable, DocumentProcessingParameterValue.DISABLED);
                                            RearImage1Enabled = false;
                                        }
                                    }
                                    Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage1Enabled.  Value: " + isImageEnabled);
                                    break;
                                case ("REARIMAGE2"):
                                    // REARIMAGE2 drives the CsOutputImageRearMicr group, mirroring
                                    // how REARIMAGE1 maps to the FrontMicr group.
                                    if ((isImageEnabled == true) && (currentDocument == (int)DocumentTypes.NONCHECK))
                                    {
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrEnable, DocumentProcessingParameterValue.ENABLED);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrColorDepth, DocumentProcessingParameterValue.GRAYSCALE_16);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrPaging, DocumentProcessingParameterValue.PAGING_OFF);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrResolution, DocumentProcessingParameterValue.RESOLUTION_200);
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrThreshold, DocumentProcessingParameterValue.IDT_THRESHOLD_CHECK1E13B);
                                        RearImage2Enabled = true;
                                        EverNextRef.ImgNeededrigid = true;
                                    }
                                    else
                                    {
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrEnable, DocumentProcessingParameterValue.DISABLED);
                                            RearImage2Enabled = false;
                                        }
                                    }
                                    Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved RearImage2Enabled.  Value: " + isImageEnabled);
                                    break;
                                case ("SNIPPET1"):
                                    if ((isImageEnabled == true) && (currentDocument == (int)DocumentTypes.NONCHECK))
                                    {
                                        // Only the general snippet enable parameter is sent here;
                                        // the side, color, rotation, size and position for
                                        // SNIPPET1 come from their own elements, which must follow
                                        // to override whatever values are already in place.
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnipEnable, DocumentProcessingParameterValue.ENABLED);
                                        // SnipsNeededrigid is only raised in this method. The
                                        // OCRREADENGINE case copies its current value, so an
                                        // enabled SNIPPET1 must come before the OCR engine element
                                        // for OCR to be marked as needed.
                                        EverNextRef.SnipsNeededrigid = true;
                                    }
                                    else
                                    {
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                        {
                                            // Disabling sends only the enable parameter; the other
                                            // SNIPPET1 parameters are left as they were and
                                            // SnipsNeededrigid is not cleared.
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnipEnable, DocumentProcessingParameterValue.DISABLED);
                                        }
                                    }
                                    Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved Snippet1Enabled.  Value: " + isImageEnabled);
                                    break;
                            }
                            break;
                        case ("ISFRONT"):
                            // Outside rigid mode the element text is not read here; the reader
                            // then visits the text node on the next loop step and skips it as a
                            // non-element.
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                bool IsFront = false;
                                // Same parsing rule as ENABLED: any text other than true or false,
                                // in any case, counts as false and so selects the rear side.
                                try { IsFront = Boolean.Parse(reader.ReadString()); }
                                catch { IsFront = false; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // True selects the front side for snippet 1; every other
                                        // outcome, including a parse failure, sends REAR, so a
                                        // missing value never leaves the side unset.
                                        if (IsFront == true)
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1SideCode, DocumentProcessingParameterValue.FRONT);
                                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 is front: True");
                                        }
                                        else
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1SideCode, DocumentProcessingParameterValue.REAR);
                                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 is front: False");
                                        }
                                        break;
                                }
                            }
                            break;
                        case ("COLOR"):
                            // This element named COLOR is separate from COLORDEPTH; COLOR sets the
                            // snippet color mode, while COLORDEPTH sets the bit depth of the image
                            // slots.
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // The value is upper-cased before matching, so "Gray", "gray" and
                                // "GRAY" all select grayscale.
                                string isColor = reader.ReadString().ToUpper();
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // "GRAY" gives grayscale and "COLOR" gives color; any
                                        // other text, such as "BW", "Black" or an empty element,
                                        // falls to the default and sends binary (black and white).
                                        switch (isColor)
                                        {
                                            case ("GRAY"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1ColorMode, DocumentProcessingParameterValue.COLORMODE_GRAYSCALE);
                                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 color: Grayscale");
                                                break;
                                            case ("COLOR"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1ColorMode, DocumentProcessingParameterValue.COLORMODE_COLOR);
                                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 color: Color");
                                                break;
                                            default:
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1ColorMode, DocumentProcessingParameterValue.COLORMODE_BINARY);
                                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 color: Black and White");
                                                break;
                                        }
                                        break;
                                }
                            }
                            break;
                        case ("COMPRESSION"):
                            // Compression is read as an unsigned number. A negative value,
                            // non-numeric text or an empty element fails to parse and becomes 0.
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                uint compressionAmount = 0;
                                try
                                {
                                    compressionAmount = UInt32.Parse(reader.ReadString());
                                    // Only non-zero amounts go through GetSnippetCompressionValue,
                                    // so 0 is sent unchanged. If that call throws, the catch also
                                    // leaves the amount at 0.
                                    if (compressionAmount > 0) compressionAmount = EverNextRef.GetSnippetCompressionValue(1, compressionAmount);
                                }
                                catch { compressionAmount = 0; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // The converted amount is cast through int into the
                                        // parameter value type, so the enum here carries a raw
                                        // number rather than a named value.
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Compression, (DocumentProcessingParameterValue)(int)compressionAmount);
                                        Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 compression: " + compressionAmount);
                                        break;
                                }
                            }
                            break;
                        case ("ISMILLIMETERS"):
                            // Millimeter mode is an on or off switch: true sends ENABLED, and
                            // false or any unparsable text sends DISABLED for the SNIPPET1 size
                            // and position unit.
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                bool IsMillimeters = false;
                                try { IsMillimeters = Boolean.Parse(reader.ReadString()); }
                                catch { IsMillimeters = false; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        if (IsMillimeters == true)
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1MmSpec, DocumentProcessingParameterValue.ENABLED);
                                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 is millimeters: True");
                                        }
                                        else
                                        {
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1MmSpec, DocumentProcessingParameterValue.DISABLED);
                                            Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 is millimeters: False");
                                        }
                                        break;
                                }
                            }
                            break;
                        case ("ORIENTATION"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // The orientation text is upper-cased, so "ccw90r" and "CCW90R"
                                // select the same rotation.
                                string SnippetOrientation = reader.ReadString().ToUpper();
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // Each recognised code maps to the matching rotation
                                        // value; for example "UD" sends ORIENTATION_UD and "UDVM"
                                        // sends ORIENTATION_UDVM.
                                        switch (SnippetOrientation)
                                        {
                                            case ("CCW90R"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_CCW90R);
                                                break;
                                            case ("CCW90RVM"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_CCW90RVM);
                                                break;
                                            case ("CW90R"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_CW90R);
                                                break;
                                            case ("CW90RVM"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_CW90RVM);
                                                break;
                                            case ("UD"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_UD);
                                                break;
                                            case ("UDVM"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_UDVM);
                                                break;
                                            case ("VM"):
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_VM);
                                                break;
                                            // Unrecognised or empty text sends ORIENTATION_NONE,
                                            // so a misspelled code clears any rotation set earlier
                                            // instead of leaving it.
                                            default:
                                                VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Rotate, DocumentProcessingParameterValue.ORIENTATION_NONE);
                                                break;
                                        }
                                        // The trace shows the upper-cased input text, not the
                                        // value sent, so a misspelled code appears in the log even
                                        // though NONE was applied.
                                        Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 orientation: " + SnippetOrientation);
                                        break;
                                }
                            }
                            break;
                        case ("XPOSITION"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                int SnippetXPosition = 0;
                                // Int32.Parse accepts an optional sign and surrounding white
                                // space; "12.5", an empty element or text outside the int range
                                // throws and the position becomes 0.
                                try { SnippetXPosition = Int32.Parse(reader.ReadString()); }
                                catch { SnippetXPosition = 0; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // The number is sent as a raw parameter value through a
                                        // cast, so "120" is sent as value 120 for the snippet's X
                                        // position.
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1X, (DocumentProcessingParameterValue)SnippetXPosition);
                                        break;
                                }
                                // This trace sits outside the slot switch, so it is written for
                                // any current slot, including ones where nothing was sent.
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 X position: " + SnippetXPosition);
                            }
                            break;
                        case ("YPOSITION"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                int SnippetYPosition = 0;
                                // Same parsing and fallback as XPOSITION: any failure gives 0,
                                // which is then sent as the Y position.
                                try { SnippetYPosition = Int32.Parse(reader.ReadString()); }
                                catch { SnippetYPosition = 0; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Y, (DocumentProcessingParameterValue)SnippetYPosition);
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 Y position: " + SnippetYPosition);
                            }
                            break;
                        case ("OCRREADTHRESHOLD"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // The local keeps the name SnippetYPosition but holds the OCR
                                // reject threshold here. Its fallback is 55 both when the element
                                // is missing text and when parsing fails, so "abc" yields 55.
                                int SnippetYPosition = 55;
                                try { SnippetYPosition = Int32.Parse(reader.ReadString()); }
                                catch { SnippetYPosition = 55; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // The threshold is not sent to the vision API; it is
                                        // stored on EverNextRef as an OcrRejectThreshold cast of
                                        // the number, for use by code that runs the OCR step.
                                        EverNextRef.RigidSnippet1Threshold = (OcrRejectThreshold)SnippetYPosition;
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "OCR Engine Threshold: " + SnippetYPosition);
                            }
                            break;
                        case ("WIDTH"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                int SnippetWidth = 0;
                                // Same parsing rule as the position elements: any failure gives 0,
                                // which is then sent as the snippet width.
                                try { SnippetWidth = Int32.Parse(reader.ReadString()); }
                                catch { SnippetWidth = 0; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Width, (DocumentProcessingParameterValue)SnippetWidth);
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 width: " + SnippetWidth);
                            }
                            break;
                        case ("HEIGHT"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                int SnippetHeight = 0;
                                // Same rule again for height; a failed parse sends 0 as the
                                // SNIPPET1 height.
                                try { SnippetHeight = Int32.Parse(reader.ReadString()); }
                                catch { SnippetHeight = 0; }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputSnip1Height, (DocumentProcessingParameterValue)SnippetHeight);
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Snippet1 height: " + SnippetHeight);
                            }
                            break;
                        case ("OCRREADENGINE"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // Unlike most string values here, the engine name is not
                                // upper-cased, so matching is case-sensitive and "ocra" matches no
                                // engine.
                                string OcrReadEngineSelection = reader.ReadString();
                                // OcrNeededrigid copies SnipsNeededrigid as it stands at this
                                // point, for any current slot, before the slot is checked. If
                                // SNIPPET1's ENABLED comes later in the document, OCR stays marked
                                // as not needed.
                                if (EverNextRef.SnipsNeededrigid)
                                {
                                    EverNextRef.OcrNeededrigid = true;
                                }
                                else
                                {
                                    EverNextRef.OcrNeededrigid = false;
                                }
                                switch (currentNodeName)
                                {
                                    case ("SNIPPET1"):
                                        // Text that matches no case leaves RigidSnippet1Engine at
                                        // whatever value it already held, since there is no
                                        // default branch.
                                        switch (OcrReadEngineSelection)
                                        {
                                            case ("OCRA"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRA;
                                                break;
                                            case ("OCRB"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRB;
                                                break;
                                            case ("OCRAB"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRAB;
                                                break;
                                            case ("OCRBUK"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRBUK;
                                                break;
                                            // Both "OCRE13BO" and the shorter "E13BO" select
                                            // OcrEnumEngine1Font.OCRE13BO.
                                            case ("OCRE13BO"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRE13BO;
                                                break;
                                            case ("OCRE13BOXOCRBUK"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRE13BOXOCRBUK;
                                                break;
                                            case ("OCRAALNUM"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRAALNUM;
                                                break;
                                            case ("OCRBALNUM"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRBALNUM;
                                                break;
                                            case ("OCRB1403"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRB1403;
                                                break;
                                            case ("OCRAN"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRAN;
                                                break;
                                            // "BC128" selects the BC128_A variant of the enum.
                                            case ("BC128"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC128_A;
                                                break;
                                            case ("BCUPCA"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_UPC_A;
                                                break;
                                            case ("BCEAN13"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_EAN_13;
                                                break;
                                            case ("BCUPCE"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_UPC_E;
                                                break;
                                            case ("BCEAN8"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_EAN_8;
                                                break;
                                            case ("BCPDF417"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_PDF417;
                                                break;
                                            // "CMC7O" selects OcrEnumEngine1Font.CMC7.
                                            case ("CMC7O"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.CMC7;
                                                break;
                                            case ("BCCODABAR"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_CODABAR;
                                                break;
                                            case ("E13BO"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.OCRE13BO;
                                                break;
                                            case ("BC39"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_CODE_39;
                                                break;
                                            case ("BC2OF5"):
                                                // "BC2OF5" selects BC_2DIGIT, while "BC2OF5NI"
                                                // further down selects BC_2DIGIT_DISC.
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_2DIGIT;
                                                break;
                                            case ("BCUCCEAN128"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_UCC_EAN_128;
                                                break;
                                            case ("BCAUTO"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_AUTO;
                                                break;
                                            case ("DATAMATRIX"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_DATAMATRIX;
                                                break;
                                            case ("PATCH"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_PATCH;
                                                break;
                                            case ("BC2OF5NI"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_2DIGIT_DISC;
                                                break;
                                            case ("BC93"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_CODE_93;
                                                break;
                                            case ("DATABAR"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_DATABAR;
                                                break;
                                            case ("BCAUTO2D"):
                                                EverNextRef.RigidSnippet1Engine = OcrEnumEngine1Font.BC_AUTO2D;
                                                break;
                                        }
                                        // The trace records the raw text, so an unmatched name is
                                        // logged even though the engine did not change.
                                        Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "OCR engine: " + OcrReadEngineSelection);
                                        break;
                                }
                            }
                            break;
                        case ("FORMAT"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // The format text is upper-cased and turned into a parameter value
                                // by StringToImageFormat; that value is written into the slot's
                                // enable parameter, so it replaces the ENABLED or DISABLED value
                                // sent earlier.
                                string ImageFormat = reader.ReadString().ToUpper();
                                switch (currentNodeName)
                                {
                                    case ("FRONTIMAGE1"):
                                        // With BackCompatEnabled, the format is written only if
                                        // ENABLED was true for this slot earlier in this parse.
                                        // Without it, the format is written in all cases, which
                                        // replaces a DISABLED value sent by an earlier ENABLED of
                                        // false.
                                        if (EverNextRef.BackCompatEnabled)
                                        { if (FrontImage1Enabled) VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontEnable, this.StringToImageFormat(ImageFormat)); }
                                        else
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontEnable, this.StringToImageFormat(ImageFormat));
                                        break;
                                    case ("FRONTIMAGE2"):
                                        // Same rule as FRONTIMAGE1, using the FrontImage2Enabled
                                        // flag and the CsOutputImageRearEnable parameter.
                                        if (EverNextRef.BackCompatEnabled)
                                        { if (FrontImage2Enabled) VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearEnable, this.StringToImageFormat(ImageFormat)); }
                                        else
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearEnable, this.StringToImageFormat(ImageFormat));
                                        break;
                                    case ("REARIMAGE1"):
                                        // Same rule for REARIMAGE1, checked against
                                        // RearImage1Enabled and written to the FrontMicr enable
                                        // parameter.
                                        if (EverNextRef.BackCompatEnabled)
                                        { if (RearImage1Enabled) VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrEnable, this.StringToImageFormat(ImageFormat)); }
                                        else
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrEnable, this.StringToImageFormat(ImageFormat));
                                        break;
                                    case ("REARIMAGE2"):
                                        // Same rule for REARIMAGE2, checked against
                                        // RearImage2Enabled and written to the RearMicr enable
                                        // parameter.
                                        if (EverNextRef.BackCompatEnabled)
                                        { if (RearImage2Enabled) VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrEnable, this.StringToImageFormat(ImageFormat)); }
                                        else
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrEnable, this.StringToImageFormat(ImageFormat));
                                        break;
                                }
                                // The slot name and the word FORMAT are joined with no space, so
                                // the log shows for example "FRONTIMAGE1FORMAT".
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentNodeName + "FORMAT.  Value: " + ImageFormat);
                            }
                            break;
                        case ("RESOLUTION"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // The upper-cased text is converted by StringToImageResolution,
                                // and the result replaces the resolution of 200 that ENABLED sends
                                // for the slot.
                                string ImageResolution = reader.ReadString().ToUpper();
                                switch (currentNodeName)
                                {
                                    case ("FRONTIMAGE1"):
                                        // The inner mode check repeats the outer one and always
                                        // holds here; the routing of each slot to its parameter
                                        // group matches ENABLED.
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontResolution, this.StringToImageResolution(ImageResolution));
                                        break;
                                    case ("FRONTIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearResolution, this.StringToImageResolution(ImageResolution));
                                        break;
                                    case ("REARIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrResolution, this.StringToImageResolution(ImageResolution));
                                        break;
                                    case ("REARIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrResolution, this.StringToImageResolution(ImageResolution));
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentNodeName + "RESOLUTION.  Value: " + ImageResolution);
                            }
                            break;
                        // Unlike the other numeric settings, this parse has no fallback value. Text
                        // that is missing or not an integer is skipped and no threshold is sent. The
                        // value is cast unchecked to the parameter value type.
                        case ("THRESHOLD"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                int ImageThresholdValue;
                                // This break leaves the whole element switch, not just this case,
                                // so after a failed parse the trace below is not written either.
                                if (!Int32.TryParse(reader.ReadString().ToUpper(), out ImageThresholdValue)) break;
                                switch (currentNodeName)
                                {
                                    case ("FRONTIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontThreshold, (DocumentProcessingParameterValue)ImageThresholdValue);
                                        break;
                                    case ("FRONTIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearThreshold, (DocumentProcessingParameterValue)ImageThresholdValue);
                                        break;
                                    case ("REARIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrThreshold, (DocumentProcessingParameterValue)ImageThresholdValue);
                                        break;
                                    case ("REARIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrThreshold, (DocumentProcessingParameterValue)ImageThresholdValue);
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentNodeName + "THRESHOLD.  Value: " + ImageThresholdValue);
                            }
                            break;
                        case ("PAGING"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // The text is upper-cased and converted by StringToImagePaging,
                                // and the result replaces the PAGING_OFF value that ENABLED sends
                                // for the slot.
                                string ImagePaging = reader.ReadString().ToUpper();
                                switch (currentNodeName)
                                {
                                    case ("FRONTIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontPaging, this.StringToImagePaging(ImagePaging));
                                        break;
                                    case ("FRONTIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearPaging, this.StringToImagePaging(ImagePaging));
                                        break;
                                    case ("REARIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrPaging, this.StringToImagePaging(ImagePaging));
                                        break;
                                    case ("REARIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrPaging, this.StringToImagePaging(ImagePaging));
                                        break;
                                }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Retrieved " + currentNodeName + "PAGING.  Value: " + ImagePaging);
                            }
                            break;
                        case ("COLORDEPTH"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // Color depth is read as a plain integer, not a name. Missing or
                                // non-numeric text falls back to the GRAYSCALE_16 value, the same
                                // depth ENABLED sends, so a bad value matches the enabled default.
                                int ColorDepth = (int)DocumentProcessingParameterValue.GRAYSCALE_16;
                                try { ColorDepth = Int32.Parse(reader.ReadString().ToUpper()); }
                                catch { ColorDepth = (int)DocumentProcessingParameterValue.GRAYSCALE_16; }
                                switch (currentNodeName)
                                {
                                    case ("FRONTIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontColorDepth, (DocumentProcessingParameterValue)ColorDepth);
                                        break;
                                    case ("FRONTIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearColorDepth, (DocumentProcessingParameterValue)ColorDepth);
                                        break;
                                    case ("REARIMAGE1"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageFrontMicrColorDepth, (DocumentProcessingParameterValue)ColorDepth);
                                        break;
                                    case ("REARIMAGE2"):
                                        if (currentDocument == (int)DocumentTypes.NONCHECK)
                                            VisionAPIClass.VxApiSetDocProcessingParam((int)DocumentTypes.NONCHECK, DocumentType.VXDT_GRAY200_IR500, DocumentProcessingParameter.CsOutputImageRearMicrColorDepth, (DocumentProcessingParameterValue)ColorDepth);
                                        break;
                                }
                            }
                            break;

                        case ("DEFAULTPOCKET"):
                            // The default pocket is stored on EverNextRef rather than sent to the
                            // vision API; it is read from the element text as an integer.
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                try
                                {
                                    EverNextRef.DefaultPocketRigid = Int32.Parse(reader.ReadString());
                                    // On a single-pocket device any parsed number is forced to 1,
                                    // so "3" becomes 1. A parse failure, or any other exception in
                                    // this block such as one from reading the device information,
                                    // also sets 1.
                                    if (EverNextRef.CurrentDeviceInformation.Pockets == 1) EverNextRef.DefaultPocketRigid = 1;
                                }
                                catch { EverNextRef.DefaultPocketRigid = 1; }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Rigid default pocket: " + EverNextRef.DefaultPocketRigid);
                            }
                            break;
                        case ("USEEXCEPTIONPOCKETING"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                try
                                {
                                    // Boolean.Parse takes true or false in any case; other text or
                                    // an empty element throws and turns exception pocketing off.
                                    EverNextRef.UseExceptionPocketingRigid = Boolean.Parse(reader.ReadString());
                                }
                                catch { EverNextRef.UseExceptionPocketingRigid = false; }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Rigid use exception pocketing: " + EverNextRef.UseExceptionPocketingRigid);
                            }
                            break;
                        case ("EXCEPTIONPOCKET"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                try
                                {
                                    EverNextRef.ExceptionPocketRigid = Int32.Parse(reader.ReadString());
                                    // Same rules as the default pocket: forced to 1 on a
                                    // single-pocket device, and 1 after any exception in the
                                    // block, so "abc" gives 1.
                                    if (EverNextRef.CurrentDeviceInformation.Pockets == 1) EverNextRef.ExceptionPocketRigid = 1;
                                }
                                catch { EverNextRef.ExceptionPocketRigid = 1; }
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Rigid exception pocket: " + EverNextRef.ExceptionPocketRigid);
                            }
                            break;
                        case ("EXCEPTION"):
                            if (currentDocument == (int)DocumentTypes.NONCHECK)
                            {
                                // Each EXCEPTION element appends its text to the list created at
                                // the start of the method. Duplicates are kept, and an empty
                                // element adds an empty string.
                                string Exception = reader.ReadString();
                                EverNextRef.PocketExceptionsRigid.Add(Exception);
                                Trace.WriteLine(BuildLogLineEntry((int)LogType.DEBUG, MethodBase.GetCurrentMethod().Name) + "Rigid exception added: " + Exception);
                            }
                            break;
                    }
                }
            }
            // Closing the reader also closes the StringReader it wraps. This line is reached only
            // when the loop ends normally, not when Read throws on malformed XML.
            reader.Close();
        }
    }
}
