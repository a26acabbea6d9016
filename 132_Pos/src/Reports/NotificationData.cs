/*
 * Notification report data: the ReportData base fields followed by one NotificationDetails list,
 * read and written in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class NotificationData : ReportData
    {
        public NotificationDetails Details { get; set; }

        public NotificationData()
        {
            Details = new NotificationDetails();
        }

        public NotificationData(NotificationDetails details)
        {
            // The given list is kept by reference, and Read later replaces it with a newly read
            // one.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Details = reader.ReadObject<NotificationDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Details);
        }
    }
}
