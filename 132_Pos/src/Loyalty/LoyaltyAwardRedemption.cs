/*
 * Records one redemption against an award, with a list type that writes a count followed by each
 * item. Both types are binary-only, being marked XmlSerializeIgnore. LocationId and OrderId are
 * nullable and go through the null-aware reader and writer calls. The Read and Write orders must
 * stay identical, because the format is positional.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    [Serializable]
    [XmlSerializeIgnore]
    public class LoyaltyAwardRedemption : ISerialize
    {
        public Int32 AwardId { get; set; }
        public Int32 EmployeeId { get; set; }
        public Int32 Id { get; set; }
        public Guid? LocationId { get; set; }
        public Int64? OrderId { get; set; }
        public DateTimeOffset Time { get; set; }
        public decimal Value { get; set; }

        #region ISerialize Members

        /// <summary>
        /// Fields are read in the same order Write emits them. Changing one method without the
        /// other misreads existing data.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AwardId = reader.ReadInt32();
            EmployeeId = reader.ReadInt32();
            Id = reader.ReadInt32();
            LocationId = reader.ReadGuidNull();
            OrderId = reader.ReadInt64Null();
            Time = reader.ReadDateTimeOffset();
            Value = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(AwardId);
            writer.WriteInt32(EmployeeId);
            writer.WriteInt32(Id);
            writer.WriteGuidNull(LocationId);
            writer.WriteInt64Null(OrderId);
            writer.WriteDateTimeOffset(Time);
            writer.WriteDecimal(Value);
        }

        #endregion
    }

    [Serializable]
    [XmlSerializeIgnore]
    public class LoyaltyAwardRedemptions : List<LoyaltyAwardRedemption>, ISerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Setting Capacity below the current Count throws. This read therefore expects an
            // empty list, and a negative count also throws.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                Add(reader.ReadObject<LoyaltyAwardRedemption>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (LoyaltyAwardRedemption obj in this)
            {
                writer.WriteObject(obj);
            }
        }
        #endregion
    }
}
