using Newtonsoft.Json;
using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum of the kind of Terminals the patch might apply to
    /// </summary>
    [Serializable]
    public enum PatchTerminalType
    {
        Register = 0,
        Kitchen = 1,
        /// <summary>
        /// Register and Kitchen here are 0 and 1, not the TerminalType values 1 and 2.
        /// </summary>
        RegisterAndKitchen = 2
    }
}
