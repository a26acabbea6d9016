namespace Payment.Common.Structures.GiftProcessor
{
    using System.Collections.Generic;
    using System.Linq;

    public class SvsGiftSettings
    {
        public List<CardNumberRange> SVSCardNumberRanges { get; set;}

        /// <summary>
        /// Validates if the card number is part of the card number ranges available for this processor
        /// </summary>
        /// <param name="svsCardNumberRanges">the card number ranges of this processor</param>
        /// <param name="cardNumber">the card number from the transaction</param>
        /// <returns>true or false for IsWithinBinRange</returns>
        public static bool IsWithinBinRange(List<SvsGiftSettings.CardNumberRange> svsCardNumberRanges, string cardNumber)
        {
            // A null or empty range list, or a card number that is not numeric, always gives
            // false.
            if (svsCardNumberRanges != null)
            {
                if (svsCardNumberRanges?.FirstOrDefault() != null && decimal.TryParse(cardNumber, out var card))
                {
                    foreach (var svsCardNumberRange in svsCardNumberRanges)
                    {
                        // A range matches in either direction, so Bottom and Top may be entered in
                        // either order. Both ends are inclusive.
                        if ((svsCardNumberRange.Bottom <= card && card <= svsCardNumberRange.Top) || (svsCardNumberRange.Bottom >= card && card >= svsCardNumberRange.Top))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;

        }

        public class CardNumberRange
        {
            public decimal Bottom { get; set; }

            public decimal Top { get; set; }
        }
    }
}
