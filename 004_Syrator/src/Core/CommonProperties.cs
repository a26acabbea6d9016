/*
 * Fixed key strings for exception data; ExceptionExtensions uses the correlation and location keys
 * when writing Exception.Data.
 */
namespace Syrator.Core
{
    internal static class CommonProperties
    {
        public static string CorrelationId { get; } = "correlationId";

        public static string CustomerId { get; } = "customerId";

        public static string GroupId { get; } = "groupId";

        public static string LocationId { get; } = "locationId";

        public static string Source { get; } = "source";
    }
}
