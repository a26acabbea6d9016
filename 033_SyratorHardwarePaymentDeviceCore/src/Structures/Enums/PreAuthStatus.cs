namespace Syrator.Hardware.PaymentDevice.Core.Structures.Enums
{
    /// <summary>
    /// Tracks a pre-auth through its stages: None, then PreAuthCaptured once the amount is added to
    /// the order total, then PostAuthExecuted while collection runs.
    /// </summary>
    public enum PreAuthStatus
    {
        /// <summary>
        /// No pre-auth is in progress
        /// </summary>
        None,

        /// <summary>
        /// The pre-auth amount has been added to the order's total and will be collected by the payment device when the payment is applied
        /// </summary>
        PreAuthCaptured,

        /// <summary>
        /// The pre-auth payment response has been captured, the Post Auth execution is in progress.
        /// </summary>
        PostAuthExecuted
    }
}
