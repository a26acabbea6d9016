/*
 * Tender detail report data: the ReportData base fields, then one TenderDetailDetails object,
 * which Read restores in the order Write emits them.
 */
using Syrator.Foundation;
namespace Pos.Reports
{
    public class TenderDetailData : ReportData
    {
        public TenderDetailDetails Details { get; set; }

        public TenderDetailData()
        {
            Details = new TenderDetailDetails();
        }

        public TenderDetailData(TenderDetailDetails details)
        {
            // The given object is kept by reference, and Read later replaces it with the
            // deserialized one.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<TenderDetailDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }
}
