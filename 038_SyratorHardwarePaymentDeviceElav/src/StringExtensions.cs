namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// The string helpers ElavonFieldsHelper and ElavonReceiptGenerator call.
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// The last <paramref name="length"/> characters, or the whole string when it is shorter.
        /// </summary>
        internal static string Right(this string str, int length)
        {
            return str.Length <= length ? str : str.Substring(str.Length - length);
        }

        /// <summary>
        /// Centred in <paramref name="totalWidth"/>; an odd gap puts the extra space on the right.
        /// </summary>
        internal static string PadCenter(this string str, int totalWidth)
        {
            str = str ?? string.Empty;
            return str.PadLeft((totalWidth - str.Length) / 2 + str.Length).PadRight(totalWidth);
        }
    }
}
