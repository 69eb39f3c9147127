/*
 * Turns a print template string into final text. UpdateReturnNewLine turns escaped backslash-r and
 * backslash-n sequences into real line breaks, and UpdateDynamicVariables substitutes tokens
 * written as ${NAME}, optionally followed by ;PADLEFT(n,c) or ;PADRIGHT(n,c), with date and time
 * parts, a document id or print-area sequence numbers. UpdateDynamicVariables tries each known
 * name in a fixed order and passes each one present to ReplaceVariable, which loops until that
 * name no longer occurs, while GetValueForVarType maps a name to its value text. The values arrive
 * as parameters, and the helpers at the end only build prefixes for Trace log lines.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Diagnostics;

namespace Eldalix.EverestAPI
{
    public static class DynamicPrinting
    {
        #region Fields

        private static string dirslash = "/";
        #endregion


        /// <summary>
        /// Works on the two-character text sequences, so a template typed as A\r\nB becomes A, CR,
        /// LF, B; a null input throws NullReferenceException.
        /// </summary>
        public static string UpdateReturnNewLine(string printstring)
        {
            //replace \r and \n with an actual new lines
            printstring = printstring.Replace("\\r", "\r");
            printstring = printstring.Replace("\\n", "\n");

            return printstring;
        }

        /// <summary>
        /// Each name is tested against an upper-cased copy of the string and, when present, handed
        /// to ReplaceVariable; ${...} tokens with no matching name are left as they are. No name is
        /// a prefix of another, so each token is claimed by one check only.
        /// </summary>
        public static string UpdateDynamicVariables(string printstring, int currentdocid, long printareasequencebase, long printareasequenceincrement, long printareasequencenumber, DateTime currentdatetime)
        {
            // Names are matched without the closing brace, so this test finds both
            // ${CURRENTDATETIME} and ${CURRENTDATETIME;PADLEFT(25,*)}.
            if (printstring.ToUpper().Contains("${CURRENTDATETIME"))
            {
                //get the ${CURRENTDATETIME position
                printstring = ReplaceVariable("${CURRENTDATETIME", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${DAY"))
            {
                //get the ${DAY position
                printstring = ReplaceVariable("${DAY", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${DOCID"))
            {
                //get the ${DOCID position
                printstring = ReplaceVariable("${DOCID", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${HOUR"))
            {
                //get the ${HOUR position
                printstring = ReplaceVariable("${HOUR", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${MILLISECOND"))
            {
                //get the ${MILLISECOND position
                printstring = ReplaceVariable("${MILLISECOND", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${MINUTE"))
            {
                //get the ${MINUTE position
                printstring = ReplaceVariable("${MINUTE", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${MONTH"))
            {
                //get the ${MONTH position
                printstring = ReplaceVariable("${MONTH", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${SECOND"))
            {
                //get the ${SECOND position
                printstring = ReplaceVariable("${SECOND", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            // The three sequence values are inserted as passed in; nothing here advances the
            // sequence number between calls.
            if (printstring.ToUpper().Contains("${SEQUENCEBASE"))
            {
                //get the ${SEQUENCEBASE position
                printstring = ReplaceVariable("${SEQUENCEBASE", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${SEQUENCEINCREMENT"))
            {
                //get the ${SEQUENCEINCREMENT position
                printstring = ReplaceVariable("${SEQUENCEINCREMENT", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${SEQUENCENUMBER"))
            {
                //get the ${SEQUENCENUMBER position
                printstring = ReplaceVariable("${SEQUENCENUMBER", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }
            if (printstring.ToUpper().Contains("${YEAR"))
            {
                //get the ${YEAR position
                printstring = ReplaceVariable("${YEAR", printstring, currentdocid, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentdatetime);
            }

            return printstring;
        }

        /// <summary>
        /// Takes the first occurrence of the name, cuts the token text up to the next }, computes
        /// its value, padded if options ask for it, and replaces every identical token text at
        /// once, then searches again from the start. Example: with day 5, ${DAY;PADLEFT(2,0)}
        /// splits into ${DAY and PADLEFT(2,0)}, the option gives width 2 and pad character 0, and
        /// the token becomes 05.
        /// </summary>
        private static string ReplaceVariable(string currentvar, string printstring, int currentdocid, long printareasequencebase, long printareasequenceincrement, long printareasequencenumber, DateTime currentdatetime)
        {
            //search for the specified string in the print string
            int startindex = printstring.IndexOf(currentvar, 0);
            if (startindex == -1) return printstring;
            do
            {
                //search for the closing brace in the print string
                int endindex = printstring.IndexOf("}", startindex);
                // Without a closing brace the token stays in the string as typed and the loop
                // ends.
                if (endindex == -1) break;

                //get the current variable length
                string currentvarlength = printstring.Substring(startindex, (endindex - startindex) + 1);

                //split the pad left and other options
                string[] prntoptions = currentvarlength.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                // The token text runs from ${ to } inclusive; splitting it on ; gives the name
                // first and each option after it, with the closing brace still attached to the
                // last piece.
                bool needstopaddleft = false;
                bool needstopaddright = false;

                // With no options the value is looked up for currentvar itself, so any extra text
                // before the brace is dropped: ${DAY} and ${DAYX} both become the day number.
                if (prntoptions.Length == 1)
                {
                    //just get the current variable
                    string value = GetValueForVarType(currentvar, currentdocid, currentdatetime, printareasequencebase, printareasequenceincrement, printareasequencenumber, currentvar);

                    //replace the entire text with the replace text
                    printstring = printstring.Replace(currentvarlength, value);
                }
                else if (prntoptions.Length >= 2)
                {
                    for (int i = 1; i < prntoptions.Length; i++)
                    {
                        if (prntoptions[i].Contains("PADLEFT"))
                        {
                            needstopaddleft = true;
                        }
                        else if (prntoptions[i].Contains("PADLEFT"))
                        {
                            needstopaddright = true;
                        }
                    }
                }

                // With options present, the value is looked up from the first split piece instead
                // of currentvar, and only PADLEFT( and PADRIGHT( options take effect; other option
                // text is ignored.
                if (prntoptions.Length > 1)
                {
                    int padleftamt = 0;
                    string padleftchar = "";
                    int padrightamt = 0;
                    string padrightchar = "";

                    for (int i = 1; i < prntoptions.Length; i++)
                    {
                        if (prntoptions[i].Contains("PADLEFT("))
                        {
                            needstopaddleft = true;
                            //get the PadLeft position
                            int startpositionpadleft = currentvarlength.IndexOf("PADLEFT(");
                            int endpositionpadleft = currentvarlength.IndexOf(")", startpositionpadleft);
                            string padleftsubstring = currentvarlength.Substring(startpositionpadleft, endpositionpadleft - startpositionpadleft + 1);
                            // PADLEFT(4,*) yields the parts 4 and *; the part after the comma is
                            // not trimmed, so PADLEFT(4, 0) pads with a space, the first character
                            // of " 0".
                            string[] paddingOptions = padleftsubstring.Replace("PADLEFT(", "").Replace(")", "").Split(new string[] { "," }, StringSplitOptions.None);
                            if (paddingOptions.Length == 2)
                            {
                                // int.Parse throws FormatException on a non-numeric width, and
                                // nothing in this class catches it, so the exception reaches the
                                // caller of UpdateDynamicVariables.
                                padleftamt = int.Parse(paddingOptions[0]);
                                padleftchar = paddingOptions[1];
                            }
                        }
                        else if (prntoptions[i].Contains("PADRIGHT("))
                        {
                            // Parsed the same way as the left option, from the first PADRIGHT( in
                            // the token.
                            needstopaddright = true;
                            int startpositionpadright = currentvarlength.IndexOf("PADRIGHT(");
                            int endpositionpadright = currentvarlength.IndexOf(")", startpositionpadright);
                            string padrightsubstring = currentvarlength.Substring(startpositionpadright, endpositionpadright - startpositionpadright + 1);
                            string[] padrightOptions = padrightsubstring.Replace("PADRIGHT(", "").Replace(")", "").Split(new string[] { "," }, StringSplitOptions.None);
                            if (padrightOptions.Length == 2)
                            {
                                padrightamt = int.Parse(padrightOptions[0]);
                                padrightchar = padrightOptions[1];
                            }
                        }
                    }

                    // The text before the first ;, such as ${DAY, which is the form the switch
                    // cases expect.
                    string value = prntoptions[0];
                    value = GetValueForVarType(value, currentdocid, currentdatetime, printareasequencebase, printareasequenceincrement, printareasequencenumber, value);

                    // Left padding runs before right padding, so with both options the right width
                    // is measured against the already padded value. PadLeft leaves a value that is
                    // already wide enough unchanged: width 2 turns 5 into 05 but leaves 12 as 12,
                    // and a negative width throws ArgumentOutOfRangeException.
                    if (needstopaddleft)
                    {
                        value = value.PadLeft(padleftamt, padleftchar.ToCharArray()[0]);
                    }
                    if (needstopaddright)
                    {
                        value = value.PadRight(padrightamt, padrightchar.ToCharArray()[0]);
                    }

                    printstring = printstring.Replace(currentvarlength, value);
                }

                // The search restarts at the beginning because the replacement has shifted the
                // positions in the string.
                startindex = printstring.IndexOf(currentvar, 0);

            } while (startindex != -1);

            return printstring;
        }

        /// <summary>
        /// Maps an exact name, given without its closing brace, to text. Using prnttxt as both the
        /// search text and the string searched swaps the whole string for the value, so the result
        /// is just the value; an unmatched name comes back unchanged. Numbers have no padding, so
        /// hour 7 gives 7, and CURRENTDATETIME uses DateTime.ToString, which follows the current
        /// culture.
        /// </summary>
        private static string GetValueForVarType(string vartype, int internaldocid, DateTime now, long printareasequencebase, long printareasequenceincrement, long printareasequencenumber, string prnttxt)
        {
            // Entry and exit are traced at Info level on every call, which is once for each token
            // replaced.
            Trace.WriteLine(BuildLogLineEntry((int)LogSeverity.Info, MethodInfo.GetCurrentMethod().Name) + "Entered method.");

            try
            {
                switch (vartype)
                {
                    case "${CURRENTDATETIME":
                        prnttxt = prnttxt.Replace(prnttxt, now.ToString());
                        break;
                    case "${DAY":
                        prnttxt = prnttxt.Replace(prnttxt, now.Day.ToString());
                        break;
                    case "${DOCID":
                        prnttxt = prnttxt.Replace(prnttxt, internaldocid.ToString());
                        break;
                    case "${HOUR":
                        prnttxt = prnttxt.Replace(prnttxt, now.Hour.ToString());
                        break;
                    case "${MILLISECOND":
                        prnttxt = prnttxt.Replace(prnttxt, now.Millisecond.ToString());
                        break;
                    case "${MINUTE":
                        prnttxt = prnttxt.Replace(prnttxt, now.Minute.ToString());
                        break;
                    case "${MONTH":
                        prnttxt = prnttxt.Replace(prnttxt, now.Month.ToString());
                        break;
                    case "${SECOND":
                        prnttxt = prnttxt.Replace(prnttxt, now.Second.ToString());
                        break;
                    case "${SEQUENCEBASE":
                        prnttxt = prnttxt.Replace(prnttxt, printareasequencebase.ToString());
                        break;
                    case "${SEQUENCEINCREMENT":
                        prnttxt = prnttxt.Replace(prnttxt, printareasequenceincrement.ToString());
                        break;
                    case "${SEQUENCENUMBER":
                        prnttxt = prnttxt.Replace(prnttxt, printareasequencenumber.ToString());
                        break;
                    case "${YEAR":
                        prnttxt = prnttxt.Replace(prnttxt, now.Year.ToString());
                        break;
                }
            }
            catch (Exception ex)
            {
                // After logging, prnttxt is returned as it stood, which is the name passed in, not
                // a value.
                Trace.WriteLine(BuildLogLineEntry((int)LogSeverity.Error, MethodInfo.GetCurrentMethod().Name) + "An error occurred retrieving current value for print variable type. Print variable type: " + vartype + ". Exception: " + ex.Message + ", Stack Trace: " + ex.StackTrace);
            }

            Trace.WriteLine(BuildLogLineEntry((int)LogSeverity.Info, MethodInfo.GetCurrentMethod().Name) + "Exiting method.");

            return prnttxt;
        }


        #region Clone these functions for every class file.  Custom Helper Functions
        /// <summary>
        /// Retrieve the current ManagedThreadId
        /// </summary>
        /// <returns>Return current ManagedThreadId if available</returns>
        public static int GetCurrentThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Builds the prefix that starts each Trace message in this class: timestamp, assembly
        /// name, class name, process id, thread id, whether the thread is pooled, the method name
        /// and a severity label, separated by &gt;&gt;&gt;. Any severity other than the four
        /// LogSeverity values handled gives UNKN.
        /// </summary>
        private static string BuildLogLineEntry(int entrytype, string functionname)
        {
            string msglevel = "";
            switch (entrytype)
            {
                case (int)LogSeverity.Info:
                    {
                        msglevel = "INFO";
                        break;
                    }
                case (int)LogSeverity.Warning:
                    {
                        msglevel = "WARN";
                        break;
                    }
                case (int)LogSeverity.Error:
                    {
                        msglevel = "ERR";
                        break;
                    }
                case (int)LogSeverity.Fatal:
                    {
                        msglevel = "FATAL";
                        break;
                    }
                default:
                    {
                        msglevel = "UNKN";
                        break;
                    }
            }

            // The class name is written as fixed text, so a copy of this helper placed in another
            // class has to change it.
            return GetCurrentDateTimeStamp() + ">>>" + Assembly.GetExecutingAssembly().GetName().Name + ">>>" + "Class: DynamicPrinting" + ">>>" + "ProcessID: " + Process.GetCurrentProcess().Id.ToString() + ">>>" + "ThreadID: " + GetCurrentThreadId().ToString() + ">>>" + ">>>" + "Pooled: " + Thread.CurrentThread.IsThreadPoolThread.ToString() + ">>>" + functionname + ">>>" + msglevel + " - ";
        }

        private static string GetCurrentDateTimeStamp()
        {
            DateTime now = DateTime.Now;
            return now.Year.ToString() + "/" + now.Month.ToString() + "/" + now.Day.ToString() + " " + now.Hour.ToString().PadLeft(2, '0') + "." + now.Minute.ToString().PadLeft(2, '0') + "." + now.Second.ToString().PadLeft(2, '0') + "." + now.Millisecond.ToString().PadLeft(3, '0');
        }
        #endregion
    }
}
