using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pos.State.Utility.Json
{
    /// <summary>
    /// Gives the annotated base type a <see cref="CustomJsonSerializer{TModel}"/> that reads the
    /// named discriminator property to choose the concrete class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomJsonConverterAttribute : JsonConverterAttribute
    {
        public CustomJsonConverterAttribute(string discriminatorPropertyName)
        {
            DiscriminatorPropertyName = discriminatorPropertyName;
        }

        public string DiscriminatorPropertyName { get; }

        public override JsonConverter CreateConverter(Type typeToConvert)
        {
            var jsonSerializer = (ICustomJsonSerializer)Activator.CreateInstance(typeof(CustomJsonSerializer<>).MakeGenericType(typeToConvert));
            jsonSerializer.DiscriminatorPropertyName = JsonEncodedText.Encode(DiscriminatorPropertyName);
            return (JsonConverter)jsonSerializer;
        }
    }
}
