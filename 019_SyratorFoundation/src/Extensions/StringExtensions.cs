namespace Syrator.Foundation.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.IsNullOrWhiteSpace called on the string (the register's button tool tips, 186).
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
