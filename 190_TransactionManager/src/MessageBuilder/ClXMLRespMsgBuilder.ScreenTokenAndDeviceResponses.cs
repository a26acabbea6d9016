/*
 * Turns the outcome of screen, signature, token, limit, lane and device-operation commands into
 * response strings, with one public method per response type on the partial class
 * ClXMLRespMsgBuilder. Each method fills a typed response object by one of three routes: the
 * type's training-mode constructor; identity read from the original request plus a caller-supplied
 * code and text; or fields parsed out of the raw BELTETRA reply by ParseResponse. Several methods
 * then blank fields when GlobalVar.AESDKSpecVersion maps in htSpecVersion to a lower integer than
 * a given version key. Some methods also take identity from GlobalVar.strBELTETRARequest when an
 * older device application is flagged. The filled object goes to BuildGenericResponse with the
 * original request and the value 1, and any exception is logged and becomes an empty return
 * string.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization; // For Serializing and De-serializing XML into Objects.
using ServiceManager.UtilityManager;
using UtilityManager = ServiceManager.UtilityManager;

using log4net; // A 3rd part .dll for logging purpose

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        /// <summary>
        /// Builds the GetUserInput response. flgBuildTrainingModeResponse takes priority over
        /// flgIsBELTETRAResponse: when both are true, only the training constructor runs and
        /// strBELTETRAResponse is ignored. strResponseCode and strResponseText are used only when
        /// neither flag is set. Callers should treat an empty return value as failure, because
        /// every caught exception produces one.
        /// </summary>
        public string BuildGetUserInputResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless BuildGenericResponse completes, so an exception anywhere before
            // or inside it yields string.Empty.
            string returnStr = string.Empty;

            try
            {
                // The two non-training branches fill this default instance. The training branch
                // replaces it with an instance from the flag constructor, which here takes no
                // request string.
                GetUserInputResponse GetUserInputResponse = new GetUserInputResponse();
                if (flgBuildTrainingModeResponse)
                {
                    GetUserInputResponse = new GetUserInputResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    // The freshly created IdentityData is replaced by the helper's result, so only
                    // what GetIdentityData reads from strRequest reaches the response. AppID,
                    // PosID and BeltetraID map to APPID, POSID and CCTID.
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    GetUserInputResponse.APPID = objIdentityData.AppID;
                    GetUserInputResponse.POSID = objIdentityData.PosID;
                    GetUserInputResponse.CCTID = objIdentityData.BeltetraID;

                    // No device reply exists on this route, so input data and button selection are
                    // set to empty strings, and the code and text come from the caller.
                    GetUserInputResponse.InputData = string.Empty;
                    GetUserInputResponse.ButtonSelection = string.Empty;
                    GetUserInputResponse.ResponseCode = strResponseCode;
                    GetUserInputResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    // ParseResponse turns the raw reply into a ClGaldeNoResponse. Every field
                    // below, including SessionID, is copied from it as is, with no checks on the
                    // values.
                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    GetUserInputResponse.APPID = ObjAppResponse.APPID;
                    GetUserInputResponse.POSID = ObjAppResponse.POSID;
                    GetUserInputResponse.CCTID = ObjAppResponse.CCTID;
                    GetUserInputResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    GetUserInputResponse.ResponseText = ObjAppResponse.ResponseText;
                    GetUserInputResponse.InputData = ObjAppResponse.InputData;
                    GetUserInputResponse.ButtonSelection = ObjAppResponse.ButtonSelection;
                    GetUserInputResponse.SessionId = ObjAppResponse.SessionID;

                    // This version check has its own try so that a failed lookup is only logged:
                    // SessionId keeps the reply's value and the response is still built.
                    try
                    {
                        // When no spec version is configured, the check is skipped and SessionId
                        // is sent as received.
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // Versions are compared by the integers htSpecVersion stores for them,
                            // not by their strings. If AESDKSpecVersion has no entry, or its value
                            // is not an integer, this line throws and the catch below logs it.
                            // Example: a configured version whose stored integer is lower than the
                            // one stored for "6.128" has SessionId removed, while an equal or
                            // higher one keeps it.
                            if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                GetUserInputResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged at Error level with the thread prefix, unlike the Info-level
                        // "Checked" messages in BuildSignatureResponse, BuildSetLimitResponse and
                        // BuildLaneResponse.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildGetUserInputResponse => " + ex.Message);
                    }

                    ObjAppResponse = null;
                }

                // Runs after all three branches, and the original request string, not the device
                // reply, is passed along with the filled object.
                returnStr = BuildGenericResponse(GetUserInputResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, prefixed with GlobalVar.gThreadNo(1). The caller
                // receives the empty string set at the start.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetUserInputResponse =>> " + ex.Message);
            }

            return returnStr;

        }

        /// <summary>
        /// Builds the ShowList response by the same three routes as BuildGetUserInputResponse.
        /// Unlike that method, the training constructor here also receives strRequest, and
        /// OptionValue is set only from a device reply.
        /// </summary>
        public string BuildShowListResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                ShowListResponse ShowListResponse = new ShowListResponse();
                if (flgBuildTrainingModeResponse)
                {
                    ShowListResponse = new ShowListResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    ShowListResponse.APPID = objIdentityData.AppID;
                    ShowListResponse.POSID = objIdentityData.PosID;
                    ShowListResponse.CCTID = objIdentityData.BeltetraID;

                    // On the request-identity route, ButtonSelection is forced to empty and
                    // OptionValue is not touched.
                    ShowListResponse.ButtonSelection = string.Empty;
                    ShowListResponse.ResponseCode = strResponseCode;
                    ShowListResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();
                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    ShowListResponse.APPID = ObjAppResponse.APPID;
                    ShowListResponse.POSID = ObjAppResponse.POSID;
                    ShowListResponse.CCTID = ObjAppResponse.CCTID;
                    ShowListResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    ShowListResponse.ResponseText = ObjAppResponse.ResponseText;
                    ShowListResponse.ButtonSelection = ObjAppResponse.ButtonSelection;
                    // OptionValue is filled only on this route and is carried over unchanged from
                    // the parsed reply.
                    ShowListResponse.OptionValue = ObjAppResponse.OptionValue;
                    ShowListResponse.SessionId = ObjAppResponse.SessionID;

                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // Same gate as in BuildGetUserInputResponse: below the integer stored
                            // for "6.128", SessionId is dropped, and any lookup or parse failure
                            // is logged while the list response is still built.
                            if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                ShowListResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildShowListResponse => " + ex.Message);
                    }

                    ObjAppResponse = null;
                }

                returnStr = BuildGenericResponse(ShowListResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildShowListResponse =>> " + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// Builds the ShowScreen response. Besides the three shared routes, a device reply can be
        /// rewritten for an older device application. In that case identity comes from the last
        /// request sent, and the code, text and ButtonReturn become either an approval carrying YES
        /// or NO or a not-ready result. The SessionId version gate runs after that rewrite, so it
        /// applies in both cases.
        /// </summary>
        public string BuildShowScreenResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                ShowScreenResponse ShowScreenResponse = new ShowScreenResponse();
                if (flgBuildTrainingModeResponse)
                {
                    ShowScreenResponse = new ShowScreenResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    ShowScreenResponse.APPID = objIdentityData.AppID;
                    ShowScreenResponse.POSID = objIdentityData.PosID;
                    ShowScreenResponse.CCTID = objIdentityData.BeltetraID;

                    // ButtonReturn holds the chosen button for this response type, and it is empty
                    // on the request-identity route.
                    ShowScreenResponse.ButtonReturn = string.Empty;
                    ShowScreenResponse.ResponseCode = strResponseCode;
                    ShowScreenResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();
                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    ShowScreenResponse.APPID = ObjAppResponse.APPID;
                    ShowScreenResponse.POSID = ObjAppResponse.POSID;
                    ShowScreenResponse.CCTID = ObjAppResponse.CCTID;
                    ShowScreenResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    ShowScreenResponse.ResponseText = ObjAppResponse.ResponseText;
                    // The reply's ButtonReturn is set here, but it is overwritten below when the
                    // older-application flag is on and the confirmation is YES or NO.
                    ShowScreenResponse.ButtonReturn = ObjAppResponse.ButtonReturn;
                    // SessionID is copied before the older-application block, which leaves it
                    // alone; the version gate further down may then clear it.
                    ShowScreenResponse.SessionId = ObjAppResponse.SessionID;
                    //This code has been written because, when we do EMAIL RECEIPT from PIN PAD - we asked "Confirm whether to print the receipt"
                    //Email option passed into the XML
                    //ShowScreen response then contains Buttonreturn as "EMAIL", but it should be YES or NO. 
                    //Basically we are trying to achieve the behavior that, if, YES was selected , it still means Email and Print both. Print alone did not exist then
                    //if user pressed no, then only Approval will go to both email and print
                    if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        // This block runs only when an older device application has been detected.
                        // Identity is taken from the request last sent to the device,
                        // GlobalVar.strBELTETRARequest, not from the device reply. That global must
                        // still hold a ShowScreenRequest at this point, or the deserialize call
                        // throws and the outer catch returns an empty string.
                        XmlSerializer Serializer = null;
                        APIShowDetails.ShowScreenRequest BELTETRARequestObj = new APIShowDetails.ShowScreenRequest();

                        Serializer = new XmlSerializer(typeof(APIShowDetails.ShowScreenRequest));
                        // The object created just above is replaced by the cast result, so only
                        // the values held in the stored request text reach the response.
                        Object obj = Serializer.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));
                        BELTETRARequestObj = (APIShowDetails.ShowScreenRequest)obj;
                        // These three assignments replace the identity copied from the device
                        // reply a few lines above, even if the stored values are empty.
                        ShowScreenResponse.APPID = BELTETRARequestObj.APPID;
                        ShowScreenResponse.POSID = BELTETRARequestObj.POSID;
                        ShowScreenResponse.CCTID = BELTETRARequestObj.CCTID;

                        // The comparison ignores case through ToUpper, so "yes" or "No" also
                        // match, and ButtonReturn keeps the original casing. A null
                        // ConfirmEmailData makes ToUpper throw, and the outer catch turns that
                        // into an empty return string.
                        if (ObjAppResponse.ConfirmEmailData.ToUpper() == "YES" || ObjAppResponse.ConfirmEmailData.ToUpper() == "NO")
                        {
                            // The reply's own ResponseCode and ResponseText are discarded here and
                            // replaced by a fixed approval, whatever the reply said.
                            ShowScreenResponse.ResponseCode = "00000";
                            ShowScreenResponse.ResponseText = "APPROVAL";
                            // ButtonReturn takes the confirmation value instead of the
                            // ButtonReturn the reply carried.
                            ShowScreenResponse.ButtonReturn = ObjAppResponse.ConfirmEmailData;
                        }
                        else
                        {
                            // Any other confirmation value, including an empty one, overrides the
                            // device's own code with the fixed code 40099 and the text "BELTETRA NOT
                            // READY".
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Received Response as : " + ObjAppResponse.ConfirmEmailData + ". So sending BELTETRA NOT READY Response.");                            
                            ShowScreenResponse.ResponseCode = "40099";
                            ShowScreenResponse.ResponseText = "BELTETRA NOT READY";
                        }
                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // This gate is reached after both outcomes of the older-application
                            // block, and also when that flag is off.
                            if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                ShowScreenResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildShowScreenResponse => " + ex.Message);
                    }

                    ObjAppResponse = null;
                }

                returnStr = BuildGenericResponse(ShowScreenResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildShowScreenResponse =>> " + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// Builds the Signature response. It also reads and clears the shared flag
        /// GlobalVar.Do4ByteArrayConversion. Its spec-version gate sits after all three routes, so
        /// it trims training-mode responses too. Two thresholds apply: below "6.113" both
        /// ButtonReturn and SessionId are removed, and below "6.128" only SessionId is removed.
        /// </summary>
        public string BuildSignatureResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                SignatureResponse SignatureResponse = new SignatureResponse();
                if (flgBuildTrainingModeResponse)
                {
                    // This training instance still passes through the version gate after the
                    // if/else, which may clear its ButtonReturn and SessionId.
                    SignatureResponse = new SignatureResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    SignatureResponse.APPID = objIdentityData.AppID;
                    SignatureResponse.POSID = objIdentityData.PosID;
                    SignatureResponse.CCTID = objIdentityData.BeltetraID;

                    // No reply exists on this route, so signature type and data are empty strings.
                    SignatureResponse.SignatureType = string.Empty;
                    SignatureResponse.SignatureData = string.Empty;
                    SignatureResponse.ResponseCode = strResponseCode;
                    SignatureResponse.ResponseText = strResponseText;

                    objIdentityData = null;

                    // The conversion flag is cleared here as well, so a later device reply is not
                    // converted unless the flag is set again elsewhere.
                    ServiceManager.UtilityManager.GlobalVar.Do4ByteArrayConversion = false;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    SignatureResponse.APPID = ObjAppResponse.APPID;
                    SignatureResponse.POSID = ObjAppResponse.POSID;
                    SignatureResponse.CCTID = ObjAppResponse.CCTID;
                    SignatureResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    SignatureResponse.ResponseText = ObjAppResponse.ResponseText;
                    // SignatureType and SignatureData are copied raw here, and the conversion step
                    // below may still rewrite both.
                    SignatureResponse.SignatureType = ObjAppResponse.SignatureType;
                    SignatureResponse.SignatureData = ObjAppResponse.SignatureData;
                    SignatureResponse.ButtonReturn = ObjAppResponse.ButtonReturn;
                    SignatureResponse.SessionId = ObjAppResponse.SessionID;
                    // The parsed reply is released before the conversion step, which works only on
                    // values already copied into SignatureResponse.
                    ObjAppResponse = null;

                    // Conversion happens only when the shared flag is set and the reply's
                    // SignatureType is exactly "03". Any other type leaves the flag set for a
                    // later call.
                    if (ServiceManager.UtilityManager.GlobalVar.Do4ByteArrayConversion && SignatureResponse.SignatureType == "03")
                    {
                        // The flag is cleared before the conversion runs, so it stays false even
                        // if the conversion throws.
                        ServiceManager.UtilityManager.GlobalVar.Do4ByteArrayConversion = false;
                        // Type "03" becomes "05" even when there is no signature data to convert.
                        SignatureResponse.SignatureType = "05";

                        // Null or empty data is left as is. Otherwise it is rewritten by
                        // SignatureHelper.ConvertFrom3BABase64StringTo4BAHexString with true as
                        // the second argument, and an exception there drops the whole response.
                        if (!string.IsNullOrEmpty(SignatureResponse.SignatureData)) SignatureResponse.SignatureData = SignatureHelper.ConvertFrom3BABase64StringTo4BAHexString(SignatureResponse.SignatureData, true);
                    }
                   
                }

                // This gate sits outside the if/else, so it also applies to the training-mode and
                // request-identity objects.
                try
                {
                    if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion) && SignatureResponse != null)
                    {
                        string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                        // Example: a configured version whose stored integer is below the one for
                        // "6.113" loses both ButtonReturn and SessionId. One at or above "6.113"
                        // but below "6.128" loses only SessionId, and one at or above "6.128"
                        // keeps both.
                        if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.113"].ToString()))
                        {
                            SignatureResponse.ButtonReturn = null;
                            SignatureResponse.SessionId = null;
                        }
                        else if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                        {
                            SignatureResponse.SessionId = null;
                        }
                    }
                }
                catch (Exception exx)
                {
                    // Failures here are logged at Info level without the thread prefix, and the
                    // response is still built with its fields untouched.
                    log.Info("Checked - " + exx.Message);
                }

                returnStr = BuildGenericResponse(SignatureResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildSignatureResponse =>> " + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// Builds the POS feature list response. A device reply fills Status, StatusCode and
        /// POSFeatureListFlags instead of ResponseCode and ResponseText, while the request-identity
        /// route fills only ResponseCode and ResponseText. The SessionId version gate applies only
        /// to device replies.
        /// </summary>
        public string BuildPOSFeaturedListResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                POSFeaturedListResponse POSFeaturedListResponse = new POSFeaturedListResponse();
                if (flgBuildTrainingModeResponse)
                {
                    POSFeaturedListResponse = new POSFeaturedListResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    POSFeaturedListResponse.APPID = objIdentityData.AppID;
                    POSFeaturedListResponse.POSID = objIdentityData.PosID;
                    POSFeaturedListResponse.CCTID = objIdentityData.BeltetraID;
                    POSFeaturedListResponse.ResponseCode = strResponseCode;
                    POSFeaturedListResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    // The whole raw reply is written to the Info log before parsing, so it appears
                    // in the log even when parsing then fails.
                    log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "POS Feature list :- " + strBELTETRAResponse);
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    POSFeaturedListResponse.APPID = ObjAppResponse.APPID;
                    POSFeaturedListResponse.POSID = ObjAppResponse.POSID;
                    POSFeaturedListResponse.CCTID = ObjAppResponse.CCTID;
                    POSFeaturedListResponse.Status = ObjAppResponse.Status;
                    POSFeaturedListResponse.StatusCode = ObjAppResponse.StatusCode;
                    POSFeaturedListResponse.POSFeatureListFlags = ObjAppResponse.POSFeatureListFlags;
                    POSFeaturedListResponse.SessionId = ObjAppResponse.SessionID;

                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // Below the integer stored for "6.128", SessionId is removed; a failed
                            // lookup is logged and the flags are still returned.
                            if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                POSFeaturedListResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildPOSFeaturedListResponse => " + ex.Message);
                    }

                    ObjAppResponse = null;
                }

                returnStr = BuildGenericResponse(POSFeaturedListResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildPOSFeaturedListResponse => " + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// Builds the session token response. A device reply supplies card, wallet, e-commerce and
        /// token fields through ParseResponse, and the shipping and billing addresses through two
        /// separate JSON reads of the same text. The version gate after the routes applies to all
        /// three routes, training included.
        /// </summary>
        public string BuildGetSessionTokenResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;
            try
            {
                GetSessionTokenResponse GetSessionTokenResponse = new GetSessionTokenResponse();
                if (flgBuildTrainingModeResponse)
                {
                    // The training instance is built from the flag and the request, and it still
                    // passes through the version gate below, which may clear its card and URL
                    // fields.
                    GetSessionTokenResponse = new GetSessionTokenResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    // On this route only the caller's code and text are set; no card, token,
                    // wallet or address fields are filled.
                    GetSessionTokenResponse.ResponseCode = strResponseCode;
                    GetSessionTokenResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    GetSessionTokenResponse.ProfileId = ObjAppResponse.ProfileId;
                    GetSessionTokenResponse.MerchantSessionId = ObjAppResponse.MerchantSessionId;
                    GetSessionTokenResponse.CartId = ObjAppResponse.CartId;
                    GetSessionTokenResponse.WalletIdentifier = ObjAppResponse.PayWalletIdentifier;
                    GetSessionTokenResponse.RequestId = ObjAppResponse.RequestId;
                    // Field names differ between the two objects. CardNumber takes
                    // MaskedCardNumber, CardToken takes ProcessorToken, ProcessorToken takes
                    // Proessor_token_Get_session_token, and Pay_Wallet takes ValletData. Swapping
                    // any of these changes what the caller receives.
                    GetSessionTokenResponse.ProcessorToken = ObjAppResponse.Proessor_token_Get_session_token;
                    GetSessionTokenResponse.ProcessorPayerId = ObjAppResponse.ProcessorPayerId;
                    GetSessionTokenResponse.CardNumber = ObjAppResponse.MaskedCardNumber;
                    GetSessionTokenResponse.CardExpiryDate = ObjAppResponse.CardExpiryDate;
                    GetSessionTokenResponse.CardType = ObjAppResponse.CardType;
                    GetSessionTokenResponse.CardToken = ObjAppResponse.ProcessorToken;
                    GetSessionTokenResponse.Pay_Wallet = ObjAppResponse.ValletData;
                    GetSessionTokenResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    GetSessionTokenResponse.ResponseText = ObjAppResponse.ResponseText;
                    // ECOMMInfo is created fresh on this route, and its OneTimeToken is filled
                    // from TransactionToken.
                    GetSessionTokenResponse.ECOMMInfo = new ECOMMInfo();
                    GetSessionTokenResponse.ECOMMInfo.MerchantIdentifier = ObjAppResponse.MerchantIdentifier;
                    GetSessionTokenResponse.ECOMMInfo.StoreId = ObjAppResponse.StoreIdentifier;
                    GetSessionTokenResponse.ECOMMInfo.TerminalId = ObjAppResponse.TerminalID;
                    GetSessionTokenResponse.ECOMMInfo.OneTimeToken = ObjAppResponse.TransactionToken;
                    // Both address objects are created before the JSON reads, and their fields are
                    // then copied one by one from the two models below.
                    GetSessionTokenResponse.ShippingAddress = new ShippingAddress();
                    GetSessionTokenResponse.BillingAddress = new BillingAddress();

                    // The same raw device reply is parsed again as JSON, once for the shipping
                    // address and once for the billing address. strBELTETRAResponse must therefore be
                    // JSON with those field names at its top level. If it is not, deserialization
                    // throws and the whole method returns an empty string.
                    var model = new APITransDetails.ShippingAddress();
                    // Only the properties of APITransDetails.ShippingAddress are read. Other JSON
                    // members are ignored, and absent ones leave that model's default values.
                    model = Newtonsoft.Json.JsonConvert.DeserializeObject<APITransDetails.ShippingAddress>(strBELTETRAResponse);
                    GetSessionTokenResponse.ShippingAddress.ShippingFirstName= model.ShippingFirstName;
                    GetSessionTokenResponse.ShippingAddress.ShippingMiddleName= model.ShippingMiddleName;
                    GetSessionTokenResponse.ShippingAddress.ShippingLastName= model.ShippingLastName;
                    GetSessionTokenResponse.ShippingAddress.ShippingAddressLine1= model.ShippingAddressLine1;
                    GetSessionTokenResponse.ShippingAddress.ShippingAddressLine2= model.ShippingAddressLine2;
                    GetSessionTokenResponse.ShippingAddress.ShippingAddressLine3= model.ShippingAddressLine3;
                    GetSessionTokenResponse.ShippingAddress.ShippingZip= model.ShippingZip;
                    GetSessionTokenResponse.ShippingAddress.ShippingCity= model.ShippingCity;
                    GetSessionTokenResponse.ShippingAddress.ShippingState= model.ShippingState;
                    GetSessionTokenResponse.ShippingAddress.ShippingProvince= model.ShippingProvince;
                    GetSessionTokenResponse.ShippingAddress.ShippingCountry= model.ShippingCountry;
                    GetSessionTokenResponse.ShippingAddress.ShippingMobileNumber= model.ShippingMobileNumber;
                    GetSessionTokenResponse.ShippingAddress.ShippingOtherNumber= model.ShippingOtherNumber;
                    GetSessionTokenResponse.ShippingAddress.ShippingEmailId= model.ShippingEmailId;

                    var model1 = new APITransDetails.BillingAddress();
                    model1 = Newtonsoft.Json.JsonConvert.DeserializeObject<APITransDetails.BillingAddress>(strBELTETRAResponse);
                    // Billing fields are copied one by one, like the shipping fields, into the
                    // response's own BillingAddress type.
                    GetSessionTokenResponse.BillingAddress.BillingFirstName = model1.BillingFirstName;
                    GetSessionTokenResponse.BillingAddress.BillingMiddleName = model1.BillingMiddleName;
                    GetSessionTokenResponse.BillingAddress.BillingLastName = model1.BillingLastName;
                    GetSessionTokenResponse.BillingAddress.BillingAddressLine1 = model1.BillingAddressLine1;
                    GetSessionTokenResponse.BillingAddress.BillingAddressLine2 = model1.BillingAddressLine2;
                    GetSessionTokenResponse.BillingAddress.BillingAddressLine3 = model1.BillingAddressLine3;
                    GetSessionTokenResponse.BillingAddress.BillingZip = model1.BillingZip;
                    GetSessionTokenResponse.BillingAddress.BillingCity = model1.BillingCity;
                    GetSessionTokenResponse.BillingAddress.BillingState = model1.BillingState;
                    GetSessionTokenResponse.BillingAddress.BillingProvince = model1.BillingProvince;
                    GetSessionTokenResponse.BillingAddress.BillingCountry = model1.BillingCountry;
                    GetSessionTokenResponse.BillingAddress.BillingMobileNumber = model1.BillingMobileNumber;
                    GetSessionTokenResponse.BillingAddress.BillingOtherNumber = model1.BillingOtherNumber;
                    GetSessionTokenResponse.BillingAddress.BillingEmailId = model1.BillingEmailId;
                    
                   

                    // ThirdPartyURL is set last, from URL_FROM_HOST, and the version gate below
                    // may clear it again.
                    GetSessionTokenResponse.ThirdPartyURL = ObjAppResponse.URL_FROM_HOST;
                    ObjAppResponse = null;
                }

                try
                {
                    if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                    {
                        string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                        // Example: a version whose stored integer is below that of "6.126" loses
                        // CardType and CardToken unless POS_MODE is 27, and it loses ThirdPartyURL
                        // in every case. One at or above "6.126" but below "6.129" loses only
                        // ThirdPartyURL, and one at or above "6.129" keeps all three.
                        if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.126"].ToString()))
                        {
                            // With POS_MODE 27, the card type and token survive even on older spec
                            // versions.
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != 27)
                            {
                                GetSessionTokenResponse.CardType = null;
                                GetSessionTokenResponse.CardToken = null;
                            }

                            GetSessionTokenResponse.ThirdPartyURL = null;

                        }
                        else if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.129"].ToString()))
                        {                            
                            GetSessionTokenResponse.ThirdPartyURL = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure here is logged, and the response goes out with the fields the gate
                    // would have cleared still set.
                    log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildGetBillerTokenResponse => " + ex.Message);
                }

                returnStr = BuildGenericResponse(GetSessionTokenResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetSessionTokenResponse => " + ex.Message);
            }
            return returnStr;
        }

        /// <summary>
        /// Builds the biller token response. A device reply supplies the code, text, wallet
        /// identifier, request id, transaction identifier and e-commerce fields. When ValletData is
        /// present, it also supplies a WalletObject decoded first from hex and then from JSON. The
        /// version gate runs for all routes and clears only WalletIdentifier.
        /// </summary>
        public string BuildGetBILLERTokenResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;
            try
            {
                GetBillerTokenResponse GetBillerTokenResponse = new GetBillerTokenResponse();
                if (flgBuildTrainingModeResponse)
                {
                    // This training instance also passes through the WalletIdentifier gate after
                    // the if/else.
                    GetBillerTokenResponse = new GetBillerTokenResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    GetBillerTokenResponse.ResponseCode = strResponseCode;
                    GetBillerTokenResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    GetBillerTokenResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    GetBillerTokenResponse.ResponseText = ObjAppResponse.ResponseText;
                    GetBillerTokenResponse.WalletIdentifier = ObjAppResponse.PayWalletIdentifier;
                    GetBillerTokenResponse.RequestId = ObjAppResponse.RequestId;
                    GetBillerTokenResponse.TransactionIdentifier = ObjAppResponse.TransactionId;
                    // If TransactionId is null or empty, the device reply's GaldeNoTransactionID
                    // is used as the transaction identifier.
                    if (string.IsNullOrEmpty(GetBillerTokenResponse.TransactionIdentifier)) GetBillerTokenResponse.TransactionIdentifier = ObjAppResponse.GaldeNoTransactionID;
                    // ECOMMInfo gets only the merchant, store and terminal fields here;
                    // OneTimeToken is not set on this route.
                    GetBillerTokenResponse.ECOMMInfo = new ECOMMInfo();
                    GetBillerTokenResponse.ECOMMInfo.MerchantIdentifier = ObjAppResponse.MerchantIdentifier;
                    GetBillerTokenResponse.ECOMMInfo.StoreId = ObjAppResponse.StoreIdentifier;
                    GetBillerTokenResponse.ECOMMInfo.TerminalId = ObjAppResponse.TerminalID;

                    // Only a null ValletData skips this block; an empty string still enters it.
                    if (ObjAppResponse.ValletData != null)
                    {
                        // UtilsMethods.HexToString decodes ValletData, and the result must be JSON
                        // that fits WalletObject, or the outer catch returns an empty string.
                        string decodedVallet = UtilsMethods.HexToString(ObjAppResponse.ValletData);

                        GetBillerTokenResponse.WalletObject = new WalletObject();
                        GetBillerTokenResponse.WalletObject = Newtonsoft.Json.JsonConvert.DeserializeObject<WalletObject>(decodedVallet);

                        ObjAppResponse = ParseResponse(decodedVallet);
                    }

                    ObjAppResponse = null;
                }

                try
                {
                    if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                    {
                        string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                        // Example: a version stored below "6.126" drops WalletIdentifier unless
                        // POS_MODE is 27. Every other field, including WalletObject, is kept at
                        // any version.
                        if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.126"].ToString()))
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != 27)
                            {
                                GetBillerTokenResponse.WalletIdentifier = null;
                            }
                            
                        }
                    }                    
                }
                catch (Exception ex)
                {
                    log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildGetBillerTokenResponse => " + ex.Message);
                }

                returnStr = BuildGenericResponse(GetBillerTokenResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetBILLERTokenResponse => " + ex.Message);
            }
            return returnStr;
        }

        /// <summary>
        /// Builds the set-limit response by the three shared routes. Its training constructor takes
        /// only the flag, and the SessionId version gate below runs only for device replies.
        /// </summary>
        public string BuildSetLimitResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;
            try
            {
                SetLimitResponse SetLimitResponse = new SetLimitResponse();
                if (flgBuildTrainingModeResponse)
                {
                    SetLimitResponse = new SetLimitResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    SetLimitResponse.APPID = objIdentityData.AppID;
                    SetLimitResponse.POSID = objIdentityData.PosID;
                    SetLimitResponse.CCTID = objIdentityData.BeltetraID;
                    SetLimitResponse.ResponseCode = strResponseCode;
                    SetLimitResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    SetLimitResponse.APPID = ObjAppResponse.APPID;
                    SetLimitResponse.POSID = ObjAppResponse.POSID;
                    SetLimitResponse.CCTID = ObjAppResponse.CCTID;
                    SetLimitResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    SetLimitResponse.ResponseText = ObjAppResponse.ResponseText;
                    SetLimitResponse.SessionId = ObjAppResponse.SessionID;

                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion) && SetLimitResponse != null)
                        {
                            string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // Below the integer stored for "6.128", SessionId is removed. Failures
                            // are logged at Info level without the thread prefix, and the response
                            // is still built.
                            if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                SetLimitResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception exx)
                    {
                        log.Info("Checked - " + exx.Message);
                    }

                    ObjAppResponse = null;
                }

                returnStr = BuildGenericResponse(SetLimitResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildSetLimitResponse => " + ex.Message);
            }
            return returnStr;
        }

        /// <summary>
        /// Builds the static IP address response. Identity comes from the device reply unless all
        /// three identity fields are empty, in which case the request's identity is used, and an
        /// older device application overrides both with the last request sent. No spec-version gate
        /// runs here, and no route sets SessionId.
        /// </summary>
        public string BuildSetStaticIPAddrResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                SetStaticIPAddrResponse SetStaticIPAddrResponse = new SetStaticIPAddrResponse();
                if (flgBuildTrainingModeResponse)
                {
                    SetStaticIPAddrResponse = new SetStaticIPAddrResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    SetStaticIPAddrResponse.APPID = objIdentityData.AppID;
                    SetStaticIPAddrResponse.POSID = objIdentityData.PosID;
                    SetStaticIPAddrResponse.CCTID = objIdentityData.BeltetraID;
                    SetStaticIPAddrResponse.ResponseCode = strResponseCode;
                    SetStaticIPAddrResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    SetStaticIPAddrResponse.APPID = ObjAppResponse.APPID;
                    SetStaticIPAddrResponse.POSID = ObjAppResponse.POSID;
                    SetStaticIPAddrResponse.CCTID = ObjAppResponse.CCTID;
                    SetStaticIPAddrResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    SetStaticIPAddrResponse.ResponseText = ObjAppResponse.ResponseText;

                    // The fallback happens only when APPID, POSID and CCTID are all null or empty.
                    // Example: a reply with only POSID filled keeps that POSID and sends empty
                    // APPID and CCTID, while a reply with none of them takes all three from
                    // strRequest.
                    if (string.IsNullOrEmpty(ObjAppResponse.APPID) && string.IsNullOrEmpty(ObjAppResponse.POSID) && string.IsNullOrEmpty(ObjAppResponse.CCTID))
                    {
                        IdentityData objIdentityData = new IdentityData();
                        objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        SetStaticIPAddrResponse.APPID = objIdentityData.AppID;
                        SetStaticIPAddrResponse.POSID = objIdentityData.PosID;
                        SetStaticIPAddrResponse.CCTID = objIdentityData.BeltetraID;
                    }

                    // When an older device application is detected, the identity from the request
                    // last sent to the device replaces both sources above. GlobalVar.strBELTETRARequest
                    // must hold a SetStaticIPAddrRequest at this point.
                    if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        XmlSerializer Serializer = null;
                        APIUtilityDetails.SetStaticIPAddrRequest BELTETRARequestObj = new APIUtilityDetails.SetStaticIPAddrRequest();

                        Serializer = new XmlSerializer(typeof(APIUtilityDetails.SetStaticIPAddrRequest));
                        Object obj = Serializer.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));
                        BELTETRARequestObj = (APIUtilityDetails.SetStaticIPAddrRequest)obj;
                        // These assignments overwrite whichever identity was chosen above, even if
                        // the stored request's values are empty; the code and text stay as the
                        // reply gave them.
                        SetStaticIPAddrResponse.APPID = BELTETRARequestObj.APPID;
                        SetStaticIPAddrResponse.POSID = BELTETRARequestObj.POSID;
                        SetStaticIPAddrResponse.CCTID = BELTETRARequestObj.CCTID;
                    }

                    ObjAppResponse = null;
                }

                returnStr = BuildGenericResponse(SetStaticIPAddrResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in SetStaticIPAddrResponse =>> " + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// Builds the lane response. A device reply supplies identity, code, text and SessionId.
        /// Identity is replaced from the stored request when an older device application is
        /// flagged, and SessionId is removed for spec versions stored below "6.128".
        /// </summary>
        public string BuildLaneResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                LaneResponse LaneResponse = new LaneResponse();
                if (flgBuildTrainingModeResponse)
                {
                    LaneResponse = new LaneResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    LaneResponse.APPID = objIdentityData.AppID;
                    LaneResponse.POSID = objIdentityData.PosID;
                    LaneResponse.CCTID = objIdentityData.BeltetraID;
                    LaneResponse.ResponseCode = strResponseCode;
                    LaneResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    // Identity is first taken from the reply, and unlike
                    // BuildSetStaticIPAddrResponse there is no fallback to strRequest when it is
                    // empty.
                    LaneResponse.APPID = ObjAppResponse.APPID;
                    LaneResponse.POSID = ObjAppResponse.POSID;
                    LaneResponse.CCTID = ObjAppResponse.CCTID;
                    LaneResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    LaneResponse.ResponseText = ObjAppResponse.ResponseText;
                    LaneResponse.SessionId = ObjAppResponse.SessionID;

                    // GlobalVar.strBELTETRARequest must deserialize as a LaneRequest. If it does not,
                    // the outer catch returns an empty string.
                    if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        XmlSerializer Serializer = null;
                        APIUtilityDetails.LaneRequest BELTETRARequestObj = new APIUtilityDetails.LaneRequest();

                        Serializer = new XmlSerializer(typeof(APIUtilityDetails.LaneRequest));
                        Object obj = Serializer.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));
                        BELTETRARequestObj = (APIUtilityDetails.LaneRequest)obj;
                        // These replace the identity copied from the reply, while the code, text
                        // and SessionId keep the reply's values.
                        LaneResponse.APPID = BELTETRARequestObj.APPID;
                        LaneResponse.POSID = BELTETRARequestObj.POSID;
                        LaneResponse.CCTID = BELTETRARequestObj.CCTID;
                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion) && LaneResponse != null)
                        {
                            string strVersion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // The gate runs after the identity override. An exception here is
                            // logged at Info level without the thread prefix, and the response is
                            // still built.
                            if (int.Parse(htSpecVersion[strVersion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                LaneResponse.SessionId = null;
                            }
                        }
                    }
                    catch (Exception exx)
                    {
                        log.Info("Checked - " + exx.Message);
                    }

                    ObjAppResponse = null;
                }

                returnStr = BuildGenericResponse(LaneResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in LaneResponse =>> " + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// Builds the device operation response. It is the only method here whose request-identity
        /// route also copies SessionId, taken from the identity data of strRequest. It applies no
        /// spec-version gate, so SessionId passes through on every route that sets it.
        /// </summary>
        public string BuildDeviceOperationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string returnStr = string.Empty;

            try
            {
                DeviceOperationResponse DeviceOperationResponse = new DeviceOperationResponse();
                if (flgBuildTrainingModeResponse)
                {
                    DeviceOperationResponse = new DeviceOperationResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    IdentityData objIdentityData = new IdentityData();
                    objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    DeviceOperationResponse.APPID = objIdentityData.AppID;
                    DeviceOperationResponse.POSID = objIdentityData.PosID;
                    DeviceOperationResponse.CCTID = objIdentityData.BeltetraID;
                    DeviceOperationResponse.SessionId = objIdentityData.SessionId;
                    DeviceOperationResponse.ResponseCode = strResponseCode;
                    DeviceOperationResponse.ResponseText = strResponseText;

                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse ObjAppResponse = new ClGaldeNoResponse();

                    ObjAppResponse = ParseResponse(strBELTETRAResponse);
                    DeviceOperationResponse.APPID = ObjAppResponse.APPID;
                    DeviceOperationResponse.POSID = ObjAppResponse.POSID;
                    DeviceOperationResponse.CCTID = ObjAppResponse.CCTID;
                    DeviceOperationResponse.ResponseCode = ObjAppResponse.ResponseCode;
                    DeviceOperationResponse.ResponseText = ObjAppResponse.ResponseText;
                    DeviceOperationResponse.SessionId = ObjAppResponse.SessionID;
                    // The reply is released only after all six fields have been copied from it.
                    ObjAppResponse = null;
                }

                // BuildGenericResponse gets the original request, not the reply, on every route.
                returnStr = BuildGenericResponse(DeviceOperationResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in DeviceOperationResponse =>> " + ex.Message);
            }

            return returnStr;
        }
    }
}
