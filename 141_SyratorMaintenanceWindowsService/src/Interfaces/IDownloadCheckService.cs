/*
 * Start and stop contract for a disposable download-check service.
 */
using System;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IDownloadCheckService : IDisposable
    {
        void Start();
        void Stop();
    }
}
