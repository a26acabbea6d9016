/*
 * Start and stop contract for the disposable log-shipping service.
 */
using System;

namespace Syrator.Maintenance.WindowsService.Services
{
    public interface ILogShippingService : IDisposable
    {
        void Start();
        void Stop();
    }
}
