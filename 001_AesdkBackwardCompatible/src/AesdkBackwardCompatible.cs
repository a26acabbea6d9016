/*
 * Runs the SDK service lifecycle and request routing. OnStart reads the POS mode from
 * AESDK_CONFIG. For the DIRECTAPI family it restores the last shutdown reason from a status file
 * and starts the serial listener; for the ECI family it reloads machine ID data and starts the SW
 * communicator and auto-install threads. Whatever the mode, it then starts a TCP listener or
 * initializes the form factor manager. OnStop undoes this per mode and writes the state the next
 * OnStart reads back. InitADSDK, ProcessRequest and ExitADSDK pass XML requests to
 * objClADSDKHandler or objFormFactorManager, and a 59-second timer runs upgrade and log-upload
 * scripts at set times of day.
 */
using System;
using FormFactorManager.SerialCOMOrP;
using TransactionManager.TransactionHandler;
using FormFactorManager.MelvoRix;
using System.Configuration;
using FormFactorManager.AutoInstall;
using ServiceManager.UtilityManager;
using TransactionManager.StateManager;
using TransactionManager.DbManager;
using SelnoRo;
using ServiceManager.LoggerManager;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using TransactionManager.MessageBuilder;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using ServiceManager.ResponseHandler;
using UtilityManager;

using TelbedorPOSMode = global::UtilityManager.PosMode;
namespace AesdkBackwardCompatible
{
    /// <summary>
    /// SDk Service Class
    /// </summary>
    public class AesdkBackwardCompatible
    {
        #region Class Refrence Zone

        /// <summary>
        /// Created with the instance and never replaced. InitADSDK, ProcessRequest and ExitADSDK
        /// all hand requests to it.
        /// </summary>
        private ClADSDKHandler objClADSDKHandler = new ClADSDKHandler();

        /// <summary>
        /// Created only in OnStart, when ADSDK_DLL_PATH is empty. OnStop in the ECI modes stops it
        /// and closes its socket under the same condition, so OnStop relies on OnStart having run
        /// first on this instance.
        /// </summary>
        private TelbedorDriver.ClTelbedorDriver objTelbedorDriver;

        /// <summary>
        /// OnStart creates it for every mode. InitADSDK rebuilds it when the BELTETRA port cannot
        /// be reached, and ExitADSDK sets it to null. ProcessRequest answers ADSDK_NOT_INITIALIZED
        /// while it is null.
        /// </summary>
        private FormFactorManager.ClFormFactorManager objFormFactorManager;

        /// <summary>
        /// Created and started only in the DIRECTAPI, DIRECTAPIV4 and DIRECTAPIV6 branch of
        /// OnStart. OnStop checks for null before stopping it.
        /// </summary>
        private ClSerialBELTETRAComm objClSerialBELTETRACommunicator;

        /// <summary>
        /// Set only in the ECI branch of OnStart. Elsewhere it stays null, which is why OnStart
        /// checks it before clearing its status.
        /// </summary>
        private ClSWCommunicator ObjSWCommunicator;
        #endregion

        #region Global Variable Zone

        /// <summary>
        /// One logger shared by all instances. The timer's separate instance, created in OnStart,
        /// logs through it too.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Refreshed from AESDK_CONFIG.STORE_ID at the start of every CheckAutoRestart tick. Its
        /// last two digits pick the minute for the timed scripts.
        /// </summary>
        public string gstrStoreID = String.Empty;

        public string gstrPOSMode = String.Empty;

        public string gstrCorpID = String.Empty;

        /// <summary>
        /// Built in OnStart and used again by OnStop to record the shutdown reason. If OnStart has
        /// not run on this instance, it is still empty when OnStop writes to it.
        /// </summary>
        private string strStausFilePath = String.Empty;

        /// <summary>
        /// Keeps hold of the delegate and thread for the objTelbedorDriver listener once OnStart
        /// starts it.
        /// </summary>
        public ThreadStart gchildref;

        public Thread gchildThread;
        #endregion

        #region AutoInstall Zone

        /// <summary>
        /// Created only in the ECI branch, when AUTO_INSTALL_MODE is NetworkLookUp and the SDK is
        /// registered. Its installation runs on its own background thread.
        /// </summary>
        public NetworkLookUp AutoInstallViaNetworkLookup;

        /// <summary>
        /// Static, so it is shared by every instance. It stays null in slave mode of a dual back
        /// office, because the auto-install setup is skipped there.
        /// </summary>
        public static ClTCPMXAutoInstall objAutoInstall = null;

        /// <summary>
        /// Holds the thread that runs the auto-install timer, so OnStop can abort it. It is null
        /// when auto-install was skipped.
        /// </summary>
        private Thread threadAutoInstall = null; 
        #endregion

        /// <summary>
        /// When Service start request for initialization
        /// </summary>
        public void OnStart()
        {
            // Any exception in the steps below goes to the outer catch. That catch logs it and
            // stops the remaining startup steps, but the caller still sees a normal return.
            try
            {

                // This static flag is shared with the auto-install code. It is cleared here and in
                // InitADSDK, and set in OnStop (ECI modes) and in ExitADSDK.
                ClTCPMXAutoInstall.serviceStopped = false;

                string strADSDKSoftVer = AesdkMethod.GetAesdkVersion();

                if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                {
                    // Example: a DLL path of D:\Sdk gives D:\Sdk\LocalBackup\ServiceStatus.dat.
                    // With no DLL path set, the file sits under the application base directory.
                    strStausFilePath = AesdkConfig.ADSDK_DLL_PATH + "\\";
                }
                else
                {
                    strStausFilePath = AppDomain.CurrentDomain.BaseDirectory;
                }
                strStausFilePath += "LocalBackup\\ServiceStatus.dat";

                // This runs before the startup banner is logged. In ECI mode it also loads the BELTETRA
                // data from the database.
                LoadGrayLogConfiguration();

                log.Info(String.Empty);
                log.Info("#TELBEDOR ENTERPRISE SDK SERVICE : ENTERPRISE");
                log.Info("#VERSION : " + AesdkMethod.GetAesdkVersionForLog());
                log.Info(String.Empty);

                // The version string is read before the banner is logged and only published to
                // GlobalVar here, after the banner.
                GlobalVar.GstrSoftVer = strADSDKSoftVer;

                log.Info(GlobalVar.gThreadNo(1) + "Service started on " + ServiceManager.SecurityManager.HardwareInfo.GetMachineName());
                log.Info(GlobalVar.gThreadNo(1) + "Running on POSMode :" + AESDK_CONFIG.POS_MODE);
                log.Info(GlobalVar.gThreadNo(1) + "Supported Device Code :" + AESDK_CONFIG.BELTETRA_DEVICE_CODE);
                log.Info(GlobalVar.gThreadNo(1) + "SDK Registration Status :" + AESDK_CONFIG.IS_REGISTERED);

                AesdkMethod.UpdateDatabase(1);

                gstrPOSMode = AESDK_CONFIG.POS_MODE.ToString();

                GlobalVar.InitializeConstantDataCollection();
                GlobalVar.GetPaymentSettings();

                objFormFactorManager = new FormFactorManager.ClFormFactorManager();



                GlobalVar.SetSerialNo();
                // The domain IP lookup runs on a background thread, so startup does not wait for
                // it and the thread does not keep the process alive.
                ThreadStart threadStart = new ThreadStart(GlobalVar.SetDomainIpAddress);
                Thread thread = new Thread(threadStart);
                thread.IsBackground = true;
                thread.Start();

                if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV4 || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPI || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV6)
                {
                    #region DIRECTAPI/DIRECTAPIV4/DIRECTAPIV6
                    // Only plain DIRECTAPI keeps a status file. DIRECTAPIV4 and DIRECTAPIV6 skip
                    // this block and go straight to the serial listener setup.
                    if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPI)
                    {
                        // Two of the four restore flags are reset before the file is read. The
                        // other two are only ever set to true here.
                        GlobalVar.PrevRegFoundOnStart = false;

                        GlobalVar.PrevRe_RegFoundOnStart = false;

                        GlobalVar.CrashPowFailureFoundOnStart = false;

                        string strLastStatus = String.Empty;

                        try
                        {
                            if (File.Exists(strStausFilePath))
                            {
                                // A read failure is logged and treated as no status at all, so
                                // none of the restore flags gets set.
                                strLastStatus = File.ReadAllText(strStausFilePath);

                                if (!string.IsNullOrEmpty(strLastStatus))
                                {
                                    if (strLastStatus.Contains("="))
                                    {
                                        // Keeps the text after the first '='. For example
                                        // "Service_Status=2" becomes "2". Text without '=' is
                                        // compared whole.
                                        strLastStatus = strLastStatus.Split('=')[1];
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Info("Error occurred while reading Status file : " + ex.Message);
                            strLastStatus = String.Empty;
                        }

                        if (!string.IsNullOrEmpty(strLastStatus))
                        {
                            // The stored code is compared as text with each ServiceStatus value
                            // written as an integer, so it must match exactly. A code that matches
                            // none of the four values, such as the session-timer code written by
                            // OnStop, sets no flag.
                            if (strLastStatus == ((int)ServiceStatus.ServiceClosedAfterRegistration).ToString())
                            {
                                GlobalVar.PrevRegFoundOnStart = true;
                            }
                            else if (strLastStatus == ((int)ServiceStatus.ServiceClosedAfterAutInstallConfigReboot).ToString())
                            {
                                GlobalVar.PrevAutoInstallRebootFoundOnStart = true;
                            }
                            else if (strLastStatus == ((int)ServiceStatus.ServiceClosedAfterCOMPortActivatedReboot).ToString())
                            {
                                GlobalVar.PrevCOMPortActivateRebootFoundOnStart = true;
                            }
                            else if (strLastStatus == ((int)ServiceStatus.ServiceIsRunning).ToString())
                            {
                                // The file is set to ServiceIsRunning at every start and only
                                // changed again in OnStop. Finding that code now means the last
                                // run ended without reaching OnStop.
                                GlobalVar.CrashPowFailureFoundOnStart = true;
                            }
                        }

                        // This write is outside the inner try block. If it fails, the outer catch
                        // ends OnStart before the serial listener is started.
                        File.WriteAllText(strStausFilePath, "Service_Status=" + ((int)ServiceStatus.ServiceIsRunning).ToString());
                    }

                    objClSerialBELTETRACommunicator = new ClSerialBELTETRAComm();

                    // The mapping file, validation rules and custom messages are all loaded before
                    // StartListening below, so they are in place when the first request arrives.
                    objClSerialBELTETRACommunicator.SetGloableValue();

                    #region Load Mapping File

                    GlobalVar.LoadJsonISOAndStringKeyMappingFromFile();

                    #endregion

                    #region Load Validation enfine

                    // The rule set uses the same base folder choice as the status file, but
                    // without the LocalBackup subfolder.
                    string strStaticPath = String.Empty;

                    if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                    {
                        strStaticPath = AesdkConfig.ADSDK_DLL_PATH + "\\";
                    }
                    else
                    {
                        strStaticPath = AppDomain.CurrentDomain.BaseDirectory;
                    }

                    ClValidationEngine objValidationEngine = new ClValidationEngine();

                    objValidationEngine.LOAD_RULE_SET(strStaticPath);

                    #endregion

                    #region Load custom message
                    ResponseMessageCollection objCustomMessage = new ResponseMessageCollection();
                    objCustomMessage.LoadCustomMessages();
                    #endregion

                    objClSerialBELTETRACommunicator.StartListening();

                    // The key date check runs once on the startup thread, so it completes before
                    // startup continues. The line below then starts it again on a background
                    // thread.
                    GlobalVar.ValidateExpiredKeyDate();

                    ThreadStart threadBackgroundRotationKeyStart = new System.Threading.ThreadStart(GlobalVar.ValidateExpiredKeyDate);
                    Thread threadBackgroundRotationKey = new Thread(threadBackgroundRotationKeyStart) { IsBackground = true };
                    threadBackgroundRotationKey.Start();                    

                    // The SM request timer starts only when SMALLOW is set. Its communicator is
                    // created inside the background thread.
                    if (AESDK_CONFIG.SMALLOW)
                    {
                        ThreadStart threadSMStart = new ThreadStart(delegate
                        {
                            ClSMCommunicator objct = new ClSMCommunicator();
                            objct.StartTimerForPostSMRequest();
                        });

                        Thread threadSM = new Thread(threadSMStart) { IsBackground = true };
                        threadSM.Start();

                    }

                    // The timer is started on a new AesdkBackwardCompatible instance, not on this
                    // one. Its ticks therefore work with that instance's gstrStoreID. This thread
                    // is not marked background, but it ends as soon as the timer is started.
                    ThreadStart threadStart1 = new ThreadStart(delegate
                    {
                        AesdkBackwardCompatible objAESDK = new AesdkBackwardCompatible();
                        objAESDK.StartAutoRestartCheckTimer();
                    });

                    Thread thread1 = new Thread(threadStart1);
                    thread1.Start();

                    #endregion

                }
                else if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI_V4 || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI_V6)
                {
                    #region ECI/ECI_V4/ECI_V6

                    // The machine ID data from the previous OnStop is loaded here, before the
                    // auto-install objects below are created. The file is then deleted.
                    ReadMachineIDFromFile();

                    ClTCPMXAutoInstall.serviceStopped = false;

                    ObjSWCommunicator = new ClSWCommunicator();

                    ObjSWCommunicator.SWOnStart();


                    // In slave mode of a dual back office, the auto-install thread, the key
                    // rotation check and the network lookup are all skipped.
                    if (AESDK_CONFIG.ISDUALBACKOFFICE && AESDK_CONFIG.MASTERORSLAVE == (int)Constants.AURUSMASTERORSLAVE.SLAVE)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "ADSDK service is on slave mode, skipped auto installation process.");
                    }
                    else
                    {
                        objAutoInstall = new ClTCPMXAutoInstall();

                        // The database status is checked on this thread first. Only then does the
                        // installation timer start on its background thread.
                        objAutoInstall.CheckAutoInstallDbStatus();

                        log.Info(GlobalVar.gThreadNo(1) + "Auto Installation Process has Started");

                        ThreadStart threadStart1 = new ThreadStart(delegate
                        {
                            objAutoInstall.mTimerForDoAutoInstallation();
                        });

                        threadAutoInstall = new Thread(threadStart1) { IsBackground = true };
                        threadAutoInstall.Start();

                        // Same key date check as in the DIRECTAPI branch: once on this thread,
                        // then again on a background thread.
                        GlobalVar.ValidateExpiredKeyDate();

                        ThreadStart threadBackgroundRotationKeyStart = new System.Threading.ThreadStart(GlobalVar.ValidateExpiredKeyDate);
                        Thread threadBackgroundRotationKey = new Thread(threadBackgroundRotationKeyStart) { IsBackground = true };
                        threadBackgroundRotationKey.Start();

                        // Network lookup installation starts only when the SDK is already
                        // registered and AUTO_INSTALL_MODE selects NetworkLookUp.
                        if ((AESDK_CONFIG.AUTO_INSTALL_MODE == AutoInstallMode.NetworkLookUp) && AESDK_CONFIG.IS_REGISTERED)
                        {
                            AutoInstallViaNetworkLookup = new NetworkLookUp();
                            ThreadStart threadLookUpStart = new ThreadStart(()=> AutoInstallViaNetworkLookup.StartInstallation());
                            Thread threadAutoInstallLookUp = new Thread(threadLookUpStart) { IsBackground = true };
                            threadAutoInstallLookUp.Start();

                        }
                    }

                    // This static flag stops a second SetBELTETRAConfiguration thread from being
                    // started while one is already running.
                    if (!APIXmlReqMsgBuilder.SetBELTETRAConfigurationInProcess)
                    {
                        APIXmlReqMsgBuilder objMsgBuilder = new APIXmlReqMsgBuilder();
                        // The client number is read from GlobalVar.gintClientNo when the thread
                        // runs, not when the lambda is created.
                        ThreadStart threadStart1 = new ThreadStart(() => objMsgBuilder.SetBELTETRAConfiguration(GlobalVar.gintClientNo));
                        Thread thread1 = new Thread(threadStart1);
                        thread1.Start();
                        log.Info(GlobalVar.gThreadNo(1) + "SetStaticBELTETRAConfiguration Process has Started");
                    }



                    #endregion
                }


                // With no DLL path set, the service listens on PORT_NO itself. Otherwise
                // ObjSWCommunicator is used, and it is only created in the ECI branch, so in other
                // modes its status is not cleared.
                if (string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    // The driver listens on PORT_NO on a background thread, so that listener does
                    // not keep the process alive after the service stops.
                    objTelbedorDriver = new TelbedorDriver.ClTelbedorDriver(AESDK_CONFIG.PORT_NO.ToString());

                    gchildref = new ThreadStart(objTelbedorDriver.StartListening);
                    gchildThread = new Thread(gchildref);
                    gchildThread.IsBackground = true;

                    gchildThread.Start();
                }
                else
                {
                    if (ObjSWCommunicator != null)
                    {
                        ObjSWCommunicator.ClearBeltetraStatus();
                    }

                    // With a DLL path set, no TCP listener is started. The form factor manager is
                    // initialized here, and its BELTETRA status is cleared.
                    objFormFactorManager.InitializeFFM();

                    objFormFactorManager.ClearBeltetraStatus();


                }

                // Logged only when every step above finished without an exception.
                log.Info("00000 - TelbedorEnterpriseSDK service started successfully");

            }
            catch (Exception ex)
            {
                // Only the message is logged, and the exception is not rethrown. The service host
                // cannot tell that startup failed partway.
                log.Error("00000 - TelbedorEnterpriseSDK service OnStart Exception : " + ex.Message.ToString());
            }

        }

        public void StartAutoRestartCheckTimer()
        {
            try
            {
                // The timer is a local variable. Its Elapsed handler CheckAutoRestart runs on
                // timer threads, not on the thread that calls this method.
                System.Timers.Timer m_Timer = new System.Timers.Timer();
                m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(CheckAutoRestart);
                // 59 000 ms is just under a minute. Two ticks 59 s apart cannot both fall outside
                // the same wall-clock minute, so every hour:minute pair gets at least one tick.
                m_Timer.Interval = 59000;
                m_Timer.Enabled = true;
                m_Timer.Start();
            }
            catch (System.Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Error in StartAutoRestartCheckTimer : " + ex.Message);

            }

        }

        public void CheckAutoRestart(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // The store ID is read again on every tick, so a config change takes effect at the
                // next tick.
                gstrStoreID = AESDK_CONFIG.STORE_ID;
                int hour = DateTime.Now.Hour;
                int min = DateTime.Now.Minute;


                int chkRestartHour;
                int chkRestartMin;

                // For a value like "02:15", index 0 gives the hour and index 1 the minute. If the
                // value has no ':', index 1 throws and the minute falls back to 1. If the value is
                // null, Split throws and the outer catch ends the tick.
                string[] AUTO_RES_TIME_ary = AESDK_CONFIG.AUTO_RES_TIME.Split(':');
                try
                {
                    chkRestartHour = Int32.Parse(AUTO_RES_TIME_ary[0].ToString());

                }
                catch (System.Exception ex)
                {
                    chkRestartHour = 0;
                    log.Info(GlobalVar.gThreadNo(1) + "Error in Getting CheckAutoRestart Hours from Config : " + ex.Message);
                }

                try
                {
                    chkRestartMin = Int32.Parse(AUTO_RES_TIME_ary[1].ToString());
                }
                catch (System.Exception ex)
                {
                    chkRestartMin = 1;
                    log.Info(GlobalVar.gThreadNo(1) + "Error in Getting CheckAutoRestart Mins from Config : " + ex.Message);
                }



                // The minute from AUTO_RES_TIME is always replaced here. The last two characters
                // of the store ID are parsed and taken modulo 60. For example "STORE75" gives 75 %
                // 60 = 15, and "1234" gives 34. A store ID that is null, shorter than two
                // characters or ends in non-digits gives 30.
                try
                {
                    String storeNo = gstrStoreID.Substring(gstrStoreID.Length - 2);
                    chkRestartMin = Int32.Parse(storeNo) % 60;
                }
                catch (System.Exception)
                {
                    chkRestartMin = 30;
                }


                // The upgrade script runs only when UPLOAD_LOG is set and both hour and minute
                // match. The log upload block below has no such check.
                if (AESDK_CONFIG.UPLOAD_LOG)
                {
                    if (hour == chkRestartHour && min == chkRestartMin)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Checking service for Auto upgrade");

                        string strDLLFilePath = string.Empty;

                        if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                        {
                            strDLLFilePath = AesdkConfig.ADSDK_DLL_PATH + "\\";
                        }
                        else
                        {
                            strDLLFilePath = AppDomain.CurrentDomain.BaseDirectory;
                        }

                        // The script path follows the DLL path when one is set, but the working
                        // directory below is always the application base directory.
                        strDLLFilePath += "\\AESDKAutoUpgrade.bat";

                        ProcessStartInfo procStartInfo = new ProcessStartInfo(strDLLFilePath)
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false,
                            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\",
                            RedirectStandardError = true,
                            RedirectStandardOutput = true,
                            WindowStyle = ProcessWindowStyle.Hidden
                        };

                        System.Diagnostics.Process proc = Process.Start(procStartInfo);
                        proc.BeginOutputReadLine();
                        proc.BeginErrorReadLine();
                        // This blocks the timer thread until the script exits. The standard output
                        // and error streams are redirected and drained asynchronously.
                        proc.WaitForExit();

                    }
                }

                #region Log Upload
                // Parsed the same way as AUTO_RES_TIME, with the same fallbacks (hour 0, minute
                // 1). The minute is again replaced by the store-derived value, so both scripts run
                // in the same minute when their hours match.
                string[] UPLOAD_LOG_TIME_ary = AESDK_CONFIG.LOG_UPLOAD_TIME.Split(':');
                int chkLogExportHour;
                int chkLogExportMin;
                try
                {
                    chkLogExportHour = Int32.Parse(UPLOAD_LOG_TIME_ary[0].ToString());

                }
                catch (System.Exception ex)
                {
                    chkLogExportHour = 0;
                    log.Info(GlobalVar.gThreadNo(1) + "Error in Getting CheckAutoRestart Hours from Config : " + ex.Message);
                }

                try
                {
                    chkLogExportMin = Int32.Parse(UPLOAD_LOG_TIME_ary[1].ToString());
                }
                catch (System.Exception ex)
                {
                    chkLogExportMin = 1;
                    log.Info(GlobalVar.gThreadNo(1) + "Error in Getting CheckAutoRestart Mins from Config : " + ex.Message);
                }



                try
                {
                    String storeNo = gstrStoreID.Substring(gstrStoreID.Length - 2);
                    chkLogExportMin = Int32.Parse(storeNo) % 60;
                }
                catch (System.Exception)
                {
                    chkLogExportMin = 30;
                }


                // When both schedules match in the same tick, the upgrade script has already run
                // to completion above, because WaitForExit blocked. Only then does this upload
                // start.
                if (hour == chkLogExportHour && min == chkLogExportMin)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Log uploading started");
                    string LogUploadFile = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\AESDKAutoLogUpload.bat";
                    ProcessStartInfo procStartInfo = new ProcessStartInfo(LogUploadFile)
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\",
                        RedirectStandardError = true,
                        RedirectStandardOutput = true,
                        WindowStyle = ProcessWindowStyle.Hidden
                    };

                    Process proc = Process.Start(procStartInfo);
                    proc.BeginOutputReadLine();
                    proc.BeginErrorReadLine();
                    // Blocks this timer callback until the upload script exits, as the upgrade
                    // script does.
                    proc.WaitForExit();
                }
                #endregion
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Error in CheckAutoRestart : " + ex.Message);
            }
        }

        public void RestartTelbedorPOSEnterpriseService()
        {
            try
            {
                string systemRestartfile = AppDomain.CurrentDomain.BaseDirectory.ToString();
                systemRestartfile = systemRestartfile + "\\RestartTelbedorEnterpriseSDK.bat";

                // Started through the shell with default settings and not waited on, so this
                // method returns while the restart script is still running.
                Process.Start(systemRestartfile.ToString());
            }
            catch (Exception ex)
            {
                log.Error("Error in  RestartTelbedorPOSEnterpriseService : " + ex.Message);
            }
        }

        /// <summary>
        /// when Service stop request
        /// </summary>
        public void OnStop()
        {
            try
            {
                // Each POS mode family has its own cleanup. Modes outside both families only log
                // the stop lines at the end.
                if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV4 || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPI || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV6)
                {
                    try
                    {
                        if (objClSerialBELTETRACommunicator != null)
                        {
                            objClSerialBELTETRACommunicator.StopListening();
                        }

                        if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPI)
                        {
                            // The first matching reason is written, in this order: registration
                            // (needing both flags), auto-install reboot, COM port reboot, and
                            // otherwise the session-timer code. OnStart reads this code at the
                            // next start to set its restore flags.
                            if (GlobalVar.isRegistrationDone && AESDK_CONFIG.IS_REGISTERED)
                            {
                                File.WriteAllText(strStausFilePath, "Service_Status=" + ((int)FormFactorManager.AutoInstall.ServiceStatus.ServiceClosedAfterRegistration).ToString());
                            }
                            else if (GlobalVar.isAutoInstallReboot)
                            {
                                File.WriteAllText(strStausFilePath, "Service_Status=" + ((int)FormFactorManager.AutoInstall.ServiceStatus.ServiceClosedAfterAutInstallConfigReboot).ToString());
                            }
                            else if (GlobalVar.isCOMPortActivateReboot)
                            {
                                File.WriteAllText(strStausFilePath, "Service_Status=" + ((int)FormFactorManager.AutoInstall.ServiceStatus.ServiceClosedAfterCOMPortActivatedReboot).ToString());
                            }
                            else
                            {
                                File.WriteAllText(strStausFilePath, "Service_Status=" + ((int)FormFactorManager.AutoInstall.ServiceStatus.ServiceClosedAfterSessionTimer).ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Info("OnStop=>" + ex.Message);
                    }
                }
                else if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI_V4 || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI_V6)
                {
                    // This cleanup runs for ECI, ECI_V4 and ECI_V6, matching how OnStart handles
                    // all three.
                    ClTCPMXAutoInstall.serviceStopped = true;

                    // Every *.lock file in the Locks folder is removed before the listeners are
                    // shut down.
                    DeleteAllLockFiles();

                    if (string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
                    {
                        // The ports are probed while the driver is still listening, before
                        // StopListening below. The results are only logged.
                        CheckAESDKPortsStatus();

                        objTelbedorDriver.StopListening();
                        try
                        {
                            // Closing the main socket may throw once listening has stopped. Any
                            // such exception is ignored, and the log line is skipped.
                            objTelbedorDriver.m_mainSocket.Close();
                            log.Info(GlobalVar.gThreadNo(1) + "POS Port closed");
                        }
                        catch (Exception) { }
                    }

                    try
                    {
                        // Waits one second before aborting the auto-install thread. If
                        // auto-install was skipped in OnStart, the thread is null and nothing is
                        // aborted.
                        Thread.Sleep(1000);
                        if (threadAutoInstall != null)
                        {
                            threadAutoInstall.Abort();
                            log.Info(GlobalVar.gThreadNo(1) + "XVER Thread Aborted");
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Exception while Closing Application Socket on Port 8030 : " + ex.Message);
                    }


                    Thread.Sleep(500);
                    // ObjSWCommunicator is created only in the ECI branch of OnStart. If OnStart
                    // failed before that point, this call throws and the outer catch logs it.
                    ObjSWCommunicator.StopListening();

                    // Runs last, after the auto-install thread was aborted, so the dictionary
                    // written out is the final one. ReadMachineIDFromFile loads it at the next ECI
                    // start.
                    WriteMachineIDInFile();

                }

                log.Info(GlobalVar.gThreadNo(1) + "Stopping Telbedor Enterprise SDK service");
                log.Info(GlobalVar.gThreadNo(1) + "Service stopped");

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(0) + "TelbedorEnterpriseSDK service OnStop Exception : " + ex.Message.ToString());

            }

        }


        public void WriteMachineIDInFile()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Writting Machine IP and ID in MachineID_IP.cfg if Data present.");

                // An existing file is left untouched when the dictionary is null or empty.
                // Otherwise the file is rewritten from scratch.
                if (ClTCPMXAutoInstall.dicMachineIDCCTIP != null && ClTCPMXAutoInstall.dicMachineIDCCTIP.Count > 0)
                {
                    string filePath = string.Empty;

                    if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                    {
                        filePath = AesdkConfig.ADSDK_DLL_PATH + "\\MachineID_IP.cfg";
                    }
                    else
                    {
                        filePath = AppDomain.CurrentDomain.BaseDirectory + "MachineID_IP.cfg";
                    }

                    //Check if file already exists. If yes, delete it.     
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        log.Info(GlobalVar.gThreadNo(1) + "File MachineID_IP.cfg deleted before saving new data");
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "Adding New Data in MachineID_IP.cfg");
                    foreach (KeyValuePair<string, int> kvp in ClTCPMXAutoInstall.dicMachineIDCCTIP)
                    {
                        // Each entry becomes one "key=value" line. For example key M1 with value 7
                        // is written as "M1=7", the format ReadMachineIDFromFile splits on '='.
                        string strData = kvp.Key.ToString() + "=" + kvp.Value;

                        string[] strArr = new string[] { strData };

                        // The file is appended to once per entry, so a failure partway leaves a
                        // partial file. The outer catch logs the error.
                        File.AppendAllLines(filePath, strArr);


                        log.Info(GlobalVar.gThreadNo(1) + "Data written in file MachineID_IP.cfg : " + strData);
                    }
                }


            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in WriteMachineIDInFile : " + ex.Message);
            }
        }


        public void ReadMachineIDFromFile()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Reading Machine IP and ID from MachineID_IP.cfg");
                string filePath = String.Empty;

                if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                {
                    filePath = AesdkConfig.ADSDK_DLL_PATH + "\\MachineID_IP.cfg";
                }
                else
                {
                    filePath = AppDomain.CurrentDomain.BaseDirectory + "MachineID_IP.cfg";
                }


                if (File.Exists(filePath))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "MachineID_IP.cfg Exists");


                    // Entries are added to the dictionary that already exists, and a new one is
                    // created only if it is null.
                    if (ClTCPMXAutoInstall.dicMachineIDCCTIP == null)
                    {
                        ClTCPMXAutoInstall.dicMachineIDCCTIP = new Dictionary<string, int>();
                    }

                    string[] arrayFromFile = File.ReadAllLines(filePath);

                    if (arrayFromFile != null && arrayFromFile.Length > 0)
                    {
                        foreach (string strData in arrayFromFile)
                        {
                            log.Info("Machine IP and ID data from File : " + strData);
                            // Lines with no '=' are skipped. For "M1=7" the key is "M1" and the
                            // value 7. A value that is not a number, as in "M1=x", is stored as 0.
                            // Text after a second '=' is ignored.
                            string[] splittedStrData = strData.Split('=');

                            if (splittedStrData != null && splittedStrData.Length >= 2)
                            {
                                string strKey = splittedStrData[0];
                                int intValue = 0;
                                string str = splittedStrData[1];
                                int.TryParse(str, out intValue);

                                // Add throws on a key that is already in the dictionary. The outer
                                // catch then ends the read, and the file is not deleted.
                                ClTCPMXAutoInstall.dicMachineIDCCTIP.Add(strKey, intValue);

                                log.Info(GlobalVar.gThreadNo(1) + "Machine IP and ID added in Dictionary : " + strKey + " : " + intValue);
                            }
                        }

                    }

                    //Deleting file after reading
                    File.Delete(filePath);

                    log.Info(GlobalVar.gThreadNo(1) + "File MachineID_IP.cfg Deleted Successfully after Reading");

                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "MachineID_IP.cfg NOT Exists");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in ReadMachineIDFromFile : " + ex.Message);
            }
        }

        public void DeleteAllLockFiles()
        {
            log.Info(GlobalVar.gThreadNo(1) + "In DeleteAllLockFiles function");

            try
            {
                string strLockFilePath = String.Empty;

                if (!string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    strLockFilePath = AESDK_CONFIG.ADSDK_DLL_PATH + "\\Locks\\";
                }
                else
                {
                    strLockFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Locks\\";
                }

                // If the Locks folder does not exist, GetFiles throws, and the catch below logs
                // the error without deleting anything.
                var files = Directory.GetFiles(strLockFilePath, "*.lock");

                foreach (var file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    // Checks again that each listed file still exists, in case it was removed
                    // between listing and deletion.
                    if (fi.Exists)
                    {
                        fi.Delete();
                        log.Info(GlobalVar.gThreadNo(1) + "Lock File Deleted : " + file);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in  DeleteAllLockFiles : " + ex.Message);
            }
        }

        public void CheckAESDKPortsStatus()
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "In CheckAESDKPortsStatus function");

                string adsdkPort = AESDK_CONFIG.PORT_NO.ToString();

                // Uses the first IPv4 address of this host. If none is found, the second probe
                // gets an empty host and fails, and that failure is only logged.
                string strMachineIPAddress = GetIP();

                log.Info(GlobalVar.gThreadNo(1) + "Checking connection status for IP : 127.0.0.1, PORT : " + adsdkPort);
                CheckSocketConnected("127.0.0.1", adsdkPort);

                System.Threading.Thread.Sleep(100);
                log.Info(GlobalVar.gThreadNo(1) + "Checking connection status for IP : " + strMachineIPAddress + ", PORT : " + adsdkPort);
                CheckSocketConnected(strMachineIPAddress, adsdkPort);

                // The BELTETRA port is probed only when the CCTPORT app setting exists. As with
                // the first port, it is probed on loopback and then on the machine IP, 100 ms
                // apart.
                if (ConfigurationManager.AppSettings["CCTPORT"] != null)
                {
                    string beltetraPort = System.Configuration.ConfigurationManager.AppSettings["CCTPORT"].ToString();
                    log.Info(GlobalVar.gThreadNo(1) + "Checking connection status for IP : 127.0.0.1, PORT : " + beltetraPort);
                    CheckSocketConnected("127.0.0.1", beltetraPort);

                    System.Threading.Thread.Sleep(100);
                    log.Info(GlobalVar.gThreadNo(1) + "Checking connection status for IP : " + strMachineIPAddress + ", PORT : " + beltetraPort);
                    CheckSocketConnected(strMachineIPAddress, beltetraPort);
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "TelbedorEnterpriseSDK service CheckAESDKPortsStatus Exception : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns 0 when the connect, write and read all succeed, and 1 on any exception,
        /// including a read that times out. The probe text is sent as ASCII.
        /// </summary>
        public int CheckSocketConnected(string strIP, string strPort)
        {
            int iReturnCode = 0;
            try
            {
                TcpClient objClient = new TcpClient();

                log.Info(GlobalVar.gThreadNo(1) + "Check AESDK connection : " + strPort);
                objClient.Connect(strIP, Convert.ToInt32(strPort));
                log.Info(GlobalVar.gThreadNo(1) + "Check AESDK Connection");

                String str = "<<CheckConnection>>";
                Stream stm = objClient.GetStream();
                ASCIIEncoding asen = new ASCIIEncoding();
                byte[] strbt = asen.GetBytes(str);

                // A read waits at most 500 ms for a reply and then throws, which gives return code
                // 1.
                stm.ReadTimeout = 500;
                stm.Write(strbt, 0, strbt.Length);

                byte[] RecvedBytes = new byte[100];
                int intBytesToRead;

                intBytesToRead = stm.Read(RecvedBytes, 0, 100);
                String strResponse = "";
                for (int i = 0; i < intBytesToRead; i++)
                {
                    // Each byte is appended as its decimal number, not as a character. For example
                    // the bytes 79 and 75 are logged as "7975".
                    strResponse = strResponse + Convert.ToString(RecvedBytes[i]);
                }

                log.Info(GlobalVar.gThreadNo(1) + "Response from server, AESDK Connected : " + strResponse);
                objClient.Close();

                log.Info(GlobalVar.gThreadNo(1) + "Close AESDK socket client");
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "AESDK port fail to connection : " + ex.Message);
                iReturnCode = 1;
            }

            return iReturnCode;
        }

        public string GetIP()
        {
            string strHostName = Dns.GetHostName();
            IPHostEntry strIPAdd = Dns.GetHostEntry(strHostName);

            foreach (IPAddress ip in strIPAdd.AddressList)
            {
                // Returns the first IPv4 entry in the host's address list and skips IPv6 ones.
                // Returns an empty string if there is none. DNS failures are not caught here.
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }

            return String.Empty;
        }

        public string InitADSDK(string str_InitAESDK_Request)
        {
            ClTCPMXAutoInstall.serviceStopped = false;
            string str_Response = String.Empty;
            // The random number from 1 to 9998 only tags this call's log lines. Two calls can get
            // the same number.
            int intGlobalTransactionID = new Random().Next(1, 9999);
            try
            {
                Logger.Write_Info_Log("In InitADSDK, received request : " + GlobalVar.PrintXML(str_InitAESDK_Request), intGlobalTransactionID, log);

                // The match ignores case because of ToUpper. Any request without the
                // INITADSDKREQUEST closing tag gets REQUEST_NOT_SUPPORTED, and the form factor
                // manager is left as it is.
                if (str_InitAESDK_Request.ToUpper().Contains("</INITADSDKREQUEST>"))
                {
                    str_Response = objClADSDKHandler.ProcessADSDKRequest(str_InitAESDK_Request, intGlobalTransactionID);
                }
                else
                {
                    ClXMLRespMsgBuilder objRespBuilder = new ClXMLRespMsgBuilder();

                    str_Response = objRespBuilder.GetResponse(false, false, str_InitAESDK_Request, String.Empty, ((int)ResponseCollection.ResErrorCode.REQUEST_NOT_SUPPORTED).ToString(), "REQUEST NOT SUPPORTED");

                    return str_Response;
                }

                Logger.Write_Info_Log("In InitADSDK, Initialize FormFactor", intGlobalTransactionID, log);

                if (objFormFactorManager != null)
                {
                    // If the BELTETRA port cannot be reached, the manager is torn down and rebuilt
                    // below. If the port is reachable, only its status is cleared.
                    if (objFormFactorManager.CheckSocketConnected("127.0.0.1", AESDK_CONFIG.BELTETRA_PORT.ToString(), intGlobalTransactionID) == (int)PortStatus.BELTETRAPortFailToConnect)
                    {
                        objFormFactorManager.ExitSWCommunicator();

                        objFormFactorManager = null;
                    }
                    else
                        objFormFactorManager.ClearBeltetraStatus();

                }

                // Reached when the manager was just torn down, or was already null after ExitADSDK
                // or a failed start. A new manager is then built and its SW communicator
                // initialized.
                if (objFormFactorManager == null)
                {
                    objFormFactorManager = new FormFactorManager.ClFormFactorManager();
                    int iReturnCode = objFormFactorManager.InitSWCommunicator();

                    // Skip validation for training mode
                    if (iReturnCode == (int)InitializationStatus.InitiailizationFail && !AESDK_CONFIG.TRAINING_MODE)
                    {
                        // In training mode an initialization failure is ignored. Otherwise the
                        // handler's response is replaced with INITIALIZATION_FAILED.
                        ClXMLRespMsgBuilder objRespBuilder = new ClXMLRespMsgBuilder();

                        str_Response = objRespBuilder.GetResponse(false, false, str_InitAESDK_Request, String.Empty, ((int)ResponseCollection.ResErrorCode.INITIALIZATION_FAILED).ToString(), "ADSDK INIT FAILED");
                    }
                }


            }
            catch (Exception ex)
            {
                Logger.Write_Fatal_Log("Error in InitADSDK : " + ex.Message, intGlobalTransactionID, log);
            }

            // If the handler threw, str_Response is still empty and that empty string is returned.
            Logger.Write_Info_Log("In InitADSDK, sending response : " + str_Response, intGlobalTransactionID, log);
            return str_Response;
        }

        public string ProcessRequest(string str_Request)
        {
            string str_Response = String.Empty;
            int intGlobalTransactionID = new Random().Next(1, 9999);
            try
            {
                // In DIRECTAPIV6 mode every request goes to objClADSDKHandler. In the other modes
                // only registration and init requests do.
                if (str_Request.ToUpper().Contains("</AESDKREGISTRATIONREQUEST>") || str_Request.ToUpper().Contains("</INITADSDKREQUEST>") || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV6)
                {
                    Logger.Write_Info_Log("In AesdkStd ProcessRequest RegisterAESDKRequest.", intGlobalTransactionID, log);
                    str_Response = objClADSDKHandler.ProcessADSDKRequest(str_Request, intGlobalTransactionID);
                }
                else if (str_Request.ToUpper().Contains("</INITADSDKREQUEST>") || str_Request.ToUpper().Contains("</EXITADSDKREQUEST>"))
                {
                    // In the modes other than DIRECTAPIV6, exit requests get REQUEST_NOT_SUPPORTED
                    // here; ExitADSDK is the method that handles them.
                    Logger.Write_Info_Log("In AesdkStd ProcessRequest INITADSDKREQUEST/EXITADSDKREQUEST REQUEST_NOT_SUPPORTED", intGlobalTransactionID, log);
                    ClXMLRespMsgBuilder objRespBuilder = new ClXMLRespMsgBuilder();
                    str_Response = objRespBuilder.GetResponse(false, false, str_Request, String.Empty, ((int)ResponseCollection.ResErrorCode.REQUEST_NOT_SUPPORTED).ToString(), "REQUEST NOT SUPPORTED");
                }
                else
                {
                    // Every other request needs the form factor manager, which is missing after
                    // ExitADSDK until InitADSDK builds it again.
                    if (objFormFactorManager == null)
                    {
                        ClXMLRespMsgBuilder objRespBuilder = new ClXMLRespMsgBuilder();
                        str_Response = objRespBuilder.GetResponse(false, false, str_Request, String.Empty, ((int)ResponseCollection.ResErrorCode.ADSDK_NOT_INITIALIZED).ToString(), "ADSDK NOT INITIALIZED");
                    }
                    else
                    {
                        Logger.Write_Info_Log("In AesdkStd ProcessRequest .", intGlobalTransactionID, log);
                        str_Response = objFormFactorManager.ProcessRequest(str_Request, intGlobalTransactionID);
                    }
                }
                Logger.Write_Info_Log("End of AesdkStd ProcessRequest Response", intGlobalTransactionID, log);
            }
            catch (Exception ex)
            {
                Logger.Write_Fatal_Log("Error in ProcessRequest : " + ex.Message, intGlobalTransactionID, log);
            }

            return str_Response;
        }

        public string ExitADSDK(string str_ExitAESDK_Request)
        {
            // Marks the service as stopped for the auto-install code before the exit request is
            // processed.
            ClTCPMXAutoInstall.serviceStopped = true;
            string str_Response = String.Empty;
            int intGlobalTransactionID = new Random().Next(1, 9999);
            try
            {
                Logger.Write_Info_Log("In ExitADSDK, received request : " + GlobalVar.PrintXML(str_ExitAESDK_Request), intGlobalTransactionID, log);

                str_Response = objClADSDKHandler.ProcessADSDKRequest(str_ExitAESDK_Request, intGlobalTransactionID);

                // The manager is discarded even when the handler returned a failure response.
                // Later calls to ProcessRequest then get ADSDK_NOT_INITIALIZED.
                if (objFormFactorManager != null)
                {
                    objFormFactorManager.ExitSWCommunicator();

                    objFormFactorManager = null;

                }
            }
            catch (Exception ex)
            {
                Logger.Write_Fatal_Log("Error in ExitADSDK : " + ex.Message, intGlobalTransactionID, log);
            }

            Logger.Write_Info_Log("In ExitADSDK, sending response : " + str_Response, intGlobalTransactionID, log);

            return str_Response;
        }
        public void LoadGrayLogConfiguration()
        {
            try
            {
                string grayLogBELTETRA = string.Empty;

                // Only plain ECI loads the BELTETRA terminal data from the database here. ECI_V4
                // and ECI_V6 take the configured BELTETRA_TERMINAL_ID in the last branch.
                if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.ECI)
                {
                    DbHandler dbHandler = new DbHandler();

                    dbHandler.LoadBeltetraTidSidData();

                    SnFDbHandler clDBHandler = new SnFDbHandler();

                    clDBHandler.GetStaticBELTETRAConfiguration();

                    GlobalVar.LoadBELTETRA_IP_And_TIDConfig();

                    ClSWCommunicator sWCommunicator = new ClSWCommunicator(string.Empty);

                    grayLogBELTETRA = sWCommunicator.GetBelteTra_TID_From_BelteTra_ID(string.Empty);

                    if (string.IsNullOrEmpty(grayLogBELTETRA))
                    {
                        // In ECI mode this fallback terminal ID is used when no BELTETRA terminal ID is
                        // found for logging.
                        grayLogBELTETRA = "11111111";
                    }
                }
                else if (AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV4 || AESDK_CONFIG.POS_MODE == TelbedorPOSMode.DIRECTAPIV6)
                {
                    // DIRECTAPIV4 and DIRECTAPIV6 log under the general TERMINAL_ID. Plain
                    // DIRECTAPI falls through to BELTETRA_TERMINAL_ID.
                    grayLogBELTETRA = AESDK_CONFIG.TERMINAL_ID;
                }
                else
                {
                    grayLogBELTETRA = AESDK_CONFIG.BELTETRA_TERMINAL_ID;
                }

                // Any exception above skips this call. The error is logged and OnStart goes on
                // with its banner.
                GlobalVar.SetGrayLogDetails(grayLogBELTETRA);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error While setting GrayLog Configuration OnStart of ADSDK service " + ex.Message);
            }
        }
    }




}
