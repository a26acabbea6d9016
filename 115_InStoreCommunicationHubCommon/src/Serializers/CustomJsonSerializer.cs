/*
 * Converter for polymorphic JSON keyed on a discriminator property. Write stores the runtime
 * type's short name in that property and serializes by the runtime type. Read peeks at the first
 * property, matches its string against the JsonConverterPoly types on the target, then
 * deserializes the whole object as the matched type.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System;

namespace InStore.CommunicationHub.Common.Serializers;

public class CustomJsonSerializer<TModel> : JsonConverter<TModel>, ICustomJsonSerializer
{
    public JsonEncodedText DiscriminatorPropertyName { get; set; }

    public override TModel Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null || reader.TokenType == JsonTokenType.None)
        {
            return default(TModel);
        }

        // Copying the struct reader allows a look-ahead while the original stays on the object's
        // start, so the whole object can still be deserialized.
        Utf8JsonReader readerClone = reader;
        if (readerClone.Read())
        {
            if (readerClone.TokenType == JsonTokenType.PropertyName)
            {
                Type discriminatorType;
                // Only the first property is checked; if it is not the discriminator, the object
                // is skipped and default is returned.
                if (readerClone.ValueTextEquals(DiscriminatorPropertyName.EncodedUtf8Bytes))
                {
                    readerClone.Read();
                    string? typeValue = readerClone.GetString();
                    if (typeValue is null)
                    {
                        return default(TModel);
                    }

                    // Matching is on Type.Name, for example "OrderResponse", the same short name
                    // that Write stores.
                    discriminatorType = ((JsonConverterPolyAttribute[]) typeToConvert.GetCustomAttributes(typeof(JsonConverterPolyAttribute), false))
                        ?.FirstOrDefault(i => i.Discriminator.Name == typeValue)?.Discriminator!;
                    
                    if (discriminatorType is null)
                    {
                        return default(TModel);
                    }

                    return (TModel?) JsonSerializer.Deserialize(ref reader, discriminatorType, options);
                }
            }
        }
        reader.Skip();
        return default(TModel);
    }

    public override void Write(Utf8JsonWriter writer, TModel value, JsonSerializerOptions options)
    {
        Type current = value.GetType();
        PropertyInfo property = current.GetProperty(DiscriminatorPropertyName.ToString());
        // Overwrites the discriminator before writing, so Type becomes "OrderResponse" for an
        // OrderResponse instance.
        property?.SetValue(value, current.Name);
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}
