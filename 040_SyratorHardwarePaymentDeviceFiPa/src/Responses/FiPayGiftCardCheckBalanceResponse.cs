/*
 * Parses a gift-card balance reply: base fields first, then transaction, tender and card types,
 * options, amount, receipt text, balance, product info, a masked card number and an error code,
 * each by fixed index. Index 55 is read with no length check, so the reply needs at least 56
 * fields. Empty fields leave most properties unchanged.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;
using Syrator.Hardware.PaymentDevice.FiPay.Enums;

namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPayGiftCardCheckBalanceResponse : FiPayBaseResponse
    {
        public override void Deserialize(string msg)
        {
            base.Deserialize(msg);
            RawResponse = msg;
            var deserializedPairs = msg.Split(',');

            // Even a failed or empty parse assigns the enum default: Sale, Credit or None.
            System.Enum.TryParse(deserializedPairs[FiPayFieldNumber.TranType],
                true, out FiPayTransactionTypeResponse transactionType);
            System.Enum.TryParse(deserializedPairs[FiPayFieldNumber.DebitCredit],
                true, out FiPayTenderTypeResponse tenderType);
            System.Enum.TryParse(deserializedPairs[FiPayFieldNumber.CardType],
                true, out FiPayCardTypeResponse cardType);

            TransactionType = transactionType;
            TenderType = tenderType;
            CardType = cardType;

            if (!string.IsNullOrEmpty(deserializedPairs[FiPayFieldNumber.Options]))
            {
                Options = deserializedPairs[FiPayFieldNumber.Options];
            }

            // An unparseable amount leaves Amount at its previous value.
            if (int.TryParse(deserializedPairs[FiPayFieldNumber.Amount], out var amount))
            {
                Amount = amount;
            }

            // Re-reads index 37, which the base has already read when the reply is long enough.
            if (!string.IsNullOrEmpty(deserializedPairs[FiPayFieldNumber.ReceiptDisplay]))
            {
                ResponseText = deserializedPairs[FiPayFieldNumber.ReceiptDisplay];
            }

            // Field 51 holds the balance in hundredths, so "2550" becomes 25.50M.
            if (decimal.TryParse(deserializedPairs[FiPayFieldNumber.DepositData], out var remainingBalance))
            {
                RemainingBalance = remainingBalance / 100.0M;
            }

            if (!string.IsNullOrEmpty(deserializedPairs[FiPayFieldNumber.ProductInfo]))
            {
                ProductInfo = deserializedPairs[FiPayFieldNumber.ProductInfo];
            }

            if (!string.IsNullOrEmpty(deserializedPairs[FiPayFieldNumber.Account]))
            {
                var cardNumberLength = deserializedPairs[FiPayFieldNumber.Account].Length;

                // Writes L asterisks, where L is the account length, then appends the last four
                // characters; a 16-character account gives 20 characters in all, and an account
                // under four characters makes Substring throw.
                MaskedCardNumber = "".PadLeft(cardNumberLength, '*') +
                    deserializedPairs[FiPayFieldNumber.Account].Substring(cardNumberLength - 4);
            }

            if (!string.IsNullOrEmpty(deserializedPairs[FiPayFieldNumber.SpdhCode]))
            {
                ErrorCode = deserializedPairs[FiPayFieldNumber.SpdhCode];
            }
        }

        public FiPayTransactionTypeResponse TransactionType { get; set; }

        public FiPayTenderTypeResponse TenderType { get; set; }

        public FiPayCardTypeResponse CardType { get; set; }

        public int Amount { get; set; }

        public decimal RemainingBalance { get; set; } = 0;

        public string ProductInfo { get; set; }

        public string ErrorCode { get; set; }

        public string RawResponse { get; set; }

        public string Options { get; set; }

        public string MaskedCardNumber { get; set; }
    }
}
