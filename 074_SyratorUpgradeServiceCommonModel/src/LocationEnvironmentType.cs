using Newtonsoft.Json;
using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum that defines the different environment types of the store
    /// </summary>
    public enum LocationEnvironmentType
    {
        /// <summary>
        /// Zero is the default, so an unset environment means no registers.
        /// </summary>
        NoRegisters = 0,
        Normal = 1
    }
}
