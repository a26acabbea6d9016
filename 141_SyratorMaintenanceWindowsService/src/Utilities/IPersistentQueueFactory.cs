/*
 * Creates DiskQueue persistent queues stored at StoragePath.
 */
using DiskQueue;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    public interface IPersistentQueueFactory
    {
        string StoragePath { get; }

        IPersistentQueue Create();
    }
}
