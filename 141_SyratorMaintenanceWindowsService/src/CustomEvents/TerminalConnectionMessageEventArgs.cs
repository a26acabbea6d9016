/*
 * Wraps a received TerminalConnectionMessage for event handlers. A new CorrelationId is drawn for
 * every args object, so the id marks this delivery rather than the message.
 */
using System;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Carries a TerminalConnectionMessage received from the terminal.
    /// </summary>
    public class TerminalConnectionMessageEventArgs : EventArgs
    {
        public TerminalConnectionMessage Message { get; }

        public Guid CorrelationId { get; } = Guid.NewGuid();

        public TerminalConnectionMessageEventArgs(TerminalConnectionMessage message)
        {
            Message = message;
        }
    }
}
