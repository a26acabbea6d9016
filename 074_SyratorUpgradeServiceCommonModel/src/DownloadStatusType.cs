using Newtonsoft.Json;
using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum of Download Status types. Each terminal will have this status type for the file it's downloading
    /// </summary>
    public enum DownloadStatusType
    {
        /// <summary>
        /// Zero is the default, so an unset status reads as not downloaded; keep explicit values
        /// fixed.
        /// </summary>
        NotDownloaded = 0,
        Completed = 100,
        Failed = 200
    };
}
