/*
 * Carries the credit card detail report: base report fields followed by a CreditCardDetailDetails
 * list, written and read in that same order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// CreditCardDetail report data.
    /// </summary>
    [XmlSerializeIgnore]
    public class CreditCardDetailData : ReportData
    {
        public CreditCardDetailDetails Details { get; set; }

        public CreditCardDetailData()
        {
            // Starts with an empty list so a freshly built report has a non-null Details.
            Details = new CreditCardDetailDetails();
        }

        public CreditCardDetailData(CreditCardDetailDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<CreditCardDetailDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
