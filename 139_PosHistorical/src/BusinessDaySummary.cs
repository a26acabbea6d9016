/*
 * Daily totals for one business date (transaction count, gross sales and net sales), stored
 * positionally by the binary serializer.
 */
using System;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class BusinessDaySummary : ISerialize
    {
        public DateTime BusinessDate { get; set; }
        public int TransactionCount { get; set; }
        public decimal GrossSales { get; set; }
        public decimal NetSales { get; set; }


        /// <summary>
        /// The order is the date, the Int32 count, then gross before net. Swapping the two decimals
        /// in only one method would silently swap their values.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            this.TransactionCount = reader.ReadInt32();
            this.GrossSales = reader.ReadDecimal();
            this.NetSales = reader.ReadDecimal();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteInt32(this.TransactionCount);
            writer.WriteDecimal(this.GrossSales);
            writer.WriteDecimal(this.NetSales);
        }
    }
}
