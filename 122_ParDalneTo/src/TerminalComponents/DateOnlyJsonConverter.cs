using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Writes a DateTime as its date alone ("yyyy-MM-dd") and reads it back as midnight.
    /// </summary>
    public class DateOnlyJsonConverter : JsonConverter<DateTime>
    {
        internal const string Format = "yyyy-MM-dd";

        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return DateTime.ParseExact(reader.GetString()!, Format, CultureInfo.InvariantCulture);
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString(Format, CultureInfo.InvariantCulture));
        }
    }
}
