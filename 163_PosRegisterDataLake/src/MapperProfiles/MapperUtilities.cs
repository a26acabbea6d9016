/*
 * Offers helpers for the mapper profiles: a DateTime to DateTimeOffset conversion and a
 * default-to-null conversion.
 */
using System;

namespace Pos.Register.DataLake.MapperProfiles {

    internal class MapperUtilities {

        public static DateTimeOffset ConvertDateTime(DateTime dateTime)
        {
            // Unspecified times are read as UTC, giving offset zero. Local times take the
            // machine's local offset.
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
            }
            return new DateTimeOffset(dateTime);
        }

        public static T? ResolveNullable<T>(T value) where T : struct, IEquatable<T> {
            // A value equal to its type's default becomes null, for example 0 or Guid.Empty. A
            // real zero therefore cannot be told apart from an unset value.
            return value.Equals(default(T)) ? (T?)null : value;
        }
    }
}
