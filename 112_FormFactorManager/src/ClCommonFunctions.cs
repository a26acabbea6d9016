/*
 * Connects the PED's text protocol with the host service and local configuration. TxnDetails from
 * the PED become a hex-wrapped JSON body and an endpoint URL. A host reply split on character 28
 * becomes either a PED-style '&' response or a pass/fail code, and host and PED data are written
 * back to AESDK_CONFIG and local store-and-forward records. Install-status requests and heartbeats
 * update AutoDownloadStatus.dat, compare IDs and registration stamps with tblTIDSetup, and end in
 * one shared response builder that adds network and URL details as JSON. A 59-second timer sends a
 * single e01 alert after four minutes of PED silence. State is shared through the static GlobalVar
 * and AESDK_CONFIG, which methods here both read and write, so call order changes results:
 * BuildHostResponse sets the last-connection time that ParseSMRequest copies into some alerts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;

using log4net;
using log4net.Config;
using System.Reflection;

using System.Management;
using ServiceManager;
using ServiceManager.UtilityManager;
using ServiceManager.LoggerManager;
using TransactionManager.DbManager;
using ServiceManager.RegistrationManager;
using ServiceManager.ResponseHandler;
using ServiceManager.SecurityManager;
using TransactionManager.MessageBuilder;
using TransactionManager.StateManager;
using SelnoRo;
using Newtonsoft.Json;
using System.Data;



using POSMode = global::UtilityManager.PosMode;
using AESDKClientMode = ServiceManager.UtilityManager.EnumCLIENT_MODE;
using SnFManager = TransactionManager.DbManager.ClLanteZaMPOSSaFManager;
namespace FormFactorManager
{
    /// <summary>
    /// Has no fields of its own beyond the logger. Every method works on its arguments, the static
    /// GlobalVar and AESDK_CONFIG, files under the application base directory, or tables read
    /// through ClSQLiteHelper. Separate instances therefore share all of that state and behave the
    /// same.
    /// </summary>
    public class ClCommonFunctions
    {
        /// <summary>
        /// One static logger, named after this class, is shared by all instances. Messages are
        /// mostly prefixed with GlobalVar.gThreadNo of a client number; methods without a
        /// client-number argument pass a fixed 1, or 0 in the auth-timeout message.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// What GetConnectionStatusFromHTTPCode returns: 1 when the host could not be reached.
        /// </summary>
        public enum ClHostConnectStatus
        {
            /// <summary>
            /// GetConnectionStatusFromHTTPCode returns 0 for any response code outside its list,
            /// for an empty code and on any exception. This value therefore also covers replies
            /// from which no code could be read.
            /// </summary>
            Success = 0,
            /// <summary>
            /// Returned for each listed 4xx and 5xx status and for the listed host-specific codes
            /// such as 512, 597 and 346.
            /// </summary>
            Fail = 1
        }

        /// <summary>
        /// Turns the key~value entries in the request's TxnDetails into a flat JSON object, appends
        /// the configured terminal ID, hex-encodes that JSON and wraps it in a
        /// getAutoDownloadDetails body. Example: TxnDetails '3.2~MX1', char 28, '91.1.5~12' with
        /// terminal ID T yields {"3.2":"MX1","91.1.5":"12","92.19.25":"T"} before encoding. It also
        /// sets ModelName to MX1, sets IsSecureKeyDownload to true and moves the device code to 16.
        /// </summary>
        public string BuildJsonRequest(string strRequest, int gintClientNo)
        {
            // Cleared first so that a request without 92.19.26 or 3.2 leaves these empty, instead
            // of keeping values from an earlier request.
            GlobalVar.JobID = string.Empty;
            GlobalVar.ModelName = string.Empty;

            // Fallback body that holds a literal placeholder instead of hex data. It is returned
            // when parsing throws, for example when a TxnDetails entry has no '~'.
            string strInnerJson = "{\"methodName\":\"getAutoDownloadDetails\",\"formFactorInstallation\":\"String\"}";
            try
            {
                // Only the text between these two markers is parsed; nothing after
                // '&AdditionalInfo=' is read by this method.
                string txnDetails = GlobalVar.Between(strRequest, "&TxnDetails=", "&AdditionalInfo=");
                int count = 0;
                string strJsonData = string.Empty;

                if (txnDetails.Length > 0)
                {
                    // Entries are separated by character 28. Trim runs on the whole block before
                    // the split, so whitespace at the outer ends is dropped but whitespace around
                    // each inner entry stays.
                    string[] txnDetailsArray = txnDetails.Trim().Split(Convert.ToChar(28));

                    for (int Len = 0; Len < (txnDetailsArray.Length - count); Len++)
                    {
                        // Key and value are copied into the JSON as they are, untrimmed and
                        // unescaped. Any parts after a second '~' are dropped, and an entry with
                        // no '~' makes index 1 throw, which returns the fallback body.
                        string[] arrDetails = txnDetailsArray[Len].Split('~');
                        strJsonData += "\"" + arrDetails[0] + "\":\"" + arrDetails[1] + "\",";

                        // The secure-key flag changes only when 91.1.5 is present: 12 or 14 sets
                        // it true and any other value sets it false. A request without 91.1.5
                        // leaves the value from an earlier request. Keys and values are compared
                        // after Trim, while the JSON keeps the untrimmed text.
                        if (arrDetails[0].Trim() == "91.1.5" && (arrDetails[1].Trim() == "12" || arrDetails[1].Trim() == "14"))
                        {
                            log.Info(GlobalVar.gThreadNo(gintClientNo) + "Key download request received from BELTETRA.");

                            GlobalVar.IsSecureKeyDownload = true;
                        }
                        else if (arrDetails[0].Trim() == "91.1.5")
                        {
                            GlobalVar.IsSecureKeyDownload = false;
                        }
                        else if (arrDetails[0].Trim() == "92.19.26")
                        {
                            // If a key repeats, the later entry overwrites GlobalVar, while both
                            // copies still appear in the JSON.
                            GlobalVar.JobID = arrDetails[1].Trim();
                        }
                        else if (arrDetails[0].Trim() == "3.2")
                        {
                            GlobalVar.ModelName = arrDetails[1].Trim();
                            // The prefix check goes through ToUpper, so 'mx1' also maps to device
                            // code 16. Any other model, including an empty one, maps to 9.
                            if (GlobalVar.ModelName.ToUpper().StartsWith("MX"))
                            {
                                // Config is written only when the code really changes. The stored
                                // app setting and the in-memory AESDK_CONFIG value are updated
                                // together so they stay equal.
                                if (AESDK_CONFIG.BELTETRA_DEVICE_CODE != "16")
                                {
                                    AESDK_CONFIG.AddUpdateAppSettings("CCTDEVICECODE", "16");
                                    AESDK_CONFIG.BELTETRA_DEVICE_CODE = "16";
                                }
                            }
                            else
                            {
                                if (AESDK_CONFIG.BELTETRA_DEVICE_CODE != "9")
                                {
                                    AESDK_CONFIG.AddUpdateAppSettings("CCTDEVICECODE", "9");
                                    AESDK_CONFIG.BELTETRA_DEVICE_CODE = "9";
                                }
                            }
                        }
                    }
                }

                // Appended after the loop, so the JSON always has at least this pair, and the
                // trailing-comma removal below always has a comma to drop. A TxnDetails entry
                // keyed 92.19.25 would appear a second time before this one.
                strJsonData += "\"92.19.25\":\"" + AESDK_CONFIG.TERMINAL_ID + "\",";
                strJsonData = "{" + strJsonData.Remove(strJsonData.Length - 1, 1) + "}"; //To Remove "," from last

                // The JSON text is hex-encoded by UtilsMethods.StringToHex and framed with the
                // literal text STX and ETX inside formFactorInstallation.
                strInnerJson = "{\"methodName\":\"getAutoDownloadDetails\",\"formFactorInstallation\":\"STX" + UtilsMethods.StringToHex(strJsonData) + "ETX\"}";
            }
            catch (Exception Ex)
            {
                Logger.Write_Error_Log("[BuildJsonRequest] Exception : " + Ex.Message, gintClientNo, log);
            }
            return strInnerJson;
        }

        /// <summary>
        /// Appends the endpoint path for a two-digit method ID to the base URL; for example '07'
        /// with base B gives B + '/getAutoDownloadDetails'. IDs must match exactly, so '7' or any
        /// unlisted value logs an error and returns the base unchanged. No separator check is made,
        /// so a base ending in '/' produces a double slash.
        /// </summary>
        public string BuildHostUrlFromReq(string strMethodId, string strHostUrl)
        {
            try
            {
                switch (strMethodId)
                {
                    case "02": //Registration
                        strHostUrl = strHostUrl + "/registerFormfactor";
                        break;
                    case "03": //Dummy adv
                        strHostUrl = strHostUrl + "/getDummyTemplateParameters";
                        break;
                    case "04": //Live adv
                        strHostUrl = strHostUrl + "/getLiveTemplateParameters";
                        break;
                    case "05":
                        strHostUrl = strHostUrl + "/confirmUpgradeEventStatus";
                        break;
                    case "07": //First HB
                        strHostUrl = strHostUrl + "/getAutoDownloadDetails";
                        break;
                    case "15": //De-registration
                        strHostUrl = strHostUrl + "/deRegisterDevice";
                        break;
                    default:
                        log.Error("Invalid Method ID.");
                        break;
                }
                return strHostUrl;
            }
            catch (Exception Ex)
            {
                log.Error("[BuildHostUrlFromReq] Exception : " + Ex.Message);
                return strHostUrl;
            }
        }

        /// <summary>
        /// Parses the host reply with ClServiceManager.ParseJsonResponse, collects only the
        /// non-empty settings in a Hashtable and writes them in one AESDK_CONFIG.UpdateConfigValues
        /// call. Settings missing from the reply keep their stored values. Any exception before
        /// that call, including a failed URL rebuild, skips the write entirely, so no partial set
        /// is applied.
        /// </summary>
        public void UpdateConfigSections(string strHexResponse, int clientNo)
        {
            JSONPARAMS objJSONPARAMS = new JSONPARAMS();
            ClServiceManager objClServiceManager = new ClServiceManager();
            System.Collections.Hashtable ht = new System.Collections.Hashtable();

            try
            {
                objJSONPARAMS = objClServiceManager.ParseJsonResponse(strHexResponse);

                if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_PRIMARY_URL))
                {
                    ht.Add("SERVICEURL", "https://" + objJSONPARAMS.GALDENO_PRIMARY_URL + AESDK_CONFIG.SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1].ToString());
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(clientNo) + "Invalid Primary URL -  objJSONPARAMS.GALDENO_PRIMARY_URL :" + objJSONPARAMS.GALDENO_PRIMARY_URL);
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_SECONDARY_URL))
                {
                    // Same rebuild against SEC_SERVICE_URL, keeping the secondary URL's own path
                    // and taking the secondary host from the reply.
                    ht.Add("SECSERVICEURL", "https://" + objJSONPARAMS.GALDENO_SECONDARY_URL + AESDK_CONFIG.SEC_SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1].ToString());
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(clientNo) + "Invalid Secondary URL -  objJSONPARAMS.GALDENO_SECONDARY_URL :" + objJSONPARAMS.GALDENO_SECONDARY_URL);
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_PRIMARY_URL))
                {
                    // INITIAL_SERVICE_URL also takes the primary host with its own stored path. It
                    // is skipped together with SERVICEURL when the reply carries no primary host.
                    ht.Add("INITIALSERVICEURL", "https://" + objJSONPARAMS.GALDENO_PRIMARY_URL + AESDK_CONFIG.INITIAL_SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1].ToString());
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.SMPrimaryURL))
                {
                    // State-management URLs are built from the host alone plus a fixed path,
                    // unlike the service URLs above, which keep the stored path.
                    ht.Add("SMPRIMARYSERVICEURL", "https://" + objJSONPARAMS.SMPrimaryURL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.SMSecondaryURL))
                {
                    ht.Add("SMSECONDARYSERVICEURL", "https://" + objJSONPARAMS.SMSecondaryURL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.SM_ALLOWED))
                {
                    // Stored as the raw text received, with no check of its value.
                    ht.Add("SMALLOW", (objJSONPARAMS.SM_ALLOWED));
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.AUTH_TIMEOUT))
                {
                    try
                    {
                        // The host value is reduced by one, and the result must lie in 11..55 or
                        // 24 is used. For example, '30' gives 29, '12' gives 11 and '56' gives 55,
                        // while '11' gives 10 and '57' gives 56, so both of those become 24.
                        int authTimeout = Convert.ToInt32(objJSONPARAMS.AUTH_TIMEOUT);
                        authTimeout = authTimeout - 1;
                        if (authTimeout <= 10 || authTimeout > 55)
                        {
                            log.Info(GlobalVar.gThreadNo(0) + "Received invalid Auth timeout, set hard code timeout:" + 18);
                            authTimeout = 24;
                        }
                        ht.Add("AUTHTIMEOUT", authTimeout.ToString());
                    }
                    catch (Exception)
                    {
                        // A non-numeric value or one outside the Int32 range lands here and also
                        // gets 24. This inner catch stops a bad timeout from cancelling the other
                        // settings.
                        ht.Add("AUTHTIMEOUT", "24");
                    }
                }

                if (!string.IsNullOrEmpty(objJSONPARAMS.CURRENCYCODE))
                {
                    ht.Add("CURRENCYCODE", objJSONPARAMS.CURRENCYCODE);
                }

                // Only the keys added above reach the config; the call still runs when the
                // Hashtable is empty.
                AESDK_CONFIG.UpdateConfigValues(ht);

            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(clientNo) + "[UpdateConfigSections] Exception : " + Ex.Message);
            }
        }

        /// <summary>
        /// Starts a System.Timers.Timer that calls CheckPEDActivity every 59 seconds on a
        /// thread-pool thread; AutoReset keeps its default, so it repeats. The timer is held only
        /// in a local variable and is never stopped here, so each call adds another independent
        /// timer.
        /// </summary>
        public void StartAutoPEDActivityTimer()
        {
            try
            {
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += new System.Timers.ElapsedEventHandler(CheckPEDActivity);
                timer.Interval = Convert.ToInt32(59 * 1000);
                timer.Enabled = true;
                timer.Start();
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[StartAutoPEDActivityTimer] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Raises the PED-connection-lost alert once. When at least four minutes have passed since
        /// GlobalVar.gdtLastConTime and IsPEDActivityLogPrint is still empty, it logs, sets the
        /// flag and, if SMALLOW is on, sends an e01 alert. Example: last contact at 10:00 and a
        /// tick at 10:04:10 gives about 4.17 minutes, so the alert fires. Nothing here clears the
        /// flag, so later ticks do nothing while it stays set.
        /// </summary>
        private void CheckPEDActivity(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                DateTime gdtCurrentTime = DateTime.Now;
                DateTime gdtLastConTime = GlobalVar.gdtLastConTime;
                ClSMAlertRequest objClSMAlertRequest = new ClSMAlertRequest();

                if (gdtCurrentTime.Subtract(gdtLastConTime).TotalMinutes >= 4 && string.IsNullOrEmpty(GlobalVar.IsPEDActivityLogPrint))
                {
                    log.Error(GlobalVar.gThreadNo(1) + "<<PED Connection Lost>>");
                    // Set before the alert is built, so a failure in the alert path still stops
                    // repeats.
                    GlobalVar.IsPEDActivityLogPrint = "TRUE";
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        bool status = false;
                        bool sendSMalert = false;
                        string strData = string.Empty;
                        // Built in ParseSMRequest's own format: TID, flag and alert type as
                        // '|'-separated fields, then one record of '~'-separated pNN_M=value
                        // pairs. p01_1 to p01_3 are empty. p01_4 to p01_7 carry the COM port, baud
                        // rate, data size and the text None.
                        strData = "&TID=" + AESDK_CONFIG.TERMINAL_ID + "|&Flag=1|&AlertType=e01|&p01_1=~&p01_2=~&p01_3=~&p01_4="
                                   + AESDK_CONFIG.COMPORT + "~&p01_5=" + AESDK_CONFIG.BAUD_RATE + "~&p01_6=" + AESDK_CONFIG.DATA_SIZE
                                   + "~&p01_7=" + System.IO.Ports.Parity.None.ToString() + "";
                        // status starts false, and ParseSMRequest sets it true only for a
                        // recognised alert type. Requests are sent only when parsing reached that
                        // point.
                        ClSMRequestParameter[] SMRequestData = ParseSMRequest(strData, ref status);
                        if (status == true)
                        {
                            for (int smCount = 0; smCount < SMRequestData.Length; smCount++)
                            {
                                objClSMAlertRequest.CreateSMAlertRequest(SMRequestData[smCount], ref sendSMalert);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[CheckPEDActivity] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Splits strData on '|' into four leading fields: [0] '&amp;TID=…', [1] '&amp;Flag=…', [2]
        /// '&amp;AlertType=eNN', and [3] records separated by '&lt;RS&gt;'. Flag '1' yields one
        /// ClSMRequestParameter per record with AlertStatus true. Flag '0' yields a single
        /// parameter with AlertStatus false and no record data. Any other flag returns null. An
        /// exception, such as fewer than four fields or a pair without '=', returns null with
        /// status false.
        /// </summary>
        public ClSMRequestParameter[] ParseSMRequest(string strData, ref bool strParseStatus)
        {
            string strAlertType = string.Empty;
            try
            {
string strdata11=string.Empty;
                string splitBy1 = @"|";
                string[] splitStr1;
                string[] splitStr2;
                string[] splitStr3;
                string[] splitStr4;
                string[] splitStr5;

strdata11 = strData;
                // Only the first four fields are read. Extra '|' segments are ignored, and a '|'
                // inside a value shifts the fields that follow it.
                splitStr1 = strdata11.Split(splitBy1.ToArray());

                // Because of RemoveEmptyEntries, an empty record section gives a zero-length
                // array. Flag '1' then returns that empty array without touching strParseStatus.
                splitStr2 = splitStr1[3].Split(new string[] { "<RS>" }, StringSplitOptions.RemoveEmptyEntries);
                splitStr3 = splitStr1[2].Split('=');
                splitStr4 = splitStr1[1].Split('=');
                splitStr5 = splitStr1[0].Split('=');

                // Each value is the text between the first and second '='. For example, '&TID=A=B'
                // gives 'A', and a field with no '=' throws.
                strAlertType = splitStr3[1];
                string flag = splitStr4[1];
                string tid = splitStr5[1];

                if (flag == "1")
                {
                    // One output slot per '<RS>' record, filled in input order.
                    ClSMRequestParameter[] SMRequestData = new ClSMRequestParameter[splitStr2.Length];

                    for (int counter = 0; counter < splitStr2.Length; counter++)
                    {
                        // A record's pairs are separated by '~'. A pair such as '&p01_4=COM3'
                        // splits on '=' into key and value, and the key is matched after trimming
                        // '&'.
                        string[] strData1 = splitStr2[counter].Split('~');
                        SMRequestData[counter] = new ClSMRequestParameter();
                        SMRequestData[counter].AlertStatus = true;
                        SMRequestData[counter].TID = tid;
                        // Trim('e') strips leading and trailing 'e' characters, so 'e01' becomes
                        // '01' and 'e27' becomes '27'.
                        SMRequestData[counter].M18 = strAlertType.Trim('e');

                        // Alert types are compared exactly and case-sensitively. Each branch
                        // copies only keys with its own pNN_ prefix, so a p02_ key inside an e01
                        // record is ignored. A type with no branch, such as e25 or e26, leaves the
                        // record with only TID, M18 and AlertStatus and leaves strParseStatus as
                        // the caller passed it.
                        if (strAlertType == "e01")
                        {
                            // Keys are tested one after another rather than with else-if, so a key
                            // repeated in one record is assigned each time and the last occurrence
                            // wins. Values are trimmed of surrounding spaces but not checked for
                            // format.
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p01_1")
                                    SMRequestData[counter].P01_1_currentEcrURL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p01_2")
                                    SMRequestData[counter].P01_2_lastNetworkConnection = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p01_3")
                                    SMRequestData[counter].P01_3_deviceIP = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p01_4")
                                    SMRequestData[counter].P01_4_comPort = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p01_5")
                                    SMRequestData[counter].P01_5_baudRate = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p01_6")
                                    SMRequestData[counter].P01_6_dataSize = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p01_7")
                                    SMRequestData[counter].P01_7_parity = strObj[1].Trim();
                            }
                            // Set inside the record loop, so status becomes true as soon as one
                            // record of a known type is parsed.
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e02")
                        {
                            // e02 copies sequence number, date-time, last four card digits, amount
                            // and ticket number exactly as sent; dates and amounts stay strings.
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p02_1")
                                    SMRequestData[counter].P02_1_transSequenceNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p02_2")
                                    SMRequestData[counter].P02_2_transDateTime = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p02_3")
                                    SMRequestData[counter].P02_3_lastFourDigitOfCard = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p02_4")
                                    SMRequestData[counter].P02_4_transAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p02_5")
                                    SMRequestData[counter].P02_5_posTicketNumber = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e03")
                        {
                            // e03 keys are all lower-case p03_ in the input, even though the
                            // target properties mix P03_ and p03_ casing.
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p03_1")
                                    SMRequestData[counter].P03_1_timeOutTimeBetweenBELTETRAAndHost = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_2")
                                    SMRequestData[counter].P03_2_timeOutWithDLL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_3")
                                    SMRequestData[counter].P03_3_transSequenceNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_4")
                                    SMRequestData[counter].P03_4_transDateTime = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_5")
                                    SMRequestData[counter].p03_5_transAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_6")
                                    SMRequestData[counter].p03_6_transType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_7")
                                    SMRequestData[counter].p03_7_lastFourDigitOfCard = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p03_8")
                                    SMRequestData[counter].p03_8_transMode = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e04")
                        {
                            // e04 stores the two host URLs and both ports as plain strings; ports
                            // are not converted to numbers here.
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p04_1")
                                    SMRequestData[counter].p04_1_hostURL1 = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p04_2")
                                    SMRequestData[counter].p04_2_hostURL2 = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p04_3")
                                    SMRequestData[counter].p04_3_port1 = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p04_4")
                                    SMRequestData[counter].p04_4_port2 = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p04_5")
                                    SMRequestData[counter].p04_5_transType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p04_6")
                                    SMRequestData[counter].p04_6_lastFourDigitOfCard = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p04_7")
                                    SMRequestData[counter].p04_7_transAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p04_8")
                                    SMRequestData[counter].p04_8_transMode = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e05")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p05_1")
                                    SMRequestData[counter].p05_1_downloadedApplicationVersion = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p05_2")
                                    SMRequestData[counter].p05_2_updatedScheduledDate = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p05_3")
                                    SMRequestData[counter].p05_3_oldApplicationVersion = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p05_4")
                                    SMRequestData[counter].p05_4_scpServerAddress = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p05_5")
                                    SMRequestData[counter].p05_5_scpPort = strObj[1].Trim();

                                // p05_6 ignores the value sent and stores
                                // GlobalVar.gstrLastConnectionTime, which BuildHostResponse stamps
                                // as MMddyyyyHHmmss on non-'00' host replies. The key must still
                                // be present in the record for this to happen.
                                if (strObj[0].Trim('&') == "p05_6")
                                    SMRequestData[counter].p05_6_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e06")
                        {
                            // e06 carries image name, location, type, server address, port and
                            // size, all kept as text.
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p06_1")
                                    SMRequestData[counter].p06_1_imageName = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p06_2")
                                    SMRequestData[counter].p06_2_imageLocation = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p06_3")
                                    SMRequestData[counter].p06_3_imageType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p06_4")
                                    SMRequestData[counter].p06_4_scpServerAddress = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p06_5")
                                    SMRequestData[counter].p06_5_scpPort = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p06_6")
                                    SMRequestData[counter].p06_6_imageFileSize = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e07")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e07 copies its four counters and sizes as sent, including its
                                // own lastNetworkConnection value, unlike e05 and e09.
                                if (strObj[0].Trim('&') == "p07_1")
                                    SMRequestData[counter].p07_1_remainingSignCountToUpload = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p07_2")
                                    SMRequestData[counter].p07_2_totalOfflineSignCount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p07_3")
                                    SMRequestData[counter].p07_3_signFolderSize = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p07_4")
                                    SMRequestData[counter].p07_4_lastNetworkConnection = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e08")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e08 takes the offline limit, pending count, reason and last
                                // connection exactly as sent.
                                if (strObj[0].Trim('&') == "p08_1")
                                    SMRequestData[counter].p08_1_totalOfflineTxnLimitPerDay = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p08_2")
                                    SMRequestData[counter].p08_2_pendingOfflineTransToUpload = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p08_3")
                                    SMRequestData[counter].p08_3_formFactorOfflineReason = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p08_4")
                                    SMRequestData[counter].p08_4_lastNetworkConnection = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e09")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p09_1")
                                    SMRequestData[counter].p09_1_zipCode = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p09_2")
                                    SMRequestData[counter].p09_2_responseMessage = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p09_3")
                                    SMRequestData[counter].p09_3_dummyMerchantID = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p09_4")
                                    SMRequestData[counter].p09_4_dummyStoreID = strObj[1].Trim();

                                // As with p05_6, the sent value is replaced by the global
                                // last-connection time whenever the p09_5 key appears.
                                if (strObj[0].Trim('&') == "p09_5")
                                    SMRequestData[counter].p09_5_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e10")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e10 carries status text for gateway ping, host connection, DNS
                                // lookup, POS connectivity and two test transactions, stored
                                // unchanged.
                                if (strObj[0].Trim('&') == "p10_1")
                                    SMRequestData[counter].p10_1_currentEcrURL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_2")
                                    SMRequestData[counter].p10_2_lastNetworkConnection = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_3")
                                    SMRequestData[counter].p10_3_gatewayPingStatus = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_4")
                                    SMRequestData[counter].p10_4_hostConnectStatus = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_5")
                                    SMRequestData[counter].p10_5_dnsLookupStatus = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_6")
                                    SMRequestData[counter].p10_6_posConnectiviyStatus = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_7")
                                    SMRequestData[counter].p10_7_giftCardTestTransStatus = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p10_8")
                                    SMRequestData[counter].p10_8_creditCardTestTransStatus = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e11")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p11_1")
                                    SMRequestData[counter].p11_1_currentEcrURL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p11_2")
                                    SMRequestData[counter].p11_2_previousEcrURL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p11_3")
                                    SMRequestData[counter].p11_3_lastNetworkConnection = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e12")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p12_1")
                                    SMRequestData[counter].p12_1_currentEcrURL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p12_2")
                                    SMRequestData[counter].p12_2_previousEcrURL = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p12_3")
                                    SMRequestData[counter].p12_3_availableEvmeVexPs = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p12_4")
                                    SMRequestData[counter].p12_4_portNo = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e13")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p13_1")
                                    SMRequestData[counter].p13_1_downloadedApplicationVersion = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p13_2")
                                    SMRequestData[counter].p13_2_oldApplicationVersion = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e14")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e14 keeps current and registered MAC address and serial number
                                // side by side; no comparison is made here.
                                if (strObj[0].Trim('&') == "p14_1")
                                    SMRequestData[counter].p14_1_currentDeviceMACAddress = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p14_2")
                                    SMRequestData[counter].p14_2_currentDeviceSerialNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p14_3")
                                    SMRequestData[counter].p14_3_registeredDeviceMACAddress = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p14_4")
                                    SMRequestData[counter].p14_4_registeredDeviceSerialNumber = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e15")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p15_1")
                                    SMRequestData[counter].p15_1_dateOfBusinessDay = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p15_2")
                                    SMRequestData[counter].p15_2_terminalStatus = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p15_3")
                                    SMRequestData[counter].p15_3_MACAddress = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p15_4")
                                    SMRequestData[counter].p15_4_serialNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p15_5")
                                    SMRequestData[counter].p15_5_applicationName = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p15_6")
                                    SMRequestData[counter].p15_6_connectionType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p15_7")
                                    SMRequestData[counter].p15_7_sourcePort = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e16")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e16 batch amounts and counts stay strings; nothing is summed or
                                // checked against the totals.
                                if (strObj[0].Trim('&') == "p16_1")
                                    SMRequestData[counter].p16_1_batchAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_2")
                                    SMRequestData[counter].p16_2_transmissionDate = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_3")
                                    SMRequestData[counter].p16_3_batchNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_4")
                                    SMRequestData[counter].p16_4_batchSettlementType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_5")
                                    SMRequestData[counter].p16_5_totalNumberOfTrans = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_6")
                                    SMRequestData[counter].p16_6_saleAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_7")
                                    SMRequestData[counter].p16_7_refundAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_8")
                                    SMRequestData[counter].p16_8_numberOfSaleTrans = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p16_9")
                                    SMRequestData[counter].p16_9_numberOfRefundTrans = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e17")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p17_1")
                                    SMRequestData[counter].p17_1_transactionDateTime = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p17_2")
                                    SMRequestData[counter].p17_2_transSequenceNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p17_3")
                                    SMRequestData[counter].p17_3_lastFourDigitOfCard = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p17_4")
                                    SMRequestData[counter].p17_4_transactionType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p17_5")
                                    SMRequestData[counter].p17_5_transAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p17_6")
                                    SMRequestData[counter].p17_6_responseMessage = strObj[1].Trim();

                                // p17_7 also takes GlobalVar.gstrLastConnectionTime instead of the
                                // value sent.
                                if (strObj[0].Trim('&') == "p17_7")
                                    SMRequestData[counter].p17_7_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e18")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e18 has a single field, the crash reason.
                                if (strObj[0].Trim('&') == "p18_1")
                                    SMRequestData[counter].p18_1_reasonForCrash = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e19")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p19_1")
                                    SMRequestData[counter].p19_1_transMode = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p19_2")
                                    SMRequestData[counter].p19_2_invalidServerResponseReason = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p19_3")
                                    SMRequestData[counter].p19_3_transType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p19_4")
                                    SMRequestData[counter].p19_4_transAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p19_5")
                                    SMRequestData[counter].p19_5_lastFourDigitOfCard = strObj[1].Trim();

                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e20")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p20_1")
                                    SMRequestData[counter].p20_1_reasonOfFailure = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p20_2")
                                    SMRequestData[counter].p20_2_keyExchangeType = strObj[1].Trim();

                                // p20_3, like p05_6, p09_5 and p17_7, stores the global
                                // last-connection time.
                                if (strObj[0].Trim('&') == "p20_3")
                                    SMRequestData[counter].p20_3_lastNetworkConnection = GlobalVar.gstrLastConnectionTime;
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e21")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p21_1")
                                    SMRequestData[counter].p21_1_lastConntest = strObj[1].Trim();

                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e22")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p22_1")
                                    SMRequestData[counter].p22_1_transactionType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p22_2")
                                    SMRequestData[counter].p22_2_transactionAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p22_3")
                                    SMRequestData[counter].p22_3_loyaltyAmount = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p22_4")
                                    SMRequestData[counter].p22_4_transactionId = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p22_5")
                                    SMRequestData[counter].p22_5_customerEmailId = strObj[1].Trim();

                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e23")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p23_1")
                                    SMRequestData[counter].p23_1_pumpNumber = strObj[1].Trim();
                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e24")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                if (strObj[0].Trim('&') == "p24_1")
                                    SMRequestData[counter].p24_1_transTimeSpan = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p24_2")
                                    SMRequestData[counter].p24_2_transHostUrl = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p24_3")
                                    SMRequestData[counter].p24_3_transSequenceNumber = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p24_4")
                                    SMRequestData[counter].p24_4_transType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p24_5")
                                    SMRequestData[counter].p24_5_transCardType = strObj[1].Trim();

                                if (strObj[0].Trim('&') == "p24_6")
                                    SMRequestData[counter].p24_6_transDateTime = strObj[1].Trim();

                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e27")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e27 keeps RAM, flash and CPU figures and thresholds as text with
                                // no unit conversion.
                                if (strObj[0].Trim('&') == "p27_1")
                                    SMRequestData[counter].p27_1_RAMThreshold = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_2")
                                    SMRequestData[counter].P27_2_TotalRAM = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_3")
                                    SMRequestData[counter].P27_3_Used_RAM = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_4")
                                    SMRequestData[counter].P27_4_FlashThreshold = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_5")
                                    SMRequestData[counter].P27_5_TotalFlash = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_6")
                                    SMRequestData[counter].P27_6_UsedFlash = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_7")
                                    SMRequestData[counter].P27_7_UsedCPUThreshold = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p27_8")
                                    SMRequestData[counter].P27_8_UsedCPU = strObj[1].Trim();
                                    

                            }
                            strParseStatus = true;
                        }

                        else if (strAlertType == "e28")
                        {
                            for (int dataCounter = 0; dataCounter < strData1.Length; dataCounter++)
                            {
                                string[] strObj = strData1[dataCounter].Split('=');

                                // e28 reads only the alert reason and the last connected time.
                                if (strObj[0].Trim('&') == "p28_1")
                                    SMRequestData[counter].P28_1_FormFactorAlertReason = strObj[1].Trim();
                                if (strObj[0].Trim('&') == "p28_2")
                                    SMRequestData[counter].P28_2_LastConnectedTime = strObj[1].Trim();                                
                            }
                            strParseStatus = true;
                        }
                    }
                    // Returned even when some records had no matching keys; those slots still hold
                    // parameters with only the base fields set.
                    return SMRequestData;
                }

                else if (flag == "0")
                {
                    // Flag '0' ignores any record data and always produces exactly one element, so
                    // it acts as an alert-clear request for that type.
                    ClSMRequestParameter[] SMRequestData = new ClSMRequestParameter[1];

                    for (int counter = 0; counter < 1; counter++)
                    {
                        SMRequestData[counter] = new ClSMRequestParameter();
                        SMRequestData[counter].AlertStatus = false;
                        SMRequestData[counter].TID = tid;
                        SMRequestData[counter].M18 = strAlertType.Trim('e');

                        strParseStatus = true;
                    }
                    return SMRequestData;
                }

                // Flags other than '0' and '1' return null while strParseStatus keeps the caller's
                // value.
                return null;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[ParseSMRequest] Exception : " + ex.Message);
                strParseStatus = false;
                return null;
            }
        }

        /// <summary>
        /// Kills at most one process: the first one GetProcessesByName returns whose name starts
        /// with the given text, then returns true; it returns false when none matches.
        /// GetProcessesByName expects the name without '.exe'. There is no try block, so a failing
        /// Kill, such as access denied, throws to the caller.
        /// </summary>
        public bool FindAndKillProcess(string name)
        {
            foreach (Process clsProcess in System.Diagnostics.Process.GetProcessesByName(name))
            {
                if (clsProcess.ProcessName.StartsWith(name))
                {
                    clsProcess.Kill();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Probes the local AESDK TCP listener. It connects to GlobalVar.GetIP(), or loopback when
        /// that is empty, sends the ASCII text '&lt;&lt;CheckConnection&gt;&gt;', reads one reply
        /// of up to 100 bytes and closes. It returns 1 once a read returns, even with zero bytes,
        /// and 0 on any exception, such as a refused connection or a non-numeric port.
        /// </summary>
        public int CheckSocketConnected(string strPort, int intClientNo)
        {
            try
            {
                TcpClient clientSocket = new TcpClient();
                string ipAddress = GlobalVar.GetIP();
                if (String.IsNullOrEmpty(ipAddress))
                {
                    ipAddress = "127.0.0.1";
                }
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Checking AESDK TCP/IP Port=>" + strPort);
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Checking AESDK TCP/IP=>" + ipAddress);

                // TcpClient.Connect is synchronous and no connect timeout is set here, so the
                // caller waits until the connection succeeds or the system gives up.
                clientSocket.Connect(ipAddress, Convert.ToInt32(strPort));
                log.Info(GlobalVar.gThreadNo(intClientNo) + "AESDK TCP/IP Port Connected.");

                string dataToSend = "<<CheckConnection>>";
                System.IO.Stream ns = clientSocket.GetStream();
                ASCIIEncoding asen = new ASCIIEncoding();
                byte[] BufferByte = asen.GetBytes(dataToSend);
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Sending HeartBeat to AESDK TCP/IP Port.");
                ns.Write(BufferByte, 0, BufferByte.Length);

                byte[] bufferIn = new byte[100];
                // Read blocks until the listener sends something or closes. A reply longer than
                // 100 bytes is only partly read, and the text is used only for logging.
                int bytes = ns.Read(bufferIn, 0, 100);
                string receivedData = System.Text.Encoding.ASCII.GetString(bufferIn, 0, bytes);
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Response Received From AESDK TCP/IP Port=>" + receivedData);

                clientSocket.Close();
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Close & Open TCP/IP port to Listen POS Request.");
                return 1;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "AESDK port fail to connection=>>" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Maps a host reply to a ClHostConnectStatus value returned as int. The reply is split on
        /// character 28. When the first field is '00', the second is JSON and responseCode comes
        /// from HostResponse; otherwise the second field is the code itself. Example: '00', char
        /// 28, {"responseCode":"503"} returns 1, while '01', char 28, '200' returns 0.
        /// </summary>
        public int GetConnectionStatusFromHTTPCode(string strHostResponse, int intClientNo)
        {
            string responseCode = string.Empty;
            try
            {
                string[] resp = strHostResponse.Split((char)28);

                if (Convert.ToString(resp[0]) == "00")
                {
                    HostResponse objHostResponse = null;
                    // A reply without a second field deserializes an empty string. If that yields
                    // null, the code stays empty and the default case returns 0.
                    objHostResponse = JsonConvert.DeserializeObject<HostResponse>(resp.Length > 1 ? resp[1] : "");
                    if (objHostResponse != null)
                        responseCode = objHostResponse.responseCode;
                }
                else
                {
                    // For non-'00' replies the raw second field is used without trimming, so '
                    // 404' with a leading space falls to the default and returns 0.
                    responseCode = resp.Length > 1 ? resp[1] : string.Empty;
                }


                // Each listed code logs a description and returns 1; the list holds standard 4xx
                // and 5xx statuses and the host codes 512, 561, 351, 478, 597, 228, 345 and 346.
                // Unlisted codes, including 2xx, 425, 509 and an empty string, return 0, so only
                // listed codes count as failures.
                switch (responseCode)
                {
                    case "400":
                        Logger.Write_Info_Log("HTTP Status Received => Bad Request.", intClientNo, log);
                        return 1;
                    case "401":
                        Logger.Write_Info_Log("HTTP Status Received => Unauthorized.", intClientNo, log);
                        return 1;
                    case "402":
                        Logger.Write_Info_Log("HTTP Status Received => Payment Required.", intClientNo, log);
                        return 1;
                    case "403":
                        Logger.Write_Info_Log("HTTP Status Received => Forbidden.", intClientNo, log);
                        return 1;
                    case "404":
                        Logger.Write_Info_Log("HTTP Status Received => Not Found.", intClientNo, log);
                        return 1;
                    case "405":
                        Logger.Write_Info_Log("HTTP Status Received => Method Not Allowed.", intClientNo, log);
                        return 1;
                    case "406":
                        Logger.Write_Info_Log("HTTP Status Received => Not Acceptable.", intClientNo, log);
                        return 1;
                    case "407":
                        Logger.Write_Info_Log("HTTP Status Received => Proxy Authentication Required.", intClientNo, log);
                        return 1;
                    case "408":
                        Logger.Write_Info_Log("HTTP Status Received => Request Timeout.", intClientNo, log);
                        return 1;
                    case "409":
                        Logger.Write_Info_Log("HTTP Status Received => Conflict.", intClientNo, log);
                        return 1;
                    case "410":
                        Logger.Write_Info_Log("HTTP Status Received => Gone.", intClientNo, log);
                        return 1;
                    case "411":
                        Logger.Write_Info_Log("HTTP Status Received => Length Required.", intClientNo, log);
                        return 1;
                    case "412":
                        Logger.Write_Info_Log("HTTP Status Received => Precondition Failed.", intClientNo, log);
                        return 1;
                    case "413":
                        Logger.Write_Info_Log("HTTP Status Received => Request Entity Too Large.", intClientNo, log);
                        return 1;
                    case "414":
                        Logger.Write_Info_Log("HTTP Status Received => Request-URI Too Long.", intClientNo, log);
                        return 1;
                    case "415":
                        Logger.Write_Info_Log("HTTP Status Received => Unsupported Media Type.", intClientNo, log);
                        return 1;
                    case "416":
                        Logger.Write_Info_Log("HTTP Status Received => Requested Range Not Satisfiable.", intClientNo, log);
                        return 1;
                    case "417":
                        Logger.Write_Info_Log("HTTP Status Received => Expectation Failed.", intClientNo, log);
                        return 1;
                    case "418":
                        Logger.Write_Info_Log("HTTP Status Received => I'm a teapot.", intClientNo, log);
                        return 1;
                    case "421":
                        Logger.Write_Info_Log("HTTP Status Received => Misdirected Request.", intClientNo, log);
                        return 1;
                    case "422":
                        Logger.Write_Info_Log("HTTP Status Received => Unprocessable Entity.", intClientNo, log);
                        return 1;
                    case "423":
                        Logger.Write_Info_Log("HTTP Status Received => Locked.", intClientNo, log);
                        return 1;
                    case "424":
                        Logger.Write_Info_Log("HTTP Status Received => Failed Dependency.", intClientNo, log);
                        return 1;
                    case "426":
                        Logger.Write_Info_Log("HTTP Status Received => Upgrade Required.", intClientNo, log);
                        return 1;
                    case "428":
                        Logger.Write_Info_Log("HTTP Status Received => Precondition Required.", intClientNo, log);
                        return 1;
                    case "429":
                        Logger.Write_Info_Log("HTTP Status Received => Too Many Requests.", intClientNo, log);
                        return 1;
                    case "431":
                        Logger.Write_Info_Log("HTTP Status Received => Request Header Fields Too Large.", intClientNo, log);
                        return 1;
                    case "451":
                        Logger.Write_Info_Log("HTTP Status Received => Unavailable For Legal Reasons.", intClientNo, log);
                        return 1;
                    case "500":
                        Logger.Write_Info_Log("HTTP Status Received => Internal Switch Error.", intClientNo, log);
                        return 1;
                    case "501":
                        Logger.Write_Info_Log("HTTP Status Received => Not Implemented.", intClientNo, log);
                        return 1;
                    case "502":
                        Logger.Write_Info_Log("HTTP Status Received => Bad Gateway.", intClientNo, log);
                        return 1;
                    case "503":
                        Logger.Write_Info_Log("HTTP Status Received => Service Unavailable.", intClientNo, log);
                        return 1;
                    case "504":
                        Logger.Write_Info_Log("HTTP Status Received => Gateway Timeout.", intClientNo, log);
                        return 1;
                    case "505":
                        Logger.Write_Info_Log("HTTP Status Received => HTTP Version Not Supported.", intClientNo, log);
                        return 1;
                    case "506":
                        Logger.Write_Info_Log("HTTP Status Received => Variant Also Negotiates.", intClientNo, log);
                        return 1;
                    case "507":
                        Logger.Write_Info_Log("HTTP Status Received => Insufficient Storage.", intClientNo, log);
                        return 1;
                    case "508":
                        Logger.Write_Info_Log("HTTP Status Received => Loop Detected.", intClientNo, log);
                        return 1;
                    case "510":
                        Logger.Write_Info_Log("HTTP Status Received => Not Extended.", intClientNo, log);
                        return 1;
                    case "511":
                        Logger.Write_Info_Log("HTTP Status Received => Network Authentication Required.", intClientNo, log);
                        return 1;
                    case "512":
                        Logger.Write_Info_Log("Host Status Received => PLEASE TRY AGAIN 512.", intClientNo, log);
                        return 1;
                    case "561":
                        Logger.Write_Info_Log("Host Status Received => PLEASE TRY AGAIN 561.", intClientNo, log);
                        return 1;
                    case "351":
                        Logger.Write_Info_Log("Host Status Received => PLEASE TRY AGAIN 351.", intClientNo, log);
                        return 1;
                    case "478":
                        Logger.Write_Info_Log("Host Status Received => PLEASE TRY AGAIN 478.", intClientNo, log);
                        return 1;
                    case "597":
                        Logger.Write_Info_Log("Host Status Received => No Response from Processor.", intClientNo, log);
                        return 1;
                    case "228":
                        Logger.Write_Info_Log("Host Status Received => Processor not reachable.", intClientNo, log);
                        return 1;
                    case "345":
                        Logger.Write_Info_Log("Host Status Received => HSM NOT REACHABLE.", intClientNo, log);
                        return 1;
                    case "346":
                        Logger.Write_Info_Log("Host Status Received => HSM FAILED TO RESPONSE.", intClientNo, log);
                        return 1;
                    default:
                        Logger.Write_Info_Log("HTTP Status " + responseCode + ".", intClientNo, log);
                        return 0;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as malformed JSON after '00' or a null reply, return 0 like an
                // unlisted code.
                Logger.Write_Error_Log("[GetConnectionStatusFromHTTPCode] Exception : " + ex.Message, intClientNo, log);
                return 0;
            }
        }

        /// <summary>
        /// Loads the terminal ID and serial of the first payment TID row from tblTIDSetup into
        /// GlobalVar, taking IsPaymentTID 'Y' with the lowest ID. With no such row, both are set
        /// empty so older values do not linger. A query or column failure is only logged, and
        /// values not yet assigned keep their previous contents.
        /// </summary>
        public void SetPedVariable()
        {
            ClSQLiteHelper objSQLiteHelper = new ClSQLiteHelper();
            try
            {
                string strSqlQuery = "Select * from tblTIDSetup where IsPaymentTID = 'Y' Order by ID LIMIT 1";
                DataTable resultdatatable = objSQLiteHelper.GetDataTable(strSqlQuery);

                if (resultdatatable.Rows.Count > 0)
                {
                    GlobalVar.gstrTerminalID = Convert.ToString(resultdatatable.Rows[0]["TID"]).Trim();
                    GlobalVar.gstrSerialID = Convert.ToString(resultdatatable.Rows[0]["SerialID"]).Trim();
                }
                else
                {
                    GlobalVar.gstrTerminalID = string.Empty;
                    GlobalVar.gstrSerialID = string.Empty;
                }

                // The serial number is logged only after passing through
                // UtilsMethods.AESEncryptedText; the terminal ID is logged as is.
                log.Info(GlobalVar.gThreadNo(1) + "In Database -> BELTETRA_TerminalID :" + GlobalVar.gstrTerminalID + " & BELTETRA_Serial# :" + UtilsMethods.AESEncryptedText(GlobalVar.gstrSerialID, "<LOG_ENCRYPTION_KEY>", null));
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[SetPedVariable] Exception : " + ex.Message);
            }
            finally
            {
                objSQLiteHelper = null;
            }
        }

        /// <summary>
        /// Cleans the raw POS request, logs a masked and formatted copy, and returns the cleaned
        /// text. originalRequest receives the cleaned text minus its XML declaration and is left
        /// untouched when no declaration attribute is found. ToUpper runs before the try, so a null
        /// request throws to the caller.
        /// </summary>
        public string LogEncryptedData(string strRequest, int intClientId, ref string originalRequest)
        {
            string requestWithoutXmlDecl = String.Empty;
            // Upper-cased copy of the request as received, used only for the tag checks. Those
            // checks therefore ignore case and see the text before '&' escaping.
            string processedForXml = strRequest.ToUpper();

            try
            {
                if (strRequest.Contains("&"))
                {
                    // Every '&' is escaped, including one that already starts an entity, so
                    // '&amp;' becomes '&amp;amp;'. This happens before the XML is formatted for
                    // the log.
                    strRequest = strRequest.Replace("&", "&amp;");
                }

                if (!processedForXml.Contains("<SHOWLISTREQUEST>") && !processedForXml.Contains("<OTHERAMOUNTREQUEST>") && !processedForXml.Contains("<SHOWSCREENREQUEST>") && !processedForXml.Contains("<GETUSERINPUTREQUEST>"))
                {
                    // Inside a character class '\b' means backspace, so this strips backspace,
                    // form feed, carriage return, tab and line feed. MatchEvaluatorCapText returns
                    // each double quote unchanged. Requests with any of the four listed tags keep
                    // their line breaks and tabs.
                    strRequest = Regex.Replace(strRequest, "[\"\\b\\f\\r\\t\\n]", MatchEvaluatorCapText);
                }

                // Formatting is used only for the log. Its result replaces the logged text when
                // non-empty, but the method returns the unformatted strRequest.
                string tempstrRequest = GlobalVar.PrintXML(strRequest);

                if (!string.IsNullOrEmpty(tempstrRequest))
                {
                    requestWithoutXmlDecl = tempstrRequest;
                }
                else
                {
                    requestWithoutXmlDecl = strRequest;
                }

                // Any of the three declaration attributes triggers a cut at the first '>'; for
                // example, '<?xml version="1.0"?><Req>x</Req>' yields '<Req>x</Req>'. If such text
                // occurs in a body without a declaration, the cut removes the first opening tag
                // instead.
                if (strRequest.Contains("version=") || strRequest.Contains("encoding=") || strRequest.Contains("standalone="))
                {
                    int index = strRequest.IndexOf(">");
                    originalRequest = strRequest.Substring(index + 1);
                }

                // Logger.Mask_Log is applied to the formatted copy before it is written.
                Logger.Write_Info_Log("Request Received From POS : " + Logger.Mask_Log(requestWithoutXmlDecl), intClientId, log);
            }
            catch (Exception ex)
            {
                Logger.Write_Error_Log("[LogEncryptedData] Exception : " + ex.Message, intClientId, log);
            }
            return strRequest;
        }

        /// <summary>
        /// Starts BuildManager.exe from the application folder with a key-exchange command, unless
        /// UpgradeTime.DAT exists there. The reason is the first set flag among four GlobalVar
        /// startup flags, checked in the order registration, auto-install reboot, COM-port
        /// activation, then crash or power failure. If none is set, the reason is manual reboot.
        /// </summary>
        public void CallBMForKeyExchange()
        {
            try
            {
                FileInfo objInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "UpgradeTime.DAT");
                if (!objInfo.Exists)
                {
                    Logger.Write_Info_Log("Run BuildManager for key exchange.", 1, log);


                    string strReason = string.Empty;
                    if (GlobalVar.PrevRegFoundOnStart)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Setting Key Exchange Reason : REGISTRATION");
                        // Uri.EscapeDataString turns spaces into %20, so a reason such as AUTO
                        // INSTALLATION REBOOT goes out as AUTO%20INSTALLATION%20REBOOT and stays
                        // one word on the command line.
                        strReason = Uri.EscapeDataString("REGISTRATION");
                    }
                    else if (GlobalVar.PrevAutoInstallRebootFoundOnStart)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Setting Key Exchange Reason : AUTO INSTALLATION REBOOT");
                        strReason = Uri.EscapeDataString("AUTO INSTALLATION REBOOT");
                    }
                    else if (GlobalVar.PrevCOMPortActivateRebootFoundOnStart)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Setting Key Exchange Reason : COM  PORT ACTIVATE");
                        strReason = Uri.EscapeDataString("COM  PORT ACTIVATE");
                    }
                    else if (GlobalVar.CrashPowFailureFoundOnStart)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Setting Key Exchange Reason : CRASH_POWER_FAILURE");
                        strReason = Uri.EscapeDataString("CRASH_POWER_FAILURE");
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Setting Key Exchange Reason : MANUAL REBOOT");
                        strReason = Uri.EscapeDataString("MANUAL REBOOT");
                    }

                    // The entries are joined with single spaces into 'KE', three spaces, then the
                    // reason. The two empty entries are not quoted, so they add only spaces.
                    string[] args = { "KE", "", "", strReason };
                    string myPath = AppDomain.CurrentDomain.BaseDirectory.ToString();
                    ProcessStartInfo startInfo = new ProcessStartInfo(myPath + "\\BuildManager.exe", string.Join(" ", args));
                    // Process.Start does not wait; the method returns once the process is
                    // launched. A missing executable is caught and logged.
                    Process.Start(startInfo);
                }
            }
            catch (Exception Ex)
            {
                Logger.Write_Error_Log("[CallBMForKeyExchange] Exception : " + Ex.Message, 1, log);
            }
        }

        public void OfflineProcessing(string strOfflineData, string terminalID, string serialNo)
        {
            try
            {
                SnFManager objSnFManager = new SnFManager();
                ClTelbedorBELTETRAHelper objTelbedorBELTETRAHelper = new ClTelbedorBELTETRAHelper();

                if (!string.IsNullOrEmpty(strOfflineData))
                {
                    ClGaldenoJSONResponse objClGaldenoJSONResponse = new ClGaldenoJSONResponse();
                    objClGaldenoJSONResponse = JsonConvert.DeserializeObject<ClGaldenoJSONResponse>(strOfflineData);

                    // A reply without the field defaults to 0 before Convert.ToInt32. A present
                    // but non-numeric value still throws and skips every later step.
                    if (objClGaldenoJSONResponse.BELTETRAEncryptionSupport == null)
                    {
                        log.Info("IN BELTETRAEncryptionSupport");
                        objClGaldenoJSONResponse.BELTETRAEncryptionSupport = "0";
                    }

                    SnFDbHandler objSnFDbHandler = new SnFDbHandler();
                    objSnFDbHandler.UpdateRecordForEncryptionType(terminalID, "127.0.0.1", Convert.ToInt32(objClGaldenoJSONResponse.BELTETRAEncryptionSupport), serialNo);

                    objTelbedorBELTETRAHelper.LoadHashFromDb();
                    objTelbedorBELTETRAHelper.ModifyConnectivityStatus("127.0.0.1");

                    // All five counts must be present. If any is missing, nothing is deleted and
                    // the raw data is logged in hex. A present but non-numeric count throws to the
                    // catch, which logs the raw data unencoded.
                    if (!string.IsNullOrEmpty(objClGaldenoJSONResponse.OfflineTxNCount) && !string.IsNullOrEmpty(objClGaldenoJSONResponse.OfflineSignatureCount)
                            && !string.IsNullOrEmpty(objClGaldenoJSONResponse.OfflineReversalCount) && !string.IsNullOrEmpty(objClGaldenoJSONResponse.OfflineRefundCount)
                            && !string.IsNullOrEmpty(objClGaldenoJSONResponse.OfflineVoidCount))
                    {
                        int offineTxnCount = Convert.ToInt32(objClGaldenoJSONResponse.OfflineTxNCount);
                        int offineSignCount = Convert.ToInt32(objClGaldenoJSONResponse.OfflineSignatureCount);
                        int offineReversalCount = Convert.ToInt32(objClGaldenoJSONResponse.OfflineReversalCount);
                        int offineRefundCount = Convert.ToInt32(objClGaldenoJSONResponse.OfflineRefundCount);
                        int offineVoidCount = Convert.ToInt32(objClGaldenoJSONResponse.OfflineVoidCount);
                        string offlinedata = "{Offline TxN : " + offineTxnCount + " , " +
                                                        "Offline Signature : " + offineSignCount + " , " +
                                                        "Offline Reversal : " + offineReversalCount + " , " +
                                                        "Offline Refund : " + offineRefundCount + " , " +
                                                        "Offline Void : " + offineVoidCount + "}";
                        log.Info(GlobalVar.gThreadNo(1) + "SNF data - " + UtilsMethods.StringToHex(offlinedata));
                        // Signature and reversal counts are not part of this sum. With
                        // transactions, refunds and voids all 0, signatures 2 and reversals 0, ALL
                        // and REVERSAL are deleted but SIGNATURE is not. The test is on the sum,
                        // so counts of 1 and -1 also total 0.
                        if (offineTxnCount + offineRefundCount + offineVoidCount == 0)
                        {
                            objSnFManager.DeleteSnFRecordsAsPerFHBfromPED("ALL");
                        }
                        if (offineSignCount == 0)
                        {
                            objSnFManager.DeleteSnFRecordsAsPerFHBfromPED("SIGNATURE");
                        }

                        if (offineReversalCount == 0)
                        {
                            objSnFManager.DeleteSnFRecordsAsPerFHBfromPED("REVERSAL");
                        }
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Invalid Offline count data received from PED : " + UtilsMethods.StringToHex(strOfflineData));
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Deleting the pending transaction for Older version of PED");
                    // Runs only when the PED sent no offline data at all.
                    objSnFManager.DeleteUploadedSnFRecords(true, String.Empty, String.Empty, "BOTH");
                }

            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[OfflineProcessing] Exception : " + Ex.Message);
                log.Info(GlobalVar.gThreadNo(1) + "SNF data in FirstHB : " + strOfflineData);
            }
        }

        /// <summary>
        /// Converts a host reply of the form code, char 28, payload into the PED's '&amp;'-field
        /// response. A '00' code passes the payload through as TxnDetails. Any other code sends
        /// strCustomMsg as TxnDetails, places the payload after HTTPStatusCode~ and records the
        /// time in GlobalVar.gstrLastConnectionTime. Example: '404', char 28, '404' with method 07
        /// gives
        /// '&amp;TxnType=07&amp;ResponseCode=404&amp;…&amp;TxnDetails=&lt;custom&gt;&amp;AdditionalInfo=HTTPStatusCode~404',
        /// then char 28 and 'OffTxnCount~'.
        /// </summary>
        public string BuildHostResponse(string strHostResponse, string strMethodId, string strDateTime, string strEncFlag, string strCustomMsg)
        {
            try
            {
                string[] resp = strHostResponse.Split(Convert.ToChar(28));

                // Split always returns at least one element, so only the code decides the branch.
                // A reply with no char 28 has no resp[1] and goes to the catch.
                if ((resp.Length != 0) && (resp[0] != "00"))
                {
                    // Local time in MMddyyyyHHmmss. ParseSMRequest copies this value into p05_6,
                    // p09_5, p17_7 and p20_3.
                    GlobalVar.gstrLastConnectionTime = DateTime.Now.ToString("MMddyyyyHHmmss");

                    strHostResponse = "&TxnType=" + strMethodId +
                                            "&ResponseCode=" + resp[0] +
                                            "&DateTime=" + strDateTime +
                                            "&EncFlag=" + strEncFlag +
                                            "&TxnDetails=" + strCustomMsg +
                                            "&AdditionalInfo=HTTPStatusCode~" + resp[1] + "\u001COffTxnCount~";
                }
                else
                {
                    strHostResponse = "&TxnType=" + strMethodId +
                                            "&ResponseCode=" + resp[0] +
                                            "&DateTime=" + strDateTime +
                                            "&EncFlag=" + strEncFlag +
                                            "&TxnDetails=" + resp[1] +
                                            "&AdditionalInfo=HTTPStatusCode~\u001COffTxnCount~";
                }

                return strHostResponse;
            }
            catch (Exception Ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildHostResponse] Exception : " + Ex.Message);
                // Fallback with ResponseCode 03 and empty TxnDetails, used when the reply is null
                // or has no second field.
                strHostResponse = "&TxnType=" + strMethodId +
                                            "&ResponseCode=03" +
                                            "&DateTime=" + strDateTime +
                                            "&EncFlag=" + strEncFlag +
                                            "&TxnDetails=" +
                                            "&AdditionalInfo=HTTPStatusCode~\u001COffTxnCount~";
            }
            return strHostResponse;
        }

        /// <summary>
        /// Regex callback for LogEncryptedData. A matched double quote is returned as itself so it
        /// survives, and every other matched control character is replaced by nothing.
        /// </summary>
        private string MatchEvaluatorCapText(Match m)
        {
            string x = m.ToString();

            if (x == "\"")
            {
                return Convert.ToString('"');
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Flips the stored CCTDEVICECODE setting: '16' becomes '9', and any other current code,
        /// including '9' or empty, becomes '16'. Only the app setting is written;
        /// AESDK_CONFIG.BELTETRA_DEVICE_CODE keeps its old value here, unlike in BuildJsonRequest.
        /// </summary>
        public void SwitchDeviceCode()
        {
            string configkeyName = "CCTDEVICECODE";
            string UpdatedValue = "9";
            if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "16")
            {
                AESDK_CONFIG.AddUpdateAppSettings(configkeyName, UpdatedValue);
            }
            else
            {
                UpdatedValue = "16";
                AESDK_CONFIG.AddUpdateAppSettings(configkeyName, UpdatedValue);
            }
        }

        /// <summary>
        /// Picks an APSP file name from LocalBackup according to POS mode. TCP looks for TCP_APSP*
        /// in LocalBackup, or TCP_APRP* in LocalBackup\&lt;model&gt;. HYBRID uses the Hybrid_
        /// prefixes the same way, and other modes search nothing. When no file matches,
        /// STEP5_APSP_FILE_NAME from config is used. A missing folder throws before that fallback,
        /// so the method then returns an empty string.
        /// </summary>
        public string GetAPSPFileName(string modelName)
        {
            string strAPSPFileName = string.Empty;

            string directory = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\";
            string[] files = new string[] { };

            try
            {
                if (AESDK_CONFIG.POS_MODE == (int)POSMode.TCP)
                {
                    if (string.IsNullOrEmpty(modelName))
                    {
                        // With several matches the first listed is taken; Directory.GetFiles does
                        // not promise any order.
                        files = Directory.GetFiles(directory, "TCP_APSP*");
                    }
                    else
                    {
                        files = Directory.GetFiles(directory + modelName + "\\", "TCP_APRP*");
                    }
                }
                else if (AESDK_CONFIG.POS_MODE == (int)POSMode.HYBRID)
                {
                    if (string.IsNullOrEmpty(modelName))
                    {
                        files = Directory.GetFiles(directory, "Hybrid_APSP*");
                    }
                    else
                    {
                        files = Directory.GetFiles(directory + modelName + "\\", "Hybrid_APRP*");
                    }
                }

                if (files.Length != 0)
                {
                    // Only the file name is kept, so a model-specific match is returned without
                    // its model subfolder.
                    strAPSPFileName = Path.GetFileName(files[0]);
                    log.Info(GlobalVar.gThreadNo(1) + "APSP file selected from directory : " + strAPSPFileName);
                }

                if (string.IsNullOrEmpty(strAPSPFileName))
                {
                    strAPSPFileName = AESDK_CONFIG.STEP5_APSP_FILE_NAME;
                    log.Info(GlobalVar.gThreadNo(1) + "APSP file selected from config : " + strAPSPFileName);
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[GetAPSPFileName] Exception : " + ex.Message);
            }
            return strAPSPFileName;
        }

        /// <summary>
        /// Decides whether the static network settings should be sent for the IP the PED reported,
        /// using a marker file named &lt;ip&gt;.dat in the application folder. It returns true,
        /// with the stored settings in the out values, when no marker exists for the reported IP
        /// (one is created) or when the stored IP differs (the marker moves to the stored IP). It
        /// returns false when the marker exists and the IPs match, when there is no configuration
        /// row, when the path leaves the folder, or on error.
        /// </summary>
        public bool IsIPAddressExists(string iPAddress, out string strOutIPAddress,
                                        out string strOutDNS1Address, out string strOutDNS2Address,
                                        out string strOutGatewayAddress, out string strOutSubnetMaskAddress)
        {
            DataTable resultdatatable = new DataTable();
            ClSQLiteHelper objSQLiteHelper = new ClSQLiteHelper();
            string strSqlQuery = string.Empty;
            string Latestipaddress = AppDomain.CurrentDomain.BaseDirectory.ToString();
            string fullpath = Latestipaddress + iPAddress + ".dat";

            // The outs are cleared first so every return path, including the catch, leaves defined
            // values. They are filled from the row before the path checks, so a false result can
            // still carry stored values.
            strOutIPAddress = string.Empty;
            strOutDNS1Address = string.Empty;
            strOutDNS2Address = string.Empty;
            strOutGatewayAddress = string.Empty;
            strOutSubnetMaskAddress = string.Empty;

            try
            {
                strSqlQuery = "Select * from tblStaticBELTETRAConfiguration limit 1";
                resultdatatable = objSQLiteHelper.GetDataTable(strSqlQuery);

                if (resultdatatable.Rows.Count > 0)
                {
                    strOutIPAddress = resultdatatable.Rows[0]["CCTIP"].ToString().Trim();
                    strOutDNS1Address = resultdatatable.Rows[0]["DNS1Address"].ToString().Trim();
                    strOutDNS2Address = resultdatatable.Rows[0]["DNS2Address"].ToString().Trim();
                    strOutGatewayAddress = resultdatatable.Rows[0]["GatewayAddress"].ToString().Trim();
                    strOutSubnetMaskAddress = resultdatatable.Rows[0]["SubnetMaskAddress"].ToString().Trim();
                    // Rejects reported values that would resolve outside the application folder,
                    // such as '..\x' or a rooted path, before any file is touched.
                    if (!IsInsideBaseFolder(Latestipaddress, fullpath))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Invalid IP address received : " + iPAddress);
                        return false;
                    }

                    if (!File.Exists(fullpath))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "File not exists for IP  : " + iPAddress + " , Need to send IP address for static configuration.");
                        // Creates an empty marker and returns true even when the reported IP
                        // differs from the stored one; the caller sends the stored settings. The
                        // next call with the same IP reaches the comparisons below.
                        File.Create(fullpath).Dispose();
                        return true;
                    }

                    // Example with stored A and reported B: B.dat is deleted, A.dat is created and
                    // true is returned. The next report of B finds no B.dat and creates it, so
                    // while the IPs differ every request returns true. Once A is reported and
                    // A.dat exists, the result is false.
                    if (strOutIPAddress != iPAddress && File.Exists(fullpath))
                    {
                        File.Delete(fullpath);
                        string latestPath = Latestipaddress + strOutIPAddress + ".dat";
                        if (IsInsideBaseFolder(Latestipaddress, latestPath))
                        {
                            File.Create(latestPath).Dispose();
                        }
                        return true;
                    }
                    else if (strOutIPAddress == iPAddress && File.Exists(fullpath))
                    {
                        return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[IsIPAddressExists]  Exception - " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath and requires the candidate to begin with the
        /// base plus a trailing separator, ignoring case. The added separator stops a sibling such
        /// as C:\App2\x.dat from matching base C:\App. C:\App\..\x.dat resolves to C:\x.dat and
        /// fails.
        /// </summary>
        private static bool IsInsideBaseFolder(string baseFolder, string candidatePath)
        {
            string fullBase = Path.GetFullPath(baseFolder);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullCandidate = Path.GetFullPath(candidatePath);
            return fullCandidate.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Handles a GetInstallStatusRequest from the PED. It parses the '&amp;'-separated
        /// name=value fields and refreshes the ADSDK and BELTETRA steps in AutoDownloadStatus.dat
        /// through ClAutoInstallManager. It then reads the status matrix back from the file's third
        /// line and passes it to BuildInstallStatusResponse. An exception still yields a response,
        /// built with the matrix set so far, or the default matrix if none was set.
        /// </summary>
        public string ProcessGetInstallStatusRequest(string gstrSerialData)
        {
            string strMatrix = string.Empty;
            // Fields are parsed from an upper-cased copy, so values such as TID and serial are
            // upper case when compared with AESDK_CONFIG. Only AdditionalInfo is taken from the
            // original text.
            string msg = gstrSerialData.ToUpper();
            AutoInstallStatusInfo GetInstallStatus = new AutoInstallStatusInfo();
            ClAutoInstallManager objClAutoInstall = new ClAutoInstallManager();

            try
            {
                int pos;
                // The request ends at the closing tag or, failing that, at '<<LIVE>>'. If neither
                // is present, IndexOf gives -1, Substring throws, and the catch leaves an empty
                // matrix.
                if (msg.Contains("</GETINSTALLSTATUSREQUEST>"))
                {
                    pos = msg.IndexOf("</GETINSTALLSTATUSREQUEST>");
                }
                else
                {
                    pos = msg.IndexOf("<<LIVE>>");
                }

                msg = msg.Substring(0, pos);

                // Fields without '=' are skipped, and for 'A=B=C' only B is kept. Unknown names
                // are ignored, and a repeated name keeps its last value.
                string[] values = msg.Split('&');

                if (values.Length == 0)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Invalid request received.");
                    return strMatrix;
                }

                foreach (string val in values)
                {
                    string[] names = val.Split('=');
                    if (names.Length > 1)
                    {
                        switch (names[0].ToUpper().Trim())
                        {
                            case "AUTHENTICATIONMODE":
                                GetInstallStatus.AUTHENTICATION_MODE = names[1];
                                break;
                            case "SOFTWAREVERSION":
                                GetInstallStatus.DEVICE_SOFTWARE_VERSION = names[1];
                                break;
                            case "SERIALNO":
                                GetInstallStatus.SERIAL_NUMBER = names[1];
                                break;
                            case "OSVERSION":
                                GetInstallStatus.OS_VERSION = names[1];
                                break;
                            case "TID":
                                GetInstallStatus.TERMINAL_ID = names[1];
                                break;
                        }
                    }
                }

                // Original-case text from '&AdditionalInfo=' to '<<ETX>>'. It holds the JSON that
                // may carry the 303.27 stamp.
                if (gstrSerialData.Contains("&AdditionalInfo"))
                {
                    GetInstallStatus.ADDITIONALINFO = GlobalVar.Between(gstrSerialData, "&AdditionalInfo=", "<<ETX>>");
                }

                // Serial numbers are cut to 9 characters and terminal IDs to 8 before comparison;
                // for example, serial 1234567890AB becomes 123456789.
                if (!string.IsNullOrEmpty(GetInstallStatus.SERIAL_NUMBER) && GetInstallStatus.SERIAL_NUMBER.Length > 9)
                {
                    GetInstallStatus.SERIAL_NUMBER = GetInstallStatus.SERIAL_NUMBER.Substring(0, 9);
                }
                if (!string.IsNullOrEmpty(GetInstallStatus.TERMINAL_ID) && GetInstallStatus.TERMINAL_ID.Length > 8)
                {
                    GetInstallStatus.TERMINAL_ID = GetInstallStatus.TERMINAL_ID.Substring(0, 8);
                }
                
                log.Info(GlobalVar.gThreadNo(1) + "[AUTHENTICATIONMODE] = " + GetInstallStatus.AUTHENTICATION_MODE);
                log.Info(GlobalVar.gThreadNo(1) + "[SOFTWAREVERSION] = " + GetInstallStatus.DEVICE_SOFTWARE_VERSION);
                log.Info(GlobalVar.gThreadNo(1) + "[SERIAL# SENT BY PINPAD] = " + UtilsMethods.AESEncryptedText(GetInstallStatus.SERIAL_NUMBER, "<LOG_ENCRYPTION_KEY>", null) + ", [TERMINALID SENT BY PINPAD] = " + GetInstallStatus.TERMINAL_ID);
                log.Info(GlobalVar.gThreadNo(1) + "[SERIAL# SET IN AESDK] = " + UtilsMethods.AESEncryptedText(AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, "<LOG_ENCRYPTION_KEY>", null) + ", [TERMINALID SET IN AESDK] = " + AESDK_CONFIG.BELTETRA_TERMINAL_ID);

                string strFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";
                string strBELTETRAReqTimeStamp = string.Empty;
                string strCCTDBTimeStamp = string.Empty;
                SnFDbHandler objSnFDbHandlerLib = new SnFDbHandler();

                // Three paths follow with the same registration checks: status file present with a
                // matrix line, file present without one, and file absent. Each writes its steps
                // before reading the matrix back, so the returned matrix includes these writes.
                if (System.IO.File.Exists(strFilePath))
                {
                    Logger.Write_Info_Log("Checking AESDK Registration..", 1, log);
                    // The ADSDK step mirrors AESDK_CONFIG.IS_REGISTERED: COMPLETE when true,
                    // INCOMPLETE otherwise.
                    if (AESDK_CONFIG.IS_REGISTERED == true)
                    {
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.ADSDK_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    }
                    else
                    {
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.ADSDK_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    }

                    Logger.Write_Info_Log("Checking BELTETRA Registration..", 1, log);
                    // TID and serial must both equal the configured values, and a mismatch in
                    // either marks BELTETRA INCOMPLETE. With a match, the stamp is compared only
                    // when AdditionalInfo contains the exact quoted key "303.27" followed by ':'.
                    // Without that key, BELTETRA is marked COMPLETE.
                    if (AESDK_CONFIG.BELTETRA_TERMINAL_ID == GetInstallStatus.TERMINAL_ID && GetInstallStatus.SERIAL_NUMBER == AESDK_CONFIG.BELTETRA_SERIAL_NUMBER)
                    {
                        if (!string.IsNullOrEmpty(GetInstallStatus.ADDITIONALINFO) && GetInstallStatus.ADDITIONALINFO.Contains("\"303.27\":"))
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "ISO tag 303.27 (BELTETRA Registration Time Stamp) is Received in GetInstallStatusRequest from BELTETRA.");
                            GetBELTETRARegistrationTimeStamp(GetInstallStatus, ref strBELTETRAReqTimeStamp, ref strCCTDBTimeStamp);
                            // BELTETRA registration counts as complete when the database has no stamp
                            // or the stamps match. An empty database stamp is first filled from
                            // the request. When no row exists, the stamp is "-1", which fails
                            // unless the request also sent "-1".
                            if (string.IsNullOrEmpty(strCCTDBTimeStamp) || strBELTETRAReqTimeStamp == strCCTDBTimeStamp)
                            {
                                if (string.IsNullOrEmpty(strCCTDBTimeStamp))
                                    objSnFDbHandlerLib.UpdateBELTETRARegTimeStamp(strBELTETRAReqTimeStamp, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, (int)AudIdFlag.Sent);

                                objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                            }
                            else
                            {
                                objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                            }
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "ISO tag 303.27 (BELTETRA Registration Time Stamp) is Not Received in GetInstallStatusRequest from BELTETRA.");
                            objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                        }
                    }
                    else if (AESDK_CONFIG.BELTETRA_TERMINAL_ID != GetInstallStatus.TERMINAL_ID || GetInstallStatus.SERIAL_NUMBER != AESDK_CONFIG.BELTETRA_SERIAL_NUMBER)
                    {
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    }

                    // The matrix is the value after '=' on the file's third line; for example, a
                    // third line 'K=1101' gives '1101'. An empty value, or a line with more than
                    // one '=', falls back to GetDefaultMatrixValue.
                    string[] getStatus = System.IO.File.ReadAllLines(strFilePath);
                    if (getStatus.Length >= 3 && !string.IsNullOrEmpty(getStatus[2]))
                    {
                        string[] temp = getStatus[2].Split('=');
                        if (temp.Length == 2 && !string.IsNullOrEmpty(temp[1]))
                        {
                            strMatrix = temp[1];
                        }
                        else
                        {
                            strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                        }
                    }
                    else
                    {
                        // When the file has no matrix line, the SDKMODE step is marked INCOMPLETE
                        // and the BELTETRA check runs again before a second read. If the line is
                        // still missing, strMatrix stays empty and the response uses the default
                        // matrix.
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.SDKMODE, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                        if (AESDK_CONFIG.BELTETRA_TERMINAL_ID == GetInstallStatus.TERMINAL_ID && GetInstallStatus.SERIAL_NUMBER == AESDK_CONFIG.BELTETRA_SERIAL_NUMBER)
                        {
                            if (!string.IsNullOrEmpty(GetInstallStatus.ADDITIONALINFO) && GetInstallStatus.ADDITIONALINFO.Contains("\"303.27\":"))
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "ISO tag 303.27 (BELTETRA Registration Time Stamp) is Received in GetInstallStatusRequest from BELTETRA.");
                                GetBELTETRARegistrationTimeStamp(GetInstallStatus, ref strBELTETRAReqTimeStamp, ref strCCTDBTimeStamp);
                                if (string.IsNullOrEmpty(strCCTDBTimeStamp) || strBELTETRAReqTimeStamp == strCCTDBTimeStamp)
                                {
                                    if (string.IsNullOrEmpty(strCCTDBTimeStamp))
                                        objSnFDbHandlerLib.UpdateBELTETRARegTimeStamp(strBELTETRAReqTimeStamp, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, (int)AudIdFlag.Sent);

                                    objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                                }
                                else
                                {
                                    objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                                }
                            }
                            else
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "ISO tag 303.27 (BELTETRA Registration Time Stamp) is Not Received in GetInstallStatusRequest from BELTETRA.");
                                objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                            }
                        }
                        else if (AESDK_CONFIG.BELTETRA_TERMINAL_ID != GetInstallStatus.TERMINAL_ID || GetInstallStatus.SERIAL_NUMBER != AESDK_CONFIG.BELTETRA_SERIAL_NUMBER)
                        {
                            objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                        }

                        string[] getStatus1 = System.IO.File.ReadAllLines(strFilePath);
                        if (getStatus1.Length >= 3 && !string.IsNullOrEmpty(getStatus1[2]))
                        {
                            string[] temp = getStatus1[2].Split('=');
                            if (temp.Length == 2 && !string.IsNullOrEmpty(temp[1]))
                            {
                                strMatrix = temp[1];
                            }
                            else
                            {
                                strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                            }
                        }
                    }
                }
                else
                {
                    // With no status file, the SDKMODE step is written first and the file is then
                    // read directly. ReadAllLines throws if the file still does not exist, and the
                    // catch then produces a default-matrix response.
                    objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.SDKMODE, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    if (AESDK_CONFIG.BELTETRA_TERMINAL_ID == GetInstallStatus.TERMINAL_ID && GetInstallStatus.SERIAL_NUMBER == AESDK_CONFIG.BELTETRA_SERIAL_NUMBER)
                    {
                        if (!string.IsNullOrEmpty(GetInstallStatus.ADDITIONALINFO) && GetInstallStatus.ADDITIONALINFO.Contains("\"303.27\":"))
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "ISO tag 303.27 (BELTETRA Registration Time Stamp) is Received in GetInstallStatusRequest from BELTETRA.");
                            GetBELTETRARegistrationTimeStamp(GetInstallStatus, ref strBELTETRAReqTimeStamp, ref strCCTDBTimeStamp);
                            if (string.IsNullOrEmpty(strCCTDBTimeStamp) || strBELTETRAReqTimeStamp == strCCTDBTimeStamp)
                            {
                                if (string.IsNullOrEmpty(strCCTDBTimeStamp))
                                    objSnFDbHandlerLib.UpdateBELTETRARegTimeStamp(strBELTETRAReqTimeStamp, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, (int)AudIdFlag.Sent);

                                objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                            }
                            else
                            {
                                objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                            }
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "ISO tag 303.27 (BELTETRA Registration Time Stamp) is Not Received in GetInstallStatusRequest from BELTETRA.");
                            objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                        }
                    }
                    else if (AESDK_CONFIG.BELTETRA_TERMINAL_ID != GetInstallStatus.TERMINAL_ID || GetInstallStatus.SERIAL_NUMBER != AESDK_CONFIG.BELTETRA_SERIAL_NUMBER)
                    {
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    }                    

                    string[] getStatus = System.IO.File.ReadAllLines(strFilePath);
                    if (getStatus.Length >= 3 && !string.IsNullOrEmpty(getStatus[2]))
                    {
                        string[] temp = getStatus[2].Split('=');
                        if (temp.Length == 2 && !string.IsNullOrEmpty(temp[1]))
                        {
                            strMatrix = temp[1];
                        }
                        else
                        {
                            strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                        }
                    }
                    else
                    {
                        strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                    }

                }

                // In HYBRID POS mode with MachineNameChanged registration, a saved machine name
                // that differs from the current one resets ISREGISTERED to N. The matrix is then
                // replaced by the fixed value 0222022. An empty saved name skips the check.
                if (AESDK_CONFIG.POS_MODE == (int)POSMode.HYBRID && AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.MachineNameChanged)
                {
                    string savedMachineName = GetSavedMachineName();
                    if (!string.IsNullOrEmpty(savedMachineName))
                    {
                        if (savedMachineName != HardwareInfo.GetMachineName())
                        {
                            UpdateConfig();
                            strMatrix = "0222022";
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Write_Error_Log("[ProcessGetInstallStatusRequest] Exception : " + Ex.Message, 1, log);
            }
            // Runs even after an exception, with the original request, so AdditionalInfo can still
            // supply the reported IP address.
            return BuildInstallStatusResponse(strMatrix, gstrSerialData);
        }

        /// <summary>
        /// Builds
        /// '&lt;GetInstallStatusResponse&gt;&amp;StatusMatrix=M&amp;RegistryName=R&lt;/GetInstallStatusResponse&gt;&amp;AdditionalInfo=&amp;Jparam=',
        /// followed by LaneSwitchingDetails serialized through ClTelbedorAPICall.SerializeJsonData.
        /// Network fields are filled only when the PED sent a usable IP and IsIPAddressExists
        /// returns true. If anything throws after the StringBuilder has started, the partial text
        /// built so far is returned.
        /// </summary>
        private string BuildInstallStatusResponse(string Matrix, string SerialData)
        {
            StringBuilder sb = new StringBuilder();
            ClTelbedorAPICall callAPI = new ClTelbedorAPICall();
            // Starts as an empty instance, so a failed parse of AdditionalInfo still leaves a
            // non-null object. Only a JSON body that deserializes to null takes the null branch
            // below.
            GetInstallStatusRequestDetals msgContent = new GetInstallStatusRequestDetals();
            ClAutoInstallManager objClAutoInstall = new ClAutoInstallManager();
            string strMacAdd = string.Empty;
            string deserializontxt = string.Empty;

            if (SerialData.Contains("&AdditionalInfo="))
            {
                try
                {
                    // The same span ProcessGetInstallStatusRequest stored, read from the
                    // original-case request.
                    deserializontxt = GlobalVar.Between(SerialData, "&AdditionalInfo=", "<<ETX>>");
                    msgContent = JsonConvert.DeserializeObject<GetInstallStatusRequestDetals>(deserializontxt);
                }
                catch (Exception Ex)
                {
                    log.Error(GlobalVar.gThreadNo(1) + "[BuildInstallStatusResponse] Exception while converting strSerialData : " + Ex.Message);
                }
            }
            try
            {
                strMacAdd = GlobalVar.GetMACAddress();
                sb.Append("<GetInstallStatusResponse>");
                sb.Append("&StatusMatrix=");

                // An empty matrix, from an early failure or from the heartbeat path, is replaced
                // by GetDefaultMatrixValue.
                if (String.IsNullOrEmpty(Matrix))
                {
                    sb.Append(objClAutoInstall.GetDefaultMatrixValue());
                }
                else
                {
                    sb.Append(Matrix);
                }
                sb.Append("&RegistryName=");
                // POSID is sent as the registry name only in POS-driven registration mode with a
                // non-empty POSID and IS_REGISTERED true. Otherwise the current machine name is
                // sent.
                if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !string.IsNullOrEmpty(AESDK_CONFIG.POSID) && AESDK_CONFIG.IS_REGISTERED)
                {
                    sb.Append(AESDK_CONFIG.POSID);
                }
                else
                {
                    sb.Append(HardwareInfo.GetMachineName());
                }
                // AdditionalInfo and Jparam follow the closing tag; AdditionalInfo is always
                // empty, and the JSON goes after Jparam.
                sb.Append("</GetInstallStatusResponse>");
                sb.Append("&AdditionalInfo=");
                sb.Append("&Jparam=");

                // The serial number comes from GlobalVar.GetSerialNumber applied to the MAC
                // address read above, so both fields rest on the same value.
                LaneSwitchingDetails objLaneSwitchingDetails = new LaneSwitchingDetails()
                {
                    Store_ID = AESDK_CONFIG.STORE_ID,
                    Zip_Code = AESDK_CONFIG.ZIP_CODE,
                    Corporate_ID = Convert.ToString(AESDK_CONFIG.CORPORATE_ID),
                    Form_Factor_Serial_Number = GlobalVar.GetSerialNumber(strMacAdd),
                    Form_Factor_MAC_Address = strMacAdd,
                    Software_Version = GlobalVar.GetAESDKVersion()
                };

                if (msgContent != null)
                {
                    if (msgContent.IPAddress == null || msgContent.IPAddress == "0.0.0.0" || AESDK_CONFIG.POS_MODE == (int)POSMode.REST)
                    {
                        objLaneSwitchingDetails.IPAddress = string.Empty;
                        objLaneSwitchingDetails.DNS1Address = string.Empty;
                        objLaneSwitchingDetails.DNS2Address = string.Empty;
                        objLaneSwitchingDetails.GatewayAddress = string.Empty;
                        objLaneSwitchingDetails.SubnetMaskAddress = string.Empty;
                    }
                    else
                    {
                        string strOutIPAddress = string.Empty;
                        string strOutDNS1Address = string.Empty;
                        string strOutDNS2Address = string.Empty;
                        string strOutGatewayAddress = string.Empty;
                        string strOutSubnetMaskAddress = string.Empty;

                        // IsIPAddressExists may create, move or delete the <ip>.dat marker. When
                        // the reported IP equals the stored one, only the first request after the
                        // marker is created gets the settings; while they differ, every request
                        // gets them.
                        bool isIPaddressExists = IsIPAddressExists(msgContent.IPAddress, out strOutIPAddress, out strOutDNS1Address,
                                                out strOutDNS2Address, out strOutGatewayAddress, out strOutSubnetMaskAddress);

                        if (isIPaddressExists)
                        {
                            objLaneSwitchingDetails.IPAddress = strOutIPAddress;
                            objLaneSwitchingDetails.DNS1Address = strOutDNS1Address;
                            objLaneSwitchingDetails.DNS2Address = strOutDNS2Address;
                            objLaneSwitchingDetails.GatewayAddress = strOutGatewayAddress;
                            objLaneSwitchingDetails.SubnetMaskAddress = strOutSubnetMaskAddress;
                        }
                        else
                        {
                            objLaneSwitchingDetails.IPAddress = string.Empty;
                            objLaneSwitchingDetails.DNS1Address = string.Empty;
                            objLaneSwitchingDetails.DNS2Address = string.Empty;
                            objLaneSwitchingDetails.GatewayAddress = string.Empty;
                            objLaneSwitchingDetails.SubnetMaskAddress = string.Empty;
                        }
                    }
                }
                else
                {
                    objLaneSwitchingDetails.IPAddress = string.Empty;
                    objLaneSwitchingDetails.DNS1Address = string.Empty;
                    objLaneSwitchingDetails.DNS2Address = string.Empty;
                    objLaneSwitchingDetails.GatewayAddress = string.Empty;
                    objLaneSwitchingDetails.SubnetMaskAddress = string.Empty;
                }

                // The TCP port is always included, even when the network fields are empty.
                objLaneSwitchingDetails.ADSDKTCPIPPORT = AESDK_CONFIG.BELTETRA_PORT.ToString();

                // SharedMode is sent only for REST POS mode with STANDALONE client mode; every
                // other combination sends SwitchOver.
                if (AESDK_CONFIG.POS_MODE == (int)POSMode.REST && AESDK_CONFIG.CLIENT_MODE == (int)AESDKClientMode.STANDALONE)
                {
                    objLaneSwitchingDetails.SwitchOverFlag = SwitchOverFlag.SharedMode.ToString();
                }
                else
                {
                    objLaneSwitchingDetails.SwitchOverFlag = SwitchOverFlag.SwitchOver.ToString();
                }

                // Only the host part of each configured URL is sent. An invalid or relative URL
                // makes the Uri constructor throw, so no JSON is appended and the response ends at
                // '&Jparam='.
                Uri primaryurl = new Uri(AESDK_CONFIG.SERVICE_URL);
                Uri secondaryurl = new Uri(AESDK_CONFIG.SEC_SERVICE_URL);
                objLaneSwitchingDetails.PrimaryURL = primaryurl.Host;
                objLaneSwitchingDetails.SecondaryURL = secondaryurl.Host;

                string strInnerJson = callAPI.SerializeJsonData(objLaneSwitchingDetails);

                sb.Append(strInnerJson);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[BuildInstallStatusResponse] Exception : " + ex.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the trimmed MachineName of the first tblTIDSetup row with TIDType '0' and
        /// SMDeviceCode 'WIN'. No row or any error gives an empty string, which both callers treat
        /// as nothing to compare.
        /// </summary>
        private string GetSavedMachineName()
        {
            string savedMachineName = string.Empty;
            try
            {
                string strSqlQuery = "Select MachineName from tblTIDSetup where TIDType='0' and SMDeviceCode='WIN'";
                ClSQLiteHelper objClLibQueryHandler = new ClSQLiteHelper();
                DataTable dtTable = new DataTable();
                dtTable = objClLibQueryHandler.GetDataTable(strSqlQuery);
                if (dtTable.Rows.Count > 0)
                {
                    savedMachineName = dtTable.Rows[0]["MachineName"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "GetSavedMachineName Exception : " + ex.Message);
            }
            return savedMachineName;
        }

        /// <summary>
        /// Marks the AESDK as unregistered by writing ISREGISTERED=N through
        /// AESDK_CONFIG.UpdateConfigValues. It is called when the saved machine name no longer
        /// matches the current one.
        /// </summary>
        private void UpdateConfig()
        {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            try
            {
                ht.Add("ISREGISTERED", "N");
                AESDK_CONFIG.UpdateConfigValues(ht);
                log.Info(GlobalVar.gThreadNo(1) + "Config setting updated successfully.");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in UpdateConfigs =>>" + ex.Message);
            }
        }

        /// <summary>
        /// Fills the two ref strings: the 303.27 stamp from the request's AdditionalInfo, and the
        /// BELTETRARegTimeStamp stored for the request serial. The request value is found by
        /// removing braces and quotes, then splitting on ',' and ':'; for example,
        /// {"303.27":"ABC1","k":"v"} gives ABC1. A value containing ',' or ':' is cut at that
        /// character.
        /// </summary>
        public void GetBELTETRARegistrationTimeStamp(AutoInstallStatusInfo statusInfo, ref string reqBELTETRARegTimeStamp, ref string dbBELTETRARegTimeStamp)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Getting BELTETRA ReRegistration Time Stamp from GetInstallStatusRequest");

                string strSerialId = statusInfo.SERIAL_NUMBER;
                string strAdditionalInfo = statusInfo.ADDITIONALINFO;

                strAdditionalInfo = strAdditionalInfo.Replace("{", string.Empty);
                strAdditionalInfo = strAdditionalInfo.Replace("}", string.Empty);
                strAdditionalInfo = strAdditionalInfo.Replace("\"", string.Empty);
                string[] token = strAdditionalInfo.Split(',');

                foreach (string strToken in token)
                {
                    string[] strKeyValues = strToken.Trim().Split(':');

                    // Each matching token assigns, so with a repeated 303.27 key the last one
                    // wins. With none, the caller's value stays.
                    if (strKeyValues[0].Trim() == "303.27")
                    {
                        reqBELTETRARegTimeStamp = strKeyValues[1].Trim();
                        log.Info(GlobalVar.gThreadNo(1) + "BELTETRARegTimeStamp found in Request for Serial Number " + strSerialId + " is : " + reqBELTETRARegTimeStamp);
                    }
                }

                log.Info(GlobalVar.gThreadNo(1) + "Getting BELTETRA ReRegistration Time Stamp from Database.");

                // Single quotes in the serial are doubled so the value stays inside the SQL string
                // literal, and a null serial becomes an empty string. Callers reach this only when
                // the request serial equals AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, so this lookup
                // and their later update use the same serial.
                string strSqlQuery = "Select BELTETRARegTimeStamp from tblTIDSetup Where SerialID = '" + (strSerialId ?? string.Empty).Replace("'", "''") + "'";
                DataTable dt = new DataTable();
                ClSQLiteHelper objSQLiteHelper = new ClSQLiteHelper();
                dt = objSQLiteHelper.GetDataTable(strSqlQuery);

                if (dt.Rows.Count > 0)
                {
                    // A NULL column gives an empty string through ToString. Callers treat that as
                    // no stored stamp and then fill it from the request.
                    dbBELTETRARegTimeStamp = dt.Rows[0]["BELTETRARegTimeStamp"].ToString().Trim();
                    log.Info(GlobalVar.gThreadNo(1) + "BELTETRARegTimeStamp found in DB for Serial Number " + strSerialId + " is : " + dbBELTETRARegTimeStamp);
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "No Record Found in Database while getting BELTETRAReg. TimeStamp for SerialID " + strSerialId);
                    // Keeps the missing-row case apart from a row whose stamp is empty.
                    dbBELTETRARegTimeStamp = "-1";
                }

                // Turns null into empty so the callers' == comparison treats a value never set and
                // a value set empty the same; null and "" would otherwise compare unequal.
                if (string.IsNullOrEmpty(dbBELTETRARegTimeStamp))
                    dbBELTETRARegTimeStamp = string.Empty;

                if (string.IsNullOrEmpty(reqBELTETRARegTimeStamp))
                    reqBELTETRARegTimeStamp = string.Empty;

                log.Info(GlobalVar.gThreadNo(1) + "BELTETRARegTimeStamp from Request : " + reqBELTETRARegTimeStamp + " and from Database : " + dbBELTETRARegTimeStamp);
            }
            catch (Exception ex)
            {
                // On error, such as a null AdditionalInfo or a database failure, each ref value
                // keeps whatever it held when the failure happened.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetBELTETRARegistrationTimeStamp =>>" + ex.Message);
            }
        }

        /// <summary>
        /// Heartbeat version of the install-status response. It always marks BELTETRA registration
        /// incomplete and passes empty request data, so no network settings are included.
        /// </summary>
        public string BuildBELTETRAReRegGetInstallStatusResp()
        {
            try
            {
                Logger.Write_Info_Log("Processing GetInstallStatusResponse for HeartBeat.", 1, log);

                string strFilePath = System.AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";
                string strMatrix = string.Empty;
                string BuildInstallStatusResp = string.Empty;

                SnFDbHandler objSnFDbHandlerLib = new SnFDbHandler();
                ClAutoInstallManager objClAutoInstall = new ClAutoInstallManager();

                // Same status-file handling as ProcessGetInstallStatusRequest, except that the
                // BELTETRA step is written INCOMPLETE in every path and no request fields or
                // stamps are compared.
                if (System.IO.File.Exists(strFilePath))
                {
                    Logger.Write_Info_Log("Checking AESDK Registration..", 1, log);

                    if (AESDK_CONFIG.IS_REGISTERED == true)
                    {
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.ADSDK_Installed_And_Registered, (int)StatusFlag.COMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    }
                    else
                    {
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.ADSDK_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    }

                    Logger.Write_Info_Log("Checking BELTETRA Registration..", 1, log);
                    objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);

                    string[] getStatus = System.IO.File.ReadAllLines(strFilePath);
                    if (getStatus.Length >= 3 && !string.IsNullOrEmpty(getStatus[2]))
                    {
                        string[] temp = getStatus[2].Split('=');
                        if (temp.Length == 2 && !string.IsNullOrEmpty(temp[1]))
                        {
                            strMatrix = temp[1];
                        }
                        else
                        {
                            strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                        }
                    }
                    else
                    {
                        // With no matrix line, both SDKMODE and BELTETRA are marked INCOMPLETE and
                        // the file is read once more. If the line is still absent, the matrix
                        // stays empty and BuildInstallStatusResponse substitutes the default.
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.SDKMODE, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                        objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);

                        string[] GetStatus = System.IO.File.ReadAllLines(strFilePath);
                        if (GetStatus.Length >= 3 && !string.IsNullOrEmpty(GetStatus[2]))
                        {
                            string[] temp = GetStatus[2].Split('=');
                            if (temp.Length == 2 && !string.IsNullOrEmpty(temp[1]))
                            {
                                strMatrix = temp[1];
                            }
                            else
                            {
                                strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                            }
                        }
                    }
                }
                else
                {
                    // Without a status file, both steps are written and the file is read directly.
                    // ReadAllLines throws if the file still does not exist.
                    objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.SDKMODE, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);
                    objClAutoInstall.UpdateGetAutoInstallStatusfile((int)StatusCodes.BELTETRA_Installed_And_Registered, (int)StatusFlag.INCOMPLETE, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME);

                    string[] getStatus = System.IO.File.ReadAllLines(strFilePath);
                    if (getStatus.Length >= 3 && !string.IsNullOrEmpty(getStatus[2]))
                    {
                        string[] temp = getStatus[2].Split('=');
                        if (temp.Length == 2 && !string.IsNullOrEmpty(temp[1]))
                        {
                            strMatrix = temp[1];
                        }
                        else
                        {
                            strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                        }
                    }
                    else
                    {
                        strMatrix = objClAutoInstall.GetDefaultMatrixValue();
                    }
                }

                // Same machine-name check as in ProcessGetInstallStatusRequest, so a heartbeat can
                // also reset ISREGISTERED and force the fixed matrix.
                if (AESDK_CONFIG.POS_MODE == (int)POSMode.HYBRID && AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.MachineNameChanged)
                {
                    string savedMachineName = GetSavedMachineName();
                    if (!string.IsNullOrEmpty(savedMachineName))
                    {
                        if (savedMachineName != HardwareInfo.GetMachineName())
                        {
                            UpdateConfig();
                            strMatrix = "0222022";
                        }
                    }
                }

                BuildInstallStatusResp = BuildInstallStatusResponse(strMatrix, string.Empty);
                return BuildInstallStatusResp;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in BuildBELTETRAReRegGetInstallStatusResp =>>" + ex.Message);
                // Unlike ProcessGetInstallStatusRequest, a failure here returns an empty string
                // rather than a default-matrix response.
                return string.Empty;
            }
        }
    }
}
