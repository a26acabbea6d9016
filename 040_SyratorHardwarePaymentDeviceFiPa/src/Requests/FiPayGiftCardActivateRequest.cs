/*
 * Adds gift-card activation fields to the base line: tender at 5, amount at 15, invoice at 16,
 * options at 20 and account at 12.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayGiftCardActivateRequest : FiPayBaseRequest
    {
        public override string ToString()
        {
            string[] parts = base.ToString().Split(',');

            parts[FiPayFieldNumber.DebitCredit] = DebitCredit;
            // Amount is written as integer text, so 2500 becomes "2500"; null string fields join
            // as empty.
            parts[FiPayFieldNumber.Amount] = Amount.ToString();
            parts[FiPayFieldNumber.Invoice] = Invoice;
            parts[FiPayFieldNumber.Options] = Options;
            parts[FiPayFieldNumber.Account] = Account;

            return string.Join(",", parts);
        }

        public string DebitCredit { get; set; }

        public int Amount { get; set; }

        public string Invoice { get; set; }

        public string Options { get; set; }

        public string Account { get; set; }
    }
}
