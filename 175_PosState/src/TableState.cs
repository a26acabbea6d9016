/*
 * A table's seating record (party, status, station, type), written and read in fixed field order,
 * with status and type stored as single bytes.
 */
using Syrator.Foundation;

namespace Pos.State
{
    public class TableState : ISerialize
    {
        /// <summary>
        /// Any status other than Closed counts as open, so a seated table is also open.
        /// </summary>
        public bool IsOpen => this.Status != TableStatus.Closed;

        public bool IsSeated => this.Status == TableStatus.Seated;

        public long PartyId { get; set; }
        
        public TableStatus Status { get;set; }

        public int StationId { get; set; }

        public TableType Type { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.PartyId = reader.ReadInt64();
            this.Status = (TableStatus)reader.ReadByte();
            this.StationId = reader.ReadInt32();
            this.Type = (TableType)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt64(this.PartyId);
            writer.WriteByte((byte)this.Status);
            writer.WriteInt32(this.StationId);
            writer.WriteByte((byte)this.Type);
        }
    }
}
