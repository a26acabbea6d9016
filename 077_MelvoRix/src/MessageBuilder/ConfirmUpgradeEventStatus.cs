/*
 * Forwards a PED's ConfirmUpgradeEventStatus request to the host and turns the host reply into a
 * JSON response, acting on the upgrade result as it does so. ProcessRequest serializes the inner
 * HostRequest, sends it with the registration timeout, and passes the raw reply to
 * BuildConfirmUpgradeEventStatusResponse. That method decodes a status code and text from the
 * reply's hex-encoded installation data. An SCP download failure during an upgrade stops the named
 * processes and deletes the backup .TAR files. Any other code, when a config response is pending,
 * triggers UpdateBeltetraConfigParameters, which writes new URLs and settings into the config and
 * reloads them.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceProvider.HostApiManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using UtilityManager;
using static ServiceProvider.HostApiManager.HostApiBase;

namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// The PED's request: the HostRequest sent on to the host plus a Length string.
    /// </summary>
    public class ConfirmUpgradeEventStatusRequest
    {
        public HostRequest HostRequest { get; set; }
        public string Length { get; set; }

    }

    public class ConfirmUpgradeEventStatusJsonRequest : MessageBase
    {
        public ConfirmUpgradeEventStatusRequest ConfirmUpgradeEventStatusRequest { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
        private static readonly ILog Log = LogManager.GetLogger("ConfirmUpgradeEventStatus");

        /// <summary>
        /// Returns "{\"NAK\":{}}" when anything in the exchange throws, including a request that
        /// lacks ConfirmUpgradeEventStatusRequest.
        /// </summary>
        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strResponse = string.Empty;

            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In ProcessConfirmUpgradeEventStatusRequest: Received host request from PED");

                ConfirmUpgradeEventStatusJsonRequest request = JsonConvert.DeserializeObject<ConfirmUpgradeEventStatusJsonRequest>(strRequest);

                string strRequestData = JsonHelper.SerializeJson(request.ConfirmUpgradeEventStatusRequest.HostRequest, false, false);
                Log.Info($"{AesdkMethod.GetThreadID(intThreadId)}Built ConfirmUpgradeEventStatus request for host");

                // REGISTRATION_TIME_OUT is multiplied by 1000 before being passed as the timeout
                // argument.
                strResponse = SelnoRo.HostCommunicationManager.ProcessRequest(strRequestData, System.DateTime.Now, AesdkConfig.REGISTRATION_TIME_OUT * 1000, intThreadId, "05");
                Log.Info($"{AesdkMethod.GetThreadID(intThreadId)}Received ConfirmUpgradeEventStatus response from host");
                strResponse = BuildConfirmUpgradeEventStatusResponse(intThreadId, strResponse);
                Log.Info($"{AesdkMethod.GetThreadID(intThreadId)}End of ProcessConfirmUpgradeEventStatusRequest- " + strResponse);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessConfirmUpgradeEventStatusRequest: " + ex.Message);
                strResponse = "{\"NAK\":{}}";
            }
            return strResponse;
        }

        public string BuildConfirmUpgradeEventStatusResponse(int intThreadId, string strHostResponse)
        {
            try
            {
                // The raw reply is split on the U+001C separator. Element 0 is the communication
                // status. Element 1 is the response body when the status is "00" and the HTTP
                // status otherwise.
                string[] strHostResponseList = strHostResponse.Split(new char[] { '\u001C' });
                string responseCode = string.Empty;
                string responseText = string.Empty;

                if (strHostResponseList.Length > 0 && strHostResponseList[0] == "00" )
                {
                    HostResponse hostResponse = ParseHostResponse(strHostResponseList[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In BuildConfirmUpgradeEventStatusResponse: Response De-serialized");

                    // The literal "STX" and "ETX" markers are removed before the remaining hex is
                    // turned into text, which must be a JSON object.
                    string formFactorInstallation = hostResponse.formFactorInstallation.Replace("STX", string.Empty).Replace("ETX", string.Empty);
                    formFactorInstallation = AesdkMethod.ConvertHexToString(formFactorInstallation);


                    JObject response = JObject.Parse(formFactorInstallation);
                    // Code and text are read only when both keys exist. Otherwise both stay empty,
                    // and the empty code sends control to the config-update branch below.
                    if (response.ContainsKey("72.6") && response.ContainsKey("72.2"))
                    {
                        responseText = response["72.6"]?.Value<string>();
                        responseCode = response["72.2"]?.Value<string>();

                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "BuildConfirmUpgradeEventStatusResponse - ResponseCode: " + responseCode + ", ResponseText: " + responseText);
                    }

                    // All three conditions must hold: code "006", text containing "SCP DOWNLOAD
                    // FAILED" in any case, and an upgrade in progress.
                    if (responseCode == "006" && responseText.ToUpper().Contains("SCP DOWNLOAD FAILED") && AesdkVariable.IsPedUpgradeInProgress == true)
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Download Failed");
                        AesdkMethod.FindAndKillProcess("WinSCP");
                        AesdkMethod.FindAndKillProcess("DDL");
                        AesdkVariable.IsPedUpgradeInProgress = false;
                        // The 5-second pause comes after the processes are killed and before the
                        // backup files are deleted.
                        Thread.Sleep(5000);
                        string strBasePath = System.AppDomain.CurrentDomain.BaseDirectory.ToString();
                        string backupPath = strBasePath + "LocalBackup" + @"\";
                        
                        //Clear tar file which created during download event.
                        string[] filePathArr = Directory.GetFiles(backupPath);
                        foreach (string filePath in filePathArr)
                        {
                            // Any path containing ".TAR" in any case is deleted, for example
                            // "x.tar" or "x.tar.gz".
                            if (filePath.ToUpper().Contains(".TAR"))
                            {
                                File.Delete(filePath);
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(AesdkVariable.BeltetraConfigResponse) && responseCode != "006")
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Update beltetra config upgrade parameters in Adsdk config");
                        // Order matters here: write the config, refresh the PED variables, clear
                        // the pending response so it is applied only once, then reload the URLs
                        // from the updated config.
                        UpdateBeltetraConfigParameters(intThreadId);
                        var snfDbHandler = new ServiceProvider.SnfManager.SnfDbHandler();
                        snfDbHandler.SetPedVariable();
                        AesdkVariable.BeltetraConfigResponse = string.Empty;
                        ServiceProvider.HostCommunicator.LoadUrls();
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Loading Urls from config");
                    }
                    ConfirmUpgradeEventStatusJsonResponse jsonResponse = new ConfirmUpgradeEventStatusJsonResponse();
                    jsonResponse.ConfirmUpgradeEventStatusResponse = new ConfirmUpgradeEventStatusResponse();
                    jsonResponse.ConfirmUpgradeEventStatusResponse.HostResponse = hostResponse;
                    jsonResponse.ConfirmUpgradeEventStatusResponse.HostCommStatusCode = strHostResponseList[0];
                    jsonResponse.ConfirmUpgradeEventStatusResponse.HttpStatusCode = string.Empty;
                    strHostResponse = JsonHelper.SerializeJson(jsonResponse, false, false);
                }
                else
                {               
                    ConfirmUpgradeEventStatusJsonResponse response = new ConfirmUpgradeEventStatusJsonResponse();
                    response.ConfirmUpgradeEventStatusResponse = new ConfirmUpgradeEventStatusResponse();
                    response.ConfirmUpgradeEventStatusResponse.HostResponse = new HostResponse();
                    response.ConfirmUpgradeEventStatusResponse.HostCommStatusCode = strHostResponseList[0];
                    // A reply without a U+001C separator has no element 1, so this line throws and
                    // the catch returns the raw host reply.
                    response.ConfirmUpgradeEventStatusResponse.HttpStatusCode = strHostResponseList[1];
                    strHostResponse = JsonHelper.SerializeJson(response, false, false);
                }
                return strHostResponse;
            }
            catch (Exception ex)
            {
                // The upgrade flag is cleared on any failure, and the reply goes back as received,
                // without JSON wrapping.
                AesdkVariable.IsPedUpgradeInProgress = false;
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildConfirmUpgradeEventStatusResponse: " + ex.Message);
                return strHostResponse;
            }
        }

        /// <summary>
        /// Reads the pending config JSON, collects only the settings that are present, writes them
        /// in one call and re-reads the config. Any exception abandons every setting collected so
        /// far, because nothing is written before UpdateConfigSettings.
        /// </summary>
        public void UpdateBeltetraConfigParameters(int intThreadId)
        {
            try
            {
                Log.Debug(intThreadId + "In UpdateBeltetraConfigParameters, AesdkVariable.BeltetraConfigResponse: " + AesdkVariable.BeltetraConfigResponse);


                FormFactorInstallation objConfigResponse = JsonConvert.DeserializeObject<FormFactorInstallation>(AesdkVariable.BeltetraConfigResponse);
                Log.Info($"{AesdkMethod.GetThreadID(intThreadId)}Parsed BELTETRA BeltetraConfigResponse- ResponseCode : {objConfigResponse.ResponseCode}, ResponseText : {objConfigResponse.ResponseText}");

                Dictionary<string, string> dictConfigParameters = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(objConfigResponse.GaldenoPrimaryUrl))
                    dictConfigParameters.Add("SERVICEURL", "https://" + objConfigResponse.GaldenoPrimaryUrl + AesdkConfig.SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                else
                    Log.Debug(intThreadId + "Invalid Primary URL -  objConfigResponse.GALDENO_PRIMARY_URL :" + objConfigResponse.GaldenoPrimaryUrl);

                if (!string.IsNullOrEmpty(objConfigResponse.GaldenoSecondaryUrl))
                    dictConfigParameters.Add("SECSERVICEURL", "https://" + objConfigResponse.GaldenoSecondaryUrl + AesdkConfig.SEC_SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                else
                    Log.Debug(intThreadId + "Invalid Secondary URL -  objConfigResponse.GALDENO_SECONDARY_URL :" + objConfigResponse.GaldenoSecondaryUrl);

                //InitialURL
                if (!string.IsNullOrEmpty(objConfigResponse.GaldenoPrimaryUrl))
                    dictConfigParameters.Add("INITIALSERVICEURL", "https://" + objConfigResponse.GaldenoPrimaryUrl + AesdkConfig.INITIAL_SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);

                if (!string.IsNullOrEmpty(objConfigResponse.SmPrimaryUrl))
                    dictConfigParameters.Add("SMPRIMARYSERVICEURL", "https://" + objConfigResponse.SmPrimaryUrl + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");

                if (!string.IsNullOrEmpty(objConfigResponse.SmAllow))
                    dictConfigParameters.Add("SMALLOW", objConfigResponse.SmAllow);

                if (!string.IsNullOrEmpty(objConfigResponse.CurrencyCode))
                    dictConfigParameters.Add("CURRENCYCODE", objConfigResponse.CurrencyCode);

                if (!string.IsNullOrEmpty(objConfigResponse.AuthTimeout))
                {
                    try
                    {
                        // One second is subtracted, and the result must lie between 11 and 55, so
                        // inputs from 12 to 56 are accepted. For example, "30" becomes 29, while
                        // "5" and "60" both become 24. Non-numeric text also gives "24". The log
                        // line mentions 18, but the stored value is 24.
                        int minTimeout = Convert.ToInt32(objConfigResponse.AuthTimeout);
                        // Reduce 1 sec
                        minTimeout = minTimeout - 1;
                        if (minTimeout <= 10 || minTimeout > 55)
                        {
                            Log.Debug(intThreadId + "Received invalid Auth timeout, set hard code timeout:" + 18);
                            minTimeout = 18 + 6 + 0; //(2 BELTETRA + 4 POS)+6+0  = 24
                        }
                        dictConfigParameters.Add("AUTHTIMEOUT", Convert.ToString(minTimeout));
                    }
                    catch (Exception)
                    {
                        dictConfigParameters.Add("AUTHTIMEOUT", "24");
                    }
                }                            
                // Writes the collected settings, then re-reads the config so the new values take
                // effect in AesdkConfig.
                AesdkConfig.UpdateConfigSettings(dictConfigParameters);
                AesdkConfig.ReadValuesFromConfig(string.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in UpdateBeltetraConfigParameters: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// HostCommStatusCode is the first field of the raw reply. HttpStatusCode is empty on success
    /// and holds the second field otherwise.
    /// </summary>
    public class ConfirmUpgradeEventStatusResponse
    {
        public HostResponse HostResponse { get; set; }

        public string HostCommStatusCode { get; set; }

        public string HttpStatusCode { get; set; }


    }

    public class ConfirmUpgradeEventStatusJsonResponse
    {
        public ConfirmUpgradeEventStatusResponse ConfirmUpgradeEventStatusResponse { get; set; }
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
