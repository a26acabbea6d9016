namespace Pos
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator;
    using Syrator.Foundation;

    /// <summary>
    /// Represents the loyalty audit.
    /// </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public class LoyaltyAdjustmentDetail : ISerialize
    {
        /// <summary>
        /// Gets or sets the adjustment time.
        /// </summary>
        public DateTimeOffset AdjustmentTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the activity performed.
        /// </summary>
        public int ActivityType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the customer id.
        /// </summary>
        public Guid CustomerId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the location id.
        /// </summary>
        public Guid LocationId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the portal user id.
        /// </summary>
        public Guid PortalUserId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the adjustment value.
        /// </summary>
        public decimal Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the plan id.
        /// </summary>
        public int PlanId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the reason id.
        /// </summary>
        public int ReasonId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the reward id.
        /// </summary>
        public int RewardId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the reward value.
        /// </summary>
        public decimal RewardValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is a bulk adjustment.
        /// </summary>
        public bool IsBulk
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets notes.
        /// </summary>
        [SerializeNull]
        public string Notes
        {
            get;
            set;
        }

        /// <summary>
        /// The field order must match Write exactly, because the binary form has no names or
        /// version marker.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.AdjustmentTime = reader.ReadDateTimeOffset();
            // ActivityType is a full Int32 here, unlike the one-byte activity in
            // HistoricalLoyaltyDataEntry.
            this.ActivityType = reader.ReadInt32();
            this.CustomerId = reader.ReadGuid();
            this.LocationId = reader.ReadGuid();
            this.PortalUserId = reader.ReadGuid();
            this.Value = reader.ReadDecimal();
            this.PlanId = reader.ReadInt32();
            this.ReasonId = reader.ReadInt32();
            this.RewardId = reader.ReadInt32();
            this.RewardValue = reader.ReadDecimal();
            this.IsBulk = reader.ReadBoolean();
            // Notes is the only field that may come back null.
            this.Notes = reader.ReadStringNull();
        }

        /// <summary>
        /// Keep in step with Read; AdjustmentTime keeps its offset because it is written as a
        /// DateTimeOffset.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTimeOffset(this.AdjustmentTime);
            writer.WriteInt32(this.ActivityType);
            writer.WriteGuid(this.CustomerId);
            writer.WriteGuid(this.LocationId);
            writer.WriteGuid(this.PortalUserId);
            writer.WriteDecimal(this.Value);
            writer.WriteInt32(this.PlanId);
            writer.WriteInt32(this.ReasonId);
            writer.WriteInt32(this.RewardId);
            writer.WriteDecimal(this.RewardValue);
            writer.WriteBoolean(this.IsBulk);
            writer.WriteStringNull(this.Notes);
        }
    }

    /// <summary> Represents the loyalty adjustment details. </summary>
    [Serializable]
    [XmlSerializeIgnore]
    public sealed class LoyaltyAdjustmentDetails : List<LoyaltyAdjustmentDetail>, ISerialize
    {
        /// <summary>
        /// The stream holds an Int32 count followed by that many details; Capacity is sized from it
        /// first, so a negative count throws.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<LoyaltyAdjustmentDetail>();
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
