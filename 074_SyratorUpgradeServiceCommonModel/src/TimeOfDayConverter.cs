using System;
using Newtonsoft.Json;

namespace Syrator.UpgradeService.Common.Models
{
    /// <summary>
    /// Writes a TimeOfDay as its "hh:mm:ss" text and reads it back from that text.
    /// </summary>
    public class TimeOfDayConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(TimeOfDay);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            return new TimeOfDay(Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value?.ToString());
        }
    }
}
