/*
 * Reads an add-value reply: the base gift fields plus ApprovalCode, looked up by its property
 * name.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    public class AddValueResponse : GiftResponse
    {
        public string ApprovalCode => this.GetValue(nameof(this.ApprovalCode));
        public AddValueResponse() { }
        public AddValueResponse(string data)
            : base(data)
        {
        }
    }
}
