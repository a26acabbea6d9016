using System;
using System.Collections.Generic;
using System.Timers;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Diagnostics;
using log4net;
using WinSCP;
using Ionic.Zip;
using ServiceProvider.HostApiManager;
using static UtilityManager.AesdkConstant;
using System.Reflection;

namespace MelvoRix.AutoInstall
{
    public class SerialMxInstallation
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static int gotAck = 0;
        private static int status = 0;
        private static long logFileLength;
        private static string strProcessName = string.Empty;
        private string strOSDownloadFileName = string.Empty;
        private string strCurrentOperation = string.Empty;
        private static string dbatFilePath = string.Empty;
        private static string dLogFile = string.Empty;
        private static string strRequest = string.Empty;
        private static int returnValue = 0;
        private static int mainReturnValue = 0;
        private static int isProcessExited = 0;
        private static int inExecuteBatFileError = 0;

        private static SerialPort serialPort;

        public string CalcuLRC(string strdata)
        {
            char LRCChar;
            int LRC = 0;
            int startByte = 0;

            try
            {
                if (strdata.IndexOf('\x02') == -1)
                    startByte = 0;
                else
                    startByte = strdata.IndexOf('\x02');

                strdata = strdata.Substring(startByte, strdata.IndexOf('\x03') + 1);

                foreach (char c in strdata)
                {
                    if (c == '\x02')
                    {
                        continue;
                    }

                    if (c == '\x03')
                    {
                        LRC = LRC ^ Convert.ToByte(c);
                        break;
                    }

                    LRC = LRC ^ Convert.ToByte(c);
                }

                LRCChar = Convert.ToChar(LRC);

                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "LRC :" + LRCChar.ToString());
                return LRCChar.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[CalcuLRC] Exception : " + ex.Message);
                return string.Empty;
            }
        }

        public int PushOSorDummyToBELTETRA(string strStepCount, string strDummyTemplateFileName, string strDownloadResponse, string deviceModel = "")
        {
            int result = 0;
            try
            {
                strCurrentOperation = strStepCount;
                switch (strStepCount)
                {
                    case "STEP1":
                        strProcessName = "BELTETRA STEP1 OS INSTALLATION.";
                        strOSDownloadFileName = UtilityManager.AesdkConfig.STEP1_FILE_NAME;
                        break;
                    case "STEP2":
                        strProcessName = "BELTETRA STEP2 OS INSTALLATION.";
                        strOSDownloadFileName = UtilityManager.AesdkConfig.STEP2_FILE_NAME;
                        break;
                    case "STEP3":
                        strProcessName = "BELTETRA STEP3 OS INSTALLATION.";
                        strOSDownloadFileName = UtilityManager.AesdkConfig.STEP3_FILE_NAME;
                        break;
                    case "STEP4":
                        strProcessName = "BELTETRA STEP4 CTLS INSTALLATION.";
                        strOSDownloadFileName = UtilityManager.AesdkConfig.CTLS_FIRM_WARE_FILE_NAME;
                        break;
                    case "STEP5":
                        strProcessName = "BELTETRA STEP5 AURUSSHIELD INSTALLATION.";
                        strOSDownloadFileName = strDummyTemplateFileName;
                        break;
                    default:
                        strProcessName = "BELTETRA APPLICATION UPGRADE PROCESS.";
                        strOSDownloadFileName = strDummyTemplateFileName;
                        break;
                }

                CreateOSUpdateBatFile(UtilityManager.AesdkConfig.COMPORT, strOSDownloadFileName, strStepCount, deviceModel);
                dbatFilePath = strStepCount + "OSUpdate.bat";
                dLogFile = strStepCount + "OSLog.txt";
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Step Count While File Pushing : " + strStepCount);

                if (string.IsNullOrEmpty(strStepCount))
                {
                    strRequest = "<<STX>>" + strDownloadResponse + "<<ETX>>";
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "DownloadResponse for BELTETRA : " + strRequest);
                }
                else
                {
                    string filePath = string.Empty;
                    if (UtilityManager.AesdkConfig.POS_MODE == 3)
                    {
                        filePath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + deviceModel + "\\" + strOSDownloadFileName;
                    }
                    else
                    {
                        filePath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + strOSDownloadFileName;
                    }

                    if (UtilityManager.AesdkConfig.ADKAUTOINSTALLATIONTYPE == 0)
                    {
                        string strNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "File Name With out Extension for XDLD Command : " + strNameWithoutExtension);

                        string strXDLDCMD = "\x02XDLD\x1c" + strNameWithoutExtension + "";
                        strRequest = strXDLDCMD + CalcuLRC(strXDLDCMD);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Builing XDLD Command to Send on FormAgent : " + strRequest);
                    }
                    else
                    {
                        string strFilesize = UtilityManager.AesdkMethod.GetFileSize(filePath).ToString();
                        strRequest = "<<STX>>{\"InitDownload\":{\"FileName\":\"" + strOSDownloadFileName + "\",\"FileSize\":\"" + strFilesize + "\"}}<<ETX>>";
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Builing InitDownload Command to Send on ADA : " + strRequest);
                    }
                }

                mainReturnValue = 0;
                int intData = StartProcessExecution(strRequest);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Response from StartProcessExecution:" + intData.ToString());

                if (intData == 9) return intData;

                if (gotAck == 0)
                {
                    CloseComPort();
                    return -1;
                }

                if (gotAck != 0) CloseComPort();

                for (int i = 0; i < 45; i++)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Waiting for process execution : " + i);
                    if (isProcessExited == 1)
                    {
                        break;
                    }

                    if (inExecuteBatFileError == 1)
                    {
                        KillProcess("ddl");
                        break;
                    }

                    Thread.Sleep(20000);
                }

                for (int i = 0; i < 45; i++)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Waiting for status : " + i);
                    if (mainReturnValue == 1)
                    {
                        break;
                    }

                    if (mainReturnValue == 2)
                    {
                        break;
                    }

                    if (inExecuteBatFileError == 1)
                    {
                        KillProcess("ddl");
                        break;
                    }

                    Thread.Sleep(15000);
                }

                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "End of " + strProcessName);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "----------------------------------------------------------------------------");

                if (mainReturnValue == 0) KillProcess("ddl");
                result = mainReturnValue;
            }
            catch (Exception e)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in PushOSorDummyToBELTETRA: " + e.Message);
            }
            return result;
        }

        public int StartProcessExecution(string strComRequest)
        {
            try
            {
                returnValue = 0;
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Starting " + strProcessName);

                int comport = StartComListening();
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "COM result : " + comport.ToString());

                if (comport == 9)
                {
                    return 9;
                }

                gotAck = 0;
                for (int i = 0; i < 20; i++)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Waiting for PinPad : " + i);
                    if (gotAck == 1)
                    {
                        break;
                    }

                    SendComRequest(strComRequest);
                    Thread.Sleep(30000);
                }

                if (gotAck == 0)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "ACK not found.");
                    KillProcess("ddl");
                }
            }
            catch (Exception e)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in " + strProcessName + " Process" + e.Message);
                returnValue = 0;
            }
            return returnValue;
        }

        public bool DoRegisterForBELTETRA(string strBeltetraSerialNumber, string installationType, string strModelName, string iNJECTED_SERIAL_NUMBER)
        {
            try
            {
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "In DoRegisterForBELTETRA");

                string hostRequestStr = ServiceProvider.HostApiManager.GetAutoInstallationDetails.BuildGetAutoInstallationDetailsRequest(installationType, UtilityManager.AesdkConfig.BELTETRA_DEVICE_CODE, strBeltetraSerialNumber, string.Empty, strModelName, iNJECTED_SERIAL_NUMBER, string.Empty, string.Empty, false, false);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "DoRegisterForBELTETRA: Host request to send=> " + hostRequestStr);

                int statusErrorCode = 0;
                string strResp = ServiceProvider.HostCommunicator.PerformFailoverHandling(hostRequestStr, UtilityManager.AesdkConstant.URL_TYPE.ECRREADY, ref statusErrorCode, "getAutoInstallationDetails");
                string[] respnseOutput = strResp.Split('\x1c');

                if (!string.IsNullOrEmpty(respnseOutput[1]))
                {
                    HostApiBase.FormFactorInstallation objResponse = HostApiBase.ParseFormFactorInstallationResponse(respnseOutput[1]);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "ResponseCode : " + objResponse.ResponseCode + ", ResponseText : " + objResponse.ResponseText);
                    if (objResponse.ResponseCode.Contains("000"))
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Received auto installation details : " + objResponse.MerchantId + ", " + objResponse.StoreId + ", " + objResponse.TerminalId + ", " + objResponse.ZipCode);
                        UtilityManager.AesdkConfig.BELTETRA_MERCHANT_ID = objResponse.MerchantId;
                        UtilityManager.AesdkConfig.BELTETRA_STORE_ID = objResponse.StoreId;
                        UtilityManager.AesdkConfig.BELTETRA_TERMINAL_ID = objResponse.TerminalId;
                        UtilityManager.AesdkConfig.BELTETRA_ZIP_CODE = objResponse.ZipCode;
                        UtilityManager.AesdkConfig.BELTETRA_SERIAL_NUMBER = strBeltetraSerialNumber;
                        UtilityManager.AesdkConfig.IS_BELTETRA_REGISTERED = true;
                        if (string.IsNullOrEmpty(objResponse.IsAdeAvailable)) Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Received Empty value for IS_ADE_AVAILABLE"); else UtilityManager.AesdkVariable.IsAdeAvailable = objResponse.IsAdeAvailable;
                        Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
                        keyValuePairs.Add("CCTMERCHANTID", objResponse.MerchantId);
                        keyValuePairs.Add("CCTSTOREID", objResponse.StoreId);
                        keyValuePairs.Add("CCTTERMINALID", objResponse.TerminalId);
                        keyValuePairs.Add("CCTZIPCODE", objResponse.ZipCode);
                        keyValuePairs.Add("CCTSERIALNUMBER", strBeltetraSerialNumber);
                        keyValuePairs.Add("ISCCTREGISTERED", "Y");
                        UtilityManager.AesdkConfig.UpdateConfigSettings(keyValuePairs, null);
                        return true;
                    }
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Failed to retrieve auto installation details.");
                    UtilityManager.AesdkVariable.IsAdeAvailable = "2";
                    return false;
                }
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Failed to retrieve getAutoInstallationDetails response");
                UtilityManager.AesdkVariable.IsAdeAvailable = "2";
                return false;
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in DoRegisterForBELTETRA: " + ex.Message);
                UtilityManager.AesdkVariable.IsAdeAvailable = "2";
                return false;
            }
        }

        public void PostConfirmEventUpgradeStatus(string terminalId, string statusCode, string statusMessage, string eventType, string oSVersion, string macAddress, string modelName, Installation_FormFactorCode formFactorCode, string jobID, int attempts)
        {
            try
            {
                if (UtilityManager.AesdkConfig.POS_MODE == 3)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "SKIP CONFIRM UPGRADE ALERT IN HYBRID MODE: " + statusMessage);
                    return;
                }

                string hostRequestStr = ServiceProvider.HostApiManager.ConfirmUpgradeEventStatus.BuildConfirmUpgradeRequest(terminalId, statusCode, statusMessage, eventType, oSVersion, macAddress, modelName, formFactorCode, jobID, attempts);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "PostConfirmEventUpgradeStatus: Host request to send => " + UtilityManager.SecurityManager.EncryptionManager.GetEncryptedDataForLoggers(UtilityManager.AesdkVariable.ThreadId, hostRequestStr));

                int statusErrorCode = 0;
                string strResp = ServiceProvider.HostCommunicator.PerformFailoverHandling(hostRequestStr, UtilityManager.AesdkConstant.URL_TYPE.ECRREADY, ref statusErrorCode, "confirmUpgradeEventStatus");
                string[] respnseOutput = strResp.Split('\x1c');

                if (!string.IsNullOrEmpty(respnseOutput[1]))
                {
                    HostApiBase.FormFactorInstallation objResponse = HostApiBase.ParseFormFactorInstallationResponse(respnseOutput[1]);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "ResponseCode : " + objResponse.ResponseCode + ", ResponseText : " + objResponse.ResponseText);
                }
                else
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Failed to retrieve confirmUpgradeEventStatus response");
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in PostConfirmEventUpgradeStatus: " + ex.Message);
            }
        }

        public bool PerformIsTemplateAvailableRequest(string macID, string modelName, string oSVersion, Installation_FormFactorCode formFactorCode)
        {
            try
            {
                IsTemplateAvailableForDownload template = new IsTemplateAvailableForDownload();
                string hostRequestStr = template.BuildIsTemplateAvailableRequest(macID, modelName, oSVersion, ((int)formFactorCode).ToString());
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "PerformIsTemplateAvailableRequest: Host request to send => " + hostRequestStr);

                int statusErrorCode = 0;
                string strResp = ServiceProvider.HostCommunicator.PerformFailoverHandling(hostRequestStr, UtilityManager.AesdkConstant.URL_TYPE.ECRREADY, ref statusErrorCode, "isTemplateAvailableForDownload");
                string[] respnseOutput = strResp.Split('\x1c');

                if (!string.IsNullOrEmpty(respnseOutput[1]))
                {
                    HostApiBase.FormFactorInstallation objResponse = HostApiBase.ParseFormFactorInstallationResponse(respnseOutput[1]);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "ResponseCode : " + objResponse.ResponseCode + ", ResponseText : " + objResponse.ResponseText);
                    if (objResponse.ResponseCode == "009")
                    {
                        return true;
                    }
                }
                else
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Failed to retrieve isTemplateAvailableForDownload response");
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in PerformIsTemplateAvailableRequest: " + ex.Message);
            }
            return false;
        }

        public HostApiBase.FormFactorInstallation PerformDummyTemplateDownloadDetails(Installation_FormFactorCode formFactorCode, string oSVersion, string mODEL_NAME, ref string strResponseText)
        {
            try
            {
                string hostRequestStr = GetDummyTemplateDownloadDetails.BuildGetAutoInstallationDetailsRequest(formFactorCode, mODEL_NAME, oSVersion);
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "PerformDummyTemplateDownloadDetails: Host request to send=> " + hostRequestStr);

                int statusErrorCode = 0;
                string strResp = ServiceProvider.HostCommunicator.PerformFailoverHandling(hostRequestStr, UtilityManager.AesdkConstant.URL_TYPE.ECRREADY, ref statusErrorCode, "getDummyTemplateDownloadDetails");
                string[] respnseOutput = strResp.Split('\x1c');

                if (!string.IsNullOrEmpty(respnseOutput[1]))
                {
                    HostApiBase.FormFactorInstallation objResponse = HostApiBase.ParseFormFactorInstallationResponse(respnseOutput[1]);

                    if (objResponse.ResponseCode.Contains("000"))
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "GetDummyTemplateDownloadDetails Success - ResponseCode: " + objResponse.ResponseCode + ", ResponseText: " + objResponse.ResponseText);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "File Name: " + objResponse.FileName);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Going to check file on SCP server");
                        strResponseText = objResponse.ResponseText;
                    }
                    else
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "GetDummyTemplateDownloadDetails Failed - ResponseCode: " + objResponse.ResponseCode + ", ResponseText: " + objResponse.ResponseText);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Failed to retrieve GetDummyTemplateDownloadDetails");
                        strResponseText = objResponse.ResponseText;
                    }
                    return objResponse;
                }
                
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Failed to retrieve GetDummyTemplateDownloadDetails");
                strResponseText = ServiceProvider.HostCommunicator.GetErrorMesssge(int.Parse(respnseOutput[0]));
            }
            catch (Exception ex)
            {
                strResponseText = "INTERNAL ERROR";
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in PerformDummyTemplateDownloadDetails: " + ex.Message);
            }
            return null;
        }
        
        public int UpdateGetAutoInstallStatusfile(int intIndex, int intValue, string strSerialNumber, string strOSVersion)
        {
            string strSuccessMatrix = string.Empty;
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";
                if (!File.Exists(path))
                {
                    File.Create(path).Close();
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "GetAutoInstallStatus file created.");
                }

                string[] fileInfo = File.ReadAllLines(path);
                if (fileInfo.Length >= 3)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Previous matrix : " + fileInfo[2]);
                    if (intIndex != 8)
                    {
                        string[] statusInfo = fileInfo[2].Split('=');
                        if (statusInfo.Length == 2)
                        {
                            if (string.IsNullOrEmpty(statusInfo[1]))
                            {
                                if (UtilityManager.AesdkConfig.IS_REGISTERED) statusInfo[1] = "1222022"; else statusInfo[1] = "0222022";
                            }
                            StringBuilder strBuilder = new StringBuilder(statusInfo[1]);
                            strBuilder[intIndex] = Convert.ToChar(string.Empty + intValue);
                            strSuccessMatrix = strBuilder.ToString();
                            if (UtilityManager.AesdkConfig.IS_REGISTERED && strBuilder[0].ToString() == "0")
                            {
                                strBuilder[0] = Convert.ToChar(string.Format("0"));
                            }
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Matrix after replace : " + strSuccessMatrix);
                        }
                        else
                        {
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Invalid matrix value : " + fileInfo[2]);
                        }
                    }
                    else
                    {
                        if (UtilityManager.AesdkConfig.IS_REGISTERED) strSuccessMatrix = "1222022"; else strSuccessMatrix = "0222022";
                    }

                    StreamWriter str = new StreamWriter(path, false);
                    str.WriteLine("#OS=" + strOSVersion);
                    str.WriteLine("#UNITID=" + strSerialNumber);
                    str.WriteLine("#MATRIX=" + strSuccessMatrix);
                    str.Close();
                }
                else
                {
                    if (UtilityManager.AesdkConfig.IS_REGISTERED) strSuccessMatrix = "1222022"; else strSuccessMatrix = "0222022";
                    if (intIndex != 8)
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Previous matrix : " + strSuccessMatrix);
                        StringBuilder strBuilder = new StringBuilder(strSuccessMatrix);
                        strBuilder[intIndex] = Convert.ToChar(string.Empty + intValue);
                        strSuccessMatrix = strBuilder.ToString();
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Matrix after replace : " + strSuccessMatrix);
                    }

                    StreamWriter str = new StreamWriter(path, false);
                    str.WriteLine("#OS=" + strOSVersion);
                    str.WriteLine("#UNITID=" + strSerialNumber);
                    str.WriteLine("#MATRIX=" + strSuccessMatrix);
                    str.Close();
                }
                return 1;
            }
            catch (Exception e)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in UpdateGetAutoInstallStatusfile: " + e.Message);
                return 0;
            }
        }

        public void GetStatusDetails(string strHostRequest, string strSN, string strOS, ref bool flgTimer)
        {
            if (strHostRequest.ToUpper().Contains("\"REGSTATUS\":\"0\"") ||
                        strHostRequest.ToUpper().Contains("\"ADESTATUS\":\"0\"") || strHostRequest.ToUpper().Contains("\"DUKPTSTATUS\":\"0\"") || strHostRequest.ToUpper().Contains("\"TAVEREGSTATUS\":\"0\""))
            {
                if (strHostRequest.ToUpper().Contains("\"REGSTATUS\":\"0\""))
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                    StreamWriter str = new StreamWriter(path, false);
                    str.WriteLine("40022");
                    str.Close();
                    Log.Info("GetStatusInfo file created - 40022");
                    flgTimer = true;
                    UpdateGetAutoInstallStatusfile(4, 0, strSN, strOS);
                }
                else if (strHostRequest.ToUpper().Contains("\"ADESTATUS\":\"0\""))
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                    StreamWriter str = new StreamWriter(path, false);
                    str.WriteLine("40023");
                    str.Close();
                    Log.Info("GetStatusInfo file created - 40023");
                    flgTimer = false;
                    UpdateGetAutoInstallStatusfile(5, 0, strSN, strOS);
                }
                else if (strHostRequest.ToUpper().Contains("\"DUKPTSTATUS\":\"0\""))
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                    StreamWriter str = new StreamWriter(path, false);
                    str.WriteLine("40023");
                    str.Close();
                    Log.Info("GetStatusInfo file created - 40023");
                    flgTimer = false;
                    UpdateGetAutoInstallStatusfile(6, 0, strSN, strOS);
                }
                else if (strHostRequest.ToUpper().Contains("\"TAVEREGSTATUS\":\"0\""))
                {
                    DeleteStatusFile("DELETE");

                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "TAVE REGISTRATION FAILED, PLEASE CONTACT TELBEDOR HELPDESK.");
                }
            }
            else if (strHostRequest.ToUpper().Contains("\"REGSTATUS\":\"1\"") ||
                    strHostRequest.ToUpper().Contains("\"ADESTATUS\":\"1\"") || strHostRequest.ToUpper().Contains("\"DUKPTSTATUS\":\"1\"") || strHostRequest.ToUpper().Contains("\"TAVEREGSTATUS\":\"1\""))
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                if (File.Exists(path))
                {
                    File.Delete(path);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "GetStatusInfo file deleted (40022/40023) : " + path);
                }

                if (strHostRequest.ToUpper().Contains("\"ADESTATUS\":\"1\""))
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "ADE Successful.");
                    UpdateGetAutoInstallStatusfile(5, 1, strSN, strOS);
                    flgTimer = false;
                }
                else if (strHostRequest.ToUpper().Contains("\"REGSTATUS\":\"1\""))
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Registration Successful.");
                    UpdateGetAutoInstallStatusfile(4, 1, strSN, strOS);
                    flgTimer = false;
                }
                else if (strHostRequest.ToUpper().Contains("\"DUKPTSTATUS\":\"1\""))
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "DUKPT Successful.");
                    UpdateGetAutoInstallStatusfile(6, 1, strSN, strOS);
                    flgTimer = false;
                }
                else if(strHostRequest.ToUpper().Contains("\"TAVEREGSTATUS\":\"1\""))
                {
                    DeleteStatusFile("CREATE");
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "TAVE REGISTRATION SUCCESSFUL.");
                }
                UtilityManager.AesdkVariable.IsAdeAvailable = string.Empty;
            }
        }
        public string DownloadFileFromWinScpHost(HostApiBase.FormFactorInstallation objResponse)
        {
            string currentFileName = "FAILED";
            string folderPath = string.Empty;
            try
            {
                string applocation = AppDomain.CurrentDomain.BaseDirectory.ToString();
                string folderLocation = applocation + @"LocalBackup\";
                string remoteFilename = string.Empty;
                string[] fileEntiries;
                bool containsZipFile = false;

                SessionOptions sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Sftp,
                    PortNumber = int.Parse(objResponse.PortNumber),
                    HostName = objResponse.HostIp,
                    UserName = objResponse.HostUsername,
                    Password = objResponse.HostPassword,
                    GiveUpSecurityAndAcceptAnySshHostKey = true
                };

                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Open WinSCP session and add values to SessionOptions.");

                folderPath = objResponse.HostPath;
                folderPath = folderPath.Replace(@"\/", "/") + "/";

                using (Session session = new Session())
                {
                    session.DisableVersionCheck = true;

                    try
                    {
                        session.Open(sessionOptions);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Session opened using SFTP");
                    }
                    catch (Exception SFTPException)
                    {
                        Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Session not opened using SFTP : " + SFTPException.Message);
                        try
                        {
                            sessionOptions.Protocol = Protocol.Scp;
                            session.Open(sessionOptions);
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Session opened using SCP");
                        }
                        catch (Exception SCPException)
                        {
                            Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Session not opened using SCP : " + SCPException.Message);
                            try
                            {
                                sessionOptions.Protocol = Protocol.Ftp;
                                session.Open(sessionOptions);
                                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Session opened using FTP");
                            }
                            catch (Exception FTPException)
                            {
                                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[DownloadFileFromWinSCPHost] Session not opened using FTP : " + FTPException.Message);
                            }
                        }
                    }

                    // List files in remote folder on the server
                    RemoteDirectoryInfo directory = session.ListDirectory(folderPath);
                    int fileCount = directory.Files.Count;
                    foreach (RemoteFileInfo fileinfo in directory.Files)
                    {
                        if (fileinfo.Name == objResponse.FileName)
                        {
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Zip file name: " + fileinfo.Name);
                            session.GetFiles(folderPath + fileinfo.Name + "", folderLocation, false, null).Check();
                            remoteFilename = fileinfo.Name;
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Downloaded file name: " + remoteFilename);
                            currentFileName = remoteFilename;
                        }
                    }
                }

                if (remoteFilename != string.Empty)
                {
                    fileEntiries = Directory.GetFileSystemEntries(folderLocation);
                    foreach (string fileName in fileEntiries)
                    {
                        if (fileName == folderLocation + remoteFilename)
                        {
                            FileInfo fileInfo = new FileInfo(folderLocation + remoteFilename);
                            if (fileInfo.Extension == ".zip")
                            {
                                containsZipFile = true;
                            }
                        }
                    }

                    if (containsZipFile)
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Extract files from ZIP folder");
                        using (ZipFile zip = new ZipFile(folderLocation + remoteFilename))
                        {
                            zip.ExtractAll(folderLocation, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                    else
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "File is not zip file");
                    }
                }
                else
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Update(zip) is not available on the server");
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in DownloadFileFromWinSCPHost: " + ex.Message);
            }
            return currentFileName;
        }
        public void KillProcess(string strExecutable)
        {
            try
            {
                var dllProcess = Process.GetProcessesByName(strExecutable);
                foreach (var process in dllProcess)
                {
                    try
                    {
                        process.Kill();
                        process.WaitForExit();
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Killed dll.exe process");
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                        Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in KillProcess: " + e.Message);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in KillProcess: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in KillProcess: " + ex.Message);
            }
        }
        public void DeleteStatusFile(string fileMode)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "AllStepsDone.dat";
            try
            {
                if (fileMode == "CREATE")
                {
                    File.Create(path).Close();
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "AllStepsDone status file created.");
                }
                else if (fileMode == "DELETE")
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "AllStepsDone status file deleted.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in DeleteStatusFile: " + ex.Message);
            }
        }

        private int StartComListening()
        {
            string strTryAgain = "N";
            try
            {
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Starting com port listening.");
                serialPort = new SerialPort
                {
                    PortName = UtilityManager.AesdkConfig.COMPORT,
                    BaudRate = UtilityManager.AesdkConfig.BAUD_RATE,
                    Parity = Parity.None,
                    DataBits = UtilityManager.AesdkConfig.DATA_SIZE,
                    StopBits = StopBits.One,
                    ReadBufferSize = 50000,
                    ReadTimeout = 5000
                };

                for (int i = 0; i < 10; i++)
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Trying to open COM port: " + i);
                    if (serialPort.IsOpen == false)
                    {
                        try
                        {
                            serialPort.Open();
                            serialPort.DataReceived += new SerialDataReceivedEventHandler(PortDataReceived);
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "COM PORT opened successfully");
                            return 1;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error occurred while opening COM port " + ex.Message);
                            strTryAgain = "Y";
                        }
                        Thread.Sleep(60000);
                    }
                    else
                    {
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "COM PORT is already open");
                    }
                }

                if (strTryAgain == "Y")
                {
                    return 9;
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[StartComListening] Exception : " + ex.Message);
                return 9;
            }
            return 0;
        }

        private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                char[] ch = new char[serialPort.BytesToRead];
                serialPort.ReadTimeout = 2000;
                int len = serialPort.Read(ch, 0, serialPort.BytesToRead);
                if (len > 0)
                {
                    string strValue = new string(ch);
                    strValue = strValue.ToString();
                    if (strValue.Contains("\x06") || strValue.ToUpper().Contains("06"))
                    {
                        gotAck = 1;
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Got ACK : " + strValue);
                        int result = ExecuteBatFile();
                    }
                    else if (strValue.Contains("{\"ACK\":{}}"))
                    {
                        gotAck = 1;
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Got ACK : " + strValue);
                        int result = ExecuteBatFile();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[PortDataReceived] Exception : " + ex.Message);
            }
        }

        private int ExecuteBatFile()
        {
            try
            {
                Thread.Sleep(2000);
                CloseComPort();
                inExecuteBatFileError = 0;
                Thread.Sleep(10000);
                if (!strProcessName.Contains("Set Static IP"))
                {
                    isProcessExited = 0;

                    string path = Path.GetFullPath(dbatFilePath);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Run : " + dbatFilePath);
                    path = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + dbatFilePath;

                    StreamReader streamReader = new StreamReader(path);
                    string text = streamReader.ReadLine();
                    streamReader.Close();

                    ProcessStartInfo procstrinfo = new ProcessStartInfo(path);
                    procstrinfo.CreateNoWindow = true;
                    procstrinfo.UseShellExecute = false;
                    procstrinfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString() + "LocalBackup\\";
                    procstrinfo.RedirectStandardError = true;
                    procstrinfo.RedirectStandardOutput = true;
                    procstrinfo.WindowStyle = ProcessWindowStyle.Hidden;
                    Process process = Process.Start(procstrinfo);
                    process.WaitForExit();
                    string result = process.StandardError.ReadToEnd();
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Process output : " + result);
                    if (process.HasExited)
                    {
                        isProcessExited = 1;
                        Thread.Sleep(5000);
                        mainReturnValue = CheckStatus();
                        if (mainReturnValue == 1)
                        {
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Found success in log file for : " + strCurrentOperation);
                            if (strCurrentOperation == "STEP5")
                            {
                                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "TelbedorShield downloaded successfully into PED");
                            }
                            return 1;
                        }
                        else
                        {
                            mainReturnValue = 2;
                            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Success not found in log file for : " + strCurrentOperation);
                            return 0;
                        }
                    }
                }
                else
                {
                    if (strProcessName.Contains("Set Static IP")) mainReturnValue = 1;
                }
            }
            catch (Exception ex)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[ExecuteBatFile] Exception : " + ex.Message);
                inExecuteBatFileError = 1;
            }
            return 0;
        }

        private void CloseComPort()
        {
            Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Closing COM port before starting installation.");
            if (serialPort != null && serialPort.IsOpen == true)
            {
                serialPort.Dispose();
                serialPort.Close();
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "COM port closed successfully.");
            }
        }

        private int CheckStatus()
        {
            try
            {
                long Filelength = logFileLength;

                string path = Path.GetFullPath(dLogFile);

                path = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + dLogFile;
                FileInfo f = new FileInfo(path);
                long Bytes = f.Length;
                logFileLength = Bytes;

                string ReadText = File.ReadAllText(path);
                if (ReadText.Contains("Succeeded")) status = 1; else status = 0;
            }
            catch (Exception e)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[CheckStatus] Exception :" + e.Message);
            }

            return status;
        }

        private void CreateOSUpdateBatFile(string strcom, string strFileName, string strStepCount, string deviceModel)
        {
            try
            {
                string strComn = strcom;

                strcom = strcom.ToUpper();
                strcom = strcom.Replace("COM", string.Empty);

                if (!string.IsNullOrEmpty(strFileName))
                {
                    strFileName = strFileName.Replace("\"", string.Empty).Replace("%", string.Empty);
                }

                string fileToDelete = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + strStepCount + "OSUpdate.bat";

                if (File.Exists(fileToDelete))
                {
                    try
                    {
                        File.Delete(fileToDelete);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Old bat file deleted successfully.");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[CreateOSUpdateBatFile] Error deleting old bat file : " + ex.Message);
                    }
                }

                var path = AppDomain.CurrentDomain.BaseDirectory.ToString() + "LocalBackup\\" + strStepCount + "OSLog.txt";
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Old upgrade log file deleted successfully.");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "[CreateOSUpdateBatFile] Error deleting old upgrade log file : " + ex.Message);
                    }
                }

                StreamWriter sw = File.CreateText(AppDomain.CurrentDomain.BaseDirectory.ToString() + "LocalBackup\\" + strStepCount + "OSUpdate.bat");

                string filePath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\";
                string finalFilePath = string.Empty;

                if (UtilityManager.AesdkConfig.POS_MODE == 3)
                {
                    finalFilePath = filePath + deviceModel + "\\" + strFileName;
                }
                else
                {
                    finalFilePath = filePath + strFileName;
                }

                if (UtilityManager.AesdkConfig.BELTETRA_DEVICE_CODE == "2")
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Extract files from ZIP folder.");
                    using (ZipFile zip = new ZipFile(filePath + strFileName))
                    {
                        zip.ExtractAll(filePath, ExtractExistingFileAction.OverwriteSilently);
                    }

                    string strNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath + strFileName);
                    string[] files = Directory.GetFiles(filePath, "*.dld", SearchOption.TopDirectoryOnly);
                    if (files.Length >= 1)
                    {
                        sw.WriteLine("\"" + filePath + @"DDL" + "\" -p" + strcom + " -b" + UtilityManager.AesdkConfig.BAUD_RATE + " -k120 setgroup.1 -f" + files[0] + " > \"" + filePath + strStepCount + "OSLog.txt\"");
                        sw.Close();
                        Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Batch command file created.");
                        Thread.Sleep(2000);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(strStepCount))
                    {
                        sw.WriteLine("DDL -p" + strcom + " -t9 -i \"" + strFileName + "\" > .\\OSLog.txt");
                    }
                    else
                    {
                        sw.WriteLine("\"" + filePath + @"DDL" + "\" -p" + strcom + " -c -t9 -i" + "\"" + finalFilePath + "\"" + " > \"" + filePath + strStepCount + "OSLog.txt\"");
                    }

                    sw.Close();
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Batch command file created.");
                    Thread.Sleep(2000);
                }
            }
            catch (Exception e)
            {
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "[CreateOSUpdateBatFile] Exception : " + e.Message);
            }
        }

        private void SendComRequest(string strRequest)
        {
            try
            {
                Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Send COM request : " + strRequest);
                if (serialPort.IsOpen == true)
                {
                    serialPort.Write(strRequest);
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "Request sent.");
                }
                else
                {
                    Log.Info(UtilityManager.AesdkMethod.GetThreadID() + "COM PORT is not open.");
                }
            }
            catch (Exception e)
            {
                Log.Error(UtilityManager.AesdkMethod.GetThreadID() + "Error in SendComRequest: " + e.Message);
            }
        }
    }
}
