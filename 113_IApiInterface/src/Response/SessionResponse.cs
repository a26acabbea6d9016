/*
 * Builds the reply to a session request: merchant, store, terminal and session ids, the session
 * validity, script, iframe and paypage URLs, and per-wallet alternate payment URLs. BuildResponse
 * uses the same split as the other response builders here. Return code "1" deserializes a
 * SessionJsonResponse and hands back its inner SessionResponse. Any other code becomes a response
 * carrying that code and text with the caller's identity, and any exception becomes a logged,
 * generic 40005 object. The XmlRoot and XmlElement attributes fix element names for XML
 * serialization, while the JSON wrapper fixes the JSON key names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "SessionResponse")]
    public class SessionResponse : ResponseBase
    {
        public string MerchantIdentifier { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string SessionId { get; set; }
        public string SessionValidity { get; set; }
        public string JsUrl { get; set; }
        public string IFrameUrl { get; set; }
        public string PaypageUrl { get; set; }
        public string RequestId { get; set; }
        public AlternatePaymentUrls AlternatePaymentUrls { get; set; }

        /// <summary>
        /// DigitalWalletJsUrl and AlternatePaymentMatrix carry the 6.141 AdsdkSpec tag. Training
        /// mode leaves both of them, and AlternatePaymentUrls, null.
        /// </summary>
        [AdsdkSpec(Version = "6.141")]
        public string DigitalWalletJsUrl { get; set; }

        [AdsdkSpec(Version = "6.141")]
        public string AlternatePaymentMatrix { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // The identity's AdsdkSpecVersion is read without a null check, so a null
                    // identity ends in the catch block and yields the 40005 object.
                    SessionJsonResponse sessionResponse =
                        JsonConvert.DeserializeObject<SessionJsonResponse>(strResponse, new JsonSerializerSettings { ContractResolver = new JsonHelper.AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) });
                    return sessionResponse.SessionResponse;
                }
                else
                {
                    return new SessionResponse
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
                       + "Error in building SessionResponse: " + ex.Message);
              
                return UtilityManager.ApiHelper.BuildGenericResponseObject("SessionResponse", "40005","Invalid PED Response");
            }
        }

        /// <summary>
        /// The cast requires a SessionRequest. Only POSID, APPID and CCTID come from the request;
        /// every other field is a fixed sample value, identical on every call.
        /// </summary>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            var request = (IApiInterface.Request.SessionRequest)objRequest;

            var objSessionResponse = new SessionResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode",
                MerchantIdentifier = "100000019270",
                StoreId = "123456",
                TerminalId = "25212886",
                SessionId = "m3WfK3100000018vMdG22521jrpzdRJG",
                SessionValidity = "15",
                JsUrl = "https://www.sample.example/paysite/js?a=jdbiggi...dbk868",
                IFrameUrl = "https://www.sample.example/paysite/iframe?a=jdbfggi...dbk78",
                PaypageUrl = "https://www.sample.example/paysite/paypage?a=jdggi...dbk868",
                RequestId = "72f34022-4a78-48bf-8858-ff4d41f6343c"
            };

            return objSessionResponse;
        }
    }

    [XmlRoot(ElementName = "AlternatePaymentUrls")]
    public class AlternatePaymentUrls
    {
        /// <summary>
        /// XmlElement on the list writes each item as a repeated URL element directly inside
        /// AlternatePaymentUrls, with no extra wrapper element around the items.
        /// </summary>
        [XmlElement(ElementName = "URL")]
        public List<URL> URL { get; set; }
    }

    [XmlRoot(ElementName = "URL")]
    public class URL
    {

        [XmlElement(ElementName = "WalletIdentifier")]
        public string WalletIdentifier { get; set; }

        [XmlElement(ElementName = "PrimaryUrl")]
        public string PrimaryUrl { get; set; }

        [XmlElement(ElementName = "SecondaryUrl")]
        public string SecondaryUrl { get; set; }
    }

    /// <summary>
    /// JSON wrapper: BuildResponse returns the payload's "SessionResponse" object, while
    /// "AdditionalInfo" is parsed but not passed on by it.
    /// </summary>
    public class SessionJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty(PropertyName = "SessionResponse")]
        public SessionResponse SessionResponse { get; set; }

        [JsonProperty(PropertyName = "AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
