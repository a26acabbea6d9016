/*
 * Builds the reply to a set-cash-back-limit command; the type declares no properties of its own
 * beyond what ResponseBase supplies. A return code of "1" parses strResponse as a
 * SetCashBackLimitJsonResponse and returns its inner object. Other codes are echoed into a new
 * response with the caller's identity ids. Exceptions are logged and replaced by a generic 40005
 * object, and training mode always approves with code 00000.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "SetCashBackLimitResponse")]
    public class SetCashBackLimitResponse:ResponseBase
    {
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // If the JSON lacks a "SetCashBackLimitResponse" key, the inner object is null
                    // and null is returned, not an error. A null objIdenitity, dereferenced here,
                    // lands in the catch block.
                    SetCashBackLimitJsonResponse objSetCashBackLimitResponse = JsonConvert.DeserializeObject<SetCashBackLimitJsonResponse>(strResponse,
                                                              new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });

                    return objSetCashBackLimitResponse.SetCashBackLimitResponse;
                }
                else
                {
                    // Example: strReturnCode "0" with strResponse "Declined" gives ResponseCode
                    // "0" and ResponseText "Declined". The three ids are null when objIdenitity is
                    // null.
                    return new SetCashBackLimitResponse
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
                      + "Error in building SetCashBackLimitResponse: " + ex.Message);
                          
                return UtilityManager.ApiHelper.BuildGenericResponseObject("SetCashBackLimitResponse","40005","Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            // A request of any other type makes this cast throw, and nothing in this method
            // catches it.
            var objRequestSetCashBackLimit = (IApiInterface.Request.SetCashBackLimitRequest)objRequest;

            var objSetCashBackLimit = new SetCashBackLimitResponse
            {
                POSID = objRequestSetCashBackLimit.POSID,
                APPID = objRequestSetCashBackLimit.APPID,
                CCTID = objRequestSetCashBackLimit.CCTID,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return objSetCashBackLimit;
        }
    }

    public class SetCashBackLimitJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty(PropertyName = "SetCashBackLimitResponse")]
        public SetCashBackLimitResponse SetCashBackLimitResponse { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
