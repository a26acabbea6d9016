using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
   /// <summary>
   /// Order cleared event; it carries only the order id, and any other data comes from the base
   /// class.
   /// </summary>
   [ShouldCloneState]
   public class ClearOrderEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
   {
      private long _orderId;
      public long OrderId { get { return _orderId; } }

      /// <summary>
      /// The constructor
      /// </summary>
      public ClearOrderEvent()
         : base( Event.OrderCleared, true )
      {
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="orderId">The order to clear</param>
      public ClearOrderEvent( long orderId ) : this()
      {
         _orderId = orderId;
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         // The order id is read as a 64-bit value, the same width Write uses.
         _orderId = reader.ReadInt64();
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteInt64( _orderId );
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         // With no OrderId element the id stays 0 on a newly made instance.
         _orderId = reader.ReadInt64( "OrderId", _orderId );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         writer.WriteInt64( "OrderId", _orderId );
      }
   }
}
