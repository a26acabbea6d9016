/*
 * Reports whether a numeric card number lies inside any SVS card number range.
 */
using System.Linq;

namespace Payment.Common
{
    public static class SVSCardNumberRangesExtensions
    {
        public static bool IsWithinBinRange(this Pos.SVSCardNumberRanges cardNumberRanges, string cardNumber)
        {
            // Null or empty ranges, or a card number that decimal cannot parse, give false.
            if ( cardNumberRanges != null 
                && cardNumberRanges?.FirstOrDefault() != null && decimal.TryParse(cardNumber, out var card))
            {
                foreach (var binRange in cardNumberRanges)
                {
                    // Bounds work in either order: Bottom 500, Top 400 still matches 450.
                    if (binRange.Bottom <= card && card <= binRange.Top || binRange.Bottom >= card && card >= binRange.Top) 
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
