/*
 * Void request: sends every GiftRequest card, entry and amount pair, then always appends OrderId.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    internal class GiftVoidRequest : GiftRequest
    {
        public string OrderId { get; set; }

        public override Syrator.Payment.WorldPay.NameValuePairs CreateNameValuePairs()
        {
            var nvp = base.CreateNameValuePairs();

            nvp.Add(nameof(this.OrderId), this.OrderId);

            return nvp;
        }
    }
}
