using System;
using Pos.Register.DataLake.MapperProfiles;

namespace Pos.Core.Extensions
{
    /// <summary>
    /// The data-lake mapper's conversions, called as extension methods by the order profile.
    /// </summary>
    public static class MappingExtensions
    {
        public static DateTimeOffset ConvertDateTime(this DateTime dateTime)
        {
            return MapperUtilities.ConvertDateTime(dateTime);
        }

        public static T? ResolveNullable<T>(this T value) where T : struct, IEquatable<T>
        {
            return MapperUtilities.ResolveNullable(value);
        }
    }
}
