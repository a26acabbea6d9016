/*
 * Stores floor plans in a dictionary keyed by integer id. The binary form is a count followed by
 * key and object pairs in enumeration order. The XML form takes each entry's key from the item's
 * own Id.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [XmlSerializeKey("Id")]
    [Serializable]
    public class FloorPlans : Dictionary<int, FloorPlan>, ISerialize, IXmlSerialize
    {
        public FloorPlans()
        {
        }

        /// <summary>
        /// Deserialization constructor that the Dictionary base needs for runtime ISerializable
        /// serialization of this [Serializable] subclass.
        /// </summary>
        public FloorPlans(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<FloorPlan>();
                // Entries are added to whatever is already held, and a repeated key, whether in
                // the stream or already present, makes Add throw ArgumentException.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems("FloorPlan", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("FloorPlan", this);
        }
    }
}
