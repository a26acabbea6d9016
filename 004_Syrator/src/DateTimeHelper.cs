using System;

namespace Syrator
{
    public static partial class DateTimeHelper
    {
        /// <summary>
        /// A two-digit year (card expiry dates) as the four-digit year within 50 years of today;
        /// e.g. 30 gives 2030.
        /// </summary>
        public static int GetYearWithCentury(int year)
        {
            var today = DateTime.Today.Year;
            var result = today / 100 * 100 + year % 100;
            if (result < today - 50)
                result += 100;
            else if (result > today + 50)
                result -= 100;
            return result;
        }
    }
}
