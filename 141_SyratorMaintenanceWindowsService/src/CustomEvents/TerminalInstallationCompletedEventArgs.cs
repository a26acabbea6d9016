using System;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Raised when the terminal installer has exited.
    /// </summary>
    public class TerminalInstallationCompletedEventArgs : EventArgs
    {
        public Guid CorrelationId { get; set; }

        public string TerminalDescription { get; set; }

        public string TerminalVersion { get; set; }
    }
}
