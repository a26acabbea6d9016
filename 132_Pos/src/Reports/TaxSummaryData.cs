/*
 * Carries the tax summary report: base report fields followed by a TaxSummaryDetails list,
 * serialized and restored in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class TaxSummaryData : ReportData
    {
        public TaxSummaryDetails Details { get; set; }

        public TaxSummaryData()
        {
            // An empty list keeps Details non-null until Read.
            Details = new TaxSummaryDetails();
        }

        public TaxSummaryData(TaxSummaryDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<TaxSummaryDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
