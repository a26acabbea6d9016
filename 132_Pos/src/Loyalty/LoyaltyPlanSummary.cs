/*
 * Keeps running totals for one plan, built from historical activity. The fields change only
 * through the constructors, AddActivity and the two Read methods, and every property is read-only.
 * Debits accumulate earned value and Credits accumulate redeemed value. MaxCredit tracks the
 * largest single redemption and LastRewardDate the latest redemption time. LoyaltyActivitySummary
 * feeds entries in and reads the totals in GetPlanDetails. The list type writes a count and then
 * each summary in binary, and uses "LoyaltyPlanSummary" elements in XML.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    [Serializable]
    public class LoyaltyPlanSummary : ISerialize, IXmlSerialize
    {
        #region private data

        private Int32 _id;
        private decimal _debits;
        private decimal _credits;
        private DateTime _lastRewardDate;
        /// <summary>
        /// Largest single credit seen. GetPlanDetails uses it to pick the next tier for plans that
        /// are not Repeated.
        /// </summary>
        private decimal _maxCredit;
        #endregion

        #region public properties

        public decimal Credits
        {
            get { return _credits; }
        }

        public decimal Debits
        {
            get { return _debits; }
        }

        public DateTime LastRewardDate
        {
            get { return _lastRewardDate; }
        }

        public decimal MaxCredit
        {
            get { return _maxCredit; }
        }

        public Int32 Id
        {
            get { return _id; }
        }
        #endregion

        public LoyaltyPlanSummary()
        {
        }

        /// <summary>
        /// All totals start at zero and LastRewardDate at DateTime.MinValue, which GetPlanDetails
        /// shows as no reward yet.
        /// </summary>
        internal LoyaltyPlanSummary(Int32 id)
        {
            this._id = id;
        }

        public LoyaltyPlanSummary(Int32 id, decimal debits, decimal credits, DateTime lastRewardDate, decimal maxCredit)
        {
            _id = id;
            _debits = debits;
            _credits = credits;
            _lastRewardDate = lastRewardDate;
            _maxCredit = maxCredit;
        }

        /// <summary>
        /// Routes the entry's Value into debits or credits by activity type. Only RedeemValue moves
        /// LastRewardDate.
        /// </summary>
        internal void AddActivity(HistoricalLoyaltyDataEntry activity)
        {
            switch (activity.Activity)
            {
                // Granting value and issuing a new card both count as earned value.
                case LoyaltyActivity.GrantValue:
                case LoyaltyActivity.NewCard:
                    this._debits += activity.Value;
                    break;
                // Redemptions raise Credits and may raise MaxCredit and LastRewardDate. For
                // example, redeeming 30 and then 20 gives Credits 50 and MaxCredit 30.
                case LoyaltyActivity.RedeemValue:
                    this._credits += activity.Value;
                    if (activity.Value > this._maxCredit)
                    {
                        this._maxCredit = activity.Value;
                    }
                    if (activity.ActivityTime > this._lastRewardDate)
                    {
                        this._lastRewardDate = activity.ActivityTime;
                    }
                    break;
                // The sign decides the side. An adjustment of +10 adds 10 to Debits, while -15
                // adds 15 to Credits and can raise MaxCredit to 15. LastRewardDate stays unchanged
                // either way.
                case LoyaltyActivity.ManualAdjustment:
                    if (activity.Value >= 0.0M)
                    {
                        this._debits += activity.Value;
                    }
                    else
                    {
                        decimal value = Math.Abs(activity.Value);
                        this._credits += value;
                        if (value > this._maxCredit)
                        {
                            this._maxCredit = value;
                        }
                    }
                    break;
                // Any other activity type leaves every total unchanged.
                default:
                    break;
            }
        }



        #region ISerialize Members

        /// <summary>
        /// Positional read whose order must match Write. The date is read with the non-nullable
        /// call, unlike LoyaltyEmail.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _id = reader.ReadInt32();
            _debits = reader.ReadDecimal();
            _credits = reader.ReadDecimal();
            _lastRewardDate = reader.ReadDateTime();
            _maxCredit = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_id);
            writer.WriteDecimal(_debits);
            writer.WriteDecimal(_credits);
            writer.WriteDateTime(_lastRewardDate);
            writer.WriteDecimal(_maxCredit);
        }
        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            _id = reader.ReadInt32("Id", _id);
            _debits = reader.ReadDecimal("Debits", _debits);
            _credits = reader.ReadDecimal("Credits", _credits);
            _lastRewardDate = reader.ReadDateTime("LastRewardDate", _lastRewardDate);
            _maxCredit = reader.ReadDecimal("MaxCredit", _maxCredit);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", _id);
            writer.WriteDecimal("Debits", _debits);
            writer.WriteDecimal("Credits", _credits);
            writer.WriteDateTime("LastRewardDate", _lastRewardDate);
            writer.WriteDecimal("MaxCredit", _maxCredit);

        }
        #endregion

    }

    [Serializable]
    public class LoyaltyPlanSummaries : List<LoyaltyPlanSummary>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list. A count below the current Count, or a negative count, throws.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                Add(reader.ReadObject<LoyaltyPlanSummary>());
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (LoyaltyPlanSummary obj in this)
            {
                writer.WriteObject(obj);
            }
        }
        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Appends each "LoyaltyPlanSummary" element to this list.
            reader.ReadObjectListItems("LoyaltyPlanSummary", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LoyaltyPlanSummary", this);
        }
        #endregion
    }
}
