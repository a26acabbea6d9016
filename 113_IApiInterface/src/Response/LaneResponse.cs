/*
 * Builds a LaneResponse in the same way as the init response. On return code "1" the JSON is
 * deserialized through LaneJsonResponse, using a resolver given the identity's spec version, and
 * then unwrapped. Other codes become a reply carrying the identity's IDs plus the code and raw
 * text, and failures become a generic 40005 object. Training mode returns an approved reply with
 * an empty SessionId.
 */
using IApiInterface.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using UtilityManager;

namespace IApiInterface.Response
{
    public class LaneResponse : ResponseBase
    {
        /// <summary>
        /// Marked with AdsdkSpec Version "6.128"; BuildResponse deserializes with a resolver built
        /// from the identity's AdsdkSpecVersion.
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                LaneJsonResponse objLaneResponse;
                if (strReturnCode == "1")
                {
                    objLaneResponse = JsonConvert.DeserializeObject<LaneJsonResponse>(strResponse, new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });
                    return objLaneResponse.LaneResponse;
                }
                return new LaneResponse
                {
                    POSID = objIdenitity?.POSID,
                    APPID = objIdenitity?.APPID,
                    CCTID = objIdenitity?.CCTID,
                    ResponseCode = strReturnCode,
                    ResponseText = strResponse
                };
            }
            catch (Exception ex)
            {
                // Logged with the thread prefix; callers get a generic error object rather than an
                // exception.
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building LaneResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("LaneResponse", "40005", "Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            // A request that is not a LaneRequest throws InvalidCastException outside any try.
            LaneRequest objInitRequest = (LaneRequest)objRequest;
            return new LaneResponse
            {
                POSID = objInitRequest.POSID,
                APPID = objInitRequest.APPID,
                CCTID = objInitRequest.CCTID,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "APPROVED - TRAINING MODE"
            };
        }      
    }
}
