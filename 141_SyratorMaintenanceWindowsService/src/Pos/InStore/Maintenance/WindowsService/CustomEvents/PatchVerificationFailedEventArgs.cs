/*
 * Details of a failed patch verification; each instance gets its own correlation id.
 */
using System;

namespace Pos.InStore.Maintenance.WindowsService.CustomEvents
{
    public class PatchVerificationFailedEventArgs
    {
        public long PatchId { get; set; }
        public Guid CorrelationId { get; set; }
        public string Message { get; set; }

        public PatchVerificationFailedEventArgs(long patchId, string message = null)
        {
            // New Guid per construction, so repeated failures for one patch get distinct ids.
            CorrelationId = Guid.NewGuid();
            PatchId = patchId;
            Message = message;
        }
    }
}
