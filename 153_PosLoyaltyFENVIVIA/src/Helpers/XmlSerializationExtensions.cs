using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Helpers
{
    /// <summary>
    /// The XML text of the loyalty messages and of the balance data kept on the order.
    /// </summary>
    public static class XmlSerializationExtensions
    {
        /// <summary>
        /// The object as XML without the declaration and without the xsi/xsd namespaces; null for
        /// a null object.
        /// </summary>
        public static string SerializeWithoutDeclaration<T>(this T value)
        {
            if (value == null)
            {
                return null;
            }

            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(value.GetType()).Serialize(writer, value, namespaces);
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// The object read back from XML text; the default of T for empty text.
        /// </summary>
        public static T XmlDeserializeFromString<T>(this string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return default(T);
            }

            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
