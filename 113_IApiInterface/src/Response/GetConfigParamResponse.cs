using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// Class GetConfigParamResponse.
    /// </summary>
    public class GetConfigParamResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        [AdsdkSpecAttribute(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the get configuration parameter details.
        /// </summary>
        /// <value>
        /// The get configuration parameter details.
        /// </value>
        [XmlElement(ElementName = "GetConfigParamDetails")]
        public GetConfigParamDetails GetConfigParamDetails { get; set; }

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
            // Any exception raised while building the response, such as malformed JSON, a missing
            // nested object or a bad ParamInfo entry, is caught below and turned into the generic
            // 40005 response. It is never rethrown.
            try
            {
                // A return code of "1" is the only value treated as a device reply carrying a JSON
                // body. Any other code is passed back unchanged as ResponseCode, with the raw text
                // as ResponseText.
                if (strReturnCode == "1")
                {
                    // The resolver is built from the caller's spec version, so properties tagged
                    // with AdsdkSpecAttribute can be included or left out according to that
                    // version. This line dereferences objIdenitity without a null check, unlike
                    // the failure branch below. A null identity therefore ends in the catch block.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<GetConfigParamJsonResponse>(strResponse, jsonSerializerSettings);

                    // The request-side ParamInfo tags are appended after the device's own entries.
                    // This assumes the deserialized reply already holds a non-null
                    // GetConfigParamDetails with a non-null ParamInfo list. If either is null, the
                    // Add throws and the result becomes 40005.
                    if (!string.IsNullOrEmpty(AesdkVariable.GetParamInfoTagFromRequest))
                    {
                        // The stored value is a ";"-separated list of JSON ParamInfo objects.
                        // RemoveEmptyEntries means "a;;b;" yields two items, so a trailing or
                        // doubled separator adds no empty entry.
                        string[] arrGetParamInfoTagFromRequest = AesdkVariable.GetParamInfoTagFromRequest.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                        for (int i = 0; i < arrGetParamInfoTagFromRequest.Length; i++)
                        {
                            // Each piece must be a complete JSON object by itself. A piece that
                            // fails to parse throws, and the whole response becomes 40005.
                            response.GetConfigParamResponse.GetConfigParamDetails.ParamInfo.Add(JsonConvert.DeserializeObject<ParamInfo>(arrGetParamInfoTagFromRequest[i]));
                        }
                    }

                    return response.GetConfigParamResponse;
                }

                // Failure branch. The identity fields use ?. so a null identity leaves POSID,
                // APPID and CCTID null instead of throwing.
                var responseObject = new GetConfigParamResponse
                {
                    POSID = objIdenitity?.POSID,
                    APPID = objIdenitity?.APPID,
                    CCTID = objIdenitity?.CCTID,
                    ResponseCode = strReturnCode,
                    ResponseText = strResponse
                };

                // Even on failure, the request-side ParamInfo tags are echoed back. This branch
                // creates the details object and list itself, because nothing was deserialized
                // here.
                if (!string.IsNullOrEmpty(AesdkVariable.GetParamInfoTagFromRequest))
                {
                    responseObject.GetConfigParamDetails = new GetConfigParamDetails();
                    responseObject.GetConfigParamDetails.ParamInfo = new List<ParamInfo>();
                    string[] ArrGetParamInfoTagFromRequest = AesdkVariable.GetParamInfoTagFromRequest.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < ArrGetParamInfoTagFromRequest.Length; i++)
                    {
                        responseObject.GetConfigParamDetails.ParamInfo.Add(JsonConvert.DeserializeObject<ParamInfo>(ArrGetParamInfoTagFromRequest[i]));
                    }
                }

                return responseObject;
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetConfigParamResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("GetConfigParamResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The direct cast throws InvalidCastException if the request is of another type.
            // Nothing catches it in this method.
            var request = (IApiInterface.Request.GetConfigParamRequest)objRequest;

            var responseObject = new GetConfigParamResponse
            {
                POSID = request.POSID,
                APPID = request.APPID,
                CCTID = request.CCTID,
                SessionId = string.Empty,
                ResponseCode = "00000",
                ResponseText = "Approved - Training Mode"
            };

            return responseObject;
        }
    }

    /// <summary>
    /// Class GetConfigParamJsonResponse.
    /// </summary>
    public class GetConfigParamJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get configuration parameter response.
        /// </summary>
        /// <value>
        /// The get configuration parameter response.
        /// </value>
        [JsonProperty("GetConfigParamResponse")]
        public GetConfigParamResponse GetConfigParamResponse { get; set; }

        /// <summary>
        /// Gets or sets the additional information.
        /// </summary>
        /// <value>
        /// The additional information.
        /// </value>
        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    /// <summary>
    /// Class GetConfigParamDetails.
    /// </summary>
    [XmlRoot(ElementName = "GetConfigParamDetails")]
    public class GetConfigParamDetails
    {
        /// <summary>
        /// Gets or sets the parameter information.
        /// </summary>
        /// <value>
        /// The parameter information.
        /// </value>
        [XmlElement(ElementName = "ParamInfo")]
        public List<ParamInfo> ParamInfo { get; set; }
    }

    /// <summary>
    /// Class ParamInfo.
    /// </summary>
    [XmlRoot(ElementName = "ParamInfo")]
    public class ParamInfo
    {
        /// <summary>
        /// Gets or sets the ff indicator.
        /// </summary>
        /// <value>
        /// The ff indicator.
        /// </value>
        [XmlElement(ElementName = "FFIndicator")]
        public string FFIndicator { get; set; }

        /// <summary>
        /// Gets or sets the parameter identifier.
        /// </summary>
        /// <value>
        /// The parameter identifier.
        /// </value>
        [XmlElement(ElementName = "ParameterID")]
        public string ParameterID { get; set; }

        /// <summary>
        /// Gets or sets the parameter value.
        /// </summary>
        /// <value>
        /// The parameter value.
        /// </value>
        [XmlElement(ElementName = "ParameterValue")]
        public string ParameterValue { get; set; }
    }
}
