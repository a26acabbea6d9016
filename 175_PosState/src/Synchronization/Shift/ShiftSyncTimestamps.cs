/*
 * Keeps a last-modified stamp per shift business date as a list that serializes as a count
 * followed by each stamp. Each stamp writes its business date, then its offset-aware modification
 * time.
 */
using System;
using System.Collections.Generic;

using Syrator.Foundation;

namespace Pos.State.Synchronization.Shift
{
    public class ShiftSyncTimestamps : List<ShiftSyncTimestamp>, ISerialize
    {
        public void Read(IReader reader)
        {
            // Items read are appended to whatever the list already holds; nothing is cleared
            // first.
            var count = reader.ReadInt32();
            
            for (var i = 0; i < count; i++)
            {
                this.Add(reader.ReadObject<ShiftSyncTimestamp>());
            }
        }

        public void Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            // Items are written in list order, so Read restores the same order.
            this.ForEach(writer.WriteObject);
        }
    }

    public class ShiftSyncTimestamp : ISerialize
    {
        public DateTime BusinessDate { get; set; }

        public DateTimeOffset LastModified { get; set; }

        public ShiftSyncTimestamp()
        {
        }

        public ShiftSyncTimestamp(DateTime businessDate, DateTimeOffset lastModified)
        {
            this.BusinessDate = businessDate;
            this.LastModified = lastModified;
        }

        void ISerialize.Read(IReader reader)
        {
            this.BusinessDate = reader.ReadDateTime();
            // Read order must match Write: date first, then offset.
            this.LastModified = reader.ReadDateTimeOffset();
        }
        
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteDateTimeOffset(this.LastModified);
        }
    }
}
