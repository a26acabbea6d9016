/*
 * Records one order item being fired, carrying a kitchen order id, an order id and an order item
 * id, and serializes them in binary and XML after the base event's fields. The OrderId it exposes
 * through IOrderEvent is what EventList.GetEntriesForOrder filters on.
 */
namespace Pos.State.Events {
   using Syrator.Foundation;

   public class FireItemEvent : EventBase, IOrderEvent {
      public int KitchenOrderId { get { return _kitchenOrderId; } }

      private int _kitchenOrderId;

      public long OrderId { get { return _orderId; } }

      private long _orderId;

      public int OrderItemId { get { return _orderItemId; } }

      private int _orderItemId;

      /// <summary>
      /// Fixes the event kind to Event.ItemFired; the three ids stay 0 until the other constructor
      /// or a Read overload sets them.
      /// </summary>
      public FireItemEvent() : base(Event.ItemFired, true) {
      }

      public FireItemEvent(int kitchenOrderId, long orderId, int orderItemId) : this() {
         _kitchenOrderId = kitchenOrderId;
         _orderId = orderId;
         _orderItemId = orderItemId;
      }

      protected override void Read(IReader reader) {
         base.Read(reader);

         // Binary fields carry no names, so they must be read in exactly the order Write emits
         // them: Int32, Int64, Int32.
         _kitchenOrderId = reader.ReadInt32();
         _orderId = reader.ReadInt64();
         _orderItemId = reader.ReadInt32();
      }

      protected override void Write(IWriter writer) {
         base.Write(writer);

         writer.WriteInt32(_kitchenOrderId);
         writer.WriteInt64(_orderId);
         writer.WriteInt32(_orderItemId);
      }

      protected override void Read(IXmlReader reader) {
         base.Read(reader);

         _kitchenOrderId = reader.ReadInt32("KitchenOrderId", _kitchenOrderId);
         _orderId = reader.ReadInt64("OrderId", _orderId);
         _orderItemId = reader.ReadInt32("OrderItemId", _orderItemId);
      }

      protected override void Write(IXmlWriter writer) {
         base.Write(writer);

         writer.WriteInt32("KitchenOrderId", _kitchenOrderId);
         writer.WriteInt64("OrderId", _orderId);
         writer.WriteInt32("OrderItemId", _orderItemId);
      }
   }
}
