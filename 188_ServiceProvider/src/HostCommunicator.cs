/*
 * Sends request strings to a primary or secondary host as HTTPS POSTs, and chooses between the two
 * hosts by probing them first. CheckDnsServer resolves a host and tests TCP port 443 through
 * IsDomainAlive under a 3-second limit, and it may rewrite the URL to a looked-up IP.
 * CheckHostConnection runs that probe for both transaction URLs and publishes the results in
 * IsPrimaryUrlConnected and IsSecondaryUrlConnected. DoGaldeNoCommunication and
 * PerformFailoverHandling then call a GetHostResponse overload, which always returns a two-digit
 * status, the AesdkConstant.MconstFS separator and a body. GetConnectionStatusFromHTTPCode decides
 * whether to retry on the secondary, and repeated failures swap the transaction URLs until an
 * hourly timer finds the configured primary answering again.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using UtilityManager;
using UtilityManager.SecurityManager;
using System.Reflection;
using log4net;

namespace ServiceProvider
{
    /// <summary>
    /// All members are static, so the URL fields, connection flags, failure counter and timer below
    /// form one set for the whole process, shared by every caller and thread.
    /// </summary>
    public static class HostCommunicator
    {
        /// <summary>
        /// Default logger, named after this class; every method here writes to it.
        /// </summary>
        private static readonly ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Named loggers selected by serviceType in the five-argument GetHostResponse overload: 11
        /// selects this one, and 99 or 22 select LogSM.
        /// </summary>
        private static readonly ILog LogSnf = LogManager.GetLogger("SNFAPP");
        private static readonly ILog LogSM = LogManager.GetLogger("SMFILEAPPENDER");

        /// <summary>
        /// Current primary transaction URL, first set by LoadUrls. DoGaldeNoCommunication swaps it
        /// with GstrSecondaryTransURL after repeated failures, and CheckHostConnectivity swaps it
        /// back.
        /// </summary>
        public static string GstrPrimaryTransURL = string.Empty;
        public static string GstrSecondaryTransURL = string.Empty;
        /// <summary>
        /// Secondary transaction URL as last written by CheckHostConnection, either unchanged or
        /// rewritten to a looked-up IP; DoGaldeNoCommunication sends its in-window failover
        /// transaction retries here.
        /// </summary>
        private static string gstrNewSecondaryURL = string.Empty;
        /// <summary>
        /// Primary transaction URL as last written by CheckHostConnection, possibly in IP form;
        /// DoGaldeNoCommunication sends primary transaction requests here instead of to
        /// GstrPrimaryTransURL.
        /// </summary>
        private static string gstrNewPrimaryURL = string.Empty;
        private static string gstrSecondaryURL = string.Empty;
        /// <summary>
        /// Form-factor base URLs. Callers append "/" and an API name to them for each request, and
        /// they are never swapped.
        /// </summary>
        public static string GstrPrimaryFormFactorURL = string.Empty;
        public static string GstrSecondaryFormFactorURL = string.Empty;
        /// <summary>
        /// Holds "YES" or "NO" after CheckHostConnection, or empty when no probe result is held.
        /// DoGaldeNoCommunication empties both flags in its finally block, so each of its calls
        /// probes again.
        /// </summary>
        public static string IsPrimaryUrlConnected = string.Empty;
        public static string IsSecondaryUrlConnected = string.Empty;
        /// <summary>
        /// Counts primary-side failures seen by DoGaldeNoCommunication. Once it exceeds 2, the
        /// transaction URLs swap and the counter returns to 0.
        /// </summary>
        public static int IntHostConnectFailuerCounter = 0;
        /// <summary>
        /// Hourly timer, started after a swap, that runs CheckHostConnectivity; a
        /// System.Timers.Timer raises Elapsed on a thread-pool thread.
        /// </summary>
        private static System.Timers.Timer tmrHostConnectivityChecker = new System.Timers.Timer();

        /// <summary>
        /// Certificate policy installed process-wide when AesdkConfig.BYPASS_CERTIFICATE is set. It
        /// accepts a server certificate only when the reported problem code is 0.
        /// </summary>
        public class BypassCertificatePolicy : ICertificatePolicy
        {
            public bool CheckValidationResult(ServicePoint srvPoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int certificateProblem)
            {
                return certificateProblem == 0;
            }
        }

        /// <summary>
        /// Runs once, before the first use of any member, so the four URL fields are filled before
        /// any request is sent.
        /// </summary>
        static HostCommunicator()
        {
            LoadUrls();
        }

        /// <summary>
        /// Reads all four URLs through AesdkMethod.GetHostURL with no override. Calling it again
        /// also undoes any primary/secondary swap made by DoGaldeNoCommunication.
        /// </summary>
        public static void LoadUrls()
        {
            GstrPrimaryTransURL = UtilityManager.AesdkMethod.GetHostURL(AesdkConstant.URL_TYPE.Transaction, AesdkConstant.URL_MODE.PRIMARY, null);
            GstrSecondaryTransURL = UtilityManager.AesdkMethod.GetHostURL(AesdkConstant.URL_TYPE.Transaction, AesdkConstant.URL_MODE.SECONDARY, null);
            GstrPrimaryFormFactorURL = UtilityManager.AesdkMethod.GetHostURL(AesdkConstant.URL_TYPE.FormFactor, AesdkConstant.URL_MODE.PRIMARY, null);
            GstrSecondaryFormFactorURL = UtilityManager.AesdkMethod.GetHostURL(AesdkConstant.URL_TYPE.FormFactor, AesdkConstant.URL_MODE.SECONDARY, null);
        }

        /// <summary>
        /// Replaces only the form-factor pair, passing the caller's URLs to GetHostURL; the
        /// transaction URLs keep their current values.
        /// </summary>
        public static void LoadCustomFormFactorUrls(string customServiceUrl, string customSecServiceUrl)
        {
            GstrPrimaryFormFactorURL = UtilityManager.AesdkMethod.GetHostURL(AesdkConstant.URL_TYPE.FormFactor, AesdkConstant.URL_MODE.PRIMARY, customServiceUrl);
            GstrSecondaryFormFactorURL = UtilityManager.AesdkMethod.GetHostURL(AesdkConstant.URL_TYPE.FormFactor, AesdkConstant.URL_MODE.SECONDARY, customSecServiceUrl);
        }

        // Timeout based domain reachability check
        public static bool IsDomainAlive(string domain, int timeoutSeconds)
        {
            Log.Info(AesdkMethod.GetThreadID()
                     + "In IsDomainAlive - Checking domain for connection: " + domain);

            try
            {
                // Always connects to port 443, whatever scheme or port the original URL had. The
                // using block closes the socket on every return path, including a timed-out
                // connect.
                using (var tcpClient = new TcpClient())
                {
                    var result = tcpClient.BeginConnect(domain, 443, null, null);
                    // Waits at most timeoutSeconds; for example, 3 gives a 3000 ms ceiling. If the
                    // wait ends first, the method returns false without calling EndConnect.
                    bool success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeoutSeconds));
                    if (!success) return false;
                    // EndConnect throws when the connect failed, for example when it is refused,
                    // and the catch turns that into false. Reaching the return means the socket
                    // connected.
                    tcpClient.EndConnect(result);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID()
                          + "Error in IsDomainAlive: " + ex.Message);
            }

            // This is also the result after any exception, so callers cannot tell a timeout from a
            // refusal.
            return false;
        }

        /// <summary>
        /// Check Dns Server
        /// </summary>
        /// <param name="strHostURL"></param>
        /// <param name="strNewHosturl"></param>
        /// <returns></returns>
        public static string CheckDnsServer(string strHostURL, out string strNewHosturl, int intClientNo)
        {
            // The result is the string "YES" or "NO", not a bool; every caller compares it against
            // "YES".
            string sRes = string.Empty;
            bool isDomainAlive = false;
            // Defaults the out URL to the input. A reachable host therefore leaves it unchanged,
            // and only the fallback further down rewrites it.
            strNewHosturl = strHostURL;

            try
            {
                string[] sArrurl = Regex.Split(strHostURL.ToLower().Replace("https://", string.Empty).Replace("http://", string.Empty), "/");
                DateTime startTime = DateTime.Now;

                // Phase 1: Resolve IP
                string domain = AesdkMethod.GetDomainIPAddress(strHostURL);
                // GetDomainIPAddress is tried first, and DNS is queried directly only when it
                // returns nothing. The same call is used again below as the fallback address
                // source.
                if (string.IsNullOrEmpty(domain))
                {
                    string[] sArrurl2 = Regex.Split(strHostURL.ToLower().Replace("https://", string.Empty).Replace("http://", string.Empty), "/");
                    // Takes the first resolved address. A name that does not resolve throws, and
                    // the outer catch returns "NO".
                    domain = Dns.GetHostAddresses(sArrurl2[0])[0].ToString();
                }

                // Phase 2: Check reachability with timeout thread (3s max)
                if (!string.IsNullOrEmpty(domain))
                {
                    // Runs the probe on its own thread so the caller waits at most 3 seconds even
                    // if IsDomainAlive blocks longer. isDomainAlive is written from that thread
                    // through the closure.
                    var checkThread = new System.Threading.Thread(() => {
                        isDomainAlive = IsDomainAlive(domain, 3);
                    });
                    checkThread.Start();
                    // On timeout the thread is aborted and isDomainAlive stays false, which sends
                    // control to the fallback below.
                    if (!checkThread.Join(TimeSpan.FromSeconds(3)))
                    {
                        checkThread.Abort();
                        Log.Info(AesdkMethod.GetThreadID()
                                 + "CheckDnsServer - Host not reachable, IsDomainAlive timed out");
                    }
                }

                // The elapsed time is used only in the success log line.
                TimeSpan time = DateTime.Now - startTime;

                // An unreachable host is still reported as "YES" when GetDomainIPAddress returns
                // an address, because the URL handed back is rewritten to use that address.
                if (!isDomainAlive)
                {
                    sRes = "NO";

                    // Host not reachable, check for cached IP
                    domain = AesdkMethod.GetDomainIPAddress(strHostURL);
                    if (!string.IsNullOrEmpty(domain))
                    {
                        // generateNewIPHostUrl builds the replacement URL from the original URL
                        // and the address; this is the only place the out URL changes.
                        strNewHosturl = AesdkMethod.generateNewIPHostUrl(strHostURL, domain);
                        Log.Info(AesdkMethod.GetThreadID(intClientNo)
                                 + "New Host URL (cached IP) => " + strNewHosturl);
                        sRes = "YES";
                    }
                    else
                    {
                        Log.Error(AesdkMethod.GetThreadID(intClientNo)
                                  + "Cached IP not found for URL");
                    }
                }
                else
                {
                    sRes = "YES";
                    Log.Info(AesdkMethod.GetThreadID() + "CheckDnsServer - Host Connected Successfully,Time : " + time.TotalMilliseconds);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed DNS lookup, yields "NO" and leaves the out URL
                // at the input.
                sRes = "NO";
                Log.Error(AesdkMethod.GetThreadID() + "Error in CheckDnsServer: " + ex.Message);
            }

            return sRes;
        }

        /// <summary>
        /// Posts strRequest to strHostUrl with the AUTH_TIME_OUT timeout and returns a status
        /// prefix, MconstFS and a body. "00" carries the response text; "01" means a connection or
        /// access failure, "02" a timeout and "03" anything else, and the error forms carry an
        /// empty body. PerformFailoverHandling splits this result on the separator.
        /// </summary>
        public static string GetHostResponse(string strHostUrl, string strRequest)
        {
            KoreanResRegNumGenerator krrng = new KoreanResRegNumGenerator();
            WebResponse objResponse = null;
            string strResponse = string.Empty;

            try
            {
                DateTime startTime = DateTime.Now;

                HttpWebRequest HttpWReq = (HttpWebRequest)WebRequest.Create(strHostUrl);
                HttpWReq.Method = "POST";
                // The first header value is generated by krrng on each call; the second is a fixed
                // string.
                HttpWReq.Headers.Add("aurdmvar", krrng.GenerateKoreanResidentRegNumber());
                HttpWReq.Headers.Add("aursmvar", "YOUR_HOST_HEADER_SECRET");
                HttpWReq.ContentType = "application/json";
                HttpWReq.UserAgent = "Java/1.7.0_51";
                // ContentLength is counted in Encoding.Default, the same encoding the StreamWriter
                // uses below. The two must stay matched or the bytes written will not equal the
                // declared length.
                HttpWReq.ContentLength = Encoding.Default.GetByteCount(strRequest);
                // A null Proxy sends directly to the host, and KeepAlive false opens a new
                // connection for each request.
                HttpWReq.Proxy = null;
                HttpWReq.KeepAlive = false;
                // AUTH_TIME_OUT is in seconds; for example, 40 gives 40000 ms, covering both
                // getting the request stream and waiting for the response.
                HttpWReq.Timeout = (AesdkConfig.AUTH_TIME_OUT * 1000);
                // SecurityProtocol is a process-wide setting, so each call resets the TLS version
                // for every request in the process. Any mode other than the three listed allows
                // TLS 1.0, 1.1 and 1.2 together.
                if (AesdkConfig.HOSTCOMMUNICATIONMODE == AesdkConstant.HOST_COMMUNICATION_MODE.USING_TLS10)
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                else if (AesdkConfig.HOSTCOMMUNICATIONMODE == AesdkConstant.HOST_COMMUNICATION_MODE.USING_TLS11)
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                else if (AesdkConfig.HOSTCOMMUNICATIONMODE == AesdkConstant.HOST_COMMUNICATION_MODE.USING_TLS12)
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                else
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                if (AesdkConfig.BYPASS_CERTIFICATE)
                {
                    // ServicePointManager.CertificatePolicy is process-wide, and nothing here
                    // resets it, so once installed it stays in force for later requests.
                    System.Net.ServicePointManager.CertificatePolicy = new BypassCertificatePolicy();
                    Log.Info(AesdkMethod.GetThreadID() + "Processing Request with Bypassing Certificate ... ");
                }

                // Opening the request stream connects and sends the headers. Failures here skip
                // the inner catch and go straight to the outer WebException handler.
                using (StreamWriter objStreamWriter = new StreamWriter(HttpWReq.GetRequestStream(), Encoding.Default))
                {
                    objStreamWriter.Write(strRequest);
                    objStreamWriter.Close();
                }

                try
                {
                    // Only GetResponse is wrapped, so timeouts, closed connections and receive or
                    // keep-alive failures while waiting become "02". Other WebExceptions are
                    // rethrown to the outer catch.
                    objResponse = HttpWReq.GetResponse();
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectionClosed || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        strResponse = "02" + AesdkConstant.MconstFS + string.Empty;//Timeout in Local Server
                        Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[" + ex.Status.ToString() + "]:" + ex.Message);
                        return strResponse;
                    }
                    else { throw; }
                }

                // Disposes the response, its stream and the reader after the whole body has been
                // read.
                using (objResponse)
                using (Stream sReceiveStream = objResponse.GetResponseStream())
                using (StreamReader sReadStream = new StreamReader(sReceiveStream))
                {
                    strResponse = sReadStream.ReadToEnd();
                }
                // The body is logged only through EncryptionManager.GetEncryptedDataForLoggers.
                Log.Info(AesdkMethod.GetThreadID() + "Received Response from Host: " + EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId, strResponse));
                krrng = null;
                // Success form, for example "00" + separator + the JSON text. A body that itself
                // contains the separator will split into more than two parts at the caller.
                return "00" + AesdkConstant.MconstFS + strResponse;

            }
            catch (WebException telbedor_err)
            {
                // An HTTP error status that arrives with a response object maps as follows: 401,
                // 403, 404, 410 and 503 give "01", 408 and 504 give "02", and any other status
                // gives "03".
                if (telbedor_err.Status == WebExceptionStatus.ProtocolError && telbedor_err.Response != null)
                {
                    HttpWebResponse resp = (HttpWebResponse)telbedor_err.Response;
                    // The using statement takes the whole if/else as its body, so the response is
                    // disposed before each return.
                    using (resp)
                    if (resp.StatusCode == HttpStatusCode.NotFound ||
                        resp.StatusCode == HttpStatusCode.Forbidden ||
                        resp.StatusCode == HttpStatusCode.Gone ||
                        resp.StatusCode == HttpStatusCode.ServiceUnavailable ||
                        resp.StatusCode == HttpStatusCode.Unauthorized ||
                        telbedor_err.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        strResponse = "01" + AesdkConstant.MconstFS + string.Empty;
                        Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[Communication Error]:" + telbedor_err.Message);
                        return strResponse;
                    }
                    else if (resp.StatusCode == HttpStatusCode.RequestTimeout ||
                        resp.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        strResponse = "02" + AesdkConstant.MconstFS + string.Empty;//Timeout in Local Server
                        Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[Timeout]:" + telbedor_err.Message);
                        return strResponse;
                    }
                    else
                    {
                        strResponse = "03" + AesdkConstant.MconstFS + string.Empty;
                        Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[WebException]:" + telbedor_err.Message);
                        return strResponse;
                    }
                }
                else if (telbedor_err.Status == WebExceptionStatus.Timeout)
                {
                    strResponse = "02" + AesdkConstant.MconstFS + string.Empty;//Timeout in Local Server
                    Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[" + telbedor_err.Status.ToString() + "]:" + telbedor_err.Message);
                    return strResponse;
                }
                else if (telbedor_err.Status == WebExceptionStatus.ConnectFailure ||
                    telbedor_err.Status == WebExceptionStatus.NameResolutionFailure ||
                    telbedor_err.Status == WebExceptionStatus.ConnectionClosed ||
                    telbedor_err.Status == WebExceptionStatus.ProtocolError ||
                    telbedor_err.Status == WebExceptionStatus.SendFailure ||
                    telbedor_err.Status == WebExceptionStatus.ServerProtocolViolation || telbedor_err.Status == WebExceptionStatus.KeepAliveFailure ||
                    string.IsNullOrEmpty(Convert.ToString(telbedor_err.Response)))
                {
                    strResponse = "01" + AesdkConstant.MconstFS + string.Empty;
                    Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[" + telbedor_err.Status.ToString() + "]:" + telbedor_err.Message);
                    return strResponse;
                }
                else
                {
                    strResponse = "03" + AesdkConstant.MconstFS + string.Empty;
                    Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[" + telbedor_err.Status.ToString() + "]:" + telbedor_err.Message);
                    return strResponse;
                }
            }
            catch (Exception ex)
            {
                strResponse = "03" + AesdkConstant.MconstFS + string.Empty;
                Log.Info(AesdkMethod.GetThreadID() + "Error in Host communication[Exception]:" + ex.Message);
                return strResponse;
            }
            finally
            {
                krrng = null;
            }
        }

        /// <summary>
        /// Gets the host response.
        /// </summary>
        /// <param name="strRequest">The string request.</param>
        /// <param name="strHostUrl">The string host URL.</param>
        /// <param name="intTimeoutInMS">The int timeout in ms.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns></returns>
        public static string GetHostResponse(string strRequest, string strHostUrl, int intTimeoutInMS, int threadId, int serviceType = 0)
        {
            ILog LogAppender;
            if (serviceType == 11)
                LogAppender = LogSnf;
            else if (serviceType == 99 || serviceType == 22)
                LogAppender = LogSM;
            else
                LogAppender = Log;

            // httpstatus stays empty unless an HTTP error response arrives. Every result below
            // appends it after the separator, so a 503 becomes "01" + separator + "503" for
            // GetConnectionStatusFromHTTPCode, while transport failures end with an empty field.
            string httpstatus = string.Empty;
            KoreanResRegNumGenerator krrng = new KoreanResRegNumGenerator();
            WebResponse objResponse = null;
            string strHostResponse = string.Empty;

            try
            {
                DateTime dtmStart = DateTime.Now;
                // The TLS mapping is the same as in the other overload and is equally
                // process-wide, but here it is applied before the request object is created.
                if (AesdkConfig.HOSTCOMMUNICATIONMODE == AesdkConstant.HOST_COMMUNICATION_MODE.USING_TLS10)
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                else if (AesdkConfig.HOSTCOMMUNICATIONMODE == AesdkConstant.HOST_COMMUNICATION_MODE.USING_TLS11)
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                else if (AesdkConfig.HOSTCOMMUNICATIONMODE == AesdkConstant.HOST_COMMUNICATION_MODE.USING_TLS12)
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                else
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                HttpWebRequest HttpWReq = (HttpWebRequest)WebRequest.Create(strHostUrl);
                HttpWReq.Method = "POST";
                HttpWReq.Headers.Add("aurdmvar", krrng.GenerateKoreanResidentRegNumber());
                HttpWReq.Headers.Add("aursmvar", "YOUR_HOST_HEADER_SECRET");
                HttpWReq.ContentType = "application/json";
                HttpWReq.UserAgent = "Java/1.7.0_51";
                HttpWReq.ContentLength = Encoding.Default.GetByteCount(strRequest);
                HttpWReq.Proxy = null;
                HttpWReq.KeepAlive = false;
                // intTimeoutInMS is already in milliseconds; DoGaldeNoCommunication passes a
                // reduced value for secondary retries.
                HttpWReq.Timeout = intTimeoutInMS;
                // ReadWriteTimeout caps each read or write on the request and response streams at
                // 3000 ms, separately from the overall Timeout.
                HttpWReq.ReadWriteTimeout = 3000;

                if (AesdkConfig.BYPASS_CERTIFICATE)
                {
                    System.Net.ServicePointManager.CertificatePolicy = new BypassCertificatePolicy();
                }

                using (StreamWriter objStreamWriter = new StreamWriter(HttpWReq.GetRequestStream(), Encoding.Default))
                {
                    objStreamWriter.Write(strRequest);
                    objStreamWriter.Close();
                }

                try
                {
                    objResponse = HttpWReq.GetResponse();
                    // Stamped in MMddyyyyHHmmss (24-hour) format as soon as the response headers
                    // arrive, before the body is read.
                    AesdkVariable.LastConnectionTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectionClosed || ex.Status == WebExceptionStatus.ReceiveFailure || ex.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        strHostResponse = "02" + AesdkConstant.MconstFS + string.Empty;//Timeout in Local Server
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[" + ex.Status.ToString() + "] : " + ex.Message);
                        return strHostResponse;
                    }
                    else { throw; }
                }

                using (objResponse)
                using (Stream sReceiveStream = objResponse.GetResponseStream())
                using (StreamReader sReadStream = new StreamReader(sReceiveStream))
                {
                    strHostResponse = sReadStream.ReadToEnd();
                }
                // Bodies carrying an encryptionFlag of "00" or a formFactorInstallation field are
                // logged through GetEncryptedDataForLoggers; all other bodies are logged as
                // received.
                if (strHostResponse.Contains("\"encryptionFlag\":\"00\"") || strHostResponse.Contains("\"formFactorInstallation\":"))
                {
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Response received from host " + EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId, strHostResponse));
                }
                else
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Response received from host " + strHostResponse);

                krrng = null;

                return "00" + AesdkConstant.MconstFS + strHostResponse;

            }
            catch (WebException RaequestException)
            {
                if (RaequestException.Status == WebExceptionStatus.ProtocolError && RaequestException.Response != null)
                {
                    HttpWebResponse resp = (HttpWebResponse)RaequestException.Response;
                    // Numeric status kept for the result string; for example,
                    // HttpStatusCode.NotFound becomes "404".
                    httpstatus = ((int)resp.StatusCode).ToString();
                    using (resp)
                    if (resp.StatusCode == HttpStatusCode.NotFound ||
                        resp.StatusCode == HttpStatusCode.Forbidden ||
                        resp.StatusCode == HttpStatusCode.Gone ||
                        resp.StatusCode == HttpStatusCode.ServiceUnavailable ||
                        resp.StatusCode == HttpStatusCode.Unauthorized ||
                        RaequestException.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        // For example, a 404 yields "01" + separator + "404", which
                        // GetConnectionStatusFromHTTPCode maps to 1.
                        strHostResponse = "01" + AesdkConstant.MconstFS + string.Empty + httpstatus;
                        Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[Communication Error]" + RaequestException.Message);
                        return strHostResponse;
                    }
                    else if (resp.StatusCode == HttpStatusCode.RequestTimeout ||
                        resp.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        strHostResponse = "02" + AesdkConstant.MconstFS + string.Empty + httpstatus;//Timeout in Local Server
                        Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[Timeout] " + RaequestException.Message);
                        return strHostResponse;
                    }
                    else
                    {
                        strHostResponse = "03" + AesdkConstant.MconstFS + string.Empty + httpstatus;
                        Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[WebException] : " + RaequestException.Message);
                        return strHostResponse;
                    }
                }
                else if (RaequestException.Status == WebExceptionStatus.Timeout)
                {
                    // httpstatus is still empty on this path, so the result is "02" + separator
                    // and nothing more.
                    strHostResponse = "02" + AesdkConstant.MconstFS + string.Empty + httpstatus;//Timeout in Local Server
                    Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[" + RaequestException.Status.ToString() + "] : " + RaequestException.Message);
                    return strHostResponse;
                }
                else if (RaequestException.Status == WebExceptionStatus.ConnectFailure ||
                    RaequestException.Status == WebExceptionStatus.NameResolutionFailure ||
                    RaequestException.Status == WebExceptionStatus.ConnectionClosed ||
                    RaequestException.Status == WebExceptionStatus.ProtocolError ||
                    RaequestException.Status == WebExceptionStatus.SendFailure ||
                    RaequestException.Status == WebExceptionStatus.ServerProtocolViolation || RaequestException.Status == WebExceptionStatus.KeepAliveFailure ||
                    string.IsNullOrEmpty(Convert.ToString(RaequestException.Response)))
                {
                    // Here too httpstatus is empty, so GetConnectionStatusFromHTTPCode sees an
                    // empty code and returns 0. Callers must check the "01" prefix themselves.
                    strHostResponse = "01" + AesdkConstant.MconstFS + string.Empty + httpstatus;
                    Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[" + RaequestException.Status.ToString() + "] : " + RaequestException.Message);
                    return strHostResponse;
                }
                else
                {
                    strHostResponse = "03" + AesdkConstant.MconstFS + string.Empty + httpstatus;
                    Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[" + RaequestException.Status.ToString() + "] : " + RaequestException.Message);
                    return strHostResponse;
                }
            }
            catch (Exception ex)
            {
                // httpstatus is always empty here, because it is set only inside the WebException
                // handler and a sibling catch never receives exceptions thrown there.
                strHostResponse = "03" + AesdkConstant.MconstFS + string.Empty + httpstatus;
                Log.Error(AesdkMethod.GetThreadID(threadId) + "[GetHostResponse] Error in Host communication[Exception] : " + ex.Message);
                return strHostResponse;
            }
            finally
            {
                krrng = null;
            }
        }

        /// <summary>
        /// Tries up to five rounds. Each round probes the primary with CheckDnsServer, sends
        /// through the two-argument GetHostResponse and can fall back to the secondary. attempt
        /// receives the round number (1 to 5) so the caller can see how many rounds ran. Returns
        /// the last result string, or empty if an exception escapes.
        /// </summary>
        public static string PerformFailoverHandling(string strRequest, AesdkConstant.URL_TYPE urlType, ref int attempt, string strHostApiName = null)
        {
            try
            {
                string strHostResponse = string.Empty;
                string[] asrHostResponse = new string[0];
                int responseCode = 0;

                // The config URLs apply to any other urlType. Transaction uses the current,
                // possibly swapped, transaction fields, and FormFactor appends "/" +
                // strHostApiName, so a null name leaves a trailing "/".
                string primaryUrl = AesdkConfig.SERVICE_URL;
                string secondaryUrl = AesdkConfig.SEC_SERVICE_URL;

                if (urlType == AesdkConstant.URL_TYPE.Transaction)
                {
                    primaryUrl = HostCommunicator.GstrPrimaryTransURL;
                    secondaryUrl = HostCommunicator.GstrSecondaryTransURL;
                }
                else if (urlType == AesdkConstant.URL_TYPE.FormFactor)
                {
                    primaryUrl = HostCommunicator.GstrPrimaryFormFactorURL + "/" + strHostApiName;
                    secondaryUrl = HostCommunicator.GstrSecondaryFormFactorURL + "/" + strHostApiName;
                }

                // Five rounds with a 10-second sleep after every round that does not succeed,
                // including the last one, so five failures take at least 50 seconds plus request
                // and probe time.
                for (int failoverCounter = 1; failoverCounter < 6; failoverCounter++)
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Fail-over counter: " + failoverCounter);

                    attempt = failoverCounter;

                    string url = string.Empty;

                    //** Request to host
                    if (HostCommunicator.CheckDnsServer(primaryUrl, out url, 1) == "YES")
                    {
                        // The request goes to primaryUrl itself; the URL handed back by
                        // CheckDnsServer is not used for sending.
                        Log.Info(AesdkMethod.GetThreadID() + "Request send to Primary server: " + primaryUrl);

                        DateTime starttime = DateTime.Now;

                        strHostResponse = HostCommunicator.GetHostResponse(primaryUrl, strRequest);
                        DateTime endtime = DateTime.Now;

                        TimeSpan ts = endtime.Subtract(starttime);
                        
                        asrHostResponse = strHostResponse.Split(AesdkConstant.MconstFS);

                        // Retries the secondary in the same round only when the primary failed in
                        // under 40000 ms. The secondary is not probed first on this path, and a
                        // slower failure leaves the retry to the next round.
                        if (asrHostResponse[0] != "00" && ts.TotalMilliseconds < 40000)
                        {
                            Log.Info(AesdkMethod.GetThreadID() + "Primary server not reachable, retrying on secondary server: " + secondaryUrl);
                            strHostResponse = HostCommunicator.GetHostResponse(secondaryUrl, strRequest);
                            asrHostResponse = strHostResponse.Split(AesdkConstant.MconstFS);
                        }
                    }
                    else
                    {
                        if (HostCommunicator.CheckDnsServer(secondaryUrl, out url, 1) == "YES")
                        {
                            Log.Info(AesdkMethod.GetThreadID() + "Primary host not reachable, retrying on secondary server... ");
                            strHostResponse = HostCommunicator.GetHostResponse(secondaryUrl, strRequest);
                            asrHostResponse = strHostResponse.Split(AesdkConstant.MconstFS);
                        }
                        else
                        {
                            Log.Info(AesdkMethod.GetThreadID() + "Both primary and secondary server not reachable");
                            // Builds a "01" result so the checks below see a connection failure;
                            // splitting it gives ["01", ""], so index 1 exists.
                            strHostResponse = "01" + AesdkConstant.MconstFS;
                            asrHostResponse = strHostResponse.Split(AesdkConstant.MconstFS);
                        }
                    }

                    // A round succeeds only on "00" with a non-empty field after the separator. A
                    // "00" with an empty body is logged as code 3, "INVALID RESPONSE", and the
                    // loop continues.
                    if (asrHostResponse[0] == "00")
                    {
                        if (!string.IsNullOrEmpty(asrHostResponse[1]))
                        {
                            responseCode = 0;
                            failoverCounter = 6;
                            break;
                        }
                        else
                        {
                            responseCode = 3;
                            Log.Info(AesdkMethod.GetThreadID() + "Response Code: " + HostCommunicator.GetErrorMesssge(responseCode));
                        }
                    }
                    else
                    {
                        // Parses the prefix as a number for logging only; for example, "02" gives
                        // 2, "TIMEOUT". responseCode never reaches the caller.
                        responseCode = Convert.ToInt32(asrHostResponse[0]);
                        Log.Info(AesdkMethod.GetThreadID() + "Response Code: " + HostCommunicator.GetErrorMesssge(responseCode));
                    }

                    System.Threading.Thread.Sleep(10000);
                }

                return strHostResponse;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in PerformFailoverHandling: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Probes both transaction URLs in turn, each under a 3-second thread limit. It publishes
        /// the outcomes in IsPrimaryUrlConnected and IsSecondaryUrlConnected and the possibly
        /// IP-rewritten URLs in gstrNewPrimaryURL and gstrNewSecondaryURL, which
        /// DoGaldeNoCommunication reads right after calling it.
        /// </summary>
        public static void CheckHostConnection(int clientNo)
        {
            string isPrimaryUrlConnected = string.Empty;
            string isSecondaryUrlConnected = string.Empty;

            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "In CheckHostConnection");

                string strNewHostUrl = string.Empty;

                // Phase 1: Check primary server with timeout
                var primaryThread = new System.Threading.Thread(() => {
                    // The out argument writes straight into the captured strNewHostUrl, and
                    // CheckDnsServer first sets it to the input URL. After a timeout it therefore
                    // normally holds GstrPrimaryTransURL, which the fallback below can rewrite.
                    isPrimaryUrlConnected = CheckDnsServer(GstrPrimaryTransURL, out strNewHostUrl, clientNo);
                });
                primaryThread.Start();
                // CheckDnsServer can itself run past 3 seconds, since its DNS lookup comes on top
                // of up to 3 seconds of port probing, so this join can time out before the inner
                // result is known.
                if (!primaryThread.Join(TimeSpan.FromSeconds(3)))
                {
                    primaryThread.Abort();
                    Log.Error("CheckHostConnection - Host not reachable, CheckDNSServer primary server timed out => Going for cached IP");

                    // Timeout path - check for cached IP
                    if (!string.IsNullOrEmpty(strNewHostUrl) && !Regex.Match(strNewHostUrl, "\\b(\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3})\\b").Success)
                    {
                        string domain = AesdkMethod.GetDomainIPAddress(GstrPrimaryTransURL);
                        if (!string.IsNullOrEmpty(domain))
                        {
                            strNewHostUrl = AesdkMethod.generateNewIPHostUrl(GstrPrimaryTransURL, domain);
                            Log.Info(AesdkMethod.GetThreadID(clientNo) + "New Host URL (Cached IP) => " + strNewHostUrl);
                            isPrimaryUrlConnected = "YES";
                        }
                        else
                        {
                            Log.Info(AesdkMethod.GetThreadID(clientNo) + "Cached IP Not Found...");
                        }
                    }
                }
                // Stored on both the completed and the timed-out path, so DoGaldeNoCommunication
                // sends primary transactions to this possibly rewritten URL.
                gstrNewPrimaryURL = strNewHostUrl;

                // Phase 2: Check secondary server with timeout
                var secondaryThread = new System.Threading.Thread(() => {
                    // The secondary uses the same 3-second limit and the same fallback as the
                    // primary, writing into the same strNewHostUrl variable.
                    isSecondaryUrlConnected = CheckDnsServer(GstrSecondaryTransURL, out strNewHostUrl, clientNo);
                });
                secondaryThread.Start();
                if (!secondaryThread.Join(TimeSpan.FromSeconds(3)))
                {
                    secondaryThread.Abort();
                    Log.Error("CheckHostConnection - Host not reachable, CheckDNSServer secondary server timed out => Going for cached IP");

                    if (!string.IsNullOrEmpty(strNewHostUrl) && !Regex.Match(strNewHostUrl, "\\b(\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3})\\b").Success)
                    {
                        string domain = AesdkMethod.GetDomainIPAddress(GstrSecondaryTransURL);
                        if (!string.IsNullOrEmpty(domain))
                        {
                            strNewHostUrl = AesdkMethod.generateNewIPHostUrl(GstrSecondaryTransURL, domain);
                            Log.Info(AesdkMethod.GetThreadID(clientNo) + "New Host URL (Cached IP) => " + strNewHostUrl);
                            isSecondaryUrlConnected = "YES";
                        }
                        else
                        {
                            Log.Info(AesdkMethod.GetThreadID(clientNo) + "Cached IP Not Found...");
                        }
                    }
                }
                gstrNewSecondaryURL = strNewHostUrl;

                // Results reach the shared fields only after both probes. An empty result, for
                // example from an aborted thread that never assigned it, becomes "NO".
                IsPrimaryUrlConnected = isPrimaryUrlConnected;
                IsSecondaryUrlConnected = isSecondaryUrlConnected;

                if (string.IsNullOrEmpty(IsPrimaryUrlConnected))
                    IsPrimaryUrlConnected = "NO";

                if (string.IsNullOrEmpty(IsSecondaryUrlConnected))
                    IsSecondaryUrlConnected = "NO";

                Log.Info(AesdkMethod.GetThreadID(clientNo) + "PrimaryURLConnected : " + IsPrimaryUrlConnected + ", SecondaryURLConnected : " + IsSecondaryUrlConnected);
                Log.Info(AesdkMethod.GetThreadID() + "PrimaryURLConnected : " + IsPrimaryUrlConnected + ", SecondaryUrlConnected : " + IsSecondaryUrlConnected);

            }
            catch (Exception ex)
            {
                // On an exception, the shared flags and URLs keep whatever they held before.
                Log.Error(AesdkMethod.GetThreadID() + "Error in CheckHostConnection: " + ex.Message);
            }
        }



        /// <summary>
        /// Sends one request to a host chosen by a fresh CheckHostConnection, retries once on the
        /// secondary when the primary failed early enough, and swaps the transaction URLs after
        /// repeated failures. requestTime marks when the caller's transaction began, so time spent
        /// before this call counts against the failover window. Returns a result in the
        /// GetHostResponse format, or "03" + separator on an exception.
        /// </summary>
        public static string DoGaldeNoCommunication(string request, DateTime requestTime, AesdkConstant.URL_TYPE urlType, int threadId, string strHostApiName = null)
        {
            string response = string.Empty;
            string currenttime;
            double packetTimeoutPercent;
            int individualMessageTimeout, ninePercentofindividualMessageTimeout;
            int individualMessageTimeoutRegistration, ninePercentofindividualMessageTimeoutRegistration;
            string primaryUrl = string.Empty, secondaryUrl = string.Empty;

            try
            {
                currenttime = System.DateTime.Now.ToString("MMddyyyyhhmmss");

                Log.Info(AesdkMethod.GetThreadID(threadId) + "DoGaldeNoCommunication- Sending Host Request => " + EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId, request));
                packetTimeoutPercent = 100;

                // With AUTH_TIME_OUT = 40, individualMessageTimeout is 40000 ms and the failover
                // window is Convert.ToInt32(40 × 0.75) × 1000 = 30000 ms. With 45 the product is
                // 33.75, which rounds to 34, giving 34000 ms.
                individualMessageTimeout = AesdkConfig.AUTH_TIME_OUT * 1000;
                // 75 / packetTimeoutPercent is a floating-point division because
                // packetTimeoutPercent is a double, giving 0.75.
                ninePercentofindividualMessageTimeout = Convert.ToInt32(AesdkConfig.AUTH_TIME_OUT * Convert.ToDouble(75 / packetTimeoutPercent)) * 1000;
                // The registration values use the same arithmetic with REGISTRATION_TIME_OUT.
                individualMessageTimeoutRegistration = AesdkConfig.REGISTRATION_TIME_OUT * 1000;
                ninePercentofindividualMessageTimeoutRegistration = Convert.ToInt32(AesdkConfig.REGISTRATION_TIME_OUT * Convert.ToDouble(75 / packetTimeoutPercent)) * 1000;

                primaryUrl = string.Empty;
                secondaryUrl = string.Empty;

                // Both flags are cleared in the finally block below, so this test passes at the
                // start of each call unless another call is in progress. Each request is therefore
                // preceded by a full probe of both hosts.
                if (string.IsNullOrEmpty(IsPrimaryUrlConnected) && string.IsNullOrEmpty(IsSecondaryUrlConnected))
                {
                    CheckHostConnection(threadId);
                }
                
                // Form-factor URLs are rebuilt on each call from the current bases, while
                // transaction requests use the URLs prepared by CheckHostConnection.
                if (urlType == AesdkConstant.URL_TYPE.FormFactor)
                {
                    primaryUrl = GstrPrimaryFormFactorURL + "/" + strHostApiName;
                    secondaryUrl = GstrSecondaryFormFactorURL + "/" + strHostApiName;
                }

                //** Request to host
                if (IsPrimaryUrlConnected == "YES")
                {
                    // Transaction requests go to gstrNewPrimaryURL, which may be the IP form
                    // produced by CheckHostConnection.
                    if (urlType == AesdkConstant.URL_TYPE.Transaction)
                    {
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Connecting to primary server URL " + gstrNewPrimaryURL);
                        response = GetHostResponse(request, gstrNewPrimaryURL, individualMessageTimeout, threadId);
                        currenttime = System.DateTime.Now.ToString("MMddyyyyhhmmss");
                        Log.Debug(AesdkMethod.GetThreadID(threadId) + "Response: " + EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId, response));
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Connecting to primary server URL " + primaryUrl);
                        response = GetHostResponse(request, primaryUrl, individualMessageTimeout, threadId);
                        currenttime = System.DateTime.Now.ToString("MMddyyyyhhmmss");
                        Log.Debug(AesdkMethod.GetThreadID(threadId) + "Response: " + EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId, response));
                    }

                    //** Failover within total transaction timeout
                    DateTime currentTime = DateTime.Now;
                    // Elapsed time is measured from requestTime, not from the start of this call,
                    // to decide whether a secondary retry still fits.
                    TimeSpan ts = currentTime.Subtract(requestTime);
                    // Failover needs three things: a connection-type failure (code 1, an
                    // "&ResponseCode=01" text or an "01" prefix), elapsed time under the 75%
                    // window, and a secondary probed as "YES". For example, with AUTH_TIME_OUT 40
                    // and a primary failing 12000 ms after requestTime, the secondary timeout is
                    // 40000 − 12000 = 28000 ms.
                    if ((GetConnectionStatusFromHTTPCode(response, threadId) == 1 || response.Contains("&ResponseCode=01") || response.StartsWith("01" + AesdkConstant.MconstFS)) &&
                        ts.TotalMilliseconds < ninePercentofindividualMessageTimeout &&
                        IsSecondaryUrlConnected == "YES")
                    {
                        // The counter is not reset after a secondary retry, whatever that retry
                        // returns.
                        IntHostConnectFailuerCounter = IntHostConnectFailuerCounter + 1;

                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Primary server not reachable(" + ts.TotalMilliseconds + "), Retrying on Secondary server...");

                        // A host code 512 with CURRENCY_CODE 124 skips the retry and sets the
                        // counter to 3, which forces the URL swap below during this same call.
                        if (response.Contains("responseCode\":\"512\"") && AesdkConfig.CURRENCY_CODE == 124)
                        {
                            Log.Info(AesdkMethod.GetThreadID(threadId) + "Skip trying on secondary server for Canadian currency.");
                            IntHostConnectFailuerCounter = 3;
                        }
                        else
                        {
                            if (urlType == AesdkConstant.URL_TYPE.Transaction)
                            {
                                Log.Info(AesdkMethod.GetThreadID(threadId) + "Connecting to secondary server URL " + GstrSecondaryTransURL);
                                // Sends to gstrNewSecondaryURL with the part of the full timeout
                                // that remains.
                                response = GetHostResponse(request, gstrNewSecondaryURL, (individualMessageTimeout - Convert.ToInt32(ts.TotalMilliseconds)), threadId);
                            }
                            else
                            {
                                Log.Info(AesdkMethod.GetThreadID(threadId) + "Connecting to secondary server URL " + secondaryUrl);
                                response = GetHostResponse(request, secondaryUrl, (individualMessageTimeout - Convert.ToInt32(ts.TotalMilliseconds)), threadId);
                            }
                        }
                    }
                    else if (response.Contains("&ResponseCode=02"))
                    {
                        IntHostConnectFailuerCounter = IntHostConnectFailuerCounter + 1;
                    }
                    else
                    {
                        IntHostConnectFailuerCounter = 0;
                        AesdkVariable.LastConnectionTime = System.DateTime.Now.ToString("MMddyyyyHHmmss");
                    }
                }
                else if (IsSecondaryUrlConnected == "YES")
                {
                    // The primary probe failed but the secondary answered, so the request goes to
                    // the secondary with the full timeout, and the failure counter is left
                    // unchanged.
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Primary server not reachable[Count=" + IntHostConnectFailuerCounter + "], Connecting to Secondary server ==>");

                    if (urlType == AesdkConstant.URL_TYPE.Transaction)
                    {
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Connecting to secondary server URL " + GstrSecondaryTransURL);
                        response = GetHostResponse(request, GstrSecondaryTransURL, individualMessageTimeout, threadId);
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Connecting to secondary server URL " + secondaryUrl);
                        response = GetHostResponse(request, secondaryUrl, individualMessageTimeout, threadId);
                        Log.Debug(AesdkMethod.GetThreadID(threadId) + "Response: " + EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId, response));
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Both Primary and Secondary server are down ==>");
                    Log.Debug(AesdkMethod.GetThreadID(threadId) + "primary server URL -" + GstrPrimaryTransURL);
                    Log.Debug(AesdkMethod.GetThreadID(threadId) + "secondary server URL -" + GstrSecondaryTransURL);
                    // Neither probe answered, so "01" + separator is returned without sending
                    // anything, after a 300 ms pause.
                    response = "01" + AesdkConstant.MconstFS + string.Empty;

                    System.Threading.Thread.Sleep(300);
                }

                //** Swap primary and secondary url after repeated failures
                if (IntHostConnectFailuerCounter > 2)
                {
                    // A count of 3 triggers the swap. Only the transaction URLs change, the
                    // form-factor URLs stay, and the counter resets so that three more failures
                    // are needed before the next swap.
                    IntHostConnectFailuerCounter = 0;
                    string strTemp = GstrPrimaryTransURL;
                    GstrPrimaryTransURL = GstrSecondaryTransURL;
                    GstrSecondaryTransURL = strTemp;

                    Log.Info(AesdkMethod.GetThreadID(threadId) + "Maximum Fail-over retries reached on Primary server, make secondary server as primary authorization server ==>");

                    // Stops the hourly timer, then a background thread calls
                    // StartHostConnectivityChecker to configure and restart it; a later tick swaps
                    // the URLs back once the configured primary answers.
                    tmrHostConnectivityChecker.Stop();
                    var th_tmrHostConnChecker = new System.Threading.ThreadStart(() => StartHostConnectivityChecker(threadId));
                    var tmrHostConnChecker = new System.Threading.Thread(th_tmrHostConnChecker);
                    tmrHostConnChecker.IsBackground = true;
                    tmrHostConnChecker.Start();
                }

                return response;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in DoGaldeNoCommunication ==>" + ex.Message);
                response = "03" + AesdkConstant.MconstFS + string.Empty;
                return response;
            }
            finally
            {
                // Always runs, so the next call probes both hosts again instead of reusing these
                // results.
                IsPrimaryUrlConnected = string.Empty;
                IsSecondaryUrlConnected = string.Empty;
            }
        }

        private static void StartHostConnectivityChecker(int threadId)
        {
            try
            {
                // Subscribes CheckHostConnectivity to Elapsed and sets a 3600000 ms interval, one
                // hour. Both Enabled = true and Start() start the timer.
                tmrHostConnectivityChecker.Elapsed += CheckHostConnectivity;
                tmrHostConnectivityChecker.Interval = 3600000;
                tmrHostConnectivityChecker.Enabled = true;
                tmrHostConnectivityChecker.Start();
                Log.Info(AesdkMethod.GetThreadID(threadId) + "HostConnectivityChecker Timer started");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadId) + "Error in DoGaldeNoCommunication ==>" + ex.Message);
            }
        }

        private static void CheckHostConnectivity(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Probes AesdkConfig.SERVICE_URL. If it answers and the current primary
                // transaction URL differs from it, the two transaction URLs are exchanged. The
                // timer is not stopped here, so later ticks repeat the probe.
                string primaryUrl = AesdkConfig.SERVICE_URL;
                string url;

                if (CheckDnsServer(primaryUrl, out url, 
                    1) == "YES")
                {
                    // The URLs are swapped rather than assigned, so the current primary becomes
                    // the secondary again.
                    if (primaryUrl != GstrPrimaryTransURL)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Primary server is up now, reset primary service url from secondary URL to Primary URL");
                        string strTemp = GstrPrimaryTransURL;
                        GstrPrimaryTransURL = GstrSecondaryTransURL;
                        GstrSecondaryTransURL = strTemp;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in CheckHostConnectivity: " + ex.Message);
            }
        }

        /// <summary>
        /// Gets the connection status from HTTP code.
        /// </summary>
        /// <param name="strHostResponse">The host response string.</param>
        /// <returns></returns>
        public static int GetConnectionStatusFromHTTPCode(string strHostResponse, int threadId)
        {
            //** RETURN 1 - CONNECT FAILURE BUT SENT TO HOST
            //** RETURN 0 - NORMAL FLOW BUT RESPONSE MIGHT BE DECLINE
            string responseCode = string.Empty;
            try
            {
                // For "00" results the code comes from the responseCode field of the JSON body.
                // For error results it is the field after the separator, which the five-argument
                // GetHostResponse fills with the HTTP status.
                string[] asrHostResponse = strHostResponse.Split(AesdkConstant.MconstFS);
                if (Convert.ToString(asrHostResponse[0]) == "00")
                {
                    ServiceProvider.HostApiManager.HostApiBase.HostResponse hostResponse = null;
                    // A body that is not valid JSON for HostResponse throws, and the catch returns
                    // 0. A null result leaves responseCode empty, which falls to the default case.
                    hostResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ServiceProvider.HostApiManager.HostApiBase.HostResponse>(asrHostResponse.Length > 1 ? asrHostResponse[1] : string.Empty);
                    if (hostResponse != null)
                        responseCode = hostResponse.responseCode;
                }
                else
                {
                    responseCode = asrHostResponse.Length > 1 ? asrHostResponse[1] : string.Empty;
                }

                // Returns 1 for the listed HTTP 4xx and 5xx codes and for host codes 512, 561,
                // 351, 478, 597, 228, 345 and 346. Matching is on exact strings, so "0503" or "
                // 503" returns 0.
                switch (responseCode)
                {
                    case "400":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Bad Request.");
                        return 1;
                    case "401":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Unauthorized.");
                        return 1;
                    case "402":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Payment Required.");
                        return 1;
                    case "403":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Forbidden.");
                        return 1;
                    case "404":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Not Found.");
                        return 1;
                    case "405":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Method Not Allowed.");
                        return 1;
                    case "406":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Not Acceptable.");
                        return 1;
                    case "407":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Proxy Authentication Required.");
                        return 1;
                    case "408":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Request Timeout.");
                        return 1;
                    case "409":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Conflict.");
                        return 1;
                    case "410":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Gone.");
                        return 1;
                    case "411":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Length Required.");
                        return 1;
                    case "412":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Precondition Failed.");
                        return 1;
                    case "413":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Request Entity Too Large.");
                        return 1;
                    case "414":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Request-URI Too Long.");
                        return 1;
                    case "415":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Unsupported Media Type.");
                        return 1;
                    case "416":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Requested Range Not Satisfiable.");
                        return 1;
                    case "417":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Expectation Failed.");
                        return 1;
                    case "418":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => I'm a teapot.");
                        return 1;
                    case "421":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Misdirected Request.");
                        return 1;
                    case "422":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Unprocessable Entity.");
                        return 1;
                    case "423":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Locked.");
                        return 1;
                    case "424":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Failed Dependency.");
                        return 1;
                    case "426":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Upgrade Required.");
                        return 1;
                    case "428":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Precondition Required.");
                        return 1;
                    case "429":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Too Many Requests.");
                        return 1;
                    case "431":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Request Header Fields Too Large.");
                        return 1;
                    case "451":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Unavailable For Legal Reasons.");
                        return 1;
                    case "500":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Internal Switch Error.");
                        return 1;
                    case "501":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Not Implemented.");
                        return 1;
                    case "502":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Bad Gateway.");
                        return 1;
                    case "503":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Service Unavailable.");
                        return 1;
                    case "504":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Gateway Timeout.");
                        return 1;
                    case "505":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => HTTP Version Not Supported.");
                        return 1;
                    case "506":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Variant Also Negotiates.");
                        return 1;
                    case "507":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Insufficient Storage.");
                        return 1;
                    case "508":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Loop Detected.");
                        return 1;
                    case "510":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Not Extended.");
                        return 1;
                    case "511":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status Received => Network Authentication Required.");
                        return 1;

                    // These host-level codes also count as connection failures when they come from
                    // the responseCode of a "00" body.
                    case "512":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => PLEASE TRY AGAIN 512.");
                        return 1;
                    case "561":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => PLEASE TRY AGAIN 561.");
                        return 1;
                    case "351":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => PLEASE TRY AGAIN 351.");
                        return 1;
                    case "478":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => PLEASE TRY AGAIN 478.");
                        return 1;
                    case "597":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => No Response from Processor.");
                        return 1;
                    case "228":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => Processor not reachable.");
                        return 1;
                    case "345":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => HSM NOT REACHABLE.");
                        return 1;
                    case "346":
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "Host Status Received => HSM FAILED TO RESPONSE.");
                        return 1;
                    // Unlisted codes and the empty string return 0. An "01" result from the
                    // two-argument GetHostResponse ends with an empty field, so it returns 0 here,
                    // and DoGaldeNoCommunication checks the "01" prefix separately.
                    default:
                        Log.Info(AesdkMethod.GetThreadID(threadId) + "HTTP Status " + responseCode + ".");
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // Any error while splitting or parsing is treated as normal flow and returns 0.
                Log.Info(AesdkMethod.GetThreadID(threadId) + "Error in GetConnectionStatusFromHTTPCode: " + ex.Message);
                return 0;
            }

        }

        /// <summary>
        /// Maps the numeric prefix used in PerformFailoverHandling to text: 0 gives APPROVED, 1
        /// UNABLE TO CONNECT, 2 TIMEOUT, and every other value, including 3 and negatives, INVALID
        /// RESPONSE.
        /// </summary>
        public static string GetErrorMesssge(int intErrorCode)
        {
            if (intErrorCode == 0)
                return "APPROVED";
            else if (intErrorCode == 1)
                return "UNABLE TO CONNECT";
            else if (intErrorCode == 2)
                return "TIMEOUT";
            else return "INVALID RESPONSE";

        }
    }
}
