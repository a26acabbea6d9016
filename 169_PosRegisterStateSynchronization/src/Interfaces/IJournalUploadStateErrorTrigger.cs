/*
 * Upload trigger variant that adds one call to process a state error.
 */
namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IJournalUploadStateErrorTrigger : IJournalUploadTrigger
    {
        void ProcessStateError();
    }
}
