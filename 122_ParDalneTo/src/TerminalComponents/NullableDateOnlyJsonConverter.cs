/*
 * System.Text.Json converter for nullable DateTime that reads and writes the date string with
 * DateOnlyJsonConverter.Format under the invariant culture, mapping JSON null to and from a null
 * value.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// As <see cref="DateOnlyJsonConverter" />, keeping null as null.
    /// </summary>
    public class NullableDateOnlyJsonConverter : JsonConverter<DateTime?>
    {
        /// <summary>
        /// With HandleNull true the serializer passes null tokens and null values to Read and Write
        /// instead of handling them itself, which is what the null branches below rely on.
        /// </summary>
        public override bool HandleNull => true;

        public override DateTime? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.TokenType == JsonTokenType.Null
                ? null
                : DateTime.ParseExact(reader.GetString()!, DateOnlyJsonConverter.Format, CultureInfo.InvariantCulture);
        }

        public override void Write(Utf8JsonWriter writer, DateTime? value, JsonSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStringValue(value.Value.ToString(DateOnlyJsonConverter.Format, CultureInfo.InvariantCulture));
        }
    }
}
