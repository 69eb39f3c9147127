/*
 * Holds the five characters that MicrParse treats as the account, routing, amount, dash and reject
 * symbols, each readable and settable.
 */
namespace Eldalix.Utilities.MICR
{
    public class MicrSymbols
    {

        public MicrSymbols()
        {

        }


        /// <summary>
        /// These defaults are used whenever MicrParse gets no symbols. If two symbols share a
        /// character, MicrParse's index searches find the same positions for both.
        /// </summary>
        private char accountsymbol = '<';
        private char routingsymbol = ':';
        private char amountsymbol = ';';
        private char dashsymbol = '=';
        private char rejectsymbol = '?';


        public char AccountSymbol
        {
            get { return this.accountsymbol; }
            set { this.accountsymbol = value; }
        }

        public char RoutingSymbol
        {
            get { return this.routingsymbol; }
            set { this.routingsymbol = value; }
        }

        public char AmountSymbol
        {
            get { return this.amountsymbol; }
            set { this.amountsymbol = value; }
        }

        public char DashSymbol
        {
            get { return this.dashsymbol; }
            set { this.dashsymbol = value; }
        }

        public char RejectSymbol
        {
            get { return this.rejectsymbol; }
            set { this.rejectsymbol = value; }
        }
        
        
    }
}
