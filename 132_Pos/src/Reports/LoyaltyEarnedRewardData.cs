/*
 * Packages earned-reward report rows, each a date plus reward, customer and location names, and
 * serializes them after the base report fields. The data object delegates to a list type that
 * writes a row count and then each row. Each row writes its four fields in the same order that its
 * Read takes them back.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class LoyaltyEarnedRewardData : ReportData
    {
        public LoyaltyEarnedRewardDetails Details { get; set; }

        public LoyaltyEarnedRewardData()
        {
            Details = new LoyaltyEarnedRewardDetails();
        }

        public LoyaltyEarnedRewardData(LoyaltyEarnedRewardDetails details)
        {
            // Keeps the given list by reference, so the report sees any later changes the caller
            // makes to it.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Replaces Details with the list read from the stream, after the base fields, in the
            // same order Write uses.
            Details = reader.ReadObject<LoyaltyEarnedRewardDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyEarnedRewardDetail : ISerialize
    {
        public DateTime RewardDate { get; set; }
        public string RewardName { get; set; }
        public string CustomerName { get; set; }
        public string LocationName { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The date comes first and is followed by three strings, in exactly the sequence Write
            // emits.
            RewardDate = reader.ReadDateTime();
            RewardName = reader.ReadString();
            CustomerName = reader.ReadString();
            LocationName = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(RewardDate);
            writer.WriteString(RewardName);
            writer.WriteString(CustomerName);
            writer.WriteString(LocationName);
        }
    }

    [XmlSerializeIgnore]
    public sealed class LoyaltyEarnedRewardDetails : List<LoyaltyEarnedRewardDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizing avoids regrowth during Add, and a negative count fails at this assignment
            // because Capacity cannot drop below Count.
            this.Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<LoyaltyEarnedRewardDetail>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Writes the row count before the rows so Read can size the list and bound its loop.
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
