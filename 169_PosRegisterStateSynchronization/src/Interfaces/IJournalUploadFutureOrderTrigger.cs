/*
 * Upload trigger variant that adds a call to monitor future-order events.
 */
namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IJournalUploadFutureOrderTrigger : IJournalUploadTrigger
    {
        void MonitorFutureOrderEvents();
    }
}
