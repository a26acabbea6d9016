/*
 * Builds the reply to a show-screen prompt, carrying the button pressed. When the return code is
 * "1", BuildResponse parses a ShowScreenJsonResponse. Other codes are echoed with the caller's
 * identity ids, and exceptions are replaced by a logged, generic 40005 object. Training mode
 * reports button "01", first writing defaults into this builder's own properties and then copying
 * them into a new response.
 */
using System;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    public class ShowScreenResponse : ResponseBase
    {
        public string ButtonReturn { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode,string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // A payload missing the "ShowScreenResponse" key returns null, while malformed
                    // JSON or a null objIdenitity goes to the catch block.
                    ShowScreenJsonResponse objShowScreenResponse = JsonConvert.DeserializeObject<ShowScreenJsonResponse>(strResponse,
                                                                    new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });

                    return objShowScreenResponse.ShowScreenResponse;
                }
                else
                {
                    return new ShowScreenResponse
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
                    + "Error in building ShowScreenResponse: " + ex.Message);
              
                return UtilityManager.ApiHelper.BuildGenericResponseObject("ShowScreenResponse", "40005","Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            var objRequestShowScreen = (IApiInterface.Request.ShowScreenRequest)objRequest;
            // Header must be non-null, since Trim is called on it. Upper-casing makes the header
            // comparison below case-insensitive: "Confirm Amount " becomes "CONFIRM AMOUNT".
            var headerUpper = objRequestShowScreen.Header.Trim().ToUpper();

            ButtonReturn = "01";
            SessionId = string.Empty;
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
            
            // This is checked before the header, so a TimeOut converting to 100 gives 30002
            // "Screen Timeout" even for "CONFIRM AMOUNT".
            if (Convert.ToDouble(objRequestShowScreen.TimeOut) == Convert.ToDouble(100))
            {
                ResponseCode = "30002";
                ResponseText = "Screen Timeout";
            }
            else if ((headerUpper == "CONFIRM AMOUNT" || headerUpper == "DO YOU WANT CANCEL") && !(Convert.ToDouble(objRequestShowScreen.TimeOut) == Convert.ToDouble(100)))
            {
                // This branch sets the same values as the defaults above, so these two headers and
                // any other header all get 00000 "APPROVED - TRAINING MODE".
                ResponseCode = "00000";
                ResponseText = "APPROVED - TRAINING MODE";
            }

            // SessionId is not copied, so the returned reply leaves it null.
            var objShowScreenResponse = new ShowScreenResponse
            {
                ButtonReturn = ButtonReturn,
                POSID = objRequestShowScreen.POSID,
                CCTID = objRequestShowScreen.CCTID,
                APPID = objRequestShowScreen.APPID,
                ResponseCode = ResponseCode,
                ResponseText = ResponseText
            };

            return objShowScreenResponse;
        }
    }

    public class ShowScreenJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty(PropertyName = "ShowScreenResponse")]
        public ShowScreenResponse ShowScreenResponse { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
