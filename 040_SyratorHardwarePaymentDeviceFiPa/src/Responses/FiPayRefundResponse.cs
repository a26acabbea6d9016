/*
 * Parses a refund reply as a sale reply and also keeps the raw field-12 text in Account when it is
 * non-empty.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPayRefundResponse : FiPaySaleResponse
    {
        public override void Deserialize(string msg)
        {
            base.Deserialize(msg);
            string[] parts = msg.Split(',');

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Account]))
            {
                Account = parts[FiPayFieldNumber.Account];
            }
        }

        public string Account { get; set; }
    }
}
