/*
 * Starts the separate RegistrationManager.exe on a background thread, but only when the SDK
 * registration mode is the default one. ProcessRegistration checks the mode, marks registration as
 * done in GlobalVar and hands off to StartRegistrationManager. StartRegistrationManager ends any
 * running instance and then launches a fresh hidden one.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using ServiceManager.RegistrationManager;
using ServiceManager.UtilityManager;
using log4net;
using System.Management;
using System.Threading;
using static ServiceManager.UtilityManager.UtilsMethods;

namespace ServiceManager.RegistrationManager
{
    public class ClADSDKRegistration
    {
        private static readonly ILog LogWriter = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public void ProcessRegistration()
        {
            // Any mode other than DefaultMode returns here and leaves GlobalVar.isRegistrationDone
            // unchanged.
            if(AESDK_CONFIG.SDKREGMODE != SDKRegistrationMode.DefaultMode)
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "[ProcessRegistration] Skip ADSDK service Auto Registration. SDKREGMODE : " + AESDK_CONFIG.SDKREGMODE);
                return;
            }
                
            LogWriter.Info(GlobalVar.gThreadNo(1) + "[ProcessRegistration] ADSDK service Registering with Telbedor host");

            // The flag is set before the thread starts, so it reads true even if the launch later
            // fails.
            GlobalVar.isRegistrationDone = true;
            ThreadStart childref = new ThreadStart(() =>
            {
                StartRegistrationManager();
            });

            Thread childThread = new Thread(childref);
            childThread.Start();
        }
        private void StartRegistrationManager()
        {
            try
            {
                LogWriter.Info(GlobalVar.gThreadNo(1) + "[StartRegistrationManager] Starting registration manager, refer TELBEDOR_REG_ddMMYYYY.log file for details.");
                // Ending any running copy first means only one RegistrationManager process runs at
                // a time.
                UtilsMethods.KillProcessByName("RegistrationManager");
                var fileName = AppDomain.CurrentDomain.BaseDirectory + "\\RegistrationManager.exe";

                var startInfo = new ProcessStartInfo(fileName)
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    ErrorDialog = false,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                // The returned Process is neither kept nor awaited. A failure to start is only
                // logged by the catch below.
                Process.Start(startInfo);
                // The pause blocks only this worker thread, not the caller of ProcessRegistration.
                Thread.Sleep(5000);
            }
            catch (Exception ex)
            {
                LogWriter.Error(GlobalVar.gThreadNo(1) + "[StartRegistrationManager] Exception : " + ex.Message);
            }
        }
    }
}
