/*
 * Defines a set of item ids with an optional external id, and an id-keyed collection of such sets,
 * both stored in binary and XML form. Binary Read and Write handle ExternalId and then ItemIds
 * after the base fields, in matching order. The XML methods name each element and keep the current
 * value when one is missing. ItemGroups reads and writes a count followed by key and object pairs,
 * and takes its XML keys from each group's Id.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using System.Runtime.Serialization;
    using Syrator.Foundation;
    using Syrator;

    [Serializable]
    public class ItemGroup : SettingsObjectBase
    {
        public ItemGroup()
            : base()
        {
            // Keeps ItemIds non-null after construction; it is also the fallback when the XML list
            // is missing.
            ItemIds = new IdList();
        }

        [SerializeNull]
        public String ExternalId { get; set; }
        public IdList ItemIds { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The null-aware string call lets a null ExternalId round-trip, matching the write
            // order in Write(IWriter).
            ExternalId = reader.ReadStringNull();
            ItemIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(ExternalId);
            writer.WriteObject(ItemIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            ExternalId = reader.ReadString("ExternalId", ExternalId);
            // The outer element is ItemIds, with one ItemId child per id.
            ItemIds = reader.ReadInt32List<IdList>("ItemIds", "ItemId", ItemIds);
        }

        protected override void Write(IXmlWriter writer)
        {
           base.Write(writer);

            writer.WriteString("ExternalId", ExternalId);
            writer.WriteInt32List("ItemIds", "ItemId", ItemIds);            
        }
    }

    [Serializable]
    [XmlSerializeKey("Id")]
    public class ItemGroups : Dictionary<int, ItemGroup>, ISerialize, IXmlSerialize
    {
        public ItemGroups()
            : base()
        {
        }

        public ItemGroups(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ItemGroups(IEnumerable<ItemGroup> values)
            : base()
        {
            this.FromIEnumerable(values);
        }

        #region ISerialize Members
        void ISerialize.Read(IReader reader)
        {   
            // A repeated key makes Add throw, leaving the pairs read so far in the dictionary.
            int count = reader.ReadInt32();

            for (int i = 0; i < count; ++i)
            {
                int key = reader.ReadInt32();
                ItemGroup value = reader.ReadObject<ItemGroup>();

                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            foreach (KeyValuePair<int, ItemGroup> pair in this)
            {
                int key = pair.Key;
                writer.WriteInt32(key);

                ItemGroup value = pair.Value;
                writer.WriteObject(value);
            }
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each group's Id becomes its dictionary key.
            reader.ReadObjectDictionaryItems("ItemGroup", k => k.Id, this);

        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("ItemGroup", this);
        }
        #endregion
    }
}
