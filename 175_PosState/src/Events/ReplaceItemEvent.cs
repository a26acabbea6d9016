using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when an item is replaced.
    /// </summary>
    public class ReplaceItemEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private long _orderId;
        private int _orderNumber;
        private int _originalOrderItemId;
        /// <summary>
        /// The replacement item; the explicit IOrderEvent.OrderId below reads its order ID from
        /// here.
        /// </summary>
        private OrderItem _orderItem;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the order number.
        /// </summary>
        public int OrderNumber
        {
            get { return _orderNumber; }
        }

        /// <summary>
        /// Gets the order item ID of the order item that was replaced.
        /// </summary>
        public int OriginalOrderItemId
        {
            get { return _originalOrderItemId; }
        }

        /// <summary>
        /// Gets the new order item.
        /// </summary>
        public OrderItem OrderItem
        {
            get { return _orderItem; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceItemEvent"/> class.
        /// </summary>
        public ReplaceItemEvent()
            : base(Event.ItemReplaced, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplaceItemEvent"/> class.
        /// </summary>
        public ReplaceItemEvent(long orderId, int orderNumber, int originalOrderItemId, OrderItem orderItem)
            : this()
        {
            _orderId = orderId;
            _orderNumber = orderNumber;
            _originalOrderItemId = originalOrderItemId;
            _orderItem = orderItem;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is order ID, order number, original item ID, then the new item.
            _orderId = reader.ReadInt64();
            _orderNumber = reader.ReadInt32();
            _originalOrderItemId = reader.ReadInt32();
            _orderItem = reader.ReadObject<OrderItem>();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            writer.WriteInt32(_orderNumber);
            writer.WriteInt32(_originalOrderItemId);
            writer.WriteObject(_orderItem);
        }
        #endregion

        #region XmlSerialization Code
        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _orderId = reader.ReadInt64("OrderId", _orderId);
            _orderNumber = reader.ReadInt32("OrderNumber", _orderNumber);
            _originalOrderItemId = reader.ReadInt32("OriginalOrderItemId", _originalOrderItemId);
            // An absent OrderItem element keeps the current value, which is null for a
            // default-built event.
            _orderItem = reader.ReadObject<OrderItem>("OrderItem", _orderItem);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("OrderNumber", _orderNumber);
            writer.WriteInt32("OriginalOrderItemId", _originalOrderItemId);
            writer.WriteObject("OrderItem", _orderItem);
        }
        #endregion

        /// <summary>
        /// Through the IOrderEvent interface the order ID comes from the new item rather than the
        /// stored order ID, so it needs a non-null OrderItem.
        /// </summary>
        long IOrderEvent.OrderId
        {
            get { return OrderItem.OrderId; }
        }
    }
}
