/*
 * Json.NET converter, applied per property, that always reads the value as the concrete type T
 * whatever the declared type is. Because CanWrite is false, writing is left to the default
 * serializer and WriteJson is not reached.
 */
using Newtonsoft.Json;
using System;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.JsonConverters
{
    public class ConcreteConverter<T> : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanRead => true;

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return serializer.Deserialize<T>(reader);
        }
    }
}
