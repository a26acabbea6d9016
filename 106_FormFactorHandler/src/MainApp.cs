/*
 * Starts and stops the SDK service. ApplicationStart sets the logging context and loads
 * configuration, rules, messages and encryption state. It then starts worker threads: the port
 * listener (only when ADSDK_DLL_PATH is empty), BeltetraFactory's communicator, the
 * ServiceAutoRestart timer, system-info logging and a port probe. A background registration thread
 * is added when registration is still needed. Thread references are kept in fields so
 * ApplicationEnd can stop the communicator and listener and then abort whichever threads are still
 * alive. OldAesdkApplicationStart and OldAesdkApplicationEnd only forward to the
 * AesdkBackwardCompatible instance, and every public method catches its own exceptions rather than
 * letting them propagate.
 */
using System;
using System.Threading;
using IApiInterface;
using log4net;
using log4net.Config;
using System.Reflection;
using ServiceProvider.RegistrationManager;
using UtilityManager;
using MelvoRix;
using AesdkBackwardCompatible;

namespace FormFactorHandler
{
    public class MainApp
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by ApplicationStart, which may run its listener on a thread, and ApplicationEnd,
        /// which calls StopListeningAesdkPort on it.
        /// </summary>
        private readonly TelbedorDriver objTelbedorDriver = new TelbedorDriver();
        private Thread threadBeltetraFactory;
        private Thread threadTimerNightlyProcess;
        private Thread threadWriteSystemInfoIntoLogs;
        /// <summary>
        /// Used only by OldAesdkApplicationStart and OldAesdkApplicationEnd.
        /// </summary>
        private readonly AesdkBackwardCompatible.AesdkBackwardCompatible objAesdkStd = new AesdkBackwardCompatible.AesdkBackwardCompatible();
        private Thread threadTelbedorDriver;
        
        public void ApplicationStart()
        {
            try
            {
                string gsIP = string.Empty;
                // In POS modes 2 and 3 the Graylog context comes straight from config. In the
                // other modes it comes from the BELTETRA IP/TID table, which is looked up with an empty
                // IP. The context is set before the first log line so that every line below
                // carries it.
                if (AesdkConfig.POS_MODE == 2 || AesdkConfig.POS_MODE == 3)
                {
                    gsIP = AesdkConfig.BELTETRA_TERMINAL_ID;
                    AesdkMethod.SetGrayLogForGlobalContext(gsIP, AesdkConfig.BELTETRA_STORE_ID);
                }
                else
                {
                    AesdkBeltetraConfig.LoadBeltetraIpTidConfigurations();
                    GrayLogData objGrayLogData = AesdkBeltetraConfig.GetGrayLogDataByBeltetraIp(string.Empty);
                    AesdkMethod.SetGrayLogForGlobalContext(objGrayLogData.TerminalId, objGrayLogData.StoreId);
                }
                Log.Info(string.Empty);
                Log.Info("#TELBEDOR ENTERPRISE SDK SERVICE : ADK");
                Log.Info($"#VERSION : {AesdkMethod.GetAesdkVersionForLog()}");
                Log.Info(string.Empty);
                Log.Info($"{AesdkMethod.GetThreadID()}In ApplicationStart");
                Log.Info($"{AesdkMethod.GetThreadID()}POSMODE: {AesdkConfig.POS_MODE}");
                Log.Info($"{AesdkMethod.GetThreadID()}CORPORATEID: {AesdkConfig.CORPORATE_ID}");
                Log.Info($"{AesdkMethod.GetThreadID()}MACHINENAME: {UtilityManager.SecurityManager.HardwareInfo.GetMachineName()}");
                Log.Info($"{AesdkMethod.GetThreadID()}ISOLDSTDSDK: {AesdkConfig.ISOLDSTDSDK.ToString()}");

                var aesdkVersion = AesdkMethod.GetAesdkVersion();
                AesdkMethod.UpdateDatabase(1);
                ThreadStart objSetAddressThreadStart = AesdkMethod.SetDomainIpAddress;
                // SetDomainIpAddress runs on a background thread, so start-up continues without
                // waiting for it and the thread does not keep the process alive.
                Thread objThreadSetAddress = new Thread(objSetAddressThreadStart) { IsBackground = true };
                objThreadSetAddress.Start();
                // These loads run on the calling thread before any worker thread starts. The rule
                // set, custom messages, receipt language data, encryption status and API
                // configuration are therefore loaded before the listener and communicator begin.
                ValidationEngine.LoadRuleSet(string.Empty);
                AesdkCustomeResponse objAesdkCustomeResponse = new AesdkCustomeResponse();
                objAesdkCustomeResponse.LoadCustomMessages();
                AesdkMethod.SetDataForLanguageReceipt();
                BeltetraFactory.LoadEncryptionStatusFromDb();
                AesdkMethod.LoadAPIConfiguration();
                // The listener runs in-process only when ADSDK_DLL_PATH is empty. Otherwise
                // threadTelbedorDriver stays null.
                if (string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                {
                    threadTelbedorDriver = new Thread(objTelbedorDriver.StartListeningAesdkPort);
                    threadTelbedorDriver.Start();
                    Log.Info($"{AesdkMethod.GetThreadID()}Started StartListeningAesdkPort Thread");
                }
                Log.Info($"{AesdkMethod.GetThreadID()}Starting StartBeltetraCommunicator Thread");
                // Unlike the address and registration threads, the communicator, timer,
                // system-info and port-check threads are foreground threads by default.
                threadBeltetraFactory = new Thread(BeltetraFactory.StartBeltetraCommunicator);
                threadBeltetraFactory.Start();
                Log.Info($"{AesdkMethod.GetThreadID()}Starting AutoRestartCheckTimer Thread");
                // This thread exits as soon as the timer is started, because the timer's ticks run
                // on thread-pool threads.
                threadTimerNightlyProcess = new Thread(FormFactorHandler.Helper.ServiceAutoRestart.StartAutoRestartCheckTimer);
                threadTimerNightlyProcess.Start();
                Log.Info($"{AesdkMethod.GetThreadID()}#Read System Info#");
                threadWriteSystemInfoIntoLogs = new Thread(UtilityManager.SecurityManager.HardwareInfo.WriteSystemInfoIntoLogs);
                threadWriteSystemInfoIntoLogs.Start();
                // The port-check thread is not stored in a field, so ApplicationEnd neither waits
                // for it nor aborts it; ApplicationEnd runs its own probe instead.
                var threadCheckPortsStatus = new Thread(CheckPortsStatus);
                threadCheckPortsStatus.Start();
                if (AesdkConfig.IS_REGISTERED)
                {
                    Log.Info($"{AesdkMethod.GetThreadID()}AESDK is Already Registered!!!");
                }
                else
                {
                    Log.Info($"{AesdkMethod.GetThreadID()}AESDK is Not Registered.");
                }
                // Automatic registration starts only when the service is unregistered and
                // SDKREGMODE equals the default registration mode.
                if (!AesdkConfig.IS_REGISTERED && AesdkConfig.SDKREGMODE == (int)AesdkConstant.SDK_REGISTRATION_MODE.DefaultMode)
                {
                    string strResponseCode = string.Empty, strResponseText = string.Empty;
                    var radsdk = new RegisterAdsdk();
                    // The lambda captures strResponseCode and strResponseText, and
                    // ApplicationStart returns without reading them.
                    ThreadStart registerAdsdk = () => radsdk.DoRegisterAdsdk(0, true, string.Empty, string.Empty, string.Empty, ref strResponseCode, ref strResponseText);
                    Thread RegisterThread = new Thread(registerAdsdk) { IsBackground = true };
                    RegisterThread.Start();
                    Log.Info($"{AesdkMethod.GetThreadID()}Started Aesdk registration thread");
                }
                // Forces a full garbage collection once start-up loading is done.
                GC.Collect();
                Log.Info($"{AesdkMethod.GetThreadID()}End of ApplicationStart");
            }
            catch (Exception exception)
            {
                // A failure stops start-up at that step, and threads already started keep running.
                Log.Error($"{AesdkMethod.GetThreadID()}Error in ApplicationStart{exception.Message}");
            }
        }

        public void OldAesdkApplicationStart()
        {
            try
            {
                objAesdkStd.OnStart();
            }
            catch (Exception exception)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in OldAesdkApplicationStart{exception.Message}");
            }

        }
        public void ApplicationEnd()
        {
            try
            {
                Log.Info($"{AesdkMethod.GetThreadID()}In ApplicationEnd");
                // Ports are probed synchronously, before the communicator and listener are
                // stopped, so the log shows their state while they still run.
                CheckPortsStatus();
                // The communicator and listener are asked to stop before any thread is aborted, so
                // the aborts below only reach threads that have not yet exited.
                BeltetraFactory.StopBeltetraCommunicator();
                // StopListeningAesdkPort is called even when ApplicationStart never started a
                // listener thread.
                objTelbedorDriver.StopListeningAesdkPort();
                // Clearing HtRuleSet drops the rules that ValidationEngine.LoadRuleSet loaded at
                // start.
                ValidationEngine.HtRuleSet.Clear();
                // A thread field is still null if ApplicationStart failed before creating it. The
                // NullReferenceException catch then ends shutdown silently at that point.
                // threadTelbedorDriver is checked last, so when ADSDK_DLL_PATH is set the other
                // threads are already aborted before it throws.
                if (threadBeltetraFactory.IsAlive)
                {
                    threadBeltetraFactory.Abort();
                    Log.Info($"{AesdkMethod.GetThreadID()}threadBeltetraFactory Aborted");
                }
                if (threadTimerNightlyProcess.IsAlive)
                {
                    threadTimerNightlyProcess.Abort();
                    Log.Info($"{AesdkMethod.GetThreadID()}threadTimerNightlyProcess Aborted");
                }
                if (threadWriteSystemInfoIntoLogs.IsAlive)
                {
                    threadWriteSystemInfoIntoLogs.Abort();
                    Log.Info($"{AesdkMethod.GetThreadID()}threadWriteSystemInfoIntoLogs Aborted");
                }
                if (threadTelbedorDriver.IsAlive)
                {
                    threadTelbedorDriver.Abort();
                    Log.Info($"{AesdkMethod.GetThreadID()}threadTelbedorDriver Aborted");
                }
                Log.Info($"{AesdkMethod.GetThreadID()}End of ApplicationEnd");
            }
            catch (NullReferenceException)
            {

            }
            catch (Exception Exception)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in ApplicationEnd:{Exception.Message}");
            }
        }
        public void OldAesdkApplicationEnd()
        {
            try        
            {
                objAesdkStd.OnStop();
            }
            catch (Exception exception)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}Error in OldAesdkApplicationEnd{exception.Message}");
            }
        }

        /// <summary>
        /// Each port is probed on loopback first, then on the machine IP, 100 ms apart. The SDK
        /// port is probed only when the listener runs in-process. The BELTETRA port is probed only in
        /// POS mode 1 with a non-zero port.
        /// </summary>
        public void CheckPortsStatus()
        {
            try
            {
                Log.Info($"{AesdkMethod.GetThreadID()}In CheckPortsStatus");
                // The machine address is fetched once and used for both the SDK and BELTETRA
                // probes.
                var ipaddress = AesdkMethod.GetIP();

                if (string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                {
                    AesdkMethod.CheckSocketConnection(ipAddress: "127.0.0.1", portNumber: AesdkConfig.PORT_NO);
                    Thread.Sleep(100);
                    AesdkMethod.CheckSocketConnection(ipaddress, AesdkConfig.PORT_NO);
                }

                if (AesdkConfig.POS_MODE == 1 && AesdkConfig.BELTETRA_PORT != 0)
                {
                    AesdkMethod.CheckSocketConnection(ipAddress: "127.0.0.1", portNumber: AesdkConfig.BELTETRA_PORT);
                    Thread.Sleep(100);
                    AesdkMethod.CheckSocketConnection(ipaddress, AesdkConfig.BELTETRA_PORT);
                }
                Log.Info($"{AesdkMethod.GetThreadID()}End of CheckPortsStatus");
            }
            catch (Exception exception)
            {
                Log.Error($"{AesdkMethod.GetThreadID()}TelbedorEnterpriseSDK service CheckPortsStatus Exception:{exception.Message}");
            }
        }
    }
}
