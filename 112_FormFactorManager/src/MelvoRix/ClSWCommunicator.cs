using System;
using System.Threading;
using log4net;
using ServiceManager.UtilityManager;
using UtilityManager;
using BeltetraFactory = global::MelvoRix.BeltetraFactory;

namespace FormFactorManager.MelvoRix
{
    /// <summary>
    /// The older engine's terminal communicator: the terminals connect to the SDK's terminal
    /// port and take the requests meant for them there. It hands on to the terminal
    /// communicator of the newer engine (077 BeltetraFactory), which keeps the connected
    /// terminals and their encryption state.
    /// </summary>
    public class ClSWCommunicator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ClSWCommunicator));
        private static Thread listener;

        public ClSWCommunicator()
        {
        }

        /// <param name="clientIp">The terminal the caller works for (unused: the communicator is shared).</param>
        public ClSWCommunicator(string clientIp)
        {
        }

        /// <summary>
        /// Starts listening on the terminal port: 0 when listening, 1 when it could not start.
        /// </summary>
        public int StartListening()
        {
            try
            {
                if (listener == null || !listener.IsAlive)
                {
                    listener = new Thread(BeltetraFactory.StartBeltetraCommunicator) { IsBackground = true };
                    listener.Start();
                }
                return (int)InitializationStatus.InitializationSuccess;
            }
            catch (Exception ex)
            {
                Log.Error(GlobalVar.gThreadNo(1) + "[StartListening] Exception : " + ex.Message);
                return (int)InitializationStatus.InitiailizationFail;
            }
        }

        /// <summary>
        /// The service's start in the ECI modes: the terminals' encryption state, then listening.
        /// </summary>
        public void SWOnStart()
        {
            BeltetraFactory.LoadEncryptionStatusFromDb();
            StartListening();
        }

        public void StopListening()
        {
            BeltetraFactory.StopBeltetraCommunicator();
            listener = null;
        }

        /// <summary>
        /// Forgets the connectivity state of the terminals (after a restart asked by a terminal).
        /// </summary>
        public void ClearBeltetraStatus()
        {
            BeltetraFactory.HtConnectivityCheck.Clear();
        }

        /// <summary>
        /// Reloads the terminals' configuration (addresses and encryption) after the host sent one.
        /// </summary>
        public void UpdateBELTETRAConfiguration()
        {
            AesdkBeltetraConfig.LoadBeltetraIpTidConfigurations();
            BeltetraFactory.LoadEncryptionStatusFromDb();
        }

        /// <summary>
        /// The terminal id configured for the connected terminal of this id (any terminal for an
        /// empty id).
        /// </summary>
        public string GetBelteTra_TID_From_BelteTra_ID(string beltetraId)
        {
            string ip = BeltetraFactory.GetConnectedBeltetraIpAddress(beltetraId);
            return AesdkBeltetraConfig.GetGrayLogDataByBeltetraIp(ip ?? string.Empty)?.TerminalId ?? string.Empty;
        }
    }
}
