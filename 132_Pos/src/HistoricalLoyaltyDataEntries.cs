namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator;
    using Syrator.Foundation;

    /// <summary>
    /// Represents the loyalty history.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class HistoricalLoyaltyDataEntry : ISerialize
    {
        /// <summary>
        /// Gets or sets the loyalty activity that resulted in this <see cref="HistoricalLoyaltyDataEntry"/>.
        /// </summary>
        public LoyaltyActivity Activity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the UTC time of the activity.
        /// </summary>
        public DateTime ActivityTime
        {
            get;
            set;
        }

        /// <summary> Gets or sets the loyalty customer Id related to this <see cref="HistoricalLoyaltyDataEntry"/>. </summary>
        public Guid CustomerId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the local time of the event.
        /// </summary>
        public DateTimeOffset LocalActivityTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the location where the activity occurred.
        /// </summary>
        public Guid LocationId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the associated order id, if applicable.
        /// </summary>
        public long OrderId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the loyalty plan related to this <see cref="HistoricalLoyaltyDataEntry"/>.
        /// </summary>
        public int PlanId
        {
            get;
            set;
        }

        /// <summary> Gets or sets the value for activity that resulted in this <see cref="HistoricalLoyaltyDataEntry"/>. </summary>
        public decimal Value
        {
            get;
            set;
        }

        /// <summary>
        /// Fields are read in exactly the order Write emits them, and the binary form carries no
        /// field names, so any reordering or insertion must change both methods together or older
        /// data will be misread.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Activity travels as a single byte, so LoyaltyActivity values above 255 would be
            // truncated when written and come back as a different activity.
            this.Activity = (LoyaltyActivity)reader.ReadByte();
            this.ActivityTime = reader.ReadDateTime();
            this.CustomerId = reader.ReadGuid();
            this.LocalActivityTime = reader.ReadDateTimeOffset();
            this.LocationId = reader.ReadGuid();
            this.OrderId = reader.ReadInt64();
            this.PlanId = reader.ReadInt32();
            this.Value = reader.ReadDecimal();
        }

        /// <summary>
        /// Keep this field order in step with Read; a single byte for Activity, then fixed-width
        /// values, with no version marker.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte((byte)this.Activity);
            writer.WriteDateTime(this.ActivityTime);
            writer.WriteGuid(this.CustomerId);
            writer.WriteDateTimeOffset(this.LocalActivityTime);
            writer.WriteGuid(this.LocationId);
            writer.WriteInt64(this.OrderId);
            writer.WriteInt32(this.PlanId);
            writer.WriteDecimal(this.Value);
        }
    }

    /// <summary> Represents the loyalty history. </summary>
    /// Do not use XmlSerializeKey, because the entries may have repeated timestamps.
    [Serializable]
    [XmlSerializeIgnore]
    public sealed class HistoricalLoyaltyDataEntries : List<HistoricalLoyaltyDataEntry>, ISerialize
    {
        /// <summary>
        /// The stream holds an Int32 count followed by that many entries; an empty list is just a
        /// zero count.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set from the stream before reading, so a negative count throws here and
            // a huge count allocates up front.
            this.Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<HistoricalLoyaltyDataEntry>();
                this.Add(item);
            }
        }

        /// <summary>
        /// Entries are written in list order, and duplicate timestamps are kept because the list
        /// has no key.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
