/*
 * Builds the reply to a set-config-param command, adding RebootFlag and SessionId to the base
 * fields. When the return code is "1", BuildResponse returns the inner object of a parsed
 * SetConfigParamJsonResponse. Any other code and text are echoed into a new response with the
 * caller's identity ids, and any exception becomes a logged, generic 40005 object. Training mode
 * approves with RebootFlag "N" and an empty SessionId.
 */
using System;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    public class SetConfigParamResponse : ResponseBase
    {
        /// <summary>
        /// RebootFlag and SessionId carry different AdsdkSpec tags, 6.126 and 6.128, and JSON reads
        /// of them go through a resolver built from the caller's spec version.
        /// </summary>
        [AdsdkSpec(Version = "6.126")]
        public string RebootFlag { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // Parse failures and a null objIdenitity, which is dereferenced here, both
                    // land in the catch block below.
                    SetConfigParamJsonResponse objSetConfigParamResponse = JsonConvert.DeserializeObject<SetConfigParamJsonResponse>(strResponse,
                        new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });

                    return objSetConfigParamResponse.SetConfigParamResponse;
                }
                else
                {
                    return new SetConfigParamResponse
                    {
                        POSID = objIdenitity?.POSID,
                        APPID = objIdenitity?.APPID,
                        CCTID = objIdenitity?.CCTID,
                        ResponseCode = strReturnCode,
                        ResponseText = strResponse
                    };
                } 
                 
            }
            catch (Exception ex)
            {
                LogErrorMessage(UtilityManager.AesdkMethod.GetThreadID(intThreadId)
                     + "Error in building SetConfigParamResponse: " + ex.Message);
                // The same 40005 object is returned for every exception, so a parse error and a
                // null identity look alike to the caller; only the logged ex.Message differs.
                return UtilityManager.ApiHelper.BuildGenericResponseObject("SetConfigParamResponse","40005","Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            var objRequestSetConfigParam = (IApiInterface.Request.SetConfigParamRequest)objRequest;

            var objSetConfigParamResponse = new SetConfigParamResponse
            {
                POSID = objRequestSetConfigParam.POSID,
                APPID = objRequestSetConfigParam.APPID,
                CCTID = objRequestSetConfigParam.CCTID,
                RebootFlag = "N",
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return objSetConfigParamResponse;
        }
    }

    public class SetConfigParamJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty(PropertyName = "SetConfigParamResponse")]
        public SetConfigParamResponse SetConfigParamResponse { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
