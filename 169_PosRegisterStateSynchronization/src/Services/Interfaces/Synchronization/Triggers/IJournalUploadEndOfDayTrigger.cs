namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers
{
    /// <summary>
    /// The upload trigger run at end of day, after queued jobs stop being consumed.
    /// </summary>
    public interface IJournalUploadEndOfDayTrigger : IJournalUploadTrigger
    {
    }
}
