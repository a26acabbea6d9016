/*
 * Keeps labor groups in a dictionary keyed by integer id. The binary form is a count, then key and
 * group pairs in enumeration order. The XML form writes LaborGroup elements and rebuilds each key
 * from the group's Id.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [XmlSerializeKey("Id")]
    [Serializable]
    public class LaborGroups : Dictionary<int, LaborGroup>, ISerialize, IXmlSerialize
    {
        public LaborGroups()
        {
        }

        /// <summary>
        /// Needed by the Dictionary base for runtime serialization of this [Serializable] subclass.
        /// </summary>
        public LaborGroups(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                // The binary key is stored apart from the group, so unlike the XML path it need
                // not match the group's Id. A duplicate key makes Add throw ArgumentException.
                var key = reader.ReadInt32();
                var value = reader.ReadObject<LaborGroup>();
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
            reader.ReadObjectDictionaryItems("LaborGroup", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("LaborGroup", this);
        }
    }
}
