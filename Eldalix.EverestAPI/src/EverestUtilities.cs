/*
 * Declares a one-method observer contract that hands a client command string to whatever
 * implements it, plus a static class of string constants that each hold the opening of a "${NAME"
 * print placeholder token.
 */
using System;

namespace Eldalix.EverestAPI
{
    #region IObserver
    public interface IObserver
    {
        void NotifyServer(string clientcommand);
    }
    #endregion

    #region Print Variables
    public static class PrintVariables
    {
        /// <summary>
        /// Each constant holds only a dollar sign, an opening brace and an upper-case name, with no
        /// closing brace.
        /// </summary>
        public const string DocId = "${DOCID";
        public const string CurrentDateTime = "${CURRENTDATETIME";
        public const string SequenceBase = "${SEQUENCEBASE";
        public const string SequenceIncrement = "${SEQUENCEINCREMENT";
        public const string SequenceNumber = "${SEQUENCENUMBER";
        public const string PadLeft = "${PADLEFT";
        public const string PadRight = "${PADRIGHT";
        public const string Month = "${MONTH";
        public const string Day = "${DAY";
        public const string Year = "${YEAR";
        public const string Hour = "${HOUR";
        public const string Minute = "${MINUTE";
        public const string Second = "${SECOND";
        public const string Millisecond = "${MILLISECOND";
    }
    #endregion
}
