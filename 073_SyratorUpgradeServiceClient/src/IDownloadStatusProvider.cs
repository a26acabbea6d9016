/*
 * Declares download-status operations: building a legacy update as a MaintenanceServiceCommand,
 * paging through a system's statuses by token, and upserting one terminal's status directly.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.UpgradeService.Client
{
    public interface IDownloadStatusProvider
    {
        MaintenanceServiceCommand<DownloadStatusLegacyUpdate> CreateUpsertDownloadStatusCommand(Guid correlationId, Guid locationId, int terminalNumber,
            int retriedCount, string status, string version, string systemId = null);
        /// <summary>
        /// When omitted, maxResults defaults to 100.
        /// </summary>
        Task<DownloadStatusPage> GetDownloadStatusesAsync(Guid correlationId, string systemId, int maxResults = 100, string paginationToken = null);
        Task<DownloadStatus> UpsertDownloadStatusAsync(Guid correlationId, Guid locationId, int terminalNumber,
            DownloadStatusUpdate update);
    }
}
