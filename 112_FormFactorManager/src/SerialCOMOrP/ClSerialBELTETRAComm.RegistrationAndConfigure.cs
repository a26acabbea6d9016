/*
 * Answers registration and configure requests that arrive from the PED over the serial link,
 * always replying through WriteSerialData. ProcessRegistrationRequest can AES-decrypt the payload
 * between STX and ETX with a key built from the request date-time. For method 2 it also fills in
 * identity and version fields. It then forwards the request to HostCommunicationManager, acts on
 * the host's JSON reply and wraps the result in an ampersand-separated reply.
 * ProcessConfigureRequest splits a framed buffer into frames, hands ACK and [P] frames to their
 * handlers, and dispatches the [A] frame by transaction type to the host config exchange, the OTA
 * download or the offline transaction helpers. Both methods share GlobalVar.gstrConfigRequest: a
 * config reply saved by method 04, a successful method 2 registration or configure type 01 is
 * applied only when a later method 05 reply arrives, so that order of calls matters.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using log4net;
using ServiceManager;
using SelnoRo;
using System.Management;
using System.IO.Ports;
using ServiceManager.UtilityManager;
using ServiceManager.SecurityManager;
using ServiceManager.RegistrationManager;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        #region Private Methods
        /// <summary>
        /// Every path answers the PED with an H packet: early rejections, the normal reply and the
        /// outer catch. The inner try around reply handling means that a failure while acting on
        /// the host JSON is logged, and the reply is still sent.
        /// </summary>
        private void ProcessRegistrationRequest(string hostRequest, string methodID, string dateTime, string encryptionFlag, DateTime requestTime)
        {
            string strTemp = string.Empty;
            string hosterResponse = string.Empty;
            int countTrans = 0;
            string[] strHostResArr = new string[0];

            try
            {
                // For method 2, registration is refused while any offline transaction is still
                // stored. The PED gets code 08 and no host call is made.
                if (methodID == "2" || methodID == "02")
                {
                    countTrans = clSnFDBHandler.GetTotalCountInTransSnFForOffline();
                    if (countTrans > 0)
                    {
                        string errorMessage = objCF.BuildHostResponse("08\u001C" + string.Empty, methodID,
                                    dateTime, string.Empty, "OFFLINE TRANS FOUND");
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Off-line transaction found, upload transaction from ADSDK Back - Office.");
                        Thread.Sleep(100);
                        WriteSerialData(errorMessage, ArkPacketCode.H.ToString()[0]);
                        return;
                    }

                    // This line runs only when the offline count is zero. The auto-install status
                    // file is removed before registration goes ahead.
                    objAutoInstallManager.DeleteStatusFile("DELETE");
                }
                // With encryption flag 2 the payload between STX and ETX is ciphertext. The key
                // text is "AP" plus dateTime, written twice, so dateTime "123" gives "AP123AP123".
                // Here dateTime is used untrimmed, while the response path trims it.
                if (encryptionFlag == "2")
                {
                    strTemp = "AP" + dateTime;
                    strTemp = strTemp + strTemp;
                    // The text before the first STX and the text after the first ETX are kept so
                    // the frame can be rebuilt around the new payload.
                    string[] splitdataonSTX = hostRequest.Split(new string[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] splitdataonETX = hostRequest.Split(new string[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);
                    string result = GlobalVar.Between(hostRequest, "STX", "ETX");
                    string pDecryptedText = UtilsMethods.AESDecryptedText(result, strTemp, null);
                    // An empty decryption result counts as failure. The reply has code 01 and the
                    // host is never contacted.
                    if (string.IsNullOrEmpty(pDecryptedText))
                    {
                        string errorMessage = objCF.BuildHostResponse("01\u001C" + string.Empty, methodID,
                                       dateTime, string.Empty, "DECRYPTION FAILED");

                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Request decryption failed,send response to PED.");
                        Thread.Sleep(100);
                        WriteSerialData(errorMessage, ArkPacketCode.H.ToString()[0]);
                        return;
                    }
                    // The ciphertext is swapped for plaintext inside the same frame, so
                    // "hdrSTXcipherETXtail" becomes "hdrSTXplainETXtail".
                    hostRequest = splitdataonSTX[0] + "STX" + pDecryptedText + "ETX" + splitdataonETX[1];
                }

                if (methodID == "02" || methodID == "2")
                {
                    // For method 2 the payload is treated as hex-encoded JSON. It is decoded,
                    // fields 91.2.5 and 91.1.9 are filled in, and it is re-encoded into the same
                    // frame. Only a field whose value is exactly an empty string is replaced; a
                    // field that already has a value is left as sent.
                    string[] splitdataonSTX = hostRequest.Split(new string[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] splitdataonETX = hostRequest.Split(new string[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);
                    string result = GlobalVar.Between(hostRequest, "STX", "ETX");
                    result = UtilsMethods.HexToString(result);

                    // The configured POS ID is used only when registration is POS-driven, the ID
                    // is non-empty and the SDK is already registered. In every other case the
                    // machine name is used.
                    if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven
                          && !string.IsNullOrEmpty(AESDK_CONFIG.POSID) && AESDK_CONFIG.IS_REGISTERED)
                    {
                        result = result.Replace("\"91.2.5\":\"\"", "\"91.2.5\":\"" + AESDK_CONFIG.POSID+"\"");
                    }
                    else
                    {
                        result = result.Replace("\"91.2.5\":\"\"", "\"91.2.5\":\"" + HardwareInfo.GetMachineName().ToString() + "\"");
                    }

                    result = result.Replace("\"91.1.9\":\"\"", "\"91.1.9\":\"" + GlobalVar.GetAESDKVersion() + "\"");

                    hostRequest = splitdataonSTX[0] + "STX" + UtilsMethods.StringToHex(result) + "ETX" + splitdataonETX[1];
                }

                hosterResponse = HostCommunicationManager.ProcessRequest(hostRequest, requestTime, AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000, 1, methodID);
                strHostResArr = hosterResponse.Split('\u001C');

                hosterResponse = strHostResArr.Length > 1 ? strHostResArr[1] : string.Empty;

                // A method 04 reply is only stored here. It is applied later, when a method 05
                // reply comes in.
                if (methodID == "04")
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Config setting stored in global variable.");
                    GlobalVar.gstrConfigRequest = hosterResponse;
                }

                try
                {
                    JSONPARAMS objJSONHosterResponse = new JSONPARAMS();
                    objJSONHosterResponse = objServMngr.ParseJsonResponse(hosterResponse);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received Host Response code : " + objJSONHosterResponse.RESPONSE_CODE + " And Response Text : " + objJSONHosterResponse.RESPONSE_TEXT);
                    // A successful registration needs code "000" and a non-blank body. Terminal
                    // details come from the request, with its placeholders already filled. The TID
                    // setup table is cleared before the new details are stored, and the reply is
                    // also kept as the pending config.
                    if ((methodID == "02" || methodID == "2") && !string.IsNullOrEmpty(hosterResponse.Trim()) && objJSONHosterResponse.RESPONSE_CODE == "000")
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Store Terminal details into ADSDK DB.");
                        JSONPARAMS objJSON = objServMngr.ParseJsonResponse(hostRequest);
                        objRegHandler.ClearTidSetupTable(GlobalVar.gintClientNo);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Current S/W version in Registration Request=>" + objJSON.CURRENTAPPLICATIONVERSION);
                        objRegHandler.StoreTerminalDetails(hosterResponse, objJSON.SERIAL_NUMBER.ToString(), objJSON.OSVERSION, objJSON.MACADDRESS, objJSON.CURRENTAPPLICATIONVERSION, GlobalVar.gintClientNo);
                        GlobalVar.gstrConfigRequest = hosterResponse;
                    }
                    else if (methodID == "05" && objJSONHosterResponse.RESPONSE_CODE == "006" && objJSONHosterResponse.RESPONSE_TEXT.ToUpper().Contains("SCP DOWNLOAD FAILED")
                        && GlobalVar.strPEDUpgradingStatus == "Start")
                    {
                        // This branch runs for a method 05 reply with code 006 and "SCP DOWNLOAD
                        // FAILED" in its text while an upgrade is marked "Start". It kills the
                        // download processes, clears the upgrade status and waits five seconds
                        // before it touches the backup folder.
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Download Failed");
                        string agentFolderPath;
                        string strSubPath;
                        objCF.FindAndKillProcess("WinSCP");
                        objCF.FindAndKillProcess("DDL");

                        GlobalVar.strPEDUpgradingStatus = string.Empty;

                        Thread.Sleep(5000);

                        agentFolderPath = AppDomain.CurrentDomain.BaseDirectory.ToString();
                        strSubPath = agentFolderPath + "LocalBackup\\";
                        // If LocalBackup does not exist, GetFiles throws; the inner catch logs it
                        // and clears the upgrade status. The ".TAR" match ignores case and checks
                        // the whole path, so any path containing ".tar" is deleted.
                        string[] fileEntries = Directory.GetFiles(strSubPath);
                        foreach (string fileName in fileEntries)
                        {
                            if (fileName.ToUpper().Contains(".TAR"))
                            {
                                File.Delete(fileName);
                            }
                        }
                    }
                    else if (methodID == "05" && !string.IsNullOrEmpty(GlobalVar.gstrConfigRequest) && objJSONHosterResponse.RESPONSE_CODE != "006")
                    {
                        // This branch runs for method 05 with any code other than 006 when a
                        // config is pending. It applies that config once and then clears it,
                        // refreshes the global and PED values, and rereads the application's
                        // .exe.config from the base directory.
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Updating config setting.");
                        objCF.UpdateConfigSections(GlobalVar.gstrConfigRequest, GlobalVar.gintClientNo);
                        GlobalVar.gstrConfigRequest = string.Empty;
                        SetGloableValue();
                        objCF.SetPedVariable();

                        string configPath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\TelbedorEnterpriseSDK.exe.config";
                        AESDK_CONFIG.ReadValuesFromConfig(configPath);
                    }
                }
                catch (Exception excep)
                {
                    LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[ProcessRegistrationRequest] Exception : " + excep.Message);
                    GlobalVar.strPEDUpgradingStatus = string.Empty;
                }

                // The reply is re-encrypted only for encryption flag 2 with host code "00", using
                // the same key rule but with a trimmed dateTime. Every branch builds the same
                // field list. For example, method "02", code "00" and flag "0" give
                // "&TxnType=02&ResponseCode=00&DateTime=...&EncFlag=0&TxnDetails={body}&AdditionalInfo=HTTPStatusCode~".
                if (encryptionFlag == "2" && strHostResArr[0] == "00")
                {
                    strTemp = "AP" + dateTime.Trim();
                    strTemp = strTemp + strTemp;
                    string[] splitdataonSTX = hosterResponse.Split(new string[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] splitdataonETX = hosterResponse.Split(new string[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);
                    string result = GlobalVar.Between(hosterResponse, "STX", "ETX");
                    hosterResponse = UtilsMethods.AESEncryptedText(result, strTemp, null);
                    hosterResponse = splitdataonSTX[0] + "STX" + hosterResponse + "ETX" + splitdataonETX[1];
                    hosterResponse = "&TxnType=" + methodID + "&ResponseCode=" + strHostResArr[0].Trim() +
                                    "&DateTime=" + dateTime + "&EncFlag=" + encryptionFlag + "&TxnDetails=" + hosterResponse + "&AdditionalInfo=HTTPStatusCode~";
                }
                else if (strHostResArr[0] == "00")
                {
                    hosterResponse = "&TxnType=" + methodID + "&ResponseCode=" + strHostResArr[0].Trim() +
                                    "&DateTime=" + dateTime + "&EncFlag=" + encryptionFlag + "&TxnDetails=" + strHostResArr[1] + "&AdditionalInfo=HTTPStatusCode~";
                }
                else
                {
                    // For a code other than "00", the host body (element 1) is sent both as
                    // TxnDetails and after "HTTPStatusCode~" in AdditionalInfo.
                    hosterResponse = "&TxnType=" + methodID + "&ResponseCode=" + strHostResArr[0].Trim() +
                                   "&DateTime=" + dateTime + "&EncFlag=" + encryptionFlag + "&TxnDetails=" + hosterResponse + "&AdditionalInfo=HTTPStatusCode~" + strHostResArr[1];
                }
                    
                WriteSerialData(hosterResponse, ArkPacketCode.H.ToString()[0]);
            }
            catch (Exception ex)
            {
                // This catch covers any failure outside the inner try, including the host call
                // itself. The PED gets code 04 with "INTERNAL ADSDK EXCEPTION".
                LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[ProcessRegistrationRequest] Exception : " + ex.Message);
                string errorMessage = objCF.BuildHostResponse("04\u001C" + string.Empty, methodID,
                                    dateTime, string.Empty, "INTERNAL ADSDK EXCEPTION");

                WriteSerialData(errorMessage, ArkPacketCode.H.ToString()[0]);
            }
        }

        /// <summary>
        /// The buffer can hold several frames, split on &lt;&lt;STX&gt;&gt;. Only frames that also
        /// contain &lt;&lt;ETX&gt;&gt; are used. ACK frames go to ProcessACK(0). [P] frames get
        /// their &lt;&lt;STX&gt;&gt; back and go to ProcessPOSResponse. The last [A] frame becomes
        /// the request, and the untouched buffer is kept in strTempRequest for logging.
        /// </summary>
        private void ProcessConfigureRequest(string strRequest)
        {
            string[] clientRequest = strRequest.Split(new string[] { "<<STX>>" }, StringSplitOptions.RemoveEmptyEntries);
            string strTempRequest = strRequest;
            strRequest = string.Empty;
            char responseCode = ' ';
            CCTREQUESTDATA beltetraRequestData;

            foreach (var request in clientRequest)
            {
                if (request.Contains("<<ACK>>") && request.Contains(("<<ETX>>")))
                {
                    ProcessACK(0);
                }
                else if (request.Contains("[A]") && request.Contains(("<<ETX>>")))
                {
                    strRequest = request;
                }
                else if (request.Contains("[P]") && request.Contains(("<<ETX>>")))
                {
                    var pOSResponse = "<<STX>>" + request;
                    ProcessPOSResponse(pOSResponse);
                }
            }

            Thread.Sleep(50);

            // If there is no [A] frame, strRequest stays empty. An empty TXNDETAILS after parsing
            // is answered with <<NAK>> in an N packet, and nothing is dispatched.
            beltetraRequestData = this.objServMngr.ParseBELTETRARequest(strRequest, 1);

            if (string.IsNullOrEmpty(beltetraRequestData.TXNDETAILS))
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Invalid request received : " + strTempRequest);
                WriteSerialData("<<NAK>>", ArkPacketCode.N.ToString()[0]);
                return;
            }

            // A type outside 01 to 09 matches no case, and the PED gets no reply.
            switch (beltetraRequestData.TXNTYPE)
            {
                case "01": //Config Params Update

                    string strResponse = string.Empty;
                    string strEncryText2 = string.Empty;

                    // The update flag stays raised for the whole exchange. The finally block
                    // lowers it, including after the early return on a decryption failure.
                    GlobalVar.BELTETRAUpdateInProcess = true;
                    try
                    {
                        // <<ACK>> goes out before the host call. The real answer follows later as
                        // an A packet.
                        WriteSerialData("<<ACK>>", ' ');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Config parameter update request received.");
                        string[] splitHostResponse;
                        if (beltetraRequestData.ENCFLAG == "2" 
                            || beltetraRequestData.ENCFLAG == "02")
                        {
                            // Here both "2" and "02" count as encrypted, while registration
                            // accepts only "2". The key rule is the same, with the date-time
                            // trimmed, so "123" gives "AP123AP123".
                            strEncryText2 = "AP" + beltetraRequestData.DATETIME.Trim();
                            strEncryText2 = strEncryText2 + strEncryText2;

                            string[] splitdataonSTX = beltetraRequestData.TXNDETAILS.Split(new string[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                            string[] splitdataonETX = beltetraRequestData.TXNDETAILS.Split(new string[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);

                            strRequest = GlobalVar.Between(beltetraRequestData.TXNDETAILS, "STX", "ETX");

                            string pDecryptedText = UtilsMethods.AESDecryptedText(strRequest, strEncryText2, null);
                            if (string.IsNullOrEmpty(pDecryptedText))
                            {
                                // A decryption failure here is answered with code 05 in an A
                                // packet. Registration uses code 01 for the same failure.
                                string errorMessage = "&TxnType=" + beltetraRequestData.TXNTYPE + "&ResponseCode=05&DateTime=" + beltetraRequestData.DATETIME +
                                                      "&EncFlag=" + beltetraRequestData.ENCFLAG + "&TxnDetails=DECRYPTION FAILED&AdditionalInfo=";

                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Request decryption failed,send response to PED.");
                                WriteSerialData(errorMessage, ArkPacketCode.A.ToString()[0]);
                                return;
                            }
                            // The plaintext is hex-encoded before it goes back into the frame, so
                            // the host always receives a hex payload. When the request is not
                            // encrypted, the [A] frame is forwarded unchanged.
                            strRequest = splitdataonSTX[0] + "STX" + UtilsMethods.StringToHex(pDecryptedText) + "ETX" + splitdataonETX[1];

                            if (AESDK_CONFIG.LOG_DEBUG_MODE)
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Request After Decryption:" + strRequest);
                            }
                        }

                        // The host exchange uses method id "01" and the same registration timeout
                        // in milliseconds.
                        strResponse = HostCommunicationManager.ProcessRequest(strRequest,
                                        DateTime.Now, AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000, 
                                        1, "01");

                        splitHostResponse = strResponse.Split('\u001C');
                        strResponse = splitHostResponse.Length > 1 ? splitHostResponse[1] : string.Empty;

                        // The body is stored as the pending config whatever the host code. It is
                        // only applied when a later method 05 reply arrives in
                        // ProcessRegistrationRequest.
                        GlobalVar.gstrConfigRequest = strResponse;
                        if ((beltetraRequestData.ENCFLAG == "2" 
                            || beltetraRequestData.ENCFLAG == "02") 
                            && splitHostResponse[0] == "00")
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Encrypt Response for PED.");
                            strEncryText2 = "AP" + beltetraRequestData.DATETIME.Trim();
                            strEncryText2 = strEncryText2 + strEncryText2;

                            string[] splitdataonSTX = strResponse.Split(new string[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                            string[] splitdataonETX = strResponse.Split(new string[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);
                            string result = GlobalVar.Between(strResponse, "STX", "ETX");

                            result = UtilsMethods.AESEncryptedText(result, strEncryText2, null);
                            strResponse = splitdataonSTX[0] + "STX" + result + "ETX" + splitdataonETX[1];
                        }

                        // Unlike registration replies, AdditionalInfo is left empty here, and the
                        // date-time is trimmed.
                        strResponse = "&TxnType=01" +
                                      "&ResponseCode=" + splitHostResponse[0].Trim() +
                                      "&DateTime=" + beltetraRequestData.DATETIME.Trim() +
                                      "&EncFlag=" + beltetraRequestData.ENCFLAG +
                                      "&TxnDetails=" + strResponse +
                                      "&AdditionalInfo=";

                        WriteSerialData(strResponse, ArkPacketCode.A.ToString()[0]);
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the exchange is answered with code 04 and TxnDetails
                        // "ERROR".
                        strResponse = "&TxnType=01" +
                                      "&ResponseCode=04" +
                                      "&DateTime=" + beltetraRequestData.DATETIME +
                                      "&EncFlag=" + beltetraRequestData.ENCFLAG +
                                      "&TxnDetails=ERROR" +
                                      "&AdditionalInfo=";

                        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ProcessConfigureRequest] Exception : " + ex.Message);
                        WriteSerialData(strResponse, ArkPacketCode.A.ToString()[0]);
                    }
                    finally
                    {
                        GlobalVar.BELTETRAUpdateInProcess = false;
                    }

                    break;

                case "02"://Update OTA

                    string jsonReqAutoDownload = string.Empty;
                    string hosterResponseAutoDownload = string.Empty;

                    // The finally block lowers the flag as soon as this case ends, which is right
                    // after the download thread starts, not when the download finishes.
                    GlobalVar.BELTETRAUpdateInProcess = true;

                    JSONPARAMS objJSONPARAMS = new JSONPARAMS();
                    try
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Download request receive from PED : " + strRequest);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Sending ACK for Config request from PED.");
                        WriteSerialData("<<ACK>>", ' ');

                        // The [A] frame is turned into a JSON request and sent to the host under
                        // method id "07". The reply must carry host IP, user name, password, path
                        // and file name before any download starts.
                        jsonReqAutoDownload = objCF.BuildJsonRequest(strRequest, 0);

                        hosterResponseAutoDownload = HostCommunicationManager.ProcessRequest(jsonReqAutoDownload,
                                       DateTime.Now, AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000,
                                       1, "07");

                        objJSONPARAMS = objServMngr.ParseJsonResponse(hosterResponseAutoDownload);

                        if (!string.IsNullOrEmpty(objJSONPARAMS.HOST_IP) && !string.IsNullOrEmpty(objJSONPARAMS.HOST_USERNAME)
                            && !string.IsNullOrEmpty(objJSONPARAMS.HOST_PASSWORD) && !string.IsNullOrEmpty(objJSONPARAMS.HOST_PATH)
                            && !string.IsNullOrEmpty(objJSONPARAMS.FILE_NAME))
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Download details received from host, starting download process.");
                            // The download runs on a background thread, so the serial handler
                            // returns at once. The lambda captures objJSONPARAMS, which is not
                            // reassigned after parsing.
                            ThreadStart threadStart = () => ProcessBELTETRAAppDownloadRequest(objJSONPARAMS);
                            Thread beltetraDownloadThread = new Thread(threadStart);
                            beltetraDownloadThread.IsBackground = true;
                            beltetraDownloadThread.Start();
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive invalid response data from host for auto download details:" + hosterResponseAutoDownload);
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "SCP details not received, Send download failed response to PED: <<DOWNLOADFAILED>>");
                            // If any download detail is missing, status 016 "SCP DOWNLOAD FAILED"
                            // is reported for the upgrade event, and the PED receives
                            // <<DOWNLOADFAILED>>.
                            objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "SCP DOWNLOAD FAILED", objJSONPARAMS.EventType, objJSONPARAMS.OSVERSION, objJSONPARAMS.MACADDRESS, GlobalVar.ModelName, Installation_FormFactorCode.Chip5, GlobalVar.JobID, 1);
                            WriteSerialData("<<DOWNLOADFAILED>>", ' ');
                        }
                    }
                    catch (Exception e)
                    {
                        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ProcessConfigureRequest] Exception occurred while processing download request from PED :" + e.Message);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Send download failed response to PED: <<DOWNLOADFAILED>>");
                        WriteSerialData("<<DOWNLOADFAILED>>", ' ');
                    }
                    finally
                    {
                        GlobalVar.BELTETRAUpdateInProcess = false;
                    }

                    break;
                case "03": //Offline Sale
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineSale - Receive Off-line TransRequest from PED =>>" + strTempRequest);
                    // Each offline case hands the parsed request to a ClBELTETRAHelper method.
                    // That method sets responseCode by ref, and responseCode becomes the packet
                    // code of the reply; it starts as a blank.
                    string strBELTETRAResponse3 = ClBELTETRAHelper.ProcessOfflineSale(beltetraRequestData, ref responseCode);
                    WriteSerialData(strBELTETRAResponse3, responseCode);

                    break;

                case "04": //Offline Signature
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineSale - Receive Off-line signature from PED =>>" + strTempRequest);
                    string strBELTETRAResponse= ClBELTETRAHelper.ProcessOfflineSign(beltetraRequestData, ref responseCode);
                    WriteSerialData(strBELTETRAResponse, responseCode);

                    break;

                case "05": // Offline Sale with Reversal
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineSaleWithRev - Receive off-line TransRequest with Reversal from PED =>" + strTempRequest);
                    string strBELTETRAResponse1 = ClBELTETRAHelper.ProcessOfflineSaleWithRev(beltetraRequestData, ref responseCode);
                    WriteSerialData(strBELTETRAResponse1, responseCode);

                    break;

                case "06": //Offline Reversal
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineReversal - Receive only Reversal request from PED =>" + strTempRequest);
                    string strBELTETRAResponse2 = ClBELTETRAHelper.ProcessOfflineReversal(beltetraRequestData, ref responseCode);
                    WriteSerialData(strBELTETRAResponse2, responseCode);

                    break;

                case "07": //Offline Void Sale

                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineVoid - Receive Void sale request from PED =>" + strTempRequest);
                    string rsponceInJson = ClBELTETRAHelper.ProcessOfflineVoid(beltetraRequestData, ref responseCode);
                    WriteSerialData(rsponceInJson, responseCode);

                    break;

                case "08": //Offline Refund Sale
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineRefund - Receive Refund sale request from PED =>" + strTempRequest);
                    // The refund case calls ProcessOfflineSale, the same handler as case 03.
                    string rsponceInJsonFun = ClBELTETRAHelper.ProcessOfflineSale(beltetraRequestData, ref responseCode);
                    WriteSerialData(rsponceInJsonFun, responseCode);

                    break;

                case "09": //Offline CI based Sale
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo)
                                        + "ProcessOfflineCIBasedSale - Receive CI based sale request from PED =>" + strTempRequest);
                    string rsponceInJson1 = ClBELTETRAHelper.ProcessOfflineCIBasedSale(beltetraRequestData, ref responseCode);
                    WriteSerialData(rsponceInJson1, responseCode);

                    break;
            }
        }
        #endregion
    }
}
