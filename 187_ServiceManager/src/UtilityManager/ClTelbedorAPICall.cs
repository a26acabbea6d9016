/*
 * Builds the JSON envelopes sent to the host for installation and template management, posts a
 * request to a host URL, and checks whether a host can be reached. Each Build method fills a
 * request object from AESDK_CONFIG, GlobalVar and its arguments, then serializes it with
 * SerializeJsonData. It hex-encodes that JSON between literal STX and ETX text inside a wrapper
 * that holds methodName and formFactorInstallation. GetHostResponse returns a two-digit status
 * code and a 0x1C separator, followed by the body when the call succeeds. CheckDNSServer resolves
 * the host and probes TCP port 443 through IsDomainAlive on a worker thread, capped at three
 * seconds. The static timeout is overwritten each time an instance is constructed.
 */
namespace ServiceManager.UtilityManager
{
    #region namespaces
    using System;
    using isTemplateAvailableForDownload = global::ServiceProvider.HostApiManager.IsTemplateAvailableForDownload;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using log4net;
    using Newtonsoft.Json;
    using ServiceManager.SecurityManager;
    #endregion namespaces

    /// <summary>
    /// Class to call APIs
    /// </summary>
    public class ClTelbedorAPICall
    {
        #region Declaration
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //Timeout in milliseconds
        private static int inTimeout = 60000;
        /// <summary>
        /// Only BuildGetDummyTemplate reads this field, and nothing in this class assigns it. The
        /// dummy-template request therefore carries an empty MAC unless POS_MODE 2 replaces it with
        /// GlobalVar.CCTMACAddress.
        /// </summary>
        private string deviceMacAddress = string.Empty;

       
        /// <summary>
        /// Converts AESDK_CONFIG.AUTH_TIME_OUT from seconds to milliseconds and stores it in the
        /// static inTimeout. For example, 45 becomes 45000 ms. Because the field is static,
        /// creating any instance changes the timeout used by every instance's GetHostResponse.
        /// </summary>
        public ClTelbedorAPICall()
        {
            int timeoutSeconds = AESDK_CONFIG.AUTH_TIME_OUT;
            //timeout for this (overwrite from AESDK ini whenever applicable)
            inTimeout = timeoutSeconds * 1000;
        }
        #endregion

        #region Virtual Terminal

        #region Confirm Upgrade

        /// <summary>
        /// Builds the confirmUpgradeEventStatus payload along one of two identity paths. The BKO
        /// form factor takes its MAC, serial, OS version and disk figures from the local machine.
        /// Every other form factor takes the caller's MAC, model and OS version, and also sends
        /// BKO_TID. The event type, status, attempt count, machine name and job ID are the same on
        /// both paths. If an exception occurs, the method returns strJsonRequest as it stood at
        /// that point, which is empty if serialization had not yet finished.
        /// </summary>
        public string BuildConfirmUpgradeRequest(string strStatusCode, string strStatusMessage, string strEventType, string OSVersion, string Mac_Address, string ModelName, Installation_FormFactorCode formFactorCode, string JobID, int Attempts)
        {
            string strJsonRequest = string.Empty;
            try
            {
                ConfirmUpgradeEventStatusRequest confirmUpgradeEventStatusRequest = new ConfirmUpgradeEventStatusRequest();

                if (formFactorCode == Installation_FormFactorCode.BKO)
                {
                    string strMacAddress = GlobalVar.GetMACAddress();
                    // Despite its name, strModelName holds HardwareInfo.GetOSVersion and is sent
                    // as the OS version. On this branch the Mac_Address, ModelName and OSVersion
                    // arguments are ignored, and the model name is always the literal "Windows".
                    string strModelName = HardwareInfo.GetOSVersion();
                    string strSerialNumber = GlobalVar.SERIAL_NO;

                    confirmUpgradeEventStatusRequest.Terminal_Id = AESDK_CONFIG.TERMINAL_ID;

                    confirmUpgradeEventStatusRequest.Serial_Number = strSerialNumber;

                    confirmUpgradeEventStatusRequest.MAC_Address = strMacAddress;

                    confirmUpgradeEventStatusRequest.FormFactor_Code = Convert.ToString((int)formFactorCode);

                    confirmUpgradeEventStatusRequest.FormFactor_Model_Name = "Windows";

                    // The disk figures describe the drive that holds TelbedorEnterpriseSDK.exe in
                    // the application base directory. For example, a base directory on C: gives
                    // the root "C:\", whose total and free space are sent as strings.
                    FileInfo aesdkExeFileInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\TelbedorEnterpriseSDK.exe");

                    string driveLetter = Path.GetPathRoot(aesdkExeFileInfo.FullName);

                    confirmUpgradeEventStatusRequest.FormFactor_Total_Memory = HardwareInfo.GetTotalSize(driveLetter).ToString();

                    confirmUpgradeEventStatusRequest.FormFactor_Available_Memory = HardwareInfo.GetTotalFreeSpace(driveLetter).ToString();

                    confirmUpgradeEventStatusRequest.FormFactor_OS_Version = strModelName;
                }
                else
                {
                    // When POS_MODE is 4, the terminal and serial come from the main configuration
                    // and GlobalVar. In every other mode they come from the BELTETRA configuration
                    // values.
                    if (4 == AESDK_CONFIG.POS_MODE)
                    {
                        confirmUpgradeEventStatusRequest.Terminal_Id = AESDK_CONFIG.TERMINAL_ID;
                        confirmUpgradeEventStatusRequest.Serial_Number = GlobalVar.SERIAL_NO;
                    }
                    else
                    {
                        confirmUpgradeEventStatusRequest.Terminal_Id = AESDK_CONFIG.BELTETRA_TERMINAL_ID;
                        confirmUpgradeEventStatusRequest.Serial_Number = AESDK_CONFIG.BELTETRA_SERIAL_NUMBER;
                    }
                    confirmUpgradeEventStatusRequest.MAC_Address = Mac_Address;

                    // With device code "16", the enum's own integer value is sent. Any other
                    // device code sends the fixed code 7, whatever formFactorCode was passed.
                    if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "16")
                    {
                        confirmUpgradeEventStatusRequest.FormFactor_Code = Convert.ToString((int)formFactorCode);
                    }
                    else
                    {
                        confirmUpgradeEventStatusRequest.FormFactor_Code = Convert.ToString(7);
                    }

                    confirmUpgradeEventStatusRequest.FormFactor_OS_Version = OSVersion;

                    confirmUpgradeEventStatusRequest.FormFactor_Model_Name = ModelName;

                    // The memory fields are sent as empty strings on this branch. BKO_TID carries
                    // the configured TERMINAL_ID next to the terminal ID chosen above.
                    confirmUpgradeEventStatusRequest.FormFactor_Total_Memory = string.Empty;

                    confirmUpgradeEventStatusRequest.FormFactor_Available_Memory = string.Empty;
                    confirmUpgradeEventStatusRequest.BKO_TID = AESDK_CONFIG.TERMINAL_ID;
                }

                confirmUpgradeEventStatusRequest.FormFactor_Part_Hash = string.Empty;

                confirmUpgradeEventStatusRequest.Event_Type = strEventType;

                confirmUpgradeEventStatusRequest.Status_Code = strStatusCode;

                confirmUpgradeEventStatusRequest.Status_Message = strStatusMessage;

                confirmUpgradeEventStatusRequest.Number_of_Attempts = Attempts.ToString();

                confirmUpgradeEventStatusRequest.Registry_Name = HardwareInfo.GetMachineName();

                confirmUpgradeEventStatusRequest.Job_ID = JobID;

                strJsonRequest = SerializeJsonData(confirmUpgradeEventStatusRequest);

                // "STX" and "ETX" are three-letter text markers, not control characters. The
                // methodName in the wrapper tells the host which operation the hex payload belongs
                // to.
                strJsonRequest = "{\"methodName\":\"confirmUpgradeEventStatus\",\"formFactorInstallation\":\"STX"
                                 + UtilsMethods.StringToHex(strJsonRequest) + "ETX\"}";
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildConfirmUpgradeRequest] Exception : " + ex.Message);
            }

            return strJsonRequest;
        }
        #endregion

        #region Config Signup Request

        /// <summary>
        /// Builds the signup message by string concatenation with dotted numeric keys, not from a
        /// request class. The fixed values "13", "AESDK" and "0" and the blank keys are sent
        /// exactly as written. Only the merchant, store, terminal, serial and MAC values vary.
        /// </summary>
        public string BuildConfigSignupRequest()
        {
            string strJsonRequest = string.Empty;

            try
            {
                string strIsoMessage = "{\"1.1\":\"" + AESDK_CONFIG.MERCHANT_ID
                                                       + "\",\"1.2\":\"" + AESDK_CONFIG.STORE_ID
                                                       + "\",\"1.3\":\"" + AESDK_CONFIG.TERMINAL_ID
                                                       + "\",\"3.3\":\"\""
                                                       + ",\"2.1\":\"" + GlobalVar.SERIAL_NO
                                                       + "\",\"2.2\":\"" + GlobalVar.GetMACAddress()
                                                       + "\",\"3.1\":\"13\",\"3.2\":\"AESDK\",\"3.7\":\"\""
                                                       + ",\"91.1.1\":\"\",\"91.1.2\":\"\",\"91.1.3\":\"\",\"91.1.4\":\"0\"}";
                string strHexValue = UtilsMethods.StringToHex(strIsoMessage);

                strJsonRequest = "{\"methodName\":\"getLiveTemplateParamaters\",\"formFactorInstallation\":\"STX" + strHexValue + "ETX\"}";
            }
            catch (Exception ex)
            {
                log.Info(1 + "Exception in  BuildConfigSignupRequest : " + ex.Message.ToString());
            }
            return strJsonRequest;
        }
        #endregion

        #region Auto Installation Request
        /// <summary>
        /// The deviceMacAddress parameter hides the instance field of the same name, so this method
        /// always uses the argument. The store identifier is the configured POS ID only when the
        /// registration mode is POSDriven and POSID is non-empty. Otherwise it is the machine name.
        /// </summary>
        public string BuildAutoInstallationDetailsRequest(string installationType, string deviceSerialNumber,
                                                          string deviceMacAddress, string modelName, string strSoftBELTETRAVersion, string injectedSerialNumber)
        {
            string strJsonRequest = string.Empty;

            try
            {
                GetAutoInstallationDetailsRequest autoInstallationRequest = new GetAutoInstallationDetailsRequest();

                autoInstallationRequest.Client_Identifier = AESDK_CONFIG.CORPORATE_ID.ToString();

                if (SDKRegistrationMode.POSDriven == AESDK_CONFIG.SDKREGMODE &&
                    !string.IsNullOrEmpty(AESDK_CONFIG.POSID))
                {
                    autoInstallationRequest.Store_Identifier = AESDK_CONFIG.POSID;
                }
                else
                {
                    autoInstallationRequest.Store_Identifier = HardwareInfo.GetMachineName();
                }

                autoInstallationRequest.Installation_Type = installationType;

                // The form factor type follows the model name. A name starting with "MX" in any
                // case, such as "mx915", gives "16". Any other non-empty name gives "9". With no
                // model name, the configured BELTETRA_DEVICE_CODE is sent.
                if (!string.IsNullOrEmpty(modelName))
                {
                    if (modelName.ToUpper().StartsWith("MX"))
                    {
                        autoInstallationRequest.FormFactor_Type = "16";
                    }
                    else
                    {
                        autoInstallationRequest.FormFactor_Type = "9";

                    }
                }
                else
                {
                    autoInstallationRequest.FormFactor_Type = AESDK_CONFIG.BELTETRA_DEVICE_CODE;
                }

                autoInstallationRequest.Serial_Number = deviceSerialNumber;

                // In POS_MODE 2, a non-empty CCTMACAddress replaces the MAC that was passed in,
                // and JobId is fixed to "000". In other modes JobId is not set here.
                if (AESDK_CONFIG.POS_MODE == 2 && !string.IsNullOrEmpty(GlobalVar.CCTMACAddress))
                    autoInstallationRequest.MAC_Address = GlobalVar.CCTMACAddress;
                else
                    autoInstallationRequest.MAC_Address = deviceMacAddress;

                // Model_Name and SoftwareVersion are assigned only when the input is non-empty.
                // Otherwise they keep the request class's defaults, and SerializeJsonData leaves
                // them out if those defaults are null.
                if (!string.IsNullOrEmpty(modelName))
                    autoInstallationRequest.Model_Name = modelName;

                autoInstallationRequest.Injected_Serial_Number = injectedSerialNumber;

                autoInstallationRequest.UnknownTag1 = "1";

                if (AESDK_CONFIG.POS_MODE == 2)
                    autoInstallationRequest.JobId = "000";

                if (!string.IsNullOrEmpty(strSoftBELTETRAVersion))
                    autoInstallationRequest.SoftwareVersion = strSoftBELTETRAVersion;

                strJsonRequest = SerializeJsonData(autoInstallationRequest);

                strJsonRequest = "{\"methodName\":\"getAutoInstallationDetails\",\"formFactorInstallation\":\"STX" +
                                 UtilsMethods.StringToHex(strJsonRequest) + "ETX\"}";
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildAutoInstallationDetailsRequest] Exception : " +
                          ex.Message);
            }

            return strJsonRequest;
        }
        #endregion

        #region isTemplateAvailableForDownload Request
        /// <summary>
        /// Identity always comes from the BELTETRA terminal and serial settings. The MAC, model, OS
        /// version and form factor code come from the caller, and the hash and memory fields are
        /// sent empty. POS_MODE 2 adds GlobalVar.JobID and prefers a non-empty CCTMACAddress over
        /// strMacId.
        /// </summary>
        public string BuildIsTemplateAvailableRequest(string strMacId, string ModelName, string OSVersion, string FormFactorCode)
        {
            string strJsonRequest = string.Empty;
            try
            {
                // isTemplateAvailableForDownload is the alias declared in the using block for
                // ServiceProvider.HostApiManager.IsTemplateAvailableForDownload.
                isTemplateAvailableForDownload isTemplateAvailableForDownloadrequest = new isTemplateAvailableForDownload();

                isTemplateAvailableForDownloadrequest.Terminal_Id = AESDK_CONFIG.BELTETRA_TERMINAL_ID;

                isTemplateAvailableForDownloadrequest.Serial_String = AESDK_CONFIG.BELTETRA_SERIAL_NUMBER;

                isTemplateAvailableForDownloadrequest.MAC_Address = strMacId;

                isTemplateAvailableForDownloadrequest.FormFactor_Code = FormFactorCode;

                isTemplateAvailableForDownloadrequest.FormFactor_Model_Name = ModelName;

                isTemplateAvailableForDownloadrequest.FormFactor_OS_Version = OSVersion;

                isTemplateAvailableForDownloadrequest.FormFactor_Part_Hash = string.Empty;

                isTemplateAvailableForDownloadrequest.FormFactor_Total_Memory = string.Empty;

                isTemplateAvailableForDownloadrequest.Formfactor_Available_Memory = string.Empty;

                if (AESDK_CONFIG.POS_MODE == 2)
                {
                    isTemplateAvailableForDownloadrequest.JobId = GlobalVar.JobID;

                    if (!string.IsNullOrEmpty(GlobalVar.CCTMACAddress))
                        isTemplateAvailableForDownloadrequest.MAC_Address = GlobalVar.CCTMACAddress;
                }

                strJsonRequest = SerializeJsonData(isTemplateAvailableForDownloadrequest);

                strJsonRequest = "{\"methodName\":\"isTemplateAvailableForDownload\",\"formFactorInstallation\":\"STX" + UtilsMethods.StringToHex(strJsonRequest) + "ETX\"}";

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildIsTemplateAvailableRequest] Exception : " + ex.Message);
                log.Error(GlobalVar.gThreadNo(1) + "[BuildIsTemplateAvailableRequest] StackTrace : " + ex.StackTrace);
            }
            return strJsonRequest;
        }

        #endregion

        #region Dummy Template Request

        /// <summary>
        /// Mirrors BuildIsTemplateAvailableRequest with two differences: the form factor code is
        /// the enum's integer value, and the MAC starts from the instance field. The payload is
        /// sent under the getDummyTemplateDownloadDetails method name.
        /// </summary>
        public string BuildGetDummyTemplate(Installation_FormFactorCode FormFactorCode, string ModelName, string OSVersion)
        {
            string strJsonRequest = string.Empty;

            try
            {
                getDummyTemplateDownloadDetails webSocketDummyRequest = new getDummyTemplateDownloadDetails();

                webSocketDummyRequest.Terminal_Id = AESDK_CONFIG.BELTETRA_TERMINAL_ID;

                webSocketDummyRequest.Serial_Number = AESDK_CONFIG.BELTETRA_SERIAL_NUMBER;

                webSocketDummyRequest.MAC_Address = this.deviceMacAddress;

                webSocketDummyRequest.FormFactor_Code = ((int)FormFactorCode).ToString();

                webSocketDummyRequest.FormFactor_Model_Name = ModelName;

                webSocketDummyRequest.FormFactor_OS_Version = OSVersion;

                webSocketDummyRequest.FormFactor_Part_Hash = string.Empty;

                webSocketDummyRequest.FormFactor_Total_Memory = string.Empty;

                webSocketDummyRequest.Formfactor_Available_Memory = string.Empty;

                if (AESDK_CONFIG.POS_MODE == 2)
                {
                    webSocketDummyRequest.JobId = GlobalVar.JobID;

                    if (!string.IsNullOrEmpty(GlobalVar.CCTMACAddress))
                        webSocketDummyRequest.MAC_Address = GlobalVar.CCTMACAddress;
                }

                strJsonRequest = SerializeJsonData(webSocketDummyRequest);

                strJsonRequest = "{\"methodName\":\"getDummyTemplateDownloadDetails\",\"formFactorInstallation\":\"STX" + UtilsMethods.StringToHex(strJsonRequest) + "ETX\"}";

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildGetDummyTemplate] Exception : " + ex.Message);
                log.Error(GlobalVar.gThreadNo(1) + "[BuildGetDummyTemplate] StackTrace : " + ex.StackTrace);
            }
            return strJsonRequest;
        }
        #endregion

        #endregion

        #region Common Implementation

        /// <summary>
        /// Maps 0, 1 and 2 to fixed text. Any other value, including negative numbers and 3, gives
        /// "INVALID RESPONSE".
        /// </summary>
        public string GetErrorMsg(int intErrorCode)
        {
            if (intErrorCode == 0)
            {
                return "APPROVED";
            }
            else if (intErrorCode == 1)
            {
                return "UNABLE TO CONNECT";
            }
            else if (intErrorCode == 2)
            {
                return "TIMEOUT";
            }
            else
            {
                return "INVALID RESPONSE";
            }
        }

        /// <summary>
        /// Returns a status code, the 0x1C separator and, only on success, the host body. For
        /// example, a body of {"a":1} gives "00", 0x1C and then {"a":1}. Failure codes are "01" for
        /// a communication error, "02" for a timeout and "03" for anything else, and each ends
        /// right after the separator. blnSuccess is true only on the "00" path.
        /// </summary>
        public string GetHostResponse(string strHostUrl, string strRequest, ref bool blnSuccess)
        {
            log.Info(GlobalVar.gThreadNo(1) + "Send Request to HOST : " + strHostUrl);
            KoreanResRegNumGenerator bGenerator = new KoreanResRegNumGenerator();

            WebResponse objResponse = null;

            string strResponse = string.Empty;
            string strRetVal;

            try
            {
                DateTime beforeDateTime = DateTime.Now;
                // Mode 2 selects TLS 1.0 only, 3 selects TLS 1.1, 4 selects TLS 1.2, and any other
                // value allows all three. ServicePointManager.SecurityProtocol is process-wide, so
                // this setting also applies to other connections made afterwards in the process.
                if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 2)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                }
                // for TLS 1.1
                else if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 3)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                }
                // for TLS 1.2
                else if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 4)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                // for all
                else
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }

                HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(strHostUrl);
                objRequest.Method = "POST";
                objRequest.ContentType = "application/json";
                objRequest.UserAgent = "Java/1.7.0_51";
                objRequest.ContentLength = strRequest.Length;
                objRequest.Proxy = null;
                objRequest.KeepAlive = false;

                // BYPASS_CERTIFICATE installs a process-wide certificate policy. Otherwise the
                // per-request callback applies only when both conditions hold: the global flag was
                // set by an earlier secure-channel or trust failure against a URL with an IPv4
                // literal, and this URL also contains one. The first such failure therefore
                // returns "01", and later calls validate the chain without matching the host name.
                if (AESDK_CONFIG.BYPASS_CERTIFICATE)
                {
                    // for bypass certificate
                    ServicePointManager.CertificatePolicy = new BypassCertificatePolicy();
                    log.Info(GlobalVar.gThreadNo(1) + "Processing Request with Bypassing Certificate ... ");
                }
                else if (GlobalVar.IsSecurityCertificateBypass
                         && Regex.Match(strHostUrl, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                {
                    // host addressed by IP: the certificate chain is still validated, only the host name is not matched
                    objRequest.ServerCertificateValidationCallback = ValidateIpHostCertificate;
                    log.Info(GlobalVar.gThreadNo(1) + "Processing Request to IP host without Certificate Name Check ... ");
                }

                // posting data
                using (StreamWriter swJSONPayload = new StreamWriter(objRequest.GetRequestStream(), Encoding.Default))
                {
                    swJSONPayload.Write(strRequest);
                    swJSONPayload.Close();
                }

                // set the timeout per our needs
                objRequest.Timeout = inTimeout;


                // Timeout, closed-connection, receive and keep-alive failures during GetResponse
                // return "02" at once. Any other WebException is rethrown to the outer catch. As a
                // result, ConnectionClosed or KeepAliveFailure yields "02" here but "01" if it
                // surfaces while the body is being written.
                try
                {
                    objResponse = objRequest.GetResponse();
                }
                catch (WebException webException)
                {
                    blnSuccess = false;
                    if (webException.Status == WebExceptionStatus.Timeout || // Time out from EFT component
                        webException.Status == WebExceptionStatus.ConnectionClosed || // OFFLINE/Communication error from proxy 
                        webException.Status == WebExceptionStatus.ReceiveFailure || // Time-out reply from proxy
                        webException.Status == WebExceptionStatus.KeepAliveFailure)  // Time-out reply from proxy
                    {
                        strResponse = "02" + (char)(0x1C);  // Return code "02" for TTimeout
                        log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[" + webException.Status + "]:" + webException.Message);
                        return strResponse;
                    }
                    else
                    {
                        throw;
                    }
                }

                // The body is read to the end with the reader's default UTF-8 decoding, then
                // logged in full before being prefixed with the success code.
                Stream responseStream = objResponse.GetResponseStream();
                StreamReader reader = new StreamReader(responseStream);
                strResponse = reader.ReadToEnd();
                log.Info(GlobalVar.gThreadNo(1) + "Received Response from Host : " + strResponse);

                //Garbage Colletion
                bGenerator = null;

                blnSuccess = true;
                strRetVal = "00" + (char)(0x1C) + strResponse;  // Return code "00" for success
            }
            catch (WebException webException)
            {
                blnSuccess = false;
                // Classification of HTTP errors that came with a response: 404, 403, 410, 503 and
                // 401 give "01". 408 and 504 give "02". Any other status, such as 500, gives "03".
                if (webException.Status == WebExceptionStatus.ProtocolError && webException.Response != null)
                {
                    HttpWebResponse httpResponse = (HttpWebResponse)webException.Response;
                    if (httpResponse.StatusCode == HttpStatusCode.NotFound ||
                        httpResponse.StatusCode == HttpStatusCode.Forbidden ||
                        httpResponse.StatusCode == HttpStatusCode.Gone ||
                        httpResponse.StatusCode == HttpStatusCode.ServiceUnavailable ||
                        httpResponse.StatusCode == HttpStatusCode.Unauthorized ||
                        webException.Status == WebExceptionStatus.KeepAliveFailure)
                    {
                        strResponse = "01" + (char)(0x1C);  // Return code "01" for comm error
                        log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[Communication Error]:" + webException.Message);
                        return strResponse;
                    }
                    else if (httpResponse.StatusCode == HttpStatusCode.RequestTimeout ||
                             httpResponse.StatusCode == HttpStatusCode.GatewayTimeout)
                    {
                        strResponse = "02" + (char)(0x1C);// Return code "02" for Time-Out
                        log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[Timeout]:" + webException.Message);
                        return strResponse;
                    }
                    else
                    {
                        strResponse = "03" + (char)(0x1C);// Return code "03" for Uncategorised Exceptions
                        log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[WebException]:" + webException.Message);
                        return strResponse;
                    }
                }
                else if (webException.Status == WebExceptionStatus.SecureChannelFailure
                         || webException.Status == WebExceptionStatus.TrustFailure)
                {
                    if (Regex.Match(strHostUrl, @"\b(\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3})\b").Success)
                    {
                        GlobalVar.IsSecurityCertificateBypass = true;
                        log.Info(GlobalVar.gThreadNo(1) + "Setting up the ByPassCertificate Flag: True ");

                    }
                    strResponse = "01" + (char)(0x1C);  // Return code "01" for comm error
                    log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[" + webException.Status + "]:" + webException.Message);
                    return strResponse;
                }
                // Host timeout
                if (webException.Status == WebExceptionStatus.Timeout)
                {
                    strResponse = "02" + (char)(0x1C);  // Return code "02" for timeout
                    log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[" + webException.Status + "]:" + webException.Message);
                    return strResponse;
                }
                else if (Convert.ToString(webException.Status) == "ConnectFailure" ||
                        Convert.ToString(webException.Status) == "NameResolutionFailure" ||
                        Convert.ToString(webException.Status) == "ConnectionClosed" ||
                        Convert.ToString(webException.Status) == "ProtocolError" ||
                        Convert.ToString(webException.Status) == "SendFailure" ||
                        Convert.ToString(webException.Status) == "ServerProtocolViolation" ||
                        Convert.ToString(webException.Status) == "KeepAliveFailure" ||
                        string.IsNullOrEmpty(Convert.ToString(webException.Response)))
                {
                    strResponse = "01" + (char)(0x1C);  // Return code "01" for comm error
                    log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[" + webException.Status + "]:" + webException.Message);
                    return strResponse;
                }
                else
                {
                    strResponse = "03" + (char)(0x1C);// Return code "03" for Uncategorised Exceptions
                    log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[" + webException.Status + "]:" + webException.Message);
                    return strResponse;
                }
            }
            catch (Exception ex)
            {
                // Non-web failures, such as a malformed URL rejected by WebRequest.Create or an
                // error while reading the stream, give "03".
                blnSuccess = false;
                strResponse = "03" + (char)(0x1C);  // Return code "03" for exception
                log.Info(GlobalVar.gThreadNo(1) + "Exception in Host communication[Exception]:" + ex.Message);
                return strResponse;
            }
            finally
            {
                bGenerator = null;
            }
            // This line is reached only on success, because every failure path returns inside a
            // catch.
            return strRetVal;
        }

        /// <summary>
        /// Prefers the cached IP from GlobalVar.GetDomainIPAddress and does a live DNS lookup only
        /// when none is cached, taking the first address returned. It then probes that address on
        /// port 443 and returns "YES" or "NO". Any exception, including a failed lookup or an empty
        /// address list, gives "NO".
        /// </summary>
        public string CheckDNSServer(string strHostURL, int intClientNo)
        {
            string retValue;
            try
            {
                bool isHostAvailable = false;

                var domain = GlobalVar.GetDomainIPAddress(strHostURL);

                DateTime beforeCall = DateTime.Now;

                if (string.IsNullOrEmpty(domain))
                {
                    string[] hostUrl = Regex.Split(strHostURL.ToLower().Replace("https://", "").Replace("http://", ""), "/");
                    // performance heavey call for getting IP address of URL
                    domain = System.Net.Dns.GetHostAddresses(hostUrl[0])[0].ToString();
                }


                if (!string.IsNullOrEmpty(domain))
                {
                    // this is not performance heavey call
                    ThreadStart ts = delegate
                    {
                        isHostAvailable = IsDomainAlive(domain, 3);
                    };
                    Thread t = new Thread(ts);
                    t.Start();
                    if (!t.Join(TimeSpan.FromSeconds(3)))
                    {
                        t.Abort();
                        log.Info(GlobalVar.gThreadNo(intClientNo) + "Host not reachable, IsDomainAlive timed out.");
                    }

                }

                // The elapsed time logged here includes the DNS lookup when no cached IP existed.
                var totalTimeTaken = (DateTime.Now - beforeCall);
                if (!isHostAvailable)
                {
                    retValue = "NO";
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "Host not reachable, Time : " + totalTimeTaken.TotalMilliseconds);
                }

                else
                {
                    retValue = "YES";
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "Host connected successfully, Time : " + totalTimeTaken.TotalMilliseconds);
                }
            }
            catch (Exception ex)
            {
                retValue = "NO";
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[CheckDNSServer] Exception : " + ex.Message);
            }
            return retValue;
        }

        /// <summary>
        /// Always tries a live DNS lookup and probe first. If either fails, it falls back to the
        /// cached IP, and strNewHosturl becomes the URL rewritten by generateNewIPHostUrl. That
        /// fallback reports "YES" without probing the cached address. strNewHosturl equals the
        /// input unless the fallback is taken, and "NO" means both the live check and the cache
        /// failed.
        /// </summary>
        public string CheckDNSServer(string strHostURL, out string strNewHosturl, int intClientNo)
        {
            string retValue = string.Empty;
            strNewHosturl = strHostURL;
            string domain = string.Empty;

            try
            {
                bool isHostAvailable = false;

                DateTime beforeCall = DateTime.Now;

                try
                {
                    string[] hostUrl = Regex.Split(strHostURL.ToLower().Replace("https://", "").Replace("http://", ""), "/");

                    // performance heavey call for getting IP address of URL
                    domain = System.Net.Dns.GetHostAddresses(hostUrl[0])[0].ToString();

                    // The clock restarts after DNS resolution, so the time logged on success
                    // covers only the port probe.
                    beforeCall = DateTime.Now;

                    if (!string.IsNullOrEmpty(domain))
                    {
                        // this is not performance heavey call
                        ThreadStart ts = delegate
                        {
                            isHostAvailable = IsDomainAlive(domain, 3);
                        };
                        Thread t = new Thread(ts);
                        t.Start();
                        if (!t.Join(TimeSpan.FromSeconds(3)))
                        {
                            t.Abort();
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "Host not reachable, IsDomainAlive timed out.");
                        }
                    }

                }
                catch (Exception ex)
                {
                    log.Error(GlobalVar.gThreadNo(intClientNo) + "[CheckDNSServer] Exception : " + ex.Message);
                }

                var totalTimeTaken = (DateTime.Now - beforeCall);
                if (!isHostAvailable)
                {
                    retValue = "NO";
                    //Load Balance
                    domain = GlobalVar.GetDomainIPAddress(strHostURL);
                    if (!string.IsNullOrEmpty(domain))
                    {
                        strNewHosturl = GlobalVar.generateNewIPHostUrl(strHostURL, domain);

                        log.Info(GlobalVar.gThreadNo(intClientNo) + "New Host URL (cached IP) => " + strNewHosturl);
                        retValue = "YES";

                    }
                    else
                    {
                        log.Error(GlobalVar.gThreadNo(intClientNo) + "Cached IP not found for URL");
                    }
                }
                else
                {
                    retValue = "YES";
                    log.Info(GlobalVar.gThreadNo(intClientNo) + "Host connected successfully, Time : " + totalTimeTaken.TotalMilliseconds);
                }
            }
            catch (Exception ex)
            {
                retValue = "NO";
                log.Error(GlobalVar.gThreadNo(intClientNo) + "[CheckDNSServer] Exception : " + ex.Message);
            }
            return retValue;
        }

        /// <summary>
        /// Starts a TCP connect to port 443 of a host name or IP and waits up to aTimeoutSeconds.
        /// It returns false on timeout, and false on any exception, such as a refused connection
        /// reported by EndConnect. The using block disposes the client on every path, including
        /// after a timed-out wait.
        /// </summary>
        public bool IsDomainAlive(string aDomain, int aTimeoutSeconds)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    var result = client.BeginConnect(aDomain, 443, null, null);
                    var success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(aTimeoutSeconds));

                    if (!success)
                    {
                        return false;
                    }

                    // we have connected
                    client.EndConnect(result);
                    return true;
                }

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In IsDomainAlive - Exception in IsDomainAlive:" + ex.Message);
            }

            // should return false, only on exception
            return false;
        }

        /// <summary>
        /// Removes the name-mismatch flag from the policy errors and accepts the certificate only
        /// when nothing else remains. For example, RemoteCertificateNameMismatch alone is accepted,
        /// but combined with RemoteCertificateChainErrors it is rejected.
        /// </summary>
        private static bool ValidateIpHostCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return (sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None;
        }

        /// <summary>
        /// Properties that are null are left out of the JSON, so optional request fields that were
        /// never assigned do not appear in the payload at all.
        /// </summary>
        public string SerializeJsonData(Object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(obj, settings);
        }
        #endregion
    }
}
