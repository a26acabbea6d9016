using AESDK.AES;
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Runtime.Remoting;
using System.Net.Sockets;
using System.Net.Security;
using ServiceManager;
using System.IO;
using TransactionManager.DbManager;
using ServiceManager.LoggerManager;
using ServiceManager.SecurityManager;
using ServiceManager.UtilityManager;
using System.Xml;
using System.Net.NetworkInformation;
using System.Threading;
using System.Reflection;
using log4net;
using ServiceManager.ResponseHandler;
using System.Text.RegularExpressions;
using TransactionManager.StateManager;
using Newtonsoft.Json;
using TransactionManager.MessageBuilder;
using System.Security.Cryptography;

namespace TransactionManager.TransactionHandler
{
    /// <summary>
    /// Description: Creates and communicates with the Host 
    /// </summary>
    /// 
    public class ClGaldeNoHostService
    {
        /// <summary>
        /// The class logger takes general traffic; the three named loggers below separate
        /// store-and-forward, SM and registration traffic, chosen either from serviceType in
        /// ProcessHostRequest or from Request_Type in the relay overload of GetHostResponse.
        /// </summary>
        private  static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ILog SNF_log = LogManager.GetLogger("SNFAPP");
        private static readonly ILog SM_log = LogManager.GetLogger("SMFILEAPPENDER");
        private static readonly ILog Reglog = LogManager.GetLogger("REGFILEAPPENDER");

        /// <summary>
        /// Used only to parse the key exchange request and the key exchange reply into JSONPARAMS.
        /// </summary>
        private ClServiceManager objServMngr = new ClServiceManager();
        /// <summary>
        /// Static, so it is shared by every instance; it is set only when the processor check finds
        /// no "228" error, and stays at its default until then. The processor-not-reachable alert
        /// reports this value.
        /// </summary>
        private static DateTime lastProcesserConnectedTime;
        /// <summary>
        /// Replaced with a new ClSMAlertRequest at the start of every GenericThreadAlertCall; the
        /// alert lambdas read this field when their thread runs.
        /// </summary>
        private  ClSMAlertRequest objSMAlertRequest;
        /// <summary>
        /// Compared with the EncFlag value of a key exchange request; only when they are equal is
        /// the STX..ETX body AES-decrypted before it is rewritten.
        /// </summary>
        private string strPED_Default_Encryption = "2";

        /// <summary>
        /// Description: Parses the given url and returns its host name 
        /// </summary>
        /// <param name="strURI"></param>
        /// <returns></returns>
        public string GetHostName(string strURI)
        {
            // Stays empty when the URI cannot be parsed, so callers get "" rather than an
            // exception.
            string strHostName = string.Empty;

            try
            {
                UriBuilder myUri = new UriBuilder(strURI);
                strHostName = myUri.Host;

            }
            catch(Exception e)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[GetHostName] Exception : " + e.Message);
            }
            return strHostName;
        }

        /// <summary>
        /// Description : Process Host request and gets response from Host
        /// </summary>
        /// <param name="request"></param>
        /// <param name="url"></param>
        /// <param name="timeout"></param>
        /// <param name="clientID"></param>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        /// 
        public string ProcessHostRequest(string request, string url, int timeout, int clientID, int serviceType = 0)
        {
            // The result is always a separator-delimited status string; the fallback below makes
            // sure callers never get an empty or null value.
            string strHostResponse = "";
            ILog LogWriter = null;
            // serviceType 11 routes logs to the store-and-forward logger, 99 and 22 to the SM
            // logger, anything else to the class logger. The same value 99 also suppresses
            // monitoring alerts inside GetHostResponse.
            if (serviceType == 11)
                LogWriter = SNF_log;
            else if (serviceType == 99 || serviceType == 22)
                LogWriter = SM_log;
            else
                LogWriter = log;

            ServiceManager.LoggerManager.Logger.Write_Info_Log("[ProcessHostRequest] Received Request : " + request, clientID, LogWriter);
            // The URL is written as hex via StringToHex rather than as plain text.
            ServiceManager.LoggerManager.Logger.Write_Info_Log("[ProcessHostRequest] Requested URL : " + ServiceManager.UtilityManager.UtilsMethods.StringToHex(url) + " , Timeout=>" + timeout, clientID, LogWriter);
            try
            {
                // GetHostResponse handles its own exceptions and returns a coded string, so this
                // catch mainly guards the alert check below, whose JSON parsing can throw.
                strHostResponse = GetHostResponse(request, url, timeout, clientID, serviceType, LogWriter);
                // The processor reachability alert is only evaluated when SM alerts are enabled in
                // configuration.
                if (AESDK_CONFIG.SMALLOW)
                {
                    CheckPROCESSOR_NOT_REACHABLEAlert(strHostResponse);
                }

                // A missing response becomes code "03" with two empty fields, the same shape the
                // catch block returns.
                if (strHostResponse == "" || strHostResponse == string.Empty || strHostResponse == null)
                {
                    strHostResponse = "03\u001C\u001C";
                }
            }
            catch (Exception e)
            {
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "[ProcessHostRequest] Exception : " + e.Message);
                LogWriter.Error(GlobalVar.gThreadNo(clientID) + "[ProcessHostRequest] StackTrace : " + e.StackTrace);
                
                strHostResponse = "03\u001C\u001C";
            }
            return strHostResponse;
        }

        private void CheckPROCESSOR_NOT_REACHABLEAlert(string strHostResponse)
        {
            string strErrorCode = string.Empty;

            // Split always returns at least one element, so index 0 exists even for a result with
            // no separator.
            string[] g_arrstrResParam = strHostResponse.Split('\u001C');

            if (Convert.ToString(g_arrstrResParam[0]) == "00")
            {
                HostResponse commonResponse = null;
                // When there is no second field an empty string is parsed; a null result leaves
                // strErrorCode empty, which falls to the resolve branch.
                commonResponse = JsonConvert.DeserializeObject<HostResponse>(g_arrstrResParam.Length > 1 ? g_arrstrResParam[1] : "");
                if (commonResponse != null)
                    strErrorCode = commonResponse.responseCode;
            }
            else
            {
                strErrorCode = g_arrstrResParam.Length > 1 ? g_arrstrResParam[1] : string.Empty;
            }

            if (strErrorCode == "228")
            {
                //Update SM
                GenericThreadAlertCall("CreateProcessorNotReachableAlert", AESDK_CONFIG.TERMINAL_ID);
            }
            else
            {
                // The time is recorded before the resolve alert is queued, so a later
                // not-reachable alert reports the last moment a response passed this check.
                lastProcesserConnectedTime = DateTime.Now;
                //Connected
                //Update SM
                GenericThreadAlertCall("ResolveProcessorNotReachableAlert", AESDK_CONFIG.TERMINAL_ID);
            }

        }

        /// <summary>
        /// Description: Communicates with given Host URL and gets the response back
        /// </summary>
        /// <param name="strRequest"></param>
        /// <param name="strHostUrl"></param>
        /// <param name="intTimeoutInMS"></param>
        /// <param name="inClientID"></param>
        /// <param name="intServiceType"></param>
        /// <returns></returns>
        private string GetHostResponse(string strRequest, string strHostUrl, int intTimeoutInMS, int inClientID, int intServiceType, ILog LogWriter)
        {
            String HostResponse = String.Empty;
            string resRegNumStatus = string.Empty;

            KoreanResRegNumGenerator requestCreator = new KoreanResRegNumGenerator();

            WebResponse HostWebResponse = null;

            try
            {
                // Taken before TLS setup and the body write, so the delay compared against the
                // tolerance covers the whole exchange.
                DateTime startTime = DateTime.Now;
                // HOSTCOMMUNICATIONMODE 2, 3 and 4 pin TLS 1.0, 1.1 and 1.2; any other value
                // allows all three. ServicePointManager.SecurityProtocol is process-wide, so this
                // also applies to other requests made afterwards, including the relay overload,
                // which sets TLS 1.2.
                if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 2)
                {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls);
                }
                else if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 3)
                {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls11);
                }
                else if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 4)
                {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls12);
                }
                else
                {
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12);
                }

                HttpWebRequest WebRequest = (HttpWebRequest)System.Net.WebRequest.Create(strHostUrl);

                WebRequest.Method = "POST";
                WebRequest.ContentType = "application/json";
                WebRequest.UserAgent = "Java/1.7.0_51";
                // ContentLength is the character count while the body is written with
                // Encoding.Default, so the two agree only when every character of the request
                // encodes to a single byte; otherwise the byte count sent differs from the
                // declared length.
                WebRequest.ContentLength = strRequest.Length;
                WebRequest.Proxy = null;
                WebRequest.KeepAlive = false;
                // Timeout bounds obtaining the request stream and the response, using the caller's
                // value; reads and writes on the streams are bounded separately by a fixed 3000
                // ms.
                WebRequest.Timeout = intTimeoutInMS;
                WebRequest.ReadWriteTimeout = 3000;

                if (AESDK_CONFIG.BYPASS_CERTIFICATE)
                {
                    ServicePointManager.CertificatePolicy = new BypassCertificatePolicy();
                    ServiceManager.LoggerManager.Logger.Write_Info_Log("Processing Request with Bypassing Certificate ... ", GlobalVar.gintClientNo, LogWriter);
                }
                else if (GlobalVar.IsSecurityCertificateBypass && Regex.Match(strHostUrl,
                    @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                {
                    // Removes only the name mismatch bit before testing, so a certificate for
                    // another name is accepted for an IP URL while chain or availability errors
                    // still reject it.
                    WebRequest.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                        (sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None;
                    ServiceManager.LoggerManager.Logger.Write_Info_Log("Processing Request with host name check relaxed for IP address ... ", GlobalVar.gintClientNo, LogWriter);
                }

                // The body must be fully written and the stream disposed before GetResponse is
                // called; disposing the writer closes the request stream.
                using (var streamWriter = new StreamWriter(WebRequest.GetRequestStream(), Encoding.Default))
                {
                    streamWriter.Write(strRequest);
                    streamWriter.Close();
                }

                // This inner try covers only the receive step, so that timeouts while waiting for
                // the host are answered here with an alert; every other WebException goes to the
                // outer handler via the rethrow.
                try
                {
                    HostWebResponse = WebRequest.GetResponse();
                    // Stamped on any received response, in MMddyyyyHHmmss format, into shared
                    // global state.
                    GlobalVar.gstrLastConnectionTime = DateTime.Now.ToString("MMddyyyyHHmmss");

                    // Response time and recovery alerts run only when SM alerts are enabled and
                    // the caller is not service type 99.
                    if (AESDK_CONFIG.SMALLOW && intServiceType != 99)
                    {
                        TimeSpan diff = DateTime.Now - startTime;

                        int DelayedTransTolerance = Convert.ToInt32(AESDK_CONFIG.TRANSACTION_DELAY_TIME);
                        if (diff.TotalSeconds > DelayedTransTolerance)
                        {
                            GenericThreadAlertCall("CreateDelayedTransResponseTimeAlert", AESDK_CONFIG.TERMINAL_ID, diff.TotalSeconds.ToString());
                        }
                        else
                        {
                            GenericThreadAlertCall("ResolveDelayedTransResponseTimeAlert", AESDK_CONFIG.TERMINAL_ID);
                        }

                        // Any received response also resolves the communication failure and
                        // offline alerts, whatever the response time was.
                        GenericThreadAlertCall("ResolveHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID);
                        GenericThreadAlertCall("ResolveOfflineModeAlert", AESDK_CONFIG.TERMINAL_ID);
                    }

                }
                catch (WebException exp)
                {
                    // HTTP error statuses are not in this list; they come through as ProtocolError
                    // and are rethrown for the outer handler to classify by status code.
                    if (exp.Status == WebExceptionStatus.Timeout ||
                            exp.Status == WebExceptionStatus.ConnectionClosed ||
                            exp.Status == WebExceptionStatus.ReceiveFailure ||
                            exp.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        // This timeout result carries no status number, only "02" and the
                        // separator, and it is the only path that creates the response timeout
                        // alert.
                        HostResponse = "02\u001C";
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[" + exp.Status.ToString() + "] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);

                        if (AESDK_CONFIG.SMALLOW)
                        {
                            GenericThreadAlertCall("CreateHostResponseTimeoutAlert", AESDK_CONFIG.TERMINAL_ID);
                        }
                        return HostResponse;
                    }
                    // A bare throw keeps the original exception and stack for the outer catch.
                    throw;
                }

                Stream dataStream = HostWebResponse.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                HostResponse = reader.ReadToEnd();

                // When the body carries encryptionFlag "00" the logged copy is passed through
                // GetAESEncryptedText keyed by the current time, so the plain STX..ETX body is not
                // logged; other bodies are logged as received. The returned value is the raw body
                // in both cases.
                if (HostResponse.Contains("\"encryptionFlag\":\"00\""))
                {
                    ServiceManager.LoggerManager.Logger.Write_Info_Log("[GetHostResponse] Response received from host : " + GetAESEncryptedText(HostResponse, DateTime.Now.ToString("ddMMyyyyhhmmss")), GlobalVar.gintClientNo, LogWriter);
                }
                else
                {
                    ServiceManager.LoggerManager.Logger.Write_Info_Log("[GetHostResponse] Response received from host : " + HostResponse, GlobalVar.gintClientNo, LogWriter);
                }

                return "00\u001C" + HostResponse;
            }
            catch (WebException exp)
            {
                // ProtocolError with a response object means the server answered with an HTTP
                // error status; its numeric value, such as "404", becomes the second field of the
                // result.
                if (exp.Status == WebExceptionStatus.ProtocolError && exp.Response != null)
                {
                    HttpWebResponse Errorresponse = (HttpWebResponse)exp.Response;

                    resRegNumStatus = ((int)Errorresponse.StatusCode).ToString();
                    if (Errorresponse.StatusCode == HttpStatusCode.NotFound ||
                        Errorresponse.StatusCode == HttpStatusCode.Forbidden ||
                        Errorresponse.StatusCode == HttpStatusCode.Gone ||
                        Errorresponse.StatusCode == HttpStatusCode.ServiceUnavailable ||
                        Errorresponse.StatusCode == HttpStatusCode.Unauthorized ||
                        exp.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        HostResponse = "01\u001C" + resRegNumStatus;
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[Communication Error] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                        if (AESDK_CONFIG.SMALLOW && intServiceType != 99)
                        {
                            GenericThreadAlertCall("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID);
                        }
                        return HostResponse;
                    }
                    else if (Errorresponse.StatusCode == HttpStatusCode.RequestTimeout ||
                        Errorresponse.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        HostResponse = "02\u001C" + resRegNumStatus;
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[Timeout] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                        return HostResponse;
                    }
                    else
                    {
                        HostResponse = "03\u001C" + resRegNumStatus;
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[WebException] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                        return HostResponse;
                    }
                }

                if (exp.Status == WebExceptionStatus.SecureChannelFailure ||
                    exp.Status == WebExceptionStatus.TrustFailure)
                {
                    if (Regex.Match(strHostUrl,
                    @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                    {
                        GlobalVar.IsSecurityCertificateBypass = true;
                        ServiceManager.LoggerManager.Logger.Write_Info_Log("Setting up the ByPassCertificate Flag : True ", GlobalVar.gintClientNo, LogWriter);
                    }

                    HostResponse = "01\u001C" + resRegNumStatus;
                    ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[" + exp.Status.ToString() + "] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                    if (AESDK_CONFIG.SMALLOW && intServiceType != 99)
                    {
                        GenericThreadAlertCall("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID);
                    }
                    return HostResponse;
                }
                else if (exp.Status == WebExceptionStatus.Timeout)
                {
                    HostResponse = "02\u001C" + resRegNumStatus;
                    ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[" + exp.Status.ToString() + "] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                    return HostResponse;
                }
                else if (exp.Status == WebExceptionStatus.ConnectFailure ||
                            exp.Status == WebExceptionStatus.NameResolutionFailure ||
                            exp.Status == WebExceptionStatus.ConnectionClosed ||
                            exp.Status == WebExceptionStatus.ProtocolError ||
                            exp.Status == WebExceptionStatus.SendFailure ||
                            exp.Status == WebExceptionStatus.ServerProtocolViolation ||
                            exp.Status == WebExceptionStatus.KeepAliveFailure ||
                            string.IsNullOrEmpty(Convert.ToString(exp.Response)))
                {
                    HostResponse = "01\u001C" + resRegNumStatus;
                    ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[" + exp.Status.ToString() + "] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                    if (AESDK_CONFIG.SMALLOW && intServiceType != 99)
                    {
                        GenericThreadAlertCall("CreateHostCommunicationFailureAlert", AESDK_CONFIG.TERMINAL_ID);
                    }
                    return HostResponse;
                }
                else
                {
                    HostResponse = "03\u001C" + resRegNumStatus;
                    ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[" + exp.Status.ToString() + "] : " + exp.Message, GlobalVar.gintClientNo, LogWriter);
                    return HostResponse;
                }

            }
            catch (Exception ex)
            {
                HostResponse = "03\u001C" + resRegNumStatus;
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostResponse] Exception in Host communication[Exception] : " + ex.Message, GlobalVar.gintClientNo, LogWriter);
                return HostResponse;
            }
            finally
            {
                requestCreator = null;
            }

        }

        /// <summary>
        /// Probes reachability by opening a TCP connection to port 443 of the given host or
        /// address, whatever port the service URL uses. It returns true only when the connect
        /// finishes within the timeout; a wait that runs out returns false, and a refused or failed
        /// connect throws at EndConnect, is logged and also returns false. Disposing the client
        /// closes the socket in every case.
        /// </summary>
        private bool IsDomainAlive(string aDomain, int aTimeoutSeconds)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    var asyncVal = client.BeginConnect(aDomain, 443, null, null);
                    var wait = asyncVal.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(aTimeoutSeconds));
                    if (!wait)
                    {
                        return false;
                    }

                    client.EndConnect(asyncVal);
                    return true;
                }
            }
            catch(Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[IsDomainAlive] Exception : " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns "YES" when the host answered on port 443 or a cached IP could be substituted,
        /// otherwise "NO". strNewHosturl starts as the input URL and is only replaced with a URL
        /// built from the cached IP when the live probe fails. Resolution errors are logged and
        /// treated as a failed probe, so the cached-IP fallback still runs.
        /// </summary>
        public string CheckDNSServer(string strHostURL, out string strNewHosturl, int intClientNo)
        {
            log4net.ILog LogWriter = log;

            ServiceManager.LoggerManager.Logger.Write_Info_Log("Host Url => " + strHostURL, intClientNo, LogWriter);
            string sReply = string.Empty;
            strNewHosturl = strHostURL;
            string strDomain = string.Empty;
            try
            {
                bool fAlive = false;
                DateTime startTime = DateTime.Now;
                try
                {
                    string[] strUrlDetails = System.Text.RegularExpressions.Regex.Split(strHostURL.ToLower().Replace("https://", "").Replace("http://", ""), "/");
                    // Only the first address returned by DNS is probed.
                    strDomain = System.Net.Dns.GetHostAddresses(strUrlDetails[0])[0].ToString();
                    // Reset after DNS resolution, so the elapsed time logged on success covers
                    // only the connect probe.
                    startTime = DateTime.Now;

                    if (!string.IsNullOrEmpty(strDomain))
                    {
                        // fAlive is captured by the closure and written on the child thread; the
                        // main thread reads it after Join, and it stays false if the probe did not
                        // finish.
                        ThreadStart childref = new ThreadStart(() =>
                        {
                            fAlive = IsDomainAlive(strDomain, 3);
                        });
                        Thread childThread = new Thread(childref);
                        childThread.Start();

                        // Join waits three seconds, the same as the connect wait inside
                        // IsDomainAlive; if the thread has not finished it is aborted and the
                        // probe counts as failed.
                        if (!childThread.Join(TimeSpan.FromSeconds(3)))
                        {
                            childThread.Abort();
                            ServiceManager.LoggerManager.Logger.Write_Error_Log(" Host not reachable, IsDomainAlive timed out.", intClientNo, LogWriter);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ServiceManager.LoggerManager.Logger.Write_Error_Log("[CheckDNSServer] Exception : " + ex.Message, intClientNo, LogWriter);
                }

                TimeSpan elapsedSpan = (DateTime.Now - startTime);

                if (fAlive == false)
                {
                    sReply = "NO";
                    // The cached address comes from GlobalVar.GetDomainIPAddress for the full URL;
                    // when one exists the reply is "YES" even though the live probe failed.
                    strDomain = ServiceManager.UtilityManager.GlobalVar.GetDomainIPAddress(strHostURL);
                    if (!string.IsNullOrEmpty(strDomain))
                    {
                        strNewHosturl = ServiceManager.UtilityManager.GlobalVar.generateNewIPHostUrl(strHostURL, strDomain);
                        ServiceManager.LoggerManager.Logger.Write_Info_Log("New Host URL (cached IP) => " + strNewHosturl, intClientNo, LogWriter);
                        sReply = "YES";
                    }
                    else
                    {
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("Cached IP not found for URL", intClientNo, LogWriter);
                    }
                }
                else
                {
                    sReply = "YES";
                    ServiceManager.LoggerManager.Logger.Write_Info_Log("Host connected successfully, Time : " + elapsedSpan.TotalMilliseconds, intClientNo, LogWriter);
                }
            }
            catch (Exception ex)
            {
                sReply = "NO";
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[CheckDNSServer] Exception => " + ex.Message, intClientNo, LogWriter);
            }

            return sReply;
        }

        /// <summary>
        /// Description: sends key exchange request and handles response accordingly
        /// </summary>
        /// <param name="strHost_Request"></param>
        /// <param name="strHost_Url"></param>
        /// <param name="intHost_TimeOut"></param>
        /// <param name="intClientNo"></param>
        /// <returns></returns>
        public string Process_KeyExchange(string strHost_Request, string strHost_Url, int intHost_TimeOut, int intClientNo)
        {
            string Host_Response = string.Empty;
            string response_String = string.Empty;
            string WSPrimaryURL = string.Empty;
            string WSSecURL = string.Empty;

            ClTIDSetup ObjTIDSetup = new ClTIDSetup();
            TransactionManager.DbManager.DbHandler objDBManager = new TransactionManager.DbManager.DbHandler();

            string strFetchCommData = string.Empty;
            try
            {
                WSPrimaryURL = AESDK_CONFIG.SERVICE_URL;
                WSSecURL = AESDK_CONFIG.SEC_SERVICE_URL;

                // The four values are cut out of the request with GlobalVar.Between using the
                // marker pairs shown; the terminal id comes from the formFactorId field of the
                // embedded JSON.
                string strKeyExchReqResult = GlobalVar.Between(strHost_Request, "&TxnDetails=", "&AdditionalInfo=").Trim();
                string strTid = GlobalVar.Between(strHost_Request, "formFactorId\":\"", "\",\"txnDateTime");
                string strDataTime = GlobalVar.Between(strHost_Request, "&DateTime=", "&EncFlag=");
                string strEncgFlag = GlobalVar.Between(strHost_Request, "&EncFlag=", "&TxnDetails=");

                // The decryption key is "AP" + DateTime repeated twice, so a DateTime value X
                // gives "APXAPX". The header before STX and the footer from ETX onwards are kept
                // unchanged. If STX is absent, IndexOf returns -1, Substring throws and the outer
                // catch makes the method return an empty string.
                if (strEncgFlag == strPED_Default_Encryption)
                {
                    string strHeader = strKeyExchReqResult.Substring(0, strKeyExchReqResult.IndexOf("STX"));
                    string strFooter = strKeyExchReqResult.Substring(strKeyExchReqResult.IndexOf("ETX"));
                    string strJsonBody = GlobalVar.Between(strKeyExchReqResult, "STX", "ETX");
                    string strKey = "AP" + strDataTime + "AP" + strDataTime;
                    strKeyExchReqResult = strHeader + "STX" + ServiceManager.UtilityManager.UtilsMethods.AESDecryptedText(strJsonBody, strKey) + strFooter;
                }

                // Split again because the text may have just been decrypted and rebuilt.
                string strHeader_ = strKeyExchReqResult.Substring(0, strKeyExchReqResult.IndexOf("STX"));
                string strFooter_ = strKeyExchReqResult.Substring(strKeyExchReqResult.IndexOf("ETX"));
                string strJsonBody_ = GlobalVar.Between(strKeyExchReqResult, "STX", "ETX");

                // Parsed before the rewrite; later only its CURRENTAPPLICATIONVERSION is used for
                // the stored setup.
                JSONPARAMS objJSONRes = objServMngr.ParseJsonResponse(strKeyExchReqResult);

                // The body travels as hex: it is decoded, fields "3.24" to "3.27" are filled with
                // the primary and secondary host names and IP addresses, and it is re-encoded.
                // Only fields written exactly as "key":"" are replaced, so values already filled
                // by the caller are left alone.
                strJsonBody_ = ServiceManager.UtilityManager.UtilsMethods.HexToString(strJsonBody_);

                strJsonBody_ = strJsonBody_.Replace("\"3.24\":\"\"", "\"3.24\":\"" + GetHostName(WSPrimaryURL) + "\"");
                strJsonBody_ = strJsonBody_.Replace("\"3.25\":\"\"", "\"3.25\":\"" + GetHostName(WSSecURL) + "\"");
                strJsonBody_ = strJsonBody_.Replace("\"3.26\":\"\"", "\"3.26\":\"" + GlobalVar.GetIPAddressFromURL(WSPrimaryURL) + "\"");
                strJsonBody_ = strJsonBody_.Replace("\"3.27\":\"\"", "\"3.27\":\"" + GlobalVar.GetIPAddressFromURL(WSSecURL) + "\"");

                strKeyExchReqResult = strHeader_ + "STX" + ServiceManager.UtilityManager.UtilsMethods.StringToHex(strJsonBody_) + strFooter_;

                //Bug Id:30025 | backward compatibility feature implementation
                if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    ClGaldeNoHostService HostService = new ClGaldeNoHostService();
                    CommDataLayer objSendDataLayer = new CommDataLayer();
                    objSendDataLayer.Request_Type = ClConstants.TransactionTypeCode.Transaction;
                    objSendDataLayer.Primary_URL = AESDK_CONFIG.SERVICE_URL;
                    objSendDataLayer.Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL;
                    objSendDataLayer.Request = JsonConvert.DeserializeObject<ServiceManager.ResponseHandler.HostRequest>(strKeyExchReqResult, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    objSendDataLayer.Thread_Id = Convert.ToString(GlobalVar.gintClientNo);
                    // The 60000 timeout travels inside the relay payload; the local HTTP call in
                    // the relay overload does not set its own timeout.
                    objSendDataLayer.TimeOut = "60000";

                    CommDataLayer objFetchDataLayer = new CommDataLayer();
                    for (int i = 0; i < 3; i++)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Key Exchange Tries : " + (i + 1));
                        objFetchDataLayer = HostService.GetHostResponse(objSendDataLayer);
                        if (objFetchDataLayer.ServerStatusCode == "00")
                        {
                            break;
                        }
                    }

                    if (objFetchDataLayer.Response != null)
                    {
                        strFetchCommData = JsonConvert.SerializeObject(objFetchDataLayer.Response, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        Host_Response = "00\u001C" + strFetchCommData;
                    }
                    else
                    {
                        Host_Response = "03\u001C\u001C";
                    }
                }
                else
                {
                    // The direct path uses client number 1 and service type 0, so it logs through
                    // the class logger and can raise alerts.
                    Host_Response = ProcessHostRequest(strKeyExchReqResult, strHost_Url, intHost_TimeOut, 1, 0);
                }

                string[] strArrResp = Host_Response.Split('\u001C');
                string Host_Respo = (strArrResp.Length > 1 ? strArrResp[1] : "");

                // Only code "00" stores a key: the reply is parsed for AES_KEY and OSVERSION and
                // saved for the terminal id taken from the request.
                if (strArrResp[0] == "00")
                {
                    JSONPARAMS objSeedKey = new JSONPARAMS();
                    objSeedKey = objServMngr.ParseJsonResponse(Host_Respo);

                    ObjTIDSetup.TID = strTid;
                    ObjTIDSetup.SeedKey = objSeedKey.AES_KEY;
                    ObjTIDSetup.OSVersion = objSeedKey.OSVERSION;
                    if (objJSONRes != null)
                    {
                        ObjTIDSetup.CurrentApplicationVersion = objJSONRes.CURRENTAPPLICATIONVERSION; //it will be same as key exchnge request
                    }
                    else
                    {
                        // Used only when the request JSON could not be parsed.
                        ObjTIDSetup.CurrentApplicationVersion = "12.13";
                    }

                    objDBManager.UpdateSeedKey(ObjTIDSetup, intClientNo);
                    
                }

                //Bug Id:30025 | backward compatibility feature implementation
                try
                {
                    // Once the exchange has run without an exception, whatever its result, the
                    // marker file in the application base directory is deleted; failures here are
                    // swallowed so they cannot change the returned response.
                    string strBackwardCompFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "BackwordCompMode.dat";
                    if (File.Exists(strBackwardCompFilePath))
                    {
                        File.Delete(strBackwardCompFilePath);
                        log.Info("Backward compatibility mode set to Off.");
                    }
                }
                catch (Exception)
                { }
            }
            catch (Exception exp)
            {
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[Process_KeyExchange] Exception : " + exp.Message, intClientNo, log);
                response_String = "03\u001C";
            }
            // Returned unchanged on success; after an exception it holds whatever value it had
            // reached, usually empty.
            return Host_Response;
        }

        /// <summary>
        /// Description: Returns the App Server URL which is configured accordingly
        /// </summary>
        /// <returns></returns>
        public string GetHostURL(UrlType urlType, UrlMode urlMode, string strCustomUrl = null)
        {
            string updatedUrl = string.Empty;
            try
            {
                string strHostURL = string.Empty;
                string strHostURLAddress = string.Empty;

                if (!string.IsNullOrEmpty(strCustomUrl))
                {
                    strHostURL = strHostURLAddress = strCustomUrl;
                }
                else
                {
                    strHostURL = AESDK_CONFIG.SERVICE_URL;
                    strHostURLAddress = AESDK_CONFIG.SEC_SERVICE_URL;
                }

                string strHostFetchURL = "/galdeno/api/galdenoServices/transactionService";
                // The push path ends in the segment returned by
                // GlobalVar.GetFormFactor_URLDetails.
                string strHostPushURL = string.Format("/galdeno/api/{0}", GlobalVar.GetFormFactor_URLDetails());

                Uri hostUrlDetail = null;
                if (urlMode == UrlMode.PrimaryURL)
                {
                    hostUrlDetail = new Uri(strHostURL);
                    updatedUrl = string.Concat(hostUrlDetail.Scheme, "://", hostUrlDetail.Authority);
                }
                else if(urlMode == UrlMode.SecondaryURL)
                {
                    hostUrlDetail = new Uri(strHostURLAddress);
                    updatedUrl = string.Concat(hostUrlDetail.Scheme, "://", hostUrlDetail.Authority);
                }

                // If urlMode matched neither case, updatedUrl is still empty here and the result
                // is the bare path.
                if (urlType == UrlType.FetchURL)
                {
                    updatedUrl += strHostFetchURL;
                }
                else if (urlType == UrlType.PushURL)
                {
                    updatedUrl += strHostPushURL;
                }

            }
            catch(Exception e)
            {
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostURL] Exception : " + e.Message, 1, log);
            }
            return updatedUrl;
        }

        /// <summary>
        /// Description: Returns the App Server URL which is configured accordingly
        /// </summary>
        /// <returns></returns>
        public string GetUpdatedHostURL(UrlType urlType, UrlMode urlMode, string strCustomUrl)
        {
            string updatedUrl = string.Empty;
            string strHostURL = string.Empty;
            string strHostURLAddress = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(strCustomUrl) && urlMode == UrlMode.PrimaryURL)
                {
                    strHostURL = "https://" + strCustomUrl;
                }
                else
                {
                    strHostURL = AESDK_CONFIG.SERVICE_URL;
                }

                if (!string.IsNullOrEmpty(strCustomUrl) && urlMode == UrlMode.SecondaryURL)
                {
                    strHostURLAddress = "https://" + strCustomUrl;
                }
                else
                {
                    strHostURLAddress = AESDK_CONFIG.SEC_SERVICE_URL;
                }

                string strHostFetchURL = "/galdeno/api/galdenoServices/transactionService";
                string strHostPushURL = string.Format("/galdeno/api/{0}", GlobalVar.GetFormFactor_URLDetails());

                Uri hostUrlDetail = null;
                if (urlMode == UrlMode.PrimaryURL)
                {
                    hostUrlDetail = new Uri(strHostURL);
                    updatedUrl = string.Concat(hostUrlDetail.Scheme, "://", hostUrlDetail.Authority);
                }
                else if (urlMode == UrlMode.SecondaryURL)
                {
                    hostUrlDetail = new Uri(strHostURLAddress);
                    updatedUrl = string.Concat(hostUrlDetail.Scheme, "://", hostUrlDetail.Authority);
                }

                if (urlType == UrlType.FetchURL)
                {
                    updatedUrl += strHostFetchURL;
                }
                else if (urlType == UrlType.PushURL)
                {
                    updatedUrl += strHostPushURL;
                }

            }
            catch (Exception e)
            {
                // Logged under the [GetHostURL] tag, the same as the other builder.
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[GetHostURL] Exception : " + e.Message, 1, log);
            }
            return updatedUrl;
        }

        /// <summary>
        /// ENCRYPTS TEXT TO AES.
        /// </summary>
        /// <param name="strRequest"></param>
        /// <returns></returns>
      public string GetAESEncryptedText(string strRequest, string strDateTime)
        {
           
            string strEncryptedText = string.Empty;
            strEncryptedText = strRequest;
            string AESKey = string.Empty;
           
            try
            {
                string strjson = GlobalVar.Between(strRequest, "STX", "ETX");
                string bodyData = UtilsMethods.HexToString(strjson);
                if (!string.IsNullOrEmpty(bodyData))
                {

                    AesUtility objAES = new AesUtility();
                    // The time string is appended to the output after " Time :- ", so each log
                    // line carries the time part of its key.
                    int success = objAES.doAESEncrypt(bodyData, "<LOG_AES_KEY_PREFIX>" + strDateTime);

                    if (success == 1)
                    {
                        return objAES.Response + " Time :- " + strDateTime + " encryptionFlag :- 02";
                    }
                    else
                        return strEncryptedText;
                }
                else
                    return strEncryptedText;


            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in getAESEncryptedText : " + ex.Message);
                return strEncryptedText;
            }
            

        }

        /// <summary>
        /// Relays a request through the local AES SDK web service instead of calling the host
        /// directly: the whole CommDataLayer, stamped with this machine's name, is posted as JSON
        /// to /AESDKWebService.svc/getresponse and the reply is deserialized back into a
        /// CommDataLayer. On any failure the exception is logged and a freshly constructed
        /// CommDataLayer is returned, so callers test ServerStatusCode and Response rather than
        /// catching.
        /// </summary>
        public CommDataLayer GetHostResponse(CommDataLayer objRequestDataLayer, string strWebServerIp = "", string strWebServerPort = "")
        {
            CommDataLayer objFetchCommDataLayer = new CommDataLayer();
            try
            {
                string response = string.Empty;
                objRequestDataLayer.POS_Name = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();

                string strSendCommData = JsonConvert.SerializeObject(objRequestDataLayer, Newtonsoft.Json.Formatting.None,
                                                                     new JsonSerializerSettings
                                                                     {
                                                                         NullValueHandling = NullValueHandling.Ignore
                                                                     });

                string strSendDataRequest = JsonConvert.SerializeObject(objRequestDataLayer.Request, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                WebResponse objWebResp = null;

                // Missing WEBSERVERIP or WEBSERVERPORT keys throw, which ends in the catch and
                // returns the empty layer.
                string strAppServiceIp = GlobalVar.dictAESDKExtendedConfigINI["WEBSERVERIP"];
                string strAppServicePort = GlobalVar.dictAESDKExtendedConfigINI["WEBSERVERPORT"];

                // Init requests use the IP and port passed by the caller instead of the configured
                // ones.
                if (objRequestDataLayer.Request_Type == ClConstants.TransactionTypeCode.Init)
                {
                    strAppServiceIp = strWebServerIp;
                    strAppServicePort = strWebServerPort;
                }

                string strHostUrl = string.Empty;
                if (string.IsNullOrEmpty(strAppServicePort))
                    strHostUrl = "http://" + strAppServiceIp + "/AESDKWebService.svc/getresponse";
                else
                    strHostUrl = "http://" + strAppServiceIp + ":" + strAppServicePort + "/AESDKWebService.svc/getresponse";

                if (objRequestDataLayer.Request_Type == ClConstants.TransactionTypeCode.Transaction)
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Request sent to : " + strHostUrl);

                if (objRequestDataLayer.Request_Type == ClConstants.TransactionTypeCode.Registration)
                    Reglog.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Registration Request sent to : " + strHostUrl);

                if (objRequestDataLayer.Request_Type == ClConstants.TransactionTypeCode.StoreAndForward)
                    SNF_log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Reversal Request sent to : " + strHostUrl);

                if (objRequestDataLayer.Request_Type == ClConstants.TransactionTypeCode.Init)
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Init Request sent to : " + strHostUrl);

                HttpWebRequest WebRequest = (HttpWebRequest)System.Net.WebRequest.Create(strHostUrl);

                WebRequest.Method = "POST";
                WebRequest.ContentType = "application/json";
                WebRequest.UserAgent = "Java/1.7.0_51";
                // The declared length is the character count of the serialized JSON while the body
                // is written with Encoding.Default, so the two match only for single-byte text. No
                // Timeout is set, so the HttpWebRequest default applies.
                WebRequest.ContentLength = strSendCommData.Length;
                WebRequest.Proxy = null;
                WebRequest.KeepAlive = false;
                // Sets TLS 1.2 process-wide; the direct GetHostResponse sets its own protocol
                // again before each request.
                ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls12);

                if (AESDK_CONFIG.BYPASS_CERTIFICATE)
                {
                    ServicePointManager.CertificatePolicy = new BypassCertificatePolicy();
                }

                using (StreamWriter streamWriter = new StreamWriter(WebRequest.GetRequestStream(), Encoding.Default))
                {
                    streamWriter.Write(strSendCommData);
                    streamWriter.Close();
                }

                objWebResp = WebRequest.GetResponse();

                Stream dataStream = objWebResp.GetResponseStream();
                StreamReader reader = new StreamReader(dataStream);
                response = reader.ReadToEnd();

                // The reply replaces the fresh layer created at the top, so on success the caller
                // sees only what the relay returned.
                objFetchCommDataLayer = Newtonsoft.Json.JsonConvert.DeserializeObject<CommDataLayer>(response, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

            }
            catch (Exception ex)
            {
                log.Info("Error in Host Communication : " + ex.Message.ToString());
            }

            return objFetchCommDataLayer;
        }


        public string GetResponseFromWebService(string strHost_Json_Request, string strPrimaryURL, string strSecURL)
        {
            string strFetchCommData = string.Empty;
            string strHost_Response = string.Empty;

            try
            {
                ClGaldeNoHostService HostService = new ClGaldeNoHostService();
                CommDataLayer objSendDataLayer = new CommDataLayer();
                objSendDataLayer.Request_Type = ClConstants.TransactionTypeCode.Transaction;
                objSendDataLayer.Primary_URL = strPrimaryURL;
                objSendDataLayer.Secondary_URL = strSecURL;
                objSendDataLayer.Request = JsonConvert.DeserializeObject<ServiceManager.ResponseHandler.HostRequest>(strHost_Json_Request, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                objSendDataLayer.Thread_Id = Convert.ToString(GlobalVar.gintClientNo);
                objSendDataLayer.TimeOut = "60000";

                CommDataLayer objFetchDataLayer = new CommDataLayer();
                objFetchDataLayer = HostService.GetHostResponse(objSendDataLayer);


                if (objFetchDataLayer.Response != null)
                {
                    strFetchCommData = JsonConvert.SerializeObject(objFetchDataLayer.Response, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    strHost_Response = "00\u001C" + strFetchCommData;
                }
                else
                {
                    strHost_Response = "03\u001C\u001C";
                }

            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in GetResponseFromWebService : " + ex.Message);
            }

            return strHost_Response;
        }


        /// <summary>
        /// Starts the named monitoring alert on a background thread so the caller never waits for
        /// it and the thread does not keep the process alive. The lambdas read
        /// AESDK_CONFIG.TERMINAL_ID and the other captured arguments when the thread runs. An
        /// unrecognised alert name leaves childref null, the Thread constructor throws
        /// ArgumentNullException, and the failure is only logged.
        /// </summary>
        public void GenericThreadAlertCall(string AlertCalledFor, string terminalID, string transTimeSpan = "", string intTransactionCount = "", ClSMRequestParameter objSMRequestParameter = null, string ResponseText = "",string TransactionType="",string Amount="", string lastFourDigit="")
        {
            ThreadStart childref = null;
            try
            {
                // A new alert object is created on every call and stored in the shared field that
                // the lambdas read.
                objSMAlertRequest = new ClSMAlertRequest();

                switch (AlertCalledFor)
                {
                    case "CreateDelayedTransResponseTimeAlert":
                        childref = new ThreadStart(() =>
                            {   
                                objSMAlertRequest.CreateDelayedTransResponseTimeAlert(AESDK_CONFIG.TERMINAL_ID, transTimeSpan);
                            });
                        break;
                    case "ResolveDelayedTransResponseTimeAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveDelayedTransResponseTimeAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "ResolveHostCommunicationFailureAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveHostCommunicationFailureAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "ResolveOfflineModeAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveOfflineModeAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreateOfflineModeAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateOfflineModeAlert(AESDK_CONFIG.TERMINAL_ID, intTransactionCount, "COMMUNICATION ERROR");
                        });
                        break;
                    case "CreateHostCommunicationFailureAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateHostCommunicationFailureAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "ResolveInvalidServerResponseAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveInvalidServerResponseAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "ResolveHostResponseTimeoutAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveHostResponseTimeoutAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreateHostResponseTimeoutAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateHostResponseTimeoutAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreateInvalidServerResponseAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateInvalidServerResponseAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreatePOSCommunnicationFailure":
                        // The flag is a local captured by the lambda, so whatever
                        // CreateSMAlertRequest writes to it stays inside this call.
                        bool refBoolCreateSMAlertPOSCommunnicationFailure = false;
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateSMAlertRequest(objSMRequestParameter, ref refBoolCreateSMAlertPOSCommunnicationFailure);
                        });
                        break;
                    case "CreateKeyExchangeFailureAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateKeyExchangeFailureAlert(AESDK_CONFIG.TERMINAL_ID, ResponseText);
                        });
                        break;
                    case "ResolveKeyExchangeFailureAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveKeyExchangeFailureAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreateProcessorNotReachableAlert":
                        childref = new ThreadStart(() =>
                        {
                            // Reports the static last-connected time in MMddyyyyHHmmss format,
                            // read when the alert thread runs rather than when the call was made.
                            objSMAlertRequest.CreateProcessorNotReachableAlert(AESDK_CONFIG.TERMINAL_ID, lastProcesserConnectedTime.ToString("MMddyyyyHHmmss"));
                        });
                        break;
                    case "ResolveProcessorNotReachableAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveProcessorNotReachableAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreateChipErrorAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateChipErrorAlert(AESDK_CONFIG.TERMINAL_ID, TransactionType, Amount);
                        });
                        break;
                    case "ResolveChipErrorAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveChipErrorAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                    case "CreateDebitTransactionFailedAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.CreateDebitTransactionFailedAlert(AESDK_CONFIG.TERMINAL_ID, TransactionType, Amount, lastFourDigit, transTimeSpan, ResponseText);// transTimeSpan wil be used for response code
                        });
                        break;
                    case "ResolveDebitTransactionFailedAlert":
                        childref = new ThreadStart(() =>
                        {
                            objSMAlertRequest.ResolveDebitTransactionFailedAlert(AESDK_CONFIG.TERMINAL_ID);
                        });
                        break;
                }
                // One thread per alert; IsBackground lets the process exit without waiting for
                // pending alerts.
                Thread childThread = new Thread(childref);
                childThread.IsBackground = true;
                childThread.Start();
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in GenericThreadAlertCall : " + ex.Message);
            }
        }

    }
}
