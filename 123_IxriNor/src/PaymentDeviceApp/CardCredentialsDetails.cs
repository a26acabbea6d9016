using System.Collections.Generic;
using System.Linq;
using IxriNor.Constant;

namespace IxriNor.PaymentDeviceApp
{
    /// <summary>
    /// The simulator's test cards of one mode, from the CardDetailsByType resource: comma-separated
    /// entries, "number_expiry_cvv_type" for credit/debit and "number_balance_type" for gift cards.
    /// </summary>
    public static class CardCredentialsDetails
    {
        public static List<string> GetCardDetailsByType(TransactionTypeEnum.CardMode cardMode)
        {
            string entries = cardMode == TransactionTypeEnum.CardMode.GiftCard
                ? Properties.CardDetailsByType.GiftCard
                : Properties.CardDetailsByType.CreditDebitCard;
            return (entries ?? string.Empty).Split(',').Select(e => e.Trim()).Where(e => e.Length > 0).ToList();
        }
    }
}
