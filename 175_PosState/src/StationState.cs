/*
 * Holds a station's current employee, open and close times and status, and round-trips them
 * through the reader and writer. Read consumes the fields in exactly the order Write emits them,
 * so both methods must change together.
 */
using System;

using Syrator.Foundation;

namespace Pos.State
{
    public class StationState : ISerialize
    {
        public int CurrentEmployeeId { get; set; }

        public bool IsOpen => this.Status == StationStatus.Open;

        public bool IsClosed => this.Status == StationStatus.Closed;

        public DateTime LastOpenedTime { get; set; }

        public DateTime LastClosedTime { get; set; }

        public StationStatus Status { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.CurrentEmployeeId = reader.ReadInt32();
            this.LastOpenedTime = reader.ReadDateTime();
            this.LastClosedTime = reader.ReadDateTime();
            // Status is stored as one byte, so its values must fit in 0–255.
            this.Status = (StationStatus)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.CurrentEmployeeId);
            writer.WriteDateTime(this.LastOpenedTime);
            writer.WriteDateTime(this.LastClosedTime);
            writer.WriteByte((byte)this.Status);
        }
    }
}
