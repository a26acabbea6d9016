/*
 * Attribute that makes System.Text.Json use a CustomJsonSerializer for the class it is placed on.
 * CreateConverter uses reflection to close the generic serializer over the annotated type, hands
 * it the discriminator property name in JSON-encoded form, and returns it as the converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace InStore.CommunicationHub.Common.Serializers;

public class CustomJsonConverterAttribute : JsonConverterAttribute
{
    public string DiscriminatorPropertyName { get; set; }
    
    public CustomJsonConverterAttribute(string discriminatorPropertyName)
    {
        DiscriminatorPropertyName = discriminatorPropertyName;
    }

    public override JsonConverter CreateConverter(Type typeToConvert)
    {
        ICustomJsonSerializer jsonSerializer = (ICustomJsonSerializer) Activator.CreateInstance(typeof (CustomJsonSerializer<>).MakeGenericType(typeToConvert));
        
        jsonSerializer.DiscriminatorPropertyName = JsonEncodedText.Encode(DiscriminatorPropertyName);

        return jsonSerializer as JsonConverter;
    }
}
