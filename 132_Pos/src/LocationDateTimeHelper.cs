#region

using System;
using System.Globalization;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.Extensions;

#endregion

namespace Pos
{
    /// <summary>
    ///     A few helper method related to the location calendar
    /// </summary>
    public static class LocationDateTimeHelper
    {
        #region Public Methods

        /// <summary>
        ///     Returns the date range for the given business date
        /// </summary>
        /// <param name="eodTime">The location's end of day time</param>
        /// <param name="businessDate">The business date</param>
        /// <returns>The date range representing the full range of hours for a given business date; the start is inclusive and end is exclusive</returns>
        public static DateRange GetBusinessDateFullHours(TimeSpan eodTime, DateTime businessDate)
        {
            //The start of a business date is equal to the day before's eod time
            DateTime start = GetEndOfDayTimeForBusinessDate(eodTime, businessDate.AddDays(-1));
            // The end is the business date's own end-of-day, so consecutive business dates share a
            // boundary and never overlap; with a 02:00 end of day, the 10th runs from the 10th
            // 02:00 up to the 11th 02:00.
            DateTime end = GetEndOfDayTimeForBusinessDate(eodTime, businessDate);
            return new DateRange(start, end);
        }

        /// <summary>
        ///     Returns the end of day time relative to the given business date
        /// </summary>
        /// <param name="endOfDayTime">
        ///     the given end of day time, in the format as it was configured. PM times represent late night.
        ///     AM times represent early morning. Example: 22:00 is 10pm. 2:00 is 2am.
        /// </param>
        /// <param name="businessDate">the given business date</param>
        /// <returns>the end of day time relative to the given business date</returns>
        public static DateTime GetEndOfDayTimeForBusinessDate(TimeSpan endOfDayTime, DateTime businessDate)
        {
            // Morning eod time means the eod happens after midnight of the given date
            if (endOfDayTime < new TimeSpan(12, 0, 0))
            {
                // A 02:00 end of day for the 10th lands on the 11th at 02:00; 12:00 itself counts
                // as evening and stays on the same day.
                return businessDate.AddDays(1) + endOfDayTime;
            }

            // Evening eod time means the eod happens on the same day - before midnight - as the given date
            return businessDate + endOfDayTime;
        }

        /// <summary>
        ///     Returns the business date that should be reported for a given UTC date time
        /// </summary>
        /// <param name="endOfDayTime">The end of day time</param>
        /// <param name="timeZoneId">The Windows time zone id</param>
        /// <param name="utcDateTime">The utc date time for which to get the business date</param>
        /// <returns>The business date that should be reported to the user.</returns>
        public static DateTime GetExpectedBusinessDateForDateTime(TimeSpan endOfDayTime, string timeZoneId, DateTime utcDateTime)
        {
            // The instant is forced to UTC first so the offset below is applied to a UTC value.
            utcDateTime = utcDateTime.EnsureUtcDateTime();
            DateTime localDateTime = GetLocalTime(utcDateTime, timeZoneId);

            // Yesterday, today and tomorrow are tried in that order; with an early-morning end of
            // day, 01:00 on the 11th falls in the range of the 10th, so the day before is checked
            // first.
            if (GetBusinessDateFullHours(endOfDayTime, localDateTime.Date.AddDays(-1)).Contains(localDateTime))
            {
                return localDateTime.Date.AddDays(-1);
            }
            if (GetBusinessDateFullHours(endOfDayTime, localDateTime.Date).Contains(localDateTime))
            {
                return localDateTime.Date;
            }
            // Reached when the end-of-day time is late in the day, so a local time after it on the
            // same date belongs to the next business date.
            if (GetBusinessDateFullHours(endOfDayTime, localDateTime.Date.AddDays(1)).Contains(localDateTime))
            {
                return localDateTime.Date.AddDays(1);
            }

            //store config is so jacked, time to bail
            var exception = new InvalidOperationException("Unable to get expected location business date.");
            exception.AddData("Location Eod Time", endOfDayTime.ToString());
            exception.AddData("Timezone Id", timeZoneId);
            exception.AddData("Utc Date Time", utcDateTime.ToString(CultureInfo.CurrentCulture));
            throw exception;
        }

        /// <summary>
        ///     Returns the next location's Eod time in UTC
        /// </summary>
        /// <param name="endOfDayTime">The end of day time</param>
        /// <param name="timeZoneId">The Windows time zone id</param>
        /// <param name="utcDateTime">The utc date time for which to get the business date</param>
        /// <returns>The next location's Eod time in UTC</returns>
        public static DateTime GetLocationNextEodTimeUtc(TimeSpan endOfDayTime, string timeZoneId, DateTime utcDateTime)
        {
            // First, get the current business date
            DateTime expectedBusinessDate = GetExpectedBusinessDateForDateTime(endOfDayTime, timeZoneId, utcDateTime);

            // Second, get the end of that current business date (which should be in the future)
            DateTime localTime = GetEndOfDayTimeForBusinessDate(endOfDayTime, expectedBusinessDate);

            // Third, translate that to UTC
            return GetUtcTime(localTime, timeZoneId);
        }

        /// <summary>
        ///     Converts a DateTime to local time, if it is a valid date time
        /// </summary>
        /// <param name="utcTime">The date time to convert</param>
        /// <param name="timeZoneId">The time zone id of the location</param>
        /// <returns>Localized time, if it is a valid date time</returns>
        public static DateTime GetLocalTime(DateTime utcTime, string timeZoneId)
        {
            // MinValue is passed through unchanged rather than shifted, so an unset date stays
            // recognisable as unset.
            if (utcTime == DateTime.MinValue)
            {
                return utcTime;
            }

            utcTime = utcTime.EnsureUtcDateTime();
            // The offset is looked up for this instant, so it can differ across a daylight saving
            // change.
            double tzOffset = TimeZoneHelper.GetTimeZoneOffset(timeZoneId, utcTime);
            // The result is marked Local, which lets GetUtcTime tell it apart from a value that is
            // already UTC.
            return DateTime.SpecifyKind(utcTime.AddHours(tzOffset), DateTimeKind.Local);
        }

        /// <summary>
        ///     Converts a date time to UTC time
        /// </summary>
        /// <param name="localTime">The date time to convert</param>
        /// <param name="timeZoneId">The time zone id of the location</param>
        /// <returns>The date time converted to UTC time</returns>
        public static DateTime GetUtcTime(DateTime localTime, string timeZoneId)
        {
            // Values already marked UTC are returned as they are, so converting twice does not
            // shift the time twice.
            if (localTime == DateTime.MinValue || localTime.Kind == DateTimeKind.Utc)
            {
                return localTime;
            }

            // The offset is looked up using the local value, so near a daylight saving change it
            // may be the offset for a time an hour away.
            double tzOffset = TimeZoneHelper.GetTimeZoneOffset(timeZoneId, localTime);
            return DateTime.SpecifyKind(localTime.AddHours(-tzOffset), DateTimeKind.Utc);
        }

        #endregion
    }
}
