/*
 * Shared constants and small enums for the engine. They hold the upper-case element names that
 * configuration parsing compares against, and the numeric severity scheme 0, 10, 20 and 40 that
 * BuildLogLineEntry turns into INFO, WARN, ERR and FATAL. Other enums name document kinds, check
 * kinds and result codes, with ERROR-like members reusing the value 20.
 */
namespace Eldalix.EverestAPI
{
    /// <summary>
    /// The element names that the configuration parsers switch on (upper case, as compared).
    /// </summary>
    public static class EverestXMLProperties
    {
        /// <summary>
        /// These are const, so their text is copied into every assembly that uses them; changing a
        /// value needs those assemblies rebuilt. Being const also lets them serve as case labels in
        /// a switch.
        /// </summary>
        public const string CHECKS = "CHECKS";
        public const string COLORDEPTH = "COLORDEPTH";
        public const string DEFAULTPOCKET = "DEFAULTPOCKET";
        public const string ENABLED = "ENABLED";
        public const string EXCEPTION = "EXCEPTION";
        public const string EXCEPTIONPOCKET = "EXCEPTIONPOCKET";
        public const string FEEDINGMODE = "FEEDINGMODE";
        public const string FONT = "FONT";
        public const string FONTBOLD = "FONTBOLD";
        public const string FONTFAMILY = "FONTFAMILY";
        public const string FONTITALIC = "FONTITALIC";
        public const string FONTSIZE = "FONTSIZE";
        public const string FONTUNDERLINE = "FONTUNDERLINE";
        public const string FORMAT = "FORMAT";
        public const string FRANKINGENABLED = "FRANKINGENABLED";
        public const string FRANKINGFRONTIMAGE1 = "FRANKINGFRONTIMAGE1";
        public const string FRANKINGFRONTIMAGE2 = "FRANKINGFRONTIMAGE2";
        public const string FRANKINGSTARTPOSITION = "FRANKINGSTARTPOSITION";
        public const string FRANKINGTRAILINGEDGE = "FRANKINGTRAILINGEDGE";
        public const string FRONTIMAGE1 = "FRONTIMAGE1";
        public const string FRONTIMAGE2 = "FRONTIMAGE2";
        public const string FULLPAGE = "FULLPAGE";
        public const string HANDDROPDELAY = "HANDDROPDELAY";
        public const string MICR = "MICR";
        public const string OCRREADENGINE = "OCRREADENGINE";
        public const string OCRREADTHRESHOLD = "OCRREADTHRESHOLD";
        public const string ONEDOCMODE = "ONEDOCMODE";
        public const string PAGING = "PAGING";
        public const string PRINTAREA1 = "PRINTAREA1";
        public const string PRINTAREA2 = "PRINTAREA2";
        public const string PRINTAREA3 = "PRINTAREA3";
        public const string PRINTAREA4 = "PRINTAREA4";
        public const string PRINTFONT = "PRINTFONT";
        public const string PRINTIMAGE = "PRINTIMAGE";
        public const string PRINTIMAGEPOSITION = "PRINTIMAGEPOSITION";
        public const string PRINTINGENABLED = "PRINTINGENABLED";
        public const string PRINTSTRING = "PRINTSTRING";
        public const string PRINTTEXT = "PRINTTEXT";
        public const string PRINTTYPE = "PRINTTYPE";
        public const string REARIMAGE1 = "REARIMAGE1";
        public const string REARIMAGE2 = "REARIMAGE2";
        public const string REJECTSYMBOL = "REJECTSYMBOL";
        public const string RESOLUTION = "RESOLUTION";
        public const string RIGID = "RIGID";
        public const string SEQUENCEBASE = "SEQUENCEBASE";
        public const string SEQUENCEINCREMENT = "SEQUENCEINCREMENT";
        public const string SNIPPET1 = "SNIPPET1";
        public const string SNIPPET10 = "SNIPPET10";
        public const string SNIPPET2 = "SNIPPET2";
        public const string SNIPPET3 = "SNIPPET3";
        public const string SNIPPET4 = "SNIPPET4";
        public const string SNIPPET5 = "SNIPPET5";
        public const string SNIPPET6 = "SNIPPET6";
        public const string SNIPPET7 = "SNIPPET7";
        public const string SNIPPET8 = "SNIPPET8";
        public const string SNIPPET9 = "SNIPPET9";
        public const string SPACES = "SPACES";
        public const string THRESHOLD = "THRESHOLD";
        public const string USEADVANCEDOPTIONS = "USEADVANCEDOPTIONS";
        public const string USEEXCEPTIONPOCKETING = "USEEXCEPTIONPOCKETING";
    }

    /// <summary>
    /// Trace severities handed to BuildLogLineEntry: 0 INFO, 10 WARN, 20 ERR, 40 FATAL.
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// INFO and DEBUG share 0, so a DEBUG entry is printed with the INFO tag and cannot be told
        /// apart from INFO by value.
        /// </summary>
        INFO = 0,
        DEBUG = 0,
        WARN = 10,
        ERROR = 20,
        CRITICAL = 40
    }

    /// <summary>
    /// The same numbers as LogType under other names, so a cast between the two keeps the meaning:
    /// for example, Warning (10) and WARN (10).
    /// </summary>
    public enum LogSeverity
    {
        Info = 0,
        Warning = 10,
        Error = 20,
        Fatal = 40
    }

    public enum MessageType
    {
        /// <summary>
        /// The same 20 as LogType.ERROR and EVERESTRESULTS.EV_ERROR, so all three give the ERR tag.
        /// </summary>
        ERROR = 20
    }

    public enum EVERESTRESULTS
    {
        /// <summary>
        /// 0 for success and 20 for error, matching the log severities INFO and ERR.
        /// </summary>
        EV_RESULT_OK = 0,
        EV_ERROR = 20
    }

    public static class Level
    {
        /// <summary>
        /// Equal to LogType.DEBUG and LogType.INFO, so it also prints as INFO.
        /// </summary>
        public const int Debug = 0;
    }

    public enum DocumentTypes
    {
        /// <summary>
        /// Implicit values 0, 1, 2: an unassigned DocumentTypes field is CHECK.
        /// </summary>
        CHECK,
        NONCHECK,
        NONCHECK_NOPROCESSING
    }

    public enum CheckType
    {
        /// <summary>
        /// Normal is 0 and thus the default; Rigid and FullPage match the separate rigid and
        /// full-page need flags kept by the engine.
        /// </summary>
        Normal,
        Rigid,
        FullPage
    }

    public enum TaskScanDest
    {
        TASK_SCAN_DEST_CUO
    }

    /// <summary>
    /// Printer types as DeviceInformation.PrinterType reports them.
    /// </summary>
    public static class PrinterTypes
    {
        /// <summary>
        /// The same 0 as Devices.VN_NONE, so a value of 0 in DeviceInformation.PrinterType means
        /// both an unknown type and no printer.
        /// </summary>
        public const int ptUnknown = 0;
    }
}
