/*
 * Keeps gift card filters in a dictionary keyed by int. The binary form is an int count and then
 * each key with its filter. The XML form takes each key from the filter's Id, so a key written in
 * binary form does not have to equal that filter's Id.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class GiftCardFilters : Dictionary<int, GiftCardFilter>, ISerialize, IXmlSerialize
    {
        public GiftCardFilters() : base() { }

        public GiftCardFilters(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                GiftCardFilter value = reader.ReadObject<GiftCardFilter>();
                // Add rejects a key that is already in the dictionary, so duplicate keys in the
                // stream make the read throw.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                GiftCardFilter value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems<int, GiftCardFilter>("GiftCardFilter", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems<int, GiftCardFilter>("GiftCardFilter", this);
        }
    }
}
