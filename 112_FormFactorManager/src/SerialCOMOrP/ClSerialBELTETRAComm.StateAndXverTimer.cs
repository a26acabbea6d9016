/*
 * Runs the periodic version probe to the serial device, the fifth install step that pushes a
 * template file into the device, an on-screen message followed by an app restart command, and an
 * SFTP download into memory. StartSendXVERToBELTETRATimer starts a repeating timer whose ticks
 * call SendXVERToBELTETRA, which checks registration and the serial port field sp before writing a
 * probe with WriteSerialData. Repeated probes or a port that stays null lead to a service restart
 * through GlobalVar. SybenoProcessStep5 and DisplayMessage block the calling thread with long
 * sleeps and polling loops. DisplayMessage polls GlobalVar.gstrLastRequest for echoed commands.
 * DoCallback service messages mark disconnected, connected and idle states around this work.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Timers;
using System.Threading;
using log4net;

using Renci.SshNet;

using ServiceManager;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
using ServiceManager.RegistrationManager;

using TransactionManager.BinManagement;

using SelnoRo;

using ColorCode = global::UtilityManager.AesdkConstant.ColorCode;
namespace FormFactorManager.SerialCOMOrP
{
    public partial class ClSerialBELTETRAComm : IDisposable
    {
        ClCommonFunctions objCF = new ClCommonFunctions();
        CLBinUpgrade objBinUpgrade = new CLBinUpgrade();
        ClAutoInstallManager objAutoInstallManager = new ClAutoInstallManager();
        ClBELTETRALogManager objLogMgr = new ClBELTETRALogManager();
        TransactionManager.MessageBuilder.ClTelbedorBELTETRAHelper objTelbedorBELTETRAHelper = new TransactionManager.MessageBuilder.ClTelbedorBELTETRAHelper();
        SnFDbHandler clSnFDBHandler = new SnFDbHandler();
        TransactionManager.DbManager.DbHandler dbHandler = new TransactionManager.DbManager.DbHandler();
        

        private static readonly ILog LogWriter = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private int intACKReceived = 0;
        /// <summary>
        /// Counts probes written while the port is open; SendXVERToBELTETRA sets it back to 0 and
        /// restarts the service once it reaches 5.
        /// </summary>
        private int intXVERResponseCounter = 0;
        private int intInvalidXVERCount = 0;
        /// <summary>
        /// Counts timer ticks that found sp null; the sixth such tick (6 &gt; 5) and every later
        /// one request a service restart.
        /// </summary>
        private int intSerialPortinitcnt = 0;

        private string gstrSerialData = string.Empty;
        private string gstrPrimaryURL = string.Empty;
        private string gstrNewPrimaryURL = string.Empty;
        private string gstrNewSecondaryURL = string.Empty;
        private string gstrSecondaryURL = string.Empty;
        private string gstrIsProcessBELTETRACommands = string.Empty;

        /// <summary>
        /// These fields are static, so every instance of the class reads and writes the same
        /// values.
        /// </summary>
        public static string gstrPOSCCTACK = string.Empty;
        public static string strPOSExpectedResponse = string.Empty;
        public static string strISAutoUpgradeProgress = string.Empty;
        public static int gintACKforDispTkt = 0;
        public static int gintAvoidIteration = 0;

        System.Timers.Timer tmrHostConnectivityChecker = new System.Timers.Timer();
        /// <summary>
        /// Repeating timer that fires SendXVERToBELTETRA; its interval and handler are set only in
        /// StartSendXVERToBELTETRATimer.
        /// </summary>
        System.Timers.Timer tmrStartSendXVERTimer = new System.Timers.Timer();

        bool flgStep1Done = false;
        bool flgStep2Done = false;
        bool flgStep3Done = false;
        bool flgStep4Done = false;
        bool flgStep5Done = false;

        System.Collections.Hashtable htSignatureData = new System.Collections.Hashtable();

        private static string strHBRequestTicketNumber = string.Empty;
        
        private static bool isBELTETRARestart = false;

        #region New Changes for AEC5

        public bool FlagADKXVer = true;
        public bool FlagADKHearBeat = true;
        private static int heartBeatGetInstallStatusCnt = 0;

        /// <summary>
        /// Obtains a template file, either from a local backup folder or from the host after an
        /// availability check, writes it into the device over AESDK_CONFIG.COMPORT, and reports
        /// each stage with PerformConfirmEventUpgradeStatus. Every early return and any exception
        /// still reaches the finally block, which signals connected and then idle. Exceptions are
        /// only logged, so callers get no failure result; the outcome is recorded through
        /// UpdateGetAutoInstallStatusfile and the status calls.
        /// </summary>
        private void SybenoProcessStep5(string strCTLSStatusFilePath, string strSerialNumber, string strOS, string strDeviceCode)
        {
            ServiceManager.RegistrationManager.ClBELTETRARegistration clauinst = new ServiceManager.RegistrationManager.ClBELTETRARegistration();
            ServiceManager.RegistrationManager.InMemoryFileProcess im = new ServiceManager.RegistrationManager.InMemoryFileProcess();
            ServiceManager.UtilityManager.JSONPARAMS dnld_file_details = new ServiceManager.UtilityManager.JSONPARAMS();
            string fullPath = string.Empty;
            string dummyFilePath = string.Empty;
            int nStatus = 0;
            string strMessageSequenceNumber = string.Empty;
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "STEP1 TO STEP4 COMPLETED... NEED TO GO FOR DOWNLOAD DUMMY TEMPLATE");
                // In this mode nothing is requested from the host; the file must already be in
                // LocalBackup under a folder named by the device code, with the name from
                // GetAPSPFileName.
                if (AESDK_CONFIG.POS_MODE == 3 || AESDK_CONFIG.CLIENT_MODE == 1)
                {
                    // This backslash path is only logged; the file check below uses fullPath,
                    // built with forward slashes.
                    string strFilePath = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + strDeviceCode + @"\";

                    LogWriter.Info("Directory path : " + strFilePath);

                    string strDummyAPSPFileName = objCF.GetAPSPFileName(strDeviceCode);
                    fullPath = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup/" + strDeviceCode + "/" + strDummyAPSPFileName;

                    if (File.Exists(fullPath))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "FILE ALREADY DOWNLOADED.");
                        dnld_file_details.FILE_NAME = strDummyAPSPFileName;
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "FILE NOT FOUND, AURUSSHIELD DOWNLOAD FAILED.");
                        // A missing local file ends the step after a 25 second pause; the finally
                        // block still sends the connected and idle callbacks.
                        Thread.Sleep(25000);
                        return;
                    }
                }
                else
                {
                    // Fills dnld_file_details, nStatus and strMessageSequenceNumber through ref
                    // parameters; only an empty FILE_NAME is treated as failure here.
                    clauinst.GetDummyTemplateDownloadDetails(Installation_FormFactorCode.BELTETRA, strOS, strDeviceCode, ref nStatus, ref dnld_file_details, ref strMessageSequenceNumber);

                    if (string.IsNullOrEmpty(dnld_file_details.FILE_NAME))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "DOWNLOAD DUMMY TEMPLATE FAILED");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", strMessageSequenceNumber, "08", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        return;
                    }

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "GetDummyTemplateDownloadDetails success, send confirm upgrade to telbedor host.");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("011", strMessageSequenceNumber, "08", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                    // Dummy Template Step - 1 (Send Message to BELTETRA)

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "CALL IsTemplateAvailableRequest");
                    string strApprovalStatus = objAutoInstallManager.PerformIsTemplateAvailableRequest(string.Empty, strDeviceCode, strOS, Installation_FormFactorCode.BELTETRA);
                    // Any answer other than "APPROVAL" gets exactly one retry after 30 seconds; a
                    // second non-approval reports and ends the step.
                    if (strApprovalStatus != "APPROVAL")
                    {
                        Thread.Sleep(30000);
                        strApprovalStatus = objAutoInstallManager.PerformIsTemplateAvailableRequest(string.Empty, strDeviceCode, strOS, Installation_FormFactorCode.BELTETRA);
                    }

                    if (strApprovalStatus != "APPROVAL")
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "DUMMY TEMPLATE NOT FOUND ON SCP SERVER.");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "AURUSSHIELD NOT FOUND ON SCP", "09", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        return;
                    }

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "SEND ALERT TO HOST");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("011", "ADSDK GOING FOR DOWNLOAD", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                    string DownloadPath = string.Empty;

                    // A file of this name already in LocalBackup skips the download and its name
                    // is used as the download result.
                    string strfilename = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + dnld_file_details.FILE_NAME;

                    if (File.Exists(strfilename))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "FILE ALREADY DOWNLOADED.");
                        DownloadPath = dnld_file_details.FILE_NAME;
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "GOING FOR SCP DOWNLOAD.");
                        DownloadPath = objAutoInstallManager.DownloadFileFromWinSCPHost(dnld_file_details);
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Downloaded file name received in GetDummyTemplate function : " + DownloadPath);
                    }

                    // The download result counts as failed when it is null, empty, or contains
                    // "FAILED" in any letter case.
                    if (string.IsNullOrEmpty(DownloadPath) || DownloadPath.ToUpper().Contains("FAILED"))
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "SCP DOWNLOAD FAILED.");
                        objAutoInstallManager.PerformConfirmEventUpgradeStatus("016", "AURUSSHIELD DOWNLOAD FAILED FROM SCP", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                        return;
                    }

                    if (!string.IsNullOrEmpty(DownloadPath) && !DownloadPath.ToUpper().Contains("FAILED"))
                    {
                        dummyFilePath = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + dnld_file_details.FILE_NAME;

                        // When the downloaded name is a directory, it is searched recursively for
                        // *.TAR files and the first one returned is pushed; otherwise the path
                        // itself is pushed.
                        if (Directory.Exists(dummyFilePath))
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Received directory from host,going to push first file - " + dummyFilePath);
                            string[] strFiles = Directory.GetFiles(dummyFilePath, "*.TAR", SearchOption.AllDirectories);
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "strFiles Length - " + strFiles.Length);
                            fullPath = strFiles[0];
                        }
                        else
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Received file from host,going to push file.==> " + dummyFilePath);
                            fullPath = dummyFilePath;
                        }
                    }
                }

                LogWriter.Info(GlobalVar.gThreadNo(1) + "DUMMY DOWNLOAD COMPLETED, PUSHING DUMMY TEMPLATE TO BELTETRA");
                objAutoInstallManager.PerformConfirmEventUpgradeStatus("010", "AURUSSHIELD DOWNLOADED SUCCESSFULLY FROM SCP", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                // Disconnected is signalled before the file is written over AESDK_CONFIG.COMPORT;
                // the finally block restores connected and idle afterwards.
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.SMSG_DISCONNECTED);

                LogWriter.Info(GlobalVar.gThreadNo(1) + "Starting installation into PED");
                objAutoInstallManager.PerformConfirmEventUpgradeStatus("013", "ADSDK INITIATED PUSHING AURUSSHIELD INTO PED", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);

                bool blnresult = false;
                // Both branches perform the same write; only when the status file was absent and
                // the write succeeded is the file created with a timestamp line.
                if (File.Exists(strCTLSStatusFilePath))
                {
                    blnresult = im.InMemoryWriteFile(fullPath, AESDK_CONFIG.COMPORT);
                }
                else
                {
                    blnresult = im.InMemoryWriteFile(fullPath, AESDK_CONFIG.COMPORT);

                    if (blnresult)
                    {
                        System.IO.StreamWriter sWriter = new System.IO.StreamWriter(strCTLSStatusFilePath, false);
                        sWriter.WriteLine("CTLS Installed : " + System.DateTime.Now.ToString());
                        sWriter.Close();
                    }
                }

                if (blnresult == true)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 5 COMPLETED ************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("012", "AURUSSHIELD DOWNLOADED SUCCESSFULLY INTO PED", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                    // The second argument records the outcome: 1 here after a successful write, 0
                    // in the failure branch.
                    objAutoInstallManager.UpdateGetAutoInstallStatusfile(3, 1, strSerialNumber, strOS);
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "*********************STEP 5 Failed************************");
                    objAutoInstallManager.PerformConfirmEventUpgradeStatus("017", "PED AURUSSHIELD DOWNLOAD FAILED", "00", strOS, string.Empty, strDeviceCode, Installation_FormFactorCode.BELTETRA, string.Empty, 1);
                    objAutoInstallManager.UpdateGetAutoInstallStatusfile(3, 0, strSerialNumber, strOS);
                }

                // The status file is removed at the end whenever it exists, whether the write
                // succeeded or not.
                if (File.Exists(strCTLSStatusFilePath))
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "CTLS Status file exists : " + strCTLSStatusFilePath);
                    File.Delete(strCTLSStatusFilePath);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "CTLS Status file deleted : " + strCTLSStatusFilePath);
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "CTLS Status file not exists");
                }

                string strDummyTemplateFolder = AppDomain.CurrentDomain.BaseDirectory + @"LocalBackup\" + dnld_file_details.FILE_NAME;

                LogWriter.Info(GlobalVar.gThreadNo(1) + "Dummy template path : " + strDummyTemplateFolder);
                // File.Exists is false for a directory, so a downloaded folder of TAR files is
                // left in place and only a single downloaded file is deleted.
                if (File.Exists(strDummyTemplateFolder))
                {
                    File.Delete(strDummyTemplateFolder);
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Dummy template file deleted : " + strDummyTemplateFolder);
                }
            }
            catch (System.Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[ProcessStep5] Exception : " + ex.Message);
            }
            finally
            {
                clauinst = null;
                im = null;
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.SMSG_CONNECTED);
                DoCallback(ServiceManager.UtilityManager.ServiceMessage.SMSG_IDLE);
            }
        }

        /// <summary>
        /// Call this once: each call subscribes SendXVERToBELTETRA to Elapsed again, and the timer
        /// keeps firing at the interval until it is disabled.
        /// </summary>
        private void StartSendXVERToBELTETRATimer()
        {
            try
            {
                // The setting is scaled by 50 and then by 1000 into milliseconds; for example, a
                // setting of 2 gives 100, then 100000 ms, so one probe every 100 seconds.
                int intTimerInerval = AESDK_CONFIG.SEND_XVER_TIME_INTERVAL * 50;

                intTimerInerval = intTimerInerval * 1000;

                tmrStartSendXVERTimer.Elapsed += new ElapsedEventHandler(SendXVERToBELTETRA);
                tmrStartSendXVERTimer.Interval = intTimerInerval;
                tmrStartSendXVERTimer.Enabled = true;

                DoCallback(ServiceManager.UtilityManager.ServiceMessage.SMSG_IDLE);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[StartSendXVERToBELTETRATimer] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on each timer tick on a pool thread. It skips when unregistered, unless POS_MODE is
        /// 3. If sp is null it counts toward a restart. If the port is open it sends a probe and
        /// counts toward a restart. If the port is closed it tries to reopen it and sends a probe
        /// that is not counted.
        /// </summary>
        private void SendXVERToBELTETRA(Object source, ElapsedEventArgs e)
        {
            try
            {
                // Registration is only required when POS_MODE is not 3; in mode 3 the probe is
                // sent even if unregistered.
                if (!AESDK_CONFIG.IS_REGISTERED && AESDK_CONFIG.POS_MODE != 3)
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "ADSDK NOT REGISTERED, SKIP XVER COMMAND.");
                    return;
                }
                else if (sp == null)
                {
                    // The counter keeps rising while sp is null, so once past 5 each further tick
                    // requests a restart and then still logs the retry message.
                    intSerialPortinitcnt++;
                    if (intSerialPortinitcnt > 5)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "Serial Port not initialized, restarting service...");
                        Thread.Sleep(2000);
                        GlobalVar.isAutoInstallReboot = true;
                        GlobalVar.RestartTelbedorPOSEnterpriseService();
                    }

                    LogWriter.Info(GlobalVar.gThreadNo(1) + "Serial Port not Initialized, retrying...");
                    return;
                }
                else if (sp.IsOpen == true)
                {
                    // The probe depends on the device code: "07." for code 9, a JSON
                    // GetDeviceDetailsRequest sent with mode 'S' for code 20 when
                    // ADKAUTOINSTALLATIONTYPE is 1, and "XVER" for any other case.
                    if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9" || AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9")
                    {
                        WriteSerialData("07.", 'I');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "07. command sent to BELTETRA.");
                    }
                    else if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "20" && AESDK_CONFIG.ADKAUTOINSTALLATIONTYPE == 1)
                    {
                        WriteSerialData("{\"GetDeviceDetailsRequest\": {}}", 'S');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER (GetDeviceDetailsRequest) command sent to BELTETRA.");
                    }
                    else
                    {
                        WriteSerialData("XVER", 'I');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER command sent to BELTETRA.");
                    }

                    // Worked example: with the counter at 4, this send makes it 5. That triggers a
                    // disconnect callback, a reset to 0, a device code switch, creation of
                    // KeyExchangeStatus.dat if it is absent, and a service restart.
                    intXVERResponseCounter++;

                    if (intXVERResponseCounter >= 5)
                    {
                        DoCallback(ServiceManager.UtilityManager.ServiceMessage.SMSG_DISCONNECTED);
                        intXVERResponseCounter = 0;
                        try
                        {
                            String strFilePath1 = AppDomain.CurrentDomain.BaseDirectory + @"KeyExchangeStatus.dat";
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Switching BELTETRA device code...");
                            objCF.SwitchDeviceCode();
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "Port not working, restarting service...");
                            // File.Create returns an open stream, so it is closed at once to leave
                            // only an empty marker file behind.
                            if (!File.Exists(strFilePath1))
                                File.Create(strFilePath1).Close();
                            Thread.Sleep(2000);
                            GlobalVar.RestartTelbedorPOSEnterpriseService();
                        }
                        catch (Exception ex)
                        { ServiceManager.LoggerManager.Logger.Write_Error_Log("KeyExchangeStatus Exception : " + ex.Message, (int)LoggerType.SINGLE_LOG, LogWriter); }
                        
                    }
                }
                else
                {
                    LogWriter.Info(GlobalVar.gThreadNo(1) + "COM port is not open, retrying opening COM port.");

                    // The connected callback is issued to reopen the port, and IsOpen is tested
                    // again afterwards; if it is still closed, nothing is sent until the next
                    // tick.
                    DoCallback(ServiceManager.UtilityManager.ServiceMessage.SMSG_CONNECTED);

                    if (sp.IsOpen == true)
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "COM port opened successfully.");
                    }
                    else
                    {
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "COM port not opened will retry on next interval.");
                        return;
                    }

                    // Same command choice as the open-port branch, but a probe sent here does not
                    // add to intXVERResponseCounter.
                    if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9" || AESDK_CONFIG.BELTETRA_DEVICE_CODE == "9")
                    {
                        WriteSerialData("07.", 'I');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "07. command sent to BELTETRA.");
                    }
                    else if (AESDK_CONFIG.BELTETRA_DEVICE_CODE == "20" && AESDK_CONFIG.ADKAUTOINSTALLATIONTYPE == 1)
                    {
                        WriteSerialData("{\"GetDeviceDetailsRequest\": {}}", 'S');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER (GetDeviceDetailsRequest) command sent to BELTETRA.");
                    }
                    else
                    {
                        WriteSerialData("XVER", 'I');
                        LogWriter.Info(GlobalVar.gThreadNo(1) + "XVER command sent to BELTETRA.");
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[SendXVERToBELTETRA] Exception : " + ex.Message, (int)LoggerType.SINGLE_LOG, LogWriter);
            }
        }

        /// <summary>
        /// Clears the device screen, draws displayMessage centered in the chosen colour, holds it,
        /// then sends an app restart command. After each command it waits for that command name to
        /// show up in GlobalVar.gstrLastRequest. The deviceCode argument selects the layout, while
        /// AESDK_CONFIG.BELTETRA_DEVICE_CODE decides whether anything runs at all. It can block for
        /// about 54.5 seconds: 4.5 s, 15 s, 20 s and 15 s.
        /// </summary>
        private void DisplayMessage(string displayMessage, ColorCode colorCode,string deviceCode)
        {
            string COLOUR = string.Empty;
            const string clearmessage = "XCLS";
            string displaymessage = string.Empty;
            const string restart = "XRSTAPP";

            try
            {
                // Only device code "16" gets messages; any other code returns without sending
                // anything.
                if(AESDK_CONFIG.BELTETRA_DEVICE_CODE != "16")
                {
                    return;
                }
                // Black, Green and Red map to six-hex-digit colour strings; any other ColorCode
                // leaves COLOUR empty, so an empty middle field is sent.
                if (colorCode == ColorCode.Black)
                {
                    COLOUR = "000000";
                }
                else if (colorCode == ColorCode.Green)
                {
                    COLOUR = "6dc066";
                }
                else if (colorCode == ColorCode.Red)
                {
                    COLOUR = "ff0d00";
                }

                WriteSerialData(clearmessage, 'I');

                LogWriter.Info(GlobalVar.gThreadNo(1) + "XCLS command Send to BELTETRA/PED");

                // Waits up to 30 polls of 150 ms (4.5 s) for the echo, and clears the shared
                // string when it is found; a timeout is silent and the steps carry on.
                for (int intCounter = 0; intCounter < 30; intCounter++)
                {
                    if (GlobalVar.gstrLastRequest.Contains("XCLS"))
                    {
                        GlobalVar.gstrLastRequest = string.Empty;
                        break;
                    }
                    Thread.Sleep(150);
                }

                int m_X;
                int m_Y;

                // The text is measured with a 22 pixel bold font on a 1x1 bitmap only to get its
                // size; half of each dimension is kept for centering.
                using (var graphic = System.Drawing.Graphics.FromImage(new Bitmap(1, 1)))
                {
                    SizeF siz = graphic.MeasureString(displayMessage, new Font("VeraMono|VeraMoBd|VeraMoIt|VeraMoBI", 22, FontStyle.Bold, GraphicsUnit.Pixel));
                    m_X = Convert.ToInt32(siz.Width) / 2;
                    m_Y = Convert.ToInt32(siz.Height) / 2;
                }
                // Centres around the point (400, 240) and clamps each value at 20; for example,
                // text 200 by 30 pixels gives 400-100 = 300 and 240-15 = 225, while text 900 wide
                // gives -50, which is raised to 20.
                m_X = Convert.ToInt32(400) - m_X;
                m_Y = Convert.ToInt32(240) - m_Y;

                if (m_X < 20)
                {
                    m_X = 20;
                }

                if (m_Y < 20)
                {
                    m_Y = 20;
                }

                // Only "MX925" uses the measured, centered position; every other device gets a
                // fixed position and fixed field values.
                if (deviceCode == "MX925")
                {
                    // Fields are separated by character 28; the last field joins three colour
                    // values with '|', with the chosen COLOUR in the middle.
                    displaymessage = "XDTX" + (char)28 +
                                        m_X + (char)28 +
                                        m_Y + (char)28 +
                                        Convert.ToInt32(470) + (char)28 +
                                        Convert.ToInt32(790) + (char)28 +
                                        "53249" + (char)28 +
                                        "VeraMono|VeraMoBd|VeraMoIt|VeraMoBI" + (char)28 +
                                        "22" + (char)28 +
                                        displayMessage + (char)28 +
                                        "FFFFFF" + "|" + COLOUR + "|FFFF00";
                }
                else
                {
                    displaymessage = "XDTX" + (char)28 +
                        "10" + (char)28 +
                        "100" + (char)28 +
                        "272" + (char)28 +
                        "480" + (char)28 +
                        "53249" + (char)28 +
                        "VeraMono|VeraMoBd|VeraMoIt|VeraMoBI" + (char)28 + "22" + (char)28 +
                        displayMessage + (char)28 + "FFFFFF" + "|" + COLOUR + "|FFFF00";
                }
                WriteSerialData(displaymessage, 'I');

                LogWriter.Info(GlobalVar.gThreadNo(1) + "XDTX command Send to BELTETRA/PED");

                // Up to 100 polls of 150 ms (15 s) for the XDTX echo before moving on.
                for (int intCounter = 0; intCounter < 100; intCounter++)
                {
                    if (GlobalVar.gstrLastRequest.Contains("XDTX"))
                    {
                        GlobalVar.gstrLastRequest = string.Empty;
                        break;
                    }
                    Thread.Sleep(150);
                }

                // The message stays on screen for 20 seconds before the restart command is
                // written.
                Thread.Sleep(20000);
                WriteSerialData(restart, 'I');

                LogWriter.Info(GlobalVar.gThreadNo(1) + "XRSTAPP command Send to BELTETRA/PED");

                for (int intCounter = 0; intCounter < 100; intCounter++)
                {
                    if (GlobalVar.gstrLastRequest.Contains("XRSTAPP"))
                    {
                        GlobalVar.gstrLastRequest = string.Empty;
                        break;
                    }
                    Thread.Sleep(150);
                }
            }
            catch (Exception ex)
            {
                ServiceManager.LoggerManager.Logger.Write_Error_Log("[DisplayMessage] Exception =>> " + ex.Message, (int)LoggerType.SINGLE_LOG, LogWriter);
            }
        }

        /// <summary>
        /// Connects over SFTP with SSH.NET, lists the remote folder, and downloads the first entry
        /// ending in .TAR into memory, rewound to position 0. The entry's bare name is set in
        /// remoteFile. If no TAR entry is found, or on any exception, an empty stream is returned;
        /// in the exception case remoteFile is left as it was.
        /// </summary>
        private MemoryStream DownloadFileStream(string hostIP, string userName, string password, string remotePath, int remotePort, string fileName, ref string remoteFile)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                using (SftpClient client = new SftpClient(hostIP, remotePort, userName, password))
                {
                    client.Connect();

                    // remotePath and fileName are joined with no separator, so remotePath must end
                    // with '/' for the folder path to be valid.
                    var files = client.ListDirectory(remotePath + fileName);
                    foreach (var file in files)
                    {
                        var remoteFileName = remotePath + fileName + "/" + file.Name;

                        // The extension check upper-cases the name, so .tar, .Tar and .TAR all
                        // match.
                        if (Path.GetExtension(remoteFileName).ToUpper() == ".TAR")
                        {
                            LogWriter.Info(GlobalVar.gThreadNo(1) + "File found, reading data.");
                            // The stream is backed by a byte array sized to the listed file
                            // length, so it cannot grow past that size while downloading.
                            byte[] downloadedFile = new byte[file.Length];
                            ms = new MemoryStream(downloadedFile);
                            client.DownloadFile(remoteFileName, ms);
                            remoteFile = file.Name;
                            // Rewinding lets the caller read from the start without seeking first.
                            ms.Seek(0, SeekOrigin.Begin);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[Exception] DownloadFileStream : " + ex.Message);
                // Any part-filled stream is discarded, so a caller sees a zero-length stream on
                // failure.
                ms = new MemoryStream();
            }

            return ms;
        }
        #endregion New Changes for AEC5
    }
}
