/*
 * Status tracker whose methods have EventHandler signatures, so they can be subscribed directly to
 * installation and connection events; the results show up as ServiceStatus and UpgradeStatus.
 */
using Syrator.Maintenance.WindowsService.Constants;
using System;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IServiceStatusMonitor
    {
        string ServiceStatus { get; }
        UpgradeStatus UpgradeStatus { get; }
        void InstallationBegun(object sender, EventArgs e);
        void InstallationCompleted(object sender, EventArgs e);
        void InstallationError(object sender, EventArgs e);
        void KitchenConnected(object sender, EventArgs e);
        void RegisterConnected(object sender, EventArgs e);
        void ServiceDisconnected(object sender, EventArgs e);
    }
}
