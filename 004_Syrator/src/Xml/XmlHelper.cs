using System;
using System.IO;

namespace Syrator.Xml
{
    /// <summary>
    /// Loads and saves objects as XML files through the .NET XmlSerializer, so the XmlAttribute, XmlIgnore and
    /// DefaultValue attributes of the types decide the form.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// A file that does not hold the type throws InvalidOperationException.
        /// </summary>
        public static object LoadObjectFromFile(Type type, string filename)
        {
            using (var stream = File.OpenRead(filename))
            {
                return new System.Xml.Serialization.XmlSerializer(type).Deserialize(stream);
            }
        }

        /// <summary>
        /// Replaces the file when it exists.
        /// </summary>
        public static void SaveObjectToFile(object value, string filename)
        {
            using (var stream = File.Create(filename))
            {
                new System.Xml.Serialization.XmlSerializer(value.GetType()).Serialize(stream, value);
            }
        }
    }
}
