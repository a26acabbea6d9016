/*
 * Adds timer start and stop to a journal upload trigger, and exposes IsRunning.
 */
namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers
{
    public interface IJournalUploadTimerTrigger : IJournalUploadTrigger
    {
        bool IsRunning { get; }
        void StartTimer();
        void StopTimer();
    }
}
