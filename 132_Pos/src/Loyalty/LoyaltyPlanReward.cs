/*
 * Defines one reward tier of a plan: a RewardId, the ValueNeeded threshold and an Odds value.
 * LoyaltyActivitySummary.GetPlanDetails compares ValueNeeded against balances to pick the next
 * tier. In XML, Odds is tied to a default of 0 through its attribute and its read and write calls.
 * The list type writes a count and then each reward in binary, and uses "LoyaltyPlanReward"
 * elements in XML.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    [Serializable]
    public class LoyaltyPlanReward : ISerialize, IXmlSerialize, IUniqueKeyInt32
    {
        public Int32 Id { get; set; }
        public Int32 RewardId { get; set; }
        public decimal ValueNeeded { get; set; }
        [XmlSerializeDefault("0")]
        public Int32 Odds { get; set; }

        public LoyaltyPlanReward()
        {
        }

        /// <summary>
        /// The int valueNeeded widens to decimal. Id and Odds keep their default of 0.
        /// </summary>
        public LoyaltyPlanReward(Int32 rewardId, Int32 valueNeeded)
        {
            RewardId = rewardId;
            ValueNeeded = valueNeeded;
        }

        #region ISerialize Members

        /// <summary>
        /// Positional read; the order must match Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            RewardId = reader.ReadInt32();
            ValueNeeded = reader.ReadDecimal();
            Odds = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteInt32(RewardId);
            writer.WriteDecimal(ValueNeeded);
            writer.WriteInt32(Odds);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            RewardId = reader.ReadInt32("RewardId", RewardId);
            ValueNeeded = reader.ReadDecimal("ValueNeeded", ValueNeeded);
            // Passes a literal 0 where the other reads pass the field's current value, matching
            // the XmlSerializeDefault("0") attribute on Odds.
            Odds = reader.ReadInt32("Odds", 0);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteInt32("RewardId", RewardId);
            writer.WriteDecimal("ValueNeeded", ValueNeeded);
            // Supplies the same 0 default as a third argument.
            writer.WriteInt32("Odds", Odds, 0);
        }

        #endregion
    }

    [Serializable]
    public class LoyaltyPlanRewards : List<LoyaltyPlanReward>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list. A count below the current Count, or a negative count, throws.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                Add(reader.ReadObject<LoyaltyPlanReward>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (LoyaltyPlanReward obj in this)
            {
                writer.WriteObject(obj);
            }
        }

        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("LoyaltyPlanReward", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LoyaltyPlanReward", this);
        }
        #endregion
    }
}
