namespace Pos
{
    /// <summary>
    /// An enumeration of GiftCard processing modes.
    /// </summary>
    public enum GiftCardProcessingMode
    {
        /// <summary>
        /// Gift cards are not processed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Gift cards are integrated via RTI POS ext calls of paytronix.
        /// </summary>
        PassThrough = 1,

        /// <summary>
        /// Gift cards are integrated via RTI MicrosGCFunctions object of WinGCDll.
        /// </summary>
        Integrated = 2,
        Legacy = 3,
        PosLink = 4,
        Host = 5,
        Credit = 6,
        StoredValue = 7,
        Loyalty = 8,
        // modes the payment services (033, 124, 125) name
        ParseReader,
        PaymentDevice,
        PosApp,
        LegacyTenderApplyPayment,
        ProcessorCentricAutomatic,
    }
}
