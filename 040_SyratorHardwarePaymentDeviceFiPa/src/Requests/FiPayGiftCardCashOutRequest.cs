/*
 * Builds a gift-card cash-out line from the base line plus tender, amount, invoice, options and
 * account, and the swipe field at index 14.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayGiftCardCashOutRequest : FiPayBaseRequest
    {
        public override string ToString()
        {
            string[] parts = base.ToString().Split(',');

            parts[FiPayFieldNumber.DebitCredit] = DebitCredit;
            parts[FiPayFieldNumber.Amount] = Amount.ToString();
            parts[FiPayFieldNumber.Invoice] = Invoice;
            parts[FiPayFieldNumber.Options] = Options;
            parts[FiPayFieldNumber.Account] = Account;
            // Swipe at index 14 is the field this request adds beyond the activate, reload and
            // sale requests; a null leaves it empty.
            parts[FiPayFieldNumber.Swipe] = Swipe;

            return string.Join(",", parts);
        }

        public string DebitCredit { get; set; }

        public int Amount { get; set; }

        public string Invoice { get; set; }

        public string Options { get; set; }

        public string Account { get; set; }

        public string Swipe { get; set; }
    }
}
