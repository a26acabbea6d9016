/*
 * Records a change to a future order, carrying the order id, an optional Order and a flag telling
 * whether the order is being edited. Because the Order may be null, the binary path uses the
 * null-aware object read and write, and OrderId is kept in its own field. In each format, Read
 * takes the fields in Write's order after the base class's part.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UpdateFutureOrderEvent : EventBase, IOrderEvent
    {
        [XmlSerializeName("IsOrderBeingEdited")]
        private bool _isOrderBeingEdited;

        [SerializeNull]
        private Order _order;

        private long _orderId;

        public bool IsOrderBeingEdited
        {
            get { return _isOrderBeingEdited; }
        }

        public Order Order
        {
            get { return _order; }
        }
        
        public long OrderId
        {
            get { return _orderId; }
        }

        public UpdateFutureOrderEvent() : base(Event.FutureOrderUpdated, true)
        {
            /* Do Nothing */
        }

        public UpdateFutureOrderEvent(long orderId, Order order, bool isOrderBeingEdited) : this()
        {
            _orderId = orderId;
            _order = order;
            _isOrderBeingEdited = isOrderBeingEdited;
        }

        #region Read

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _isOrderBeingEdited = reader.ReadBoolean();
            // ReadObjectNull pairs with WriteObjectNull in Write. Changing only one side would put
            // the following Int64 OrderId at the wrong position in the stream.
            _order = reader.ReadObjectNull<Order>();
            _orderId = reader.ReadInt64();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _isOrderBeingEdited = reader.ReadBoolean("IsOrderBeingEdited", _isOrderBeingEdited);
            _order = reader.ReadObject("Order", _order);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        #endregion //Read

        #region Write

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_isOrderBeingEdited);
            writer.WriteObjectNull(_order);
            writer.WriteInt64(_orderId);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean("IsOrderBeingEdited", _isOrderBeingEdited);
            writer.WriteObject("Order", _order);
            writer.WriteInt64("OrderId", _orderId);
        }

        #endregion //Write
    }
}
