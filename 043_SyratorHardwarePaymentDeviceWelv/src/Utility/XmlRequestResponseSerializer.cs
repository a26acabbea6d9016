/*
 * Converts request objects to namespace-free XML fragments and parses XML responses back into
 * typed objects. After serialization, the request's own GetAuxiliaryFields gets the XML text and
 * can rewrite it before it is returned.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Utility
{
    internal class XmlRequestResponseSerializer : IRequestResponseSerializer
    {
        public string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse
        {
            StringBuilder sb = new StringBuilder();

            // No XML declaration is written. Indenting follows formatOutput, and when indenting
            // each attribute goes on its own line.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = formatOutput,
                NewLineHandling = NewLineHandling.None,
                OmitXmlDeclaration = true,
                NewLineOnAttributes = true,
                IndentChars = "   ",
                NewLineChars = System.Environment.NewLine
            };

            // Mapping the empty prefix to the empty namespace stops the serializer from adding xsi
            // and xsd namespace attributes to the root.
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");

            // The writer must be disposed before reading the builder, or buffered output could be
            // missing from the string.
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                XmlSerializer serilizer = new XmlSerializer(typeof(T));
                serilizer.Serialize(writer, value, namespaces);
            }

            var xml = sb.ToString();
            return value.GetAuxiliaryFields(xml);
        }

        public T DeserializeResponse<T>(string xmlStr)
        {
            T result;

            // The response must match the XML shape of T; malformed or mismatched text throws from
            // Deserialize.
            XmlSerializer serilizer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xmlStr))
            {
                result = (T)serilizer.Deserialize(reader);
            }

            return result;
        }
    }
}
