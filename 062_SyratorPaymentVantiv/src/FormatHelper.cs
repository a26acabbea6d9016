using System;

namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Class for helping formats.
    /// </summary>
    public class FormatHelper
    {
        /// <summary>
        /// Returns a decimal as a 9-digit string.
        /// </summary>
        /// <param name="value">The decimal value.</param>
        /// <returns>A 9-digit string value.</returns>
        public static string DecimalToNineDigits(decimal value)
        {
            // Amount is sent in cents, and the cast to int drops any fraction of a cent: 12.345
            // becomes 1234 and then "000001234". An amount too large for an int throws
            // OverflowException. Values over nine digits are not cut down.
            return ((int)(value * 100)).ToString("D9");
        }

        /// <summary>
        /// Returns a decimal as a 12-digit string.
        /// </summary>
        /// <param name="value">The decimal value.</param>
        /// <returns>A 12-digit string value.</returns>
        public static string DecimalToTwelveDigits(decimal value)
        {
            // Same cents conversion as above, but cast to long and zero-padded to twelve: 12.34 becomes
            // "000000001234".
            return ((long)(value * 100)).ToString("D12");
        }

        /// <summary>
        /// Returns a DateTime as a 10-digit string.
        /// </summary>
        /// <param name="value">The DateTime value.</param>
        /// <returns>A 10-digit string value as MMddyyHHmm.</returns>
        public static string DateTimeToTenDigits(DateTime value)
        {
            // Month first, then a two-digit year: 5 March 2024 at 14:07 gives "0305241407".
            return value.ToString("MMddyyHHmm");
        }

        /// <summary>
        /// Parse the dateTime string to a DateTime object.
        /// </summary>
        /// <param name="dateTime">The date time string as MMddyyHHmm.</param>
        /// <returns>The DateTime object.</returns>
        public static DateTime ParseDateTime(string dateTime)
        {
            // The input must be at least ten characters in MMddyyHHmm order. The year is taken as
            // 20yy, so "24" means 2024.
            int year = int.Parse(dateTime.Substring(4, 2)) + 2000;
            int month = int.Parse(dateTime.Substring(0, 2));
            int day = int.Parse(dateTime.Substring(2, 2));
            int hour = int.Parse(dateTime.Substring(6, 2));
            int minute = int.Parse(dateTime.Substring(8, 2));
            // The format carries no seconds, so they are always zero.
            int second = 0;

            return new DateTime(year, month, day, hour, minute, second);
        }
    }
}
