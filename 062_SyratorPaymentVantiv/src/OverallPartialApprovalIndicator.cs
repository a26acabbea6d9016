namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Overall partial approval indicator.
    /// </summary>
    public enum OverallPartialApprovalIndicator
    {
        /// <summary>
        /// Partial approval not supported.
        /// </summary>
        PartialApprovalNotSupported = 0,

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported = 1
    }
}
