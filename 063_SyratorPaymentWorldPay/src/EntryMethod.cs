namespace Syrator.Payment.WorldPay
{
    /// <summary>
    /// Sent as a single digit in the entry method field.
    /// </summary>
    public enum EntryMethod
    {
        /// <summary>
        ///     Manual entry. Meaning customer information is manually input.
        /// </summary>
        Manual = 0,

        /// <summary>
        ///     Track 1 data.
        /// </summary>
        SwipeTrack1 = 1,

        /// <summary>
        ///     Track 2 data.
        /// </summary>
        SwipeTrack2 = 2,

        /// <summary>
        ///     Radio Frequency ID (RFID) device.
        /// </summary>
        RadioFrequencyId = 3,
    }
}
