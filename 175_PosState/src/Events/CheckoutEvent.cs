using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.TillManagement;

namespace Pos.State.Events
{
   /// <summary>
   /// Till checkout event; the binary form writes fields in alphabetical order, and Read must keep
   /// that same order.
   /// </summary>
   public class CheckoutEvent : EventBase, ITillEvent
   {
      private int _approverEmployeeId;
      public int ApproverEmployeeId { get { return _approverEmployeeId; } }

      [XmlSerializeDefault( "CheckoutType.Employee" )]
      private CheckoutType _checkoutType;
      public CheckoutType CheckoutType { get { return _checkoutType; } }

      private decimal _declaredCash;
      public decimal DeclaredCash { get { return _declaredCash; } }

      [XmlSerializeDefault( "false" )]
      private bool _endOfDayTriggered;
      public bool EndOfDayTriggered { get { return _endOfDayTriggered; } }

      private decimal _overShort;
      public decimal OverShort { get { return _overShort; } }

      [XmlSerializeDefault( "false" )]
      private bool _printReport;
      public bool PrintReport { get { return _printReport; } }

      private int _requestorEmployeeId;
      public int RequestorEmployeeId { get { return _requestorEmployeeId; } }

      private int _tillNumber;
      public int TillNumber { get { return _tillNumber; } }

      private List<CheckoutTipPayout> _tipPayouts;
      public List<CheckoutTipPayout> TipPayouts { get { return _tipPayouts; } }

      /// <summary>
      /// The constructor
      /// </summary>
      public CheckoutEvent() : base( Event.CheckedOut, true )
      {
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="requestorEmployeeId">The id of the employee requesting checkout, </param>
      /// <param name="tillNumber">The number of the checked out till.</param>
      /// <param name="declaredCash">The amount declared for checkout. 0 if no checkout declaration performed.</param>
      /// <param name="overShort">The amount over or short for checkout declaration.</param>
      /// <param name="approverEmployeeId">The id of the employee approving checkout. 0 if no checkout declaration performed.</param>
      /// <param name="printReport">True if should print report. </param>
      /// <param name="checkoutType">Checkout type indicator.</param>
      /// <param name="endOfDayTriggered">True if this checkout was performed during end of day.</param>
      /// <param name="tipPayouts">The tip payouts that occurred during this checkout.</param>
      [JsonConstructor]
      public CheckoutEvent( int requestorEmployeeId, int tillNumber, decimal declaredCash,
                            decimal overShort, int approverEmployeeId, bool printReport,
                            CheckoutType checkoutType, bool endOfDayTriggered,
                            List<CheckoutTipPayout> tipPayouts ) : this()
      {
         _requestorEmployeeId = requestorEmployeeId;
         _tillNumber = tillNumber;
         _declaredCash = declaredCash;
         _overShort = overShort;
         _approverEmployeeId = approverEmployeeId;
         _printReport = printReport;
         _checkoutType = checkoutType;
         _endOfDayTriggered = endOfDayTriggered;
         _tipPayouts = tipPayouts;
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         _approverEmployeeId = reader.ReadInt32();
         // The checkout type travels as one byte, so its enum values must stay within 0 to 255.
         _checkoutType = (CheckoutType) reader.ReadByte();
         _declaredCash = reader.ReadDecimal();
         _endOfDayTriggered = reader.ReadBoolean();
         _overShort = reader.ReadDecimal();
         _printReport = reader.ReadBoolean();
         _requestorEmployeeId = reader.ReadInt32();
         _tillNumber = reader.ReadInt32();

         var tipPayoutCount = reader.ReadInt32();
         // The count sizes the list up front; a negative count from corrupt data would throw here.
         _tipPayouts = new List<CheckoutTipPayout>( tipPayoutCount );
         for ( var i = 0; i < tipPayoutCount; ++i )
            _tipPayouts.Add( reader.ReadObject<CheckoutTipPayout>() );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteInt32( _approverEmployeeId );
         writer.WriteByte( (byte) _checkoutType );
         writer.WriteDecimal( _declaredCash );
         writer.WriteBoolean( _endOfDayTriggered );
         writer.WriteDecimal( _overShort );
         writer.WriteBoolean( _printReport );
         writer.WriteInt32( _requestorEmployeeId );
         writer.WriteInt32( _tillNumber );

         // Throws if TipPayouts is null, as after the parameterless constructor or a null
         // constructor argument; only the XML Read swaps null for an empty list.
         writer.WriteInt32( _tipPayouts.Count );
         foreach ( var item in _tipPayouts )
            writer.WriteObject( item );
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         _approverEmployeeId = reader.ReadInt32( "ApproverEmployeeId", _approverEmployeeId );
         // A missing element falls back to CheckoutType.Employee, the same default the writer
         // leaves out, so omitted values read back the same.
         _checkoutType = reader.ReadEnum( "CheckoutType", CheckoutType.Employee );
         _declaredCash = reader.ReadDecimal( "DeclaredCash", _declaredCash );
         _endOfDayTriggered = reader.ReadBoolean( "EndOfDayTriggered", false );
         _overShort = reader.ReadDecimal( "OverShort", _overShort );
         _printReport = reader.ReadBoolean( "PrintReport", false );
         _requestorEmployeeId = reader.ReadInt32( "RequestorEmployeeId", _requestorEmployeeId );
         _tillNumber = reader.ReadInt32( "TillNumber", _tillNumber );
         _tipPayouts = reader.ReadObjectList( "TipPayouts", "TipPayout",
                                              (List<CheckoutTipPayout>) null );

         // Backwards compatibility before requestor was used...
         if ( _requestorEmployeeId == 0 )
         {
            // Older XML without a requestor has zero here, and both ids then take the event's own
            // EmployeeId. This also replaces any approver id read above.
            _approverEmployeeId = EmployeeId;
            _requestorEmployeeId = EmployeeId;
         }

         // A missing TipPayouts element reads as null and is made empty so the binary writer and
         // callers can use Count.
         if ( _tipPayouts == null )
            _tipPayouts = new List<CheckoutTipPayout>();
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         writer.WriteInt32( "ApproverEmployeeId", _approverEmployeeId );
         writer.WriteEnum( "CheckoutType", _checkoutType, CheckoutType.Employee );
         writer.WriteDecimal( "DeclaredCash", _declaredCash );
         writer.WriteBoolean( "EndOfDayTriggered", _endOfDayTriggered, false );
         writer.WriteDecimal( "OverShort", _overShort );
         writer.WriteBoolean( "PrintReport", _printReport, false );
         writer.WriteInt32( "RequestorEmployeeId", _requestorEmployeeId );
         writer.WriteInt32( "TillNumber", _tillNumber );
         writer.WriteObjectList( "TipPayouts", "TipPayout", _tipPayouts );
      }
   }
}
