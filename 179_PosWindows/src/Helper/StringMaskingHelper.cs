namespace Pos.Windows.Helper
{
    /// <summary>
    /// Short forms of stored card tokens for display.
    /// </summary>
    public static class StringMaskingHelper
    {
        private const int ShortenedLength = 4;

        /// <summary>
        /// The last four characters of the token, unmasked; a shorter token is returned whole.
        /// </summary>
        public static string GetUnmaskedShortenedCreditCardToken(string cardToken)
        {
            if (string.IsNullOrEmpty(cardToken) || cardToken.Length <= ShortenedLength)
            {
                return cardToken;
            }

            return cardToken.Substring(cardToken.Length - ShortenedLength);
        }

        /// <summary>
        /// The last four characters of the token behind a mask ("****1234"); no token gives an
        /// empty text.
        /// </summary>
        public static string GetMaskedShortenedCreditCardToken(string cardToken)
        {
            return string.IsNullOrEmpty(cardToken) ? string.Empty : "****" + GetUnmaskedShortenedCreditCardToken(cardToken);
        }
    }
}
