/*
 * Parses a gift-card transaction reply: base fields, card type, options, amount, auth code,
 * product info, a masked card number, and a date and time reformatted with separators. Index 55 is
 * read with no length check, so the reply needs at least 56 fields.
 */
using Syrator.Hardware.PaymentDevice.FiPay.Constants;
using Syrator.Hardware.PaymentDevice.FiPay.Enums;

namespace Syrator.Hardware.PaymentDevice.FiPay.Responses
{
    public class FiPayGiftResponse : FiPayBaseResponse
    {
        public override void Deserialize(string msg)
        {
            base.Deserialize(msg);
            RawResponse = msg;

            string[] parts = msg.Split(',');

            // A failed parse sets CardType to None.
            System.Enum.TryParse(parts[FiPayFieldNumber.CardType], true, out FiPayCardTypeResponse cardType);
            CardType = cardType;
            
            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Options]))
            {
                Options = parts[FiPayFieldNumber.Options];
            }

            // An unparseable amount leaves Amount at its previous value.
            if (int.TryParse(parts[FiPayFieldNumber.Amount], out int amount))
            {
                Amount = amount;
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.AuthCode]))
            {
                AuthCode = parts[FiPayFieldNumber.AuthCode];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.ProductInfo]))
            {
                ProductInfo = parts[FiPayFieldNumber.ProductInfo];
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Account]))
            {
                var cardNumberLength = parts[FiPayFieldNumber.Account].Length;

                // Same masking as the sale response, so an 8-character account "12345678" gives
                // "********5678", 12 characters.
                MaskedCardNumber = "".PadLeft(cardNumberLength, '*') +
                    parts[FiPayFieldNumber.Account].Substring(cardNumberLength - 4);
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Date]))
            {
                // Splits the date into two, two and the rest, so "010224" becomes "01/02/24";
                // fewer than four characters makes Substring throw.
                TransactionDate = parts[FiPayFieldNumber.Date].Substring(0, 2) + "/" +
                    parts[FiPayFieldNumber.Date].Substring(2, 2) + "/" + parts[FiPayFieldNumber.Date].Substring(4);
            }

            if (!string.IsNullOrEmpty(parts[FiPayFieldNumber.Time]))
            {
                // Time uses the same split with colons, so "134501" becomes "13:45:01".
                TransactionTime = parts[FiPayFieldNumber.Time].Substring(0, 2) + ":" +
                    parts[FiPayFieldNumber.Time].Substring(2, 2) + ":" + parts[FiPayFieldNumber.Time].Substring(4);
            }
        }

        public FiPayCardTypeResponse CardType { get; set; }

        public int Amount { get; set; }

        public string AuthCode { get; set; }

        public string TransactionDate { get; set; }

        public string TransactionTime { get; set; }

        public string Options { get; set; }

        public string ProductInfo { get; set; }

        public string RawResponse { get; set; }

        public string MaskedCardNumber { get; set; }
    }
}
