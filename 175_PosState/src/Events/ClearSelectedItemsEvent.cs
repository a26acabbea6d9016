using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
   /// <summary>
   /// Clears the chosen items of one order; the item ids are kept in an IdList.
   /// </summary>
   [ShouldCloneState]
   public class ClearSelectedItemsEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
   {
      private long _orderId;
      public long OrderId { get { return _orderId; } }

      private IdList _orderItemIds;
      public IdList OrderItemIds { get { return _orderItemIds; } }

      /// <summary>
      /// The constructor
      /// </summary>
      public ClearSelectedItemsEvent()
         : base( Event.SelectedItemsCleared, true )
      {
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="orderId">The id of the active order</param>
      /// <param name="orderItemIds">The ids of the selected order items</param>
      public ClearSelectedItemsEvent( long orderId, IdList orderItemIds ) : this()
      {
         _orderId = orderId;
         _orderItemIds = orderItemIds;
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         _orderId = reader.ReadInt64();
         // Binary form reads the IdList as an object, while XML reads it as a flat list of
         // OrderItemId elements. The two forms are not interchangeable.
         _orderItemIds = reader.ReadObject<IdList>();
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteInt64( _orderId );
         // _orderItemIds is null after the parameterless constructor until set, so writing before
         // it is set depends on how WriteObject treats null.
         writer.WriteObject( _orderItemIds );
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         _orderId = reader.ReadInt64( "OrderId", _orderId );
         _orderItemIds = reader.ReadInt32List( "OrderItemIds", "OrderItemId", _orderItemIds );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         writer.WriteInt64( "OrderId", _orderId );
         writer.WriteInt32List( "OrderItemIds", "OrderItemId", _orderItemIds );
      }
   }
}
