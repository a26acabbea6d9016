/*
 * Builds a new HeartbeatService from the given configuration, status client and logger, so callers
 * can create heartbeat instances on demand.
 */
using Syrator.Maintenance.WindowsService.Interfaces;
using Syrator.UpgradeService.Client;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.Services
{
	public class HeartbeatServiceFactory : IHeartbeatServiceFactory
	{
		public IHeartbeatService Create(
			IAppConfig appConfig,
			IMaintenanceServiceStatusProvider upgradeWebServiceClient,
			ILogger<HeartbeatService> logger) =>
			new HeartbeatService(appConfig, upgradeWebServiceClient, logger);
	}
}
