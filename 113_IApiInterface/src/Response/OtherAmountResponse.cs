using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class OtherAmountResponse.
    /// </summary>
    [XmlRoot(ElementName = "OtherAmountResponse")]
    public class OtherAmountResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the return amount.
        /// </summary>
        /// <value>
        /// The return amount.
        /// </value>
        public string ReturnAmount { get; set; }

        /// <summary>
        /// Gets or sets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        [AdsdkSpecAttribute(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Builds the response.
        /// </summary>
        /// <param name="objIdenitity">The object idenitity.</param>
        /// <param name="intThreadId">The int thread identifier.</param>
        /// <param name="strReturnCode">The string return code.</param>
        /// <param name="strResponse">The string response.</param>
        /// <returns>System.Object.</returns>
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            // Exceptions are logged with the thread prefix and return the generic 40005
            // OtherAmountResponse.
            try
            {
                // Only code "1" is treated as a JSON reply from the device.
                if (strReturnCode == "1")
                {
                    // There is no null guard on objIdenitity here. The catch block handles a null
                    // identity.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<OtherAmountJsonResponse>(strResponse, jsonSerializerSettings);

                    // A missing OtherAmountResponse key in the JSON gives a null result.
                    return response.OtherAmountResponse;
                }

                var responseObject = new OtherAmountResponse
                {
                    POSID = objIdenitity?.POSID,
                    APPID = objIdenitity?.APPID,
                    CCTID = objIdenitity?.CCTID,
                    ResponseCode = strReturnCode,
                    ResponseText = strResponse
                };

                return responseObject;
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building OtherAmountResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("OtherAmountResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The cast throws unless the request is an OtherAmountRequest.
            var request = (IApiInterface.Request.OtherAmountRequest)objRequest;

            // The training reply approves with an empty ReturnAmount, so callers must accept an
            // empty amount string.
            var responseObject = new OtherAmountResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                ReturnAmount = string.Empty,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return responseObject;
        }
    }

    /// <summary>
    /// Class OtherAmountJsonResponse.
    /// </summary>
    public class OtherAmountJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the other amount response.
        /// </summary>
        /// <value>
        /// The other amount response.
        /// </value>
        [JsonProperty("OtherAmountResponse")]
        public OtherAmountResponse OtherAmountResponse { get; set; }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        /// <value>
        /// The additional information.
        /// </value>
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
