/*
 * Wraps a single health-check result code.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class HealthCheckStatus
    {
        public HealthCheckResultCode ResultCode { get; set; }
    }
}
