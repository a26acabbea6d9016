/*
 * Totals award values per reward. AddAward folds each LoyaltyAward into one summary per RewardId
 * by summing Value and RedeemedValue and counting the awards. RemainingValueFormatted shows the
 * unredeemed amount as currency when there is monetary value, and otherwise the award count. The
 * dictionary type writes a count and then key and summary pairs in binary; in XML it rebuilds keys
 * from each item's RewardId.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    [Serializable]
    public class LoyaltyAwardSummary : ISerialize, IXmlSerialize
    {
        public Int32 PlanId { get; set; }
        public Int32 RewardId { get; set; }
        public decimal Value { get; set; }
        public decimal RedeemedValue { get; set; }
        public decimal Count { get; set; }

        /// <summary>
        /// Shows currency in the current culture when Value is above zero: Value 25 with
        /// RedeemedValue 10 gives 15 as currency. Otherwise it shows Count with no decimals, for
        /// example 3.
        /// </summary>
        [XmlSerializeIgnore]
        public string RemainingValueFormatted
        {
            get
            {
                if (Value > 0)
                {
                    return (Value - RedeemedValue).ToString("c");
                }
                else
                {
                    return Count.ToString("n0");
                }
            }
        }

        #region ISerialize Members

        /// <summary>
        /// Positional binary read; the order must match Write below.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            PlanId = reader.ReadInt32();
            RewardId = reader.ReadInt32();
            Value = reader.ReadDecimal();
            RedeemedValue = reader.ReadDecimal();
            Count = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(PlanId);
            writer.WriteInt32(RewardId);
            writer.WriteDecimal(Value);
            writer.WriteDecimal(RedeemedValue);
            writer.WriteDecimal(Count);
        }
        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            PlanId = reader.ReadInt32("PlanId", PlanId);
            RewardId = reader.ReadInt32("RewardId", RewardId);
            Value = reader.ReadDecimal("Value", Value);
            RedeemedValue = reader.ReadDecimal("RedeemedValue", RedeemedValue);
            Count = reader.ReadDecimal("Count", Count);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("PlanId", PlanId);
            writer.WriteInt32("RewardId", RewardId);
            writer.WriteDecimal("Value", Value);
            writer.WriteDecimal("RedeemedValue", RedeemedValue);
            writer.WriteDecimal("Count", Count);

        }

        #endregion

        public LoyaltyAwardSummary()
        {

        }

        /// <summary>
        /// The arguments come in reward-then-plan order, the reverse of the property order, so
        /// callers must pass the reward id first.
        /// </summary>
        public LoyaltyAwardSummary(Int32 rewardId, Int32 planId)
        {
            this.PlanId = planId;
            this.RewardId = rewardId;
            this.Value = 0M;
            this.RedeemedValue = 0M;
            this.Count = 0M;
        }
    }

    [Serializable]
    [XmlSerializeKey("RewardId")]
    public class LoyaltyAwardSummaries : Dictionary<Int32, LoyaltyAwardSummary>, ISerialize, IXmlSerialize
    {
        public LoyaltyAwardSummaries()
        {

        }
        /// <summary>
        /// Dictionary implements ISerializable, so this constructor lets runtime serialization of
        /// the [Serializable] type restore its entries through the base class.
        /// </summary>
        public LoyaltyAwardSummaries(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// The first award seen for a RewardId fixes the summary's PlanId; later awards with that
        /// RewardId add to it whatever their PlanId. For example, awards worth 10 and 5 with 4
        /// redeemed give Value 15, RedeemedValue 4 and Count 2.
        /// </summary>
        public void AddAward(LoyaltyAward award)
        {
            LoyaltyAwardSummary summary = null;
            if (!this.TryGetValue(award.RewardId, out summary))
            {
                summary = new LoyaltyAwardSummary(award.RewardId, award.PlanId);
                this.Add(summary.RewardId, summary);
            }
            summary.Value += award.Value;
            summary.RedeemedValue += award.RedeemedValue;
            summary.Count += 1;
        }

        #region ISerialize Members

        /// <summary>
        /// Entries are added to whatever is already present, so a key that already exists throws
        /// ArgumentException. This read expects an empty dictionary.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                Int32 key = reader.ReadInt32();
                LoyaltyAwardSummary import = reader.ReadObject<LoyaltyAwardSummary>();

                this.Add(key, import);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (KeyValuePair<Int32, LoyaltyAwardSummary> kvp in this)
            {
                Int32 key = kvp.Key;
                writer.WriteInt32(key);

                LoyaltyAwardSummary import = kvp.Value;
                writer.WriteObject(import);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Keys come from each item's RewardId, the same key AddAward uses.
            reader.ReadObjectDictionaryItems("LoyaltyAwardSummary", (k) => { return k.RewardId; }, this);
            }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionaryItems("LoyaltyAwardSummary", this);

        }
        #endregion
    }
}
