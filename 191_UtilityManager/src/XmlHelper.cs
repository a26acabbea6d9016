/*
 * Converts API objects to and from XML text with XmlSerializer, writing without a declaration or
 * namespace attributes and reading with DTDs refused. Two helpers parse the text to read its root
 * name or to reflow it onto one line.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace UtilityManager
{
    /// <summary>
    /// XML of the API: the POS requests and responses without declaration or namespaces.
    /// </summary>
    public static class XmlHelper
    {
        public static string SerializeXml(object obj)
        {
            var namespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding its
            // xsi and xsd declarations to the root.
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false) };
            using (var writer = new StringWriter())
            using (var xmlWriter = XmlWriter.Create(writer, settings))
            {
                new XmlSerializer(obj.GetType()).Serialize(xmlWriter, obj, namespaces);
                // Pushes the writer's buffered output into the StringWriter before it is read;
                // without this the returned text can be cut short.
                xmlWriter.Flush();
                return writer.ToString();
            }
        }

        public static object DeSerializeXml(string strXml, Type type)
        {
            // Trimming lets text with whitespace before an XML declaration parse. With
            // DtdProcessing set to Prohibit, a document that contains a DOCTYPE throws, and the
            // null resolver loads no external resources.
            using (var reader = new StringReader(strXml.Trim()))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                return new XmlSerializer(type).Deserialize(xmlReader);
            }
        }

        public static string GetRootTagNameFromXml(string strXml)
        {
            // Gives the local name only, so a prefixed root p:Sale yields Sale; malformed text
            // throws XmlException.
            return XDocument.Parse(strXml.Trim()).Root.Name.LocalName;
        }

        public static string PrintXml(string strXml)
        {
            try
            {
                // Parsing drops insignificant whitespace and DisableFormatting writes without
                // indentation, so the result is compact. Text that fails to parse is returned
                // unchanged.
                return XDocument.Parse(strXml.Trim()).ToString(SaveOptions.DisableFormatting);
            }
            catch (XmlException)
            {
                return strXml;
            }
        }
    }
}
