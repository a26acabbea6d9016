namespace Pos.Loyalty.FENVIVIA.Constants
{
    /// <summary>
    /// Fenvivia Tender Types
    /// </summary>
    public enum FenviviaTenderTypes
    {
        /// <summary>
        /// Cash/ Gift
        /// </summary>
        CashOrGift = 1,

        /// <summary>
        /// Visa
        /// </summary>
        Visa = 700,

        /// <summary>
        /// MasterCard
        /// </summary>
        MasterCard = 710,

        /// <summary>
        /// AMEX
        /// </summary>
        AMEX = 720,

        /// <summary>
        /// Discover
        /// </summary>
        Discover = 730,

        /// <summary>
        /// Debit
        /// </summary>
        Debit = 740
    }
}
