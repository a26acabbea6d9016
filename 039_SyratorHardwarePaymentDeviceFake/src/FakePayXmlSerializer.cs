/*
 * Converts between objects and XML text using XmlSerializer. Responses are read from a string into
 * any requested type, while requests can be written only for types derived from
 * FakePayBaseRequest. A new serializer is built on each call and no state is kept between calls.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class FakePayXmlSerializer : IFakePayXmlSerializer
    {
        public T DeserializeResponse<T>(string xmlStr)
        {
            T result;
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xmlStr))
            {
                // XML that doesn't match the type's shape makes Deserialize throw, and nothing
                // here catches it.
                result = (T)serializer.Deserialize(reader);
            }

            return result;
        }

        public string SerializeRequest<T>(T value, bool formatOutput = true) where T : FakePayBaseRequest
        {
            var sb = new StringBuilder();
            var settings = new XmlWriterSettings()
            {
                Indent = formatOutput,
                NewLineHandling = NewLineHandling.None,
                OmitXmlDeclaration = true,
                NewLineOnAttributes = true,
                IndentChars = "   ",
                NewLineChars = System.Environment.NewLine
            };
            var xmlns = new XmlSerializerNamespaces();
            xmlns.Add("", "");    // suppress namespaces in output using an empty prefix
            using (var writer = XmlWriter.Create(sb, settings))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, value, xmlns);
            }

            return sb.ToString();
        }
    }
}
