/*
 * Tests a request against a named set of rules, where each rule checks one decoded field or the
 * whole raw request string with a prefix, substring, suffix, presence or regular-expression test,
 * possibly negated and case-insensitive. Rules come in through AddMatchRule, or as string rows
 * parsed by AddFromStringArray, and are stored under a key built from their upper-cased parts, so
 * repeated rules are dropped. Matched requires every stored rule to hold, so an empty set matches
 * any request. UnitTest builds a sample set, decodes a comma-delimited request into a
 * HashtableFIPay and evaluates it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SELVARA.Collection;

namespace SELVARA.Console
{
    public class SELVARAMsgMatch
    {
        /// <summary>
        /// Each positive kind is directly followed by its negation, and FromString_MatchType
        /// depends on this by adding 1 to a positive value; Unknown must stay last because the
        /// parser's loop stops just before it.
        /// </summary>
        public enum MatchType 
        {
            StartWith = 0,
            NotStartWith,
            Contain,
            NotContain,
            EndWith,
            NotEndWith,
            Present,
            NotPresent,
            RegEx,
            NotRegEx,
            Unknown
        };

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public string Name { get { return name; } }
        private string name = string.Empty;
        public object Tag = null;
        
        private class MatchRecord
        {
            /// <summary>
            /// Built only for RegEx and NotRegEx and left null for every other kind.
            /// </summary>
            private Regex matchRegEx = null;
            public FIPAY_ENUM field;
            public bool caseSensitive;
            public SELVARAMsgMatch.MatchType matchType;
            public String matchValue;

            public MatchRecord( FIPAY_ENUM f, bool c, SELVARAMsgMatch.MatchType t, String v )
            {
                field = f;
                caseSensitive = c;
                matchType = t;
                matchValue = v;

                // The pattern is compiled once per rule, and IgnoreCase is added when the rule is
                // case-insensitive; an invalid pattern throws here and the exception leaves
                // AddMatchRule.
                if ( matchType == SELVARAMsgMatch.MatchType.RegEx || matchType == SELVARAMsgMatch.MatchType.NotRegEx )
                    matchRegEx = new Regex( v, (caseSensitive ? RegexOptions.Compiled : RegexOptions.Compiled | RegexOptions.IgnoreCase) );
            }

            /// <summary>
            /// Returns true only when the selected test holds; every other path, including Unknown
            /// and any exception, ends at the final return false.
            /// </summary>
            private bool DoMatch ( ref string data )
            {
                try
                {
                    switch ( matchType )
                    {
                        // Present and NotPresent ignore matchValue; field values reach here
                        // trimmed, so a field holding only spaces counts as not present.
                        case SELVARAMsgMatch.MatchType.Present:
                            if ( data.Length > 0 )
                                return true;
                            break;
                        case SELVARAMsgMatch.MatchType.NotPresent:
                            if ( data.Length == 0 )
                                return true;
                            break;
                        case SELVARAMsgMatch.MatchType.StartWith:
                            if ( caseSensitive )
                            {
                                if ( data.StartsWith( matchValue ) )
                                    return true;
                            }
                            else
                            {
                                // Case-insensitive tests upper-case both sides, e.g. data "acct-9"
                                // against StartWith "ACCT" becomes "ACCT-9".StartsWith("ACCT"),
                                // which is true.
                                if ( data.ToUpper().StartsWith( matchValue.ToUpper() ) )
                                    return true;
                            }
                            break;
                        case SELVARAMsgMatch.MatchType.NotStartWith:
                            if ( caseSensitive )
                            {
                                if ( !data.StartsWith( matchValue ) )
                                    return true;
                            }
                            else
                            {
                                if ( !data.ToUpper().StartsWith( matchValue.ToUpper() ) )
                                    return true;
                            }
                            break;
                        case SELVARAMsgMatch.MatchType.Contain:
                            if ( caseSensitive )
                            {
                                if ( data.Contains( matchValue ) )
                                    return true;
                            }
                            else
                            {
                                if ( data.ToUpper().Contains( matchValue.ToUpper() ) )
                                    return true;
                            }
                            break;
                        case SELVARAMsgMatch.MatchType.NotContain:
                            if ( caseSensitive )
                            {
                                if ( !data.Contains( matchValue ) )
                                    return true;
                            }
                            else
                            {
                                if ( !data.ToUpper().Contains( matchValue.ToUpper() ) )
                                    return true;
                            }
                            break;
                        case SELVARAMsgMatch.MatchType.EndWith:
                            if ( caseSensitive )
                            {
                                if ( data.EndsWith( matchValue ) )
                                    return true;
                            }
                            else
                            {
                                if ( data.ToUpper().EndsWith( matchValue.ToUpper() ) )
                                    return true;
                            }
                            break;
                        case SELVARAMsgMatch.MatchType.NotEndWith:
                            if ( caseSensitive )
                            {
                                if ( !data.EndsWith( matchValue ) )
                                    return true;
                            }
                            else
                            {
                                if ( !data.ToUpper().EndsWith( matchValue.ToUpper() ) )  return true;
                            }
                            break;
                        case SELVARAMsgMatch.MatchType.RegEx:
                            // IsMatch searches the whole string, so the pattern need not cover all
                            // of the data.
                            return matchRegEx.IsMatch( data );
                        case SELVARAMsgMatch.MatchType.NotRegEx:
                            return !matchRegEx.IsMatch( data );
                    }
                }
                catch ( Exception e )
                {
                    // A null data or matchValue raises an exception here, which is logged, and the
                    // rule then counts as not matched.
                    BaseRout.LogException( e, "Error in MatchRecord.Matched - " );
                }
                    
                
                return false;
            }

            /// <summary>
            /// Field values below 138 are read from the hash and trimmed; any other value, such as
            /// the IxMAXVALUES that FromString_ReqHash gives for unknown names, tests the raw
            /// reqString untrimmed.
            /// </summary>
            public bool Matched ( HashtableFIPay req_hash, ref string reqString )
            {
                if ( (int)field < 138 )
                {
                    string s = req_hash.GetString( field ).Trim();
                    return DoMatch( ref s );
                }
                else
                {
                    return DoMatch( ref reqString );
                }
            }

            public override string ToString ()
            {
                // Produces the text written to the log when a rule is added.
                return field.ToString() + "," + matchType.ToString() + "," + matchValue + "," + (caseSensitive ? "CaseSensitive" : "CaseInsensitive");
            }
        }

        /// <summary>
        /// Keyed by the normalised string built in AddMatchRule.
        /// </summary>
        private Dictionary<String, MatchRecord> rules = new Dictionary<string,MatchRecord>();

        public SELVARAMsgMatch ( string ruleName )
        {
            name = ruleName;
        }

        public bool AddRegExMatchRule ( FIPAY_ENUM field, string regEx, bool caseSensitive )
        {
            return AddMatchRule( field, SELVARAMsgMatch.MatchType.RegEx, regEx, caseSensitive );
        }

        public bool AddMatchRule ( FIPAY_ENUM field, SELVARAMsgMatch.MatchType matchType, string matchValue, bool caseSensitive )
        {
            // Example: IxAccount, false, EndWith, "7023" gives "IXACCOUNT~FALSE~ENDWITH~7023";
            // since the value is trimmed and upper-cased, values that differ only in case or
            // surrounding spaces give the same key, and the later rule is rejected.
            string key = field.ToString().Trim().ToUpper() + "~" + caseSensitive.ToString().Trim().ToUpper() + "~" + matchType.ToString().Trim().ToUpper() + "~" + matchValue.ToString().Trim().ToUpper();
            if ( !rules.ContainsKey( key ) )
            {
                MatchRecord mr = new MatchRecord( field, caseSensitive, matchType, matchValue );
                rules.Add( key, mr );
                // Each accepted rule is logged as an informational message.
                BaseRout.node_sys_log( Error_Number_SELVARA_Enum.Informal_Message, "Match Rule : [" + mr.ToString() + "]" );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the first character counts: Y, C, T or S in any case means case-sensitive, so
        /// "yes", "True" and "case" give true, while null, empty, "N" or anything else gives false.
        /// </summary>
        private bool FromString_CaseSensitive ( string cfgVal )
        {
            if ( string.IsNullOrEmpty( cfgVal ) )
                return false;
            char ch = cfgVal.ToUpper()[0];
            if ( ch == 'Y' || ch == 'C' || ch == 'T' || ch == 'S' )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Compares case-insensitively against the names of enum values 0 to 137; a null cfgVal
        /// throws, and a name with no match yields IxMAXVALUES.
        /// </summary>
        private FIPAY_ENUM FromString_ReqHash ( string cfgVal )
        {
            for ( int i = 0; i < 138; i++ )
            {
                if ( ((FIPAY_ENUM) i).ToString().ToUpper() == cfgVal.ToUpper() )
                    return (FIPAY_ENUM) i;
            }

            return FIPAY_ENUM.IxMAXVALUES;

        }
        /// <summary>
        /// A leading '!' negates, e.g. "!contain" strips to "CONTAIN", matches Contain (2) and
        /// returns 3, NotContain; an empty string throws, and an unrecognised name gives Unknown, a
        /// rule that never matches and so makes the whole set fail.
        /// </summary>
        private MatchType FromString_MatchType ( string cfgMatchVal )
        {
            bool negated = (cfgMatchVal[0] == '!');
            string s = ( negated ? cfgMatchVal.Substring(1) : cfgMatchVal ).ToUpper();    // extract NOT character if present
            
            for ( int i = 0; i < (int) MatchType.Unknown; i++ )
            {
                if ( ((MatchType) i).ToString().ToUpper() == s.ToUpper() )
                    return (MatchType) (i + (negated ? 1 : 0));
            }

            return MatchType.Unknown;
        }

        // string pattern (from an application)
        // comma-delimited
        // -- FIPAY_ENUM name
        // -- MatchType (e.g. contains) or NOT-MatchType (did not contain)
        // -- MatchValue
        // -- Y or N - is this case sensitive
        //
        // last comma and N are optional
        public bool AddFromStringArray ( string[][] rulesArray )
        {
            // Each row needs at least three entries, with an optional fourth for case sensitivity
            // that defaults to case-insensitive; rejected duplicates are skipped silently, since
            // AddMatchRule's result is not checked, and the method returns true whenever the loop
            // completes.
            for ( int i = 0; i < rulesArray.Length; i++ )
            {
                FIPAY_ENUM req = FromString_ReqHash( rulesArray[i][0] );
                MatchType mt = FromString_MatchType( rulesArray[i][1] );
                string val = rulesArray[i][2];
                bool cs = ( rulesArray[i].Length == 3 ? false : FromString_CaseSensitive( rulesArray[i][3] ) );

                AddMatchRule( req, mt, val, cs );
            }

            return true;
        }

        /// <summary>
        /// Stops at the first rule that fails, so later rules are not evaluated; reqString passes
        /// by ref only to reach rules on the raw string.
        /// </summary>
        public bool Matched ( HashtableFIPay req_hash, ref string reqString )
        {
            foreach ( MatchRecord mr in rules.Values )
                if ( !mr.Matched( req_hash, ref reqString ) )
                    return false;

            return true;
        }

        /// <summary>
        /// Builds six rules of different kinds and returns whether the decoded sample satisfies
        /// them all.
        /// </summary>
        public static bool UnitTest()
        {
            SELVARAMsgMatch mm = new SELVARAMsgMatch( "Test Rule" );
            // IxMAXVALUES falls outside the hash range, so this rule tests the raw string, which
            // begins with "100".
            mm.AddMatchRule( FIPAY_ENUM.IxMAXVALUES, SELVARAMsgMatch.MatchType.StartWith, "100", false );
            mm.AddMatchRule( FIPAY_ENUM.IxAccount, SELVARAMsgMatch.MatchType.EndWith, "7023", false );
            mm.AddMatchRule( FIPAY_ENUM.IxPosEchoField, SELVARAMsgMatch.MatchType.Contain, "23aC2", true );
            mm.AddMatchRule( FIPAY_ENUM.IxSwipe, SELVARAMsgMatch.MatchType.Present, string.Empty, false );
            mm.AddMatchRule( FIPAY_ENUM.IxExpDate, SELVARAMsgMatch.MatchType.NotPresent, string.Empty, false );
            // Case-sensitive pattern; the remaining rules read decoded fields from h, so their
            // outcome depends on how FipayDecode splits the sample.
            mm.AddMatchRule( FIPAY_ENUM.IxOptions, SELVARAMsgMatch.MatchType.RegEx, ".*MY_FLAG=[0-9]+.*", true );

            HashtableFIPay h = new HashtableFIPay();
            string s = "100,,,,,,,,,,,,1111111111117023,,something,,,,,,eeeeeeeee *MY_FLAG=1234567 fffffffff,,,,,,,,,,,,,xxxxxxxxxxxx23aC2zzzzzzzzz,,,,,,,,,,,,,,";

            h.FipayDecode( s );

            return mm.Matched( h, ref s );
        }
    }
}
