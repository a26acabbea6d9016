namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Which change of state a client connection is in the middle of, if any.
    /// </summary>
    public enum TransitionState
    {
        None,
        Connecting,
        Disconnecting
    }
}
