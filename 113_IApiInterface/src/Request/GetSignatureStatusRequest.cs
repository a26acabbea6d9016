/*
 * Forwards a signature-status query unchanged. BuildRequest casts the incoming object and nests it
 * in a JSON wrapper with the thread ID. It then copies the request's POS, application and terminal
 * IDs, plus a timeout looked up by the request name, into the identity data passed by reference.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "GetSignatureStatusRequest")]
    public class GetSignatureStatusRequest : RequestBase
    {
        public string SignatureDataFlag { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public String SessionId { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData,
            ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                GetSignatureStatusJsonRequest objGetSignatureStatusJsonRequest = new GetSignatureStatusJsonRequest();
                // A null objRequest passes the cast and then throws on POSID below. An object of
                // another type throws on the cast. Both cases end in the catch block.
                objGetSignatureStatusJsonRequest.GetSignatureStatusRequest = (GetSignatureStatusRequest)objRequest;
                objGetSignatureStatusJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };
                objIdentityData.POSID = objGetSignatureStatusJsonRequest.GetSignatureStatusRequest.POSID;
                objIdentityData.APPID = objGetSignatureStatusJsonRequest.GetSignatureStatusRequest.APPID;
                objIdentityData.CCTID = objGetSignatureStatusJsonRequest.GetSignatureStatusRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetSignatureStatusRequest");
                objIdentityData.ThreadID = intThreadID;

                return objGetSignatureStatusJsonRequest;

            }
            catch (Exception ex)
            {
                // On failure the POS is answered directly with 40007 INVALID REQUEST. The null
                // return tells the caller there is nothing to forward.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetSignatureStatusRequest: " + ex.Message.ToString());
                return null;
            }
        }
    }

    public class GetSignatureStatusJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("GetSignatureStatusRequest")]
        public GetSignatureStatusRequest GetSignatureStatusRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
