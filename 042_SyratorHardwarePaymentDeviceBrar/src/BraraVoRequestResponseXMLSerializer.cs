using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// Serializes BraraVo requests and responses to/from an XML string.
    /// </summary>
    public class BraraVoRequestResponseXMLSerializer : IRequestResponseSerializer
    {
        /// <summary>
        /// Deserialize an XML string to a BraraVo response item.
        /// </summary>
        /// <typeparam name="T">Object type used in the deserialization.</typeparam>
        /// <param name="xmlStr">XML string.</param>
        /// <returns>Deserialized object.</returns>
        public T DeserializeResponse<T>(string xmlStr)
        {
            T reqResp;
            // A new serializer is built on every call; the reader is disposed before returning,
            // and malformed XML surfaces as an InvalidOperationException from Deserialize.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xmlStr))
            {
                reqResp = (T)serializer.Deserialize(reader);
            }

            return reqResp;
        }

        /// <summary>
        /// Serialize a BraraVo request item to an XML string.
        /// </summary>
        /// <typeparam name="T">Type of BraraVo request item.</typeparam>
        /// <param name="value">Item to serialize.</param>
        /// <param name="formatOutput">Set to true to put a break between each tag in the output.</param>
        /// <returns>Item as an XML string.</returns>
        public string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse
        {
            StringBuilder sbOutput = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = formatOutput;
            settings.NewLineHandling = NewLineHandling.None;
            settings.OmitXmlDeclaration = true;
            // This only has an effect when indentation is on, so with formatOutput false the
            // attributes stay on one line.
            settings.NewLineOnAttributes = true;
            settings.IndentChars = "   ";
            settings.NewLineChars = System.Environment.NewLine;
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from writing
            // the default xsi and xsd namespace declarations on the root element.
            ns.Add("", "");

            using (XmlWriter writer = XmlWriter.Create(sbOutput, settings))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(writer, value, ns);
            }

            // The returned string is the request's own post-processing of the XML, not the raw
            // serializer output, so callers never see sbOutput directly.
            return value.GetAuxiliaryFields(sbOutput.ToString());
        }
    }
}
