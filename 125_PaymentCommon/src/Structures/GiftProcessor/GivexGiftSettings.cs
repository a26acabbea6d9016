/*
 * Holds Givex gift card number ranges and checks whether a card number falls inside any of them,
 * with both bounds inclusive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Payment.Common.Structures.GiftProcessor
{
    public class GivexGiftSettings
    {
        public List<CardNumberRange> CardNumberRanges { get; set; }

        /// <summary>
        /// Validate Card Number with minimum and maximum range data
        /// </summary>
        public bool ValidateCardNumber(string cardNumber)
        {
            // With no ranges configured, every card number passes, even a non-numeric one.
            if (CardNumberRanges == null || CardNumberRanges.Count == 0)
            {
                return true;
            }

            Regex regex = new Regex(@"^\d+$");
            if (!regex.IsMatch(cardNumber))
            {
                return false;
            }

            // Digits are checked first so Parse gets numeric input. Leading zeros drop, so "0123"
            // compares as 123, and a 6000–6999 range accepts "6500".
            decimal card = decimal.Parse(cardNumber);
            return CardNumberRanges.Any(x => x.Top >= card && x.Bottom <= card);
        }

        public class CardNumberRange
        {
            public decimal Bottom { get; set; }

            public decimal Top { get; set; }
        }
    }
}
