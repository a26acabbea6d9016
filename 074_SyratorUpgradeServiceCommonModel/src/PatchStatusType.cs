/*
 * Lists the states a patch can be in, grouped by value: ongoing steps 0 to 7, finished results
 * from 100, failures from 200.
 */
using Newtonsoft.Json;
using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum of Patch Status Types
    /// </summary>
    public enum PatchStatusType
    {
        Downloading = 0,
        Downloaded = 1,
        Pending = 2,
        Unzipped = 3,
        Applying = 4,
        PendingToDownload = 5,
        ContinueToDownload = 6,
        Abort = 7,
        /// <summary>
        /// Same value as Completed in DownloadStatusType, whose Failed is 200 as well.
        /// </summary>
        Completed = 100,
        Reverted = 101,
        PatchApplied = 102,
        PatchReverted = 103,
        Error = 200,
        DownloadFailed = 201,
        PatchInstallFailed = 202
    };
}
