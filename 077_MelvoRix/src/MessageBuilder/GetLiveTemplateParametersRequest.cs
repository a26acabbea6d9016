/*
 * Relays a PED's live-template parameter request to the host and turns the host's reply into a
 * JSON envelope for the PED. The handler class is also the deserialization target for its own
 * request. ProcessRequest therefore deserializes a fresh instance, re-serializes only its
 * HostRequest and sends that through HostCommunicationManager.
 * BuildGetLiveTemplateParametersResponse splits the host reply on the Char28 separator. On status
 * "00" it hex-decodes the template, caches it when the embedded code is "000", and wraps the
 * parsed host response with the status. Any failure in ProcessRequest yields a NAK object.
 */
using UtilityManager;
using System;
using log4net;
using Newtonsoft.Json;
using ServiceProvider;
using SelnoRo;
using ServiceProvider.HostApiManager;
using static ServiceProvider.HostApiManager.HostApiBase;
using ServiceProvider.SnfManager;
using Newtonsoft.Json.Linq;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Request body as sent by the PED; only HostRequest is forwarded to the host.
    /// </summary>
    public class GetLiveTemplateParametersRequest
    {
        public HostRequest HostRequest { get; set; }
        public String Length { get; set; }
    }
    /// <summary>
    /// Serves as both message handler and JSON shape, so the GetLiveTemplateParametersRequest
    /// property name is the root key the incoming request must use.
    /// </summary>
    public class GetLiveTemplateParametersJsonRequest : MessageBase
    {
        /// <summary>
        /// Logger named by a fixed string rather than by the type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("GetLiveTemplateParameters");

        /// <summary>
        /// Json request for GetLiveTemplateParametersRequest
        /// </summary>
        public GetLiveTemplateParametersRequest GetLiveTemplateParametersRequest { get; set; }

        /// <summary>
        /// JSON request bean for AdditionalInfo.
        /// </summary>
        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// Process GetLiveTemplateParameters Request
        /// </summary>
        /// <param name="strRequest"></param>
        /// <returns></returns>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string response = string.Empty;

            try
            {
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "In ProcessGetLiveTemplateParametersRequest: Received config parameter update from PED");
                // A body without GetLiveTemplateParametersRequest leaves that property null; the
                // next line then throws and the caller receives the NAK object.
                GetLiveTemplateParametersJsonRequest requestData = JsonConvert.DeserializeObject<GetLiveTemplateParametersJsonRequest>(strRequest);

                string strHosrRequest = JsonHelper.SerializeJson(requestData.GetLiveTemplateParametersRequest.HostRequest, false, false);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Built GetLiveTemplateParameters request for host");

                //Process GetLiveTemplateParameters message in ProcessRequest method                   
                response = HostCommunicationManager.ProcessRequest(strHosrRequest, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "04");

                // The host call above waits REGISTRATION_TIME_OUT multiplied by 1000, so a setting
                // of 30 is passed as 30000, and it returns the raw separator-delimited reply that
                // the builder parses.
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Received GetLiveTemplateParameters response from host");

                response = BuildGetLiveTemplateParametersResponse(intThreadId, response);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "End of ProcessGetLiveTemplateParametersRequest- " + response);
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessGetLiveTemplateParametersRequest: " + ex.Message);
                // Any exception while relaying or building, deserialization included, produces
                // this fixed NAK JSON instead of an empty string.
                response = "{\"NAK\":{}}";
            }

            return response;
        }

        /// <summary>
        /// Method will build the GetLiveTemplateParameters response
        /// </summary>
        /// <param name="strHostResponse"></param>
        /// <returns></returns>
        public string BuildGetLiveTemplateParametersResponse(int intThreadId, string strHostResponse)
        {
            try
            {
                // The reply is expected as a status code, the separator, then either the host
                // payload (on "00") or an HTTP status. For example, "00", separator, payload takes
                // the first branch, while "05", separator, "500" takes the else branch with
                // HttpStatusCode "500".
                string[] strArrResponse = strHostResponse.Split(Constants.Char28);
                // Only a first field of exactly "00" takes the success path; anything else,
                // including an empty reply, goes to the else branch.
                if (strArrResponse != null && strArrResponse.Length > 0 && strArrResponse[0] == "00")
                {
                    HostResponse hostResponse = HostApiBase.ParseHostResponse(strArrResponse[1]);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "In BuildGetLiveTemplateParametersResponse: Response De-serialized");


                    // The template arrives hex-encoded between literal STX and ETX markers. The
                    // markers are removed as text and the rest is hex-decoded, so the decoded text
                    // must be a JSON object; otherwise JObject.Parse throws and the catch returns
                    // the raw reply.
                    string templateData = hostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    templateData = AesdkMethod.ConvertHexToString(templateData);

                    JObject jBeltetraRes = JObject.Parse(templateData);
                    // Both keys "72.6" and "72.2" must be present, and only a "72.2" value of
                    // "000" replaces the cached BeltetraConfigResponse; otherwise the previous
                    // cached value stays. The response envelope is built either way.
                    if (jBeltetraRes.ContainsKey("72.6") && jBeltetraRes.ContainsKey("72.2"))
                    {
                        string strResponseText = jBeltetraRes["72.6"]?.Value<string>();
                        string strResponseCode = jBeltetraRes["72.2"]?.Value<string>();

                        Log.Debug(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "BuildGetLiveTemplateParametersResponse - ResponseCode: " + strResponseCode + ", ResponseText: " + strResponseText);

                        if (strResponseCode == "000")
                            AesdkVariable.BeltetraConfigResponse = templateData;
                    }

                    GetLiveTemplateParametersJsonResponse res = new GetLiveTemplateParametersJsonResponse();
                    res.GetLiveTemplateParametersResponse = new GetLiveTemplateParametersResponse();
                    res.GetLiveTemplateParametersResponse.HostResponse = hostResponse;
                    // HttpStatusCode is empty on success; it is filled from the second field only
                    // on failure.
                    res.GetLiveTemplateParametersResponse.HostCommStatusCode = strArrResponse[0];
                    res.GetLiveTemplateParametersResponse.HttpStatusCode = string.Empty;

                    strHostResponse = JsonHelper.SerializeJson(res, false, false);
                }
                else
                {
                    GetLiveTemplateParametersJsonResponse res = new GetLiveTemplateParametersJsonResponse();
                    res.GetLiveTemplateParametersResponse = new GetLiveTemplateParametersResponse();
                    // On failure an empty HostResponse is sent so the envelope keeps the same
                    // shape as a success.
                    res.GetLiveTemplateParametersResponse.HostResponse = new HostResponse();
                    res.GetLiveTemplateParametersResponse.HostCommStatusCode = strArrResponse[0];
                    // A non-"00" reply with no separator has no second field; this index then
                    // throws and the catch returns the raw reply.
                    res.GetLiveTemplateParametersResponse.HttpStatusCode = strArrResponse[1];

                    strHostResponse = JsonHelper.SerializeJson(res, false, false);
                }
                return strHostResponse;
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID(intThreadId) + "Error in BuildGetLiveTemplateParametersResponse: " + ex.Message);
                // strHostResponse is reassigned only by the final serialization, so here it still
                // holds the host text exactly as received.
                return strHostResponse;
            }
        }
    }
    /// <summary>
    /// Inner response object: the parsed host response plus the communication status code and, on
    /// failure, the HTTP status.
    /// </summary>
    public class GetLiveTemplateParametersResponse
    {
        public HostResponse HostResponse { get; set; }
        public String HostCommStatusCode { get; set; }
        public String HttpStatusCode { get; set; }
    }


    /// <summary>
    /// Response envelope, serialized as {"GetLiveTemplateParametersResponse":{...}}.
    /// </summary>
    public class GetLiveTemplateParametersJsonResponse
    {
        /// <summary>
        /// Json request for GetLiveTemplateParametersResponse
        /// </summary>
        public GetLiveTemplateParametersResponse GetLiveTemplateParametersResponse { get; set; }

        /// <summary>
        /// Serialized JSON response bean for additionalInfo
        /// </summary>
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
