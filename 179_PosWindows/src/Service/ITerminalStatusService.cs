using System;
using Pos.Clients;
using Pos.State.Terminal;
using Pos.Windows.EventArguments;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the interface for the terminal status service.
    /// </summary>
    public interface ITerminalStatusService : IDisposable
    {
        /// <summary>
        /// Gets the current status.
        /// </summary>
        ClientStatus CurrentStatus { get; }

        /// <summary>
        /// Occurs when terminal status changes.
        /// </summary>
        event EventHandler<TerminalStatusEventArgs> TerminalStatusChanged;

        /// <summary>
        /// Occurs when terminal information changes.
        /// </summary>
        event EventHandler<TerminalInformationEventArgs> TerminalInformationChanged;

        /// <summary>
        /// Gets details about the terminal status.
        /// </summary>
        /// <returns>Status details.</returns>
        TerminalStatusInfos GetStatusDetails();

        /// <summary>
        /// Handles the disconnect event.
        /// </summary>
        void HandleDisconnect();
        /// <summary>
        /// Handles the synchronization failure event.
        /// </summary>
        /// <returns></returns>
        bool HandleSynchronizationFailure();

        /// <summary>
        /// Handles the synchronization success event.
        /// </summary>
        /// <returns></returns>
        bool HandleSynchronizationSuccess();

        /// <summary>
        /// Sets the connected to server.
        /// </summary>
        /// <returns></returns>
        bool SetConnectedToServer();

        /// <summary>
        /// Sets the connected to virtual.
        /// </summary>
        /// <returns></returns>
        bool SetConnectedToVirtual(bool isSelfSufficient = false);
    }
}
