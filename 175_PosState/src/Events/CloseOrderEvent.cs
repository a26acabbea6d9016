/*
 * Records an order being closed: the order id and number, the change given, the approving
 * employee, the till number of the closing employee, end-of-day and loyalty flags, and optional
 * additional data for the order and for its items. The fields are set once by the constructor,
 * which is also marked for JSON construction, and are exposed read-only. The binary Read and Write
 * walk the fields in the same fixed order and encode the two optional collections so that null
 * survives a round trip; the XML pair writes named elements, several with a default value passed
 * alongside.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Foundation;
using Pos.State.Data;
using Newtonsoft.Json;

namespace Pos.State.Events
{
   [ShouldCloneState]
   public class CloseOrderEvent : EventBase, IOrderEvent
   {
      [XmlSerializeDefault( "0" )]
      private int _approvingEmployeeId;
      public int ApprovingEmployeeId { get { return _approvingEmployeeId; } }

      [XmlSerializeDefault( "0" )]
      private decimal _change;
      public decimal Change { get { return _change; } }

      [XmlSerializeDefault( "false" )]
      private bool _endOfDayTriggered;
      public bool EndOfDayTriggered { get { return _endOfDayTriggered; } }

      private long _orderId;
      public long OrderId { get { return _orderId; } }

      private int _orderNumber;
      public int OrderNumber { get { return _orderNumber; } }

      /// <summary>
      /// Allowed to be null; the binary form reads and writes it through the Null variants of the
      /// SerializeHelper calls.
      /// </summary>
      [SerializeNative]
      [SerializeNull]
      private NameValuePairs _orderAdditionalData;
      public NameValuePairs OrderAdditionalData { get { return _orderAdditionalData; } }

      /// <summary>
      /// Null means no item changes were recorded; the binary form keeps null apart from an empty
      /// list with a leading presence flag.
      /// </summary>
      [SerializeNull]
      private List<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges;
      public List<OrderItemAdditionalDataChange> OrderItemAdditionalDataChanges { get { return _orderItemAdditionalDataChanges; } }
      public int TillNumberUsedByEmployeeClosingOrder { get { return _tillNumberUsedByEmployeeClosingOrder; } }

      private bool _wasLoyaltyProcessed;
      public bool WasLoyaltyProcessed { get { return _wasLoyaltyProcessed; } }

      [XmlSerializeDefault( "0" )]
      private int _tillNumberUsedByEmployeeClosingOrder;

      /// <summary>
      /// The constructor
      /// </summary>
      public CloseOrderEvent()
         : base( Event.OrderClosed, true )
      {
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="orderId">The ID of the order that's being closed.</param>
      /// <param name="orderNumber">The number of the order that's being closed.</param>
      /// <param name="change">The amount of change given.  0 if no cash was used.</param>
      /// <param name="approvingEmployeeId">The id of the employee closing the order.  0 if no approval required</param>
      /// <param name="orderAdditionalData">The additional data for the order.</param>
      /// <param name="orderItemAdditionalDataChanges">The additional data changes for the order's items.</param>
      /// <param name="wasLoyaltyProcessed">A flag indicating whether or not loyalty was processed for this order.</param>
      /// <param name="tillNumberUsedByEmployeeClosingOrder">The number of the till the employee is using.</param>
      /// <param name="endOfDayTriggered">True if this close order occurred during end of day.</param>
      [JsonConstructor]
      public CloseOrderEvent( long orderId, int orderNumber, decimal change, int approvingEmployeeId,
         NameValuePairs orderAdditionalData, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges,
         bool wasLoyaltyProcessed, int tillNumberUsedByEmployeeClosingOrder, bool endOfDayTriggered )
         : this()
      {
         _orderId = orderId;
         _orderNumber = orderNumber;
         _change = change;
         _approvingEmployeeId = approvingEmployeeId;

         // A null argument leaves the field null rather than empty; a non-null one is wrapped in a
         // new NameValuePairs built from it.
         if ( orderAdditionalData != null )
            _orderAdditionalData = new NameValuePairs( orderAdditionalData );
         // ToList materialises the sequence into a new list, so a lazy query is evaluated once
         // here and not again on each write.
         if ( orderItemAdditionalDataChanges != null )
            _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.ToList();

         _tillNumberUsedByEmployeeClosingOrder = tillNumberUsedByEmployeeClosingOrder;
         _wasLoyaltyProcessed = wasLoyaltyProcessed;
         _endOfDayTriggered = endOfDayTriggered;
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         // The order must match the binary Write exactly: approver, change, end-of-day flag, order
         // id, order number, additional data, item changes, loyalty flag, till number.
         _approvingEmployeeId = reader.ReadInt32();
         _change = reader.ReadDecimal();
         _endOfDayTriggered = reader.ReadBoolean();
         _orderId = reader.ReadInt64();
         _orderNumber = reader.ReadInt32();
         _orderAdditionalData = SerializeHelper.ReadNameValuePairsNull( reader );
         // Presence flag: false restores null, true is followed by a count and that many objects.
         if ( reader.ReadBoolean() )
         {
            var orderItemAdditionalDataChangesCount = reader.ReadInt32();
            _orderItemAdditionalDataChanges = new List<OrderItemAdditionalDataChange>( orderItemAdditionalDataChangesCount );
            for ( var i = 0; i < orderItemAdditionalDataChangesCount; i++ )
            {
               var orderItemAdditionalDataChange = reader.ReadObject<OrderItemAdditionalDataChange>();
               _orderItemAdditionalDataChanges.Add( orderItemAdditionalDataChange );
            }
         }
         else
            _orderItemAdditionalDataChanges = null;
         // These two come after the variable-length item changes, so a miscount above would shift
         // them.
         _wasLoyaltyProcessed = reader.ReadBoolean();
         _tillNumberUsedByEmployeeClosingOrder = reader.ReadInt32();
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteInt32( _approvingEmployeeId );
         writer.WriteDecimal( _change );
         writer.WriteBoolean( _endOfDayTriggered );
         writer.WriteInt64( _orderId );
         writer.WriteInt32( _orderNumber );
         SerializeHelper.WriteNameValuePairsNull( writer, _orderAdditionalData );
         // For example, null writes just false, an empty list writes true then 0, and two changes
         // write true, 2 and the two objects.
         if ( _orderItemAdditionalDataChanges == null )
            writer.WriteBoolean( false );
         else
         {
            writer.WriteBoolean( true );
            writer.WriteInt32( _orderItemAdditionalDataChanges.Count );
            foreach ( var orderItemAdditionalDataChange in _orderItemAdditionalDataChanges )
               writer.WriteObject( orderItemAdditionalDataChange );
         }
         writer.WriteBoolean( _wasLoyaltyProcessed );
         writer.WriteInt32( _tillNumberUsedByEmployeeClosingOrder );
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         // The approver and the change fall back to literal zeros instead of the current values,
         // matching the defaults given to the writer and the field attributes.
         _approvingEmployeeId = reader.ReadInt32( "ApprovingEmployeeId", 0 );
         _change = reader.ReadDecimal( "Change", 0.0m );
         _endOfDayTriggered = reader.ReadBoolean( "EndOfDayTriggered", false );
         _orderAdditionalData = reader.ReadNameValuePairs( "OrderAdditionalData", _orderAdditionalData );
         _orderId = reader.ReadInt64( "OrderId", _orderId );
         _orderNumber = reader.ReadInt32( "OrderNumber", _orderNumber );
         // The current field value, null on a fresh instance, is passed as the default for the
         // list.
         _orderItemAdditionalDataChanges = reader.ReadObjectList( "OrderItemAdditionalDataChanges", "OrderItemAdditionalDataChange",
            _orderItemAdditionalDataChanges );
         _wasLoyaltyProcessed = reader.ReadBoolean( "WasLoyaltyProcessed", _wasLoyaltyProcessed );
         // The loyalty flag and till number take their current values as defaults, which are false
         // and 0 on a freshly constructed event.
         _tillNumberUsedByEmployeeClosingOrder = reader.ReadInt32( "TillNumberUsedByEmployeeClosingOrder", _tillNumberUsedByEmployeeClosingOrder );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         // Passes the same default, 0, that the XML Read uses for this element; EndOfDayTriggered
         // below likewise pairs false with false.
         writer.WriteInt32( "ApprovingEmployeeId", _approvingEmployeeId, 0 );
         writer.WriteDecimal( "Change", _change, 0.0m );
         writer.WriteBoolean( "EndOfDayTriggered", _endOfDayTriggered, false );
         writer.WriteNameValuePairs( "OrderAdditionalData", _orderAdditionalData );
         writer.WriteInt64( "OrderId", _orderId );
         writer.WriteInt32( "OrderNumber", _orderNumber );
         writer.WriteObjectList( "OrderItemAdditionalDataChanges", "OrderItemAdditionalDataChange", _orderItemAdditionalDataChanges );
         writer.WriteBoolean( "WasLoyaltyProcessed", _wasLoyaltyProcessed );
         writer.WriteInt32( "TillNumberUsedByEmployeeClosingOrder", _tillNumberUsedByEmployeeClosingOrder );
      }
   }
}
