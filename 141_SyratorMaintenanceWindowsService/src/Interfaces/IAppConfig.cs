/*
 * Contract for the service's settings: the raw JSON configuration, intervals, directory paths,
 * identity values and the current service and terminal details. It extends IDisposable, so its
 * owner must dispose it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Syrator.Maintenance.WindowsService.Models;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IAppConfig : IDisposable
    {
        IConfiguration JsonConfig { get; }
        int BmsVersionCheckFrequencyInSeconds { get; }
        int LogFileUploadingIntervalSeconds { get; }
        int LogFolderMonitoringIntervalSeconds { get; }
        string BMSLogPath { get; }
        string DefaultInstallDirectory { get; }
        string DefaultUpgradeDirectory { get; }
        string DefaultPatchDirectory { get; }
        string DefaultMsiExtractionDirectory { get; }
        string DefaultPatchNetFinalDirectory { get; }

        int HeartbeatFrequencyInSeconds { get; }

        string SystemId { get; set; }

        Guid GroupId { get; set; }

        bool UseProxyForDownload { get; set; }

        /// <summary>
        /// Read-only flag that lets callers check whether terminal and service information is
        /// present before they use it.
        /// </summary>
        bool IsTerminalAndServiceInformationPopulated { get; }

        /// <summary>
        /// All three change events carry plain EventArgs, so a subscriber must read the matching
        /// property again to get the new value.
        /// </summary>
        event EventHandler<EventArgs> ServiceDetailsChanged;
        event EventHandler<EventArgs> TerminalInformationChanged;
        event EventHandler<EventArgs> TerminalSoftwareVersionChanged;

        /// <summary>
        /// Try pattern: the boolean result tells whether the details were accepted; both flags are
        /// optional and default to false.
        /// </summary>
        bool TryUpdateServiceDetails(ServiceDetails serviceDetails, bool isValidServiceDetails = false, bool isUpdatedLocation = false);
        bool TryUpdateTerminalInformation(TerminalInformation terminalInformation);
        ServiceDetails ServiceDetails { get; }
        /// <summary>
        /// Exposed separately from the MiscellaneousConstants template, which still contains the
        /// |AppFolder| token.
        /// </summary>
        string SqliteConnectionString { get; }
        TerminalInformation TerminalInformation { get; }
        int VersionCheckFrequencyInSeconds { get; }

        /// <summary>
        /// Returns the Microsoft.Extensions.Logging level to apply.
        /// </summary>
        LogLevel GetLogLevel();
    }
}
