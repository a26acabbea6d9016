/*
 * Adds starting and pausing of future-order event monitoring to a journal upload trigger.
 */
namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers
{
    public interface IJournalUploadFutureOrderTrigger : IJournalUploadTrigger
    {
        void MonitorFutureOrderEvents();
        void PauseMonitoring();
    }
}
