/*
 * Takes one chunk of text read from the serial link to the PED and routes it to the first branch
 * whose marker it contains. Most tests run on the upper-cased text, so the order of the branches
 * decides which handler wins when a chunk holds several markers. Handlers reply through
 * WriteSerialData, pass work to helper objects, or start background threads. They share state
 * through GlobalVar and class fields such as the last request, the registration-in-progress flag,
 * the ACK flags and the expected POS response. ProcessHeartBeat answers heartbeats from that
 * shared state, and ProcessACK turns acknowledgement kinds into flag updates or short replies;
 * every method logs its exceptions and never rethrows them.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Xml.Xsl;
using System.Threading;
using log4net;
using log4net.Repository.Hierarchy;
using ServiceManager.UtilityManager;
using ServiceManager.LoggerManager;
using TransactionManager.BinManagement;
using Newtonsoft.Json;
using TransactionManager.MessageBuilder;
using ServiceManager.RegistrationManager;
using System.Diagnostics;
using Microsoft.Win32;
using SelnoRo;


using Logger = ServiceManager.LoggerManager.Logger;
namespace FormFactorManager.SerialCOMOrP
{
    #region ClSerialBELTETRAComm
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Processes the serial port data.
        /// </summary>
        /// <param name="strPortData">The string port data.</param>
        private void ProcessSerialPortData(string strPortData)
        {
            // Any exception from a branch ends here, including one that escapes the nested
            // try/finally blocks, and is only logged, so the caller never sees it.
            try
            {



                // This test comes first, so any text containing <SM_DATA> is treated as an SM
                // request even if it also carries a marker tested below.
                if (strPortData.ToUpper().Contains("<SM_DATA>"))
                {
                    char addHeadTail = ' ';
                    // The helper may change addHeadTail through ref, and WriteSerialData receives
                    // that value together with the reply.
                    string strReply = ClBELTETRAHelper.ProcessSMRequest(strPortData, ref addHeadTail);
                    WriteSerialData(strReply, addHeadTail);
                    strPortData = string.Empty;
                }
                else if (strPortData.ToUpper().Contains("<TRACE_PARAMS>") && strPortData.ToUpper().Contains("</TRACE_PARAMS>"))
                {
                    // Both the opening and closing trace tags must be present, so a trace request
                    // split across two reads is not handled here until one call carries the whole
                    // text.
                    char addHead = ' ';
                    string strReply = ClBELTETRAHelper.ProcessTraceRequest(strPortData, ref addHead);
                    WriteSerialData(strReply, addHead);
                    strPortData = string.Empty;
                }
                else if (strPortData.ToUpper().Contains("<<STX>><<DUMMY>>"))
                {
                    // A DUMMY/LIVE request resets the XVER response counter and stops the XVER
                    // timer through DoCallback before the auto-installation reply is built and
                    // written.
                    intXVERResponseCounter = 0;

                    // gstrLastRequest is read later by the heartbeat duplicate check and by the
                    // HEARTBEAT test in ProcessHeartBeat, so recording this request stops the next
                    // heartbeat from being treated as a repeat.
                    GlobalVar.gstrLastRequest = strPortData;

                    char addHead = ' ';
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "DUMMY/LIVE Request Receive,Stop XVER Timer.");
                    DoCallback(ServiceMessage.XVER_AUSTOP);
                    string strReply = ClBELTETRAHelper.ProcessAutoInstallationDetails(strPortData, ref addHead);
                    WriteSerialData(strReply, addHead);
                }
                else if (strPortData.ToUpper().Contains("<<STX>><GETINSTALLSTATUSREQUEST>"))
                {
                    // Clearing the pending TCP request data means the forwarding branch in
                    // ProcessHeartBeat won't resend a request that was queued before this one
                    // arrived.
                    GlobalVar.gstrTCPRequestData = string.Empty;

                    GlobalVar.gstrLastRequest = strPortData;

                    if (tmrStartSendXVERTimer.Enabled)
                    {
                        DoCallback(ServiceMessage.XVER_AUSTOP);
                    }

                    // While the registration flag reads "TRUE", a second install-status request is
                    // dropped without a reply and gstrSerialData is cleared.
                    if (GlobalVar.gstrIsRegistrationInProgress == "TRUE") gstrSerialData = string.Empty;
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "<<PED REBOOTED>>");
                        // The flag is set before any work is done and the finally block below
                        // resets it to empty, so this branch handles only one install-status
                        // request at a time.
                        GlobalVar.gstrIsRegistrationInProgress = "TRUE";
                        try
                        {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Received GetInstallStatusRequest from PED=>>" + strPortData);

                        try
                        {
                            // Several requests can arrive in one read. Splitting on <<ETX>> and
                            // keeping the last non-blank piece means only the newest one is
                            // processed. For example,
                            // "<<STX>><GetInstallStatusRequest>A<<ETX>><<STX>><GetInstallStatusRequest>B<<ETX>>"
                            // splits into two pieces, so strPortData becomes
                            // "<<STX>><GetInstallStatusRequest>B<<ETX>>". A single request ending
                            // in <<ETX>> gives one piece and is left unchanged.
                            string[] arrMulitpleGetInstallStatusRequest = strPortData.Split(new string[] { "<<ETX>>" }, StringSplitOptions.RemoveEmptyEntries);

                            if (arrMulitpleGetInstallStatusRequest.Length > 1 && !string.IsNullOrEmpty(Convert.ToString(arrMulitpleGetInstallStatusRequest[arrMulitpleGetInstallStatusRequest.Length - 1]).Trim()))
                            {
                                strPortData = Convert.ToString(arrMulitpleGetInstallStatusRequest[arrMulitpleGetInstallStatusRequest.Length - 1]).Trim() + "<<ETX>>";

                                LogWriter.Info(GlobalVar.gThreadNo(1) + "Parsing last request from multiple GetInstallStatusRequest from PED =>>" + strPortData);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A split failure is only logged, and processing continues with the
                            // untrimmed text.
                            Logger.Write_Error_Log("Exception as received multiple GetInstallStatusRequest from PED : " + ex.Message.ToString(), 1, LogWriter);
                        }

                        // These three values come from the possibly trimmed request, so they
                        // describe the last request in a read that held several.
                        string strSnFData = GlobalVar.Between(strPortData, "&AdditionalInfo=", "<<ETX>>");
                        string terminalID = GlobalVar.Between(strPortData, "&TID=", "</GetInstallStatusRequest>");
                        string strSerialNo = GlobalVar.Between(strPortData, "&SerialNo=", "&OSVersion");

                        // When the additional info is empty, the JSON step is skipped and
                        // gstrBackwordCompatibilityMatrix keeps its earlier value.
                        if (!string.IsNullOrEmpty(strSnFData))
                        {
                            ClGaldenoJSONResponse objJOSNResponse = new ClGaldenoJSONResponse();
                            // If deserialization throws, or returns null so that the next line
                            // throws, the exception reaches the outer catch after finally clears
                            // the flag. In that case no offline thread starts and no reply is
                            // written.
                            objJOSNResponse = JsonConvert.DeserializeObject<ClGaldenoJSONResponse>(strSnFData);

                            string str = objJOSNResponse.BackwordCompatibilityMatrix;
                            // Only the first character of the matrix is kept, so "1…" stores "1".
                            // A null or empty matrix stores "0".
                            if (!string.IsNullOrEmpty(str))
                            {
                                GlobalVar.gstrBackwordCompatibilityMatrix = str.Substring(0, 1); // First letter for Accelerated Onboarding.
                            }
                            else
                            {
                                GlobalVar.gstrBackwordCompatibilityMatrix = "0";
                            }
                        }

                        try
                        {
                            // The delegate captures the three parsed values. The thread is marked
                            // background, and it runs alongside the reply built below rather than
                            // before it.
                            ThreadStart tskWorkerThread = delegate { objCF.OfflineProcessing(strSnFData, terminalID, strSerialNo); };
                            Thread trdMultilpeTask = new Thread(tskWorkerThread);
                            trdMultilpeTask.IsBackground = true;
                            trdMultilpeTask.Start();
                        }
                        catch (Exception ex)
                        {
                            // A failure to start the thread is only logged, and the reply below is
                            // still built and written.
                            Logger.Write_Error_Log("Exception in ProcessGetInstallStatusRequest : " + ex.Message.ToString(), 1, LogWriter);
                        }

                        // The reply is built from the possibly trimmed request, so it answers the
                        // newest request in the read.
                        string strGetInstallStatusResp = objCF.ProcessGetInstallStatusRequest(strPortData);
                        WriteSerialData(strGetInstallStatusResp, 'S');
                        }
                        finally
                        {
                        // The guard is cleared on every path, including when parsing,
                        // ProcessGetInstallStatusRequest or WriteSerialData throws.
                        GlobalVar.gstrIsRegistrationInProgress = string.Empty;
                        }

                    }

                }
                else if (strPortData.ToUpper().Contains("<<STX>><UPDATEINSTALLSTATUSREQUEST>"))
                {
                    GlobalVar.gstrLastRequest = strPortData;

                    // This is the same guard as in the install-status branch: while the flag is
                    // "TRUE", the request is dropped and gstrSerialData is cleared.
                    if (GlobalVar.gstrIsRegistrationInProgress == "TRUE") gstrSerialData = string.Empty;
                    else
                    {
                        // The flag stays "TRUE" while the update reply is built by objRegHandler
                        // and written.
                        GlobalVar.gstrIsRegistrationInProgress = "TRUE";
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Received UPDATEINSTALLSTATUSREQUEST from PED =>>" + strPortData);
                        string strUpdateInstallStatus = objRegHandler.ProcessUpdateInstallStatusRequest(strPortData);
                        WriteSerialData(strUpdateInstallStatus, 'S');

                        GlobalVar.gstrIsRegistrationInProgress = string.Empty;
                    }

                }
                else if (strPortData.ToUpper().Contains("<DOWNLOADRESP>") && strPortData.ToUpper().Contains("</DOWNLOADRESP>"))
                {
                    // A complete download response is stored in gstrTCPResponseData and sets
                    // intACKReceived to 1. gstrLastRequest gets the <DOWNLOADINGDATA> marker
                    // instead of the response text.
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Data Received from PED =>>");
                    intACKReceived = 1;
                    GlobalVar.gstrTCPResponseData = strPortData;
                    GlobalVar.gstrLastRequest = "<DOWNLOADINGDATA>";
                }
                else if (strPortData.ToUpper().Contains("FILEDOWNLOADERRESPONSE"))
                {
                    // The reply is the request that objBinUpgrade derives from this response, with
                    // the client thread number added. It is written with 'P', and the log masks it
                    // through Logger.Mask_Log.
                    string strReqforFileLog = objBinUpgrade.GetRequest(strPortData);

                    ClTelbedorBELTETRAHelper objTelbedorBELTETRAHelper = new ClTelbedorBELTETRAHelper();
                    strReqforFileLog = objTelbedorBELTETRAHelper.AppendThreadIDinRequest(strReqforFileLog, GlobalVar.gintClientNo);

                    WriteSerialData(strReqforFileLog, 'P');
                    LogWriter.Info("Request sent to BELTETRA: " + Logger.Mask_Log(strReqforFileLog));
                }

                else if (strPortData.ToUpper().Contains("<<STX>>[A]"))
                {
                    // An [A] configure request is recorded as the last request and then handed to
                    // ProcessConfigureRequest.
                    GlobalVar.gstrLastRequest = strPortData;
                    ProcessConfigureRequest(strPortData);
                }
                //CCThost Request
                else if (strPortData.ToUpper().Contains("<<STX>>[H]"))
                {
                    GlobalVar.gstrLastRequest = strPortData;

                    // The Enabled check means the stop callback is sent only while the XVER timer
                    // is running.
                    if (tmrStartSendXVERTimer.Enabled)
                    {
                        DoCallback(ServiceMessage.XVER_AUSTOP);
                    }

                    // The thread number compared is gintClientNo minus one, so with gintClientNo =
                    // 3 the text must contain "THRID=2". gstrPOSCCTACK is set only while it is
                    // empty, so the ACK is logged once until the field is emptied again.
                    if (strPortData.ToUpper().Contains("THRID=" + (GlobalVar.gintClientNo - 1)))
                    {
                        if (string.IsNullOrEmpty(gstrPOSCCTACK))
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "###-Host Request with ACK=>");
                            gstrPOSCCTACK = "YES";
                        }
                    }


                    // The host request is processed whether or not it carried the ACK marker.
                    ProcesssHostRequest(strPortData);
                }
                //POS Response
                else if (strPortData.ToUpper().Contains("<<STX>>[P]"))
                {
                    // Flags are set only when the response contains the expected POS response
                    // text, compared with case. The response is passed to ProcessPOSResponse
                    // whether or not it matched.
                    GlobalVar.gstrLastRequest = strPortData;

                    if (strPortData.Contains(strPOSExpectedResponse))
                    {
                        // For example, take gintClientNo = 2 and a strPOSExpectedResponse that
                        // contains BYPASSSCREENRESPONSE. A response containing "&THREADID=1" then
                        // sets gstrByPassACK. For any other expected response, the same text sets
                        // gstrPOSCCTACK instead, and each flag is set only while it is empty.
                        if (string.IsNullOrEmpty(GlobalVar.gstrByPassACK) && strPortData.ToUpper().Contains("&THREADID=" + (GlobalVar.gintClientNo - 1)) && strPOSExpectedResponse.ToUpper().Contains("BYPASSSCREENRESPONSE"))
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "###-POS Response with BYPASSACK=>");
                            GlobalVar.gstrByPassACK = "YES";
                        }
                        else if (string.IsNullOrEmpty(gstrPOSCCTACK) && strPortData.ToUpper().Contains("&THREADID=" + (GlobalVar.gintClientNo - 1)) && !strPOSExpectedResponse.ToUpper().Contains("BYPASSSCREENRESPONSE"))
                        {
                            gstrPOSCCTACK = "YES";
                            LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "###-POS Response with ACK=>");
                        }

                    }

                    //Processing POS Response
                    ProcessPOSResponse(strPortData);
                }
                else if (strPortData.ToUpper().Contains("<<STX>><<BYPASSACK>>"))
                {
                    GlobalVar.gstrLastRequest = strPortData;

                    // Kind 1 marks a bypass acknowledgement in ProcessACK.
                    ProcessACK(1);
                }
                else if (strPortData.ToUpper().Contains("<<STX>><<ACK>>"))
                {
                    GlobalVar.gstrLastRequest = strPortData;
                    // An ACK resets the heartbeat log counter, so the next six distinct heartbeats
                    // are logged again.
                    gintAvoidIteration = 0;
                    ProcessACK(0);
                }
                else if (strPortData.ToUpper().Contains("<<STX>>SIGN"))
                {
                    GlobalVar.gstrLastRequest = strPortData;

                    // Kind 2 answers a SIGN message with "OK".
                    ProcessACK(2);
                }
                else if (strPortData.ToUpper().Contains("<<STX>><<HEARTBEAT>>"))
                {
                    // A heartbeat equal to the last request, ignoring case, skips the logging, the
                    // ACK flags and the counter, but it still reaches ProcessHeartBeat below.
                    if (GlobalVar.gstrLastRequest.ToUpper() != strPortData.ToUpper())
                    {

                        // The counter starts at 0 after an ACK and rises once per distinct
                        // heartbeat. Counts 0 to 5 therefore log six heartbeats, and later ones
                        // are silent.
                        if (gintAvoidIteration <= 5)
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "******** " + strPortData + " ********");
                        }

                        //@@0608 RBA Global Changes for POS Response ACK for HeartBeat

                        if (strPortData.ToUpper().Contains("THRID=" + (GlobalVar.gintClientNo - 1))
                            && strPortData.ToUpper().Contains("SCRNID=") && !string.IsNullOrEmpty(strPOSExpectedResponse))
                        {
                            // A heartbeat for this client's thread that carries SCRNID= while a
                            // POS response is expected counts as an acknowledgement. It is a
                            // bypass ACK when the expected response is a bypass-screen response
                            // and gstrByPassACK is empty; otherwise it is the regular ACK, if
                            // gstrPOSCCTACK is empty.
                            if (!string.IsNullOrEmpty(strPOSExpectedResponse) && strPOSExpectedResponse.ToUpper().Contains("BYPASSSCREENRESPONSE")
                                && string.IsNullOrEmpty(GlobalVar.gstrByPassACK))
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "###-HeartBeat with BYPASSACK=>");
                                GlobalVar.gstrByPassACK = "YES";
                            }
                            else if (string.IsNullOrEmpty(gstrPOSCCTACK))
                            {
                                LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "###-HeartBeat with ACK=>");
                                gstrPOSCCTACK = "YES";
                            }
                        }
                        gintAvoidIteration += 1;
                    }

                    // The last request is updated unless the heartbeat carries both <IDLE_DATA>
                    // and the "400.13":"02" pair. Such a heartbeat leaves the earlier value in
                    // place for the next duplicate comparison and for the HEARTBEAT test in
                    // ProcessHeartBeat.
                    if (!strPortData.ToUpper().Contains("<IDLE_DATA>") || !strPortData.ToUpper().Contains("\"400.13\":\"02\""))
                    { GlobalVar.gstrLastRequest = strPortData; }

                    // Kind 0 lets ProcessHeartBeat send an alive reply when nothing else is
                    // pending.
                    ProcessHeartBeat(0, strPortData);
                }
                else if (strPortData.ToUpper().Contains("<<STX>><<HEARTBEAT_PED_REBOOTED>>"))
                {


                    if (tmrStartSendXVERTimer.Enabled)
                    {
                        DoCallback(ServiceMessage.XVER_AUSTOP);
                    }


                    // While registration is in progress, a reboot heartbeat is ignored; the
                    // assignment only clears the local parameter.
                    if (GlobalVar.gstrIsRegistrationInProgress == "TRUE")
                        strPortData = string.Empty;
                    else
                    {
                        //To Minimize app memory lvl by GC and Clear Unwanted Memory

                        MinimizeMemory();

                        // Two background threads start, one for objCF.SetPedVariable and one for
                        // ProcessFirstHeartBeat. The registration flag is set to "TRUE" between
                        // the two starts and is not cleared on this path, so later install-status,
                        // update and reboot-heartbeat messages are dropped until it is reset.
                        ThreadStart wosPedVariable = delegate { objCF.SetPedVariable(); };
                        Thread trdPedVariable = new Thread(wosPedVariable) { IsBackground = true };
                        trdPedVariable.Start();
                        GlobalVar.gstrIsRegistrationInProgress = "TRUE";
                        ThreadStart trdHB = delegate { ProcessFirstHeartBeat(strPortData); };
                        Thread thrPingHeartBeat = new Thread(trdHB) { IsBackground = true };
                        thrPingHeartBeat.Start();
                    }
                }
                else if (strPortData.ToUpper().Contains("<<STX>><FILEDOWNLOADER>") && strPortData.Contains("<<ETX>>"))
                {
                    // The <<ETX>> check, made with case, means only a complete file-downloader
                    // message reaches objLogMgr. Its reply is written with a space marker.
                    string strLogReply = objLogMgr.ProcessBELTETRALog(strPortData);
                    WriteSerialData(strLogReply, ' ');
                }
                else if (strPortData.ToUpper().Contains("<<STX>><<GETPOSCOM>>"))
                {
                    // Kind 4 replies with the configured baud rate.
                    ProcessACK(4);
                }
                else if (strPortData.ToUpper().Contains("<<STX>><GETREGISTERNAMEREQUEST"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received GetRegisterNameRequest from PED =>>" + strPortData);

                    if (tmrStartSendXVERTimer.Enabled)
                    {
                        DoCallback(ServiceMessage.XVER_AUSTOP);
                    }
                    // The register-name response takes nothing from the request text.
                    string strResp = objRegHandler.BuildGetRegisterNameResponse();
                    WriteSerialData(strResp, 'S');
                }
                else if (strPortData.ToUpper().Contains("<<STX>><GETAESDKREGISTRATIONREQUEST"))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received GetADSDKRegistrationRequest from PED =>>" + strPortData);
                    string strResp = objRegHandler.BuildGetAESDKRegistrationResponse(strPortData);
                    WriteSerialData(strResp, 'S');
                }
                else if (strPortData.ToUpper().Contains("<<STX>><PEDDEREGISTEREDREQUEST>"))
                {
                    int intFAStatus = 0;
                    string reply = string.Empty;
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received PEDDeRegisteredRequest from PED =>> " + strPortData);
                    // The parsed serial number only chooses the write marker ('S' if present,
                    // otherwise 'N') and is used for the push record. The reply text is the same
                    // approved response either way.
                    string strPedSerialNumber = GlobalVar.Between(strPortData, "&SerialNumber=", "</PEDDeRegisteredRequest>");
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received PED serial number from PED =>> " + strPedSerialNumber);

                    reply = "<PEDDeRegisteredResponse>&ResponseCode=00000&ResponseText=Approved</PEDDeRegisteredResponse>" + "&AdditionalInfo=&JParam={}&ISOParams={}";
                    if (!string.IsNullOrEmpty(strPedSerialNumber))
                    {
                        WriteSerialData(reply, 'S');
                    }
                    else
                    {
                        WriteSerialData(reply, 'N');
                    }
                    // After replying, the XVER timer is started and the form-agent file is pushed.
                    // Only a push result of 1 is recorded against the serial number; any other
                    // value is logged as a failure.
                    DoCallback(ServiceMessage.XVER_AUSTART);
                    intFAStatus = objAutoInstallManager.PushOSorDummyToBELTETRA(string.Empty, ServiceManager.UtilityManager.AESDK_CONFIG.FORMAGENTFILENAME);
                    if(intFAStatus== 1)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "File " + ServiceManager.UtilityManager.AESDK_CONFIG.FORMAGENTFILENAME + "  pushed successfully, Result =>> " + intFAStatus);
                        clSnFDBHandler.InsertFAPushStatus(strPedSerialNumber);
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Failed to push file " + ServiceManager.UtilityManager.AESDK_CONFIG.FORMAGENTFILENAME + " , Result =>> " + intFAStatus);
                    }
                }

                else if (strPortData.Contains("GetDeviceDetailsResponse"))
                {
                    // This message is matched with case. When the old SDK setting is on and
                    // FlagADKXVer is true, the setting is written as "0" and the flag is cleared,
                    // so later matches take the log-only branch. The service restarts only when
                    // ADSDK_DLL_PATH is empty; otherwise the log asks for a manual POS restart.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISOLDSTDSDK && FlagADKXVer == true)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Received new GetDeviceDetailsResponse From PED. Restart TelbedorEnterpriseService- Switch to ADK ");
                        ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("ISOLDSTDSDK", "0");
                        FlagADKXVer = false;
                        if (String.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                            GlobalVar.RestartTelbedorPOSEnterpriseService();
                        else LogWriter.Info(GlobalVar.gThreadNo(1) + "Please restart the POS in case of ADSDK/DLL base solution");
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Unable to switch ADK. AESDK_CONFIG.ISOLDSTDSDK = " + ServiceManager.UtilityManager.AESDK_CONFIG.ISOLDSTDSDK + "  FlagADKXVer = " + FlagADKXVer);
                    }
                }
                else if ((strPortData.Contains("{\"HeartBeat\":{}}")) || (strPortData.Contains("{\"HeartBeat\":{")) ||
                    (strPortData.Contains("GetInstallStatusRequest\":")) || (strPortData.Contains("\"ApiName\":\"GetInstallStatusRequest\"")) || (strPortData.Contains("{\"GetPosComRequest\":")))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Received from PED =>> " + strPortData);
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISOLDSTDSDK && FlagADKHearBeat == true)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Received new {\"HeartBeat\":{}} / {\"HeartBeat\":{ / GetInstallStatusRequest / GetPosComRequest  From PED-Restart TelbedorEnterpriseService- Switch to ADK ");
                        ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("ISOLDSTDSDK", "0");
                        FlagADKHearBeat = false;
                        if (String.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                            GlobalVar.RestartTelbedorPOSEnterpriseService();
                        else LogWriter.Info(GlobalVar.gThreadNo(1) + "Please restart the POS in case of ADSDK/DLL base solution");
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Unable to switch ADK. AESDK_CONFIG.ISOLDSTDSDK = " + ServiceManager.UtilityManager.AESDK_CONFIG.ISOLDSTDSDK + "  FlagADKHearBeat = " + FlagADKHearBeat);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write_Error_Log("ProcessSerialPortData - Exception - " + ex.Message, 1, LogWriter);
            }
        }

        /// <summary>
        /// Answers a heartbeat through the first branch that applies: a re-registration reply, then
        /// the XVER command step, then forwarding a pending request, then an idle-data reply, and
        /// last an alive reply. At most one of these runs per call. Only intType 0 reaches the
        /// alive reply; any other value with no earlier branch sends nothing.
        /// </summary>
        private void ProcessHeartBeat(int intType, string strPortData)
        {
            try
            {
                // While both the terminal ID and the serial ID are empty, up to five
                // re-registration responses are sent. The counter goes from 0 to 4, and once it
                // reaches 5 this branch is skipped.
                if (heartBeatGetInstallStatusCnt <= 4 && string.IsNullOrEmpty(GlobalVar.gstrTerminalID)
                    && string.IsNullOrEmpty(GlobalVar.gstrSerialID))
                {
                    Logger.Write_Info_Log("HeartBeat GetInstallStatus Count : " + heartBeatGetInstallStatusCnt, 1, LogWriter);
                    string strResp = objCF.BuildBELTETRAReRegGetInstallStatusResp();
                    WriteSerialData(strResp, 'S');
                    heartBeatGetInstallStatusCnt++;
                }
                else if (tmrStartSendXVERTimer.Enabled && GlobalVar.gstrLastRequest.ToUpper().Contains("HEARTBEAT"))
                {
                    // This is reached when the timer is running and the last recorded request is a
                    // heartbeat. The timer is stopped before ProcessBELTETRACommands runs.
                    DoCallback(ServiceMessage.XVER_AUSTOP);
                    ProcessBELTETRACommands();
                }
                else if (GlobalVar.gstrTCPRequestData.ToUpper().Contains("REQUEST>")
                    || GlobalVar.gstrTCPRequestData.ToUpper().Contains("REQUEST\":{"))
                {

                    // A pending signature-status request is wrapped with DateTime, EncFlag=0 and
                    // TxnDetails only when an earlier forward set gstrIsResponseSend to "NO" and
                    // the expected response is a PLCC application or signature response. In that
                    // case the expected response and the last request keep their values.
                    if (GlobalVar.gstrIsResponseSend == "NO" && GlobalVar.gstrTCPRequestData.ToUpper().Contains("GETSIGNATURESTATUSREQUEST")
                        && (strPOSExpectedResponse.ToUpper().Contains("PLCCAPPLICATIONRESPONSE")
                        || strPOSExpectedResponse.ToUpper().Contains("SIGNATURERESPONSE")))
                    {
                        // "hh" gives a 12-hour clock with no AM/PM marker, so 14:05:09 appears as
                        // "020509" in the time part.
                        WriteSerialData("&DateTime=" + DateTime.Now.ToString("MMddyyyyhhmmss") + "&EncFlag=0&TxnDetails=" + GlobalVar.gstrTCPRequestData, 'P');
                        GlobalVar.gstrTCPRequestData = string.Empty;
                    }
                    else
                    {
                        // Other pending requests are forwarded as they are, and the expected
                        // response derived from them becomes both strPOSExpectedResponse and
                        // gstrLastRequest. Clearing gstrTCPRequestData stops the next heartbeat
                        // from resending the request.
                        string strTCPResponse = GlobalVar.gstrTCPRequestData;
                        GlobalVar.gstrIsResponseSend = "NO";
                        WriteSerialData(strTCPResponse, 'P');
                        strPOSExpectedResponse = objTelbedorBELTETRAHelper.GetExpectedResponse(strTCPResponse, GlobalVar.gintClientNo);
                        GlobalVar.gstrLastRequest = strPOSExpectedResponse;
                        GlobalVar.gstrTCPRequestData = string.Empty;
                    }
                }

                else if (strPortData.ToUpper().Contains("<IDLE_DATA>"))
                {
                    // Idle data is answered by the helper, which may update
                    // strHBRequestTicketNumber through ref.
                    string strReply = ClBELTETRAHelper.ProcessIdleData(strPortData, ref strHBRequestTicketNumber);
                    WriteSerialData(strReply, ' ');
                }
                else if (intType == 0)
                {
                    // Trace values "01" to "03" are sent once with the alive reply and then reset
                    // to "00". "00" and any other value send a plain alive reply.
                    switch (GlobalVar.gstrEnabletrace)
                    {
                        case "00":
                            WriteSerialData("<<ALIVE>>", ' ');
                            break;
                        case "01":
                            WriteSerialData("<<ALIVE>><TRACE_PARAMS>01</TRACE_PARAMS>", ' ');
                            GlobalVar.gstrEnabletrace = "00";
                            break;
                        case "02":
                            WriteSerialData("<<ALIVE>><TRACE_PARAMS>02</TRACE_PARAMS>", ' ');
                            GlobalVar.gstrEnabletrace = "00";
                            break;
                        case "03":
                            WriteSerialData("<<ALIVE>><TRACE_PARAMS>03</TRACE_PARAMS>", ' ');
                            GlobalVar.gstrEnabletrace = "00";
                            break;
                        default:
                            WriteSerialData("<<ALIVE>>", ' ');
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write_Error_Log("ProcessHeartBeat - Exception - " + ex.Message, 1, LogWriter);
            }
        }

        /// <summary>
        /// Maps an acknowledgement kind to flag updates or a short reply. Kind 0 sets gstrPOSCCTACK
        /// and intACKReceived; kind 1 sets gstrByPassACK and intACKReceived; kind 2 replies "OK";
        /// kind 3 sets only intACKReceived; kind 4 sends the baud rate; any other value is only
        /// logged.
        /// </summary>
        private void ProcessACK(int intType)
        {
            try
            {
                switch (intType)
                {
                    case 0:
                        // gintACKforDispTkt is 1 when the acknowledged message expected a
                        // CCTTICKETDISPLAY response, and 0 otherwise.
                        if (strPOSExpectedResponse.ToUpper().Contains("CCTTICKETDISPLAY"))
                            gintACKforDispTkt = 1;
                        else gintACKforDispTkt = 0;

                        LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Got ACK from PED.");
                        gstrPOSCCTACK = "YES";
                        intACKReceived = 1;
                        break;
                    case 1:
                        LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Got BYPASSACK from PED.");
                        GlobalVar.gstrByPassACK = "YES";
                        intACKReceived = 1;
                        break;
                    case 2:
                        LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Got ACKSIGN from PED.");
                        WriteSerialData("OK", ' ');
                        break;
                    case 3:
                        LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Got ACK from PED.");
                        intACKReceived = 1;
                        break;
                    case 4:
                        LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Got GETPOSCOM request from PED, sending baud rate to BELTETRA.");
                        // The baud rate comes from AESDK_CONFIG.BAUD_RATE and is sent after
                        // "&BaudRate=".
                        WriteSerialData("<<SETPOSCOM>>&BaudRate=" + ServiceManager.UtilityManager.AESDK_CONFIG.BAUD_RATE, ' ');
                        break;
                    default:
                        LogWriter.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Got invalid data from PED");
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged under the client number instead of the 1 that the other
                // methods pass.
                Logger.Write_Error_Log("[ProcessACK] Exception : " + ex.Message, GlobalVar.gintClientNo, LogWriter);
            }
        }
        #endregion Private Methods
    }
    #endregion
}
