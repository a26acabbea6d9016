/*
 * Wraps a typed payload with the URL and system it is sent to.
 */
namespace Syrator.UpgradeService.Common.Models
{
    public class MaintenanceServiceCommand<T>
    {
        public T Payload { get; set; }
        public string Url { get; set; }
        public string SystemId { get; set; }
    }
}
