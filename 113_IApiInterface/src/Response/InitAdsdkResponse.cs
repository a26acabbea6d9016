/*
 * Turns the result of an init call into an InitAdsdkResponse. BuildResponse deserializes the JSON
 * envelope on return code "1" and unwraps the inner response. Any other code becomes a reply
 * echoing the identity's IDs with the code and raw text, and exceptions become a generic error
 * object. BuildTrainingModeResponse builds an approved reply from the request.
 */
using System;
using System.Xml.Serialization;
using UtilityManager;
using Newtonsoft.Json;
using IApiInterface.Request;
using Newtonsoft.Json.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot("InitAdsdkResponse")]
    public class InitAdsdkResponse : ResponseBase
    {
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                InitAdsdkJsonResponse objInitAdsdkResponse;
                if (strReturnCode == "1")
                {
                    // The contract resolver receives the identity's AdsdkSpecVersion. A null
                    // identity throws here, because the ?. below covers only the non-"1" path, and
                    // the exception lands in the catch.
                    objInitAdsdkResponse = JsonConvert.DeserializeObject<InitAdsdkJsonResponse>(strResponse, new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });                    
                    // If the JSON has no InitAdsdkResponse key, this returns null rather than an
                    // error.
                    return objInitAdsdkResponse.InitAdsdkResponse;
                }
                return new InitAdsdkResponse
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
                // Malformed JSON or a null envelope ends here. The failure is logged with the
                // thread prefix, and the caller gets a generic object with code 40005 instead of
                // an exception.
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building InitAdsdkResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("InitAdsdkResponse", "40005", "Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            // A request of another type throws InvalidCastException, which nothing here catches.
            InitAdsdkRequest objInitRequest = (InitAdsdkRequest)objRequest;
            return new InitAdsdkResponse
            {
                POSID = objInitRequest.POSID,
                APPID = objInitRequest.APPID,
                CCTID = objInitRequest.CCTID,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };
        }       

        /// <summary>
        /// Mirrors the top-level JSON; BuildResponse keeps only InitAdsdkResponse and drops
        /// AdditionalInfo.
        /// </summary>
        public class InitAdsdkJsonResponse : BeltetraJsonResponseBase
        {
            [JsonProperty("InitAdsdkResponse")]
            public InitAdsdkResponse InitAdsdkResponse { get; set; }
            
            [JsonProperty("AdditionalInfo")]
            public AdditionalInfo AdditionalInfo { get; set; }
        }
    }
}
