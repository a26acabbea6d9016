/*
 * Holds a location's lanes in a dictionary keyed by lane id and persists them in two forms. The
 * binary form is a count followed by id and lane pairs. The XML form is a list of Lane elements
 * whose keys come from each lane's own Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The <see cref="Lane"/> settings of a location, keyed by id.
    /// </summary>
    [Serializable]
    [XmlSerializeKey("Id")]
    public class Lanes : Dictionary<int, Lane>, ISerialize, IXmlSerialize
    {
        public Lanes() { }

        /// <summary>
        /// This deserialization constructor serves .NET's ISerializable path, which Dictionary
        /// implements, and hands the stored entries to the base dictionary.
        /// </summary>
        public Lanes(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int id = reader.ReadInt32();
                // Add throws on a repeated id, and existing entries are not cleared first, so
                // reading into a non-empty instance can fail.
                Add(id, reader.ReadObject<Lane>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, Lane> kvp in this)
            {
                writer.WriteInt32(kvp.Key);
                writer.WriteObject(kvp.Value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // In XML the key is taken from each element's Id; in the binary form the key is stored
            // apart from the element.
            reader.ReadObjectDictionaryItems("Lane", i => i.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("Lane", this);
        }
    }
}
