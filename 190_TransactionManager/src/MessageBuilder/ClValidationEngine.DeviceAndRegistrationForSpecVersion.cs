/*
 * Clears, on outgoing request objects, the fields that a client on an older spec version does not
 * support, with one GetObjectForSpecVersion overload for each request type. Each overload turns a
 * version string into an integer ordinal through the shared static table htReqSpecVersion. It
 * compares that ordinal with the ordinals of fixed threshold versions, nulls fields in place and
 * returns the same object. The table must be filled before any call. A version missing from it, or
 * an ordinal that does not parse as an int, throws inside the overload, which catches it, logs it
 * at Info level and returns the request as far as it was already changed. Exceptions from these
 * lookups are therefore not passed on to callers.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;
    using static ServiceManager.UtilityManager.GlobalVar;
    using log4net;
    using System.Reflection;
    using ServiceManager.UtilityManager;
    using System.Collections;
    using System;

    public partial class ClValidationEngine
    {
         /// <summary>
         /// Static logger named after the declaring type. The catch blocks below write only
         /// ex.Message to it, at Info level, so the exception type and the stack trace are not
         /// recorded.
         /// </summary>
         private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
         /// <summary>
         /// Public, static and mutable, so every instance and thread shares one table, and any
         /// write to it changes every later comparison. Lookups use the exact string, so "6.13" and
         /// "6.130" would be different keys. A missing key makes the indexer return null, and the
         /// ToString call after it throws. An empty table therefore makes every overload that reads
         /// it return its request unchanged.
         /// </summary>
         public static Hashtable htReqSpecVersion = new Hashtable();
        /// <summary>
        /// Each overload clears, on the request it is given, the fields a client on an older spec
        /// version does not support, and returns that same object. htReqSpecVersion maps a version
        /// string to an ordinal that parses as an int, so versions are compared by ordinal rather
        /// than by the text or a decimal value.
        /// </summary>
        public APIGetDetails.GetCardBINRequest GetObjectForSpecVersion(string dblSpecVer, APIGetDetails.GetCardBINRequest objGetCardBINRequestRuleset)
        {
            // Each check reads and parses both ordinals again. A missing or non-numeric entry
            // throws at that check. For a non-null request the branch bodies only assign and test
            // for null, so a failure can only come from a condition, before any field is cleared,
            // and the request comes back exactly as it was passed in. A null request throws inside
            // a branch body, and null is returned.
            try
            {
                // The branches are an else-if chain ordered by rising threshold, so only the first
                // matching branch runs. That is why each branch repeats every field cleared by the
                // later branches: a client below 6.09 never reaches the 6.144 branch, so its
                // branch must null PinPromptIndicator too. A new threshold belongs in order, with
                // its branch listing its own fields plus everything cleared after it.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.09"].ToString()))
                {
                    objGetCardBINRequestRuleset.CRMToken = null;
                    if (objGetCardBINRequestRuleset.CardDataInfo != null)
                    {
                        // CardDataInfo's sub-fields are cleared only in this lowest branch, so
                        // from 6.09 on they pass through untouched. The null check keeps a request
                        // with no card data from throwing.
                        objGetCardBINRequestRuleset.CardDataInfo.CardDataSource = null;
                        objGetCardBINRequestRuleset.CardDataInfo.TrackData = null;
                        objGetCardBINRequestRuleset.CardDataInfo.EMVDetailsData = null;
                        objGetCardBINRequestRuleset.CardDataInfo.EncryptionMode = null;
                    }
                    objGetCardBINRequestRuleset.CashBackAmount = null;
                    objGetCardBINRequestRuleset.CashBackFlag = null;
                    objGetCardBINRequestRuleset.ADSDKSpecVer = null;
                    objGetCardBINRequestRuleset.FeedbackFlag = null;
                    objGetCardBINRequestRuleset.CVVFlag = null;
                    objGetCardBINRequestRuleset.SessionId = null;
                    objGetCardBINRequestRuleset.TransactionType = null;
                    objGetCardBINRequestRuleset.CardType = null;
                    // LoyaltyPassData may be absent. In that case only its MerchantURL assignment
                    // is skipped, and the other fields are still cleared.
                    if (objGetCardBINRequestRuleset.LoyaltyPassData != null)
                    {
                        objGetCardBINRequestRuleset.LoyaltyPassData.MerchantURL = null;
                    }
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.116"].ToString()))
                {
                    // Example: a client whose ordinal lies between those of "6.09" and "6.116"
                    // lands here. It keeps CardDataInfo's sub-fields but still loses CRMToken and
                    // every field below it.
                    objGetCardBINRequestRuleset.CRMToken = null;
                    objGetCardBINRequestRuleset.CashBackAmount = null;
                    objGetCardBINRequestRuleset.CashBackFlag = null;
                    objGetCardBINRequestRuleset.ADSDKSpecVer = null;
                    objGetCardBINRequestRuleset.FeedbackFlag = null;
                    objGetCardBINRequestRuleset.CVVFlag = null;
                    objGetCardBINRequestRuleset.SessionId = null;
                    objGetCardBINRequestRuleset.TransactionType = null;
                    objGetCardBINRequestRuleset.CardType = null;
                    if (objGetCardBINRequestRuleset.LoyaltyPassData != null)
                    {
                        objGetCardBINRequestRuleset.LoyaltyPassData.MerchantURL = null;
                    }
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // From 6.116 on CRMToken is kept, so this list starts with the cash-back
                    // fields and ADSDKSpecVer.
                    objGetCardBINRequestRuleset.CashBackAmount = null;
                    objGetCardBINRequestRuleset.CashBackFlag = null;
                    objGetCardBINRequestRuleset.ADSDKSpecVer = null;
                    objGetCardBINRequestRuleset.FeedbackFlag = null;
                    objGetCardBINRequestRuleset.CVVFlag = null;
                    objGetCardBINRequestRuleset.SessionId = null;
                    objGetCardBINRequestRuleset.TransactionType = null;
                    objGetCardBINRequestRuleset.CardType = null;
                    if (objGetCardBINRequestRuleset.LoyaltyPassData != null)
                    {
                        objGetCardBINRequestRuleset.LoyaltyPassData.MerchantURL = null;
                    }
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.121"].ToString()))
                {
                    // ADSDKSpecVer is not in this list, so a client at exactly 6.12 keeps it. This
                    // matches the SetStaticIPAddrRequest overload, which also clears ADSDKSpecVer
                    // only below 6.12.
                    objGetCardBINRequestRuleset.CashBackFlag = null;
                    objGetCardBINRequestRuleset.CashBackAmount = null;
                    objGetCardBINRequestRuleset.FeedbackFlag = null;
                    objGetCardBINRequestRuleset.CVVFlag = null;
                    objGetCardBINRequestRuleset.SessionId = null;
                    objGetCardBINRequestRuleset.TransactionType = null;
                    objGetCardBINRequestRuleset.CardType = null;
                    if (objGetCardBINRequestRuleset.LoyaltyPassData != null)
                    {
                        objGetCardBINRequestRuleset.LoyaltyPassData.MerchantURL = null;
                    }
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.126"].ToString()))
                {
                    // Worked case: a client at 6.121 fails the checks against "6.09", "6.116",
                    // "6.12" and "6.121", because its ordinal is not below its own. It lands here
                    // and keeps CRMToken, both cash-back fields and ADSDKSpecVer, while
                    // FeedbackFlag through PinPromptIndicator are cleared.
                    objGetCardBINRequestRuleset.FeedbackFlag = null;
                    objGetCardBINRequestRuleset.CVVFlag = null;
                    objGetCardBINRequestRuleset.SessionId = null;
                    objGetCardBINRequestRuleset.TransactionType = null;
                    objGetCardBINRequestRuleset.CardType = null;
                    if (objGetCardBINRequestRuleset.LoyaltyPassData != null)
                    {
                        objGetCardBINRequestRuleset.LoyaltyPassData.MerchantURL = null;
                    }
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // FeedbackFlag and CVVFlag are kept from 6.126 on. SessionId, TransactionType
                    // and everything after them are still cleared.
                    objGetCardBINRequestRuleset.SessionId = null;
                    objGetCardBINRequestRuleset.TransactionType = null;
                    objGetCardBINRequestRuleset.CardType = null;
                    if (objGetCardBINRequestRuleset.LoyaltyPassData != null)
                    {
                        objGetCardBINRequestRuleset.LoyaltyPassData.MerchantURL = null;
                    }
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // Unlike the branches above, this one does not touch
                    // LoyaltyPassData.MerchantURL, so that field survives for clients from 6.128
                    // up. SessionId and TransactionType are kept as well.
                    objGetCardBINRequestRuleset.CardType = null;
                    objGetCardBINRequestRuleset.LanguageIndicator = null;
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.131"].ToString()))
                {
                    // LanguageIndicator and CardType are kept from 6.130 on. Only the processor,
                    // fleet, BIN-range and PIN-prompt fields remain to clear.
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.132"].ToString()))
                {
                    // These are the same six fields as in the branch for below 6.131, so every
                    // client from 6.130 up to just below 6.132 is handled the same way.
                    objGetCardBINRequestRuleset.ProcessorResponseCode = null;
                    objGetCardBINRequestRuleset.ProcessorResponseText = null;
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.137"].ToString()))
                {
                    // The processor response code and text are kept from 6.132 on.
                    objGetCardBINRequestRuleset.PromptForFleetValues = null;
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.141"].ToString()))
                {
                    // PromptForFleetValues is kept from 6.137 on.
                    objGetCardBINRequestRuleset.ProcessorFailoverIndicator = null;
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.143"].ToString()))
                {
                    // ProcessorFailoverIndicator is kept from 6.141 on.
                    objGetCardBINRequestRuleset.BinRangeIdentifier = null;
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }
                else if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.144"].ToString()))
                {
                    // This is the last threshold. A client whose ordinal is at or above that of
                    // "6.144" matches no branch, and every field passes through as set.
                    objGetCardBINRequestRuleset.PinPromptIndicator = null;
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged, and control then falls through to the return. Apart
                // from this log line, the caller cannot tell that a lookup failed.
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            // This is the same instance that was passed in, changed in place, so a caller that
            // ignores the return value still sees the cleared fields.
            return objGetCardBINRequestRuleset;
        }

        public APIUtilityDetails.SetStaticIPAddrRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.SetStaticIPAddrRequest objSetStaticIPAddrRequestRuleset)
        {
            try
            {
                // One threshold: below 6.12 ADSDKSpecVer is dropped, and at or above it the
                // request is unchanged. If dblSpecVer or "6.12" is missing from the table, the
                // exception is caught and ADSDKSpecVer stays set.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    objSetStaticIPAddrRequestRuleset.ADSDKSpecVer = null;
                }

            }
            catch (Exception ex)
            {
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            return objSetStaticIPAddrRequestRuleset;
        }

        public APIUtilityDetails.LaneRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.LaneRequest objLaneRequestRuleset)
        {
            try
            {
                // Unlike the chain above, these are independent ifs, so every threshold the client
                // is below applies. The fields cleared add up. For example, a client below 6.128
                // also passes the 6.130 and 6.145 checks, so the overlapping assignments only
                // repeat work already done.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // SessionId appears only in this check, so it is cleared only below 6.128.
                    // LanguageIndicator and MessageLine3 are cleared again by the checks that
                    // follow.
                    objLaneRequestRuleset.SessionId = null;
                    objLaneRequestRuleset.LanguageIndicator = null;
                    objLaneRequestRuleset.MessageLine3 = null;
                }
                // The ordinal lookups repeat for each if. If a later threshold key is missing, the
                // fields already cleared stay cleared, and the exception skips the checks that
                // remain.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    objLaneRequestRuleset.LanguageIndicator = null;
                    objLaneRequestRuleset.MessageLine3 = null;
                }
                // Consequence of that order: if "6.145" were missing from the table, a client at
                // or above 6.130 but below 6.145 would throw here and keep MessageLine3.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.145"].ToString()))
                {
                    // Example: a client at 6.130 passes only this check, so only MessageLine3 is
                    // cleared, and SessionId and LanguageIndicator reach the output.
                    objLaneRequestRuleset.MessageLine3 = null;
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            return objLaneRequestRuleset;
        }

        public APIUtilityDetails.DeviceOperationRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.DeviceOperationRequest objDeviceOperationRequestRuleset)
        {
            try
            {
                // All four fields are cleared together below 6.145 and none are cleared from 6.145
                // on, so an older client gets none of them rather than some.
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.145"].ToString()))
                {
                    objDeviceOperationRequestRuleset.SessionId = null;
                    objDeviceOperationRequestRuleset.OperationType = null;
                    objDeviceOperationRequestRuleset.Operation = null;
                    objDeviceOperationRequestRuleset.DataType = null;
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            return objDeviceOperationRequestRuleset;
        }

        public APIUtilityDetails.DeviceDataRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.DeviceDataRequest objDeviceDataRequestRuleset)
        {
            try
            {
                if ((int.Parse(htReqSpecVersion[dblSpecVer].ToString())) < int.Parse(htReqSpecVersion["6.145"].ToString()))
                {
                    // The same all-or-nothing rule applies to the five device-data fields: below
                    // 6.145 every one is nulled, and from 6.145 on every one is kept.
                    objDeviceDataRequestRuleset.OperationType = null;
                    objDeviceDataRequestRuleset.OperationData = null;
                    objDeviceDataRequestRuleset.SessionId = null;
                    objDeviceDataRequestRuleset.DataType = null;
                    objDeviceDataRequestRuleset.DataLength = null;
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            return objDeviceDataRequestRuleset;
        }

        public APIUtilityDetails.GetConfigParamRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.GetConfigParamRequest objGetConfigParamRequest)
        {
            try
            {
                // These config-param overloads ignore dblSpecVer and read the global
                // AESDKSpecVersion instead. When that global is null or empty, no field is cleared
                // and the request passes through unchanged.
                if (!String.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                {
                    string AESDKSpecVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
                    // A global version that is not in the table makes ToString on null throw here.
                    // The exception is caught, and SessionId is left set. Example: a global
                    // version of 6.126 has an ordinal below that of "6.128", so SessionId is
                    // nulled whatever dblSpecVer holds.
                    if ((int.Parse(htReqSpecVersion[AESDKSpecVersion].ToString())) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                    {
                        objGetConfigParamRequest.SessionId = null;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            return objGetConfigParamRequest;
        }

        public APIUtilityDetails.SetConfigParamRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.SetConfigParamRequest objSetConfigParamRequest)
        {
            try
            {
                // This is the same rule as for GetConfigParamRequest. The global version is read,
                // not dblSpecVer, and SessionId is cleared only when that version's ordinal is
                // below the one for 6.128.
                if (!String.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                {
                    string AESDKSpecVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
                    if ((int.Parse(htReqSpecVersion[AESDKSpecVersion].ToString())) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                    {
                        objSetConfigParamRequest.SessionId = null;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            return objSetConfigParamRequest;
        }

        public APIUtilityDetails.DeRegistrationRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.DeRegistrationRequest objDeRegistrationRequest)
        {
            // No fields are version-gated for this request, so it is returned untouched. The
            // overload still exists so callers can use the same call for every request type.
            return objDeRegistrationRequest;
        }

        public APIUtilityDetails.AESDKRegistrationRequest GetObjectForSpecVersion(string dblSpecVer, APIUtilityDetails.AESDKRegistrationRequest objAESDKRegistrationRequest)
        {
            // This is a pass-through like the DeRegistrationRequest overload. Neither dblSpecVer
            // nor the table is read, so there is no exception path and nothing is logged.
            return objAESDKRegistrationRequest;
        }
    }
}
