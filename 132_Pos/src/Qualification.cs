/*
 * Describes one qualifying rule for a promotion, made of a type, an amount, a list of items and an
 * optional item group. It serializes in binary by fixed field order and in XML by named elements.
 * GetIncludedItemIds combines the group's item ids with the directly listed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class Qualification : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }
        public QualificationItems Items { get; set; }
        public QualificationType Type { get; set; }
        [XmlSerializeDefault("0")]
        public int ItemGroupId { get; set; }
        [XmlSerializeDefault("0")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Uses deferred LINQ, so Items is enumerated only when the result is. With ItemGroupId 0,
        /// only the listed items are returned. Otherwise the group's ids come first and the listed
        /// ones follow, duplicates kept: group {10, 11} with items {11, 20} gives 10, 11, 11, 20.
        /// </summary>
        public IEnumerable<int> GetIncludedItemIds(ItemGroups itemGroups)
        {
            var includedItemIds = Items.Select(obj => obj.ItemId);

            if(ItemGroupId == 0)
            {
                return includedItemIds;
            }

            var itemGroup = itemGroups.GetById(ItemGroupId);
            return itemGroup.ItemIds.Concat(includedItemIds);
        }

        public Qualification()
        {
            Items = new QualificationItems();
        }

        #region ISerialize Members

        /// <summary>
        /// Field order must match ISerialize.Write; Type travels as a single byte.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            Items = reader.ReadObject<QualificationItems>();
            Type = (QualificationType)reader.ReadByte();
            ItemGroupId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteObject(Items);
            writer.WriteByte((byte)Type);
            writer.WriteInt32(ItemGroupId);
            writer.WriteDecimal(Amount);
        }

        #endregion

        #region IXmlSerializable Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            // A missing Items element keeps the current list, which the constructor creates empty.
            Items = reader.ReadObjectList<QualificationItems, QualificationItem>("Items", "Item", Items, XmlReadListOptions.None);
            Type = reader.ReadEnum<QualificationType>("Type", Type);
            ItemGroupId = reader.ReadInt32("ItemGroupId", 0);
            Amount = reader.ReadDecimal("Amount", 0m);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteObjectList("Items", "Item", Items);
            writer.WriteEnum("Type", Type);
            writer.WriteInt32("ItemGroupId", ItemGroupId, 0);
            writer.WriteDecimal("Amount", Amount, 0m);
        }

        #endregion
    }

}
