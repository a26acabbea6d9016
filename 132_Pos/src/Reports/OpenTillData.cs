/*
 * Report data for open tills: a list of OpenTillDetails that Read and Write handle after the base
 * ReportData fields. The parameterless constructor supplies an empty list.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    public class OpenTillData : ReportData
    {
        public OpenTillDetails Details { get; set; }

        public OpenTillData()
        {
            Details = new OpenTillDetails();
        }

        public OpenTillData(OpenTillDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<OpenTillDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
