using System;

namespace InStoreFrontendService.TerminalClient.Mapping
{
    /// <summary>
    /// The main mapper configuration extensions entrypoint
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Sets the UTC kind of the source DateTime, if not specified.
        /// </summary>
        /// <param name="dateTime">The source DateTime.</param>
        /// <returns>A valid DateTime.</returns>
        public static DateTime SetUtcIfNotSpecified(this DateTime dateTime)
        {
            // Only Unspecified values are relabelled as Utc, with ticks unchanged: 10:00
            // Unspecified becomes 10:00 Utc, not a converted time. Local and Utc values pass
            // through untouched.
            return dateTime.Kind == DateTimeKind.Unspecified
                ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc)
                : dateTime;
        }

        /// <summary>
        /// Sets the UTC kind of the source DateTime, if not specified, preserving null.
        /// </summary>
        /// <param name="dateTime">The source DateTime.</param>
        /// <returns>A valid DateTime, or null.</returns>
        public static DateTime? SetUtcIfNotSpecified(this DateTime? dateTime)
            => !dateTime.HasValue
                ? (DateTime?)null
                : dateTime.Value.SetUtcIfNotSpecified();
    }
}
