/*
 * Reads an activation reply: the base gift fields plus ApprovalCode, looked up by its property
 * name in the parsed reply.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    public class ActivationResponse : GiftResponse
    {
        public string ApprovalCode => this.GetValue(nameof(this.ApprovalCode));
        public ActivationResponse() { }
        public ActivationResponse(string data)
            : base(data)
        {
        }
    }
}
