using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class GetSignatureStatusResponse.
    /// </summary>
    public class GetSignatureStatusResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the signature data.
        /// </summary>
        /// <value>
        /// The signature data.
        /// </value>
        public string SignatureData { get; set; }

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
            // Exceptions are logged with the thread prefix and mapped to the generic 40005
            // response.
            try
            {
                // Only code "1" is parsed as a JSON device reply.
                if (strReturnCode == "1")
                {
                    // There is no null check on objIdenitity on this path. The catch block handles
                    // the resulting exception.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<GetSignatureStatusJsonResponse>(strResponse, jsonSerializerSettings);

                    // If the top-level key is missing, deserialization leaves this property null
                    // and null is returned.
                    return response.GetSignatureStatusResponse;
                }

                // Unlike the other builders, a null identity gives empty strings here rather than
                // null IDs.
                var responseObject = new GetSignatureStatusResponse
                {
                    POSID = objIdenitity == null ? string.Empty : objIdenitity.POSID,
                    APPID = objIdenitity == null ? string.Empty : objIdenitity.APPID,
                    CCTID = objIdenitity == null ? string.Empty : objIdenitity.CCTID,
                    ResponseCode = strReturnCode,
                    ResponseText = strResponse
                };

                return responseObject;
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetSignatureStatusResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("GetSignatureStatusResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The cast requires a GetSignatureStatusRequest. Any other type throws, and nothing in
            // this method catches it.
            var request = (IApiInterface.Request.GetSignatureStatusRequest)objRequest;

            var responseObject = new GetSignatureStatusResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                SessionId = string.Empty,
                SignatureData = "42745346803569478469704984274534680356947846970498",
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return responseObject;
        }
    }

    /// <summary>
    /// Class GetSignatureStatusJsonResponse.
    /// </summary>
    public class GetSignatureStatusJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get signature status response.
        /// </summary>
        /// <value>
        /// The get signature status response.
        /// </value>
        [JsonProperty("GetSignatureStatusResponse")]
        public GetSignatureStatusResponse GetSignatureStatusResponse { get; set; }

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
