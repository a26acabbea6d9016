/*
 * Keeps modifier tiers in a dictionary keyed by int. In binary form it writes an int count and
 * then each key with its tier. In XML, each key comes from the tier's Id, so binary keys and Ids
 * are held separately.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class ModifierTiers : Dictionary<int, ModifierTier>, ISerialize, IXmlSerialize
    {
        public ModifierTiers() : base() { }

        public ModifierTiers(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                ModifierTier value = reader.ReadObject<ModifierTier>();
                // Add throws when the key is already present, so a repeated key in the stream
                // aborts the read partway.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Read trusts this count to know how many pairs to consume, so it must equal the
            // number of pairs the loop writes.
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                ModifierTier value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems<int, ModifierTier>("ModifierTier", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems<int, ModifierTier>("ModifierTier", this);
        }
    }
}
