/*
 * Keeps tables in a dictionary keyed by id. The binary form is a count followed by id and table
 * pairs. The XML form writes Table items, and each item's Id becomes its key on reading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The <see cref="Table"/> settings of a location, keyed by id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Tables : Dictionary<int, Table>, ISerialize, IXmlSerialize
    {
        public Tables() { }

        /// <summary>
        /// Deserialization constructor required by the runtime serialization of the Dictionary
        /// base.
        /// </summary>
        public Tables(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int id = reader.ReadInt32();
                // Add throws on a repeated id, so a stream with a duplicate key stops the read
                // with an exception.
                Add(id, reader.ReadObject<Table>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, Table> kvp in this)
            {
                writer.WriteInt32(kvp.Key);
                writer.WriteObject(kvp.Value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("Table", i => i.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Table", this);
        }
    }
}
