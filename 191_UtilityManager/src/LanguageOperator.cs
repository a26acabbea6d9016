/*
 * Plain data holders with no logic: a LanguageOperator carries a list of
 * ReceiptInfoDataForLanguages, each one a set of receipt label strings plus a language indicator
 * string.
 */
using System.Collections.Generic;


namespace UtilityManager
{
    public class LanguageOperator
    {
        /// <summary>
        /// Stays null until assigned, and nothing here rejects duplicate entries.
        /// </summary>
        public List<ReceiptInfoDataForLanguages> Languages { get; set; }
    }

    public class ReceiptInfoDataForLanguages
    {
        public string LblAmount { get; set; }
        public string LblCard { get; set; }
        public string LblNetworkLabel { get; set; }
        public string LblApprovalCode { get; set; }
        public string LblCryptogram { get; set; }
        public string LblAppPrefName { get; set; }
        public string LblAppLabel { get; set; }
        public string LblVerifiedByPIn { get; set; }
        public string LblAID { get; set; }
        public string LblTVR { get; set; }
        public string LblIAD { get; set; }
        public string LblTSI { get; set; }
        public string LblARC { get; set; }
        /// <summary>
        /// A plain string; nothing here checks it against the LANGUAGE_INDICATOR codes.
        /// </summary>
        public string LanguageIndicator { get; set; }    
    }
}
