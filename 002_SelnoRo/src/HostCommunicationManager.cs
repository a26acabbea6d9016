/*
 * Sends requests to a host service by HTTP POST over a primary and a secondary endpoint, racing
 * the two connections and failing over between them. Every result is a two-digit status, the 0x1C
 * separator and an optional body: 00 carries the host body, 01 means no request was delivered, 02
 * means the request was posted but no answer came, and 03 is any other error. ProcessRequest
 * starts GetHostResponse on a thread and starts GetSecondaryHostResponse once the primary has
 * missed primaryMinConnectTime; the two sides coordinate only through the static YES/NO strings
 * and abort flags. A failover counter, URL swapping, an IP switch and an hourly reachability timer
 * change which URLs BuildHostUrlFromType hands out to later requests. The static constructor sets
 * the TLS protocol and loads the URLs before any of this runs.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using ServiceManager.UtilityManager;
using ServiceManager.SecurityManager;
using static ServiceManager.UtilityManager.GlobalVar;
using TransactionManager.TransactionHandler;
using TransactionManager.MessageBuilder;
using TransactionManager.DbManager;
using ServiceManager.ResponseHandler;
using log4net;

namespace SelnoRo
{
    public static class HostCommunicationManager
    {
        /// <summary>
        /// Main logger; it receives every log type except OFFLINEBATCHUPLOAD, which WriteLog and
        /// WriteErrorLog send to the SNFAPP logger below.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Used only by WriteLog and WriteErrorLog, and only when the type is OFFLINEBATCHUPLOAD.
        /// </summary>
        static readonly ILog snflog = LogManager.GetLogger("SNFAPP");
        static readonly ILog reglog = LogManager.GetLogger("REGFILEAPPENDER");


        /// <summary>
        /// Counts failover outcomes across calls. ProcessRequest adds one for each 00 answer taken
        /// from the secondary and for each 02 from the primary, and clears it when a result
        /// involved no failover. Once it exceeds 2, ProcessRequest swaps primary and secondary URLs
        /// through SwitchUrls and the count starts again from 0.
        /// </summary>
        public static int failoverCounter;
        /// <summary>
        /// True once SwitchToIP has rewritten the URLs to IP addresses. While it is set,
        /// ProcessRequest skips the IP switch and SwitchUrls does not restart the connectivity
        /// timer. This class sets it back to false only when IP resolution fails.
        /// </summary>
        public static bool IsConnectedUsingIp;
        /// <summary>
        /// Base URLs that BuildHostUrlFromType reads. LoadUrls fills them, SwitchUrls and
        /// CheckHostConnectivity swap pairs of them, and SwitchToIP rewrites them with resolved
        /// addresses.
        /// </summary>
        public static string primaryTransURL;
        public static string secondaryTransURL;
        public static string primaryFormFactorURL;
        public static string secondaryFormFactorURL;
        /// <summary>
        /// Connection states written by the connect threads of GetHostResponse and
        /// GetSecondaryHostResponse. Each is empty while pending, YES once the request stream
        /// opened or the post itself failed, and NO when connecting failed. ProcessRequest clears
        /// both at the start of every call and polls them.
        /// </summary>
        public static string primaryConnected;
        public static string SecondaryConnected;
        /// <summary>
        /// Set by ProcessRequest after it launches the secondary thread, so the race loop starts
        /// the secondary at most once per call.
        /// </summary>
        public static bool SecondaryConThreadStarted;
        /// <summary>
        /// Race decision flags. Each branch that ends ProcessRequest's first loop assigns both of
        /// them. A connect thread running in waiting mode spins until either flag is true, then
        /// closes its stream without posting if its own flag is set. ProcessRequest's second loop
        /// also ignores a result from a side whose flag is true.
        /// </summary>
        public static bool primaryAborted;
        public static bool secondaryAborted;
        /// <summary>
        /// Window in milliseconds, measured from the caller's request time, in which the primary
        /// may connect alone. With the default 3000, a primary still unconnected at the first poll
        /// after 3000 ms gets a parallel secondary attempt.
        /// </summary>
        public static int primaryMinConnectTime;
        /// <summary>
        /// Timer that StartHostConnectivityChecker runs every hour after SwitchUrls, to watch for
        /// the configured primary to come back. SwitchUrls and SwitchToIP stop it.
        /// </summary>
        static System.Timers.Timer tmrHostConnectivityChecker = new System.Timers.Timer();



        /// <summary>
        /// Runs once, before the first use of the class, so the TLS setting and the URL loading are
        /// in place before any request. AESDK_CONFIG is read at that point.
        /// </summary>
        static HostCommunicationManager()
        {
            failoverCounter = 0;
            IsConnectedUsingIp = false;
            primaryTransURL = String.Empty;
            secondaryTransURL = String.Empty;
            primaryFormFactorURL = String.Empty;
            secondaryFormFactorURL = String.Empty;
            primaryConnected = String.Empty;
            SecondaryConnected = String.Empty;
            SecondaryConThreadStarted = false;
            primaryAborted = false;
            secondaryAborted = false;
            primaryMinConnectTime = 3000;
            // ServicePointManager.SecurityProtocol is process-wide, so this choice applies to
            // every HttpWebRequest the process creates afterwards, not only to this class.
            SetTLSVersion();
            LoadUrls();
        }



        #region // Communcation Methods

        /// <summary>
        /// Set TLS version for rest client communcation.
        /// </summary>
        private static void SetTLSVersion()
        {
            //Set to use all TLS versions to handle request
            switch (AESDK_CONFIG.HOSTCOMMUNICATIONMODE)
            {
                // HOSTCOMMUNICATIONMODE 2, 3 and 4 each pin a single TLS version. Any other value,
                // including the 6 that ProcessPedKeyExchange checks for, falls to the default,
                // which allows all three.
                case 2:
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls; //192
                    log.Info(gThreadNo(1) + "Supported security protocal type: 192");
                    break;
                case 3:
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11; //768
                    log.Info(gThreadNo(1) + "Supported security protocal type: 768");
                    break;
                case 4:
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; //3072
                    log.Info(gThreadNo(1) + "Supported security protocal type: 3072");
                    break;
                default:
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12; //3840
                    log.Info(gThreadNo(1) + "Supported security protocal type: Default");
                    break;
            }
        }

        /// <summary>
        /// Load primary and secondary URL's for all types.
        /// </summary>
        public static void LoadUrls()
        {
            // Fetches both modes of both service types. Calling this again overwrites any swap
            // made by SwitchUrls or any rewrite made by SwitchToIP.
            primaryTransURL = AesdkHostMethods.GetHostURL(UrlType.TRANSACTION_SERVICE, UrlMode.PRIMARY);
            secondaryTransURL = AesdkHostMethods.GetHostURL(UrlType.TRANSACTION_SERVICE, UrlMode.SECONDARY);
            primaryFormFactorURL = AesdkHostMethods.GetHostURL(UrlType.FORMFACTOR_SERVICE, UrlMode.PRIMARY);
            secondaryFormFactorURL = AesdkHostMethods.GetHostURL(UrlType.FORMFACTOR_SERVICE, UrlMode.SECONDARY);

        }

        /// <summary>
        /// Process request with both primary and secondary URL.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="requestTime"></param>
        /// <param name="timeoutInMS"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static string ProcessRequest(string request, DateTime requestTime, int timeoutInMS, int threadId, string loggerType)
        {
            // Filled by the primary and secondary worker threads through the lambdas below. The
            // polling loops read them, so an empty value means that side has not produced a result
            // yet.
            string priresponseToReturn = String.Empty;
            string secresponseToreturn = String.Empty;
            string urlToConnect = String.Empty;
            // Set when the outcome involved the secondary or both sides failed. It keeps a success
            // from clearing failoverCounter, and together with a 01 result it triggers the
            // both-down handling.
            bool isFailoverProcessed = false;
            int origtimer = 0;
            try
            {
                // Clears the shared race state left by the previous call. The worker threads and
                // both loops below depend on starting from empty strings and false flags.
                primaryConnected = String.Empty;
                SecondaryConnected = String.Empty;
                SecondaryConThreadStarted = false;
                primaryAborted = false;
                secondaryAborted = false;

                // origtimer keeps the caller's full budget as the deadline for the second loop.
                // The working budget is one second shorter, so 30000 becomes 29000.
                origtimer = timeoutInMS;

                timeoutInMS = timeoutInMS - 1000;

                var tempwaittime = 100d;

                // Three quarters of the reduced budget, computed in double because 75/100d is
                // 0.75. It is the latest elapsed time at which a failed primary may still be
                // retried on the secondary; a 29000 ms budget gives 21750 ms.
                int timeToconnectBeforePost = Convert.ToInt32((timeoutInMS) * Convert.ToDouble(75 / tempwaittime));

                double pctg = Convert.ToDouble(AESDK_CONFIG.CONNECT_TIMEOUT_IN_PERCENT) / 100;

                // Connect deadline for the race. With CONNECT_TIMEOUT_IN_PERCENT at 20 and a 29000
                // ms budget it is 5800 ms; past it, the loop stops waiting for a side to be
                // chosen.
                var timeToconnect = Convert.ToInt32(timeoutInMS * pctg);

                // loggerType doubles as the method id that selects the endpoint in
                // BuildHostUrlFromType.
                urlToConnect = BuildHostUrlFromType(loggerType, UrlMode.PRIMARY);

                WriteLog($"Trying to connect primary server: {urlToConnect}", threadId, loggerType);
                // The primary runs on a background thread so this loop can watch its connection
                // state and start the secondary in parallel. Its result reaches
                // priresponseToReturn through the closure.
                System.Threading.ThreadStart primarythreadref = new System.Threading.ThreadStart(() =>
                {
                    // Passing true makes the primary connect but hold its post until this method
                    // sets one of the abort flags.
                    priresponseToReturn = GetHostResponse(request, urlToConnect, timeoutInMS, requestTime, threadId, loggerType, true);
                });

                System.Threading.Thread thread = new System.Threading.Thread(primarythreadref);
                thread.IsBackground = true;
                thread.Start();
                // Race loop that polls every 50 ms. The branches are checked in order, so an
                // earlier match wins. A quick primary connect or a quick primary failure ends the
                // race, and a late primary starts the secondary once. A secondary connect wins
                // over an unconnected primary, and two deadline branches end the wait.
                while (true)
                {
                    DateTime currenttime = DateTime.Now;
                    TimeSpan totalConTime = currenttime.Subtract(requestTime);

                    // The primary connected within the window, so it posts; secondaryAborted makes
                    // sure no secondary result is used.
                    if (primaryConnected == "YES" && totalConTime.TotalMilliseconds <= primaryMinConnectTime)
                    {
                        WriteLog($"primary connection successful, skipping secondary connection.", threadId, loggerType);
                        secondaryAborted = true;
                        primaryAborted = false;
                        break;
                    }
                    else if (primaryConnected == "NO" && totalConTime.TotalMilliseconds <= primaryMinConnectTime && !string.IsNullOrEmpty(priresponseToReturn))
                    {
                        // A fast primary failure that already wrote its result ends the race
                        // without starting a secondary. That result, normally 01, is then
                        // considered for the synchronous retry on the secondary after the second
                        // loop.
                        WriteLog($"primary connection failed.", threadId, loggerType);
                        secondaryAborted = true;
                        primaryAborted = false;
                        break;
                    }
                    else if (primaryConnected == "YES" && totalConTime.TotalMilliseconds >= primaryMinConnectTime && string.IsNullOrEmpty(secresponseToreturn))
                    {
                        // Reached when the primary connected only after the window and the
                        // secondary has no result yet. The primary is told to close without
                        // posting, the secondary side is kept, and the outcome counts as failover.
                        WriteLog($"Response received from secondary server.", threadId, loggerType);
                        secondaryAborted = false;
                        primaryAborted = true;
                        isFailoverProcessed = true;
                        break;
                    }
                    else if (totalConTime.TotalMilliseconds > primaryMinConnectTime && (primaryConnected == "NO" || String.IsNullOrEmpty(primaryConnected)) && !SecondaryConThreadStarted)
                    {
                        // Starts the secondary once the window has passed and the primary has not
                        // connected. Its budget is what remains of the reduced timeout, for
                        // example 29000 - 3050 = 25950 ms. In this waiting mode
                        // GetSecondaryHostResponse replaces its own connect timeout with 6000 ms.
                        string secUrlToConnect = BuildHostUrlFromType(loggerType, UrlMode.SECONDARY);
                        WriteLog($"Trying to connect secondary server: {secUrlToConnect}", threadId, loggerType);

                        System.Threading.ThreadStart secondarythreadref = new System.Threading.ThreadStart(() =>
                        {
                            secresponseToreturn = GetSecondaryHostResponse(request, secUrlToConnect, Convert.ToInt32(timeoutInMS - totalConTime.TotalMilliseconds), DateTime.Now, threadId, loggerType, true);
                        });

                        System.Threading.Thread secthread = new System.Threading.Thread(secondarythreadref);
                        secthread.IsBackground = true;
                        secthread.Start();
                        SecondaryConThreadStarted = true;
                    }
                    else if (SecondaryConnected == "YES" && (primaryConnected == "NO" || String.IsNullOrEmpty(primaryConnected)))
                    {
                        // The secondary connected while the primary failed or is still pending.
                        // The primary is told to close without posting, and the secondary posts.
                        WriteLog($"Secondary connection successful, stopping primary connection.", threadId, loggerType);
                        primaryAborted = true;
                        secondaryAborted = false;
                        isFailoverProcessed = true;
                        break;
                    }
                    else if (primaryConnected == "YES" && SecondaryConnected == "YES")
                    {
                        WriteLog($"Both connection successful, using primary connection to post.", threadId, loggerType);
                        primaryAborted = false;
                        secondaryAborted = true;
                        break;
                    }
                    else if (totalConTime.TotalMilliseconds > timeToconnect && primaryConnected == "NO" && SecondaryConnected == "NO")
                    {
                        // Past the connect deadline with both sides reporting NO. Neither side is
                        // aborted, so the second loop takes whichever error result is present,
                        // checking the primary first.
                        WriteLog($"Both connection down.", threadId, loggerType);
                        primaryAborted = false;
                        secondaryAborted = false;
                        isFailoverProcessed = true;
                        break;
                    }
                    else if (totalConTime.TotalMilliseconds > timeToconnect && !primaryAborted && !secondaryAborted)
                    {
                        // Catch-all deadline: once timeToconnect has passed and no side has been
                        // chosen, racing stops and the second loop waits for any result until
                        // origtimer.
                        WriteLog($"Both URL's Connection TimedOut", threadId, loggerType);
                        primaryAborted = false;
                        secondaryAborted = false;
                        isFailoverProcessed = true;
                        break;
                    }
                    Thread.Sleep(50);
                }

                string responseToReturn = String.Empty;


                if (primaryAborted && secondaryAborted)
                {
                    responseToReturn = "01\u001C";
                    return responseToReturn;
                }

                // Collects the answer. The primary's result wins if it is present and the primary
                // is not aborted; otherwise the secondary's result is used. If neither arrives
                // before origtimer, measured from requestTime, responseToReturn stays empty.
                while (true)
                {
                    DateTime currenttime = DateTime.Now;
                    TimeSpan totalConTime = currenttime.Subtract(requestTime);

                    if (!String.IsNullOrEmpty(priresponseToReturn) && !primaryAborted)
                    {
                        responseToReturn = priresponseToReturn;
                        break;
                    }
                    else if (!String.IsNullOrEmpty(secresponseToreturn) && !secondaryAborted)
                    {
                        responseToReturn = secresponseToreturn;
                        // Each successful answer taken from the secondary adds one toward the swap
                        // threshold.
                        if (responseToReturn.StartsWith("00\u001C"))
                            failoverCounter++;
                        WriteLog($"ProcessRequest > 00 | ResponseToReturn starts with 00 >> FailoverCounter Value : {failoverCounter}", threadId, loggerType);
                        break;
                    }

                    else if (totalConTime.TotalMilliseconds > origtimer)
                    {
                        break;
                    }
                    Thread.Sleep(10);
                }

                DateTime endTime1 = DateTime.Now;
                TimeSpan timespan1 = endTime1.Subtract(requestTime);

                // Synchronous retry on the secondary. It runs only when all of these hold: the
                // result means the primary was not reached (failover code 1 from the body, or a 01
                // prefix); less than three quarters of the budget is used; the result is not 02;
                // and the race chose the primary side. Example: a 01 at 4000 ms against the 21750
                // ms limit retries with 29000 - 4000 = 25000 ms left.
                if ((AesdkHostMethods.GetFailoverCodeFromResponse(responseToReturn, threadId, loggerType) == 1
                    || responseToReturn.StartsWith("01\u001C"))
                    && timespan1.TotalMilliseconds < timeToconnectBeforePost
                    && !responseToReturn.StartsWith("02\u001C")
                    && secondaryAborted)
                {
                    urlToConnect = BuildHostUrlFromType(loggerType, UrlMode.SECONDARY);
                    WriteLog($"Primary server not reachable({timespan1.TotalMilliseconds}), Retrying on secondary server: {urlToConnect}", threadId, loggerType);
                    // A 512 response code with currency code 124 skips the secondary attempt.
                    // Forcing failoverCounter to 3 makes the check further down swap the URLs on
                    // this same call, because the kept response does not start with 00.
                    if (responseToReturn.Contains("responseCode\":\"512\"")  && AESDK_CONFIG.CURRENCY_CODE == 124)
                    {
                        WriteLog($"Skip trying on secondary server for Canadian currency.", threadId, loggerType);
                        failoverCounter = 3;
                    }
                    else
                    {
                        isFailoverProcessed = true;
                        // Passing false makes the secondary post as soon as it connects, using its
                        // percentage-based connect timeout.
                        responseToReturn = GetSecondaryHostResponse(request, urlToConnect, timeoutInMS - Convert.ToInt32(timespan1.TotalMilliseconds), DateTime.Now, threadId, loggerType, false);
                    }

                    if (responseToReturn.StartsWith("00\u001C"))
                        failoverCounter++;
                    WriteLog($"ProcessRequest > 01 | ResponseToReturn starts with 00 >> FailoverCounter Value : {failoverCounter}", threadId, loggerType);
                }
                else if (responseToReturn.StartsWith("02\u001C") && String.IsNullOrEmpty(secresponseToreturn))
                {
                    // The primary posted but got no answer, and no secondary result exists. This
                    // counts toward the swap, and no retry is made.
                    failoverCounter++;
                    WriteLog($"ProcessRequest > ResponseToReturn starts with 02 >> FailoverCounter Value : {failoverCounter}", threadId, loggerType);
                }
                else
                {
                    // A result that involved no failover clears the counter, so only consecutive
                    // failover outcomes add up to a swap.
                    if(!isFailoverProcessed)
                        failoverCounter = 0;
                    gstrLastConnectionTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");
                }

                // Both endpoints are unreachable. The first time this happens while the URLs are
                // still host names, the counter is cleared and the URLs are rewritten to IP
                // addresses, so the swap check below does not also fire on this call. The 300 ms
                // pause runs in every such case.
                if (isFailoverProcessed && responseToReturn.StartsWith("01\u001C"))
                {
                    WriteLog($"Both Primary and Secondary server are down.", threadId, loggerType);
                    if (!IsConnectedUsingIp)
                    {
                        failoverCounter = 0;
                        WriteLog($"ProcessRequest > Both Primary and Secondary server are down >> FailoverCounter Value set to : {failoverCounter}", threadId, loggerType);
                        SwitchToIP(threadId, loggerType);
                    }

                    if (AESDK_CONFIG.SMALLOW)
                    {
                        // The alert runs on a task that is never awaited, so it does not delay the
                        // response.
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                    Thread.Sleep(300);
                }

                // Failover count passed 2. The counter restarts and SwitchUrls runs on a
                // background task; this response is returned without waiting for the swap, and
                // later calls see the swapped URLs.
                if (failoverCounter > 2)
                {
                    WriteLog($"ProcessRequest > swap primary URL with secondary URL >> FailoverCounter Value Before set to zero is : {failoverCounter}", threadId, loggerType);
                    failoverCounter = 0;
                    WriteLog($"ProcessRequest > swap primary URL with secondary URL >> FailoverCounter Value set to : {failoverCounter}", threadId, loggerType);

                    Task.Run(() => SwitchUrls(threadId, loggerType));
                }

                return responseToReturn;
            }
            catch (Exception ex)
            {
                // Any unexpected exception becomes a 03 result with an empty body.
                WriteErrorLog("Exception occured in ProcessRequest: " + ex.Message, threadId, loggerType);
                priresponseToReturn = "03\u001C" + String.Empty;
                return priresponseToReturn;
            }
        }

        /// <summary>
        /// Process PED key exchange request.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="requestReceivedTime"></param>
        /// <param name="timeoutInMS"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static string ProcessPedKeyExchange(CCTREQUESTDATA request, DateTime requestReceivedTime, int timeoutInMS, int threadId)
        {
            var errmessage = string.Empty;
            var HostResponse = string.Empty;
            var obj_AesdkHostManager = new ClTIDSetup();
            var obj_DbHandler = new DbHandler();
            var finaldevicenamewithcstno = string.Empty;

            try
            {
                // txndetails must hold an STX...ETX frame around a hex payload. If either marker
                // is missing, IndexOf returns -1 and Substring throws; the catch then returns
                // HostResponse still empty.
                var txndetails = request.TXNDETAILS.Trim();
                // The terminal id is the text between the formFactorId key and the txnDateTime key
                // in the raw details. It is stored on the parsed host response further down.
                var termid = GlobalVar.Between(request.TXNDETAILS, "formFactorId\":\"", "\",\"txnDateTime");
                var datetime = request.DATETIME;

                #region Key exchange

                var enc = request.ENCFLAG;
                // With encryption flag 02, only the payload between the markers is decrypted, with
                // a key built from the request's DATETIME. The frame is rebuilt around the clear
                // payload before the common hex step below.
                if (enc == "02")
                {
                    //Encryption flag for this request is 02
                    var startPart = txndetails.Substring(0, txndetails.IndexOf("STX"));
                    //actual end part
                    var endPart = txndetails.Substring(txndetails.IndexOf("ETX"));
                    var decryptedtext = GlobalVar.Between(txndetails, "STX", "ETX");
                    var AESKey = "AP" + datetime + "AP" + datetime;

                    txndetails = startPart + "STX" + UtilsMethods.AESDecryptedText(decryptedtext, AESKey) + endPart;
                }

                // From here, encrypted and clear requests share the same frame handling, and the
                // payload between STX and ETX is hex text.
                var stxPart = txndetails.Substring(0, txndetails.IndexOf("STX"));
                //actual end part
                var etxPart = txndetails.Substring(txndetails.IndexOf("ETX"));

                var finaltext = GlobalVar.Between(txndetails, "STX", "ETX");
                // H-Code Decoding 
                finaltext = UtilsMethods.HexToString(finaltext);
                // Encoding part (after H-Code decoding)
                finaltext = finaltext.Replace("\"3.24\":\"\"", "\"3.24\":\"" + AesdkHostMethods.GetHostName(AESDK_CONFIG.SERVICE_URL) + "\"");
                // Fills the empty 3.24 to 3.27 fields with the host names and resolved addresses
                // of the primary and secondary service URLs. Only the exact empty pattern is
                // replaced, so a field that already has a value is left alone.
                finaltext = finaltext.Replace("\"3.25\":\"\"", "\"3.25\":\"" + AesdkHostMethods.GetHostName(AESDK_CONFIG.SEC_SERVICE_URL) + "\"");
                finaltext = finaltext.Replace("\"3.26\":\"\"", "\"3.26\":\"" + GetIPAddressFromURL(AESDK_CONFIG.SERVICE_URL) + "\"");
                finaltext = finaltext.Replace("\"3.27\":\"\"", "\"3.27\":\"" + GetIPAddressFromURL(AESDK_CONFIG.SEC_SERVICE_URL) + "\"");

                //reassamble the data after encoding (hview)
                var querystring = stxPart + "STX" + UtilsMethods.StringToHex(finaltext) + etxPart;

                // Mode 6 skips ProcessRequest and its failover race. It hands both URLs to the
                // host service object with a fixed 60000 ms timeout instead of timeoutInMS.
                if(AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    var clGetHostResponse = new ClGaldeNoHostService();
                    var prRequest = new CommDataLayer
                    {
                        Request_Type = ClConstants.TransactionTypeCode.Transaction,
                        Primary_URL = AESDK_CONFIG.SERVICE_URL,
                        Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL,
                        Request = JsonConvert.DeserializeObject<HostRequest>(querystring, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }),
                        Thread_Id = GlobalVar.gintClientNo.ToString(),
                        TimeOut = "60000"
                    };

                    var prResponseData = new CommDataLayer();
                    // Makes up to three attempts and stops at the first ServerStatusCode 00. After
                    // three failures, prResponseData holds the last attempt's result.
                    for(int keyExcCount = 0; keyExcCount < 3; keyExcCount++)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Key Exchange Tries : " + (keyExcCount + 1));
                        prResponseData = clGetHostResponse.GetHostResponse(prRequest);
                        if(prResponseData.ServerStatusCode == "00")
                        {
                            break;
                        }
                    }

                    // The result is judged by whether a response object exists. It is rewrapped in
                    // the same 00/03 prefix format that ProcessRequest returns, so the split below
                    // handles both paths.
                    if(prResponseData.Response != null)
                    {
                        HostResponse = JsonConvert.SerializeObject(prResponseData.Response, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        HostResponse = "00\u001C" + HostResponse;
                    } else 
                    {
                        HostResponse = "03\u001C\u001C";
                    }
                    
                }
                else
                {
                    // Method id 06 is not a form-factor id in BuildHostUrlFromType, so the request
                    // goes to the transaction URLs, and its logging goes to the main logger.
                    HostResponse = ProcessRequest(querystring, requestReceivedTime, timeoutInMS, threadId, "06");
                }

                // Splits on the separator: the first part is the two-digit status, and the second
                // is the host body, or empty when there is none, as for a bare 01.
                var HostResponseSplit = HostResponse.Split('\u001C');
                var HostResponseSplitSecond = HostResponseSplit.Length > 1 ? HostResponseSplit[1] : "";

                // Only a 00 reply updates the stored details. The update runs in the background,
                // and the prefixed reply is returned in every case.
                if(HostResponseSplit[0] == "00")
                {
                    var obj_ServiceManager = new ServiceManager.ClServiceManager();
                    var obj_JSON_PARAMS = new JSONPARAMS();

                    obj_JSON_PARAMS = obj_ServiceManager.ParseJsonResponse(HostResponseSplitSecond);
                    obj_JSON_PARAMS.TERMINAL_ID = termid;

                    Task.Run(() => AesdkHostMethods.UpdateBELTETRADetails(obj_JSON_PARAMS, threadId, "06"));

                }
                #endregion

            }
            catch (Exception ex)
            {
                // On any failure, the method returns HostResponse as it stood, which is empty if
                // the exception came before a host reply.
                WriteErrorLog("[Process_KeyExchange] Exception : " + ex.Message, threadId, "06");
                errmessage = "03\u001C";
            }

            return HostResponse;
        }

        /// <summary>
        /// Accepts a server certificate whose chain is valid even if its name does not match the requested host (IP based URLs).
        /// </summary>
        private static bool AcceptCertificateNameMismatch(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None || sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch;
        }

        /// <summary>
        /// process request using primary url, used when sending request with merchant credentials.
        /// </summary>
        /// <param name="requestToPost"></param>
        /// <param name="urlToConnect"></param>
        /// <param name="totalTimeoutInMs"></param>
        /// <param name="requestTime"></param>
        /// <param name="threadId"></param>
        /// <param name="loggerType"></param>
        /// <returns></returns>
        private static string GetHostResponse(string requestToPost, string urlToConnect, int totalTimeoutInMs, DateTime requestTime, int threadId, string loggerType, bool waitForSecConStatus)
        {
            // HTTP status code text, filled only for protocol errors. Every other error result
            // ends with it empty, for example 01 followed by the separator alone.
            string errorCode = String.Empty;
            string responseToReturn = String.Empty;

            KoreanResRegNumGenerator obj_KrResRegGenerator = new KoreanResRegNumGenerator();
            WebResponse response = null;
            // Start of this attempt, used for the delayed-response alert. requestTime instead is
            // the caller's reference point for the response timeout.
            DateTime hostRequestTime = DateTime.Now;
            try
            {
                double pctg = Convert.ToDouble(AESDK_CONFIG.CONNECT_TIMEOUT_IN_PERCENT) / 100;

                // Join deadline for the connect thread below. For a 29000 ms budget at 20 percent,
                // the thread gets 5800 ms to open the request stream and post.
                var timeToconnect = Convert.ToInt32(totalTimeoutInMs * pctg);

                WriteLog($"Connect Timeout:{timeToconnect}", threadId, loggerType);

                #region Process Host Request

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urlToConnect);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.UserAgent = "Java/1.7.0_51";
                request.ContentLength = requestToPost.Length;
                request.Proxy = null;
                request.KeepAlive = false;
                // Timeout first bounds the GetRequestStream call and is lowered to the remaining
                // budget before GetResponse. ReadWriteTimeout bounds each stream read or write at
                // 3000 ms.
                request.Timeout = totalTimeoutInMs;
                request.ReadWriteTimeout = 3000;

                if (AESDK_CONFIG.BYPASS_CERTIFICATE || (GlobalVar.IsSecurityCertificateBypass && Regex.Match(urlToConnect, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success))
                {
                    request.ServerCertificateValidationCallback = AcceptCertificateNameMismatch;
                    WriteLog($"Processing request with BypassCertificatePolicy.", threadId, loggerType);
                }

                WriteLog($"Connecting to destination url.", threadId, loggerType);

                // Set by the connect thread after the stream opens and just before the body is
                // written. It separates a failure before posting (01) from one after (02), in the
                // thread's catch blocks and in the timeout path alike.
                bool isRequestSent = false;
                // Opening the request stream is the connection step. It runs on its own thread so
                // a stalled connect can be cut off after timeToconnect.
                ThreadStart startPost = (delegate
                {
                    try
                    {
                        using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream(), Encoding.Default))
                        {
                            // Marks the primary as connected for ProcessRequest's race loop before
                            // anything is written.
                            primaryConnected = "YES";
                            // In race mode the body is held until ProcessRequest picks a side.
                            // This loop has no deadline of its own; it ends when an abort flag is
                            // set or when the join timeout below aborts the thread.
                            if (waitForSecConStatus)
                            {
                                while (true)
                                {
                                    if (secondaryAborted || primaryAborted)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(10);
                                }

                                // The body is posted only if the primary was chosen; otherwise the
                                // stream is closed with no body.
                                if (!primaryAborted)
                                {
                                    WriteLog($"primary connection successful, posting request.", threadId, loggerType);
                                    isRequestSent = true;
                                    streamWriter.Write(requestToPost);
                                    streamWriter.Close();
                                }
                                else
                                {
                                    streamWriter.Close();
                                }
                            }
                            else
                            {
                                WriteLog($"primary connection successful, posting request.", threadId, loggerType);
                                isRequestSent = true;
                                streamWriter.Write(requestToPost);
                                streamWriter.Close();
                            }
                        }
                    }
                    catch (WebException wex)
                    {
                        if (wex.Status == WebExceptionStatus.SecureChannelFailure || wex.Status == WebExceptionStatus.TrustFailure)
                        {
                            if (Regex.Match(urlToConnect, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                            {
                                GlobalVar.IsSecurityCertificateBypass = true;
                                WriteErrorLog($"Setting up the ByPassCertificate Flag : True ", threadId, loggerType);
                            }

                            WriteErrorLog("[GetHostResponse] WebException in Connect thread : " + wex.Message, threadId, loggerType);
                            if (isRequestSent)
                            {
                                WriteErrorLog("WebException occured while request post", threadId, loggerType);
                                responseToReturn = "02\u001C";
                                primaryConnected = "YES";
                            }
                            else
                            {
                                WriteErrorLog("WebException occured while connection", threadId, loggerType);
                                responseToReturn = "01\u001C";
                                primaryConnected = "NO";
                            }
                        }
                        else
                        {
                            WriteErrorLog("[GetHostResponse] WebException in Connect thread : " + wex.Message, threadId, loggerType);
                            // A failure after posting keeps the primary marked YES, so the race
                            // loop's NO-based branches do not treat it as unreachable. A failure
                            // before posting marks it NO.
                            if (isRequestSent)
                            {
                                WriteErrorLog("WebException occured while request post", threadId, loggerType);
                                responseToReturn = "02\u001C";
                                primaryConnected = "YES";
                            }
                            else
                            {
                                WriteErrorLog("WebException occured while connection", threadId, loggerType);
                                responseToReturn = "01\u001C";
                                primaryConnected = "NO";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteErrorLog("[GetHostResponse] Exception in Connect thread : " + ex.Message, threadId, loggerType);

                        // Non-web exceptions set the result code but leave primaryConnected
                        // unchanged, so the race loop sees only the result text.
                        if (isRequestSent)
                        {
                            WriteErrorLog("Exception occured while request post", threadId, loggerType);
                            responseToReturn = "02\u001C";
                        }
                        else
                        {
                            WriteErrorLog("Exception occured while connection", threadId, loggerType);
                            responseToReturn = "01\u001C";
                        }
                    }
                });

                Thread thread = new Thread(startPost);
                thread.Start();

                // Join waits only for the connect-and-post step. If that step overruns
                // timeToconnect, the code is chosen by isRequestSent and the thread is aborted: a
                // post in progress becomes 02, and a pending connect becomes 01.
                if (!thread.Join(TimeSpan.FromMilliseconds(timeToconnect)))
                {
                    try
                    {
                        if (isRequestSent)
                        {
                            WriteErrorLog("timed out occured while request post, aborting thread.", threadId, loggerType);
                            responseToReturn = "02\u001C";
                        }
                        else
                        {
                            WriteErrorLog("Connection timed out, aborting connection thread.", threadId, loggerType);
                            responseToReturn = "01\u001C";
                        }
                        thread.Abort();
                        WriteErrorLog("Thread abort complete.", threadId, loggerType);
                    }
                    catch (Exception ex)
                    {
                        // If aborting fails, the result code is assigned again by the same
                        // isRequestSent rule.
                        WriteErrorLog("Exception occured while aborting thread:" + ex.Message, threadId, loggerType);
                        if (isRequestSent)
                        {
                            WriteErrorLog("timed out occured while request post, aborting thread.", threadId, loggerType);
                            responseToReturn = "02\u001C";
                        }
                        else
                        {
                            responseToReturn = "01\u001C";
                        }
                    }
                }

                // A code set by this point means the connect or post step did not finish normally,
                // so no response is read. When ProcessRequest has aborted the primary, the code is
                // replaced by an empty string, so the second loop there keeps waiting for the
                // secondary.
                if (!String.IsNullOrEmpty(responseToReturn))
                {
                    WriteLog("Request post status :" + isRequestSent, threadId, loggerType);
                    return primaryAborted ? String.Empty : responseToReturn;
                }

                WriteLog("Request Posted, waiting for response.", threadId, loggerType);

                // The response timeout is what is left of the caller's budget, measured from
                // requestTime. A 29000 ms budget with 2500 ms already spent leaves 26500 ms.
                var tsSinceRequestReceived = DateTime.Now.Subtract(requestTime);

                try
                {
                    request.Timeout = Convert.ToInt32((totalTimeoutInMs - tsSinceRequestReceived.TotalMilliseconds));
                    WriteLog("Response timeout:" + Convert.ToInt32((totalTimeoutInMs - tsSinceRequestReceived.TotalMilliseconds)), threadId, loggerType);
                    response = request.GetResponse();
                    gstrLastConnectionTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");

                    WriteLog("Response received, Reading responsestream.", threadId, loggerType);
                    // With alerts enabled, a response slower than TRANSACTION_DELAY_TIME seconds,
                    // counted from hostRequestTime, raises a delay alert (for example 12.4 s
                    // against 10); a faster one resolves it. Every response also resolves the
                    // communication-failure and offline-mode alerts.
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        var ts = (System.DateTime.Now - hostRequestTime);
                        var delaytmsec = Convert.ToInt32(AESDK_CONFIG.TRANSACTION_DELAY_TIME);
                        if (ts.TotalSeconds > delaytmsec)
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateDelayedTransResponseTimeAlert", AESDK_CONFIG.TERMINAL_ID, ts.TotalSeconds.ToString()));
                        }
                        else
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("ResolveDelayedTransResponseTimeAlert", AESDK_CONFIG.TERMINAL_ID));
                        }

                        Task.Run(() => SmHostAlertManager.CreateSmAlert("ResolveHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("ResolveOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                }
                catch (WebException ex)
                {
                    // The request was already posted, so a timeout or a dropped connection while
                    // waiting is reported as 02. Other web errors are rethrown to the outer catch,
                    // which classifies them by HTTP status.
                    if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectionClosed
                            || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        responseToReturn = "02\u001C";
                        WriteErrorLog("[GetHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                        if (AESDK_CONFIG.SMALLOW)
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostResponseTimeoutAlert", AESDK_CONFIG.TERMINAL_ID));
                        }

                        return responseToReturn;
                    }
                    throw;
                }

                Stream dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                responseToReturn = reader.ReadToEnd();
                // Bodies flagged with encryptionFlag 00 are kept out of the log; all others are
                // logged in full.
                if (responseToReturn.Contains("\"encryptionFlag\":\"00\""))
                {
                    WriteLog("[GetHostResponse] Response received from host with encryption flag 00.", threadId, loggerType);
                }
                else
                {
                    WriteLog("[GetHostResponse] Response received from host : " + responseToReturn, threadId, loggerType);
                }
                obj_KrResRegGenerator = null;
                // On success, the host body is returned unchanged behind the 00 prefix.
                return "00\u001C" + responseToReturn;
                #endregion
            }
            catch (WebException ex)
            {
                // Maps HTTP error replies: 401, 403, 404, 410 and 503 count as an unreachable host
                // (01, which lets ProcessRequest retry on the secondary); 408 and 504 count as a
                // post without answer (02); anything else is 03. Each result carries the numeric
                // status, for example 01, the separator, and 404.
                if (ex.Status == WebExceptionStatus.ProtocolError && ex.Response != null)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)ex.Response;

                    errorCode = ((int)httpResponse.StatusCode).ToString();

                    if (httpResponse.StatusCode == HttpStatusCode.NotFound || httpResponse.StatusCode == HttpStatusCode.Forbidden || httpResponse.StatusCode == HttpStatusCode.Gone
                        || httpResponse.StatusCode == HttpStatusCode.ServiceUnavailable || httpResponse.StatusCode == HttpStatusCode.Unauthorized || 
                        ex.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        responseToReturn = $"01\u001C{errorCode}";
                        WriteErrorLog("[GetHostResponse] Exception in Host communication[Communication Error] : " + ex.Message, threadId, loggerType);

                        if (AESDK_CONFIG.SMALLOW)
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                        }
                        return responseToReturn;
                    }
                    else if (httpResponse.StatusCode == HttpStatusCode.RequestTimeout || httpResponse.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        responseToReturn = $"02\u001C{errorCode}";
                        WriteErrorLog("[GetHostResponse] Exception in Host communication[Timeout] : " + ex.Message, threadId, loggerType);
                        return responseToReturn;
                    }
                    else
                    {
                        responseToReturn = $"03\u001C{errorCode}";
                        WriteErrorLog("[GetHostResponse] Exception in Host communication[WebException] : " + ex.Message, threadId, loggerType);
                        return responseToReturn;
                    }
                }
                else if (ex.Status == WebExceptionStatus.SecureChannelFailure || ex.Status == WebExceptionStatus.TrustFailure)
                {
                    if (Regex.Match(urlToConnect, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                    {
                        GlobalVar.IsSecurityCertificateBypass = true;
                        WriteErrorLog($"Setting up the ByPassCertificate Flag : True ", threadId, loggerType);
                    }

                    responseToReturn = $"01\u001C{errorCode}";
                    WriteErrorLog("[GetHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                    return responseToReturn;
                }
                else if (ex.Status == WebExceptionStatus.Timeout)
                {
                    // A transport timeout without an HTTP reply is 02 with an empty code.
                    responseToReturn = $"02\u001C{errorCode}";
                    WriteErrorLog("[GetHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                    return responseToReturn;
                }
                else if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.ConnectionClosed ||
                    ex.Status == WebExceptionStatus.ProtocolError || ex.Status == WebExceptionStatus.SendFailure || ex.Status == WebExceptionStatus.ServerProtocolViolation ||
                    ex.Status == WebExceptionStatus.KeepAliveFailure || string.IsNullOrEmpty(Convert.ToString(ex.Response)))
                {
                    // Connection-level failures are 01. Convert.ToString of a null Response gives
                    // an empty string, so any other status without a response object also lands
                    // here, leaving the final 03 for errors that came with a response.
                    responseToReturn = $"01\u001C{errorCode}";
                    WriteErrorLog("[GetHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                    return responseToReturn;
                }
                responseToReturn = $"03\u001C{errorCode}";
                WriteErrorLog("[GetHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                return responseToReturn;
            }
            catch (Exception ex)
            {
                // Any other exception, including one while reading the response stream, is 03.
                responseToReturn = $"03\u001C{errorCode}";
                WriteErrorLog("[GetHostResponse] Exception in Host communication[Exception] : " + ex.Message, threadId, loggerType);
                return responseToReturn;
            }
            finally
            {
                // Clearing the object here.
                obj_KrResRegGenerator = null;
            }
        }

        /// <summary>
        /// process request using secondary url, used when sending request with merchant credentials.
        /// </summary>
        /// <param name="requestToPost"></param>
        /// <param name="urlToConnect"></param>
        /// <param name="totalTimeoutInMs"></param>
        /// <param name="requestTime"></param>
        /// <param name="threadId"></param>
        /// <param name="loggerType"></param>
        /// <returns></returns>
        private static string GetSecondaryHostResponse(string requestToPost, string urlToConnect, int totalTimeoutInMs, DateTime requestTime, int threadId, string loggerType, bool waitForPrimaryConStatus)
        {
            string errorCode = String.Empty;
            string responseToReturn = String.Empty;

            KoreanResRegNumGenerator obj_KrResRegGenerator = new KoreanResRegNumGenerator();
            WebResponse response = null;
            DateTime hostRequestTime = DateTime.Now;
            try
            {
                double pctg = Convert.ToDouble(AESDK_CONFIG.CONNECT_TIMEOUT_IN_PERCENT) / 100;

                var timeToconnect = Convert.ToInt32(totalTimeoutInMs * pctg);
                // In race mode the connect deadline is a fixed 6000 ms instead of the configured
                // percentage, whatever budget is passed in.
                if (waitForPrimaryConStatus)
                    timeToconnect = 6000;

                WriteLog($"[GetSecondaryHostResponse] Connect Timeout:{timeToconnect}", threadId, loggerType);

                #region Process Host Request

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urlToConnect);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.UserAgent = "Java/1.7.0_51";
                request.ContentLength = requestToPost.Length;
                request.Proxy = null;
                request.KeepAlive = false;
                request.Timeout = totalTimeoutInMs;
                request.ReadWriteTimeout = 3000;

                if (AESDK_CONFIG.BYPASS_CERTIFICATE || (GlobalVar.IsSecurityCertificateBypass && Regex.Match(urlToConnect, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success))
                {
                    request.ServerCertificateValidationCallback = AcceptCertificateNameMismatch;
                    WriteLog($"[GetSecondaryHostResponse] Processing request with BypassCertificatePolicy.", threadId, loggerType);
                }

                WriteLog($"[GetSecondaryHostResponse] Connecting to destination url.", threadId, loggerType);

                bool isRequestSent = false;
                ThreadStart startPost = (delegate
                {
                    try
                    {
                        using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream(), Encoding.Default))
                        {
                            // Marks the secondary connected for ProcessRequest, whose
                            // secondary-connect branch then aborts an unconnected primary.
                            SecondaryConnected = "YES";
                            // Mirrors the primary's hold: the body is written only if
                            // ProcessRequest did not abort the secondary.
                            if (waitForPrimaryConStatus)
                            {
                                while (true)
                                {
                                    if (primaryAborted || secondaryAborted)
                                    {
                                        break;
                                    }
                                    Thread.Sleep(10);
                                }
                                if (!secondaryAborted)
                                {
                                    WriteLog($"Secondary connection successful, posting request.", threadId, loggerType);
                                    isRequestSent = true;
                                    streamWriter.Write(requestToPost);
                                    streamWriter.Close();
                                }
                                else
                                {
                                    streamWriter.Close();
                                }
                            }
                            else
                            {
                                WriteLog($"Secondary connection successful, posting request.", threadId, loggerType);
                                isRequestSent = true;
                                streamWriter.Write(requestToPost);
                                streamWriter.Close();
                            }
                        }
                    }
                    catch (WebException wex)
                    {
                        if (wex.Status == WebExceptionStatus.SecureChannelFailure || wex.Status == WebExceptionStatus.TrustFailure)
                        {
                            if (Regex.Match(urlToConnect, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                            {
                                GlobalVar.IsSecurityCertificateBypass = true;
                                WriteErrorLog($"[GetSecondaryHostResponse] Setting up the ByPassCertificate Flag : True ", threadId, loggerType);
                            }

                            WriteErrorLog("[GetSecondaryHostResponse] WebException in Connect thread : " + wex.Message, threadId, loggerType);
                            if (isRequestSent)
                            {
                                WriteErrorLog("[GetSecondaryHostResponse] WebException occured while request post", threadId, loggerType);
                                responseToReturn = "02\u001C";
                                SecondaryConnected = "YES";
                            }
                            else
                            {
                                WriteErrorLog("[GetSecondaryHostResponse] WebException occured while connection", threadId, loggerType);
                                responseToReturn = "01\u001C";
                                SecondaryConnected = "NO";
                            }
                        }
                        else
                        {
                            WriteErrorLog("[GetSecondaryHostResponse] WebException in Connect thread : " + wex.Message, threadId, loggerType);
                            if (isRequestSent)
                            {
                                WriteErrorLog("[GetSecondaryHostResponse] WebException occured while request post", threadId, loggerType);
                                responseToReturn = "02\u001C";
                                SecondaryConnected = "YES";
                            }
                            else
                            {
                                WriteErrorLog("[GetSecondaryHostResponse] WebException occured while connection", threadId, loggerType);
                                responseToReturn = "01\u001C";
                                SecondaryConnected = "NO";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteErrorLog("[GetSecondaryHostResponse] Exception in Connect thread : " + ex.Message, threadId, loggerType);
                        if (isRequestSent)
                        {
                            WriteErrorLog("[GetSecondaryHostResponse] Exception occured while request post", threadId, loggerType);
                            responseToReturn = "02\u001C";
                        }
                        else
                        {
                            WriteErrorLog("[GetSecondaryHostResponse] Exception occured while connection", threadId, loggerType);
                            responseToReturn = "01\u001C";
                        }
                    }
                });

                Thread thread = new Thread(startPost);
                thread.Start();

                if (!thread.Join(TimeSpan.FromMilliseconds(timeToconnect)))
                {
                    try
                    {
                        if (isRequestSent)
                        {
                            WriteErrorLog("[GetSecondaryHostResponse] timed out occured while request post, aborting thread.", threadId, loggerType);
                            responseToReturn = "02\u001C";
                        }
                        else
                        {
                            WriteErrorLog("[GetSecondaryHostResponse] Connection timed out, aborting connection thread.", threadId, loggerType);
                            responseToReturn = "01\u001C";
                        }
                        thread.Abort();
                        WriteErrorLog("[GetSecondaryHostResponse] Thread abort complete.", threadId, loggerType);
                    }
                    catch (Exception ex)
                    {
                        WriteErrorLog("[GetSecondaryHostResponse] Exception occured while aborting thread:" + ex.Message, threadId, loggerType);
                        if (isRequestSent)
                        {
                            WriteErrorLog("[GetSecondaryHostResponse] timed out occured while request post, aborting thread.", threadId, loggerType);
                            responseToReturn = "02\u001C";
                        }
                        else
                        {
                            responseToReturn = "01\u001C";
                        }
                    }
                }

                // Unlike the primary path, an error code is returned even when the secondary was
                // aborted; ProcessRequest's second loop skips it because secondaryAborted is set.
                if (!String.IsNullOrEmpty(responseToReturn))
                {
                    WriteLog("[GetSecondaryHostResponse] Request post status :" + isRequestSent, threadId, loggerType);
                    return responseToReturn;
                }

                WriteLog("[GetSecondaryHostResponse] Request Posted, waiting for response.", threadId, loggerType);

                // requestTime here is the moment the secondary was started, so the response
                // timeout is measured from that start against the budget ProcessRequest computed
                // for it.
                var tsSinceRequestReceived = DateTime.Now.Subtract(requestTime);

                try
                {
                    request.Timeout = Convert.ToInt32((totalTimeoutInMs - tsSinceRequestReceived.TotalMilliseconds));
                    WriteLog("Response timeout:" + Convert.ToInt32((totalTimeoutInMs - tsSinceRequestReceived.TotalMilliseconds)), threadId, loggerType);
                    response = request.GetResponse();
                    gstrLastConnectionTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");

                    WriteLog("[GetSecondaryHostResponse] Response received, Reading responsestream.", threadId, loggerType);

                    if (AESDK_CONFIG.SMALLOW)
                    {
                        var ts = (System.DateTime.Now - hostRequestTime);
                        var delaytmsec = Convert.ToInt32(AESDK_CONFIG.TRANSACTION_DELAY_TIME);                        
                        if (ts.TotalSeconds > delaytmsec)
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateDelayedTransResponseTimeAlert", AESDK_CONFIG.TERMINAL_ID, ts.TotalSeconds.ToString()));
                        }
                        else
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("ResolveDelayedTransResponseTimeAlert", AESDK_CONFIG.TERMINAL_ID));
                        }

                        Task.Run(() => SmHostAlertManager.CreateSmAlert("ResolveHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("ResolveOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                }
                catch (WebException ex)
                {
                    // As on the primary path, the request was already posted, so waiting failures
                    // are 02 and other web errors go to the outer classification.
                    if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectionClosed
                            || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        responseToReturn = "02\u001C";
                        WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                        if (AESDK_CONFIG.SMALLOW)
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostResponseTimeoutAlert", AESDK_CONFIG.TERMINAL_ID));
                        }
                        return responseToReturn;
                    }
                    throw;
                }

                Stream dataStream = response.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                responseToReturn = reader.ReadToEnd();

                if (responseToReturn.Contains("\"encryptionFlag\":\"00\""))
                {
                    WriteLog("[GetSecondaryHostResponse] Response received from host with encryption flag 00.", threadId, loggerType);
                }
                else
                {
                    WriteLog("[GetSecondaryHostResponse] Response received from host : " + responseToReturn, threadId, loggerType);
                }
                obj_KrResRegGenerator = null;
                responseToReturn = "00\u001C" + responseToReturn;
                return responseToReturn;
                #endregion
            }
            catch (WebException ex)
            {
                // Same HTTP-status mapping as the primary path. In the synchronous retry, this
                // result becomes ProcessRequest's final answer.
                if (ex.Status == WebExceptionStatus.ProtocolError && ex.Response != null)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)ex.Response;

                    errorCode = ((int)httpResponse.StatusCode).ToString();

                    if (httpResponse.StatusCode == HttpStatusCode.NotFound || httpResponse.StatusCode == HttpStatusCode.Forbidden || httpResponse.StatusCode == HttpStatusCode.Gone
                        || httpResponse.StatusCode == HttpStatusCode.ServiceUnavailable || httpResponse.StatusCode == HttpStatusCode.Unauthorized ||
                        ex.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        responseToReturn = $"01\u001C{errorCode}";
                        WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[Communication Error] : " + ex.Message, threadId, loggerType);
                        if (AESDK_CONFIG.SMALLOW)
                        {
                            Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                        }
                        return responseToReturn;
                    }
                    else if (httpResponse.StatusCode == HttpStatusCode.RequestTimeout || httpResponse.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        responseToReturn = $"02\u001C{errorCode}";
                        WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[Timeout] : " + ex.Message, threadId, loggerType);
                        return responseToReturn;
                    }
                    else
                    {
                        responseToReturn = $"03\u001C{errorCode}";
                        WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[WebException] : " + ex.Message, threadId, loggerType);
                        return responseToReturn;
                    }
                }
                else if (ex.Status == WebExceptionStatus.SecureChannelFailure || ex.Status == WebExceptionStatus.TrustFailure)
                {
                    if (Regex.Match(urlToConnect, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                    {
                        GlobalVar.IsSecurityCertificateBypass = true;
                        WriteErrorLog($"[GetSecondaryHostResponse] Setting up the ByPassCertificate Flag : True ", threadId, loggerType);
                    }

                    responseToReturn = $"01\u001C{errorCode}";
                    WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                    return responseToReturn;
                }
                else if (ex.Status == WebExceptionStatus.Timeout)
                {
                    responseToReturn = $"02\u001C{errorCode}";
                    WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                    return responseToReturn;
                }
                else if (ex.Status == WebExceptionStatus.ConnectFailure || ex.Status == WebExceptionStatus.NameResolutionFailure || ex.Status == WebExceptionStatus.ConnectionClosed ||
                    ex.Status == WebExceptionStatus.ProtocolError || ex.Status == WebExceptionStatus.SendFailure || ex.Status == WebExceptionStatus.ServerProtocolViolation ||
                    ex.Status == WebExceptionStatus.KeepAliveFailure || String.IsNullOrEmpty(Convert.ToString(ex.Response)))
                {
                    responseToReturn = $"01\u001C{errorCode}";
                    WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        Task.Run(() => SmHostAlertManager.CreateSmAlert("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID));
                    }
                    return responseToReturn;

                }
                responseToReturn = $"03\u001C{errorCode}";
                WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication[" + ex.Status + "] : " + ex.Message, threadId, loggerType);
                return responseToReturn;
            }
            catch (Exception ex)
            {
                responseToReturn = $"03\u001C{errorCode}";
                WriteErrorLog("[GetSecondaryHostResponse] Exception in Host communication : " + ex.Message, threadId, loggerType);
                return responseToReturn;
            }
            finally
            {
                // Clearing the object here.
                obj_KrResRegGenerator = null;
            }
        }

        /// <summary>
        /// Replace primary and secondary URL's.
        /// </summary>
        /// <param name="threadId"></param>
        /// <param name="loggerType"></param>
        public static void SwitchUrls(int threadId, string loggerType)
        {
            // Swaps both pairs so later BuildHostUrlFromType calls reach the former secondary
            // first. Running it twice restores the original order.
            var tempTransURL = primaryTransURL;
            var tempFormFactorURL = primaryFormFactorURL;
            primaryTransURL = secondaryTransURL;
            secondaryTransURL = tempTransURL;
            primaryFormFactorURL = secondaryFormFactorURL;
            secondaryFormFactorURL = tempFormFactorURL;

            WriteLog($"Maximum Failover retries reached on Primary server, making secondary server as primary authorization server.", threadId, loggerType);
            // The timer is stopped here and, unless the URLs are IP addresses, restarted on a
            // background thread through StartHostConnectivityChecker.
            tmrHostConnectivityChecker.Stop();

            if (!IsConnectedUsingIp)
            {
                System.Threading.ThreadStart startpingchecker = new System.Threading.ThreadStart(() => StartHostConnectivityChecker(threadId));

                System.Threading.Thread thread = new System.Threading.Thread(startpingchecker);
                thread.IsBackground = true;
                thread.Start();
            }


        }

        /// <summary>
        /// Switch urls to IP address.
        /// </summary>
        /// <param name="threadId"></param>
        /// <param name="loggerType"></param>
        public static void SwitchToIP(int threadId, string loggerType)
        {
            // Set before resolving and cleared again if either address is missing, so either all
            // four fields switch or none do.
            IsConnectedUsingIp = true;

            // The addresses come from the configured primary and secondary service URLs, not from
            // the current URL fields.
            string hostIpAddress = GetDomainIPAddress(AESDK_CONFIG.SERVICE_URL);
            string secondaryHostIpAddress = GetDomainIPAddress(AESDK_CONFIG.SEC_SERVICE_URL);

            if (String.IsNullOrEmpty(hostIpAddress) || String.IsNullOrEmpty(secondaryHostIpAddress))
            {
                IsConnectedUsingIp = false;
                WriteLog($"IP not resolved yet, skipping IP switchover.", threadId, loggerType);
            }
            else
            {
                // Both fields of each mode are rewritten with the address resolved for that mode.
                primaryTransURL = generateNewIPHostUrl(primaryTransURL, hostIpAddress);
                secondaryTransURL = generateNewIPHostUrl(secondaryTransURL, secondaryHostIpAddress);
                primaryFormFactorURL = generateNewIPHostUrl(primaryFormFactorURL, hostIpAddress);
                secondaryFormFactorURL = generateNewIPHostUrl(secondaryFormFactorURL, secondaryHostIpAddress);

                WriteLog($"Unable to connect Both server using url, switching to IP.", threadId, loggerType);
                tmrHostConnectivityChecker.Stop();
                WriteLog($"{"Host connectivity check timer stopped."}", threadId, loggerType);
            }
        }

        /// <summary>
        /// A TCP connect to port 443 that completes within timeoutSeconds counts as alive; a
        /// timeout, a refusal or any exception returns false.
        /// </summary>
        public static bool IsDomainAlive(string domain, int timeoutSeconds)
        {
            log.Info($"{gThreadNo(1)}In IsDomainAlive - Checking domain for connection: {domain}");
            try
            {
                using (var client = new System.Net.Sockets.TcpClient())
                {
                    var asyncResult = client.BeginConnect(domain, 443, null, null);
                    var connected = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeoutSeconds));
                    if (!connected)
                        return false;

                    // EndConnect throws if the connect completed with an error, and the catch
                    // turns that into false.
                    client.EndConnect(asyncResult);
                    return true;
                }
            }
            catch(Exception ex)
            {
                log.Error($"{gThreadNo(1)}Error in IsDomainAlive: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns YES or NO from a port-443 check of the first DNS address of the URL's host. A
        /// failed DNS lookup throws and yields NO, and all logging goes through the main logger
        /// with client 1.
        /// </summary>
        public static string CheckDnsServer(string strHostURL, int intClientNo)
        {
            var responseToReturn = String.Empty;
            var isDomainAlive = false;
            try
            {
                var hostURLs = Regex.Split(strHostURL.ToLower().Replace("https://", string.Empty).Replace("http://", string.Empty), @"/");
                var timeReqSent = DateTime.Now;

                // Only the first resolved address is tried. GetHostAddresses also accepts an IP
                // literal and returns it without a lookup.
                string domain = Dns.GetHostAddresses(hostURLs[0])[0].ToString();

                if (!string.IsNullOrEmpty(domain))
                {
                    var thread = new Thread(() =>
                    {
                        isDomainAlive = IsDomainAlive(domain, 3);
                    });
                    thread.Start();

                    // If the join times out, isDomainAlive keeps its initial false and the result
                    // is NO.
                    if (!thread.Join(TimeSpan.FromSeconds(3)))
                    {
                        thread.Abort();
                        log.Info($"{gThreadNo(1)}CheckDnsServer - Host not reachable, IsDomainAlive timed out");
                    }
                }
                
                var timespent = (DateTime.Now - timeReqSent);
                if (!isDomainAlive)
                {
                    responseToReturn = "NO";
                    log.Info($"{gThreadNo(1)}CheckDnsServer - Host not reachable,Time : {timespent.TotalMilliseconds}");
                }
                else
                {
                    responseToReturn = "YES";
                    log.Info($"{gThreadNo(1)}CheckDnsServer - Host Connected Successfully,Time : {timespent.TotalMilliseconds}");
                }
            }
            catch(Exception ex)
            {
                responseToReturn = "NO";
                log.Error($"{gThreadNo(1)}Error in CheckDnsServer: " + ex.Message);
            }
            return responseToReturn;
        }

        /// <summary>
        /// Runs the same reachability check as the other overload. On failure it looks up an
        /// address through GetDomainIPAddress and, if one is found, returns YES with newUrl
        /// rewritten to that address; in every other case newUrl stays the original url.
        /// </summary>
        public static string CheckDnsServer(string url, out string newUrl, int threadId)
        {
            WriteLog("Host Url => " + url, threadId, "");
            string responseToReturn = string.Empty;
            newUrl = url;
            var domain = String.Empty;
            try
            {
                var pingState = false;

                var timeReqSent = System.DateTime.Now;

                try
                {
                    var hostURLs = Regex.Split(url.ToLower().Replace("https://", "").Replace("http://", ""), @"/");

                    domain = Dns.GetHostAddresses(hostURLs[0])[0].ToString();

                    // The clock restarts after DNS resolution, so the logged time covers only the
                    // connect check.
                    timeReqSent = System.DateTime.Now;
                    if (!string.IsNullOrEmpty(domain))
                    {
                        var thread = new Thread(() =>
                        {
                            pingState = IsDomainAlive(domain, 3);
                        });
                        thread.Start();

                        if (!thread.Join(TimeSpan.FromSeconds(3)))
                        {
                            thread.Abort();
                            WriteErrorLog($" Host not reachable, IsDomainAlive timed out.", threadId, "");
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Errors in resolution or checking are only logged. They leave pingState
                    // false, so the address fallback below still runs.
                    WriteErrorLog("[CheckDNSServer] Exception : " + ex.Message, threadId, "");
                }

                var timespent = (System.DateTime.Now - timeReqSent);
                if (!pingState)
                {
                    responseToReturn = "NO";
                    domain = GetDomainIPAddress(url);

                    if (!string.IsNullOrEmpty(domain))
                    {
                        newUrl = generateNewIPHostUrl(url, domain);
                        WriteErrorLog("New Host URL (cached IP) => " + newUrl, threadId, "");
                        responseToReturn = "YES";
                    }
                    else
                    {
                        WriteLog("Cached IP not found for URL", threadId, "");
                    }
                }
                else
                {
                    responseToReturn = "YES";
                    WriteLog($"Host connected successfully, Time : " + timespent.TotalMilliseconds, threadId, "");
                }

            }
            catch (Exception ex)
            {
                responseToReturn = "NO";
                WriteErrorLog($"[CheckDNSServer] Exception => " + ex.Message, threadId, "");
            }

            return responseToReturn;
        }

        /// <summary>
        /// Start host connectability checker.
        /// </summary>
        /// <param name="threadId"></param>
        private static void StartHostConnectivityChecker(int threadId)
        {
            try
            {
                // Fires CheckHostConnectivity every 3600000 ms, which is one hour, once started.
                tmrHostConnectivityChecker.Elapsed += new System.Timers.ElapsedEventHandler(CheckHostConnectivity);
                tmrHostConnectivityChecker.Interval = 3600000;
                tmrHostConnectivityChecker.Enabled = true;
                tmrHostConnectivityChecker.Start();

                log.Info($"{gThreadNo(1)}HostConnectivityChecker Timer started");
            }
            catch (Exception ex)
            {
                log.Error($"{gThreadNo(1)}Error in DoGaldeNoCommunication ==>" + ex.Message);
            }
        }

        /// <summary>
        /// When the configured service URL answers, the transaction pair is swapped back if the
        /// primary field no longer holds that URL. The form-factor pair and the timer are left as
        /// they are.
        /// </summary>
        private static void CheckHostConnectivity(object sender, ElapsedEventArgs e)
        {
            try
            {
                string hostURL = AESDK_CONFIG.SERVICE_URL;
                if (CheckDnsServer(hostURL, 1) == "YES")
                {
                    if (hostURL != primaryTransURL)
                    {
                        log.Info($"{gThreadNo(1)}Primary server is up now, reset primary service url from secondary URL to Primary URL");

                        //Swap urls
                        var tempTransURL = primaryTransURL;
                        primaryTransURL = secondaryTransURL;
                        secondaryTransURL = tempTransURL;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error($"{gThreadNo(1)}Error in CheckHostConnectivity: " + ex.Message);
            }
        }

        #endregion


        /// <summary>
        /// Build the host url for the given method type and url mode.
        /// </summary>
        /// <param name="methodId"></param>
        /// <param name="urlMode"></param>
        public static string BuildHostUrlFromType(string methodId, UrlMode urlMode)
        {
            string host_url = string.Empty;
            try
            {
                string _url;
                // Method ids 02, 03, 04, 05, 07 and 15 append a fixed endpoint to the form-factor
                // base. Every other id, including 01, 06 and the logger names, uses the
                // transaction base as is. Example: 03 in PRIMARY mode gives primaryFormFactorURL
                // followed by /getDummyTemplateParameters.
                switch (methodId)
                {
                    case "02":
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryFormFactorURL + "/registerFormfactor" : secondaryFormFactorURL + "/registerFormfactor";
                        break;
                    case "03":
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryFormFactorURL + "/getDummyTemplateParameters" : secondaryFormFactorURL + "/getDummyTemplateParameters";
                        break;
                    case "04":
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryFormFactorURL + "/getLiveTemplateParameters" : secondaryFormFactorURL + "/getLiveTemplateParameters";
                        break;
                    case "05":
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryFormFactorURL + "/confirmUpgradeEventStatus" : secondaryFormFactorURL + "/confirmUpgradeEventStatus";
                        break;
                    case "07":
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryFormFactorURL + "/getAutoDownloadDetails" : secondaryFormFactorURL + "/getAutoDownloadDetails";
                        break;
                    case "15":
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryFormFactorURL + "/deRegisterDevice" : secondaryFormFactorURL + "/deRegisterDevice";
                        break;
                    default:
                        _url = (urlMode == UrlMode.PRIMARY) ? primaryTransURL : secondaryTransURL;
                        break;
                }
                host_url = _url;
                return host_url;
            }
            catch (Exception ex)
            {
                log.Error($"[BuildHostUrlFromReq] Exception : {ex.Message}");
                return host_url;
            }
        }

        /// <summary>
        /// Routes by the logger type that ProcessRequest receives. OFFLINEBATCHUPLOAD goes to the
        /// SNFAPP logger, BUILDMANAGER is dropped, and every other type, including an empty string,
        /// goes to the main logger with the client prefix from gThreadNo.
        /// </summary>
        public static void WriteLog(string msg, int clientNo, string type)
        {
            switch (type)
            {
                case "06":
                    log.Info(gThreadNo(clientNo) + msg);
                    break;
                case "01":
                    log.Info(gThreadNo(clientNo) + msg);
                    break;
                case "OFFLINEBATCHUPLOAD":
                    snflog.Info(gThreadNo(clientNo) + msg);
                    break;
                case "BUILDMANAGER":
                    break;
                default:
                    log.Info(gThreadNo(clientNo) + msg);
                    break;
            }
        }

        /// <summary>
        /// Error-level counterpart of WriteLog with the same routing, so BUILDMANAGER errors are
        /// dropped as well.
        /// </summary>
        public static void WriteErrorLog(string msg, int clientNo, string type)
        {
            switch (type)
            {
                case "06":
                    log.Error(gThreadNo(clientNo) + msg);
                    break;
                case "01":
                    log.Error(gThreadNo(clientNo) + msg);
                    break;
                case "OFFLINEBATCHUPLOAD":
                    snflog.Error(gThreadNo(clientNo) + msg);
                    break;
                case "BUILDMANAGER":
                    break;
                default:
                    log.Error(gThreadNo(clientNo) + msg);
                    break;
            }
        }
    }
}
