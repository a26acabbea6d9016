namespace Pos.Windows.Utilities
{
    /// <summary>
    /// The kind of the last message the interprocess communicator logged, so a run of equal
    /// outcomes is logged once.
    /// </summary>
    public enum LastLogMessageType
    {
        None,
        SuccessMessage,
        ErrorMessage,
    }
}
