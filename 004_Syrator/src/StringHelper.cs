namespace Syrator
{
    /// <summary>
    /// Text layout for fixed-width receipts.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// The last <paramref name="length"/> characters, or the whole string when it is shorter.
        /// </summary>
        public static string Right(string value, int length)
        {
            return value.Length <= length ? value : value.Substring(value.Length - length);
        }

        /// <summary>
        /// Centres the text in totalWidth characters; an odd gap puts the extra character on the
        /// right. Text as wide as totalWidth or wider comes back unchanged.
        /// </summary>
        public static string PadCenter(this string text, int totalWidth, char paddingChar = ' ')
        {
            text = text ?? string.Empty;
            return text.PadLeft((totalWidth - text.Length) / 2 + text.Length, paddingChar).PadRight(totalWidth, paddingChar);
        }
    }
}
