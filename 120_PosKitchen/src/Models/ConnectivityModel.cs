/*
 * Turns the client's connection events into a status message and two events for listeners. The
 * Connection_* methods have event-handler signatures. A successful connection clears the message
 * and raises ConnectionChanged and then Connected, while a failure or a disconnect shows the
 * waiting message and raises only ConnectionChanged.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Models;
using Pos.Windows.Connectivity;
using Pos.Windows.Enums;
using Pos.Windows.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// The kitchen terminal's connection, as the client reports it: the status shown while it waits
    /// for the server, and Connected once it has connected.
    /// </summary>
    public class ConnectivityModel : ComputedBindableBase, IConnectivityModel, IBaseConnectivityModel
    {
        private readonly ILogger<IConnectivityModel> _logger;
        /// <summary>
        /// This message is shown until Connect or a connection event replaces it.
        /// </summary>
        private string _statusMessage = Resources.Messages.Starting;

        public ConnectivityModel(ILogger<IConnectivityModel> logger)
        {
            _logger = logger;
        }

        public event EventHandler Connected;

        public event EventHandler<EventArgs> ConnectionChanged;

        public string StatusMessage { get => _statusMessage; set => SetProperty(ref _statusMessage, value); }

        /// <summary>
        /// Connect only changes the message and opens no connection itself.
        /// </summary>
        public void Connect()
        {
            StatusMessage = Resources.Messages.WaitingForConnection;
        }

        public void Connection_Connected(object sender, EventArgs e)
        {
            StatusMessage = string.Empty;
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
            // Connected fires after the message is cleared and after ConnectionChanged, so its
            // handlers see an empty status.
            HandleConnected();
        }

        public void Connection_ConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {
            _logger.LogWarning($"Kitchen-Connectivity: Connection failed ({e.Reason}).");
            StatusMessage = Resources.Messages.WaitingForConnection;
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Connection_Disconnected(object sender, EventArgs e)
        {
            StatusMessage = Resources.Messages.WaitingForConnection;
            ConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A sync failure sets the message to "taskName: reason" but raises no event, so
        /// ConnectionChanged listeners are not told about it.
        /// </summary>
        public void HandleClientSynchronizationTaskFailed(string taskName, ClientSynchronizationTaskFailureReasons failureReason, string details)
        {
            _logger.LogError($"Kitchen-Connectivity: {taskName} failed ({failureReason}): {details}");
            StatusMessage = $"{taskName}: {failureReason}";
        }

        /// <summary>
        /// This is public, so a caller can raise Connected without the status change or
        /// ConnectionChanged.
        /// </summary>
        public void HandleConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }
    }
}
