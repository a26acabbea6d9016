/*
 * Adds the settlement amount, order id and tip to the base request's pairs. Both amounts are sent
 * as two-decimal invariant-culture strings, so a tip is always present, and a zero tip goes as
 * "0.00".
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Credit.WorldPay.API
{
    using NameValuePairs = Syrator.Payment.WorldPay.NameValuePairs;

    class SettlementRequest : ServiceRequestBase
    {
        public decimal Amount { get; set; }

        public string OrderId { get; set; }

        public decimal TipAmount { get; set; }

        public override NameValuePairs CreateNameValuePairs()
        {
            NameValuePairs pairs = base.CreateNameValuePairs();

            pairs.Add("Amount", Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            pairs.Add("OrderId", OrderId);
            pairs.Add("TipAmount", TipAmount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));

            return pairs;
        }
    }
}
