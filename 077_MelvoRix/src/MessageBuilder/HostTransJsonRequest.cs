using System;
using ServiceProvider.HostApiManager;
using log4net;
using SelnoRo;
using UtilityManager;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;

#region comment
// Sample Request :
//{
//	"HostTransRequest": {
//		"Length": "9383",
//		"HostRequest": {
//			"messageType": "0100",
//			"formFactorId": "TS1",
//			"payload": "STX313244'50323838303830303031353836353230323031363131301B4E6653494E316C3136" + ETX""
//		     }
//           "AdditionalInfo": {
//              "ThreadId": "264"
//           }

//        }
//    }
#endregion Comment

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Inner wrapper of the incoming request. Only HostRequest is forwarded to the host; Length is
    /// carried in the JSON but never sent.
    /// </summary>
    public class HostTransRequest
    {
        public HostApiBase.HostRequest HostRequest { get; set; }
        public string Length { get; set; }
    }

    public class HostTransJsonRequest : MessageBase
    {
        public HostTransRequest HostTransRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// Works on a freshly deserialized copy of strRequest, not on this instance's properties.
        /// The worker thread writes strHostResponse and hostException, and this thread reads them
        /// only after the join returns or gives up.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strHostResponse = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessHostTransRequest: Received host request from PED");
                HostTransJsonRequest objRequest = JsonConvert.DeserializeObject<HostTransJsonRequest>(strRequest);
                DateTime requestReceivedTime = DateTime.Now;

                // The request is serialized inside the worker thread; a failure there is passed
                // back to the catch below.
                Exception hostException = null;
                // The host call receives the timeout in milliseconds, while the join below waits
                // in seconds. An AUTH_TIME_OUT of 30 gives 30000 ms here and a 32 second wait.
                ThreadStart threadDelegate = new ThreadStart(delegate { try { strHostResponse = HostCommunicationManager.ProcessRequest(JsonHelper.SerializeJson(objRequest.HostTransRequest.HostRequest,false,false), requestReceivedTime, AesdkConfig.AUTH_TIME_OUT * 1000, intThreadId, "01"); } catch (Exception threadEx) { hostException = threadEx; } });
                Thread newThread = new Thread(threadDelegate);
                newThread.Start();

                //wait for timeout for 2more seconds than that of TLE's
                if (!newThread.Join(TimeSpan.FromSeconds(AesdkConfig.AUTH_TIME_OUT + 2)))
                {
                    newThread.Abort();
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "DoGaldeNoCommunication thread aborted");
                }
                // The abort at timeout raises ThreadAbortException inside the worker, and the
                // delegate may record it. That exception is excluded, so a timeout goes on to
                // BuildHostTransResponse with whatever response was set. Any other worker failure
                // is rethrown into the catch below and becomes a NAK.
                if (hostException != null && !(hostException is ThreadAbortException))
                {
                    throw hostException;
                }

                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received transaction response from host");
                strHostResponse = BuildHostTransResponse(intThreadId, strHostResponse);
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "End of ProcessHostTransRequest");

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessHostTransRequest: " + ex.Message);
                // Negative acknowledgement returned for any exception in this method. It carries
                // no detail of the error, which goes only to the log.
                strHostResponse = "{\"NAK\":{}}";
            }
            return strHostResponse;
        }

        public string BuildHostTransResponse(int intThreadId, string strHostResponse)
        {
            try
            {
                if (string.IsNullOrEmpty(strHostResponse)) strHostResponse = "02\u001c" + string.Empty;

                string[] objHostResponseArray = strHostResponse.Split('\u001c');
                // Split always yields at least one element, so only the status test decides the
                // branch.
                if (objHostResponseArray.Length > 0 && objHostResponseArray[0] != "00")
                {
                    HostTransJsonResponse objHostTransJsonResponse = new HostTransJsonResponse();
                    objHostTransJsonResponse.HostTransResponse = new HostTransResponse();
                    objHostTransJsonResponse.HostTransResponse.HostResponse = new HostApiBase.HostResponse();
                    objHostTransJsonResponse.HostTransResponse.HostCommStatusCode = objHostResponseArray[0];
                    objHostTransJsonResponse.HostTransResponse.HttpStatusCode = objHostResponseArray[1];
                    strHostResponse = JsonHelper.SerializeJson(objHostTransJsonResponse,false,false);
                }
                else
                {
                    HostApiBase.HostResponse objHostResponse = HostApiBase.ParseHostResponse(objHostResponseArray[1]);

                    HostTransJsonResponse objHostTransJsonResponse = new HostTransJsonResponse();
                    objHostTransJsonResponse.HostTransResponse = new HostTransResponse();
                    objHostTransJsonResponse.HostTransResponse.HostResponse = objHostResponse;
                    objHostTransJsonResponse.HostTransResponse.HostCommStatusCode = objHostResponseArray[0];
                    objHostTransJsonResponse.HostTransResponse.HttpStatusCode = string.Empty;

                    strHostResponse = JsonHelper.SerializeJson(objHostTransJsonResponse,false,false);
                }
                return strHostResponse;
            }
            catch (Exception ex)
            {
                // An input with no separator, such as "00", makes the index 1 access throw. The
                // catch then returns the input unchanged rather than a JSON envelope.
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "[BuildHostTransResponse] Exception : " + ex.Message);
                return strHostResponse;
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }

    public class HostTransResponse
    {
        public HostApiBase.HostResponse HostResponse { get; set; }
        public string HostCommStatusCode { get; set; }
        public string HttpStatusCode { get; set; }
    }

    /// <summary>
    /// Outer reply envelope; the builder never sets AdditionalInfo.
    /// </summary>
    public class HostTransJsonResponse
    {
        public HostTransResponse HostTransResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
