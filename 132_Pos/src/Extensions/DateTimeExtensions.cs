using System;

namespace Pos.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The same instant as a UTC value: a local time is converted, and a time of unspecified
        /// kind is taken to be UTC already.
        /// </summary>
        public static DateTime EnsureUtcDateTime(this DateTime value)
        {
            if (value.Kind == DateTimeKind.Local)
                return value.ToUniversalTime();
            return value.Kind == DateTimeKind.Utc ? value : DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
    }
}
