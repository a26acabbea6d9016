/*
 * Rewrites server addresses and the auth timeout in the executable's config file from a JSON
 * response, stores a scheduled upgrade date and time in a file, and builds a JSON decline reply
 * for offline transactions. UpdateConfigSections reads the current URL values through
 * ConfigurationManager, then edits the same file as raw XML and saves it in one step. SaveSCP
 * writes the date and time to UpgradeTime.DAT and raises GlobalVar.AutoDownloadFlag.
 * BuildADSDKOfflineDeclinedTransResponse copies request fields into a ClGaldeNoResponse and
 * serializes it with GetJsonRequestFromObject. ReturnResponseFromFunction only holds fields.
 */
using System;
using System.IO;
using System.Web;
using Ionic.Zip;
using ServiceManager.UtilityManager;
using System.Xml;
using System.Windows;
using TransactionManager.MessageBuilder;
using System.Configuration;




namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {

        /// <summary>
        /// Static logger, named after the declaring type and shared by every instance of this
        /// partial class.
        /// </summary>
        private static readonly log4net.ILog log =log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The URL, status and counter fields below are static, so their values are shared by all
        /// handler instances in the process.
        /// </summary>
        public static string strPrimaryURLisConnected = string.Empty;
        public static string strSecondaryURLisConnected = string.Empty;
        public static string gstrPrimaryURL = string.Empty;
        public static string gstrSecondaryURL = string.Empty;
        public static string gstrNewPrimaryURL = string.Empty;
        public static string gstrNewSecondaryURL = string.Empty;
        public static int intHostConnectFailuerCounter = 0;
        private static int INT_HOST_DEC_FAILED_COUNTER = 0;
        private static int INT_HOST_DEC_FAILED_COUNTER_DEFAULT = 0;
        
        public static int INT_VOID_TRANS_FAIL_COUNT = 0;

        #region Config Update

        /// <summary>
        /// Updates the matching appSettings entries from the parsed response and then saves the
        /// file. Any exception is logged and swallowed, so the caller gets no signal and the file
        /// stays unchanged.
        /// </summary>
        private void UpdateConfigSections(string strHexResponse, int gintClientNo)
        {
            try
            {

                ServiceManager.UtilityManager.JSONPARAMS objJSONPARAMS = new ServiceManager.UtilityManager.JSONPARAMS();

                ServiceManager.ClServiceManager ObjUtility = new ServiceManager.ClServiceManager();

                string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Opens the configuration that belongs to TelbedorEnterpriseSDK.exe in the base
                // directory, which is its .exe.config file. FilePath is reused below for the raw
                // XML load and save.
                System.Configuration.Configuration objConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(BaseDirectory + "\\TelbedorEnterpriseSDK.exe");
                // These values are read before any edit, so each new URL keeps the old path
                // suffix. If a key is missing, the indexer gives null, .Value throws, and the
                // whole update is skipped.
                string ExistingServiceURL = objConfig.AppSettings.Settings["SERVICEURL"].Value;
                string ExistingSecondaryServiceURL = objConfig.AppSettings.Settings["SECSERVICEURL"].Value;
                string ExistingInitialServiceURL = objConfig.AppSettings.Settings["INITIALSERVICEURL"].Value;
                objJSONPARAMS = ObjUtility.ParseJsonResponse(strHexResponse);

                XmlDocument xmlDoc = new XmlDocument();
                // With a null resolver, the document does not fetch external DTDs or entities
                // while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(objConfig.FilePath);
                string xmlPath = "//configuration/appSettings";
                XmlNode appSettingsNode = xmlDoc.SelectSingleNode(xmlPath);
                // Every child node must have a key attribute. A child without one throws, and that
                // exception stops the update before the save.
                foreach (XmlNode childNode in appSettingsNode.ChildNodes)
                {
                    if (childNode.Attributes["key"].Value == "SERVICEURL")
                    {
                        if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_PRIMARY_URL))
                        {
                            childNode.Attributes["value"].Value = "https://" + objJSONPARAMS.GALDENO_PRIMARY_URL + ExistingServiceURL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1];
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(gintClientNo) + "In UpdateConfigSectionsMPOS - Invalid Primary URL -  objJSONPARAMS.GALDENO_PRIMARY_URL :" + objJSONPARAMS.GALDENO_PRIMARY_URL);
                        }
                        
                    }
                    else if (childNode.Attributes["key"].Value == "SECSERVICEURL")
                    {
                        if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_SECONDARY_URL))
                        {
                            childNode.Attributes["value"].Value = "https://" + objJSONPARAMS.GALDENO_SECONDARY_URL + ExistingSecondaryServiceURL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1];
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(gintClientNo) + "In UpdateConfigSectionsMPOS - Invalid Secondary URL -  objJSONPARAMS.GALDENO_SECONDARY_URL :" + objJSONPARAMS.GALDENO_SECONDARY_URL);
                        }
                       
                    }
                    else if (childNode.Attributes["key"].Value == "INITIALSERVICEURL")
                    {
                        // INITIALSERVICEURL is rebuilt from the primary host but keeps its own
                        // path suffix. An empty host is skipped here and nothing is logged.
                        if (!string.IsNullOrEmpty(objJSONPARAMS.GALDENO_PRIMARY_URL))
                        {
                            childNode.Attributes["value"].Value = "https://" + objJSONPARAMS.GALDENO_PRIMARY_URL + ExistingInitialServiceURL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1];
                        }
                        
                    }
                    else if (childNode.Attributes["key"].Value == "SMPRIMARYSERVICEURL")
                    {
                        if (!string.IsNullOrEmpty(objJSONPARAMS.SMPrimaryURL))
                        {
                            // The state-management URLs are replaced whole, with a fixed path
                            // after the new host. Nothing from the old value is kept.
                            childNode.Attributes["value"].Value = "https://" + objJSONPARAMS.SMPrimaryURL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent";
                        }
                        
                    }
                    else if (childNode.Attributes["key"].Value == "SMSECONDARYSERVICEURL")
                    {
                        if (!string.IsNullOrEmpty(objJSONPARAMS.SMSecondaryURL))
                        {
                            childNode.Attributes["value"].Value = "https://" + objJSONPARAMS.SMSecondaryURL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent";
                        }
                    }
                    else if (childNode.Attributes["key"].Value == "SMALLOW")
                    {
                        if (!string.IsNullOrEmpty(objJSONPARAMS.SM_ALLOWED))
                        {
                            childNode.Attributes["value"].Value = objJSONPARAMS.SM_ALLOWED;
                        }
                    }

                    else if (childNode.Attributes["key"].Value == "AUTHTIMEOUT")
                    {
                        if (!string.IsNullOrEmpty(objJSONPARAMS.AUTH_TIMEOUT))
                        {
                            try
                            {
                                // The stored timeout is the received value minus 5. For example,
                                // "30" gives 25, which is kept. "15" gives 10 and "61" gives 56;
                                // both fall outside 11 to 55 and become 20.
                                int intAuthTimeOut = (Convert.ToInt32(objJSONPARAMS.AUTH_TIMEOUT) - 5);
                                if (intAuthTimeOut <= 10 || intAuthTimeOut > 55)
                                {
                                    log.Info(GlobalVar.gThreadNo(0) + "Received invalid Auth timeout, set hard code timeout:" + "20");
                                    intAuthTimeOut = 20;
                                }
                                childNode.Attributes["value"].Value = intAuthTimeOut.ToString();
                            }
                            catch (Exception)
                            {
                                // Non-numeric or overflowing AUTH_TIMEOUT input also falls back to
                                // 20.
                                childNode.Attributes["value"].Value = "20";
                            }
                        }
                    }
                }
                // The save runs only when every node was processed without an exception, so a
                // partial edit is never written.
                xmlDoc.Save(objConfig.FilePath);
               
               log.Info(GlobalVar.gThreadNo(gintClientNo) + "In UpdateConfigSections - Config SignUp successfully done.");
            }
            catch (Exception ex)
            {
              log.Error(GlobalVar.gThreadNo(gintClientNo) + "Exception occurred in config signUp :" + ex.Message);

            }

        }

        /// <summary>
        /// Saves the date and time as "date~time" in UpgradeTime.DAT under the base directory. The
        /// file is overwritten each call. Nothing happens when the time is empty, even if a date is
        /// given.
        /// </summary>
        public void SaveSCP(string strDownloadDate, string strDownloadTime)
        {
            string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                if (!string.IsNullOrEmpty(strDownloadTime))
                {
                    StreamWriter writer = new StreamWriter(BaseDirectory + "UpgradeTime.DAT", false);
                    writer.WriteLine(strDownloadDate + "~" + strDownloadTime);
                    writer.Flush();
                    writer.Close();
                    // The flag is set only after the write and close succeed. If writing fails,
                    // the flag is left unchanged and the error is logged.
                    GlobalVar.AutoDownloadFlag = true;
                }
            }
            catch (Exception ex)
            {
                log.Error(("Exception in save SCP : " + ex.Message));
            }
        }
        #endregion

        /// <summary>
        /// Wraps HttpUtility.UrlEncode, which encodes with UTF-8 and turns spaces into '+'.
        /// </summary>
        public string strUrlEncode(string str)
        {
            return System.Web.HttpUtility.UrlEncode(str);
        }

        /// <summary>
        /// Builds the JSON reply for a transaction declined without host contact. On any exception
        /// it logs the error and returns an empty string.
        /// </summary>
        private string BuildADSDKOfflineDeclinedTransResponse(TransactionRequestToHost objTransactionRequestToHost, string strResponseCode, string strResponseText, int intClientNo)
        {
            string strJSONResponse = string.Empty;
            try
            {
                log.Debug(THREAD_ID + "IN " + "BuildADSDKOfflineDeclinedTransResponse");

                ClGaldeNoResponse objGaldeNoResponse = new ClGaldeNoResponse();

                objGaldeNoResponse.TerminalID = objTransactionRequestToHost.Form_Factor_ID;
                objGaldeNoResponse.TransactionSequenceNumber = objTransactionRequestToHost.Transaction_Sequence_Number;
                objGaldeNoResponse.TransactionDate = objTransactionRequestToHost.Transaction_Date;
                // The date comes from the request, but the time is the current local time as
                // HHmmss. The two can straddle midnight.
                objGaldeNoResponse.TransactionTime = DateTime.Now.ToString("HHmmss");
                // The offline ticket number is used as the transaction identifier.
                objGaldeNoResponse.TransactionIdentifier = objTransactionRequestToHost.Offline_Ticket_Number;
                objGaldeNoResponse.KIType = string.Empty;
                string strEmvData = string.Empty;
                if (!string.IsNullOrEmpty(objTransactionRequestToHost.EMV_DATA))
                    strEmvData = HttpUtility.UrlDecode(objTransactionRequestToHost.EMV_DATA).Replace("\x001c", "[FS]").Replace("\x001e", "[RS]");
                objGaldeNoResponse.EmvData = strEmvData;
                objGaldeNoResponse.CardType = objTransactionRequestToHost.CARD_TYPE;
                objGaldeNoResponse.ResponseCode = strResponseCode;
                // Both host ID fields are filled with fixed strings of fifteen zeros.
                objGaldeNoResponse.GaldeNoTransactionID = "000000000000000";
                objGaldeNoResponse.GaldenoTicketNumber = "000000000000000";
                objGaldeNoResponse.AuthorizationResponseText = strResponseText;

                // Serialization goes through a new handler instance, not this one.
                ClADSDKHandler objADSdkHandler = new ClADSDKHandler();
                strJSONResponse = objADSdkHandler.GetJsonRequestFromObject(objGaldeNoResponse, intClientNo);

                log.Debug(THREAD_ID + "IN " + "BuildADSDKOfflineDeclinedTransResponse" + strJSONResponse);
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + "Exception " + "BuildADSDKOfflineDeclinedTransResponse: " + ex.Message);
            }
            return strJSONResponse;
        }
    }


    /// <summary>
    /// Carries result and request-type data between steps as public fields with no behavior. Unset
    /// strings are null, and every bool starts false.
    /// </summary>
    public class ReturnResponseFromFunction
    {
        public Boolean IsConditionalValidRequest;
        public String ReturnString;
        public String TerminalID;
        public String ReversalRequestForTransRequest;
        public String SecondaryRequestFortransRequest;
        public String ConditionalValidationFailResponseCodeToSend;
        public String ConditionalValidationFailResponseToSend;
        public string strSpecVersion;
        public string strADSDKSpecVer;
        public string strTransactionType;
        public string strProcessingMode;
        public bool flgIsJsonRequest = false;
        public bool isGetcardBin = false;
        public bool isBackward = false;
        
    }
}
