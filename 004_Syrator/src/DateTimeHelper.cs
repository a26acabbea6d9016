using System.Globalization;

namespace Syrator
{
    public static partial class DateTimeHelper
    {
        /// <summary>
        /// A two-digit year (card expiry dates) as a four-digit one, by the calendar's
        /// two-digit-year window; e.g. 29 gives 2029.
        /// </summary>
        public static int GetYearWithCentury(int year)
        {
            return CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(year);
        }
    }
}
