using System;
using Pos.Windows.Interfaces;
using Pos.Common.Mvvm.Dispatcher;
using System.Linq;
using Pos.Windows.Service;
using Syrator.Services;

namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Controls the connectivity status visibility on the screen
    /// </summary>
    public class ConnectivityStatusController : IConnectivityStatusController, IDisposable
    {
        private IInStoreStatusService _statusService;

        /// <summary>
        /// Triggered when the connectivity status is changed
        /// </summary>
        public event EventHandler ConnectivityStatusChanged;

        private string _connectivityStatusText;

        /// <summary>
        /// Connectivity Status Message
        /// </summary>
        public string ConnectivityStatus
        {
            get
            {
                return _connectivityStatusText;
            }
            set
            {
                // The event fires only when the text actually changes, so listeners are not woken
                // by repeated identical status text.
                if (_connectivityStatusText != value)
                {
                    _connectivityStatusText = value;

                    // Raised through the dispatcher so WPF listeners can touch the UI from status
                    // updates that come from background threads.
                    DispatcherService.Invoke(() =>
                    {
                        ConnectivityStatusChanged?.Invoke(this, EventArgs.Empty);
                    });
                }
            }
        }

        /// <summary>
        /// Indicates whether we have an issue with connectivity
        /// </summary>
        public bool HasIssue
        {
            // Reads the service live instead of the cached text, so it can differ from
            // ConnectivityStatus for a moment.
            get { return !_statusService.IsClientStatusConnected; }
        }

        /// <summary>
        /// Creates an instance of the connectivity status controller
        /// </summary>
        /// <param name="statusService">The status service.</param>
        public ConnectivityStatusController(IInStoreStatusService statusService)
        {
            _statusService = statusService;

            // Subscribed before the first read so a change happening during construction is not
            // lost.
            _statusService.TerminalStatusChanged += StatusService_OnTerminalStatusChanged;

            // Initialize our status to the legacy status and perform subscriptions
            this.ConnectivityStatus = _statusService.TerminalStatusText;
        }

        #region IDisposable Implementation

        /// <summary>
        /// Performs un-managed resource cleanup on instance destruction
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether the call is from a manual dispose, or from a finalizer
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of the managed objects
                if (_statusService != null)
                {
                    // This controller disposes the status service it was given, so no one else
                    // should dispose it too.
                    _statusService.Dispose();
                    _statusService = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Performs the final un-managed resource cleanup
        /// </summary>
        public void Dispose()
        {
            // Repeat calls do nothing, so the service is disposed only once.
            if (_isDisposed) return;
            Dispose(true);
            GC.SuppressFinalize(this);
            _isDisposed = true;
        }

        /// <summary>
        /// Tracks when we are disposed
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Responds when the terminal status text is changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void StatusService_OnTerminalStatusChanged(object sender, EventArgs eventArgs)
        {
            this.ConnectivityStatus = _statusService.TerminalStatusText;
        }
    }
}
