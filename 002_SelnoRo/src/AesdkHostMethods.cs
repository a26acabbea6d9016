/*
 * Static helpers that build host service URLs, check whether a host accepts connections on port
 * 443, turn host responses into a failover code, store terminal setup details and route log lines
 * to a logger chosen by a type code. CheckDnsServer resolves a URL's host to an address, then runs
 * IsDomainAlive on a separate thread bounded by a three-second join, and reports "YES" or "NO".
 * GetFailoverCodeFromResponse splits a response on character 28 and maps listed status codes to 1
 * and every other value to 0. Every method except WriteLog and WriteErrorLog catches exceptions
 * and returns a default value instead of throwing. The logger fields are static, so all callers
 * share them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Text.RegularExpressions;
using ServiceManager;
using ServiceManager.UtilityManager;
using ServiceManager.ResponseHandler;
using TransactionManager.DbManager;
using log4net;
using Newtonsoft.Json;

namespace SelnoRo
{
    /// <summary>
    /// Holds no instance state; the only state is the static loggers, so every method can be called
    /// from any thread without setup.
    /// </summary>
    public static class AesdkHostMethods
    {
        /// <summary>
        /// Default logger named after this class; receives every log type except
        /// "OFFLINEBATCHUPLOAD" and "BUILDMANAGER".
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Logger used only when the log type is "OFFLINEBATCHUPLOAD".
        /// </summary>
        private static readonly ILog snflog = LogManager.GetLogger("SNFAPP");
        private static readonly ILog smlog = LogManager.GetLogger("SMFILEAPPENDER");
        private static readonly ILog reglog = LogManager.GetLogger("REGFILEAPPENDER");

        public static string GetHostURL(ServiceManager.UtilityManager.UrlType urlType, ServiceManager.UtilityManager.UrlMode urlMode, string strCustomUrl = null)
        {
            string hostURL = string.Empty;
            try
            {
                string freqURL = string.Empty;
                string secURL = string.Empty;

                if (!string.IsNullOrEmpty(strCustomUrl))
                {
                    // A custom URL replaces both configured addresses, so the mode no longer
                    // changes which base is used.
                    freqURL = secURL = strCustomUrl;
                }
                else
                {
                    freqURL = AESDK_CONFIG.SERVICE_URL;
                    secURL = AESDK_CONFIG.SEC_SERVICE_URL;
                }

                string ssiURL = "/galdeno/api/galdenoServices/transactionService";
                // GlobalVar is queried on every call, even when the BELTETRA path is not used.
                string beltetraURL = "/galdeno/api/" +  GlobalVar.GetFormFactor_URLDetails();

                Uri myUri = null;
                if (urlMode == ServiceManager.UtilityManager.UrlMode.FREQ)
                {
                    myUri = new Uri(freqURL);
                    // Authority includes the port only when it differs from the scheme's default,
                    // and any path or query in the configured URL is dropped.
                    hostURL = myUri.Scheme + "://" + myUri.Authority;
                }
                else if (urlMode == ServiceManager.UtilityManager.UrlMode.SECONDARY)
                {
                    myUri = new Uri(secURL);
                    hostURL = myUri.Scheme + "://" + myUri.Authority;
                }

                // A URL type other than SSI or BELTETRA leaves the bare scheme and authority.
                if (urlType == ServiceManager.UtilityManager.UrlType.SSI)
                {
                    hostURL += ssiURL;
                }
                else if (urlType == ServiceManager.UtilityManager.UrlType.BELTETRA)
                {
                    hostURL += beltetraURL;
                }
            }
            catch (Exception)
            {
            }

            return hostURL;
        }

        /// <summary>
        /// UriBuilder accepts text without a scheme, so "example.com/a" yields host "example.com".
        /// On a parse failure the error is logged under the global client number and an empty
        /// string is returned.
        /// </summary>
        public static string GetHostName(string uri)
        {
            string hostName = string.Empty;
            try
            {
                UriBuilder ub = new UriBuilder(uri);
                hostName = ub.Host;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetHostName] Exception : " + ex.Message);
            }
            return hostName;
        }

        /// <summary>
        /// Check whether a connection to the domain can be opened on port 443 within the timeout.
        /// A simple heartbeat to determine if domain is alive or dead.
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="timeoutSeconds"></param>
        /// <returns>true - It can reach the domain, false - Cannot reach the domain.</returns>
        public static bool IsDomainAlive(string domain, int timeoutSeconds, int threadId, string loggerType)
        {
            // Callers pass an IP address string here, so BeginConnect does no further name lookup.
            WriteLog("In IsDomainAlive - Checking domain for connection: " + domain, threadId, loggerType);

            try
            {
                using (TcpClient tcpClient = new TcpClient())
                {
                    // Starts an asynchronous connect so the wait below can enforce the timeout,
                    // which a blocking Connect cannot do.
                    IAsyncResult asyncResult = tcpClient.BeginConnect(domain, 443, null, null);

                    //True if the IAsyncResult.AsyncWaitHandle received a signal; otherwise, false.
                    bool isTimeOut = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeoutSeconds));
                    // WaitOne returns true when the attempt finished in time, so false here means
                    // the timeout elapsed; the using block then disposes the client and its
                    // socket.
                    if (!isTimeOut)
                        return false;

                    // A finished attempt can still have failed, for example with a refused
                    // connection; EndConnect then throws, and the catch logs it and returns false.
                    tcpClient.EndConnect(asyncResult);
                    return true;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog("Error in IsDomainAlive: " + ex.Message, threadId, loggerType);
            }

            return false;
        }

        /// <summary>
        /// Returns the string "YES" only when the host name resolves and a port-443 connection to
        /// its first address succeeds within three seconds; resolution errors, timeouts and connect
        /// failures all give "NO".
        /// </summary>
        public static string CheckDnsServer(string url, int threadId, string loggerType)
        {
            String strResult = String.Empty;
            bool isDomainAlive = false;
            try
            {
                String[] Url = System.Text.RegularExpressions.Regex.Split(url.ToLower().Replace("https://", string.Empty).Replace("http://", string.Empty), "/");
                DateTime time1 = DateTime.Now;

                // Only the first resolved address is probed. An empty address list or a lookup
                // failure throws, and the catch returns "NO".
                string domain = Dns.GetHostAddresses(Url[0])[0].ToString();

                if (!string.IsNullOrEmpty(domain))
                {
                    // The lambda writes the captured local, which is read only after the Join
                    // below.
                    ThreadStart t = new ThreadStart(() => {
                        isDomainAlive = IsDomainAlive(domain, 3, threadId, loggerType);
                    });

                    Thread newThread = new Thread(t);
                    newThread.Start();
                    // The outer three-second bound matches IsDomainAlive's own three-second wait,
                    // so the join gives up even if the connect attempt has not returned. If the
                    // join times out, the thread is aborted and the result stays false unless the
                    // worker had already set it.
                    bool hasCompletedInTime = newThread.Join(TimeSpan.FromSeconds(3));
                    if (!hasCompletedInTime)
                    {
                        newThread.Abort();
                        WriteLog("CheckDnsServer - Host not reachable, IsDomainAlive timed out", threadId, loggerType);
                    }
                }

                // The elapsed time covers name resolution and the probe and is logged in
                // milliseconds.
                DateTime time2 = DateTime.Now;
                TimeSpan diff = time2 - time1;

                if (!isDomainAlive)
                {
                    strResult = "NO";
                    WriteErrorLog("CheckDnsServer - Host not reachable,Time : " + diff.TotalMilliseconds, threadId, loggerType);
                }
                else
                {
                    strResult = "YES";
                    WriteLog("CheckDnsServer - Host Connected Successfully,Time : " + diff.TotalMilliseconds, threadId, loggerType);
                }
            }
            catch (Exception ex)
            {
                strResult = "NO";
                WriteErrorLog("Error in CheckDnsServer: " + ex.Message, threadId, loggerType);
            }
            return strResult;
        }

        /// <summary>
        /// Returns 1 when the status code names a failure in the list below and 0 otherwise.
        /// Character 28 separates the fields. When the first field is "00", the second is JSON
        /// whose responseCode is the code; otherwise the second field is the code itself. Example:
        /// "00" + FS + {"responseCode":"503"} gives "503" and returns 1; "05" + FS + "404" also
        /// returns 1.
        /// </summary>
        public static int GetFailoverCodeFromResponse(string response, int threadId, string loggerType)
        {
            string sRes = string.Empty;
            try
            {
                string[] strArr = response.Split((char)28);



                if (Convert.ToString(strArr[0]) == "00")
                {
                    HostResponse oHostResponse = null;

                    // When there is no second field, an empty string is deserialized; if that
                    // produces null, sRes stays empty and the default case returns 0.
                    oHostResponse = JsonConvert.DeserializeObject<HostResponse>(strArr.Length > 1 ? strArr[1] : "");
                    if (oHostResponse != null)
                        sRes = oHostResponse.responseCode;
                }
                else
                {
                    sRes = strArr.Length > 1 ? strArr[1] : string.Empty;
                }

                // Each listed code logs its meaning and returns 1; any other value falls to the
                // default.
                switch (sRes)
                {
                    case "400":
                        WriteLog("HTTP Status Received => Bad Request.", threadId, loggerType);
                        return 1;
                    case "401":
                        WriteLog("HTTP Status Received => Unauthorized.", threadId, loggerType);
                        return 1;
                    case "402":
                        WriteLog("HTTP Status Received => Payment Required.", threadId, loggerType);
                        return 1;
                    case "403":
                        WriteLog("HTTP Status Received => Forbidden.", threadId, loggerType);
                        return 1;
                    case "404":
                        WriteLog("HTTP Status Received => Not Found.", threadId, loggerType);
                        return 1;
                    case "405":
                        WriteLog("HTTP Status Received => Method Not Allowed.", threadId, loggerType);
                        return 1;
                    case "406":
                        WriteLog("HTTP Status Received => Not Acceptable.", threadId, loggerType);
                        return 1;
                    case "407":
                        WriteLog("HTTP Status Received => Proxy Authentication Required.", threadId, loggerType);
                        return 1;
                    case "408":
                        WriteLog("HTTP Status Received => Request Timeout.", threadId, loggerType);
                        return 1;
                    case "409":
                        WriteLog("HTTP Status Received => Conflict.", threadId, loggerType);
                        return 1;
                    case "410":
                        WriteLog("HTTP Status Received => Gone.", threadId, loggerType);
                        return 1;
                    case "411":
                        WriteLog("HTTP Status Received => Length Required.", threadId, loggerType);
                        return 1;
                    case "412":
                        WriteLog("HTTP Status Received => Precondition Failed.", threadId, loggerType);
                        return 1;
                    case "413":
                        WriteLog("HTTP Status Received => Request Entity Too Large.", threadId, loggerType);
                        return 1;
                    case "414":
                        WriteLog("HTTP Status Received => Request-URI Too Long.", threadId, loggerType);
                        return 1;
                    case "415":
                        WriteLog("HTTP Status Received => Unsupported Media Type.", threadId, loggerType);
                        return 1;
                    case "416":
                        WriteLog("HTTP Status Received => Requested Range Not Satisfiable.", threadId, loggerType);
                        return 1;
                    case "417":
                        WriteLog("HTTP Status Received => Expectation Failed.", threadId, loggerType);
                        return 1;
                    case "418":
                        WriteLog("HTTP Status Received => I'm a teapot.", threadId, loggerType);
                        return 1;
                    case "421":
                        WriteLog("HTTP Status Received => Misdirected Request.", threadId, loggerType);
                        return 1;
                    case "422":
                        WriteLog("HTTP Status Received => Unprocessable Entity.", threadId, loggerType);
                        return 1;
                    case "423":
                        WriteLog("HTTP Status Received => Locked.", threadId, loggerType);
                        return 1;
                    case "424":
                        WriteLog("HTTP Status Received => Failed Dependency.", threadId, loggerType);
                        return 1;
                    case "426":
                        WriteLog("HTTP Status Received => Upgrade Required.", threadId, loggerType);
                        return 1;
                    case "428":
                        WriteLog("HTTP Status Received => Precondition Required.", threadId, loggerType);
                        return 1;
                    case "429":
                        WriteLog("HTTP Status Received => Too Many Requests.", threadId, loggerType);
                        return 1;
                    case "431":
                        WriteLog("HTTP Status Received => Request Header Fields Too Large.", threadId, loggerType);
                        return 1;
                    case "451":
                        WriteLog("HTTP Status Received => Unavailable For Legal Reasons.", threadId, loggerType);
                        return 1;
                    case "500":
                        WriteLog("HTTP Status Received => Internal Switch Error.", threadId, loggerType);
                        return 1;
                    case "501":
                        WriteLog("HTTP Status Received => Not Implemented.", threadId, loggerType);
                        return 1;
                    case "502":
                        WriteLog("HTTP Status Received => Bad Gateway.", threadId, loggerType);
                        return 1;
                    case "503":
                        WriteLog("HTTP Status Received => Service Unavailable.", threadId, loggerType);
                        return 1;
                    case "504":
                        WriteLog("HTTP Status Received => Gateway Timeout.", threadId, loggerType);
                        return 1;
                    case "505":
                        WriteLog("HTTP Status Received => HTTP Version Not Supported.", threadId, loggerType);
                        return 1;
                    case "506":
                        WriteLog("HTTP Status Received => Variant Also Negotiates.", threadId, loggerType);
                        return 1;
                    case "507":
                        WriteLog("HTTP Status Received => Insufficient Storage.", threadId, loggerType);
                        return 1;
                    case "508":
                        WriteLog("HTTP Status Received => Loop Detected.", threadId, loggerType);
                        return 1;
                    case "510":
                        WriteLog("HTTP Status Received => Not Extended.", threadId, loggerType);
                        return 1;
                    case "511":
                        WriteLog("HTTP Status Received => Network Authentication Required.", threadId, loggerType);
                        return 1;
                    // Host-specific codes that are not HTTP statuses are also treated as failures
                    // and return 1.
                    case "512":
                        WriteLog("Host Status Received => PLEASE TRY AGAIN 512.", threadId, loggerType);
                        return 1;
                    case "561":
                        WriteLog("Host Status Received => PLEASE TRY AGAIN 561.", threadId, loggerType);
                        return 1;
                    case "351":
                        WriteLog("Host Status Received => PLEASE TRY AGAIN 351.", threadId, loggerType);
                        return 1;
                    case "478":
                        WriteLog("Host Status Received => PLEASE TRY AGAIN 478.", threadId, loggerType);
                        return 1;
                    case "597":
                        WriteLog("Host Status Received => No Response from Processor.", threadId, loggerType);
                        return 1;
                    case "228":
                        WriteLog("Host Status Received => Processor not reachable.", threadId, loggerType);
                        return 1;
                    case "345":
                        WriteLog("Host Status Received => HSM NOT REACHABLE.", threadId, loggerType);
                        return 1;
                    case "346":
                        WriteLog("Host Status Received => HSM FAILED TO RESPONSE.", threadId, loggerType);
                        return 1;
                    // Success codes such as "200", empty codes and any unlisted value return 0.
                    default:
                        WriteLog("HTTP Status " + sRes + ".", threadId, loggerType);
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // A null response or other exception also returns 0, the same result as a code
                // that is not in the list.
                WriteErrorLog("[GetConnectionStatusFromHTTPCode] Exception : " + ex.Message, threadId, loggerType);
                return 0;
            }
        }

        /// <summary>
        /// Copies the terminal ID, AES key, OS version and application version into a ClTIDSetup
        /// and passes it with the thread ID to DbHandler.UpdateSeedKey. Exceptions, including
        /// database errors, are logged under the given log type and not rethrown.
        /// </summary>
        public static void UpdateBELTETRADetails(JSONPARAMS jParams, int threadId ,string loggerType)
        {
            try
            {
                ClTIDSetup beltetra_TID_details = new ClTIDSetup();
                DbHandler db = new DbHandler();
                beltetra_TID_details.TID = jParams.TERMINAL_ID;
                beltetra_TID_details.SeedKey = jParams.AES_KEY;
                beltetra_TID_details.OSVersion = jParams.OSVERSION;
                if (jParams != null)
                {
                    beltetra_TID_details.CurrentApplicationVersion = jParams.CURRENTAPPLICATIONVERSION;
                }
                else
                {
                    beltetra_TID_details.CurrentApplicationVersion = "20.00";
                }
                
                db.UpdateSeedKey(beltetra_TID_details, threadId);
            }
            catch (Exception ex)
            {
                WriteErrorLog("[UpdateBELTETRADetails] Exception : " + ex.Message, threadId, loggerType);
            }
        }

        /// <summary>
        /// Picks the logger by type code and writes at Info level, prefixing the message with
        /// GlobalVar's thread tag for clientNo. Callers pass their thread ID as clientNo. "06",
        /// "01" and unknown types go to the class logger, "OFFLINEBATCHUPLOAD" goes to the SNFAPP
        /// logger, and "BUILDMANAGER" is written nowhere.
        /// </summary>
        public static void WriteLog(string msg, int clientNo, string type)
        {
            switch (type)
            {
                case "06":
                    log.Info(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
                case "01":
                    log.Info(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
                case "OFFLINEBATCHUPLOAD":
                    snflog.Info(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
                // Messages for this type are dropped without being written.
                case "BUILDMANAGER":
                    break;
                default:
                    log.Info(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
            }
        }

        /// <summary>
        /// Uses the same routing as WriteLog but at Error level, so a new log type must be added to
        /// both switches to reach the same logger.
        /// </summary>
        public static void WriteErrorLog(string msg, int clientNo, string type)
        {
            switch (type)
            {
                case "06":
                    log.Error(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
                case "01":
                    log.Error(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
                case "OFFLINEBATCHUPLOAD":
                    snflog.Error(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
                // As in WriteLog, errors for this type are not written anywhere.
                case "BUILDMANAGER":
                    break;
                default:
                    log.Error(GlobalVar.gThreadNo(clientNo) + msg);
                    break;
            }
        }
    }
}
