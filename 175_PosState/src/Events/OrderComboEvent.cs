/*
 * Event recording that a combo was ordered. It carries the order id and number, the items making
 * up the combo, and the promotion applied. In binary both nested objects are written as ISerialize
 * objects. In XML they are named child objects. The binary layout is items, order id, order
 * number, promotion.
 */
#region

using Syrator.Foundation;
using Pos.State.Ordering;

#endregion

namespace Pos.State.Events
{
    public class OrderComboEvent : EventBase, IOrderEvent
    {
        private OrderItems _items;
        private long _orderId;
        private int _orderNumber;
        private OrderPromotion _promotion;

        public OrderComboEvent()
            : base(Event.ComboOrdered, true)
        {
        }

        /// <summary>
        /// Stores the given collection and promotion by reference with no checks, so a null
        /// argument stays null.
        /// </summary>
        public OrderComboEvent(long orderId, int orderNumber, OrderItems orderItems, OrderPromotion orderPromotion)
            : this()
        {
            _orderId = orderId;
            _orderNumber = orderNumber;
            _items = orderItems;
            _promotion = orderPromotion;
        }

        public OrderItems Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Satisfies IOrderEvent directly from the stored field.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        public int OrderNumber
        {
            get { return _orderNumber; }
        }

        public OrderPromotion Promotion
        {
            get { return _promotion; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Items come first in the binary stream, ahead of the order id. Read and Write must
            // keep this exact sequence, unlike XML, where each value is found by name.
            _items = reader.ReadObject<OrderItems>();
            _orderId = reader.ReadInt64();
            _orderNumber = reader.ReadInt32();
            _promotion = reader.ReadObject<OrderPromotion>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject((ISerialize)_items);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_orderNumber);
            writer.WriteObject((ISerialize)_promotion);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _items = reader.ReadObject<OrderItems>("Items", _items);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _orderNumber = reader.ReadInt32("OrderNumber", _orderNumber);
            _promotion = reader.ReadObject<OrderPromotion>("Promotion", _promotion);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject<OrderItems>("Items", _items);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("OrderNumber", _orderNumber);
            writer.WriteObject<OrderPromotion>("Promotion", _promotion);
        }
    }
}
