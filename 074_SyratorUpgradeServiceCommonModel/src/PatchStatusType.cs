using Newtonsoft.Json;
using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum of Patch Status Types
    /// </summary>
    public enum PatchStatusType
    {
        /// <summary>
        /// In-progress steps count up from zero; finished states start at 100 and errors at 200.
        /// </summary>
        Downloading = 0,
        Downloaded = 1,
        Pending = 2,
        Unzipped = 3,
        Applying = 4,
        Completed = 100,
        Reverted = 101,
        Error = 200
    };
}
