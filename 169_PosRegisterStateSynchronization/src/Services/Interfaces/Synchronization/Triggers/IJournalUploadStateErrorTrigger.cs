/*
 * Adds a ProcessStateError call to a journal upload trigger.
 */
namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers
{
    public interface IJournalUploadStateErrorTrigger : IJournalUploadTrigger
    {
        void ProcessStateError();
    }
}
