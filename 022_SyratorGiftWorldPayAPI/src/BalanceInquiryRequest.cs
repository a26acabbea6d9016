/*
 * Adds nothing to GiftRequest, so a balance inquiry sends exactly the base card, entry and amount
 * fields.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    internal class BalanceInquiryRequest : GiftRequest
    {
    }
}
