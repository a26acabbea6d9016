/*
 * Derives from ServiceRequestBase rather than GiftRequest, so it sends only the base service pairs
 * plus OrderId, with no card, entry or amount fields.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Gift.WorldPay.API
{
    internal class GiftVoidSaleRequest : Syrator.Payment.WorldPay.ServiceRequestBase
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
