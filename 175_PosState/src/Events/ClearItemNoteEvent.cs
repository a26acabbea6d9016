using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
   /// <summary>
   /// Event that clears the note on one item of an order, named by order id and item id.
   /// </summary>
   public class ClearItemNoteEvent : EventBase, IOrderEvent
   {
      private long _orderId;
      public long OrderId { get { return _orderId; } }
      private int _orderItemId;
      public int OrderItemId
      {
         get { return _orderItemId; }
      }

         /// <summary>
      /// The constructor
      /// </summary>
      public ClearItemNoteEvent()
         : base( Event.ItemNoteCleared, true )
      {
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="orderId">The ID of the order that the note needs to be deleted for</param>
      /// <param name="orderItemId">The ID of the Order.Item whose note needs to be deleted</param>
      public ClearItemNoteEvent(long orderId, int orderItemId) : this()
      {
         _orderId = orderId;
         _orderItemId = orderItemId;
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         // Order id is 64-bit and item id 32-bit; Read and Write must keep this order and width.
         _orderId = reader.ReadInt64();
         _orderItemId = reader.ReadInt32();
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteInt64( _orderId );
         writer.WriteInt32( _orderItemId );
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         // A missing element keeps the current field value, which is 0 on an instance made by the
         // parameterless constructor.
         _orderId = reader.ReadInt64( "OrderId", _orderId );
         _orderItemId = reader.ReadInt32( "OrderItemId", _orderItemId );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         writer.WriteInt64( "OrderId", _orderId );
         writer.WriteInt32( "OrderItemId", _orderItemId );
      }
   }
}
