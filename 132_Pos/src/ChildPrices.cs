/*
 * ChildPrice objects keyed by int, serialized in binary as a count followed by key/value pairs and
 * in XML as a sequence of ChildPrice elements.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class ChildPrices : Dictionary<int, ChildPrice>, ISerialize, IXmlSerialize
    {
        public ChildPrices() { }

        /// <summary>
        /// Runtime serialization constructor that Dictionary's ISerializable support calls when a
        /// [Serializable] subclass is deserialized; without it that path fails.
        /// </summary>
        public ChildPrices(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region Implementation of ISerialize

        /// <summary>
        /// Add throws ArgumentException on a key already present, so duplicate keys in the stream,
        /// or a key already in this dictionary, stop the read.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            var count = reader.ReadInt32();
            for(var i = 0; i < count; i++) {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<ChildPrice>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach(var kvp in this) {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
        #endregion

        #region Implementation of IXmlSerialize

        void IXmlSerialize.Read(IXmlReader reader) {
            // In XML each entry's key is taken from the ChildPrice's Id, whereas the binary form
            // stores the key separately from the object.
            reader.ReadObjectDictionaryItems("ChildPrice", (ChildPrice k) => k.Id, (IDictionary<int, ChildPrice>) this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectDictionaryItems("ChildPrice", this);
        }
        #endregion
    }
}
