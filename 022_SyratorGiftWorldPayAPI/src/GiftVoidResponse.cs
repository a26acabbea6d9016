/*
 * Reads a void reply: the base gift fields plus ApprovalCode, looked up by its property name.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    public class GiftVoidResponse : GiftResponse
    {
        public string ApprovalCode => this.GetValue(nameof(this.ApprovalCode));
        public GiftVoidResponse() { }
        public GiftVoidResponse(string data)
            : base(data)
        {
        }
    }
}
