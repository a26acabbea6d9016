namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Amex partial approval indicator.
    /// </summary>
    public enum AmexPartialApprovalIndicator
    {
        /// <summary>
        /// Partial approval not supported.
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        PartialApprovalNotSupported = 0,

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported = 1,
    }
}
