/*
 * Static helpers for mapping settings: they turn nullable dates and times into non-null DateTime
 * values, build DateRange values, and create ArgumentException objects for unexpected enum values,
 * which callers then throw.
 */
using Syrator.Foundation;
using System;

namespace Pos.Settings.Translation.Settings
{
    public class MapperUtilities
    {
        #region Methods

        public static DateRange CreateDateRange(DateTime? fromDate, DateTime? toDate)
        {
            if (fromDate.HasValue || toDate.HasValue)
            {
                // A missing end becomes DateTime.MinValue through GetDate, so setting only toDate
                // gives a range from DateTime.MinValue to toDate.
                return new DateRange(GetDate(fromDate), GetDate(toDate));
            }

            return new DateRange();
        }

        internal static ArgumentException CreateInvalidEnumValueException<T>(T enumValue)
                    where T : struct
        {
            return new ArgumentException($"Invalid {typeof(T).Name} value. Value =  {typeof(T).Name}.{enumValue.ToString()}.");
        }

        internal static ArgumentException CreateInvalidEnumValueException<T>(T? enumValue)
                    where T : struct
        {
            if (!enumValue.HasValue)
            {
                return new ArgumentException($"Invalid {typeof(T).Name} value. Value is null.");
            }

            // Value has type T, so this resolves to the non-nullable overload.
            return CreateInvalidEnumValueException(enumValue.Value);
        }

        public static DateTime GetDate(DateTime? dateTime) => dateTime ?? DateTime.MinValue;

        public static DateTime GetDateTime(TimeSpan? timeSpan)
        {
            if (timeSpan.HasValue)
            {
                // Keeps only the Hours, Minutes and Seconds of the span: 1.02:30:15.5 gives
                // 02:30:15 on year 1, January 1. A negative span gives negative parts, and the
                // DateTime constructor throws.
                return new DateTime(1, 1, 1, timeSpan.Value.Hours, timeSpan.Value.Minutes, timeSpan.Value.Seconds);
            }

            return DateTime.MinValue;
        }

        #endregion Methods
    }
}
