/*
 * Holds a validation outcome type and two containers that each keep one object per request type,
 * forty in all. RULE_SET keeps them in static fields, so every caller in the process reads and
 * writes the same forty references. RULE_SET_LOCAL declares the same fields, with the same names
 * and types, as instance fields, so each object owns its own set. RULE_SET also supplies a generic
 * Clone extension that deep-copies any object through a JSON round trip with Newtonsoft.Json. That
 * gives a caller a separate copy of a shared static object, which it can change without touching
 * the shared one.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;
    using static ServiceManager.UtilityManager.GlobalVar;
    using log4net;
    using ServiceManager.UtilityManager;

    /// <summary>
    /// Pairs a pass/fail flag with error text. A new instance reads as invalid until IsValidRequest
    /// is set to true.
    /// </summary>
    public class VALIDATION_RESULT
    {
        /// <summary>
        /// Defaults to false, so a result that is never filled in reads as a failed validation.
        /// </summary>
        public bool IsValidRequest = false;
        /// <summary>
        /// Left null until assigned, not empty, so read it with a null check.
        /// </summary>
        public string ErrorsInRequest;
    }
    /// <summary>
    /// Being static, non-generic and top-level is what lets this class declare the Clone extension
    /// method. Its fields start null and stay null until some code assigns them. Because they are
    /// shared process-wide, an assignment is seen by every later reader on any thread.
    /// </summary>
    public static class RULE_SET
    {
        /// <summary>
        /// One slot per request type follows, forty in all. RULE_SET_LOCAL mirrors them one for
        /// one.
        /// </summary>
        public static APITransDetails.CloseTransactionRequest CloseTransactionRequest;
        public static SessionRequest SessionRequest;
        public static InitAdsdkRequest InitAdsdkRequest;
        public static APIUtilityDetails.AESDKRegistrationRequest AESDKRegistrationRequest;
        public static APIGetDetails.GetCardBINRequest GetCardBINRequest;
        public static APITransDetails.TransRequest TransRequest;
        public static UpdateCardRequest UpdateCardRequest;
        public static APIShowDetails.BELTETRATicketDisplayRequest BELTETRATicketDisplayRequest;
        public static APIGetDetails.SignatureRequest SignatureRequest;
        public static APIShowDetails.ShowListRequest ShowListRequest;
        public static APIGetDetails.GetUserInputRequest GetUserInputRequest;
        public static APIShowDetails.ShowScreenRequest ShowScreenRequest;
        public static APIGetDetails.GetStatusRequest GetStatusRequest;
        public static APIShowDetails.ByPassScreenRequest ByPassScreenRequest;
        public static APIPLCCDetails.GetAccountLookupRequest GetAccountLookupRequest;
        public static APIShowDetails.EmailOptionRequest EmailOptionRequest;
        public static APITransDetails.CancelLastTransRequest CancelLastTransRequest;
        public static APIGetDetails.GetSignatureStatusRequest GetSignatureStatusRequest;
        public static APIUtilityDetails.FloorLimitOverrideRequest FloorLimitOverrideRequest;
        public static APIUtilityDetails.CalibrateBELTETRARequest CalibrateBELTETRARequest;
        public static APIUtilityDetails.UploadStoredBatchRequest UploadStoredBatchRequest;
        public static APIUtilityDetails.RestartBELTETRARequest RestartBELTETRARequest;
        public static APIUtilityDetails.SetCashBackLimitRequest SetCashBackLimitRequest;
        public static APIUtilityDetails.OtherAmountRequest OtherAmountRequest;
        public static APIUtilityDetails.WICCardRequest WICCardRequest;
        public static APIUtilityDetails.GetStoredBatchRequest GetStoredBatchRequest;
        public static APIPLCCDetails.PLCCApplicationRequest PLCCApplicationRequest;
        public static APIUtilityDetails.BELTETRAConfigurationRequest BELTETRAConfigurationRequest;
        public static APIUtilityDetails.PosFeaturedListRequest PosFeaturedListRequest;
        public static APIGetDetails.GetSessionTokenRequest GetSessionTokenRequest;
        public static APIGetDetails.GetBillerTokenRequest GetBillerTokenRequest;
        public static APIUtilityDetails.SetLimitRequest SetLimitRequest;
        public static APIUtilityDetails.SetStaticIPAddrRequest SetStaticIPAddrRequest;
        public static APIGetDetails.OrderRequest OrderRequest;
        public static APIUtilityDetails.LaneRequest LaneRequest;
        public static APIUtilityDetails.GetConfigParamRequest GetConfigParamRequest;
        public static APIUtilityDetails.SetConfigParamRequest SetConfigParamRequest;
        public static APIUtilityDetails.DeRegistrationRequest DeRegistrationRequest;
        public static APIUtilityDetails.DeviceDataRequest DeviceDataRequest;
        public static APIUtilityDetails.DeviceOperationRequest DeviceOperationRequest;

        /// <summary>
        /// Deep copy by JSON: the source is written to a string and read back as a new T, so nested
        /// objects are copied rather than shared. Only members that Newtonsoft.Json serializes
        /// survive, and a null source returns null. Because it extends every T, it also shows up on
        /// strings and value types, where it returns an equal value.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            // Serialization uses the object's runtime type. Members that only a derived type has
            // are written here, but reading back into T ignores them, so the copy is a plain T.
            string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(source);

            // A fresh object graph is built here, so later changes to the result never reach
            // source. A reference loop in source makes the serializer throw under its default
            // settings.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serialized);
        }
    }

    /// <summary>
    /// Instance counterpart of RULE_SET with the same forty fields. Each object starts with all of
    /// them null, and two objects share a reference only if code assigns the same one to both.
    /// </summary>
    public class RULE_SET_LOCAL
    {
        public APITransDetails.CloseTransactionRequest CloseTransactionRequest;
        public SessionRequest SessionRequest;
        public InitAdsdkRequest InitAdsdkRequest;
        public APIUtilityDetails.AESDKRegistrationRequest AESDKRegistrationRequest;
        public APIGetDetails.GetCardBINRequest GetCardBINRequest;
        public APITransDetails.TransRequest TransRequest;
        public UpdateCardRequest UpdateCardRequest;
        public APIShowDetails.BELTETRATicketDisplayRequest BELTETRATicketDisplayRequest;
        public APIGetDetails.SignatureRequest SignatureRequest;
        public APIShowDetails.ShowListRequest ShowListRequest;
        public APIGetDetails.GetUserInputRequest GetUserInputRequest;
        public APIShowDetails.ShowScreenRequest ShowScreenRequest;
        public APIGetDetails.GetStatusRequest GetStatusRequest;
        public APIShowDetails.ByPassScreenRequest ByPassScreenRequest;
        public APIPLCCDetails.GetAccountLookupRequest GetAccountLookupRequest;
        public APIShowDetails.EmailOptionRequest EmailOptionRequest;
        public APITransDetails.CancelLastTransRequest CancelLastTransRequest;
        public APIGetDetails.GetSignatureStatusRequest GetSignatureStatusRequest;
        public APIUtilityDetails.FloorLimitOverrideRequest FloorLimitOverrideRequest;
        public APIUtilityDetails.CalibrateBELTETRARequest CalibrateBELTETRARequest;
        public APIUtilityDetails.UploadStoredBatchRequest UploadStoredBatchRequest;
        public APIUtilityDetails.RestartBELTETRARequest RestartBELTETRARequest;
        public APIUtilityDetails.SetCashBackLimitRequest SetCashBackLimitRequest;
        public APIUtilityDetails.OtherAmountRequest OtherAmountRequest;
        public APIUtilityDetails.WICCardRequest WICCardRequest;
        public APIUtilityDetails.GetStoredBatchRequest GetStoredBatchRequest;
        public APIPLCCDetails.PLCCApplicationRequest PLCCApplicationRequest;
        public APIUtilityDetails.BELTETRAConfigurationRequest BELTETRAConfigurationRequest;
        public APIUtilityDetails.PosFeaturedListRequest PosFeaturedListRequest;
        public APIGetDetails.GetSessionTokenRequest GetSessionTokenRequest;
        public APIGetDetails.GetBillerTokenRequest GetBillerTokenRequest;
        public APIUtilityDetails.SetLimitRequest SetLimitRequest;
        public APIUtilityDetails.SetStaticIPAddrRequest SetStaticIPAddrRequest;
        public APIGetDetails.OrderRequest OrderRequest;
        public APIUtilityDetails.LaneRequest LaneRequest;
        public APIUtilityDetails.GetConfigParamRequest GetConfigParamRequest;
        public APIUtilityDetails.SetConfigParamRequest SetConfigParamRequest;
        public APIUtilityDetails.DeRegistrationRequest DeRegistrationRequest;
        public APIUtilityDetails.DeviceDataRequest DeviceDataRequest;
        /// <summary>
        /// Last of the forty fields. The list matches RULE_SET name for name and type for type, so
        /// a type added to one class is absent from the other until it is added there too.
        /// </summary>
        public APIUtilityDetails.DeviceOperationRequest DeviceOperationRequest;
    }
}
