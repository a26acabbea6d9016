namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Why the service host refused the terminal's session (ConnectionFailedEventArgs.Reason).
    /// </summary>
    public enum ConnectionFailureReason
    {
        DuplicateClient,
        InactiveTerminal,
        InvalidTerminal,
        InvalidToken,
        LocationDisabled,
        LocationNotFound,
        NoSettings,
        TerminalTypeMismatch
    }
}
