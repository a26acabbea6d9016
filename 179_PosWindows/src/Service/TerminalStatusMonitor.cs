using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Tells the maintenance service on this machine, over IPC, how this terminal stands: its
    /// status when it connects, disconnects or closes, sent again at StatusInterval until it is
    /// disposed (the maintenance service takes each as the terminal's heartbeat), and its
    /// connection role (master or not, with the master's address).
    /// </summary>
    public class TerminalStatusMonitor : ITerminalStatusMonitor
    {
        /// <summary>
        /// Well inside the 20 s after which the maintenance service counts a heartbeat as stale.
        /// </summary>
        public static readonly TimeSpan StatusInterval = TimeSpan.FromSeconds(5);

        private readonly IPosWindowsClient _client;
        private readonly IInterprocessService _interprocessService;
        private readonly ILogger<TerminalStatusMonitor> _logger;
        private readonly TerminalStatusMessageGenerator _messageGenerator;
        private readonly IPosClientSettingsProvider _settingsProvider;
        private bool _disposed;
        private bool _fullyOperational;
        private readonly Timer _timer;

        public TerminalStatusMonitor(ILogger<TerminalStatusMonitor> logger, IPosWindowsClient client, IInterprocessService interprocessService,
            IPosClientSettingsProvider settingsProvider, TerminalStatusMessageGenerator messageGenerator)
        {
            _logger = logger;
            _client = client;
            _interprocessService = interprocessService;
            _settingsProvider = settingsProvider;
            _messageGenerator = messageGenerator;
            _timer = new Timer(state => SendCurrentStatus());
        }

        public void HandleConnected() => SendStatus(true);

        public void HandleDisconnect() => SendStatus(false);

        public void MainView_OnClosed(object sender, EventArgs e)
        {
            HandleDisconnect();
            Dispose();
        }

        public void SendTerminalConnectionStatus(bool isMaster, string masterTerminalAddress)
        {
            Send(new TerminalConnectionMessage
            {
                IsMaster = isMaster,
                Address = masterTerminalAddress,
                TerminalProcessName = Process.GetCurrentProcess().ProcessName,
                Version = GetType().Assembly.GetName().Version.ToString()
            });
        }

        public void Dispose()
        {
            _disposed = true;
            _timer.Dispose();
        }

        private void SendStatus(bool fullyOperational)
        {
            _fullyOperational = fullyOperational;
            Send(_messageGenerator.Generate(fullyOperational));
            if (!_disposed)
            {
                _timer.Change(StatusInterval, StatusInterval);
            }
        }

        /// <summary>
        /// The timer's send: a status that can't be read is logged, as an exception on the timer's
        /// thread would end the program.
        /// </summary>
        private void SendCurrentStatus()
        {
            try
            {
                Send(_messageGenerator.Generate(_fullyOperational));
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, $"Unable to generate {nameof(TerminalStatusMessage)}");
            }
        }

        private void Send(InterprocessMessage message)
        {
            if (_disposed)
            {
                return;
            }

            try
            {
                _interprocessService.SendMessage(message, ServiceType.InStoreWindowsService);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, $"Unable to send {message.GetType().Name}");
            }
        }
    }
}
