/*
 * Declares the gift card host choices, the two ValueLink sale types, and a contract that maps a
 * short response code to text.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public enum GiftCardHost
    {
        None = 0,
        SameAsPrimaryHost = 1,
        Givex = 2,
        Ernex = 3,
        ValueLink = 4,
        /// <summary>
        /// Numbering skips 5 here.
        /// </summary>
        SVS = 6,
    }
    public enum ValueLinkSaleTransactionType
    {
        GiftCardRedemptionNoNSF = 0,
        Redemption = 1,
    }

    public interface IGiftResponseCodeToDescriptionMapper
    {
        string GetGiftCardResponseDescriptionByCode(short code);
    }
}
