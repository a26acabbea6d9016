/*
 * Wraps a received PatchInstallMessage for event handlers. Each wrapper gets a fresh CorrelationId
 * when it is constructed, so two args built for the same message carry different ids.
 */
using System;
using Pos.InterprocessCommunication.Messages;

namespace Syrator.Maintenance.WindowsService.CustomEvents
{
    /// <summary>
    /// Carries a PatchInstallMessage received from the terminal.
    /// </summary>
    public class PatchInstallMessageEventArgs : EventArgs
    {
        public PatchInstallMessage Message { get; }

        public Guid CorrelationId { get; } = Guid.NewGuid();

        public PatchInstallMessageEventArgs(PatchInstallMessage message)
        {
            Message = message;
        }
    }
}
