/*
 * Describes a composite component: its candidate items, listed directly and/or through an item
 * group, its screen panels, and its pricing flags. The class round-trips these through both the
 * binary ISerialize stream and XML. The binary pair handles nine fields in a fixed order. The XML
 * pair uses named elements and passes the same defaults to reader and writer. GetIncludedItemIds
 * resolves the item group through an ItemGroups lookup and combines it with the directly listed
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos
{
    [Serializable]
    public class CompositeComponent : ISerialize, IXmlSerialize, Syrator.Settings.Common.IUniqueKeyInt32 {
        /// <summary>
        /// Element names shared by the XML Read and Write so both sides use identical spellings.
        /// </summary>
        private const string CHILDPRICEID = "ChildPriceId";
        private const string ID = "Id";
        private const string ITEMGROUPID = "ItemGroupId";
        private const string ITEMS = "Items";
        private const string NAME = "Name";
        private const string OVERRIDEPRICE = "OverridePrice";
        private const string PANELS = "Panels";
        private const string PRICE = "Price";
        private const string ROLLUPPRICE = "RollupPrice";

        /// <summary>
        /// Despite [Obsolete], this is still read and written in both formats, so removing it would
        /// change the binary layout.
        /// </summary>
        [Obsolete]
        [XmlSerializeDefault("0")]
        public int ChildPriceId { get; set; }

        /// <summary>
        /// First item flagged IsDefault, or null when none is; if several are flagged, list order
        /// decides.
        /// </summary>
        public CompositeComponentItem DefaultItem => Items.FirstOrDefault(i => i.IsDefault);

        /// <summary>
        /// Only a positive ItemGroupId counts as a group here, or at least one directly listed
        /// item.
        /// </summary>
        public bool HasItems => ItemGroupId > 0 || Items.Count > 0;
        public int Id { get; set; }

        [XmlSerializeDefault("0")]
        public int ItemGroupId { get; set; }
        public CompositeComponentItems Items { get; set; }

        [SerializeNull]
        public string Name { get; set; }

        [XmlSerializeDefault("false")]
        public bool OverridePrice { get; set; }
        public ScreenPanels Panels { get; set; }

        [XmlSerializeDefault("null")]
        public decimal? Price { get; set; }

        [XmlSerializeDefault("true")]
        public bool RollupPrice { get; set; }

        /// <summary>
        /// Both collections start empty so HasItems, DefaultItem and GetIncludedItemIds work on a
        /// new instance; Read replaces them with whatever the stream holds.
        /// </summary>
        public CompositeComponent() {
            Items = new CompositeComponentItems();
            Panels = new ScreenPanels();
        }

        public CompositeComponent Clone() {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// Returns the directly listed item ids, preceded by the group's ids whenever ItemGroupId
        /// is not 0. Example: group 5 with ids {10, 11} and items {11, 12} yields 10, 11, 11, 12,
        /// and duplicates are kept. The sequence is deferred, so changes to the same Items list
        /// before enumeration show up.
        /// </summary>
        public IEnumerable<int> GetIncludedItemIds(ItemGroups itemGroups) {
            var items = Items.Select(obj => obj.ItemId);

            if(ItemGroupId == 0) {
                return items;
            }

            // The found group is used without a null check.
            var itemGroup = itemGroups.GetById(ItemGroupId);
            return itemGroup.ItemIds.Concat(items);
        }

        #region Implementation of ISerialize

        /// <summary>
        /// Order must match Write. Items and Panels are nested objects, and Name and Price use
        /// null-aware reads that pair with WriteStringNull and WriteDecimalNull.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            ChildPriceId = reader.ReadInt32();
            Id = reader.ReadInt32();
            ItemGroupId = reader.ReadInt32();
            Items = reader.ReadObject<CompositeComponentItems>();
            Name = reader.ReadStringNull();
            OverridePrice = reader.ReadBoolean();
            Panels = reader.ReadObject<ScreenPanels>();
            Price = reader.ReadDecimalNull();
            RollupPrice = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(ChildPriceId);
            writer.WriteInt32(Id);
            writer.WriteInt32(ItemGroupId);
            writer.WriteObject(Items);
            writer.WriteStringNull(Name);
            writer.WriteBoolean(OverridePrice);
            writer.WriteObject(Panels);
            writer.WriteDecimalNull(Price);
            writer.WriteBoolean(RollupPrice);
        }

        #endregion

        #region Implementation of IXmlSerialize

        /// <summary>
        /// Missing elements fall back to the same defaults the XML Write passes (0, false, null,
        /// true). Id, Items, Name and Panels fall back to their current values instead, so what the
        /// constructor or caller set survives.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader) {
            ChildPriceId = reader.ReadInt32(CHILDPRICEID, 0);
            Id = reader.ReadInt32(ID, Id);
            ItemGroupId = reader.ReadInt32(ITEMGROUPID, 0);
            Items = reader.ReadObjectList<CompositeComponentItems, CompositeComponentItem>(ITEMS, "Item", Items);
            Name = reader.ReadString(NAME, Name);
            OverridePrice = reader.ReadBoolean(OVERRIDEPRICE, false);
            Panels = reader.ReadObjectList<ScreenPanels, ScreenPanel>(PANELS, "Panel", Panels);
            Price = reader.ReadDecimalNull(PRICE, null);
            RollupPrice = reader.ReadBoolean(ROLLUPPRICE, true);
        }

        /// <summary>
        /// Id, Items, Name and Panels are written without a default argument; the rest pass the
        /// same default Read uses.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteInt32(CHILDPRICEID, ChildPriceId, 0);
            writer.WriteInt32(ID, Id);
            writer.WriteInt32(ITEMGROUPID, ItemGroupId, 0);
            writer.WriteObjectList(ITEMS, "Item", Items);
            writer.WriteString(NAME, Name);
            writer.WriteBoolean(OVERRIDEPRICE, OverridePrice, false);
            writer.WriteObjectList(PANELS, "Panel", Panels);
            writer.WriteDecimalNull(PRICE, Price, null);
            writer.WriteBoolean(ROLLUPPRICE, RollupPrice, true);
        }

        #endregion
    }
}
