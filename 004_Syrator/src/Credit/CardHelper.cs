using System.Linq;

namespace Syrator.Credit
{
    /// <summary>
    /// Card number helpers shared by the processors: masking for logs and receipts, the Luhn
    /// check and the issuer from the number's prefix.
    /// </summary>
    public static class CardHelper
    {
        /// <summary>
        /// Masks all but the last four characters, e.g. "4111111111111111" gives
        /// "************1111". Null or empty stays as it is.
        /// </summary>
        public static string MaskNumber(string number)
        {
            if (string.IsNullOrEmpty(number) || number.Length <= 4)
                return number;

            return new string('*', number.Length - 4) + number.Substring(number.Length - 4);
        }

        /// <summary>
        /// Gift card numbers are masked like credit card numbers.
        /// </summary>
        public static string MaskGiftCardNumber(string number)
        {
            return MaskNumber(number);
        }

        /// <summary>
        /// True when the value is all digits and its Luhn check digit is right.
        /// </summary>
        /// <summary>
        /// True when an MMYY expiration date lies before the current month; a card is good through
        /// the end of its expiration month, so "0926" expires on 1 October 2026.
        /// </summary>
        public static bool IsCardExpired(string expirationDate)
        {
            int month = int.Parse(expirationDate.Substring(0, 2));
            int year = 2000 + int.Parse(expirationDate.Substring(2, 2));
            var now = System.DateTime.Now;
            return year < now.Year || (year == now.Year && month < now.Month);
        }

        public static bool PassesLUHN(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit))
                return false;

            var sum = 0;
            var doubleDigit = false;
            for (var i = number.Length - 1; i >= 0; i--)
            {
                var digit = number[i] - '0';
                if (doubleDigit)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }

                sum += digit;
                doubleDigit = !doubleDigit;
            }

            return sum % 10 == 0;
        }

        /// <summary>
        /// The issuer from the number's prefix; Unknown when none matches.
        /// </summary>
        /// <summary>
        /// Reads the number and the expiry (MMYY) from a card's track 2 (";" + number + "=" + YYMM).
        /// </summary>
        public static bool ParseTrack2Data(string track2Data, out string cardNumber, out string expirationDate)
        {
            return Pos.Employee.ParseTrack2Data(track2Data ?? string.Empty, out cardNumber, out expirationDate);
        }

        /// <summary>
        /// Reads a swiped card from track 1 when it holds one (number, name and expiry), else from
        /// track 2. Without expirationOptional a track 1 with no expiry does not count as read.
        /// </summary>
        public static bool ParseTrackData(string track1Data, string track2Data, out string cardNumber, out string expirationDate,
            out string cardholderName, bool expirationOptional = false)
        {
            if (Pos.Employee.ParseTrack1Data(track1Data ?? string.Empty, out cardNumber, out cardholderName, out expirationDate)
                && (expirationOptional || expirationDate.Length > 0))
            {
                return true;
            }
            cardholderName = string.Empty;
            return ParseTrack2Data(track2Data, out cardNumber, out expirationDate);
        }

        public static CardType GetTypeFromNumber(string number)
        {
            if (string.IsNullOrEmpty(number))
                return CardType.Unknown;

            int Prefix(int length) => number.Length >= length && int.TryParse(number.Substring(0, length), out var value) ? value : -1;

            var two = Prefix(2);
            var three = Prefix(3);
            var four = Prefix(4);
            if (number[0] == '4')
                return CardType.Visa;
            if (two >= 51 && two <= 55 || four >= 2221 && four <= 2720)
                return CardType.MasterCard;
            if (two == 34 || two == 37)
                return CardType.AmericanExpress;
            if (four == 2014 || four == 2149)
                return CardType.EnRoute;
            if (two == 36 || two == 38 || three >= 300 && three <= 305)
                return CardType.Diners;
            if (four == 6011 || two == 65 || three >= 644 && three <= 649)
                return CardType.Discover;
            if (two == 35)
                return CardType.JCB;
            return CardType.Unknown;
        }
    }
}
