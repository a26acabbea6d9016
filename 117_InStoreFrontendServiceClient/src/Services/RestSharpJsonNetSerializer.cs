/*
 * RestSharp serializer backed by Json.NET, attached to requests that carry a body. Serialize
 * writes the object as indented JSON with double quotes, using either a default JsonSerializer or
 * a supplied one whose settings then apply.
 */
using System.IO;
using Newtonsoft.Json;
using RestSharp.Serializers;

namespace InStoreFrontendService.Client.Services
{
    public class RestSharpJsonNetSerializer : ISerializer
    {
        private readonly JsonSerializer _serializer;

        public string ContentType { get; set; }
        public string DateFormat { get; set; }
        public string Namespace { get; set; }
        public string RootElement { get; set; }

        public RestSharpJsonNetSerializer()
        {
            ContentType = "application/json";
            _serializer = new JsonSerializer();
        }

        /// <summary>
        /// Settings such as converters come from the supplied serializer, but formatting and quote
        /// character are still set on each call.
        /// </summary>
        public RestSharpJsonNetSerializer(JsonSerializer serializer)
        {
            ContentType = "application/json";
            _serializer = serializer;
        }

        public string Serialize(object obj)
        {
            using (var stringWriter = new StringWriter())
            {
                using (var jsonTextWriter = new JsonTextWriter(stringWriter))
                {
                    jsonTextWriter.Formatting = Formatting.Indented;
                    jsonTextWriter.QuoteChar = '"';

                    _serializer.Serialize(jsonTextWriter, obj);

                    return stringWriter.ToString();
                }
            }
        }
    }
}
