/*
 * XML read and write helpers for NameValuePair and NameValuePairs, plus a copy of a NameValuePairs
 * list. Each helper casts the interface to the concrete XmlReader or XmlWriter, so any other
 * implementation throws InvalidCastException. The list helpers store each pair as an Item element
 * through the single-pair helpers.
 */
using System;

namespace Syrator.Foundation
{
    public static class NameValuePairExtensions
    {
        public static NameValuePair ReadNameValuePair(this IXmlReader instance, string name, NameValuePair defaultValue)
        {
            var reader = (XmlReader)instance;
            return reader.ReadObject(name, defaultValue, () =>
            {
                return new NameValuePair(reader.ReadString("Name"), reader.ReadString("Value"));
            });
        }

        public static NameValuePairs ReadNameValuePairs(this IXmlReader instance, string name, NameValuePairs defaultValue)
        {
            var reader = (XmlReader)instance;
            return reader.ReadList<NameValuePairs, NameValuePair>(name, "Item", defaultValue, () =>
            {
                // Each item is read with a null default, passed on to the single-pair reader.
                return reader.ReadNameValuePair("Item", null);
            }, XmlReadListOptions.None);
        }

        public static void WriteNameValuePair(this IXmlWriter instance, string name, NameValuePair value)
        {
            var writer = (XmlWriter)instance;
            writer.WriteObject(name, value, () =>
            {
                writer.WriteString("Name", value.Name);
                writer.WriteString("Value", value.Value);
            });
        }

        public static void WriteNameValuePairs(this IXmlWriter instance, string name, NameValuePairs value)
        {
            var writer = (XmlWriter)instance;
            writer.WriteList<NameValuePair>(name, "Item", i =>
            {
                writer.WriteNameValuePair("Item", i);
            }, value);
        }

        public static NameValuePairs Clone(this NameValuePairs source)
        {
            // A null source gives null.
            if (ReferenceEquals(source, null))
            {
                return null;
            }

            // Copies by writing the list with SerializeHelper into a writer from BufferManager,
            // then reading the written bytes back through a reader over that buffer and length.
            var writer = BufferManager.AcquireWriter();
            SerializeHelper.WriteNameValuePairs(writer, source);
            return SerializeHelper.ReadNameValuePairs(BufferManager.AcquireReader(writer.Buffer, writer.Length));
        }
    }
}
