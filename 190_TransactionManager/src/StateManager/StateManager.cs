/*
 * Runs one pass of transaction handling on the calling thread. It honours a thread-name suspend
 * flag, points SocketManager at the configured port and at ProxyServer's IP, passes the stored POS
 * request to SM_TxnManagerActions.StartTransaction, and forwards the reply through one shared
 * ProxyServer when it looks like JSON.
 */
using ServiceManager.UtilityManager;
using System;
using System.Threading;

namespace TransactionManager.StateManager
{
    public class StateManager
    {
        public static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Being static, this ProxyServer is created on the first Run and reused by every later
        /// call.
        /// </summary>
        static ProxyServer proxyObj;

        public StateManager()
        {
           
        }
        public static void Run()
        {
            try
            {
                string doServerResponse = string.Empty;
                log.Info("Enter into StarState()");

                //Checks if proxyserver thread is in sleep
                string SM_TxnThreadState = "";
                // A thread named "suspend" suspends itself at this point. A thread with any other
                // name takes the branch that assigns "run", and an unnamed thread skips both.
                if (Thread.CurrentThread.Name != null)
                {
                    SM_TxnThreadState = Thread.CurrentThread.Name;
                    if (SM_TxnThreadState.Equals("suspend"))
                    {
                        Thread.CurrentThread.Suspend();
                    }
                    else
                    {
                        Thread.CurrentThread.Name = "run";
                    }
                }

                if (proxyObj == null)
                {
                    proxyObj = new ProxyServer();
                }
               
                log.Info("Simulator is set to ON, running simulator thread...");
                SM_TxnManagerActions obj = new SM_TxnManagerActions();
                // Int32.Parse throws on a non-numeric port setting, and that exception lands in
                // the catch below.
                SocketManager.Port = Int32.Parse(UtilsMethods.GetBELTETRAConfigData().COMM.eComPort);
                SocketManager.IP = ProxyServer.formintIp;
                
                var posRequest = SocketManager.FormFactorStringData;
                doServerResponse = obj.StartTransaction(posRequest);
                log.Info("doServerResponse  = " + doServerResponse);

                // A null response makes Trim throw, which the catch below also handles.
                if (!string.IsNullOrEmpty(doServerResponse.Trim()))
                {
                    // Any "{" anywhere in the reply counts as JSON and is forwarded to the POS.
                    if (doServerResponse.IndexOf("{") > -1)
                    {
                        log.Info("Sending Response to POS");
                        proxyObj.SendStateManagerResponse(doServerResponse);
                       
                    }
                    else
                    {
                        log.Info("Invalid Response From Simulator");
                    }

                }
            }
            catch (Exception ex)
            {
                log.Info("*****ERROR: Exception occured on thread Start");
                log.Error(ex.Message);
                log.Error(ex.Source);
                log.Error(ex.StackTrace);
                log.Error(ex.InnerException);
                log.Info("Signalling Server to start again ...");
                // After logging the error, the failing thread suspends itself.
                Thread.CurrentThread.Suspend();
            }
            finally 
            {
                try
                {
                    // Forces a garbage collection after every pass, whether it succeeded or
                    // failed.
                    GC.Collect();
                }
                catch
                {
                    log.Error("Garbage collection failed");
                }
            }

        }

    }
}
