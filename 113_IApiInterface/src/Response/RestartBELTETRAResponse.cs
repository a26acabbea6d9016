/*
 * Turns the terminal's reply to a RestartBELTETRA command into a RestartBELTETRAResponse, and
 * builds a fixed approval in training mode. BuildResponse branches on the return code. A code of
 * "1" means strResponse holds JSON shaped like RestartBELTETRAJsonResponse, and only its inner
 * object is returned. Any other code is copied into a new response along with the caller's
 * identity fields. Any exception on either path is logged with the thread id and replaced by a
 * generic 40005 "Invalid PED Response" object, so callers get an object instead of an exception.
 */
using System;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    public class RestartBELTETRAResponse : ResponseBase
    {
        /// <summary>
        /// Training mode sets this to an empty string; otherwise it is filled only from the parsed
        /// JSON.
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode,string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // objIdenitity is dereferenced here without a null check, so a null identity
                    // throws and ends in the catch block, just as malformed JSON does.
                    RestartBELTETRAJsonResponse objRestartBELTETRAResponse = JsonConvert.DeserializeObject<RestartBELTETRAJsonResponse>(strResponse,
                                                                    new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });

                    // Null when the JSON has no RestartBELTETRAResponse object; callers get null, not
                    // an error.
                    return objRestartBELTETRAResponse.RestartBELTETRAResponse;
                }
                else
                {
                    // Non-"1" codes pass through unchanged: strReturnCode "30002" with strResponse
                    // "Screen Timeout" gives those as ResponseCode and ResponseText, and POSID,
                    // APPID and CCTID stay null when the identity is null.
                    RestartBELTETRAResponse objRestartBELTETRAResponse = new RestartBELTETRAResponse
                    {
                        POSID = objIdenitity?.POSID,
                        APPID = objIdenitity?.APPID,
                        CCTID = objIdenitity?.CCTID,
                        ResponseCode = strReturnCode,
                        ResponseText = strResponse
                    };

                    return objRestartBELTETRAResponse;
                }

            }
            catch (Exception ex)
            {
                LogErrorMessage(UtilityManager.AesdkMethod.GetThreadID(intThreadId)
                       + "Error in building RestartBELTETRAResponse: " + ex.Message);
               
                return UtilityManager.ApiHelper.BuildGenericResponseObject("RestartBELTETRAResponse", "40005","Invalid PED Response");
            }
        }

        /// <summary>
        /// Training mode ignores the terminal and always approves; objRequest must be a
        /// RestartBELTETRARequest or the cast throws.
        /// </summary>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            var restartBELTETRARequest = (IApiInterface.Request.RestartBELTETRARequest)objRequest;

            var objRestartBELTETRAResponse = new RestartBELTETRAResponse
            {
                POSID = restartBELTETRARequest.POSID,
                APPID = restartBELTETRARequest.APPID,
                CCTID = restartBELTETRARequest.CCTID,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return objRestartBELTETRAResponse;
        }
    }

    /// <summary>
    /// Shape of the JSON payload: a top-level "RestartBELTETRAResponse" object plus
    /// "AdditionalInfo". BuildResponse returns only the first, so AdditionalInfo is not passed on
    /// from there.
    /// </summary>
    public class RestartBELTETRAJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty(PropertyName = "RestartBELTETRAResponse")]
        public RestartBELTETRAResponse RestartBELTETRAResponse { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
