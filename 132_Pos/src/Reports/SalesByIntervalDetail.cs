using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Represents data for an interval
    /// </summary>
    [XmlSerializeIgnore]
    public class SalesByIntervalDetail : ISerialize
    {
        /// <summary>
        /// Gets and sets the Interval
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Gets and sets the order count.
        /// </summary>
        public int OrderCount { get; set; }

        /// <summary>
        /// Gets and sets the people count.
        /// </summary>
        public decimal People { get; set; }

        /// <summary>
        /// Gets and sets the gross sales.
        /// </summary>
        public decimal GrossSales { get; set; }

        /// <summary>
        /// Gets and sets the net sales.
        /// </summary>
        public decimal NetSales { get; set; }

        /// <summary>
        /// Gets and sets the taxes.
        /// </summary>
        public decimal Taxes { get; set; }

        /// <summary>
        /// People is stored as a decimal rather than an int, so fractional counts survive a round
        /// trip.
        /// </summary>
        void ISerialize.Read( IReader reader )
        {
            Interval = reader.ReadInt32();
            OrderCount = reader.ReadInt32();
            People = reader.ReadDecimal();
            GrossSales = reader.ReadDecimal();
            NetSales = reader.ReadDecimal();
            Taxes = reader.ReadDecimal();
        }

        void ISerialize.Write( IWriter writer)
        {
            // This order must mirror Read. Note that gross sales comes before net sales here,
            // unlike DestinationDetail.
            writer.WriteInt32( Interval );
            writer.WriteInt32( OrderCount );
            writer.WriteDecimal( People );
            writer.WriteDecimal( GrossSales );
            writer.WriteDecimal( NetSales );
            writer.WriteDecimal( Taxes );
        }
    }

}
