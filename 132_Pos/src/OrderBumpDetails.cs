namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator;
    using Syrator.Foundation;

    /// <summary>
    /// Represents the time a kitchen order took to complete.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class OrderBumpDetail : ISerialize
    {
        /// <summary> Gets or sets a value indicating the time of the completion. </summary>
        public DateTime BumpTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the total time between the send and the completion.
        /// </summary>
        public TimeSpan TotalTime
        {
            // This is worked out from SendTime, not FirstSendTime, and is not stored. For example,
            // a send at 12:00:00 bumped at 12:04:30 gives 4 min 30 s; it goes negative if BumpTime
            // is earlier.
            get { return this.BumpTime - this.SendTime; }
        }

        /// <summary> Gets or sets the business date for the completion. </summary>
        public DateTime BusinessDate
        {
            get;
            set;
        }

        /// <summary> Gets or sets the time of the first send. </summary>
        public DateTime FirstSendTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating the Id (HostId) of the kitchen queue that was bumped.
        /// </summary>
        public int KitchenQueueId
        {
            get;
            set;
        }

        /// <summary> Gets or sets the order id. </summary>
        public long OrderId
        {
            get;
            set;
        }

        /// <summary> Gets or sets the send number. </summary>
        public short SendNumber
        {
            get;
            set;
        }

        /// <summary> Gets or sets the time of the send. </summary>
        public DateTime SendTime
        {
            get;
            set;
        }

        /// <summary>
        /// TotalTime is not serialized because it is always recalculated; the field order must
        /// match Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.BumpTime = reader.ReadDateTime();
            this.BusinessDate = reader.ReadDateTime();
            this.FirstSendTime = reader.ReadDateTime();
            this.KitchenQueueId = reader.ReadInt32();
            this.OrderId = reader.ReadInt64();
            this.SendNumber = reader.ReadInt16();
            this.SendTime = reader.ReadDateTime();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(this.BumpTime);
            writer.WriteDateTime(this.BusinessDate);
            writer.WriteDateTime(this.FirstSendTime);
            writer.WriteInt32(this.KitchenQueueId);
            writer.WriteInt64(this.OrderId);
            writer.WriteInt16(this.SendNumber);
            writer.WriteDateTime(this.SendTime);
        }
    }

    /// <summary> Represents the times a queue entry took to complete. </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public sealed class OrderBumpDetails : List<OrderBumpDetail>, ISerialize
    {
        /// <summary>
        /// The stream holds an Int32 count followed by that many details, kept in list order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderBumpDetail>();
                this.Add(item);
            }
        }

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
