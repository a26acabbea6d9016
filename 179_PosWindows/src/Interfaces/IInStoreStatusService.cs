/*
 * Exposes display text for terminal, connection and synchronization status, a connected flag and a
 * change event, plus handlers for synchronization task failure and restoration.
 */
using Pos.Windows.Enums;
using System;

namespace Pos.Windows.Interfaces
{
    public interface IInStoreStatusService : IDisposable
    {
        string CondensedTerminalStatusText { get; }
        string ConnectionStatusText { get; }
        bool IsClientStatusConnected { get; }
        string SynchronizationStatusText { get; }
        string TerminalStatusText { get; }

        event EventHandler TerminalStatusChanged;

        /// <summary>
        /// Takes the same task name, reason and details that a synchronization task failure is
        /// published with.
        /// </summary>
        void HandleClientSynchronizationTaskFailed(string eTaskName, ClientSynchronizationTaskFailureReasons failureReasonValue, string eDetails);

        void HandleClientSynchronizationTaskRestored(string eTaskName, ClientSynchronizationTaskFailureReasons failureReasonValue, string eDetails);
    }
}
