using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class GetUserInputResponse.
    /// </summary>
    [XmlRoot(ElementName = "GetUserInputResponse")]
    public class GetUserInputResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        /// <value>
        /// The input data.
        /// </value>
        public string InputData { get; set; }

        /// <summary>
        /// Gets or sets the button selection.
        /// </summary>
        /// <value>
        /// The button selection.
        /// </value>
        public string ButtonSelection { get; set; }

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
            // Failures while building are logged and become the generic 40005
            // GetUserInputResponse.
            try
            {
                // Only return code "1" is deserialized. Other codes pass through with the raw
                // text.
                if (strReturnCode == "1")
                {
                    // A null objIdenitity throws on this line, and the catch below turns that into
                    // 40005.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<GetUserInputJsonResponse>(strResponse, jsonSerializerSettings);

                    // If the top-level key is missing from the JSON, this returns null.
                    return response.GetUserInputResponse;
                }

                var responseObject = new GetUserInputResponse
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
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetUserInputResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("GetUserInputResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // Any request type other than GetUserInputRequest throws here.
            var request = (IApiInterface.Request.GetUserInputRequest)objRequest;

            var responseObject = new GetUserInputResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                InputData = "4274534680356947846970498",
                ButtonSelection = "01",
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return responseObject;
        }
    }

    /// <summary>
    /// Class GetUserInputJsonResponse.
    /// </summary>
    public class GetUserInputJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get user input response.
        /// </summary>
        /// <value>
        /// The get user input response.
        /// </value>
        [JsonProperty("GetUserInputResponse")]
        public GetUserInputResponse GetUserInputResponse { get; set; }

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
