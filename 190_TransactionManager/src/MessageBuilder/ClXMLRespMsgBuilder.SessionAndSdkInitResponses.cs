/*
 * Builds the XML reply strings for update-card, session, SDK init and exit, and SCP-details
 * requests. Each public method fills a typed response object from one of up to three sources. The
 * first is the training-mode constructor. The second is identity read from the request plus the
 * caller's code and text, used when there is no host reply. The third is a host reply parsed by
 * ParseResponse. The filled object, the raw request and the value 1 then go to
 * BuildGenericResponse, whose string becomes the result. The methods share the identity helper,
 * the spec-version lookup, the logger and the global AE SDK version setting. Any exception is
 * logged and leaves an empty string as the result.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ServiceManager;
using ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        /// <summary>
        /// Builds the update-card reply from one of three sources, checked in order: training mode,
        /// the request itself when flgIsBELTETRAResponse is false, or the parsed host answer. Any
        /// exception is logged, and an empty string is returned, so callers must treat "" as a
        /// failed build.
        /// </summary>
        public string BuildUpdateCardResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strResp = string.Empty;
            try
            {
                // The non-training branches fill this default instance. The training branch
                // replaces it with one from the bool constructor, so that constructor alone
                // decides what a training reply contains.
                UpdateCardResponse objUpdateCardResponse = new UpdateCardResponse();

                if (flgBuildTrainingModeResponse)
                {
                    objUpdateCardResponse = new UpdateCardResponse(flgBuildTrainingModeResponse);
                }
                else if (flgIsBELTETRAResponse == false)
                {
                    IdentityData objIdentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    // Merchant, store and terminal are read from the raw request tags only when
                    // the helper finds no POS, app or BELTETRA identity at all. If any one of those is
                    // present, the three fields keep their defaults.
                    if ((string.IsNullOrEmpty(objIdentity.PosID))
                           && (string.IsNullOrEmpty(objIdentity.AppID))
                           && (string.IsNullOrEmpty(objIdentity.BeltetraID)))
                    {
                        objUpdateCardResponse.MerchantIdentifier = GlobalVar.Between(strRequest, "<MerchantIdentifier>", "</MerchantIdentifier>");
                        objUpdateCardResponse.StoreId = GlobalVar.Between(strRequest, "<StoreId>", "</StoreId>");
                        objUpdateCardResponse.TerminalId = GlobalVar.Between(strRequest, "<TerminalId>", "</TerminalId>");
                    }
                    // In this branch the code and text are taken exactly as the caller passed
                    // them. Unlike the host branch, the code is not zero-padded.
                    objUpdateCardResponse.ResponseCode = strResponseCode;
                    objUpdateCardResponse.ResponseText = strResponseText;
                    objIdentity = null;
                }
                else
                {
                    ClGaldeNoResponse objBELTETRAResponse = new ClGaldeNoResponse();
                    objBELTETRAResponse = ParseResponse(strBELTETRAResponse);
                    // PadLeft brings the host code up to five characters with leading zeros, so
                    // "5" becomes "00005". A code of five or more characters is left as is. A null
                    // ResponseCode throws here, and the outer catch turns that into an empty
                    // result.
                    objBELTETRAResponse.ResponseCode = objBELTETRAResponse.ResponseCode.PadLeft(5, '0');
                    objUpdateCardResponse.MerchantIdentifier = objBELTETRAResponse.MerchantIdentifier;
                    objUpdateCardResponse.StoreId = objBELTETRAResponse.StoreIdentifier;
                    objUpdateCardResponse.TerminalId = objBELTETRAResponse.TerminalID;
                    objUpdateCardResponse.ResponseCode = objBELTETRAResponse.ResponseCode;
                    objUpdateCardResponse.ResponseText = objBELTETRAResponse.AuthorizationResponseText;
                    objUpdateCardResponse.TransactionIdentifier = objBELTETRAResponse.TransactionIdentifier;
                    objUpdateCardResponse.CardLastFour = objBELTETRAResponse.PartialCard;
                    objBELTETRAResponse = null;
                }

                // BuildGenericResponse gets the filled object together with the original request
                // text, and its return value is the method's only successful output.
                strResp = BuildGenericResponse(objUpdateCardResponse, strRequest, 1);

            }
            catch (Exception ex)
            {
                // Only the exception message is logged, prefixed by the thread number from
                // gThreadNo(1). The caller sees nothing but the empty string.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildUpdateCardResponse => " + ex.Message);
            }

            return strResp;
        }
        /// <summary>
        /// Follows the same three-source choice as the update-card builder. The host branch also
        /// carries session id, validity and request id. It routes the host URL into one of three
        /// fields by URL type and can blank two URL fields for older AE SDK spec versions.
        /// </summary>
        public string BuildSessionResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strResp = string.Empty;
            try
            {
                SessionResponse objSessionResponse = new SessionResponse();

                if (flgBuildTrainingModeResponse)
                {
                    objSessionResponse = new SessionResponse(flgBuildTrainingModeResponse);
                }
                else if (flgIsBELTETRAResponse == false)
                {
                    IdentityData objIdentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    // Merchant, store and terminal come from the raw request tags only when the
                    // helper finds no POS, app and BELTETRA identity at all.
                    if ((string.IsNullOrEmpty(objIdentity.PosID))
                           && (string.IsNullOrEmpty(objIdentity.AppID))
                           && (string.IsNullOrEmpty(objIdentity.BeltetraID)))
                    {
                        objSessionResponse.MerchantIdentifier = GlobalVar.Between(strRequest, "<MerchantIdentifier>", "</MerchantIdentifier>");
                        objSessionResponse.StoreId = GlobalVar.Between(strRequest, "<StoreId>", "</StoreId>");
                        objSessionResponse.TerminalId = GlobalVar.Between(strRequest, "<TerminalId>", "</TerminalId>");
                    }
                    objSessionResponse.ResponseCode = strResponseCode;
                    objSessionResponse.ResponseText = strResponseText;
                    objIdentity = null;
                }
                else
                {
                    ClGaldeNoResponse objBELTETRAResponse = new ClGaldeNoResponse();
                    objBELTETRAResponse = ParseResponse(strBELTETRAResponse);
                    objBELTETRAResponse.ResponseCode = objBELTETRAResponse.ResponseCode.PadLeft(5, '0');
                    objSessionResponse.MerchantIdentifier = objBELTETRAResponse.MerchantIdentifier;
                    objSessionResponse.StoreId = objBELTETRAResponse.StoreIdentifier;
                    objSessionResponse.TerminalId = objBELTETRAResponse.TerminalID;
                    objSessionResponse.ResponseCode = objBELTETRAResponse.ResponseCode;
                    objSessionResponse.ResponseText = objBELTETRAResponse.AuthorizationResponseText;
                    objSessionResponse.SessionId = objBELTETRAResponse.SessionID;
                    objSessionResponse.SessionValidity = objBELTETRAResponse.SessionValidity;
                    // This test compares against the already padded code. A host code of "0"
                    // becomes "00000" at the padding step and therefore counts as success here.
                    if (objBELTETRAResponse.ResponseCode == "00000")
                    {
                        // URL type "1" fills IFrameUrl, "2" fills JsUrl and "3" fills PaypageUrl.
                        // Any other value, including null or empty, falls back to IFrameUrl. On
                        // success exactly one of the three URL fields receives the host URL.
                        if (objBELTETRAResponse.URLType == "1")
                        {
                            objSessionResponse.IFrameUrl = objBELTETRAResponse.URL_FROM_HOST;
                        }
                        else if (objBELTETRAResponse.URLType == "2")
                        {
                            objSessionResponse.JsUrl = objBELTETRAResponse.URL_FROM_HOST;
                        }
                        else if (objBELTETRAResponse.URLType == "3")
                        {
                            objSessionResponse.PaypageUrl = objBELTETRAResponse.URL_FROM_HOST;
                        }
                        else
                        {
                            objSessionResponse.IFrameUrl = objBELTETRAResponse.URL_FROM_HOST;
                        }

                    }
                    else
                    {
                        // A non-success code sets all three URL fields to empty strings, whatever
                        // their defaults were.
                        objSessionResponse.IFrameUrl = string.Empty;
                        objSessionResponse.JsUrl = string.Empty;
                        objSessionResponse.PaypageUrl = string.Empty;
                    }
                    // RequestId is copied whether or not the host approved.
                    objSessionResponse.RequestId = objBELTETRAResponse.RequestId;
                    try
                    {
                        // With no configured AE SDK version, the gate is skipped and both fields
                        // keep their values. Otherwise both versions are looked up in
                        // htSpecVersion and compared as integers, not as strings. For example, if
                        // the configured version maps to 4 and "6.10" maps to 6, then 4 < 6 and
                        // both fields are set to null. A missing key or a non-numeric entry
                        // throws. The empty catch swallows that, so the fields are left untouched
                        // and the build carries on.
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string aesDkSpecVer = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
                            if ((int.Parse(htSpecVersion[aesDkSpecVer].ToString())) < int.Parse(htSpecVersion["6.10"].ToString()))
                            {
                                objSessionResponse.CardTokenURL = null;
                                objSessionResponse.AlternatePaymentUrls = null;
                            }
                        }

                    }
                    catch
                    {
                    }
                    objBELTETRAResponse = null;
                }
                // The session object reaches the shared builder the same way as the other replies,
                // so a failure in the version gate above never stops the reply.
                strResp = BuildGenericResponse(objSessionResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildSessionResponse => " + ex.Message);
            }

            return strResp;
        }
       
        /// <summary>
        /// Training mode here does more than call the constructor: it also fills exactly two
        /// StatusInfo entries from the request. The non-training request path falls back to the
        /// POSID, APPID and CCTID tags when the helper finds nothing.
        /// </summary>
        public string BuildInitAESDKResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strResp = string.Empty;
            try
            {
                InitAESDKResponse objInitAESDKResponse = new InitAESDKResponse();

                if (flgBuildTrainingModeResponse)
                {
                    objInitAESDKResponse = new InitAESDKResponse(flgBuildTrainingModeResponse);

                    #region get status info from xml
                    try
                    {
                        // ExtractFromString yields every value found between the given tags. The
                        // loop reads POSID values at indexes 1 and 2 but LANENO values at indexes
                        // 0 and 1. For a request with POSIDs A, B and C and LANENOs 1 and 2, the
                        // entries are (B, 1) and (C, 2). Fewer than three POSIDs or two LANENOs
                        // makes an index throw, which sends control to the catch below.
                        List<string> fromString = UtilsMethods.ExtractFromString(strRequest, "<POSID>", "</POSID>");
                        List<string> stringLine = UtilsMethods.ExtractFromString(strRequest, "<LANENO>", "</LANENO>");

                        // The StatusInfo list is replaced by a fresh one, so any entries the
                        // training constructor set are dropped before the two lane entries are
                        // added.
                        objInitAESDKResponse.StatusInfos.StatusInfo = new List<StatusInfo>();
                        // loop for 2 times because SIP is always working on the assumption that there is two lanes
                        for (int i = 1; i < 3; i++)
                        {
                            StatusInfo newstatusInfo = new StatusInfo();
                            // On the first pass i is 1, so i % 2 != 0 picks the first pair. On the
                            // second pass i is 2 and the second pair is used.
                            newstatusInfo.POSID = i%2 != 0 ? fromString[1] : fromString[2];
                            newstatusInfo.LANENO  = i%2 != 0 ? stringLine[0] : stringLine[1];
                            newstatusInfo.ResponseCode  = "00000";
                            newstatusInfo.ResponseText   = "APPROVED";
                            objInitAESDKResponse.StatusInfos.StatusInfo.Add(newstatusInfo);
                        }
                    }
                    catch (Exception)
                    {
                        // The fallback appends two approved entries with empty POSID and LANENO.
                        // If the failure comes on the second pass, the entry added on the first
                        // pass stays in the list, giving three entries.
                        for (int i = 1; i < 3; i++)
                        {
                            StatusInfo newstatusInfo = new StatusInfo();
                            newstatusInfo.POSID = "";
                            newstatusInfo.LANENO = "";
                            newstatusInfo.ResponseCode = "00000";
                            newstatusInfo.ResponseText = "APPROVED";
                            objInitAESDKResponse.StatusInfos.StatusInfo.Add(newstatusInfo);
                        }
                    }
                    #endregion
                }
                else if (flgIsBELTETRAResponse == false)
                {
                    // When the helper finds none of the three ids, the request tags are written
                    // back into objIdentity itself, and the fields are then copied from it in one
                    // place. The CCTID tag fills BeltetraID. If the helper returns even one id,
                    // the ids it left empty stay empty.
                    IdentityData objIdentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    if ((string.IsNullOrEmpty(objIdentity.PosID))
                           && (string.IsNullOrEmpty(objIdentity.AppID))
                           && (string.IsNullOrEmpty(objIdentity.BeltetraID)))
                    {
                        objIdentity.PosID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                        objIdentity.AppID = GlobalVar.Between(strRequest, "<APPID>", "</APPID>");
                        objIdentity.BeltetraID = GlobalVar.Between(strRequest, "<CCTID>", "</CCTID>");
                    }
                    objInitAESDKResponse.APPID = objIdentity.AppID;
                    objInitAESDKResponse.POSID = objIdentity.PosID;
                    objInitAESDKResponse.CCTID = objIdentity.BeltetraID;
                    objInitAESDKResponse.ResponseCode = strResponseCode;
                    objInitAESDKResponse.ResponseText = strResponseText;
                    objIdentity = null;
                }
                else
                {
                    ClGaldeNoResponse objBELTETRAResponse = new ClGaldeNoResponse();
                    // Here the host code and text are copied without padding, unlike the
                    // update-card and session builders.
                    objBELTETRAResponse = ParseResponse(strBELTETRAResponse);
                    objInitAESDKResponse.APPID = objBELTETRAResponse.APPID;
                    objInitAESDKResponse.POSID = objBELTETRAResponse.POSID;
                    objInitAESDKResponse.CCTID = objBELTETRAResponse.CCTID;
                    objInitAESDKResponse.ResponseCode = objBELTETRAResponse.ResponseCode;
                    objInitAESDKResponse.ResponseText = objBELTETRAResponse.ResponseText;
                    // The host branch sets StatusInfos to a new, empty container. Host replies
                    // therefore carry no per-lane status entries, unlike training replies.
                    objInitAESDKResponse.StatusInfos = new StatusInfos();
                    objBELTETRAResponse = null;
                }

                strResp = BuildGenericResponse(objInitAESDKResponse, strRequest, 1);

            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildInitAESDKResponse => " + ex.Message);
            }

            return strResp;
        }

        /// <summary>
        /// Unlike the AE SDK init builder, this one has no tag fallback. Identity in the request
        /// path comes only from the helper, so ids the helper cannot find stay empty. The host code
        /// is passed on without padding.
        /// </summary>
        public string BuildInitADSDKResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strResp = string.Empty;
            try
            {
                InitAdsdkResponse objInitADSDKResponse = new InitAdsdkResponse();

                if (flgBuildTrainingModeResponse)
                {
                    objInitADSDKResponse = new InitAdsdkResponse(flgBuildTrainingModeResponse);
                }
                else if (flgIsBELTETRAResponse == false)
                {
                    IdentityData objIdentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    objInitADSDKResponse.APPID = objIdentity.AppID;
                    objInitADSDKResponse.POSID = objIdentity.PosID;
                    objInitADSDKResponse.CCTID = objIdentity.BeltetraID;
                    objInitADSDKResponse.ResponseCode = strResponseCode;
                    objInitADSDKResponse.ResponseText = strResponseText;
                    objIdentity = null;
                }
                else
                {
                    ClGaldeNoResponse objBELTETRAResponse = new ClGaldeNoResponse();
                    // Only the three ids and the code and text are taken from the parsed host
                    // reply. No other host field reaches this reply.
                    objBELTETRAResponse = ParseResponse(strBELTETRAResponse);
                    objInitADSDKResponse.APPID = objBELTETRAResponse.APPID;
                    objInitADSDKResponse.POSID = objBELTETRAResponse.POSID;
                    objInitADSDKResponse.CCTID = objBELTETRAResponse.CCTID;
                    objInitADSDKResponse.ResponseCode = objBELTETRAResponse.ResponseCode;
                    objInitADSDKResponse.ResponseText = objBELTETRAResponse.ResponseText;
                    
                    objBELTETRAResponse = null;
                }

                strResp = BuildGenericResponse(objInitADSDKResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildInitADSDKResponse => " + ex.Message);
            }

            return strResp;
        }


        /// <summary>
        /// The choice of source here rests on flgIsBELTETRAResponse alone. A request with the
        /// training flag set still goes through either the request path or the host path.
        /// </summary>
        public string BuildGetSCPDetailsResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strResp = string.Empty;
            try
            {
                GetSCPDetailsResponse objGetSCPDetailsResponse = new GetSCPDetailsResponse();

                if (flgIsBELTETRAResponse == false)
                {
                    // Identity follows the same rule as the AE SDK init builder: the request tags
                    // are used only when the helper returns no POS, app or BELTETRA id at all.
                    IdentityData objIdentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    if ((string.IsNullOrEmpty(objIdentity.PosID))
                           && (string.IsNullOrEmpty(objIdentity.AppID))
                           && (string.IsNullOrEmpty(objIdentity.BeltetraID)))
                    {
                        objIdentity.PosID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                        objIdentity.AppID = GlobalVar.Between(strRequest, "<APPID>", "</APPID>");
                        objIdentity.BeltetraID = GlobalVar.Between(strRequest, "<CCTID>", "</CCTID>");
                    }
                    objGetSCPDetailsResponse.APPID = objIdentity.AppID;
                    objGetSCPDetailsResponse.POSID = objIdentity.PosID;
                    objGetSCPDetailsResponse.CCTID = objIdentity.BeltetraID;
                    objGetSCPDetailsResponse.ResponseCode = strResponseCode;
                    objGetSCPDetailsResponse.ResponseText = strResponseText;
                    objIdentity = null;
                }
                else 
                {
                    ClGaldeNoResponse objBELTETRAResponse = new ClGaldeNoResponse();
                    objBELTETRAResponse = ParseResponse(strBELTETRAResponse);
                    objGetSCPDetailsResponse.APPID = objBELTETRAResponse.APPID;
                    objGetSCPDetailsResponse.POSID = objBELTETRAResponse.POSID;
                    objGetSCPDetailsResponse.CCTID = objBELTETRAResponse.CCTID;
                    objGetSCPDetailsResponse.ResponseCode = objBELTETRAResponse.ResponseCode;
                    objGetSCPDetailsResponse.ResponseText = objBELTETRAResponse.ResponseText;
                    // The host branch maps the parsed terminal, merchant and store ids to TID, MID
                    // and SID. It then copies the download server address, port, user name,
                    // password and upload path exactly as ParseResponse produced them.
                    objGetSCPDetailsResponse.TID = objBELTETRAResponse.TerminalID;
                    objGetSCPDetailsResponse.MID = objBELTETRAResponse.MerchantIdentifier;
                    objGetSCPDetailsResponse.SID = objBELTETRAResponse.StoreIdentifier;
                    objGetSCPDetailsResponse.ServerIP = objBELTETRAResponse.DownloadServerIP;
                    objGetSCPDetailsResponse.ServerPort = objBELTETRAResponse.Downloadport;
                    objGetSCPDetailsResponse.UserName = objBELTETRAResponse.UserName;
                    objGetSCPDetailsResponse.Password = objBELTETRAResponse.Password;
                    objGetSCPDetailsResponse.UploadPath = objBELTETRAResponse.UploadPath;

                    objBELTETRAResponse = null;
                }

                // The request path leaves the server and path fields at their defaults, so only
                // host replies carry transfer details.
                strResp = BuildGenericResponse(objGetSCPDetailsResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetSCPDetailsResponse => " + ex.Message);
            }

            return strResp;
        }

        /// <summary>
        /// Follows the same identity handling as the AE SDK init builder in the request path. In
        /// training mode it relies on the constructor alone and adds no status entries.
        /// </summary>
        public string BuildExitADSDKResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strResp = string.Empty;
            try
            {
                ExitADSDKResponse objExitADSDKResponse = new ExitADSDKResponse();

                if (flgBuildTrainingModeResponse)
                {
                    objExitADSDKResponse = new ExitADSDKResponse(flgBuildTrainingModeResponse);
                }
                else if (flgIsBELTETRAResponse == false)
                {
                    // The request tags are consulted only when all three helper ids are empty.
                    // Otherwise the helper's values, including any empty ones, are used as they
                    // are.
                    IdentityData objIdentity = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    if ((string.IsNullOrEmpty(objIdentity.PosID))
                           && (string.IsNullOrEmpty(objIdentity.AppID))
                           && (string.IsNullOrEmpty(objIdentity.BeltetraID)))
                    {
                         objIdentity.PosID = GlobalVar.Between(strRequest, "<POSID>", "</POSID>");
                        objIdentity.AppID = GlobalVar.Between(strRequest, "<APPID>", "</APPID>");
                        objIdentity.BeltetraID = GlobalVar.Between(strRequest, "<CCTID>", "</CCTID>");
                    }
                    objExitADSDKResponse.APPID = objIdentity.AppID;
                    objExitADSDKResponse.POSID = objIdentity.PosID;
                    objExitADSDKResponse.CCTID = objIdentity.BeltetraID;
                    objExitADSDKResponse.ResponseCode = strResponseCode;
                    objExitADSDKResponse.ResponseText = strResponseText;
                    objIdentity = null;
                }
                else
                {
                  ClGaldeNoResponse objBELTETRAResponse = new ClGaldeNoResponse();
                    // The parsed host reply supplies the ids, code and text unchanged, without
                    // zero-padding the code.
                    objBELTETRAResponse = ParseResponse(strBELTETRAResponse);
                    objExitADSDKResponse.APPID = objBELTETRAResponse.APPID;
                    objExitADSDKResponse.POSID = objBELTETRAResponse.POSID;
                    objExitADSDKResponse.CCTID = objBELTETRAResponse.CCTID;
                    objExitADSDKResponse.ResponseCode = objBELTETRAResponse.ResponseCode;
                    objExitADSDKResponse.ResponseText = objBELTETRAResponse.ResponseText;
                    objBELTETRAResponse = null;
                }
                // As in the other builders, any exception before or during this call leaves the
                // empty string as the result.
                strResp = BuildGenericResponse(objExitADSDKResponse, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildInitADSDKResponse => " + ex.Message);
            }

            return strResp;
        } 
 
    }
}
