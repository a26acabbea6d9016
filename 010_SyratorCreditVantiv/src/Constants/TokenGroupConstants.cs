/*
 * Widths of the token group fields; TokenGroup rejects longer values and pads or blanks shorter
 * ones to exactly these sizes.
 */
namespace Syrator.Credit.Vantiv.Constants
{
    public class TokenGroupConstants
    {
        public const int CardExpirationDateCharacterCount = 4;
        public const int Cvv2CharacterCount = 4;
        public const int LowValueCvv2TokenCharacterCount = 18;
        public const int TokenCharacterCount = 19;
        public const int TokenIdCharacterCount = 6;
    }
}
