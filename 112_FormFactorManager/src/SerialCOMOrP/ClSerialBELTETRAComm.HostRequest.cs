/*
 * Takes framed text messages read from a serial-attached device, relays them to a host and writes
 * the framed replies back to the same port. ProcesssHostRequest splits a read into frames on
 * "<<STX>>" markers. It hands [A] and [P] frames to background threads and keeps the [H] frame as
 * the host request, which it ACKs or NAKs. It then copies selected fields into GlobalVar and
 * routes the request by TXNTYPE, either to a host call bounded by a join timeout or to a
 * background registration thread. ProcessFirstHeartBeat compares the device's terminal ID and
 * serial number with the stored config and calls ReregisterBELTETRA when needed, which queries the
 * host, stores terminal details and can reload configuration. Every outgoing message goes through
 * WriteSerialData, and results reach the caller through DoCallback messages and shared GlobalVar
 * fields.
 */
#region Using Directives
using ServiceManager.UtilityManager;
using System;
using System.IO;
using System.Threading;
using SelnoRo;
#endregion

namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        #region Private Method

        /// <summary>
        /// ReregisterBELTETRA
        /// </summary>
        /// <param name="request"></param>
        /// <param name="jsonRequestParams"></param>
        /// <param name="isUpdateConfig"></param>
        /// <returns>bool</returns>
        private Boolean ReregisterBELTETRA(string request, JSONPARAMS jsonRequestParams, Boolean isUpdateConfig)
        {
            ClRegistrationHandler registrationHandler = new ClRegistrationHandler();
            DateTime requestReceivedTime = DateTime.Now;
            String[] responseArray = new String[0];
            try
            {
                // Re-registration is refused while offline store-and-forward records for other
                // devices remain, so the count later passed to InsertTerminalDetails is never
                // above zero.
                int totalUnSMessagesForOthers = clSnFDBHandler.GetTotalCountInTransSnFForOffline();
                if (totalUnSMessagesForOthers > 0)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Off-line records found for other devices, please upload this first.");
                    Thread.Sleep(100);
                    return false;
                }
                String hostRequest = objRegHandler.BuildGetLiveTemplateRequest(request);
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Host Request for BELTETRA Re-Registration : " + hostRequest);
                // The configured timeout is in seconds and is converted here, so a
                // REGISTRATION_TIME_OUT of 30 gives 30000 ms. The call uses client number 1 and
                // code "04", the same code the request log names getLiveTemplateParameters.
                String response = HostCommunicationManager.ProcessRequest(hostRequest, requestReceivedTime, AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000, 1, "04");
                // The reply is split on the FS character U+001C: field 0 carries the status and
                // field 1 the JSON body. A reply with no separator has no index 1, so the parse
                // below throws and the catch returns false.
                responseArray = response.Split('\u001C');
                if (!responseArray[0].Contains("00"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Error in host communication, please try again later.");
                    return false;
                }
                JSONPARAMS jsonResponseParams = objServMngr.ParseJsonResponse(responseArray[1].ToString());
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Response Code=>" + jsonResponseParams.RESPONSE_CODE + " ,Response Text=>" + jsonResponseParams.RESPONSE_TEXT);

                // A non-numeric RESPONSE_CODE makes Convert.ToInt32 throw, which also ends in the
                // catch and returns false.
                if (Convert.ToInt32(jsonResponseParams.RESPONSE_CODE) != 0)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Decline By Telbedor Host, Please Contact Telbedor Support.");
                    return false;
                }

                // Terminal details are taken from the device's own request parameters, not from
                // the host reply. Only the host's success code gates this insert.
                Boolean isUpdated = registrationHandler.InsertTerminalDetails(jsonRequestParams.TERMINAL_ID, jsonRequestParams.SERIAL_NUMBER,
                    jsonRequestParams.STORE_ID, jsonRequestParams.MERCHANT_ID, jsonRequestParams.CURRENTAPPLICATIONVERSION,
                    jsonRequestParams.MACADDRESS, jsonRequestParams.OSVERSION, totalUnSMessagesForOthers);
                if (!isUpdated)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Failed to update db, Terminal not registered with ADSDK.");
                    return false;
                }
                // ProcessFirstHeartBeat passes true only when the device's terminal ID or serial
                // number differs from the stored config. This branch then writes the new IDs and
                // the host-supplied primary and secondary URLs, re-reads the config file, and
                // refreshes the logging context. It also zeroes the failover counter and reloads
                // the host URL list.
                if (isUpdateConfig)
                {
                    GlobalVar.UpdateConfigSections(jsonRequestParams.TERMINAL_ID, jsonRequestParams.STORE_ID,
                        jsonRequestParams.MERCHANT_ID, jsonRequestParams.SERIAL_NUMBER, jsonResponseParams.GALDENO_PRIMARY_URL, jsonResponseParams.GALDENO_SECONDARY_URL);
                    AESDK_CONFIG.BELTETRA_TERMINAL_ID = jsonRequestParams.TERMINAL_ID;
                    AESDK_CONFIG.BELTETRA_SERIAL_NUMBER = jsonRequestParams.SERIAL_NUMBER;
                    // The config path is the application base directory joined with a fixed
                    // executable config file name.
                    String strConfigFilePath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\TelbedorEnterpriseSDK.exe.config";
                    AESDK_CONFIG.ReadValuesFromConfig(strConfigFilePath);
                    GlobalVar.SetGrayLogDetails(AESDK_CONFIG.BELTETRA_TERMINAL_ID);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Resetting failover values.");
                    HostCommunicationManager.failoverCounter = 0;
                    HostCommunicationManager.LoadUrls();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged with its message only and reported as false, which callers
                // treat the same as a host decline.
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[ReregisterBELTETRA] Exception : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Method to Process First Heartbeat
        /// </summary>
        /// <param name="firstHeartbeatRequest"></param>
        /// <returns>void</returns>
        private void ProcessFirstHeartBeat(string firstHeartbeatRequest)
        {
            // This local service manager parses the JSON body, while the objServMngr field parses
            // the framed device request.
            ServiceManager.ClServiceManager serviceManager = new ServiceManager.ClServiceManager();
            JSONPARAMS objHeartBeatParams = new JSONPARAMS();
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "Re-registration request received from BELTETRA : " + firstHeartbeatRequest);
                CCTREQUESTDATA objData = objServMngr.ParseBELTETRARequest(firstHeartbeatRequest, GlobalVar.gintClientNo);
                // An empty TXNDETAILS means the request could not be parsed into usable details. A
                // NAK is sent after a 100 ms pause and no callback is raised, though the finally
                // block still runs.
                if (String.IsNullOrEmpty(objData.TXNDETAILS))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received incomplete/invalid request from BELTETRA, sending NAK.");
                    Thread.Sleep(100);
                    WriteSerialData("<<NAK>>", 'N');
                    return;
                }
                // The details are wrapped in STX and ETX markers before JSON parsing;
                // ProcessADERequestKeyExchange passes its text without this wrapping.
                objHeartBeatParams = serviceManager.ParseJsonResponse("STX" + objData.TXNDETAILS + "ETX");
                // The status file is deleted on every heartbeat that parses, before any ID
                // comparison.
                objAutoInstallManager.DeleteStatusFile("DELETE");
                // There are three outcomes. If the IDs match the config and the TID is in the
                // database, only the config is refreshed. If the IDs match but the TID is missing,
                // the terminal is re-registered without a config update. If either ID differs, it
                // is re-registered with a full config update.
                if (AESDK_CONFIG.BELTETRA_TERMINAL_ID == objHeartBeatParams.TERMINAL_ID && AESDK_CONFIG.BELTETRA_SERIAL_NUMBER == objHeartBeatParams.SERIAL_NUMBER)
                {
                    Boolean isExists = dbHandler.IsBeltetraTIDExists(objHeartBeatParams.TERMINAL_ID, 1);
                    if (!isExists)
                    {
                        Boolean IsReregistered = ReregisterBELTETRA(objData.TXNDETAILS, objHeartBeatParams, false);
                        if (IsReregistered)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Terminal registered with ADSDK.");
                            DoCallback(ServiceMessage.AD_BELTETRA_DEVICE_FOUND_OR_OTHER_REGISTERED);
                            if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9") GlobalVar.CCTMACAddress = objHeartBeatParams.MACADDRESS;
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Terminal not registered with ADSDK.");
                            DoCallback(ServiceMessage.AD_BELTETRA_DEVICE_NOT_FOUND);
                        }
                        return;
                    }
                    else
                    {
                        DoCallback(ServiceMessage.AD_BELTETRA_DEVICE_FOUND_OR_OTHER_REGISTERED);
                        // No host call is made on this path, so empty strings are passed where the
                        // host URLs would go.
                        GlobalVar.UpdateConfigSections(objHeartBeatParams.TERMINAL_ID, objHeartBeatParams.STORE_ID,
                       objHeartBeatParams.MERCHANT_ID, objHeartBeatParams.SERIAL_NUMBER, String.Empty, String.Empty);
                        AESDK_CONFIG.BELTETRA_TERMINAL_ID = objHeartBeatParams.TERMINAL_ID;
                        AESDK_CONFIG.BELTETRA_SERIAL_NUMBER = objHeartBeatParams.SERIAL_NUMBER;
                        if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9") GlobalVar.CCTMACAddress = objHeartBeatParams.MACADDRESS;
                        return;
                    }
                }
                // This point is reached only when the heartbeat's terminal ID or serial number
                // differs from the stored config.
                Boolean isReregistered = ReregisterBELTETRA(objData.TXNDETAILS, objHeartBeatParams, true);
                if (isReregistered)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Terminal not registered with ADSDK.");
                    DoCallback(ServiceMessage.AD_BELTETRA_DEVICE_FOUND_OR_OTHER_REGISTERED);
                    if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9") GlobalVar.CCTMACAddress = objHeartBeatParams.MACADDRESS;
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Terminal not registered with ADSDK.");
                    DoCallback(ServiceMessage.AD_BELTETRA_DEVICE_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported to the caller as device not found.
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[ProcessFirstHeartBeat] Exception : " + ex.Message);
                DoCallback(ServiceMessage.AD_BELTETRA_DEVICE_NOT_FOUND);
            }
            finally
            {
                // These flags are reset on every exit path, including the NAK early return and the
                // exception path.
                GlobalVar.gstrLastRequest = "HEARTBEAT";
                GlobalVar.gstrIsRegistrationInProgress = String.Empty;
            }
        }

        /// <summary>
        /// Method to process Host Message
        /// </summary>
        /// <param name="strHostRequest"></param>
        /// <returns>void</returns>
        private void ProcesssHostRequest(string strHostRequest)
        {
            try
            {
                DateTime requestReceivedTime = DateTime.Now;
                string strRequest = strHostRequest;
                String strPOSResponse = String.Empty;
                String strProcessResponseToBELTETRA = String.Empty;
                //Logging parameters
                if (strHostRequest.ToUpper().Contains("TXNTYPE=01"))
                {
                    // The full authorization request text is logged only in debug mode. Every
                    // other recognised type below is logged in full.
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Receive host request from PED => " + (AESDK_CONFIG.LOG_DEBUG_MODE ? strHostRequest : String.Empty));
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=02"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive registerFormfactor request from PED " + strHostRequest);
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=03"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive getDummyTemplateParameters request from PED " + strHostRequest);
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=04"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive getLiveTemplateParameters request from PED " + strHostRequest);
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=05"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive confirmUpgradeEventStatus request from PED " + strHostRequest);
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=06"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive key exchange request from PED " + strHostRequest);
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=07"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive getAutoDownloadDetails request from PED " + strHostRequest);
                }
                else if (strHostRequest.ToUpper().Contains("TXNTYPE=15"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Receive deRegisterDevice request from PED " + strHostRequest);
                }

                // For example, "<<STX>><<ACK>><<ETX>><<STX>>[H]&TxnType=01...<<ETX>>" yields
                // "<<ACK>><<ETX>>" and "[H]&TxnType=01...<<ETX>>". The markers are stripped, and a
                // frame without "<<ETX>>" matches no branch and is dropped.
                String[] arrHostRequest = strHostRequest.Split(new string[] { "<<STX>>" }, StringSplitOptions.RemoveEmptyEntries);
                strHostRequest = String.Empty;

                // Frames are handled in arrival order. The ACK test comes first, so a frame
                // containing both <<ACK>> and [H] counts as an ACK. If several [H] frames arrive,
                // the last one is kept.
                foreach (string str in arrHostRequest)
                {
                    if (str.Contains("<<ACK>>") && str.Contains("<<ETX>>"))
                    {
                        ProcessACK(0);
                    }
                    else if (str.Contains("[H]") && str.Contains("<<ETX>>"))
                    {
                        // strHostRequest is cleared before the loop and set only by an [H] frame,
                        // so the empty check below catches a read that carries no host request.
                        strHostRequest = "<<STX>>" + str;
                    }
                    else if (str.Contains("[A]") && str.Contains("<<ETX>>"))
                    {
                        string strConfigRequest = "<<STX>>" + str;
                        // Configure requests run on background threads so this read path is not
                        // blocked, and IsBackground keeps them from holding the process open at
                        // exit.
                        ThreadStart threadConfigure = new ThreadStart(() => ProcessConfigureRequest(strConfigRequest));
                        Thread threadConfigureRequest = new Thread(threadConfigure)
                        {
                            IsBackground = true
                        };
                        threadConfigureRequest.Start();
                    }
                    else if (str.Contains("[P]") && str.Contains("<<ETX>>"))
                    {
                        // The STX marker removed by the split is put back before the POS response
                        // is handed to its own background thread.
                        strPOSResponse = "<<STX>>" + str;
                        ThreadStart threadPOSResponse = new ThreadStart(() => ProcessPOSResponse(strPOSResponse));
                        Thread threadProcessPOSResponse = new Thread(threadPOSResponse)
                        {
                            IsBackground = true
                        };
                        threadProcessPOSResponse.Start();

                    }
                }
                // A NAK is sent when no [H] frame was found, even if [A] or [P] threads were
                // already started from the same read.
                if (String.IsNullOrEmpty(strHostRequest))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[ProcesssHostRequest] Invalid request received : " + strRequest);
                    Thread.Sleep(100);
                    WriteSerialData("<<NAK>>", 'N');
                    return;
                }
                // The full [H] frame is stored as the last request; ProcessFirstHeartBeat sets
                // this to "HEARTBEAT" instead.
                GlobalVar.gstrLastRequest = strHostRequest;

                Thread.Sleep(100);
                // The device gets its ACK before the request is parsed or sent to the host, so a
                // later failure produces no second NAK.
                WriteSerialData("<<ACK>>", 'C');

                //Process host request, seperate based on type of host request
                CCTREQUESTDATA objHostRequestData = objServMngr.ParseBELTETRARequest(strHostRequest, GlobalVar.gintClientNo);

                if (!string.IsNullOrEmpty(objHostRequestData.SMDATA))
                {
                    GlobalVar.gstrSMTransRequestedAmount = string.Empty;
                    GlobalVar.gstrSMTransSequenceNum = string.Empty;
                    GlobalVar.gstrSMTransLastFourDigit = string.Empty;
                    GlobalVar.gstrSMTransType = string.Empty;
                    string str = objHostRequestData.SMDATA;
                    // SMDATA is an FS-separated list of "tag~value" items. For example,
                    // "4.11~1000" then FS then "4.2~000123" sets the requested amount to "1000"
                    // and the sequence number to "000123".
                    string[] sArray = str.Split('\u001C');
                    foreach (string s in sArray)
                    {
                        // A matched tag with no "~" leaves x1 with one element, so x1[1] throws.
                        // The outer catch logs it after the ACK has already gone out, and no host
                        // reply is written.
                        string[] x1 = s.Trim().Split('~');
                        if (x1[0].Trim() == "4.11")
                        {
                            GlobalVar.gstrSMTransRequestedAmount = x1[1].Trim();
                        }
                        else if (x1[0].Trim() == "4.2")
                        {
                            GlobalVar.gstrSMTransSequenceNum = x1[1].Trim();
                        }
                        else if (x1[0].Trim() == "4.4")
                        {
                            GlobalVar.gstrSMTransLastFourDigit = x1[1].Trim();
                        }
                        else if (x1[0].Trim() == "4.1")
                        {
                            GlobalVar.gstrSMTransType = x1[1].Trim();
                        }
                        else if (x1[0].Trim() == "72.1")
                        {
                            GlobalVar.gstrSMCardType = x1[1].Trim();
                        }
                    }
                }
                else
                {
                    GlobalVar.gstrSMTransRequestedAmount = string.Empty;
                    GlobalVar.gstrSMTransSequenceNum = string.Empty;
                    GlobalVar.gstrSMTransLastFourDigit = string.Empty;
                    GlobalVar.gstrSMTransType = string.Empty;
                    GlobalVar.gstrSMCardType = string.Empty;
                }

                if (objHostRequestData != null)
                {
                    // The host call runs on its own thread, joined for AUTH_TIME_OUT plus 2
                    // seconds. A 60-second setting gives ProcessRequest 60000 ms and waits up to
                    // 62 s. On timeout, strRawResponse is still empty when it is checked below.
                    if (objHostRequestData.TXNTYPE == "01")//Auth
                    {
                        String strRawResponse = string.Empty;
                        ThreadStart processHostRequest = new ThreadStart(() =>
                        {
                            strRawResponse = HostCommunicationManager.ProcessRequest(objHostRequestData.TXNDETAILS, requestReceivedTime, AESDK_CONFIG.AUTH_TIME_OUT * 1000, GlobalVar.gintClientNo, "01");
                        }
                        );
                        Thread threadProcessHostRequest = new Thread(processHostRequest);
                        threadProcessHostRequest.Start();
                        if (!(threadProcessHostRequest.Join(TimeSpan.FromSeconds(AESDK_CONFIG.AUTH_TIME_OUT + 2))))
                        {
                            threadProcessHostRequest.Abort();
                            LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Process host request - Transaction timed out");
                        }
                        if (String.IsNullOrEmpty(strRawResponse))
                        {
                            //If host/middleware is not communicating with PED, then communicate with both POS and PED as unSuccessful
                            String responseToPOS = "02\u001C";
                            strProcessResponseToBELTETRA = objCF.BuildHostResponse(responseToPOS, "01", String.Empty, String.Empty, String.Empty);
                        }
                        else
                        {
                            strProcessResponseToBELTETRA = objCF.BuildHostResponse(strRawResponse, "01", String.Empty, String.Empty, String.Empty);
                        }
                        // Host replies are framed with type 'H', and WriteSerialData encrypts only
                        // 'P' messages, so this reply goes out unencrypted.
                        WriteSerialData(strProcessResponseToBELTETRA, 'H');
                    }
                    else if (objHostRequestData.TXNTYPE == "06")
                    {
                        // When GetStatusInfo.dat exists, a background thread inspects the key
                        // exchange details and may delete that file. That thread runs at the same
                        // time as the host key exchange below.
                        if (objHostRequestData.TXNDETAILS != null)
                        {
                            try
                            {
                                string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                                if (File.Exists(strFilePath))
                                {
                                    ThreadStart getPackageInfo = new ThreadStart(() => ProcessADERequestKeyExchange(objHostRequestData.TXNDETAILS));
                                    Thread _ThreadPackageInfo = new Thread(getPackageInfo);
                                    _ThreadPackageInfo.IsBackground = true;
                                    _ThreadPackageInfo.Start();
                                }
                                else
                                {
                                    LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "ADE file not present at Path");
                                }
                            }
                            catch (Exception exc)
                            {
                                LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[ProcesssHostRequest] error executing ADE thread : " + exc.Message);
                            }
                        }
                        String strRawResponse = string.Empty;
                        ThreadStart processHostRequest = new ThreadStart(() =>
                        {
                            // Unlike the authorization path, the key exchange receives the whole
                            // parsed request object rather than just TXNDETAILS.
                            strRawResponse = HostCommunicationManager.ProcessPedKeyExchange(objHostRequestData, requestReceivedTime, AESDK_CONFIG.AUTH_TIME_OUT * 1000, GlobalVar.gintClientNo);
                        }
                       );
                        Thread threadProcessHostRequest = new Thread(processHostRequest);
                        threadProcessHostRequest.Start();
                        if (!(threadProcessHostRequest.Join(TimeSpan.FromSeconds(AESDK_CONFIG.AUTH_TIME_OUT + 2))))
                        {
                            threadProcessHostRequest.Abort();
                            LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Process host request - Key exchange timed out");
                        }
                        if (String.IsNullOrEmpty(strRawResponse))
                        {
                            //If host/middleware is not communicating with PED, then communicate with both POS and PED as unSuccessful
                            String responseToPOS = "02\u001C";
                            strProcessResponseToBELTETRA = objCF.BuildHostResponse(responseToPOS, "06", String.Empty, String.Empty, String.Empty);
                        }
                        else
                        {
                            strProcessResponseToBELTETRA = objCF.BuildHostResponse(strRawResponse, "06", String.Empty, String.Empty, String.Empty);
                        }
                        WriteSerialData(strProcessResponseToBELTETRA, 'H');
                    }
                    else if (objHostRequestData.TXNTYPE == "15")
                    {
                        string strRawResponse = HostCommunicationManager.ProcessRequest(objHostRequestData.TXNDETAILS, requestReceivedTime, AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000, GlobalVar.gintClientNo, "15");
                        strProcessResponseToBELTETRA = objCF.BuildHostResponse(strRawResponse, "15", String.Empty, String.Empty, String.Empty);
                        WriteSerialData(strProcessResponseToBELTETRA, 'H');
                    }
                    else
                    {
                        // Every other transaction type lands here. The status check is given the
                        // full [H] frame and reports a partial install through the ref flag.
                        // Registration then runs on a background thread, and no reply is written
                        // from this method.
                        Boolean blnIsAnyBeltetraDevicePartialInstall = false;
                        objAutoInstallManager.GetStatusDetails(strHostRequest, AESDK_CONFIG.BELTETRA_SERIAL_NUMBER, AESDK_CONFIG.STEP3_OS_NAME, ref blnIsAnyBeltetraDevicePartialInstall);
                        if (blnIsAnyBeltetraDevicePartialInstall)
                        {
                            DoCallback(ServiceMessage.AD_BELTETRA_PARTIAL_INSTALL);
                        }
                        ThreadStart processHostRequest = new ThreadStart(() => ProcessRegistrationRequest(objHostRequestData.TXNDETAILS, objHostRequestData.TXNTYPE, objHostRequestData.DATETIME, objHostRequestData.ENCFLAG, requestReceivedTime));
                        Thread threadProcessHostRequest = new Thread(processHostRequest);
                        threadProcessHostRequest.IsBackground = true;
                        threadProcessHostRequest.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures after the ACK are only logged; no NAK or error reply is sent to the
                // device from here.
                LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[ProcesssHostRequest] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Method to Process BELTETRA Commands
        /// </summary>
        /// <returns>void</returns>
        private void ProcessBELTETRACommands() //Sending bypass since BELTETRA is expecting bypacss request sometimes.
        {

            // "hh" is the 12-hour hour with no AM/PM marker, so 2 AM and 2 PM both format as "02".
            string strDate = System.DateTime.Now.ToString("MMddyyyyhhmmss");
            // EncFlag=00 keeps this 'P' message out of the encryption branch in WriteSerialData.
            String bypassRequestToBELTETRA = "<<STX>>[P]&DateTime=" + strDate + "&EncFlag=00&TxnDetails=<ByPassScreenRequest>&POSID=01&APPID=04&CCTID=06&ByPassReason=Cancel Transaction&ClerkID=111&ThreadID=0</ByPassScreenRequest>&AdditionalInfo=&JParam={}&ISOParam=&ThreadID=0<<ETX>>";
            LogWriter.Info(GlobalVar.gThreadNo(1) + "Sending Bypass request to BELTETRA :" + bypassRequestToBELTETRA);
            WriteSerialData(bypassRequestToBELTETRA, 'P');
            // gstrIsResponseSend stays "NO" while the bypass acknowledgement is awaited and
            // becomes "YES" afterwards.
            GlobalVar.gstrIsResponseSend = "NO";
            gstrIsProcessBELTETRACommands = "YES";
            // The loop polls up to 100 times at 50 ms, about 5 seconds in all, and stops early
            // once gstrByPassACK is "YES". The flag is not cleared here, so a "YES" left from
            // before ends the wait at once.
            for (int i = 1; i <= 100; i++)
            {
                if (GlobalVar.gstrByPassACK == "YES")
                {
                    break;
                }
                Thread.Sleep(50);
            }
            // This is set whether or not the acknowledgement arrived within the polling window.
            GlobalVar.gstrIsResponseSend = "YES";

        }
        /// <summary>
        /// Method to Write Serial Data
        /// </summary>
        /// <param name="strSerialData"></param>
        /// <param name="chrType"></param>
        /// <returns>void</returns>
        private void WriteSerialData(String strSerialData, Char chrType)
        {
            try
            {

                // A closed port is logged and reported by callback, but the write below is still
                // attempted. SerialPort.Write on a closed port throws InvalidOperationException,
                // which the catch logs.
                if (!sp.IsOpen)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "COM status : Not Open");
                    DoCallback(ServiceMessage.SERIAL_PORT_CLOSED_OR_IN_USE);
                }

                // Only 'P' messages with EncFlag 02, 05 or 07 are encrypted. A 'P' message with
                // EncFlag=00 and every 'H' reply are framed as plain text.
                if ((strSerialData.Contains("&EncFlag=02") || strSerialData.Contains("&EncFlag=05") || strSerialData.Contains("&EncFlag=07")) && chrType == 'P') //Encrypt the request
                {
                    strSerialData = objTelbedorBELTETRAHelper.DoEncryptRequest(strSerialData);
                }

                // The length passed to Write is taken from the encoded bytes, because UTF-8 can
                // use more than one byte per character.
                string strData = ClBELTETRAHelper.BuildCommand(strSerialData, chrType);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(strData);
                sp.Write(data, 0, data.Length);

            }
            catch (Exception ex)
            {
                // Write errors are swallowed, so callers cannot tell whether anything reached the
                // device.
                LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[WriteSerialData] Exception : " + ex.Message);
            }
        }
        /// <summary>
        /// Deletes the status info file when the key exchange response carries ADA data
        /// </summary>
        /// <param name="strResponse"></param>
        private void ProcessADERequestKeyExchange(string strResponse)
        {
            try
            {
                // This local variable hides the objServMngr field for the rest of the method.
                ServiceManager.ClServiceManager objServMngr = new ServiceManager.ClServiceManager();
                JSONPARAMS objHeartBeatParams = new JSONPARAMS();
                objHeartBeatParams = objServMngr.ParseJsonResponse(strResponse);
                if (objHeartBeatParams != null)
                {
                    if (!string.IsNullOrEmpty(objHeartBeatParams.ADA_DATA))
                    {
                        // "%3A" is a URL-encoded colon. For example, "%3Aabc" splits into "" and
                        // "abc": index 0 is empty and skipped, and index 1 triggers the delete. If
                        // the first ten pieces are all empty, nothing is deleted.
                        String[] SingleValue = objHeartBeatParams.ADA_DATA.Split(new String[] { "%3A" }, StringSplitOptions.None);
                        for (int inteadCnt = 0; inteadCnt <= SingleValue.Length - 1; inteadCnt++)
                        {

                            if (!string.IsNullOrEmpty(Convert.ToString(SingleValue[inteadCnt])))
                            {
                                if (inteadCnt <= 9)
                                {
                                    try
                                    {
                                        string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                                        if (File.Exists(strFilePath))
                                        {
                                            File.Delete(strFilePath);
                                            LogWriter.Info(GlobalVar.gThreadNo(1) + "GetStatusInfo file deleted : " + strFilePath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogWriter.Error(GlobalVar.gThreadNo(1) + "[ProcessADERequestKeyExchange] Delete ADE file Exception : " + ex.Message);
                                    }
                                    // The loop stops after the first delete attempt, whether that
                                    // attempt succeeded or threw.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogWriter.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "[ProcessADERequestKeyExchange] Exception : " + exc.Message);
            }
        }
        #endregion
    }
}
