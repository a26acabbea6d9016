/*
 * Request to add a surcharge to an order, with an approving employee and a user-entered amount.
 * The [JsonConstructor] constructor takes the order id first. After the base fields, however, the
 * wire order is approver id, order id, surcharge id, then the amount as a decimal. Read and Write
 * must keep that order to each other, not to the constructor's.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AddSurchargeRequest : RequestBase, IOriginatingTerminalConnectionRequiredSingle
    {
        public int ApproverEmployeeId { get; set; }
        public long OrderId { get; set; }
        public int SurchargeId { get; set; }
        public decimal UserAmount { get; set; }

        public AddSurchargeRequest()
        {
        }

        [JsonConstructor]
        public AddSurchargeRequest(long orderId, int surchargeId, int approverEmployeeId, decimal userAmount)
        {
            ApproverEmployeeId = approverEmployeeId;
            OrderId = orderId;
            SurchargeId = surchargeId;
            UserAmount = userAmount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ApproverEmployeeId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            SurchargeId = reader.ReadInt32();
            UserAmount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(SurchargeId);
            writer.WriteDecimal(UserAmount);
        }
    }
}
