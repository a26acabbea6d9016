/*
 * Serializes any value to indented JSON with System.Text.Json, building new options on each call.
 */
using System.Text.Json;

namespace Syrator.Integration.OrderEvents
{
    public static class JsonSerializerExtensions
    {
        public static string SerializePrettify<TValue>(this TValue type)
        {
            var serializationOptions = new JsonSerializerOptions { WriteIndented = true };

            return JsonSerializer.Serialize(value: type, options: serializationOptions);
        }
    }
}
