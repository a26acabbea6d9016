using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    ///  Contains all the data needed for the sales by section
    /// </summary>
    public class SalesBySectionData : ReportData
    {
        /// <summary>
        /// The day parts.
        /// </summary>
        public SalesBySectionDayParts DayParts { get; set; }

        /// <summary>
        /// The revenue centers.
        /// </summary>
        public SalesBySectionRevenueCenters RevenueCenters { get; set; }

        /// <summary>
        /// The tenders.
        /// </summary>
        public SalesBySectionTenders Tenders { get; set; }

        /// <summary>
        /// The discounts.
        /// </summary>
        public SalesBySectionDiscounts Discounts { get; set; }

        /// <summary>
        /// The promotions.
        /// </summary>
        public SalesBySectionPromotions Promotions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesBySectionData"/> class.
        /// </summary>
        public SalesBySectionData()
        {
            DayParts = new SalesBySectionDayParts();
            RevenueCenters = new SalesBySectionRevenueCenters();
            Tenders = new SalesBySectionTenders();
            Discounts = new SalesBySectionDiscounts();
            Promotions = new SalesBySectionPromotions();
        }

        /// <summary>
        /// Reads in the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read( IReader reader )
        {
            base.Read( reader );
            // The five sections are read in a fixed order after the base data. Reordering them
            // here or in Write breaks every existing stream.
            DayParts = reader.ReadObject<SalesBySectionDayParts>();
            RevenueCenters = reader.ReadObject<SalesBySectionRevenueCenters>();
            Tenders = reader.ReadObject<SalesBySectionTenders>();
            Discounts = reader.ReadObject<SalesBySectionDiscounts>();
            Promotions = reader.ReadObject<SalesBySectionPromotions>();
        }

        /// <summary>
        /// Writes out the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write( IWriter writer )
        {
            base.Write( writer );
            // Each section object must be non-null. The constructor fills all five, but the
            // setters accept null.
            writer.WriteObject( DayParts );
            writer.WriteObject( RevenueCenters );
            writer.WriteObject( Tenders );
            writer.WriteObject( Discounts );
            writer.WriteObject( Promotions );
        }
    }

}
