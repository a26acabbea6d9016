/*
 * Per-item totals for one business date, stored through the binary serializer in a fixed field
 * order: counts of sales, voids and comps, three price figures and three optional labels.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class BusinessDayItemSummary : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public int ItemId { get; set; }
        public int SaleCount { get; set; }
        public int VoidCount { get; set; }
        public int CompCount { get; set; }
        public decimal Price { get; set; }
        public decimal AveragePrice { get; set; }
        public decimal TotalAmount { get; set; }
        /// <summary>
        /// These three strings are the only fields read and written with the Null-suffixed string
        /// calls, matching their SerializeNull mark.
        /// </summary>
        [SerializeNull]
        public string PLU { get; set; }
        [SerializeNull]
        public string ItemName { get; set; }
        [SerializeNull]
        public string RevenueCenterName { get; set; }

        /// <summary>
        /// Read mirrors Write one to one: the date, four Int32 values, three decimals, then three
        /// strings. Adding or moving a field in one method but not the other shifts every value
        /// after it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            this.ItemId = reader.ReadInt32();
            this.SaleCount = reader.ReadInt32();
            this.VoidCount = reader.ReadInt32();
            this.CompCount = reader.ReadInt32();
            // The three decimals are stored exactly as read; nothing here derives AveragePrice or
            // TotalAmount from the counts.
            this.Price = reader.ReadDecimal();
            this.AveragePrice = reader.ReadDecimal();
            this.TotalAmount = reader.ReadDecimal();
            this.PLU = reader.ReadStringNull();
            this.ItemName = reader.ReadStringNull();
            this.RevenueCenterName = reader.ReadStringNull();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteInt32(this.ItemId);
            writer.WriteInt32(this.SaleCount);
            writer.WriteInt32(this.VoidCount);
            writer.WriteInt32(this.CompCount);
            writer.WriteDecimal(this.Price);
            writer.WriteDecimal(this.AveragePrice);
            writer.WriteDecimal(this.TotalAmount);
            writer.WriteStringNull(this.PLU);
            writer.WriteStringNull(this.ItemName);
            writer.WriteStringNull(this.RevenueCenterName);
        }
    }
}
