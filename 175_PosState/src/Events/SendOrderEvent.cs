using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to send a order
    /// </summary>
    [ShouldCloneState]
    public class SendOrderEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// Var to check if the EOD got triggered
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool EndOfDayTriggered { get; private set; }

        /// <summary>
        /// This will return if this order is a future order
        /// </summary>
        [XmlSerializeDefault("false")]
        [XmlSerializeName("IsFutureOrder")]
        public bool IsFutureOrder { get; private set; }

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
        /// Send a order
        /// </summary>
        public SendOrderEvent() : base(Event.OrderSent, true)
        {
        }

        /// <summary>
        /// Send a order
        /// </summary>
        [JsonConstructor]
        public SendOrderEvent(long orderId, int orderNumber, int destinationId, bool isFutureOrder,
            bool endOfDayTriggered) : this()
        {
            // The JsonConstructor attribute makes Newtonsoft.Json build the event through this
            // constructor.
            OrderId = orderId;
            OrderNumber = orderNumber;
            DestinationId = destinationId;
            IsFutureOrder = isFutureOrder;
            EndOfDayTriggered = endOfDayTriggered;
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
            // Binary field order is destination, end-of-day flag, future flag, order id, order
            // number, not the constructor's order.
            EndOfDayTriggered = reader.ReadBoolean();
            IsFutureOrder = reader.ReadBoolean();
            OrderId = reader.ReadInt64();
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
            // Both flags fall back to false when absent, matching Write, which passes false as the
            // default for these elements.
            EndOfDayTriggered = reader.ReadBoolean("EndOfDayTriggered", false);
            IsFutureOrder = reader.ReadBoolean("IsFutureOrder", false);
            OrderId = reader.ReadInt64("OrderId", OrderId);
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
            writer.WriteBoolean(EndOfDayTriggered);
            writer.WriteBoolean(IsFutureOrder);
            writer.WriteInt64(OrderId);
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
            // Write is given false as the default for both flags, and Read falls back to false
            // when an element is missing.
            writer.WriteBoolean("EndOfDayTriggered", EndOfDayTriggered, false);
            writer.WriteBoolean("IsFutureOrder", IsFutureOrder, false);
            writer.WriteInt64("OrderId", OrderId);
            writer.WriteInt32("OrderNumber", OrderNumber);
        }

        #endregion
    }
}
