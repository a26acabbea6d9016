/*
 * Holds the service's current connectivity and upgrade state for other components to read. Other
 * classes subscribe the six EventArgs-style handlers to their own events. Each handler only
 * overwrites one property, so the latest event wins and no history is kept.
 */
using Syrator.Maintenance.WindowsService.Constants;

namespace Syrator.Maintenance.WindowsService.Services
{
    #region Using Statements

    using System;
    using Interfaces;

    #endregion Using Statements

    public class ServiceStatusMonitor : IServiceStatusMonitor
    {
        #region Properties

        public ServiceConnectivityStatus ServiceConnectivityStatus { get; private set; }

        /// <summary>
        /// Fixed value that does not reflect any tracked state.
        /// </summary>
        public string ServiceStatus => "Running";

        public UpgradeStatus UpgradeStatus { get; private set; }

        #endregion Properties

        #region Constructors

        public ServiceStatusMonitor()
        {
            // Starts disconnected and idle until a handler fires; TerminalMonitoringService, for
            // example, raises the connect and disconnect events.
            ServiceConnectivityStatus = ServiceConnectivityStatus.Disconnected;
            UpgradeStatus = UpgradeStatus.Idle;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// StartProcess in TerminalMonitoringService reads Installing to hold off launching
        /// terminals.
        /// </summary>
        public void InstallationBegun(object sender, EventArgs e)
        {
            UpgradeStatus = UpgradeStatus.Installing;
        }

        public void InstallationCompleted(object sender, EventArgs e)
        {
            UpgradeStatus = UpgradeStatus.InstallCompleted;
        }

        public void InstallationError(object sender, EventArgs e)
        {
            UpgradeStatus = UpgradeStatus.InstallFailed;
        }

        public void KitchenConnected(object sender, EventArgs e)
        {
            ServiceConnectivityStatus = ServiceConnectivityStatus.KitchenConnected;
        }

        public void RegisterConnected(object sender, EventArgs e)
        {
            ServiceConnectivityStatus = ServiceConnectivityStatus.RegisterConnected;
        }

        public void ServiceDisconnected(object sender, EventArgs e)
        {
            ServiceConnectivityStatus = ServiceConnectivityStatus.Disconnected;
        }
        #endregion Methods
    }
}
