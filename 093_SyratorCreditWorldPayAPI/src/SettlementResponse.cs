/*
 * Exposes the old and new order ids from settlement response data through the base class's
 * GetValue.
 */
using Syrator.Payment.WorldPay;

namespace Syrator.Credit.WorldPay.API
{
    public class SettlementResponse : ResponseBase
    {
        public SettlementResponse()
        {
        }

        public SettlementResponse(string data) : base(data)
        {
        }

        public string OldOrderId => GetValue("OldOrderId");

        public string OrderId => GetValue("OrderId");
    }
}
