/*
 * Two data holders: one ties a patch id to a file's source, destination and relative paths; the
 * other records a reverted patch, whether reversion is immediate and whether it was processed.
 */
using Pos.InStore.Maintenance.WindowsService.CustomEvents;

namespace Pos.InStore.Maintenance.WindowsService.Models
{
    public class PatchFiles
    {
        public long PatchId;
        public string RelativePath;
        public string SourceFilePath;
        public string DestinationFilePath;

        public PatchFiles(long patchId, string sourceFilePath, string destinationFilePath, string patchPath)
        {
            PatchId = patchId;
            SourceFilePath = sourceFilePath;
            DestinationFilePath = destinationFilePath;
            // The patchPath argument is stored as RelativePath.
            RelativePath = patchPath;
        }
    }

    internal class PatchReverted
    {
        /// <summary>
        /// The only member that can change after construction; the other two are get-only.
        /// </summary>
        public bool HasBeenProcessed;
        public long PatchId { get; }
        public bool IsReversionImmediate { get; }

        public PatchReverted(long patchId, bool isReversionImmediate, bool hasBeenProcessed)
        {
            PatchId = patchId;
            HasBeenProcessed = hasBeenProcessed;
            IsReversionImmediate = isReversionImmediate;
        }
    }
}
