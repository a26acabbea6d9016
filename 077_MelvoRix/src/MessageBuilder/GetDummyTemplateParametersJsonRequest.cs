/*
 * Fetches template parameters from the host by forwarding the caller's HostRequest and wrapping
 * the reply. ProcessRequest passes "03" as the last argument to
 * HostCommunicationManager.ProcessRequest and returns the output of
 * BuildGetDummyTemplateParametersResponse, or NAK if anything throws before that. The builder uses
 * the same split as the auto-download relay: a status-00 reply is parsed, and any other status is
 * reported with the reply's second field. On its own exceptions, however, it returns the raw host
 * reply rather than NAK.
 */
using SelnoRo;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceProvider.HostApiManager;
using static ServiceProvider.HostApiManager.HostApiBase;
using System;
using UtilityManager;

namespace MelvoRix.MessageBuilder
{
    public class GetDummyTemplateParametersJsonRequest : MessageBase
    {
        private static readonly ILog Log = LogManager.GetLogger("GetDummyTemplateParameters");
        public GetDummyTemplateParametersRequest GetDummyTemplateParametersRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strResponse = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessGetDummyTemplateParametersRequest: Received request from PED");
                GetDummyTemplateParametersJsonRequest objGetDummyTemplateParametersJsonRequest = JsonConvert.DeserializeObject<GetDummyTemplateParametersJsonRequest>(strRequest);
                // A missing GetDummyTemplateParametersRequest or HostRequest throws here and the
                // caller gets NAK.
                var strHostRequest = JsonHelper.SerializeJson(objGetDummyTemplateParametersJsonRequest.GetDummyTemplateParametersRequest.HostRequest, false, false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built GetDummyTemplateParameters request for host");
                strResponse = HostCommunicationManager.ProcessRequest(strHostRequest, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "03");
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received GetDummyTemplateParameters response from host");
                strResponse = BuildGetDummyTemplateParametersResponse(intThreadId, strResponse);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessGetDummyTemplateParametersRequest");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessGetDummyTemplateParametersRequest: " + ex.Message);
                strResponse = "{\"NAK\":{}}";
            }
            return strResponse;
        }

        /// <summary>
        /// strHostResponse is reused for the result. It holds the raw reply until serialization
        /// succeeds, so the catch returns the unparsed U+001C-separated host text, for example when
        /// a status-00 reply has no second field.
        /// </summary>
        public string BuildGetDummyTemplateParametersResponse(int intThreadId, string strHostResponse)
        {
            try
            {
                string[] strHostResponseParts = strHostResponse.Split(new char[] { '\u001C' });
                if (strHostResponseParts.Length > 0 && strHostResponseParts[0] == Constants.HOST_COMM_STATUS_00)
                {
                    var objHostResponse = HostApiBase.ParseHostResponse(strHostResponseParts[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildGetDummyTemplateParametersResponse: Response De-serialized");
                    // The hex-decoded payload feeds only the debug log, but a null field, bad hex
                    // or non-object JSON still throws, and the raw reply is returned.
                    var strResponse = objHostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    strResponse = AesdkMethod.ConvertHexToString(strResponse);

                    var jsonObject = JObject.Parse(strResponse);

                    if (jsonObject.ContainsKey("72.6") && jsonObject.ContainsKey("72.2"))
                    {
                        var ResponseText = jsonObject["72.6"]?.Value<string>();
                        var ResponseCode = jsonObject["72.2"]?.Value<string>();

                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "BuildGetDummyTemplateParametersResponse - ResponseCode: " + ResponseCode + ", ResponseText: " + ResponseText);

                    }

                    // The success envelope holds the parsed HostResponse, the status from field 0
                    // and an empty HttpStatusCode.
                    GetDummyTemplateParametersJsonResponse objGetDummyTemplateParametersJsonResponse = new GetDummyTemplateParametersJsonResponse();
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse = new GetDummyTemplateParametersResponse();
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse.HostResponse = objHostResponse;
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse.HostCommStatusCode = strHostResponseParts[0];
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse.HttpStatusCode = string.Empty;
                    strHostResponse = JsonHelper.SerializeJson(objGetDummyTemplateParametersJsonResponse, false, false);
                }
                else
                {
                    // A non-00 status gives an empty HostResponse and reports field 1 of the reply
                    // as HttpStatusCode; a reply with only one field throws, and the raw text is
                    // returned.
                    GetDummyTemplateParametersJsonResponse objGetDummyTemplateParametersJsonResponse = new GetDummyTemplateParametersJsonResponse();
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse = new GetDummyTemplateParametersResponse();
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse.HostResponse = new HostResponse();
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse.HostCommStatusCode = strHostResponseParts[0];
                    objGetDummyTemplateParametersJsonResponse.GetDummyTemplateParametersResponse.HttpStatusCode = strHostResponseParts[1];
                    strHostResponse = JsonHelper.SerializeJson(objGetDummyTemplateParametersJsonResponse, false, false);
                }
                return strHostResponse;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildGetDummyTemplateParametersResponse: " + ex.Message);
                return strHostResponse;
            }
        }
    }

    public class GetDummyTemplateParametersRequest
    {
        public HostRequest HostRequest { get; set; }
        public string Length { get; set; }
    }

    /// <summary>
    /// HttpStatusCode is empty on success and holds the reply's second field otherwise.
    /// </summary>
    public class GetDummyTemplateParametersResponse
    {
        public HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    public class GetDummyTemplateParametersJsonResponse
    {
        public GetDummyTemplateParametersResponse GetDummyTemplateParametersResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
