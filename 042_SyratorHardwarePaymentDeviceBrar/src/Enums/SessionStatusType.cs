namespace Syrator.Hardware.PaymentDevice.BraraVo.Enums
{
    /// <summary>
    /// The list of the session status types.
    /// </summary>
    public enum SessionStatusType
    {
        /// <summary>
        /// Gets config status.
        /// </summary>
        GetConfig,

        /// <summary>
        /// Gets login status.
        /// </summary>
        Login,

        /// <summary>
        /// Gets CheckDetails status.
        /// </summary>
        GetCheckDetails,

        /// <summary>
        /// Gets the CheckConfirmation status.
        /// </summary>
        CheckConfirmation,

        /// <summary>
        /// Gets the PaymentConfirmation status.
        /// </summary>
        PaymentConfirmation,

        /// <summary>
        /// Gets close status.
        /// </summary>
        Close
    }
}
