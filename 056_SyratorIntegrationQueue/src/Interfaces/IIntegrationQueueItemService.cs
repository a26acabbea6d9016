/*
 * Defines enqueue-only access; AddItem reports whether the item was stored.
 */
using System.Collections.Generic;

namespace Syrator.Integration.Queue.Interfaces
{
    public interface IIntegrationQueueItemService
    {
        bool AddItem(QueueItem item);
    }
}
