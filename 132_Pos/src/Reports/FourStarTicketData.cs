/*
 * Holds the four-star ticket report as base report data followed by a FourStarTicketDetails
 * dictionary; Write and Read both handle the base part first, then the dictionary.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Four Star Ticket report data
    /// </summary>
    [XmlSerializeIgnore]
    public class FourStarTicketData : ReportData
    {
        public FourStarTicketDetails Details { get; set; }

        public FourStarTicketData()
        {
            // An empty dictionary keeps Details non-null until Read replaces it.
            Details = new FourStarTicketDetails();
        }

        public FourStarTicketData(FourStarTicketDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<FourStarTicketDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
