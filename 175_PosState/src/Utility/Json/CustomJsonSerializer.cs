using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pos.State.Utility.Json
{
    /// <summary>
    /// Reads a polymorphic base type: the numeric discriminator property picks the concrete class
    /// from the base type's <see cref="JsonConverterPolyAttribute"/>s. Writes the runtime class.
    /// </summary>
    public class CustomJsonSerializer<TModel> : JsonConverter<TModel>, ICustomJsonSerializer
    {
        public JsonEncodedText DiscriminatorPropertyName { get; set; }

        public override bool CanConvert(Type typeToConvert)
        {
            // Only the annotated base type itself; the concrete classes use the default converter.
            return typeToConvert == typeof(TModel);
        }

        public override TModel Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null)
            {
                return default(TModel);
            }

            // The reader is a struct: the copy looks for the discriminator while the original
            // stays on the object start for the full read.
            var readerClone = reader;
            byte? discriminatorValue = null;
            var depth = readerClone.CurrentDepth;
            while (readerClone.Read() && !(readerClone.TokenType == JsonTokenType.EndObject && readerClone.CurrentDepth == depth))
            {
                if (readerClone.TokenType == JsonTokenType.PropertyName && readerClone.CurrentDepth == depth + 1
                    && readerClone.ValueTextEquals(DiscriminatorPropertyName.EncodedUtf8Bytes))
                {
                    readerClone.Read();
                    discriminatorValue = readerClone.GetByte();
                    break;
                }

                if (readerClone.TokenType == JsonTokenType.StartObject || readerClone.TokenType == JsonTokenType.StartArray)
                {
                    readerClone.Skip();
                }
            }

            var concreteType = ((JsonConverterPolyAttribute[])typeToConvert.GetCustomAttributes(typeof(JsonConverterPolyAttribute), false))
                .FirstOrDefault(i => i.DiscriminatorValue == discriminatorValue)?.Discriminator;
            if (concreteType == null)
            {
                throw new JsonException($"No concrete type of {typeToConvert.Name} for {DiscriminatorPropertyName} {discriminatorValue}.");
            }

            return (TModel)JsonSerializer.Deserialize(ref reader, concreteType, options);
        }

        public override void Write(Utf8JsonWriter writer, TModel value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
}
