namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Discover partial approval indicator.
    /// </summary>
    public enum DiscoverPartialApprovalIndicator
    {
        /// <summary>
        /// Partial approval not supported.
        /// </summary>
        PartialApprovalNotSupported = 0,

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported1 = 1,

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported2 = 2, 

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported3 = 3,

        /// <summary>
        /// Partial approval supported.
        /// </summary>
        PartialApprovalSupported4 = 4
    }
}
