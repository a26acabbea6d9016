/*
 * Client for the upgrade web service, in which every call carries a correlation id for tracing.
 * The lookup methods may return null, so callers must check for it. Five Is...Initialized flags
 * report whether each underlying provider is ready, and InitializeTransientDependencies is the
 * setup call.
 */
using System;
using System.Threading.Tasks;
using Syrator.UpgradeService.Common.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IUpgradeWebServiceClient
    {
        bool IsDownloadStatusProviderInitialized { get; }
        bool IsUpgradeWebServiceQueuedNotificationServiceInitialized { get; }
        bool IsMaintenanceServiceStatusProviderInitialized { get; }
        bool IsUpdateProviderInitialized { get; }
        bool IsPatchRecordProviderInitialized { get; }
        /// <summary>
        /// statusDetails is optional and may be null.
        /// </summary>
        Task TryReportPatchStatusAsync(Guid correlationId, long patchId, PatchStatusType status, string? statusDetails);
        Task<StatusUpdateResult?> GetAvailableBmsUpdate(Guid correlationId, string? currentVersion);
        Task<StatusUpdateResult?> GetAvailableTerminalUpdate(Guid correlationId);
        Task<LatestUpgradesAndActivePatches?> GetAllAvailableUpdatesAndPatches(Guid correlationId, string? currentVersion);
        void InitializeTransientDependencies();

        /// <summary>
        /// Reports the retry count and a free-form status string together with the downloaded
        /// version.
        /// </summary>
        Task ReportDownloadStatusAsync(Guid correlationId, int retryCount, string versionDownloaded,
            string downloadStatusString);

        /// <summary>
        /// Separate call for the completed case, which needs no retry count or status string.
        /// </summary>
        Task ReportDownloadStatusCompleteAsync(Guid correlationId, string versionDownloaded);
        Task PingAsync(Guid correlationId);
        Task ReportWindowsServiceStatusAsync(Guid correlationId);
    }
}
