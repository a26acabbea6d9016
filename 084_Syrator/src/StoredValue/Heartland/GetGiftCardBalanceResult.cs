/*
 * Holds the currency and points balances returned by a gift card balance query.
 */
namespace Syrator.StoredValue.Heartland
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    public class GetGiftCardBalanceResult
    {
        #region Declarations
        #endregion Declarations
        public decimal? Balance { get; set; }
        /// <summary>
        /// Either value is null when the response leaves it unspecified.
        /// </summary>
        public decimal? PointBalance { get; set; }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
