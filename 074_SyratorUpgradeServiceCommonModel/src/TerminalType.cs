using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum of Terminal Types
    /// </summary>
    [Serializable]
    public enum TerminalType
    {
        /// <summary>
        /// Register is 1 here but 0 in PatchTerminalType; map by name, not number.
        /// </summary>
        Unknown = 0,
        Register = 1,
        Kitchen = 2
    }
}
