/*
 * Serializes requests to JSON and parses responses from JSON with Newtonsoft. Unlike the XML
 * serializer, it skips GetAuxiliaryFields and does not use formatOutput.
 */
using Newtonsoft.Json;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Utility
{
    internal class JsonRequestResponseSerializer : IRequestResponseSerializer
    {
        public T DeserializeResponse<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        public string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
