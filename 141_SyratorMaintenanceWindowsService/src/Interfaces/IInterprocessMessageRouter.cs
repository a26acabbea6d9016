/*
 * Turns incoming interprocess messages into typed events for download cancellation, terminal
 * connection, terminal install, patch install, terminal status and time synchronization. Handlers
 * must be attached before StartMessageRouting, because an event raised earlier reaches no one.
 */
using Syrator.Maintenance.WindowsService.CustomEvents;
using System;

namespace Syrator.Maintenance.WindowsService.Interfaces
{
    public interface IInterprocessMessageRouter : IDisposable
    {
        event EventHandler<EventArgs> CancelDownloadMessageReceived;
        event EventHandler<TerminalConnectionMessageEventArgs> TerminalConnectionMessageReceived;
        event EventHandler<TerminalInstallMessageEventArgs> TerminalInstallMessageReceived;
        event EventHandler<PatchInstallMessageEventArgs> PatchInstallMessageReceived;
        event EventHandler<TerminalStatusMessageEventArgs> TerminalStatusMessageReceived;
        event EventHandler<TimeSynchronizationMessageEventArgs> TimeSynchronizationMessageReceived;
        void StartMessageRouting();
        void StopMessageRouting();
    }
}
