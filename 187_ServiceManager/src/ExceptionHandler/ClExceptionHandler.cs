/*
 * Watches, on each timer tick, for the serial port named at construction to appear among the
 * available ports. On the first match it logs, sets GlobalVar.isCOMPortActivateReboot and asks
 * GlobalVar to restart the service.
 */
namespace ServiceManager.ExceptionHandler
{
    #region Utility Classes
    using log4net;
    using ServiceManager.SecurityManager;
    using ServiceManager.UtilityManager;
    using System;
    using System.Reflection;
    using System.Timers;
    #endregion

    public class ClExceptionHandler
    {
        #region Variables
        string comPort = string.Empty;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        public ClExceptionHandler(string strComPort)
        {
            comPort = strComPort;
        }

        /// <summary>
        /// Has the ElapsedEventHandler shape so it can be attached to a System.Timers.Timer; source
        /// and e are not read.
        /// </summary>
        public void CheckAutoPortAnalyzer(object source, ElapsedEventArgs e)
        {
            try
            {
                string[] availablePortList = HardwareInfo.GetAvailableSerialPorts();

                for (int i = 0; i < availablePortList.Length; ++i)
                {
                    // Exact, case-sensitive comparison, so the stored name must be spelled just as
                    // GetAvailableSerialPorts returns it.
                    if (availablePortList[i].ToString() == comPort)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "PORT ACTIVATED :" + availablePortList[i].ToString());
                        log.Info(GlobalVar.gThreadNo(1) + "RESTARTING SERVICE.");

                        GlobalVar.isCOMPortActivateReboot = true;

                        GlobalVar.RestartTelbedorPOSEnterpriseService();

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(1) + "Exception in CheckAutoPortAnalyzer : " + ex.Message);
            }
        }
    }
}
