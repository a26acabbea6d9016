/*
 * Wraps a received TerminalStatusMessage for event handlers. A new CorrelationId is drawn for
 * every args object, so the id marks this delivery rather than the message.
 */
using System;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Carries a TerminalStatusMessage received from the terminal.
    /// </summary>
    public class TerminalStatusMessageEventArgs : EventArgs
    {
        public TerminalStatusMessage Message { get; }

        public Guid CorrelationId { get; } = Guid.NewGuid();

        public TerminalStatusMessageEventArgs(TerminalStatusMessage message)
        {
            Message = message;
        }
    }
}
