namespace Syrator
{
    public static class NullableHelper
    {
        /// <summary>
        /// True when the value is null or its type's default (zero for numbers).
        /// </summary>
        public static bool IsNullOrZero<T>(this T? value) where T : struct
        {
            return !value.HasValue || value.Value.Equals(default(T));
        }
    }
}
