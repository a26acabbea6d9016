/*
 * Declares serialization of requests and deserialization of responses, with formatted output on by
 * default.
 */
namespace Pos.Contactless.Providers.Utility
{
    public interface IJsonSerialzer
    {
        T DeserializeResponse<T>(string xmlStr);

        string SerializeRequest<T>(T value, bool formatOutput = true);
    }
}
