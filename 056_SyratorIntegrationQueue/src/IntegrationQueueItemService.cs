/*
 * Provides an enqueue-only entry point: AddItem forwards to its own IntegrationQueueDbService,
 * whose construction creates the Queue table if needed.
 */
using Syrator.Integration.Queue.Interfaces;

namespace Syrator.Integration.Queue
{
    public class IntegrationQueueItemService : IIntegrationQueueItemService
    {
        private readonly IntegrationQueueDbService _dbService;

        public IntegrationQueueItemService()
        {
            _dbService = new IntegrationQueueDbService();
        }

        public bool AddItem(QueueItem item)
        {
            return _dbService.AddItem(item);
        }
    }
}
