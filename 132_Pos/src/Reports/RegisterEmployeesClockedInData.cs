/*
 * Clocked-in employees report data: the ReportData base fields, then a RegisterEmployeeJobDetails
 * list of jobs, serialized in that order by Read and Write.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class RegisterEmployeesClockedInData : ReportData
    {
        public RegisterEmployeeJobDetails Jobs { get; set; }

        public RegisterEmployeesClockedInData()
        {
            Jobs = new RegisterEmployeeJobDetails();
        }

        public RegisterEmployeesClockedInData(RegisterEmployeeJobDetails jobs)
        {
            // The given list is kept by reference.
            Jobs = jobs;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read swaps in the deserialized jobs list in place of the one made by the
            // constructor.
            Jobs = reader.ReadObject<RegisterEmployeeJobDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(Jobs);
        }
    }
}
