/*
 * Turns a raw reply for a floor-limit override into a FloorLimitOverrideResponse, and builds a
 * fixed approved reply for training mode. On return code "1" the JSON text is deserialized into
 * the FloorLimitOverrideJsonResponse envelope and only its inner response is handed back. Any
 * other code is echoed into a new response along with the caller's identity fields, and any
 * exception becomes a generic response object instead.
 */
using IApiInterface.Request;
using Newtonsoft.Json;
using UtilityManager;
using static UtilityManager.JsonHelper;
using System;

namespace IApiInterface.Response
{ 
    public class FloorLimitOverrideResponse : ResponseBase
    {
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // objIdenitity is dereferenced here without a null check, so a null identity
                    // throws and lands in the catch. A JSON body lacking the
                    // FloorLimitOverrideResponse key makes the next line return null rather than
                    // throw.
                    FloorLimitOverrideJsonResponse objResponse = JsonConvert.DeserializeObject<FloorLimitOverrideJsonResponse>(strResponse, new JsonSerializerSettings() { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion, false) });
                    return objResponse.FloorLimitOverrideResponse;
                }
                else
                {
                    return new FloorLimitOverrideResponse() { POSID = objIdenitity?.POSID, APPID = objIdenitity?.APPID, CCTID = objIdenitity?.CCTID, ResponseCode = strReturnCode, ResponseText = strResponse };
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building FloorLimitOverrideResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("FloorLimitOverrideResponse", "40005", "Invalid PED Response");
            }
        }
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The cast throws InvalidCastException for any other request type, and nothing here
            // catches it.
            FloorLimitOverrideRequest objTMRequest = (FloorLimitOverrideRequest)objRequest;
            return new FloorLimitOverrideResponse() { POSID = objTMRequest.POSID, APPID = objTMRequest.APPID, CCTID = objTMRequest.CCTID, SessionId = string.Empty, ResponseCode = "00000", ResponseText = "Approved - Training Mode" };
        }
    }

    public class FloorLimitOverrideJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty("FloorLimitOverrideResponse")]
        public FloorLimitOverrideResponse FloorLimitOverrideResponse { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

}
