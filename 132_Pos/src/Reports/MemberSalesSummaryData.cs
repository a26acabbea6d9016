/*
 * Member sales summary report data: the ReportData base fields, then one MemberSalesSummaryDetails
 * list. Read and Write handle these in the same order, so the stream round-trips.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class MemberSalesSummaryData : ReportData
    {
        public MemberSalesSummaryDetails Details { get; set; }

        public MemberSalesSummaryData()
        {
            Details = new MemberSalesSummaryDetails();
        }

        public MemberSalesSummaryData(MemberSalesSummaryDetails details)
        {
            // The passed list is kept by reference, not copied.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<MemberSalesSummaryDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }
}
