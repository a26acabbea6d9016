/*
 * Parses a sale reply, a layout the refund and void responses reuse: after the base fields it
 * reads types, amounts, auth code, token, receipt text, product info, account, error code, expiry
 * and transaction date and time, each by fixed index. Index 55 is read with no length check, so
 * the reply must have at least 56 fields, and a null message throws on Split. Empty fields leave
 * their properties untouched, so reusing an instance keeps values from the previous reply in those
 * slots.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;
using Syrator.Hardware.PaymentDevice.FiPay.Enums;

namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPaySaleResponse : FiPayBaseResponse
    {
        public override void Deserialize(string msg)
        {
            base.Deserialize(msg);
            RawResponse = msg;

            string[] parts = msg.Split(',');

            // TransactionType and TenderType take the enum default (Sale, Credit) when parsing
            // fails, while CardType below is assigned only when parsing succeeds.
            System.Enum.TryParse(parts[FiPayFieldNumber.TranType], true, out FiPayTransactionTypeResponse transactionType);
            System.Enum.TryParse(parts[FiPayFieldNumber.DebitCredit], true, out FiPayTenderTypeResponse tenderType);

            if (System.Enum.TryParse(parts[FiPayFieldNumber.CardType], true, out FiPayCardTypeResponse cardType))
            {
                CardType = cardType;
            }

            TransactionType = transactionType;
            TenderType = tenderType;

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Options]))
            {
                Options = parts[FiPayFieldNumber.Options];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.PosEchoField]))
            {
                CardToken = parts[FiPayFieldNumber.PosEchoField];
            }

            if (int.TryParse(parts[FiPayFieldNumber.Amount], out int amount))
            {
                Amount = amount;
            }

            // OrgAmount is parsed as decimal, whereas Amount above is parsed as int.
            if (decimal.TryParse(parts[FiPayFieldNumber.OrgAmount], out decimal originalAmountRequested))
            {
                OriginalAmountRequested = originalAmountRequested;
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.AuthCode]))
            {
                AuthCode = parts[FiPayFieldNumber.AuthCode];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.ReceiptDisplay]))
            {
                ResponseText = parts[FiPayFieldNumber.ReceiptDisplay];
                // RemainingBalance receives the same receipt text as ResponseText, kept as a
                // string, not a number.
                RemainingBalance = parts[FiPayFieldNumber.ReceiptDisplay];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.ProductInfo]))
            {
                ProductInfo = parts[FiPayFieldNumber.ProductInfo];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Account]))
            {
                var cardNumberLength = parts[FiPayFieldNumber.Account].Length;

                // An account of length L becomes L asterisks followed by its last four characters,
                // L + 4 characters in total; under four characters, Substring throws.
                MaskedCardNumber = "".PadLeft(cardNumberLength, '*') +
                    parts[FiPayFieldNumber.Account].Substring(cardNumberLength - 4);
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.SpdhCode]))
            {
                ErrorCode = parts[FiPayFieldNumber.SpdhCode];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.ExpDate]))
            {
                ExpiryDate = parts[FiPayFieldNumber.ExpDate];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Date]))
            {
                // A date of "010224" becomes "01/02/24"; it needs at least four characters.
                TransactionDate = parts[FiPayFieldNumber.Date].Substring(0, 2) + "/" +
                    parts[FiPayFieldNumber.Date].Substring(2, 2) + "/" + parts[FiPayFieldNumber.Date].Substring(4);
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Time]))
            {
                // A time of "134501" becomes "13:45:01" by the same split.
                TransactionTime = parts[FiPayFieldNumber.Time].Substring(0, 2) + ":" +
                    parts[FiPayFieldNumber.Time].Substring(2, 2) + ":" + parts[FiPayFieldNumber.Time].Substring(4);
            }
        }

        public FiPayTenderTypeResponse TenderType { get; set; }

        public FiPayTransactionTypeResponse TransactionType { get; set; }

        public FiPayCardTypeResponse CardType { get; set; }

        public int Amount { get; set; }

        public decimal OriginalAmountRequested { get; set; }

        public string AuthCode { get; set; }

        public string TransactionDate { get; set; }

        public string TransactionTime { get; set; }

        public string CardToken { get; set; }

        public string Options { get; set; }

        /// <summary>
        /// Holds receipt text, unlike the decimal RemainingBalance in
        /// FiPayGiftCardCheckBalanceResponse.
        /// </summary>
        public string RemainingBalance { get; set; }

        public string ProductInfo { get; set; }

        /// <summary>
        /// Deserialize never sets this flag, so it stays false unless other code sets it.
        /// </summary>
        public bool IsSAFable { get; set; } = false;

        public string ErrorCode { get; set; }

        public string ExpiryDate { get; set; }

        public string RawResponse { get; set; }

        public string MaskedCardNumber { get; set; }
    }
}
