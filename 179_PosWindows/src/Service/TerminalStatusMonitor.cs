using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Pos.InterprocessCommunication.Messages;
using Pos.InterprocessCommunication.Services;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Tells the maintenance service on this machine, over IPC, how this terminal stands: its
    /// status when it connects, disconnects or closes, and its connection role (master or not,
    /// with the master's address).
    /// </summary>
    public class TerminalStatusMonitor : ITerminalStatusMonitor
    {
        private readonly IPosWindowsClient _client;
        private readonly IInterprocessService _interprocessService;
        private readonly ILogger<TerminalStatusMonitor> _logger;
        private readonly TerminalStatusMessageGenerator _messageGenerator;
        private readonly IPosClientSettingsProvider _settingsProvider;
        private bool _disposed;

        public TerminalStatusMonitor(ILogger<TerminalStatusMonitor> logger, IPosWindowsClient client, IInterprocessService interprocessService,
            IPosClientSettingsProvider settingsProvider, TerminalStatusMessageGenerator messageGenerator)
        {
            _logger = logger;
            _client = client;
            _interprocessService = interprocessService;
            _settingsProvider = settingsProvider;
            _messageGenerator = messageGenerator;
        }

        public void HandleConnected() => Send(_messageGenerator.Generate(true));

        public void HandleDisconnect() => Send(_messageGenerator.Generate(false));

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
