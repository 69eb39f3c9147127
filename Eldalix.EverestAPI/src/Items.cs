/*
 * Tracks which kinds of data one scanned document needs and which have arrived. Four need flags
 * are set at construction and can be changed later. Callers set the matching has flags as MICR,
 * images, snippets and OCR results come in, and fill in the code line, id, length, type and up to
 * ten snippet OCR strings. IsComplete compares each pair and reports true only when every needed
 * kind has arrived. Each check writes a Trace line whose header comes from BuildLogLineEntry and
 * GetCurrentDateTimeStamp.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Eldalix.EverestAPI
{
    public class Items
    {
        /// <summary>
        /// Severity codes passed to BuildLogLineEntry, each mapped to a text tag there; any other
        /// value is logged as UNKN.
        /// </summary>
        private const int LogEntryInformation = 0;
        private const int LogEntryWarning = 10;
        private const int LogEntryError = 20;
        private const int LogEntryCritical = 40;

        /// <summary>
        /// Each needs/has pair below is checked by IsComplete, and a has flag matters only when its
        /// needs flag is true.
        /// </summary>
        private bool needsmicr;
        private bool hasmicr;

        private bool needsimages;
        private bool hasimages;

        private bool needssnippets;
        private bool hassnippets;

        private bool needsocr;
        private bool hasocr;

        private string micrcodeline;

        private int documentid;
        private int documentlength;
        private Eldalix.VisionAPI.DocumentType doctype;


        /// <summary>
        /// OCR text for snippets 1 to 10 starts as an empty string rather than null, so a read
        /// before any set returns an empty string.
        /// </summary>
        private string s1ocrreadresult =  "";
        private string s2ocrreadresult =  "";
        private string s3ocrreadresult =  "";
        private string s4ocrreadresult =  "";
        private string s5ocrreadresult =  "";
        private string s6ocrreadresult =  "";
        private string s7ocrreadresult =  "";
        private string s8ocrreadresult =  "";
        private string s9ocrreadresult =  "";
        private string s10ocrreadresult = "";

        /// <summary>
        /// The has flags are not set here and start false, so a new item counts as complete only if
        /// none of the four kinds is needed.
        /// </summary>
        public Items(bool micrneeded, bool imagesneeded, bool snippetsneeded, bool ocrneeded)
        {
            this.needsmicr = micrneeded;
            this.needsimages = imagesneeded;
            this.needssnippets = snippetsneeded;
            this.needsocr = ocrneeded;
        }

        #region Properties
        public bool NeedsMicr
        {
            get { return needsmicr; }
            set { needsmicr = value; }
        }

        public bool HasMicr
        {
            get { return hasmicr; }
            set { hasmicr = value; }
        }

        public bool NeedsImages
        {
            get { return needsimages; }
            set { needsimages = value; }
        }

        public bool HasImages
        {
            get { return hasimages; }
            set { hasimages = value; }
        }

        public bool NeedsSnippets
        {
            get { return needssnippets; }
            set { needssnippets = value; }
        }

        public bool HasSnippets
        {
            get { return hassnippets; }
            set { hassnippets = value; }
        }

        public bool NeedsOcr
        {
            get { return needsocr; }
            set { needsocr = value; }
        }

        public bool HasOcr
        {
            get { return hasocr; }
            set { hasocr = value; }
        }

        public string MicrCodeline
        {
            get { return micrcodeline; }
            set { micrcodeline = value; }
        }

        public int DocumentID
        {
            get { return documentid; }
            set { documentid = value; }
        }

        public int DocumentLength
        {
            get { return documentlength; }
            set { documentlength = value; }
        }

        public Eldalix.VisionAPI.DocumentType DocType
        {
            get { return doctype; }
            set { doctype = value; }
        }

        /// <summary>
        /// Checks MICR, images, snippets and OCR in that order and returns false at the first
        /// needed kind that is still missing. For example, needing MICR and images with only
        /// HasMicr set returns false; once HasImages is also set it returns true.
        /// </summary>
        public bool IsComplete
        {
            get 
            {
                // Writes every flag on each read, so repeated polling adds one trace line per
                // call; inside a getter GetCurrentMethod().Name yields get_IsComplete.
                Trace.WriteLine(
                    BuildLogLineEntry(LogEntryInformation, MethodBase.GetCurrentMethod().Name) +
                    "Needs MICR: " + this.needsmicr.ToString() + ", HasMICR: " + this.hasmicr.ToString() +
                    "::Needs Images: " + this.needsimages.ToString() + ", HasImages: " + this.hasimages.ToString() +
                    "::Needs Snippets: " + this.needssnippets.ToString() + ", Has Snippets: " + this.hassnippets.ToString() +
                    "::Needs OCR: " + this.needsocr.ToString() + ", HasOCR: " + this.hasocr.ToString());
                if (needsmicr && !hasmicr)
                {
                    return false;
                }
                
                if (needsimages && !hasimages)
                {
                    return false;
                }
                
                if (needssnippets && !hassnippets)
                {
                    return false;
                }
                
                if (needsocr && !hasocr)
                {
                    return false;
                }
                return true; 
           }
        }

        public string S1OCRReadResult
        {
            get { return s1ocrreadresult; }
            set { s1ocrreadresult = value; }
        }
      
        public string S2OCRReadResult
        {
            get { return s2ocrreadresult; }
            set { s2ocrreadresult = value; }
        }
      
        public string S3OCRReadResult
        {
            get { return s3ocrreadresult; }
            set { s3ocrreadresult = value; }
        }
        
        public string S4OCRReadResult
        {
            get { return s4ocrreadresult; }
            set { s4ocrreadresult = value; }
        }

        public string S5OCRReadResult
        {
            get { return s5ocrreadresult; }
            set { s5ocrreadresult = value; }
        }

        public string S6OCRReadResult
        {
            get { return s6ocrreadresult; }
            set { s6ocrreadresult = value; }
        }

        public string S7OCRReadResult
        {
            get { return s7ocrreadresult; }
            set { s7ocrreadresult = value; }
        }

        public string S8OCRReadResult
        {
            get { return s8ocrreadresult; }
            set { s8ocrreadresult = value; }
        }

        public string S9OCRReadResult
        {
            get { return s9ocrreadresult; }
            set { s9ocrreadresult = value; }
        }
        public string S10OCRReadResult
        {
            get { return s10ocrreadresult; }
            set { s10ocrreadresult = value; }
        }
        
        #endregion

       /// <summary>
       /// Return the unique thread id
       /// </summary>
        public int GetCurrentThreadId()
        {
            // This is the runtime's managed thread id, which differs from the operating system
            // thread id.
            return Thread.CurrentThread.ManagedThreadId;
        }

       /// <summary>
       /// Build the header for log entries
       /// </summary>
        private string BuildLogLineEntry(int entrytype, string functionname)
        {
            string entrytypestring = "";

            // Turns the numeric severity into its tag, so 20 gives ERR and an unlisted value such
            // as 5 gives UNKN.
            switch (entrytype)
            { 
                case LogEntryInformation:
                    entrytypestring = "INFO";
                    break;
                case LogEntryWarning:
                    entrytypestring = "WARN";
                    break;
                case LogEntryError:
                    entrytypestring = "ERR";
                    break;
                case LogEntryCritical:
                    entrytypestring = "FATAL";
                    break;
                default:
                    entrytypestring = "UNKN";
                    break;
            }

            // Builds the header as stamp>>>assembly>>>ProcessID: n>>>ThreadID: n>>>>>>Pooled: True
            // or False>>>function>>>TAG followed by " - ". The caller appends its message right
            // after the dash.
            return GetCurrentDateTimeStamp()
                + ">>>" + Assembly.GetExecutingAssembly().GetName().Name
                + ">>>ProcessID: " + Process.GetCurrentProcess().Id.ToString()
                + ">>>ThreadID: " + GetCurrentThreadId()
                + ">>>>>>Pooled: " + Thread.CurrentThread.IsThreadPoolThread.ToString()
                + ">>>" + functionname
                + ">>>" + entrytypestring + " - ";
        }


        /// <summary>
        /// Return the current date time stamp.
        /// </summary>
        private string GetCurrentDateTimeStamp()
        {
            // Uses local time, so entries written across a clock or daylight change can appear out
            // of order.
            DateTime currenttime = DateTime.Now;
            return currenttime.Year.ToString() + "/"
                + currenttime.Month.ToString() + "/"
                + currenttime.Day.ToString() + " "
                + currenttime.Hour.ToString().PadLeft(2, '0') + "."
                + currenttime.Minute.ToString().PadLeft(2, '0') + "."
                + currenttime.Second.ToString().PadLeft(2, '0') + "."
                + currenttime.Millisecond.ToString().PadLeft(3, '0');
        }

    }
}
