/*
 * Builds the reply to a show-list prompt, carrying the selected button and option value. When the
 * return code is "1", BuildResponse parses a ShowListJsonResponse. Other codes are echoed with the
 * caller's identity ids, and exceptions are replaced by a logged, generic 40005 object. Training
 * mode simulates a pick: it sets this builder's own properties to button "01" and option "0",
 * overrides the code when the request's timeout is 100, and then copies the result into a new
 * response.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "ShowListResponse")]
    public class ShowListResponse : ResponseBase
    {
        public string ButtonSelection { get; set; }
        public string OptionValue { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // objIdenitity.AdsdkSpecVersion has no null guard, so a null identity is
                    // reported as the 40005 failure instead of being passed through.
                    ShowListJsonResponse objShowListResponse = JsonConvert.DeserializeObject<ShowListJsonResponse>(strResponse,
                                                                        new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });

                    return objShowListResponse.ShowListResponse;
                }
                else
                {
                    return new ShowListResponse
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
                       + "Error in building ShowListResponse: " + ex.Message);
            
                return UtilityManager.ApiHelper.BuildGenericResponseObject("ShowListResponse", "40005","Invalid PED Response");
            }
        }

        public override object BuildTrainingModeResponse(object objRequest)
        {
            var objRequestListData = (IApiInterface.Request.ShowListRequest)objRequest;
            var headerUpper = objRequestListData.HeaderText.Trim().ToUpper();

            ButtonSelection = "01";
            OptionValue = "0";
            SessionId = string.Empty;
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
            
           // This check runs before the header check, so a timeout converting to exactly 100
           // yields 30002 "Screen Timeout" whatever the header is; 99 or 120 keep the approved
           // defaults.
           if (Convert.ToDouble(objRequestListData.ScreenTimeOut) == Convert.ToDouble(100))
            {
                ResponseCode = "30002";
                ResponseText = "Screen Timeout";
            }
            else if ((headerUpper == "CONFIRM AMOUNT" || headerUpper == "DO YOU WANT TO CANCEL" 
                                                      || headerUpper == "DELIVERY DATE CONFIRMATION" 
                                                      || headerUpper == "SPECIAL REQUEST COLOR CONTRACT" 
                                                      || headerUpper == "LAYAWAY CREATE TERMS" || headerUpper == "LAYAWAY PICKUP TERMS")
                                                      && !(Convert.ToDouble(objRequestListData.ScreenTimeOut) == Convert.ToDouble(100)))
            {
                // The listed headers end with the same approved code and text set as defaults at
                // the top, so a header outside this list gets the same reply.
                ResponseCode = "00000";
                ResponseText = "APPROVED - TRAINING MODE";
            }

            // SessionId is not copied into the reply, so it stays null there even though this
            // builder's own SessionId was set to empty.
            return new ShowListResponse
            {
                POSID = objRequestListData.POSID,
                CCTID = objRequestListData.CCTID,
                APPID = objRequestListData.APPID,
                ButtonSelection = ButtonSelection,
                OptionValue = OptionValue,
                ResponseCode= ResponseCode,
                ResponseText= ResponseText                          
            };         
        }
    }

    public class ShowListJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty(PropertyName = "ShowListResponse")]
        public ShowListResponse ShowListResponse { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
