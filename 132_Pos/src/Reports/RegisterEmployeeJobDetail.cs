/*
 * One job in the clocked-in report: job id, job name and the list of employees clocked in under
 * that job. It is serialized as id, then name, then the nested list.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class RegisterEmployeeJobDetail : ISerialize
    {
        public int JobId { get; set; }
        public string JobName { get; set; }
        public RegisterEmployeesClockedInDetails Details { get; set; }

        public RegisterEmployeeJobDetail()
        {
            // Details starts as an empty list so employees can be added and Write has an object to
            // emit.
            Details = new RegisterEmployeesClockedInDetails();
        }

        void ISerialize.Read(IReader reader)
        {
            JobId = reader.ReadInt32();
            JobName = reader.ReadString();
            Details = reader.ReadObject<RegisterEmployeesClockedInDetails>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(JobId);
            writer.WriteString(JobName);
            writer.WriteObject(Details);
        }
    }
}
