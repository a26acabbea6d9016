/*
 * Records the substitution of one order item for another within a combo on an order. The event
 * carries the order id and number, the id of the item being replaced, the new OrderItem itself,
 * and a collection of deferred modifiers grouped by order item. Both complex values are nested
 * objects in the binary form and named child objects in XML. The parameterless constructor starts
 * with an empty deferred-modifier collection, which the full constructor or Read then replaces.
 */
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.State.Events
{
	[ShouldCloneState]
	public class SubstituteComboComponentEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
	{
		private long _orderId;

		private int _orderNumber;

		/// <summary>
		/// Id of the order item being replaced; the replacement item is held in _orderItem.
		/// </summary>
		private int _originalOrderItemId;

		private OrderItem _orderItem;
		
		/// <summary>
		/// Set to a new empty instance by the parameterless constructor, so an event created only
		/// through that constructor never exposes null here.
		/// </summary>
		private DeferredModifiersByOrderItem _deferredModifiersByOrderItem;

		public long OrderId => _orderId;

		public int OrderNumber => _orderNumber;

		public OrderItem OrderItem => _orderItem;

		public int OriginalOrderItemId => _originalOrderItemId;

		public DeferredModifiersByOrderItem DeferredModifiersByOrderItem => _deferredModifiersByOrderItem;

		public SubstituteComboComponentEvent()
			: base(Event.ComboComponentSubstituted, mustSerialize: true)
		{
			_deferredModifiersByOrderItem = new DeferredModifiersByOrderItem();
		}

		/// <summary>
		/// Runs this() first, so the empty collection is created and then overwritten by the
		/// argument, which could be null.
		/// </summary>
		public SubstituteComboComponentEvent(long orderId, int orderNumber, int originalOrderItemId, OrderItem orderItem, DeferredModifiersByOrderItem deferredModifiersByOrderItem)
			: this()
		{
			_orderId = orderId;
			_orderNumber = orderNumber;
			_orderItem = orderItem;
			_originalOrderItemId = originalOrderItemId;
			_deferredModifiersByOrderItem = deferredModifiersByOrderItem;
		}

		/// <summary>
		/// The two nested objects come last and in the same order as Write. The scalar ids must be
		/// consumed first for the object reads to line up.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_orderId = reader.ReadInt64();
			_orderNumber = reader.ReadInt32();
			_originalOrderItemId = reader.ReadInt32();
			_orderItem = reader.ReadObject<OrderItem>();
			_deferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt64(_orderId);
			writer.WriteInt32(_orderNumber);
			writer.WriteInt32(_originalOrderItemId);
			writer.WriteObject(_orderItem);
			writer.WriteObject(_deferredModifiersByOrderItem);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_orderId = reader.ReadInt64("OrderId", _orderId);
			_orderNumber = reader.ReadInt32("OrderNumber", _orderNumber);
			_originalOrderItemId = reader.ReadInt32("OriginalOrderItemId", _originalOrderItemId);
			// Each XML read passes the field's current value as the default argument. For the
			// deferred modifiers, that current value is the empty collection created by the
			// parameterless constructor.
			_orderItem = reader.ReadObject<OrderItem>("OrderItem", _orderItem);
			_deferredModifiersByOrderItem = reader.ReadObject<DeferredModifiersByOrderItem>("DeferredModifiersByOrderItem", _deferredModifiersByOrderItem);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt64("OrderId", _orderId);
			writer.WriteInt32("OrderNumber", _orderNumber);
			writer.WriteInt32("OriginalOrderItemId", _originalOrderItemId);
			writer.WriteObject("OrderItem", _orderItem);
			writer.WriteObject("DeferredModifiersByOrderItem", _deferredModifiersByOrderItem);
		}
	}
}
