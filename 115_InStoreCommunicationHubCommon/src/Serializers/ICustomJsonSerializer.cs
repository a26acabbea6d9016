/*
 * Lets the attribute set the discriminator name without knowing the generic argument.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace InStore.CommunicationHub.Common.Serializers;

public interface ICustomJsonSerializer
{
    JsonEncodedText DiscriminatorPropertyName { get; set; }
}
