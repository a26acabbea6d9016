/*
 * Holds what a gift card activation returns, filled from the gateway response.
 */
namespace Syrator.StoredValue.Heartland
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class ActivateGiftCardResult
    {
        #region Declarations
        #endregion Declarations

        public string AuthorizationCode { get; set; }
        /// <summary>
        /// Null when the response does not mark its balance amount as specified.
        /// </summary>
        public decimal? Balance { get; set; }
        public string GatewayTransactionId { get; set; }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
