/*
 * Removes fields from outgoing request objects that a device's reported spec version does not
 * support. Each GetObjectForSpecVersion overload takes a version key and a request. It looks up
 * the key's integer rank in the shared htReqSpecVersion table, compares that rank with the ranks
 * of fixed threshold keys, and sets to null the fields listed in the branch that matches. The
 * table needs an integer-parsable entry for the device's key and for every threshold key named
 * here, or the comparison throws. Every overload catches the exception and writes it to an Info
 * log entry, so the request comes back with only part of its clearing done, or none.
 */
using static TransactionManager.MessageBuilder.APIGetDetails;
using static TransactionManager.MessageBuilder.APIShowDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using log4net;
using System;
using System.Collections.Generic;

namespace TransactionManager.MessageBuilder
{
    public partial class ClValidationEngine
    {
        #region Close Transaction Request Spec Validation
        /// <summary>
        /// Get Close Transaction Request Object for spec version.
        /// </summary>
        public CloseTransactionRequest GetObjectForSpecVersion(string dblSpecVer, CloseTransactionRequest objCloseTransactionRequestRuleset)
        {
            // The request's version key is looked up in htReqSpecVersion and its mapped integer is
            // compared with the integers mapped to fixed version keys. Which versions count as
            // older therefore depends only on that table, not on string or decimal order of the
            // keys.
            try
            {
                // Only the first matching branch runs. Each branch must therefore clear every
                // field the device's version lacks, not just the fields added at the next
                // threshold. That is why lower branches repeat the lists of the branches below
                // them.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.117"].ToString()))
                {
                    // At this lowest threshold, everything this method handles is cleared.
                    objCloseTransactionRequestRuleset.OrigTransactionIdentifier = null;
                    // In this lowest branch OrigTransactionIdentifier is cleared along with the
                    // six other fields. A device that ranks at or above "6.117" keeps it.
                    objCloseTransactionRequestRuleset.ADSDKSpecVer = null;
                    // EndWIC and ProcessingMode are always cleared together in this method, so a
                    // device version either gets both or neither.
                    objCloseTransactionRequestRuleset.EndWIC = null;
                    objCloseTransactionRequestRuleset.ProcessingMode = null;
                    objCloseTransactionRequestRuleset.SessionId = null;
                    objCloseTransactionRequestRuleset.BackgroundImage = null;
                    objCloseTransactionRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // Between the "6.117" and "6.12" ranks, OrigTransactionIdentifier is kept and
                    // the other six fields are still removed.
                    objCloseTransactionRequestRuleset.ADSDKSpecVer = null;
                    objCloseTransactionRequestRuleset.EndWIC = null;
                    objCloseTransactionRequestRuleset.ProcessingMode = null;
                    objCloseTransactionRequestRuleset.SessionId = null;
                    objCloseTransactionRequestRuleset.BackgroundImage = null;
                    objCloseTransactionRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.127"].ToString()))
                {
                    // From here on ADSDKSpecVer is kept. For example, suppose the table ranks the
                    // device 10, "6.12" at 9 and "6.127" at 11. Then 10 is not below 9 but is
                    // below 11, so only these five fields are cleared.
                    objCloseTransactionRequestRuleset.EndWIC = null;
                    objCloseTransactionRequestRuleset.ProcessingMode = null;
                    objCloseTransactionRequestRuleset.SessionId = null;
                    objCloseTransactionRequestRuleset.BackgroundImage = null;
                    objCloseTransactionRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // A device at or above the "6.128" rank but below "6.130" keeps SessionId and
                    // gets only LanguageIndicator removed in the next branch.
                    objCloseTransactionRequestRuleset.SessionId = null;
                    // From the "6.127" rank on, EndWIC and ProcessingMode are kept. Of the seven
                    // fields, only these three remain gated for this band.
                    objCloseTransactionRequestRuleset.BackgroundImage = null;
                    objCloseTransactionRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // Devices that land in this branch keep BackgroundImage. This branch matches
                    // first, so the "6.138" branch that follows is never tried for them.
                    objCloseTransactionRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.138"].ToString()))
                {
                    // BackgroundImage is cleared here on its own because its threshold ranks above
                    // that of LanguageIndicator.
                    objCloseTransactionRequestRuleset.BackgroundImage = null;
                }
            }
            catch (Exception ex)
            {
                // The log entry holds only the exception message, not its type or stack trace. The
                // caller gets no signal that the version check failed.
                log.Info("Exception in AESDK Spec validations - " + ex.Message);
            }

            // The same instance that was passed in is returned, now modified in place. When the
            // device version ranks at or above the highest threshold, it comes back untouched.
            return objCloseTransactionRequestRuleset;
        }
        #endregion

        #region Get Signature Status Request Spec Validation
        /// <summary>
        /// Get Signature Status Request Object for spec version.
        /// </summary>
        public GetSignatureStatusRequest GetObjectForSpecVersion(string dblSpecVer, GetSignatureStatusRequest objGetSignatureStatusRequestRuleset)
        {
            // This method uses the same rank comparison as the close transaction method, with only
            // two thresholds. A device below "6.12" loses both ADSDKSpecVer and SessionId. A
            // device below "6.128" loses only SessionId.
            try
            {
                // For example, suppose "6.12" ranks 9, "6.128" ranks 12 and the device ranks 10.
                // The first test, 10 < 9, fails and the second, 10 < 12, succeeds, so only
                // SessionId is cleared.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // ADSDKSpecVer and SessionId are the only fields this overload ever touches.
                    // Every other field of the status request is passed through whatever the
                    // version.
                    objGetSignatureStatusRequestRuleset.ADSDKSpecVer = null;
                    objGetSignatureStatusRequestRuleset.SessionId = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // A device ranked at or above "6.128" matches neither branch and keeps both
                    // fields.
                    objGetSignatureStatusRequestRuleset.SessionId = null;
                }
            }
            catch (Exception ex)
            {
                // If the device key or a threshold key is missing or not an integer, neither field
                // is cleared. The request goes back exactly as the caller built it.
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }

            // The caller's instance is returned after being changed in place.
            return objGetSignatureStatusRequestRuleset;
        }
        #endregion

        #region Get User Input Request Spec Validation
        /// <summary>
        /// Get User Input Request Object for spec version.
        /// </summary>
        public GetUserInputRequest GetObjectForSpecVersion(string dblSpecVer, GetUserInputRequest objGetUserInputRequestRuleset)
        {
            // Because the branches are tried from the lowest threshold upward, each device falls
            // into exactly one branch.
            try
            {
                // Below "6.12", ADSDKSpecVer is removed as well as every field cleared for later
                // versions.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // This is the only branch that removes ADSDKSpecVer. Nine fields are cleared
                    // in all.
                    objGetUserInputRequestRuleset.ADSDKSpecVer = null;
                    objGetUserInputRequestRuleset.SessionId = null;
                    objGetUserInputRequestRuleset.DefaultText = null;
                    objGetUserInputRequestRuleset.BackgroundImage = null;
                    objGetUserInputRequestRuleset.MessageLine3 = null;
                    objGetUserInputRequestRuleset.MessageLine4 = null;
                    objGetUserInputRequestRuleset.UserInputLabel = null;
                    objGetUserInputRequestRuleset.LanguageIndicator = null;
                    objGetUserInputRequestRuleset.ListData = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // Between the "6.12" and "6.128" ranks ADSDKSpecVer is kept and the other
                    // eight fields are still dropped.
                    objGetUserInputRequestRuleset.SessionId = null;
                    objGetUserInputRequestRuleset.DefaultText = null;
                    objGetUserInputRequestRuleset.BackgroundImage = null;
                    objGetUserInputRequestRuleset.MessageLine3 = null;
                    objGetUserInputRequestRuleset.MessageLine4 = null;
                    objGetUserInputRequestRuleset.UserInputLabel = null;
                    objGetUserInputRequestRuleset.LanguageIndicator = null;
                    objGetUserInputRequestRuleset.ListData = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // From the "6.128" rank on SessionId is kept. The seven display-related fields
                    // below are still removed.
                    objGetUserInputRequestRuleset.DefaultText = null;
                    objGetUserInputRequestRuleset.BackgroundImage = null;
                    objGetUserInputRequestRuleset.MessageLine3 = null;
                    objGetUserInputRequestRuleset.MessageLine4 = null;
                    objGetUserInputRequestRuleset.UserInputLabel = null;
                    objGetUserInputRequestRuleset.LanguageIndicator = null;
                    objGetUserInputRequestRuleset.ListData = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.138"].ToString()))
                {
                    // In this band DefaultText and LanguageIndicator are kept, so this branch
                    // clears five of the seven fields the branch above removes.
                    objGetUserInputRequestRuleset.BackgroundImage = null;
                    objGetUserInputRequestRuleset.MessageLine3 = null;
                    objGetUserInputRequestRuleset.MessageLine4 = null;
                    objGetUserInputRequestRuleset.UserInputLabel = null;
                    objGetUserInputRequestRuleset.ListData = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.149"].ToString()))
                {
                    // ListData is the last gated field. A device ranked at or above "6.149" gets
                    // the request unchanged.
                    objGetUserInputRequestRuleset.ListData = null;
                }
            }
            catch (Exception ex)
            {
                // When the lookup or parse throws before any assignment, nothing is cleared. The
                // fields are never partly cleared, because every comparison runs before the first
                // assignment in its branch.
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }

            // The returned reference is the argument itself, so the caller's object already
            // reflects the cleared fields whether or not it uses the return value.
            return objGetUserInputRequestRuleset;
        }
        #endregion

        #region Signature Request Spec Validation
        /// <summary>
        /// Get Signature Request Object for spec version.
        /// </summary>
        public SignatureRequest GetObjectForSpecVersion(string dblSpecVer, SignatureRequest objSignatureRequestRuleset)
        {
            // Signature requests use six thresholds. ECAFlag, SessionId and LanguageIndicator stay
            // cleared through every branch below "6.128". LanguageIndicator alone is cleared below
            // "6.130".
            try
            {
                // Six thresholds are tested in turn. The first one whose rank exceeds the device's
                // rank picks the set of fields to clear.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.08"].ToString()))
                {
                    // SignatureData is cleared only in this branch. A device ranked at or above
                    // "6.08" keeps it.
                    objSignatureRequestRuleset.SignatureData = null;
                    objSignatureRequestRuleset.ButtonMsg = null;
                    objSignatureRequestRuleset.SignatureType = null;
                    objSignatureRequestRuleset.ListData = null;
                    objSignatureRequestRuleset.ADSDKSpecVer = null;
                    // The ButtonMsg that was just set to null is replaced by a newly constructed
                    // instance. The caller's button message object is dropped, and the device
                    // receives a new ButtonMsg whose Button4Text is null.
                    objSignatureRequestRuleset.ButtonMsg = new APIGetDetails.ButtonMsg();
                    objSignatureRequestRuleset.ButtonMsg.Button4Text = null;
                    objSignatureRequestRuleset.ECAFlag = null;
                    objSignatureRequestRuleset.SessionId = null;
                    objSignatureRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.113"].ToString()))
                {
                    // Between the "6.08" and "6.113" ranks, SignatureData is kept and everything
                    // else in the lowest branch is still cleared.
                    objSignatureRequestRuleset.ButtonMsg = null;
                    objSignatureRequestRuleset.SignatureType = null;
                    objSignatureRequestRuleset.ListData = null;
                    objSignatureRequestRuleset.ADSDKSpecVer = null;
                    // As in the branch above, the null assignment is overwritten at once. The net
                    // result is a fresh ButtonMsg, not a missing one.
                    objSignatureRequestRuleset.ButtonMsg = new APIGetDetails.ButtonMsg();
                    objSignatureRequestRuleset.ButtonMsg.Button4Text = null;
                    objSignatureRequestRuleset.ECAFlag = null;
                    objSignatureRequestRuleset.SessionId = null;
                    objSignatureRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // From the "6.113" rank on, SignatureType and ListData pass through. The
                    // caller's ButtonMsg is still swapped for a new instance here.
                    objSignatureRequestRuleset.ADSDKSpecVer = null;
                    objSignatureRequestRuleset.ButtonMsg = new APIGetDetails.ButtonMsg();
                    objSignatureRequestRuleset.ButtonMsg.Button4Text = null;
                    objSignatureRequestRuleset.ECAFlag = null;
                    objSignatureRequestRuleset.SessionId = null;
                    objSignatureRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.125"].ToString()))
                {
                    // Below the "6.125" rank the caller's ButtonMsg is still replaced, so any
                    // button text the caller set is lost, not just Button4Text.
                    objSignatureRequestRuleset.ButtonMsg = new APIGetDetails.ButtonMsg();
                    objSignatureRequestRuleset.ButtonMsg.Button4Text = null;
                    objSignatureRequestRuleset.ECAFlag = null;
                    objSignatureRequestRuleset.SessionId = null;
                    objSignatureRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // From the "6.125" rank on, the caller's ButtonMsg, including Button4Text, is
                    // sent as it was built.
                    objSignatureRequestRuleset.ECAFlag = null;
                    objSignatureRequestRuleset.SessionId = null;
                    objSignatureRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // From the "6.128" rank on, ECAFlag and SessionId are kept. A device ranked at
                    // or above "6.130" gets the request unchanged.
                    objSignatureRequestRuleset.LanguageIndicator = null;
                }
            }
            catch (Exception ex)
            {
                // This overload's log line starts with a bare "Exception : - " prefix. A search
                // for the "AESDK spec validations" text used by the other overloads will not find
                // it.
                log.Info("Exception : - " + ex.Message);
            }

            // The same reference that came in is returned, with any replacement ButtonMsg already
            // attached to it.
            return objSignatureRequestRuleset;
        }
        #endregion

        #region Show Screen Request Spec Validation
        /// <summary>
        /// Get Show Screen Request Object for spec version.
        /// </summary>
        public ShowScreenRequest GetObjectForSpecVersion(string dblSpecVer, ShowScreenRequest objShowScreenRequestRuleset)
        {
            // Show screen requests begin with the oldest thresholds, "6.08" and "6.11". Message
            // lines 3 to 6 are removed step by step as the device version drops.
            try
            {
                // The branches are tried in source order, so the device's rank is compared with
                // "6.08", then "6.11", "6.12", "6.128", "6.138", "6.130" and "6.146", in that
                // order.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.08"].ToString()))
                {
                    // In this lowest branch MessageLine3 is cleared as well. It is the only branch
                    // that removes it.
                    objShowScreenRequestRuleset.SessionId = null;
                    objShowScreenRequestRuleset.MessageLine3 = null;
                    objShowScreenRequestRuleset.ADSDKSpecVer = null;
                    objShowScreenRequestRuleset.MessageLine4 = null;
                    objShowScreenRequestRuleset.MessageLine5 = null;
                    objShowScreenRequestRuleset.MessageLine6 = null;
                    // ButtonMsg may be absent. The check avoids a NullReferenceException that
                    // would otherwise drop into the catch and skip the clearing that follows.
                    if (objShowScreenRequestRuleset.ButtonMsg != null)
                    {
                        objShowScreenRequestRuleset.ButtonMsg.ButtonSizeFlag = null;
                    }
                    // These three assignments run after the ButtonMsg guard. A null ButtonMsg
                    // still lets BackgroundImage, QRCodeURL and LanguageIndicator be cleared.
                    objShowScreenRequestRuleset.BackgroundImage = null;
                    objShowScreenRequestRuleset.QRCodeURL = null;
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.11"].ToString()))
                {
                    objShowScreenRequestRuleset.SessionId = null;
                    objShowScreenRequestRuleset.MessageLine4 = null;
                    objShowScreenRequestRuleset.ADSDKSpecVer = null;
                    objShowScreenRequestRuleset.MessageLine5 = null;
                    objShowScreenRequestRuleset.MessageLine6 = null;
                    // The same null guard is needed here, for the same reason as in the "6.08"
                    // branch.
                    if (objShowScreenRequestRuleset.ButtonMsg != null)
                    {
                        objShowScreenRequestRuleset.ButtonMsg.ButtonSizeFlag = null;
                    }
                    // BackgroundImage, QRCodeURL and LanguageIndicator appear in every branch up
                    // to the "6.138" test, so any device below that rank loses all three.
                    objShowScreenRequestRuleset.BackgroundImage = null;
                    objShowScreenRequestRuleset.QRCodeURL = null;
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // From the "6.11" rank on, MessageLine4 to MessageLine6 and
                    // ButtonMsg.ButtonSizeFlag are left as the caller set them.
                    objShowScreenRequestRuleset.ADSDKSpecVer = null;
                    objShowScreenRequestRuleset.SessionId = null;
                    objShowScreenRequestRuleset.BackgroundImage = null;
                    objShowScreenRequestRuleset.QRCodeURL = null;
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // Between the "6.12" and "6.128" ranks ADSDKSpecVer is kept and four fields
                    // are still removed.
                    objShowScreenRequestRuleset.SessionId = null;
                    objShowScreenRequestRuleset.BackgroundImage = null;
                    objShowScreenRequestRuleset.QRCodeURL = null;
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.138"].ToString()))
                {
                    // From the "6.128" rank on SessionId is kept. This branch clears the three
                    // remaining gated fields.
                    objShowScreenRequestRuleset.BackgroundImage = null;
                    objShowScreenRequestRuleset.QRCodeURL = null;
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // This branch is tried only after the "6.138" test has failed, so it runs only
                    // for a device ranked at or above "6.138" and below "6.130".
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.146"].ToString()))
                {
                    // A device that reaches this branch and ranks below "6.146" loses QRCodeURL
                    // and LanguageIndicator. A device at or above "6.146" matches no branch and
                    // keeps everything.
                    objShowScreenRequestRuleset.QRCodeURL = null;
                    objShowScreenRequestRuleset.LanguageIndicator = null;
                }
            }
            catch (Exception ex)
            {
                // A failure here, before any branch is chosen, leaves MessageLine3 to MessageLine6
                // and the other gated fields exactly as the caller set them.
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            // The caller's instance is returned after being changed in place.
            return objShowScreenRequestRuleset;
        }
        #endregion

        #region Show List Request Spec Validation
        /// <summary>
        /// Get Show List Request Object for spec version.
        /// </summary>
        public ShowListRequest GetObjectForSpecVersion(string dblSpecVer, ShowListRequest objShowListRequestRuleset)
        {
            // Show list requests start at "6.115". Below it, the options count and the custom
            // display fields are removed together with every later field.
            try
            {
                // For example, suppose "6.115" ranks 5 and the device ranks 4. Then 4 < 5 and all
                // nine fields below are cleared. At rank 5 the test fails, and the "6.12" test is
                // tried next.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.115"].ToString()))
                {
                    // OptionsMsgCount, CustomDisplay1 and CustomDisplay2 are cleared only here. A
                    // device ranked at or above "6.115" keeps all three.
                    objShowListRequestRuleset.OptionsMsgCount = null;
                    objShowListRequestRuleset.CustomDisplay1 = null;
                    objShowListRequestRuleset.CustomDisplay2 = null;
                    objShowListRequestRuleset.ADSDKSpecVer = null;
                    objShowListRequestRuleset.ButtonText3 = null;
                    objShowListRequestRuleset.FontStyle = null;
                    objShowListRequestRuleset.SessionId = null;
                    objShowListRequestRuleset.BackgroundImage = null;
                    objShowListRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // Between the "6.115" and "6.12" ranks the options count and custom display
                    // fields are kept. The remaining six gated fields are still removed.
                    objShowListRequestRuleset.ADSDKSpecVer = null;
                    objShowListRequestRuleset.ButtonText3 = null;
                    objShowListRequestRuleset.FontStyle = null;
                    objShowListRequestRuleset.SessionId = null;
                    objShowListRequestRuleset.BackgroundImage = null;
                    objShowListRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.125"].ToString()))
                {
                    // From the "6.12" rank on ADSDKSpecVer is kept.
                    objShowListRequestRuleset.ButtonText3 = null;
                    objShowListRequestRuleset.FontStyle = null;
                    objShowListRequestRuleset.SessionId = null;
                    objShowListRequestRuleset.BackgroundImage = null;
                    objShowListRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // From the "6.125" rank on ButtonText3 and FontStyle are kept. SessionId,
                    // BackgroundImage and LanguageIndicator are still removed.
                    objShowListRequestRuleset.SessionId = null;
                    objShowListRequestRuleset.BackgroundImage = null;
                    objShowListRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // From the "6.128" rank on SessionId is kept. Devices in this band also keep
                    // BackgroundImage, because this branch matches before the "6.138" test is
                    // reached.
                    objShowListRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.138"].ToString()))
                {
                    // This last branch clears only BackgroundImage. A device ranked at or above
                    // "6.138" gets the list request unchanged.
                    objShowListRequestRuleset.BackgroundImage = null;
                }
            }
            catch (Exception ex)
            {
                // As in the other overloads, a failed lookup or parse stops any clearing and is
                // only logged. The request is not rejected.
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            // The caller's instance is returned after being changed in place.
            return objShowListRequestRuleset;
        }
        #endregion

        #region ByPass Screen Request Spec Validation

        /// <summary>
        /// Get ByPass Screen Request Object for spec version.
        /// </summary>
        public ByPassScreenRequest GetObjectForSpecVersion(string dblSpecVer, ByPassScreenRequest objByPassScreenRequestRuleset)
        {
            // Bypass screen requests carry only three version-dependent fields. Each threshold
            // removes one field fewer than the one before.
            try
            {
                // For example, suppose "6.12" ranks 9, "6.128" ranks 12, "6.130" ranks 13 and the
                // device ranks 12. The first two tests fail and 12 < 13 succeeds, so only
                // LanguageIndicator is cleared.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // Below the "6.12" rank all three version-dependent fields are removed.
                    objByPassScreenRequestRuleset.ADSDKSpecVer = null;
                    objByPassScreenRequestRuleset.SessionId = null;
                    objByPassScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // From the "6.12" rank on ADSDKSpecVer is kept.
                    objByPassScreenRequestRuleset.SessionId = null;
                    objByPassScreenRequestRuleset.LanguageIndicator = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.130"].ToString()))
                {
                    // From the "6.128" rank on SessionId is kept as well. A device at or above
                    // "6.130" gets the request unchanged.
                    objByPassScreenRequestRuleset.LanguageIndicator = null;
                }
            }
            catch (Exception ex)
            {
                // An unknown device key ends the method here with none of the three fields
                // cleared.
                log.Info("Exception in AESDK spec validations - " + ex.Message);
            }
            // The caller's instance is returned after being changed in place.
            return objByPassScreenRequestRuleset;
        }

        #endregion

        #region Display BELTETRA Ticket Request Spec Validation
        /// <summary>
        /// Get BELTETRA Ticket Display Request Object for spec version.
        /// </summary>
        public BELTETRATicketDisplayRequest GetObjectForSpecVersion(string dblSpecVer, BELTETRATicketDisplayRequest objBELTETRATicketDisplayRequestRuleset)
        {
            // Ticket display requests have the longest threshold chain. Each branch repeats every
            // field cleared by the branches after it, because only one branch runs.
            try
            {
                // Eight thresholds run from "6.10" up to "6.151". Each band keeps more fields than
                // the band below it.
                if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.10"].ToString()))
                {
                    // The current product list is saved before the property is replaced, so the
                    // loop below can walk it while the new list fills.
                    List<APIShowDetails.Product> lstProduct = objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product;
                    // The property now points to a new, empty list. If the saved list was null,
                    // the foreach below throws and the request is left holding this empty list.
                    objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product = new List<APIShowDetails.Product>();
                    // Product is a class, since its fields are assigned through the foreach
                    // variable. The caller's product objects are changed in place and then added
                    // to the new list in their original order.
                    foreach (APIShowDetails.Product tempProduct in lstProduct)
                    {
                        // These six product fields are cleared only in this lowest branch. From
                        // the "6.10" rank on, only ShippingAddressId is removed from each product.
                        tempProduct.SubscriptionEveryPeriod = null;
                        tempProduct.SubscriptionEvery = null;
                        tempProduct.ProductNetGrossIndicator = null;
                        tempProduct.ProductQuantityDecimal = null;
                        tempProduct.LineProductTotal = null;
                        tempProduct.ShippingAddressId = null;
                        // Each product in the new list is the same object as in the old list, not
                        // a copy. Any other holder of the old list sees the cleared fields too.
                        objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product.Add(tempProduct);
                    }
                    // In this branch the product loop runs before the top-level fields. If the
                    // product chain throws, none of these seventeen fields is cleared.
                    objBELTETRATicketDisplayRequestRuleset.HeaderText = null;
                    objBELTETRATicketDisplayRequestRuleset.FooterText = null;
                    objBELTETRATicketDisplayRequestRuleset.ButtonText1 = null;
                    objBELTETRATicketDisplayRequestRuleset.ButtonText2 = null;
                    objBELTETRATicketDisplayRequestRuleset.ButtonText3 = null;
                    objBELTETRATicketDisplayRequestRuleset.TransSubTotalAmount = null;
                    objBELTETRATicketDisplayRequestRuleset.ADSDKSpecVer = null;
                    objBELTETRATicketDisplayRequestRuleset.TransactionType = null;
                    objBELTETRATicketDisplayRequestRuleset.CashBackFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SessionId = null;
                    objBELTETRATicketDisplayRequestRuleset.EnableSplitScreen = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage = null;
                    objBELTETRATicketDisplayRequestRuleset.TextBoxEntryType = null;
                    objBELTETRATicketDisplayRequestRuleset.Format = null;
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.113"].ToString()))
                {
                    // Between the "6.10" and "6.113" ranks the six product fields other than
                    // ShippingAddressId are kept. The header, footer and button texts are still
                    // removed.
                    objBELTETRATicketDisplayRequestRuleset.HeaderText = null;
                    objBELTETRATicketDisplayRequestRuleset.FooterText = null;
                    objBELTETRATicketDisplayRequestRuleset.ButtonText1 = null;
                    objBELTETRATicketDisplayRequestRuleset.ButtonText2 = null;
                    objBELTETRATicketDisplayRequestRuleset.ButtonText3 = null;
                    objBELTETRATicketDisplayRequestRuleset.TransSubTotalAmount = null;
                    objBELTETRATicketDisplayRequestRuleset.ADSDKSpecVer = null;
                    objBELTETRATicketDisplayRequestRuleset.TransactionType = null;
                    objBELTETRATicketDisplayRequestRuleset.CashBackFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SessionId = null;
                    // In this branch ten top-level fields are already cleared before the product
                    // list is touched. An exception in the product chain leaves a request that is
                    // only partly cleared.
                    List<APIShowDetails.Product> lstProduct = objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product;
                    objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product = new List<APIShowDetails.Product>();
                    foreach (APIShowDetails.Product tempProduct in lstProduct)
                    {
                        tempProduct.ShippingAddressId = null;
                        objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product.Add(tempProduct);
                    }
                    objBELTETRATicketDisplayRequestRuleset.EnableSplitScreen = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage = null;
                    objBELTETRATicketDisplayRequestRuleset.TextBoxEntryType = null;
                    objBELTETRATicketDisplayRequestRuleset.Format = null;
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.118"].ToString()))
                {
                    // From the "6.113" rank on HeaderText, FooterText and ButtonText1 to
                    // ButtonText3 are kept. The subtotal and later fields still go.
                    objBELTETRATicketDisplayRequestRuleset.TransSubTotalAmount = null;
                    objBELTETRATicketDisplayRequestRuleset.ADSDKSpecVer = null;
                    objBELTETRATicketDisplayRequestRuleset.TransactionType = null;
                    objBELTETRATicketDisplayRequestRuleset.CashBackFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SessionId = null;
                    // The same rebuild is repeated in each branch up to "6.128". Every device
                    // ranked below "6.128" loses ShippingAddressId on every product.
                    List<APIShowDetails.Product> lstProduct = objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product;
                    objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product = new List<APIShowDetails.Product>();
                    foreach (APIShowDetails.Product tempProduct in lstProduct)
                    {
                        tempProduct.ShippingAddressId = null;
                        objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product.Add(tempProduct);
                    }
                    objBELTETRATicketDisplayRequestRuleset.EnableSplitScreen = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage = null;
                    objBELTETRATicketDisplayRequestRuleset.TextBoxEntryType = null;
                    objBELTETRATicketDisplayRequestRuleset.Format = null;
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.12"].ToString()))
                {
                    // From the "6.118" rank on TransSubTotalAmount is kept.
                    objBELTETRATicketDisplayRequestRuleset.ADSDKSpecVer = null;
                    objBELTETRATicketDisplayRequestRuleset.TransactionType = null;
                    objBELTETRATicketDisplayRequestRuleset.CashBackFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SessionId = null;
                    List<APIShowDetails.Product> lstProduct = objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product;
                    objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product = new List<APIShowDetails.Product>();
                    foreach (APIShowDetails.Product tempProduct in lstProduct)
                    {
                        tempProduct.ShippingAddressId = null;
                        objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product.Add(tempProduct);
                    }
                    objBELTETRATicketDisplayRequestRuleset.EnableSplitScreen = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage = null;
                    objBELTETRATicketDisplayRequestRuleset.TextBoxEntryType = null;
                    objBELTETRATicketDisplayRequestRuleset.Format = null;
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.128"].ToString()))
                {
                    // From the "6.12" rank on ADSDKSpecVer is kept. TransactionType, CashBackFlag
                    // and SessionId are still cleared.
                    objBELTETRATicketDisplayRequestRuleset.TransactionType = null;
                    objBELTETRATicketDisplayRequestRuleset.CashBackFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SessionId = null;
                    // This is the last branch that rebuilds the product list. From the "6.128"
                    // rank on, products keep ShippingAddressId and the list is left as the caller
                    // built it.
                    List<APIShowDetails.Product> lstProduct = objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product;
                    objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product = new List<APIShowDetails.Product>();
                    foreach (APIShowDetails.Product tempProduct in lstProduct)
                    {
                        tempProduct.ShippingAddressId = null;
                        objBELTETRATicketDisplayRequestRuleset.TicketProductData.Tickets.Ticket.Products.Product.Add(tempProduct);
                    }
                    objBELTETRATicketDisplayRequestRuleset.EnableSplitScreen = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage = null;
                    objBELTETRATicketDisplayRequestRuleset.TextBoxEntryType = null;
                    objBELTETRATicketDisplayRequestRuleset.Format = null;
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.140"].ToString()))
                {
                    // From the "6.128" rank on only split-screen and lookup fields remain gated.
                    // The seven fields here are cleared for any device below "6.140".
                    objBELTETRATicketDisplayRequestRuleset.EnableSplitScreen = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage = null;
                    objBELTETRATicketDisplayRequestRuleset.TextBoxEntryType = null;
                    objBELTETRATicketDisplayRequestRuleset.Format = null;
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.143"].ToString()))
                {
                    // From the "6.140" rank on EnableSplitScreen, SplitMessage, TextBoxEntryType
                    // and Format are kept.
                    objBELTETRATicketDisplayRequestRuleset.LookUpFlag = null;
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
                else if (int.Parse(htReqSpecVersion[dblSpecVer].ToString()) < int.Parse(htReqSpecVersion["6.151"].ToString()))
                {
                    // From the "6.143" rank on LookUpFlag is kept. A device ranked at or above
                    // "6.151" gets the ticket request unchanged.
                    objBELTETRATicketDisplayRequestRuleset.SplitMessage1 = null;
                    objBELTETRATicketDisplayRequestRuleset.HeaderText1 = null;
                }
            }
            catch (Exception ex)
            {
                // A null anywhere on the TicketProductData path, or an unknown version key, ends
                // up here. The fields cleared before the failure stay cleared.
                log.Info("Exception in AESDKSpecvalidation - " + ex.Message);
            }

            // The caller's instance is returned after being changed in place, even if an error
            // stopped the clearing part way.
            return objBELTETRATicketDisplayRequestRuleset;
        }
        #endregion
    }
}
