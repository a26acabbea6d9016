namespace Syrator.Credit
{
    /// <summary>
    /// Display names of the card issuers. CardType gives several names to one value, so its
    /// ToString() can show any of them.
    /// </summary>
    public static class CardTypeHelper
    {
        /// <summary>
        /// The issuer's name as printed on screens, e.g. "American Express"; empty for no issuer.
        /// </summary>
        public static string GetCardTypeName(CardType cardType)
        {
            switch (cardType)
            {
                case CardType.MasterCard: return "MasterCard";
                case CardType.Visa: return "Visa";
                case CardType.AmericanExpress: return "American Express";
                case CardType.Diners: return "Diners Club";
                case CardType.Discover: return "Discover";
                case CardType.EnRoute: return "enRoute";
                case CardType.JCB: return "JCB";
                case CardType.Private: return "Private";
                case CardType.CashBenefit: return "Cash Benefit";
                case CardType.FoodBenefit: return "Food Benefit";
                default: return string.Empty;
            }
        }
    }
}
