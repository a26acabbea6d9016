/*
 * Wraps a received TimeSynchronizationMessage for event handlers. Each construction draws a new
 * CorrelationId, so building the args twice for one message yields two different ids.
 */
using System;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Carries a TimeSynchronizationMessage received from the terminal.
    /// </summary>
    public class TimeSynchronizationMessageEventArgs : EventArgs
    {
        public TimeSynchronizationMessage Message { get; }

        public Guid CorrelationId { get; } = Guid.NewGuid();

        public TimeSynchronizationMessageEventArgs(TimeSynchronizationMessage message)
        {
            Message = message;
        }
    }
}
