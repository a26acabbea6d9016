/*
 * Stores a list of item ids, each wrapped as a settings object, and serializes it in two ways. The
 * binary form writes a count followed by each item, and the XML form delegates to the list helpers
 * with a per-item element name.
 */
using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PromotionEligibleItems : List<PromotionEligibleItem>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count;
            // Reads the count once, presizes the list, then reads exactly that many items,
            // appending them to whatever the list already holds.
            Capacity = count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                Add(reader.ReadObject<PromotionEligibleItem>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("PromotionEligibleItem", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("PromotionEligibleItem", this);
        }
    }

    [Serializable]
    public class PromotionEligibleItem : SettingsObjectBase
    {
        /// <summary>
        /// The only data beyond the base fields; both formats write it after them.
        /// </summary>
        public int ItemId { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ItemId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ItemId);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ItemId = reader.ReadInt32("ItemId", ItemId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ItemId", ItemId);
        }
    }
}
