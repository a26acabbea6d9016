/*
 * Checks that a card number is all digits and, when ranges are configured, lies within at least
 * one inclusive Bottom-to-Top range.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Pos.Loyalty.Givex {
    public static class Validations {
        public static bool IsCardValid(this GivexSettings providerOptions, string cardNumber) {
            var regex = new Regex(@"^\d+$");
            if (!regex.IsMatch(cardNumber))
                return false;

            if (providerOptions.CardNumberRanges == null || providerOptions.CardNumberRanges.Count == 0)
                return true;

            var card = decimal.Parse(cardNumber);

            // With Bottom 1000 and Top 9999, card 5000 passes.
            return providerOptions.CardNumberRanges.Any(x => x.Top >= card && x.Bottom <= card);
        }
    }
}
