/*
 * Defines starting and stopping the background delivery of queued items.
 */
namespace Syrator.Integration.Queue.Interfaces
{
    public interface IIntegrationQueueService
    {
        void StartProcessing();
        void StopProcessing();
    }
}
