/*
 * Names one concrete type for the discriminator lookup; the attribute can be repeated on a class.
 */
namespace InStore.CommunicationHub.Common.Serializers;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class JsonConverterPolyAttribute : Attribute
{
    public Type Discriminator { get; set; }
    
    public JsonConverterPolyAttribute(Type discriminator)
    {
        Discriminator = discriminator;
    }
}
