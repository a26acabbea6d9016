/*
 * Holds the fixed codes used across the service. ClConstants nests groups for transaction types,
 * CVM and receipt flags, processor modes, device messages and session keys, and top-level classes
 * hold transaction code strings and API version strings. Nothing here runs logic; callers compare
 * against these values, so changing one changes what every such comparison accepts.
 */
using System;
using ServiceManager.UtilityManager;

namespace ServiceManager.UtilityManager
{
    public static class ClConstants
    {
        /// <summary>
        /// A JSON string whose flags are the strings "true" and "false" rather than JSON booleans,
        /// so anything reading it gets string values.
        /// </summary>
        public const string ConnectBluetoothJson = "{\"device\":\"e355\",\"sdi\":\"true\",\"type\":\"bluetooth\",\"DisplayNameSubStr\":\"Verix\",\"passthrough\":\"false\",\"force_synchronous_responses\":\"true\"}";
                
        public static class TransactionTypeCode
        {            
            /// <summary>
            /// Unlike the const groups, these are writable static fields that any code can reassign
            /// at run time, and they hold digit strings rather than ints.
            /// </summary>
            public static string Transaction = "1";
            public static string StoreAndForward = "2";
            public static string Registration = "3";
            public static string StateManagement = "4";
            public static string Init = "5";
        }        
        public static class RequestTypeForGetLiveTemplate
        {
            /// <summary>
            /// There is no "2", so compare against these fields instead of assuming a continuous
            /// range.
            /// </summary>
            public static string Config = "0";
            public static string Registration = "1";
            public static string ReRegistration = "3";
        }
       
        public static class ConfigSignUpType
        {
            /// <summary>
            /// Compare whole strings: "RR" begins with "R", so a prefix or first-character check
            /// would mistake ReRegistration for AfterRegistration.
            /// </summary>
            public static string AfterRegistration = "R";
            public static string AfterKeyExchange = "K";
            public static string AfterTransaction = "T";
            public static string ReRegistration = "RR";
        }

        public static class AIDProcessingFlag
        {
            public const int CREDIT = 1;
            public const int DEBIT = 2;
        }

        public static class CVMFlag
        {
            /// <summary>
            /// These differ from SignatureReceiptFlag: here SIGNATURE is 3 and NOCVM is 4, while
            /// there they are 4 and 0, so a value from one set can't be read as the other.
            /// </summary>
            public const int ONLine_PIN = 1;
            public const int OFFLine_PIN = 2;
            public const int SIGNATURE = 3;
            public const int NOCVM = 4;
            public const int CDCVM = 5;
        }

        public static class ProcessorMode
        {
            public const int FDMS = 1;
            public const int TSYS = 2;
            public const int CHASE = 3;
            public const int Elavon = 4;
            public const int Cardnet = 5;
            public const int Moneris = 6;
        }

        public static class SdiMessages
        {
            public const string VfiFailure = "VFI_FAILURE_ERROR";
            public const string VfiSuccess = "VFI_SUCCESS";
        }

        public static class SignatureReceiptFlag
        {
            /// <summary>
            /// These are not bit flags: SIGNATURE_AND_PIN is 5, while SIGNATURE | PIN would be 6.
            /// </summary>
            public const int SIGNATURE = 4;
            public const int PIN = 2;
            public const int SIGNATURE_AND_PIN = 5;

            public const int NOCVM = 0;

        }

        public static class TokenSessionKey
        {
            /// <summary>
            /// Keys are matched by their string values, not their identifiers: CardExipry holds
            /// "CardExpiry", while EMVCardExipry holds its own name spelled the same way.
            /// </summary>
            public const string Token = "Token";
            public const string TrackData = "TrackData";
            public const string KSN = "KSN";
            public const string EntryMode = "EntryMode";
            public const string Track1Data = "Track1Data";
            public const string Track2Data = "Track2Data";
            public const string PinBlock = "PinBlock";
            public const string KsnBlock = "KsnBlock";
            public const string IsTapCard = "IsTapCard";
            public const string CardExipry = "CardExpiry";
            public const string PassCode = "PassCode";
            public const string ZipCode ="ZipCode"; 
            public const string IsPinByPass = "IsPinByPass";
            public const string SSN = "SSN";
            public const string AnualIncome = "AnualIncome";
            public const string HomePhoneNumber = "HomePhoneNumber";
            public const string MonthlyDebit = "MonthlyDebit";
            public const string PLCCBalanceEnqCardData = "PLCCBalanceEnqCardData";

            public const string KI = "KI";
            public const string KIType = "KIType";
            public const string PLCCBalanceEntryMode = "PLCCBalanceEntryMode";
            public const string EMVCardExipry = "EMVCardExipry";
        }

        public static class TransactionType
        {            
            /// <summary>
            /// These int codes are a separate space from the string codes below: Credit_Sale is 1
            /// here, while AESDK_TRANSACTION_TYPE.SALE is "01".
            /// </summary>
            public const int Credit_Sale = 1;
            public const int Credit_Refund = 2;
            public const int PLCC_ACCOUNTLOOKUP = 208;
            public const int PLCC_APPLICANT_REQUEST = 211;

        }
    }

    public static class ADSDK_ORDER_TRANSACTION_TYPE
    {
        /// <summary>
        /// These codes reuse strings that also appear in AESDK_TRANSACTION_TYPE, so a value alone
        /// doesn't tell which group it belongs to.
        /// </summary>
        public const string ORDER_CONFIRM = "01"; // Reserve the order
        public const string ORDER_PROCESS = "02"; // Process the order
        public const string ORDER_UPDATE_AMOUNT = "03"; // Update the order amount
        public const string ORDER_RETURN = "04"; // Return the Order
        public const string ORDER_CANCEL = "05"; // Cancel the Order
        public const string ORDER_STATUS = "06"; // Transaction Status Check
    }
    public static class AESDK_SUB_TRANSACTION_TYPE
    {
        /// <summary>
        /// SALE and PREAUTH hold the same strings as the matching codes in AESDK_TRANSACTION_TYPE.
        /// </summary>
        public const string SALE = "01";
        public const string PREAUTH = "04";
        public const string ALTERNATE_PAYMENT_ENQUIRY = "51";
    
    }

    public static class AESDK_TRANSACTION_TYPE
    {
        /// <summary>
        /// Most codes are zero-padded two-digit strings, so "1" doesn't equal SALE.
        /// GET_TRANSACTION_STATUS has three digits, so no fixed width can be assumed.
        /// </summary>
        public const string SALE = "01";// Register Transaction - Sale Request
        public const string RETURN = "02";// Register Transaction Return / Credit Request
        public const string RETURN_VOID = "03";// Register Transaction Void Request
        public const string PREAUTH = "04";// Register Transaction Pre-Auth Request
        public const string POSTAUTH = "05";// Register Transaction Post-Auth Request
        public const string VOID = "06";// Register Transaction Void Request
        public const string REVERSAL = "09";// Register Transaction Reversal Request

        public const string SUBSCRIPTION = "81";// Register Transaction Subscription request


        public const string GET_TRANSACTION_STATUS = "116";

        //For Gift Card
        public const string GIFT_ACTIVATE                   = "11";
        public const string GIFT_BALANCE_INQUIRY            = "12";
        public const string GIFT_BALANCE_TRANSFER           = "13";
        public const string GIFT_DEACTIVATE_WITH_REFUND     = "14";
        public const string GIFT_DEACTIVATE_WITHOUT_REFUND  = "15";
        public const string GIFT_RELOAD                     = "16";
        public const string GIFT_ISSUE                      = "17";
        public const string GIFT_REDEEM                     = "18";
        public const string GIFT_BALANCE_MERGE              = "19";
        public const string GIFT_Void                       = "20";
        public const string GIFT_CASHOUT                    = "21"; 
        public const string GIFT_MERCHANDISE_RETURN         = "23";

        public const string SALE_TRANSACTION_USING_CHEQUE = "36";
        public const string GALDENO_IVR = "39";
        public const string RECORD_IVR = "40";
        public const string ADD_TENDER = "41";
        public const string DEBIT_EXCHANGE = "42";
        public const string CREDIT_EXCHANGE = "43";
        public const string SEND_PURCHASE = "44";
        public const string TENDER_EXCHANGE = "45";
        public const string REWARD_PURCHASE = "46";
        public const string SEND_TAKE = "47";

        public const string PLCC_PLAY_PLAN = "50"; // Register PLCC Play Plan request
        public const string PLCC_PAYMENT = "53";// Register Transaction PLCC Payment Request
        public const string PLCC_ACCOUNT_INQUIRY = "54";// Register Transaction PLCC Account Inquiry(Full Account No)

        public const string AVS_CHECK = "55";// Register Transaction PLCC AVS Check

        public const string APPROVAL_CODE_VALIDATION = "89";// Register Transaction PLCC Approval Code Validation
    


    }
    public static class API_VERSION
    {
        /// <summary>
        /// Versions are kept as text. An ordinal comparison orders these three correctly only
        /// because each one starts with "1." and has a two-digit minor part.
        /// </summary>
        public const string BBI = "1.27";
        public const string APTOS = "1.28";
        public const string ALLIED = "1.36";
    }  

}
