using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UtilityManager
{
    /// <summary>
    /// This Class Represents Adsdk Request and Response Constants Values
    /// </summary>
    public static  class AesdkConstant
    {        

        #region Adsdk Json Request Names.

        /// <summary>
        /// This hash table contains all request value strings.
        /// </summary>
        public static HashSet<string> HT_API_REQUEST_NAMES = new HashSet<string>();

        /// <summary>
        /// This hash table contains all aesdk transaction types.
        /// </summary>
        public static Dictionary<string, string> DIC_AESDK_TRAN_TYPES = new Dictionary<string, string>();

        /// <summary>
        /// This hash table contains all adsdk spec version.
        /// </summary>
        public static Hashtable HtAdsdkSpecVersion = new Hashtable();

        /// <summary>
        /// This dictionary contains the aesdk extended configurations.
        /// </summary>
        public static Dictionary<string, string> DictAESDKExtendedConfigINI = new Dictionary<string, string>();

        #endregion

        /// <summary>
        /// Static Constructor
        /// </summary>
        static AesdkConstant()
        {
            // Load Default Collections
            LoadDefaultCollections();
        }

        #region Methods

        /// <summary>
        /// Fills the three lookup collections from the nested constant classes and a fixed spec
        /// table. The static constructor runs it once. Calling it again throws ArgumentException,
        /// because HT_API_REQUEST_NAMES is never cleared (HashSet.Add only returns false on a
        /// duplicate) but DIC_AESDK_TRAN_TYPES.Add rejects a key that is already there.
        /// </summary>
        public static void LoadDefaultCollections()
        {
            //Load HT_API_REQUEST_NAMES hash table
            Type type = typeof(AesdkConstant.API_REQUEST_NAME);
            // Only public static fields are read, so every const in API_REQUEST_NAME turns into a
            // valid request name. Adding a constant there makes it accepted with no other change.
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);

            foreach (FieldInfo field in fields)
            {
                // A const field has no instance, so GetValue takes null. The set holds the string
                // value, not the field name. The two are the same for every current entry.
                HT_API_REQUEST_NAMES.Add(field.GetValue(null).ToString());
            }

            //Load DIC_AESDK_TRAN_TYPES dictionary 
            type = typeof(AesdkConstant.AESDK_TRANSACTION_TYPE);
            // Every public const in AESDK_TRANSACTION_TYPE becomes a dictionary entry, so two
            // constants with the same code make the type initializer throw.
            fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);

            foreach (FieldInfo field in fields)
            {
                // Maps a wire code to the name of its constant, for example "01" to "SALE" and
                // "06" to "VOID". The key is the value, so codes must stay unique.
                DIC_AESDK_TRAN_TYPES.Add(field.GetValue(null).ToString(), field.Name);
            }

            // The adsdk specs are defined here.
            if (HtAdsdkSpecVersion != null)
            {
                // The field initializer creates the table, so it is never null here. Clearing it
                // lets a second call rebuild the table instead of failing on the first duplicate
                // Add.
                HtAdsdkSpecVersion.Clear();
            }

            // The key is the spec version as text, and the value is an ordinal that grows with
            // each later spec, so versions can be compared as integers. "100" maps to 100, which
            // places it above every 6.x entry.
            HtAdsdkSpecVersion.Add("100", 100);
            // Both spellings are listed so "6.8" and "6.08" resolve to the same ordinal 1. The
            // same goes for "6.9" and "6.09" with ordinal 2.
            HtAdsdkSpecVersion.Add("6.8", 1);
            HtAdsdkSpecVersion.Add("6.08", 1);
            HtAdsdkSpecVersion.Add("6.9", 2);
            HtAdsdkSpecVersion.Add("6.09", 2);
            // Keys are matched as exact strings, not as numbers. "6.10" gives 3, while "6.1" is
            // not present at all.
            HtAdsdkSpecVersion.Add("6.10", 3);
            HtAdsdkSpecVersion.Add("6.11", 4);
            // Three-digit minors come after "6.11" and before "6.12", so the order is 6.11=4,
            // 6.111=5 through 6.118=12, then 6.12=13. Because of this the ordinal can't be worked
            // out by parsing the key as a decimal.
            HtAdsdkSpecVersion.Add("6.111", 5);
            HtAdsdkSpecVersion.Add("6.112", 6);
            HtAdsdkSpecVersion.Add("6.113", 7);
            HtAdsdkSpecVersion.Add("6.114", 8);
            HtAdsdkSpecVersion.Add("6.115", 9);
            HtAdsdkSpecVersion.Add("6.116", 10);
            HtAdsdkSpecVersion.Add("6.117", 11);
            HtAdsdkSpecVersion.Add("6.118", 12);
            // From here the ordinals go up by one for each entry: 6.121=14 through 6.151=44. A new
            // spec needs a new key with the next ordinal, and Hashtable.Add throws on a duplicate
            // key.
            HtAdsdkSpecVersion.Add("6.12", 13);
            HtAdsdkSpecVersion.Add("6.121", 14);
            HtAdsdkSpecVersion.Add("6.122", 15);
            HtAdsdkSpecVersion.Add("6.123", 16);
            HtAdsdkSpecVersion.Add("6.124", 17);
            HtAdsdkSpecVersion.Add("6.125", 18);
            HtAdsdkSpecVersion.Add("6.126", 19);
            HtAdsdkSpecVersion.Add("6.127", 20);
            HtAdsdkSpecVersion.Add("6.128", 21);
            HtAdsdkSpecVersion.Add("6.129", 22);
            HtAdsdkSpecVersion.Add("6.130", 23);
            HtAdsdkSpecVersion.Add("6.131", 24);
            HtAdsdkSpecVersion.Add("6.132", 25);
            HtAdsdkSpecVersion.Add("6.133", 26);
            HtAdsdkSpecVersion.Add("6.134", 27);
            HtAdsdkSpecVersion.Add("6.135", 28);
            HtAdsdkSpecVersion.Add("6.136", 29);
            HtAdsdkSpecVersion.Add("6.137", 30);
            HtAdsdkSpecVersion.Add("6.138", 31);
            HtAdsdkSpecVersion.Add("6.139", 32);
            HtAdsdkSpecVersion.Add("6.140", 33);
            HtAdsdkSpecVersion.Add("6.141", 34);
            HtAdsdkSpecVersion.Add("6.142", 35);
            HtAdsdkSpecVersion.Add("6.143", 36);
            HtAdsdkSpecVersion.Add("6.144", 37);
            HtAdsdkSpecVersion.Add("6.145", 38);
            HtAdsdkSpecVersion.Add("6.146", 39);
            HtAdsdkSpecVersion.Add("6.147", 40);
            HtAdsdkSpecVersion.Add("6.148", 41);
            HtAdsdkSpecVersion.Add("6.149", 42);
            HtAdsdkSpecVersion.Add("6.150", 43);
            HtAdsdkSpecVersion.Add("6.151", 44);            
        }
        #endregion

        #region Fields

        /// <summary>
        /// The fixed JSON options used to connect to an e355 terminal over bluetooth. Every value
        /// is sent as a JSON string, including the booleans.
        /// </summary>
        public const string ConnectBluetoothJson = "{\"device\":\"e355\",\"sdi\":\"true\",\"type\":\"bluetooth\",\"DisplayNameSubStr\":\"Verix\",\"passthrough\":\"false\",\"force_synchronous_responses\":\"true\"}";

        //Ascii messages

        /// <summary>
        /// STX
        /// </summary>
        public const char MonstSTX = (char)0x02;

        /// <summary>
        /// ETX
        /// </summary>
        public const char MconstETX = (char)0x03;

        /// <summary>
        /// FS
        /// </summary>
        public const char MconstFS = (char)0x1C;

        /// <summary>
        /// RS
        /// </summary>
        public const char MconstRS = (char)0x1E;

        /// <summary>
        /// GS
        /// </summary>
        public const char MconstGS = (char)0x1D;

        /// <summary>
        /// EOT
        /// </summary>
        public const char MconstEOT = (char)0x04;

        /// <summary>
        /// ACK
        /// </summary>
        public const char MconstACK = (char)0x06;

        /// <summary>
        /// field seperator
        /// </summary>
        public const char MconstUS = (char)0x1F;

        #endregion

        #region Transactions


        #region AESDK Method Request And Response Names

        /// <summary>
        /// Each const value here equals its field name. LoadDefaultCollections reflects over this
        /// class to build HT_API_REQUEST_NAMES, so any public static field added here is treated as
        /// a request name.
        /// </summary>
        public static class API_REQUEST_NAME
        {
            
            /// <summary>
            /// All BELTETRA API Request Name
            /// </summary>
            public const string GetStatusRequest = "GetStatusRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string CloseTransactionRequest = "CloseTransactionRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string ByPassScreenRequest = "ByPassScreenRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetCardBINRequest = "GetCardBINRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string BELTETRATicketDisplayRequest = "BELTETRATicketDisplayRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string TransRequest = "TransRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string RestartBELTETRARequest = "RestartBELTETRARequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string ShowScreenRequest = "ShowScreenRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string EmailOptionRequest = "EmailOptionRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string CancelLastTransRequest = "CancelLastTransRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetSignatureStatusRequest = "GetSignatureStatusRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string FloorLimitOverrideRequest = "FloorLimitOverrideRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string BELTETRAConfigurationRequest = "BELTETRAConfigurationRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string SignatureRequest = "SignatureRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string PosFeaturedListRequest = "PosFeaturedListRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetAccountLookupRequest = "GetAccountLookupRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string UploadStoredBatchRequest = "UploadStoredBatchRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string CalibrateBELTETRARequest = "CalibrateBELTETRARequest";

            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string ShowListRequest = "ShowListRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetUserInputRequest = "GetUserInputRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string SetCashBackLimitRequest = "SetCashBackLimitRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string OtherAmountRequest = "OtherAmountRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetStoredBatchRequest = "GetStoredBatchRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string SessionRequest = "SessionRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetSCPDetailsRequest = "GetSCPDetailsRequest";

            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string GetConfigParamRequest = "GetConfigParamRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string SetConfigParamRequest = "SetConfigParamRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string WICCardRequest = "WICCardRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string SetLimitRequest = "SetLimitRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string SetStaticIPAddrRequest = "SetStaticIPAddrRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string InitAdsdkRequest = "InitAdsdkRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string AESDKRegistrationRequest = "AESDKRegistrationRequest";
            
            /// <summary>
            /// BELTETRA API Request Name
            /// </summary>
            public const string PLCCApplicationRequest = "PLCCApplicationRequest";
            
            ///<summary>
            ///BELTETRA API Request Name
            ///</summary> 
            public const string LaneRequest = "LaneRequest";
           
            ///<summary>
            ///Add_BELTETRALogUpload_Req
            ///</summary> 
            public const string InitiateBeltetraLogUploadRequest = "InitiateBeltetraLogUploadRequest";
            
            /// <summary>
            /// Also picked up by the reflection in LoadDefaultCollections.
            /// </summary>
            public const string GetOLTransDetailsRequest = "GetOLTransDetailsRequest";
            
            /// <summary>
            /// Also picked up by the reflection in LoadDefaultCollections.
            /// </summary>
            public const string DeviceDataRequest = "DeviceDataRequest";
            
            /// <summary>
            /// Also picked up by the reflection in LoadDefaultCollections.
            /// </summary>
            public const string DeviceOperationRequest = "DeviceOperationRequest";

        }
        #endregion

        /// <summary>
        /// Response names match the request names with "Request" replaced by "Response". Unlike
        /// requests, these are not loaded into any lookup set.
        /// </summary>
        public static class API_RESPONSE_NAME
        {
            /// <summary>
            /// All BELTETRA API Response Name
            /// </summary>
            public const string GetStatusResponse = "GetStatusResponse";            
            
            /// <summary>
            /// BELTETRA API Response Name        
            /// </summary>
            public const string CloseTransactionResponse = "CloseTransactionResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string ByPassScreenResponse = "ByPassScreenResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetCardBINResponse = "GetCardBINResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string BELTETRATicketDisplayResponse = "BELTETRATicketDisplayResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string TransResponse = "TransResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string RestartBELTETRAResponse = "RestartBELTETRAResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string ShowScreenResponse = "ShowScreenResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string EmailOptionResponse = "EmailOptionResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string CancelLastTransResponse = "CancelLastTransResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetSignatureStatusResponse = "GetSignatureStatusResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string FloorLimitOverrideResponse = "FloorLimitOverrideResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string BELTETRAConfigurationResponse = "BELTETRAConfigurationResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string SignatureResponse = "SignatureResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string PosFeaturedListResponse = "PosFeaturedListResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetAccountLookupResponse = "GetAccountLookupResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string UploadStoredBatchResponse = "UploadStoredBatchResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string CalibrateBELTETRAResponse = "CalibrateBELTETRAResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string ShowListResponse = "ShowListResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetUserInputResponse = "GetUserInputResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string SetCashBackLimitResponse = "SetCashBackLimitResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string OtherAmountResponse = "OtherAmountResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetStoredBatchResponse = "GetStoredBatchResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string SessionResponse = "SessionResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetSCPDetailsResponse = "GetSCPDetailsResponse";

            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string GetConfigParamResponse = "GetConfigParamResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string SetConfigParamResponse = "SetConfigParamResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string WICCardResponse = "WICCardResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string SetLimitResponse = "SetLimitResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string SetStaticIPAddrResponse = "SetStaticIPAddrResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string InitAdsdkResponse = "InitAdsdkResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string AESDKRegistrationResponse = "AESDKRegistrationResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string PLCCApplicationResponse = "PLCCApplicationResponse";
            
            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string LaneResponse = "LaneResponse";

            /// <summary>
            /// BELTETRA API Response Name
            /// </summary>
            public const string InitiateBeltetraLogUploadResponse = "InitiateBeltetraLogUploadResponse";
            
            /// <summary>
            /// Pairs with GetOLTransDetailsRequest.
            /// </summary>
            public const string GetOLTransDetailsResponse = "GetOLTransDetailsResponse";
            
            /// <summary>
            /// Pairs with DeviceDataRequest.
            /// </summary>
            public const string DeviceDataResponse = "DeviceDataResponse";
            
            /// <summary>
            /// Pairs with DeviceOperationRequest.
            /// </summary>
            public const string DeviceOperationResponse = "DeviceOperationResponse";
        }


        /// <summary>
        /// API version strings for the two ecomm variants that POS_MODE names (26 and 27).
        /// </summary>
        public static class API_VERSION
        {
            /// <summary>
            /// SELRENEX value of version
            /// </summary>
            public const string SELRENEX = "1.27";

            /// <summary>
            /// Fenvavo value of version
            /// </summary>
            public const string FENVAVO = "1.28";
        }

        #endregion

        #region Adsdk Configuration file constants

        /// <summary>
        /// Numbered from 1. Stored codes depend on these values, so new members must not renumber
        /// existing ones.
        /// </summary>
        public enum Installation_FormFactorCode
        {
            BackOfficePortal=1,
            BankPortal=2,
            ConsumerPortal=3,
            IsoPortal=4,
            IVR=5,
            PosHyperCom=6,
            PosSybeno=7,
            PosLipman=8,
            PosMicros=9,
            PosVeriFone=10,
            MerchantPortal=11,
            MobileApps=12,
            VirtualTerminal=13,
            WEB=14,
            PosMX=15,
            Tablet=16,
            AESDK=17,
            InstallAPKToBELTETRA=18
        }

        /// <summary>
        /// Black is 0, so it is the value of an uninitialised ColorCode.
        /// </summary>
        public enum ColorCode
        {
            Black=0,
            Green=1,
            Red=2
        }

        /// <summary>
        /// Sent as a string code, not as an enum.
        /// </summary>
        public static class SESSION_ID_GENERATED_BY
        {
            /// <summary>
            /// Session id is generated by Telbedor side
            /// </summary>
            public const string TELBEDOR = "1";

            /// <summary>
            /// Session id is generated by StorePlace
            /// </summary>
            public const string STORE_PLACE = "2"; // StorePlace (Pos Vendor or AgentApp)
        }

        #endregion

        #region Transaction Type

        /// <summary>
        /// Host-side transaction codes. They are a different numbering from AESDK_TRANSACTION_TYPE:
        /// a SALE is "01" in AESDK but "1" on the host.
        /// </summary>
        public static class HOST_TRANSACTION_TYPE
        {
            public const string CREDIT_ORDER = "1";

            public const string CREDIT_RETURN = "2";

            public const string CREDIT_PREAUTH = "3";

            public const string CREDIT_POSTAUTH = "4";

            public const string CREDIT_VOID = "5";

            public const string CREDIT_REVERSAL = "6";

            /// <summary>
            /// No host code 7 is defined here.
            /// </summary>
            public const string ZERO_DOLLAR_PREAUTH = "8";

            public const string KEY_EXCHANGE = "63";

            public const string CORPORATE_KEY_EXCHANGE = "64";

            public const string GET_PRODUCT_DETAILS = "110";

            public const string CANCEL_NO = "115";

            public const string SESSION_ID_REQUEST = "125";

            public const string UPDATE_CARD_REQUEST = "126";

            public const string PROCESS_TRANSACTION_REQUEST = "108";

            public const string GET_CARD_TOKEN = "102";

            public const string UPDATE_INVOICE = "120";

            public const string DEBIT_REVERSAL = "26";
            /// <summary>
            /// 246
            /// </summary>
            public const string FLEET_REVERSAL = "246";
            /// <summary>
            /// 206
            /// </summary>
            public const string PLCC_REVERSAL = "206";

            /// <summary>
            /// Converts an AESDK code to a host code. Only the five credit types are mapped: "01"
            /// gives "1", "02" gives "2", "04" gives "3", "05" gives "4" and "06" gives "5". Any
            /// other input, including null, comes back unchanged, so an unmapped AESDK code like
            /// "12" reaches the host as "12".
            /// </summary>
            public static String GetHostTransactionType(String strAESDK_TRANSACTION_TYPE)
            {

                // Uses string equality by value, so matching is exact and case-sensitive. "1" does
                // not match SALE's "01".
                if (strAESDK_TRANSACTION_TYPE == AESDK_TRANSACTION_TYPE.SALE)
                    return CREDIT_ORDER;
                else if (strAESDK_TRANSACTION_TYPE == AESDK_TRANSACTION_TYPE.REFUND_SALE)
                    return CREDIT_RETURN;
                else if (strAESDK_TRANSACTION_TYPE == AESDK_TRANSACTION_TYPE.PRE_AUTH)
                    return CREDIT_PREAUTH;
                else if (strAESDK_TRANSACTION_TYPE == AESDK_TRANSACTION_TYPE.POST_AUTH)
                    return CREDIT_POSTAUTH;
                else if (strAESDK_TRANSACTION_TYPE == AESDK_TRANSACTION_TYPE.VOID)
                    return CREDIT_VOID;
                else
                    return strAESDK_TRANSACTION_TYPE;

            }
        }

        /// <summary>
        /// These are public static ints rather than consts, so other code can change them at
        /// runtime and they are not compile-time constants (they can't be used in switch cases).
        /// </summary>
        public static class HOST_COMMUNICATION_MODE
        {
            /// <summary>
            /// DEFAULT is 1, which is also the first mode value.
            /// </summary>
            public static int DEFAULT = 1;

            public static int USING_TLS10 = 2;

            public static int USING_TLS11 = 3;

            public static int USING_TLS12 = 4;

            public static int USING_C_LIBRARY = 5;

            public static int USING_WEB_SERVICE = 6;
        }

        /// <summary>
        /// AdsdkMode class.
        /// </summary>
        public static class POS_MODE
        {
            /// <summary>
            /// The values are not contiguous: 5 and 22 through 25 are unused, and ADSDK is 23.
            /// Compare against the named constants, not against ranges.
            /// </summary>
            public const int STANDARD_TCPIP = 1;//Standard Tcp Ip

            public const int STANDARD_SERIAL = 2;//Standard Serial

            /// <summary>
            /// Sits between the serial and TCP modes. SWITCH_OVER_FLAG gives the direction of
            /// switching.
            /// </summary>
            public const int STANDARD_SERIAL_HYBRID = 3;

            /// <summary>
            /// The E355 mode matches the device named in ConnectBluetoothJson.
            /// </summary>
            public const int STANDARD_E355 = 4;

            /// <summary>
            /// Value 6; 5 is skipped.
            /// </summary>
            public const int STANDARD_AESDK_TCPIP_HERITAGE = 6;

            /// <summary>
            /// 21 and up are the non-standard modes.
            /// </summary>
            public const int ALLIED = 21;//Allied

            /// <summary>
            /// Plain Adsdk is 23, and the ecomm variants follow at 26 and 27.
            /// </summary>
            public const int ADSDK = 23; //Adsdk

            /// <summary>
            /// Pairs with API_VERSION.SELRENEX.
            /// </summary>
            public const int ADSDK_ECOMM_SELRENEX = 26; // Adsdk Ecomm SELRENEX

            /// <summary>
            /// Pairs with API_VERSION.FENVAVO.
            /// </summary>
            public const int ADSDK_ECOMM_FENVAVO = 27; // Adsdk Ecomm Fenvavo

            /// <summary>
            /// Named by the older engine; no configuration in these sources numbers it.
            /// </summary>
            public const int OPEN_BETA = -1;
        }

        /// <summary>
        /// Serial / TCP switch over direction.
        /// </summary>
        public enum SWITCH_OVER_FLAG
        {
            /// <summary>
            /// 0 is the enum default, so an unset flag means no switchover.
            /// </summary>
            NO_SWITCHOVER = 0,
            /// <summary>
            /// Switch from serial to TCP.
            /// </summary>
            SERIAL_TO_TCP = 1,
            /// <summary>
            /// Switch from TCP to serial.
            /// </summary>
            TCP_TO_SERIAL = 2
        }

        #region Registration / Installation / Updation

        /// <summary>
        /// Mutable static ints, like HOST_COMMUNICATION_MODE. DefaultMode is 0.
        /// </summary>
        public static class SDK_REGISTRATION_MODE
        {
            /// <summary>
            /// Default mode is 0.
            /// </summary>
            public static int DefaultMode = 0;

            /// <summary>
            /// Registration driven by the POS.
            /// </summary>
            public static int POSDriven = 1;

            /// <summary>
            /// Registration driven by the BELTETRA.
            /// </summary>
            public static int BELTETRADriven = 2;
        }

        #endregion

        #region Transaction

        #region AESDK Transaction Code

        /// <summary>
        /// Two-digit, zero-padded string codes. LoadDefaultCollections reflects over every public
        /// const here to fill DIC_AESDK_TRAN_TYPES, so the values must stay unique and keep their
        /// leading zero.
        /// </summary>
        public static class AESDK_TRANSACTION_TYPE
        {
            #region Purchase Transaction

            #region Tender Transaction

            /// <summary>
            /// Maps to host CREDIT_ORDER "1".
            /// </summary>
            public const string SALE="01";
            /// <summary>
            /// Maps to host CREDIT_RETURN "2".
            /// </summary>
            public const string REFUND_SALE="02";
            /// <summary>
            /// Not mapped by GetHostTransactionType, so it passes through as "03".
            /// </summary>
            public const string REFUND_VOID="03";
            /// <summary>
            /// Maps to host CREDIT_PREAUTH "3".
            /// </summary>
            public const string PRE_AUTH="04";
            /// <summary>
            /// Maps to host CREDIT_POSTAUTH "4".
            /// </summary>
            public const string POST_AUTH="05";
            /// <summary>
            /// Maps to host CREDIT_VOID "5".
            /// </summary>
            public const string VOID="06";
            public const string PRESALE="07";
            /// <summary>
            /// "08" and "10" are unused.
            /// </summary>
            public const string REVERSAL="09";
            public const string GIFT="11";
            public const string BALANCE_INQUIRY="12";
            public const string BALANCE_TRANSFER="13";
            public const string DE_ACTIVATE_WITH_REFUND="14";
            public const string DE_ACTIVATE_WO_REFUND="15";
            public const string RELOAD_GIFT_CARD="16";
            public const string GIFT_ISSUE="17";
            public const string GIFT_BALANCE_MERGE="19";
            public const string GIFT_VOID="20";
            public const string GIFT_CASHOUT="21";
            /// <summary>
            /// Code 22 is unused.
            /// </summary>
            public const string MERCHANDISE_RETURN = "23";
            public const string EWI_SALE="24";
            public const string VOID_BALANCE="25";
            public const string EXCHANGE_RATE="29";
            public const string CHECK_TRANSACTION="36";
            public const string UPDATE_GALDENO_IVR="39";
            public const string UPDATE_PROCESSOR_IVR="40";
            public const string ADD_TENDER="41";
            public const string DEBIT_EXCHANGE="42";
            public const string CREDIT_EXCHANGE="43";
            public const string SEND_PURCHASE="44";
            public const string TENDER_EXCHANGE="45";
            public const string REWARD_PURCHASE="46";
            public const string SEND_TAKE="47";
            public const string TIP_ADJUSTMENT="48";
            public const string PLCC_PLAY_PLAN="50";
            public const string PLCC_PAYMENT="53";
            public const string PLCC_ACCOUNT_INQUIRY="54";
            public const string AVS_CHECK="55";
            public const string CANCEL_TRANSACTION="76";
            public const string GET_LAST_TRANSACTION_RESPONSE="77";
            public const string GET_TRANSACTION_STATUS="78";
            public const string THIRD_PARTY_TOKEN_EXCHANGE="79";
            public const string BILLER_TOKEN_TRANSACTION="80";
            public const string PTR_TRANSACTION="81";
            public const string ITEM_QUALIFICATION_EPP="82";
            public const string PIN_ON_RECEIPT_SALE="83";
            public const string PIN_ON_RECEIPT_RETURN="84";
            /// <summary>
            /// The highest AESDK transaction code defined.
            /// </summary>
            public const string APPROVAL_CODE_VALIDATION="89";

            #endregion Tender Transaction

            #endregion

            #endregion

        }
        #endregion AESDK Transaction Code        

        #region RequestStatus

        /// <summary>
        /// Three-digit, zero-padded status strings. "000" means uploaded.
        /// </summary>
        public static class REQUEST_STATUS
        {
            /// <summary>
            /// Success is "000".
            /// </summary>
            public const string Uploaded = "000";

            public const string NotPresent = "001";

            public const string Processing = "002";

            public const string ErrorUploading = "003";

            public const string UpdationDeletion = "004";

            public const string Saved = "005";

            public const string DecryptionFailed = "006";

            public const string DBInsertionFailed = "007";

            public const string BadRequest = "008";

            public const string TIDNotPresent = "009";

            public const string Logged = "010";
        }
        #endregion

        #region ValidationErrorMessages

        #region Tender Amount Entry

        /// <summary>
        /// Control characters by their ASCII names. They repeat the values of the Mconst* fields on
        /// AesdkConstant.
        /// </summary>
        public static class HEX_CODE
        {
            /// <summary>
            /// NUL is '\0'.
            /// </summary>
            public const char NUL = '\x0000';                           /* Null */

            /// <summary>
            /// SOH is 0x01.
            /// </summary>
            public const char SOH = '\x0001';                           /* Start of Heading */

            /// <summary>
            /// STX, same as MonstSTX.
            /// </summary>
            public const char STX = '\x0002';                           /* Start of Text */

            /// <summary>
            /// ETX, same as MconstETX.
            /// </summary>
            public const char ETX = '\x0003';                           /* End of Text */

            public const char EOT = '\x0004';                           /* End of Transmission */

            public const char ENQ = '\x0005';                           /* Enquiry */

            public const char ACK = '\x0006';                           /* Acknowledgment */

            public const char BEL = '\x0007';                           /* Bell */

            public const char BS = '\x0008';                           /* Backspace */

            public const char HT = '\x0009';                           /* Horizontal tab */

            public const char LF = '\x000a';                           /* Line feed */

            public const char VT = '\x000b';                           /* Vertical tab */

            public const char FF = '\x000c';                           /* Form feed */

            public const char CR = '\x000d';                           /* Carriage return */

            public const char SO = '\x000e';                           /* Shift Out */

            public const char SI = '\x000f';                           /* Shift In */

            public const char DLE = '\x0010';                           /* Data link escape */

            public const char DC1 = '\x0011';                           /* Device control 1 */
            
            public const char DC2 = '\x0012';                           /* Device control 2 */

            public const char DC3 = '\x0013';                           /* Device control 3 */

            public const char DC4 = '\x0014';                           /* Device control 4 */

            public const char NAK = '\x0015';                           /* Negative ACK */

            public const char SYN = '\x0016';                           /* Synchronous idle */

            public const char ETB = '\x0017';                           /* End of transm. block */

            public const char CAN = '\x0018';                           /* Cancel */

            public const char EM = '\x0019';                           /* End of medium */

            public const char SUB = '\x001a';                           /* Substitute */

            public const char ESC = '\x001b';                           /* Escape */

            /// <summary>
            /// FS, same as MconstFS.
            /// </summary>
            public const char FS = '\x001c';                           /* File separator */

            public const char GS = '\x001d';                           /* Group separator */

            public const char RS = '\x001e';                           /* Record separator */

            public const char US = '\x001f';                           /* Unit separator */

            /// <summary>
            /// DEL is 0x7F and sits outside the 0x00–0x1F control range.
            /// </summary>
            public const char DEL = '\x007f';                           /* Delete */
        }
        #endregion

        #region New Constant
        /// <summary>
        /// Sent as a string.
        /// </summary>
        public static class COMMUNICATION_TYPE
        {
            /// <summary>
            /// Same value as INDUSTRY_CODE.DEFAULT, but they are separate codes.
            /// </summary>
            public const string DEFAULT = "1";
        }

        /// <summary>
        /// Two-digit string codes. ReceiptInfoDataForLanguages.LanguageIndicator carries these
        /// values.
        /// </summary>
        public static class LANGUAGE_INDICATOR
        {
            /// <summary>
            /// English.
            /// </summary>
            public const string ENGLISH = "00";

            /// <summary>
            /// French.
            /// </summary>
            public const string FRENCH = "04";

            /// <summary>
            /// Spanish.
            /// </summary>
            public const string SPANISH = "05";
        }
            
        /// <summary>
        /// Sent as a string.
        /// </summary>
        public static class INDUSTRY_CODE
        {
            /// <summary>
            /// DEFAULT
            /// </summary>
            public const string DEFAULT = "1";
        }

        /// <summary>
        /// Token type codes.
        /// </summary>
        public static class TOKEN_TYPE
        {
            /// <summary>
            /// OneTimeToken
            /// </summary>
            public const string ONE_TIME_TOKEN = "1";

            /// <summary>
            /// OneOrderToken
            /// </summary>
            public const string ONE_ORDER_TOKEN = "2";
        }
        /// <summary>
        /// Transaction Format
        /// </summary>
        public static class ENTRY_DATA_SOURCE
        {
            /// <summary>
            /// KEYED Transaction
            /// </summary>
            public const string KEYED="3";

            /// <summary>
            /// Token_Based_Transactions
            /// </summary>
            public const string TOKEN_BASED_TRANSACTIONS="15";
        }

        /// <summary>
        /// Device codes of the BELTETRA
        /// </summary>
        public static class BELTETRA_DEVICE_CODE
        {
            /// <summary>
            /// This numbering is not the same as Installation_FormFactorCode: HyperCom is 1 here
            /// but 6 there.
            /// </summary>
            public const string POS_HyperCom = "1";
            public const string POS_VeriFone_Vx_Family = "2";
            public const string Virtual_Terminal = "3";
            public const string IVR = "4";
            public const string Mobile_Apps = "5";
            public const string Windows = "6";
            public const string POS_Sybeno = "7";
            public const string POS_Micros = "8";
            public const string Sybeno_Signature_Capture = "9";
            public const string POS_VeriFone_Mx8xx_Family = "10";
            public const string Merchant_Portal = "11";
            public const string Tablet = "12";
            public const string IPhone = "13";
            public const string IPad = "14";
            public const string EvmevexTouch = "15";
            public const string POS_VeriFone_Mx9xx_Family = "16";
            /// <summary>
            /// Codes 17 to 19 are unused.
            /// </summary>
            public const string ADK = "20";
        }

        /// <summary>
        /// Form factor codes
        /// </summary>
        public static class FORM_FACTOR_CODE
        {
            /// <summary>
            /// Only one form factor code is defined here.
            /// </summary>
            public const string DIGITAL_PAYMENTS = "8";
        }

        /// <summary>
        /// Reasons for a key exchange
        /// </summary>
        public static class KeyExchangeReason
        {
            /// <summary>
            /// Free-text reasons. These strings are sent or logged as they are, so their exact
            /// spelling and spacing matter.
            /// </summary>
            public const string DAILY_REBOOT = "DAILY REBOOT";
            public const string BEFORE_TRANSACTION = "BEFORE TRANSACTION";
            public const string MANUAL_REBOOT = "MANUAL REBOOT";
            public const string REGISTRATION = "REGISTRATION";
            public const string ON_KEY_EXCHANGE_FAILED = "ON KEY_EXCHANGE FAILED";
            public const string RE_REGISTRATION = "RE-REGISTRATION";
            public const string CRASH_POWER_FAILURE = "CRASH_POWER_FAILURE";
            public const string AutoInstallReboot = "AUTO INSTALLATION REBOOT";
            /// <summary>
            /// This value contains two spaces between COM and PORT, and matching is exact.
            /// </summary>
            public const string COMPortActivate = "COM  PORT ACTIVATE";
            public const string GetSCPDetails = "GET SCP DETAILS";
        }
        #endregion

        #region Reversal Info

        /// <summary>
        /// This class holds the constant values for reversal identifier
        /// </summary>
        public static class REVERSAL_IDENTIFIER
        {
            /// <summary>
            /// timeout reversal
            /// </summary>
            public const string TIMEOUT_REVERSAL = "T";

            /// <summary>
            /// failed reversal
            /// </summary>
            public const string FAILED_REVERSAL = "F";
        }

        /// <summary>
        /// This class holds the constant values for reversal reason
        /// </summary>
        public static class REVERSAL_REASON
        {
            /// <summary>
            /// initial reversal
            /// </summary>
            public const string TIMEOUT_REVERSAL = "201";

            /// <summary>
            /// failed reversal
            /// </summary>
            public const string FAILED_REVERSAL = "501";
        }

        #endregion Reversal Info        

        #region Offline Surveying

        /// <summary>
        /// ISO 4217 numeric code as a string; 840 is USD.
        /// </summary>
        public static class CURRENCY_CODE
        {
            /// <summary>
            /// USD as ISO 4217 numeric "840".
            /// </summary>
            public const string USD = "840";
        }


        #region AgentApp Offline DDPacket request type

        /// <summary>
        /// Short type tags for offline DD packets. OfflineSetTxN is "STR" with no leading O, unlike
        /// the others.
        /// </summary>
        public static class OfflineDdRequestType
        {
            /// <summary>
            /// Reversal TxN offline DD packet type
            /// </summary>
            public const string OfflineReversal = "OR";

            /// <summary>
            /// SaleWithReversal TxN offline DD packet type
            /// </summary>
            public const string OfflineSaleWithReversal = "OTR";

            /// <summary>
            /// Sale TxN offline DD packet type
            /// </summary>
            public const string OfflineSale = "OT";

            /// <summary>
            /// Signature offline DD packet type
            /// </summary>
            public const string OfflineSignature = "OS";

            /// <summary>
            /// Void TxN offline DD packet type
            /// </summary>
            public const string OfflineVoid = "OV";

            /// <summary>
            /// Survey TxN offline DD packet type
            /// </summary>
            public const string OfflineSurveyTxN = "OST";

            /// <summary>
            /// Set TxN offline DD packet type
            /// </summary>
            public const string OfflineSetTxN = "STR";
            /// <summary>
            /// Close TxN offline DD packet type
            /// </summary>
            public const string OfflineCloseTxN = "OCT";

            /// <summary>
            /// VoidWithReversal TxN offline DD packet type
            /// </summary>
            public const string OfflineVoidWithReversal = "OVR";
        }

        /// <summary>
        /// Two-digit, zero-padded codes. From "01" to "37" they mostly come in groups for one
        /// transaction kind: with ticket, with request, for deletion, and logging.
        /// </summary>
        public static class PACKET_TYPE
        {
            /// <summary>
            /// Contains the packet type values for TxN in surveying external database
            /// </summary>
            public const string TxNWithOfflineTicketNumber = "01";

            /// <summary>
            /// Contains the packet type values for TxN with app request in surveying external database
            /// </summary>
            public const string TxNWithOfflineTicketNumberAndRequest = "02";

            /// <summary>
            /// Contains the packet type values for TxN for deletion in surveying external database
            /// </summary>
            public const string TxNWithOfflineTicketNumberForDeletion = "03";

            /// <summary>
            /// Contains the packet type values for signature in surveying external database
            /// </summary>
            public const string SignatureWithOfflineTicketNumber = "04";

            /// <summary>
            /// Contains the packet type values for signature with app request in surveying external database
            /// </summary>
            public const string SignatureWithOfflineTicketNumberAndRequest = "05";

            /// <summary>
            /// Contains the packet type values for signature for deletion in surveying external database
            /// </summary>
            public const string SignatureWithOfflineTicketNumberForDeletion = "06";

            /// <summary>
            /// Contains the packet type values for reversal in surveying external database
            /// </summary>
            public const string ReversalWithOfflineTicketNumber = "07";

            /// <summary>
            /// Contains the packet type values for reversal with app request in surveying external database
            /// </summary>
            public const string ReversalWithOfflineTicketNumberAndRequest = "08";

            /// <summary>
            /// Contains the packet type values for reversal for deletion in surveying external database
            /// </summary>
            public const string ReversalWithOfflineTicketNumberForDeletion = "09";

            /// <summary>
            /// Contains the packet type values for refund TxN in surveying external database
            /// </summary>
            public const string RefundTxNWithOfflineTicketNumber = "10";

            /// <summary>
            /// Contains the packet type values for refund TxN with app request in surveying external database
            /// </summary>
            public const string RefundTxNWithOfflineTicketNumberAndRequest = "11";

            /// <summary>
            /// Contains the packet type values for refund TxN for deletion in surveying external database
            /// </summary>
            public const string RefundTxNWithOfflineTicketNumberForDeletion = "12";

            /// <summary>
            /// Contains the packet type values for void TxN in surveying external database
            /// </summary>
            public const string VoidTxNWithOfflineTicketNumber = "13";

            /// <summary>
            /// Contains the packet type values for void TxN with app request in surveying external database
            /// </summary>
            public const string VoidTxNWithOfflineTicketNumberAndRequest = "14";

            /// <summary>
            /// Contains the packet type values for void TxN for deletion in surveying external database
            /// </summary>
            public const string VoidTxNWithOfflineTicketNumberForDeletion = "15";

            /// <summary>
            /// Contains the packet type values for TxN logging in surveying external database
            /// </summary>
            public const string TxNForLogging = "16";

            /// <summary>
            /// Contains the packet type values for signature logging in surveying external database
            /// </summary>
            public const string SigantureForLogging = "17";

            /// <summary>
            /// Contains the packet type values for reversal logging in surveying external database
            /// </summary>
            public const string ReversalForLogging = "18";

            /// <summary>
            /// Contains the packet type values for refund logging in surveying external database
            /// </summary>
            public const string RefundForLogging = "19";

            /// <summary>
            /// Contains the packet type values for void logging in surveying external database
            /// </summary>
            public const string VoidForLogging = "20";

            /// <summary>
            /// Contains the packet type values for TelbedorIVR in surveying external database
            /// </summary>
            public const string TelbedorIVRTxNWithOfflineTicketNumber = "21";

            /// <summary>
            /// Contains the packet type values for TelbedorIVRWithApp in surveying external database
            /// </summary>
            public const string TelbedorIVRTxNWithOfflineTicketNumberAndRequest = "22";

            /// <summary>
            /// Contains the packet type values for TelbedorIVRForDeletion in surveying external database
            /// </summary>
            public const string TelbedorIVRTxNWithOfflineTicketNumberForDeletion = "23";

            /// <summary>
            /// Contains the packet type values for AURUSIVRLogging in surveying external database
            /// </summary>
            public const string TelbedorIVRForLogging = "24";

            /// <summary>
            /// Contains the packet type values for ProcessorIVR in surveying external database
            /// </summary>
            public const string ProcessorIVRTxNWithOfflineTicketNumber = "25";

            /// <summary>
            /// Contains the packet type values for ProcessorIVRWithApp in surveying external database
            /// </summary>
            public const string ProcessorIVRTxNWithOfflineTicketNumberAndRequest = "26";

            /// <summary>
            /// Contains the packet type values for ProcessorIVRForDeletion in surveying external database
            /// </summary>
            public const string ProcessorIVRTxNWithOfflineTicketNumberForDeletion = "27";

            /// <summary>
            /// Contains the packet type values for ProcessorIVRLogging in surveying external database
            /// </summary>
            public const string ProcessorIVRForLogging = "28";

            /// <summary>
            /// Contains the packet type values for TipAdjustment in surveying external database
            /// </summary>
            public const string TipAdjTxNWithOfflineTicketNumber = "29";

            /// <summary>
            /// Contains the packet type values for TipAdjustmentWithApp in surveying external database
            /// </summary>
            public const string TipAdjTxNWithOfflineTicketNumberAndRequest = "30";

            /// <summary>
            /// Contains the packet type values for TipAdjustmentForDeletion in surveying external database
            /// </summary>
            public const string TipAdjTxNWithOfflineTicketNumberForDeletion = "31";

            /// <summary>
            /// Contains the packet type values for TipAdjustmentForLogging in surveying external database
            /// </summary>
            public const string TipAdjTxNForLogging = "32";

            /// <summary>
            /// Contains the packet type values for Survey in surveying external database
            /// </summary>
            public const string SurveyTxNWithOfflineTicketNumberAndRequest = "33";

            /// <summary>
            /// Contains the packet type values for Close in surveying external database
            /// </summary>
            public const string CloseTxNWithOfflineTicketNumber = "34";

            /// <summary>
            /// Contains the packet type values for CloseWithApp in surveying external database
            /// </summary>
            public const string CloseTxNWithOfflineTicketNumberAndRequest = "35";

            /// <summary>
            /// Contains the packet type values for CloseForDeletion in surveying external database
            /// </summary>
            public const string CloseTxNWithOfflineTicketNumberForDeletion = "36";

            /// <summary>
            /// Contains the packet type values for CloseForLogging in surveying external database
            /// </summary>
            public const string CloseTxNForLogging = "37";

            /// <summary>
            /// Contains the packet type values for SetParametersWithApp in surveying external ddatabase
            /// </summary>
            public const string SetParameterTxNWithOfflineTicketNumberAndRequest = "38";
        }

        #endregion

        #region Status codes
        /// <summary>
        /// Numeric status codes kept as strings. They are not in numeric order;
        /// TRANSACTION_NOT_FOUND "222" is last.
        /// </summary>
        public static class STATUS_CODES
        {
            #region ProcessorNotReachable

            /// <summary>
            /// Processor not reachable.
            /// </summary>
            public const string PROCESSOR_NOT_REACHABLE = "228";

            #endregion

            #region HsmNotReachable

            /// <summary>
            /// HSM not reachable.
            /// </summary>
            public const string HSM_NOT_REACHABLE = "345";

            /// <summary>
            /// Follows HSM_NOT_REACHABLE.
            /// </summary>
            public const string HSM_FAILED_TO_RESPONSE = "346";

            #endregion

            #region UnderDevelopment

            /// <summary>
            /// The numeric suffix keeps apart several codes that share the same meaning.
            /// </summary>
            public const string PLEASE_TRY_AGAIN_351 = "351";

            #endregion

            #region HostDecryptionFailed

            /// <summary>
            /// Host decryption failed.
            /// </summary>
            public const string HOST_DECRYPTION_FAILED = "394";

            #endregion

            #region UnderDevelopment

            /// <summary>
            /// Same meaning as 351, different code.
            /// </summary>
            public const string PLEASE_TRY_AGAIN_478 = "478";

            #endregion

            #region VariantAlsoNegotiates

            /// <summary>
            /// 506 to 511 have the same numbers as HTTP 5xx statuses of the same names.
            /// </summary>
            public const string VARIANT_ALSO_NEGOTIATES = "506";

            #endregion

            #region InsufficientStorage

            /// <summary>
            /// HTTP-style 507.
            /// </summary>
            public const string INSUFFICIENT_STORAGE = "507";

            #endregion

            #region LoopDetected

            /// <summary>
            /// HTTP-style 508.
            /// </summary>
            public const string LOOP_DETECTED = "508";

            #endregion

            #region NotExtended

            /// <summary>
            /// HTTP-style 510.
            /// </summary>
            public const string NOT_EXTENDED = "510";

            #endregion

            #region NetworkAuthenticationRequired

            /// <summary>
            /// HTTP-style 511.
            /// </summary>
            public const string NETWORK_AUTHENTICATION_REQUIRED = "511";

            #endregion

            #region UnderDevelopment

            /// <summary>
            /// Same meaning as 351, different code.
            /// </summary>
            public const string PLEASE_TRY_AGAIN_512 = "512";

            #endregion

            #region RSADecryptionFailed

            /// <summary>
            /// RSA decryption failed.
            /// </summary>
            public const string RSA_DECRYPTION_FAILED = "516";

            #endregion

            #region UnderDevelopment

            /// <summary>
            /// Same meaning as 351, different code.
            /// </summary>
            public const string PLEASE_TRY_AGAIN_561 = "561";

            #endregion

            #region NoResponseFromProcessor

            /// <summary>
            /// No response from the processor.
            /// </summary>
            public const string NO_RESPONSE_FROM_PROCESSOR = "597";

            #endregion

            #region TransactionNotFound

            /// <summary>
            /// Transaction not found.
            /// </summary>
            public const string TRANSACTION_NOT_FOUND = "222";

            #endregion
        }
        #endregion

        #region Auto Installation and Auto Download feature
        
        /// <summary>
        /// String codes from 1 to 6.
        /// </summary>
        public static class INSTALLATION_TYPE
        {
            /// <summary>
            /// Split registration is "1".
            /// </summary>
            public const string SPLIT_REGISTRATION = "1";

            /// <summary>
            /// Embedded registration is "2".
            /// </summary>
            public const string EMBEDDED_REGISTRATION = "2";
            
            /// <summary>
            /// Auto installation for payment is "3".
            /// </summary>
            public const string AUTO_INSTALLATION_FOR_PAYMENT = "3";

            /// <summary>
            /// Auto installation for non-payment is "4".
            /// </summary>
            public const string AUTO_INSTALLATION_FOR_NON_PAYMENT = "4";

            /// <summary>
            /// Fusion auto installation is "5".
            /// </summary>
            public const string FUSION_AUTO_INSTALLATION = "5";

            /// <summary>
            /// Retrieve auto installation details is "6".
            /// </summary>
            public const string RETRIEVE_AUTO_INSTALLATION_DETAILS = "6";
        }       

        /// <summary>
        /// Sdi Message
        /// </summary>
        public static class SdiMessages
        {
            #region SdiMessages
            /// <summary>
            /// Vfi Failure Message
            /// </summary>
            public const string VfiFailure = "VFI_FAILURE_ERROR";

            /// <summary>
            /// Vfi Success Message
            /// </summary>
            public const string VfiSuccess = "VFI_SUCCESS";
            #endregion
        }

        /// <summary>
        /// The int default 0 means ViaFormAgent.
        /// </summary>
        public static class AUTO_INSTALLATION_TYPE
        {
            #region AutoInstallationTypes
            /// <summary>
            /// Zero, so this is the default.
            /// </summary>
            public const int ViaFormAgent = 0;

            /// <summary>
            /// ADA is 1.
            /// </summary>
            public const int ViaADA = 1;
            #endregion
        }

        /// <summary>
        /// The numbers are not contiguous (1 is unused), so compare against these constants, not
        /// ranges.
        /// </summary>
        public static class ServiceType
        {
            #region Service Types

            /// <summary>
            /// Service running for Transaction Services
            /// </summary>
            public const int TransactionService = 0;

            /// <summary>
            /// Service running for Registration
            /// </summary>
            public const int RegisterFormfactor = 2;

            /// <summary>
            /// Service running for template parameter upload
            /// </summary>
            public const int GetLiveTemplateParameters = 3;

            /// <summary>
            /// Service running for checking firmware upgradation status
            /// </summary>
            public const int ConfirmUpgradeEventStatus = 4;

            /// <summary>
            /// Service running for getting auto installation details
            /// </summary>
            public const int GetAutoInstallationDetails = 5;

            /// <summary>
            /// Service running for checking any updation is available and need to download the same
            /// </summary>
            // ReSharper disable once InconsistentNaming
            public const int GetAutoDownloadDetails = 6;

            /// <summary>
            /// Service running for store n forward request
            /// </summary>
            public const int StoreAndForwardService = 11;

            /// <summary>
            /// Service running for state management hb
            /// </summary>
            public const int StateManagementHBService = 22;

            /// <summary>
            /// Service running for state management
            /// </summary>
            public const int StateManagementService = 99;

            #endregion
        }

        /// <summary>
        /// Start and stop are 1 and 2. Values 3 to 7 mark which restart or registration event the
        /// service is running after.
        /// </summary>
        public static class ServiceStatus
        {
            #region Service Operation Types
            /// <summary>
            /// Service got started
            /// </summary>
            public const int Start = 1;

            /// <summary>
            /// Service got stopped
            /// </summary>
            public const int Stop = 2;

            /// <summary>
            /// This status would be chosen if registration type is 1 (Split registration) or 2 (Embedded Registration HC)
            /// </summary>
            public const int AfterRegistration = 3;

            /// <summary>
            /// This status would be chosen if registration type is 3 (VF Auto Installation) Payment only
            /// </summary>
            public const int AfterRe_Registration = 4;

            /// <summary>
            /// This status would be chosen if registration type is 3 VF (Auto Installation) payment only && registration status is nt lyk R/s/i
            /// </summary>
            public const int AfterDailyReboot = 5;

            /// <summary>
            /// Set "AutoInstalationReboot"
            /// </summary>
            public const int AfterAutoInstallReboot = 6;

            /// <summary>
            ///  Set "COMPortActivateReboot"
            /// </summary>
            public const int AfterCOMPortActivateReboot = 7;
            #endregion
        }

        #endregion

        #region Service Connectivity

        /// <summary>
        /// This enumeration helps to check whether Transaction URL or Form Factor Module URL is to be used
        /// </summary>
        public enum URL_TYPE
        {
            /// <summary>
            /// Used in Transaction URL
            /// </summary>
            TRANSACTION_URL = 1,

            /// <summary>
            /// Used in Form Factor Manager URL 
            /// </summary>
            FORM_FACTOR_MANAGER_URL = 2,

            /// <summary>
            /// Used in State Management URL 
            /// </summary>
            STATE_MANAGEMENT_URL = 3,

            Transaction = TRANSACTION_URL,

            FormFactor = FORM_FACTOR_MANAGER_URL,

            ECRREADY = FORM_FACTOR_MANAGER_URL
        }

        /// <summary>
        /// This enumeration helps to check whether PRIMARY or SECONDARY URL is to be used
        /// </summary>
        public enum URL_MODE
        {
            /// <summary>
            /// Connect with primary URL
            /// </summary>
            PRIMARY = 1,

            /// <summary>
            /// Connect with secondary URL
            /// </summary>
            SECONDARY = 2
        }

        #endregion
        #endregion
        #endregion
        #endregion
    }

    /// <summary>
    /// Checks for adsdk specification version (of requests and responses).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AdsdkSpecAttribute : Attribute
    {
        /// <summary>
        /// The min adsdk spec version which is compatible for the request or response.
        /// </summary>
        public string Version { get; set; }
    }
}
