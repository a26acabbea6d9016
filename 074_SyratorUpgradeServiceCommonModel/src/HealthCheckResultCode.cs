using Newtonsoft.Json;
using System;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Enum that represents the health status result codes
    /// </summary>
    public enum HealthCheckResultCode
    {
        /// <summary>
        /// Zero is the default, so an unset result reads as Ok.
        /// </summary>
        Ok = 0,
        SystemIdNotFound = 1,
        ErrorUpdatingPostgres = 2
    }
}
