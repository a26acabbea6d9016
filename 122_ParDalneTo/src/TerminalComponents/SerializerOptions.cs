/*
 * Provides one shared JSON configuration, built once, for envelopes and S3 order payloads. It
 * writes camelCase property names and writes enums as camelCase strings. The converter's second
 * argument lets integer enum values still be read.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Par.DalneTo.TerminalComponents
{
    [ExcludeFromCodeCoverage]
    internal static class SerializerOptions
    {
        public static JsonSerializerOptions Default { get; } = CreateDefaultSerializerOptions();

        private static JsonSerializerOptions CreateDefaultSerializerOptions()
        {
            return new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                Converters =
                {
                    new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true)
                }
            };
        }
    }
}
