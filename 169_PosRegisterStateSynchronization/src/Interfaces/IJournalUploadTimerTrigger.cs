/*
 * Upload trigger variant that adds calls to start and stop a timer.
 */
namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IJournalUploadTimerTrigger : IJournalUploadTrigger
    {
        void StartTimer();
        void StopTimer();
    }
}
