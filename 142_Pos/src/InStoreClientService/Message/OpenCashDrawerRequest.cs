/*
 * Names a cash drawer and the approving employee by two int ids, which are sent after the base
 * request fields.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Opens a cash drawer, with the employee who approved it.
    /// </summary>
    [XmlSerializeIgnore]
    public class OpenCashDrawerRequest : RequestBase
    {
        public int CashDrawerId { get; private set; }

        public int ApproverEmployeeId { get; private set; }

        public OpenCashDrawerRequest()
        {
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor when reading JSON and matches cashDrawerId and
        /// approverEmployeeId to the parameters by name, so renaming a parameter breaks that match.
        /// </summary>
        [JsonConstructor]
        public OpenCashDrawerRequest(int cashDrawerId, int approverEmployeeId)
        {
            CashDrawerId = cashDrawerId;
            ApproverEmployeeId = approverEmployeeId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CashDrawerId = reader.ReadInt32();
            ApproverEmployeeId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(CashDrawerId);
            writer.WriteInt32(ApproverEmployeeId);
        }
    }
}
