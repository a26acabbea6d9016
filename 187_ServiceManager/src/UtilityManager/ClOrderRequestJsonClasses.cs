/*
 * Translates order request type codes from AESDK requests into host order transaction codes, and
 * holds shared keys and integer mode values for receipt data, SDK registration, auto-install and
 * VSP settings. GetHostOrderTransType is an exact string lookup, and unknown codes pass through
 * unchanged. The mode and key classes use static fields, not constants, so code that compares
 * against them reads the current value, which any other code may reassign.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using log4net;
using ServiceManager.UtilityManager;

namespace ServiceManager.UtilityManager
{
    #region OrderRequestTransactionType
    public static class OrderRequestTransactionType
    {
        /// <summary>
        /// 2.1	OrderConfirm	136
        //2.2	UpdateAmount	140
        //2.3	OrderProcess	138
        //2.4	OrderReturn	    2
        //2.5	OrderCancel	    137
        //2.6	OrderStatus	    116
        /// </summary>
        public const string OrderConfirm = "136";
        public const string UpdateAmount = "140";
        public const string OrderProcess = "138";
        public const string OrderReturn = "2";
        public const string OrderCancel = "137";
        public const string OrderStatus = "116";

        /// <summary>
        /// The request order does not follow the host values. For example, "03" gives UpdateAmount
        /// "140" and "04" gives OrderReturn "2", which equals HOST_TRANSACTION_TYPE.CREDIT_RETURN.
        /// "07", an empty string or null come back unchanged.
        /// </summary>
        public static String GetHostOrderTransType(string ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST)
        {
            if (ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST == "01")
            {
                return OrderConfirm;
            }
            else if (ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST == "02")
            {
                return OrderProcess;
            }
            else if (ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST == "03")
            {
                return UpdateAmount;
            }
            else if (ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST == "05")
            {
                return OrderCancel;
            }
            else if (ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST == "04")
            {
                return OrderRequestTransactionType.OrderReturn;
            }
            else if (ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST == "06")
            {
                return OrderStatus;
            }
            else
            {
                return ADSDK_ORDER_TRANSACTION_TYPE_FROM_REQUEST;
            }
        }
    }
    #endregion
    #region AdditionalRecieptDataPara
    /// <summary>
    /// This class holds keys and labels for additional receipt data: short EMV tag names for sale
    /// requests, longer labels for IP connect, and text keys for approval code and amount. All of
    /// them are writable static strings.
    /// </summary>
    public static class AdditionalRecieptDataPara
    {
        // SALE IP CONNECT
        public static string REQ_PARAM_EMV_AID = "AID";
        public static string REQ_PARAM_EMV_TVR = "TVR";
        public static string REQ_PARAM_EMV_TSI = "TSI";
        public static string REQ_PARAM_EMV_ISO = "ISO";
        public static string REQ_PARAM_EMV_CID = "CID";
        public static string REQ_PARAM_EMV_IAD = "IAD";
        public static string REQ_PARAM_EMV_HRC = "HRC";
        public static string REQ_PARAM_EMV_ARC = "ARC";

        //  IP CONNECT
        public static string APPLICATION_CRYPTOGRAM = "APPLICATION CRYPTOGRAM";
        public static string APPLICATION_PREFERRED_NAME = "APPLICATION PREFERRED NAME";
        public static string APPLICATION_LABEL = "APPLICATION LABEL";

        // Multi Language
        
        public static string approvalCodeText = "ApprovalCode";
        public static string approvalAmount = "Amount";

    }
    #endregion

    /// <summary>
    /// BuildAutoInstallationDetailsRequest compares AESDK_CONFIG.SDKREGMODE against POSDriven to
    /// decide whether the configured POS ID is sent as the store identifier. The values 3 and 4
    /// have no name in this class.
    /// </summary>
    public static class SDKRegistrationMode
    {
        public static int DefaultMode = 0;
        public static int POSDriven = 1;
        public static int BELTETRADriven = 2;
        public static int MachineNameChanged = 5;

    }

    /// <summary>
    /// These are plain integer values with no enum behind them. Any code that compares a configured
    /// mode against them must use the same integers.
    /// </summary>
    public static class AutoInstallMode
    {
        public static int DefaultMode = 0;
        public static int NetworkLookUp = 1;
        public static int FileDriven = 2;
        public static int APIDriven = 3;
    }

    public static class VSPEnabledMode
    {
        public static int DefaultMode = 0;
        public static int PushMode = 1;
    }
}
