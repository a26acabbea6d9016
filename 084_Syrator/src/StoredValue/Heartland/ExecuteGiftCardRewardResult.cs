/*
 * Holds what a gift card reward transaction returns, copied field by field from the gateway
 * response.
 */
namespace Syrator.StoredValue.Heartland
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ExecuteGiftCardRewardResult
    {
        #region Declarations
        #endregion Declarations

        public string AuthorizationCode { get; set; }
        public decimal? Balance { get; set; }
        public string GatewayTransactionId { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Null when the response does not mark its points balance as specified; Balance follows
        /// the same rule.
        /// </summary>
        public decimal? PointsBalance { get; set; }
        public string Rewards { get; set; }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
