namespace Pos.Synchronization
{
    /// <summary>
    /// Represents the possible types of synchronization.
    /// </summary>
    public enum SynchronizationType
    {
        /// <summary>
        /// Future dated order sync.
        /// </summary>
        FutureDateOrder = 1,

        /// <summary>
        /// Fingerprint sync.
        /// </summary>
        Fingerprint = 2,

        /// <summary>
        /// Labor schedule sync.
        /// </summary>
        LaborSchedule = 3,

        /// <summary>
        /// Shift sync.
        /// </summary>
        Shift = 4,
    }
}
