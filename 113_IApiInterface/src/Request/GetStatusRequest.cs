/*
 * Answers status queries locally where possible and forwards the rest. Status type "4" is answered
 * at once. In POS_MODE 2 or 3, type "1" is answered by probing the primary service URL and then
 * the secondary one, and a GetStatusInfo.dat file in the base directory supplies a stored status
 * code. Each local answer sets isSendResponseToPos and returns null. Only when no case applies is
 * the wrapped request returned.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using ServiceProvider;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "GetStatusRequest")]
    public class GetStatusRequest : RequestBase
    {
        public string StatusType { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
            ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                var objGetStatusJsonRequest = new GetStatusJsonRequest
                {
                    GetStatusRequest = (GetStatusRequest) objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo {ThreadID = intThreadID.ToString()}
                };
                // Identity data is filled before the local checks, so it is set even when the
                // query is answered here.
                objIdentityData.POSID = objGetStatusJsonRequest.GetStatusRequest.POSID;
                objIdentityData.APPID = objGetStatusJsonRequest.GetStatusRequest.APPID;
                objIdentityData.CCTID = objGetStatusJsonRequest.GetStatusRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetStatusRequest");
                objIdentityData.ThreadID = intThreadID;

                // This check runs first and does not depend on POS_MODE, so type "4" always gets
                // 00000 ALIVE and is never forwarded.
                if (objGetStatusJsonRequest.GetStatusRequest.StatusType == "4")
                {
                    LogInfoMessage(AesdkMethod.GetThreadID(intThreadID) + "In GetStatusRequest: Check Adsdk status");
                    isSendResponseToPos = true;
                    strResponseCode = "00000";
                    strResponseText = "ALIVE";
                    return null;
                }

                // In other modes a type "1" query falls through. Because the file check needs the
                // same modes, such a query is forwarded.
                if (objGetStatusJsonRequest.GetStatusRequest.StatusType == "1" &&
                    (AesdkConfig.POS_MODE == 2 || AesdkConfig.POS_MODE == 3))
                {
                    isSendResponseToPos = true;   
                    LogInfoMessage(AesdkMethod.GetThreadID(intThreadID) +
                                   "In GetStatusRequest: Check host connectivity");
                    string strErrorMsg = null;
                    // The secondary URL is tried only when the primary check does not return
                    // "YES". All three outcomes report 00000, and only the text shows whether the
                    // primary, the secondary or neither responded.
                    if (HostCommunicator.CheckDnsServer(AesdkConfig.SERVICE_URL, out strErrorMsg, intThreadID) == "YES")
                    {
                        strResponseCode = "00000";
                        strResponseText = "Primary Connected Successfully";
                    }
                    else
                    {
                        string strErrorMsgSec = null;
                        if (HostCommunicator.CheckDnsServer(AesdkConfig.SEC_SERVICE_URL, out strErrorMsgSec, intThreadID) == "YES")
                        {
                            strResponseCode = "00000";
                            strResponseText = "Secondary connected Successfully";
                        }
                        else
                        {
                            strResponseCode = "00000";
                            strResponseText = "COMMUNICATION ERROR";
                        }
                    }
                    return null;
                }

                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat") &&
                    (AesdkConfig.POS_MODE == 2 || AesdkConfig.POS_MODE == 3))
                {
                    isSendResponseToPos = true;
                    LogInfoMessage(AesdkMethod.GetThreadID(intThreadID) +
                                   "In GetStatusRequest: GetStatusInfo file present, checking for status code");
                    StreamReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat");
                    // The trimmed file content becomes the response code as is. Example: a file
                    // holding "40022" and a newline gives code 40022 with text BELTETRA REG
                    // FAILED.
                    strResponseCode = file.ReadToEnd().Trim();
                    file.Close();
                    switch (strResponseCode)
                    {
                        case "40020":
                            strResponseText = "AESDK REG FAILED";
                            break;
                        case "40021":
                            strResponseText = "ADE NOT PRESENT";
                            break;
                        case "40022":
                            strResponseText = "BELTETRA REG FAILED";
                            break;
                        case "40023":
                            strResponseText = "ADE INSTALL FAILED";
                            break;
                        case "40024":
                            strResponseText = "FILE EXPANSION FAILURE";
                            break;
                        // An unrecognised code is still sent to the POS, with strResponseText left
                        // at the value the caller passed in.
                        default:
                            LogInfoMessage(AesdkMethod.GetThreadID(intThreadID) + "Invalid status code found in GetStatusInfo file");
                            break;
                    }
                    return null;
                }

                return objGetStatusJsonRequest;
            }
            catch (Exception ex)
            {
                // Exceptions, including a failed cast or a file read error, give 40007 and null.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetStatusRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    public class GetStatusJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("GetStatusRequest")]
        public GetStatusRequest GetStatusRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
