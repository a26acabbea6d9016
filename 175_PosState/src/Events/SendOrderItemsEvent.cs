using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to send order items
    /// </summary>
    public class SendOrderItemsEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// Get order id
        /// </summary>
        public long OrderId { get; private set; }

        /// <summary>
        /// This will return the order number
        /// </summary>
        public int OrderNumber { get; private set; }

        /// <summary>
        /// Get destination id
        /// </summary>
        public int DestinationId { get; private set; }

        /// <summary>
        /// Get order items
        /// </summary>
        public IdList OrderItems { get; private set; }

        /// <summary>
        /// Send order items
        /// </summary>
        public SendOrderItemsEvent() : base(Event.OrderItemsSent, true)
        {
            // Starting with an empty list keeps OrderItems non-null for an event built with no
            // arguments.
            OrderItems = new IdList();
        }

        /// <summary>
        /// Send order items
        /// </summary>
        public SendOrderItemsEvent(long orderId, int orderNumber, int destinationId, IdList orderItems)
            : this()
        {
            OrderId = orderId;
            OrderNumber = orderNumber;
            DestinationId = destinationId;
            // The caller's list is stored without copying, so later changes to it show up here.
            OrderItems = orderItems;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            DestinationId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            // The item list sits between order id and order number in binary; Write keeps the same
            // place.
            OrderItems = reader.ReadObject<IdList>();
            OrderNumber = reader.ReadInt32();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            DestinationId = reader.ReadInt32("DestinationId", DestinationId);
            OrderId = reader.ReadInt64("OrderId", OrderId);
            // XML stores each item as an OrderItem element inside OrderItems; the absent case
            // keeps the existing list.
            OrderItems = reader.ReadInt32List<IdList>("OrderItems", "OrderItem", OrderItems);
            OrderNumber = reader.ReadInt32("OrderNumber", OrderNumber);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32(DestinationId);
            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderItems);
            writer.WriteInt32(OrderNumber);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32("DestinationId", DestinationId);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32List("OrderItems", "OrderItem", OrderItems);
            writer.WriteInt32("OrderNumber", OrderNumber);
        }

        #endregion
    }
}
