/*
 * Builds the JSON text of a GetSCPDetails query from configuration rather than from an incoming
 * request. The overriding BuildRequest always returns null. The second overload creates a new
 * nested request carrying CORPORATE_ID, possibly a CCTID, and the thread ID, fills identity data,
 * and serializes the wrapper.
 */
using System;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Request
{
    public class GetSCPDetailsRequest : RequestBase
    {
        public string CorporateID { get; set; }

        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref String strResponseCode, ref String strResponseText, ref bool isSendResponseToPos)
        {

            // This override ignores its arguments, so the request is built only through the
            // overload below.
            return null;
        }

        public string BuildRequest(ref IdentityData objIdentityData, int intThreadID)
        {
            try
            {
                GetSCPDetailsJsonRequest objGetSCPDetailsJsonRequest = new GetSCPDetailsJsonRequest();
                objGetSCPDetailsJsonRequest.GetSCPDetailsRequest = new GetSCPDetailsRequest();
                objGetSCPDetailsJsonRequest.GetSCPDetailsRequest.CorporateID = AesdkConfig.CORPORATE_ID.ToString();

                // A CCTID is set only when the mapping holds more than one entry. In that case the
                // first key its enumeration yields is used, and identity data gets that CCTID with
                // an empty POSID. With one entry or none, CCTID stays unset and identity CCTID and
                // POSID keep their values.
                if (AesdkBeltetraConfig.HtBeltetraIpMapping.Count > 1)
                {
                    foreach (string beltetraId in AesdkBeltetraConfig.HtBeltetraIpMapping.Keys)
                    {
                        objGetSCPDetailsJsonRequest.GetSCPDetailsRequest.CCTID = beltetraId.ToString();
                        break;
                    }

                    objIdentityData.CCTID = objGetSCPDetailsJsonRequest.GetSCPDetailsRequest.CCTID;
                    objIdentityData.POSID = string.Empty;
                }

                objGetSCPDetailsJsonRequest.AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() };
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("GetSCPDetailsRequest");
                objIdentityData.ThreadID = intThreadID;

                return JsonHelper.SerializeJson(objGetSCPDetailsJsonRequest, false, false);

            }
            catch (Exception ex)
            {
                // Failures are only logged: the caller gets an empty string and no response code
                // is set.
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for GetSCPDetailsRequest: " + ex.Message.ToString());
                return String.Empty;
            }
        }
    }

    public class GetSCPDetailsJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("GetSCPDetailsRequest")]
        public GetSCPDetailsRequest GetSCPDetailsRequest { get; set; }
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
