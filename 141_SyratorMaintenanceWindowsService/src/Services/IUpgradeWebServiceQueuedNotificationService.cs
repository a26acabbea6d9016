/*
 * Timed, disposable service that queues notifications for sending; each notification holds a URL,
 * a payload and a system id, tagged with a correlation id.
 */
using System;
using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Services
{
    public interface IUpgradeWebServiceQueuedNotificationService : ITimedService, IDisposable
    {
        Task EnqueueNotificationAsync(Guid correlationId, string url, object payload, string systemId);
    }
}
