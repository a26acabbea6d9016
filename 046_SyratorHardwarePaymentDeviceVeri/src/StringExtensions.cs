namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    /// <summary>
    /// The string helper the device calls for the invoice it sends.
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
    }
}
