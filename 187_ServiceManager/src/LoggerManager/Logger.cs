/*
 * Sets up log4net, either from an XML file that is watched for edits or from a built-in
 * rolling-file setup, and then forces the root level from AESDK_CONFIG.LOG_DEBUG_MODE. The Write_*
 * helpers put a five-digit number derived from a thread id in front of each message and pass it to
 * the caller's ILog. Mask_Log and Mask_ForGrayLog run text through the MaskItem list, which the
 * static constructor builds once. They pick XML tag, JSON key or start#end marker patterns by how
 * the text parses, and hand each value found to GetMaskedString, which rewrites the text in place.
 * Masking never throws; on failure the text comes back as far as it got.
 */
namespace ServiceManager.LoggerManager
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using log4net;
    using log4net.Appender;
    using ServiceManager.UtilityManager;
    using System.Xml.Linq;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using YamlDotNet.Serialization;
    #region "LoggerManager" - STATICS - "Logger"
    /// <summary>
    /// All members are static and share the one MaskItem list, which is filled once in the static
    /// constructor and only read after that.
    /// </summary>
    public static class Logger
    {
        #region Statics

        /// <summary>
        /// Each entry is either a bare name, used as an XML element name or a JSON property name,
        /// or a start#end pair of literal markers that is used only for text that is neither XML
        /// nor JSON.
        /// </summary>
        private static List<string> MaskItem = new List<string>();

        public const string ConfigFileName = "\\log4net.config";        

        #endregion

        #region Constructors Static

        /// <summary>
        /// To Initialize Load of required config parameters
        /// </summary>
        static Logger()
        {
            // Starts from an empty list. GetMakedItemList appends to this field itself and returns
            // the same reference, so the next assignment keeps that one list; calling it a second
            // time would add every entry again.
            MaskItem = new List<string>();
            MaskItem = GetMakedItemList();
        }

        #endregion       

        #region Methods

        /// <summary>
        /// A null or empty path, or a path to a file that doesn't exist, falls back to Setup; an
        /// existing file replaces the whole configuration.
        /// </summary>
        public static void Configure(string strPath)
        {
            if (string.IsNullOrEmpty(strPath))
            {
                Setup();
            }
            else
            {
                if (File.Exists(strPath))
                {
                    log4net.LogManager.GetRepository().ResetConfiguration();                            
                    Type clType = typeof(Logger);
                    FileInfo clFileInfo = new FileInfo(strPath);
                    // ConfigureAndWatch reloads the file whenever it changes. A later reload
                    // applies whatever root level the file sets, because SetLoggerLevel is not
                    // called again after that.
                    log4net.Config.XmlConfigurator.ConfigureAndWatch(clFileInfo);
                    ILog log = log4net.LogManager.GetLogger(clType);
                }
                else
                {
                    Setup();
                }
            }
            // Runs after either branch, so LOG_DEBUG_MODE overrides the root level chosen by the
            // file or by Setup.
            SetLoggerLevel();
        }

        /// <summary>
        /// To log to <c>Info</c>.
        /// </summary>
        /// <param name="strLogText"></param>       
        /// <param name="inThreadID"></param>
        /// <param name="log"></param>
        public static void Write_Info_Log(string strLogText, int inThreadID, ILog log)
        {
            try
            {
                // The prefix is inThreadID minus one, zero-padded to five characters. For example,
                // 1 gives "00000 - " and 43 gives "00042 - ". An id of 0 gives "000-1 - ", because
                // PadLeft pads in front of the minus sign.
                string strHextThredNo = (inThreadID - 1).ToString().PadLeft(5, '0') + " - ";
                log.Info(strHextThredNo + strLogText);
            }
            catch (Exception lException)
            {
                // Uses the same log. If log itself is null, this call throws as well and the
                // exception leaves the method; the other Write_* helpers behave the same way.
                log.Fatal("99999 - Exception in Write_Info_Log : " + lException.Message);
            }
        }


        /// <summary>
        /// To log to <c>Info</c>.
        /// </summary>
        /// <param name="strLogText"></param>       
        /// <param name="strSecureData"></param>
        /// <param name="inThreadID"></param>
        /// <param name="log"></param>
        public static void Write_Encrypted_Info_Log(string strLogText, string strSecureData, int inThreadID, ILog log)
        {
            try
            {
                string strHextThredNo = (inThreadID - 1).ToString().PadLeft(5, '0') + " - ";
                // Secure data is appended only in encrypted form, as " - [ENCRYPTED_DATA] ==>"
                // followed by Base64; without it the line ends in " ==>". Whitespace-only data
                // passes this check and yields the marker with no Base64 after it.
                if (!string.IsNullOrEmpty(strSecureData))
                    log.Info(strHextThredNo + strLogText + " - " + EncryptRequestForMasking(strSecureData));
                else
                    log.Info(strHextThredNo + strLogText + " ==>");
            }
            catch (Exception lException)
            {
                log.Fatal("99999 - Exception in Write_Encrypted_Debug_Log : " + lException.Message);
            }
        }

        /// <summary>
        /// To log to <c>Error</c>.
        /// </summary>
        /// <param name="strLogText"></param>        
        /// <param name="inThreadID"></param>
        /// <param name="log"></param>
        public static void Write_Error_Log(string strLogText, int inThreadID, ILog log)
        {
            try
            {
                string strHextThredNo = (inThreadID - 1).ToString().PadLeft(5, '0') + " - ";
                log.Error(strHextThredNo + strLogText);
            }
            catch (Exception lException)
            {
                log.Fatal("99999 - Exception in Write_Error_Log : " + lException.Message);
            }
        }

        /// <summary>
        /// To log to <c>Fatal</c>.
        /// </summary>
        /// <param name="strLogText"></param>       
        /// <param name="inThreadID"></param>
        /// <param name="log"></param>
        public static void Write_Fatal_Log(string strLogText, int inThreadID, ILog log)
        {
            try
            {
                string strHextThredNo = (inThreadID - 1).ToString().PadLeft(5, '0') + " - ";
                log.Fatal(strHextThredNo + strLogText);
            }
            catch (Exception lException)
            {
                log.Fatal("99999 - Exception in Write_Fatal_Log : " + lException.Message);
            }
        }

        /// <summary>
        /// To log to <c>Debug</c>.
        /// </summary>
        /// <param name="strLogText"></param>       
        /// <param name="inThreadID"></param>
        /// <param name="log"></param>
        public static void Write_Debug_Log(string strLogText, int inThreadID, ILog log)
        {
            try
            {                
                string strHextThredNo = (inThreadID - 1).ToString().PadLeft(5, '0') + " - ";
                // With the Info root that Setup uses, or that SetLoggerLevel sets when
                // LOG_DEBUG_MODE is off, these calls are dropped.
                log.Debug(strHextThredNo + strLogText);
            }
            catch (Exception lException)
            {
                log.Fatal("99999 - Exception in Write_Debug_Log : " + lException.Message);
            }
        }
        /// <summary>
        /// To Mask the Sensitive Data for Transaction Processing Logs
        /// </summary> 
        /// <returns></returns>
        public static string Mask_Log(string strLogText)
        {
            string MaskStartTag = string.Empty;
            string MaskEndTag = string.Empty;
            string MaskPattern = string.Empty;
            string MaskValue = string.Empty;
            StringBuilder strStringBuilder = new StringBuilder();
            List<KeyValuePair<string, string>> clMaskKeyValPair = new List<KeyValuePair<string, string>>();
            bool retVal_STX = false;
            bool retVal_ETX = false;

            try
            {
                try
                {
                    // STX (char 2) and ETX (char 3) framing is stripped first so that the XML and
                    // JSON trial parses see the bare payload. The two flags record the stripping
                    // for the restore step at the end.
                    if (!string.IsNullOrEmpty(strLogText) && (strLogText[0] == (char)2))
                    {
                        strLogText = strLogText.Remove(0, 1);
                        retVal_STX = true;
                    }

                    if (!string.IsNullOrEmpty(strLogText) && (strLogText[strLogText.Length - 1] == (char)3))
                    {
                        strLogText = strLogText.Remove(strLogText.Length - 1, 1);
                        retVal_ETX = true;
                    }


                }
                catch (Exception) { }
                // Both parses run once on the whole text. XML must be a single well-formed
                // document. A top-level JSON array fails the JObject cast, so it counts as not
                // JSON.
                bool isXML = TryParseXml(strLogText);
                bool isJSON = TryParseJson(strLogText);

                foreach (var item in MaskItem)
                {
                    MaskStartTag = string.Empty;
                    MaskEndTag = string.Empty;
                    MaskPattern = string.Empty;
                    MaskValue = string.Empty;

                    // For plain text only start#end entries apply; bare names are skipped.
                    if (!isXML && !isJSON)
                    {
                        if (item.Contains("#"))
                        {
                            String[] MaskArray = item.Split('#');
                            MaskStartTag = MaskArray[0];
                            MaskEndTag = MaskArray[1];
                            // The markers go into the regex unescaped, so an entry containing
                            // characters such as '.', '?' or '(' would be read as regex syntax.
                            // The lazy [\s\S]*? stops at the first end marker, even across line
                            // breaks. For example, "<RT>#<TT>" matches from <RT> to the nearest
                            // <TT> after it.
                            MaskPattern = MaskStartTag + @"[\s\S]*?" + MaskEndTag;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    else if (!UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        MaskStartTag = "<" + item + ">";
                        MaskEndTag = "</" + item + ">";
                        // Matches only an opening tag with no attributes, since the pattern needs
                        // '>' right after the name.
                        MaskPattern = @"<" + item + @">[\s\S]*?<\/" + item + ">";
                    }

                    else if (UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        // Parses the whole text again for every item and yields all primitive
                        // property values at any depth, under their property names.
                        clMaskKeyValPair = GetKeyValuePairFromJson(strLogText);
                    }

                    if (UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        // Every value of a matching key is collected behind a 'ƒ' separator, so
                        // repeated keys in nested objects are all masked. A value that itself
                        // contains 'ƒ' is split into pieces and masked piece by piece.
                        foreach (KeyValuePair<string, string> val in clMaskKeyValPair)
                        {
                            if (val.Key == item)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(val.Value)))
                                {
                                    MaskValue = val.Value;
                                    if (!string.IsNullOrEmpty(MaskValue))
                                    {
                                        strStringBuilder.Append("ƒ").Append(Convert.ToString(val.Value));
                                    }
                                    else
                                    {
                                        strStringBuilder.Append(Convert.ToString(val.Value));
                                    }
                                }
                            }
                        }

                        MaskValue = strStringBuilder.ToString();
                        strStringBuilder.Clear();
                        if(MaskValue.Contains("ƒ"))
                        {
                            // The first element of the split is empty because the string starts
                            // with 'ƒ', and GetMaskedString ignores empty values. Example:
                            // {"City":"Austin"} with item City builds "ƒAustin", which splits into
                            // "" and "Austin". Because both tags are empty, every "Austin"
                            // anywhere in the text becomes "XXXXXX".
                            string[] str = MaskValue.Split('ƒ');
                            for (var i = 0; i <= str.Length - 1; i++)
                            {
                                GetMaskedString(str[i], item, MaskStartTag, MaskEndTag, ref strLogText);
                            }
                        }
                        else
                        {
                            GetMaskedString(MaskValue, item, MaskStartTag, MaskEndTag, ref strLogText);
                        }
                    }
                    else
                    {
                        // The MatchCollection reads the text as it stood before this loop, so
                        // replacements made inside the loop don't shift the remaining matches.
                        foreach (Match match in Regex.Matches(strLogText, MaskPattern))
                        {
                            MaskValue = UtilityManager.GlobalVar.Between(match.Value, MaskStartTag, MaskEndTag);
                            GetMaskedString(MaskValue, item, MaskStartTag, MaskEndTag, ref strLogText);
                        }
                    }

                }

                // Tabs, newlines and carriage returns are removed everywhere, including inside
                // values, so the result is a single line.
                strLogText = strLogText.Replace("\t", "").Replace("\n", "").Replace("\r", "");

                try
                {
                    // The framing is put back only when both characters were present, CLIENT_MODE
                    // is 5 and ISJSON is set. Otherwise the returned text has no STX or ETX.
                    if (UtilityManager.AESDK_CONFIG.CLIENT_MODE == 5 && UtilityManager.AESDK_CONFIG.ISJSON && retVal_STX && retVal_ETX)
                    {
                        strLogText = ((char)2) + strLogText + ((char)3);
                    }
                }
                catch (Exception)
                {
                    throw;
                }

            }

            catch (Exception) { }

            // The outer catch ignores every exception, so this returns the text with whatever
            // masking was done before the failure. A null input comes back as null.
            return strLogText;
        }

        /// <summary>
        /// Follows the same flow as Mask_Log but without the ISJSON branch. Text that parses as XML
        /// or JSON is searched for &lt;item&gt;…&lt;/item&gt; tags and plain text for start#end
        /// markers. STX and ETX framing is dropped and never put back.
        /// </summary>
        public static string Mask_ForGrayLog(string strLogText) 
        {
            string MaskStartTag = string.Empty;
            string MaskEndTag = string.Empty;
            string MaskPattern = string.Empty;
            string MaskValue = string.Empty;
            StringBuilder strStringBuilder = new StringBuilder();
            List<KeyValuePair<string, string>> clMaskKeyValPair = new List<KeyValuePair<string, string>>();

            try
            {
                try
                {
                    if (!string.IsNullOrEmpty(strLogText) && (strLogText[0] == (char)2))
                    {
                        strLogText = strLogText.Remove(0, 1);                        
                    }

                    if (!string.IsNullOrEmpty(strLogText) && (strLogText[strLogText.Length - 1] == (char)3))
                    {
                        strLogText = strLogText.Remove(strLogText.Length - 1, 1);                        
                    }


                }
                catch (Exception) { }
                bool isXML = TryParseXml(strLogText);
                bool isJSON = TryParseJson(strLogText);

                foreach (var item in MaskItem)
                {
                    MaskStartTag = string.Empty;
                    MaskEndTag = string.Empty;
                    MaskPattern = string.Empty;
                    MaskValue = string.Empty;

                    if (!isXML && !isJSON)
                    {
                        if (item.Contains("#"))
                        {
                            String[] MaskArray = item.Split('#');
                            MaskStartTag = MaskArray[0];
                            MaskEndTag = MaskArray[1];
                            MaskPattern = MaskStartTag + @"[\s\S]*?" + MaskEndTag;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        MaskStartTag = "<" + item + ">";
                        MaskEndTag = "</" + item + ">";
                        MaskPattern = @"<" + item + @">[\s\S]*?<\/" + item + ">";
                    }
                   
                    foreach (Match match in Regex.Matches(strLogText, MaskPattern))
                    {
                        MaskValue = UtilityManager.GlobalVar.Between(match.Value, MaskStartTag, MaskEndTag);
                        GetMaskedString(MaskValue, item, MaskStartTag, MaskEndTag, ref strLogText);
                    }

                }

                strLogText = strLogText.Replace("\t", "").Replace("\n", "").Replace("\r", "");

              
            }

            catch (Exception) { }
            return strLogText;
        }


        #endregion


        #region Private -  Method

        /// <summary>
        /// Get the list of items to mask for PCI 
        /// </summary> 
        /// <returns></returns>
        /// 

        private static List<string> GetMakedItemList()
        {
            try
            {
                // Bare names match case-sensitively, which is why both "CVV" and "cvv" are listed.
                MaskItem.Add("CardToken");
                MaskItem.Add("CardNumber");
                MaskItem.Add("CardIdentifier");
                MaskItem.Add("OneTimeToken");
                MaskItem.Add("OneOrderToken");
                MaskItem.Add("TransactionToken");
                MaskItem.Add("CustomerName");
                MaskItem.Add("CardExpiry");
                MaskItem.Add("CardExpiryDate");
                MaskItem.Add("CVV");
                MaskItem.Add("cvv");
                MaskItem.Add("SessionId");
                MaskItem.Add("CustomerIdentifier");
                MaskItem.Add("ShippingZip");
                MaskItem.Add("BillingZip");
                MaskItem.Add("BillingCity");
                MaskItem.Add("BillingState");
                MaskItem.Add("ValidateZipCode");
                MaskItem.Add("ReceiptToken");
                MaskItem.Add("ProcessorToken");
                MaskItem.Add("CRMToken");
                MaskItem.Add("EcomToken");
                MaskItem.Add("CorpCardToken");
                MaskItem.Add("SSN");
                MaskItem.Add("ZIP");
                MaskItem.Add("InputData");
                MaskItem.Add("ReferenceNum");

                MaskItem.Add("FirstName");
                MaskItem.Add("MiddleName");
                MaskItem.Add("LastName");
                MaskItem.Add("AddressLine1");
                MaskItem.Add("AddressLine2");
                MaskItem.Add("AddressLine3");
                MaskItem.Add("ZipCode");
                MaskItem.Add("City");
                MaskItem.Add("State");
                MaskItem.Add("MobileNumber");
                MaskItem.Add("OtherNumber");
                MaskItem.Add("ExpiryDate");
                MaskItem.Add("RewardsCard");
                MaskItem.Add("BillingAddressLine1");
                MaskItem.Add("BillingAddressLine2");
                MaskItem.Add("BillingAddressLine3");
                MaskItem.Add("ShippingAddressLine1");
                MaskItem.Add("ShippingFirstName");
                MaskItem.Add("ShippingMiddleName");
                MaskItem.Add("ShippingLastName");
                MaskItem.Add("BillingFirstName");
                MaskItem.Add("BillingMiddleName");
                MaskItem.Add("BillingLastName");
                MaskItem.Add("DriversLicenseNumber");
                MaskItem.Add("DriverLicenseEntryMode");
                MaskItem.Add("DriverLicenseData");
                MaskItem.Add("DriverLicenseState");
                MaskItem.Add("CheckEntryMode");
                MaskItem.Add("FullMICR");
                MaskItem.Add("RoutingNumber");
                MaskItem.Add("AccountNumber");
                MaskItem.Add("CheckNumber");
                MaskItem.Add("CheckType");
                MaskItem.Add("ConsumerDOB");
                MaskItem.Add("OtherIDType");
                MaskItem.Add("OtherIDEntryMode");
                MaskItem.Add("OtherIDData");
                MaskItem.Add("OtherIDState");
                MaskItem.Add("StateName");
                MaskItem.Add("CustomerFirstName");
                MaskItem.Add("CustomerLastName");
                MaskItem.Add("ApplicantFirstName");
                MaskItem.Add("ApplicantMiddleName");
                MaskItem.Add("ApplicantLastName");
                MaskItem.Add("DateOfBirth");
                MaskItem.Add("ApplicantCurrentAddress1");
                MaskItem.Add("ApplicantCurrentAddress2");
                MaskItem.Add("ApplicantZip");
                MaskItem.Add("ApplicantMobileNumber");
                MaskItem.Add("ApplicantOtherNumber");
                MaskItem.Add("ApplicantEmailAddress");
                MaskItem.Add("CardTokenDetailData");
                MaskItem.Add("KSNBlock");
                MaskItem.Add("PINBlock");                

                // Each side of '#' is used verbatim in the regex and also as the wrapper around
                // the masked value when it is replaced.
                MaskItem.Add("&POSID=#&APPID");
                MaskItem.Add("&CardToken=#<CE>");
                MaskItem.Add("&CardToken=#&CustomerIdentifier");
                MaskItem.Add("&CardType=#&CardToken=");
                MaskItem.Add("&InputData=#&ButtonSelection=");

                MaskItem.Add("<RT>#<TT>");
                MaskItem.Add("<C>#<CT>");

                MaskItem.Add("LookupPhone");
                MaskItem.Add("LookupZIP");
                MaskItem.Add("LookupSSN");
                MaskItem.Add("LookupAccount");

                MaskItem.Add("Email");
                MaskItem.Add("EmailId");
                MaskItem.Add("ApplicantEmailAddress");
                MaskItem.Add("BillingEmailId");
                MaskItem.Add("CustomerEmail");
                MaskItem.Add("CustomerPhoneNumber");
                MaskItem.Add("L3GiftFromEmail");
                MaskItem.Add("L3GiftToEmail");
                MaskItem.Add("Country");
                MaskItem.Add("BillingCountry");
                MaskItem.Add("Country");

                MaskItem.Add("PromptValue");
            }
            catch (Exception) { }
            return MaskItem;
        }

        /// <summary>
        /// The branches are tested in order, so the card rule is checked before the length rule.
        /// Any other value of six characters or fewer is fully masked whatever its tag.
        /// </summary>
        private static void GetMaskedString(string strValueToMask, string strMaskTag, string strStartTag, string strEndTag, ref string strLogText)
        {
            try
            {
                if (!string.IsNullOrEmpty(strValueToMask))
                {
                    string strResult = strValueToMask;
                    int strLength = strValueToMask.Length;
                    // Card values go through MaskTokenData. The first three branches wrap both the
                    // value and the result in the tags, so only the tagged occurrence is replaced.
                    // With the empty tags from the JSON path, the bare value is replaced
                    // everywhere.
                    if (strMaskTag == "CardNumber" || strMaskTag == "CardToken" || strMaskTag == "RewardsCard")
                    {
                        strResult = MaskTokenData(strValueToMask);
                        strValueToMask = strStartTag + strValueToMask + strEndTag;
                        strResult = strStartTag + strResult + strEndTag;
                    }
                    else if (strLength > 0 && strLength <= 6)
                    {
                        // Values of 1 to 6 characters become all X; for example, "Austin" becomes
                        // "XXXXXX".
                        strResult = string.Empty.PadLeft(strLength, 'X');
                        strValueToMask = strStartTag + strValueToMask + strEndTag;
                        strResult = strStartTag + strResult + strEndTag;
                    }
                    else if (strMaskTag == "FirstName" || strMaskTag == "MiddleName" || strMaskTag == "CardExpiryDate" || strMaskTag == "LastName"
                        || strMaskTag == "CustomerFirstName" || strMaskTag == "CustomerLastName" || strMaskTag == "CustomerName"
                        || strMaskTag == "SSN" || strMaskTag == "PINBlock" || strMaskTag == "KSNBlock" || strMaskTag == "CardTokenDetailData"
                        || strMaskTag == "DriverLicenseData" || strMaskTag == "DriverLicenseState" || strMaskTag == "LookupSSN" || strMaskTag == "LookupAccount"
                        || strMaskTag == "PromptValue")
                    {
                        // Listed names are fully masked at any length; for example, a 9-character
                        // SSN becomes nine X's.
                        strResult = string.Empty.PadLeft(strLength, 'X');
                        strValueToMask = strStartTag + strValueToMask + strEndTag;
                        strResult = strStartTag + strResult + strEndTag;
                    }
                    else if (strLength <= 10)
                    {
                        // Values of 7 to 10 characters keep two characters at each end: "Portland"
                        // (8) becomes "Po" + "XXXX" + "nd". This branch and the ones after it
                        // don't add tags, so every occurrence of the raw value in the text is
                        // replaced.
                        int noOfX = strLength - 4;
                        string xValue = string.Empty.PadLeft(noOfX, 'X');
                        strResult = strValueToMask.Substring(0, 2) + xValue + strValueToMask.Substring(strLength - 2);
                    }
                    else if (strLength <= 20)
                    {
                        if (strLength % 2 == 0)
                        {
                            // Values of 11 to 20 characters get six X's in the middle for even
                            // lengths and five for odd lengths, and the rest is split equally
                            // between the two ends. For example, 14 gives 4 kept + 6 X + 4 kept,
                            // and 11 gives 3 + 5 X + 3.
                            string strXValue = string.Empty.PadLeft(6, 'X');
                            int strldiff = strLength - 6;
                            strResult = strValueToMask.Substring(0, (strldiff / 2)) + strXValue + strValueToMask.Substring(strLength - (strldiff / 2));
                        }
                        else
                        {
                            string strXValue = string.Empty.PadLeft(5, 'X');
                            int strldiff = strLength - 5;
                            strResult = strValueToMask.Substring(0, (strldiff / 2)) + strXValue + strValueToMask.Substring(strLength - (strldiff / 2));
                        }
                    }
                    else
                    {
                        if (strLength % 2 == 0)
                        {
                            // Values over 20 characters get twelve X's for even lengths and eleven
                            // for odd lengths. For example, 25 gives 7 kept + 11 X + 7 kept.
                            string strXValue = string.Empty.PadLeft(12, 'X');
                            int strldiff = strLength - 12;
                            strResult = strValueToMask.Substring(0, (strldiff / 2)) + strXValue + strValueToMask.Substring(strLength - (strldiff / 2));
                        }
                        else
                        {
                            string strXValue = string.Empty.PadLeft(11, 'X');
                            int strldiff = strLength - 11;
                            strResult = strValueToMask.Substring(0, (strldiff / 2)) + strXValue + strValueToMask.Substring(strLength - (strldiff / 2));
                        }
                    }

                    // String.Replace swaps every occurrence of the search text, not only the one
                    // that was found.
                    strLogText = strLogText.Replace(strValueToMask, strResult);
                }
            }  catch (Exception) { }
}
        /// <summary>
        /// Mask the token data/card number for General_Receipt log
        /// </summary>
        /// <param name="tokenData"></param>
        /// <returns></returns>
        public static string MaskTokenData(string tokenData)
        {
            string maskedStr = string.Empty;
            try
            {
                string patternToken = string.Empty;

                // Values longer than 10 characters keep the first 6 and last 4: a 16-character
                // number becomes 6 + 6 X + 4. Exactly 9 characters keeps 4 and 2, giving 4 + 3 X +
                // 2. Other lengths keep the first 6 and mask the rest, so 8 characters gives 6 + 2
                // X.
                if (tokenData.Length > 10)
                    patternToken = @"^(.{6})(.+)(.{4})$";
                else if (tokenData.Length == 9)
                {
                    patternToken = @"^(.{4})(.+)(.{2})$";
                }
                else
                {
                    patternToken = @"^(.{6})(.+)(.{0})$";
                }

                // Group 2 is replaced by as many X's as it had characters, and groups 1 and 3 are
                // kept.
                maskedStr = Regex.Replace(tokenData,
                   patternToken,
                   match => Regex.Replace(
                       string.Format("{0}{1}{2}",
                           match.Groups[1].Value,
                           new string('X', match.Groups[2].Value.Length),
                           match.Groups[3].Value),
                       @".{4}", "$0"));
            }
            catch (Exception)
            {
                // A null tokenData throws on .Length, and the method then returns an empty string.
                maskedStr = string.Empty;
            }

            return maskedStr;
        }

        /// <summary>
        /// Returns true only when the whole text loads as one XML document. Fragments with several
        /// roots, plain text, JSON and null all give false.
        /// </summary>
        private static bool TryParseXml(string xmlString)
        {
            try
            {
                XDocument xdoc = XDocument.Load(new StringReader(xmlString));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the text deserializes to a JSON object. Arrays and bare values
        /// fail the cast and invalid text throws, and both of these give false.
        /// </summary>
        private static bool TryParseJson(string JsonString)
        {
            try
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(JsonString);
                return true;
            }

            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Get the key valur pair from the Json list
        /// </summary> 
        /// <returns></returns> 
        private static List<KeyValuePair<string, string>> GetKeyValuePairFromJson(string strJsonInput)
        {
            List<KeyValuePair<string, string>> clMaskKeyValPair = new List<KeyValuePair<string, string>>();          

            // The text is parsed and written compact, then parsed and written indented with layout
            // characters removed, and parsed a final time for the loop. A parse failure leaves the
            // list empty.
            try
            {
                //Strip unwanted spaces            
                strJsonInput = JToken.Parse(strJsonInput).ToString(Formatting.None);

                //Parse the Json string
                strJsonInput = JToken.Parse(strJsonInput).ToString().Replace("\t", "").Replace("\n", "").Replace("\r", "").Trim();
                // Descendants visits properties at every depth in document order, so nested
                // objects add their keys too, and a duplicate key appears once for each
                // occurrence. A top-level primitive fails the JContainer cast.
                foreach (JProperty prop in ((JContainer)JToken.Parse(strJsonInput)).Descendants().OfType<JProperty>())
                {
                    // Only primitive values are kept. An object or array value is skipped here,
                    // but its own properties are still visited.
                    if (prop.Value is JValue)
                    {
                        string value = prop.Value.ToString(Formatting.None);
                        if (prop.Value.Type == JTokenType.String && value.Length >= 2)
                        {
                            // Strings are written with their quotes and JSON escapes, so removing
                            // the first and last character leaves the escaped form as it appears
                            // in JSON text; for example, a quoted 12345 becomes 12345. Numbers,
                            // booleans and null keep their literal text, such as 42 or null.
                            value = value.Substring(1, value.Length - 2);
                        }
                        clMaskKeyValPair.Add(new KeyValuePair<string, string>(prop.Name, value));
                    }
                }

            }
            catch (Exception) { }

           return clMaskKeyValPair;
        }


        /// <summary>
        /// Final Encrypted String
        /// </summary>
        /// <returns>Encrypted String</returns>

        private static string EncryptRequestForMasking(string text)
        {
            string strData = text;
            string strResult = string.Empty;

            // Null, empty or whitespace-only input skips encryption, and the method returns just
            // the "[ENCRYPTED_DATA] ==>" marker.
            if (string.IsNullOrEmpty(strData) || strData.Trim().Length == 0)
            { 
            }
            else
            {
                double keylengthself = 256.00;
                int KeySize = (int)keylengthself;
                const string IVConstPart = "1234567890123456";
                const string MessageConstPart = "123456789012345612345678901234";

                const string GlobalPart = "56";

                byte[] initVectorBytes = Encoding.ASCII.GetBytes(IVConstPart);
                // The key is built from ASCII bytes, so its total length must be a valid AES key
                // size, 32 bytes here to match KeySize 256; CreateEncryptor rejects any other
                // length.
                byte[] passPhraseVectorBytes = Encoding.ASCII.GetBytes(MessageConstPart + GlobalPart);

                // The plain text is encoded as UTF-8, while the key and IV use ASCII.
                byte[] _dataToEncrypt = Encoding.UTF8.GetBytes(strData);

                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.ECB;
                symmetricKey.Padding = PaddingMode.PKCS7;
                symmetricKey.BlockSize = 128;
                symmetricKey.KeySize = KeySize;

                ICryptoTransform encryptor = symmetricKey.CreateEncryptor(passPhraseVectorBytes, initVectorBytes);
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

                cryptoStream.Write(_dataToEncrypt, 0, _dataToEncrypt.Length);
                // FlushFinalBlock writes the last block with PKCS7 padding. The ciphertext length
                // is the UTF-8 length rounded up to the next multiple of 16, with a full extra
                // block when the length is already a multiple: 20 bytes gives 32, and 16 bytes
                // gives 32.
                cryptoStream.FlushFinalBlock();

                byte[] cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();

                strResult = Convert.ToBase64String(cipherTextBytes);                
            }
            strResult = "[ENCRYPTED_DATA] ==>" + strResult;
            return strResult;
        }


        /// <summary>
        /// Builds a configuration in code after clearing any earlier one: a date-rolled file under
        /// Log plus a MemoryAppender, both on the root logger at Info level.
        /// </summary>
        private static void Setup()
        {
            log4net.LogManager.GetRepository().ResetConfiguration();

            log4net.Repository.Hierarchy.Hierarchy hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
            log4net.Layout.PatternLayout patternLayout = new log4net.Layout.PatternLayout();

            patternLayout.ConversionPattern = "%date %-5level %-30logger{1} - %-10message%newline%exception";
            // log4net layouts and appenders apply their settings only after ActivateOptions, so
            // each one is activated before it is attached.
            patternLayout.ActivateOptions();


            log4net.Appender.RollingFileAppender rollingFileAppender = new log4net.Appender.RollingFileAppender();
            rollingFileAppender.AppendToFile = false;
            rollingFileAppender.File = @"Log\\InitADSDK_";            
            rollingFileAppender.Layout = patternLayout;
            rollingFileAppender.MaxSizeRollBackups = 5;
            rollingFileAppender.MaximumFileSize = "10MB";
            // With StaticLogFileName false, the date pattern is added to the base name, giving
            // InitADSDK_ followed by an eight-digit date and .log. The g is escaped because g is a
            // .NET date format specifier.
            rollingFileAppender.DatePattern = @"yyyyMMdd.lo\g";
            // Date mode starts a new file whenever the formatted date changes.
            rollingFileAppender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Date;
            rollingFileAppender.StaticLogFileName = false;
            // This later assignment is the one in effect, so new lines are added to the day's
            // existing file instead of replacing it.
            rollingFileAppender.AppendToFile = true;
            rollingFileAppender.ActivateOptions();
            hierarchy.Root.AddAppender(rollingFileAppender);


            log4net.Appender.MemoryAppender memory = new MemoryAppender();
            memory.ActivateOptions();
            // MemoryAppender keeps logged events in memory as well as writing them to the file.
            hierarchy.Root.AddAppender(memory);


            hierarchy.Root.Level = log4net.Core.Level.Info;
            // Marks the hierarchy as set up, so log4net doesn't treat the repository as
            // unconfigured.
            hierarchy.Configured = true;
        }

        /// <summary>
        /// Sets only the root level, Debug when LOG_DEBUG_MODE is set and Info otherwise, and then
        /// raises the configuration-changed event. Failures, such as a repository that isn't a
        /// Hierarchy, are ignored.
        /// </summary>
        private static void SetLoggerLevel()
        {
            try
            {
                if (UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE)
                {
                    ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Debug;
                    ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }
                else
                { 
                    ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.Level = log4net.Core.Level.Info;
                    ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Turns any object into one line. YamlDotNet writes it as YAML; line breaks become commas,
        /// hyphens are removed, whitespace outside double-quoted strings is dropped, '' becomes NA
        /// and double quotes are removed. The type name and two spaces are then put in front.
        /// </summary>
        public static string PrintGrayLog(object objResponse)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                Serializer serializer = new Serializer();
                string LogData = string.Empty;
                serializer.Serialize(new IndentedTextWriter(new StringWriter(stringBuilder)), objResponse);
                string title = objResponse.GetType().Name.ToString();
                LogData = stringBuilder.ToString();
                LogData = LogData.Replace("\n", ",");
                // Removes every '-', including YAML list markers and any hyphen inside values,
                // such as the sign of a negative number.
                LogData = LogData.Replace("-", "");
                // Quoted strings are matched first and kept by $1, so their inner spaces survive
                // this step, and all other whitespace runs, including any \r, are removed.
                // Example: "Name: A B\nId: 5\n" becomes "Name: A B,Id: 5," and then
                // "Name:AB,Id:5,".
                LogData = System.Text.RegularExpressions.Regex.Replace(LogData, "(\"(?:[^\"\\\\]|\\\\.)*\")|\\s+", "$1");
                // YamlDotNet writes an empty string as '', which becomes NA here.
                LogData = LogData.Replace("''", "NA");
                LogData = LogData.Replace("\"", string.Empty);
                LogData = title + "  " + LogData;
                return LogData;

            }
            catch (Exception)
            {
                // A null objResponse, or any failure while serializing, gives an empty string.
                return string.Empty;
            }
            
        }                                       

        #endregion

    }
    #endregion
}
