using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class PosFeaturedListResponse.
    /// </summary>
    [XmlRoot(ElementName = "PosFeaturedListResponse")]
    public class PosFeaturedListResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the POS feature list flags.
        /// </summary>
        /// <value>
        /// The POS feature list flags.
        /// </value>
        public string POSFeatureListFlags { get; set; }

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
            // Any exception is logged and replaced with the generic 40005 PosFeaturedListResponse.
            try
            {
                // Only code "1" signals a JSON body to deserialize.
                if (strReturnCode == "1")
                {
                    // objIdenitity is required on this path, because its spec version configures
                    // the resolver.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<PosFeaturedListJsonResponse>(strResponse, jsonSerializerSettings);

                    // If the top-level key is absent, this returns null rather than an error
                    // object.
                    return response.PosFeaturedListResponse;
                }

                var responseObject = new PosFeaturedListResponse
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
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building PosFeaturedListResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("PosFeaturedListResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The cast requires a PosFeaturedListRequest and throws for anything else.
            var request = (IApiInterface.Request.PosFeaturedListRequest)objRequest;

            // In training mode the feature flags are empty, so callers see no features enabled.
            var responseObject = new PosFeaturedListResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                POSFeatureListFlags = string.Empty,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return responseObject;
        }
    }

    /// <summary>
    /// Class PosFeaturedListJsonResponse.
    /// </summary>
    public class PosFeaturedListJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the POS featured list response.
        /// </summary>
        /// <value>
        /// The POS featured list response.
        /// </value>
        [JsonProperty("PosFeaturedListResponse")]
        public PosFeaturedListResponse PosFeaturedListResponse { get; set; }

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
