/*
 * Holds the tax-exempt sales report: base report fields then a TaxExemptSalesDetails list, written
 * and read in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class TaxExemptSalesData : ReportData
    {
        public TaxExemptSalesDetails Details { get; set; }

        public TaxExemptSalesData()
        {
            // Details starts as an empty list so it is non-null before Read.
            Details = new TaxExemptSalesDetails();
        }

        public TaxExemptSalesData(TaxExemptSalesDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<TaxExemptSalesDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
