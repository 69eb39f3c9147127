/*
 * Splits a typed-out MICR code line into its fields by finding delimiter characters and taking the
 * text between them, then exposes each piece through a read-only property. The key is checked once
 * in the constructor, and an optional MicrSymbols instance names the delimiter characters. Each
 * call to ParseMICRLine or ParseMICRLineCMC7 overwrites the field state that the properties read,
 * so results describe only the latest call. Each field is cut in its own try block, so a missing
 * or misplaced delimiter empties that field without stopping the parse. When the key did not
 * match, all seven text fields are set to "Key Invalid" instead.
 */
using System;

namespace Eldalix.Utilities.MICR
{
    public class MicrParse
    {
        /// <summary>
        /// The fields below hold the pieces of the last parsed line and start empty, so the
        /// properties return "" before any parse.
        /// </summary>
        private string auxonsfield = "";
        private string epcfield = "";
        private string routingfield = "";
        private string accountfield = "";
        private string onusfield = "";
        private string amountfield = "";

        /// <summary>
        /// On-us text between the last routing symbol and the amount symbol, with account symbols
        /// turned into '/', kept whole before it is split into Account and OnUS.
        /// </summary>
        private string fullonusfield = "";

        /// <summary>
        /// The second constructor replaces this with the caller's instance by reference, so
        /// changing that object's properties later changes how later lines are parsed.
        /// </summary>
        private MicrSymbols symbols = new MicrSymbols();
        private bool trimamountzeros = true;
        /// <summary>
        /// Set when ParseMICRLine finds no amount symbol or cannot cut the amount; cleared at the
        /// start of each parse with a valid key.
        /// </summary>
        private bool amountrejected = false;
        /// <summary>
        /// Decided once in the constructor; both parse methods check it before touching the line.
        /// </summary>
        private bool keyValid = false;
        
       

        public string AuxOnUs
        {
            get { return this.auxonsfield;  } 
        }

        public string EPC
        {
            get { return this.epcfield; }
        }

        public string Routing
        {
            get { return this.routingfield; }
        }

        public string Account
        {
            get { return this.accountfield; }
        }

        public string OnUS
        {
            get { return this.onusfield; }
        }

        /// <summary>
        /// Account symbols appear here as '/', for example "1234567/890".
        /// </summary>
        public string FullOnUs
        {
            get { return this.fullonusfield; }
        }

        public string AmountField
        {
            get { return this.amountfield; }
        }

        public bool TrimAccountZeros
        {
            set { this.trimamountzeros = value; }
            get { return this.trimamountzeros; }
        }


        /// <summary>
        /// Keeps its previous value when the key is invalid, because only the valid-key path resets
        /// it.
        /// </summary>
        public bool AmountRejected
        {
            get { return this.amountrejected; }
        }


     
        

        /// <summary>
        /// Uses the default MicrSymbols. The key is upper-cased before the comparison, so letter
        /// case does not matter; a null key throws NullReferenceException.
        /// </summary>
        public MicrParse(string key)
        {
            trimamountzeros = true;
            if (key.ToUpper() == "LICENSE-KEY-PLACEHOLDER")
                keyValid = true;
            else
                keyValid = false;
        }

        /// <summary>
        /// symbolsin must not be null, because every parse with a valid key reads its properties.
        /// </summary>
        public MicrParse(string key, MicrSymbols symbolsin)
        {
            symbols = symbolsin;
            trimamountzeros = true;
            if (key.ToUpper() == "LICENSE-KEY-PLACEHOLDER")
                keyValid = true;
            else
                keyValid = false;
        }


        /// <summary>
        /// Traced with default symbols, "&lt;123&lt;456:021000021:1234567&lt;890;0000012500;" gives
        /// AuxOnUs "123", EPC "456", Routing "021000021", FullOnUs "1234567/890", Account
        /// "1234567", OnUS "890" and AmountField "12500". A null line throws at the first Replace,
        /// which is outside every try block.
        /// </summary>
        public void ParseMICRLine(string micrcodeline)
        {

            if (keyValid)
            {

                // Spaces go first, so every index below refers to the compacted line.
                micrcodeline = micrcodeline.Replace(" ", "");
                micrcodeline = micrcodeline.Replace(symbols.DashSymbol.ToString(), "-");
               
                auxonsfield = "";
                epcfield = "";
                routingfield = "";
                accountfield = "";
                onusfield = "";
                amountfield = "";
                amountrejected = false;

               try
                {
                    // Aux on-us exists only when an account symbol comes before the first routing
                    // symbol; it is the text between the first two account symbols.
                    int s1 = micrcodeline.IndexOf(symbols.AccountSymbol.ToString());        
                    int s2 = micrcodeline.IndexOf(symbols.RoutingSymbol.ToString());     
                    if (s1 < s2)
                    {
                        int s3 = micrcodeline.IndexOf(symbols.AccountSymbol.ToString(), s1 + 1);
                        // With no account symbol, s1 and s3 are both -1, the length works out to
                        // -1, Substring throws and the catch leaves the field empty.
                        auxonsfield = micrcodeline.Substring(s1 + 1, s3 - s1 - 1);
                    }
                }
               catch
               {
                   auxonsfield = "";
               }

               try
               {
                   int s1 = micrcodeline.IndexOf(symbols.AccountSymbol.ToString());
                   int s2 = micrcodeline.IndexOf(symbols.RoutingSymbol.ToString());
                   
                   if (s1 < s2)
                   {
                       int s3 = micrcodeline.IndexOf(symbols.AccountSymbol.ToString(), s1 + 1);
                       // EPC is the text between the second account symbol and the first routing
                       // symbol; with no account symbol at all, s3 is -1 and this takes everything
                       // before the routing symbol.
                       epcfield = micrcodeline.Substring(s3 + 1, s2 - s3 - 1);
                   }
                   else
                   {
                       // Reached when the first account symbol follows the first routing symbol,
                       // or when neither exists; with no routing symbol s2 is -1 and Substring
                       // throws.
                       epcfield = micrcodeline.Substring(0, s2);
                   }
               }
               catch
               {
                   epcfield = "";
               }

               try
               {
                   int p1 = micrcodeline.IndexOf(symbols.RoutingSymbol.ToString());
                   int p2 = micrcodeline.LastIndexOf(symbols.RoutingSymbol.ToString());
                   // Routing is the text between the first and last routing symbols; with only one
                   // or none, the length is -1 and the catch empties it.
                   routingfield = micrcodeline.Substring(p1 + 1, p2 - p1 - 1);
               }
               catch
               {
                   routingfield = "";
               }

                try
               {
                   fullonusfield = "";
                   // On-us starts after the last routing symbol, or at index 0 when there is none,
                   // and ends at the first amount symbol or at the end of the line.
                   int a1 = micrcodeline.LastIndexOf(symbols.RoutingSymbol.ToString());
                   int a2 = micrcodeline.IndexOf(symbols.AmountSymbol.ToString());  
                   
                   if (a2 != -1)
                   {
                       fullonusfield = micrcodeline.Substring(a1 + 1, a2 - a1 - 1);
                       fullonusfield = fullonusfield.Replace(symbols.AccountSymbol.ToString(), "/");
                   }
                   else
                   {
                       fullonusfield = micrcodeline.Substring(a1 + 1, micrcodeline.Length - a1 - 1);
                       fullonusfield = fullonusfield.Replace(symbols.AccountSymbol.ToString(), "/");
                   }

                  
                   // The last '/' splits account from on-us, so "12<34<56" gives Account "12/34"
                   // and OnUS "56"; with no '/' both stay empty.
                   int a3 = fullonusfield.LastIndexOf("/");
                   if (a3 != -1)
                   {
                       accountfield = fullonusfield.Substring(0, a3);
                       onusfield = fullonusfield.Substring(a3 + 1, fullonusfield.Length - a3 - 1);
                   }
               }
                catch
               {
                   accountfield = "";
                   onusfield = "";
               }

               try
               {
                   // Takes everything after the first amount symbol, removes any further amount
                   // symbols and strips leading zeros, so an all-zero amount becomes "" while
                   // AmountRejected stays false.
                   int a1 = micrcodeline.IndexOf(symbols.AmountSymbol.ToString());
                   if (a1 != -1)
                   {
                       amountfield = micrcodeline.Substring(a1 + 1, micrcodeline.Length - a1 - 1);
                       amountfield = amountfield.Replace(symbols.AmountSymbol.ToString(), "");
                       amountfield = amountfield.TrimStart('0');
                   }
                   else
                   {
                       amountfield = "";
                       amountrejected = true;
                   }
               }
               catch
               {
                   amountfield = "";
                   amountrejected = true;
               }

               // Any delimiter left inside a field becomes '*'. Account and on-us skip the account
               // symbol, which this path has already turned into '/'.
               auxonsfield = auxonsfield.Replace(symbols.AccountSymbol.ToString(), "*");
               auxonsfield = auxonsfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               auxonsfield = auxonsfield.Replace(symbols.AmountSymbol.ToString(), "*");
               auxonsfield = auxonsfield.Replace(symbols.RejectSymbol.ToString(), "*");

               epcfield = epcfield.Replace(symbols.AccountSymbol.ToString(), "*");
               epcfield = epcfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               epcfield = epcfield.Replace(symbols.AmountSymbol.ToString(), "*");
               epcfield = epcfield.Replace(symbols.RejectSymbol.ToString(), "*");

               routingfield = routingfield.Replace(symbols.AccountSymbol.ToString(), "*");
               routingfield = routingfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               routingfield = routingfield.Replace(symbols.AmountSymbol.ToString(), "*");
               routingfield = routingfield.Replace(symbols.RejectSymbol.ToString(), "*");

               accountfield = accountfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               accountfield = accountfield.Replace(symbols.AmountSymbol.ToString(), "*");
               accountfield = accountfield.Replace(symbols.RejectSymbol.ToString(), "*");

               onusfield = onusfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               onusfield = onusfield.Replace(symbols.AmountSymbol.ToString(), "*");
               onusfield = onusfield.Replace(symbols.RejectSymbol.ToString(), "*");

               amountfield = amountfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               amountfield = amountfield.Replace(symbols.AmountSymbol.ToString(), "*");
               amountfield = amountfield.Replace(symbols.AccountSymbol.ToString(), "*");
               amountfield = amountfield.Replace(symbols.RejectSymbol.ToString(), "*");

               fullonusfield = fullonusfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               fullonusfield = fullonusfield.Replace(symbols.AmountSymbol.ToString(), "*");
               fullonusfield = fullonusfield.Replace(symbols.AccountSymbol.ToString(), "*");
               fullonusfield = fullonusfield.Replace(symbols.RejectSymbol.ToString(), "*");
            }
            else
            {
                // AmountRejected is left as it was.
                auxonsfield = "Key Invalid";
                epcfield = "Key Invalid";
                routingfield = "Key Invalid";
                accountfield = "Key Invalid";
                onusfield = "Key Invalid";
                amountfield = "Key Invalid";
                fullonusfield = "Key Invalid"; 
            }
        }

        //method to strip MICR symbols out of CMC7U encoded fields
        public void ParseMICRLineCMC7(string micrcodeline)
        {

            // Uses the literal characters '<', '>' and ':' to cut the line, not the configured
            // symbols. Only Routing, OnUS and Account are filled; AuxOnUs, EPC, AmountField and
            // FullOnUs stay empty and AmountRejected stays false.
            if (keyValid)
            {

                micrcodeline = micrcodeline.Replace(" ", "");
                micrcodeline = micrcodeline.Replace(symbols.DashSymbol.ToString(), "-");
               
                auxonsfield = "";
                epcfield = "";
                routingfield = "";
                accountfield = "";
                onusfield = "";
                amountfield = "";
                fullonusfield = "";
                amountrejected = false;

               try
               {
                   int p1 = micrcodeline.IndexOf("<");
                   int p2 = micrcodeline.LastIndexOf("<");
                   // Routing lies between the first and last '<'.
                   routingfield = micrcodeline.Substring(p1 + 1, p2 - p1 - 1);

                   try
                   {
                       onusfield = "";
                       int a1 = micrcodeline.IndexOf(">");
                       if (a1 != -1)
                       {
                           // On-us is the text between the last '<' and the first '>', minus its
                           // first three characters and its last one: "<12345<xyz678Q>abcd9012R:"
                           // gives Routing "12345" and OnUS "678".
                           onusfield = micrcodeline.Substring(p2 + 1, a1 - p2 - 1);
                           onusfield = onusfield.Substring(3, onusfield.Length - 4);

                           try
                           {
                               int a2 = micrcodeline.IndexOf(":");
                               // Account runs from after the first '>' to the first ':' and loses
                               // its first four characters and its last one, giving "9012" for the
                               // same line; a ':' before the '>' gives a negative length and an
                               // empty account.
                               accountfield = micrcodeline.Substring(a1 + 1, a2 - a1 - 1);
                               accountfield = accountfield.Substring(4, accountfield.Length - 5);
                           }
                           catch
                           {
                               accountfield = "";
                           }
                       }
                   }
                   catch
                   {
                       // A failure while cutting the on-us text also clears the account.
                       accountfield = "";
                       onusfield = "";
                   }
               }
               catch
               {
                   // With fewer than two '<' the routing cut throws, and all three fields end up
                   // empty.
                   routingfield = "";
                   accountfield = "";
                   onusfield = "";
               }


               // Same '*' substitution as in ParseMICRLine, with the configured symbols; fields
               // this method never fills are empty, so their replacements change nothing.
               auxonsfield = auxonsfield.Replace(symbols.AccountSymbol.ToString(), "*");
               auxonsfield = auxonsfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               auxonsfield = auxonsfield.Replace(symbols.AmountSymbol.ToString(), "*");
               auxonsfield = auxonsfield.Replace(symbols.RejectSymbol.ToString(), "*");

               epcfield = epcfield.Replace(symbols.AccountSymbol.ToString(), "*");
               epcfield = epcfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               epcfield = epcfield.Replace(symbols.AmountSymbol.ToString(), "*");
               epcfield = epcfield.Replace(symbols.RejectSymbol.ToString(), "*");

               routingfield = routingfield.Replace(symbols.AccountSymbol.ToString(), "*");
               routingfield = routingfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               routingfield = routingfield.Replace(symbols.AmountSymbol.ToString(), "*");
               routingfield = routingfield.Replace(symbols.RejectSymbol.ToString(), "*");

               accountfield = accountfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               accountfield = accountfield.Replace(symbols.AmountSymbol.ToString(), "*");
               accountfield = accountfield.Replace(symbols.RejectSymbol.ToString(), "*");

               onusfield = onusfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               onusfield = onusfield.Replace(symbols.AmountSymbol.ToString(), "*");
               onusfield = onusfield.Replace(symbols.RejectSymbol.ToString(), "*");

               amountfield = amountfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               amountfield = amountfield.Replace(symbols.AmountSymbol.ToString(), "*");
               amountfield = amountfield.Replace(symbols.AccountSymbol.ToString(), "*");
               amountfield = amountfield.Replace(symbols.RejectSymbol.ToString(), "*");

               fullonusfield = fullonusfield.Replace(symbols.RoutingSymbol.ToString(), "*");
               fullonusfield = fullonusfield.Replace(symbols.AmountSymbol.ToString(), "*");
               fullonusfield = fullonusfield.Replace(symbols.AccountSymbol.ToString(), "*");
               fullonusfield = fullonusfield.Replace(symbols.RejectSymbol.ToString(), "*");
            }
            else
            {
                auxonsfield = "Key Invalid";
                epcfield = "Key Invalid";
                routingfield = "Key Invalid";
                accountfield = "Key Invalid";
                onusfield = "Key Invalid";
                amountfield = "Key Invalid";
                fullonusfield = "Key Invalid"; 
            }
        }


    }
}
