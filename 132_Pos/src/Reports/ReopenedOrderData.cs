/*
 * Reopened order report data: the ReportData base fields followed by a ReopenedOrderDetails
 * dictionary, read and written in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class ReopenedOrderData : ReportData
    {
        public ReopenedOrderDetails Details { get; set; }

        public ReopenedOrderData()
        {
            Details = new ReopenedOrderDetails();
        }

        public ReopenedOrderData(ReopenedOrderDetails details)
        {
            // The given dictionary is kept by reference, and Read later replaces it.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<ReopenedOrderDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }
}
