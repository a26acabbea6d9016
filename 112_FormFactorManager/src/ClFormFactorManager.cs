using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using log4net;
using System.Reflection;
using TransactionManager.TransactionHandler;
using System.Threading;
using FormFactorManager.MelvoRix;
using TransactionManager.MessageBuilder;
using System.Globalization;
using System.Net;
using System.IO;
using System.Management;
using TransactionManager.BinManagement;
using ServiceManager.ResponseHandler;
using ServiceManager.RegistrationManager;
using static ServiceManager.UtilityManager.GlobalVar;
using SelnoRo;
using ServiceManager.LoggerManager;
using ServiceManager.SecurityManager;
using ServiceManager.UtilityManager;
using FormFactorManager.BTHandler;
using TransactionManager.SDKRegistration;
using Timer = System.Timers.Timer;
using FormFactorManager.AutoInstall;
using UtilityManager = ServiceManager.UtilityManager;
using LoggerManager = ServiceManager.LoggerManager;

using SnFManager = TransactionManager.DbManager.ClLanteZaMPOSSaFManager;
namespace FormFactorManager
{
    /// <summary>
    /// Instance fields hold the per-instance state: the socket, the timeout, the outdoor flag and
    /// the batch upload time. The failure counter and objAutoInstall are static, so every instance
    /// of this class shares them.
    /// </summary>
    public class ClFormFactorManager
    {
        #region Private Member Variables

        /// <summary>
        /// log4net logger for this class; most messages are prefixed with GlobalVar.gThreadNo of
        /// the client or thread number.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Connection to MelvoRix on 127.0.0.1. ConnectMelvoRix creates it and reuses it while it
        /// reports Connected. The receive-timeout path closes it and sets it to null, so the next
        /// request opens a new one.
        /// </summary>
        private Socket m_socClient;
        /// <summary>
        /// Receive timeout in milliseconds. ProcessRequest recomputes it for every non-empty
        /// request, and the socket then waits this value plus 5000 ms for a reply. The
        /// constructor's default is TIME_OUT seconds × 1000, or 180000 when TIME_OUT is not
        /// positive; for example, TIME_OUT 60 gives 60000.
        /// </summary>
        private int intAESDKTimeOut = 0;

        /// <summary>
        /// Builds error and status responses that are returned to the POS without contacting
        /// MelvoRix; a few branches create their own ClXMLRespMsgBuilder instead.
        /// </summary>
        ClXMLRespMsgBuilder objResponseBuilder = new ClXMLRespMsgBuilder();
        /// <summary>
        /// Used by ExitSWCommunicator to delete lock files and by InitSWCommunicator for the
        /// inKeyExchangeMins value it logs; the auto restart threads create their own helper.
        /// </summary>
        ClTelbedorBELTETRAHelper ObjBELTETRAHelper;
        /// <summary>
        /// Listener created by InitSWCommunicator; ExitSWCommunicator and ClearBeltetraStatus act
        /// on whatever instance this field holds when they run.
        /// </summary>
        ClSWCommunicator ObjSWCommunicator;
        /// <summary>
        /// Port text for the MelvoRix socket; the constructor replaces this initial value with
        /// AESDK_CONFIG.BELTETRA_PORT.
        /// </summary>
        private string gstrPORT = "8030";
        /// <summary>
        /// Count of failed MelvoRix connects, sends and receives, shared by all instances. Reaching
        /// 3 calls RestartAESDKServiceInThread, and a received reply or ClearBeltetraStatus sets it
        /// back to 0.
        /// </summary>
        private static int inConnectionToMelvoRixFailedAttempts = 0;
        /// <summary>
        /// Hour and minute of the daily batch upload. CheckBatchUpload sets them once, and each
        /// CallBatchUploadTimer tick compares them with the clock.
        /// </summary>
        int strBatchUploadHrs;
        int strBatchUploadMins;
        /// <summary>
        /// Stays null unless POS_MODE is 1 when InitSWCommunicator runs; ExitSWCommunicator checks
        /// it for null before aborting.
        /// </summary>
        Thread threadAutoInstall = null;
        #endregion Private Member Variables
        /// <summary>
        /// Created by InitSWCommunicator only in POS_MODE 1. ExitSWCommunicator checks it for null
        /// before stopping its socket and timer.
        /// </summary>
        public static ClTCPMXAutoInstall objAutoInstall = null;
        /// <summary>
        /// Set per request in POS_MODE 21 from the POSID tag. When true, the request bypasses
        /// ClADSDKHandler and takes the request building path to MelvoRix.
        /// </summary>
        private bool IsOutdoorTransaction = false;

        #region public Method(s)

        /// <summary>
        /// Constructor
        /// </summary>
        public ClFormFactorManager()
        {
            // The helper is created here because InitSWCommunicator and ExitSWCommunicator use it
            // without a null check.
            ObjBELTETRAHelper = new ClTelbedorBELTETRAHelper();
            // A configured TIME_OUT in seconds becomes milliseconds, for example 90 → 90000; zero
            // or a negative value falls back to 180000 ms.
            if (ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT > 0)
                intAESDKTimeOut = ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT * 1000;    //Length in milliseconds
            else
                intAESDKTimeOut = 180000;    //Length in milliseconds

            // The configured port replaces the "8030" field value unconditionally, so
            // ConnectMelvoRix uses the port from the configuration.
            gstrPORT = Convert.ToString(ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_PORT);
        }

        /// <summary>
        /// Start the SW Communicator to listen all the request from PC
        /// </summary>
        public int InitSWCommunicator()
        {
            // Holds the result of StartListening. If an exception happens after listening has
            // started, that value is still returned; if it happens before, 0 is returned.
            int returnvalue = 0;
            try
            {
                LoggerManager.Logger.Write_Info_Log("InitSWCommunicator, Start listening SWCommunicator", 0, log);
                // A new listener replaces any previous one in the field, which lets
                // RestartSocketPortForADSDK call ExitSWCommunicator and then this method again.
                ObjSWCommunicator = new ClSWCommunicator();
                returnvalue = ObjSWCommunicator.StartListening();
                // The registration flag is only logged here; no registration is attempted on this
                // path.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "ADSDK already registered.");
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "ISREGISTERED: N");
                }
                // Auto installation runs only in POS_MODE 1, on a background thread so it does not
                // keep the process alive.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 1)
                {
                    objAutoInstall = new ClTCPMXAutoInstall();
                    log.Info(GlobalVar.gThreadNo(1) + "Auto Installation Process has Started");
                    ThreadStart StartAutoInstall = new ThreadStart(() =>
                    {
                        objAutoInstall.mTimerForDoAutoInstallation();
                    });
                    // The thread is kept in the field so that ExitSWCommunicator can stop and abort it.
                    threadAutoInstall = new Thread(StartAutoInstall);
                    threadAutoInstall.IsBackground = true;
                    threadAutoInstall.Start();
                }
                // The auto restart timer gets its own helper instance and runs on a foreground
                // thread, because IsBackground is left false.
                ThreadStart StartAutoRestart = new ThreadStart(() => { new ClTelbedorBELTETRAHelper().StartAutoRestartCheckTimer(); });
                Thread threadAutoRestartTimer = new Thread(StartAutoRestart);
                threadAutoRestartTimer.Start();
                // AUTO_RES_TIME.Substring(0, 3) throws when the value is shorter than three
                // characters. The catch then logs the error after the listener and threads have
                // already started, and the listener's result is still returned.
                log.Info(GlobalVar.gThreadNo(1) + "Service auto restart time: " +
                    ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_RES_TIME.Substring(0, 3) + ObjBELTETRAHelper.inKeyExchangeMins);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in InitSWCommunicator: " + ex.Message);
            }
            return returnvalue;
        }

        /// <summary>
        /// Stop the WS Communicator
        /// </summary>
        public void ExitSWCommunicator()
        {
            try
            {
                LoggerManager.Logger.Write_Info_Log("ExitSWCommunicator, Stop listening SWCommunicator", 0, log);
                // The steps run in this order: stop the listener, delete the lock files, stop the
                // auto-install socket, stop its timer and abort its thread. An exception at any
                // step skips every later step and is only logged. For example, ObjSWCommunicator
                // is null when InitSWCommunicator never ran.
                ObjSWCommunicator.StopListening();
                ObjBELTETRAHelper.DeleteAllLockFiles();
                // objAutoInstall is static, so this stops the auto-install object created by
                // whichever instance last ran InitSWCommunicator in mode 1.
                if (objAutoInstall != null)
                    objAutoInstall.StopAutoInstallationScoket();
                if (threadAutoInstall != null)
                {
                    if (objAutoInstall != null)
                    {
                        objAutoInstall.Stoptimer();
                        LoggerManager.Logger.Write_Info_Log("End of Thread-AutoInstall", 0, log);
                    }
                    threadAutoInstall.Abort();
                }
                LoggerManager.Logger.Write_Info_Log("End of ExitSWCommunicator", 0, log);
            }
            catch (Exception ex)
            {
                log.Error("Error in ExitSWCommunicator : " + ex.Message);
            }
        }

        /// <summary>
        /// Clear BELTETRA status, which occur due to service restart option in BELTETRA.
        /// </summary>
        public void ClearBeltetraStatus()
        {
            try
            {
                // The null check lets this run before InitSWCommunicator has created a listener;
                // the failure counter below is reset either way.
                if (ObjSWCommunicator != null)
                    ObjSWCommunicator.ClearBeltetraStatus();
                // The failure count is reset so that a restart requested from BELTETRA does not count
                // toward the next automatic restart.
                inConnectionToMelvoRixFailedAttempts = 0;
                LoggerManager.Logger.Write_Info_Log("Cleared BELTETRA status", 0, log);
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Info_Log("Error in ClearBeltetraStatus: " + ex.Message, 0, log);
            }
        }

        /// <summary>
        /// Loads new isomapping and string keys mapping where each field is represented by numbers forming a string.
        /// using that value we find custom iso key corresponding to it from the file.
        /// </summary>
        public void InitializeFFM()
        {
            try
            {
                // The ISO and string key mappings load first, before the rule set and any
                // mode-specific setup. An exception at any step skips all later steps, including
                // the failed reversal thread.
                GlobalVar.LoadJsonISOAndStringKeyMappingFromFile();
                string dllpath = string.Empty;
                // The rule set folder is ADSDK_DLL_PATH with a trailing backslash, for example
                // C:\SDK → C:\SDK\. When the setting is empty, the application base directory is
                // used.
                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    dllpath = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH + "\\";
                }
                else
                {
                    dllpath = AppDomain.CurrentDomain.BaseDirectory;
                }
                ClValidationEngine validator = new ClValidationEngine();
                validator.LOAD_RULE_SET(dllpath);
                // POS_MODE 1 only logs the registration state and may start dual back office
                // threads. Modes 26, 27 and 21 run AESDKStartup and then key exchange. Other modes
                // do neither.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 1)
                {
                    //if AESDK REGISTRATION STATUS IS N THEN BYPASS CHECKING.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SENDREGREQUESTVIACCT)
                    {
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "AESDK is already registered.");
                        }
                        else if (!ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "ISREGISTERED: N");
                        }
                    }
                    //Dual back office
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE && ServiceManager.UtilityManager.AESDK_CONFIG.MASTERORSLAVE == 2)
                    {
                        // Both dual back office threads start only when ISDUALBACKOFFICE is set
                        // and MASTERORSLAVE is 2. They share one ClDualBOManager and run as
                        // background threads.
                        ClDualBOManager objDualBO = new ClDualBOManager();
                        ThreadStart ObjStrtForSyncDataBase = new ThreadStart(objDualBO.SyncDataBase);
                        Thread ObjETFORSync = new Thread(ObjStrtForSyncDataBase);
                        ObjETFORSync.IsBackground = true;
                        ObjETFORSync.Start();

                        ThreadStart ObjStrtForUploadSlaveLogs = new ThreadStart(objDualBO.UploadSlaveLogs);
                        Thread ObjETUploadSlaveLogs = new Thread(ObjStrtForUploadSlaveLogs);
                        ObjETUploadSlaveLogs.IsBackground = true;
                        ObjETUploadSlaveLogs.Start();
                    }
                }
                else if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26 ||
                    ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27 ||
                    ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                {
                    // AESDKStartup runs before the key exchange, so in modes 26 and 21
                    // registration is attempted first. DoKeyExchangeForADSDK is then called with 1
                    // and an empty string.
                    AESDKStartup();
                    ClADSDKHandler objADSDKHandler = new ClADSDKHandler();
                    objADSDKHandler.DoKeyExchangeForADSDK(1, "");
                }
                // Failed reversals are processed in every POS mode, on a background thread with
                // its own SnFManager instance.
                ThreadStart ObjStrtForFailedReversalTable = new ThreadStart(() => { new SnFManager().ProcessFailedReversalTable(); });
                Thread ObjETForRevProcess = new Thread(ObjStrtForFailedReversalTable) { IsBackground = true };
                ObjETForRevProcess.Start();
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in initializeFFM : " + ex.Message);
            }
        }

        /// <summary>
        /// To do Ending Process.
        /// </summary>
        public void ExitFFM()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Stop RegisterAESDK thread");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in ExitFFM: " + ex.Message);
            }
        }

        /// <summary>
        /// Method To Process Request where we check request format then we convert to 
        /// custom response according to beltetra spec and then we send it to aurussdk=>aurushost
        /// and then we wait for response from service then we send back response to pos
        /// from that function.
        /// </summary>
        public string ProcessRequest(string strRequest, int intclientNumber)
        {
            // orgReq will keep the request as received. valResult is filled by the request
            // builder. pingTimeOut stays -1 unless the JSON timeout lookup runs.
            string strResponse = string.Empty;
            string orgReq = string.Empty;
            bool transBuild = false;
            string locationInfo = string.Empty;
            int pingTimeOut = -1;
            try
            {
                #region OLD BELTETRA APP CHECK

                //to stop sending transactions to BELTETRA if FTPS file name AESDKAPP rather than AESDK detected on begining
                if ((GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED &&
                    !strRequest.Contains("<BELTETRATicketDisplayRequest>") &&
                    !strRequest.Contains("<TransRequest>") &&
                    !strRequest.Contains("<CloseTransactionRequest>") &&
                    !strRequest.Contains("<RestartBELTETRARequest>") &&
                    !strRequest.Contains("<CalibrationRequest>") &&
                    !strRequest.Contains("<CalibrateBELTETRARequest>") &&
                    !strRequest.Contains("<ShowScreenRequest>") &&
                    !strRequest.Contains("<GetStatusRequest>") &&
                    strRequest.Contains("<GetCardBINRequest>") && ServiceManager.UtilityManager.AESDK_CONFIG.CLIENT_MODE != 3))
                {
                    // Taken together, the conditions refuse only requests that contain
                    // <GetCardBINRequest> and none of the listed tags. They apply only while
                    // FLG_OLD_BELTETRA_APP_DETECTED is set and CLIENT_MODE is not 3. Such requests
                    // get 40006 REQUEST NOT SUPPORTED without reaching any handler.
                    ClXMLRespMsgBuilder objRespMsgBuilder = new ClXMLRespMsgBuilder();
                    strResponse = objRespMsgBuilder.GetResponse(false, false, strRequest, "",
                        "40006", "REQUEST NOT SUPPORTED", null);
                    LoggerManager.Logger.Write_Info_Log("Sending Request Not Supported Response : " + strResponse, intclientNumber, log);
                    return strResponse;
                }

                #endregion OLD BELTETRA APP CHECK

                LoggerManager.Logger.Write_Debug_Log("In Process Request ", intclientNumber, log);
                // strRequest may later be replaced by the BELTETRA-format request. Error
                // responses, training responses and registration use orgReq instead.
                orgReq = strRequest;

                VALIDATION_RESULT valResult = new VALIDATION_RESULT();
                APIXmlReqMsgBuilder objRequestMsgBuilder = new APIXmlReqMsgBuilder();

                #region FORMFACTOR PATH

                // check BELTETRA id and set for outdoor
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                {
                    // A POSID value starting with D marks an outdoor transaction, so <POSID>D12 →
                    // true and <POSID>12 → false. The field is only updated in mode 21, so other
                    // modes keep whatever value it last had.
                    if (strRequest.Contains("<POSID>D")) IsOutdoorTransaction = true;
                    else IsOutdoorTransaction = false;
                }

                #endregion FORMFACTOR PATH

                #region AESDK PATH

                // An empty request skips timeout handling and routing and goes straight to the
                // registration check and the MelvoRix exchange below. Otherwise the timeout is
                // taken from an XML <TIMEOUT> tag, then from <SCREENTIMEOUT>, then from a JSON
                // TimeOut or ScreenTimeOut field.
                if (!string.IsNullOrEmpty(strRequest))
                {
                    //Check for Timeout tag and set the timeout
                    if (strRequest.ToUpper().Contains("<TIMEOUT>") &&
                       strRequest.ToUpper().Contains("</TIMEOUT>"))
                    {
                        // A non-numeric tag value throws here, and the outer catch answers BELTETRA
                        // CONNECTION FAIL.
                        intAESDKTimeOut = Convert.ToInt32(GlobalVar.Between(
                           strRequest.ToUpper(), "<TIMEOUT>", "</TIMEOUT>"));
                        // The tag is matched on the upper-cased request, so tag case does not
                        // matter. Seconds become milliseconds, for example <TIMEOUT>30</TIMEOUT> →
                        // 30000. A value of 0 or less falls back to the configured TIME_OUT, or to
                        // 180000.
                        if (intAESDKTimeOut > 0)
                        {
                            intAESDKTimeOut = intAESDKTimeOut * 1000;
                        }
                        else
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT > 0)
                                intAESDKTimeOut = ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT * 1000;    //Length in milliseconds
                            else
                                intAESDKTimeOut = 180000;    //Length in milliseconds
                        }
                        LoggerManager.Logger.Write_Debug_Log("TIMEOUT" + intAESDKTimeOut, intclientNumber, log);
                    }
                    else if (strRequest.ToUpper().Contains("<SCREENTIMEOUT>") &&
                       strRequest.ToUpper().Contains("</SCREENTIMEOUT>"))
                    {
                        // Same conversion as the <TIMEOUT> branch, used only when that tag is
                        // absent; a non-numeric value here also ends in the outer catch.
                        intAESDKTimeOut = Convert.ToInt32(GlobalVar.Between(
                           strRequest.ToUpper(), "<SCREENTIMEOUT>", "</SCREENTIMEOUT>"));
                        if (intAESDKTimeOut > 0)
                        {
                            intAESDKTimeOut = intAESDKTimeOut * 1000;
                        }
                        else
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT > 0)
                                intAESDKTimeOut = ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT * 1000;    //Length in milliseconds
                            else
                                intAESDKTimeOut = 180000;    //Length in milliseconds
                        }
                        LoggerManager.Logger.Write_Debug_Log("SCREENTIMEOUT" + intAESDKTimeOut, intclientNumber, log);
                    }
                    else
                    {
                        // getConfigTimeout returns 0 when no JSON timeout field is present. Plain
                        // requests therefore reset the timeout to the configured default instead
                        // of keeping the previous request's value.
                        pingTimeOut = getConfigTimeout(strRequest);
                        if (pingTimeOut > 0)
                        {
                            intAESDKTimeOut = pingTimeOut * 1000;
                        }
                        else
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT > 0)
                                intAESDKTimeOut = ServiceManager.UtilityManager.AESDK_CONFIG.TIME_OUT * 1000;    //Length in milliseconds
                            else
                                intAESDKTimeOut = 180000;    //Length in milliseconds
                        }
                    }
                    // Modes 26, 27 and 5, and indoor mode 21 requests, are answered entirely by
                    // ClADSDKHandler and never use the MelvoRix socket. Mode 4 goes to
                    // ClBTHandler. Outdoor mode 21 requests and every other mode reach the request
                    // building branch.
                    ClXMLRespMsgBuilder objRespMsgBuilder = new ClXMLRespMsgBuilder();

                    //AESDK and FF PATH
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26 ||
                        ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 27 ||
                        (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21 && !IsOutdoorTransaction) || //21 => SCO MODE (INDOOR OUTDOOR)
                        ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 5)
                    {
                        // Mode 5 accepts only TransRequest and CloseTransactionRequest. Anything
                        // else gets 40006 before training mode is checked.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 5 && !strRequest.ToUpper().Contains("<TRANSREQUEST>") && !strRequest.ToUpper().Contains("<CLOSETRANSACTIONREQUEST>"))
                        {
                            strResponse = objRespMsgBuilder.GetResponse(false, false, strRequest, "",
                                    "40006", "REQUEST NOT SUPPORTED", null);
                            LoggerManager.Logger.Write_Info_Log("Sending Request Not Supported Response : " + strResponse, intclientNumber, log);
                            return strResponse;
                        }
                        // In training mode the handler is skipped, and a response built from the
                        // original request with the first flag true is returned.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.TRAINING_MODE)
                        {
                            strResponse = objRespMsgBuilder.GetResponse(true, false, orgReq, "",
                               "", "", null);
                            LoggerManager.Logger.Write_Info_Log("Sending training mode response : " + strResponse, intclientNumber, log);
                            return strResponse;
                        }
                        ClADSDKHandler objADSDKHandler = new ClADSDKHandler();
                        strResponse = objADSDKHandler.ProcessADSDKRequest(strRequest, intclientNumber);
                        // Mask_Log is applied only to the logged copy; the unmasked response is
                        // returned to the caller.
                        string trnsResp = LoggerManager.Logger.Mask_Log(strResponse);
                        LoggerManager.Logger.Write_Info_Log("Sending response : " + trnsResp, intclientNumber, log);
                        return strResponse;
                    }
                    else if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 4)
                    {
                        // Training mode is checked before the busy flag, so training responses
                        // neither read nor change gstrIsResponseSend.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.TRAINING_MODE)
                        {
                            strResponse = objRespMsgBuilder.GetResponse(true, false, orgReq, "", "", "", null);
                            LoggerManager.Logger.Write_Info_Log("Sending training mode response : " + strResponse, intclientNumber, log);
                            return strResponse;
                        }
                        // gstrIsResponseSend acts as a busy flag in mode 4: it is "NO" while a
                        // request is in progress and "YES" once a response has gone out. While it
                        // is "NO", only BypassScreenRequest and CloseTransactionRequest get
                        // through; any other request gets 40097 BELTETRA IS BUSY.
                        if (ServiceManager.UtilityManager.GlobalVar.gstrIsResponseSend == "NO" && !orgReq.ToUpper().Contains("<BYPASSSCREENREQUEST>") && !orgReq.ToUpper().Contains("<CLOSETRANSACTIONREQUEST>"))
                        {
                            return objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40097", "BELTETRA IS BUSY", null);
                        }
                        else
                        {
                            // The flag is set to "NO" before any check, so every early return
                            // below sets it back to "YES" itself.
                            GlobalVar.gstrIsResponseSend = "NO";
                            ClBTHandler objBThandler = new ClBTHandler();
                            // When no ping is already running and PingDevice(1) fails, a second
                            // PingDevice(1) call is made. The request is then answered 40099
                            // BELTETRA NOT READY whatever that call returns.
                            if (!ClE355Communicator.PiggingInProcess)
                            {
                                if (!ClE355Communicator.Instance.PingDevice(1))
                                {
                                    ClE355Communicator.Instance.PingDevice(1);
                                    strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40099", "BELTETRA NOT READY", null);
                                    GlobalVar.gstrIsResponseSend = "YES";
                                    return strResponse;
                                }
                            }
                            else
                            {
                                // A ping already in progress answers 40097 and sets the busy flag
                                // back to "YES".
                                log.Info("Ping in process...");
                                GlobalVar.gstrIsResponseSend = "YES";
                                strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40097", "BELTETRA IS BUSY", null);
                                return strResponse;
                            }
                            strResponse = objBThandler.ProcessBTRequest(strRequest, intclientNumber);
                            string trntResp = LoggerManager.Logger.Mask_Log(strResponse);
                            // If ClBTHandler.IsByPass is set and this request is neither a bypass
                            // screen request nor a close request, an empty string is returned and
                            // the flag stays "NO". The next request then gets 40097 unless it is
                            // one of those two. Completing one of them sets the flag to "YES" and
                            // clears IsByPass.
                            if (ClBTHandler.IsByPass && (!orgReq.ToUpper().Contains("<BYPASSSCREENREQUEST>") && !orgReq.ToUpper().Contains("<CLOSETRANSACTIONREQUEST>")))
                            {
                                return string.Empty;
                            }
                            LoggerManager.Logger.Write_Info_Log("Sending response : " + trntResp, intclientNumber, log);
                            ServiceManager.UtilityManager.GlobalVar.gstrIsResponseSend = "YES";
                            if (ClBTHandler.IsByPass) ClBTHandler.IsByPass = false;
                            return strResponse;
                        }
                    }

                    #region REQUEST BUILDING

                    else if (!strRequest.Contains("getAutoInstallationDetailsRequest") &&
                       !strRequest.Contains("registerFormfactorRequest") &&
                       !strRequest.Contains("confirmUpgradeEventStatusRequest"))
                    {
                        // The raw request is kept globally before it is rewritten into BELTETRA format,
                        // because strRequest is replaced by the built request below.
                        ServiceManager.UtilityManager.GlobalVar.strXMLRequest = strRequest; //assign the current request
                        // Requests naming auto-installation details, form factor registration or
                        // upgrade status confirmation never enter this branch and go unchanged to
                        // MelvoRix after the registration check. Here
                        // BuildXMLRequestInBELTETRAFormat returns the rewritten request and fills
                        // valResult. The checks below test the rewritten text, including its
                        // &NAME=value parts.
                        strRequest = objRequestMsgBuilder.BuildXMLRequestInBELTETRAFormat(strRequest,
                                intclientNumber, ref valResult);
                        // More than two entries in dictToMaintianSessionID rejects the request
                        // with 30145 and removes the entry at position 2. For example, three
                        // entries → the third is removed, leaving two.
                        if (GlobalVar.dictToMaintianSessionID.Count > 2)
                        {
                            strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "30145", "Declined- Transaction Toggle Limit Exceeded", null);
                            LoggerManager.Logger.Write_Info_Log("Toggle limit exceeded, build response for POS ", intclientNumber, log);
                            LoggerManager.Logger.Write_Info_Log("Response sent to POS : " + strResponse, intclientNumber, log);
                            GlobalVar.dictToMaintianSessionID.Remove(GlobalVar.dictToMaintianSessionID.ElementAt(2).Key);
                            return strResponse;
                        }
                        //GetStatusRequest
                        if (strRequest.ToUpper().Contains("<GETSTATUSREQUEST>") &&
                               strRequest.ToUpper().Contains("&STATUSTYPE=4"))
                        {
                            // Status type 4 is answered 00000 ALIVE here without contacting
                            // MelvoRix.
                            LoggerManager.Logger.Write_Info_Log("Checking AESDK Status ->", intclientNumber, log);
                            strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "00000", "ALIVE", null);
                            LoggerManager.Logger.Write_Info_Log("Response sent to POS: " + strResponse, intclientNumber, log);
                            return strResponse;
                        }//check for invalid json for that request
                        else if (!valResult.IsValidRequest || string.IsNullOrEmpty(strRequest))
                        {
                            // An invalid request, or an empty result from the builder, returns
                            // 40001 with the builder's error text, built from orgReq.
                            strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40001", valResult.ErrorsInRequest, null);
                            LoggerManager.Logger.Write_Info_Log("Sending validation failed response : " + strResponse, intclientNumber, log);
                            return strResponse;
                        }//TAG IF IVR DRIVEN APPROVAL ARE TO BE ACCEPTED VIA AESDK
                        else if (strRequest.ToUpper().Contains("<TRANSREQUEST>") &&
                           strRequest.ToUpper().Contains("&TRANSACTIONTYPE=89"))
                        {
                            // Transaction type 89 is answered from
                            // APIXmlReqMsgBuilder.ADSDK_DRIVEN_IVR_RESPONSE_CODE: 00000 →
                            // APPROVAL, 40055 → APPROVAL CODE VALIDATION FAILED. Any other value
                            // leaves strResponse empty, and an empty string is returned.
                            if (APIXmlReqMsgBuilder.ADSDK_DRIVEN_IVR_RESPONSE_CODE == "00000")
                                strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "00000",
                                    "APPROVAL", null);
                            else if (APIXmlReqMsgBuilder.ADSDK_DRIVEN_IVR_RESPONSE_CODE == "40055")
                                strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40055",
                                    "APPROVAL CODE VALIDATION FAILED", null);
                            LoggerManager.Logger.Write_Info_Log("Sending IVR approval code response : " + strResponse, intclientNumber, log);
                            // The code is static, so it is cleared here to keep it from answering
                            // the next type 89 request.
                            APIXmlReqMsgBuilder.ADSDK_DRIVEN_IVR_RESPONSE_CODE = string.Empty;
                            return strResponse;
                        }//TAG IF AESDK STATUS CHECK IS REQUEST IS CONDITIONAL FORMAT AND TYPE =4 (WELCOME SCREEN)
                        else if (strRequest.ToUpper().Contains("<GETUSERINPUTREQUEST>") &&
                           strRequest.ToUpper().Contains("&TYPE=4") && strRequest.ToUpper().Contains("&FORMAT=0"))
                        {
                            // A GetUserInputRequest with type 4 and format 0 is refused with 40001
                            // CONDITIONAL VALIDATION FAILED without contacting MelvoRix.
                            LoggerManager.Logger.Write_Info_Log("Checking AESDK Status->", intclientNumber, log);
                            strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40001", "CONDITIONAL VALIDATION FAILED", null);
                            LoggerManager.Logger.Write_Info_Log("Response sent to POS: " + strResponse, intclientNumber, log);
                            return strResponse;
                        }//TAG IF SETCONFIGPARAM OR GETCONFIGPARAM AND ITS NOT TRAINING MODE
                        else if ((strRequest.ToUpper().Contains("<SETCONFIGPARAMREQUEST>") ||
                            strRequest.ToUpper().Contains("<GETCONFIGPARAMREQUEST>"))
                            && !ServiceManager.UtilityManager.AESDK_CONFIG.TRAINING_MODE)
                        {
                            // Config parameter requests outside training mode are checked against
                            // static values on APIXmlReqMsgBuilder. If none of the checks returns,
                            // the request continues to the registration check and MelvoRix. An
                            // empty PARAMINFO array, as it reads after upper-casing, is approved
                            // at once with 00000.
                            if (strRequest.ToUpper().Contains("{\"PARAMINFO\":[]}"))
                            {
                                LoggerManager.Logger.Write_Info_Log("Received ConfigParamRequest and processed by ADSDK => " + strRequest, intclientNumber, log);
                                strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "00000", "APPROVAL", null);
                                LoggerManager.Logger.Write_Info_Log("Response sent to POS: " + strResponse, intclientNumber, log);
                                return strResponse;
                            }
                            // More than 20 parameters in either the SET or the GET count, for
                            // example 21, gives 40008; exactly 20 passes. Both counters and the
                            // stored JSON are static, so they are cleared here before the next
                            // request.
                            if (APIXmlReqMsgBuilder.SET_PARAMS_COUNT_LIMIT > 20 || APIXmlReqMsgBuilder.GET_PARAMS_COUNT_LIMIT > 20)
                            {
                                LoggerManager.Logger.Write_Info_Log("Received ConfigParamRequest and processed by ADSDK => [Count Limit Exceeded => Count [SET] : " + APIXmlReqMsgBuilder.SET_PARAMS_COUNT_LIMIT
                                    + " , [GET] : " + APIXmlReqMsgBuilder.GET_PARAMS_COUNT_LIMIT + " ]", intclientNumber, log);
                                APIXmlReqMsgBuilder.getJSONConfigParamFromRequest = string.Empty;
                                strResponse = objResponseBuilder.GetResponse(false, false, strRequest, string.Empty, "40008", "Parameter Count Limit Exceeded", null);
                                APIXmlReqMsgBuilder.SET_PARAMS_COUNT_LIMIT = 0;
                                APIXmlReqMsgBuilder.GET_PARAMS_COUNT_LIMIT = 0;
                                LoggerManager.Logger.Write_Info_Log("Response sent to POS: " + strResponse, intclientNumber, log);
                                return strResponse;
                            }
                            // A stored set response, or failing that a set validation message, is
                            // returned with 40007, and the static value that was used is then
                            // cleared.
                            if (!string.IsNullOrEmpty(APIXmlReqMsgBuilder.ADSDK_DRIVEN_SET_RESPONSE))
                            {
                                LoggerManager.Logger.Write_Info_Log("Received ConfigParamRequest and processed by ADSDK => " + strRequest, intclientNumber, log);
                                strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40007", APIXmlReqMsgBuilder.ADSDK_DRIVEN_SET_RESPONSE, null);
                                LoggerManager.Logger.Write_Info_Log("Response sent to POS: " + strResponse, intclientNumber, log);
                                APIXmlReqMsgBuilder.ADSDK_DRIVEN_SET_RESPONSE = string.Empty;
                                return strResponse;
                            }
                            else if (!string.IsNullOrEmpty(APIXmlReqMsgBuilder.ADSDK_SET_VALIDATION_FAILED))
                            {
                                LoggerManager.Logger.Write_Info_Log("Received ConfigParamRequest and processed by ADSDK => " + strRequest, intclientNumber, log);
                                strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40007", APIXmlReqMsgBuilder.ADSDK_SET_VALIDATION_FAILED, null);
                                LoggerManager.Logger.Write_Info_Log("Response sent to POS: " + strResponse, intclientNumber, log);
                                APIXmlReqMsgBuilder.ADSDK_SET_VALIDATION_FAILED = string.Empty;
                                return strResponse;
                            }
                        }//TAG IF CCTCONFIGURATIONRESPONSE IS RECEIVED
                        else if (strRequest.ToUpper().Contains("CCTCONFIGURATIONRESPONSE"))
                        {
                            // A CCTConfigurationResponse is echoed back unchanged as the response
                            // after UpdateBELTETRAConfiguration has run.
                            ObjSWCommunicator = new ClSWCommunicator();
                            LoggerManager.Logger.Write_Info_Log("Sending BELTETRA Configuration Response : " + strRequest, intclientNumber, log);
                            strResponse = strRequest;
                            ObjSWCommunicator.UpdateBELTETRAConfiguration();
                            // When the echoed response carries 00000 and registration is POS
                            // driven, ADSDKDelayReboot runs on a background thread. This response
                            // is therefore returned without waiting for the 5 second delay or the
                            // restart.
                            if (strResponse.ToUpper().Contains("<RESPONSECODE>00000</RESPONSECODE>") && ServiceManager.UtilityManager.AESDK_CONFIG.SDKREGMODE == ServiceManager.UtilityManager.SDKRegistrationMode.POSDriven)
                            {
                                ThreadStart ADSDKDelayRebootThread = new ThreadStart(() => { ADSDKDelayReboot(); });
                                Thread ADSDKDelayRebootThreadObj = new Thread(ADSDKDelayRebootThread);
                                ADSDKDelayRebootThreadObj.IsBackground = true;
                                ADSDKDelayRebootThreadObj.Start();
                            }
                            return strResponse;
                        }//TAG IF AESDKREGISTRATION IS RECEIVED
                        else if (strRequest.ToUpper().Contains("AESDKREGISTRATIONREQUEST"))
                        {
                            // Registration requests go to ClWinRegistration with the original
                            // request, not the rewritten one, and its result is returned as is.
                            ClWinRegistration objRegistrationRequestHandler = new ClWinRegistration();
                            strResponse = objRegistrationRequestHandler.ProcessRegistrationRequest(orgReq, intclientNumber);
                            log.Info(GlobalVar.gThreadNo(intclientNumber) + "Response send to POS :" + strResponse);
                            return strResponse;
                        }
                    }

                    #endregion REQUEST BUILDING

                }
                //check for regflag if not registered, but pos mode is 1 (POSDRIVEN) at AESDK TIER
                if (ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED == false
                    && ServiceManager.UtilityManager.AESDK_CONFIG.SDKREGMODE == ServiceManager.UtilityManager.SDKRegistrationMode.POSDriven)
                {
                    // In POS-driven setups that are not registered, everything that reaches this
                    // point gets 40019. That includes empty requests, the forwarded auto-install,
                    // form factor registration and upgrade status requests, and config requests
                    // that passed the checks above.
                    strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40019", "AESDK NOT REGISTERED", null);
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "Response built : " + strResponse);
                    return strResponse;
                }//common path to process any other request as usual
                else
                {
                    LoggerManager.Logger.Write_Info_Log("Build Request in BELTETRA format", intclientNumber, log);
                    // ConnectMelvoRix reuses a socket that is still connected or opens a new one;
                    // false means no connection could be made.
                    bool isBELTETRAConnectionSuccess = ConnectMelvoRix(intclientNumber);
                    if (!isBELTETRAConnectionSuccess)
                    {
                        strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40098", "BELTETRA CONNECTION FAIL", null);
                        // ConnectMelvoRix has already incremented the count in its catch blocks,
                        // so a single thrown failure adds two here and can reach the restart
                        // threshold of 3 sooner.
                        inConnectionToMelvoRixFailedAttempts++;
                        log.Info(GlobalVar.gThreadNo(intclientNumber) + "Response built : " + strResponse);
                        log.Info(GlobalVar.gThreadNo(intclientNumber) + "inConnectionToMelvoRixFailedAttempts : " + inConnectionToMelvoRixFailedAttempts);
                        // After three counted failures the service restart is started on its own
                        // thread so this request can still return its BELTETRA CONNECTION FAIL
                        // response.
                        if (inConnectionToMelvoRixFailedAttempts >= 3)
                        {
                            RestartAESDKServiceInThread(intclientNumber);
                        }
                        return strResponse;
                    }
                }

                #endregion AESDK PATH

            }
            catch (Exception ex)
            {
                // Any exception before sending, such as a non-numeric timeout tag, is answered
                // 40098 built from orgReq and does not change the failure counter.
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "ProcessRequest Exception in Receive Response:" + ex.Message.ToString());
                strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40098", "BELTETRA CONNECTION FAIL", null);
                return strResponse;
            }
            // Sending is reached only after a connection has been made through ConnectMelvoRix
            // in the common path; every earlier branch has already returned.
            try
            {
                // The request is sent as UTF-8. The receive timeout is set after Send and applies
                // to the Receive below, for example a 30000 ms timeout → a 35000 ms wait.
                string request = strRequest;
                byte[] byRequests = System.Text.Encoding.UTF8.GetBytes(request.ToString());
                m_socClient.Send(byRequests);
                //add timeout to receiving the response.
                m_socClient.ReceiveTimeout = intAESDKTimeOut + 5000; //we add 5 secs to the aesdk timeout value to wait for response.
                log.Info(GlobalVar.gThreadNo(intclientNumber) + "Request Sent To MelvoRix");
            }
            catch (SocketException se)
            {
                // A send failure counts toward the restart threshold of 3; the socket is left in
                // the field for ConnectMelvoRix to check on the next request.
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "Unable to send request to MelvoRix:" + se.Message.ToString());
                strResponse = objResponseBuilder.GetResponse(false, false, orgReq, String.Empty, "40098", "BELTETRA CONNECTION FAIL", null);
                inConnectionToMelvoRixFailedAttempts++;
                log.Info(GlobalVar.gThreadNo(intclientNumber) + "inConnectionToMelvoRixFailedAttempts : " + inConnectionToMelvoRixFailedAttempts);
                if (inConnectionToMelvoRixFailedAttempts >= 3)
                {
                    RestartAESDKServiceInThread(intclientNumber);
                }
                return strResponse;
            }
            catch (Exception ex)
            {
                // Other send exceptions return strResponse, which is still the empty string set at
                // the start, and leave the counter unchanged.
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "ProcessRequest Exception in send Request:" + ex.Message.ToString());
                return strResponse;
            }

            try
            {
                // One Receive call reads at most 20000 bytes, and only the bytes from that call
                // become the response. They are decoded as UTF-8, so 150 bytes of ASCII → 150
                // characters.
                byte[] byReceive = new byte[20000];
                int nrByteReceive = m_socClient.Receive(byReceive);
                char[] charReceive = new char[nrByteReceive];
                System.Text.Decoder d = System.Text.Encoding.UTF8.GetDecoder();
                int charLen = d.GetChars(byReceive, 0, nrByteReceive, charReceive, 0);
                String receiveResponse = new String(charReceive);

                log.Info(GlobalVar.gThreadNo(intclientNumber) + "Receive Response from MelvoRix");
                strResponse = receiveResponse;
                // A received reply resets the shared failure count to 0.
                inConnectionToMelvoRixFailedAttempts = 0;
            }
            catch (SocketException se)
            {
                // A receive timeout is recognised by the exact text of the exception message. It
                // returns 40003 RESPONSE TIMEOUT, closes the socket and sets it to null, and does
                // not count as a failure.
                if (se.Message.Contains("A connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond"))
                {
                    strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40003", "RESPONSE TIMEOUT", null);
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "Timeout Receive Response for Request : " + strRequest);
                    m_socClient.Close();
                    m_socClient = null;
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Socket error received : " + se.Message.ToString());
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "Response built : " + strResponse);
                    return strResponse;
                }
                else
                {
                    // Any other socket error counts a failure and calls
                    // RestartAESDKServiceInThread at once, without the threshold check of 3 used
                    // in the other paths.
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Socket error received : " + se.Message.ToString());
                    strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40098", "BELTETRA CONNECTION FAIL", null);
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "Response built : " + strResponse);
                    inConnectionToMelvoRixFailedAttempts++;
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "inConnectionToMelvoRixFailedAttempts : " + inConnectionToMelvoRixFailedAttempts);
                    RestartAESDKServiceInThread(intclientNumber);
                    return strResponse;
                }
            }
            catch (Exception ex)
            {
                // Non-socket errors while receiving count a failure and restart the service only
                // once the count reaches 3.
                LoggerManager.Logger.Write_Fatal_Log("Error received : " + ex.Message.ToString(), intclientNumber, log);
                strResponse = objResponseBuilder.GetResponse(false, false, strRequest, String.Empty, "40098", "BELTETRA CONNECTION FAIL", null);
                log.Info(GlobalVar.gThreadNo(intclientNumber) + "Response built : " + strResponse);
                inConnectionToMelvoRixFailedAttempts++;
                log.Info(GlobalVar.gThreadNo(intclientNumber) + "inConnectionToMelvoRixFailedAttempts : " + inConnectionToMelvoRixFailedAttempts);
                if (inConnectionToMelvoRixFailedAttempts >= 3)
                {
                    RestartAESDKServiceInThread(intclientNumber);
                }
                return strResponse;
            }
            // A 99999 response code, in XML or JSON form, is only logged with the request; the
            // response is still returned unchanged.
            if (strResponse.Contains("<ResponseCode>99999</ResponseCode>") || strResponse.Contains("\"ResponseCode\":\"99999\""))
            {
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "Request bypassed : " + strRequest);
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "Response built: " + strResponse);
            }
            return strResponse;
        }

        /// <summary>
        /// Connect the TelbedorMelvoRix.dll
        /// </summary>
        private bool ConnectMelvoRix(int intclientNumber)
        {
            try
            {
                // A new socket is created only when the field is null or no longer Connected;
                // otherwise the existing connection is reused and true is returned.
                if (m_socClient == null || !m_socClient.Connected)
                {
                    m_socClient = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                    // The host is fixed to the local machine. The port text is parsed as a base-10
                    // Int16, so "8030" → 8030, and a value that does not fit lands in the general
                    // catch.
                    String strHost = "127.0.0.1";
                    string tempPort = gstrPORT;
                    int intPort = Convert.ToInt16(tempPort, 10);

                    IPAddress ipAdd = System.Net.IPAddress.Parse(strHost);
                    System.Net.IPEndPoint remoteEP = new IPEndPoint(ipAdd, intPort);
                    m_socClient.Connect(remoteEP);
                    if (m_socClient.Connected)
                    {
                        log.Info(GlobalVar.gThreadNo(intclientNumber) + "Internal Socket is Connected Successfully.");
                        return true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(intclientNumber) + "Internal Socket is Connection Failed");
                        return false;
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "Internal Socket is already Connected");
                    return true;
                }
            }
            catch (SocketException se)
            {
                // Each failure here adds 1 to the shared counter before returning false.
                // ProcessRequest then adds one more, as its own comment notes.
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "SocketException:" + se.Message.ToString());
                inConnectionToMelvoRixFailedAttempts++;
                return false;
            }
            catch (Exception e)
            {
                inConnectionToMelvoRixFailedAttempts++;
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "Exception : " + e.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Method to restart the aesdk service in separate thread.
        /// </summary>
        public void RestartAESDKServiceInThread(int intclientNumber)
        {
            try
            {
                //No need to restart it only for windows.
                if (string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    // The restart runs on a new foreground thread. The log line is written right
                    // after that thread starts, before the restart has finished. When
                    // ADSDK_DLL_PATH is set, nothing is started.
                    ThreadStart restartService = new ThreadStart(() => { RestartTelbedorEnterpriseService(); });
                    Thread restartADSDKservice = new Thread(restartService);
                    restartADSDKservice.Start();
                    log.Info(GlobalVar.gThreadNo(intclientNumber) + "Telbedor Enterprise SDK restarted");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "Exception in RestartAESDKServiceInThread : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Restart the SW Communicator listener.
        /// </summary>
        public void RestartSocketPortForADSDK()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Start RestartSocketPortForADSDK");
                // Stops the listener, waits 2000 ms, then starts it again. In mode 1
                // InitSWCommunicator also starts a new auto-install thread, and in every mode it
                // starts a new auto restart timer thread.
                ExitSWCommunicator();
                Thread.Sleep(2000);
                InitSWCommunicator();
                log.Info(GlobalVar.gThreadNo(1) + "End RestartSocketPortForADSDK");
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in RestartSocketPortForADSDK : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Do setup for aesdk
        /// </summary>
        public void AESDKStartup()
        {
            try
            {
                // Registration is attempted only in modes 26 and 21, and only when IS_REGISTERED
                // is false; mode 27 skips it.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 26 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                {
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                    {
                        LoggerManager.Logger.Write_Info_Log("AESDK already registered.", 1, log);
                    }
                    else if (!ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                    {
                        LoggerManager.Logger.Write_Info_Log("AESDK not registered.", 1, log);
                        ClADSDKRegistration objClADSDKRegistration = new ClADSDKRegistration();
                        objClADSDKRegistration.ProcessRegistration();
                        objClADSDKRegistration = null;
                    }
                }
                // Custom response messages load on every call, before the timer threads start.
                ResponseMessageCollection objResponseCodeCollection = new ResponseMessageCollection();
                objResponseCodeCollection.LoadCustomMessages();

                ThreadStart StartAutoRestart = new ThreadStart(() => { new ClTelbedorBELTETRAHelper().StartAutoRestartCheckTimer(); });
                Thread threadAutoRestartTimer = new Thread(StartAutoRestart);
                threadAutoRestartTimer.Start();

                // CheckBatchUpload runs on a background thread; it only computes the upload time
                // and starts a timer, then returns.
                ThreadStart StartBatchUpload = new ThreadStart(() => { CheckBatchUpload(); });
                Thread threadStartBatchUpload = new Thread(StartBatchUpload) { IsBackground = true };
                threadStartBatchUpload.Start();

                // The bin upgrade check runs only in mode 21.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                {
                    CLBinUpgrade objCLBinUpgrade = new CLBinUpgrade();
                    ThreadStart StartBinCheck = new ThreadStart(() => { objCLBinUpgrade.CheckBinUpgrade(); });
                    Thread threadBincheck = new Thread(StartBinCheck) { IsBackground = true };
                    threadBincheck.Start();
                }
                LoggerManager.Logger.Write_Info_Log("AESDKStartup executed successfully.", 1, log);
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Fatal_Log("Exception in AESDKStartup : " + ex.Message, 1, log);
            }
        }

        /// <summary>
        /// The timeout (seconds) a JSON request gives in its "TimeOut" or "ScreenTimeOut" field;
        /// 0 when it gives none, so the configured timeout applies.
        /// </summary>
        private int getConfigTimeout(string strRequest)
        {
            // Matches "TimeOut" or "ScreenTimeOut" in any case, then a colon and an optional
            // quote, then digits. For example "ScreenTimeOut":"45" → 45 and "timeout": 20 → 20.
            // Only the first match counts, and digits too large for Int32 make Convert.ToInt32
            // throw into ProcessRequest's catch.
            var match = System.Text.RegularExpressions.Regex.Match(strRequest, "\"(?:Screen)?TimeOut\"\\s*:\\s*\"?(\\d+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return match.Success ? Convert.ToInt32(match.Groups[1].Value) : 0;
        }

        /// <summary>
        /// It will check if BELTETRA is down or not, If it is down, don't send any request to BELTETRA and send proper response to POS
        /// </summary>
        /// <param name="strIP">pass the IP</param>
        /// <param name="strPort">pass the PORT</param>
        /// <param name="intclientNumber">pass clientnumber thread</param>
        /// <returns>Return status 1 if BELTETRA is down</returns>
        public int CheckSocketConnected(string strIP, string strPort, int intclientNumber)
        {
            try
            {
                // Connects, writes a fixed marker in ASCII and reads up to 100 bytes, with
                // ReadTimeout set to CHECKPORTSTATUSTIMEOUT in milliseconds. It returns 0 once
                // Read returns, even with 0 bytes because the peer closed. It returns 1 on any
                // exception, including a read timeout or a refused connection.
                TcpClient tcpClient = new TcpClient();
                tcpClient.Connect(strIP, Convert.ToInt32(strPort));
                String str = "<<CheckConnection>>";
                Stream stream = tcpClient.GetStream();
                ASCIIEncoding asen = new ASCIIEncoding();
                byte[] ba = asen.GetBytes(str);
                stream.ReadTimeout = ServiceManager.UtilityManager.AESDK_CONFIG.CHECKPORTSTATUSTIMEOUT;
                stream.Write(ba, 0, ba.Length);
                byte[] by = new byte[100];
                int k = stream.Read(by, 0, 100);
                string returnRequest = "";
                for (int i = 0; i < k; i++)
                {
                    returnRequest += Convert.ToString(by[i]);
                }
                log.Info(GlobalVar.gThreadNo(intclientNumber) + "BELTETRA connection socket status : LIVE");

                tcpClient.Close();

                return 0;
            }
            catch (Exception er)
            {
                log.Error(GlobalVar.gThreadNo(intclientNumber) + "BELTETRA connection socket status : FAIL ..... " + er.Message);
                return 1;
            }
        }

        #endregion public Method(s)

        /// <summary>
        /// Check Batch Upload
        /// </summary>
        private void CheckBatchUpload()
        {
            try
            {
                // BATCH_UPLOADING_TIME must be in HH:mm form. Otherwise ParseExact below throws,
                // the catch logs it, and no timer is started.
                String strBatchUploadTime = ServiceManager.UtilityManager.AESDK_CONFIG.BATCH_UPLOADING_TIME;
                string[] strArr = strBatchUploadTime.Split(':');
                try
                {
                    // The hour parsed here, or 23 when parsing fails, is only a first value; it is
                    // overwritten once the minute offset has been added.
                    strBatchUploadHrs = Int32.Parse(strArr[0].ToString());
                }
                catch (Exception)
                {
                    strBatchUploadHrs = 23;
                }
                // The minute offset comes from the last two characters of the store id, so stores
                // whose ids end differently upload at different minutes.
                strBatchUploadMins = GetMinsToRunKeyExchange();

                // For example, time 23:00 with offset 37 → 23:37. Time 23:50 with offset 37 →
                // 00:27, because only the HH:mm text of the sum is kept and the date wraps.
                DateTime dt = DateTime.ParseExact(strBatchUploadTime, "HH:mm", CultureInfo.InvariantCulture);
                DateTime d2 = dt.AddMinutes(strBatchUploadMins);

                string[] strArr1 = d2.ToString("HH:mm").Split(':');
                try
                {
                    strBatchUploadHrs = Int32.Parse(strArr1[0].ToString());
                    strBatchUploadMins = Int32.Parse(strArr1[1].ToString());
                }
                catch (Exception)
                {
                    strBatchUploadHrs = DateTime.Now.Hour;
                }

                log.Info(GlobalVar.gThreadNo(1) + "Batch Upload will perform at >>>  Hrs:" + strBatchUploadHrs + ",Mins:" + strBatchUploadMins);

                //Timer Starts
                System.Timers.Timer timerStartProcess = new System.Timers.Timer();
                // The timer ticks every 59000 ms, which is under one minute, so no clock minute
                // passes without at least one tick.
                timerStartProcess.Elapsed += new System.Timers.ElapsedEventHandler(CallBatchUploadTimer);
                timerStartProcess.Interval = 59000;
                timerStartProcess.Enabled = true;
                timerStartProcess.Start();
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CheckBatchUpload : " + ex.Message);
            }
        }

        /// <summary>
        /// Call Batch Upload Timer Method
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void CallBatchUploadTimer(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Each tick compares the current hour and minute with the stored ones, and the
                // upload runs only in the matching minute, on the timer's thread.
                int currHrs = DateTime.Now.Hour;
                int currMin = DateTime.Now.Minute;

                if (strBatchUploadHrs == currHrs && strBatchUploadMins == currMin)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "==== STARTING BATCH UPLOAD ====");
                    SnFManager objSnFManager = new SnFManager();
                    // CheckForOfflineModeOther receives this instance as the sender and null as
                    // the event arguments.
                    objSnFManager.CheckForOfflineModeOther(this, null);
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "In CallBatchUploadTimer - Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Get Mins To Run Key Exchange
        /// </summary>
        /// <returns></returns>
        public int GetMinsToRunKeyExchange()
        {
            int intMins = 0;
            try
            {
                string pname = HardwareInfo.GetMachineName();
                string sid = ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID;
                string result = String.Empty;
                // The offset is the last two characters of STORE_ID read as a number, modulo 60.
                // So an id ending 37 → 37 and one ending 75 → 15. Non-numeric endings fall through
                // both parse attempts to 5, and an id shorter than two characters throws into the
                // outer catch, which also gives 5.
                result = sid.Substring(sid.Length - 2);
                try
                {
                    intMins = int.Parse(result);
                    if (intMins < 0)
                    {
                        result = sid.Substring(sid.Length - 2);
                        intMins = int.Parse(result);
                        log.Info(GlobalVar.gThreadNo(1) + "In GetMinsToRunKeyExchange - Use Store Id to get Min, POS name has '-' char.");
                    }
                    intMins = intMins % 60;
                }
                catch
                {
                    try
                    {
                        result = sid.Substring(sid.Length - 2);
                        intMins = int.Parse(result);
                        intMins = intMins % 60;
                    }
                    catch
                    {
                        intMins = 5;
                    }
                }

                // An offset of 0, from endings such as 00 or 60, becomes 10, so the upload is
                // never at the configured minute itself.
                if (intMins == 0)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "In GetMinsToRunKeyExchange - Adding 10 Min As Minutes are :" + intMins);
                    intMins += 10;
                }
            }
            catch (Exception ex)
            {
                intMins = 5;
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetMinsToRunKeyExchange : " + ex.Message);
            }
            return intMins;
        }

        /// <summary>
        /// ADSDK Delay Reboot Method
        /// </summary>
        public void ADSDKDelayReboot()
        {
            // Runs on the background thread started by ProcessRequest's configuration response
            // branch, which has already returned its response; the restart follows a 5000 ms
            // sleep.
            System.Threading.Thread.Sleep(5000);
            log.Info(GlobalVar.gThreadNo(1) + "REBOOTING SERVICE AFTER BELTETRA CONFIG REQUEST.");
            RestartTelbedorEnterpriseService();
        }

    }//End of Class    

}//End of Namespace
