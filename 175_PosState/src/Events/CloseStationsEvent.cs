using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
   /// <summary>
   /// Closes a set of stations, given by their ids in an IdList.
   /// </summary>
   public class CloseStationsEvent : EventBase
   {
      private IdList _stationIds;
      public IdList StationIds { get { return _stationIds; } }

      /// <summary>
      /// The constructor
      /// </summary>
      public CloseStationsEvent()
         : base( Event.StationsClosed, true )
      {
      }

      /// <summary>
      /// The constructor
      /// </summary>
      /// <param name="stationIds">The list of stations being closed.</param>
      public CloseStationsEvent( IdList stationIds )
         : this()
      {
         _stationIds = stationIds;
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IReader reader )
      {
         base.Read( reader );

         // Binary form reads the ids as one IdList object, while XML uses StationIds/StationId
         // elements.
         _stationIds = reader.ReadObject<IdList>();
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IWriter writer )
      {
         base.Write( writer );

         writer.WriteObject( _stationIds );
      }

      /// <summary>
      /// Read from a reader
      /// </summary>
      /// <param name="reader">Reader</param>
      protected override void Read( IXmlReader reader )
      {
         base.Read( reader );

         // A missing StationIds element keeps the current value, which is null on a newly made
         // instance.
         _stationIds = reader.ReadInt32List( "StationIds", "StationId", _stationIds );
      }

      /// <summary>
      /// Write to a writer
      /// </summary>
      /// <param name="writer">Writer</param>
      protected override void Write( IXmlWriter writer )
      {
         base.Write( writer );

         writer.WriteInt32List( "StationIds", "StationId", _stationIds );
      }
   }
}
