namespace Syrator
{
    public static class StringHelper
    {
        /// <summary>
        /// The last <paramref name="length"/> characters, or the whole string when it is shorter.
        /// </summary>
        public static string Right(string value, int length)
        {
            return value.Length <= length ? value : value.Substring(value.Length - length);
        }
    }
}
