/*
 * Wraps a NewCustomersByLocationDetails list as report data, starting either empty from the
 * parameterless constructor or with a given list. Both Read and Write run the ReportData step
 * first and the list second, and must stay in that order.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class NewCustomersByLocationData : ReportData
    {
        public NewCustomersByLocationDetails Details { get; set; }

        public NewCustomersByLocationData()
        {
            Details = new NewCustomersByLocationDetails();
        }

        public NewCustomersByLocationData(NewCustomersByLocationDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<NewCustomersByLocationDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
