namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Visa master card partial approval indicator.
    /// </summary>
    public enum VisaMasterCardPartialApprovalIndicator
    {
        /// <summary>
        /// Partial approval not supported.
        /// </summary>
        PartialApprovalNotSupported = 0,

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported = 1,
    }
}
