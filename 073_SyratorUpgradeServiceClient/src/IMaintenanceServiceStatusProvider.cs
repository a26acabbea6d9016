/*
 * Declares maintenance-service status operations: building a terminal's status upsert as a
 * MaintenanceServiceCommand, reading one terminal's status or a paged list for a system, and
 * pinging a terminal for a HealthCheckStatus.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IMaintenanceServiceStatusProvider
    {

        /// <summary>
        /// When omitted, terminalType defaults to TerminalType.Unknown and groupId to the empty
        /// Guid.
        /// </summary>
        MaintenanceServiceCommand<MaintenanceServiceStatusUpdate> CreateUpsertMaintenanceServiceStatusCommand(Guid correlationId, Guid locationId, int terminalNumber, int reportingInterval, string version, string bmsVersion, string systemId = null, string terminalName = null, TerminalType terminalType = TerminalType.Unknown, Guid groupId = new Guid());
        Task<MaintenanceServiceStatus> GetMaintenanceServiceStatusAsync(Guid correlationId, string systemId, Guid locationId,
            int terminalNumber);
        Task<MaintenanceServiceStatusPage> GetMaintenanceServiceStatusesAsync(Guid correlationId, string systemId,
            int maxResults = 100, string paginationToken = null);
        Task<HealthCheckStatus> PingAsync(Guid correlationId, Guid locationId, int terminalNumber,
            string systemId = null);
    }
}
