using System;
using log4net;
using System.Threading;
using UtilityManager;
using ServiceProvider.HostApiManager;
using ServiceProvider.SnfManager;
using SelnoRo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MelvoRix.MessageBuilder
{
    public class KeyExchangeJsonRequest : MessageBase
    {
        public KeyExchangeRequest KeyExchangeRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
        
        /// <summary>
        /// Any exception up to and including the build step gives the fixed NAK JSON. The worker's
        /// result reaches this thread only through strHostResponse.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strHostResponse = string.Empty;
            KeyExchangeJsonRequest objKeyExchangeRequest;
            string strClearTextRequest;
            string strTerminalId;
            string strHostRequest;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessKeyExchangeRequest: Received key exchange request from PED");

                objKeyExchangeRequest = JsonConvert.DeserializeObject<KeyExchangeJsonRequest>(strRequest);
                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "In ProcessKeyExchangeRequest: Request De-serialized");

                // Hex text holds only 0-9 and A-F, so removing every "STX" and "ETX" strips just
                // the markers.
                strClearTextRequest = AesdkMethod.ConvertHexToString(objKeyExchangeRequest.KeyExchangeRequest.HostRequest.payload.Replace("STX", string.Empty).Replace("ETX", string.Empty));
                // Each replacement matches only the exact empty form, such as "3.24":"" with no
                // spaces. A field the terminal already filled, or wrote with other spacing, is
                // sent unchanged.
                strClearTextRequest = strClearTextRequest.Replace("\"3.24\":\"\"", "\"3.24\":\"" + AesdkMethod.GetHostName(AesdkConfig.SERVICE_URL) + "\"");
                strClearTextRequest = strClearTextRequest.Replace("\"3.25\":\"\"", "\"3.25\":\"" + AesdkMethod.GetHostName(AesdkConfig.SEC_SERVICE_URL) + "\"");
                strClearTextRequest = strClearTextRequest.Replace("\"3.26\":\"\"", "\"3.26\":\"" + AesdkMethod.GetIpAddressFromURL(AesdkConfig.SERVICE_URL) + "\"");
                strClearTextRequest = strClearTextRequest.Replace("\"3.27\":\"\"", "\"3.27\":\"" + AesdkMethod.GetIpAddressFromURL(AesdkConfig.SEC_SERVICE_URL) + "\"");
                objKeyExchangeRequest.KeyExchangeRequest.HostRequest.payload = "STX" + AesdkMethod.ConvertStringToHex(strClearTextRequest) + "ETX";
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Updated parameters in key exchange request");

                // Read before sending because it is passed as the terminal id to UpdateSeedKey
                // once the reply arrives.
                strTerminalId = objKeyExchangeRequest.KeyExchangeRequest.HostRequest.formFactorId;
                strHostRequest = JsonHelper.SerializeJson(objKeyExchangeRequest.KeyExchangeRequest.HostRequest,false,false);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Built key exchange request for host");

                DateTime requestReceivedTime = DateTime.Now;
                // The worker only assigns strHostResponse; this thread reads it after the join
                // returns or gives up.
                ThreadStart threadDelegate = new ThreadStart(delegate { strHostResponse = HostCommunicationManager.ProcessRequest(strHostRequest, requestReceivedTime, AesdkConfig.AUTH_TIME_OUT * 1000, intThreadId, "06"); });
                Thread newThread = new Thread(threadDelegate);
                newThread.Start();

                //wait for timeout for 2more seconds than that of TLE's
                if (!newThread.Join(TimeSpan.FromSeconds(AesdkConfig.AUTH_TIME_OUT + 2)))
                {
                    newThread.Abort();
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "DoGaldeNoCommunication - timed out");
                }

                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received transaction response from host");

                // If the worker never assigned a reply, strHostResponse is still empty here and
                // the builder replaces it with status "02".
                strHostResponse = BuildKeyExchangeResponse(intThreadId, strTerminalId, strHostResponse);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessHostTransRequest");
            }
            catch (Exception ex)
            {
                strHostResponse = "{\"NAK\":{}}";
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessKeyExchangeRequest: " + ex.Message);
            }
            return strHostResponse;
        }

        public string BuildKeyExchangeResponse(int intThreadId, string strTerminalId, string strHostResponse)
        {
            try
            {
                if (string.IsNullOrEmpty(strHostResponse)) strHostResponse = "02\u001c" + string.Empty;

                string[] objHostResponseArray = strHostResponse.Split('\u001c');

                if (objHostResponseArray.Length > 0 && objHostResponseArray[0] == "00")
                {
                    HostApiBase.HostResponse objHostResponse = HostApiBase.ParseHostResponse(objHostResponseArray[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildKeyExchangeResponse: Response De-serialized");

                    string strClearTextResponse = objHostResponse.response.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    strClearTextResponse = AesdkMethod.ConvertHexToString(strClearTextResponse);

                    // JObject.Parse throws if the decoded text is not a JSON object, which skips
                    // the seed key update and ends in the catch.
                    JObject jObjResponse = JObject.Parse(strClearTextResponse);
                    if (jObjResponse.ContainsKey("75.4"))
                    {
                        var strFormFactorId = jObjResponse["75.4"]?.Value<string>();
                        // The seed key comes from field 3.5; when 3.5 is missing or null, the
                        // literal "15.16" is stored instead. The form factor id from 75.4 may
                        // itself be null if that field holds null.
                        var strSeedKey = jObjResponse["3.5"]?.Value<string>() ?? "15.16";
                        Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "Parsed key exchange host response");
                        SnfDbHandler snfDbHandler = new SnfDbHandler();
                        // The seed key is stored only when 75.4 is present. A "00" reply without
                        // that field still builds the envelope, with no database write.
                        snfDbHandler.UpdateSeedKey(strFormFactorId, strSeedKey, strTerminalId, intThreadId);
                    }

                    KeyExchangeJsonResponse objHostTransJsonResponse = new KeyExchangeJsonResponse();
                    objHostTransJsonResponse.KeyExchangeResponse = new KeyExchangeResponse();
                    objHostTransJsonResponse.KeyExchangeResponse.HostResponse = objHostResponse;
                    objHostTransJsonResponse.KeyExchangeResponse.HostCommStatusCode = objHostResponseArray[0] ?? string.Empty;
                    objHostTransJsonResponse.KeyExchangeResponse.HttpStatusCode = string.Empty;

                    strHostResponse = JsonHelper.SerializeJson(objHostTransJsonResponse,false,false);
                }
                else
                {
                    KeyExchangeJsonResponse objHostTransJsonResponse = new KeyExchangeJsonResponse();
                    objHostTransJsonResponse.KeyExchangeResponse = new KeyExchangeResponse();
                    objHostTransJsonResponse.KeyExchangeResponse.HostResponse = new HostApiBase.HostResponse();
                    objHostTransJsonResponse.KeyExchangeResponse.HostCommStatusCode = objHostResponseArray[0];
                    objHostTransJsonResponse.KeyExchangeResponse.HttpStatusCode = objHostResponseArray[1];
                    strHostResponse = JsonHelper.SerializeJson(objHostTransJsonResponse,false,false);
                }
                return strHostResponse;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildKeyExchangeResponse: " + ex.Message);
                return strHostResponse;
            }
        }
        
        /// <summary>
        /// Logger named "KeyExchange" rather than after the type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("KeyExchange");
    }

    /// <summary>
    /// Same shape as HostTransResponse; both branches of the builder set all three fields.
    /// </summary>
    public class KeyExchangeResponse
    {
        public HostApiBase.HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    public class KeyExchangeJsonResponse
    {
        public KeyExchangeResponse KeyExchangeResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
    
}
