/*
 * Wraps a NewCustomersByEmployeeDetails list as report data, and the parameterless constructor
 * starts with an empty list. Read and Write let ReportData handle its part before the list, so the
 * two methods must keep that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class NewCustomersByEmployeeData : ReportData
    {
        public NewCustomersByEmployeeDetails Details { get; set; }

        public NewCustomersByEmployeeData()
        {
            Details = new NewCustomersByEmployeeDetails();
        }

        public NewCustomersByEmployeeData(NewCustomersByEmployeeDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<NewCustomersByEmployeeDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
