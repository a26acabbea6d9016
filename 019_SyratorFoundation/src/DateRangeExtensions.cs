/*
 * Extension methods on DateRange that convert its ends to UTC, measure and enumerate its calendar
 * days, test overlap and split it around excluded dates. GetDuration feeds GetDayCount, which
 * feeds GetDates and ForEachDay, so a default End counts as a one-day range in all of them. Reduce
 * works on whole days and returns the pieces left after excluded days are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Foundation
{
    public static class DateRangeExtensions
    {
        public static DateRange EnsureUtc(this DateRange dateRange)
        {
            if (dateRange.Start.Kind == DateTimeKind.Utc && dateRange.End.Kind == DateTimeKind.Utc)
            {
                return dateRange;
            }

            var start = MakeUtc(dateRange.Start);
            var end = MakeUtc(dateRange.End);

            return new DateRange(start, end);
        }

        public static void ForEachDay(this DateRange dateRange, Action<DateTime> action)
        {
            foreach (var date in GetDates(dateRange))
            {
                action(date);
            }
        }

        public static DateTime[] GetDates(this DateRange dateRange)
        {
            var count = GetDayCount(dateRange);
            // Each date is Start plus whole days, so it keeps Start's time of day; if End is two
            // or more days before Start, count is negative and Enumerable.Range throws.
            return Enumerable.Range(0, count).Select(i => dateRange.Start.AddDays(i)).ToArray();
        }

        public static int GetDayCount(this DateRange dateRange)
        {
            // Days truncates partial days: Start Jan 1 10:00 and End Jan 3 09:00 give 1 day 23
            // hours, so 2 days are counted.
            return GetDuration(dateRange).Days + 1;
        }

        public static TimeSpan GetDuration(this DateRange dateRange)
        {
            var end = dateRange.End;
            // A default End, DateTime's zero value, is treated as equal to Start, giving a zero
            // duration.
            if (end == new DateTime())
            {
                end = dateRange.Start;
            }
            return end - dateRange.Start;
        }

        public static bool Intersects(this DateRange dateRange, DateRange otherDateRange)
        {
            // Both ends are inclusive, so ranges that touch at a single instant intersect.
            return !(dateRange.Start > otherDateRange.End) && !(otherDateRange.Start > dateRange.End);
        }

        private static DateTime MakeUtc(DateTime dateTime)
        {
            switch (dateTime.Kind)
            {
                case DateTimeKind.Unspecified:
                    {
                        // Unspecified values keep their ticks and are only relabelled as UTC with
                        // no clock shift; Local values are converted.
                        dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Utc);
                        break;
                    }

                case DateTimeKind.Local:
                    {
                        dateTime = dateTime.ToUniversalTime();
                        break;
                    }
            }

            return dateTime;
        }

        public static List<DateRange> Reduce(this DateRange dateRange, HashSet<DateTime> excludedDates)
        {
            var dateRanges = new List<DateRange>();

            // Excluded dates become distinct calendar days inside the range, sorted ascending,
            // which the trimming loops below rely on.
            var trueDates = excludedDates.Select(i => i.Date).Distinct().Where(i => i >= dateRange.Start.Date && i <= dateRange.End.Date).OrderBy(i => i).ToArray();
            if (trueDates.Length == 0)
            {
                dateRanges.Add(dateRange);
                return dateRanges;
            }

            var dateSpan = dateRange.End.Date - dateRange.Start.Date;
            // Uses the span between calendar days, so time-of-day parts do not affect this
            // shortcut.
            if (dateSpan.Days + 1 == trueDates.Length)
            {
                return dateRanges;
            }

            DateTime trueStart = dateRange.Start.Date;
            // Moves the start past a run of excluded days at the beginning, stopping at the first
            // excluded day beyond it.
            for (var i = 0; i < trueDates.Length; i++)
            {
                if (trueStart < trueDates[i])
                {
                    break;
                }
                if (trueStart == trueDates[i])
                {
                    trueStart = trueStart.AddDays(1);
                }
            }

            DateTime trueEnd = dateRange.End.Date;
            for (var i = trueDates.Length - 1; i >= 0; i--)
            {
                if (trueEnd > trueDates[i])
                {
                    break;
                }
                if (trueEnd == trueDates[i])
                {
                    trueEnd = trueEnd.AddDays(-1);
                }
            }
            if (trueEnd < trueStart)
            {
                return dateRanges;
            }

            // Only exclusions strictly inside the trimmed range split it; the pieces built from
            // here hold midnight dates, not the original times of day.
            trueDates = trueDates.Where(i => i > trueStart && i < trueEnd).ToArray();
            if (trueDates.Length == 0)
            {
                return new List<DateRange>() { new DateRange(trueStart, trueEnd) };
            }

            var currentStart = trueStart;
            // Example: Jan 1 to Jan 10 excluding Jan 1, 4, 5 and 10 trims to Jan 2 to Jan 9, emits
            // Jan 2 to Jan 3, skips the run 4 and 5 to restart at Jan 6, and ends with Jan 6 to
            // Jan 9.
            for (var i = 0; i < trueDates.Length; )
            {
                var currentEnd = trueDates[i].AddDays(-1);
                var currentDateRange = new DateRange(currentStart, currentEnd);
                dateRanges.Add(currentDateRange);

                currentStart = trueDates[i].AddDays(1);
                var j = i + 1;
                for (; j < trueDates.Length && currentStart == trueDates[j]; j++)
                {
                    currentStart = currentStart.AddDays(1);
                }
                i = j;
            }

            var extraDateRange = new DateRange(currentStart, trueEnd);
            dateRanges.Add(extraDateRange);

            return dateRanges;
        }
    }
}
