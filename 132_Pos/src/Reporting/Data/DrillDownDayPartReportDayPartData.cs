/*
 * Holds one day part's gross sales, net sales and labor cost, each beside its last-year figure,
 * and moves them through the ISerialize reader and writer. Each field is read or written as one
 * value, in a fixed order.
 */
using Syrator.Foundation;

namespace Pos.Reporting.Data
{
    [XmlSerializeIgnore]
    public class DrillDownDayPartReportDayPartData : ISerialize
    {
        public decimal GrossSales { get; set; }
        public decimal GrossSalesLastYear { get; set; }
        public decimal LaborCost { get; set; }
        public decimal LaborCostLastYear { get; set; }
        public string Name { get; set; }
        public decimal NetSales { get; set; }
        public decimal NetSalesLastYear { get; set; }

        /// <summary>
        /// Leaves Name null and every amount zero until the setters or Read fill them.
        /// </summary>
        public DrillDownDayPartReportDayPartData()
        {
        }

        public DrillDownDayPartReportDayPartData( string name )
        {
            Name = name;
        }

        /// <summary>
        /// Reads fields in exactly the order Write emits them, so both lists must change together
        /// or values shift into the wrong properties.
        /// </summary>
        void ISerialize.Read( IReader reader )
        {
            GrossSales = reader.ReadDecimal();
            GrossSalesLastYear = reader.ReadDecimal();
            LaborCost = reader.ReadDecimal();
            LaborCostLastYear = reader.ReadDecimal();
            Name = reader.ReadString();
            NetSales = reader.ReadDecimal();
            NetSalesLastYear = reader.ReadDecimal();
        }

        void ISerialize.Write( IWriter writer )
        {
            writer.WriteDecimal( GrossSales );
            writer.WriteDecimal( GrossSalesLastYear );
            writer.WriteDecimal( LaborCost );
            writer.WriteDecimal( LaborCostLastYear );
            // Name sits between the decimals, so moving it changes the stream layout.
            writer.WriteString( Name );
            writer.WriteDecimal( NetSales );
            writer.WriteDecimal( NetSalesLastYear );
        }
    }
}
