/*
 * Builds and sends a device configuration sign-up to the host, routes host requests between a
 * primary and a secondary URL with failover, and prepares a few response and card values for the
 * wider handler. DoConfigSignUp calls BuildConfigSignupRequest to make a hex-wrapped JSON request,
 * sends it through objHostComunicator, and passes the reply to UpdateConfigSections, which
 * rewrites app settings and an INI file. SetGloableValue loads gstrPrimaryURL and gstrSecondaryURL
 * from configuration, and DoGaldeNoCommunication reads them and can swap them after repeated
 * failures. It shares the connectivity flags strPrimaryURLisConnected and
 * strSecondaryURLisConnected and the failure counter intHostConnectFailuerCounter with the rest of
 * the class.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using TransactionManager.TransactionHandler;
using ServiceManager;
using log4net;
using System.IO.Ports;
using System.Reflection;
using System.Web;
using ServiceManager.UtilityManager;
using ServiceManager.SecurityManager;
using FormFactorManager.BTHandler;


namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Fills a ClGaldeNoResponse from the request, the token session and static state on
        /// ClE355Communicator (expiry, fallback flag, card token), then serializes it through
        /// objClADSDKHandler. strjsonResponse is assigned only by that final serialization, so any
        /// exception on the way returns an empty string.
        /// </summary>
        private string BuildOfflineDeclinedTransResponse(TransactionManager.MessageBuilder.TransactionRequestToHost objTransactionRequestToHost, string strResponseCode, string strResponseText, int intClientNo)
        {
            string strjsonResponse = string.Empty;
            try
            {
                log.Debug(THREAD_ID + "IN BuildOfflineDeclinedTransResponse");
                TransactionManager.MessageBuilder.ClGaldeNoResponse objClGaldeNoResponse = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                objClGaldeNoResponse.TerminalID = objTransactionRequestToHost.Form_Factor_ID;
                objClGaldeNoResponse.TransactionSequenceNumber = objTransactionRequestToHost.Transaction_Sequence_Number;
                objClGaldeNoResponse.BatchNumber = strBatchNum;
                objClGaldeNoResponse.TransactionDate = objTransactionRequestToHost.Transaction_Date;
                // The time comes from the local clock at build time, not from the request;
                // 14:05:09 gives "140509".
                objClGaldeNoResponse.TransactionTime = DateTime.Now.ToString("HHmmss");
                objClGaldeNoResponse.TransactionIdentifier = objTransactionRequestToHost.Offline_Ticket_Number;
                objClGaldeNoResponse.KIType = string.Empty;
                string StremvData = string.Empty;
                // The EMV data is URL-decoded and the 0x1C and 0x1E separators become the readable
                // tags "[FS]" and "[RS]". An empty or null field leaves EmvData as an empty
                // string.
                if (!string.IsNullOrEmpty(objTransactionRequestToHost.EMV_DATA))
                    StremvData = HttpUtility.UrlDecode(objTransactionRequestToHost.EMV_DATA).Replace("\u001C", "[FS]").Replace("\u001E", "[RS]");
                log.Debug(THREAD_ID + " STREMVDATA : " + StremvData);
                objClGaldeNoResponse.EmvData = StremvData;

                // EmvFlag is set only when the session holds an EntryMode key. Entry mode "6"
                // gives "1" and any other value gives "0". Without the key the flag keeps whatever
                // default ClGaldeNoResponse has.
                if (ClientSessionManager.Instance.TokenSessionInfo.ContainsKey("EntryMode"))
                {
                    log.Debug(THREAD_ID + " EntryMode : " + ClientSessionManager.Instance.TokenSessionInfo["EntryMode"]);
                    if (ClientSessionManager.Instance.TokenSessionInfo["EntryMode"] == "6")
                    {
                        objClGaldeNoResponse.EmvFlag = "1";
                    }
                    else
                    {
                        objClGaldeNoResponse.EmvFlag = "0";
                    }
                }

                objClGaldeNoResponse.CardType = objTransactionRequestToHost.CARD_TYPE;

                objClGaldeNoResponse.ResponseCode = strResponseCode;
                objClGaldeNoResponse.CardExp = ClE355Communicator.EMVCardExpiryDate;
                log.Debug(THREAD_ID + " FallBack : " + ClE355Communicator.isFallback.ToString());
                if (ClE355Communicator.isFallback)
                    objClGaldeNoResponse.FallBackIndicator = "1";
                else
                    objClGaldeNoResponse.FallBackIndicator = "0";

                log.Debug(THREAD_ID + "After FallBack : " + ClE355Communicator.isFallback.ToString());
                // Both identifiers are fixed strings of fifteen zeros, not values taken from the
                // request.
                objClGaldeNoResponse.GaldeNoTransactionID = ("000000000000000");
                objClGaldeNoResponse.GaldenoTicketNumber = ("000000000000000");
                objClGaldeNoResponse.AuthorizationResponseText = strResponseText;

                // With HIDECARDBINRANGE on, every character but the last four becomes 'X' and the
                // length stays the same. A 16-character token "4111111111111234" gives
                // "XXXXXXXXXXXX1234". A token shorter than four characters makes Substring throw,
                // and the catch then yields an empty result.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.HIDECARDBINRANGE)
                {
                    var last4digit = ClE355Communicator.CardToken.Substring(ClE355Communicator.CardToken.Length - 4);
                    objClGaldeNoResponse.CardNumber = last4digit.PadLeft(ClE355Communicator.CardToken.Length, 'X');
                }
                else
                {
                    objClGaldeNoResponse.CardNumber = GlobalVar.Masking(ClE355Communicator.CardToken);
                }

                // The client number passes through to the serializer unchanged.
                strjsonResponse = objClADSDKHandler.GetJsonRequestFromObject(objClGaldeNoResponse, intClientNo);
                log.Debug(THREAD_ID + "IN BuildOfflineDeclinedTransResponse" + strjsonResponse);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception BuildOfflineDeclinedTransResponse: " + ex.Message);
            }

            return strjsonResponse;
        }

        /// <summary>
        /// Runs the whole sign-up: build the request, send it, then apply the reply. The ref
        /// response code and text are written only by UpdateConfigSections. If an exception is
        /// thrown before that, they keep the values the caller passed in, and the error is only
        /// logged.
        /// </summary>
        public void DoConfigSignUp(string LogIdentifier, string strRequestType, ref string strResponseCode, ref string strResponseText, string strE355UpdatedSerial = "", bool isAutoRegistration = false)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "-------------Starting ConfigSignUp-------------");

                // These host URLs, with the method path appended, are used only in communication
                // mode 6. The other modes post to INITIAL_SERVICE_URL plus the same path.
                string strTelbedorPrimaryHostUrl = objHostComunicator.GetHostURL(UrlType.HostsUrl, UrlMode.Primary, null);
                string strTelbedorSecondaryHostUrl = objHostComunicator.GetHostURL(UrlType.HostsUrl, UrlMode.Secondary, null);
                
                string strFallbackPrimaryHostUrl = strTelbedorPrimaryHostUrl + "/getLiveTemplateParameters";
                string strFallbackSecondaryHostUrl = strTelbedorSecondaryHostUrl + "/getLiveTemplateParameters";
                
                string strInitHostUrl = AESDK_CONFIG.INITIAL_SERVICE_URL;
                strInitHostUrl += "/getLiveTemplateParameters";
                
                ClTelbedorAPICall objClTelbedorAPICall = new ClTelbedorAPICall();
                string strRequest = BuildConfigSignupRequest(LogIdentifier, strRequestType, ref strResponseCode, ref strResponseText, strE355UpdatedSerial);
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ConfigSignUp Request : " + strRequest);

                string strResTelbedorHex = string.Empty;
                // Mode 6 goes through the web-service call with both URLs. Any other mode sends
                // one request to the initial URL with a 60000 ms timeout and client number 1.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    strResTelbedorHex = objHostComunicator.GetResponseFromWebService(strRequest, strFallbackPrimaryHostUrl, strFallbackSecondaryHostUrl);
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ConfigSignUp Response from Web service: " + strResTelbedorHex);
                }
                else
                {
                    strResTelbedorHex = objHostComunicator.ProcessHostRequest(strRequest, strInitHostUrl, 60000, 1, 0);
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ConfigSignUp Response : " + strResTelbedorHex);
                }
                // The reply is applied whatever it contains. An empty or failed reply still
                // reaches the parser in UpdateConfigSections.
                UpdateConfigSections(strResTelbedorHex, 0, ref strResponseCode, ref strResponseText);

                // The re-registration flag is set only for the ReRegistration request type. Every
                // auto-registration, of either type, pauses 4000 ms and then restarts the service.
                if (isAutoRegistration)
                {
                    if (strRequestType == ServiceManager.UtilityManager.ClConstants.RequestTypeForGetLiveTemplate.ReRegistration)
                    {
                        log.Info(THREAD_ID + "Setting Re_Registration status = true from DoConfigSignUp()");
                        GlobalVar.isRe_RegistrationDone = true;
                    }

                    Thread.Sleep(4000);
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Restarting service after config signup");
                    GlobalVar.RestartTelbedorEnterpriseService();
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Error in DoConfigSignUp : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills a TransactionRequestToHost from configuration and GlobalVar and serializes it to
        /// JSON with client number 0. It hex-encodes that JSON and wraps it in a fixed envelope.
        /// The ref code and text are not changed here, and any exception yields an empty string.
        /// </summary>
        public string BuildConfigSignupRequest(string LogIdentifier, string strRequestType, ref string strResponseCode, ref string strResponseText, string strE355UpdatedSerial = "")
        {
            string strXML = string.Empty;
            try
            {
                
                // Only logs a banner chosen by the identifier.
                PrintEventFilterIdentifier(LogIdentifier);
                TransactionManager.MessageBuilder.TransactionRequestToHost objTransactionRequestToHost = new TransactionManager.MessageBuilder.TransactionRequestToHost();
                objTransactionRequestToHost.StoreID = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID;
                objTransactionRequestToHost.MerchantIdentifier = ServiceManager.UtilityManager.AESDK_CONFIG.MERCHANT_ID;

                objTransactionRequestToHost.Form_Factor_ID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;

                objTransactionRequestToHost.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;
                objTransactionRequestToHost.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();
                // These fields are sent as fixed literals or empty strings, not read from the
                // device.
                objTransactionRequestToHost.Form_Factor_Code = "16";
                objTransactionRequestToHost.Form_Factor_Model = "E355";
                objTransactionRequestToHost.OS_Version = "";
                objTransactionRequestToHost.FormFactorPartHash = "";
                objTransactionRequestToHost.FormFactorAvailableMemory = "";
                objTransactionRequestToHost.DeviceID = "0";
                objTransactionRequestToHost.E355SerialNo = ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_SERIAL_NUMBER;
                objTransactionRequestToHost.API_Version = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;

                // A re-registration replaces the configured serial with strE355UpdatedSerial,
                // which defaults to an empty string, and does not send RegistryName. Every other
                // request type is sent as Config, with the machine name as RegistryName.
                if (strRequestType == ServiceManager.UtilityManager.ClConstants.RequestTypeForGetLiveTemplate.ReRegistration)
                {
                    objTransactionRequestToHost.RequestType = ServiceManager.UtilityManager.ClConstants.RequestTypeForGetLiveTemplate.ReRegistration;
                    objTransactionRequestToHost.E355SerialNo = strE355UpdatedSerial;
                }
                else
                {
                    objTransactionRequestToHost.RequestType = ServiceManager.UtilityManager.ClConstants.RequestTypeForGetLiveTemplate.Config;
                    objTransactionRequestToHost.RegistryName = HardwareInfo.GetMachineName();
                }

          
                string strRequestJson = objClADSDKHandler.GetJsonRequestFromObject(objTransactionRequestToHost, 0);

                var strHexJson = ServiceManager.UtilityManager.UtilsMethods.StringToHex(strRequestJson);
                // STX and ETX here are the literal letters around the hex text, not control
                // characters. The result looks like
                // {"methodName":"getLiveTemplateParameters","formFactorInstallation":"STX<hex>ETX"}.
                strXML = "{\"methodName\":\"getLiveTemplateParameters\",\"formFactorInstallation\":\"STX" + strHexJson + "ETX\"}";
            }
            catch (Exception ex)
            {
                log.Info(1 + "Exception in  BuildConfigSignupRequest : " + ex.Message.ToString());
            }
            return strXML;
        }
        /// <summary>
        /// Picks a log banner by comparing the trimmed, upper-cased identifier, so " rr " matches
        /// "RR". An identifier that matches no branch logs nothing. A null identifier throws in
        /// Trim, and the catch logs the message.
        /// </summary>
        public void PrintEventFilterIdentifier(string strIdentifier)
        {
            try
            {

                // A lowercase "r" also lands here because of the upper-casing.
                if (strIdentifier.Trim().ToUpper() == "R")
                {
                    log.Info(GlobalVar.gThreadNo(0) + "--- DoConfigSignup - [*RegistrationRequest] --- ");
                }
                else if (strIdentifier.Trim().ToUpper() == "R")
                {
                    log.Info(GlobalVar.gThreadNo(0) + "--- DoConfigSignup - [*TransRequest] --- ");
                }
                else if (strIdentifier.Trim().ToUpper() == "K")
                {
                    log.Info(GlobalVar.gThreadNo(0) + "--- DoConfigSignup - [*Key Exchange] --- ");
                }
                else if (strIdentifier.Trim().ToUpper() == "RR")
                {
                    log.Info(GlobalVar.gThreadNo(0) + "--- DoConfigSignup - [*Re-RegistrationRequest] --- ");
                }
                else if (strIdentifier.Trim().ToUpper() == "AD")
                {
                    log.Info(GlobalVar.gThreadNo(0) + "--- Request for - [*Auto Download Request] --- ");
                }           
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(0) + "Exception : " + ex.Message);
            }

        }

        /// <summary>
        /// Parses the hex reply through ClServiceManager.ParseJsonResponse into JSONPARAMS. It
        /// rewrites each app setting whose response field is non-empty, writes every JSONPARAMS
        /// property to the INI section "Reg", and finally copies the response code and text to the
        /// ref outputs. gintClientNo is used only as a log prefix.
        /// </summary>
        public void UpdateConfigSections(string strHexResponse, int gintClientNo, ref string strResponseCode, ref string strResponseText)
        {
            try
            {
                JSONPARAMS objJSONPARAMS = new JSONPARAMS();
                string appPath = string.Empty;
                string strDevMode = string.Empty;
                ClServiceManager obj = new ClServiceManager();
                string currentPath = AppDomain.CurrentDomain.BaseDirectory;

                // The current URLs are read before any setting is rewritten, so each new URL keeps
                // the path of the old one.
                string stroldPriURL = ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL;
                string stroldSecURL = ServiceManager.UtilityManager.AESDK_CONFIG.SEC_SERVICE_URL;
                string stroldInitURL = ServiceManager.UtilityManager.AESDK_CONFIG.INITIAL_SERVICE_URL;

                objJSONPARAMS = obj.ParseJsonResponse(strHexResponse);


                if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_PRIMARY_URL))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("SERVICEURL", "https://" + objJSONPARAMS.GALDENO_PRIMARY_URL + stroldPriURL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(gintClientNo) + "In UpdateConfigSectionsMPOS - Invalid Primary URL -  objJSONPARAMS.GALDENO_PRIMARY_URL :" + objJSONPARAMS.GALDENO_PRIMARY_URL);
                }
                if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_SECONDARY_URL))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("SECSERVICEURL", "https://" + objJSONPARAMS.GALDENO_SECONDARY_URL + stroldSecURL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(gintClientNo) + "In UpdateConfigSectionsMPOS - Invalid Secondary URL -  objJSONPARAMS.GALDENO_SECONDARY_URL :" + objJSONPARAMS.GALDENO_SECONDARY_URL);
                }
                

                //updating Initial/Fallback Url
                if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_PRIMARY_URL))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("INITIALSERVICEURL", "https://" + objJSONPARAMS.GALDENO_PRIMARY_URL + stroldInitURL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                if (!string.IsNullOrEmpty(objJSONPARAMS.SMPrimaryURL))
                {
                    // These two URLs get a fixed path appended to the host rather than one copied
                    // from old settings.
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("SMPRIMARYSERVICEURL", "https://" + objJSONPARAMS.SMPrimaryURL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent"); // SSL by default
                }
                if (!string.IsNullOrEmpty(objJSONPARAMS.SMSecondaryURL))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("SMSECONDARYSERVICEURL", "https://" + objJSONPARAMS.SMSecondaryURL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent"); //SSL by default
                }
                if (!string.IsNullOrEmpty(objJSONPARAMS.SM_ALLOWED))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("SMALLOW", objJSONPARAMS.SM_ALLOWED);
                }
                // The received timeout is reduced by 5, and the result is kept only if it lies
                // between 11 and 55. Received 30 stores 25. Received 15 becomes 10, which is out
                // of range, so 20 is stored. Received 61 becomes 56 and also stores 20. Text that
                // is not a number, or that overflows Int32, throws in Convert and stores "20".
                if (!string.IsNullOrEmpty(objJSONPARAMS.AUTH_TIMEOUT))
                {
                    try
                    {
                        Int32 authtimeout = Convert.ToInt32(objJSONPARAMS.AUTH_TIMEOUT);

                        authtimeout = authtimeout - 5;
                        if (authtimeout <= 10 || authtimeout > 55)
                        {
                            log.Info(GlobalVar.gThreadNo(0) + "Received invalid Auth timeout, set hard code timeout:" + 20);
                            authtimeout = 20;
                        }

                        ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("AUTHTIMEOUT", authtimeout.ToString());

                    }
                    catch (Exception)
                    {
                        ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("AUTHTIMEOUT", "20");
                    }
                }
                // This copies the serial already in configuration, not a value from the reply, so
                // it runs even when the reply is empty.
                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_SERIAL_NUMBER))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("CCTSERIALNUMBER", ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_SERIAL_NUMBER);
                }
                if (!string.IsNullOrEmpty(objJSONPARAMS.LanguageIndicator))
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("DEVICELANGUAGE", objJSONPARAMS.LanguageIndicator);
                }

                // The success message is logged before the INI write and before the response code
                // is looked at.
                log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(gintClientNo) + "In UpdateConfigSections - Config SignUp successfully done.");
                //Write in .ini file
                ClINIHandler objClINIHandler = new ClINIHandler(currentPath + "\\TelbedorEnterpriseSDK.ini");
                // Every public property is written by reflection. Concatenating with "" turns a
                // null value into an empty entry instead of throwing.
                foreach (System.Reflection.PropertyInfo prop in objJSONPARAMS.GetType().GetProperties())
                {
                    objClINIHandler.Write("Reg", prop.Name, prop.GetValue(objJSONPARAMS, null) + "");
                }

                // The ref outputs are assigned only when every step above succeeded.
                strResponseText = objJSONPARAMS.RESPONSE_TEXT;
                strResponseCode = objJSONPARAMS.RESPONSE_CODE;

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(gintClientNo) + "Exception occurred in config signUp :" + ex.Message);

            }
        }

        /// <summary>
        /// Sends one request, choosing the server by the connectivity flags. Type "01" posts to the
        /// URL itself, "06" goes through Process_KeyExchange, and any other type posts to a URL
        /// built by BuildHostUrlFromReq with the registration timeout. Within a time budget it
        /// retries on the secondary. It counts failures and swaps primary and secondary once the
        /// count passes 2.
        /// </summary>
        private string DoGaldeNoCommunication(string strRequest, DateTime dtRequestTime, string strRequestType, string ClientID)
        {
            string strRes = string.Empty;
            try
            {
                double val = 100.00;
                int authTimeout = ServiceManager.UtilityManager.AESDK_CONFIG.AUTH_TIME_OUT * 1000; // seconds to Milliseconds

                // val is a double, so 75 / val is 0.75 rather than integer zero. AUTH_TIME_OUT 24
                // gives 24000 ms and a failover limit of 18000 ms. A value of 25 gives 18.75,
                // which Convert.ToInt32 rounds to 19, so 19000 ms.
                int failOverTimeout_AUTH = Convert.ToInt32((ServiceManager.UtilityManager.AESDK_CONFIG.AUTH_TIME_OUT * Convert.ToDouble(75 / val))) * 1000;

                int RegTimeOut = ServiceManager.UtilityManager.AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000; // seconds to Milliseconds
                int failOverTimeout_Reg = Convert.ToInt32((ServiceManager.UtilityManager.AESDK_CONFIG.REGISTRATION_TIME_OUT * Convert.ToDouble(75 / val))) * 1000;

                log.Info(ClientID + " AuthFailoverTimeout ==>" + failOverTimeout_AUTH + ", RegFailoverTimeout ==>" + failOverTimeout_Reg);

                // The current URLs are pushed to ClADSDKHandler before it checks connectivity.
                TransactionManager.TransactionHandler.ClADSDKHandler.gstrPrimaryURL = gstrPrimaryURL;
                TransactionManager.TransactionHandler.ClADSDKHandler.gstrSecondaryURL = gstrSecondaryURL;


                // The finally block clears both flags on every exit, so outside mode 6 each call
                // normally runs this check again.
                if ((string.IsNullOrEmpty(strPrimaryURLisConnected) || string.IsNullOrEmpty(strSecondaryURLisConnected)) && !(ServiceManager.UtilityManager.AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6))
                {
                    objClADSDKHandler.CheckHostConnection(0);
                    strPrimaryURLisConnected = ClADSDKHandler.strPrimaryURLisConnected;
                    strSecondaryURLisConnected = ClADSDKHandler.strSecondaryURLisConnected;
                }

                // Mode 6 always takes the primary branch. The secondary flag is not set, so a
                // failover retry cannot happen in that mode.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    strPrimaryURLisConnected = "YES";
                }

                // A non-empty URL held by ClADSDKHandler takes precedence over the local one.
                gstrNewPrimaryURL = string.IsNullOrEmpty(ClADSDKHandler.gstrNewPrimaryURL) ? gstrPrimaryURL : ClADSDKHandler.gstrNewPrimaryURL;
                gstrNewSecondaryURL = string.IsNullOrEmpty(ClADSDKHandler.gstrNewSecondaryURL) ? gstrSecondaryURL : ClADSDKHandler.gstrNewSecondaryURL;

                string strFallbackPrimaryHostUrl = objHostComunicator.GetHostURL(UrlType.HostsUrl, UrlMode.Primary, gstrNewPrimaryURL);
                string strFallbackSecondaryHostUrl = objHostComunicator.GetHostURL(UrlType.HostsUrl, UrlMode.Secondary, gstrNewSecondaryURL);

                if (strPrimaryURLisConnected == "YES")
                {
                    if(ServiceManager.UtilityManager.AESDK_CONFIG.HOSTCOMMUNICATIONMODE != 6)
                    {
                        log.Info(ClientID + " Connecting to primary server...");
                    }

                    if (strRequestType == "01")
                    {
                        strRes = objHostComunicator.ProcessHostRequest(strRequest, gstrNewPrimaryURL, authTimeout, GlobalVar.gintClientNo, 0);
                    }
                    else if (strRequestType == "06")
                    {
                        strRes = objHostComunicator.Process_KeyExchange(strRequest, gstrNewPrimaryURL, authTimeout, GlobalVar.gintClientNo);
                    }
                    else
                    {
                        strRes = objHostComunicator.ProcessHostRequest(strRequest, objCF.BuildHostUrlFromReq(strRequestType, strFallbackPrimaryHostUrl), RegTimeOut, GlobalVar.gintClientNo, 0);
                    }

                    // In mode 6 the method returns right after the primary call and never reaches
                    // the counter check below. A reply without "responseCode":"000" leaves the
                    // counter at 3.
                    if(ServiceManager.UtilityManager.AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                    {
                        if (!strRes.Contains("\"responseCode\":\"000\""))
                        {
                            intHostConnectFailuerCounter = 3; // To make both server available for authorization
                        }
                        return strRes;
                    }

                    DateTime dtCurrentTime = DateTime.Now;
                    // Elapsed time since the caller's dtRequestTime decides whether a retry still
                    // fits in the budget.
                    TimeSpan tsTimeDiff = dtCurrentTime.Subtract(dtRequestTime);
                    //01-Generic Error, 02-Processor Error
                    if ((objCF.GetConnectionStatusFromHTTPCode(strRes, GlobalVar.gintClientNo) == (int)ClCommonFunctions.ClHostConnectStatus.Fail || strRes.Contains("&ResponseCode=01")) && tsTimeDiff.TotalMilliseconds < failOverTimeout_AUTH && strSecondaryURLisConnected == "YES")
                    {

                        intHostConnectFailuerCounter++;
                        log.Info(ClientID + " Primary server not reachable(" + tsTimeDiff.TotalMilliseconds + "), Retrying on Secondary server...");

                        if (strRequestType == "01")
                        {   
                            // Here no retry is made and the counter is forced to 3, so the swap
                            // below runs in this same call. strRes keeps the primary's reply.
                            if (strRes.Contains("responseCode\":\"512\"") && ServiceManager.UtilityManager.AESDK_CONFIG.CURRENCY_CODE == 124) // 124-Canadian Dollar
                            {
                                log.Info(ClientID + " Skip trying on secondary server for canadian currency.");
                                intHostConnectFailuerCounter = 3; // To make both server available for authorization

                            }else
                                strRes = objHostComunicator.ProcessHostRequest(strRequest, gstrNewSecondaryURL, authTimeout - Convert.ToInt32(tsTimeDiff.TotalMilliseconds), GlobalVar.gintClientNo, 0);
                        }
                        else if (strRequestType == "06")
                        {
                            strRes = objHostComunicator.Process_KeyExchange(strRequest, gstrNewSecondaryURL, authTimeout - Convert.ToInt32(tsTimeDiff.TotalMilliseconds), GlobalVar.gintClientNo);
                        }
                        else
                        {
                            strRes = objHostComunicator.ProcessHostRequest(strRequest, objCF.BuildHostUrlFromReq(strRequestType, strFallbackSecondaryHostUrl), RegTimeOut - Convert.ToInt32(tsTimeDiff.TotalMilliseconds), GlobalVar.gintClientNo, 0);
                        }

                    }
                    else if (strRes.Contains("&ResponseCode=02"))
                    {
                        intHostConnectFailuerCounter++;

                    }
                    else
                    {
                        // Any other reply counts as success. It resets the counter and records the
                        // time as MMddyyyyHHmmss.
                        intHostConnectFailuerCounter = 0;
                        GlobalVar.gstrLastConnectionTime = DateTime.Now.ToString("MMddyyyyHHmmss");
                    }                        
                }
                else if (strSecondaryURLisConnected == "YES")
                {
                    log.Info(ClientID + " Primary server not reachable[Count=" + intHostConnectFailuerCounter + "], Connecting to Secondary server ==>");
                    if (strRequestType == "01")
                    {
                        strRes = objHostComunicator.ProcessHostRequest(strRequest, gstrNewSecondaryURL, authTimeout, GlobalVar.gintClientNo, 0);
                    }
                    else if (strRequestType == "06")
                    {
                        strRes = objHostComunicator.Process_KeyExchange(strRequest, gstrNewSecondaryURL, authTimeout, GlobalVar.gintClientNo);
                    }
                    else
                    {
                        strRes = objHostComunicator.ProcessHostRequest(strRequest, objCF.BuildHostUrlFromReq(strRequestType, strFallbackSecondaryHostUrl), RegTimeOut, GlobalVar.gintClientNo, 0);
                    }
                }
                else
                {
                    log.Info(ClientID + " Both Primary and Secondary server are down ==>");
                    // When both servers are down, the result is "01" followed by the 0x1C
                    // separator, returned after a 500 ms pause.
                    strRes = "01" + "\u001C";
                    Thread.Sleep(500);
                    //Generate Sm Event Alert
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SMALLOW)
                    {
                        objHostComunicator.GenericThreadAlertCall("CreateHostCommunicationFailureAlert", ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID, "", "", null, "", "", "", "");
                        log.Info(ClientID + " HOST COMMUNICATION FAILURE ALERT generated ==>");
                    }
                }

                // After more than two counted failures, the counter resets and gstrPrimaryURL and
                // gstrSecondaryURL trade places. The next call pushes the swapped values at the
                // start unless ClADSDKHandler holds new URLs. The connectivity timer is stopped,
                // and a background thread starts the checker again.
                if (intHostConnectFailuerCounter > 2)
                {
                    intHostConnectFailuerCounter = 0;
                    //switching URl TOGGELING
                    string strtempPrimaryURL = gstrPrimaryURL;
                    gstrPrimaryURL = gstrSecondaryURL;
                    gstrSecondaryURL = strtempPrimaryURL;
                    log.Info(ClientID + " Maximum Failover retries reached on Primary server, make secondary server as primary authorization server ==>");
                    tmrHostConnectivityChecker.Stop();
                    ThreadStart Start = new ThreadStart(() => objClADSDKHandler.StartHostConnectivityChecker());
                    Thread t = new Thread(Start);
                    t.IsBackground = true;
                    t.Start();
                }

                return strRes;
            }
            catch (Exception ex)
            {
                log.Error(ClientID + "DoGaldeNoCommunication - Exception ==>" + ex.Message);
                // Any exception returns "03" followed by 0x1C instead of propagating.
                strRes = "03" + "\u001C";
                return strRes;
            }
            finally
            {
                // This runs on every exit, including the early returns. A disconnected device is
                // reconnected and the call then blocks for 60000 ms. Otherwise the device shows a
                // please-wait screen.
                if(!ClE355Communicator.Instance.IsE355Connected())
                {
                    ClE355Communicator.Instance.Connect();
                    Thread.Sleep(60000);
                }
                else ClE355Communicator.Instance.ShowPleaseWait();

                // Clearing the flags forces a fresh connectivity check on the next call.
                strPrimaryURLisConnected = string.Empty;
                strSecondaryURLisConnected = string.Empty;

            }
        }

        /// <summary>
        /// Enforces a minimum auth timeout, loads both URLs into the fields DoGaldeNoCommunication
        /// reads, logs the setup, and fills htSpecVersion once. Each failure is logged and not
        /// rethrown.
        /// </summary>
        public void SetGloableValue()
        {
            try
            {

                // Values below 24 are raised to 24 in both the stored setting and the in-memory
                // value, so 20 becomes 24.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.AUTH_TIME_OUT < 24)
                {
                    ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("AUTHTIMEOUT", "24");
                    ServiceManager.UtilityManager.AESDK_CONFIG.AUTH_TIME_OUT = 24;
                }

                log.Info(GlobalVar.gThreadNo(1) + "AUTHTIMEOUT:" + ServiceManager.UtilityManager.AESDK_CONFIG.AUTH_TIME_OUT + ", REGISTRATIONTIMEOUT:" + ServiceManager.UtilityManager.AESDK_CONFIG.REGISTRATION_TIME_OUT);
                gstrPrimaryURL = ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL;
                gstrSecondaryURL = ServiceManager.UtilityManager.AESDK_CONFIG.SEC_SERVICE_URL;

                string strPRODMode = "UAT";
                // The mode label is used only in the log line below. "Production" appears only
                // when the primary URL contains either marker; anything else is logged as "UAT".
                if (gstrPrimaryURL.Contains("ms17.") || gstrPrimaryURL.Contains("ms57."))
                    strPRODMode = "Production";


                log.Info(GlobalVar.gThreadNo(1) + " Corporate:" + ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID + ", SetupMode:" + strPRODMode + ", LogDebugMode:" + ServiceManager.UtilityManager.AESDK_CONFIG.LOG_DEBUG_MODE.ToString() + ", TrainingMode:" + ServiceManager.UtilityManager.AESDK_CONFIG.TRAINING_MODE.ToString());

                try
                {

                    // The Count check stops repeated calls from adding the same keys again. Keys
                    // map to increasing ordinals, and "6.8"/"6.08" and "6.9"/"6.09" map to the
                    // same ordinal.
                    if (htSpecVersion.Count == 0)
                    {
                        htSpecVersion.Add("100", 100);

                        htSpecVersion.Add("6.8", 1);
                        htSpecVersion.Add("6.08", 1);
                        htSpecVersion.Add("6.9", 2);
                        htSpecVersion.Add("6.09", 2);
                        htSpecVersion.Add("6.10", 3);
                        htSpecVersion.Add("6.11", 4);
                        htSpecVersion.Add("6.111", 5);
                        htSpecVersion.Add("6.112", 6);
                        htSpecVersion.Add("6.113", 7);
                        htSpecVersion.Add("6.114", 8);
                        htSpecVersion.Add("6.115", 9);
                        htSpecVersion.Add("6.116", 10);
                        htSpecVersion.Add("6.117", 11);
                        htSpecVersion.Add("6.118", 12);
                        htSpecVersion.Add("6.12", 13);
                        htSpecVersion.Add("6.121", 14);
                        htSpecVersion.Add("6.122", 15);
                        htSpecVersion.Add("6.123", 16);
                        htSpecVersion.Add("6.124", 17);
                        htSpecVersion.Add("6.125", 18);
                        htSpecVersion.Add("6.126", 19);
                        htSpecVersion.Add("6.127", 20);
                        htSpecVersion.Add("6.128", 21);
                        htSpecVersion.Add("6.129", 22);
                        htSpecVersion.Add("6.130", 23);
                        htSpecVersion.Add("6.131", 24);
                        htSpecVersion.Add("6.132", 25);
                        htSpecVersion.Add("6.133", 26);
                        htSpecVersion.Add("6.134", 27);
                        htSpecVersion.Add("6.135", 28);
                        htSpecVersion.Add("6.136", 29);
                        htSpecVersion.Add("6.137", 30);
                        htSpecVersion.Add("6.138", 31);
                        htSpecVersion.Add("6.139", 32);
                        htSpecVersion.Add("6.140", 33);
                        htSpecVersion.Add("6.141", 34);
                        htSpecVersion.Add("6.142", 35);
                        htSpecVersion.Add("6.143", 36);
                        htSpecVersion.Add("6.144", 37);
                        htSpecVersion.Add("6.145", 38);
                        htSpecVersion.Add("6.146", 39);
                        htSpecVersion.Add("6.147", 40);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(GlobalVar.gThreadNo(0) + " Exception in Loading HashTable for Response => " + ex.Message);
                }

            }
            catch (Exception ex)
            {
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + " setGloableValue - Exception : " + ex.Message);
            }

        }

        /// <summary>
        /// Reduces the track data to one string and takes characters at fixed positions. Input with
        /// no "~", "^" or "=" is returned as given, untrimmed. A null input, or a normalized string
        /// shorter than 37 characters, throws, and the catch then returns an empty string.
        /// </summary>
        private string BuildGiftCardNo(string strTrackdata)
        {
            string strgiftcardno = string.Empty;
            try
            {
                string strTrackData = strTrackdata;

                // With "~", the field after the first "~" is used. "X~" gives an empty field,
                // which then fails on Substring.
                if (strTrackdata.Contains("~"))
                {
                    string[] strCardInfo = new string[0];
                    strCardInfo = strTrackdata.Split(new char[] { '~' });
                    strTrackData = strCardInfo[1].ToString();
                }

                else if (strTrackdata.Contains("^"))
                {
                    // With "^", the first field has every 'B' removed and is joined with "=" to
                    // the last field. "B1234^NAME^5678" becomes "1234=5678".
                    string[] strCard2 = strTrackdata.Split(new char[] { '^' });
                    strTrackData = strCard2[0].Replace("B", "") + "=" + strCard2[strCard2.Length - 1];
                }

                else if (strTrackdata.Contains("="))
                {
                    strTrackData = strTrackdata;
                }

                else
                {
                    return strTrackdata;
                }


                // The result joins 1 character at index 29, 2 at 31, 9 at 6 and 4 at 33, giving 16
                // characters. The string must be at least 37 characters long.
                strgiftcardno = strTrackData.Substring(29, 1) + strTrackData.Substring(31, 2) + strTrackData.Substring(6, 9) + strTrackData.Substring(33, 4);

            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + " BuildGiftCardNo Exception  : " + ex.Message);
            }
            return strgiftcardno.Trim();
        }


    }
}
