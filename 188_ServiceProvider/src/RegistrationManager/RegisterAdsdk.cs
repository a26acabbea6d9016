using SecurityManager = UtilityManager.SecurityManager;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UtilityManager;

namespace ServiceProvider.RegistrationManager
{
    public class RegisterAdsdk
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void DeRegister(int intThreadID, ref string strReturnCode, ref string strResponse)
        {
            Dictionary<string, string> _dictionary = new Dictionary<string, string>();
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "In DeRegister method");

                _dictionary.Add("ISREGISTERED", "N");
                _dictionary.Add("MERCHANTID", "111111111111");
                _dictionary.Add("STOREID", "11111");
                _dictionary.Add("TERMINALID", "11111111");
                _dictionary.Add("ZIPCODE", "11111");
                if (AesdkConfig.SDKREGMODE == AesdkConstant.SDK_REGISTRATION_MODE.POSDriven)
                    _dictionary.Add("POSID", string.Empty);

                AesdkConfig.UpdateConfigSettings(_dictionary, null);

                strReturnCode = "00000";
                strResponse = "APPROVAL";
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadID) + "Error in DeRegister: " + ex.Message);
                strReturnCode = "40001";
                strResponse = "REQUEST VALIDATION FAILED";
            }
        }

        public void DoRegisterAdsdk(int intThreadID, bool isSelfRegistration, string strCorpID, string strPosID,
            string strConfigFilePath, ref string strResponseCode, ref string strResponseText)
        {
            try
            {
                string strMerchantId = string.Empty;
                string strStoreId = string.Empty;
                string strTerminalId = string.Empty;
                string strZip = string.Empty;

                var boolRetVal = PerformGetAutoInstallationDetails(intThreadID, strCorpID, strPosID, true, isSelfRegistration,
                    ref strMerchantId, ref strStoreId, ref strTerminalId, ref strZip, ref strResponseCode,
                    ref strResponseText);
                if (boolRetVal)
                {
                    boolRetVal = PerformRegisterFormfactor(intThreadID, strPosID, strCorpID, strMerchantId, strStoreId, strTerminalId, strZip,
                        strConfigFilePath, ref strResponseCode, ref strResponseText);
                    if (boolRetVal)
                        Log.Info(AesdkMethod.GetThreadID(intThreadID) + "TELBEDOR Enterprise SDK Service registered successfully.");
                    if (boolRetVal && isSelfRegistration)
                    {
                        DeleteAutoInstallStatusFile();
                        AesdkVariable.IsRegistrationDone = true;
                        AesdkMethod.RestartTelbedorEnterpriseService();
                    }
                }
                else
                {
                    //Create file in SDK installation path when self-registration fails with 40020
                    if (isSelfRegistration)
                        CreateAutoInstallStatusFile();
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in DoRegisterAdsdk: " + ex.Message);
            }
        }

        private bool PerformGetAutoInstallationDetails(int intThreadID, string strCorpID, string strPosID, bool isAESDKRegistration, bool isAESDKSelfRegistration,
            ref string merchantId, ref string storeId, ref string terminalId, ref string zipCode, ref string strResponseCode, ref string strResponseText)
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "In PerformGetAutoInstallationDetails");
                
                string strMacAddress = SecurityManager.HardwareInfo.GetMACAddress();
                string PreFiltered = HostApiManager.GetAutoInstallationDetails.BuildGetAutoInstallationDetailsRequest("4", "6", strMacAddress.Substring(0, 9),
                                    strMacAddress, string.Empty, string.Empty, strCorpID, strPosID, isAESDKRegistration, isAESDKSelfRegistration);
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "PerformGetAutoInstallationDetails: Host request to send=> " + PreFiltered);
                int remainingCount = 0;
                string strSendData = HostCommunicator.PerformFailoverHandling(PreFiltered, AesdkConstant.URL_TYPE.FormFactor, ref remainingCount, "getAutoInstallationDetails");
                
                string[] myResp = strSendData.Split((Char)28);
                if (!string.IsNullOrEmpty(myResp[1]))
                {
                    var response = HostApiManager.HostApiBase.ParseFormFactorInstallationResponse(myResp[1]);
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "ResponseCode : " + response.ResponseCode + ", ResponseText : " + response.ResponseText);
                    if (response.ResponseCode.Contains("000"))
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Received auto installation details : " + response.MerchantId + ", " + response.StoreId +
                            ", " + response.TerminalId + ", " + response.ZipCode);
                        merchantId = response.MerchantId;
                        storeId = response.StoreId;
                        terminalId = response.TerminalId;
                        zipCode = response.ZipCode;
                        if (!string.IsNullOrEmpty(storeId) && !string.IsNullOrEmpty(terminalId) && !string.IsNullOrEmpty(zipCode))
                        {
                            return true;
                        }
                        else
                        {
                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Received invalid AutoInstallation details.");
                            strResponseCode = "40020";
                            strResponseText = "AESDK REG FAILED";
                        }
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Failed to retrieve auto installation details.");
                        strResponseCode = "40020";
                        strResponseText = "AESDK REG FAILED";
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Failed to retrieve getAutoInstallationDetails response");
                    strResponseCode = "40002";
                    strResponseText = "COMMUNICATION ERROR";
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadID) + "Error in PerformGetAutoInstallationDetails: " + ex.Message);
                strResponseCode = "40020";
                strResponseText = "AESDK REG FAILED";
            }

            return false;
        }

        private bool PerformRegisterFormfactor(int threadID, string posID, string strCorpID, string merchantId, string storeId, string terminalId, string zipCode,
            string configFilePath, ref string strResponseCode, ref string strResponseText)
        {
            try
            {
                Log.Info(AesdkMethod.GetThreadID(threadID) + "In PerformRegisterFormfactor");
                string strMacAddress = SecurityManager.HardwareInfo.GetMACAddress();
                string PreFiltered = HostApiManager.RegisterFormFactor.BuildRegisterFormFactorRequest(posID, merchantId, storeId, terminalId, zipCode, "2", Convert.ToString((int)AesdkConstant.Installation_FormFactorCode.AESDK), strMacAddress.Substring(0, 9), strMacAddress, "AESDK", string.Empty);
                Log.Info(AesdkMethod.GetThreadID(threadID) + "PerformRegisterFormfactor: Host request to send=> " + PreFiltered);
                int remainingCount = 0;
                string strSendData = HostCommunicator.PerformFailoverHandling(PreFiltered, AesdkConstant.URL_TYPE.FormFactor, ref remainingCount, "registerFormfactor");

                string[] myResp = strSendData.Split((Char)28);
                if (!string.IsNullOrEmpty(myResp[1]))
                {
                    var response = HostApiManager.RegisterFormFactor.ParseRegisterFormFactorResponse(myResp[1]);
                    Log.Info(AesdkMethod.GetThreadID(threadID) + "ResponseCode : " + response.Response_Code + ", ResponseText : " + response.Response_Text);
                    if (response.Response_Code.Contains("000"))
                    {
                        bool dbInsertSuccess = UpdateDatabaseAndConfig(threadID, response, configFilePath, zipCode, strCorpID);
                        if (dbInsertSuccess)
                        {
                            PostConfirmEventUpgradeStatus(response.Terminal_Id, response.Response_Code, response.Response_Text, remainingCount);
                            strResponseCode = "00000";
                            strResponseText = "APPROVAL";
                            return true;
                        }
                        else
                        {
                            Log.Info(AesdkMethod.GetThreadID(threadID) + "Failed to store registration details in database.");
                            strResponseCode = "40020";
                            strResponseText = "AESDK REG FAILED";
                            PostConfirmEventUpgradeStatus(response.Terminal_Id, "006", "Failed to store registration details", remainingCount);
                        }
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID(threadID) + "RegisterFormfactor request failed");
                        strResponseCode = "40020";
                        strResponseText = "AESDK REG FAILED";
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(threadID) + "RegisterFormfactor request failed");
                    strResponseCode = "40002";
                    strResponseText = "COMMUNICATION ERROR";
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(threadID) + "Error in PerformRegisterFormfactor: " + ex.Message);
                strResponseCode = "40020";
                strResponseText = "AESDK REG FAILED";
            }

            return false;
        }

        private void PostConfirmEventUpgradeStatus(string strTerminalId, string strStatusCode, string strStatusMessage, int attempts)
        {
            try
            {
                string strMacAddress = SecurityManager.HardwareInfo.GetMACAddress();
                if (string.IsNullOrEmpty(strTerminalId))
                    strTerminalId = AesdkConfig.TERMINAL_ID;

                string PreFiltered = HostApiManager.ConfirmUpgradeEventStatus.BuildConfirmUpgradeRequest(strTerminalId, strStatusCode, strStatusMessage, "06",
                    SecurityManager.HardwareInfo.GetOSInformation(), strMacAddress, "Windows", AesdkConstant.Installation_FormFactorCode.AESDK, string.Empty, attempts);
                Log.Info(AesdkMethod.GetThreadID() + "PostConfirmEventUpgradeStatus: Host request to send => " + PreFiltered);
                int remainingCount = 0;
                string strSendData = HostCommunicator.PerformFailoverHandling(PreFiltered, AesdkConstant.URL_TYPE.FormFactor, ref remainingCount, "confirmUpgradeEventStatus");

                string[] myResp = strSendData.Split((Char)28);
                if (!string.IsNullOrEmpty(myResp[1]))
                {
                    var response = HostApiManager.HostApiBase.ParseFormFactorInstallationResponse(myResp[1]);
                    Log.Info(AesdkMethod.GetThreadID() + "ResponseCode : " + response.ResponseCode + ", ResponseText : " + response.ResponseText);
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Failed to retrieve confirmUpgradeEventStatus response");
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "[Do_ConfirmEventUpgradeStatus] Exception : " + ex.Message);
            }
        }

        private bool UpdateDatabaseAndConfig(int intThreadID, HostApiManager.RegisterFormFactor.RegisterFormFactorResponse objResponse, string strConfigFilePath,
            string strZip, string strCorpID)
        {
            try
            {
                string strMacAddress = SecurityManager.HardwareInfo.GetMACAddress();

                HostApiManager.TidSetup objTidSetup = new HostApiManager.TidSetup();
                objTidSetup.MID = objResponse.Merchant_Id;
                objTidSetup.SID = objResponse.Store_Id;
                objTidSetup.TID = objResponse.Terminal_Id;
                objTidSetup.OfflineAllowed = objResponse.Allow_SnF;

                if (objResponse.SnF_Transaction_Limit != null)
                    objTidSetup.TransCountLimit = int.Parse(objResponse.SnF_Transaction_Limit);

                objTidSetup.SerialID = strMacAddress.Substring(0, 9);
                objTidSetup.TIDType = "0";
                objTidSetup.SMAllowed = objResponse.Allow_SM;
                objTidSetup.IsPaymentTID = "N";
                objTidSetup.SMDeviceCode = "WIN";

                objTidSetup.CurrentApplicationVersion = AesdkMethod.GetAesdkVersion();
                objTidSetup.MacAddress = strMacAddress;
                objTidSetup.ApplicationName = objResponse.Application_Name;
                objTidSetup.OSVersion = Environment.OSVersion.VersionString;
                objTidSetup.ConnectionType = "Self";

                SnfManager.SnfDbHandler SnF = new SnfManager.SnfDbHandler();
                bool blnRet = SnF.SaveTidSetup(objTidSetup, 1, "AESDK");
                if (blnRet)
                {
                    //Update TID Related details to Config file
                    AesdkConfig.IS_REGISTERED = true;
                    if (UpdateConfigValues(intThreadID, objResponse, strConfigFilePath, strZip, strCorpID))
                    {
                        if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                            AesdkConfig.ReadValuesFromConfig(strConfigFilePath);
                        ServiceProvider.StateManager.SmHelper objSmHelper = new StateManager.SmHelper();
                        objSmHelper.AddErrorStatus(objResponse.Terminal_Id);
                        return true;
                    }

                    return false;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Failed database insertion operation");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in UpdateDatabaseAndConfig: " + ex.Message);
                return false;
            }
        }

        private bool UpdateConfigValues(int intThreadID, HostApiManager.RegisterFormFactor.RegisterFormFactorResponse objResponse, string strConfigFilePath,
            string strZip, string strCorpID)
        {
            try
            {
                string strConfigFile = string.Empty;
                if (!string.IsNullOrEmpty(strConfigFilePath))
                {
                    string strFilePath = strConfigFilePath + "\\TelbedorEnterpriseSDK.exe.config";
                    string strFilePath1 = strConfigFilePath + "\\TelbedorEnterpriseSDK.config";
                    if (File.Exists(strFilePath))
                        strConfigFile = strFilePath;
                    else if (File.Exists(strFilePath1))
                        strConfigFile = strFilePath1;
                }

                Log.Info(AesdkMethod.GetThreadID() + "In UpdateConfigValues FilePath: " + strConfigFile);

                Dictionary<string, string> _dictionary = new Dictionary<string, string>();
                _dictionary.Add("MERCHANTID", objResponse.Merchant_Id);
                _dictionary.Add("STOREID", objResponse.Store_Id);
                _dictionary.Add("TERMINALID", objResponse.Terminal_Id);
                _dictionary.Add("ZIPCODE", strZip);
                _dictionary.Add("SMALLOW", objResponse.Allow_SM);
                _dictionary.Add("ISREGISTERED", "Y");
                if (objResponse.Language_Indicator == "00")
                    _dictionary.Add("LANGIND", "01");
                else if (objResponse.Language_Indicator == "05")
                    _dictionary.Add("LANGIND", "02");
                else
                    _dictionary.Add("LANGIND", objResponse.Language_Indicator);

                if (AesdkConfig.SDKREGMODE == AesdkConstant.SDK_REGISTRATION_MODE.POSDriven)
                {
                    if (!string.IsNullOrEmpty(objResponse.GaldeNo_Primary_Url))
                        _dictionary.Add("SERVICEURL", "https://" + objResponse.GaldeNo_Primary_Url + AesdkConfig.SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "UpdateConfigSectionsMPOS - Invalid Secondary URL -  GALDENO_PRIMARY_URL :" + objResponse.GaldeNo_Primary_Url);
                    }
                    if (!string.IsNullOrEmpty(objResponse.GaldeNo_Secondary_Url))
                        _dictionary.Add("SECSERVICEURL", "https://" + objResponse.GaldeNo_Secondary_Url + AesdkConfig.SEC_SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "UpdateConfigSectionsMPOS - Invalid Secondary URL -  GALDENO_SECONDARY_URL :" + objResponse.GaldeNo_Secondary_Url);
                    }
                    if (!string.IsNullOrEmpty(objResponse.GaldeNo_Primary_Url))
                        _dictionary.Add("INITIALSERVICEURL", "https://" + objResponse.GaldeNo_Primary_Url + AesdkConfig.INITIAL_SERVICE_URL.Split(new string[] { ".com" }, StringSplitOptions.RemoveEmptyEntries)[1]);

                    if (!string.IsNullOrEmpty(objResponse.SM_Primary_URL))
                        _dictionary.Add("SMPRIMARYSERVICEURL", "https://" + objResponse.SM_Primary_URL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");

                    if (!string.IsNullOrEmpty(objResponse.SM_Secondary_URL))
                        _dictionary.Add("SMSECONDARYSERVICEURL", "https://" + objResponse.SM_Secondary_URL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");

                    if (!string.IsNullOrEmpty(objResponse.Registry_Name))
                        _dictionary.Add("POSID", objResponse.Registry_Name);

                    if (!string.IsNullOrEmpty(strCorpID))
                        _dictionary.Add("CORPORATEID", strCorpID);

                }

                if (!string.IsNullOrEmpty(objResponse.Corp_Store_Configuration_Settings))
                {
                    Log.Info(AesdkMethod.GetThreadID() + "Store configuration received from host: " + objResponse.Corp_Store_Configuration_Settings);
                    string[] strStoreConfigs = objResponse.Corp_Store_Configuration_Settings.Split('~');
                    if (strStoreConfigs.Length > 1 && !string.IsNullOrEmpty(strStoreConfigs[1]))
                    {
                        if (Regex.IsMatch(Convert.ToString(strStoreConfigs[1].Trim()), "^[0-9]*$"))
                        {
                            _dictionary.Add("AUTOIPPOLLINGDIFF", strStoreConfigs[1]);
                        }
                        else
                        {
                            Log.Error(AesdkMethod.GetThreadID() + "Incorrect value for AUTOIPPOLLINGDIFF received from Host : " + strStoreConfigs[1]);
                        }
                    }
                    if (strStoreConfigs.Length > 2 && !string.IsNullOrEmpty(strStoreConfigs[2]))
                    {
                        if (Regex.IsMatch(Convert.ToString(strStoreConfigs[2].Trim()), "^[0-9]*$"))
                        {
                            _dictionary.Add("CCTDEVICECODE", strStoreConfigs[2]);
                        }
                        else
                        {
                            Log.Error(AesdkMethod.GetThreadID() + "Incorrect value for CCTDEVICECODE received from Host : " + strStoreConfigs[2]);
                        }
                    }
                    if (strStoreConfigs.Length > 3 && !string.IsNullOrEmpty(strStoreConfigs[3]))
                    {
                        if (Regex.IsMatch(Convert.ToString(strStoreConfigs[3].Trim()), "^[0-9]*$"))
                        {
                            _dictionary.Add("POSMODE", strStoreConfigs[3]);
                            AesdkVariable.PosModeForAesdkRegRequest = strStoreConfigs[3];
                        }
                        else
                        {
                            Log.Error(AesdkMethod.GetThreadID() + "Incorrect value for POSMODE received from Host : " + strStoreConfigs[3]);
                        }
                    }
                }
                _dictionary.Add("CURRENCYCODE", objResponse.Currency_Code);
                AesdkConfig.UpdateConfigSettings(_dictionary, strConfigFile);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in UpdateConfigValues: " + ex.Message);
                return false;
            }
        }

        private static void DeleteAutoInstallStatusFile()
        {
            string strPath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
            try
            {
                if (File.Exists(strPath))
                {
                    File.Delete(strPath);
                    Log.Info(AesdkMethod.GetThreadID() + "GetStatusInfo file deleted(40020).");
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in [DeleteAutoInstallStatusFile]: " + ex.Message);
            }
        }

        private static void CreateAutoInstallStatusFile()
        {
            string strPath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
            try
            {
                StreamWriter sw = new StreamWriter(strPath, false);
                sw.WriteLine("40020");
                sw.Close();
                Log.Info(AesdkMethod.GetThreadID() + "GetStatusInfo file created - 40020.");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in [CreateAutoInstallStatusFile]: " + ex.Message);
            }
        }

    }
}
