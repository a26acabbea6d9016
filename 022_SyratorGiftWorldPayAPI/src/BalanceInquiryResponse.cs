/*
 * Reads a balance reply; it adds no fields, so callers use GiftResponse.Balance and the other base
 * properties.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    public class BalanceInquiryResponse : GiftResponse
    {
        public BalanceInquiryResponse() { }
        public BalanceInquiryResponse(string data)
            : base(data)
        {
        }
    }
}
