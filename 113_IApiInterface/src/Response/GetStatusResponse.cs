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
    /// Class GetStatusResponse.
    /// </summary>
    [XmlRoot(ElementName = "GetStatusResponse")]
    public class GetStatusResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the type of the status.
        /// </summary>
        /// <value>
        /// The type of the status.
        /// </value>
        [XmlElement(ElementName = "StatusType")]
        public string StatusType { get; set; }

        /// <summary>
        /// Gets or sets the name of the BELTETRA screen.
        /// </summary>
        /// <value>
        /// The name of the BELTETRA screen.
        /// </value>
        [XmlElement(ElementName = "BELTETRAScreenName")]
        public string BELTETRAScreenName { get; set; }

        /// <summary>
        /// Gets or sets the BELTETRA version.
        /// </summary>
        /// <value>
        /// The BELTETRA version.
        /// </value>
        [XmlElement(ElementName = "BELTETRAVersion")]
        public string BELTETRAVersion { get; set; }

        /// <summary>
        /// Gets or sets the aesdk version.
        /// </summary>
        /// <value>
        /// The aesdk version.
        /// </value>
        [XmlElement(ElementName = "AESDKVersion")]
        public string AESDKVersion { get; set; }

        /// <summary>
        /// Gets or sets the system parameters.
        /// </summary>
        /// <value>
        /// The system parameters.
        /// </value>
        [XmlElement(ElementName = "SystemParameters")]
        public SystemParameters SystemParameters { get; set; }

        /// <summary>
        /// Gets or sets the diagnostics status.
        /// </summary>
        /// <value>
        /// The diagnostics status.
        /// </value>
        [XmlElement(ElementName = "DiagnosticsStatus")]
        public DiagnosticsStatus DiagnosticsStatus { get; set; }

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
            // Parse or build failures are logged and replaced by the generic 40005
            // GetStatusResponse.
            try
            {
                // A return code of "1" is the only one with a JSON payload. Other codes become
                // ResponseCode with the raw text.
                if (strReturnCode == "1")
                {
                    // objIdenitity must be non-null on this path. Its spec version decides which
                    // version-tagged properties the resolver keeps.
                    var jsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion) };
                    var response = JsonConvert.DeserializeObject<GetStatusJsonResponse>(strResponse, jsonSerializerSettings);

                    // AESDKVersion is always overwritten with the local library version, whatever
                    // the device sent. A missing GetStatusResponse object makes this line throw,
                    // which ends in 40005.
                    response.GetStatusResponse.AESDKVersion = AesdkMethod.GetAesdkVersion();
                    return response.GetStatusResponse;
                }

                // Failure responses still report the local library version, so callers can read it
                // even when the device reply failed.
                var responseObject = new GetStatusResponse
                {
                    POSID = objIdenitity?.POSID,
                    APPID = objIdenitity?.APPID,
                    CCTID = objIdenitity?.CCTID,
                    AESDKVersion = AesdkMethod.GetAesdkVersion(),
                    ResponseCode = strReturnCode,
                    ResponseText = strResponse
                };

                return responseObject;
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetStatusResponse: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponseObject("GetStatusResponse", "40005", "Invalid PED Response");
            }
        }

        /// <summary>
        /// Builds the training mode response.
        /// </summary>
        /// <param name="objRequest">The object request.</param>
        /// <returns>System.Object.</returns>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            // The cast throws for any request that is not a GetStatusRequest.
            var request = (IApiInterface.Request.GetStatusRequest)objRequest;

            // In training mode the POSID picks the canned outcome. "02" simulates a not-ready
            // device with 40099, and any other value reports ALIVE with 00000.
            if (request.POSID == "02")
            {
                // These assignments change this instance's own properties. They are then copied
                // into the new object, so the instance keeps these values after the call.
                POSID = "02";
                ResponseCode = "40099";
                ResponseText = "BELTETRA NOT READY";
            }
            else
            {
                // Every POSID other than "02" is answered as "01", so the request's actual POSID
                // is not echoed back.
                POSID = "01";
                ResponseCode = "00000";
                ResponseText = "ALIVE";
            }

            var responseObject = new GetStatusResponse
            {
                POSID = POSID,
                APPID = "04",
                CCTID = "06",
                StatusType = "3",
                BELTETRAScreenName = "SPLASH SCREEN",
                BELTETRAVersion = string.Empty,
                AESDKVersion = AesdkMethod.GetAesdkVersion(),
                SystemParameters = new SystemParameters()
                {
                    LineItemConfig = new List<SystemItemConfig>()
                    {
                        new SystemItemConfig()
                        {
                            // The system parameters below are fixed sample values for training
                            // mode only.
                            ParameterName = "OSVersion",
                            ParameterValue = "306251000"
                        },
                        new SystemItemConfig()
                        {
                            ParameterName = "DUKPT Key Status",
                            ParameterValue = "Present"
                        },
                        new SystemItemConfig()
                        {
                            ParameterName = "ADE Key Status",
                            ParameterValue = "Present"
                        }
                    }
                },
                DiagnosticsStatus = new DiagnosticsStatus()
                {
                    DiagnosticItemConfig = new List<DiagnosticItemConfig>()
                    {
                        new DiagnosticItemConfig()
                        {
                            // Every diagnostic reports 00000 Success, even when the top-level code
                            // is the 40099 not-ready case.
                            DiagnosticName = "Gateway Status",
                            ResponseCode = "00000",
                            ResponseText = "Success"
                        },
                        new DiagnosticItemConfig()
                        {
                            DiagnosticName = "POSConnectivityStatus",
                            ResponseCode = "00000",
                            ResponseText = "Success"
                        },
                        new DiagnosticItemConfig()
                        {
                            DiagnosticName = "TransactionStatus",
                            ResponseCode = "00000",
                            ResponseText = "Success"
                        },
                        new DiagnosticItemConfig()
                        {
                            DiagnosticName = "PrimaryHostStatus",
                            ResponseCode = "00000",
                            ResponseText = "Success"
                        },
                        new DiagnosticItemConfig()
                        {
                            DiagnosticName = "SecondaryHostStatus",
                            ResponseCode = "00000",
                            ResponseText = "Success"
                        }
                    }
                },
                SessionId = string.Empty,
                ResponseCode = ResponseCode,
                ResponseText = ResponseText
            };

            return responseObject;
        }
    }

    /// <summary>
    /// Class SystemParameters.
    /// </summary>
    [XmlRoot(ElementName = "SystemParameters")]
    public class SystemParameters
    {
        /// <summary>
        /// Gets or sets the line item configuration.
        /// </summary>
        /// <value>
        /// The line item configuration.
        /// </value>
        [XmlElement(ElementName = "SystemItemConfig")]
        public List<SystemItemConfig> LineItemConfig { get; set; }
    }

    /// <summary>
    /// Class SystemItemConfig.
    /// </summary>
    [XmlRoot(ElementName = "SystemItemConfig")]
    public class SystemItemConfig
    {
        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        /// <value>
        /// The name of the parameter.
        /// </value>
        [XmlElement(ElementName = "ParameterName")]
        public string ParameterName { get; set; }

        /// <summary>
        /// Gets or sets the parameter value.
        /// </summary>
        /// <value>
        /// The parameter value.
        /// </value>
        [XmlElement(ElementName = "ParameterValue")]
        public string ParameterValue { get; set; }
    }

    /// <summary>
    /// Class DiagnosticsStatus.
    /// </summary>
    [XmlRoot(ElementName = "DiagnosticsStatus")]
    public class DiagnosticsStatus
    {
        /// <summary>
        /// Gets or sets the diagnostic item configuration.
        /// </summary>
        /// <value>
        /// The diagnostic item configuration.
        /// </value>
        [XmlElement(ElementName = "DiagnosticItemConfig")]
        public List<DiagnosticItemConfig> DiagnosticItemConfig { get; set; }
    }

    /// <summary>
    /// Class DiagnosticItemConfig.
    /// </summary>
    [XmlRoot(ElementName = "DiagnosticItemConfig")]
    public class DiagnosticItemConfig
    {
        /// <summary>
        /// Gets or sets the name of the diagnostic.
        /// </summary>
        /// <value>
        /// The name of the diagnostic.
        /// </value>
        [XmlElement(ElementName = "DiagnosticName")]
        public string DiagnosticName { get; set; }

        /// <summary>
        /// Gets or sets the response code.
        /// </summary>
        /// <value>
        /// The response code.
        /// </value>
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }

        /// <summary>
        /// Gets or sets the response text.
        /// </summary>
        /// <value>
        /// The response text.
        /// </value>
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
    }

    /// <summary>
    /// Class GetStatusJsonResponse.
    /// </summary>
    public class GetStatusJsonResponse : BeltetraJsonResponseBase
    {
        /// <summary>
        /// Gets or sets the get status response.
        /// </summary>
        /// <value>
        /// The get status response.
        /// </value>
        [JsonProperty("GetStatusResponse")]
        public GetStatusResponse GetStatusResponse { get; set; }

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
