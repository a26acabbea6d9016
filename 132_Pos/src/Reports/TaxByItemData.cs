/*
 * Wraps the tax-by-item report: base report fields followed by a TaxByItemItemDetails list of
 * items, each with its own tax list, serialized in that order.
 */
namespace Pos.Reports
{
    using Syrator.Foundation;

    /// <summary>
    /// Contains the summarized tax by item data.
    /// </summary>
    public class TaxByItemData : ReportData
    {
        public TaxByItemItemDetails ItemDetails { get; set; }

        public TaxByItemData()
        {
            // Keeps ItemDetails non-null until Read replaces it.
            ItemDetails = new TaxByItemItemDetails();
        }

        public TaxByItemData(TaxByItemItemDetails itemDetails)
        {
            ItemDetails = itemDetails;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ItemDetails = reader.ReadObject<TaxByItemItemDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(ItemDetails);
        }
    }
}
