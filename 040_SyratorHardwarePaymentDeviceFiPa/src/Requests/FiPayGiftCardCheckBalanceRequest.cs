/*
 * Builds a gift-card balance request from the base line plus tender, invoice, account and swipe.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;

namespace Syrator.Hardware.PaymentDevice.FiPay.Requests
{
    public class FiPayGiftCardCheckBalanceRequest : FiPayBaseRequest
    {
        public override string ToString()
        {
            string[] parts = base.ToString().Split(',');

            parts[FiPayFieldNumber.DebitCredit] = DebitCredit;
            // Fields 15 and 20 are always written empty in a balance request, regardless of the
            // Amount and Options properties.
            parts[FiPayFieldNumber.Amount] = string.Empty;
            parts[FiPayFieldNumber.Invoice] = Invoice;
            parts[FiPayFieldNumber.Options] = string.Empty;
            parts[FiPayFieldNumber.Account] = Account;
            // A null Swipe joins as an empty field.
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
