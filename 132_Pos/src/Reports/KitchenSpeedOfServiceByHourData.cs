/*
 * Holds a kitchen speed of service by hour report: the base report fields followed by one
 * TimesByHour object, read and written in that order.
 */
namespace Pos.Reports
{
    using Syrator.Foundation;

    public class KitchenSpeedOfServiceByHourData : ReportData
    {

        public TimesByHour Hours { get; set; }

        public KitchenSpeedOfServiceByHourData()
        {
            this.Hours = new TimesByHour();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.Hours = reader.ReadObject<TimesByHour>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Hours);
        }
    }
}
