/*
 * Refund report data: the ReportData base fields followed by a RefundDetails list, read and
 * written in the same order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class RefundDetailData : ReportData
    {
        public RefundDetails Details { get; set; }

        public RefundDetailData()
        {
            Details = new RefundDetails();
        }

        public RefundDetailData(RefundDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read replaces Details with the deserialized list instead of filling the existing
            // one.
            Details = reader.ReadObject<RefundDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }
}
