/*
 * Report criteria for product mix reports: a flag to exclude zero-price items plus lists of item
 * ids and item group ids, serialized after the base fields in binary and XML form. Binary form
 * writes each list as a count followed by that many ids, and Read rebuilds the lists from those
 * counts, so the two methods must keep the same order.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ProductMixCriteria : ReportCriteriaBase
    {
        #region Public Properties

        public bool ExcludeZeroPriceItems { get; set; }
        public List<int> ItemIds { get; set; }
        public List<int> ItemGroupIds { get; set; }

        #endregion

        #region Constructor

        public ProductMixCriteria()
        {
            // Both lists start empty rather than null, so Write can take their Count right after
            // construction.
            ItemIds = new List<int>();
            ItemGroupIds = new List<int>();
        }

        #endregion

        #region Read/Write/Clone

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            ExcludeZeroPriceItems = reader.ReadBoolean();

            var itemIdCount = reader.ReadInt32();

            // The count sizes the list up front; a negative count from the stream makes the List
            // constructor throw ArgumentOutOfRangeException.
            ItemIds = new List<int>(itemIdCount);
            for (var j = 0; j < itemIdCount; j++)
            {
                var itemId = reader.ReadInt32();
                ItemIds.Add(itemId);
            }

            var itemGroupIdCount = reader.ReadInt32();

            ItemGroupIds = new List<int>(itemGroupIdCount);
            for (var j = 0; j < itemGroupIdCount; j++)
            {
                var itemGroupId = reader.ReadInt32();
                ItemGroupIds.Add(itemGroupId);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(ExcludeZeroPriceItems);

            // For example, ExcludeZeroPriceItems true, ItemIds [5, 9] and no group ids writes
            // true, 2, 5, 9, 0 after the base fields.
            writer.WriteInt32(ItemIds.Count);
            foreach (var itemId in ItemIds)
            {
                writer.WriteInt32(itemId);
            }

            writer.WriteInt32(ItemGroupIds.Count);
            foreach (var itemGroupId in ItemGroupIds)
            {
                writer.WriteInt32(itemGroupId);
            }
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            ExcludeZeroPriceItems = reader.ReadBoolean("ExcludeZeroPriceItems", ExcludeZeroPriceItems);
            ItemIds = reader.ReadInt32List("ItemIds", "ItemId", ItemIds);
            ItemGroupIds = reader.ReadInt32List("ItemGroupIds", "ItemGroupId", ItemGroupIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("ExcludeZeroPriceItems", ExcludeZeroPriceItems);
            writer.WriteInt32List("ItemIds", "ItemId", ItemIds);
            writer.WriteInt32List("ItemGroupIds", "ItemGroupId", ItemGroupIds);
        }

        #endregion
    }
}
