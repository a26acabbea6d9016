namespace Syrator.Diagnostics
{
    /// <summary>
    /// Text trimming used when fitting label columns.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The text without its last character; empty text stays empty.
        /// </summary>
        public static string TrimEndChar(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : value.Substring(0, value.Length - 1);
        }
    }
}
