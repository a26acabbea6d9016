/*
 * Defines the queue store's operations: enqueue, fetch due items, and record a delivery's outcome
 * by row id.
 */
using System.Collections.Generic;

namespace Syrator.Integration.Queue.Interfaces
{
    public interface IIntegrationQueueDbService
    {
        bool SetItemAsFailed(int id);
        bool SetItemAsProcessed(int id);
        List<QueueItem> GetItemsToProcess();

        bool AddItem(QueueItem item);
    }
}
