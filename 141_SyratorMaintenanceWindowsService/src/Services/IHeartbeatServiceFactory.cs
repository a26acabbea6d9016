/*
 * Builds a heartbeat service from the settings, a maintenance-status provider and a typed logger;
 * the provider parameter is named upgradeWebServiceClient.
 */
using System.Diagnostics.CodeAnalysis;
using Syrator.UpgradeService.Client;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Services
{
    public interface IHeartbeatServiceFactory
    {
        IHeartbeatService Create(
            IAppConfig appConfig,
            IMaintenanceServiceStatusProvider upgradeWebServiceClient,
            ILogger<HeartbeatService> logger);
    }
}
