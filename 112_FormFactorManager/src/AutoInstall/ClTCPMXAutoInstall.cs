/*
 * Installs software onto networked payment terminals without an operator and answers the
 * terminals' install-status and registration messages. A shared 59-second database timer scans the
 * static configuration table. For each IP still pending, it starts a background thread with a
 * fresh instance, and that instance polls the terminal on its own 59-second timer: first through a
 * handler on port 1201, otherwise with an XVER frame on port 9001. The step flags on that instance
 * choose the next file, which is written through the handler or pushed by an external batch
 * process whose output lines decide success. When every step is done, an AutoInstallationRequest
 * goes to port 8030; response code 00 marks the IP done and restarts the database timer.
 */
using log4net;
using Renci.SshNet;
using ServiceManager;
using ServiceManager.RegistrationManager;
using ServiceManager.UtilityManager;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using FormFactorManager.MelvoRix;
using System.Threading;
using TransactionManager.MessageBuilder;
using TransactionManager.DbManager;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace FormFactorManager.AutoInstall
{
    public class ClTCPMXAutoInstall
    {
        #region "Networking Variables"

        /// <summary>
        /// Socket to the terminal's XVER port 9001. ConnectMXClient replaces it with a new socket
        /// on every call. Push steps close it before handing off to the external process, and
        /// ProcessOutputHandler reconnects it afterwards.
        /// </summary>
        public Socket m_MXClient = null;
        public Socket m_IngClient = null;
        /// <summary>
        /// Socket to port 8030 that carries the AutoInstallationRequest. SendAutoInstallReq closes
        /// it after every exchange, so each request opens a fresh connection through
        /// ConnectApplicationClient.
        /// </summary>
        public Socket m_socAppClient = null;
        public Socket m_socClient = null;
        /// <summary>
        /// IP of the terminal this instance serves, set by DoAutoInstallation. PushFile,
        /// ProcessOutputHandler and the reconnect loops read this field instead of taking the IP as
        /// a parameter, so one instance must handle exactly one terminal.
        /// </summary>
        public  string CCTIPAddresss = string.Empty;
        public static volatile bool CCTIPUpdatedInFile = false;
        const string sybenoRbaPort = "1201";
        const string mxFormAgentPort = "9001";
        const string apspPort = "8030";
        /// <summary>
        /// Static flag shared by every instance. The reconnect loops and the timed retry waits in
        /// ProcessOutputHandler check it, and it is their only exit when a terminal never becomes
        /// reachable.
        /// </summary>
        public static volatile bool serviceStopped=false;
        public static string formAgentPort = "9001";
        #endregion

        #region "READ RBA VARIABLES"
        /// <summary>
        /// Block size written into the SFL command by GenerateSFLCommand; GetChunkList takes its
        /// block size as an argument instead.
        /// </summary>
        int blockSize = 2048;
        bool chkPreceedWithBaskslash = false;
        /// <summary>
        /// Names of the ASCII control codes 0 to 31, indexed by byte value. BAtoString uses this
        /// table to render unprintable bytes when chkPreceedWithBaskslash is true.
        /// </summary>
        string[] mastrSpecialChars = new string[] {"NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS", "HT", "LF", "VT", "FF", "CR", "SO", "SI", "DLE",
                                                       "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM", "SB", "ESC", "FS", "GS", "RS", "US"};
        /// <summary>
        /// Table used by BAtoString in the default mode, where chkPreceedWithBaskslash is false. It
        /// differs from the first table only at index 12, which renders as "0C" instead of "FF".
        /// </summary>
        string[] mastrSpecialChars2 = new string[] {"NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS", "HT", "LF", "VT", "0C", "CR", "SO", "SI", "DLE",
                                                       "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM", "SB", "ESC", "FS", "GS", "RS", "US"};
        #endregion
        /// <summary>
        /// Last parsed XVER reply. ProcessOutputHandler takes its UNITID and OS to rewrite the
        /// status file, and skips every status-file update while this is still null.
        /// </summary>
        ClXVERResponse objXVERResponse = null;
        ClStaticBELTETRAConfiguration objStaticBELTETRAConfiguration = new ClStaticBELTETRAConfiguration();
        ClSQLiteHelper objClSQLiteHelper = new ClSQLiteHelper();
        ClCommonFunctions objCF = new ClCommonFunctions();
        DbHandler objOffline_Handler = new DbHandler();
        /// <summary>
        /// Static map from terminal IP to reserved machine ID, shared across all instances and
        /// threads. GetMachineNameForBELTETRA adds entries; ProcessGetInstallStatusRequest and
        /// ProcessUpdateInstallStatusRequest remove them. The value 0 marks the one-to-one case,
        /// where the machine name carries no R suffix.
        /// </summary>
        public static volatile Dictionary<string, int> dicMachineIDCCTIP= new Dictionary<string, int>();
        #region "Variables Definition"

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Per-instance poll timer created in StartXVerSendingTimer. Steps stop it while a file is
        /// written or pushed and start it again afterwards, so the next tick reads the terminal's
        /// new state.
        /// </summary>
        private volatile System.Timers.Timer timerXver;
        /// <summary>
        /// The step flags live on the instance and persist across ticks. Replies and push results
        /// raise them; a failed write lowers only its own flag. Once step 5 is done,
        /// GetDeviceDetailsforIng sends the install request instead of reading device details.
        /// </summary>
        bool flgStep1Done = false;
        bool flgStep2Done = false;
        bool flgStep3Done = false;
        bool flgStep4Done = false;
        bool flgStep5Done = false;
        /// <summary>
        /// Step label, from "STEP1" to "STEP5", recorded by PushOSorDummyToBELTETRA. The
        /// asynchronous output handler reads it to know which matrix digit and which flag the push
        /// result belongs to.
        /// </summary>
        string runningStep = string.Empty;
        /// <summary>
        /// Id of the running push process. It is reset to 0 before each launch and read by
        /// ProcessOutputHandler, which kills that process once a Success or FAILED line has been
        /// handled.
        /// </summary>
        public volatile int processId = 0;
        string strOSDownloadFileName = string.Empty;
        /// <summary>
        /// Count of XVER replies that lack a valid unit id or OS. ParseResponse wraps it back to 0
        /// once it exceeds 5, so it cycles 1 to 6.
        /// </summary>
        int intInvalidXVERCount = 0;
        /// <summary>
        /// Path of CTLS&lt;UNITID&gt;.dat. ProcessOutputHandler writes the file after a successful
        /// step 4; while the file exists, later XVER replies treat step 4 as done.
        /// </summary>
        string strCTLSStatusFilePath = string.Empty;
        /// <summary>
        /// Static database timer shared by every instance. The scanner stops it when it launches
        /// terminal threads; a successful install request or a reached retry limit starts it again.
        /// </summary>
        public static volatile System.Timers.Timer timerDBCheck;
        List<ClStaticBELTETRAConfiguration> lstClStaticBELTETRAConfiguration;
        private int intGlobalMaxMachineID = 0;
        private string strGlobalMachineName = string.Empty;
        public double BELTETRAVersion;
        string strMachineName = string.Empty;

        #endregion
        /// <summary>
        /// Entry point of the auto-install cycle. Outside network lookup mode, a cctip.txt next to
        /// the executable is imported first so its IP becomes a pending row. In network lookup
        /// mode, a received heartbeat ends everything: every row gets AutoInstallStatus 2 and the
        /// shared timer stops. Otherwise a new static timer calls TimerDoAutoInstallationDBCheck
        /// every 59 seconds, so the first scan runs 59 seconds after this call.
        /// </summary>
        public void mTimerForDoAutoInstallation()
        {
            try
            {
                if (ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_INSTALL_MODE != AutoInstallMode.NetworkLookUp)
                {
                    string BELTETRACommFilePath = AppDomain.CurrentDomain.BaseDirectory + "cctip.txt";
                    if (File.Exists(BELTETRACommFilePath))
                    {
                        InsertFileRecord(BELTETRACommFilePath);
                    }
                }
                if (ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_INSTALL_MODE == AutoInstallMode.NetworkLookUp && GlobalVar.HeartBeatPinPadReceived)                {
                    log.Info(GlobalVar.gThreadNo(1) + "HEARTBEAT RECEIVED, TERMINATING AUTO INSTALLATION PROCESS.");
                    string strUpdateAutoInstallationStatus = "UPDATE tblStaticBELTETRAConfiguration SET AutoInstallStatus = '2'";
                    int result = objClSQLiteHelper.ExecuteNonQuery(strUpdateAutoInstallationStatus);
                    // ExecuteNonQuery reports affected rows, so this log line appears only when
                    // the table held exactly one row. With several rows they are all updated, but
                    // nothing is logged.
                    if(result == 1)
                        log.Info(GlobalVar.gThreadNo(1) + "All IP's marked as done.");
                    timerDBCheck.Stop();
                    return;
                }
                // Each call builds a new timer and overwrites the static reference, so later Stop
                // and Start calls act on the newest timer.
                timerDBCheck = new System.Timers.Timer();
                timerDBCheck.Elapsed += new ElapsedEventHandler(TimerDoAutoInstallationDBCheck);
                timerDBCheck.Interval = 59000;
                timerDBCheck.Enabled = true;
                timerDBCheck.Start();
                log.Info(GlobalVar.gThreadNo(1) + "Auto Installation DB Timer Started");
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Error in mTimerForDoAutoInstallation()" + ex.Message);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread each tick. It reloads every row. Each row with a non-empty
        /// IP and AutoInstallationStatus "0" is marked in progress ("1") and gets a background
        /// thread with a new instance, so every terminal has its own sockets, flags and timer. The
        /// loop does not break after a launch, so all pending rows found in one tick start
        /// together. Rows at "1" or "2" are skipped. The shared timer stays stopped until a success
        /// or retry-limit path restarts it.
        /// </summary>
        public void TimerDoAutoInstallationDBCheck(object sender, ElapsedEventArgs e)
        {
            try
            {
                lstClStaticBELTETRAConfiguration = objOffline_Handler.GetTotalRecordsInStaticBELTETRAConfiguration();
                if (lstClStaticBELTETRAConfiguration != null && lstClStaticBELTETRAConfiguration.Count > 0)
                {
                    // The heartbeat check is repeated here because the state can change between
                    // ticks after the timer was started.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_INSTALL_MODE == AutoInstallMode.NetworkLookUp && GlobalVar.HeartBeatPinPadReceived)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "HEARTBEAT RECEIVED, TERMINATING AUTO INSTALLATION PROCESS.");
                        string strUpdateAutoInstallationStatus = "UPDATE tblStaticBELTETRAConfiguration SET AutoInstallStatus = '2'";
                        int result = objClSQLiteHelper.ExecuteNonQuery(strUpdateAutoInstallationStatus);
                        if (result == 1)
                            log.Info(GlobalVar.gThreadNo(1) + "All IP's marked as done.");
                        timerDBCheck.Stop();
                        return;
                    }
                    foreach (ClStaticBELTETRAConfiguration objCF in lstClStaticBELTETRAConfiguration)
                    {
                        string BeltetraIpAdd = objCF.CCTIP; 

                        if (!string.IsNullOrEmpty(BeltetraIpAdd))
                        {
                            if (objCF.AutoInstallationStatus == "0")
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Starting AutoInstallation for IP-" + BeltetraIpAdd);
                                try
                                {
                                    // Marking the row "1" before the thread starts keeps a later
                                    // scan from launching a second thread for the same IP. A
                                    // failed update is only logged, and the thread still starts.
                                    objClSQLiteHelper = new ClSQLiteHelper();
                                    objClSQLiteHelper.UpdateInprogressFlagInDBAutoInstallation("1", BeltetraIpAdd);
                                }
                                catch (Exception ex)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Exception in UpdateInprogressFlagInDBAutoInstallatio " + ex.Message);
                                }
                                // BeltetraIpAdd is declared inside the loop body, so each lambda
                                // captures its own address and not the last one.
                                ThreadStart job = new ThreadStart(() => 
                                    new ClTCPMXAutoInstall().DoAutoInstallation(BeltetraIpAdd));
                                Thread ss = new Thread(job);
                                ss.IsBackground = true;
                                ss.Start();
                                timerDBCheck.Stop();
                            }
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "IP Address of terminal could not find. Not able to connect to terminal.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Timer DoAutoInstallation DB Check-" + ex.Message);
            }
        }

        /// <summary>
        /// Stores the IP on this instance, then starts another background thread whose only job is
        /// to create the poll timer; the polling itself runs on timer threads. An empty IP is
        /// logged and nothing starts.
        /// </summary>
        public  void DoAutoInstallation(string strIp)
        {
            try
            {
                CCTIPAddresss = strIp;
                 if (!string.IsNullOrEmpty(CCTIPAddresss))
                 {
                    ThreadStart job = new ThreadStart(() => StartXVerSendingTimerInThread(CCTIPAddresss));
                    Thread ss = new Thread(job);
                    ss.IsBackground = true;
                    ss.Start();
                 }
                 else
                 {
                    log.Info(GlobalVar.gThreadNo(1) + "IP Address of terminal could not find. Not able to connect to terminal");
                 } 
            }
            catch (Exception ex)
            {
                // Only the 8030 socket is closed on failure; at this point it normally has not
                // been opened yet.
                if (m_socAppClient != null)
                {
                    m_socAppClient.Close();
                    log.Info(GlobalVar.gThreadNo(1) + "Application Socket on port 8030 closed");
                }
                log.Error(GlobalVar.gThreadNo(1) + "Error in DoAutoInstallation() = " + ex.Message);
            }

        }
        /// <summary>
        /// Opens a blocking TCP connection to port 9001 and replaces m_MXClient. Convert.ToInt16
        /// limits the port to 32767, which the port constants here stay below. A bad address, a
        /// refusal or a timeout is logged and swallowed, leaving m_MXClient as an unconnected
        /// socket, so callers test Connected instead of expecting an exception. The 500 ms pause
        /// runs only after a connect call that did not throw.
        /// </summary>
        public   void ConnectMXClient(string strIPAddress, string strPort)
        {
           
            try
            {
                m_MXClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                string strHost = strIPAddress;
                string strHostPort = strPort;
                int intPort = Convert.ToInt16(strHostPort, 10);
                IPAddress ipAddress = IPAddress.Parse(strHost);
                IPEndPoint ipEndpoint = new IPEndPoint(ipAddress, intPort);
                m_MXClient.Connect(ipEndpoint);
                Thread.Sleep(500);
                if (m_MXClient.Connected)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Connected Successfully on Port :" + strPort);
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Unable to connect  on Port :" + strPort);
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in  Connect() = " + ex.Message);
            }
        }

        /// <summary>
        /// Same connect pattern for the 8030 socket. After a failure, m_socAppClient exists but is
        /// not connected, and SendAutoInstallReq checks exactly that.
        /// </summary>
        public  void ConnectApplicationClient(string strIPAddress, string strPort)
        {

            try
            {
                m_socAppClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                string strHost = strIPAddress;
                string strHostPort = strPort;
                int intPort = Convert.ToInt16(strHostPort, 10);
                IPAddress ipAddress = IPAddress.Parse(strHost);
                IPEndPoint ipEndpoint = new IPEndPoint(ipAddress, intPort);
                m_socAppClient.Connect(ipEndpoint);
                Thread.Sleep(500);
                if (m_socAppClient.Connected)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Connected Successfully Application Client Socket" );
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Unable to connect Application Client Socket");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in ConnectApplicationClient() = " + ex.Message);
            }
        }

        /// <summary>
        /// Thread entry used by DoAutoInstallation; it only forwards the IP to the timer setup.
        /// </summary>
        public  void StartXVerSendingTimerInThread(string strBeltetraIp)
        {
            StartXVerSendingTimer(strBeltetraIp);
        }

        /// <summary>
        /// Stops only this instance's poll timer; the shared database timer is untouched.
        /// </summary>
        public  void Stoptimer()
        {
            if (timerXver != null)
            {
                timerXver.Stop();
                log.Info(GlobalVar.gThreadNo(1) + "GetDeviceDetails Timer stopped from Stoptimer()");
            }
        }
        /// <summary>
        /// Closes both sockets of this instance. Exceptions from Close are logged, so a later
        /// caller finds the fields still set but closed.
        /// </summary>
        public void StopAutoInstallationScoket()
        {
            try
            {
                if (m_socAppClient != null)
                {
                    m_socAppClient.Close();
                    log.Info(GlobalVar.gThreadNo(1) + "Stop Auto Installation Socket on port 8030 closed");
                }
                if (m_MXClient != null)
                {
                    m_MXClient.Close();
                    log.Info(GlobalVar.gThreadNo(1) + "CLOSING SOCKET m_socClient ");
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in StopAutoInstallationScoket() = " + ex.Message);
            }
        }

        /// <summary>
        /// Creates this instance's 59-second poll timer. The Elapsed lambda captures the IP, and
        /// the first probe goes out 59 seconds after start. System.Timers.Timer raises Elapsed on
        /// thread-pool threads, so a tick that blocks for a long time, such as the 30-second waits
        /// after a write, can overlap the next tick unless a step has stopped the timer first.
        /// </summary>
        public  void StartXVerSendingTimer(string strBeltetraIp)
        {

            try
            {
                timerXver = new System.Timers.Timer();
                timerXver.Elapsed += (sender, e) => SendXVerAndGetResponse(sender, e, strBeltetraIp);
                timerXver.Interval = 59000;
                timerXver.Enabled = true;
                timerXver.Start();
                log.Info(GlobalVar.gThreadNo(1) + "GetDeviceDetails Timer Started");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in StartXVerSendingTimer() : " + ex.Message);
            }
        }

        /// <summary>
        /// One poll tick. In network lookup mode a received heartbeat ends everything: all rows get
        /// status 2 and both timers stop. An IP already present in htConnectivityCheck stops only
        /// this timer. Otherwise the handler path on port 1201 is tried first, and the XVER path on
        /// 9001 runs only when that returns false.
        /// </summary>
        public   void SendXVerAndGetResponse(object source, ElapsedEventArgs e,string CCTIPAddresss)
        {
            try
            {
                if (ServiceManager.UtilityManager.AESDK_CONFIG.AUTO_INSTALL_MODE == AutoInstallMode.NetworkLookUp && GlobalVar.HeartBeatPinPadReceived)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "HEARTBEAT RECEIVED, TERMINATING AUTO INSTALLATION PROCESS.");
                    string strUpdateAutoInstallationStatus = "UPDATE tblStaticBELTETRAConfiguration SET AutoInstallStatus = '2'";
                    int result = objClSQLiteHelper.ExecuteNonQuery(strUpdateAutoInstallationStatus);
                    if (result == 1)
                        log.Info(GlobalVar.gThreadNo(1) + "All IP's marked as done.");
                    timerDBCheck.Stop();
                    timerXver.Stop();
                    return;
                }
                if (ClTelbedorBELTETRAHelper.htConnectivityCheck.ContainsKey(CCTIPAddresss))
                {
                    timerXver.Stop();
                    log.Info(GlobalVar.gThreadNo(1) + "Receiving HeartBeat has been started. GetDeviceDetails Timer has Stopped");
                    return;
                }
                bool bRBAFlag = false;
                bRBAFlag = GetDeviceDetailsforIng(CCTIPAddresss);
                if (!bRBAFlag)
                    GetDeviceDetailsforMX(CCTIPAddresss);
                else
                {
                    // The ClerkID column doubles as the consecutive-failure counter that
                    // GetDeviceDetailsforMX increments. A reachable handler path resets it to 0
                    // for this IP. The IP is quote-escaped before it goes into the SQL.
                    string strUpdateClerk = "UPDATE tblStaticBELTETRAConfiguration SET ClerkID = '0' where CCTIP='" + EscapeSqlValue(CCTIPAddresss) + "'";
                    int intClerk = objClSQLiteHelper.ExecuteNonQuery(strUpdateClerk);
                    if (intClerk == 1)
                        log.Info(GlobalVar.gThreadNo(1) + "Failed counter reset to 0 against IP[" + CCTIPAddresss + "]");
                    
                }

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in SendXVerAndGetResponse() =  " + ex.Message);
            }
        }
        /// <summary>
        /// Returns true when the terminal answered through the handler or the install request
        /// succeeded. Before step 5, a non-empty device-details reply is wrapped in STX and ETX so
        /// ParseIng07Response sees a whole frame, and then it drives the next install step. An
        /// empty reply returns false and lets the caller try the XVER port. After step 5, it sends
        /// the install request to port 1201 and returns true only for result 1, which means
        /// response code 00. Any exception also counts as false.
        /// </summary>
        bool GetDeviceDetailsforIng(string CCTIPAddresss)
        {
            log.Info(GlobalVar.gThreadNo(1) + "In GetDeviceDetailsforIng");
            log.Info(GlobalVar.gThreadNo(1) + "Connecting to CCTIPAddress-" + CCTIPAddresss);
            bool blnRBAFlag = false;
            try
            {
                #region "TCP Socket RBA"
                if (!flgStep5Done)
                {
                    ClTCPRBAHandler objRBA = new ClTCPRBAHandler();

                    objRBA.ConnectToDevice(CCTIPAddresss, sybenoRbaPort);

                    string result = objRBA.GetDeviceDetails();
                    log.Info(GlobalVar.gThreadNo(1) + "Response from BELTETRA :" + result);
                    if (!string.IsNullOrEmpty(result))
                    {
                        result = "\u0002" + result + "\u0003";
                        ParseResponseTCPIng(result, CCTIPAddresss, sybenoRbaPort, objRBA);
                        blnRBAFlag = true;
                    }
                }
                else
                {
                    int intFailedStatus = SendAutoInstallReq(CCTIPAddresss, sybenoRbaPort);
                    if (intFailedStatus == 1)
                        blnRBAFlag = true;
                    else
                        blnRBAFlag = false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in GetDeviceDetailsforIng : " + ex.Message);
                blnRBAFlag = false;
            }
            return blnRBAFlag;
        }

        /// <summary>
        /// If port 9001 connects, XVER is sent unless step 5 is done; WriteTCPData handles the
        /// reply. If it does not connect, the install request is tried on 8030, and a failure
        /// raises the ClerkID counter. Example with a retry limit of 3: a stored 2 is written back
        /// as 3, and the next failure reads 3, which is at least 3, so polling stops and the
        /// database timer restarts without another increment.
        /// </summary>
        void GetDeviceDetailsforMX(string CCTIPAddresss)
        {
            log.Info(GlobalVar.gThreadNo(1) + "In GetDeviceDetailsforMX");
            log.Info(GlobalVar.gThreadNo(1) + "Connecting to CCTIPAddress-" + CCTIPAddresss);
            try
            {
                ConnectMXClient(CCTIPAddresss, mxFormAgentPort);
                if (m_MXClient.Connected)
                {
                    if (!flgStep5Done)
                        WriteTCPData("XVER", 'I');
                }
                else
                {
                    int intFailedStatus = SendAutoInstallReq(CCTIPAddresss, apspPort);
                    if (intFailedStatus != 1)
                    {
                        #region Update Failed Status in DB
                        log.Info(GlobalVar.gThreadNo(1) + "In update database for failure count");
                        // The AutoInstallStatus <> 2 filter keeps a finished IP's row out of the
                        // counter read.
                        string strUpdateQuery = "SELECT ClerkID FROM tblStaticBELTETRAConfiguration WHERE CCTIP = '" + EscapeSqlValue(CCTIPAddresss) + "' AND AutoInstallStatus <> 2";
                        int intUpdateId = objClSQLiteHelper.ExecuteScalar(strUpdateQuery);
                        // Counters above 100 count as 0. InsertFileRecord seeds ClerkID with 111,
                        // so the first failure for an imported IP reads 111, resets it to 0 and
                        // writes 1.
                        if (intUpdateId > 100)
                            intUpdateId = 0;
                        if (intUpdateId >= ServiceManager.UtilityManager.AESDK_CONFIG.AUTOINSTALL_RETRY_LIMIT)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Maximum retry limit reached to auto install IP[" + CCTIPAddresss + "]. Stopping Auto Installation for this IP.");
                            log.Info(GlobalVar.gThreadNo(1) + "Skip AutoInstallStatus Updation.");
                            timerXver.Stop();
                            log.Info(GlobalVar.gThreadNo(1) + "Starting DBCheck timer.");
                            timerDBCheck.Start();

                        }
                        else
                        {
                            intUpdateId = intUpdateId + 1;
                            string strUpdateQry = "UPDATE tblStaticBELTETRAConfiguration SET ClerkID = '" + intUpdateId + "' where CCTIP='" + EscapeSqlValue(CCTIPAddresss) + "'";
                            int result = objClSQLiteHelper.ExecuteNonQuery(strUpdateQry);
                            if (result == 1)
                                log.Info(GlobalVar.gThreadNo(1) + "Failed counter set to " + intUpdateId + " against IP[" + CCTIPAddresss + "]");
                        }

                        #endregion
                    }

                }

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in GetDeviceDetailsforMX() =  " + ex.Message);
            }
        }

        #region RBA
        /// <summary>
        /// A standalone probe on its own local socket; it leaves the socket fields untouched. The
        /// connect starts asynchronously and is waited on for at most 5 seconds. Then the framed 07
        /// request and its LRC are sent, and two reads follow, each bounded by the 5-second receive
        /// timeout. It returns true only when the first read contains ACK (0x06) and the second
        /// read brings non-empty data. Every path closes the socket, and any exception returns
        /// false.
        /// </summary>
        public bool StartIngClient(string ipAddress, int port)
        {
            byte[] bytes = new byte[2048];
            bool bFlag = false;
            try
            {
                IPAddress ipAddr = IPAddress.Parse(ipAddress);
                IPEndPoint ipEndPoint = new IPEndPoint(ipAddr, port);

                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    log.Info(GlobalVar.gThreadNo(1) + "connecting: " + ipEndPoint.ToString());
                    socket.SendTimeout = 2000;
                    socket.ReceiveTimeout = 5000;

                    IAsyncResult ar = socket.BeginConnect(ipEndPoint, null, null);
                    // WaitOne returns false on timeout. The socket then gets only Close, without
                    // Shutdown, because it never connected.
                    bool success = ar.AsyncWaitHandle.WaitOne(5000, true);


                    if (success)
                    {
                        string command = "\u000207.\u0003";
                        byte[] msg = Encoding.ASCII.GetBytes(command + UtilsMethods.CalcuLRC(command));
                        int bytesSent = socket.Send(msg);

                        int bytesRec = socket.Receive(bytes);
                        string responseData = Encoding.ASCII.GetString(bytes, 0, bytesRec);
                        log.Info(GlobalVar.gThreadNo(1) + "Received from IP[" + ipAddress + "] : " + Encoding.ASCII.GetString(bytes, 0, bytesRec));
                       
                        // The first read must carry the ACK byte; the actual reply is expected in
                        // a separate second read.
                        if (responseData.Contains("" + "\u0006"))
                        {
                            int bytesRec1 = socket.Receive(bytes);
                            string responseData1 = Encoding.ASCII.GetString(bytes, 0, bytesRec1);
                            log.Info(GlobalVar.gThreadNo(1) + "Received from IP[" + ipAddress + "] : " + responseData1);
                            if (!string.IsNullOrEmpty(responseData1))
                            {
                                socket.Shutdown(SocketShutdown.Both);
                                socket.Close();
                                bFlag = true;
                            }
                            else
                            {
                                socket.Shutdown(SocketShutdown.Both);
                                socket.Close();
                            }
                        }
                        else
                        {
                            socket.Shutdown(SocketShutdown.Both);
                            socket.Close();
                        }
                    }
                    else
                    {
                        socket.Close();
                    }

                }
                catch (Exception e)
                {
                    log.Error(GlobalVar.gThreadNo(1) + "Unexpected exception : " + e.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[StartClient] Unexpected exception : " + ex.Message);
                return false;
            }
            return bFlag;
        }
        #endregion

        /// <summary>
        /// Only type 'I' with the text "XVER" sends anything. The frame is STX, XVER, ETX and the
        /// LRC, 7 bytes in all, behind the two-byte big-endian length 0x00 0x07, the same prefix
        /// intToByteArray gives for 7. After 400 ms it reads exactly the bytes already available. A
        /// non-empty read goes to ParseResponse, which may start a push step on this same thread.
        /// Any exception disconnects the 9001 socket with reuse allowed.
        /// </summary>
        public  void WriteTCPData(string strTCPData, char chrType)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "In WriteTCPData");
                if (chrType == 'I')
                {
                    if (strTCPData == "XVER")
                    {
                        string strVerCmd = "\u0002" + strTCPData + "\u0003";
                        strVerCmd = strVerCmd + UtilsMethods.CalcuLRC(strVerCmd);
                        byte[] xCmdBytes = System.Text.Encoding.ASCII.GetBytes(strVerCmd);
                        byte[] bytData = new byte[xCmdBytes.Length + 2];
                        int i = 0;
                        bytData[i++] = 0;
                        bytData[i++] = 7;
                        for (int j = 0; j < xCmdBytes.Length; j++)
                        {
                            bytData[i++] = xCmdBytes[j];
                        }

                        m_MXClient.Send(bytData);
                        log.Info(GlobalVar.gThreadNo(1) + "WriteTCPData - Sending ==>" + Encoding.ASCII.GetString(bytData));
                        log.Info(GlobalVar.gThreadNo(1) + "XVER command Send to BELTETRA/PED");
                        
                        m_MXClient.ReceiveTimeout = 30000;
                        Thread.Sleep(400);
                        // Available is 0 when the terminal has not answered within 400 ms. The
                        // zero-length buffer then skips parsing, and the next tick sends XVER
                        // again.
                        int intRec = m_MXClient.Available;
                        byte[] bytesReceived = new byte[intRec];
                        int bytes = m_MXClient.Receive(bytesReceived);
                        if (bytesReceived != null && bytesReceived.Length != 0)
                        {
                            ParseResponse(bytesReceived);
                        }
                    }
                    else if (chrType == 'K')
                    {
                        byte[] data = System.Text.Encoding.ASCII.GetBytes('\u0006'.ToString());
                        log.Info(GlobalVar.gThreadNo(1) + "ACK sent to PED ==>>");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in  WriteTCPData() = " + ex.Message);
                m_MXClient.Disconnect(true);
            }
        }

        /// <summary>
        /// Handles the handler-path reply. A serial and an OS stop the poll timer; a reply missing
        /// either raises the invalid count and returns with the timer running. Files come from
        /// LocalBackup/&lt;device&gt;: a name starting "OS_" is the OS file, one starting "FIRM" is
        /// the firmware, and the APSP name comes from GetAPSPFileName. If the folder is empty, or
        /// the APSP name is empty, polling stays stopped. The status text in
        /// RES_CLESS_DISCOVER_KERNEL_TYPE raises step flags, and then exactly one step is written.
        /// </summary>
        public void ParseResponseTCPIng(string strResponse, string ip, string port, ClTCPRBAHandler objRBA)
        {
            string strTargetFile = string.Empty;
            string stripaadFile = string.Empty;
            string strTargetFWFile = string.Empty;
            string strTargetAPSPFile = string.Empty;
            
            try
            {
                log.Info(GlobalVar.gThreadNo(1) +"Parsing GetDeviceDetails(07) Response from Pin Pad.");                
                ClServiceManager objServiceManager = new ClServiceManager();

                ClING07Response IngResp = objServiceManager.ParseIng07Response(strResponse);
                log.Info(GlobalVar.gThreadNo(1) + "OS = " + IngResp.RES_OS_VERSION);
                log.Info(GlobalVar.gThreadNo(1) + "UNITID = " + IngResp.RES_MANUFACTURING_SERIAL_NUMBER);
                log.Info(GlobalVar.gThreadNo(1) + "RES_EMV_DC_KERNEL_TYPE = " + IngResp.RES_EMV_DC_KERNEL_TYPE);
                if (!string.IsNullOrEmpty(IngResp.RES_MANUFACTURING_SERIAL_NUMBER) && !string.IsNullOrEmpty(IngResp.RES_OS_VERSION))
                {
                    timerXver.Stop();
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "XVER response received but UNITID and OS version not found in XVER response.");
                    intInvalidXVERCount++;
                    return;
                }
                // In POS-driven registration mode nothing is installed until the host itself is
                // registered. The timer stays stopped, so this instance does not poll again.
                if (ServiceManager.UtilityManager.AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "XVER response received, but ADSDK is not registered yet.");
                    timerXver.Stop();
                    return;
                }
                string strDirPath = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup/" + IngResp.RES_DEVICE;
                if (!System.IO.Directory.Exists(strDirPath) || System.IO.Directory.GetFiles(strDirPath).Length == 0)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Installation Files not found for " + IngResp.RES_DEVICE + " model, Please contact Telbedor helpdesk");
                    timerXver.Stop();
                    return;
                }
                // When several files share a prefix, the last one GetFiles returns wins. The match
                // ignores case because the name is upper-cased before StartsWith.
                foreach (string file in System.IO.Directory.GetFiles(strDirPath))
                {
                    string result = Path.GetFileName(file);
                    if (result.ToUpper().StartsWith("OS_"))
                    {
                        stripaadFile = result;
                    }
                    if (result.ToUpper().StartsWith("FIRM"))
                    {
                        strTargetFWFile = result;
                    }
                }
                strTargetAPSPFile = objCF.GetAPSPFileName(IngResp.RES_DEVICE);

                if (string.IsNullOrEmpty(strTargetFile))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "ADA File Not Found.");
                }
                if (string.IsNullOrEmpty(stripaadFile))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "OS File Not Found.");
                }
                if (string.IsNullOrEmpty(strTargetFWFile))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Firmware File Not Found.");
                }
                if (string.IsNullOrEmpty(strTargetAPSPFile))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "APRP File not found for " + IngResp.RES_DEVICE + " model, Please contact Telbedor help desk.");
                    log.Info(GlobalVar.gThreadNo(1) + "Stop Auto Installation Process.");
                    timerXver.Stop();
                    return;
                }
                log.Info(GlobalVar.gThreadNo(1) + "******************* ENTER INTO AUTO INSTALLATION FLOW *******************");
                // Status strings raise flags cumulatively, and later statuses also set the earlier
                // flags. Example: "FIRM SUCCESS" sets steps 1 to 4, so the chain below goes to
                // step 5. A missing OS file counts as the OS being in place, and a missing
                // firmware file counts as step 4 done once step 2 is set.
                if (IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "START INSTALLATION" || string.IsNullOrEmpty(IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper()))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "ADA ALREADY PRESENT, SETTING STEP 1 DONE FLAG TO TRUE");
                    flgStep1Done = true;
                }
                if (IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "OS SUCCESS" || string.IsNullOrEmpty(stripaadFile))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "STEP 2 AND STEP 3 OS IS ALREADY PRESENT, SETTING STEP 2 AND STEP 3 DONE FLAG TO TRUE");
                    flgStep1Done = true;
                    flgStep2Done = true;
                    flgStep3Done = true;
                }
                if ((IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "FIRM SUCCESS" || (string.IsNullOrEmpty(strTargetFWFile) && flgStep2Done)) || IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "APSP FAILED")
                {
                    flgStep1Done = true;
                    flgStep2Done = true;
                    flgStep3Done = true;
                    flgStep4Done = true;
                    log.Info(GlobalVar.gThreadNo(1) + "STEP 4 COMPLETED, SETTING STEP 4 FLAG TO TRUE [FIRMWARE].");
                }
                if (IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() == "APSP SUCCESS")
                {
                    flgStep1Done = true;
                    flgStep2Done = true;
                    flgStep3Done = true;
                    flgStep4Done = true;
                    flgStep5Done = true;
                    log.Info(GlobalVar.gThreadNo(1) + "STEP 5 COMPLETED, SETTING STEP 5 FLAG TO TRUE [APSP]");
                }
                // Only the first matching branch runs, so one file is written per reply. Each
                // write is followed by a 30-second sleep on this timer thread, which gives the
                // terminal time to apply the file before polling restarts and the next reply is
                // read.
                if (IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() != "START INSTALLATION" && !flgStep1Done)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 1 ************************");
                    log.Info(GlobalVar.gThreadNo(1) + "Installing File :" + strTargetFile);
                    string location = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + IngResp.RES_DEVICE + "\\" + strTargetFile;
                    bool result = objRBA.WriteFile(location, 8, 1, 1, ip, port);
                    if (result)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 1 COMPLETED ************************");
                        flgStep1Done = true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 1 Failed ************************");
                        flgStep1Done = false;
                    }
                    Thread.Sleep(30000);
                    log.Info(GlobalVar.gThreadNo(1) + "Starting GetDeviceDetails Timer.");
                    timerXver.Start();
                }
                else if (IngResp.RES_CLESS_DISCOVER_KERNEL_TYPE.ToUpper() != "OS SUCCESS" && !flgStep2Done && !flgStep3Done)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 3 ************************");
                    log.Info(GlobalVar.gThreadNo(1) + "Installing File :" + stripaadFile);

                    string location = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + IngResp.RES_DEVICE + "\\" + stripaadFile;
                    bool result = objRBA.WriteFile(location, 8, 1, 1, ip, port);
                    if (result)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 3 COMPLETED ************************");
                        flgStep3Done = true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 3 Failed ************************");
                        flgStep3Done = false;
                    }
                    Thread.Sleep(30000);
                    log.Info(GlobalVar.gThreadNo(1) + "Starting GetDeviceDetails Timer.");
                    timerXver.Start();
                }
                else if (flgStep1Done && flgStep2Done && flgStep3Done && !flgStep4Done)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 4 ************************");
                    log.Info(GlobalVar.gThreadNo(1) + "Installing File :" + strTargetAPSPFile);

                    string location = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + IngResp.RES_DEVICE + "\\" + strTargetFWFile;
                    bool result = objRBA.WriteFile(location, 8, 1, 1, ip, port);
                    if (result)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 4 COMPLETED ************************");
                        flgStep4Done = true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 4 Failed ************************");
                        flgStep4Done = false;
                    }
                    Thread.Sleep(30000);
                    log.Info(GlobalVar.gThreadNo(1) + "Starting GetDeviceDetails Timer.");
                    timerXver.Start();
                }
                else if (flgStep1Done && flgStep2Done && flgStep3Done && flgStep4Done && !flgStep5Done)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "********************* GOING FOR STEP 5 ************************");
                    log.Info(GlobalVar.gThreadNo(1) + "Installing File :" + strTargetAPSPFile);

                    string location = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\" + IngResp.RES_DEVICE + "\\" + strTargetAPSPFile;
                    bool result = objRBA.WriteFile(location, 8, 1, 1, ip, port);
                    if (result)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 5 COMPLETED ************************");
                        flgStep5Done = true;
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "********************* STEP 5 Failed ************************");
                        flgStep5Done = false;
                    }
                    Thread.Sleep(30000);
                    log.Info(GlobalVar.gThreadNo(1) + "Starting GetDeviceDetails Timer.");
                    timerXver.Start();
                }
                else if (flgStep1Done && flgStep2Done && flgStep3Done && flgStep4Done && flgStep5Done)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Found all steps completed.");
                    log.Info(GlobalVar.gThreadNo(1) + "Send Auto Install Request.");
                    log.Info(GlobalVar.gThreadNo(1) + "********************** EXIT FROM AUTO INSTALLATION FLOW *******************");               

                    objRBA.RebootDevice();
                    timerXver.Start();
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in ParseResponseTCPIng() : " + ex.Message);
            }
        }

        /// <summary>
        /// Handles bytes read from port 9001, and always stores the frame in gstrLastRequest. An
        /// XVER reply that has ETX and does not mention REBOOTING is acknowledged and parsed. It
        /// then passes the re-registration and step-5 guards and the validity check, is mapped to
        /// steps through the configured OS names, and leads to at most one push. Frames that fall
        /// through and contain XCLS are stored; only the branch without the XDTX and XVER test also
        /// acknowledges.
        /// </summary>
        public  void ParseResponse(byte[] data)
        {
            ClServiceManager objServiceManager = new ClServiceManager();
            try
            {

                string strData = System.Text.Encoding.ASCII.GetString(data);
                GlobalVar.gstrLastRequest = strData;

                if (strData.ToUpper().Contains("XVER") && strData.Contains("\u0003") && !strData.ToUpper().Contains("REBOOTING"))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "XVER response received=>>" + System.Text.Encoding.ASCII.GetString(data));
                    WriteTCPData(string.Empty, 'K');                    
                    objXVERResponse = objServiceManager.ParseXVERResponse(strData);
                    strData = string.Empty;
                    log.Info(GlobalVar.gThreadNo(1) + "OS=" + objXVERResponse.OS);
                    log.Info(GlobalVar.gThreadNo(1) + "UNITID=" + objXVERResponse.UNITID);
                    log.Info(GlobalVar.gThreadNo(1) + "RFIDFW=" + objXVERResponse.RFIDFW);
                    log.Info(GlobalVar.gThreadNo(1) + "MODEL=" + objXVERResponse.MODEL);
                 
                    // A value of 1 from GetReserved3Value marks the serial as barred from
                    // re-registration, as the log states. The timer stops, and this instance does
                    // not poll again.
                    int intSerialNumberValue = objOffline_Handler.GetReserved3Value(objXVERResponse.UNITID);
                    if (intSerialNumberValue == 1)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "XVER response received but restriction for re-registration for the same Serial#, skip XVER processing");
                        timerXver.Stop();
                        return;
                    }
                    // Step 5 already being done leaves nothing to install through this path, so
                    // polling stops.
                    if (flgStep5Done)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "XVER response received but STEP5 was done, skip XVER processing");
                        strData = string.Empty;
                        timerXver.Stop();
                        return;
                    }
                    #region Accepted file found. Do nothing
                    if (strData.Contains("FILE EXPANSION FAILURE:"))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Received FILE EXPANSION FAILURE in XVER Response.");
                        log.Info(GlobalVar.gThreadNo(1) + "Stop Auto Installation Process.");
                        string strStatusFilePath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                        log.Info(GlobalVar.gThreadNo(1) + "GetStatusInfo file path : " + strStatusFilePath);
                        StreamWriter writer = new StreamWriter(strStatusFilePath, false);
                        writer.WriteLine("" + 40024);
                        writer.Close();
                        log.Info(GlobalVar.gThreadNo(1) + "GetStatusInfo file created - 40024");
                        timerXver.Stop();
                        return;
                    }
                    #endregion
                    #region "Delete File If File Exists"
                    // Deletes a GetStatusInfo.dat left earlier only when it holds exactly 40024,
                    // the value the failure branch above writes; any other content is kept. Read
                    // or delete errors are logged and do not stop the XVER handling.
                    try
                    {
                        string strSatusPath = AppDomain.CurrentDomain.BaseDirectory + "GetStatusInfo.dat";
                        if (File.Exists(strSatusPath))
                        {
                            StreamReader strReader = new StreamReader(strSatusPath);
                            string strData1 = strReader.ReadToEnd().Trim();
                            strReader.Close();
                            if (strData1 == "40024")
                            {
                                File.Delete(strSatusPath);
                                log.Info(GlobalVar.gThreadNo(1) + "Status File deleted Successfully.");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Exception in deleting status file:" + ex.Message);
                    }
                    #endregion
                    // A reply is valid only with a 9-character UNITID and a non-empty OS; an
                    // 8-character unit id fails. On failure the poll timer keeps running, and the
                    // counter goes 1, 2, 3, 4, 5, 6 and then back to 1 on the next invalid reply.
                    if (!string.IsNullOrEmpty(objXVERResponse.UNITID) && !string.IsNullOrEmpty(objXVERResponse.OS) && objXVERResponse.UNITID.Length == 9)
                    {
                        strData = string.Empty;
                        intInvalidXVERCount = 0;
                        log.Info(GlobalVar.gThreadNo(1) + "Stopping XVER Timer!.");
                        timerXver.Stop();
                    }
                    else
                    {
                        if (intInvalidXVERCount > 5)
                        {
                            intInvalidXVERCount = 0;
                        }
                        log.Info(GlobalVar.gThreadNo(1) + "XVER response received but UNITID and OS version not found in XVER response.");
                        strData = string.Empty;
                        intInvalidXVERCount++;
                        return;
                    }
                    // The configured OS names mark the end state of steps 1, 2 and 3. The
                    // terminal's reported OS is compared with them to tell how far installation
                    // has already come.
                    string strTargetFile = ServiceManager.UtilityManager.AESDK_CONFIG.STEP1_OS_NAME;
                    string stripaadFile = ServiceManager.UtilityManager.AESDK_CONFIG.STEP2_OS_NAME;
                    string strTargetFWFile = ServiceManager.UtilityManager.AESDK_CONFIG.STEP3_OS_NAME;
                    strCTLSStatusFilePath = string.Empty;
                    strCTLSStatusFilePath = AppDomain.CurrentDomain.BaseDirectory + "CTLS" + objXVERResponse.UNITID  + ".dat";
                    // Step 4 counts as done when the terminal's RFID firmware equals the
                    // configured CTLS version, or when the CTLS<UNITID>.dat marker from an earlier
                    // successful step-4 push exists.
                    if(objXVERResponse.RFIDFW == ServiceManager.UtilityManager.AESDK_CONFIG.CTLS_FIRM_WARE_VERSION || File.Exists(strCTLSStatusFilePath))
                    {
                        flgStep4Done = true;
                    }
                  
                    strData = string.Empty;
                    if (string.IsNullOrEmpty(objXVERResponse.OS))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "RECEIVED BLANK DATA IN OS FIELD");
                        if (!m_MXClient.Connected)
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Connecting to terminal - RECEIVED BLANK OS");
                            ConnectMXClient(CCTIPAddresss, mxFormAgentPort);
                        }
                        timerXver.Start();
                        return;
                    }
                    #region step 1,3,4
                    // The status file is seeded with the default matrix (index 8) only when it is
                    // missing, so progress recorded in an earlier run survives restarts.
                    string strStatus = AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";
                    if (!File.Exists(strStatus))
                    {
                        UpdateGetAutoInstallStatusfile(8, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                    }
                   
                    // Each configured OS name marks its own step and every earlier one. Example: a
                    // reported OS equal to STEP2_OS_NAME sets steps 1 and 2 but not 3, so dispatch
                    // below reaches the step-3 branch. A reported OS equal to STEP3_OS_NAME sets
                    // steps 1 to 4, so the next push is step 5.
                    if (objXVERResponse.OS == strTargetFile)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "STEP 1 OS IS ALREADY PRESENT, SETTING STEP 1 DONE FLAG TO TRUE");
                        flgStep1Done = true;
                    }

                    if (objXVERResponse.OS == stripaadFile)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "STEP 2 OS IS ALREADY PRESENT, SETTING STEP 2 DONE FLAG TO TRUE");
                        flgStep1Done = true;                      
                        flgStep2Done = true;
                    }

                    if (objXVERResponse.OS == strTargetFWFile)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "STEP 3/TARGET OS IS PRESENT");
                        flgStep1Done = true;
                        flgStep2Done = true;
                        flgStep3Done = true;
                        flgStep4Done = true;
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 4 HAS SKIPPED AS FIRMWARE WILL BE PUSHED BY BELTETRA************************");

                    }
                    // Two specific OS builds also count as steps 1 and 2 complete, which sends
                    // dispatch on to step 3.
                    if (objXVERResponse.OS == "30250600" || objXVERResponse.OS == "30250800")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "OS " + objXVERResponse.OS + " IS ALREADY PRESENT. Will GO TO STEP3");
                        flgStep1Done = true;
                        flgStep2Done = true;                      
                    }
                    log.Info(GlobalVar.gThreadNo(1) + "Stopping GetDeviceDetails Timer.");
                    // Polling stops before any push. The push result handler, the missing-file
                    // path, or the branches below that restart it themselves bring it back.
                    timerXver.Stop();
                    // Exactly one branch runs. Steps 1, 2, 3 and 5 close the 9001 socket and start
                    // the external push. Step 4 is never pushed here: it is only marked done,
                    // followed by a 3-second pause and a timer restart, so the next reply moves on
                    // to step 5.
                    if (objXVERResponse.OS != strTargetFile && !flgStep1Done)
                    {
                        if (m_MXClient.Connected)
                        {
                            m_MXClient.Close();
                            log.Info(GlobalVar.gThreadNo(1) + "CLOSING SOCKET BEFORE STARTING STEP1");
                        }
                        log.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 1 TO PUSH FIRST OS************************");
                        
                        int intRtnVal = PushOSorDummyToBELTETRA("STEP1", strData);                    
                    }
                    else if (objXVERResponse.OS == strTargetFile && !flgStep2Done)
                    {
                        if (m_MXClient.Connected)
                        {
                            m_MXClient.Close();
                            log.Info(GlobalVar.gThreadNo(1) + "CLOSING SOCKET BEFORE STARTING STEP2");
                        }
                        log.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 2 TO PUSH SECOND OS************************");                   
                        int intRtnVal = PushOSorDummyToBELTETRA("STEP2", strData);                        
                    }      
                    else if (!flgStep3Done)
                    {
                        if (m_MXClient.Connected)
                        {
                            m_MXClient.Close();
                            log.Info(GlobalVar.gThreadNo(1) + "CLOSING SOCKET BEFORE STARTING STEP3");
                        }
                        log.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 3 TO PUSH THIRD OS************************");
                       
                        int intRtnVal = PushOSorDummyToBELTETRA("STEP3", strData);                       
                    }
                    else if (flgStep1Done && flgStep2Done && flgStep3Done && !flgStep4Done)
                    {
                        flgStep4Done = true;
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 4 HAS SKIPPED AS FIRMWARE WILL BE PUSHED BY BELTETRA************************");                            
                        Thread.Sleep(3000);
                        timerXver.Start();
                        log.Info(GlobalVar.gThreadNo(1) + "GetDeviceDetails Timer Started");
                    }
                    else if (flgStep1Done && flgStep2Done && flgStep3Done && flgStep4Done && !flgStep5Done)
                    {
                        if (m_MXClient.Connected)
                        {
                            m_MXClient.Close();
                            log.Info(GlobalVar.gThreadNo(1) + "CLOSING SOCKET BEFORE STARTING STEP5");
                        }
                        log.Info(GlobalVar.gThreadNo(1) + "*********************GOING FOR STEP 5************************");                      
                        // Step 5 restarts polling itself after 3 seconds. For this step,
                        // ProcessOutputHandler does not restart the timer and instead runs the
                        // install-request retries.
                        int intRtnVal = PushOSorDummyToBELTETRA("STEP5", strData);
                        Thread.Sleep(3000);
                        timerXver.Start();
                        log.Info(GlobalVar.gThreadNo(1) + "GetDeviceDetails Timer Started");                        
                    }
                    #endregion
                }
                else if (strData.ToUpper().Contains("XCLS") && strData.ToUpper().Contains("XDTX") && strData.ToUpper().Contains("XVER") && strData.Contains("\u0003"))
                {
                    GlobalVar.gstrLastRequest = strData;
                    strData = string.Empty;
                }
                else if (strData.ToUpper().Contains("XCLS") && strData.Contains("\u0003"))
                {
                    GlobalVar.gstrLastRequest = strData;
                    log.Info(GlobalVar.gThreadNo(1) + "XCLS response received : " + System.Text.Encoding.ASCII.GetString(data));
                    WriteTCPData(string.Empty, 'K');
                    strData = string.Empty;
                }

            }

            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in ParseResponse() : " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps AutoDownloadStatus.dat as three lines: #OS=, #UNITID= and #MATRIX=. Index 8 resets
        /// the matrix to 1222022; any other index replaces one digit with intValue. Example: a
        /// stored 1222022 with index 1 and value 1 becomes 1122022, and then index 3 with value 0
        /// gives 1120022. The OS and UNITID lines are rewritten from the arguments every time. It
        /// returns 1, or 0 when anything throws, such as an index past the matrix end or a value
        /// above 9.
        /// </summary>
        public int UpdateGetAutoInstallStatusfile(int intIndex, int intValue, string strSerialNumber, string strOSVersion)
        {
            string strValue = string.Empty;
            try
            {
                bool bIsCTLS = true;

                string strStatus = AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";
                if (!File.Exists(strStatus))
                {
                    File.Create(strStatus).Close();
                    log.Info(GlobalVar.gThreadNo(1) + "GetAutoInstallStatus File Created.");
                }
                string[] lines = File.ReadAllLines(strStatus);
                // The text after '=' on the third line is the current matrix, and an empty value
                // there is replaced by the default before editing. If that line does not split
                // into exactly two parts, strValue stays empty and the file is written with an
                // empty #MATRIX= line.
                if (lines.Length >= 3)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Previous Matrix=>>" + lines[2]);
                    if (intIndex != 8)
                    {
                        string[] strMatrixValue = lines[2].Split('=');
                        if (strMatrixValue.Length == 2)
                        {
                            if (string.IsNullOrEmpty(strMatrixValue[1]))
                            {
                                if (bIsCTLS)
                                {
                                    strMatrixValue[1] = "1222022";
                                }
                                else
                                {
                                    strMatrixValue[1] = "0222022";
                                }
                            }
                            StringBuilder hct = new StringBuilder(strMatrixValue[1]);
                            // Convert.ToChar(string) accepts only a one-character string, so
                            // intValue must be a single digit from 0 to 9.
                            hct[intIndex] = Convert.ToChar(intValue.ToString());
                            strValue = hct.ToString();

                            if (bIsCTLS && hct[0].ToString() == "0")
                            {
                                hct[0] = Convert.ToChar("0");
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Matrix After Replace=>>" + strValue);
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Invalid Matrix Value=>>" + lines[2]);
                        }

                    }
                    else
                    {
                        if (bIsCTLS)
                        {
                            strValue = "1222022";
                        }
                        else
                        {
                            strValue = "0222022";
                        }
                    }
                    StreamWriter writer = new StreamWriter(strStatus, false);
                    writer.WriteLine("#OS=" + strOSVersion);
                    writer.WriteLine("#UNITID=" + strSerialNumber);
                    writer.WriteLine("#MATRIX=" + strValue);
                    writer.Close();


                }
                else
                {
                    // With fewer than three lines, the file is not treated as a valid status file:
                    // the default matrix is the starting point, and the requested digit is applied
                    // to it.
                    if (bIsCTLS)
                    {
                        strValue = "1222022";
                    }
                    else
                    {
                        strValue = "0222022";
                    }
                    if (intIndex != 8)
                    {
                        StringBuilder hct = new StringBuilder(strValue);
                        hct[intIndex] = Convert.ToChar(intValue.ToString());
                        strValue = hct.ToString();
                    }



                    StreamWriter writer = new StreamWriter(strStatus, false);
                    writer.WriteLine("#OS=" + strOSVersion);
                    writer.WriteLine("#UNITID=" + strSerialNumber);
                    writer.WriteLine("#MATRIX=" + strValue);
                    writer.Close();
                }
                return 1;
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in UpdateGetAutoInstallStatusfile() = " + ex.Message);
                return 0;
            }
        }
        #region "Push OS or Dummy to BELTETRA"

        /// <summary>
        /// Records the step in runningStep and picks the file name from configuration per step;
        /// step 5 prefers GetAPSPFileName and falls back to the configured APSP name. Files are
        /// looked up in the base directory when ADSDK_DLL_PATH is set, otherwise in LocalBackup\.
        /// Any running downloader process is killed, with 1 second allowed, before the new launch.
        /// A missing file restarts polling so the step is tried again on the next tick. The push
        /// result arrives later in ProcessOutputHandler, and the return value is 0 on every path.
        /// </summary>
        public  int PushOSorDummyToBELTETRA(string strStepCount, string strDummyTemplateFileName)
        {
            int intRetVal = 0;
            try
            {
                runningStep = strStepCount;
                string strLocation = string.Empty;
                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    strLocation = AppDomain.CurrentDomain.BaseDirectory;
                }
                else
                {
                    strLocation = AppDomain.CurrentDomain.BaseDirectory + "LocalBackup\\";
                }
                if (strStepCount == "STEP1")
                {
                    strOSDownloadFileName = ServiceManager.UtilityManager.AESDK_CONFIG.STEP1_FILE_NAME;
                }
                else if (strStepCount == "STEP2")
                {
                    strOSDownloadFileName = ServiceManager.UtilityManager.AESDK_CONFIG.STEP2_FILE_NAME;
                }
                else if (strStepCount == "STEP3")
                {
                    strOSDownloadFileName = ServiceManager.UtilityManager.AESDK_CONFIG.STEP3_FILE_NAME;
                }
                else if (strStepCount == "STEP4")
                {
                    strOSDownloadFileName = ServiceManager.UtilityManager.AESDK_CONFIG.CTLS_FIRM_WARE_FILE_NAME;
                }
                else if (strStepCount == "STEP5")
                {
                    strOSDownloadFileName = objCF.GetAPSPFileName(string.Empty);
                    if (string.IsNullOrEmpty(strOSDownloadFileName))
                    {
                        strOSDownloadFileName = ServiceManager.UtilityManager.AESDK_CONFIG.STEP5_APSP_FILE_NAME;
                    }
                }
                
                // Killing by name ends every downloader process on the host, including any started
                // by other instances' pushes.
                ServiceManager.UtilityManager.UtilsMethods.KillProcessByName("MxDownloader");
                Thread.Sleep(1000);
                string strBELTETRA_OSDownloadFileName = strLocation + strOSDownloadFileName;                
                if (File.Exists(strBELTETRA_OSDownloadFileName))
                {
                    PushFile(strLocation, strOSDownloadFileName);
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "File " + strOSDownloadFileName + " is Not Present on desired path.");
                    timerXver.Start();
                    log.Info(GlobalVar.gThreadNo(1) + "Started GetDeviceDetails Timer");
                }
                
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in PushOSorDummyToBELTETRA() =  " + ex.Message);
            }
            return intRetVal;
        }
        #endregion
        #region "Push File To Device"
        /// <summary>
        /// Starts a batch file and passes it the terminal IP and the quoted full file path, in the
        /// form IP "path+file". The downloader executable must be present under the given path, and
        /// the matching batch file must exist; otherwise the method logs and returns before
        /// anything starts. Standard output and standard error are read asynchronously into
        /// ProcessOutputHandler, which runs on thread-pool threads after this method returns.
        /// processId is stored so the handler can kill the process.
        /// </summary>
        public  void PushFile(string strPath, string osFileName)
        {
            try
            {
                processId = 0;
                Process process = new Process();
                FileInfo x86File = new FileInfo(strPath + "download-x86-SFL.bat");
                FileInfo x64File = new FileInfo(strPath + "download-SFL.bat");
                FileInfo x86MXDownloaderFile = new FileInfo(strPath + "\\MxDownloader\\MxDownloader.exe");
                FileInfo x64MXDownloaderFile = new FileInfo(strPath + "\\MxDownloader\\MxDownloader.exe");
                if (x86MXDownloaderFile.Exists)
                {
                    if (x86File.Exists)
                    {
                        process.StartInfo.FileName = strPath + "download-x86-SFL.bat";
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Batch file \"download-x86-SFL.bat\" not found...Can Not Proceed");
                        return;
                    }
                }
                else if (x64MXDownloaderFile.Exists)
                {
                    if (x64File.Exists)
                    {
                        process.StartInfo.FileName = strPath + "download-SFL.bat";
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Batch file \"download-SFL.bat\" not found...Can Not Proceed");
                        return;
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "MxDownloader does not found to push files...Can Not Proceed");
                    return;
                }
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;
                process.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
                // The IP comes from the instance field CCTIPAddresss, so PushFile must run on the
                // instance that DoAutoInstallation set up.
                process.StartInfo.Arguments = string.Format("{0} {1}", CCTIPAddresss, "\"" + strPath + osFileName + "\"");
                log.Info(GlobalVar.gThreadNo(1) + "File Push Argument = " + process.StartInfo.Arguments);
                process.EnableRaisingEvents = true;
                process.OutputDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
                process.ErrorDataReceived += new DataReceivedEventHandler(ProcessOutputHandler);
                process.Start();
                processId = process.Id;
                log.Info(GlobalVar.gThreadNo(1) + "File Push Process Id = " + processId);
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in PushFile() : " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Turns a byte range into text. A length of 0 means up to the end: a 10-byte array with
        /// start 2 and length 0 gives end 9 and length 8. A range past the end is clamped the same
        /// way. With masking, bytes under 32 become &lt;NAME&gt; from the control-code tables, 127
        /// becomes &lt;DEL&gt;, and bytes above 127 become two hex digits, so 0x0D gives &lt;CR&gt;
        /// and 0x90 gives &lt;90&gt;. Without masking it decodes with Encoding.Default. Errors
        /// return null.
        /// </summary>
        public string BAtoString(ref byte[] b, bool bolMask = false, int intStart = 0, int intLen = 0)
        {
            int intEnd;
            try
            {
                string strOut = string.Empty;
                if (b == null) { return strOut; }
                if (intLen > 0)
                {
                    intEnd = intStart + intLen - 1;
                }
                else
                {
                    intEnd = b.GetUpperBound(0);
                    intLen = intEnd - intStart + 1;
                }
                if (intEnd > b.GetUpperBound(0))
                {
                    intEnd = b.GetUpperBound(0);
                    intLen = intEnd - intStart + 1;
                }
                if (bolMask)
                {
                    for (int i = intStart; i <= intEnd; i++)
                    {
                        string s;
                        byte c = b[i];
                        if (c < 32) { if (chkPreceedWithBaskslash) { int k = b[i]; s = "<" + (mastrSpecialChars[k]).ToString() + ">"; } else { int k = b[i]; s = "<" + (mastrSpecialChars2[k]).ToString() + ">"; } }
                        else if (c == 127) { s = "<DEL>"; }
                        else if (c > 127) { string r = b[i].ToString("X2"); if (chkPreceedWithBaskslash) { s = "<\\" + r + ">"; } else { s = "<" + r + ">"; } }
                        else { s = ((char)b[i]).ToString(); }
                        strOut += s;
                    }
                    return strOut;
                }
                else
                {
                    return System.Text.Encoding.Default.GetString(b, intStart, intLen);
                }
            }
            catch (Exception ex)
            {
                WriteLog(0, "Error in BAtoString() : " + ex.ToString());
                return null;
            }
        }
        #region "XVER"
        /// <summary>
        /// Same connect pattern for m_socClient, but on any port, and it logs through WriteLog
        /// instead of the thread-tagged logger.
        /// </summary>
        public  void Connect(string strIPAddress, string strPort)
        {
            try
            {
               
                m_socClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                string strHost = strIPAddress;
                string strHostPort = strPort;
                int intPort = Convert.ToInt16(strHostPort, 10);
                IPAddress ipAddress = IPAddress.Parse(strHost);
                IPEndPoint ipEndpoint = new IPEndPoint(ipAddress, intPort);
                m_socClient.Connect(ipEndpoint);
                Thread.Sleep(500);
                if (m_socClient.Connected)
                {
                    WriteLog(0, "Connected Successfully on Port :" + strPort);
                }
                else
                {
                    WriteLog(0, "Unable to connect  on Port :" + strPort);
                }
            }
            catch (Exception ex)
            {
                WriteLog(0, "Error in  Connect() = " + ex.Message);
            }
        }
       
        /// <summary>
        /// Pads the client number to five digits in front of the text, so 12 logs as "00012 - "
        /// followed by the text.
        /// </summary>
        public  void WriteLog(int ClientNo, string LogText)
        {
            log.Info(ClientNo.ToString().PadLeft(5, '0') + " - " + LogText);
        }
        /// <summary>
        /// XORs every character after the first STX up to and including the first ETX, and returns
        /// the result as one character. Example: STX, "A", ETX gives 0x41 XOR 0x03 = 0x42, which is
        /// "B". With no ETX at all the slice is empty, and the result is the NUL character. A
        /// character above 255 makes Convert.ToByte throw, and the method returns an empty string.
        /// </summary>
        public  string CalcuLRC(string strdata)
        {
            try
            {
                char chrcalcRC;
                int LRC = 0;
                int Stx = 0;
                if (strdata.IndexOf('\u0002') == -1)
                {
                    Stx = 0;
                }
                else
                {
                    Stx = strdata.IndexOf('\u0002');
                }
                strdata = strdata.Substring(Stx, strdata.IndexOf('\u0003') + 1);
                foreach (char chr in strdata)
                {
                    if (chr == '\u0002')
                        continue;
                    if (chr == '\u0003')
                    {
                        LRC = LRC ^ Convert.ToByte(chr);
                        break;
                    }
                    LRC = LRC ^ Convert.ToByte(chr);
                }
                chrcalcRC = Convert.ToChar(LRC);
                return chrcalcRC.ToString();
            }
            catch (Exception ex)
            {
                WriteLog(0, "Error in  CalcuLRC() : " + ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// Builds STX, "SFL", then the file name, file length, blockSize and "1", each preceded by
        /// FS (0x1C), then ETX and the LRC. A file that does not exist reports length 0. The
        /// two-byte length prefix goes through ISO-8859-1, which maps every byte to exactly one
        /// character; a 25-character command, for example, gets the prefix 0x00 0x19.
        /// </summary>
        public string GenerateSFLCommand(FileInfo fi)
        {
            try
            {
                long fileLength = 0;
                if (fi.Exists)
                {
                    fileLength = fi.Length;
                    Console.WriteLine("File Len = " + fileLength);
                }
                string strSFLCommand = "\u0002SFL" + "\u001C" + fi.Name + "\u001C" + fileLength + "\u001C" + blockSize + "\u001C1\u0003";

                strSFLCommand = strSFLCommand + CalcuLRC(strSFLCommand);
                byte[] blockLengthBytes = intToByteArray(strSFLCommand.Length);
                System.Text.Encoding iso = System.Text.Encoding.GetEncoding("ISO-8859-1");
                string strBlockLengthBytes = iso.GetString(blockLengthBytes);
                return strBlockLengthBytes + strSFLCommand;
            }
            catch (Exception ex)
            {
                WriteLog(0, "Error in GenerateSFLCommand : " + ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// Big-endian low 16 bits: 300 becomes {0x01, 0x2C}. Values of 65536 or more lose their
        /// upper bits.
        /// </summary>
        public static byte[] intToByteArray(int a)
        {
            byte[] ret = new byte[2];
            ret[0] = (byte)((a >> 8) & 0xFF);
            ret[1] = (byte)(a & 0xFF);
            return ret;
        }
        /// <summary>
        /// A two-byte length of 1 followed by ACK (0x06), the same framing WriteTCPData uses for
        /// XVER.
        /// </summary>
        private byte[] HexAck()
        {
            byte[] Response = new byte[3];
            Response[0] = 0;
            Response[1] = 1;
            Response[2] = 6;///ACK........
            return Response;
        }
        /// <summary>
        /// Splits the data into full blocks plus one shorter tail block. Example: 5000 bytes with a
        /// block size of 2048 gives 2048, 2048 and 904. Empty data returns an empty list. A block
        /// size of 0 throws DivideByZeroException inside the try, which is logged, and an empty
        /// list comes back.
        /// </summary>
        private List<byte[]> GetChunkList(byte[] data, int blockSize)
        {
            List<byte[]> chunkList = new List<byte[]>();
            try
            {
                byte[] chunk = null;
                int cont = (int)(data.Length / blockSize);//get number of chunks using math floor
                int j = 0;
                int restBytes = data.Length % blockSize;//get the rest of bytes, when the last chunk have not the defined default size.
                if (data.Length > 0)
                {
                    j = 0;
                    for (; cont > 0; cont--)
                    {
                        chunk = new byte[blockSize];
                        for (int i = 0; i < blockSize; i++)
                        {
                            chunk[i] = data[j];
                            j++;
                        }
                        chunkList.Add(chunk);
                    }

                    if (restBytes > 0)
                    {
                        chunk = new byte[restBytes];
                        for (int i = 0; i < restBytes && j < data.Length; i++)
                        {
                            chunk[i] = data[j];
                            j++;
                        }
                        chunkList.Add(chunk);//add the last chunk with the rest of bytes.
                    }
                }
            }
            catch (Exception exp)
            {
                WriteLog(0, "Exception in GetChunkList - " + exp.Message);
            }
            return chunkList;
        }

        /// <summary>
        /// Frame layout: STX, "XDAT", FS, the record indicator, the data length in four digits, the
        /// block number in four digits, the data bytes, ETX, then the LRC. The whole frame is
        /// preceded by a two-byte length of everything after that prefix. Example: 904 bytes in
        /// block 3 give "0904" and "0003". Values of 1000 or more get no padding, so 10000 or more
        /// would take five digits.
        /// </summary>
        public byte[] GenerateXDATCommand(string strRecordIndicator, int blockNumber, byte[] arrFiledata)
        {
            try
            {
                string strData = "\u0002XDAT\u001C" + strRecordIndicator;
                int intFileBytesLength = arrFiledata.Length;
                string strFileLength = string.Empty;
                if (intFileBytesLength < 10)
                {
                    strFileLength = "000";
                }
                else if (intFileBytesLength < 100)
                {
                    strFileLength = "00";
                }
                else if (intFileBytesLength < 1000)
                {
                    strFileLength = "0";
                }
                strData = strData + strFileLength + intFileBytesLength;
                string strBlockNumber = string.Empty;
                if (blockNumber < 10)
                {
                    strBlockNumber = "000";
                }
                else if (blockNumber < 100)
                {
                    strBlockNumber = "00";
                }
                else if (blockNumber < 1000)
                {
                    strBlockNumber = "0";
                }
                strData = strData + strBlockNumber + blockNumber;
                byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(strData);

                var result = strBytes.Concat(arrFiledata);
                List<byte> lstBytes = result.ToList();
                lstBytes.Add(0x03);
                byte[] ss = lstBytes.ToArray();

                string sss = Encoding.UTF8.GetString(ss, 0, ss.Length);
                byte[] strFinalBytes = System.Text.Encoding.UTF8.GetBytes(sss);
                // The LRC covers every byte from the one after STX through ETX; it is appended
                // after ETX and before the length is measured.
                byte strLRC = calculateLRCFromBytes(ss);
                lstBytes.Add(strLRC);

                byte[] blockLengthBytes = intToByteArray(lstBytes.Count);
                List<byte> lstblockLengthBytes = new List<byte>();
                lstblockLengthBytes = lstblockLengthBytes.Concat(blockLengthBytes).ToList();
                lstblockLengthBytes = lstblockLengthBytes.Concat(lstBytes).ToList();
                return lstblockLengthBytes.ToArray();
            }
            catch (Exception ex)
            {
                WriteLog(0, "Error in GenerateXDATCommand : " + ex.Message);
                return null;
            }

        }
         /// <summary>
         /// XOR of every byte except index 0, which is the STX position in the frames built here.
         /// An empty or one-byte array returns 0.
         /// </summary>
         public byte calculateLRCFromBytes(byte[] bytes)
        {
            byte LRC = 0x00;
            try
            {
                for (int i = 1; i < bytes.Length; i++)
                {
                    LRC ^= bytes[i];
                }
            }
            catch (Exception e)
            {
                WriteLog(0, "Error in calculateLRCNew : " + e.Message);
            }
            return LRC;
        }

        /// <summary>
        /// Called once for every output or error line of the push process. Lines containing neither
        /// "Success" nor "FAILED" are only logged. On success it records progress for runningStep,
        /// reconnects to the terminal and, for step 5, runs the install-request retries. On failure
        /// it writes a 0 digit and reconnects. Both outcomes then kill the push process by
        /// processId, so the batch ends after its first line with a result.
        /// </summary>
        private void ProcessOutputHandler(object SendingProcess, DataReceivedEventArgs OutLine)
        {
            try
            {
                string strLine = OutLine.Data;
                log.Info(GlobalVar.gThreadNo(1) + "File Push Result = " + strLine);
                if (string.IsNullOrEmpty(strLine))
                    return;
                if (!strLine.Contains("Success") && !strLine.Contains("FAILED"))
                    return;
                // "Success" is checked first, so a line containing both words counts as a success.
                if (strLine.Contains("Success"))
                {
                    try
                    {
                        try
                        {
                            // Writes the terminal IP to CCTIPAddress.DAT, either in the base
                            // directory or under Data depending on ADSDK_DLL_PATH. A write failure
                            // is logged, and handling of the step continues.
                            string strPath = AppDomain.CurrentDomain.BaseDirectory;
                            string strPath1 = string.Empty;
                            if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                            {
                                strPath1 = (strPath + "\\CCTIPAddress.DAT");
                            }
                            else
                            {
                                strPath1 = (strPath + "\\Data\\CCTIPAddress.DAT");
                            }
                            System.IO.File.WriteAllText(strPath1, "BELTETRA IP Address=" + CCTIPAddresss);
                        }
                        catch (Exception ex)
                        {
                            log.Error(GlobalVar.gThreadNo(1) + "Error in ProcessOutputHandler() while CCTIPAddress.DAT writing : " + ex.Message);
                        }

                        bool bIsSent = false;
                        // Steps 1 to 3 set matrix digit 1. Step 4 sets digit 2 and writes the CTLS
                        // marker file that ParseResponse checks. Step 5 sets digit 3. Only steps 4
                        // and 5 raise their flags here; for steps 1 to 3 the next XVER reply sets
                        // the flags.
                        if (runningStep == "STEP1")
                        {                            
                            if (!bIsSent)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 1 COMPLETED************************");
                                if (objXVERResponse != null)
                                {
                                    UpdateGetAutoInstallStatusfile(1, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                                    bIsSent = true;
                                }
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Connecting to BELTETRA AFTER STEP1 COMPLETE");
                        }
                        if (runningStep == "STEP2")
                        {
                            
                            if (!bIsSent)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 2 COMPLETED************************");
                                if (objXVERResponse != null)
                                { 
                                    UpdateGetAutoInstallStatusfile(1, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                                    bIsSent = true;
                                }
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Connecting to BELTETRA AFTER STEP2 COMPLETE");
                        }
                        if (runningStep == "STEP3")
                        {                            
                            if (!bIsSent)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 3 COMPLETED************************");
                                if (objXVERResponse != null)
                                {
                                    UpdateGetAutoInstallStatusfile(1, 1, objXVERResponse.UNITID,objXVERResponse.OS);
                                    bIsSent = true;
                                }
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Connecting to BELTETRA AFTER STEP3 COMPLETE");
                        }
                        if (runningStep == "STEP4")
                        {
                           
                            if (!bIsSent)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 4 COMPLETED************************");
                                flgStep4Done = true;
                                if (objXVERResponse != null)
                                {
                                        UpdateGetAutoInstallStatusfile(2, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                                        StreamWriter writer = new StreamWriter(strCTLSStatusFilePath, false);
                                        writer.WriteLine("CTLS Installed : " + System.DateTime.Now.ToString());
                                        writer.Close();
                                        bIsSent = true;
                                }
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Connecting to BELTETRA AFTER STEP3 COMPLETE");
                        }
                        if (runningStep == "STEP5")
                        {
                          
                            if (!bIsSent)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 5 COMPLETED************************");
                                flgStep5Done = true;
                                if (objXVERResponse != null)
                                {
                                        UpdateGetAutoInstallStatusfile(3, 1, objXVERResponse.UNITID, objXVERResponse.OS);
                                        bIsSent = true;
                                
                                }
                            }
                            log.Info(GlobalVar.gThreadNo(1) + "Connecting to BELTETRA AFTER STEP5 COMPLETE");
                        }
                        // After steps 1 to 4, the 9001 socket is rebuilt until it connects. The
                        // loop ends only when it connects or serviceStopped is set. The null check
                        // runs once, before the loop.
                        if (runningStep != "STEP5")
                        {
                            if (m_MXClient == null)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Socket of 9001 Is NULL. Connecting on socket");
                                ConnectMXClient(CCTIPAddresss, mxFormAgentPort);
                            }
                            while (!m_MXClient.Connected)
                            {
                                if (serviceStopped)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Service has Stopped. Breaking Connection Loop");
                                    break;
                                }
                                if (!m_MXClient.Connected)
                                {
                                    ConnectMXClient(CCTIPAddresss, mxFormAgentPort);
                                }                           
                            }
                        }
                        else if (runningStep == "STEP5" && flgStep5Done)
                        {
                            if (m_socAppClient == null)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Application Socket of 8030 Is NULL. Connecting on socket");
                                ConnectApplicationClient(CCTIPAddresss, apspPort);
                            }
                            while (!m_socAppClient.Connected)
                            {
                                if (serviceStopped)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Service has Stopped. Breaking Application Socket Connection Loop");
                                    break;
                                }
                                if (!m_socAppClient.Connected)
                                {
                                    ConnectApplicationClient(CCTIPAddresss, apspPort);
                                }
                            }
                        }

                        Thread.Sleep(3000);
                        int intFailedStatus = 0;
                        // Retries the install request up to AUTOINSTALL_RETRY_LIMIT times. After a
                        // result of 1 it waits AUTOINSTALL_WAIT_TIME minutes; after any other
                        // result it waits 50 seconds. Both waits are loops that check the time
                        // without sleeping. A success does not leave the loop by itself: only the
                        // limit, a heartbeat for this IP in htConnectivityCheck, or serviceStopped
                        // ends it. With a limit of 3 and all failures, it makes three attempts
                        // over about 150 seconds.
                        if (flgStep5Done && runningStep == "STEP5")
                        {
                            intFailedStatus = 0;
                            int i = 1;
                            while (i <= ServiceManager.UtilityManager.AESDK_CONFIG.AUTOINSTALL_RETRY_LIMIT)
                            {
                                if (ClTelbedorBELTETRAHelper.htConnectivityCheck.ContainsKey(CCTIPAddresss))
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Receiving HeartBeat has been started. Sending AutoInstallationRequest stopped");
                                    break;
                                }
                            
                                if (serviceStopped)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Service Stopped. Breaking Retry Loop");
                                    break;
                                }
                                intFailedStatus = SendAutoInstallReq(CCTIPAddresss, apspPort);
                                i++;
                                if (intFailedStatus == 1)
                                {
                                    DateTime start = DateTime.Now;
                                    while (true) 
                                        {
                                            double ts = (DateTime.Now - start).TotalSeconds;
                                            if (ts >= ServiceManager.UtilityManager.AESDK_CONFIG.AUTOINSTALL_WAIT_TIME * 60 || serviceStopped)// follow config entry wait time at server updated for autoinstallation.
                                            {
                                                log.Info(GlobalVar.gThreadNo(1) + "Timer Loop Braked");
                                                break;
                                            }
                                        }
                                }
                                else
                                {
                                    DateTime start = DateTime.Now;
                                    while (true) 
                                    {
                                        double ts = (DateTime.Now - start).TotalSeconds;
                                        if (ts >= 50 || serviceStopped)
                                        { 
                                            log.Info(GlobalVar.gThreadNo(1) + "Timer Loop Braked");
                                            break;
                                        }
                                    }
                                }
                                if (serviceStopped)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Service Stopped. Breaking Retry Loop");
                                    break;
                                }
                            }
                            // i passes the limit only when every attempt ran, and the message
                            // appears only when the last attempt also failed.
                            if (i > ServiceManager.UtilityManager.AESDK_CONFIG.AUTOINSTALL_RETRY_LIMIT && intFailedStatus == 0)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Limit Exceeds for retrying of sending AutoInstall Request.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Error in ProcessOutputHandler()" + ex.Message);
                    }
                    // Polling does not resume after step 5. A successful install request has
                    // already restarted the shared database timer.
                    if (runningStep != "STEP5")
                    {
                        timerXver.Start();
                        log.Info(GlobalVar.gThreadNo(1) + "GetDeviceDetails Timer Started");
                    }
                }
                else if (strLine.Contains("FAILED") && !serviceStopped)
                {
                    try
                    {
                        string strPath = AppDomain.CurrentDomain.BaseDirectory;
                        string strPath1 = string.Empty;
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                        {
                            strPath1 = (strPath + "\\CCTIPAddress.DAT");
                        }
                        else
                        {
                            strPath1 = (strPath + "\\Data\\CCTIPAddress.DAT");
                        }
                        System.IO.File.WriteAllText(strPath1, "BELTETRA IP Address=" + CCTIPAddresss);
                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Error in ProcessOutputHandler() while CCTIPAddress.DAT writing : " + ex.Message);
                    }
                    if (runningStep == "STEP1")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 1 Failed************************");
                        if (objXVERResponse != null)
                        {
                            UpdateGetAutoInstallStatusfile(1, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                        }
                    }
                    if (runningStep == "STEP2")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 2 Failed************************");
                        if (objXVERResponse != null)
                        {
                            UpdateGetAutoInstallStatusfile(1, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                        }
                    }
                    if (runningStep == "STEP3")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 3 Failed************************");
                        if (objXVERResponse != null)
                        {
                            UpdateGetAutoInstallStatusfile(1, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                        }
                    }
                    if (runningStep == "STEP4")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 4 Failed************************");
                        if (objXVERResponse != null)
                        {
                            UpdateGetAutoInstallStatusfile(2, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                        }
                    }
                    if (runningStep == "STEP5")
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "*********************STEP 5 Failed************************");
                        if (objXVERResponse != null)
                        {
                            UpdateGetAutoInstallStatusfile(3, 0, objXVERResponse.UNITID, objXVERResponse.OS);
                        }
                    }
                    try
                    {
                        while (!m_MXClient.Connected)
                        {
                            if (serviceStopped)
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "Service has Stopped. Breaking Connection Loop");
                                break;
                            }
                            if (m_MXClient == null)
                            {
                                ConnectMXClient(CCTIPAddresss, mxFormAgentPort);
                            }
                            if (!m_MXClient.Connected)
                            {
                                ConnectMXClient(CCTIPAddresss, mxFormAgentPort);
                                Thread.Sleep(3000);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(1) + "Connecting to BELTETRA FAILED, will retry on next send XVER attempt***************** : " + ex.Message);
                    }
                    timerXver.Start();
                    log.Info(GlobalVar.gThreadNo(1) + "GetDeviceDetails Timer Started");
                }
                #region "Process Killing"

                // GetProcessById throws when the process has already exited or the id is 0. That
                // exception is swallowed, because the goal is only to make sure the batch is gone.
                try
                {
                    Process oProcess = Process.GetProcessById(processId);

                    log.Info(GlobalVar.gThreadNo(1) + "Trying to Kill Process with ID " + processId);
                    if (oProcess != null && !oProcess.HasExited)
                    {
                        oProcess.Kill();
                        log.Info(GlobalVar.gThreadNo(1) + "File Push Process has Killed");
                    }

                }
                catch (Exception)
                {
                }
                #endregion
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in ProcessOutputHandler() : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends an AutoInstallationRequest to the terminal and returns 1 only when it answers with
        /// response code 00. A success also marks the IP done in the database, stops this
        /// instance's polling and restarts the shared database timer. The socket is connected on
        /// demand and closed after every exchange, and any exception returns 0.
        /// </summary>
        public int SendAutoInstallReq(string IP, string port)
        {
            int intResult = 0;
            try
            {
                log.Info(GlobalVar.gThreadNo(1) + "Sending AutoInstallReq to " + IP + ":"+ port??"");
                if (m_socAppClient == null || !m_socAppClient.Connected)
                {
                    log.Info(GlobalVar.gThreadNo(1) + "In SendAutoInstallReq(), Socket status : Not Connected");
                    ConnectApplicationClient(IP, port);                    
                }
                if (m_socAppClient.Connected)
                {
                    IPEndPoint RemoteIpEndPoint = m_socAppClient.RemoteEndPoint as IPEndPoint;
                    string strStoreIP = GlobalVar.GetIP();
                    string CorpId = ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID.ToString();
                    string RegisterName = string.Empty;
                    // RegisterName is the POS id when the mode is POS-driven, the id is set and
                    // the host is registered. Otherwise GetMachineNameForBELTETRA derives it with
                    // no serial, and in the many-to-many case that also reserves a machine ID for
                    // this IP in the shared dictionary.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.POSID) && ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                    {
                        RegisterName = ServiceManager.UtilityManager.AESDK_CONFIG.POSID;
                    }
                    else
                    {
                      RegisterName = GetMachineNameForBELTETRA(1,string.Empty,IP);
                      log.Info(GlobalVar.gThreadNo(1) + "Machine Name Sending in AutoInstallationRequest : " + RegisterName);
                    }

                    List<ClStaticBELTETRAConfiguration> lstClStaticBELTETRAConfiguration = new List<ClStaticBELTETRAConfiguration>();
                    lstClStaticBELTETRAConfiguration = objOffline_Handler.GetTotalRecordsInStaticBELTETRAConfiguration();
                    if (lstClStaticBELTETRAConfiguration != null && lstClStaticBELTETRAConfiguration.Count > 0)
                    {
                        // Only the first row's network settings go into the request, whatever IP
                        // this call is for.
                        foreach (var objCF in lstClStaticBELTETRAConfiguration)
                        {
                            objStaticBELTETRAConfiguration.DNS1Address = objCF.DNS1Address;
                            objStaticBELTETRAConfiguration.DNS2Address = objCF.DNS2Address;
                            objStaticBELTETRAConfiguration.GatewayAddress = objCF.GatewayAddress;
                            objStaticBELTETRAConfiguration.SubnetMaskAddress = objCF.SubnetMaskAddress;
                            break;
                        }
                    }
                    Uri uri = new Uri(ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL);
                    Uri uri1 = new Uri(ServiceManager.UtilityManager.AESDK_CONFIG.SEC_SERVICE_URL);
                    // <<STX>> and <<ETX>> are literal text markers, not control bytes. Jparam
                    // carries the configured port, the network settings of the first row and the
                    // hosts of both service URLs. A malformed service URL makes Uri throw, which
                    // returns 0.
                    string jparam = "<<STX>><AutoInstallationRequest>" + "&CorpID=" + CorpId + "&RegisterName=" + RegisterName + "&StoreIP=" + strStoreIP + "</AutoInstallationRequest>" + "&AdditionalInfo=" + "&Jparam={\"302.91\":\"" + ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_PORT + "\",\"302.92\":\"1\",\"302.67\":\"" + objStaticBELTETRAConfiguration.DNS1Address + "\",\"302.68\":\"" + objStaticBELTETRAConfiguration.DNS2Address + "\",\"302.69\":\"" + objStaticBELTETRAConfiguration.GatewayAddress + "\",\"302.70\":\"" + objStaticBELTETRAConfiguration.SubnetMaskAddress + "\",\"92.1.2\":\"" + uri.Host + "\",\"92.1.3\":\"" + uri1.Host + "\"}" + "&ISOParam={}" + "&ThreadID=1<<ETX>>";
                    byte[] data = System.Text.Encoding.ASCII.GetBytes(jparam);
                    m_socAppClient.Send(data);
                    // Each receive may wait up to 300 seconds, so a terminal that connects but
                    // never answers blocks this thread for up to five minutes per read.
                    m_socAppClient.ReceiveTimeout = 300000;
                    Thread.Sleep(400);
                    log.Info(GlobalVar.gThreadNo(1) + "AutoInstallationRequest Send to : " + RemoteIpEndPoint.Address + " Port : " + RemoteIpEndPoint.Port);
                    log.Info(GlobalVar.gThreadNo(1) + "AutoInstallationRequest : " + jparam);
                    byte[] rbytes = new byte[500];
                    int byteReceived = m_socAppClient.Receive(rbytes);

                    System.Text.Decoder utf8Decoder = Encoding.UTF8.GetDecoder();
                    char[] chars = new char[byteReceived];
                    int charCount = utf8Decoder.GetChars(rbytes, 0, byteReceived, chars, 0);
                    string strRecvd = new string(chars);
                    // The terminal may send ACK and then the response in a second read, or send
                    // the response directly. Example response:
                    // "<AutoInstallationResponse>&ResponseCode=00&ResponseText=OK</AutoInstallationResponse>".
                    // Splitting on '&' gives ResponseCode=00 in part 1, so the code is 00, and
                    // ResponseText=OK in part 2, so the text is OK.
                    if (strRecvd.Contains("ACK"))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "ACK received from IP[" + IP + "] = " + strRecvd);
                        byte[] rResponseBytes = new byte[500];
                        m_socAppClient.ReceiveTimeout = 300000;
                        byteReceived = m_socAppClient.Receive(rResponseBytes);

                        chars = new char[byteReceived];
                        charCount = utf8Decoder.GetChars(rResponseBytes, 0, byteReceived, chars, 0);
                        string strRespnse = new string(chars);
                        log.Info(GlobalVar.gThreadNo(1) + "AutoInstallation response received from IP[" + IP + "] = " + strRespnse);
                        if (strRespnse.ToUpper().Contains("RESPONSE"))
                        {
                            string[] strParts = strRespnse.Split('&');
                            // A response with fewer than three '&'-separated parts throws
                            // IndexOutOfRangeException here, which ends in a return of 0.
                            string strRepCode = strParts[1];
                            string[] strRepStatus = strRepCode.Split('=');
                            string strCode = strRepStatus[1];
                            string strReqText = strParts[2];
                            string strText = GlobalVar.Between(strReqText, "ResponseText=", "</AutoInstallationResponse>");
                            log.Info(GlobalVar.gThreadNo(1) + "AutoInstallation response code from IP[" + IP + "] => Response Code = " + strCode + ". Response Text = " + strText);
                           
                            if (strCode == "00")
                            {
                                log.Info(GlobalVar.gThreadNo(1) + "With ACK");
                                // Status "2" marks the IP done, so later database scans skip it.
                                objClSQLiteHelper.CheckBeltetraIpInDb("2", IP);
                                timerXver.Stop();
                                log.Info(GlobalVar.gThreadNo(1) + "Starting DBCheck timer.");
                                timerDBCheck.Start();
                                intResult = 1;
                            }
                            else
                            {
                                intResult = 0;
                            }
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Wrong formatted AutoInstallation Response received from IP[" + IP + "]");
                            intResult = 0;
                        }
                    }
                    else if (strRecvd.ToUpper().Contains("RESPONSE"))
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "AutoInstallation response received from IP[" + IP + "] = " + strRecvd);
                        string[] strParts = strRecvd.Split('&');
                        string strRepCode = strParts[1];
                        string[] strRepStatus = strRepCode.Split('=');
                        string strCode = strRepStatus[1];
                        string strReqText = strParts[2];
                        string strText = GlobalVar.Between(strReqText, "ResponseText=", "</AutoInstallationResponse>");
                        log.Info(GlobalVar.gThreadNo(1) + "AutoInstallation response code from IP[" + IP + "] => Response Code = " + strCode + ". Response Text = " + strText);
                        if (strCode == "00")
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Without ACK");
                            objClSQLiteHelper.CheckBeltetraIpInDb("2", IP);
                            timerXver.Stop();
                            log.Info(GlobalVar.gThreadNo(1) + "Starting DBCheck timer.");
                            timerDBCheck.Start();
                            intResult = 1;
                        }
                        else
                        {
                            intResult = 0;
                        }
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Wrong formatted AutoInstallation Response received from IP[" + IP + "]");
                        intResult = 0;
                    }
                    m_socAppClient.Close();
                    return intResult;
                }
                m_socAppClient.Close();
                return 0;

            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Error in SendAutoInstallReq() : " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
        #region "GetMachineNameForBELTETRA"
        /// <summary>
        /// Picks the register name reported for a terminal. In the one-to-one configuration, with
        /// at most one entry in htConfig, it is the host name (or the database name in dual
        /// back-office mode), and the IP maps to 0. In the many-to-many configuration a machine ID
        /// is reserved and appended as R plus three digits, so ID 3 gives HOSTR003. An ID already
        /// in the shared dictionary for this IP is reused first. Any exception falls back to the
        /// plain host name.
        /// </summary>
        public string GetMachineNameForBELTETRA(int ClientNo,string strSerialNumber,string CCTIP)
        {
            try
            {
                log.Info(GlobalVar.gThreadNo(ClientNo) + "Getting Machine Name. Serial Number : " + strSerialNumber + "  BELTETRA IP : " + CCTIP);
                ClSWCommunicator clSWCommunicator = new ClSWCommunicator("");
                Hashtable htTerminalConfigsDetails = new Hashtable();
                htTerminalConfigsDetails = GlobalVar.htConfig;
                int MaxMachineID = 0;
                string MachineName = string.Empty;
                string strMachineName = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
                if (ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE)
                {
                    strMachineName = GetMachineNameFromDB();
                }
                //Many To Many Case
                if (htTerminalConfigsDetails != null && htTerminalConfigsDetails.Count > 1)
                {
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Many To Many Case Found from Term Config");

                    int intMCC = 0;
                    string strLeaseIndex = string.Empty;
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine Name : " + strMachineName);

                    // A numeric suffix on the host name counts as an ID already in use. Example: a
                    // name ending "07" parses to 7 and sets bFlag. A name ending in letters leaves
                    // bFlag false and intMCC 0.
                    if (!string.IsNullOrEmpty(strMachineName) && strMachineName.Length >= 2)
                    {
                        strLeaseIndex = strMachineName.Substring(strMachineName.Length - 2);                        
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Last Two Digits of Machine Name : " + strLeaseIndex);
                    }
                    bool bFlag = Int32.TryParse(strLeaseIndex, out intMCC);
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Integer Machine Index : " + intMCC);
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "IS Converted to Integer Machine Index : " + bFlag.ToString());

                    // The database maximum is only a starting value; a non-empty ID list below
                    // overrides it.
                    string strMaxMachineIDSql = "Select Max(MachineID) from tblTIDSetup where IsPaymentTID=\"Y\" ";
                    MaxMachineID = Convert.ToInt32(objClSQLiteHelper.ExecuteScalar(strMaxMachineIDSql));
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Max Machine ID received from DB : " + MaxMachineID);
                    if (MaxMachineID == 0 && !bFlag)
                    {
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Incrementing Max Machine Id as it is 0");
                        MaxMachineID++;
                    }
                    string strSql = "Select MachineID from tblTIDSetup where IsPaymentTID=\"Y\" AND DeRegistrationStatus=0";
                    List<int> ListOfMachineID = new List<int>();
                    ListOfMachineID = objClSQLiteHelper.GetListOfMachineIDFromTIDSetup(strSql);
                    log.Info(GlobalVar.gThreadNo(ClientNo) + " List Of MachineID Count =>>" + ListOfMachineID.Count);
                    
                    // IDs reserved for other IPs but not yet saved count as taken, so two
                    // terminals registering at once do not receive the same number.
                    if (dicMachineIDCCTIP != null && dicMachineIDCCTIP.Count > 0)
                    {
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Adding Machine ID in ListOfMachineID from Dictionary");
                        if (ListOfMachineID == null)
                        {
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Initiating ListOfMachineID as found null while adding dictionary entries.");
                            ListOfMachineID = new List<int>();
                        }
                        foreach (KeyValuePair<string, int> item in dicMachineIDCCTIP)
                        {                            
                            ListOfMachineID.Add(item.Value);
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID added in ListOfMachineID : " + item.Value + "  IP : " + item.Key);
                        }
                    }
                    
                    if (bFlag)
                    {
                        if (ListOfMachineID == null)
                        {
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Initiating ListOfMachineID as found null while adding Machine Name Index entry.");
                            ListOfMachineID = new List<int>();
                        }
                        ListOfMachineID.Add(intMCC);
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID added in ListOfMachineID from Machine Name Index : " + intMCC);
                    }
                   
                    log.Info(GlobalVar.gThreadNo(ClientNo) + " List Of MachineID Count after update of List =>>" + ListOfMachineID.Count);
                    
                  
                   
                    // Finds the first gap between intStart and the largest taken ID, and keeps the
                    // ID just below it. Example: taken {1, 2, 4} with bFlag true finds the gap at
                    // 3, keeps 2, and the caller's increment yields 3. Taken {1, 2, 3} has no gap,
                    // keeps 3, and yields 4. Without a name suffix the search starts at 2, so the
                    // smallest ID it can yield is 2.
                    if (ListOfMachineID.Count > 0)
                    {
                        MaxMachineID = ListOfMachineID.Max(t => t);
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Max Machine ID received from List : " + MaxMachineID);

                        int intStart = 1;
                        if (!bFlag)
                            intStart = 2;
                        for (int iCnt = intStart; iCnt <= MaxMachineID; iCnt++)
                        {
                            if (!ListOfMachineID.Contains(iCnt))
                            {
                                log.Info(GlobalVar.gThreadNo(ClientNo) + "Found Missing Machine ID from List : " + iCnt);
                                MaxMachineID = iCnt - 1;
                                break;
                            }
                        }
                        if (MaxMachineID == 0 && !bFlag)
                        {
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Incrementing Max Machine Id as it is 0 after List Parsing");
                            MaxMachineID++;
                        }
                    }
                   
                    // Without a serial, a reserved dictionary entry for this IP is reused.
                    // Otherwise the next ID is taken and recorded in the dictionary for this IP.
                    if (string.IsNullOrEmpty(strSerialNumber))
                    {
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Found BELTETRA Serial Number Empty");
                        int toTryMachineID = 0;
                        if (dicMachineIDCCTIP.ContainsKey(CCTIP))
                        {
                            toTryMachineID = dicMachineIDCCTIP[CCTIP];
                            MachineName = strMachineName + "R" + toTryMachineID.ToString().PadLeft(3, '0');
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID taken from Dictionary for IP - " + CCTIP + " is : " + toTryMachineID);
                            return MachineName;
                        }
                        else
                        {
                            MaxMachineID++;
                           
                            toTryMachineID = MaxMachineID;
                            MachineName = strMachineName + "R" + toTryMachineID.ToString().PadLeft(3, '0');
                            dicMachineIDCCTIP.Add(CCTIP, toTryMachineID);
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID taken by Increment for CCTIP - " + CCTIP + " is : " + toTryMachineID);
                            return MachineName;
                        }
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Found BELTETRA Serial Number NON Empty : " + strSerialNumber);
                        int toTryMachineID = 0;
                        bool bIsSRExist = objOffline_Handler.IsSerialIDExists(strSerialNumber, ClientNo);

                        if (dicMachineIDCCTIP.ContainsKey(CCTIP))
                        {
                            toTryMachineID = dicMachineIDCCTIP[CCTIP];
                            MachineName = strMachineName + "R" + toTryMachineID.ToString().PadLeft(3, '0');
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID taken from Dictionary for IP - " + CCTIP + " is : " + toTryMachineID);
                            return MachineName;
                        }

                        // A serial already known to the database reuses the machine name stored
                        // for it. A new ID is reserved only when that stored name is empty.
                        if (bIsSRExist)
                        {
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Taking machine Name from DB");
                            string strSql3 = "Select MachineName from tblTIDSetup Where SerialID = '" + EscapeSqlValue(strSerialNumber) + "'";
                            DataTable dt = new DataTable();
                            dt = objClSQLiteHelper.GetDataTable(strSql3);
                            if (dt.Rows.Count > 0)
                            {
                                MachineName = dt.Rows[0]["MachineName"].ToString().Trim();
                                log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine Name found in DB for Serial Number " + strSerialNumber + " is : " + MachineName);
                            }
                            if (string.IsNullOrEmpty(MachineName))
                            {
                               
                                MaxMachineID++;
                                toTryMachineID = MaxMachineID;
                                MachineName = strMachineName + "R" + toTryMachineID.ToString().PadLeft(3, '0');
                                dicMachineIDCCTIP.Add(CCTIP, toTryMachineID);
                                
                                log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID taken by Increment as Empty Machine Name found in DB for CCTIP - " + CCTIP + " is : " + toTryMachineID);
                            }
                            return MachineName;
                        }
                        else
                        {
                            MaxMachineID++;
                            toTryMachineID = MaxMachineID;
                            MachineName = strMachineName + "R" + toTryMachineID.ToString().PadLeft(3, '0');
                            dicMachineIDCCTIP.Add(CCTIP, toTryMachineID);
                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID taken by Increment for CCTIP - " + CCTIP + " is : " + toTryMachineID);
                            return MachineName;
                        }
                    }
                }
                else
                {
                    // The one-to-one case always uses the plain machine name and stores 0 for the
                    // IP. ProcessUpdateInstallStatusRequest reads that 0 to leave out the R
                    // suffix.
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "One To One Case Found from Term Config");
                    MachineName = strMachineName;
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine Name Set : " + MachineName);
                    if (!dicMachineIDCCTIP.ContainsKey(CCTIP))
                    {                        
                        dicMachineIDCCTIP.Add(CCTIP, 0);
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID Added in Dictionary for One to one case for IP " + CCTIP + " is : " + 0);
                    }
                    else
                    {
                        dicMachineIDCCTIP[CCTIP] = 0;
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine ID Updated in Dictionary for One to one case for IP " + CCTIP + " is : " + 0);
                    }
                    return MachineName;
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(ClientNo) + "Error in GetMachineNameForBELTETRA : " + ex.Message);
                return ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
            }
        }
        #endregion "GetMachineNameForBELTETRA"
        /// <summary>
        /// Answers a terminal's GetInstallStatusRequest. It pulls the serial, TID, software version
        /// and authentication mode out of the request text, builds the status matrix, and picks the
        /// register name from matrix digits 0 and 4. The response carries the matrix, that name,
        /// and a Jparam block with store, corporate and host details. Any failure returns a fixed
        /// response with the default matrix 0222022.
        /// </summary>
        public string ProcessGetInstallStatusRequest(int ClientNo, string gstrSerialData, string CCTIP)
        {
            string strRuntimePath = AppDomain.CurrentDomain.BaseDirectory;
            DataTable dt = new DataTable();
            string CORPDomain = string.Empty;
            string AUDomain = string.Empty;
            try
            {
                Uri uri = new Uri(ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL);
                Uri uri1 = new Uri(ServiceManager.UtilityManager.AESDK_CONFIG.SEC_SERVICE_URL);
                CORPDomain = uri.Host;
                AUDomain = uri1.Host;
                string strSerialNumber = GlobalVar.Between(gstrSerialData, "&SerialNo=", "&OSVersion=");
                string strTerminalID = GlobalVar.Between(gstrSerialData, "&TID=", "</GetInstallStatusRequest>");
                string strCCTversion = GlobalVar.Between(gstrSerialData, "&SoftwareVersion=", "&SerialNo=");
               string strAuthenticationMode = GlobalVar.Between(gstrSerialData, "&AuthenticationMode=", "&SoftwareVersion");
                // The serial is cut to 9 characters and the TID to 8, so a 10-character serial
                // such as 1234567890 becomes 123456789.
                if (strSerialNumber.Length > 9) strSerialNumber = strSerialNumber.Substring(0, 9);
                if (strTerminalID.Length > 8) strTerminalID = strTerminalID.Substring(0, 8);
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "In ProcessGetInstallStatusRequest");
                log.Info(GlobalVar.gThreadNo(1) + "[AUTHENTICATIONMODE] = " + strAuthenticationMode);
                log.Info(GlobalVar.gThreadNo(ClientNo) + "[SOFTWAREVERSION] = " + strCCTversion);
                log.Info(GlobalVar.gThreadNo(1) + "[SERIAL# SENT BY PINPAD] = " + UtilsMethods.AESEncryptedText(strSerialNumber, "<ENCRYPTION_KEY>") + ", [TERMINALID SENT BY PINPAD] = " + strTerminalID);
                string strInstallationMatrix = GetInstallationMatrix(strTerminalID, ClientNo);
           

                string mac_add = GlobalVar.GetMACAddress();
                string getDeviceSerialNo = "123456789";
                // A MAC address shorter than 9 characters leaves the fixed fallback serial in the
                // response.
                if (!(mac_add.Length < 9))
                    getDeviceSerialNo = GlobalVar.GetSerialNumber(mac_add);             
                StringBuilder sbhex = new StringBuilder(strInstallationMatrix);
                 try
                    {
                        if (!string.IsNullOrEmpty(sbhex.ToString()))
                        {
                            // Digit 0 is the host registration flag from GetInstallationMatrix.
                            // With 0, the host name is used without any machine-ID reservation.
                            if (sbhex[0] == '0')
                            {
                                if (ServiceManager.UtilityManager.AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.POSID) && ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                                {
                                    strGlobalMachineName = ServiceManager.UtilityManager.AESDK_CONFIG.POSID;
                                }
                                else if(ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE)
                                {
                                    strGlobalMachineName = GetMachineNameFromDB();
                                }
                                else
                                {
                                    strGlobalMachineName = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
                                }
                            }
                            else if (sbhex[0] == '1')
                            {
                                // Digit 4 tells whether the terminal's TID is already stored. With
                                // either value, a many-to-many name is reserved. In the one-to-one
                                // case, a stored TID also drops this IP's dictionary entry, since
                                // the registration it was kept for has already been saved.
                                if (sbhex[4] == '0' || sbhex[4] == '1')
                                {
                                    if (ServiceManager.UtilityManager.AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !string.IsNullOrEmpty(ServiceManager.UtilityManager.AESDK_CONFIG.POSID) && ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                                    {
                                        strGlobalMachineName = ServiceManager.UtilityManager.AESDK_CONFIG.POSID;
                                    }
                                    else
                                    {
                                        strGlobalMachineName = GetMachineNameForBELTETRA(ClientNo, strSerialNumber, CCTIP);
                                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Machine Name Sending in GetInstallStatusResponse : " + strGlobalMachineName);
                                        Hashtable htTerminalConfigsDetails = new Hashtable();
                                        ClSWCommunicator clSWCommunicator = new ClSWCommunicator("");
                                        htTerminalConfigsDetails = GlobalVar.htConfig;
                                        if (htTerminalConfigsDetails != null && htTerminalConfigsDetails.Count > 1)
                                        {
                                            log.Info(GlobalVar.gThreadNo(ClientNo) + "Many to many case found. So not removing any dictionary entry");
                                        }
                                        else
                                        {
                                            if (sbhex[4] == '1')
                                            {
                                                if (dicMachineIDCCTIP != null && dicMachineIDCCTIP.ContainsKey(CCTIP))
                                                {
                                                    dicMachineIDCCTIP.Remove(CCTIP);
                                                    log.Info(GlobalVar.gThreadNo(ClientNo) + "One to One case found and BELTETRA is already registered. So Removed dictionary entry for CCTIP : " + CCTIP);
                                                }
                                                else
                                                {
                                                    log.Info(GlobalVar.gThreadNo(ClientNo) + "One to One case found and BELTETRA is already registered. But No dictionary entry found to Remove for CCTIP : " + CCTIP);
                                                }
                                            }
                                            else
                                            {
                                                log.Info(GlobalVar.gThreadNo(ClientNo) + "One to One case found and BELTETRA is NOT registered. So Not removing any BELTETRA IP Entry from dictionary for BELTETRA IP : " + CCTIP);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other digit 4 value falls back to the host name.
                                    // GetInstallationMatrix only writes 0 or 1 there.
                                    strGlobalMachineName = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
                                }
                            }
                        }
                        // The version runs inside the same try, so a failure in the name logic
                        // above also skips the version update.
                        UpdateBELTETRAVersion(strCCTversion, ClientNo);

                    }
                    catch (Exception ex)
                    {
                        log.Error(GlobalVar.gThreadNo(ClientNo)+ "Error in strGlobalMachineName: " + ex.Message.ToString());
                    }
                   
                // The dates use MMddyyyy and hhmmss. hh is the 12-hour clock, so 14:05:09 gives
                // 020509.
                return "<<STX>><<GetInstallStatusResponse>&StatusMatrix=" + strInstallationMatrix + "&RegistryName=" + strGlobalMachineName + "</GetInstallStatusResponse>>" +
                        "&AdditionalInfo=" + "&Jparam={\"1.2\":\"" + ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID + "\",\"1.4\":\"" + ServiceManager.UtilityManager.AESDK_CONFIG.ZIP_CODE + "\",\"91.2.1\":\"" + ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID + "\",\"2.1\":\"" + getDeviceSerialNo + "\"" +
                        ",\"2.2\":\"" + mac_add + "\",\"3.5\":\"" + GlobalVar.GetAESDKVersion() + "\",\"92.1.2\":\"" + CORPDomain + "\",\"92.1.3\":\"" + AUDomain + "\",\"4.18\":\"" + DateTime.Now.ToString("MMddyyyy") + "\",\"4.19\":\"" + DateTime.Now.ToString("hhmmss") + "\"}<<ETX>>";
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(ClientNo) + "ProcessGetInstallStatusRequest - Exception=>>" + ex.Message);
                return "<<STX>><<GetInstallStatusResponse>&StatusMatrix=0222022</GetInstallStatusResponse>&AdditionalInfo=&Jparam={}<<ETX>>";
            }
        }
        /// <summary>
        /// Handles the registration result a terminal sends back. An approved code saves a setup
        /// record, either for the host (indicator 0) or for the terminal (indicator 1). Host
        /// approval also sets IS_REGISTERED and writes the configuration. The IP's dictionary entry
        /// is removed once the record is saved. The response carries the matrix recalculated for
        /// the TID, so a saved terminal record shows as digit 4 = 1.
        /// </summary>
        public string ProcessUpdateInstallStatusRequest(int ClientNo, string gstrSerialData,string strCCTIP)
        {
            string strInstallationMatrix = "0222022";
            string strRuntimePath = AppDomain.CurrentDomain.BaseDirectory;
            string CorpDomain = string.Empty;
            try
            {
                log.Info(GlobalVar.gThreadNo(ClientNo) + "In ProcessUpdateInstallStatusRequest");
                string mac_add = GlobalVar.GetMACAddress();
                string getDeviceSerialNo = "123456789";
                if (!(mac_add.Length < 9))
                    getDeviceSerialNo = GlobalVar.GetSerialNumber(mac_add);
                ClTIDSetup objClTIDSetUp = new ClTIDSetup();
                string strResponseCode = GlobalVar.Between(gstrSerialData, "&ResponseCode=", "&ResponseText=");
                string strResponseText = GlobalVar.Between(gstrSerialData, "&ResponseText=", "&SoftwareVersion=");
                objClTIDSetUp.TID = GlobalVar.Between(gstrSerialData, "&TID=", "&SID=");
                objClTIDSetUp.SID = GlobalVar.Between(gstrSerialData, "&SID=", "&MID=");
                objClTIDSetUp.MID = GlobalVar.Between(gstrSerialData, "&MID=", "&ZipCode=");
                objClTIDSetUp.ZipCode = GlobalVar.Between(gstrSerialData, "&ZipCode=", "&Indicator=");
                string indicator = GlobalVar.Between(gstrSerialData, "&Indicator=", "</UpdateInstallStatusRequest>");
                log.Info(GlobalVar.gThreadNo(ClientNo) + "ResponseCode#:" + strResponseCode + " ResponseText:" + strResponseText);
                log.Info(GlobalVar.gThreadNo(ClientNo) + "AESDK=0 BELTETRA=1 - Received Indicator:" + indicator);
                // Both "000" and "00000" count as approval; any other code is logged as declined
                // and nothing is saved.
                if (strResponseCode == "000" || strResponseCode == "00000")
                {
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "In ProcessUpdateInstallStatusRequest - Approved: Need to updated the details into the database");
                    bool bStatus;
                    // Indicator 0 describes this host, with its serial derived from the MAC
                    // address and a non-payment record. Indicator 1 describes the terminal, with
                    // serial, version and OS taken from the request and a payment record.
                    if (indicator == "0")
                    {
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Received ADSDK registration details");
                        objClTIDSetUp.TIDType = "0";
                        objClTIDSetUp.SerialID = getDeviceSerialNo;
                        objClTIDSetUp.IsPaymentTID = "N";
                        objClTIDSetUp.SMDeviceCode = "PMX";
                        objClTIDSetUp.CurrentApplicationVersion = GlobalVar.GetAESDKVersion();
                        objClTIDSetUp.MacAddress = mac_add;
                        objClTIDSetUp.ApplicationName = "AESDK";
                        objClTIDSetUp.OSVersion = Environment.OSVersion.VersionString;
                        objClTIDSetUp.ConnectionType = "Self";
                        CorpDomain = "AESDK";
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE)                        
                        {
                            objClTIDSetUp.MachineName = GetMachineNameFromDB();
                        }
                        else
                        {
                            objClTIDSetUp.MachineName = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
                        }
                    }
                    else if (indicator == "1")
                    {
                        log.Info(GlobalVar.gThreadNo(ClientNo) + "Received BELTETRA registration details");
                        objClTIDSetUp.TIDType = "1";
                        objClTIDSetUp.SerialID = GlobalVar.Between(gstrSerialData, "&SerialNo=", "&OSVersion=");
                        objClTIDSetUp.IsPaymentTID = "Y";
                        objClTIDSetUp.SMDeviceCode = "WIN";
                        objClTIDSetUp.CurrentApplicationVersion = GlobalVar.Between(gstrSerialData, "&SoftwareVersion=", "&SerialNo=");
                        objClTIDSetUp.MacAddress = mac_add;
                        objClTIDSetUp.ApplicationName = "PED";
                        objClTIDSetUp.OSVersion = GlobalVar.Between(gstrSerialData, "&OSVersion=", "&TID=");
                        objClTIDSetUp.ConnectionType = "TCP";
                        CorpDomain = "BELTETRA";
                        // The reserved ID decides the stored name. 0 means the plain host name;
                        // any other ID adds R and three digits, so 12 gives HOSTR012. Without a
                        // dictionary entry, MachineID and MachineName stay at the ClTIDSetup
                        // defaults.
                        if (dicMachineIDCCTIP != null && dicMachineIDCCTIP.ContainsKey(strCCTIP))
                        {
                            int MachineID = dicMachineIDCCTIP[strCCTIP];
                            objClTIDSetUp.MachineID = MachineID.ToString();
                            if (MachineID == 0)
                            {
                                if (ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE)
                                {
                                    objClTIDSetUp.MachineName = GetMachineNameFromDB();
                                }
                                else
                                {
                                    objClTIDSetUp.MachineName = ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
                                }
                            }
                            else
                            {
                                if (ServiceManager.UtilityManager.AESDK_CONFIG.ISDUALBACKOFFICE)
                                {
                                    objClTIDSetUp.MachineName = GetMachineNameFromDB() + "R" + MachineID.ToString().PadLeft(3, '0');
                                }
                                else
                                {
                                    objClTIDSetUp.MachineName = ServiceManager.SecurityManager.HardwareInfo.GetMachineName() + "R" + MachineID.ToString().PadLeft(3, '0');
                                }
                            }
                        }
                    }
                    // The same save runs for both indicators. An unknown indicator still saves
                    // with only the TID, SID, MID and ZipCode filled in.
                    bStatus = objOffline_Handler.SaveTIDSetup(objClTIDSetUp, 1, CorpDomain);

                    if (bStatus)
                    {
                        #region Write Configuration File
                        if (indicator == "0")
                        {
                            ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED = true;
                            SaveConfigs(objClTIDSetUp, ClientNo);
                        }
                        // The reservation is dropped only after a successful save, so a failed
                        // save keeps the same ID for the next attempt.
                        if (dicMachineIDCCTIP != null && dicMachineIDCCTIP.ContainsKey(strCCTIP))
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Updating Machine Name and ID for CCTIP : " + strCCTIP);
                            log.Info(GlobalVar.gThreadNo(1) + "Machine Name Updated in DB for Serial Number - " + objClTIDSetUp.SerialID + " : " + objClTIDSetUp.MachineName);
                            log.Info(GlobalVar.gThreadNo(1) + "Machine ID Updated in DB for Serial Number - " + objClTIDSetUp.SerialID + " : " + objClTIDSetUp.MachineID);
                            log.Info(GlobalVar.gThreadNo(1) + "Machine Name and Machine ID added in DB.");
                            dicMachineIDCCTIP.Remove(strCCTIP);
                            log.Info(GlobalVar.gThreadNo(1) + "Entry Removed from Dictionary for CCTIP : " + strCCTIP);
                        }
                         #endregion
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "In ProcessUpdateInstallStatusRequest - Declined");
                    if (indicator == "0")
                        log.Info(GlobalVar.gThreadNo(1) + "ADSDK registration failed: " + strResponseText);
                    else
                        log.Info(GlobalVar.gThreadNo(1) + "BELTETRA registration failed: " + strResponseText);
                }
                strInstallationMatrix = GetInstallationMatrix(objClTIDSetUp.TID, ClientNo);
                return "<<STX>><UpdateInstallStatusResponse>&StatusMatrix=" + strInstallationMatrix + "</UpdateInstallStatusResponse><<ETX>> ";
            }
            catch (Exception ex)
            {
                // The exception reply uses the GetInstallStatusResponse tag with whatever matrix
                // value was held when the exception occurred.
                log.Error(GlobalVar.gThreadNo(ClientNo) + "ProcessGetInstallStatusRequest - Exception=>>" + ex.Message);
                return "<<STX>><<GetInstallStatusResponse>&StatusMatrix=" + strInstallationMatrix + "</GetInstallStatusResponse><<ETX>>";
            }
        }
        /// <summary>
        /// Copies the registration values into the configuration store through UpdateConfigValues.
        /// Hashtable.Add throws on duplicate keys, and these six keys are distinct. Failures are
        /// only logged.
        /// </summary>
        private void SaveConfigs(ClTIDSetup objResponse, int ClientNo)
        {          
            Hashtable htAura = new Hashtable();
            try
            {
                htAura.Add("ISREGISTERED", "Y");
                htAura.Add("MERCHANTID", objResponse.MID);
                htAura.Add("STOREID", objResponse.SID);
                htAura.Add("TERMINALID", objResponse.TID);
                htAura.Add("ZIPCODE", objResponse.ZipCode);
                htAura.Add("SMALLOW", objResponse.SMAllowed);
                ServiceManager.UtilityManager.AESDK_CONFIG.UpdateConfigValues(htAura);

                log.Info(GlobalVar.gThreadNo(ClientNo) + "Config setting updated successfully.");
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(ClientNo) + "Exception in SaveConfigs =>>" + ex.Message);
            }


        }

        /// <summary>
        /// Starts from 0222022 and sets two digits: digit 0 from IS_REGISTERED and digit 4 from
        /// whether the TID exists in the database. Example: a registered host with a stored TID
        /// gives 1222122. An empty TID always leaves digit 4 at 0. On error the default or partly
        /// built value is returned unchanged.
        /// </summary>
        private string GetInstallationMatrix(string strTerminalID, int ClientNo)
        {
            string strInstallationMatrix = "0222022";
            try
            {
                StringBuilder sMatrix = new StringBuilder(strInstallationMatrix);

                #region AESDK Application check
                log.Info(GlobalVar.gThreadNo(ClientNo) + "Checking AESDK Registration..");
                if (ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED)
                    sMatrix[0] = '1';
                else
                    sMatrix[0] = '0';
                #endregion
                #region  Checking BELTETRA TID Existence
                if (!string.IsNullOrEmpty(strTerminalID) && objOffline_Handler.IsBeltetraTIDExists(strTerminalID, ClientNo))
                {
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Database details matched");
                    sMatrix[4] = '1';
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(ClientNo) + "Database details does not match");
                    sMatrix[4] = '0';
                }
                #endregion
                strInstallationMatrix = sMatrix.ToString();
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(ClientNo) + "Error in GetInstallationMatrix: " + ex.Message.ToString());
            }
            return strInstallationMatrix;
        }

        private void UpdateBELTETRAVersion(string strCCTversion, int ClientNo)
        {
            log.Info(GlobalVar.gThreadNo(ClientNo) + "UpdateBELTETRAVersion CCTversion " + strCCTversion);
            try
           {
                if(!string.IsNullOrEmpty(strCCTversion))
                {  
                    BELTETRAVersion = Convert.ToDouble(strCCTversion);
                    if (BELTETRAVersion != Convert.ToDouble(ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_APPLICATION))
                    {
                        ServiceManager.UtilityManager.AESDK_CONFIG.AddUpdateAppSettings("CCTVERSION", Convert.ToString(BELTETRAVersion));
                        ServiceManager.UtilityManager.AESDK_CONFIG.BELTETRA_APPLICATION = BELTETRAVersion.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(ClientNo) +"[UpdateBELTETRAVersion] Exception : "+ex.Message);
            }
        }
        /// <summary>
        /// Resets every row left at "1", in progress, back to "0". The database timer then picks
        /// those IPs up again, since it launches only rows at "0".
        /// </summary>
        public void CheckAutoInstallDbStatus()
        {
            try
            {
                lstClStaticBELTETRAConfiguration = objOffline_Handler.GetTotalRecordsInStaticBELTETRAConfiguration();
                if (lstClStaticBELTETRAConfiguration != null && lstClStaticBELTETRAConfiguration.Count > 0)
                {
                    foreach (var objCF in lstClStaticBELTETRAConfiguration)
                    {
                        string BeltetraIpAdd = objCF.CCTIP;

                        if (!string.IsNullOrEmpty(BeltetraIpAdd))
                        {
                            if (objCF.AutoInstallationStatus == "1")
                            {
                                try
                                {
                                    objClSQLiteHelper.UpdateInprogressFlagInDBAutoInstallation("0", BeltetraIpAdd);
                                }
                                catch (Exception ex)
                                {
                                    log.Info(GlobalVar.gThreadNo(1) + "Exception in UpdateInprogressFlagInDBAutoInstallatio " + ex.Message);
                                }
                            }
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "IP Address of terminal could not find.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Timer DoAutoInstallation DB Check-" + ex.Message);
            }
        }
        /// <summary>
        /// Imports a terminal IP from a text file. A valid IPv4 address replaces every row of the
        /// static configuration table with one row set to AutoInstallStatus "0", so the database
        /// timer picks it up. The network fields get fixed values, and ClerkID 111 enters the
        /// failure counter as a value above 100. After a successful insert, the file is renamed to
        /// COMPLETED_CCTIP.txt so it is not imported again. An invalid IP or a failed insert leaves
        /// the file in place.
        /// </summary>
        private void InsertFileRecord(string filePath)
        {
            try
            {
                string strCCTIPAddress = File.ReadAllText(filePath).Trim();
                if (UtilsMethods.IsValidIPv4(strCCTIPAddress))
                {
                    string strDeleteQuery = "DELETE from tblStaticBELTETRAConfiguration";
                    objClSQLiteHelper.ExecuteNonQuery(strDeleteQuery);

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("POSID", ServiceManager.SecurityManager.HardwareInfo.GetMachineName());
                    param.Add("ADSDKSpecVer", "6.12.9");
                    param.Add("ClerkID", "111");
                    param.Add("CCTID", "BELTETRA00");
                    param.Add("CCTIP", strCCTIPAddress);
                    param.Add("DNS1Address", "10.10.10.10");
                    param.Add("DNS2Address", "10.10.10.10");
                    param.Add("GatewayAddress", "10.10.10.10");
                    param.Add("SubnetMaskAddress", "255.255.255.10");
                    param.Add("Status", "1");
                    param.Add("AutoInstallStatus", "0");

                    bool bStatus = objClSQLiteHelper.Insert("tblStaticBELTETRAConfiguration", param);
                    if (bStatus)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Auto installation details saved from CCTIP.TXT file.");
                        string strCompleted = AppDomain.CurrentDomain.BaseDirectory + "COMPLETED_CCTIP.txt";
                        // File.Move throws when the target exists, so an older completed file is
                        // deleted first.
                        if (File.Exists(strCompleted))
                        {
                            File.Delete(strCompleted);
                        }
                        File.Move(filePath, strCompleted);
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Failed to process Auto installation details from CCTIP.TXT file, will retry on next service reboot.");
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Invalid IP found in CCTIP.TXT file, please enter valid IP.");

                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "[InsertFileRecord] Exception : " + ex.Message);
            }
        }

        /// <summary>
        /// In the mode where GlobalVar.gstrMASTERSLAVEFLAG is set and not "1", it returns the
        /// machine name of the first non-payment setup row whose SerialID differs from the serial
        /// derived from this host's MAC address. Otherwise, or on any error, it returns the local
        /// host name. A MAC shorter than 9 characters leaves the derived serial empty, so any row
        /// with a non-empty serial matches.
        /// </summary>
        public string GetMachineNameFromDB()
        {
            log.Info(GlobalVar.gThreadNo(1) + " Dual Back office enabled ");
            string strMachineName = string.Empty;
            string strSerialID = string.Empty;
            ClSQLiteHelper objSQLiteHelper = new ClSQLiteHelper();
            string mac_add = GlobalVar.GetMACAddress();
            string getDeviceSerialNo = string.Empty;
            if (!(mac_add.Length < 9))
                getDeviceSerialNo = GlobalVar.GetSerialNumber(mac_add);
            try
            {
                GlobalVar.getConfigFileInINI("MASTERSLAVESUPPORT", "MASTERORSLAVE");
                if (!string.IsNullOrEmpty(GlobalVar.gstrMASTERSLAVEFLAG) && GlobalVar.gstrMASTERSLAVEFLAG != "1")
                {
                    string strSQL = "select MachineName,SerialID from tblTIDSetup where IsPaymentTID = 'N'";
                    DataTable dt = objSQLiteHelper.GetDataTable(strSQL);
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            strMachineName = dt.Rows[i]["MachineName"].ToString();
                            strSerialID = dt.Rows[i]["SerialID"].ToString();
                            log.Info(GlobalVar.gThreadNo(1) + "Machine Name Found in DB." + strMachineName);
                            log.Info(GlobalVar.gThreadNo(1) + "SerialID Found in DB." + strSerialID);
                            if (strSerialID != getDeviceSerialNo)
                            {
                                return strMachineName;
                            }
                        }
                    }
                }
             
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Error in GetMachineNameFromDB : " + ex.Message);
            }
            return ServiceManager.SecurityManager.HardwareInfo.GetMachineName();
        }
        #endregion
    }
}
