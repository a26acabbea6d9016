/*
 * Event recording that part of an order item was split off. It names the terminal, the employee,
 * the approving employee, the order, the item and the quantity. The values live in public settable
 * properties. This class's serializers handle only the approver, order id, item id and quantity,
 * after the base fields.
 */
#region

using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class OrderItemSplitEvent : EventBase, IOrderEvent
    {
        public OrderItemSplitEvent()
            : base(Event.OrderItemSplit, true)
        {
        }

        /// <summary>
        /// TerminalId and EmployeeId are not declared in this class, so their storage and
        /// serialization come from the base type.
        /// </summary>
        public OrderItemSplitEvent(int terminalId, int employeeId, int approverEmployeeId, long orderId, int orderItemId,
            byte quantity)
            : this()
        {
            TerminalId = terminalId;
            EmployeeId = employeeId;
            ApproverEmployeeId = approverEmployeeId;
            OrderId = orderId;
            OrderItemId = orderItemId;
            Quantity = quantity;
        }

        /// <summary>
        /// Public setters let the event be filled or changed after construction, not only through
        /// the constructor.
        /// </summary>
        public int ApproverEmployeeId { get; set; }

        public long OrderId { get; set; }

        public int OrderItemId { get; set; }

        /// <summary>
        /// One byte, so a split quantity can only range from 0 to 255 in every form.
        /// </summary>
        public byte Quantity { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ApproverEmployeeId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            OrderItemId = reader.ReadInt32();
            // Read takes approver, order id, item id, then quantity, exactly as Write emits them.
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

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ApproverEmployeeId = reader.ReadInt32("ApproverEmployeeId", ApproverEmployeeId);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            OrderItemId = reader.ReadInt32("OrderItemId", OrderItemId);
            Quantity = reader.ReadByte("Quantity", Quantity);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ApproverEmployeeId", ApproverEmployeeId);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderItemId", OrderItemId);
            writer.WriteByte("Quantity", Quantity);
        }
    }
}
