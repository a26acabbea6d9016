/*
 * Relays an auto-download request to the host without touching its payload and returns the outcome
 * as a JSON envelope. ProcessRequest deserializes the caller's JSON, serializes only its
 * HostRequest and passes "07" as the last argument to HostCommunicationManager.ProcessRequest, as
 * the Adsdk handler does. It then hands the raw reply to
 * BuildGetAutoDownloadDetailsForBeltetraResponse. The builder splits the reply on U+001C. On
 * status 00 it parses and hex-decodes the payload just to log the response code and text. On any
 * other status it returns an empty HostResponse with the reply's second field as HttpStatusCode.
 */
using SelnoRo;
using MelvoRix.AutoInstall;
using log4net;
using System;
using Newtonsoft.Json;
using UtilityManager;
using Newtonsoft.Json.Linq;
using ServiceProvider.HostApiManager;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Handles an auto-download request from a BELTETRA device: forwards the embedded host request
    /// unchanged and wraps the host reply. Any exception is answered with a bare NAK object.
    /// </summary>
    public class GetAutoDownloadDetailsForBeltetraJsonRequest : MessageBase
    {
        private static readonly ILog Log = LogManager.GetLogger("GetAutoDownloadDetails");
        public GetAutoDownloadDetailsForBeltetraRequest GetAutoDownloadDetailsForBeltetraRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// Unlike the Adsdk handler, this one neither edits the payload nor changes any shared
        /// AesdkVariable state; the result is either the builder's envelope or NAK.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strResponse = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessGetAutoDownloadDetailsForBeltetraRequest: Received download request from PED");
                SerialMxInstallation objSerialMxInstallation = new SerialMxInstallation();
                // The incoming JSON must contain a GetAutoDownloadDetailsForBeltetraRequest with a
                // HostRequest; if either is missing, the null access throws and the caller gets
                // NAK.
                GetAutoDownloadDetailsForBeltetraJsonRequest objGetAutoDownloadDetailsForBeltetraJsonRequest = JsonConvert.DeserializeObject<GetAutoDownloadDetailsForBeltetraJsonRequest>(strRequest);
                var strHostRequest = JsonHelper.SerializeJson(objGetAutoDownloadDetailsForBeltetraJsonRequest.GetAutoDownloadDetailsForBeltetraRequest.HostRequest, false, false);
                          
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built GetAutoDownloadDetailsForBeltetra request for host");
                // Uses the same timeout scaling as the Adsdk handler: the configured value times
                // 1000.
                strResponse = HostCommunicationManager.ProcessRequest(strHostRequest, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "07");
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received GetAutoDownloadDetails response from host");
                strResponse = BuildGetAutoDownloadDetailsForBeltetraResponse(intThreadId, strResponse);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessGetAutoDownloadDetailsForBeltetraRequest");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessGetAutoDownloadDetailsForBeltetraRequest: " + ex.Message);
                strResponse = "{\"NAK\":{}}";
            }
            return strResponse;
        }

        /// <summary>
        /// The decoded payload is read only for the debug log, yet it still has to decode. A null
        /// formFactorInstallation, bad hex or non-object JSON throws and turns a status-00 reply
        /// into NAK.
        /// </summary>
        public string BuildGetAutoDownloadDetailsForBeltetraResponse(int intThreadId, string strHostResponse)
        {
            string strResponse = string.Empty;
            try
            {
                string[] strHostResponseParts = strHostResponse.Split(new char[] { '\u001C' });
                // Split always yields at least one element, so field 0 is always present; a null
                // host reply throws on Split instead and yields NAK.
                if (strHostResponseParts.Length > 0 && strHostResponseParts[0] == Constants.HOST_COMM_STATUS_00)
                {
                    // When the status is 00, the reply must have a second field; a reply with only
                    // one field throws here, and NAK is returned.
                    var objHostResponse = ServiceProvider.HostApiManager.HostApiBase.ParseHostResponse(strHostResponseParts[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildGetAutoDownloadDetailsForBeltetraResponse: Response De-serialized");
                    strResponse = objHostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    strResponse = AesdkMethod.ConvertHexToString(strResponse);

                    var jsonObject = JObject.Parse(strResponse);

                    // Both keys must be present for the log line to be written; their values do
                    // not affect the reply.
                    if (jsonObject.ContainsKey("72.6") && jsonObject.ContainsKey("72.2"))
                    {
                        var ResponseText = jsonObject["72.6"]?.Value<string>();
                        var ResponseCode = jsonObject["72.2"]?.Value<string>();

                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "BuildGetAutoDownloadDetailsForBeltetraResponse - ResponseCode: " + ResponseCode + ", ResponseText: " + ResponseText);

                    }

                    // The success envelope carries the parsed HostResponse object itself, not the
                    // decoded text, and leaves HttpStatusCode empty; any fields after the second
                    // are dropped.
                    GetAutoDownloadDetailsForBeltetraJsonResponse objGetAutoDownloadDetailsForBeltetraJsonResponse = new GetAutoDownloadDetailsForBeltetraJsonResponse();
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse = new GetAutoDownloadDetailsForBeltetraResponse();
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse.HostResponse = objHostResponse;
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse.HostCommStatusCode = strHostResponseParts[0];
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse.HttpStatusCode = string.Empty;
                    strResponse = JsonHelper.SerializeJson(objGetAutoDownloadDetailsForBeltetraJsonResponse, false, false);
                }
                else
                {
                    // With a non-00 status, the reply A<U+001C>B gives an empty HostResponse,
                    // HostCommStatusCode A and HttpStatusCode B.
                    GetAutoDownloadDetailsForBeltetraJsonResponse objGetAutoDownloadDetailsForBeltetraJsonResponse = new GetAutoDownloadDetailsForBeltetraJsonResponse();
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse = new GetAutoDownloadDetailsForBeltetraResponse();
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse.HostResponse = new ServiceProvider.HostApiManager.HostApiBase.HostResponse();
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse.HostCommStatusCode = strHostResponseParts[0];
                    // In the failure branch the reply must also have two fields; otherwise the
                    // index throws and the method returns NAK.
                    objGetAutoDownloadDetailsForBeltetraJsonResponse.GetAutoDownloadDetailsForBeltetraResponse.HttpStatusCode = strHostResponseParts[1];
                    strResponse = JsonHelper.SerializeJson(objGetAutoDownloadDetailsForBeltetraJsonResponse, false, false);
                }
                return strResponse;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildGetAutoDownloadDetailsForBeltetraResponse: " + ex.Message);
                // On any exception the caller receives a bare NAK object.
                return "{\"NAK\":{}}";
            }
        }
    }
    /// <summary>
    /// HttpStatusCode is empty when the communication status is 00 and holds the reply's second
    /// field otherwise.
    /// </summary>
    public class GetAutoDownloadDetailsForBeltetraResponse
    {

        public ServiceProvider.HostApiManager.HostApiBase.HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    public class GetAutoDownloadDetailsForBeltetraJsonResponse
    {
        public GetAutoDownloadDetailsForBeltetraResponse GetAutoDownloadDetailsForBeltetraResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    /// <summary>
    /// Request body read by the Adsdk handler, which forwards only HostRequest to the host.
    /// </summary>
    public class GetAutoDownloadDetailsForAdsdkRequest
    {
        public ServiceProvider.HostApiManager.HostApiBase.HostRequest HostRequest { get; set; }
        public string Length { get; set; }
    }
}
