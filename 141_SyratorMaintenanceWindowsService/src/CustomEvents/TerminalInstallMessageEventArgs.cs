/*
 * Wraps a received TerminalInstallMessage for event handlers. A new CorrelationId is drawn for
 * every args object, so the id marks this delivery rather than the message.
 */
using System;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Carries a TerminalInstallMessage received from the terminal.
    /// </summary>
    public class TerminalInstallMessageEventArgs : EventArgs
    {
        public TerminalInstallMessage Message { get; }

        public Guid CorrelationId { get; } = Guid.NewGuid();

        public TerminalInstallMessageEventArgs(TerminalInstallMessage message)
        {
            Message = message;
        }
    }
}
