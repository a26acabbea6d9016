/*
 * Registers this machine with the AESDK registration service using the serial number read from the
 * E355 terminal, and runs the AES key exchange with the GaldeNo host through
 * DoGaldeNoCommunication. ProcessRegistration and BuildKeyExchangeRequest first poll the E355 port
 * for about a minute. They then build a request from AESDK_CONFIG and GlobalVar values and record
 * the outcome in shared static state: the Regitration* fields of ClE355Communicator,
 * GlobalVar.isRegistrationDone and isRe_RegistrationDone, GlobalVar.strAESKEY and
 * gFlgKeySetForECom. A successful registration or an approved re-registration schedules a service
 * restart, often through ADSDKDelayReboot on a background thread. A successful key exchange can go
 * on to a config sign-up, a bin upgrade polled by a timer from CheckBinUpgrade, or an immediate
 * firmware download whose file paths are confined by GetPathInFolder, while GetSCPDetails sends
 * the same kind of request only to read the download host details back.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ServiceManager;
using ServiceManager.UtilityManager;
using System.Management;
using System.Xml.Serialization;
using TransactionManager.MessageBuilder;
using System.Configuration;
using FormFactorManager.BTHandler;
using ServiceManager.RegistrationManager;
using ServiceManager.ResponseHandler;
using TransactionManager.StateManager;
using TransactionManager.TransactionHandler;
using System.Timers;
using System.Diagnostics;
using System.Text.RegularExpressions;
using TransactionManager.SDKRegistration;
using static TransactionManager.MessageBuilder.APIUtilityDetails;
using static TransactionManager.MessageBuilder.APIGetDetails;
using SecurityManager = ServiceManager.SecurityManager;

using KeyExchangeRequest = TransactionManager.MessageBuilder.APIGetDetails.KeyExchangeRequest;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Process the registration
        /// </summary>
        /// <param name="strPOSRequest"></param>
        /// <param name="isAutoregistration"></param>
        /// <returns></returns>
        public string ProcessRegistration(string strPOSRequest, bool isAutoregistration = false)
        {

            // Both flags are cleared first, so anything reading them sees false until this run
            // sets one. Only the registration success path sets isRegistrationDone, and only the
            // re-registration path sets isRe_RegistrationDone.
            GlobalVar.isRegistrationDone = false;
            GlobalVar.isRe_RegistrationDone = false;
            string strRegistrationResponse;

            //Check if terminal is connected
            int TimeoutCount = 0;
            // Polls the port flag every 100 ms for at most 601 rounds (count 0 through 600), about
            // 60 seconds in all. Exceptions from the check are swallowed. After the timeout the
            // method carries on anyway, and IsPortConnected further down decides whether the
            // device details are read.
            while (TimeoutCount <= 600)
            {
                try
                {
                    // To check if the Serial Port device is available
                    if (ClE355Communicator.Instance._isPortConnected)
                    {
                        log.Info(THREAD_ID + "E355 connected");
                        break;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(100);
                TimeoutCount++;
            }

            //Display card diagram during registration
            ClE355Communicator.Instance.ShowRegistrationInProgress();
            strRegistrationResponse = string.Empty;
            try
            {
                AESDKRegistrationRequest objReq;
                if (String.IsNullOrEmpty(strPOSRequest)) //It will check the registration status from Port Monitering
                {
                    // With no POS request, a registration request is built from config and
                    // serialized, so the same deserialize-and-dispatch path below handles both
                    // cases.
                    AESDKRegistrationRequest objRegReq = new AESDKRegistrationRequest();
                    objRegReq.CorpID = AESDK_CONFIG.CORPORATE_ID.ToString();
                    objRegReq.PrimaryUrl = Regex.Split(AESDK_CONFIG.SERVICE_URL.ToLower().Replace("https://", "").Replace("http://", ""), "/")[0];
                    objRegReq.SecondaryUrl = Regex.Split(AESDK_CONFIG.SEC_SERVICE_URL.ToLower().Replace("https://", "").Replace("http://", ""), "/")[0];
                    objRegReq.POSID = SecurityManager.HardwareInfo.GetMachineName();
                    log.Info(THREAD_ID + "Checking registration status");
                    objRegReq.ConfigFilePath = AppDomain.CurrentDomain.BaseDirectory;
                    strPOSRequest = GlobalVar.Serialize(objRegReq);
                }



                //Read SerialNumber From E355
                string strSerialNumber = string.Empty;

                // When deserialization yields null, the deregistration check is skipped and the
                // original request string goes through the normal registration path.
                objReq = GlobalVar.Deserialize<AESDKRegistrationRequest>(strPOSRequest);
                if (objReq != null)
                {
                    // A RegistrationFlag of "0" deregisters. The request is passed unchanged to
                    // ProcessRegistrationRequest and its reply is returned at once, without
                    // reading the E355 serial or setting the Regitration* status fields.
                    if (objReq.RegistrationFlag == "0")//DeRegistration
                    {
                        log.Info(THREAD_ID + "Going for ADSDK DeRegistration");
                        strRegistrationResponse = objWinRegistration.ProcessRegistrationRequest(strPOSRequest, GlobalVar.gintClientNo);
                        ClE355Communicator.Instance.ClearPromts();
                        return strRegistrationResponse;
                    }
                }


                // The serial number is read only while the port is connected. Otherwise
                // strSerialNumber stays empty and the method ends in the "No E355 device found"
                // branch.
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    Dictionary<string, string> MapData = ClE355Communicator.Instance.GetE355details();
                    // The indexer throws KeyNotFoundException if GetE355details leaves out any of
                    // these keys. That exception goes to the outer catch, which reports
                    // registration as failed.
                    strSerialNumber = MapData["SERIALNUMBER"];
                    string os = MapData["OS"];
                    string firmware = MapData["FIRMWARE"];
                    // The device details are written to the log through StringToHex, so they
                    // appear in hex form rather than as plain text.
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + UtilsMethods.StringToHex("Serial Number : " + strSerialNumber + " OS Version : " + os + " Firmware : " + firmware));
                }
                if (!String.IsNullOrEmpty(strSerialNumber))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Global Serial Number Found :- " + GlobalVar.SERIAL_NO);
                    log.Info(GlobalVar.gThreadNo(1) + "Config Serial Number Found :- " + AESDK_CONFIG.MACHINESERIALNUMBER);

                    //Registration will do only if any one values is blank from Global Serial Number & Config Serial Number
                    // Now Registration will do only if Global Serila Number and Config Serial Number Wont Match

                    if (!AESDK_CONFIG.IS_REGISTERED || (string.IsNullOrEmpty(AESDK_CONFIG.MACHINESERIALNUMBER) || AESDK_CONFIG.MACHINESERIALNUMBER != GlobalVar.SERIAL_NO))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Going for ADSDK Registration.");
                        // The device serial is stored in config and persisted under
                        // CCTSERIALNUMBER before the request is sent, so it stays saved even when
                        // the registration then fails.
                        AESDK_CONFIG.BELTETRA_SERIAL_NUMBER = strSerialNumber;
                        AESDK_CONFIG.AddUpdateAppSettings("CCTSERIALNUMBER", AESDK_CONFIG.BELTETRA_SERIAL_NUMBER);

                        // The service's reply becomes the method's return value, unless its
                        // ResponseCode turns out empty.
                        strRegistrationResponse = objWinRegistration.ProcessRegistrationRequest(strPOSRequest, GlobalVar.gintClientNo);
                        AESDKRegistrationResponse objRegRes = new AESDKRegistrationResponse();
                        XmlSerializer serializer = null;
                        serializer = new XmlSerializer(typeof(AESDKRegistrationResponse));
                        // The XML is deserialized unguarded. A response that is not an
                        // AESDKRegistrationResponse throws into the outer catch, which reports
                        // registration as failed.
                        Object tempobj = serializer.Deserialize(new StringReader(strRegistrationResponse));
                        objRegRes = (AESDKRegistrationResponse)tempobj;

                        if (!String.IsNullOrEmpty(objRegRes.ResponseCode))
                        {
                            // "00000" is the only code treated as success. Any other non-empty
                            // code is recorded as a failure with the service's own code and text,
                            // and the raw reply is returned.
                            if (objRegRes.ResponseCode == "00000")
                            {
                                string strimageFileName = string.Empty;
                                string strLifServiceResp = string.Empty;
                                log.Info(THREAD_ID + "Setting Registration status = true from ProcessRegistration");
                                GlobalVar.isRegistrationDone = true;
                                // Config sign-up runs before the status fields are set. A throw
                                // inside it lands in the outer catch and reports code 40000,
                                // although isRegistrationDone is already true by then.
                                DoConfigSignUp(ClConstants.ConfigSignUpType.AfterRegistration, ClConstants.RequestTypeForGetLiveTemplate.Registration, ref strimageFileName, ref strLifServiceResp);
                                // The four Regitration* static fields carry the outcome to
                                // ClE355Communicator. The other registration branches and the
                                // catch below set the same four fields.
                                ClE355Communicator.Regitrationstatus = true;
                                ClE355Communicator.RegitrationType = "Registration";
                                ClE355Communicator.RegitrationResponseCode = objRegRes.ResponseCode;
                                ClE355Communicator.RegitrationResponseText = objRegRes.ResponseText;

                                ////Some Delay for Regitration flow is over then Reboot
                                if (isAutoregistration)
                                {
                                    // Auto-registration waits 4 seconds and restarts the service
                                    // on the calling thread. If that call returns, control falls
                                    // through to the log line, ClearPromts and the return below.
                                    System.Threading.Thread.Sleep(4000);
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Restarting service after AESDK Registration");
                                    GlobalVar.RestartTelbedorEnterpriseService();
                                }
                                else
                                {
                                    // For an interactive registration, the restart runs on a
                                    // background thread after the 7-second wait in
                                    // ADSDKDelayReboot. This lets the response return to the
                                    // caller before the service goes down.
                                    ThreadStart objADSDKDelayReboot = new ThreadStart(delegate() { ADSDKDelayReboot(); }); Thread objADSDKDelayRebootThread = new Thread(objADSDKDelayReboot); objADSDKDelayRebootThread.IsBackground = true; objADSDKDelayRebootThread.Start();

                                    return strRegistrationResponse;
                                }

                            }
                            else
                            {
                                ClE355Communicator.Regitrationstatus = false;
                                ClE355Communicator.RegitrationType = "Registration";
                                ClE355Communicator.RegitrationResponseCode = objRegRes.ResponseCode;
                                ClE355Communicator.RegitrationResponseText = objRegRes.ResponseText;
                            }
                        }
                        else
                        {
                            ClE355Communicator.Regitrationstatus = false;
                            ClE355Communicator.RegitrationType = "Registration";
                            ClE355Communicator.RegitrationResponseCode = "40000";
                            ClE355Communicator.RegitrationResponseText = "Failed";
                            // An empty ResponseCode replaces the service's reply with a failure
                            // response built by GetResponse, with code 40000 and text "Failed".
                            strRegistrationResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, ClE355Communicator.RegitrationResponseCode, ClE355Communicator.RegitrationResponseText);
                        }

                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "In connect registration status: ResponseCode: " + ClE355Communicator.RegitrationResponseCode + ", ResponseText: " + objRegRes.ResponseText);
                        ClE355Communicator.Instance.ClearPromts();
                        return strRegistrationResponse;
                    }
                    //Re Registration.
                    else
                    {
                        //This is the case of Re-registration
                        if (AESDK_CONFIG.BELTETRA_SERIAL_NUMBER != strSerialNumber)
                        {
                            // Reached when the registration stored in config matches
                            // GlobalVar.SERIAL_NO but the serial just read from the E355 differs
                            // from the stored BELTETRA_SERIAL_NUMBER.
                            string strimageFileName = string.Empty;
                            string strLifServiceResp = string.Empty;
                            //To Send startup commands to E355
                            ClE355Communicator.Instance.ExecuteStartUpCommands();
                            log.Info(THREAD_ID + "Startup Commands Executed Successfully");

                            // Unlike first registration, the new serial is set only in memory here
                            // and is not written through AddUpdateAppSettings.
                            AESDK_CONFIG.BELTETRA_SERIAL_NUMBER = strSerialNumber;
                            // DoConfigSignUp fills strimageFileName and strLifServiceResp through
                            // ref. It also receives the new serial and the auto flag.
                            DoConfigSignUp(ClConstants.ConfigSignUpType.ReRegistration, ClConstants.RequestTypeForGetLiveTemplate.ReRegistration, ref strimageFileName, ref strLifServiceResp, strSerialNumber, isAutoregistration);
                            ClE355Communicator.Instance.ClearPromts();
                            log.Info(THREAD_ID + "Setting Re_Registration status = true from ProcessRegistration");
                            GlobalVar.isRe_RegistrationDone = true;

                            // The restart is scheduled only when the sign-up answer is "APPROVAL",
                            // in any letter case, and the call is not an auto-registration.
                            if (strLifServiceResp.ToUpper() == "APPROVAL" && !isAutoregistration)
                            {
                                ThreadStart objADSDKDelayReboot = new ThreadStart(delegate() { ADSDKDelayReboot(); }); Thread objADSDKDelayRebootThread = new Thread(objADSDKDelayReboot); objADSDKDelayRebootThread.IsBackground = true; objADSDKDelayRebootThread.Start();
                                // An approved re-registration answers with code "00000" and the
                                // sign-up text as the response text.
                                strRegistrationResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "00000", strLifServiceResp);
                            }
                            else
                            {
                                // Otherwise the code field is "10" followed by the image file
                                // name: an empty name gives just "10", and "x.png" gives
                                // "10x.png". This branch also covers an approved
                                // auto-registration, which gets no restart here.
                                strRegistrationResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "10" + strimageFileName, strLifServiceResp);
                            }

                            return strRegistrationResponse;
                        }
                        else
                        {
                            // The serial matches the stored one, so nothing is sent to the
                            // service. Success "00000" is reported with an already-registered
                            // text.
                            log.Info(THREAD_ID + "ADSDK already registered !!!!!");
                            ClE355Communicator.Regitrationstatus = true;
                            ClE355Communicator.RegitrationType = "Registration";
                            ClE355Communicator.RegitrationResponseCode = "00000";
                            ClE355Communicator.RegitrationResponseText = "ADSDK is already register";
                            strRegistrationResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, ClE355Communicator.RegitrationResponseCode, ClE355Communicator.RegitrationResponseText);
                            ClE355Communicator.Instance.ClearPromts();
                            return strRegistrationResponse;
                        }
                    }

                }
                else
                {
                    // Reached when the port was not connected, or when GetE355details returned an
                    // empty serial number.
                    ClE355Communicator.Regitrationstatus = false;
                    ClE355Communicator.RegitrationType = "Registration";
                    ClE355Communicator.RegitrationResponseCode = "40000";
                    ClE355Communicator.RegitrationResponseText = "No E355 device found";

                    strRegistrationResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, ClE355Communicator.RegitrationResponseCode, ClE355Communicator.RegitrationResponseText);
                    ClE355Communicator.Instance.ClearPromts();

                    return strRegistrationResponse;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from deserialization, the device details, the config update or the
                // sign-up end here. The status fields get code 40000 and "Failed", and the failure
                // response is built from the request string, which is the config-built one when
                // the caller passed none.
                log.Error(THREAD_ID + "Exception in ProcessRegistration : " + ex.Message);
                ClE355Communicator.Regitrationstatus = false;
                ClE355Communicator.RegitrationType = "Registration";
                ClE355Communicator.RegitrationResponseCode = "40000";
                ClE355Communicator.RegitrationResponseText = "Failed";
                ClE355Communicator.Instance.ClearPromts();
                strRegistrationResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, ClE355Communicator.RegitrationResponseCode, ClE355Communicator.RegitrationResponseText);
            }
            return strRegistrationResponse;
        }

        /// <summary>
        /// Waits 7 seconds and then restarts the service. Callers start it on a background thread,
        /// which does not keep the process alive if the process ends during the wait.
        /// </summary>
        public void ADSDKDelayReboot()
        {
            log.Info(GlobalVar.gThreadNo(1) + "Waiting REBOOTING SERVICE AFTER SUCCESSFUL REGISTRATION.");
            Thread.Sleep(7000);
            log.Info(GlobalVar.gThreadNo(1) + "REBOOTING SERVICE AFTER SUCCESSFUL REGISTRATION.");
            GlobalVar.RestartTelbedorEnterpriseService();
        }

        /// <summary>
        /// The method create the key exchange request.It build the key exchange request and send the request to GaldeNo and 
        /// gets the response
        /// </summary>
        /// <returns>An empty string.</returns>
        public string BuildKeyExchangeRequest(string strKeyExchReason = "")
        {
            string strKeyExchRes = string.Empty;
            string strSerailNo = string.Empty;

            JSONPARAMS objHOSTSCPDetails = new JSONPARAMS();
            ClServiceManager objClServiceManager = new ClServiceManager();
            #region Live Template | ConfigSignUp
            string strImageFileName = string.Empty;
            string strLiveTemplateServiceResp = string.Empty;
            #endregion Live Template | ConfigSignUp

            try
            {
                //Check if terminal is connected
                int TimeoutCount = 0;
                // The same 60-second poll as in ProcessRegistration. Exceptions are swallowed, and
                // the loop ends on connection or on timeout.
                while (TimeoutCount <= 600)
                {
                    try
                    {
                        // To check if the Serial Port device is available
                        if (ClE355Communicator.Instance._isPortConnected)
                        {
                            log.Info(THREAD_ID + "E355 connected");
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    Thread.Sleep(100);
                    TimeoutCount++;
                }


                // After the wait, a device that IsE355Connected reports as not ready ends the
                // method. No request is sent and GlobalVar.strAESKEY is left unchanged.
                if (!ClE355Communicator.Instance.IsE355Connected())
                {
                    log.Info(THREAD_ID + "SKIP KeyExchange Due to Device not ready");
                    return "";
                }

                string strDate = string.Empty;
                string strTime = string.Empty;
                DateTime currentdateTime = DateTime.Now;

                strDate = currentdateTime.Month.ToString().PadLeft(2, '0') + currentdateTime.Day.ToString().PadLeft(2, '0') + currentdateTime.Year.ToString().PadLeft(4, '0');
                strTime = currentdateTime.Hour.ToString().PadLeft(2, '0') + currentdateTime.Minute.ToString().PadLeft(2, '0') + currentdateTime.Second.ToString().PadLeft(2, '0');

                KeyExchangeRequest objKeyExchangeRequest = new KeyExchangeRequest();
                objKeyExchangeRequest.Merchant_ID = AESDK_CONFIG.MERCHANT_ID;
                objKeyExchangeRequest.Store_ID = AESDK_CONFIG.STORE_ID;
                objKeyExchangeRequest.Terminal_ID = AESDK_CONFIG.TERMINAL_ID;

                string strMac = GlobalVar.GetMACAddress();

                // The serial number comes from GlobalVar.SERIAL_NO, not from a fresh read of the
                // device.
                objKeyExchangeRequest.Serial_Number = GlobalVar.SERIAL_NO;

                objKeyExchangeRequest.MAC_Address = strMac;
                objKeyExchangeRequest.Source_IP = GlobalVar.GetIP();
                objKeyExchangeRequest.Device_Code = "1";
                objKeyExchangeRequest.Software_Version = GlobalVar.GstrSoftVer;
                objKeyExchangeRequest.Spec_Version = "1.01";
                objKeyExchangeRequest.Transaction_Type = "63";
                // "hh" is the 12-hour clock, so 15:04:05 is sent as "030405". The date is month,
                // day and four-digit year.
                objKeyExchangeRequest.Transaction_Date = DateTime.Now.ToString("MMddyyyy");
                objKeyExchangeRequest.Transaction_Time = DateTime.Now.ToString("hhmmss");
                objKeyExchangeRequest.Communication_Type = "1";
                // Only the AES key is requested; the RSA and debit key flags are sent as "0".
                objKeyExchangeRequest.AES_Key_Flag = "1";
                objKeyExchangeRequest.RSA_Key_Flag = "0";
                objKeyExchangeRequest.Debit_Key_Flag = "0";
                // REGISTRATION_NUMBER is the last two characters of the machine name, so "POS-07"
                // gives "07". A name shorter than two characters makes Substring throw, and the
                // catch below only logs it.
                objKeyExchangeRequest.REGISTRATION_NUMBER = SecurityManager.HardwareInfo.GetMachineName().Substring(SecurityManager.HardwareInfo.GetMachineName().Length - 2);
                objKeyExchangeRequest.API_Version = AESDK_CONFIG.API_VERSION;
                objKeyExchangeRequest.POS_REGISTER_NAME = SecurityManager.HardwareInfo.GetMachineName();
                // For Mannual Key exchange: set the reason of the key exchange
                if (String.IsNullOrEmpty(strKeyExchReason) || strKeyExchReason == "")
                {
                    objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString("MANUAL REBOOT");
                }
                else
                {
                    objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString(strKeyExchReason);
                }

                // The request is serialized to JSON, logged, and then replaced by its hex form.
                // That hex text becomes the payload between the literal "STX" and "ETX" markers.
                string strKeyExchangeRequest = objClADSDKHandler.GetJsonRequestFromObject(objKeyExchangeRequest, 1);
                log.Info(THREAD_ID + "Key Exchange JSon Request : " + strKeyExchangeRequest.StringToHex());
                strKeyExchangeRequest = strKeyExchangeRequest.StringToHex();

                HostRequest jsonrequest = new HostRequest()
                {
                    encryptionFlag = "00",
                    formFactorId = AESDK_CONFIG.TERMINAL_ID,
                    payload = "STX" + strKeyExchangeRequest + "ETX",
                    txnDateTime = DateTime.Now.ToString("MMddyyyyhhmmss")
                };

                strKeyExchangeRequest = objClADSDKHandler.GetJsonRequestFromObject(jsonrequest, 1);
                DateTime txnDateTime = DateTime.Now;
                // The host frame wraps the HostRequest JSON, serialized for the current client
                // number, between "<<STX>>[H]" and "<<ETX>>", with TxnType 06, an empty DateTime
                // field and EncFlag 0. The same "06" is passed to DoGaldeNoCommunication as the
                // transaction type.
                string insertString = "<<STX>>[H]" + "&TxnType=06&DateTime=&EncFlag=0&TxnDetails=" + objClADSDKHandler.GetJsonRequestFromObject(jsonrequest, GlobalVar.gintClientNo) + "&AdditionalInfo=" + "&ThrID=" + GlobalVar.gintClientNo + "<<ETX>>";
                string strHostResponse = DoGaldeNoCommunication(insertString, txnDateTime, "06", THREAD_ID);
                log.Info(THREAD_ID + "HostResponse length ==>" + (strHostResponse ?? string.Empty).Length);


                // The first three characters of the reply are skipped before the IsValidJson
                // check. A reply of three characters or fewer, or one whose remainder fails the
                // check, clears GlobalVar.strAESKEY and ends the method with an empty string.
                if (string.IsNullOrEmpty(strHostResponse) || strHostResponse.Length <= 3 || !strHostResponse.Substring(3).IsValidJson())
                {
                    log.Info(THREAD_ID + "Recived Some Invalid Response for Key Exchange. Skip Key Exchange Process.");
                    GlobalVar.strAESKEY = string.Empty;
                    return string.Empty;
                }

                // The reply is turned into a HostResponse using the current GlobalVar.strAESKEY
                // and client number. A null result skips all key handling and only clears the
                // prompts.
                HostResponse objHostResponse = objClADSDKHandler.GetHostResponseObjectFromResponse(strHostResponse, GlobalVar.strAESKEY, GlobalVar.gintClientNo);

                if (objHostResponse != null)
                {
                    ClGaldeNoResponse objGaldenoResponse = objClADSDKHandler.Deserialize_JSON_GaldeNo_Response(objHostResponse.response);
                    log.Info(THREAD_ID + "objGaldenoResponse.ResponseCode : " + objGaldenoResponse.ResponseCode);
                    log.Info(THREAD_ID + "objGaldenoResponse.ResponseText : " + objGaldenoResponse.AuthorizationResponseText);

                    // A key is accepted only with response code "000" and a non-empty
                    // GaldeNoAESKey. Any other reply goes to the failure branch.
                    if (objGaldenoResponse.ResponseCode == "000" && !string.IsNullOrEmpty(objGaldenoResponse.GaldeNoAESKey))
                    {
                        // The new key replaces GlobalVar.strAESKEY, which later host calls in this
                        // class pass to GetHostResponseObjectFromResponse.
                        GlobalVar.strAESKEY = objGaldenoResponse.GaldeNoAESKey;
                        // gFlgKeySetForECom becomes true for every POS_MODE except 21 and 4. Those
                        // two modes get false even though the key is stored.
                        if (AESDK_CONFIG.POS_MODE != 21 && AESDK_CONFIG.POS_MODE != 4)
                        {
                            GlobalVar.gFlgKeySetForECom = true;
                        }
                        else
                        {
                            GlobalVar.gFlgKeySetForECom = false;
                        }
                        log.Info(THREAD_ID + "Key set successfully");
                        // Both "01" and "1" are accepted, as for AutoDownloadFlag and DownloadType
                        // below, so the one- and two-digit forms of these host flags both match.
                        if (objGaldenoResponse.ConfigSignUpFlag == "01" || objGaldenoResponse.ConfigSignUpFlag == "1")
                        {
                            #region Live Template | ConfigSignUp
                            DoConfigSignUp(ClConstants.ConfigSignUpType.AfterKeyExchange, ClConstants.RequestTypeForGetLiveTemplate.Config, ref strImageFileName, ref strLiveTemplateServiceResp);
                            #endregion Live Template | ConfigSignUp
                        }
                        if (objGaldenoResponse.AutoDownloadFlag == "1" || objGaldenoResponse.AutoDownloadFlag == "01")//Added for Auto Download Firmware/Software Flow
                        {
                            ClAutoInstallManager objAIManager = new ClAutoInstallManager();

                            int iUpgStatus = 0;
                            // DownloadType 9 saves the host's download date and time with SaveSCP
                            // and starts CheckBinUpgrade on a background thread. That call arms a
                            // timer and returns, and the key exchange does not wait for it. Types
                            // other than 9 and 3 start no download.
                            if (objGaldenoResponse.DownloadType == "9" || objGaldenoResponse.DownloadType == "09")
                            {
                                log.Info(THREAD_ID + "Bin Upgrade Trigger has found");
                                objClADSDKHandler.SaveSCP(objGaldenoResponse.DownloadDate, objGaldenoResponse.DownloadTime);
                                    ThreadStart objBinUpgrade = new ThreadStart(delegate() { CheckBinUpgrade();});
                                    Thread objBinUpgradeThread = new Thread(objBinUpgrade) { IsBackground = true };
                                    objBinUpgradeThread.Start();                               
                            }
                            else if (objGaldenoResponse.DownloadType == "3" || objGaldenoResponse.DownloadType == "03")
                            {
                                //Check if POSDriven Host Firmware download was set to false/disabled by setting POSDRIVENFIRMWARE=0.if it was set to 1,then the service should not Initialize to Download Firmware from Host.
                                if (AESDK_CONFIG.POSDRIVENFWUPGRADE == false)
                                {
                                    // The firmware download runs only while POS-driven upgrade is
                                    // off. The host's download server, port, credentials, path and
                                    // file name are copied into JSONPARAMS, which serves both the
                                    // SCP download and the later status report.
                                    JSONPARAMS jsonparamHOSTSCP = new JSONPARAMS();
                                    jsonparamHOSTSCP = new JSONPARAMS();
                                    jsonparamHOSTSCP.PORT_NUMBER = objGaldenoResponse.Downloadport;
                                    jsonparamHOSTSCP.HOST_IP = objGaldenoResponse.DownloadServerIP;
                                    jsonparamHOSTSCP.HOST_USERNAME = objGaldenoResponse.UserName;
                                    jsonparamHOSTSCP.HOST_PASSWORD = objGaldenoResponse.Password;
                                    jsonparamHOSTSCP.HOST_PATH = objGaldenoResponse.ApplicationPath;
                                    jsonparamHOSTSCP.FILE_NAME = objGaldenoResponse.ApplicationName;
                                    jsonparamHOSTSCP.RESPONSE_CODE = objGaldenoResponse.ResponseCode;
                                    jsonparamHOSTSCP.RESPONSE_TEXT = objGaldenoResponse.ResponseText;
                                    jsonparamHOSTSCP.OSVERSION = objGaldenoResponse.OSVersion;

                                    log.Info(GlobalVar.gThreadNo(1) + "Going for SCP Download.");
                                    // DownloadFileFromWinSCPHost returns the downloaded file's
                                    // name. An empty or unusable name makes GetPathInFolder or
                                    // File.Move throw, and the catch below only logs it.
                                    string strdnldFileName = objAIManager.DownloadFileFromWinSCPHost(jsonparamHOSTSCP);
                                    log.Info(GlobalVar.gThreadNo(1) + "Downloaded file name received in GetDummyTemplate function : " + strdnldFileName);
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "File Downloaded Successfully");

                                    // Both paths go through GetPathInFolder, so a file name from
                                    // the host that resolves outside the Data or LocalBackup
                                    // folder throws instead of moving a file elsewhere.
                                    string sourceFile = GetPathInFolder(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Data\", strdnldFileName);
                                    string destfile = GetPathInFolder(AppDomain.CurrentDomain.BaseDirectory.ToString() + @"LocalBackup\", strdnldFileName);

                                    // The file is moved from LocalBackup into Data, because
                                    // destfile is the source of the move. File.Move throws an
                                    // IOException if the Data file already exists.
                                    File.Move(destfile, sourceFile);

                                    // UploadesUpdatesForBELTETRA returning 1 counts as success,
                                    // and any other value counts as failure. The thread then waits
                                    // 10 seconds before reporting.
                                    iUpgStatus = UploadesUpdatesForBELTETRA(jsonparamHOSTSCP);
                                    System.Threading.Thread.Sleep(10000);

                                    // Success is confirmed to the host with code "000", and
                                    // failure with "012" and the failure text. Both are reported
                                    // as download type "03" for the E355.
                                    if (iUpgStatus == 1)
                                    {
                                        objAIManager.PerformConfirmEventUpgradeStatus("000", jsonparamHOSTSCP.RESPONSE_TEXT, "03", jsonparamHOSTSCP.OSVERSION, GlobalVar.GetMACAddress(), "E355", Installation_FormFactorCode.E355, string.Empty, 1);//Calling the Web API
                                    }
                                    else
                                    {
                                        jsonparamHOSTSCP.RESPONSE_CODE = "40000";
                                        jsonparamHOSTSCP.RESPONSE_TEXT = "FIRMWARE UPGRADE UPGRADE FAILED";
                                        objAIManager.PerformConfirmEventUpgradeStatus("012", jsonparamHOSTSCP.RESPONSE_TEXT, "03", jsonparamHOSTSCP.OSVERSION, GlobalVar.GetMACAddress(), "E355", Installation_FormFactorCode.E355, string.Empty, 1);
                                    }
                                    // After the report comes a 4-second wait and a service restart
                                    // on a background thread, whether the upgrade succeeded or
                                    // not.
                                    System.Threading.Thread.Sleep(4000);


                                    ThreadStart objADSDKDelayReboot = new ThreadStart(delegate() { GlobalVar.RestartTelbedorEnterpriseService(); });
                                    Thread objADSDKDelayRebootThread = new Thread(objADSDKDelayReboot); objADSDKDelayRebootThread.IsBackground = true; objADSDKDelayRebootThread.Start();
                                }
                            }
                        }
                        // With SMALLOW on, each successful key exchange raises a
                        // "ResolveKeyExchangeFailureAlert" for the terminal.
                        if (AESDK_CONFIG.SMALLOW == true)
                        {

                            objHostComunicator.GenericThreadAlertCall("ResolveKeyExchangeFailureAlert", AESDK_CONFIG.TERMINAL_ID, "", "", null, "");
                        }
                    }
                    else
                    {
                        // Allow TERMINATE ReBoot to work in this condition: for a Terminate Reboot (21) keep the AES key instead of clearing it.
                        if (AESDK_CONFIG.POS_MODE != 21)
                        {
                            GlobalVar.strAESKEY = string.Empty;
                        }
                        // The e-commerce key flag is cleared in every failure case, including
                        // POS_MODE 21, whose key is kept above.
                        GlobalVar.gFlgKeySetForECom = false;
                        log.Info(THREAD_ID + "Key not set successfully");
                        if (AESDK_CONFIG.SMALLOW == true)
                        {

                            // With SMALLOW on, a failed exchange raises a create alert carrying
                            // the host's ResponseText.
                            objHostComunicator.GenericThreadAlertCall("CreateKeyExchangeFailureAlert", AESDK_CONFIG.TERMINAL_ID, string.Empty, string.Empty, null, objGaldenoResponse.ResponseText);

                        }
                    }
                }
                // The prompts are cleared only when the method reaches this point. The early
                // returns and the catch leave them as they are.
                ClE355Communicator.Instance.ClearPromts();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. The key and the flags keep whatever values were set
                // before the throw, and the method still returns its empty result.
                log.Error(THREAD_ID + "Exception in  BuildKeyExchangeRequest : " + ex.Message);
            }
            return strKeyExchRes;
        }

        /// <summary>
        /// Resolves the file name against the folder and rejects any result outside it. For folder
        /// "C:\app\Data\", "x.bin" gives "C:\app\Data\x.bin", while "..\x.bin" resolves to
        /// "C:\app\x.bin", fails the prefix test and throws InvalidOperationException. A rooted
        /// name makes Path.Combine drop the folder, so it fails the same test unless it lies
        /// inside. The trailing separator keeps a sibling such as "C:\app\DataX\" from passing, and
        /// case is ignored as in Windows paths.
        /// </summary>
        private static string GetPathInFolder(string strFolder, string strFileName)
        {
            string strBaseFull = Path.GetFullPath(strFolder);
            string strFull = Path.GetFullPath(Path.Combine(strBaseFull, strFileName));
            if (!strFull.StartsWith(strBaseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Downloaded file name resolves outside its folder: " + strFileName);
            }
            return strFull;
        }

        private void CheckBinUpgrade()
        {
            try
            {
                // The in-progress flag keeps a second call from adding CheckUpgradeFile to
                // binTimer's Elapsed event again, which would run the handler twice on each tick.
                if (binUpgradeCheckInPregress)
                {
                    log.Info(THREAD_ID + "Bin Upgrade Checking already in progress.Can not start again.");
                    return;

                }
                binTimer.Elapsed += new ElapsedEventHandler(CheckUpgradeFile);
                // CheckUpgradeFile then runs every 59 seconds (59000 ms) until something else
                // stops binTimer.
                binTimer.Interval = 59000;
                binTimer.Enabled = true;
                binTimer.Start();
                // The flag is set only after the timer has started. An exception before that point
                // leaves it false, so a later call can try again.
                binUpgradeCheckInPregress = true;
                log.Info(THREAD_ID + "Bin Upgrade Timer has Started");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CheckBinUpgrade : " + ex.Message);
            }
        }


        /// <summary>
        /// The method requests the SCP download details from GaldeNo through a key exchange request
        /// </summary>
        /// <returns>The SCP host details, or null when the host gives none</returns>
        public JSONPARAMS GetSCPDetails()
        {
            // Unlike BuildKeyExchangeRequest, this method neither waits for the E355 nor catches
            // exceptions, so failures in building, sending or parsing reach the caller. It never
            // changes GlobalVar.strAESKEY or the Regitration* fields.
            JSONPARAMS objSCPHostDetails = null;
            string strDate = string.Empty;
            string strTime = string.Empty;
            DateTime currentdateTime = DateTime.Now;

            strDate = currentdateTime.Month.ToString().PadLeft(2, '0') + currentdateTime.Day.ToString().PadLeft(2, '0') + currentdateTime.Year.ToString().PadLeft(4, '0');
            strTime = currentdateTime.Hour.ToString().PadLeft(2, '0') + currentdateTime.Minute.ToString().PadLeft(2, '0') + currentdateTime.Second.ToString().PadLeft(2, '0');



            KeyExchangeRequest objKeyExchangeRequest = new KeyExchangeRequest();
            objKeyExchangeRequest.Merchant_ID = AESDK_CONFIG.MERCHANT_ID;
            objKeyExchangeRequest.Store_ID = AESDK_CONFIG.STORE_ID;
            objKeyExchangeRequest.Terminal_ID = AESDK_CONFIG.TERMINAL_ID;

            string strMac = GlobalVar.GetMACAddress();
            objKeyExchangeRequest.Serial_Number = GlobalVar.SERIAL_NO;
            objKeyExchangeRequest.MAC_Address = strMac;
            objKeyExchangeRequest.Source_IP = GlobalVar.GetIP();
            objKeyExchangeRequest.Device_Code = "1";
            objKeyExchangeRequest.Software_Version = GlobalVar.GstrSoftVer;
            objKeyExchangeRequest.Spec_Version = "1.01";
            objKeyExchangeRequest.Transaction_Type = "63";
            objKeyExchangeRequest.Transaction_Date = DateTime.Now.ToString("MMddyyyy");
            objKeyExchangeRequest.Transaction_Time = DateTime.Now.ToString("hhmmss");
            objKeyExchangeRequest.Communication_Type = "1";
            objKeyExchangeRequest.AES_Key_Flag = "1";
            objKeyExchangeRequest.RSA_Key_Flag = "0";
            objKeyExchangeRequest.Debit_Key_Flag = "0";
            // A machine name shorter than two characters makes Substring throw, and that exception
            // reaches the caller.
            objKeyExchangeRequest.REGISTRATION_NUMBER =
            SecurityManager.HardwareInfo.GetMachineName().Substring(SecurityManager.HardwareInfo.GetMachineName().Length - 2);
            objKeyExchangeRequest.API_Version = AESDK_CONFIG.API_VERSION;
            objKeyExchangeRequest.REGISTRATION_NUMBER = SecurityManager.HardwareInfo.GetMachineName();
            string strautoresTime = AESDK_CONFIG.AUTO_RES_TIME;

            string[] arrtime = strautoresTime.Split(':');
            int intResTime = 0;
            try
            {
                intResTime = int.Parse(arrtime[0].ToString());
            }
            catch (Exception)
            {
                intResTime = 0;
            }

            // The last two characters of STORE_ID are parsed as a number, so "1234" gives 34. A
            // shorter or non-numeric STORE_ID throws here and ends the method with that exception.
            int intDevGrp = Int32.Parse(AESDK_CONFIG.STORE_ID.Substring(AESDK_CONFIG.STORE_ID.Length - 2));
            // The fixed reason "GET SCP DETAILS" is sent percent-encoded as "GET%20SCP%20DETAILS".
            objKeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString("GET SCP DETAILS");

            string strKeyExchangeRequest = objClADSDKHandler.GetJsonRequestFromObject(objKeyExchangeRequest, 1);
            log.Info(THREAD_ID + "Key Exchange JSon Request : " + strKeyExchangeRequest.StringToHex());
            strKeyExchangeRequest = strKeyExchangeRequest.StringToHex();

            HostRequest jsonrequest = new HostRequest()
            {
                encryptionFlag = "00",
                formFactorId = AESDK_CONFIG.TERMINAL_ID,
                payload = "STX" + strKeyExchangeRequest + "ETX",
                txnDateTime = DateTime.Now.ToString("MMddyyyyhhmmss")
            };


            strKeyExchangeRequest = objClADSDKHandler.GetJsonRequestFromObject(jsonrequest, 1);
            DateTime txnDateTime = DateTime.Now;
            // The request uses the same framing and transaction type 06 as the key exchange in
            // BuildKeyExchangeRequest.
            string insertString = "<<STX>>[H]" + "&TxnType=06&DateTime=&EncFlag=0&TxnDetails=" + objClADSDKHandler.GetJsonRequestFromObject(jsonrequest, GlobalVar.gintClientNo) + "&AdditionalInfo=" + "&ThrID=" + GlobalVar.gintClientNo + "<<ETX>>";
            string strKeyExchRes = DoGaldeNoCommunication(insertString, txnDateTime, "06", THREAD_ID);
            log.Info(THREAD_ID + "HostResponse length ==>" + (strKeyExchRes ?? string.Empty).Length);

            // The reply goes straight to GetHostResponseObjectFromResponse, without the length and
            // JSON test the key exchange applies. A null HostResponse makes the method return
            // null.
            HostResponse objHostResponse = objClADSDKHandler.GetHostResponseObjectFromResponse(strKeyExchRes, GlobalVar.strAESKEY, GlobalVar.gintClientNo);

            if (objHostResponse != null)
            {
                ClGaldeNoResponse objGaldenoResponse = objClADSDKHandler.Deserialize_JSON_GaldeNo_Response(objHostResponse.response);
                log.Info(THREAD_ID + "objGaldenoResponse.ResponseCode : " + objGaldenoResponse.ResponseCode);
                log.Info(THREAD_ID + "objGaldenoResponse.ResponseText : " + objGaldenoResponse.AuthorizationResponseText);

                // Any code other than "000", or an auto-download flag other than "1" or "01",
                // leaves the result null. The download type is not checked, so details are
                // returned for any type the host names.
                if (objGaldenoResponse.ResponseCode == "000")
                {
                    if (objGaldenoResponse.AutoDownloadFlag == "1" || objGaldenoResponse.AutoDownloadFlag == "01")
                    {
                        ClAutoInstallManager objHostConnector = new ClAutoInstallManager();
                        objSCPHostDetails = new JSONPARAMS();
                        objSCPHostDetails.PORT_NUMBER = objGaldenoResponse.Downloadport;
                        objSCPHostDetails.HOST_IP = objGaldenoResponse.DownloadServerIP;
                        objSCPHostDetails.HOST_USERNAME = objGaldenoResponse.UserName;
                        objSCPHostDetails.HOST_PASSWORD = objGaldenoResponse.Password;
                        objSCPHostDetails.HOST_PATH = objGaldenoResponse.ApplicationPath;
                        objSCPHostDetails.FILE_NAME = objGaldenoResponse.ApplicationName;
                        objSCPHostDetails.RESPONSE_CODE = objGaldenoResponse.ResponseCode;
                        objSCPHostDetails.RESPONSE_TEXT = objGaldenoResponse.ResponseText;
                        objSCPHostDetails.OSVERSION = objGaldenoResponse.OSVersion;
                    }
                }
            }
            return objSCPHostDetails;
        }
    }
}
