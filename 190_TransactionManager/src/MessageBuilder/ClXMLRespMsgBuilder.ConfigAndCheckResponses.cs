/*
 * Turns the outcome of device, configuration, download, upgrade, order, deregistration and check
 * or payment operations into the reply string handed back to the POS. Every public builder takes
 * the same six arguments and picks one of three sources: a canned object from the response type's
 * training-mode constructor, identity parsed from the POS request plus the caller's code and text,
 * or the terminal's raw reply parsed by ParseResponse. On the reply path several builders then
 * compare the client's spec version with ranks in htSpecVersion and null fields an older client
 * should not get. Some also read shared GlobalVar state, such as the old-app flag and the stored
 * terminal request. One group finishes through BuildGenericResponse with the request and 1, while
 * the login, config, check and payment builders wrap their object in an outer class and pass it to
 * GlobalVar.SerializeJson, and any caught exception leaves the reply as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// This class provides methods to parse response sent by server and build respective response to 
    /// POS application
    /// </summary>
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        //To get on training mode response in single call [#24603] 
        public string BuildDeviceDataResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless BuildGenericResponse completes; the outer catch never assigns it.
            string strFinalResponse = string.Empty;

            try
            {
                // Default object for the two non-training paths, which fill its fields one by one;
                // the training branch replaces it wholesale.
                DeviceDataResponse objDeviceDataResponse = new DeviceDataResponse();

                // Training mode is tested first, so it wins even when flgIsBELTETRAResponse is
                // also true.
                if (flgBuildTrainingModeResponse)
                {
                    // Training mode ignores every other argument except the flag. The canned
                    // object replaces the one made above, so nothing from strRequest or
                    // strBELTETRAResponse reaches the reply.
                    objDeviceDataResponse = new DeviceDataResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    // flgIsBELTETRAResponse picks the field source: false uses the caller's code
                    // and text, true parses strBELTETRAResponse.
                    if (!flgIsBELTETRAResponse)
                    {
                        // When there is no terminal reply, only the caller-supplied code and text
                        // are used. ButtonReturn is set to an empty string rather than null, so it
                        // is not hidden from the POS the way the spec-version rule hides it.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objDeviceDataResponse.ButtonReturn = string.Empty;
                        objDeviceDataResponse.ResponseCode = strResponseCode;
                        objDeviceDataResponse.ResponseText = strResponseText;
                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorSafResponse = new ClGaldeNoResponse();

                        // ParseResponse turns the terminal's raw reply into a ClGaldeNoResponse.
                        // This response type takes only three of its fields, and no identity or
                        // session fields are copied on this path.
                        objTelbedorSafResponse = ParseResponse(strBELTETRAResponse);
                        objDeviceDataResponse.ButtonReturn = objTelbedorSafResponse.ButtonReturn;
                        objDeviceDataResponse.ResponseCode = objTelbedorSafResponse.ResponseCode;
                        objDeviceDataResponse.ResponseText = objTelbedorSafResponse.ResponseText;

                        try
                        {
                            // With no spec version configured, the comparison is skipped and
                            // ButtonReturn keeps the terminal's value for every client.
                            if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                            {
                                string specversion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                                // Fields are suppressed by comparing rank numbers looked up in
                                // htSpecVersion, not the version strings themselves, so "6.151"
                                // must exist as a key. If the client's version is missing from the
                                // table, ToString on null throws; the inner catch only logs it,
                                // and ButtonReturn is left as parsed.
                                if (int.Parse(htSpecVersion[specversion].ToString()) < int.Parse(htSpecVersion["6.151"].ToString()))
                                {
                                    // Worked example: if htSpecVersion gives the client's version
                                    // rank 4 and "6.151" rank 6, then 4 < 6 and ButtonReturn is
                                    // cleared. With equal ranks it is kept, because the test is
                                    // strictly less than.
                                    objDeviceDataResponse.ButtonReturn = null;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Logged at Error here, while the config builders log the same kind of
                            // lookup failure at Info.
                            log.Error(GlobalVar.gThreadNo() + "Exception in Spec Validations BuildDeviceDataResponse => " + e.Message);
                        }
                    }
                }

                // Every path, including training mode and the caught spec check, falls through to
                // here. If anything above throws, the outer catch logs it and the method returns
                // an empty string instead of a response.
                strFinalResponse = BuildGenericResponse(objDeviceDataResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                // Only the exception message is written, after the thread prefix from
                // GlobalVar.gThreadNo; the stack trace is not logged.
                log.Error(GlobalVar.gThreadNo() + "Exception in DeviceDataResponse =>> " + e.Message);
            }

            // Exceptions raised in the try body are caught above, so callers get the empty default
            // instead of a throw.
            return strFinalResponse;
        }

        // To get On Training mode responses in single call #[24603]
        public string BuildGetConfigParamResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Empty string is the value returned to the POS when building the response throws.
            string strFinalResponse = string.Empty;

            try
            {
                // Filled field by field on the non-training paths; replaced by the canned object
                // when training mode is on.
                GetConfigParamResponse objGetConfigParamResponse = new GetConfigParamResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The constructor that takes the flag supplies the canned training values;
                    // strRequest and the terminal reply are not consulted.
                    objGetConfigParamResponse = new GetConfigParamResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    // Without a terminal reply, identity is echoed from the POS request and status
                    // comes from the caller. The result is then checked against the requested
                    // parameter list.
                    if (!flgIsBELTETRAResponse)
                    {
                        // IdentityData is parsed from strRequest, so APPID, POSID and CCTID repeat
                        // what the POS sent; CCTID is taken from BeltetraID.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objGetConfigParamResponse.APPID = IdtData.AppID;
                        objGetConfigParamResponse.POSID = IdtData.PosID;
                        objGetConfigParamResponse.CCTID = IdtData.BeltetraID;
                        objGetConfigParamResponse.ResponseCode = strResponseCode;
                        objGetConfigParamResponse.ResponseText = strResponseText;

                        // This try covers both parsing the requested parameter list and the
                        // success downgrade. A failure in either is logged, and the reply keeps
                        // whatever was set before it.
                        try
                        {
                            // [#18638] 
                            if (!string.IsNullOrEmpty(APIXmlReqMsgBuilder.getJSONConfigParamFromRequest))
                            {
                                // Details are created only when the request named parameters, with
                                // an empty list ready for the entries parsed below.
                                objGetConfigParamResponse.GetConfigParamDetails = new GetConfigParamDetails();

                                objGetConfigParamResponse.GetConfigParamDetails.ParamInfo = new List<ParamInfo>();
                                // The requested parameters arrive as one string of JSON objects
                                // separated by ";". For example, a value of the form A;B; splits
                                // into the two pieces A and B, because RemoveEmptyEntries drops
                                // the empty piece after the last separator.
                                string[] aryJsonObj = APIXmlReqMsgBuilder.getJSONConfigParamFromRequest.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < aryJsonObj.Length; i++)
                                {
                                    // Each piece becomes one ParamInfo through Newtonsoft.Json. A
                                    // piece that fails to parse throws out of the loop, so entries
                                    // before it stay in the list and later ones are not added.
                                    objGetConfigParamResponse.GetConfigParamDetails.ParamInfo.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ParamInfo>(aryJsonObj[i]));
                                }
                            }
                            else
                            {
                                // A success code with no requested parameters is turned into the
                                // 40007 "Invalid Request Field" reply. Any other caller code is
                                // passed through unchanged.
                                if (strResponseCode == "00000")
                                {
                                    // Example: with an empty parameter string, caller code "00000"
                                    // becomes "40007" with the new text, while a caller error code
                                    // is sent unchanged along with its own text.
                                    objGetConfigParamResponse.ResponseCode = "40007";
                                    objGetConfigParamResponse.ResponseText = "Invalid Request Field";
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The log tag separates this no-reply path from the reply path, whose
                            // catch uses the plain GetConfigParamResponse tag.
                            log.Error(GlobalVar.gThreadNo() + "Exception in GetConfigParamResponse[ADSDK Driven] =>> " + e.Message);
                        }

                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorSafResponse = new ClGaldeNoResponse();
                        // Parsed once. Every field below on this path comes from it, unless the
                        // old-app block overrides identity.
                        objTelbedorSafResponse = ParseResponse(strBELTETRAResponse);
                        objGetConfigParamResponse.APPID = objTelbedorSafResponse.APPID;
                        objGetConfigParamResponse.POSID = objTelbedorSafResponse.POSID;
                        objGetConfigParamResponse.CCTID = objTelbedorSafResponse.CCTID;
                        // SessionId is copied from the reply's SessionID and may then be cleared
                        // by the spec check further down.
                        objGetConfigParamResponse.SessionId = objTelbedorSafResponse.SessionID;
                        // Parameter details are copied only when the terminal returned JParamData.
                        // Otherwise GetConfigParamDetails stays unset and only the identity and
                        // code fields are sent.
                        if (!string.IsNullOrEmpty(objTelbedorSafResponse.JParamData))
                        {
                            // This try isolates the detail copying, so a failure here still leaves
                            // identity, code and text from the reply in place.
                            try
                            {
                                // [#18638] 
                                objGetConfigParamResponse.GetConfigParamDetails = objTelbedorSafResponse.GetConfigParamDetails;

                                // The request list is appended only when the request carried one.
                                // Each ";"-separated piece is parsed as on the no-reply path.
                                if (!string.IsNullOrEmpty(APIXmlReqMsgBuilder.getJSONConfigParamFromRequest))
                                {                                    
                                    string[] aryJsonObj = APIXmlReqMsgBuilder.getJSONConfigParamFromRequest.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < aryJsonObj.Length; i++)
                                    {
                                        objTelbedorSafResponse.GetConfigParamDetails.ParamInfo.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<ParamInfo>(aryJsonObj[i]));
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                log.Error(GlobalVar.gThreadNo() + "Exception in GetConfigParamResponse =>> " + e.Message);
                            }
                        }
                        // Code and text are set after the detail block, so neither a detail
                        // failure nor the appended request entries change them.
                        objGetConfigParamResponse.ResponseCode = objTelbedorSafResponse.ResponseCode;
                        objGetConfigParamResponse.ResponseText = objTelbedorSafResponse.ResponseText;
                        //[#24384] APIUtility
                        if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                        {
                            // For old terminal apps, the stored original request in
                            // GlobalVar.strBELTETRARequest is read back as a
                            // GetConfigParamRequest. Its APPID, POSID and CCTID replace the values
                            // from the reply.
                            XmlSerializer x = null;
                            APIUtilityDetails.GetConfigParamRequest objConfigParam = new APIUtilityDetails.GetConfigParamRequest();
                            x = new XmlSerializer(typeof(APIUtilityDetails.GetConfigParamRequest));
                            // This runs outside any inner try. If the stored request does not
                            // deserialize as a GetConfigParamRequest, the outer catch logs it and
                            // the method returns an empty string.
                            objConfigParam = (APIUtilityDetails.GetConfigParamRequest)x.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));
                            objGetConfigParamResponse.APPID = objConfigParam.APPID;
                            objGetConfigParamResponse.POSID = objConfigParam.POSID;
                            objGetConfigParamResponse.CCTID = objConfigParam.CCTID;
                        }
                        // SessionId hiding has its own try, so a spec lookup failure only skips
                        // this step.
                        try
                        {
                            //[#24697] Session will be return only if SpecVersion is greater then 128
                            if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion) && objGetConfigParamResponse != null)
                            {
                                string specversion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                                // SessionId is dropped for clients whose spec rank is below that
                                // of "6.128". An unknown version makes the lookup throw, and the
                                // catch logs at Info, so the SessionId stays in.
                                if (int.Parse(htSpecVersion[specversion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                                {
                                    // Worked example: with client rank 2 and "6.128" rank 3, 2 < 3
                                    // clears SessionId. At rank 3 or above, the session copied
                                    // from the reply is kept.
                                    objGetConfigParamResponse.SessionId = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged at Info without the thread prefix; the reply goes on with
                            // SessionId untouched.
                            log.Info("Checked - " + ex.Message);
                        }
                    }
                }

                // BuildGenericResponse is given the original request, presumably so the response
                // can be shaped after it.
                strFinalResponse = BuildGenericResponse(objGetConfigParamResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                // Reached when parsing, deserializing the stored request or BuildGenericResponse
                // throws. Only the message is logged, and the empty default is returned.
                log.Error(GlobalVar.gThreadNo() + "Exception in GetConfigParamResponse =>> " + e.Message);
            }

            return strFinalResponse;

        }

        // To get Set ConfigParamResponse for Training mode
        public string BuildSetConfigParamResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Empty default returned whenever the outer try fails.
            string strFinalResponse = string.Empty;

            try
            {
                // RebootFlag values written here: "0" no reboot, "1" reboot, "2" and "3" are the
                // AESDK variants chosen when isAESDKRebootFlag is set. They are derived below from
                // the terminal's "Y"/"N" flag.
                SetConfigParamResponse objSetConfigParamResponse = new SetConfigParamResponse();

                // [#22512] AESDK SDK should not reboot, instead [#22536] with amending [#21139] and [#21165] 
                if (flgBuildTrainingModeResponse)
                {
                    // Canned training values come from the flag constructor. No reboot-flag
                    // mapping and no spec check run in training mode.
                    objSetConfigParamResponse = new SetConfigParamResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    // The no-reply path never reads strBELTETRAResponse. Identity is echoed from
                    // the request and status comes from the caller.
                    if (!flgIsBELTETRAResponse)
                    {
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objSetConfigParamResponse.APPID = IdtData.AppID;
                        objSetConfigParamResponse.POSID = IdtData.PosID;
                        objSetConfigParamResponse.CCTID = IdtData.BeltetraID;
                        objSetConfigParamResponse.ResponseCode = strResponseCode;
                        objSetConfigParamResponse.ResponseText = strResponseText;
                        // Without a terminal reply, the flag depends only on the global AESDK
                        // setting: "2" when it is set, else "0".
                        if (ServiceManager.UtilityManager.GlobalVar.isAESDKRebootFlag)
                            objSetConfigParamResponse.RebootFlag = "2";
                        else
                            objSetConfigParamResponse.RebootFlag = "0";

                        //[#24599] Response chnaged from 00000 to 40007 if request time is invalid [Without APPID]
                        try
                        {
                            // An empty or null htForUpdateConfigValues means the request carried
                            // nothing to update. A success code is then downgraded to 40007, just
                            // as in the get path.
                            if (!(APIXmlReqMsgBuilder.htForUpdateConfigValues != null && APIXmlReqMsgBuilder.htForUpdateConfigValues.Count>0))
                            {
                                // Example: a request that updates nothing, with caller code
                                // "00000", is sent as "40007", and RebootFlag keeps the "2" or "0"
                                // set above. A caller error code with an empty update table passes
                                // through unchanged.
                                if (strResponseCode == "00000")
                                {
                                    objSetConfigParamResponse.ResponseCode = "40007";
                                    objSetConfigParamResponse.ResponseText = "Invalid Request Field";
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // After a failure here, the reply keeps the caller's code and text and
                            // the reboot flag set above.
                            log.Error(GlobalVar.gThreadNo() + "Exception in SetConfigParamResponse[ADSDK Driven] =>> " + e.Message);
                        }
                        

                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorSafResponse = new ClGaldeNoResponse();

                        // Parsed terminal reply. Its RebootFlag is compared with "Y" and "N"
                        // below, while the response's copy may be rewritten several times.
                        objTelbedorSafResponse = ParseResponse(strBELTETRAResponse);

                        objSetConfigParamResponse.APPID = objTelbedorSafResponse.APPID;
                        objSetConfigParamResponse.POSID = objTelbedorSafResponse.POSID;
                        objSetConfigParamResponse.CCTID = objTelbedorSafResponse.CCTID;
                        // The raw terminal flag is only a starting value, because the if/else
                        // chain below always assigns RebootFlag again.
                        objSetConfigParamResponse.RebootFlag = objTelbedorSafResponse.RebootFlag;
                        objSetConfigParamResponse.ResponseCode = objTelbedorSafResponse.ResponseCode;
                        objSetConfigParamResponse.ResponseText = objTelbedorSafResponse.ResponseText;
                        // Session comes from the reply and may be removed by the spec check.
                        objSetConfigParamResponse.SessionId = objTelbedorSafResponse.SessionID;
                        //[#24603] APIUtility
                        if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                        {
                            XmlSerializer x = null;
                            APIUtilityDetails.SetConfigParamRequest objConfigParam = new APIUtilityDetails.SetConfigParamRequest();
                            x = new XmlSerializer(typeof(APIUtilityDetails.SetConfigParamRequest));
                            // Old terminal apps: identity is re-read from the stored request as a
                            // SetConfigParamRequest and overrides the reply. A stored request that
                            // fails to deserialize is caught only by the outer catch, which
                            // returns an empty reply.
                            objConfigParam = (APIUtilityDetails.SetConfigParamRequest)x.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));
                            objSetConfigParamResponse.APPID = objConfigParam.APPID;
                            objSetConfigParamResponse.POSID = objConfigParam.POSID;
                            objSetConfigParamResponse.CCTID = objConfigParam.CCTID;
                        }                        

                        //[#24557]
                        if (objTelbedorSafResponse.JParamData != null && objTelbedorSafResponse.JParamData != "")
                        {
                            // Only a reply whose JParamData contains the quoted key "302.94" has
                            // its RebootFlag mapped from "Y"/"N" to "1"/"0". Other replies keep
                            // the terminal's raw flag for the checks below.
                            if ((Convert.ToString(objTelbedorSafResponse.JParamData)).Contains("\"302.94\""))
                            {
                                // Example: JParamData containing "302.94" with RebootFlag "Y" maps
                                // to "1"; with "N", or any other value including null, it maps to
                                // "0".
                                if (objTelbedorSafResponse.RebootFlag == "Y")
                                    objSetConfigParamResponse.RebootFlag = "1";
                                else
                                    objSetConfigParamResponse.RebootFlag = "0";
                            }
                        }

                        // [#22512] AESDK SDK should not reboot, instead [#22536] with amending [#21139] and [#21165] 
                        if (ServiceManager.UtilityManager.GlobalVar.isAESDKRebootFlag && objSetConfigParamResponse.RebootFlag == "1")
                        {
                            // With isAESDKRebootFlag set, a mapped reboot request "1" becomes "3".
                            objSetConfigParamResponse.RebootFlag = "3";
                        }
                        else if (ServiceManager.UtilityManager.GlobalVar.isAESDKRebootFlag && (objSetConfigParamResponse.RebootFlag == "0" || objTelbedorSafResponse.RebootFlag == "N") )
                        {
                            // isAESDKRebootFlag set and no mapped "1": a mapped "0" or a raw
                            // terminal "N" (left unmapped when JParamData lacked the key) both
                            // become "2".
                            objSetConfigParamResponse.RebootFlag = "2";
                        }
                        else if(!ServiceManager.UtilityManager.GlobalVar.isAESDKRebootFlag && objSetConfigParamResponse.RebootFlag =="1")
                        {
                            // When isAESDKRebootFlag is off, a mapped "1" stays "1"; this branch
                            // only reasserts the value.
                            objSetConfigParamResponse.RebootFlag = "1";
                        }
                        else
                        {
                            // Everything else ends as "0", for example a raw "Y" whose JParamData
                            // lacked the key, a raw "N" with isAESDKRebootFlag off, or a null
                            // flag. So before the spec check the flag is always one of "0" to "3".
                            objSetConfigParamResponse.RebootFlag = "0";
                        }
                        // Nothing after this point may read objTelbedorSafResponse.
                        objTelbedorSafResponse = null;

                        //Session will be return only if SpecVersion is greater then 128
                        //[#24546] RebootFlag should be send only if SpecVersion is greater or equal to 126 
                        //[#24603] Existing SetConfigParam parameter needs to be changed for [#24557] RebootFlag and [#24603] Session
                        try
                        {
                            // Spec hiding runs after the reboot mapping, so a nulled RebootFlag
                            // overrides whatever value the chain chose.
                            if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion) && objSetConfigParamResponse != null)
                            {
                                string specversion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                                // Two thresholds apply. Below "6.126" both RebootFlag and
                                // SessionId are hidden; from "6.126" up to below "6.128" only
                                // SessionId is hidden. The else-if keeps the first case from being
                                // checked twice.
                                if (int.Parse(htSpecVersion[specversion].ToString()) < int.Parse(htSpecVersion["6.126"].ToString()))
                                {
                                    // Worked example with ranks 1, 2 and 3 for the client, "6.126"
                                    // and "6.128". A client at rank 1 loses both fields. A client
                                    // at rank 2 fails the first test, passes the second and loses
                                    // only SessionId. A client at rank 3 keeps both.
                                    objSetConfigParamResponse.RebootFlag = null;
                                    objSetConfigParamResponse.SessionId = null;
                                }
                                else if (int.Parse(htSpecVersion[specversion].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))
                                {
                                    objSetConfigParamResponse.SessionId = null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged at Info. A missing version key leaves RebootFlag and
                            // SessionId as mapped.
                            log.Info("Checked - " + ex.Message);
                        }
                    }
                }

                strFinalResponse = BuildGenericResponse(objSetConfigParamResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                // Reached when parsing, reading the stored request or building the reply fails;
                // the empty default is returned.
                log.Error(GlobalVar.gThreadNo() + "Exception in SetConfigParamResponse =>> " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Builds the file download reply with no spec-version step. Identity comes from the reply,
        /// then from the request when the reply has no IDs at all, then from the stored request for
        /// old terminal apps, each later source taking priority.
        /// </summary>
        public string BuildFileDownloaderResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;

            try
            {
                FileDownloaderResponse objFileDownloaderResponse = new FileDownloaderResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training reply built from the flag constructor alone.
                    objFileDownloaderResponse = new FileDownloaderResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    if (!flgIsBELTETRAResponse)
                    {
                        // No terminal reply: identity from the POS request, status from the
                        // caller's arguments.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                        objFileDownloaderResponse.APPID = IdtData.AppID;
                        objFileDownloaderResponse.POSID = IdtData.PosID;
                        objFileDownloaderResponse.CCTID = IdtData.BeltetraID;
                        objFileDownloaderResponse.ResponseCode = strResponseCode;
                        objFileDownloaderResponse.ResponseText = strResponseText;
                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorSafResponse = new ClGaldeNoResponse();

                        // Identity, code and text start from the parsed reply and may be replaced
                        // by the two checks below.
                        objTelbedorSafResponse = ParseResponse(strBELTETRAResponse);

                        objFileDownloaderResponse.APPID = objTelbedorSafResponse.APPID;
                        objFileDownloaderResponse.POSID = objTelbedorSafResponse.POSID;
                        objFileDownloaderResponse.CCTID = objTelbedorSafResponse.CCTID;
                        objFileDownloaderResponse.ResponseCode = objTelbedorSafResponse.ResponseCode;
                        objFileDownloaderResponse.ResponseText = objTelbedorSafResponse.ResponseText;

                        // Identity falls back to the request only when all three IDs in the reply
                        // are empty. A reply with any one of them keeps its own values, even if
                        // the others are blank.
                        if (string.IsNullOrEmpty(objTelbedorSafResponse.APPID) && string.IsNullOrEmpty(objTelbedorSafResponse.POSID) && string.IsNullOrEmpty(objTelbedorSafResponse.CCTID))
                        {
                            IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                            // Only identity is replaced here; the terminal's code and text stay.
                            objFileDownloaderResponse.APPID = IdtData.AppID;
                            objFileDownloaderResponse.POSID = IdtData.PosID;
                            objFileDownloaderResponse.CCTID = IdtData.BeltetraID;
                        }
                        // For old terminal apps, the stored original request is read as a
                        // FileDownloaderRequest to recover APPID, POSID and CCTID. This overrides
                        // both the reply and the fallback above.
                        if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                        {
                            XmlSerializer x = null;
                            APIUtilityDetails.FileDownloaderRequest objFileDownloaderRequest = new APIUtilityDetails.FileDownloaderRequest();
                            x = new XmlSerializer(typeof(APIUtilityDetails.FileDownloaderRequest));
                            // A deserialization failure here is not caught locally, so the outer
                            // catch logs it and the method returns an empty string.
                            objFileDownloaderRequest = (APIUtilityDetails.FileDownloaderRequest)x.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));
                            objFileDownloaderResponse.APPID = objFileDownloaderRequest.APPID;
                            objFileDownloaderResponse.POSID = objFileDownloaderRequest.POSID;
                            objFileDownloaderResponse.CCTID = objFileDownloaderRequest.CCTID;
                        }
                    }
                }

                // BuildGenericResponse receives the original request and 1, as in every non-JSON
                // builder in this class.
                strFinalResponse = BuildGenericResponse(objFileDownloaderResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in FileDownloaderResponse =>> " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Builds the upgrade reply: a training object, caller status with identity from the
        /// request, or the parsed terminal reply with an identity fallback. No spec-version fields
        /// are touched.
        /// </summary>
        public string BuildUpgradeResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;

            try
            {
                UpgradeResponse objUpgradeResponse = new UpgradeResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training reply from the flag constructor; the request is not used.
                    objUpgradeResponse = new UpgradeResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    if (!flgIsBELTETRAResponse)
                    {
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                        objUpgradeResponse.APPID = IdtData.AppID;
                        objUpgradeResponse.POSID = IdtData.PosID;
                        objUpgradeResponse.CCTID = IdtData.BeltetraID;
                        objUpgradeResponse.ResponseCode = strResponseCode;
                        objUpgradeResponse.ResponseText = strResponseText;
                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorSafResponse = new ClGaldeNoResponse();

                        // The parsed reply supplies identity, code and text before the fallback
                        // check.
                        objTelbedorSafResponse = ParseResponse(strBELTETRAResponse);

                        objUpgradeResponse.APPID = objTelbedorSafResponse.APPID;
                        objUpgradeResponse.POSID = objTelbedorSafResponse.POSID;
                        objUpgradeResponse.CCTID = objTelbedorSafResponse.CCTID;
                        objUpgradeResponse.ResponseCode = objTelbedorSafResponse.ResponseCode;
                        objUpgradeResponse.ResponseText = objTelbedorSafResponse.ResponseText;
                        // Same all-three-empty fallback as the file download path. Unlike that
                        // path, there is no override for old terminal apps here.
                        if (string.IsNullOrEmpty(objTelbedorSafResponse.APPID) && string.IsNullOrEmpty(objTelbedorSafResponse.POSID) && string.IsNullOrEmpty(objTelbedorSafResponse.CCTID))
                        {
                            IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                            // Only identity is taken from the request; code and text stay as the
                            // terminal sent them.
                            objUpgradeResponse.APPID = IdtData.AppID;
                            objUpgradeResponse.POSID = IdtData.PosID;
                            objUpgradeResponse.CCTID = IdtData.BeltetraID;
                        }
                    }
                }

                strFinalResponse = BuildGenericResponse(objUpgradeResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in UpgradeResponse =>> " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Builds the order reply. Identity here uses merchant, store and terminal IDs. The reply
        /// path also writes the returned batch number to the local store, and the spec-version
        /// hiding runs after every path, including training mode.
        /// </summary>
        public string BuildOrderResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;
            try
            {
                OrderResponse objOrderResponse = new OrderResponse();
                if (flgBuildTrainingModeResponse)
                {
                    // The training-mode order takes strRequest, unlike most other training
                    // responses, which take only the flag.
                    objOrderResponse = new OrderResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else
                {
                    if (!flgIsBELTETRAResponse)
                    {
                        // Merchant, store and terminal IDs are echoed from the POS request on the
                        // no-reply path.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objOrderResponse.MerchantIdentifier = IdtData.MerchantIdentifier;
                        objOrderResponse.StoreId = IdtData.StoreId;
                        objOrderResponse.TerminalId = IdtData.TerminalId;
                        objOrderResponse.ResponseCode = strResponseCode;
                        objOrderResponse.ResponseText = strResponseText;
                        // Without a terminal reply, date and time come from the local clock as
                        // yyyyMMdd and HHmmss, for example 20240105 and 093007.
                        objOrderResponse.TransactionDate = DateTime.Now.ToString("yyyyMMdd");

                        // Date and time come from two separate DateTime.Now readings in local
                        // time, not from one captured instant.
                        objOrderResponse.TransactionTime = DateTime.Now.ToString("HHmmss");
                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorOrderResponse = new ClGaldeNoResponse();
                        // The parsed terminal reply feeds the scalar fields first, then the nested
                        // ecommerce objects.
                        objTelbedorOrderResponse = ParseResponse(strBELTETRAResponse);
                        objOrderResponse.MerchantIdentifier = objTelbedorOrderResponse.MerchantIdentifier;
                        // Field names differ between the two objects: StoreId comes from
                        // StoreIdentifier and TerminalId from TerminalID.
                        objOrderResponse.StoreId = objTelbedorOrderResponse.StoreIdentifier;
                        objOrderResponse.TerminalId = objTelbedorOrderResponse.TerminalID;
                        objOrderResponse.TransactionDate = objTelbedorOrderResponse.TransactionDate;
                        objOrderResponse.TransactionTime = objTelbedorOrderResponse.TransactionTime;
                        objOrderResponse.ResponseCode = objTelbedorOrderResponse.ResponseCode;
                        objOrderResponse.ResponseText = objTelbedorOrderResponse.ResponseText;
                        objOrderResponse.SessionId = objTelbedorOrderResponse.SessionID;
                        objOrderResponse.InvoiceNumber = objTelbedorOrderResponse.InvoiceNumber;
                        // StatusCode takes the reply's OrderStatusCode.
                        objOrderResponse.StatusCode = objTelbedorOrderResponse.OrderStatusCode;
                        objOrderResponse.EBTUsed = objTelbedorOrderResponse.EBTUsed;
                        // These nested objects are always created on the reply path, even when
                        // every copied value is null. Only the spec-version block below removes
                        // them.
                        objOrderResponse.FraudScoreInfo = new FraudScoreInfo();
                        // Fraud score fields map from differently named reply fields. For example,
                        // RequestId comes from EcomRequestID and PostalCode from
                        // CardMemberPostalCode.
                        objOrderResponse.FraudScoreInfo.RequestId = objTelbedorOrderResponse.EcomRequestID;
                        objOrderResponse.FraudScoreInfo.Decision = objTelbedorOrderResponse.EcomDecision;
                        objOrderResponse.FraudScoreInfo.RequestToken = objTelbedorOrderResponse.EcomToken;
                        objOrderResponse.FraudScoreInfo.Score = objTelbedorOrderResponse.FraudScore;
                        objOrderResponse.FraudScoreInfo.ServiceIdentifier = objTelbedorOrderResponse.ServiceIdentifier;
                        objOrderResponse.FraudScoreInfo.ReqTypeIndicator = objTelbedorOrderResponse.ReqTypeIndicator;
                        objOrderResponse.FraudScoreInfo.PostalCode = objTelbedorOrderResponse.CardMemberPostalCode;
                        objOrderResponse.FraudScoreInfo.StreetAddr = objTelbedorOrderResponse.CardMemberStreetAddress;
                        objOrderResponse.FraudScoreInfo.FirstAndLastName = objTelbedorOrderResponse.CardMemberFirstandLastName;
                        objOrderResponse.FraudScoreInfo.PhoneNumber = objTelbedorOrderResponse.CardMemberPhoneNumber;
                        objOrderResponse.FraudScoreInfo.Email = objTelbedorOrderResponse.CardMemberEmailAddress;
                        objOrderResponse.FraudScoreInfo.ProcessorDecision = objTelbedorOrderResponse.ProcessorDecision;
                        // SNAPAmount is the reply's EBT_FOOD_AVAILABLE_BALANCE, and
                        // TransTotalAmount is its TotalApprovedAmount.
                        objOrderResponse.TransAmountDetails = new TransAmountDetails();
                        objOrderResponse.TransAmountDetails.SNAPAmount = objTelbedorOrderResponse.EBT_FOOD_AVAILABLE_BALANCE;
                        objOrderResponse.TransAmountDetails.TransTotalAmount = objTelbedorOrderResponse.TotalApprovedAmount;
                        // The card list always holds exactly one CardDetail with one
                        // BillingAddress. Each level is created before the next, so no nested
                        // reference is null when the fields are assigned.
                        objOrderResponse.CardList = new CardList();
                        objOrderResponse.CardList.CardDetails = new CardDetails();
                        objOrderResponse.CardList.CardDetails.CardDetail = new CardDetail();
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress = new BillingAddress();
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingFirstName = objTelbedorOrderResponse.BillingFirstName;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingLastName = objTelbedorOrderResponse.BillingLastName;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingMiddleName = objTelbedorOrderResponse.BillingMiddleName;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingAddressLine1 = objTelbedorOrderResponse.BillingAddressLine1;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingAddressLine2 = objTelbedorOrderResponse.BillingAddressLine2;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingAddressLine3 = objTelbedorOrderResponse.BillingAddressLine3;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingCity = objTelbedorOrderResponse.BillingCity;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingCountry = objTelbedorOrderResponse.BillingCountry;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingEmailId = objTelbedorOrderResponse.BillingEmailId;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingMobileNumber = objTelbedorOrderResponse.BillingMobileNumber;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingState = objTelbedorOrderResponse.BillingState;
                        objOrderResponse.CardList.CardDetails.CardDetail.BillingAddress.BillingZip = objTelbedorOrderResponse.BillingZip;
                        objOrderResponse.CardList.CardDetails.CardDetail.CardExpiryDate = objTelbedorOrderResponse.CardExpiryDate;
                        objOrderResponse.CardList.CardDetails.CardDetail.CardHolderName = objTelbedorOrderResponse.CardHolderName;
                        objOrderResponse.CardList.CardDetails.CardDetail.CardIdentifier = objTelbedorOrderResponse.CardIdentifier;
                        objOrderResponse.CardList.CardDetails.CardDetail.CardNumber = objTelbedorOrderResponse.CardNumber;
                        objOrderResponse.CardList.CardDetails.CardDetail.CardType = objTelbedorOrderResponse.CardType;

                        #region update Database for new sequence num
                        // A batch number in the reply is written back to the local store for this
                        // terminal. It is passed together with the batch currently stored for it,
                        // so later requests use the new sequence.
                        if (!string.IsNullOrEmpty(objTelbedorOrderResponse.BatchNumber))
                        {
                            // The handler is created only when a batch number came back.
                            TransactionManager.TransactionHandler.ClADSDKHandler objClADSDKHandler = new TransactionManager.TransactionHandler.ClADSDKHandler();
                            // The arguments, in order, are an empty string, the batch GetBatch
                            // returns for the reply's TerminalID, the new BatchNumber and that
                            // TerminalID. This call is outside any inner try, so a database
                            // failure sends control to the outer catch, and the method returns an
                            // empty reply instead of the order response.
                            objClADSDKHandler.UpdateBatchAndSequence(string.Empty, objClADSDKHandler.GetBatch(objTelbedorOrderResponse.TerminalID), objTelbedorOrderResponse.BatchNumber, objTelbedorOrderResponse.TerminalID);
                        }
                        #endregion
                    }
                }

                //[#25025] dated 19/7/21 - Hide details of ECOM transaction based on specification version
                try
                {
                    // This check sits outside the mode branches, so training and no-reply
                    // responses are also trimmed for older clients.
                    if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                    {
                        string specversion = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                        // Below the "6.129" rank the ecommerce fields are hidden. The "6.140"
                        // check repeats the same nulling, so in effect anything below "6.140"
                        // never sees EBTUsed, FraudScoreInfo, TransAmountDetails or CardList.
                        if (int.Parse(htSpecVersion[specversion].ToString()) < int.Parse(htSpecVersion["6.129"].ToString()))
                        {
                            // Worked example: with client rank 5 and "6.129" rank 6, both tests
                            // pass and the four fields are cleared. With "6.129" at rank 5 and
                            // "6.140" at rank 7, only the second test clears them, with the same
                            // result.
                            objOrderResponse.EBTUsed = null;
                            objOrderResponse.FraudScoreInfo = null;
                            objOrderResponse.TransAmountDetails = null;
                            objOrderResponse.CardList = null;
                        }
                        // [#26878] AESDK API - Split Tender MODE Changes
                        if (int.Parse(htSpecVersion[specversion].ToString()) < int.Parse(htSpecVersion["6.140"].ToString()))
                        {
                            objOrderResponse.EBTUsed = null;
                            objOrderResponse.FraudScoreInfo = null;
                            objOrderResponse.TransAmountDetails = null;
                            objOrderResponse.CardList = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failed lookup leaves every ecommerce field in place, and the order reply
                    // is still built.
                    log.Error(GlobalVar.gThreadNo() + "Exception in Spec Validations BuildOrderResponse => " + e.Message);
                }

                strFinalResponse = BuildGenericResponse(objOrderResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                // Covers parsing, the batch update and building; only the message is logged.
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildOrderResponse => " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Builds the deregistration reply. On the reply path it also updates the local database
        /// for the returned TerminalID, removing its entries on success and otherwise only marking
        /// its status.
        /// </summary>
        public string BuildGetDeRegistrationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;
            string strCCTIP = string.Empty;
            // The database helper is created for every call, but it is only used on the reply path
            // when deregistration is handled.
            DataTable dtConfig = new DataTable();
            ClSQLiteHelper objDBHelper = new ClSQLiteHelper();

            try
            {
                DeRegistrationResponse objGetDeRegistrationResponse = new DeRegistrationResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training reply built from the flag and the request.
                    objGetDeRegistrationResponse = new DeRegistrationResponse(flgBuildTrainingModeResponse, strRequest);
                }
                else
                {
                    if (!flgIsBELTETRAResponse)
                    {
                        // No terminal reply: identity from the request, status from the caller,
                        // and no database work.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objGetDeRegistrationResponse.APPID = IdtData.AppID;
                        objGetDeRegistrationResponse.POSID = IdtData.PosID;
                        objGetDeRegistrationResponse.CCTID = IdtData.BeltetraID;
                        objGetDeRegistrationResponse.ResponseCode = strResponseCode;
                        objGetDeRegistrationResponse.ResponseText = strResponseText;
                    }
                    else
                    {
                        ClGaldeNoResponse objTelbedorSafResponse = new ClGaldeNoResponse();

                        // TerminalID, which the database steps below use as their key, comes only
                        // from the parsed reply.
                        objTelbedorSafResponse = ParseResponse(strBELTETRAResponse);


                        objGetDeRegistrationResponse.APPID = objTelbedorSafResponse.APPID;
                        objGetDeRegistrationResponse.POSID = objTelbedorSafResponse.POSID;
                        objGetDeRegistrationResponse.CCTID = objTelbedorSafResponse.CCTID;
                        objGetDeRegistrationResponse.TerminalID = objTelbedorSafResponse.TerminalID;
                        objGetDeRegistrationResponse.ResponseCode = objTelbedorSafResponse.ResponseCode;
                        objGetDeRegistrationResponse.ResponseText = objTelbedorSafResponse.ResponseText;

                        try
                        {
                            // The code and terminal ID are logged before any database change is
                            // made.
                            log.Info(GlobalVar.gThreadNo() + "DeRegistrationResponse Code : " + objGetDeRegistrationResponse.ResponseCode);
                            log.Info(GlobalVar.gThreadNo() + "DeRegistrationResponse Terminal ID : " + objGetDeRegistrationResponse.TerminalID);
                            // Database work depends on the reply code. Success removes the
                            // terminal's stored BELTETRA IP entry and serial ID, while any other
                            // non-empty code only updates the deregistration status. An empty code
                            // touches nothing.
                            if (!string.IsNullOrEmpty(objGetDeRegistrationResponse.ResponseCode))
                            {                                                                                                        //#20576 
                                if (objGetDeRegistrationResponse.ResponseCode == "00000")
                                {                                   //#20576 Deleted Config data when Deregistration success

                                    //Select CCTIP from tblTIDSetup
                                    string selectQueryForCCTIP = @"Select Reserved1 from tblTIDSetup Where TID = '" + (objGetDeRegistrationResponse.TerminalID ?? string.Empty).Replace("'", "''") + "'";
                                    // The query matches tblTIDSetup.TID against the reply's
                                    // TerminalID, with single quotes doubled and null treated as
                                    // empty. It reads Reserved1 as the CCTIP.
                                    dtConfig = objDBHelper.GetDataTable(selectQueryForCCTIP);
                                    // If several rows match, only the first one is used.
                                    if (dtConfig.Rows.Count > 0)
                                    {
                                        // If no tblTIDSetup row matches, strCCTIP stays empty and
                                        // the delete is still attempted with it.
                                        strCCTIP = dtConfig.Rows[0]["Reserved1"].ToString().Trim();
                                    }

                                    // deletes record from tblStaticBELTETRAConfiguration for CCTIP
                                 
                                    bool isSuccess = objDBHelper.DeleteIPFromtblStaticBELTETRAConfiguration(strCCTIP);
                                    // The delete result only chooses the log line; the flow
                                    // continues the same way either way.
                                    if (isSuccess)
                                    {
                                        log.Info(GlobalVar.gThreadNo() + "[tblStaticBELTETRAConfiguration] CCTIP Deleted Successfully");
                                    }
                                    else
                                    {
                                        log.Info(GlobalVar.gThreadNo() + "[tblStaticBELTETRAConfiguration ] Error in deletion of CCTIP");
                                    }

                                    // The serial ID delete runs whether or not the BELTETRA IP delete
                                    // succeeded. Its result is not checked.
                                    objDBHelper.DeleteSerialIDFromDb(objGetDeRegistrationResponse.TerminalID);
                                }
                                else
                                {                                    
                                    // Any non-empty code other than "00000" keeps the stored data
                                    // and only updates the deregistration status for that
                                    // TerminalID.
                                    objDBHelper.UpdateDeRegistrationStatus(objGetDeRegistrationResponse.TerminalID);
                                }   
                            }
                        }
                        catch (Exception e)
                        {
                            // Database failures are logged only, so the POS still gets the
                            // terminal's deregistration code.
                            log.Error(GlobalVar.gThreadNo() + "Exception in update/Delete in Database for DeRegistrationStatus =>> " + e.Message);
                        }
                    }
                }

                strFinalResponse = BuildGenericResponse(objGetDeRegistrationResponse, strRequest, 1);
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildDeRegistrationResponse =>> " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Read and build login response
        /// </summary>
        /// <returns>login response to POS</returns>
        public string BuildLoginResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Empty default is returned if building or serializing throws.
            string strJSONResp = string.Empty;

            try
            {
                clsLoginResponse JSONResp = new clsLoginResponse();
                LoginResponse objResponse = new LoginResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Canned training values from the flag constructor.
                    objResponse = new LoginResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    // The login, get-config, check-detail and check-confirmation builders fill
                    // fields only for training mode or a non-terminal reply. When flgIsBELTETRAResponse
                    // is true, strBELTETRAResponse is never read and an empty response object is
                    // serialized.
                    if (!flgIsBELTETRAResponse)
                    {
                        // Identity and status are the only fields set; with training off and no
                        // reply flag, this is the whole response.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objResponse.APPID = IdtData.AppID;
                        objResponse.POSID = IdtData.PosID;
                        objResponse.CCTID = IdtData.BeltetraID;
                        objResponse.ResponseCode = strResponseCode;
                        objResponse.ResponseText = strResponseText;
                    }
                }
                // These JSON replies wrap the response object in an outer class, so the POS gets a
                // JSON object whose single key is the response type, instead of using
                // BuildGenericResponse.
                JSONResp.LoginResponse = objResponse;

                // GlobalVar.SerializeJson produces the final string; neither BuildGenericResponse
                // nor strRequest takes part at this step.
                strJSONResp = GlobalVar.SerializeJson(JSONResp);
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildLoginResponse => " + e.Message);
            }

            return strJSONResp;
        }

        /// <summary>
        /// Read and build get config response
        /// </summary>
        /// <returns>get config response to POS</returns>
        public string BuildGetConfigResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strJSONResp = string.Empty;

            try
            {
                clsGetConfigResponse JSONResp = new clsGetConfigResponse();
                GetConfigResponse objResponse = new GetConfigResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training values come from the flag constructor only.
                    objResponse = new GetConfigResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    // As in the login builder, a true reply flag leaves every field at the default
                    // from the parameterless constructor.
                    if (!flgIsBELTETRAResponse)
                    {
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objResponse.APPID = IdtData.AppID;
                        objResponse.POSID = IdtData.PosID;
                        objResponse.CCTID = IdtData.BeltetraID;
                        objResponse.ResponseCode = strResponseCode;
                        objResponse.ResponseText = strResponseText;
                    }
                }
                JSONResp.GetConfigResponse = objResponse;
                // Serialized through the same GlobalVar.SerializeJson call as the login reply.
                strJSONResp = GlobalVar.SerializeJson(JSONResp);

            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildGetConfigResponse => " + e.Message);
            }

            return strJSONResp;
        }

        /// <summary>
        /// Read and build get check detail response
        /// </summary>
        /// <returns>get check detail response to POS</returns>
        public string BuildGetCheckDetailResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strJSONResp = string.Empty;

            try
            {
                clsGetCheckDetailResponse JSONResp = new clsGetCheckDetailResponse();
                GetCheckDetailResponse objResponse = new GetCheckDetailResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training values come from the flag constructor only.
                    objResponse = new GetCheckDetailResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    if (!flgIsBELTETRAResponse)
                    {
                        // Identity from strRequest and status from the caller are the only values
                        // this response carries outside training mode.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objResponse.APPID = IdtData.AppID;
                        objResponse.POSID = IdtData.PosID;
                        objResponse.CCTID = IdtData.BeltetraID;
                        objResponse.ResponseCode = strResponseCode;
                        objResponse.ResponseText = strResponseText;
                    }
                }
                JSONResp.GetCheckDetailResponse = objResponse;
                // The wrapper's GetCheckDetailResponse property becomes the outer key of the
                // serialized reply.
                strJSONResp = GlobalVar.SerializeJson(JSONResp);

            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildGetConfigResponse => " + e.Message);
            }

            return strJSONResp;
        }

        /// <summary>
        /// Read and build check confirmation response
        /// </summary>
        /// <returns>check confirmation response to POS</returns>
        public string BuildCheckConfirmationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;

            try
            {
                clsCheckConfirmationResponse JSONResp = new clsCheckConfirmationResponse();
                CheckConfirmationResponse objResponse = new CheckConfirmationResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training values come from the flag constructor only.
                    objResponse = new CheckConfirmationResponse(flgBuildTrainingModeResponse);
                }
                else
                {
                    if (!flgIsBELTETRAResponse)
                    {
                        // Same identity and status copy as the other JSON builders; a true reply
                        // flag skips it.
                        IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                        objResponse.APPID = IdtData.AppID;
                        objResponse.POSID = IdtData.PosID;
                        objResponse.CCTID = IdtData.BeltetraID;
                        objResponse.ResponseCode = strResponseCode;
                        objResponse.ResponseText = strResponseText;
                    }
                }
                JSONResp.CheckConfirmationResponse = objResponse;
                // Serialized with GlobalVar.SerializeJson; a failure leaves strFinalResponse
                // empty.
                strFinalResponse = GlobalVar.SerializeJson(JSONResp);

            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildGetConfigResponse => " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Read and build payment confirmation response
        /// </summary>
        /// <returns>payment confirmation response to POS</returns>
        public string BuildPaymentConfirmationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;

            try
            {
                // Same wrapping as the check builders; the else-if collapses the nested test used
                // there without changing the outcome.
                clsPaymentConfirmationResponse JSONResp = new clsPaymentConfirmationResponse();
                PaymentConfirmationResponse objResponse = new PaymentConfirmationResponse();

                if (flgBuildTrainingModeResponse)
                {
                    objResponse = new PaymentConfirmationResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // With training off and the reply flag true, this block is skipped and an
                    // empty PaymentConfirmationResponse is serialized.
                    IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    objResponse.APPID = IdtData.AppID;
                    objResponse.POSID = IdtData.PosID;
                    objResponse.CCTID = IdtData.BeltetraID;
                    objResponse.ResponseCode = strResponseCode;
                    objResponse.ResponseText = strResponseText;
                }
                JSONResp.PaymentConfirmationResponse = objResponse;
                // The wrapper's PaymentConfirmationResponse property names the object in the
                // serialized reply.
                strFinalResponse = GlobalVar.SerializeJson(JSONResp);
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildPaymentConfirmationResponse => " + e.Message);
            }

            return strFinalResponse;
        }

        /// <summary>
        /// Read and build close check response
        /// </summary>
        /// <returns>close check response to POS</returns>
        public string BuildCloseCheckResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            string strFinalResponse = string.Empty;

            try
            {
                clsCloseCheckResponse JSONResp = new clsCloseCheckResponse();
                CloseCheckResponse objResponse = new CloseCheckResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training values come from the flag constructor only.
                    objResponse = new CloseCheckResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)
                {
                    // With training off and the reply flag true, this block is skipped and an
                    // empty CloseCheckResponse is serialized.
                    IdentityData IdtData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    objResponse.APPID = IdtData.AppID;
                    objResponse.POSID = IdtData.PosID;
                    objResponse.CCTID = IdtData.BeltetraID;
                    objResponse.ResponseCode = strResponseCode;
                    objResponse.ResponseText = strResponseText;
                }
                JSONResp.CloseCheckResponse = objResponse;
                // Serialized with GlobalVar.SerializeJson under the CloseCheckResponse property of
                // the wrapper.
                strFinalResponse = GlobalVar.SerializeJson(JSONResp);
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo() + "Exception in BuildCloseCheckResponse => " + e.Message);
            }

            return strFinalResponse;
        }
    }
}
