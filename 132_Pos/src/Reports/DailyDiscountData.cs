/*
 * Wraps a DailyDiscountDetails collection as report data. Read and Write let the base ReportData
 * handle its own fields first and then the details object, so both methods must keep that same
 * order or the stream misaligns.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class DailyDiscountData : ReportData
    {
        public DailyDiscountDetails Details { get; set; }

        public DailyDiscountData()
        {
            Details = new DailyDiscountDetails();
        }

        public DailyDiscountData(DailyDiscountDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<DailyDiscountDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
