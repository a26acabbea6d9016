/*
 * Builds a void line from the base fields plus tender at 5, invoice at 16, OriginalInvoice at 12
 * and amount at 15.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayVoidRequest : FiPayBaseRequest
    {
        public override string ToString()
        {
            string[] parts = base.ToString().Split(',');

            if (!string.IsNullOrEmpty(MaskedAccountNumber))
            {
                parts[FiPayFieldNumber.Account] = MaskedAccountNumber;
            }

            // A null DebitCredit or Invoice joins as an empty field.
            parts[FiPayFieldNumber.DebitCredit] = DebitCredit;
            parts[FiPayFieldNumber.Invoice] = Invoice;
            parts[FiPayFieldNumber.Account] = OriginalInvoice;
            parts[FiPayFieldNumber.Amount] = Amount.ToString();

            return string.Join(",", parts);
        }

        public string OriginalInvoice { get; set; }

        public string DebitCredit { get; set; }

        public string Invoice { get; set; }

        public int Amount { get; set; }

        public string MaskedAccountNumber { get; set; }
    }
}
