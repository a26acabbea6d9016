using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Represents data for a destination.
    /// </summary>
    [XmlSerializeIgnore]
    public class DestinationDetail : ISerialize
    {
        /// <summary>
        /// Gets and sets the name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets and sets the order count.
        /// </summary>
        public int OrderCount { get; set; }

        /// <summary>
        /// Gets and sets the net sales.
        /// </summary>
        public decimal NetSales { get; set; }

        /// <summary>
        /// Gets and sets the taxes.
        /// </summary>
        public decimal Taxes { get; set; }

        /// <summary>
        /// Gets and sets the gross sales.
        /// </summary>
        public decimal GrossSales { get; set; }

        /// <summary>
        /// The field order here must mirror Write: name, order count, net sales, taxes, gross
        /// sales.
        /// </summary>
        void ISerialize.Read( IReader reader )
        {
            Name = reader.ReadString();
            OrderCount = reader.ReadInt32();
            NetSales = reader.ReadDecimal();
            Taxes = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
        }

        void ISerialize.Write( IWriter writer )
        {
            writer.WriteString( Name );
            writer.WriteInt32( OrderCount );
            writer.WriteDecimal( NetSales );
            writer.WriteDecimal( Taxes );
            writer.WriteDecimal( GrossSales );
        }
    }

}
