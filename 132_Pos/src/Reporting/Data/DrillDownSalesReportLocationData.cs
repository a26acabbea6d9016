/*
 * Stores one location's sales totals, gross and net sales and transaction counts beside their
 * last-year values, and writes or reads them as a fixed sequence of decimals, a Guid and Int32s.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reporting.Data
{
    [XmlSerializeIgnore]
    public class DrillDownSalesReportLocationData : ISerialize
    {
        public decimal GrossSales { get; set; }
        public decimal GrossSalesLastYear { get; set; }
        public Guid LocationId { get; set; }
        public decimal NetSales { get; set; }
        public decimal NetSalesLastYear { get; set; }
        public int TransactionCount { get; set; }
        public int TransactionCountLastYear { get; set; }

        public DrillDownSalesReportLocationData()
        {
        }

        /// <summary>
        /// Only the location is set; every total starts at zero until filled in.
        /// </summary>
        public DrillDownSalesReportLocationData(Guid locationId)
        {
            LocationId = locationId;
        }

        /// <summary>
        /// Field order must mirror Write exactly, since the stream carries no field names:
        /// GrossSales, GrossSalesLastYear, LocationId, then the net sales pair and the two counts.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            GrossSales = reader.ReadDecimal();
            GrossSalesLastYear = reader.ReadDecimal();
            LocationId = reader.ReadGuid();
            NetSales = reader.ReadDecimal();
            NetSalesLastYear = reader.ReadDecimal();
            TransactionCount = reader.ReadInt32();
            TransactionCountLastYear = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(GrossSales);
            writer.WriteDecimal(GrossSalesLastYear);
            writer.WriteGuid(LocationId);
            writer.WriteDecimal(NetSales);
            writer.WriteDecimal(NetSalesLastYear);
            writer.WriteInt32(TransactionCount);
            writer.WriteInt32(TransactionCountLastYear);
        }
    }
}
