/*
 * Item sales report data: the ReportData base fields followed by one SoldItemSummaries object,
 * which Read restores in the same order Write emits them.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class ItemSalesDetailData : ReportData
    {
        public SoldItemSummaries Summaries { get; set; }

        public ItemSalesDetailData()
        {
            Summaries = new SoldItemSummaries();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read swaps in the deserialized object instead of filling the one made by the
            // constructor.
            Summaries = reader.ReadObject<SoldItemSummaries>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Summaries);
        }
    }
}
