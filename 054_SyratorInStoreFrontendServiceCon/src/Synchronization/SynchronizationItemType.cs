namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
    /// <summary>
    /// Represents the individual types of items being sent to clients.
    /// </summary>
    public enum SynchronizationItemType
    {
        /// <summary>
        /// Specifies to add a fingerprint.
        /// </summary>
        FingerprintAdd,

        /// <summary>
        /// Specifies to delete a fingerprint.
        /// </summary>
        FingerprintDelete,

        /// <summary>
        /// Specifies to send a notification that fingerprints are available.
        /// </summary>
        FingerprintNotify,

        /// <summary>
        /// Specifies a client is requesting a full synchronization of fingerprints.
        /// </summary>
        FingerprintRequest,

        /// <summary>
        /// Specifies to update a fingerprint.
        /// </summary>
        FingerprintUpdate,

        /// <summary>
        /// Specifies to add a future date order.
        /// </summary>
        FutureDateOrderAdd,

        /// <summary>
        /// Specifies to delete a future date order.
        /// </summary>
        FutureDateOrderDelete,

        /// <summary>
        /// Specifies to send a notification that future date orders are available.
        /// </summary>
        FutureDateOrderNotify,

        /// <summary>
        /// Specifies to update the future date order.
        /// </summary>
        FutureDateOrderUpdate,

        /// <summary>
        /// Specifies to add a labor schedule.
        /// </summary>
        LaborScheduleAdd,

        /// <summary>
        /// Specifies to delete a labor schedule.
        /// </summary>
        LaborScheduleDelete,

        /// <summary>
        /// Specifies to send a notification that labor schedules are available.
        /// </summary>
        LaborScheduleNotify,

        /// <summary>
        /// Specifies to update a labor schedule.
        /// </summary>
        LaborScheduleUpdate,

        /// <summary>
        /// Specifies to add a shift.
        /// </summary>
        ShiftAdd,

        /// <summary>
        /// Specifies to delete a shift.
        /// </summary>
        ShiftDelete,

        /// <summary>
        /// Specifies to send a notification that shifts are available.
        /// </summary>
        ShiftNotify,

        /// <summary>
        /// Specifies to update a shift.
        /// </summary>
        ShiftUpdate,

        /// <summary>
        /// The notification and request kinds that the terminal client names.
        /// </summary>
        Notify,
        FutureDateOrderRequest,
        LaborScheduleRequest,
        ShiftRequest
    }
}
