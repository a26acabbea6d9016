namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Whether the terminal's data is in step with the in-store service.
    /// </summary>
    public enum SynchronizationStatus
    {
        Unknown,
        Unsynchronized,
        Synchronized,
        SynchronizationFailure,
    }
}
