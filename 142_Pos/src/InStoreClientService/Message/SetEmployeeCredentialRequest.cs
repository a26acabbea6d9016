/*
 * Request that sends one Employee object; after the base fields, Read and Write move only that
 * object. EmployeeSettingChangedEventType is a readonly instance field with the same string on
 * every instance and is not part of the Read or Write stream.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class SetEmployeeCredentialRequest : RequestBase
    {
        public  Employee        Employee                    { get; set; }
        public  readonly string EmployeeSettingChangedEventType = "EmployeeUpdated";

        public SetEmployeeCredentialRequest()
        {
        }

        [JsonConstructor]
        public SetEmployeeCredentialRequest(Employee employee)
        {
            Employee = employee;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Employee = reader.ReadObject<Employee>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Employee);
        }
    }
}
