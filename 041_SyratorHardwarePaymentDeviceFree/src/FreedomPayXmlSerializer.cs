using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Pos.Utilities;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// FreedomPay message serializer.
    /// </summary>
    public class FreedomPayXmlSerializer : IFreedomPayXmlSerializer
    {
        /// <summary>
        /// Deserializes a Freedom Pay's associated response XML to the native Syrator data model. If this method returns a
        /// nested member set to null, it means the corresponding element and its descendents were not found. This
        /// is expected. For example, if a Freedom Pay Void request returns no errors, no error elements will be present in
        /// the XML response and the "AuthoriztionErrors" object will be set to null.
        /// </summary>
        /// <typeparam name="T"><see cref="IFreedomPayResponse" /> serializable to XML.</typeparam>
        /// <param name="xmlStr">XML string that represents the <see cref="IFreedomPayResponse" />.</param>
        /// <returns>A <see cref="IFreedomPayResponse" /> created from an XML file.</returns>
        public T DeserializeResponse<T>(string xmlStr)
        {
            // Missing elements leave nested members null instead of throwing; malformed XML still
            // throws.
            T response;
            // A new serializer is built on each call for the type in question.
            var serializer = new XmlSerializer(typeof(T));
            using (TextReader stringReader = new StringReader(xmlStr))
            {
                response = (T)serializer.Deserialize(stringReader);
            }

            return response;
        }

        /// <summary>
        /// <para>Serializes an object into Freedom Pay's required XML data model.</para>
        /// </summary>
        /// <typeparam name="T"><see cref="FreedomPayBaseRequest" /> serializable to XML.</typeparam>
        /// <param name="value">A <see cref="FreedomPayBaseRequest" /> object that should be serialized into XML.</param>
        /// <param name="formatOutput">True to indented and add new lines to the XML string, false for no indent.</param>
        /// <returns>The resulting XML output, as a string.</returns>
        /// <exception cref="InvalidOperationException">An error occurred during serialization. The original exception is available using the System.Exception.InnerException property.</exception>
        public string SerializeRequest<T>(T value, bool formatOutput = true) where T : FreedomPayBaseRequest
        {
            var sb = new StringBuilder();

            // With formatOutput false, Indent is off, so the output is a single line with no
            // indent and no XML declaration.
            var xmlWriterSettings = new XmlWriterSettings()
            {
                Indent = formatOutput,
                NewLineHandling = NewLineHandling.None,
                OmitXmlDeclaration = true,
                NewLineOnAttributes = true,
                IndentChars = "   ",
                NewLineChars = Environment.NewLine
            };

            // The empty prefix and namespace stop the serializer from adding its default xsi and
            // xsd namespace attributes to the root.
            var xmlns = new XmlSerializerNamespaces();
            xmlns.Add("", "");

            using (var xmlWriter = XmlWriter.Create(sb, xmlWriterSettings))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(xmlWriter, value, xmlns);
            }

            return sb.ToString();
        }
    }
}
