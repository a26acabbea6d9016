/*
 * Keeps discount groups in a dictionary keyed by int, using the same binary layout as the other
 * settings collections: an int count, then each key followed by its group. The XML side keys each
 * group by its Id property instead of storing keys separately.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pos
{
    [Serializable]
    [XmlSerializeKey("Id")]
    public class DiscountGroups : Dictionary<int, DiscountGroup>, ISerialize, IXmlSerialize
    {
        public DiscountGroups() : base() { }
        public DiscountGroups(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// This constructor fills the dictionary at construction time from a sequence of groups,
        /// through the FromIEnumerable helper.
        /// </summary>
        public DiscountGroups(IEnumerable<DiscountGroup> values)
        {
            this.FromIEnumerable(values);
        }
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                DiscountGroup value = reader.ReadObject<DiscountGroup>();
                // Add throws if the key already exists, so a repeated key in the stream stops the
                // read with an exception.
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Count goes first so Read knows how many key and group pairs to consume. The loop
            // must write exactly that many pairs.
            writer.WriteInt32(Count);
            foreach (var kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);
                DiscountGroup value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectDictionaryItems<int, DiscountGroup>("DiscountGroup", k => k.Id, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems<int, DiscountGroup>("DiscountGroup", this);
        }
    }
}
