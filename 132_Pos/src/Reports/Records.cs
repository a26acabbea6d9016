/*
 * Holds a summary total with per-day-part amounts and serializes it. SummaryRecord writes its type
 * as an Int32, then its total, then a count, then each key followed by its RecordDayPart. Read
 * consumes the same sequence in the same order, so the two methods must change together.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class RecordDayPart : ISerialize
    {
        public int Id { get; set; }

        public decimal Amount { get; set; }

        public RecordDayPart()
        {
        }

        /// <summary>
        /// Sets only Id; Amount stays zero until it is assigned.
        /// </summary>
        public RecordDayPart( int id )
        {
            Id = id;
        }

        void ISerialize.Read( IReader reader )
        {
            Id = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write( IWriter writer )
        {
            writer.WriteInt32( Id );
            writer.WriteDecimal( Amount );
        }
    }

    public class SummaryRecord : ISerialize
    {
        public SummaryType SummaryType { get; set; }

        public decimal Total { get; set; }

        public Dictionary<int, RecordDayPart> DayParts { get; set; }

        /// <summary>
        /// DayParts is non-null before any population or Read.
        /// </summary>
        public SummaryRecord( )
        {
            DayParts = new Dictionary<int, RecordDayPart>();
        }

        void ISerialize.Read( IReader reader )
        {
            SummaryType = ( SummaryType )reader.ReadInt32();
            Total = reader.ReadDecimal();

            int partsCnt = reader.ReadInt32();
            // Replaces the dictionary, so entries added before reading are dropped; the count
            // presizes it.
            DayParts = new Dictionary<int, RecordDayPart>( partsCnt );
            for( int i = 0; i < partsCnt; ++i )
            {
                int partId = reader.ReadInt32();
                RecordDayPart part = reader.ReadObject<RecordDayPart>();

                // Add throws if the stream repeats a key.
                DayParts.Add( partId, part );
            }
        }

        void ISerialize.Write( IWriter writer )
        {
            writer.WriteInt32( ( int )SummaryType );
            writer.WriteDecimal( Total );
            writer.WriteInt32( DayParts.Count );
            foreach (KeyValuePair<int, RecordDayPart> kvp in DayParts)
            {
                // The key is stored separately from the part, so it need not match part.Id.
                int partId = kvp.Key;
                writer.WriteInt32( partId );
                RecordDayPart part = kvp.Value;
                writer.WriteObject( part );
            }

        }

    }

}
