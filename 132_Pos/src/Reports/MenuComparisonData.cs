/*
 * Menu comparison report data: the ReportData base fields, a MenuComparisonDetails list and two
 * location names. Read and Write both serialize them in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class MenuComparisonData : ReportData
    {
        public MenuComparisonDetails Details { get; set; }

        [SerializeNull]
        public string Location1Name { get; set; }

        [SerializeNull]
        public string Location2Name { get; set; }

        public MenuComparisonData()
        {
            Details = new MenuComparisonDetails();
        }

        public MenuComparisonData(MenuComparisonDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<MenuComparisonDetails>();
            // The names are marked SerializeNull and go through ReadStringNull/WriteStringNull.
            // Whichever pair is used, Read and Write must use the same one or the stream goes out
            // of step.
            Location1Name = reader.ReadStringNull();
            Location2Name = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
            writer.WriteStringNull(Location1Name);
            writer.WriteStringNull(Location2Name);
        }
    }
}
