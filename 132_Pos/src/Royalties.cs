using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Lookup of Royalty objects by int.
    /// </summary>
    [XmlSerialize]
    [XmlSerializeIgnore]
    [Serializable]
    public class Royalties : Dictionary<int, Royalty>, ISerialize
    {
        /// <summary>
        /// Initializes an empty new instance of <see cref="Royalties"/>.
        /// </summary>
        public Royalties() : base() { }

        /// <summary>
        /// Initializes a new instance of <see cref="Royalties"/> and tells the <see cref="System.Runtime.Serialization.ISerializable"/> to serialize the data in the <see cref="System.Runtime.Serialization.SerializationInfo"/>.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public Royalties(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region ISerialize Interface

        /// <summary>
        /// Deserializes the object.
        /// </summary>
        /// <param name="reader"></param>
        void ISerialize.Read(IReader reader)
        {
            // The layout is a count followed by key and Royalty pairs. Reading adds entries on top
            // of any already held.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                int key = reader.ReadInt32();
                Royalty value = reader.ReadObject<Royalty>();
                // Add throws on a duplicate key, whether it is repeated in the stream or already
                // present in the dictionary.
                base.Add(key, value);
            }
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="writer"></param>
        void ISerialize.Write(IWriter writer)
        {
            // Pairs are written in the dictionary's order, and each key is written separately from
            // its Royalty.
            writer.WriteInt32(this.Count);
            foreach (KeyValuePair<int, Royalty> item in this)
            {
                int key = item.Key;
                writer.WriteInt32(key);
                Royalty value = item.Value;
                writer.WriteObject(value);
            }
        }

        #endregion ISerialize Interface
    }
}
