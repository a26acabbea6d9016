using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class GetSCPDetailsResponse.
    /// </summary>
    public class GetSCPDetailsResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the server ip.
        /// </summary>
        /// <value>
        /// The server ip.
        /// </value>
        public string ServerIP { get; set; }

        /// <summary>
        /// Gets or sets the server port.
        /// </summary>
        /// <value>
        /// The server port.
        /// </value>
        public string ServerPort { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the upload path.
        /// </summary>
        /// <value>
        /// The upload path.
        /// </value>
        public string UploadPath { get; set; }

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
            // Any exception here is logged and turned into the generic 40005 "Invalid PED
            // Response" object for GetSCPDetailsResponse.
            try
            {
                // Only code "1" means the device returned a JSON body to parse. Every other code
                // is reported back as is.
                if (strReturnCode == "1")
                {
                    // objIdenitity is dereferenced here without a null check. A null identity is
                    // caught below and yields 40005.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<GetSCPDetailsJsonResponse>(strResponse, jsonSerializerSettings);
                    // This returns the nested object exactly as deserialized. If the JSON has no
                    // GetSCPDetailsResponse key, the result is null rather than an error.
                    return response.GetSCPDetailsResponse;
                }

                var responseObject = new GetSCPDetailsResponse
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
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetSCPDetailsResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("GetSCPDetailsResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // Training mode returns this same instance without building a fresh response or
            // reading the request.
            return this;
        }
    }

    /// <summary>
    /// Class GetSCPDetailsJsonResponse.
    /// </summary>
    public class GetSCPDetailsJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get scp details response.
        /// </summary>
        /// <value>
        /// The get scp details response.
        /// </value>
        [JsonProperty("GetSCPDetailsResponse")]
        public GetSCPDetailsResponse GetSCPDetailsResponse { get; set; }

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
