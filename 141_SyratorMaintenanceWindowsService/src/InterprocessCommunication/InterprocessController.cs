/*
 * Owns the inter-process service host: it opens and closes the host, logs unknown messages and
 * tries to recover after a fault. The host's Faulted, Closed, Opened and UnknownMessageReceived
 * events are wired in the constructor and unwired in Dispose. Recovery runs through the _faulted
 * flag, which the handlers share. Faulted sets the flag and aborts the host, the Closed event that
 * follows sees the flag and reopens the host, and Opened and Closed recompute the flag from the
 * host's state. Dispose sets the host field to null, so the controller has no host to open, close
 * or query afterwards.
 */
using System;
using System.ServiceModel;
using Syrator.Maintenance.WindowsService.Interfaces;
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication.Services;

namespace Syrator.Maintenance.WindowsService.InterprocessCommunication
{
    internal class InterprocessController : IInterprocessController, IDisposable
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Set by the Faulted handler and read by the Closed handler to decide whether to reopen
        /// the host.
        /// </summary>
        private bool _faulted;
        private InterprocessServiceHost<InterprocessTransmitterAndReceiver> _interprocessServiceHost;

        public CommunicationState CommunicationState => _interprocessServiceHost.State;

        #region Public methods

        public InterprocessController(ILoggerWrapper<InterprocessController> logger, InterprocessServiceHost<InterprocessTransmitterAndReceiver> interprocessServiceHost)
        {
            _logger = logger;
            _interprocessServiceHost = interprocessServiceHost;

            _interprocessServiceHost.UnknownMessageReceived += InterprocessCommunicator_OnUnknownMessageReceived;
            _interprocessServiceHost.Faulted += InterprocessServiceHost_OnFaulted;
            _interprocessServiceHost.Closed += InterprocessServiceHost_OnClosed;
            _interprocessServiceHost.Opened += InterprocessServiceHost_OnOpened;
        }

        public void CloseCommunication()
        {
            try
            {
                // Waits at most five seconds for the host to close. Any exception is logged rather
                // than thrown, so the caller carries on.
                _interprocessServiceHost.Close(TimeSpan.FromSeconds(5));
            }
            catch ( Exception ex )
            {
                _logger.LogError(ex, "Error closing inter-process communication.");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if ( !disposing )
            {
                return;
            }

            if ( _interprocessServiceHost != null )
            {
                _interprocessServiceHost.UnknownMessageReceived -= InterprocessCommunicator_OnUnknownMessageReceived;
                _interprocessServiceHost.Faulted -= InterprocessServiceHost_OnFaulted;
                _interprocessServiceHost.Opened -= InterprocessServiceHost_OnOpened;
                _interprocessServiceHost.Closed -= InterprocessServiceHost_OnClosed;
                _interprocessServiceHost = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            _logger.LogInformation($"InterprocessController has been disposed.");
        }

        #endregion

        #region Private methods

        private void InterprocessCommunicator_OnUnknownMessageReceived(object sender, UnknownMessageReceivedEventArgs unknownMessageReceivedEventArgs)
        {
            // Empty messages are dropped without logging, and only non-empty ones are logged as a
            // warning.
            if (unknownMessageReceivedEventArgs.Message.IsEmpty)
            {
                return;
            }

            var message = $"Unknown message was received : {unknownMessageReceivedEventArgs.Message}";
            _logger.LogWarning(message);
        }

        private void InterprocessServiceHost_OnClosed(object sender, EventArgs eventArgs)
        {
            // This branch is reached after the Abort in the Faulted handler, because aborting a
            // WCF communication object moves it to Closed and raises Closed. The flag separates
            // this case from a normal close.
            if (_faulted)
            {
                _interprocessServiceHost.Open();
            }

            // The flag is recomputed from the host's state after any reopen attempt, so it stays
            // set only if the host is still faulted.
            _faulted = _interprocessServiceHost.State == CommunicationState.Faulted;

            _logger.LogInformation("Interprocess Communication is Closed");
        }

        private void InterprocessServiceHost_OnFaulted(object sender, EventArgs eventArgs)
        {
            _faulted = true;
            _interprocessServiceHost.Abort();

            _logger.LogError("Interprocess Communication has Faulted, attempting to reset controller");
        }

        private void InterprocessServiceHost_OnOpened(object sender, EventArgs eventArgs)
        {
            _faulted = _interprocessServiceHost.State == CommunicationState.Faulted;

            _logger.LogInformation("Interprocess Communication is Open");
        }

        public void OpenCommunication()
        {
            _interprocessServiceHost.Open();
        }

        #endregion
    }
}
