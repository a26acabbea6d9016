/*
 * Holds the clocked-in report as the base report data plus a ClockedInDetails list. Write
 * serializes the base fields first and the list after, so Read must consume them in the same
 * order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class ClockedInData : ReportData
    {
        public ClockedInDetails Details { get; set; }

        public ClockedInData()
        {
            Details = new ClockedInDetails();
        }

        public ClockedInData(ClockedInDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<ClockedInDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
