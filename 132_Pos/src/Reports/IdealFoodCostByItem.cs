/*
 * Holds an ideal food cost report by item and moves it through the stream format.
 * IdealFoodCostByItemData extends ReportData and writes its item map inline after the base fields.
 * It then writes the total sales and a list of Fraction totals. Each IdealFoodCostByItemDetail
 * moves cost, id, name, its own Fraction list and sales in one fixed order. Every Read must
 * consume exactly what the matching Write produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Pos.MathEntities;

namespace Pos.Reports
{
    public class IdealFoodCostByItemData : ReportData
    {
        /// <summary>
        /// Keyed by an integer. Write walks it in dictionary order, and Read re-adds the entries in
        /// stream order.
        /// </summary>
        public Dictionary<int, IdealFoodCostByItemDetail> Details { get; set; }
        public decimal TotalSales { get; set; }
        public List<Fraction> TotalQuantities { get; set; }

        /// <summary>
        ///     For serialization
        /// </summary>
        public IdealFoodCostByItemData()
        {
            // Both collections start empty, so Write can emit zero counts for a fresh instance.
            Details = new Dictionary<int, IdealFoodCostByItemDetail>();
            TotalQuantities = new List<Fraction>();
        }

        /// <summary>
        /// Keeps the caller's dictionary but always starts with a new, empty TotalQuantities list.
        /// </summary>
        public IdealFoodCostByItemData(Dictionary<int, IdealFoodCostByItemDetail> details)
        {
            Details = details;
            TotalQuantities = new List<Fraction>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The item map is read inline rather than through a collection class. For two items
            // keyed 5 and 9, the stream holds 2, then 5 and its detail, then 9 and its detail,
            // before TotalSales.
            var itemMetrics = reader.ReadInt32();
            Details = new Dictionary<int, IdealFoodCostByItemDetail>(itemMetrics);

            for (var index = 0; index < itemMetrics; ++index)
            {
                var key = reader.ReadInt32();
                var item = reader.ReadObject<IdealFoodCostByItemDetail>();
                // Add throws if the stream repeats a key.
                Details.Add(key, item);
            }

            // Total sales sits between the item map and the quantity list, so it must be read at
            // exactly this point.
            TotalSales = reader.ReadDecimal();

            var count = reader.ReadInt32();
            // Presizes the list. A negative count makes the List constructor throw
            // ArgumentOutOfRangeException.
            TotalQuantities = new List<Fraction>(count);
            for (var index = 0; index < count; ++index)
            {
                var item = reader.ReadObject<Fraction>();
                TotalQuantities.Add(item);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(Details.Count);
            foreach (var entry in Details)
            {
                var key = entry.Key;
                writer.WriteInt32(key);
                var value = entry.Value;
                writer.WriteObject(value);
            }

            writer.WriteDecimal(TotalSales);

            writer.WriteInt32(TotalQuantities.Count);
            foreach (var totalQuantity in TotalQuantities)
            {
                writer.WriteObject(totalQuantity);
            }
        }
    }


    public class IdealFoodCostByItemDetail : ISerialize
    {
        public decimal ItemCost { get; set; }

        public int ItemId { get; set; }

        public string ItemName { get; set; }

        public List<Fraction> ItemQuantities { get; set; }

        public decimal ItemSales { get; set; }

        public IdealFoodCostByItemDetail()
        {
            ItemQuantities = new List<Fraction>();
        }

        void ISerialize.Read(IReader reader)
        {
            ItemCost = reader.ReadDecimal();

            ItemId = reader.ReadInt32();

            ItemName = reader.ReadString();

            // Each item carries its own count-prefixed Fraction list, nested inside the detail's
            // fields.
            var count = reader.ReadInt32();
            ItemQuantities = new List<Fraction>(count);
            for (var index = 0; index < count; ++index)
            {
                var item = reader.ReadObject<Fraction>();
                ItemQuantities.Add(item);
            }

            // Sales comes last, after the quantities, matching the final write in Write.
            ItemSales = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(ItemCost);
            writer.WriteInt32(ItemId);
            writer.WriteString(ItemName);

            writer.WriteInt32(ItemQuantities.Count);
            foreach (var itemQuantity in ItemQuantities)
            {
                writer.WriteObject(itemQuantity);
            }

            writer.WriteDecimal(ItemSales);
        }
    }
}
