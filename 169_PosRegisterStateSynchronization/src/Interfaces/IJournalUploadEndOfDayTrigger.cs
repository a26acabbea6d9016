namespace Pos.Register.StateSynchronization.Interfaces
{
    /// <summary>
    /// The upload trigger run at end of day, after queued jobs stop being consumed.
    /// </summary>
    public interface IJournalUploadEndOfDayTrigger : IJournalUploadTrigger
    {
    }
}
