/*
 * Translates transaction type codes that arrive in AESDK requests into host transaction codes, and
 * holds fixed codes for a sub-transaction type, a wallet identifier and PLC transaction data.
 * GetHostTransactionType is a plain lookup with exact string matching. A few two-digit request
 * codes are translated, and every other string passes through unchanged, including null and empty,
 * so a caller may already supply a host code. The three smaller classes use public static fields
 * that are not readonly, so any code can reassign them at run time.
 */
namespace ServiceManager.UtilityManager
{
    #region Namespaces

    using System;

    #endregion

    /// <summary>
    /// AESDK Host transaction type
    /// Any new host transaction has to be added here
    /// </summary>
    public static class HOST_TRANSACTION_TYPE
    {
        public const string CREDIT_ORDER = "1";
        public const string CREDIT_RETURN = "2";
        public const string CREDIT_PREAUTH = "3";
        public const string CREDIT_POSTAUTH = "4";
        public const string CREDIT_VOID = "5";
        public const string CREDIT_REVERSAL = "6";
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
        public const string FLEET_REVERSAL = "246";
        public const string PLCC_REVERSAL = "206";
        public const string EBT_REVERSAL = "226";
        public const string REVERSAL = "9";
        public const string GIFT_REDEEM = "42";
        public const string GIFT_PREAUTH = "57";
        public const string GIFT_POSTAUTH = "58";
        public const string GET_CARD_PROCESSOR_TOKEN = "119";
        public const string VALIDATE_MERCHANT_DETAILS = "133";
        public const string GET_SESSION_TOKEN_REQUEST = "132";
        public const string GET_BILLER_TOKEN_REQUEST = "130";
        public const string SUB_TRANSAC_PAYPAL_TOKEN = "33";
        public const string PLCC_IVR_SALE = "201";
        public const string PLCC_IVR_PREAUTH = "203";

        /// <summary>
        /// Matching is ordinal and exact. For example, "01" gives "1", "18" gives GIFT_REDEEM "42"
        /// and "81" gives PROCESS_TRANSACTION_REQUEST "108". "1" or " 01" is not translated. A code
        /// such as "63" is not matched and comes back as "63", which has the same value as
        /// KEY_EXCHANGE.
        /// </summary>
        public static String GetHostTransactionType(string str_AESDK_TRANSACTION_TYPE)
        {
            if (str_AESDK_TRANSACTION_TYPE == "01")
            {
                return CREDIT_ORDER;
            }
            else if (str_AESDK_TRANSACTION_TYPE == "02")
            {
                return CREDIT_RETURN;
            }
            else if (str_AESDK_TRANSACTION_TYPE == "04")
            {
                return CREDIT_PREAUTH;
            }
            else if (str_AESDK_TRANSACTION_TYPE == "05")
            {
                return CREDIT_POSTAUTH;
            }
            else if (str_AESDK_TRANSACTION_TYPE == "06")
            {
                return CREDIT_VOID;
            }
            else if (str_AESDK_TRANSACTION_TYPE == "18")
            {
                return HOST_TRANSACTION_TYPE.GIFT_REDEEM;
            }
            else if (str_AESDK_TRANSACTION_TYPE == "81")
            {
                return HOST_TRANSACTION_TYPE.PROCESS_TRANSACTION_REQUEST;
            }
            else
            {
                // The input is returned as it came, so null in gives null out and an unknown code
                // reaches the caller untouched.
                return str_AESDK_TRANSACTION_TYPE;
            }
        }
    }

    /// <summary>
    /// AESDK Host Sub transaction type
    /// </summary>
    public static class HOST_SUB_TRANSACTION_TYPE
    {
        /// <summary>
        /// This is a mutable static field, not a const, so a value assigned elsewhere at run time
        /// replaces "20" for every later reader.
        /// </summary>
        public static string PLC_RECORD_IVR_TRANSACTION_TYPE = "20";
    }

    /// <summary>
    ///  AESDK Wallet identifier constant
    /// </summary>
    public static class WALLET_IDENTIFIER
    {
        /// <summary>
        /// This is a static field rather than a const, so callers read the current value, which
        /// starts as "4".
        /// </summary>
        public static string PayPal_Wallet_Identifier = "4";
    }

    /// <summary>
    /// PLC Transaction Data
    /// </summary>
    public static class PLC_TRANSACTION_DATA
    {
        /// <summary>
        /// These three values are static and writable, not constants. Each starts as the literal
        /// shown and keeps that value unless other code reassigns it.
        /// </summary>
        public static string PLCC_Sequence_Number = "001";
        public static string POSVERSION = "175";
        public static string STR_Card_Type = "PLC";
    }
}
