namespace Pos.Windows.Enums
{
    /// <summary>
    /// Defines the reasons client synchronization tasks can fail.
    /// </summary>

    public enum ClientSynchronizationTaskFailureReasons
    {
        /// <summary>
        /// Represents failure due to a state connection establishment failure (either direct to Server or via a
        /// Master)
        /// </summary>
        ConnectionFailure,
        /// <summary>
        /// Represents a failure of  the client to process a state event returned from the state connection
        /// provider (either a Server connection provider or a Master connection provider)
        /// </summary>
        EventProcessingFailure,
        /// <summary>
        /// Represents trying to process an event that was obtained out of order from the state connection
        /// provider (either a Server connection provider or a Master connection provider)
        /// </summary>
        EventUnprocessed,
        /// <summary>
        /// Represents an indication that the local state business date is after the server business date
        /// </summary>
        FutureBusinessDate,
        /// <summary>
        /// Represents failure to retrieve topology and current changeset information from the
        /// state connection provider (either a Server connection provider or a Master connection provider).
        /// </summary>
        LocalJournalLoad,
        /// <summary>
        /// Represents trying to start a non-Server-connected terminal without having previously obtained
        /// any AMS settings (e.g., the terminal has been stopped and then started while disconnected from the server)
        /// </summary>
        NoLocalSettings,
        /// <summary>
        /// Represents an indication that the local state business date is before the server business date
        /// </summary>
        PastBusinessDate,
        /// <summary>
        /// Represents failure to retrieve topology and current changeset information from the
        /// state connection provider (either a Server connection provider or a Master connection provider).
        /// </summary>
        RemoteStateLoad,
        /// <summary>
        /// Represents an indication that the server synchronization repsonse could not be processed
        /// due to server resource overloading
        /// </summary>
        ServerOverloaded,
        /// <summary>
        /// Represents failure of Pos.State.Synchronization.SendSynchronizeRequest (bad format, unknown source, etc.);
        /// on a server-connected terminal, this means either a connection failure or denial by the server of the synchronization
        /// request; on a non-server connected terminal, this means the state connection provider (a Master to which this
        /// terminal is attempting to connect) is not currently operating (e.g., a Virtual has been started) or doesn't
        /// exist (e.g., the Master is itself stopped
        /// </summary>
        ServerSynchronization,
        /// <summary>
        /// Represents an indication that the settings file has changed since it was last read (e.g.,
        /// the terminal has been stopped, the settings file updated, and the terminal restarted
        /// </summary>
        SettingsChanged,
        /// <summary>
        /// Represents running from a location of various types that do not allow writing like the
        /// C&amp;C Products Folder under Windows XP or the CD ROM Drive
        /// </summary>
        SettingsLocationMismatch,
        /// <summary>
        /// Represents the disk space used by the state directory exceeds the allowed limit
        /// </summary>
        StateReset,
        /// <summary>
        /// This is the catch all uninterpretable failure indicator
        /// </summary>
        UnknownError,
        /// <summary>
        /// The register failed to replay the journal entries it took from the in-store frontend service (169)
        /// </summary>
        UnableToProcessLocalEvents,
        /// <summary>
        /// The journal entries taken from the in-store frontend service are of another version (169)
        /// </summary>
        ClientInStoreVersionMismatch
    }
}
