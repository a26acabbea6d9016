namespace Pos.Windows.Enums
{
    /// <summary>
    /// Defines the statuses during end of day processing.
    /// </summary>
    public enum EndOfDayStatus
    {
        /// <summary>
        /// No end of day processing is in progress. This is the initial state and may
        /// be entered after Completing.
        /// </summary>
        Idle,

        /// <summary>
        /// End of day is preparing to run.
        /// </summary>
        Starting,

        /// <summary>
        /// End of day is running.
        /// </summary>
        Running,

        /// <summary>
        /// End of day completed but the master process hasn't shut down.
        /// </summary>
        Completing,

        /// <summary>
        /// Master has been told to restart, and is waiting for clients to shut down.
        /// </summary>
        WaitingForDisconnect,


        /// <summary>
        /// Master will restart immediately after WaitingForDisconnect.
        /// </summary>
        Restarting,

        /// <summary>
        /// Names the ordering and register services use: no end of day in progress (Idle), and
        /// end of day running (Running).
        /// </summary>
        NotStarted = Idle,
        Inactive = Idle,
        InEndOfDay = Running
    }
}
