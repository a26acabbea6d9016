namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
    /// <summary>
    /// Represents the type of item to synchronize.
    /// </summary>
    public enum SynchronizationType
    {
        /// <summary> Synchronization of Future Date Orders. </summary>
        FutureDateOrder = 1,

        /// <summary> Synchronization of Fingerprints. </summary>
        Fingerprint,

        /// <summary> Synchronization of RBM Labor Schedules. </summary>
        LaborSchedule,

        /// <summary> Synchronization of RBM Shifts. </summary>
        Shift,
    }
}
