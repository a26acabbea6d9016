using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace IxriNor
{
    /// <summary>
    /// The simulator's XML of requests and responses: without declaration or namespaces, indented
    /// when asked.
    /// </summary>
    public class IxriNorRequestResponseXMLSerializer : IRequestResponseSerializer
    {
        public T DeserializeResponse<T>(string xmlStr)
        {
            using (var reader = new StringReader(xmlStr))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public string SerializeRequest<T>(T value, bool formatOutput = true) where T : BraraVoBaseRequestResponse
        {
            var output = new StringBuilder();
            var settings = new XmlWriterSettings { Indent = formatOutput, OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.None };
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            using (var writer = XmlWriter.Create(output, settings))
                new XmlSerializer(typeof(T)).Serialize(writer, value, namespaces);
            return value.GetAuxiliaryFields(output.ToString());
        }
    }
}
