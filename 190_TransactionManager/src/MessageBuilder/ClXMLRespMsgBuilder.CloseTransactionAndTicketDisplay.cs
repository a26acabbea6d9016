/*
 * Builds the reply strings for close-transaction and ticket-display requests. Each public method
 * fills a response object from one of three sources, checked in this order: a training-mode
 * object, the identity in the incoming request plus the caller's code and text, or the terminal
 * reply parsed by ParseResponse. In the reply case, identifiers may be replaced from the stored
 * GlobalVar.strBELTETRARequest when an older app is flagged, and SessionId is cleared when the
 * configured spec version ranks below "6.128" in htSpecVersion. The close path also prunes the
 * shared GlobalVar.dictToMaintianSessionID. Both methods hand the object to BuildGenericResponse
 * and return its string, or an empty string after logging if any step throws.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using log4net;
using ServiceManager.UtilityManager;
using System.Collections.Generic;

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        #region " BuildCloseTransctionResponse "
        /// <summary>
        /// strResponseCode and strResponseText are used only when neither flag is set; in the other
        /// two branches the code and text come from the training object or the parsed reply.
        /// </summary>
        public string BuildCloseTransctionResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless BuildGenericResponse finishes, so a failure anywhere in the outer
            // try returns "" to the caller instead of throwing.
            String strResponseMessage = string.Empty;
            try
            {
                CloseTransactionResponse CTRespData = new CloseTransactionResponse();
                if (flgBuildTrainingModeResponse)
                {
                    //Build training mode success response.
                    CTRespData = new CloseTransactionResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    //build response with data from request
                    IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    // Only the identity, code and text are filled here; ticket number, transaction
                    // identifier, ECOMMInfo and SessionId are left as the new object has them.
                    CTRespData.APPID = objIdentityData.AppID;
                    CTRespData.POSID = objIdentityData.PosID;
                    CTRespData.CCTID = objIdentityData.BeltetraID;
                    CTRespData.ResponseCode = strResponseCode;
                    CTRespData.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse galdenoResponse = new ClGaldeNoResponse();
                    // The object created on the line above is replaced at once by the parsed
                    // reply.
                    galdenoResponse = ParseResponse(strBELTETRAResponse);
                    CTRespData.APPID = galdenoResponse.APPID;
                    CTRespData.POSID = galdenoResponse.POSID;
                    CTRespData.CCTID = galdenoResponse.CCTID;
                    CTRespData.GaldeNoTicketNum = galdenoResponse.GaldenoTicketNumber;
                    CTRespData.TransactionIdentifier = galdenoResponse.GaldeNoTransactionID;
                    CTRespData.ResponseCode = galdenoResponse.ResponseCode;
                    CTRespData.ResponseText = galdenoResponse.ResponseText;
                    // ECOMMInfo is built only in this branch, from the merchant, store and
                    // terminal values of the reply.
                    CTRespData.ECOMMInfo = new ECOMMInfo();
                    CTRespData.ECOMMInfo.MerchantIdentifier = galdenoResponse.MerchantIdentifier;
                    CTRespData.ECOMMInfo.StoreId = galdenoResponse.StoreIdentifier;
                    CTRespData.ECOMMInfo.TerminalId = galdenoResponse.TerminalID;
                    //$$$$$ 5072
                    CTRespData.SessionId = galdenoResponse.SessionID;

                    // The request's identity is used only when all three reply identifiers are
                    // null or empty; a reply with, say, a POSID but blank APPID and CCTID keeps
                    // its own values, blanks included.
                    if (string.IsNullOrEmpty(galdenoResponse.APPID) && string.IsNullOrEmpty(galdenoResponse.POSID) && string.IsNullOrEmpty(galdenoResponse.CCTID))
                    {
                        IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        CTRespData.APPID = objIdentityData.AppID;
                        CTRespData.POSID = objIdentityData.PosID;
                        CTRespData.CCTID = objIdentityData.BeltetraID;
                    }

                    // Old BELTETRA to New BELTETRA
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        XmlSerializer xmlSerializer = null;
                        APITransDetails.CloseTransactionRequest CTReqData = new APITransDetails.CloseTransactionRequest();
                        xmlSerializer = new XmlSerializer(typeof(APITransDetails.CloseTransactionRequest));
                        // Reads the stored GlobalVar.strBELTETRARequest, not strRequest, and its
                        // identifiers override both the reply and the fallback above; DTDs are
                        // prohibited and no resolver is set, so no external entities are loaded. A
                        // parse failure reaches the outer catch and the whole response is lost.
                        Object objPersonObject = xmlSerializer.Deserialize(XmlReader.Create(new System.IO.StringReader(GlobalVar.strBELTETRARequest), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                        CTReqData = (APITransDetails.CloseTransactionRequest)objPersonObject;
                        CTRespData.APPID = CTReqData.APPID;
                        CTRespData.POSID = CTReqData.POSID;
                        CTRespData.CCTID = CTReqData.CCTID;
                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(GlobalVar.AESDKSpecVersion))
                        {
                            string str = GlobalVar.AESDKSpecVersion;
                            // htSpecVersion ranks version strings by integer value; if the
                            // configured version, for example "6.116", maps to a lower number than
                            // "6.128", the SessionId copied from the reply is dropped. Any
                            // exception here is caught just below and leaves SessionId as it was.
                            if (int.Parse(htSpecVersion[str!=null?str.ToString() : ""].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                CTRespData.SessionId = null;
                            }
                        }

                    }
                    catch (Exception spec_EX)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildCloseTransResponse => " + spec_EX.Message);
                    }

                    //$$$$$ AESDK_SESSIONID IMPLEMENTATION
                    if ((string.Compare(galdenoResponse.SessionID, null) != 0) && GlobalVar.dictToMaintianSessionID.ContainsKey(galdenoResponse.SessionID))
                    {
                        // This uses the reply's SessionID, not CTRespData.SessionId, so clearing
                        // it for an older spec version does not stop the tracked entry from being
                        // removed. Only the matching entry goes.
                        GlobalVar.dictToMaintianSessionID.Remove(galdenoResponse.SessionID);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BuildCloseTransctionResponse: Removed SessionID: " + galdenoResponse.SessionID);
                    }
                    else if (string.IsNullOrEmpty(galdenoResponse.SessionID) && (GlobalVar.dictToMaintianSessionID.Count > 0))
                    {
                        // A reply with no session ID empties the whole shared dictionary, not just
                        // one entry.
                        GlobalVar.dictToMaintianSessionID.Clear();
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "BuildCloseTransctionResponse: Clear all SessionID's as not received in closeRequest");
                    }
                    galdenoResponse = null;
                }
                // Every branch ends here with the same request string and the same third argument.
                strResponseMessage = BuildGenericResponse(CTRespData, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildCloseTransctionResponse=>> " + ex.Message);
            }

            return strResponseMessage;
        }
        #endregion

        #region BuildBELTETRATicketDisplayResponse
        /// <summary>
        /// Same flow as the close method, but without ticket, transaction or ECOMMInfo fields and
        /// without touching the session dictionary; here the request branch also copies a session
        /// ID from the request.
        /// </summary>
        public string BuildBELTETRATicketDisplayResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            String strResponseMessage = string.Empty;
            try
            {               
                BELTETRATicketDisplayResponse CTDisplayRespData = new BELTETRATicketDisplayResponse();
                if (flgBuildTrainingModeResponse)
                {
                    //Build training mode success response.
                    CTDisplayRespData = new BELTETRATicketDisplayResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // Identity comes from strRequest; the reply's identifiers play no part in this
                    // branch.
                    IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    CTDisplayRespData.APPID = objIdentityData.AppID;
                    CTDisplayRespData.POSID = objIdentityData.PosID;
                    CTDisplayRespData.CCTID = objIdentityData.BeltetraID;     
                    CTDisplayRespData.ResponseCode = strResponseCode;
                    CTDisplayRespData.ResponseText = strResponseText;
                    //Clover-6.116-SessionID IMPLEMENTATION
                    if (!string.IsNullOrEmpty(strRequest) && strRequest.ToUpper().Contains("SESSIONID"))
                    {
                        // The value is searched in the upper-cased request, so the tag matches in
                        // any case, but the value comes back upper-cased;
                        // GetSessionIdInRequestCase then restores the casing written in the
                        // request.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                        {
                           CTDisplayRespData.SessionId = GetSessionIdInRequestCase(strRequest, GlobalVar.getJSONTagValue(strRequest.ToUpper(), "SESSIONID"));
                        }
                        else
                        {
                            CTDisplayRespData.SessionId = GetSessionIdInRequestCase(strRequest, GlobalVar.Between(strRequest.ToUpper(), "<SESSIONID>", "</SESSIONID>"));
                        }
                    }
                    // If the request carries no session ID tag, SessionId stays unset.
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse galdenoResponse = new ClGaldeNoResponse();
                    // The placeholder from the line above is discarded; all fields below come from
                    // the parsed reply.
                    galdenoResponse = ParseResponse(strBELTETRAResponse);
                    CTDisplayRespData.APPID = galdenoResponse.APPID;
                    CTDisplayRespData.POSID = galdenoResponse.POSID;
                    CTDisplayRespData.CCTID = galdenoResponse.CCTID;
                    CTDisplayRespData.ResponseCode = galdenoResponse.ResponseCode;
                    CTDisplayRespData.ResponseText = galdenoResponse.ResponseText;
                    // Taken from the reply before the spec-version check, which may still clear
                    // it.
                    CTDisplayRespData.SessionId = galdenoResponse.SessionID;

                    // For an older terminal app, the identifiers are always replaced by those in
                    // the stored request, GlobalVar.strBELTETRARequest. Unlike the close path, there is
                    // no fallback to the current request when the reply's identifiers are empty.
                    if (GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        XmlSerializer xmlSerializer = null;
                        APIShowDetails.BELTETRATicketDisplayRequest CTDisReqData = new APIShowDetails.BELTETRATicketDisplayRequest();
                        xmlSerializer = new XmlSerializer(typeof(APIShowDetails.BELTETRATicketDisplayRequest));
                        // Same safe parsing settings as in the close method; the stored request
                        // must deserialize as a ticket-display request or the outer catch returns
                        // an empty string.
                        Object objPersonObject = xmlSerializer.Deserialize(XmlReader.Create(new System.IO.StringReader(GlobalVar.strBELTETRARequest), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                        CTDisReqData = (APIShowDetails.BELTETRATicketDisplayRequest)objPersonObject;

                        CTDisplayRespData.APPID = CTDisReqData.APPID;
                        CTDisplayRespData.POSID = CTDisReqData.POSID;
                        CTDisplayRespData.CCTID = CTDisReqData.CCTID;
                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(GlobalVar.AESDKSpecVersion))
                        {
                            string str = GlobalVar.AESDKSpecVersion;
                            // Same ranking as in the close method; nothing later restores a
                            // SessionId cleared here.
                            if (int.Parse(htSpecVersion[str!=null?str.ToString() : ""].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                            {
                                CTDisplayRespData.SessionId = null;
                            }
                        }

                    }
                    catch (Exception spec_EX)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildBELTETRATicketDisplayResponse => " + spec_EX.Message);
                    }
                    galdenoResponse = null;
                }
                // Training, request and reply branches all converge here.
                strResponseMessage = BuildGenericResponse(CTDisplayRespData, strRequest, 1);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildBELTETRATicketDisplayResponse =>> " + ex.Message);
            }

            return strResponseMessage;
        }

        /// <summary>
        /// Returns the session ID as written in the original request, given the value read from
        /// the upper-cased request.
        /// </summary>
        private static string GetSessionIdInRequestCase(string strOriginal, string strUpperValue)
        {
            // Null or empty values are returned as they are, so no search runs.
            if (string.IsNullOrEmpty(strUpperValue)) return strUpperValue;
            string strUpper = strOriginal.ToUpper();
            // The search for the value begins at the tag, so the same text earlier in the request
            // is not matched; without a tag it starts at 0.
            int intTagIndex = strUpper.IndexOf("SESSIONID", StringComparison.Ordinal);
            int intIndex = strUpper.IndexOf(strUpperValue, intTagIndex < 0 ? 0 : intTagIndex, StringComparison.Ordinal);
            // An index found in strUpper is used on strOriginal, so this relies on upper-casing
            // keeping every character in place. Example: "<SessionId>aB3</SessionId>" has the tag
            // at 1 and "AB3" at 11, so Substring(11, 3) returns "aB3"; if the value isn't found,
            // the upper-cased value is returned.
            return intIndex < 0 ? strUpperValue : strOriginal.Substring(intIndex, strUpperValue.Length);
        }
        #endregion

    }
}
