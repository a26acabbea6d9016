/*
 * Removes, from request objects, the fields that a given spec version does not support. Each
 * overload of GetObjectForSpecVersion looks up the integer rank that htReqSpecVersion holds for
 * the caller's version string. It compares that rank with the ranks of fixed threshold keys in an
 * else-if chain, and only the first tier that matches sets its listed fields to null. Every
 * overload clears ADSDKSpecVer for versions ranked below "6.12" and SessionId for versions ranked
 * below "6.128". A version that fails every comparison comes back unchanged. Any exception is
 * logged, and the object is still returned.
 */
using System;
using static TransactionManager.MessageBuilder.APIShowDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using static TransactionManager.MessageBuilder.APIUtilityDetails;
using log4net;

namespace TransactionManager.MessageBuilder
{
    public partial class ClValidationEngine
    {
        #region Emails

        #region EmailOptionRequest

        /// <summary>
        /// Tiers for EmailOptionRequest run from "6.12" up to "6.138", and each tier clears fewer
        /// fields than the one before it. For example, a version ranked between "6.124" and "6.128"
        /// loses only SessionId, BackgroundImage, MessageLine3 and LanguageIndicator.
        /// </summary>
        public EmailOptionRequest GetObjectForSpecVersion(String dblSpecVer, EmailOptionRequest objEmailOptionRequestRuleset)
        {
            // The try covers every lookup and parse in the chain. If a key is missing or a value
            // does not parse, the method skips straight to the catch, and the argument is returned
            // as it stands.
            try
            {
                // Versions are compared by the integers stored in htReqSpecVersion, not by the
                // version text. Because of this, "6.124" and "6.130" are separate keys with their
                // own ranks, and the order of the tiers depends on the table. Each condition
                // repeats the lookup, so a missing later threshold key throws only when control
                // reaches that condition.
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    // ADSDKSpecVer is cleared only in this lowest tier. Every tier above it keeps
                    // the field.
                    objEmailOptionRequestRuleset.ADSDKSpecVer = null;
                    objEmailOptionRequestRuleset.ButtonText1 = null;
                    objEmailOptionRequestRuleset.ButtonText2 = null;
                    objEmailOptionRequestRuleset.ButtonText3 = null;
                    objEmailOptionRequestRuleset.ButtonText4 = null;
                    objEmailOptionRequestRuleset.MessageLine1 = null;
                    objEmailOptionRequestRuleset.MessageLine2 = null;
                    objEmailOptionRequestRuleset.MessagePosition = null;
                    objEmailOptionRequestRuleset.SessionId = null;
                    objEmailOptionRequestRuleset.BackgroundImage = null;
                    objEmailOptionRequestRuleset.MessageLine3 = null;
                    objEmailOptionRequestRuleset.LanguageIndicator = null;
     
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.124"].ToString())))
                {
                    // The "6.12" to "6.124" tier clears the same fields as the tier below it,
                    // except ADSDKSpecVer.
                    objEmailOptionRequestRuleset.ButtonText1 = null;
                    objEmailOptionRequestRuleset.ButtonText2 = null;
                    objEmailOptionRequestRuleset.ButtonText3 = null;
                    objEmailOptionRequestRuleset.ButtonText4 = null;
                    objEmailOptionRequestRuleset.MessageLine1 = null;
                    objEmailOptionRequestRuleset.MessageLine2 = null;
                    objEmailOptionRequestRuleset.MessagePosition = null;
                    objEmailOptionRequestRuleset.SessionId = null;
                    objEmailOptionRequestRuleset.BackgroundImage = null;
                    objEmailOptionRequestRuleset.MessageLine3 = null;
                    objEmailOptionRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // From "6.124" up, the four button texts, MessageLine1, MessageLine2 and
                    // MessagePosition are kept. Only the fields added at "6.128" and later are
                    // removed.
                    objEmailOptionRequestRuleset.SessionId = null;
                    objEmailOptionRequestRuleset.BackgroundImage = null;
                    objEmailOptionRequestRuleset.MessageLine3 = null;
                    objEmailOptionRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.130"].ToString())))
                {
                    // From "6.128" up, SessionId is kept. LanguageIndicator, BackgroundImage and
                    // MessageLine3 are cleared in this tier.
                    objEmailOptionRequestRuleset.LanguageIndicator = null;
                    objEmailOptionRequestRuleset.BackgroundImage = null;
                    objEmailOptionRequestRuleset.MessageLine3 = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.138"].ToString())))
                {
                    // In the "6.130" to "6.138" tier, only BackgroundImage and MessageLine3 are
                    // still cleared. A version at or above "6.138" matches no branch and keeps
                    // every field.
                    objEmailOptionRequestRuleset.BackgroundImage = null;
                    objEmailOptionRequestRuleset.MessageLine3 = null;
                }
            }
            catch (Exception e)
            {
                // The exception is only logged at Info level and is not rethrown, so callers
                // cannot tell a failed filter from a successful one. The same message text is
                // logged by every overload.
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            // The same argument is returned whether or not any branch ran.
            return objEmailOptionRequestRuleset;
        }
        #endregion

        #endregion Emails

        #region Utility

        #region WICCardRequest

        /// <summary>
        /// WICCardRequest has three tiers. HotCardListDate and HotCardListTime are kept from
        /// "6.127" up, and SessionId is kept from "6.128" up. For example, a version ranked between
        /// "6.127" and "6.128" loses only SessionId.
        /// </summary>
        public WICCardRequest GetObjectForSpecVersion(String dblSpecVer, WICCardRequest objWICCardRequestRuleset)
        {
            try
            {
                // A rank below that of "6.12" takes this branch, which clears all four
                // version-dependent fields in one step.
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objWICCardRequestRuleset.ADSDKSpecVer = null;
                    objWICCardRequestRuleset.HotCardListDate = null;
                    objWICCardRequestRuleset.HotCardListTime = null;
                    objWICCardRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.127"].ToString())))
                {
                    // Between "6.12" and "6.127", ADSDKSpecVer stays, but the hot card list fields
                    // and SessionId are removed.
                    objWICCardRequestRuleset.HotCardListDate = null;
                    objWICCardRequestRuleset.HotCardListTime = null;
                    objWICCardRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // This is the last tier. A version at or above "6.128" keeps every
                    // WICCardRequest field.
                    objWICCardRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            // The argument is returned here both on success and after a logged exception.
            return objWICCardRequestRuleset;
        }
        #endregion

        #region PLCCApplicationRequest

        /// <summary>
        /// PLCCApplicationRequest has the longest chain in the file, with eight tiers from "6.10"
        /// to "6.139". Each tier drops a group of fields from the list cleared by the tier below
        /// it. For example, a version ranked between "6.129" and "6.130" clears only
        /// LanguageIndicator, IDData and ShowResponse.
        /// </summary>
        public APIPLCCDetails.PLCCApplicationRequest GetObjectForSpecVersion(String dblSpecVer, APIPLCCDetails.PLCCApplicationRequest objPLCCApplicationRequestRuleset)
        {
            try
            {
                // This overload starts its chain at "6.10", below the "6.12" threshold that the
                // other overloads start with, so versions older than "6.12" are split into finer
                // tiers here.
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.10"].ToString())))
                {
                    // ApplicantAnnualIncome is cleared only in this tier. Every version ranked at
                    // or above "6.10" keeps it.
                    objPLCCApplicationRequestRuleset.ApplicantAnnualIncome = null;
                    objPLCCApplicationRequestRuleset.MailingAddress = null;
                    objPLCCApplicationRequestRuleset.MailingAddrSameAsResidence = null;
                    objPLCCApplicationRequestRuleset.MailingApartmentNumber = null;
                    objPLCCApplicationRequestRuleset.MailingCity = null;
                    objPLCCApplicationRequestRuleset.MailingState = null;
                    objPLCCApplicationRequestRuleset.MailingZipCode = null;
                    objPLCCApplicationRequestRuleset.ReferralPIN = null;
                    objPLCCApplicationRequestRuleset.ADSDKSpecVer = null;
                    objPLCCApplicationRequestRuleset.SessionId = null;
                    objPLCCApplicationRequestRuleset.SubTransType = null;
                    objPLCCApplicationRequestRuleset.PreScreenId = null;
                    objPLCCApplicationRequestRuleset.PresentationInd = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.11"].ToString())))
                {
                    // Between "6.10" and "6.11", the mailing address fields are still cleared,
                    // along with ReferralPIN and the fields introduced at "6.12" and later.
                    objPLCCApplicationRequestRuleset.MailingAddress = null;
                    objPLCCApplicationRequestRuleset.MailingAddrSameAsResidence = null;
                    objPLCCApplicationRequestRuleset.MailingApartmentNumber = null;
                    objPLCCApplicationRequestRuleset.MailingCity = null;
                    objPLCCApplicationRequestRuleset.MailingState = null;
                    objPLCCApplicationRequestRuleset.MailingZipCode = null;
                    objPLCCApplicationRequestRuleset.ReferralPIN = null;
                    objPLCCApplicationRequestRuleset.ADSDKSpecVer = null;
                    objPLCCApplicationRequestRuleset.SessionId = null;
                    objPLCCApplicationRequestRuleset.SubTransType = null;
                    objPLCCApplicationRequestRuleset.PreScreenId = null;
                    objPLCCApplicationRequestRuleset.PresentationInd = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.111"].ToString())))
                {
                    // Between "6.11" and "6.111", the mailing fields are kept and ReferralPIN is
                    // cleared. The list is otherwise the same as the previous tier.
                    objPLCCApplicationRequestRuleset.ReferralPIN = null;
                    objPLCCApplicationRequestRuleset.ADSDKSpecVer = null;
                    objPLCCApplicationRequestRuleset.SessionId = null;
                    objPLCCApplicationRequestRuleset.SubTransType = null;
                    objPLCCApplicationRequestRuleset.PreScreenId = null;
                    objPLCCApplicationRequestRuleset.PresentationInd = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    // Between "6.111" and "6.12", ReferralPIN is kept. ADSDKSpecVer is still
                    // cleared because this rank is still below "6.12".
                    objPLCCApplicationRequestRuleset.ADSDKSpecVer = null;
                    objPLCCApplicationRequestRuleset.SessionId = null;
                    objPLCCApplicationRequestRuleset.SubTransType = null;
                    objPLCCApplicationRequestRuleset.PreScreenId = null;
                    objPLCCApplicationRequestRuleset.PresentationInd = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // Between "6.12" and "6.128", ADSDKSpecVer is kept and SessionId is cleared,
                    // matching the rule shared by every overload.
                    objPLCCApplicationRequestRuleset.SessionId = null;
                    objPLCCApplicationRequestRuleset.SubTransType = null;
                    objPLCCApplicationRequestRuleset.PreScreenId = null;
                    objPLCCApplicationRequestRuleset.PresentationInd = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.129"].ToString())))
                {
                    // Between "6.128" and "6.129", SessionId is kept. SubTransType, PreScreenId
                    // and PresentationInd are cleared only up to this tier.
                    objPLCCApplicationRequestRuleset.SubTransType = null;
                    objPLCCApplicationRequestRuleset.PreScreenId = null;
                    objPLCCApplicationRequestRuleset.PresentationInd = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.130"].ToString())))
                {
                    // This tier is between "6.129" and "6.130". LanguageIndicator, IDData and
                    // ShowResponse are cleared here.
                    objPLCCApplicationRequestRuleset.LanguageIndicator = null;
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.139"].ToString())))
                {
                    // Between "6.130" and "6.139", only IDData and ShowResponse are removed. A
                    // version at or above "6.139" matches no branch and keeps every field.
                    objPLCCApplicationRequestRuleset.IDData = null;
                    objPLCCApplicationRequestRuleset.ShowResponse = null;
                }
            }
            catch (Exception e)
            {
                // Logging here, as in the other overloads, swallows the exception, so the object
                // may leave with more fields set than its version allows.
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            // The argument is returned after at most one tier has cleared fields.
            return objPLCCApplicationRequestRuleset;
        }
        #endregion

        #region GetAccountLookupRequest

        /// <summary>
        /// GetAccountLookupRequest is filtered in five tiers up to "6.140". SubTransType and
        /// OrigTransactionIdentifier stay cleared longest, and are kept only from "6.140" up.
        /// </summary>
        public APIPLCCDetails.GetAccountLookupRequest GetObjectForSpecVersion(String dblSpecVer, APIPLCCDetails.GetAccountLookupRequest objGetAccountLookupRequestRuleset)
        {
            try
            {
                // A rank below that of "6.12" clears every version-dependent field of this
                // request, including ADSDKSpecVer.
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objGetAccountLookupRequestRuleset.ADSDKSpecVer = null;
                    objGetAccountLookupRequestRuleset.SessionId = null;
                    objGetAccountLookupRequestRuleset.SubCardType = null;
                    objGetAccountLookupRequestRuleset.IDData = null;
                    objGetAccountLookupRequestRuleset.DateOfBirth = null;
                    objGetAccountLookupRequestRuleset.SubTransType = null;
                    objGetAccountLookupRequestRuleset.OrigTransactionIdentifier = null;
                    objGetAccountLookupRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // Between "6.12" and "6.128", the list is the same as the lowest tier minus
                    // ADSDKSpecVer.
                    objGetAccountLookupRequestRuleset.SessionId = null;
                    objGetAccountLookupRequestRuleset.SubCardType = null;
                    objGetAccountLookupRequestRuleset.IDData = null;
                    objGetAccountLookupRequestRuleset.DateOfBirth = null;
                    objGetAccountLookupRequestRuleset.SubTransType = null;
                    objGetAccountLookupRequestRuleset.OrigTransactionIdentifier = null;
                    objGetAccountLookupRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.130"].ToString())))
                {
                    // Between "6.128" and "6.130", LanguageIndicator and the fields cleared in
                    // the "6.139" tier are cleared.
                    objGetAccountLookupRequestRuleset.LanguageIndicator = null;
                    objGetAccountLookupRequestRuleset.SubCardType = null;
                    objGetAccountLookupRequestRuleset.IDData = null;
                    objGetAccountLookupRequestRuleset.DateOfBirth = null;
                    objGetAccountLookupRequestRuleset.SubTransType = null;
                    objGetAccountLookupRequestRuleset.OrigTransactionIdentifier = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.139"].ToString())))
                {
                    // Between "6.130" and "6.139", LanguageIndicator is kept. SubCardType, IDData,
                    // DateOfBirth and the two fields cleared in the final tier are still removed.
                    objGetAccountLookupRequestRuleset.SubCardType = null;
                    objGetAccountLookupRequestRuleset.IDData = null;
                    objGetAccountLookupRequestRuleset.DateOfBirth = null;
                    objGetAccountLookupRequestRuleset.SubTransType = null;
                    objGetAccountLookupRequestRuleset.OrigTransactionIdentifier = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.140"].ToString())))
                {
                    // In the last tier, between "6.139" and "6.140", only SubTransType and
                    // OrigTransactionIdentifier are cleared. For example, a version ranked between
                    // these two keeps SubCardType, IDData and DateOfBirth.
                    objGetAccountLookupRequestRuleset.SubTransType = null;
                    objGetAccountLookupRequestRuleset.OrigTransactionIdentifier = null;
                }
 
            }
            catch (Exception e)
            {
                // A failed lookup or parse is logged, and the request continues with the fields it
                // already had.
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            // The returned value is the argument after filtering.
            return objGetAccountLookupRequestRuleset;
        }
        #endregion

        #region UploadStoredBatchRequest

        /// <summary>
        /// UploadStoredBatchRequest uses the two-tier pattern shared by most overloads below. Below
        /// "6.12", ADSDKSpecVer and SessionId are both cleared. From "6.12" up to "6.128", only
        /// SessionId is cleared. From "6.128" up, nothing is cleared.
        /// </summary>
        public UploadStoredBatchRequest GetObjectForSpecVersion(String dblSpecVer, UploadStoredBatchRequest objUploadStoredBatchRequestRuleset)
        {
            try
            {
                // The lowest tier clears both fields, so the second condition is reached only when
                // the rank is at or above that of "6.12".
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objUploadStoredBatchRequestRuleset.ADSDKSpecVer = null;
                    objUploadStoredBatchRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // A version ranked between "6.12" and "6.128" keeps ADSDKSpecVer and loses
                    // SessionId.
                    objUploadStoredBatchRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objUploadStoredBatchRequestRuleset;
        }
        #endregion

        #region SetLimitRequest

        /// <summary>
        /// SetLimitRequest uses the two-tier pattern: ADSDKSpecVer and SessionId are cleared below
        /// "6.12", and only SessionId is cleared below "6.128".
        /// </summary>
        public SetLimitRequest GetObjectForSpecVersion(String dblSpecVer, SetLimitRequest objSetLimitRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objSetLimitRequestRuleset.ADSDKSpecVer = null;
                    objSetLimitRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // A version ranked at or above "6.128" skips both branches, and both fields
                    // are kept.
                    objSetLimitRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objSetLimitRequestRuleset;
        }
        #endregion

        #region RestartBELTETRARequest

        /// <summary>
        /// RestartBELTETRARequest uses the same two tiers, "6.12" and "6.128", as SetLimitRequest.
        /// </summary>
        public RestartBELTETRARequest GetObjectForSpecVersion(String dblSpecVer, RestartBELTETRARequest objRestartBELTETRARequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objRestartBELTETRARequestRuleset.ADSDKSpecVer = null;
                    objRestartBELTETRARequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // Only SessionId is cleared for versions ranked from "6.12" up to "6.128".
                    objRestartBELTETRARequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objRestartBELTETRARequestRuleset;
        }
        #endregion

        #region BELTETRAConfigurationRequest

        /// <summary>
        /// BELTETRAConfigurationRequest uses the same two-tier filtering, with the thresholds
        /// "6.12" and "6.128".
        /// </summary>
        public BELTETRAConfigurationRequest GetObjectForSpecVersion(String dblSpecVer, BELTETRAConfigurationRequest objBELTETRAConfigurationRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objBELTETRAConfigurationRequestRuleset.ADSDKSpecVer = null;
                    objBELTETRAConfigurationRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    objBELTETRAConfigurationRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                // As in the other overloads, a lookup failure is logged at Info level, and the
                // object is returned without further clearing.
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objBELTETRAConfigurationRequestRuleset;
        }
        #endregion

        #region OtherAmountRequest

        /// <summary>
        /// OtherAmountRequest adds a third tier, because LanguageIndicator is kept only from
        /// "6.130" up. For example, a version ranked between "6.128" and "6.130" keeps SessionId
        /// but loses LanguageIndicator.
        /// </summary>
        public OtherAmountRequest GetObjectForSpecVersion(String dblSpecVer, OtherAmountRequest objOtherAmountRequestRuleset)
        {
            try
            {
                // The lowest tier clears all three version-dependent fields of this request.
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objOtherAmountRequestRuleset.ADSDKSpecVer = null;
                    objOtherAmountRequestRuleset.SessionId = null;
                    objOtherAmountRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // Between "6.12" and "6.128", ADSDKSpecVer stays, and SessionId and
                    // LanguageIndicator are removed.
                    objOtherAmountRequestRuleset.SessionId = null;
                    objOtherAmountRequestRuleset.LanguageIndicator = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.130"].ToString())))
                {
                    // This is the last tier. At or above "6.130", no field of OtherAmountRequest
                    // is cleared.
                    objOtherAmountRequestRuleset.LanguageIndicator = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objOtherAmountRequestRuleset;
        }
        #endregion

        #region CalibrateBELTETRARequest

        /// <summary>
        /// CalibrateBELTETRARequest uses the two-tier pattern, clearing ADSDKSpecVer below "6.12"
        /// and SessionId below "6.128".
        /// </summary>
        public CalibrateBELTETRARequest GetObjectForSpecVersion(String dblSpecVer, CalibrateBELTETRARequest objCalibrateBELTETRARequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objCalibrateBELTETRARequestRuleset.ADSDKSpecVer = null;
                    objCalibrateBELTETRARequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    objCalibrateBELTETRARequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objCalibrateBELTETRARequestRuleset;
        }
        #endregion

        #region GetStoredBatchRequest
        /// <summary>
        /// GetStoredBatchRequest uses the same two tiers as UploadStoredBatchRequest.
        /// </summary>
        public GetStoredBatchRequest GetObjectForSpecVersion(String dblSpecVer, GetStoredBatchRequest objGetStoredBatchRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objGetStoredBatchRequestRuleset.ADSDKSpecVer = null;
                    objGetStoredBatchRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // A version ranked from "6.12" up to "6.128" loses only SessionId.
                    objGetStoredBatchRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objGetStoredBatchRequestRuleset;
        }
        #endregion

        #region FloorLimitOverrideRequest
        /// <summary>
        /// FloorLimitOverrideRequest uses the two-tier pattern with the thresholds "6.12" and
        /// "6.128".
        /// </summary>
        public FloorLimitOverrideRequest GetObjectForSpecVersion(String dblSpecVer, FloorLimitOverrideRequest objFloorLimitOverrideRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objFloorLimitOverrideRequestRuleset.ADSDKSpecVer = null;
                    objFloorLimitOverrideRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    objFloorLimitOverrideRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objFloorLimitOverrideRequestRuleset;
        }
        #endregion

        #region PosFeaturedListRequest
        /// <summary>
        /// PosFeaturedListRequest uses the two-tier pattern with the thresholds "6.12" and "6.128".
        /// </summary>
        public PosFeaturedListRequest GetObjectForSpecVersion(String dblSpecVer, PosFeaturedListRequest objPosFeaturedListRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objPosFeaturedListRequestRuleset.ADSDKSpecVer = null;
                    objPosFeaturedListRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    objPosFeaturedListRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objPosFeaturedListRequestRuleset;
        }
        #endregion

        #region SetCashBackLimitRequest
        /// <summary>
        /// SetCashBackLimitRequest uses the two-tier pattern with the thresholds "6.12" and
        /// "6.128".
        /// </summary>
        public SetCashBackLimitRequest GetObjectForSpecVersion(String dblSpecVer, SetCashBackLimitRequest objSetCashBackLimitRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objSetCashBackLimitRequestRuleset.ADSDKSpecVer = null;
                    objSetCashBackLimitRequestRuleset.SessionId = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    objSetCashBackLimitRequestRuleset.SessionId = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objSetCashBackLimitRequestRuleset;
        }
        #endregion

        #region CancelLastTransRequest

        /// <summary>
        /// CancelLastTransRequest adds a tier up to "6.140" for
        /// MatchTimestampWithPreviousTransTimestamp. That field is cleared in every tier, so only
        /// versions ranked at or above "6.140" keep it.
        /// </summary>
        public CancelLastTransRequest GetObjectForSpecVersion(String dblSpecVer,CancelLastTransRequest objCancelLastTransRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objCancelLastTransRequestRuleset.ADSDKSpecVer = null;
                    objCancelLastTransRequestRuleset.SessionId = null;
                    // The lowest tier clears the timestamp-matching flag along with ADSDKSpecVer
                    // and SessionId.
                    objCancelLastTransRequestRuleset.MatchTimestampWithPreviousTransTimestamp = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    objCancelLastTransRequestRuleset.SessionId = null;
                    objCancelLastTransRequestRuleset.MatchTimestampWithPreviousTransTimestamp = null;
                }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.140"].ToString())))
                {
                    // Between "6.128" and "6.140", SessionId is kept, and only the
                    // timestamp-matching flag is removed.
                    objCancelLastTransRequestRuleset.MatchTimestampWithPreviousTransTimestamp = null;
                }
            }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            return objCancelLastTransRequestRuleset;
        }
        #endregion

        #region GetStatusRequest

        /// <summary>
        /// GetStatusRequest uses the two-tier pattern: ADSDKSpecVer and SessionId are cleared below
        /// "6.12", and only SessionId is cleared from "6.12" up to "6.128".
        /// </summary>
        public APIGetDetails.GetStatusRequest GetObjectForSpecVersion(String dblSpecVer, APIGetDetails.GetStatusRequest objGetStatusRequestRuleset)
        {
            try
            {
                if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.12"].ToString())))
                {
                    objGetStatusRequestRuleset.ADSDKSpecVer = null;
                    objGetStatusRequestRuleset.SessionId = null;
               }
                else if ((Int32.Parse(htReqSpecVersion[dblSpecVer].ToString())) < (Int32.Parse(htReqSpecVersion["6.128"].ToString())))
                {
                    // A version ranked at or above "6.128" skips this branch and keeps SessionId.
                    objGetStatusRequestRuleset.SessionId = null;
                 }
               }
            catch (Exception e)
            {
                log.Info("Exception in AESDK spec validations - " + e.Message);
            }
            // The argument is returned whether filtering finished or an exception was logged.
            return objGetStatusRequestRuleset;
        }
        #endregion
        #endregion Utility
    }
}
