namespace Pos
{
    using System;
    using System.Collections.Generic;
    using Syrator;
    using Syrator.Foundation;
    using Syrator.Settings;
    using Syrator.Settings.Common;

    /// <summary>
    /// Represents a loyalty email.
    /// </summary>
    [Serializable]
    public class LoyaltyPlanEmail : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets the email id.
        /// </summary>
        public int EmailId { get; set; }

        /// <summary>
        /// Gets or sets the plan id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the value needed.
        /// </summary>
        public decimal ValueNeeded { get; set; }

        /// <summary>
        /// Gets or sets the balance type.
        /// </summary>
        public LoyaltyBalanceType BalanceType { get; set; }

        /// <summary>
        /// Gets or sets whether this row is deleted
        /// </summary>
        [SerializeIgnore]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// IsDeleted is not part of the binary form, so it always reads back as false.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.EmailId = reader.ReadInt32();
            this.Id = reader.ReadInt32();
            this.ValueNeeded = reader.ReadDecimal();
            // BalanceType takes one byte, so values above 255 would not round-trip.
            this.BalanceType = (LoyaltyBalanceType)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.EmailId);
            writer.WriteInt32(this.Id);
            writer.WriteDecimal(this.ValueNeeded);
            writer.WriteByte((byte)this.BalanceType);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.EmailId = reader.ReadInt32("EmailId", this.EmailId);
            this.Id = reader.ReadInt32("Id", this.Id);
            this.ValueNeeded = reader.ReadDecimal("ValueNeeded", this.ValueNeeded);
            this.BalanceType = reader.ReadEnum<LoyaltyBalanceType>("BalanceType", this.BalanceType);
            // IsDeleted is read from XML and written back, so a save keeps the
            // flag.
            this.IsDeleted = reader.ReadBoolean("IsDeleted", false);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("EmailId", this.EmailId);
            writer.WriteInt32("Id", this.Id);
            writer.WriteDecimal("ValueNeeded", this.ValueNeeded);
            writer.WriteEnum("BalanceType", this.BalanceType);
            writer.WriteBoolean("IsDeleted", this.IsDeleted, false);
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="LoyaltyPlanEmail"/>s.
    /// </summary>
    [Serializable]
    public class LoyaltyPlanEmails : List<LoyaltyPlanEmail>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// The stream holds an Int32 count followed by the emails in list order; Capacity is set
        /// first, so a negative count throws.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<LoyaltyPlanEmail>();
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

        /// <summary>
        /// There is no key, so several entries with the same Id are all kept.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("LoyaltyPlanEmail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LoyaltyPlanEmail", this);
        }
    }
}
