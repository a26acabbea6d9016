/*
 * Timed, disposable heartbeat; IsOnline reports connectivity.
 */
using System;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Services
{
    public interface IHeartbeatService : ITimedService, IDisposable
    {
        bool IsOnline { get; }
    }
}
