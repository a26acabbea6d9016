using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Syrator
{
    public static class DateTimeHelper
    {
        private static readonly DateTime SqlDateTimeMin      = new DateTime(1753, 1, 1);
        private static readonly DateTime SqlDateTimeMax      = new DateTime(9999, 12, 31, 23, 59, 59, 997);
        private static readonly DateTime SqlSmallDateTimeMin = new DateTime(1900, 1, 1);
        private static readonly DateTime SqlSmallDateTimeMax = new DateTime(2079, 6, 6, 23, 59, 0);

        /// <summary>
        /// The first day (midnight) of the week that holds date.
        /// </summary>
        public static DateTime GetWeekStartDate(DateTime date, DayOfWeek firstDayOfWeek)
        {
            var daysIntoWeek = ((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            return date.Date.AddDays(-daysIntoWeek);
        }

        /// <summary>
        /// The last day (midnight) of the week that holds date.
        /// </summary>
        public static DateTime GetWeekEndDate(DateTime date, DayOfWeek firstDayOfWeek)
        {
            return GetWeekStartDate(date, firstDayOfWeek).AddDays(6);
        }

        /// <summary>
        /// The first day of the week that holds January 1 of year.
        /// </summary>
        public static DateTime GetYearStartDate(int year, DayOfWeek firstDayOfWeek)
        {
            return GetWeekStartDate(new DateTime(year, 1, 1), firstDayOfWeek);
        }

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

        public static DateTime Max(DateTime value1, DateTime value2)
        {
            return value1 >= value2 ? value1 : value2;
        }

        public static DateTime Min(DateTime value1, DateTime value2)
        {
            return value1 <= value2 ? value1 : value2;
        }

        /// <summary>
        /// Drops the seconds and the fraction of a second, keeping the kind.
        /// </summary>
        public static DateTime TrimSeconds(DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerMinute, value.Kind);
        }

        /// <summary>
        /// True when SQL Server's datetime type can hold the value.
        /// </summary>
        public static DateTime TrimMilliseconds(this DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }

        public static bool IsValidSqlDateTime(DateTime value)
        {
            return value >= SqlDateTimeMin && value <= SqlDateTimeMax;
        }

        /// <summary>
        /// True when SQL Server's smalldatetime type can hold the value.
        /// </summary>
        public static bool IsValidSqlSmallDateTime(DateTime value)
        {
            return value >= SqlSmallDateTimeMin && value <= SqlSmallDateTimeMax;
        }

        /// <summary>
        /// Sets the machine's clock (Windows). A local time is converted to UTC first.
        /// </summary>
        public static void SetSystemTime(DateTime time)
        {
            var utc = time.ToUniversalTime();
            var systemTime = new SYSTEMTIME
            {
                wYear = (short)utc.Year,
                wMonth = (short)utc.Month,
                wDayOfWeek = (short)utc.DayOfWeek,
                wDay = (short)utc.Day,
                wHour = (short)utc.Hour,
                wMinute = (short)utc.Minute,
                wSecond = (short)utc.Second,
                wMilliseconds = (short)utc.Millisecond
            };

            if (!SetSystemTime(ref systemTime))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME systemTime);

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }
    }
}
