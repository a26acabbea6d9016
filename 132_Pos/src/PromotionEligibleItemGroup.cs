/*
 * Promotion setting that names eligible items, an optional item group and a byte limit, with
 * binary and XML serialization on top of SettingsObjectBase. GetEligibleItemIds merges the
 * non-deleted eligible item ids with the ids of the referenced item group, if any. Read and Write
 * call the base first, then handle ItemGroupId, Limit and EligibleItems in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class PromotionEligibleItemGroup : SettingsObjectBase, ISerialize, IXmlSerialize
    {
        #region Properties

        /// <summary>
        /// Initialised inline, so the list is non-null before any read.
        /// </summary>
        public PromotionEligibleItems EligibleItems { get; set; } = new PromotionEligibleItems();

        public int ItemGroupId { get; set; }

        public byte Limit { get; set; }

        #endregion

        #region Public Method

        /// <summary>
        /// Returns a lazy LINQ sequence, so IsDeleted is checked when the result is enumerated.
        /// Example: items 5 (deleted) and 7 with ItemGroupId 0 gives {7}. With ItemGroupId 3 whose
        /// group holds {1, 7}, it gives {1, 7, 7}, since duplicates are not removed.
        /// </summary>
        public IEnumerable<int> GetEligibleItemIds(ItemGroups itemGroups)
        {
            var itemIds = this.EligibleItems.Where(obj => !obj.IsDeleted).Select(obj => obj.ItemId);
            // ItemGroupId 0 is treated as no group, and itemGroups is not used.
            if (this.ItemGroupId == 0)
            {
                return itemIds;
            }

            var itemGroup = itemGroups.GetById(this.ItemGroupId);
            // The group's ids come first, followed by the item's own ids.
            return itemGroup.ItemIds.Concat(itemIds);
        }

        #endregion

        #region Read & Write Binary & Xml Methods

        void ISerialize.Read(IReader reader)
        {
            // Base fields precede these in the stream.
            base.Read(reader);

            this.ItemGroupId = reader.ReadInt32();
            this.Limit = reader.ReadByte();
            this.EligibleItems = reader.ReadObject<PromotionEligibleItems>();
        }

        void ISerialize.Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(this.ItemGroupId);
            writer.WriteByte(this.Limit);
            writer.WriteObject(this.EligibleItems);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            base.Read(reader);

            this.ItemGroupId = reader.ReadInt32("ItemGroupId", this.ItemGroupId);
            this.Limit = reader.ReadByte("Limit", this.Limit);
            // EligibleItems is the wrapper element and EligibleItemId names each item element.
            // Write uses the same pair.
            this.EligibleItems = reader.ReadObjectList<PromotionEligibleItems, PromotionEligibleItem>(
                "EligibleItems",
                "EligibleItemId",
                this.EligibleItems);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("ItemGroupId", this.ItemGroupId);
            writer.WriteByte("Limit", this.Limit);
            writer.WriteObjectList(
                "EligibleItems",
                "EligibleItemId",
                this.EligibleItems);
        }

        #endregion
    }
}
