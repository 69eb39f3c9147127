/*
 * Handles scanner device callbacks for the Everest class and turns each scanned document's MICR
 * and OCR reads into saved files and updated entries in the shared item list. When a device
 * connects, its handler resets the per-session item list and need-flags, works out the printer
 * type, pushes parameters to device 1 and puts it online. As each document passes, the MICR
 * handler writes its codeline to disk, the item-output handler picks a pocket by testing the
 * codeline against exception rules, and the OCR routine reads each enabled snippet. The MICR and
 * OCR paths both mark the matching Items entry and, once it reports IsComplete, start a thread
 * that runs AddItemToList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Eldalix.Utilities.MICR;

namespace Eldalix.EverestAPI {
    /// <summary>
    ///     Everest APIs main class.
    ///     This is the main API entry point for devices in everest.
    ///     This is a helper class abstracted from the main device interface that allows us to support
    ///     simplified device configuration by using our high level APIs.
    ///     This class is also mandatory for any client of the Everest API.
    /// </summary>
    public partial class Everest : IObserver {
        #region Device Callback Events 

        /// <summary>
        ///     Entry point for device connected events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void visionAPIDotNetControl1_DeviceConnectedEvent(object sender, Eldalix.VisionAPI.VisionXAPIDeviceEventArgs e) {
            // Runs whenever the device reports a connection, so everything below rebuilds session
            // state from scratch; steps run in order because later device calls depend on the
            // parameters and printer type set earlier.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback.");
            // Replaces the item list that the MICR, OCR and pocketing handlers search by
            // DocumentID, so entries from an earlier connection are discarded.
            itemlist = new List<Items>();
            // The four need-flags are cleared here and are expected to be set again by
            // SetDataNeededForDocs further down.
            micrneeded = false;
            imgneeded = false;
            snipsneeded = false;
            ocrneeded = false;
            BuildDeviceConfigurationXML();

            //  If there is supposed to be a printer there, interrogate the device and get the printer type and set it here.
            if (CurrentDeviceType == Eldalix.VisionAPI.DeviceType.Agp) {
                // Both features are read as strings from device 1 and parsed below; a value that
                // is not a valid integer or boolean makes Parse throw and ends the handler before
                // the device goes online.
                string curhwflg = visionAPIDotNetControl1.VxApiGetDeviceFeature(1, Eldalix.VisionAPI.DeviceFeature.HARDWARE_FLAG);
                string ispagp13 = visionAPIDotNetControl1.VxApiGetDeviceFeature(1, Eldalix.VisionAPI.DeviceFeature.AGP_13_PRESENT);

                // Hardware flag 2 with the AGP13 feature present selects Agp14, flag 2 alone
                // selects Agp4, and any other flag value selects Single; for example a flag of "2"
                // with "False" gives Agp4.
                if (Int32.Parse(curhwflg) == 2 && Boolean.Parse(ispagp13) == true) {
                    currentPrinterType = VnType.Agp14;
                } else if (Int32.Parse(curhwflg) == 2) {
                    currentPrinterType = VnType.Agp4;
                } else {
                    currentPrinterType = VnType.Single;
                }
            } else {
                /* Aftergen cannot have printer */
                currentPrinterType = VnType.Single;
            }

            // Abstract out the overridden printer type back to the Everest class.  This is only used in certain cases, and generally only if you
            //  are trying to use more than what is currently exposed externally.
            if (overrideprintertype == true) {
                // Applied after detection so that an override set on the class always replaces
                // whatever the device reported.
                currentPrinterType = overrideprintertypevalue;
            }
            
            /* Do aftergen tweaks. */
            if (CurrentDeviceType == Eldalix.VisionAPI.DeviceType.Agp) {
                // Limits device 1 to two pockets, and only for the Agp device type.
                visionAPIDotNetControl1.VxApiSetMaxPocket(1, 2);
            }

            if (CurrentDeviceType == Eldalix.VisionAPI.DeviceType.Moab) {
                // Cleared before VxApiSetDeviceParameters so that a Moab device is sent parameters
                // with MICR turned off.
                deviceParameters1.EnableMicr = false;
            }

            /* Tell device what it is supposed to do */
            visionAPIDotNetControl1.VxApiSetDeviceParameters(1, deviceParameters1);

            // Called after the parameters have been sent to the device and before it goes online.
            SetDataNeededForDocs();

            // The condition holds only for Combo devices, so the film and sensor detection
            // settings below go to Combo scanners alone.
            if ((CurrentDeviceType != Eldalix.VisionAPI.DeviceType.Agp) && (CurrentDeviceType == Eldalix.VisionAPI.DeviceType.Combo)) {
                // The same nine settings are applied to RIGID documents here and repeated for
                // DEPOSIT documents below; a change to one list normally needs the same change in
                // the other to keep both types detected alike.
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_DETECT_SENSITIVITY1, Eldalix.VisionAPI.DocumentProcessingParameterValue.MODERATE_SENSITIVITY);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_THRESHOLD_TO_START_FILM_SPEED, Eldalix.VisionAPI.DocumentProcessingParameterValue.MAX_THRESHOLD_FOR_START_OF_FILM_SPEED);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_FILM_DETECT_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.FILM_DETECT_LENGTH6);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_FILM_VERIFY_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.FILM_VERIFY_LENGTH1);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_DETECT_SENSITIVITY2, Eldalix.VisionAPI.DocumentProcessingParameterValue.NO_SENSITIVITY);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_DETECT_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.DETECT_LENGTH_SETTING2);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_THRESHOLD_TO_START, Eldalix.VisionAPI.DocumentProcessingParameterValue.MAX_THRESHOLD);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_SENSOR_SPEED, Eldalix.VisionAPI.DocumentProcessingParameterValue.SLOW_SENSOR_SPEED);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.RIGID, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_SENSOR_VERIFY_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.FILM_VERIFY_LENGTH1);
                // DEPOSIT copy of the RIGID settings above, in the same order and with the same
                // values.
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_DETECT_SENSITIVITY1, Eldalix.VisionAPI.DocumentProcessingParameterValue.MODERATE_SENSITIVITY);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_THRESHOLD_TO_START_FILM_SPEED, Eldalix.VisionAPI.DocumentProcessingParameterValue.MAX_THRESHOLD_FOR_START_OF_FILM_SPEED);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_FILM_DETECT_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.FILM_DETECT_LENGTH6);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_FILM_VERIFY_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.FILM_VERIFY_LENGTH1);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_DETECT_SENSITIVITY2, Eldalix.VisionAPI.DocumentProcessingParameterValue.NO_SENSITIVITY);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_DETECT_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.DETECT_LENGTH_SETTING2);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_THRESHOLD_TO_START, Eldalix.VisionAPI.DocumentProcessingParameterValue.MAX_THRESHOLD);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_SENSOR_SPEED, Eldalix.VisionAPI.DocumentProcessingParameterValue.SLOW_SENSOR_SPEED);
                visionAPIDotNetControl1.VxApiSetDocProcessingParam(1, Eldalix.VisionAPI.DocumentType.DEPOSIT, Eldalix.VisionAPI.DocumentProcessingParameter.SETDOC_SENSOR_VERIFY_LENGTH, Eldalix.VisionAPI.DocumentProcessingParameterValue.FILM_VERIFY_LENGTH1);
            }

            // Called after the document-processing settings and before VxApiOnline.
            SetSorterParameters();

            // Putting the device online is the last device call, so every setting above is in
            // place before documents can flow.
            visionAPIDotNetControl1.VxApiOnline(1);
            // Only records the state string after VxApiOnline has been called; the call's result
            // is not checked here.
            currentdevicestate = "Online";

            // final trap for the console pdf support
            if (pdfmoduleavailable == true) {
                // Runs only when the PDF module was found, and after the device is online.
                ExtendedImagingSetDefaults();
            }
        }

        private void SetSorterParameters() {

        }

        /// <summary>
        ///     Method to get snippet compression value.  Needs to be used for ZIP_PRECOMP_TYPE_{XX} values
        /// </summary>
        /// <param name="type">The type of compression to use see ZIP_PRECOMP_TYPE_{XX} enumerations.</param>
        /// <param name="compparameter">The compression parameter to use for the specified type (if any).</param>
        public uint GetSnippetCompressionValue(uint type, uint compparameter) {
            // Packs the fields into one value: the type sits in the low bits, the parameter is
            // shifted left by 8 bits, and both are ORed with the reserved flag; for example type 2
            // with parameter 5 gives the reserved bits ORed with 0x500 and 0x2. A type of 256 or
            // more overlaps the parameter's bits.
            return (uint)(SNIPPET_COMPRESSION_RESERVED | (compparameter << 8) | type);
        }

        #region DeviceSetItemOutputEvent

        /// <summary>
        /// Entry point for device set item output events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void visionAPIDotNetControl1_DeviceSetItemOutputEvent(object sender, Eldalix.VisionAPI.VisionXAPIEventArgs e) {
            // Runs once per document when the device asks which pocket to send it to; it must
            // answer with VxApiSetPocket for that document number.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback for DocID: " + e.DocNumber.ToString());

            int curdocnum = e.DocNumber;
            bool useexceptionpocketing = false;
            // These defaults (pocket 1, no exception pocketing, empty rule list) stay in force for
            // any document type other than RIGID, DEPOSIT or CHECK.
            int defaultppocket = 1, exceptionppocket = 1;
            ArrayList exceptionppocketstrings = new ArrayList();
            // Looks up the item created earlier for this document number; the pocketing rules
            // below read its MicrCodeline, so the MICR event needs to have filled it in by now.
            Items item = itemlist.Find(ci => ci.DocumentID == curdocnum);

            // RIGID documents use their own pocket settings, while DEPOSIT and CHECK share one
            // set.
            switch (item.DocType) {
                case Eldalix.VisionAPI.DocumentType.RIGID:
                    useexceptionpocketing = this.useexceptionpocketingrigid;
                    defaultppocket = defaultpocketrigid;
                    exceptionppocket = exceptionpocketrigid;
                    exceptionppocketstrings = pocketexceptionsrigid;
                    break;
                case Eldalix.VisionAPI.DocumentType.DEPOSIT:
                case Eldalix.VisionAPI.DocumentType.CHECK:
                    useexceptionpocketing = this.useexceptionpocketing;
                    defaultppocket = defaultpocket;
                    exceptionppocket = exceptionpocket;
                    exceptionppocketstrings = pocketexceptions;
                    break;
            }

            // Exception rules are tested only when they are enabled for this document type and the
            // device reports more than one pocket; otherwise the document goes straight to the
            // default pocket.
            if (useexceptionpocketing == true && currentdeviceinformation.Pockets > 1) {
                //this is a possible exception pocketing
                bool foundexception = false;
                // Rules are tested in list order and the first match wins.
                for (int i = 0; i < exceptionppocketstrings.Count; i++) {
                    string exceptionstr = exceptionppocketstrings[i].ToString();
                    if (MicrProcessException(item.MicrCodeline, exceptionstr)) {
                        foundexception = true;
                        // Setting the index to Count ends the loop after the first matching rule.
                        i = exceptionppocketstrings.Count;
                    }
                }

                // A matching rule sends the document to the exception pocket; when nothing matches
                // it goes to the default pocket.
                if (foundexception) {
                    // exception it
                    visionAPIDotNetControl1.VxApiSetPocket(1, curdocnum, exceptionppocket);
                    // updating device state
                    if (currentdevicetype == Eldalix.VisionAPI.DeviceType.Agp) {
                        // Only Agp devices report the "Exception" state; other device types keep
                        // their current state.
                        CurrentDeviceState = "Exception";
                    }
                } else {
                    visionAPIDotNetControl1.VxApiSetPocket(1, curdocnum, defaultppocket);
                }
            } else {
                // Taken when exception pocketing is off or the device has a single pocket.
                visionAPIDotNetControl1.VxApiSetPocket(1, curdocnum, defaultppocket);
            }

            // Each path above has set a pocket for this document once before this point.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting callback for DocID: " + curdocnum.ToString());
        }
        #endregion

        private void visionAPIDotNetControl1_DeviceDocumentInsidePocketEvent(object sender, Eldalix.VisionAPI.VisionXAPIEventArgs e) {
        }

        //returns true if the exceptionString passes (indeed return true when it hits that the exception rule passes)
        private bool MicrProcessException(string micrCodeline, string exceptionString) {
            //returns true if the exceptionString passes (indeed return true when it hits that the exception rule passes)
            bool retval = false;

            //resolve tokens.  Do this to keep user from interpretting tokens via the API (could cause issue)

            int routingin = exceptionString.IndexOf("$ROUTING");
            // Positions are taken before any replacement, so the code checks only whether the rule
            // named these tokens at all; the values are filled in further down.
            int accountin = exceptionString.IndexOf("$ACCOUNT");
            int checknumin = exceptionString.IndexOf("$CHECKNUM");

            // $MICR expands to the full raw codeline, so a rule such as "$MICR(CONTAINS)1234"
            // tests the whole line.
            exceptionString = exceptionString.Replace("$MICR", micrCodeline);
            // $REJECT expands to the reject symbol currently set in the device parameters.
            exceptionString = exceptionString.Replace("$REJECT", deviceParameters1.RejectSymol.ToString());
            // Every $DASH in the rule becomes "=" before the rule is split and compared.
            exceptionString = exceptionString.Replace("$DASH", "=");  // have to do this for the next few steps

            // The codeline is parsed only when a rule uses routing, account or check-number
            // tokens, so rules without them cost no parsing.
            if (routingin >= 0 || accountin >= 0 || checknumin >= 0) {
                // The format string is passed unchanged to MicrParse, which uses it to split the
                // codeline into its fields.
                MicrParse mputil = new MicrParse("4P4N1N1U$30N!Y");

                mputil.ParseMICRLine(micrCodeline);
                exceptionString = exceptionString.Replace("$ROUTING", mputil.Routing);
                exceptionString = exceptionString.Replace("$ACCOUNT", mputil.Account);
                string checkNumber = mputil.OnUS;
                // Check number comes from the auxiliary on-us field when it has any non-blank
                // text, and from the on-us field otherwise.
                if (mputil.AuxOnUs.Trim() != "") {
                    checkNumber = mputil.AuxOnUs;
                }
                exceptionString = exceptionString.Replace("$CHECKNUM", checkNumber);
            }

            // this expects the format to be "A #####(CONTAINS/LESSTHAN/GREATERTHAN) string(AND) a second string when or is needed.
            // sadly this is all together in one string for the text box.  Need to separate so that
            // the algorithm works.
            string[] andexception = exceptionString.Split(new string[] { "(AND)" }, StringSplitOptions.None);

            // The rule passes only when the number of successful comparisons equals this segment
            // count, so every segment joined by (AND) must hold.
            int and = andexception.Length;
            int validcomparisons = 0;

            // Each segment is checked against every operator; a segment that contains none adds
            // nothing, and an empty rule gives one empty segment and so never passes.
            for (int i = 0; i < andexception.Length; i++) {
                string singlecompare = andexception[i];

                // this IF-ELSE block blindly checks for each win for the Exception field of putting in string containment
                // or less than/greater than the string.  In our case, this only makes sense on ##s and not letters,
                // since we are only checking ASCII colums and just doing the compare as if it is a number.
                // this is a generic algorithm

                if (singlecompare.Contains("(CONTAINS)")) {
                    string[] contains = singlecompare.Split(new string[] { "(CONTAINS)" }, StringSplitOptions.None);
                    // Tests whether the text left of the operator contains the text right of it;
                    // only the first two parts are used if the operator appears more than once.
                    if (contains[0].Contains(contains[1])) { //outerfield contains inner field
                        validcomparisons += 1;
                    }

                }
                // Exactly two (LESSTHAN) operators make an exclusive range test of the form
                // low(LESSTHAN)value(LESSTHAN)high, such as "5(LESSTHAN)$CHECKNUM(LESSTHAN)100".
                if (singlecompare.Split(new string[] { "(LESSTHAN)" }, StringSplitOptions.None).Length - 1 == 2) {
                    //fist and third section are a number, second section is string.

                    string strnum1 = singlecompare.Substring(0, singlecompare.IndexOf("(LESSTHAN)", 0));
                    // The constant 10 is the length of "(LESSTHAN)", used to step past each
                    // operator when cutting out the middle and right parts.
                    string middlestring = singlecompare.Substring(singlecompare.IndexOf("(LESSTHAN)", 0) + 10, singlecompare.LastIndexOf("(LESSTHAN)") - singlecompare.IndexOf("(LESSTHAN)", 0) - 10);
                    string strnum2 = singlecompare.Substring(singlecompare.LastIndexOf("(LESSTHAN)") + 10, singlecompare.Length - singlecompare.LastIndexOf("(LESSTHAN)") - 10);

                    // A part that is not a valid whole number makes the range test add nothing
                    // instead of throwing.
                    try {
                        long cleannum1 = long.Parse(strnum1);
                        long cleannum2 = long.Parse(strnum2);
                        long cleanmiddle = long.Parse(middlestring);

                        // Both ends are excluded: with check number 42 the range 5 to 100 passes,
                        // while a check number of 100 fails.
                        if (cleanmiddle > cleannum1 && cleanmiddle < cleannum2) {
                            validcomparisons += 1;
                        }
                    } catch {
                        //this is bad
                    }
                }
                if (singlecompare.IndexOf("(EQUALS)") >= 0) {
                    string[] equals = singlecompare.Split(new string[] { "(EQUALS)" }, StringSplitOptions.None);
                    // Compares the two sides as exact, case-sensitive strings after tokens have
                    // been replaced, so leading zeros and spaces count.
                    if (equals[0] == equals[1]) {
                        validcomparisons += 1;
                    }
                }
                if (singlecompare.IndexOf("(NOTEQUAL)") >= 0) {
                    string[] notEs = singlecompare.Split(new string[] { "(NOTEQUAL)" }, StringSplitOptions.None);
                    // True whenever the two sides differ as strings.
                    if (notEs[0] != notEs[1]) {
                        validcomparisons += 1;
                    }
                }
                // A single (LESSTHAN) compares the two sides as 64-bit numbers; unlike the range
                // form there is no try block, so a non-numeric side throws out of this method and
                // out of the item-output callback.
                if (singlecompare.Split(new string[] { "(LESSTHAN)" }, StringSplitOptions.None).Length - 1 == 1) {
                    string[] lessthanstr = singlecompare.Split(new string[] { "(LESSTHAN)" }, StringSplitOptions.None);

                    // For example, "$CHECKNUM(LESSTHAN)1000" with check number 999 parses to 999 <
                    // 1000 and adds one comparison.
                    if (long.Parse(lessthanstr[0]) < long.Parse(lessthanstr[1])) {
                        validcomparisons += 1;
                    }
                }
                if (singlecompare.IndexOf("(GREATERTHAN)") >= 0) {
                    string[] greaterthan = singlecompare.Split(new string[] { "(GREATERTHAN)" }, StringSplitOptions.None);

                    // Parsed as 64-bit numbers with no try block, so a non-numeric side throws to
                    // the caller the same way.
                    if (long.Parse(greaterthan[0]) > long.Parse(greaterthan[1])) {
                        validcomparisons += 1;
                    }
                }

            }

            // Worked case: "$ROUTING(EQUALS)123456789(AND)5(LESSTHAN)$CHECKNUM(LESSTHAN)100" with
            // routing 123456789 and check number 42 gives two segments and two successes, so it
            // returns true. A segment that satisfies two operators counts twice, so the total can
            // exceed the segment count and the rule then fails.
            if (validcomparisons == and) {
                retval = true;
            }

            return retval;
        }

        #region DeviceMicrAvailableEvent

        /// <summary>
        /// Entry point for device MICR availabile event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void visionAPIDotNetControl1_DeviceMicrAvailableEvent(object sender, Eldalix.VisionAPI.VisionXAPIEventArgs e) {
            // Runs when the device has a MICR read for a document; the codeline and document
            // length are fetched from device 1 while the event is being handled.
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered callback for DocID: " + e.DocNumber.ToString());

            string microcrLine = visionAPIDotNetControl1.VxApiGetMicrCodeline(1);
            int docnumb = e.DocNumber;
            int doclen = visionAPIDotNetControl1.VxApiGetDocumentLength(1, e.DocNumber);
            // Values are packed in a fixed order (document number, codeline, length) because
            // SaveMicr unpacks them by index; changing the order here means changing it there too.
            ArrayList micrparameters = new ArrayList();
            micrparameters.Add(docnumb);
            micrparameters.Add(microcrLine);
            micrparameters.Add(doclen);
            // Called directly, so the file write and item update finish before this callback
            // returns.
            SaveMicr(micrparameters);

            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exting callback for DocID: " + e.DocNumber.ToString());
        }

        /// <summary>
        /// Save MICR data for later access by user.
        /// </summary>
        /// <param name="eventargs"></param>
        private void SaveMicr(object eventargs) {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // Expects the three-element list built by the MICR callback, in that order; any other
            // shape makes the casts below throw.
            ArrayList parameters = (ArrayList)eventargs;

            int currdocnum = (int)parameters[0];
            string microcrLine = (string)parameters[1];
            int doclen = (int)parameters[2];
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Creating directory for MICR.  " + GetEverestPath() + dirslash + "Output" + dirslash + "MICR" + dirslash + appinstid + dirslash + currdocnum.ToString());
            System.IO.Directory.CreateDirectory(GetEverestPath() + @"" + dirslash + @"Output" + dirslash + @"MICR" + dirslash + appinstid + @"" + dirslash + @"" + currdocnum.ToString());
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "MICR directory successfully created.");
            // Both branches write MICR.TXT into that folder and then update the item the same way;
            // only the file contents differ.
            if (UsePublicPrivateEncryption == true) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Public/private key encryption enabled.");
                using (FileStream fs = new FileStream(GetEverestPath() + @"" + dirslash + @"Output" + dirslash + @"MICR" + dirslash + appinstid + @"" + dirslash + @"" + currdocnum.ToString() + @"" + dirslash + @"MICR.TXT", FileMode.Create)) {
                    // The codeline is turned into bytes with the platform's default code page
                    // before encryption, so reading it back needs the same encoding after
                    // decryption.
                    byte[] info = Encoding.Default.GetBytes(microcrLine);
                    // Only the encrypted bytes are written to the file; the item in memory keeps
                    // the plain codeline.
                    byte[] encmicr = Encrypt(PublicEncryptionKey, info);
                    fs.Write(encmicr, 0, encmicr.Length);
                    // The item is updated while the file is still open, so the completeness check
                    // and thread start happen only after the write call has returned.
                    Items current = itemlist.Find(ci => ci.DocumentID == currdocnum);
                    current.MicrCodeline = microcrLine;
                    current.HasMicr = true;
                    current.DocumentLength = doclen;
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if document is complete for doc id: " + currdocnum.ToString());
                    // IsComplete is checked after both HasMicr and the codeline are set, so
                    // whichever of the MICR and OCR paths finishes last is the one that starts the
                    // thread.
                    if (current.IsComplete == true) {
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Item complete.  Creating add item to list thread for doc id: " + currdocnum.ToString());
                        // AddItemToList runs on its own thread and receives the document number,
                        // so this method does not wait for it.
                        Thread addItemThread = new Thread(new ParameterizedThreadStart(AddItemToList));
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum.ToString() + " Starting.");
                        addItemThread.Start(currdocnum);
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum.ToString() + " Started.");
                    }
                }
            } else {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Public/Private key encryption not enabled.");
                // Opened with append set to false, so an existing MICR.TXT for this document is
                // overwritten with the plain codeline.
                using (StreamWriter stwriter = new StreamWriter(GetEverestPath() + @"" + dirslash + @"Output" + dirslash + @"MICR" + dirslash + appinstid + @"" + dirslash + @"" + currdocnum.ToString() + @"" + dirslash + @"MICR.TXT", false)) {
                    stwriter.Write(microcrLine);
                    // Same item update and completeness check as the encrypted branch.
                    Items current = itemlist.Find(ci => ci.DocumentID == currdocnum);
                    current.MicrCodeline = microcrLine;
                    current.HasMicr = true;
                    current.DocumentLength = doclen;
                    System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Check if document is complete for doc id: " + currdocnum.ToString());
                    if (current.IsComplete == true) {
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Item complete.  Creating add item to list thread for doc id: " + currdocnum.ToString());
                        Thread addItemThread = new Thread(new ParameterizedThreadStart(AddItemToList));
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum.ToString() + " Starting.");
                        addItemThread.Start(currdocnum);
                        System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + currdocnum.ToString() + " Started.");
                    }
                }
            }

            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }

        /// <summary>
        /// Save OCR data for later access by user.
        /// </summary>
        /// <param name="prmtrs"></param>
        private void SaveOcr(object prmtrs) {
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Entered method.");
            // The parameter is typed as object and cast straight to snippets-ready event
            // arguments, so any other argument type throws here.
            Eldalix.VisionAPI.VisionXAPISnippetsReadyEventArgs args = (Eldalix.VisionAPI.VisionXAPISnippetsReadyEventArgs)prmtrs;
            Items current = itemlist.Find(ci => ci.DocumentID == args.Images.DocNumber);

            // Each block pairs device snippet N-1 with engine and threshold N: SnippetProperties0
            // goes with CheckSnippet1Engine, up to SnippetProperties9 with CheckSnippet10Engine. A
            // snippet is read only when it is enabled on the device and its engine is not Disable.
            if (CurrentDeviceParameters.SnippetProperties0.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet1Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet1.");
                // Passes the address of the snippet's first byte to the OCR call as a 32-bit
                // integer.
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet0, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet1Engine, CheckSnippet1Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S1OCRReadResult = ocrresult;
                // Each result is kept on the item and also saved through SaveOcrData under its
                // snippet number, 1 to 10.
                SaveOcrData(args.Images.DocNumber, 1, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties1.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet2Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet2.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet1, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet2Engine, CheckSnippet2Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S2OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 2, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties2.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet3Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet3.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet2, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet3Engine, CheckSnippet3Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S3OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 3, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties3.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet4Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet4.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet3, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet4Engine, CheckSnippet4Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S4OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 4, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties4.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet5Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet5.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet4, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet5Engine, CheckSnippet5Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S5OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 5, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties5.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet6Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet6.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet5, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet6Engine, CheckSnippet6Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S6OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 6, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties6.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet7Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet7.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet6, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet7Engine, CheckSnippet7Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S7OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 7, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties7.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet8Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet8.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet7, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet8Engine, CheckSnippet8Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S8OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 8, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties8.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet9Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet9.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet8, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet9Engine, CheckSnippet9Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S9OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 9, ocrresult);
            }

            if (CurrentDeviceParameters.SnippetProperties9.Enable == Eldalix.VisionAPI.SnippetEnable.ENABLE &&
                (CheckSnippet10Engine != Eldalix.VisionAPI.OcrEnumEngine1Font.Disable)) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Invoke OCR for Snippet10.");
                IntPtr pinnedArray = Marshal.UnsafeAddrOfPinnedArrayElement(args.Images.Snippet9, 0);
                string ocrresult = visionAPIDotNetControl1.VxApiGetOCRCodeline(1, pinnedArray.ToInt32(), CheckSnippet10Engine, CheckSnippet10Threshold);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Setting OCR read value for document.");
                current.S10OCRReadResult = ocrresult;
                SaveOcrData(args.Images.DocNumber, 10, ocrresult);
            }

            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Saving snippets.");
            // Set whether or not any snippet was read, so a document with no OCR snippets enabled
            // still counts as having its OCR step done.
            current.HasOcr = true;
            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Checking if document is complete for doc id: " + args.Images.DocNumber.ToString());
            // Same completeness handoff as the MICR path: if MICR already arrived, this call
            // starts the AddItemToList thread for the document.
            if (current.IsComplete == true) {
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Item complete.  Creating add item to list thread for doc id: " + args.Images.DocNumber.ToString());
                Thread addItemThread = new Thread(new ParameterizedThreadStart(AddItemToList));
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + args.Images.DocNumber.ToString() + " Starting.");
                addItemThread.Start(args.Images.DocNumber);
                System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Starting add item thread for doc ID: " + args.Images.DocNumber.ToString() + " Started.");
            }

            System.Diagnostics.Trace.WriteLine(BuildLogLineEntry(0, MethodBase.GetCurrentMethod().Name) + "Exiting method.");
        }
        #endregion

        #endregion

    }
}
