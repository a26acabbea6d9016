/*
 * Exposes the pre-encoded System.Text.Json property name used as a type discriminator.
 */
using System.Text.Json;

namespace Pos.State.Utility.Json
{
    public interface ICustomJsonSerializer
    {
        JsonEncodedText DiscriminatorPropertyName { get; set; }
    }
}
