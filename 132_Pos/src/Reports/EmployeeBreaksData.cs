/*
 * Wraps the employee breaks report: base report fields, then an EmployeeBreaksDetails list,
 * serialized in that order by Write and consumed in the same order by Read.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class EmployeeBreaksData : ReportData
    {
        public EmployeeBreaksDetails Details { get; set; }

        public EmployeeBreaksData()
        {
            // Avoids a null Details before any Read.
            Details = new EmployeeBreaksDetails();
        }

        public EmployeeBreaksData(EmployeeBreaksDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<EmployeeBreaksDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
