namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// Contains possible Elavon workflow states.
    /// Based off of returned UserData messages.
    /// </summary>
    public enum ElavonProcessingStatus
    {
        /// <summary>
        /// Read from the user data field of responses; Other covers values outside the named
        /// states.
        /// </summary>
        ManualEntryInProgress = 0,
        Processing = 1,
        ReceivingResponse = 2,
        Completed = 3,
        Other = 4,
        // named by ElavonResponseHandler (still working, as Processing)
        Unknown = 5
    }
}
