/*
 * Start and stop contract for the disposable installation service.
 */
using System;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    internal interface IInstallationService : IDisposable
    {
        void StartInstallationService();
        void StopInstallationService();
    }
}
