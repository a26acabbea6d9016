/*
 * Relays a de-registration request from a PED to the host and turns the host's reply into the JSON
 * answer for the PED. ProcessRequest binds the incoming JSON, forwards only its HostRequest part
 * through HostCommunicationManager with the configured registration timeout, then hands the raw
 * reply to BuildHostDeRegistartionResponse, which splits it on the FS character (U+001C) and wraps
 * it in HostDeRegistrationJsonResponse. An exception in ProcessRequest yields {"NAK":{}}, while
 * one while building the reply yields an empty string.
 */
using SelnoRo;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceProvider.HostApiManager;
using static ServiceProvider.HostApiManager.HostApiBase;
using ServiceProvider.SnfManager;
using ServiceProvider.StateManager;
using System;
using UtilityManager;
using UtilityManager.SecurityManager;


namespace MelvoRix.MessageBuilder
{
    public class HostDeRegistrationJsonRequest : MessageBase
    {
        private static readonly ILog Log = LogManager.GetLogger("HostDeRegistration");
      
        public HostDeRegistrationRequest HostDeRegistrationRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
   

        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strHostResponse = string.Empty;
            string strResult = string.Empty;
            string strResponseCode = string.Empty;
            string strResponseText = string.Empty;
            string strTerminalId = string.Empty;
            try
            {
               
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessHostDeRegistartionRequest: Received BELTETRA DeRegistration request from PED");

                // The JSON is bound to a new instance; the properties of the instance handling the
                // call are not read. A missing HostDeRegistrationRequest or HostRequest object
                // makes the next line throw, and the result becomes NAK.
                HostDeRegistrationJsonRequest objRequest = JsonConvert.DeserializeObject<HostDeRegistrationJsonRequest>(strRequest);
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessHostDeRegistartionRequest: Request De-serialized");
                string strHostRequestParams = objRequest.HostDeRegistrationRequest.HostRequest.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                strHostRequestParams = AesdkMethod.ConvertHexToString(strHostRequestParams);
                strTerminalId = objRequest.HostDeRegistrationRequest.HostRequest.formFactorId;

                // The HostRequest is forwarded as received; nothing in its encoded
                // formFactorInstallation is changed for de-registration.
                string strHostRequestFF = JsonHelper.SerializeJson(objRequest.HostDeRegistrationRequest.HostRequest, false, false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built HostDeRegistration request for host");
                strHostResponse = HostCommunicationManager.ProcessRequest(strHostRequestFF, DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "15");
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received HostDeRegistration response from host");
                // BuildHostDeRegistartionResponse catches its own exceptions and returns an empty
                // string, so in that case this method returns an empty string rather than NAK.
                strResult = BuildHostDeRegistartionResponse(intThreadId, strTerminalId, strHostResponse);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessDeRegistartionRequest");

            }
            catch (Exception ex)
            {
                strResult = "{\"NAK\":{}}";
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessHostDeRegistartionRequest: " + ex.Message);
            }
            return strResult;
        }
        public SnfDbHandler ObjDbHandler = new SnfDbHandler();
        /// <summary>
        /// Expects FS-separated fields: a status code first, then either the host body (status
        /// "00") or a second code. Example: "12&lt;FS&gt;404" yields HostCommStatusCode "12" and
        /// HttpStatusCode "404". A reply with no FS makes strTemp[1] throw, and the catch returns
        /// an empty string.
        /// </summary>
        public string BuildHostDeRegistartionResponse(int intThreadId, string strTerminalId, string strHostResponse)
        {

            try
            {

                string[] strTemp = strHostResponse.Split('\u001C');
                string strResponseCode = string.Empty;
                string strResponseText = string.Empty;
                if (strTemp != null && strTemp.Length > 0 && strTemp[0] == "00")
                {
                    HostResponse objTempHostResponse = HostApiBase.ParseHostResponse(strTemp[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildHostDeRegistartionResponse: Response De-serialized");


                    // The host body carries its own formFactorInstallation in the same
                    // STX/ETX-framed hex form as the request, so it is unwrapped the same way
                    // before being parsed as a JSON object.
                    string strHostRequestParams = objTempHostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    strHostRequestParams = AesdkMethod.ConvertHexToString(strHostRequestParams);

                    JObject jObject = JObject.Parse(strHostRequestParams);
                    // Only when both keys are present is the reply wrapped; otherwise
                    // strHostResponse keeps the raw host text, and that text is returned.
                    if (jObject.ContainsKey("72.6") && jObject.ContainsKey("72.2"))
                    {
                        strResponseText = jObject["72.6"]?.Value<string>();
                        strResponseCode = jObject["72.2"]?.Value<string>();
                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "BuildHostDeRegistartionResponse - ResponseCode: " + strResponseCode + ", ResponseText: " + strResponseText);

                        HostDeRegistrationJsonResponse objHostDeRegistrationResponse = new HostDeRegistrationJsonResponse();
                        objHostDeRegistrationResponse.HostDeRegistrationResponse = new HostDeRegistrationResponse();
                        // The parsed host response is passed through whole, its
                        // formFactorInstallation still encoded; HostCommStatusCode is always "00"
                        // on this path.
                        objHostDeRegistrationResponse.HostDeRegistrationResponse.HostResponse = objTempHostResponse;
                        objHostDeRegistrationResponse.HostDeRegistrationResponse.HostCommStatusCode = strTemp[0] ?? string.Empty;
                        objHostDeRegistrationResponse.HostDeRegistrationResponse.HttpStatusCode = string.Empty;
                        strHostResponse = JsonHelper.SerializeJson(objHostDeRegistrationResponse, false, false);
                    }
                }
                else
                {
                    HostDeRegistrationJsonResponse objHostDeRegistrationResponse = new HostDeRegistrationJsonResponse();
                    objHostDeRegistrationResponse.HostDeRegistrationResponse = new HostDeRegistrationResponse();
                    objHostDeRegistrationResponse.HostDeRegistrationResponse.HostResponse = new HostResponse();
                    objHostDeRegistrationResponse.HostDeRegistrationResponse.HostCommStatusCode = strTemp[0];
                    objHostDeRegistrationResponse.HostDeRegistrationResponse.HttpStatusCode = strTemp[1];
                    strHostResponse = JsonHelper.SerializeJson(objHostDeRegistrationResponse, false, false);


                }

                return strHostResponse;

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildHostDeRegistrationResponse: " + ex.Message);
                return string.Empty;
            }
        }
    }
    public class HostDeRegistrationResponse
    {
        public HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    /// <summary>
    /// Top-level object serialized back to the PED; this file sets no value for AdditionalInfo.
    /// </summary>
    public class HostDeRegistrationJsonResponse { 

        public HostDeRegistrationResponse HostDeRegistrationResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
