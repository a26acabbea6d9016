/*
 * Reads a void-sale reply: the base gift fields plus ApprovalCode, looked up by its property name.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    public class GiftVoidSaleResponse : GiftResponse
    {
        public string ApprovalCode => this.GetValue(nameof(this.ApprovalCode));
        public GiftVoidSaleResponse() { }
        public GiftVoidSaleResponse(string data)
            : base(data)
        {
        }
    }
}
