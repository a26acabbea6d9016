/*
 * Request message carrying only the target employee id, written as one Int32 after the base
 * fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Ends the break of an employee.
    /// </summary>
    [XmlSerializeIgnore]
    public class EndBreakRequest : RequestBase
    {
        public int TargetEmployeeId { get; private set; }

        public EndBreakRequest()
        {
        }

        /// <summary>
        /// The parameter name matches the property, so Json.NET fills the private setter through
        /// this constructor.
        /// </summary>
        [JsonConstructor]
        public EndBreakRequest(int targetEmployeeId)
        {
            TargetEmployeeId = targetEmployeeId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            TargetEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TargetEmployeeId);
        }
    }
}
