using System;
using System.Collections.Generic;
using Syrator.Foundation.Serialization.Xml;

namespace Syrator.Foundation
{
    /// <summary>
    /// Reads and writes whole documents: the root element carries the given name and holds the object.
    /// </summary>
    public static class XmlSerializer
    {
        /// <summary>
        /// Returns default(T) when the root element has another name.
        /// </summary>
        public static T ReadObject<T>(string name, string xml) where T : IXmlSerialize, new()
        {
            return new XmlReader().Load<T>(name, xml);
        }

        /// <summary>
        /// Reads as ReadObject does, but no registered intercept runs.
        /// </summary>
        public static T ReadObjectNoIntercepts<T>(string name, string xml) where T : IXmlSerialize, new()
        {
            return new XmlReader(false).Load<T>(name, xml);
        }

        /// <summary>
        /// The root's "Type" attribute picks the concrete type from nameTypeMap.
        /// </summary>
        public static T ReadObjectTyped<T>(string name, string xml, Dictionary<string, Type> nameTypeMap) where T : IXmlSerialize
        {
            return new XmlReader().LoadTyped<T>(name, xml, nameTypeMap);
        }

        /// <summary>
        /// Registrations are process-wide and apply to every later read.
        /// </summary>
        public static void RegisterIntercepts(IEnumerable<XmlSerializationIntercept> intercepts)
        {
            foreach (var intercept in intercepts)
            {
                XmlReader.RegisterIntercept(intercept);
            }
        }

        public static string WriteObject<T>(string name, T value, XmlWriteOptions options = XmlWriteOptions.None) where T : IXmlSerialize
        {
            var writer = new XmlWriter(name, options);
            writer.WriteRoot(value);
            return writer.Save();
        }

        /// <summary>
        /// typeNameMap must hold the runtime type of value; its name is written in the root's "Type" attribute.
        /// </summary>
        public static string WriteObjectTyped(string name, Dictionary<Type, string> typeNameMap, IXmlSerialize value, XmlWriteOptions options = XmlWriteOptions.None)
        {
            var writer = new XmlWriter(name, options);
            writer.WriteRootTyped(typeNameMap, value);
            return writer.Save();
        }
    }
}
