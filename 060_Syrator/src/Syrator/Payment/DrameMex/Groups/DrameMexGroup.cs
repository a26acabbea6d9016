/*
 * Base for every message group, supplying the amount, card-brand and expiry conversions that the
 * groups share.
 */
namespace Syrator.Payment.DrameMex.Groups
{
    using Syrator.Credit;
    
    public abstract class DrameMexGroup
    {
        protected static string DecimalToNDigits(int digits, decimal value)
        {
            // The value is scaled to cents and truncated toward zero, then zero-padded to the
            // given width, e.g. 7.999 with 10 digits gives 799 and then 0000000799. A value
            // needing more digits is not cut down.
            string format = "D" + digits.ToString();
            return ((long)(value * 100M)).ToString(format);
        }

        protected static CardTypeType GetCardType(Syrator.Credit.CardType cardType)
        {
            switch (cardType)
            {
                case Syrator.Credit.CardType.Amex:
                    return CardTypeType.Amex;
                case Syrator.Credit.CardType.Diners:
                    return CardTypeType.Diners;
                case Syrator.Credit.CardType.Discover:
                    return CardTypeType.Discover;
                case Syrator.Credit.CardType.JCB:
                    return CardTypeType.JCB;
                case Syrator.Credit.CardType.Master:
                    return CardTypeType.MasterCard;
                case Syrator.Credit.CardType.Visa:
                    return CardTypeType.Visa;
                default:
                    return CardTypeType.Amex;
            }
        }

        protected static string GetExpirationDate(string expirationDate)
        {
            if (string.IsNullOrEmpty(expirationDate))
            {
                return string.Empty;
            }

            // Reorders MMYY into 20YYMM, and input shorter than four characters makes Substring
            // throw.
            return ("20" + expirationDate.Substring(2, 2) + expirationDate.Substring(0, 2));
        }
    }
}
