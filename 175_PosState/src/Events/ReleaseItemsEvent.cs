using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is used to release items for fire. 
    /// </summary>
    public class ReleaseItemsEvent : EventBase
        , IOrderEvent
    {
        private int _invokedByEmployeeId;
        private long _orderId;
        private IdList _orderItemIds;
        private bool _sendOnRelease;

        /// <summary>
        /// Gets the employee ID for who invoked the event.
        /// </summary>
        public int InvokedByEmployeeId
        {
            get { return _invokedByEmployeeId; }
        }

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the order item IDs.
        /// </summary>
        public IdList OrderItemIds
        {
            get { return _orderItemIds; }
        }

        /// <summary>
        /// Gets whether the release should send tickets immediately.
        /// </summary>
        public bool SendOnRelease
        {
            get { return _sendOnRelease; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsEvent"/> class.
        /// </summary>
        public ReleaseItemsEvent()
            : base(Event.ItemsReleased, true)
        {
            // The list starts empty rather than null, so an event made by the parameterless
            // constructor can be written before any read fills it.
            _orderItemIds = new IdList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseItemsEvent"/> class.
        /// </summary>
        public ReleaseItemsEvent(int invokedByEmployeeId, long orderId, IdList orderItemIds, bool bSendOnRelease)
            : this()
        {
            _invokedByEmployeeId = invokedByEmployeeId;
            _orderId = orderId;
            // The caller's list is kept by reference, not copied; later changes to it show up in
            // this event.
            _orderItemIds = orderItemIds;
            _sendOnRelease = bSendOnRelease;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary layout is positional: fields must be read in exactly the order Write
            // emits them, or every later value is misread.
            _invokedByEmployeeId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
            _orderItemIds = reader.ReadObject<IdList>();
            _sendOnRelease = reader.ReadBoolean();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_invokedByEmployeeId);
            writer.WriteInt64(_orderId);
            writer.WriteObject(_orderItemIds);
            writer.WriteBoolean(_sendOnRelease);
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

            // Each XML field falls back to its current value when the element is absent, so older
            // documents without a field keep the constructor default.
            _invokedByEmployeeId = reader.ReadInt32("InvokedByEmployeeId", _invokedByEmployeeId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            // Item IDs are written as an OrderItemIds element holding one OrderItemId child per
            // ID.
            _orderItemIds = reader.ReadInt32List<IdList>("OrderItemIds", "OrderItemId", _orderItemIds, XmlReadListOptions.None);
            _sendOnRelease = reader.ReadBoolean("SendOnRelease", _sendOnRelease);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("InvokedByEmployeeId", _invokedByEmployeeId);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32List("OrderItemIds", "OrderItemId", _orderItemIds);
            writer.WriteBoolean("SendOnRelease", _sendOnRelease);
        }
        #endregion
    }
}
