/*
 * Accumulates per-plan loyalty totals and turns them into display rows. AddPlan registers one
 * LoyaltyPlanSummary in both the Plans list and the PlanLookup dictionary, keyed by plan id, so
 * AddPlanActivity can route each historical entry to that same instance. Entries for plans that
 * were never added are dropped. Awards and Grants are carried alongside the plans, and the binary
 * and XML readers both point lookup entries back at the Plans instances after reading.
 * GetPlanDetails joins the totals with a LoyaltyPlans definition set to produce formatted balance
 * and next-reward strings.
 */
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Loyalty
{
    [Serializable]
    public class LoyaltyActivitySummary : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Maps plan id to the summary object that Plans also holds, so both collections must hold
        /// the same instances. Adding an id that is already present throws from Dictionary.Add.
        /// </summary>
        [XmlSerializeKey("Id")]
        private Dictionary<Int32, LoyaltyPlanSummary> PlanLookup = new Dictionary<Int32, LoyaltyPlanSummary>();

        public LoyaltyPlanSummaries Plans { get; set; }
        public LoyaltyAwardSummaries Awards { get; set; }
        public LoyaltyPlanGrants Grants { get; set; }

        /// <summary>
        /// Starts with empty collections, so AddPlan, AddPlanActivity and GetPlanDetails can run
        /// without null checks.
        /// </summary>
        public LoyaltyActivitySummary()
        {
            this.PlanLookup = new Dictionary<int, LoyaltyPlanSummary>();
            this.Plans = new LoyaltyPlanSummaries();
            this.Awards = new LoyaltyAwardSummaries();
            this.Grants = new LoyaltyPlanGrants();
        }

        /// <summary>
        /// Overloaded constructor for the purpose of deserializing with Newtonsoft.
        /// </summary>
        [JsonConstructor]
        public LoyaltyActivitySummary(Dictionary<Int32,LoyaltyPlanSummary> planLookup, LoyaltyPlanSummaries plans, LoyaltyAwardSummaries awards, LoyaltyPlanGrants grants)
        {
            // The arguments are stored as given and nothing is relinked here, unlike the binary
            // and XML reads. Newtonsoft passes null for any parameter missing from the JSON.
            this.PlanLookup = planLookup;
            this.Plans = plans;
            this.Awards = awards;
            this.Grants = grants;
        }

        /// <summary>
        /// Creates a summary with all totals at zero and registers it in both collections. Later
        /// activity then updates the object that GetPlanDetails iterates.
        /// </summary>
        public void AddPlan(Int32 planId)
        {
            LoyaltyPlanSummary summary = new LoyaltyPlanSummary(planId);
            this.Plans.Add(summary);
            this.PlanLookup.Add(planId, summary);
        }

        /// <summary>
        /// An activity whose PlanId was never passed to AddPlan is ignored without error.
        /// </summary>
        public void AddPlanActivity(HistoricalLoyaltyDataEntry activity)
        {
            if (this.PlanLookup.ContainsKey(activity.PlanId))
            {
                this.PlanLookup[activity.PlanId].AddActivity(activity);
            }
        }

        /// <summary>
        /// Overwrites or adds each lookup entry with the Plans instance of the same id.
        /// AddPlanActivity then changes the objects that GetPlanDetails reads, not separately read
        /// copies. If Plans holds two summaries with one id, the later one wins.
        /// </summary>
        private void RelinkPlanLookup()
        {
            foreach (LoyaltyPlanSummary summary in this.Plans)
            {
                this.PlanLookup[summary.Id] = summary;
            }
        }

        #region ISerialize Members

        /// <summary>
        /// The lookup and Plans are read as separate objects, so after a binary load the lookup
        /// entries are pointed back at the Plans instances for later AddPlanActivity calls.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // The binary layout is a count, then that many key and summary pairs, then Plans,
            // Awards and Grants. Write must emit exactly this order.
            int count = reader.ReadInt32();
            this.PlanLookup = new Dictionary<Int32, LoyaltyPlanSummary>(count);
            for (int i = 0; i < count; i++)
            {
                Int32 key = reader.ReadInt32();
                LoyaltyPlanSummary item = reader.ReadObject<LoyaltyPlanSummary>();
                this.PlanLookup.Add(key, item);
            }
            this.Plans = reader.ReadObject<LoyaltyPlanSummaries>();
            this.RelinkPlanLookup();
            this.Awards = reader.ReadObject<LoyaltyAwardSummaries>();
            this.Grants = reader.ReadObject<LoyaltyPlanGrants>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.PlanLookup.Count);
            foreach (KeyValuePair<Int32, LoyaltyPlanSummary> kvp in this.PlanLookup)
            {
                Int32 key = kvp.Key;
                writer.WriteInt32(key);
                LoyaltyPlanSummary item = kvp.Value;
                writer.WriteObject(item);
            }
            // Plans is written in full after the lookup, even though both hold the same summaries;
            // Read then relinks the lookup to the Plans copies.
            writer.WriteObject(this.Plans);
            writer.WriteObject(this.Awards);
            writer.WriteObject(this.Grants);
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Dictionary keys are taken from each summary's Id; RelinkPlanLookup at 110 then swaps
            // the values for the Plans instances.
            this.PlanLookup = reader.ReadObjectDictionary<Dictionary<Int32, LoyaltyPlanSummary>, Int32, LoyaltyPlanSummary>("PlanLookup", "PlanLookupItem", (k) => { return k.Id; }, this.PlanLookup);
            this.Plans = reader.ReadObject<LoyaltyPlanSummaries>("Plans", this.Plans);
            this.RelinkPlanLookup();
            this.Awards = reader.ReadObject<LoyaltyAwardSummaries>("Awards", this.Awards);
            this.Grants = reader.ReadObject<LoyaltyPlanGrants>("Grants", this.Grants);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectDictionary("PlanLookup", "PlanLookupItem", this.PlanLookup);
            writer.WriteObject("Plans", this.Plans);
            writer.WriteObject("Awards", this.Awards);
            writer.WriteObjectList("Grants", "Grant", this.Grants);
        }
        #endregion

        /// <summary>
        /// If there are plans, return their details, otherwise return an empty list.
        /// </summary>
        public List<LoyaltyActivitySummaryPlanDetails> GetPlanDetails(ILocationSettings settings)
        {
            // Takes the plan definitions from the location settings; a null settings argument
            // throws NullReferenceException.
            return this.GetPlanDetails(settings.LoyaltyPlans);
        }

        public List<LoyaltyActivitySummaryPlanDetails> GetPlanDetailsByLoyaltyPlans(LoyaltyPlans loyaltyPlans)
        {
            return this.GetPlanDetails(loyaltyPlans);
        }

        /// <summary>
        /// Produces at most one row per plan summary, in Plans order, and returns an empty list
        /// when Plans is empty or no plan qualifies.
        /// </summary>
        public List<LoyaltyActivitySummaryPlanDetails> GetPlanDetails(LoyaltyPlans loyaltyPlans)
        {
            var result = new List<LoyaltyActivitySummaryPlanDetails>();

            foreach (var planSummary in Plans)
            {
                // Plans unknown to the given plan set, and plans with one-time rewards, produce
                // no details.
                LoyaltyPlan plan = loyaltyPlans.GetById(planSummary.Id);
                if (plan != null && plan.RewardType != LoyaltyPlanRewardType.OneTime)
                {
                    var unitName = LoyaltyHelper.GetPlanUnitsName(plan.Type);
                    var unitFormat = LoyaltyHelper.GetPlanUnitsFormatString(plan.Type);
                    decimal currentBalance;
                    decimal nextReward;
                    decimal neededForNextReward;

                    // Repeated plans show net points. For example, Debits 120, Credits 100 and a
                    // reward needing 50 give a balance of 20, a next reward of 50 and 30 still
                    // needed.
                    if (plan.RewardType == LoyaltyPlanRewardType.Repeated)
                    {
                        currentBalance = planSummary.Debits - planSummary.Credits;
                        nextReward = plan.Rewards[0].ValueNeeded; // repeated loyalty plans can only have one reward
                        neededForNextReward = nextReward - currentBalance;
                    }
                    else
                    {
                        // For other reward types the balance is total earned, and the next tier is
                        // the cheapest reward that costs more than the largest single redemption.
                        // With tiers 50, 100 and 200, MaxCredit 100 and Debits 130, the next tier
                        // is 200 and 70 is still needed.
                        currentBalance = planSummary.Debits;
                        var nextRewardPlan = plan.Rewards
                            .Where(i => i.ValueNeeded > planSummary.MaxCredit)
                            .OrderBy(i => i.ValueNeeded)
                            .FirstOrDefault();

                        // When no tier lies above MaxCredit, both values are zero, which makes the
                        // check at 192 skip the next-reward strings.
                        if (nextRewardPlan == null)
                        {
                            neededForNextReward = 0M;
                            nextReward = neededForNextReward;
                        }
                        else
                        {
                            nextReward = nextRewardPlan.ValueNeeded;
                            neededForNextReward = nextReward - currentBalance;
                        }
                    }

                    // DateTime.MinValue means no redemption has been recorded, so the row shows an
                    // empty string instead of a date.
                    var lastReward = planSummary.LastRewardDate == DateTime.MinValue ? string.Empty : planSummary.LastRewardDate.ToLocalTime().ToShortDateString();

                    // GrantedValueForOrder sums every grant whose PlanId matches this plan, and
                    // shows zero when there are none.
                    var planDetails = new LoyaltyActivitySummaryPlanDetails()
                    {
                        PlanId = plan.Id,
                        PlanName = plan.Name,
                        LastReward = lastReward,
                        CurrentBalance = string.Format("{0} {1}", currentBalance.ToString(unitFormat), unitName),
                        GrantedValueForOrder = string.Format("{0} {1}", this.Grants.Where(i => i.PlanId == plan.Id).Sum(i => i.Value).ToString(unitFormat), unitName),
                        RewardType = plan.RewardType
                    };

                    // When both values are zero, NextReward and NeededForNextReward stay null. A
                    // negative amount still needed, such as a repeated balance of 70 against a
                    // target of 50, is shown as -20.
                    if (nextReward != 0M || neededForNextReward != 0)
                    {
                        planDetails.NextReward = string.Format("{0} {1}", nextReward.ToString(unitFormat), unitName);
                        planDetails.NeededForNextReward = string.Format("{0} {1}", neededForNextReward.ToString(unitFormat), unitName);
                    }

                    result.Add(planDetails);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Display row built by GetPlanDetails. Every amount is a preformatted string of number and
    /// unit name, and the next-reward fields can be null.
    /// </summary>
    [Serializable]
    public class LoyaltyActivitySummaryPlanDetails
    {
        public string CurrentBalance { get; set; }

        public string GrantedValueForOrder { get; set; }

        public string LastReward { get; set; }

        public string NeededForNextReward { get; set; }

        public string NextReward { get; set; }

        public Int32 PlanId { get; set; }

        public string PlanName { get; set; }

        public LoyaltyPlanRewardType RewardType { get; set; }
    }
}
