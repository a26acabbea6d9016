using Newtonsoft.Json;

namespace Pos.Contactless.Providers.Utility
{
    /// <summary>
    /// JSON (de)serialization of the provider's requests and responses.
    /// </summary>
    public class JsonSerialzer : IJsonSerialzer
    {
        public T DeserializeResponse<T>(string xmlStr)
        {
            return JsonConvert.DeserializeObject<T>(xmlStr);
        }

        public string SerializeRequest<T>(T value, bool formatOutput = true)
        {
            return JsonConvert.SerializeObject(value, formatOutput ? Formatting.Indented : Formatting.None);
        }
    }
}
