/*
 * Flat, mutable summary of a future-dated order that holds the order as XML text alongside its
 * status, times and totals. It serializes field by field through public Read and Write methods
 * rather than explicit interface members, so callers can invoke them directly.
 */
using System;
using Syrator.Foundation;
using Pos.State.Ordering;

namespace Pos.Synchronization.FutureDateOrder
{
    public class FutureDateOrderData : ISerialize
    {
        #region Fields and properties

        public long OrderId { get; set; }

        public String OrderXml { get; set; }

        public FutureDateOrderStatus Status { get; set; }

        public DateTime CreatedTime { get; set; }

        public DateTime ModifiedTime { get; set; }

        public DateTime PickupTime { get; set; }

        public decimal Total { get; set; }

        public int ItemCount { get; set; }
        
        public DateTime CreatedBusinessDate { get; set; }

        public int SectionId { get; set; }

        #endregion

        #region ISerialize Implementation

        public void Read(IReader reader)
        {
            this.OrderId = reader.ReadInt64();
            this.OrderXml = reader.ReadString();
            // Status travels as a single byte, so the enum's values must fit in 0 to 255 and keep
            // their numbers, or stored payloads read back as a different status.
            this.Status = (FutureDateOrderStatus)reader.ReadByte();
            this.CreatedTime = reader.ReadDateTime();
            this.ModifiedTime = reader.ReadDateTime();
            this.PickupTime = reader.ReadDateTime();
            this.Total = reader.ReadDecimal();
            this.ItemCount = reader.ReadInt32();
            this.CreatedBusinessDate = reader.ReadDateTime();
            this.SectionId = reader.ReadInt32();
        }

        public void Write(IWriter writer)
        {
            // Fields are written in exactly the order Read expects; adding a field means appending
            // it to both methods at the same position.
            writer.WriteInt64(this.OrderId);
            writer.WriteString(this.OrderXml);
            writer.WriteByte((byte)this.Status);
            writer.WriteDateTime(this.CreatedTime);
            writer.WriteDateTime(this.ModifiedTime);
            writer.WriteDateTime(this.PickupTime);
            writer.WriteDecimal(this.Total);
            writer.WriteInt32(this.ItemCount);
            writer.WriteDateTime(this.CreatedBusinessDate);
            writer.WriteInt32(this.SectionId);
        }

        #endregion
    }
}
