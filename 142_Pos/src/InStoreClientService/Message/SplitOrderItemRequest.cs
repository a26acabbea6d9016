/*
 * Splits one item of an order by a quantity, naming the employee who approved the split. Write
 * emits the base fields, then the approver as Int32, the order as Int64, the item as Int32 and the
 * quantity as one byte. Read follows the same sequence, so the approver id must stay ahead of the
 * order id in both methods.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Splits an order item by a quantity, with the employee who approved it.
    /// </summary>
    [XmlSerializeIgnore]
    public class SplitOrderItemRequest : RequestBase
    {
        public int ApproverEmployeeId { get; private set; }

        public long OrderId { get; private set; }

        public int OrderItemId { get; private set; }

        /// <summary>
        /// A byte, so the quantity can only be 0 to 255; a split of 300 cannot be expressed.
        /// </summary>
        public byte Quantity { get; private set; }

        public SplitOrderItemRequest()
        {
        }

        [JsonConstructor]
        public SplitOrderItemRequest(int approverEmployeeId, long orderId, int orderItemId, byte quantity)
        {
            ApproverEmployeeId = approverEmployeeId;
            OrderId = orderId;
            OrderItemId = orderItemId;
            Quantity = quantity;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ApproverEmployeeId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            OrderItemId = reader.ReadInt32();
            Quantity = reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderItemId);
            writer.WriteByte(Quantity);
        }
    }
}
