/*
 * Starts a break of a given type for a target employee and marks it as paid or unpaid. After the
 * base fields, Write puts the type id as Int32, the Boolean, then the employee id as Int32, and
 * Read follows that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Starts a break of a type, paid or not, for an employee.
    /// </summary>
    [XmlSerializeIgnore]
    public class StartBreakRequest : RequestBase
    {
        public int TypeId { get; private set; }

        public bool Paid { get; private set; }

        public int TargetEmployeeId { get; private set; }

        public StartBreakRequest()
        {
        }

        [JsonConstructor]
        public StartBreakRequest(int typeId, bool paid, int targetEmployeeId)
        {
            TypeId = typeId;
            Paid = paid;
            TargetEmployeeId = targetEmployeeId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The Boolean sits between the two ints, so reading both ints first would take the
            // wrong bytes for the employee id.
            TypeId = reader.ReadInt32();
            Paid = reader.ReadBoolean();
            TargetEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TypeId);
            writer.WriteBoolean(Paid);
            writer.WriteInt32(TargetEmployeeId);
        }
    }
}
