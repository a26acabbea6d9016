using System.Text.Json;
using Par.DalneTo.Models.Version1;

namespace Par.DalneTo.TerminalComponents.Models
{
    internal static class Mapper
    {
        /// <summary>
        /// A copy of the order as the feed message, so trimming the message for S3 leaves the
        /// order itself whole.
        /// </summary>
        public static OrderUpdatedEvent ToOrderUpdatedEvent(Order order)
        {
            var buffer = JsonSerializer.SerializeToUtf8Bytes(order, SerializerOptions.Default);
            return JsonSerializer.Deserialize<OrderUpdatedEvent>(buffer, SerializerOptions.Default)!;
        }
    }
}
