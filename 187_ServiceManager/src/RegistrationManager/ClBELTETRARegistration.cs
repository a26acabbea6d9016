/*
 * Fetches a terminal's auto-installation details and dummy-template download details from a host,
 * with primary/secondary failover, and stores the registration results in AESDK_CONFIG and
 * GlobalVar. The constructor derives both host base URLs once. DoRegisterForBELTETRA maps the
 * numeric result of GetAutoInstallationDetails to "Approve" or "Failed", and that method saves
 * approved values through SaveConfigs. Both host calls share the same loop: up to five attempts,
 * primary first with the secondary as fallback, and a 30 second pause after each attempt that does
 * not succeed. Replies are split on character 28, with "00" in the first field meaning success and
 * the JSON payload in the second.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Linq;
using ServiceManager.UtilityManager;
using POSMode = global::UtilityManager.PosMode;

namespace ServiceManager.RegistrationManager
{
    public class ClBELTETRARegistration
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Both URLs are set in the constructor and read by every host call. They stay empty if the
        /// config read throws before assignment.
        /// </summary>
        private string primaryURL = string.Empty;
        private string secondaryURL = string.Empty;

        public ClBELTETRARegistration()
        {
            try
            {
                primaryURL = AESDK_CONFIG.SERVICE_URL;
                secondaryURL = AESDK_CONFIG.SEC_SERVICE_URL;
                // The fixed path segment in each configured URL is replaced by the
                // form-factor-specific one from GlobalVar. A null configured URL makes Replace
                // throw; this is only logged and leaves that field null.
                primaryURL = primaryURL.Replace("galdenoServices/transactionService", GlobalVar.GetFormFactor_URLDetails());
                secondaryURL = secondaryURL.Replace("galdenoServices/transactionService", GlobalVar.GetFormFactor_URLDetails());
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ClBELTETRARegistration] Exception : " + e.Message);
            }
        }

        /// <summary>
        /// Returns "Approve" only when GetAutoInstallationDetails returns 0, and "Failed" for any
        /// other code. The serial number, model, version and injected serial are passed unchanged
        /// into the host request.
        /// </summary>
        public string DoRegisterForBELTETRA(string strBELTETRASerialNumber, string InstallationType,string strModelName,string strSoftBELTETRAVersion,string INJECTED_SERIAL_NUMBER)
        {
            string BELTETRARegStatus = string.Empty;
            string responseCode = string.Empty;

            int iret = GetAutoInstallationDetails(strBELTETRASerialNumber, InstallationType, ref responseCode, strModelName, strSoftBELTETRAVersion, INJECTED_SERIAL_NUMBER);

            if (iret == 0)
            {
                log.Info(GlobalVar.gThreadNo(1) + "[DoRegisterForBELTETRA] Received auto installation details !!");
                BELTETRARegStatus = "Approve";
            }
            else
            {
                log.Info(GlobalVar.gThreadNo(1) + "[DoRegisterForBELTETRA] Get auto installation details status :" + responseCode);
                // Failure sets the ADE availability flag to "2", overriding any earlier value.
                GlobalVar.strISADEAVAILABLE = "2";
                BELTETRARegStatus = "Failed";
            }

            return BELTETRARegStatus;
        }
        /// <summary>
        /// Makes a get Autoinstallationdetails call to TELBEDOR Host
        /// </summary>
        /// <returns></returns>
        private int GetAutoInstallationDetails(string strBELTETRASerialNumber, string InstallationType, ref string returnCode, string strModelName, string strSoftBELTETRAVersion, string INJECTED_SERIAL_NUMBER)
        {
            // Returns 0 when the host approves. Returns 4 when no usable reply arrives, when the
            // reply is rejected, or when an exception occurs. returnCode carries either
            // GetErrorMsg text or the host's RESPONSE_TEXT. On approval the method writes the
            // merchant, store, terminal, zip and serial values into AESDK_CONFIG and the saved
            // config.
            ClTelbedorAPICall objTelbedorAPI = new ClTelbedorAPICall();
            ClServiceManager _objServiceManager = new ClServiceManager();
            bool status = false;
            int ret = 0;
            try
            {
                string hostData = objTelbedorAPI.BuildAutoInstallationDetailsRequest(InstallationType, strBELTETRASerialNumber, string.Empty, strModelName, strSoftBELTETRAVersion, INJECTED_SERIAL_NUMBER);
                log.Info(GlobalVar.gThreadNo(1) + "Host request : " + hostData);

                string hostResponse = string.Empty;

                // Every attempt reassigns this array, so its initial ten slots are never read.
                string[] hostResponseValues = new string[10];
                // In the worst case there are five attempts, each followed by a 30 second sleep.
                // That is 150 seconds of waiting plus DNS checks and request time before the
                // method gives up.
                for (int retryAttempt = 0; retryAttempt < 5; retryAttempt++)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Fail-over counter : " + (retryAttempt + 1));
                    string your_url = string.Empty;
                    // CheckDNSServer returns "YES" when the host is reachable and passes back the
                    // base URL through your_url. The endpoint name is appended to that URL.
                    if (objTelbedorAPI.CheckDNSServer(primaryURL, out your_url, 1) == "YES") //primary is reachable
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Request send to Primary server.");

                        DateTime requestSentTime = DateTime.Now;

                        hostResponse = objTelbedorAPI.GetHostResponse(your_url + "/getAutoInstallationDetails", hostData, ref status);

                        DateTime responseTime = DateTime.Now;
                        TimeSpan duration = responseTime.Subtract(requestSentTime);
                        // Field 0 is the status, where "00" means success, and field 1 is the JSON
                        // body.
                        hostResponseValues = hostResponse.Split((char)28);

                        //Retry on secondary if the primary failed within 40 sec.
                        if (hostResponseValues[0] != "00" && duration.TotalMilliseconds < 40 * 1000)
                        {
                            // A failed primary reply falls through to the secondary only if it
                            // came back in under 40 seconds. For example, a failure after 12
                            // seconds tries the secondary now, while one after 45 seconds waits
                            // for the next attempt.
                            log.Info(GlobalVar.gThreadNo(1) + "Primary server not reachable, Checking for secondary server ");
                            if (objTelbedorAPI.CheckDNSServer(secondaryURL, out your_url, 1) == "YES")
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Retrying on secondary server : " + your_url);
                                hostResponse = objTelbedorAPI.GetHostResponse(your_url + "/getAutoInstallationDetails", hostData, ref status);
                                hostResponseValues = hostResponse.Split((char)28);
                            }
                        }
                    }
                    else if (objTelbedorAPI.CheckDNSServer(secondaryURL, out your_url, 1) == "YES") //If primary not reachable, retry with secondary
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Primary host not reachable, retrying on secondary server... ");
                        hostResponse = objTelbedorAPI.GetHostResponse(your_url + "/getAutoInstallationDetails", hostData, ref status);
                        hostResponseValues = hostResponse.Split((char)28);
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Both primary and secondary server not reachable");
                        // When neither host resolves, a built "01" reply is used, so the code
                        // below handles it as error code 1.
                        hostResponse = "01" + (char)28;
                        hostResponseValues = hostResponse.Split((char)28);
                    }

                    // A "00" reply with a non-empty payload ends the loop at once. hostResponse is
                    // narrowed to the payload so the parse step below receives only the JSON.
                    if (hostResponseValues[0] == "00")
                    {
                        // A "00" reply without the separator has no field 1; indexing it throws,
                        // and the catch returns 4.
                        if (!string.IsNullOrEmpty(hostResponseValues[1]))
                        {

                            hostResponse = hostResponseValues[1];
                            ret = 0;
                            returnCode = objTelbedorAPI.GetErrorMsg(ret);
                            retryAttempt = 5;
                            // The break leaves the loop directly, so no 30 second sleep follows a
                            // success.
                            break;
                        }
                        else
                        ret = 3;
                        // This line is reached only for a "00" reply with an empty payload,
                        // because the non-empty case breaks above; that case gives code 3.
                        returnCode = objTelbedorAPI.GetErrorMsg(ret);
                        log.Info(GlobalVar.gThreadNo(1) + "Response Code=>>" + returnCode);
                    }
                    else
                    {
                        // Any non-"00" status is parsed as a number, so "01" gives 1. A
                        // non-numeric status throws FormatException, and the catch returns 4.
                        ret = Convert.ToInt32(hostResponseValues[0]);
                        returnCode = objTelbedorAPI.GetErrorMsg(ret);
                        log.Info(GlobalVar.gThreadNo(1) + "Response Code=>>" + returnCode);
                    }

                    //Sleep for 30 seconds before trying the next DNS.
                    System.Threading.Thread.Sleep(30000);
                }

                //Parse and send response
                if (status && !string.IsNullOrEmpty(hostResponse))
                {
                    // status holds whatever the last GetHostResponse call in the loop set. After a
                    // break, hostResponse holds only the payload field.
                    JSONPARAMS jParams = _objServiceManager.ParseJsonResponse(hostResponse);
                    log.Info(GlobalVar.gThreadNo(1) + "ResponseCode : " + Convert.ToString(jParams.RESPONSE_CODE) + ", ResponseText : " + Convert.ToString(jParams.RESPONSE_TEXT));

                    // This uses Contains rather than equality, so any RESPONSE_CODE that holds
                    // "000" counts as approval.
                    if (jParams.RESPONSE_CODE.Contains("000"))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Received auto installation details : " + jParams.MERCHANT_ID + ", " + jParams.STORE_ID + ", " + jParams.TERMINAL_ID + ", " + jParams.ZIP_CODE);
                        // These in-memory values match what SaveConfigs writes to the stored
                        // config below.
                        AESDK_CONFIG.BELTETRA_MERCHANT_ID = Convert.ToString(jParams.MERCHANT_ID);
                        AESDK_CONFIG.BELTETRA_STORE_ID = Convert.ToString(jParams.STORE_ID);
                        AESDK_CONFIG.BELTETRA_TERMINAL_ID = Convert.ToString(jParams.TERMINAL_ID);
                        AESDK_CONFIG.BELTETRA_ZIP_CODE = jParams.ZIP_CODE;
                        AESDK_CONFIG.BELTETRA_SERIAL_NUMBER = strBELTETRASerialNumber;
                        AESDK_CONFIG.IS_BELTETRA_REGISTERED = true;

                        GlobalVar.strISADEAVAILABLE = jParams.IS_ADE_AVAILABLE;
                        // The job ID is taken only in prepaid POS mode.
                        if (AESDK_CONFIG.POS_MODE == (int)POSMode.PrePaid)
                        {
                            GlobalVar.JobID = jParams.JobId;
                        }

                        // An empty IS_ADE_AVAILABLE is only logged, and the value already copied
                        // above stays in GlobalVar.
                        if (string.IsNullOrEmpty(jParams.IS_ADE_AVAILABLE))
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Received Empty value for IS_ADE_AVAILABLE");
                        }
                        else
                        {
                            GlobalVar.strISADEAVAILABLE = jParams.IS_ADE_AVAILABLE;
                        }
                        SaveConfigs(jParams, strBELTETRASerialNumber);
                    }
                    else
                    {
                        // On rejection, the host's RESPONSE_TEXT replaces the GetErrorMsg text set
                        // inside the loop.
                        returnCode = jParams.RESPONSE_TEXT;
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to retrieve auto installation details.");
                        return 4;
                    }
                }
                else
                {
                    // Reached when no attempt left a non-empty reply with status true. returnCode
                    // is built from the last attempt's code.
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to retrieve auto installation details");
                    returnCode = objTelbedorAPI.GetErrorMsg(ret);
                    return 4;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetAutoInstallationDetails] Exception : " + ex.Message);
                // Exceptions from request building, the loop or parsing all end as 4. returnCode
                // keeps whatever it held when the exception was thrown.
                ret = 4;
            }
            return ret;
        }
        /// <summary>
        /// Uses the same five-attempt failover as GetAutoInstallationDetails against the
        /// getDummyTemplateDownloadDetails endpoint, but writes no config. intAttempt reports the
        /// 1-based number of the last attempt. objJSONPARAMS receives the parsed reply, and
        /// strResponseCode receives the host's RESPONSE_TEXT or an error text. On an approved reply
        /// it returns ret, which is 0 after a successful attempt; otherwise it returns 4.
        /// </summary>
        public int GetDummyTemplateDownloadDetails(Installation_FormFactorCode FormFactorCode, string OSVersion, string MODEL_NAME, ref int intAttempt, ref JSONPARAMS objJSONPARAMS, ref string strResponseCode)
        {
            ClTelbedorAPICall objTelbedorAPI = new ClTelbedorAPICall();
            string hostResponse = string.Empty;
            int ret = 0;
            bool status = false;
            try
            {
                string hostData = objTelbedorAPI.BuildGetDummyTemplate(FormFactorCode, MODEL_NAME, OSVersion);
                log.Info(GlobalVar.gThreadNo(1) + "Host request to send=> " + hostData);

                string[] hostResponseValues = new string[10];
                for (int retryAttempt = 0; retryAttempt < 5; retryAttempt++)
                {
                    // This is set before the attempt runs. After a success on the second attempt
                    // the caller sees 2, and after five failures it sees 5.
                    intAttempt = retryAttempt + 1;
                    log.Info(GlobalVar.gThreadNo(1) + "Failover counter=>>" + (retryAttempt + 1));
                    string your_url = string.Empty;
                    if (objTelbedorAPI.CheckDNSServer(primaryURL, out your_url, 1) == "YES") //primary is reachable
                    {
                        log.Info("Request send to Primary server : " + your_url + "/getDummyTemplateDownloadDetails");

                        DateTime requestSentTime = DateTime.Now;

                        hostResponse = objTelbedorAPI.GetHostResponse(your_url + "/getDummyTemplateDownloadDetails", hostData, ref status);

                        DateTime responseTime = DateTime.Now;
                        TimeSpan duration = responseTime.Subtract(requestSentTime);
                        hostResponseValues = hostResponse.Split((char)28);

                        //Retry on secondary if the primary failed within 40 sec.
                        if (hostResponseValues[0] != "00" && duration.TotalMilliseconds < 40 * 1000)
                        {
                            // The same 40 second rule as in GetAutoInstallationDetails decides
                            // whether the secondary is tried now.
                            log.Info("Primary server not reachable, Checking for secondary server");
                            if (objTelbedorAPI.CheckDNSServer(secondaryURL, out your_url, 1) == "YES")
                            {
                                log.Info("Retrying on secondary server : " + your_url);
                                hostResponse = objTelbedorAPI.GetHostResponse(your_url + "/getDummyTemplateDownloadDetails", hostData, ref status);
                                hostResponseValues = hostResponse.Split((char)28);
                            }
                        }
                    }
                    else if (objTelbedorAPI.CheckDNSServer(secondaryURL, out your_url, 1) == "YES") //If primary not reachable, retry with secondary
                    {
                        log.Info("Primary host not reachable, retrying on secondary server... ");
                        hostResponse = objTelbedorAPI.GetHostResponse(your_url + "/getDummyTemplateDownloadDetails", hostData, ref status);
                        hostResponseValues = hostResponse.Split((char)28);
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Both primary and secondary server not reachable");
                        hostResponse = "01" + (char)28;
                        hostResponseValues = hostResponse.Split((char)28);
                    }

                    // "00" with a payload breaks at once. "00" without a payload yields 3, and any
                    // other status yields its numeric value. These codes only feed GetErrorMsg in
                    // the failure branch below.
                    if (hostResponseValues[0] == "00")
                    {
                        if (!string.IsNullOrEmpty(hostResponseValues[1]))
                        {

                            hostResponse = hostResponseValues[1];
                            ret = 0;
                            retryAttempt = 5;
                            break;
                        }
                        else
                            ret = 3;
                    }
                    else
                    {
                        ret = Convert.ToInt32(hostResponseValues[0]);
                    }
                    //Sleep for 30 seconds before trying the next DNS.
                    System.Threading.Thread.Sleep(30000);
                }

                //Parse and send response
                if (status && !string.IsNullOrEmpty(hostResponse))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Parsing Response");

                    // The parsed result is assigned to the caller's objJSONPARAMS, so the caller
                    // sees the reply even when it is rejected.
                    ClServiceManager objserManager = new ClServiceManager();
                    objJSONPARAMS = objserManager.ParseJsonResponse(hostResponse);

                    if (objJSONPARAMS.RESPONSE_CODE.Contains("000"))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Response Code : " + objJSONPARAMS.RESPONSE_CODE);
                        log.Info(GlobalVar.gThreadNo(1) + "File name : " + objJSONPARAMS.FILE_NAME);
                        log.Info(GlobalVar.gThreadNo(1) + "GetDummyTemplateDownloadDetails Success: " + objJSONPARAMS.RESPONSE_TEXT);
                        log.Info(GlobalVar.gThreadNo(1) + "Going to check file on SCP server");

                        // strResponseCode receives RESPONSE_TEXT on both approval and rejection.
                        strResponseCode = objJSONPARAMS.RESPONSE_TEXT;
                        return ret;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "GetDummyTemplateDownloadDetails RESPONSE_CODE: " + objJSONPARAMS.RESPONSE_CODE);
                        log.Info(GlobalVar.gThreadNo(1) + "GetDummyTemplateDownloadDetails RESPONSE_TEXT: " + objJSONPARAMS.RESPONSE_TEXT);
                        strResponseCode = objJSONPARAMS.RESPONSE_TEXT;
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to retrieve GetDummyTemplateDownloadDetails");
                        return 4;
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Failed to retrieve GetDummyTemplateDownloadDetails");
                    strResponseCode = objTelbedorAPI.GetErrorMsg(ret);
                    return 4;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetDummyTemplateDownloadDetails : " + ex.Message.ToString());
                // Unlike the failure branches, an exception reports the fixed text "INTERNAL
                // ERROR" rather than a GetErrorMsg text.
                strResponseCode = "INTERNAL ERROR";
                return 4;
            }
        }
        /// <summary>
        /// Saves auto installation details in the configuration
        /// </summary>
        /// <param name="jParams"></param>
        private void SaveConfigs(JSONPARAMS jParams, string strBELTETRASerialNo)
        {
            // Hashtable.Add throws on a repeated key. The seven keys here are distinct, and null
            // values taken from the reply are accepted.
            Hashtable HashConfig = new Hashtable();
            try
            {
                HashConfig.Add("ISCCTREGISTERED", "Y");
                HashConfig.Add("CCTMERCHANTID", jParams.MERCHANT_ID);
                HashConfig.Add("CCTSTOREID", jParams.STORE_ID);
                HashConfig.Add("CCTTERMINALID", jParams.TERMINAL_ID);
                HashConfig.Add("CCTSERIALNUMBER", strBELTETRASerialNo);
                HashConfig.Add("CCTZIPCODE", jParams.ZIP_CODE);
                HashConfig.Add("ADEAVAILABLE", jParams.IS_ADE_AVAILABLE);
                // All seven values are handed over in one call after the table is complete.
                AESDK_CONFIG.UpdateConfigValues(HashConfig);
                /*GraylogSetup is called whenever new value is received from the host*/
                GlobalVar.SetGrayLogDetails(jParams.TERMINAL_ID);
            }
            catch (Exception ex)
            {
                // A failure here is only logged. GetAutoInstallationDetails still returns 0, with
                // AESDK_CONFIG already updated in memory.
                log.Error(GlobalVar.gThreadNo(1) + "[SaveConfigs] Exception : " + ex.Message);
            }
        }
    }
}
