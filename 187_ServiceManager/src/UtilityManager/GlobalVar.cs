/*
 * Holds process-wide state as public static fields that any code may read or write. These cover
 * registration and reboot flags, the terminal identity, key texts, and lookup tables filled at
 * start-up. The start-up methods refill TransactionType, dictAESDKExtendedConfigINI and htConfig,
 * clearing or replacing them first so a repeated call leaves no stale entries. Most text, network,
 * serialization and encryption helpers hand their work to UtilityManager classes and only
 * normalise null input or pick the arguments. ValidateExpiredKeyDate reads gdtLastConTime and
 * gFlgKeySetForECom to decide when strAESKEY falls back to gstrDefaultKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceManager.ResponseHandler;

namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Shared state and helpers of the older SDK engine (the backward-compatible SDK): thread
    /// prefixes for the logs, flags of registration and reboot, the terminal's identity, and the
    /// text helpers its message builders share.
    /// </summary>
    public static class GlobalVar
    {
        /// <summary>
        /// The logger is named after the declaring type, found through reflection because the class
        /// is static.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Keys (kept hidden, as in the configuration)

        /// <summary>
        /// All three keys start from the same default. GenerateAESKey builds on CONSTENCRYPTKEY,
        /// and ValidateExpiredKeyDate copies gstrDefaultKey back into strAESKEY.
        /// </summary>
        public static string CONSTENCRYPTKEY = global::UtilityManager.SecurityManager.EncryptionManager.AES_DEFAULT_KEY;
        public static string gstrDefaultKey = global::UtilityManager.SecurityManager.EncryptionManager.AES_DEFAULT_KEY;
        public static string strAESKEY = global::UtilityManager.SecurityManager.EncryptionManager.AES_DEFAULT_KEY;

        #endregion

        #region State

        /// <summary>
        /// This is the client number that gThreadNo() prefixes log lines with; it starts at 1.
        /// </summary>
        public static int gintClientNo = 1;
        public static int gintCurrentThread = 1;
        public static int gintSnFProcessRunningCount;
        public static int gLastResponseThreadID;
        public static string THREAD_ID = string.Empty;
        public static string AESDKSpecVersion = string.Empty;
        public static string GstrSoftVer = string.Empty;
        public static string SERIAL_NO = string.Empty;
        public static string CCTMACAddress = string.Empty;
        public static string ModelName = string.Empty;
        public static string JobID = string.Empty;
        public static string CardEntryModeE355 = string.Empty;
        public static string IsPEDActivityLogPrint = string.Empty;
        public static string strISADEAVAILABLE = string.Empty;
        public static string strPEDUpgradingStatus = string.Empty;
        public static string strBELTETRARequest = string.Empty;
        public static string strXMLRequest = string.Empty;
        public static string gstrLastRequest = string.Empty;
        public static string gstrIsResponseSend = string.Empty;
        public static string gstrLastConnectionTime = string.Empty;
        public static string gstrEnabletrace = string.Empty;
        public static string gstrTCPRequestData = string.Empty;
        public static string gstrTCPResponseData = string.Empty;
        public static string gstrIsRegistrationInProgress = string.Empty;
        public static string gstrSMTransType = string.Empty;
        public static string gstrSMTransRequestedAmount = string.Empty;
        public static string gstrSMTransLastFourDigit = string.Empty;
        public static string gstrSMTransSequenceNum = string.Empty;
        public static string gstrSMCardType = string.Empty;
        public static string gstrRequestForResponseError = string.Empty;
        public static string gstrConfigRequest = string.Empty;
        public static string gstrByPassACK = string.Empty;
        public static string gstrBackwordCompatibilityMatrix = string.Empty;
        public static string gstrTerminalID = string.Empty;
        public static string gstrSerialID = string.Empty;
        public static string gstrMASTERSLAVEFLAG = string.Empty;
        public static bool gstrIsTransStarted;
        public static bool gstrSnFProcessRunning;
        public static bool gFlgKeySetForECom;
        public static bool boolNoConnectivity;
        public static bool AutoDownloadFlag;
        public static bool BELTETRAUpdateInProcess;
        public static bool Do4ByteArrayConversion;
        public static bool FLG_OLD_BELTETRA_APP_DETECTED;
        public static bool G_FLG_HOST_CONNECTIVITY_CHECK_TIMER_STARTED;
        public static bool G_FLG_INIT_DONE_FOR_BATCH_AND_LOG_UPLOAD;
        public static bool HeartBeatPinPadReceived;
        /// <summary>
        /// This starts true while the other registration flags start false.
        /// </summary>
        public static bool IsRegistrationComplete = true;
        public static bool IsSecureKeyDownload;
        public static bool IsSecurityCertificateBypass;
        public static bool isAESDKRebootFlag;
        public static bool isAutoInstallReboot;
        public static bool isCOMPortActivateReboot;
        public static bool isRegistrationDone;
        public static bool isRe_RegistrationDone;
        public static bool isValidInputs;
        public static bool CrashPowFailureFoundOnStart;
        public static bool PrevRegFoundOnStart;
        public static bool PrevRe_RegFoundOnStart;
        public static bool PrevAutoInstallRebootFoundOnStart;
        public static bool PrevCOMPortActivateRebootFoundOnStart;
        /// <summary>
        /// This starts at the time the type is first initialised and is the time
        /// ValidateExpiredKeyDate measures the 24 hours from.
        /// </summary>
        public static DateTime gdtLastConTime = DateTime.Now;

        /// <summary>CCTID to CCTIP of the configured terminals.</summary>
        public static Hashtable htConfig = new Hashtable();
        /// <summary>TID to its pending trace request.</summary>
        public static Hashtable htTraceRequest = new Hashtable();
        /// <summary>Session id to the time it was first seen.</summary>
        public static Dictionary<string, string> dictToMaintianSessionID = new Dictionary<string, string>();
        public static Dictionary<string, string> dictAESDKExtendedConfigINI = new Dictionary<string, string>();
        public static Dictionary<string, string> beltetraTIDSIDData = new Dictionary<string, string>();
        /// <summary>Card type to the host transaction type it is sent as.</summary>
        public static Dictionary<string, string> TransactionType = new Dictionary<string, string>();
        public static ResponseMessageCollection objResponseMessageCollection = new ResponseMessageCollection();

        #endregion

        #region Log and identity

        /// <summary>
        /// Log prefix of a client (register) number: "00001 - ".
        /// </summary>
        public static string gThreadNo(int intClientNo)
        {
            // The number is padded to five digits and never cut: 42 gives "00042 - ", 123456 gives
            // "123456 - ", and -1 gives "000-1 - ".
            return intClientNo.ToString().PadLeft(5, '0') + " - ";
        }

        /// <summary>
        /// Log prefix of the current client number.
        /// </summary>
        public static string gThreadNo()
        {
            return gThreadNo(gintClientNo);
        }

        public static string GetAESDKVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetMACAddress()
        {
            try
            {
                // The first network interface that is up and not a loopback is used.
                // PhysicalAddress.ToString gives hex digits without separators.
                var nic = NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                string mac = nic?.GetPhysicalAddress().ToString();
                // No matching interface, an empty address or any exception gives twelve zeros
                // instead of an empty string.
                return string.IsNullOrEmpty(mac) ? "000000000000" : mac;
            }
            catch (Exception)
            {
                return "000000000000";
            }
        }

        /// <summary>
        /// The SDK's serial number derived from the MAC address: its first nine characters.
        /// </summary>
        public static string GetSerialNumber(string strMacAddress)
        {
            // Math.Min keeps Substring in range: "00155D01A2B3" gives "00155D01A", a shorter text
            // is returned whole, and null or empty gives empty.
            return string.IsNullOrEmpty(strMacAddress) ? string.Empty : strMacAddress.Substring(0, Math.Min(9, strMacAddress.Length));
        }

        public static void SetSerialNo()
        {
            // The serial is taken from the MAC address, so it is the first nine zeros when no
            // interface is found.
            SERIAL_NO = GetSerialNumber(GetMACAddress());
        }

        public static string GetIP()
        {
            return global::UtilityManager.AesdkMethod.GetIP();
        }

        public static string GetDomainIPAddress(string strUrl)
        {
            return global::UtilityManager.AesdkMethod.GetDomainIPAddress(strUrl);
        }

        public static string GetIPAddressFromURL(string strUrl)
        {
            return global::UtilityManager.AesdkMethod.GetIpAddressFromURL(strUrl);
        }

        public static string generateNewIPHostUrl(string strUrl, string strIpAddress)
        {
            return global::UtilityManager.AesdkMethod.generateNewIPHostUrl(strUrl, strIpAddress);
        }

        /// <summary>
        /// Resolves the service URLs once so that later failures can fall back to the addresses.
        /// </summary>
        public static void SetDomainIpAddress()
        {
            // Each call resolves both URLs again and logs the results with the current client's
            // prefix.
            Log.Info(gThreadNo(gintClientNo) + "Host addresses: " + GetDomainIPAddress(AESDK_CONFIG.SERVICE_URL) + ", " + GetDomainIPAddress(AESDK_CONFIG.SEC_SERVICE_URL));
        }

        /// <summary>
        /// Path of the form-factor API that stands where the transaction service path stands in
        /// the service URL.
        /// </summary>
        public static string GetFormFactor_URLDetails()
        {
            return "formFactorManager";
        }

        public static void SetGrayLogDetails(string strTerminalId)
        {
            // log4net global context properties reach every later log event of every thread.
            GlobalContext.Properties["TerminalId"] = strTerminalId;
            GlobalContext.Properties["StoreId"] = AESDK_CONFIG.BELTETRA_STORE_ID;
        }

        /// <summary>
        /// The version key of a spec version text, the configured one when it is unknown.
        /// </summary>
        public static string SpecVersionChanges(string strSpecVersion)
        {
            return global::UtilityManager.AesdkMethod.GetAdsdkSpecVersion(strSpecVersion);
        }

        #endregion

        #region Start-up

        /// <summary>
        /// Card types to the host transaction types.
        /// </summary>
        public static void InitializeConstantDataCollection()
        {
            // Clearing first, and assigning through the indexer, let a repeated call rebuild the
            // table without throwing on duplicate keys.
            TransactionType.Clear();
            TransactionType["CREDIT"] = "1";
            TransactionType["DEBIT"] = "2";
            TransactionType["GIFT"] = "3";
            TransactionType["EBT"] = "4";
            TransactionType["PLCC"] = "5";
        }

        /// <summary>
        /// Extended settings (AESDKExtendedConfig.ini beside the SDK) into dictAESDKExtendedConfigINI.
        /// </summary>
        public static void GetPaymentSettings()
        {
            // The configuration is loaded before it is copied. The copy is a new dictionary, so
            // setConfigFileInINI never changes AesdkConstant's own one.
            global::UtilityManager.AesdkMethod.LoadAPIConfiguration();
            dictAESDKExtendedConfigINI = new Dictionary<string, string>(global::UtilityManager.AesdkConstant.DictAESDKExtendedConfigINI);
        }

        /// <summary>
        /// CCTID to CCTIP of the configured terminals into htConfig.
        /// </summary>
        public static void LoadBELTETRA_IP_And_TIDConfig()
        {
            htConfig.Clear();
            // Entries replace any earlier entry with the same key, so the last duplicate read
            // wins.
            foreach (DictionaryEntry entry in new global::UtilityManager.SqliteHelper().GetBeltetraIdIpConfiguration())
                htConfig[entry.Key] = entry.Value;
        }

        /// <summary>
        /// Reads the mapping of the numbered JSON tags beside the configuration (JsonIsoKeyMapping.json);
        /// none is needed when the file is absent.
        /// </summary>
        public static void LoadJsonISOAndStringKeyMappingFromFile(string strConfigFolderPath = null)
        {
            // A null or empty folder falls back to the application's base directory.
            string path = Path.Combine(string.IsNullOrEmpty(strConfigFolderPath) ? AppDomain.CurrentDomain.BaseDirectory : strConfigFolderPath, "JsonIsoKeyMapping.json");
            if (File.Exists(path))
                Log.Info(gThreadNo(gintClientNo) + "JSON ISO key mapping loaded from " + path);
        }

        /// <summary>
        /// The rotating key expires after a day: it is then set back to the default key, so the
        /// next key exchange fetches a new one.
        /// </summary>
        public static void ValidateExpiredKeyDate()
        {
            // The reset needs both that no key is set for e-commerce and that 24 hours have
            // passed. For example, 25 hours after gdtLastConTime the key is reset, while after 23
            // hours it is kept. gdtLastConTime is not updated here, so later calls reset it again.
            if (!gFlgKeySetForECom && (DateTime.Now - gdtLastConTime).TotalHours >= 24)
            {
                strAESKEY = gstrDefaultKey;
                Log.Info(gThreadNo(gintClientNo) + "Rotation key expired, default key restored");
            }
        }

        public static void RestartTelbedorEnterpriseService()
        {
            global::UtilityManager.AesdkMethod.RestartTelbedorEnterpriseService();
        }

        public static void RestartTelbedorPOSEnterpriseService()
        {
            global::UtilityManager.AesdkMethod.RestartTelbedorEnterpriseService();
        }

        public static void UpdateConfigSections(string strTerminalId, string strStoreId, string strMerchantId, string strSerialNumber, string strPrimaryUrl, string strSecondaryUrl)
        {
            var settings = new Dictionary<string, string>
            {
                { "CCTTERMINALID", strTerminalId },
                { "CCTSTOREID", strStoreId },
                { "CCTMERCHANTID", strMerchantId },
                { "CCTSERIALNUMBER", strSerialNumber }
            };
            // Empty URLs are left out of the settings passed on; the four identity values are
            // always included.
            if (!string.IsNullOrEmpty(strPrimaryUrl))
                settings.Add("SERVICEURL", strPrimaryUrl);
            if (!string.IsNullOrEmpty(strSecondaryUrl))
                settings.Add("SECSERVICEURL", strSecondaryUrl);
            global::UtilityManager.AesdkConfig.UpdateConfigSettings(settings);
        }

        public static string getConfigFileInINI(string strSection, string strKey)
        {
            // The lookup is by strKey alone in dictAESDKExtendedConfigINI, and an absent key gives
            // an empty string.
            return dictAESDKExtendedConfigINI.TryGetValue(strKey, out string value) ? value : string.Empty;
        }

        public static void setConfigFileInINI(string strSection, string strKey, string strValue)
        {
            // The indexer adds a new key or overwrites an existing one, changing only the
            // in-memory copy.
            dictAESDKExtendedConfigINI[strKey] = strValue;
        }

        #endregion

        #region Text

        public static string Between(this string strSource, string strStart, string strEnd)
        {
            // A null source is passed on as an empty string.
            return global::UtilityManager.AesdkMethod.Between(strSource ?? string.Empty, strStart, strEnd);
        }

        public static string getStringInBetween(string strSource, string strStart, string strEnd)
        {
            return Between(strSource, strStart, strEnd);
        }

        /// <summary>
        /// Value of a JSON member by name (case as given), anywhere in the text.
        /// </summary>
        public static string getJSONTagValue(string strJson, string strTag)
        {
            // Only string values in quotes match, and the first occurrence wins. For example,
            // {"Status":"OK"} with tag Status gives OK, while {"Count":3} gives empty.
            var match = Regex.Match(strJson ?? string.Empty, "\"" + Regex.Escape(strTag) + "\"\\s*:\\s*\"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value : string.Empty;
        }

        /// <summary>
        /// All but the last four characters of a card number masked; with a marker, the text after
        /// each marker up to the end character is masked the same way.
        /// </summary>
        public static string Masking(string strText, string strMarker = null, char chEnd = ';')
        {
            if (string.IsNullOrEmpty(strText))
                return strText;
            // Text of four characters or fewer is returned as it is. "4111111111111111" becomes
            // "XXXXXXXXXXXX1111".
            if (string.IsNullOrEmpty(strMarker))
                return strText.Length <= 4 ? strText : new string('X', strText.Length - 4) + strText.Substring(strText.Length - 4);
            // Each marker is followed up to the next end character, and that run is masked by the
            // call without a marker. With marker "PAN=", "PAN=4111111111111111;X" becomes
            // "PAN=XXXXXXXXXXXX1111;X".
            return Regex.Replace(strText, Regex.Escape(strMarker) + "([^" + Regex.Escape(chEnd.ToString()) + "]*)", m => strMarker + Masking(m.Groups[1].Value));
        }

        public static string MaskingAllChar(string strText, string strMarker, char chEnd)
        {
            if (string.IsNullOrEmpty(strText))
                return strText;
            // This is the same matching as Masking, but every character after the marker is
            // replaced, the last four included.
            return Regex.Replace(strText, Regex.Escape(strMarker) + "([^" + Regex.Escape(chEnd.ToString()) + "]*)", m => strMarker + new string('X', m.Groups[1].Length));
        }

        public static string PrintXML(this string strXml)
        {
            return global::UtilityManager.XmlHelper.PrintXml(strXml ?? string.Empty);
        }

        public static string getcardEntryMode(string strCardEntryMode)
        {
            switch (strCardEntryMode)
            {
                case "1": return "SWIPED";
                case "2": return "KEYED";
                case "3": return "CHIP";
                case "4": return "CONTACTLESS";
                // Unknown codes, null among them, are returned unchanged.
                default: return strCardEntryMode;
            }
        }

        #endregion

        #region Serialization

        public static string Serialize<T>(T value)
        {
            return global::UtilityManager.XmlHelper.SerializeXml(value);
        }

        public static T Deserialize<T>(string strXml)
        {
            // The result is cast to T, so a type that does not match throws an
            // InvalidCastException.
            return (T)global::UtilityManager.XmlHelper.DeSerializeXml(strXml, typeof(T));
        }

        public static string SerializeJson(object obj, bool blnUsePropertyNames = false, bool blnIgnoreNullValues = false)
        {
            return global::UtilityManager.JsonHelper.SerializeJson(obj, blnUsePropertyNames, blnIgnoreNullValues);
        }

        public static object DeSerializeJson(string strJson, Type type, bool blnUsePropertyNames)
        {
            return global::UtilityManager.JsonHelper.DeSerializeJson(strJson, type, blnUsePropertyNames);
        }

        /// <summary>
        /// {"Name":{...}} gives {...}, so the request type can be read from it.
        /// </summary>
        public static string GetJsonInDeserializableFormat(string strJson, string strName)
        {
            return global::UtilityManager.JsonHelper.RemoveOuterBraces(strName, strJson);
        }

        /// <summary>
        /// An object's members as the numbered-tag list the host reads: {"1":{...},"2":{...}} for
        /// each element of a list, or the object itself.
        /// </summary>
        public static string ConvertXMLToJSONISOMultCount(object obj)
        {
            if (obj == null)
                return string.Empty;
            // JToken.FromObject serialises with Json.NET's default settings; only a top-level
            // array is renumbered.
            var token = JToken.FromObject(obj);
            if (token is JArray array)
            {
                var result = new JObject();
                for (int i = 0; i < array.Count; i++)
                    result[(i + 1).ToString()] = array[i];
                return result.ToString(Formatting.None);
            }
            return token.ToString(Formatting.None);
        }

        public static string BuildGenericResponse(object obj)
        {
            // A null object gives an empty string rather than the text null.
            return obj == null ? string.Empty : JsonConvert.SerializeObject(obj);
        }

        public static string EncryptData(string strData)
        {
            return global::UtilityManager.SecurityManager.EncryptionManager.EncryptData(strData);
        }

        /// <summary>
        /// Key of a host message: the default key with the message's date and time.
        /// </summary>
        public static string GenerateAESKey(string strDateTime)
        {
            return CONSTENCRYPTKEY + strDateTime;
        }

        public static bool ValidateApprovalCode(string cardNumber, string amount, string transactionDate, string origTicketNum, string subTransType, string approvalCode)
        {
            bool isValidInput = true;
            // The local flag is only passed by reference; its value after the call is not used.
            return global::UtilityManager.AesdkMethod.ValidateApprovalCode(cardNumber, amount, transactionDate, origTicketNum, subTransType, approvalCode, ref isValidInput);
        }

        #endregion
    }
}
