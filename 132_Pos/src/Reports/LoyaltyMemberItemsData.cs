/*
 * Defines several loyalty report payloads that share one shape: a ReportData subclass that
 * serializes its base fields and then a single Details object. Most reports keep their rows in a
 * List subclass that writes a count and then each row. The reward summary instead nests two
 * int-keyed dictionaries, one from plan to entry and one from reward to detail. Every row type
 * writes fixed fields through explicit ISerialize methods. Its Read must take them in the same
 * order and use the null-aware string calls exactly where Write does.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Core;

namespace Pos.Reports
{
    public class LoyaltyMemberItemsData : ReportData
    {
        public LoyaltyMemberItemsDetails Details { get; set; }

        public LoyaltyMemberItemsData()
        {
            // The default instance gets an empty list so callers can add rows directly.
            Details = new LoyaltyMemberItemsDetails();
        }

        public LoyaltyMemberItemsData(LoyaltyMemberItemsDetails details)
        {
            // Takes the list by reference without copying, so rows added to it afterwards belong
            // to this report.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // Base report fields precede Details in the stream, mirroring Write.
            base.Read(reader);
            Details = reader.ReadObject<LoyaltyMemberItemsDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class LoyaltyMemberItemsDetail : ISerialize
    {
        /// <summary>
        /// The four SerializeNull strings are written with WriteStringNull and read with
        /// ReadStringNull, while ItemMostPurchased and UnitVisitedMost use the plain string calls.
        /// </summary>
        [SerializeNull]
        public string CardType { get; set; }
        [SerializeNull]
        public string AccountNumber { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        [SerializeNull]
        public string EmailAddress { get; set; }
        public int Visits { get; set; }
        public string ItemMostPurchased { get; set; }
        public string UnitVisitedMost { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The order is fixed as four null-aware strings, the visit count and then the two
            // plain strings, and Write below must emit the same sequence.
            CardType = reader.ReadStringNull();
            AccountNumber = reader.ReadStringNull();
            Name = reader.ReadStringNull();
            EmailAddress = reader.ReadStringNull();
            Visits = reader.ReadInt32();
            ItemMostPurchased = reader.ReadString();
            UnitVisitedMost = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(CardType);
            writer.WriteStringNull(AccountNumber);
            writer.WriteStringNull(Name);
            writer.WriteStringNull(EmailAddress);
            writer.WriteInt32(Visits);
            writer.WriteString(ItemMostPurchased);
            writer.WriteString(UnitVisitedMost);
        }
    }

    public sealed class LoyaltyMemberItemsDetails : List<LoyaltyMemberItemsDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list to the row count so Add does not regrow it. A negative count
            // throws here because Capacity cannot drop below Count.
            this.Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<LoyaltyMemberItemsDetail>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Writes the count first and then the rows in list order, which Read restores as is.
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
    [XmlSerializeIgnore]
    public class LoyaltyMemberSalesData : ReportData
    {
        public LoyaltyMemberSalesDetails Details { get; set; }

        public LoyaltyMemberSalesData()
            : base()
        {
            // Starts empty so rows can be appended without a null check; Read later replaces this
            // list.
            Details = new LoyaltyMemberSalesDetails();
        }

        public LoyaltyMemberSalesData(LoyaltyMemberSalesDetails details)
            : base()
        {
            // Holds the caller's list reference rather than a copy.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<LoyaltyMemberSalesDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyMemberSalesDetail : ISerialize
    {
        /// <summary>
        /// LoyaltyPlan and CreditType are plain strings, while AccountNumber, Name and EmailAddress
        /// carry SerializeNull and use the null-aware calls.
        /// </summary>
        public string LoyaltyPlan { get; set; }
        [SerializeNull]
        public string AccountNumber { get; set; }
        [SerializeNull]
        public string Name { get; set; }
        [SerializeNull]
        public string EmailAddress { get; set; }
        public int Visits { get; set; }
        public decimal Purchases { get; set; }
        public decimal ValueEarned { get; set; }
        public string CreditType { get; set; }
        public decimal ValueRedeemed { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // There are nine fields in a fixed order: the plan, three null-aware strings, visits,
            // purchases, value earned, credit type and value redeemed. Write must keep this order.
            LoyaltyPlan = reader.ReadString();
            AccountNumber = reader.ReadStringNull();
            Name = reader.ReadStringNull();
            EmailAddress = reader.ReadStringNull();
            Visits = reader.ReadInt32();
            Purchases = reader.ReadDecimal();
            ValueEarned = reader.ReadDecimal();
            CreditType = reader.ReadString();
            ValueRedeemed = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(LoyaltyPlan);
            writer.WriteStringNull(AccountNumber);
            writer.WriteStringNull(Name);
            writer.WriteStringNull(EmailAddress);
            writer.WriteInt32(Visits);
            writer.WriteDecimal(Purchases);
            writer.WriteDecimal(ValueEarned);
            writer.WriteString(CreditType);
            writer.WriteDecimal(ValueRedeemed);
        }
    }

    [XmlSerializeIgnore]
    public sealed class LoyaltyMemberSalesDetails : List<LoyaltyMemberSalesDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Same presizing as the other lists, and a negative count throws at this assignment.
            this.Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<LoyaltyMemberSalesDetail>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The row count precedes the rows so Read can size the list and loop.
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
    public class LoyaltyMemberVisitsData : ReportData
    {
        public LoyaltyMemberVisitsDetails Details { get; set; }

        public LoyaltyMemberVisitsData()
        {
            Details = new LoyaltyMemberVisitsDetails();
        }

        public LoyaltyMemberVisitsData(LoyaltyMemberVisitsDetails details)
        {
            // Stores the given list reference as is.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<LoyaltyMemberVisitsDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class LoyaltyMemberVisitsDetail : ISerialize
    {
        [SerializeNull]
        public string CardType { get; set; }
        [SerializeNull]
        public string AccountNumber { get; set; }
        /// <summary>
        /// Unlike CardType and AccountNumber, Name has no SerializeNull and goes through the plain
        /// ReadString and WriteString calls.
        /// </summary>
        public string Name { get; set; }
        public int Visits { get; set; }
        public decimal Sales { get; set; }
        public decimal AverageSalesPerVisit { get; set; }
        /// <summary>
        /// CustomerId is written last as a Guid, so any new field must be added at the same
        /// position in both Read and Write.
        /// </summary>
        public Guid CustomerId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            CardType = reader.ReadStringNull();
            AccountNumber = reader.ReadStringNull();
            Name = reader.ReadString();
            Visits = reader.ReadInt32();
            Sales = reader.ReadDecimal();
            AverageSalesPerVisit = reader.ReadDecimal();
            // Read ends with the Guid, matching the last call in Write.
            CustomerId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(CardType);
            writer.WriteStringNull(AccountNumber);
            writer.WriteString(Name);
            writer.WriteInt32(Visits);
            writer.WriteDecimal(Sales);
            writer.WriteDecimal(AverageSalesPerVisit);
            writer.WriteGuid(CustomerId);
        }
    }

    public sealed class LoyaltyMemberVisitsDetails : List<LoyaltyMemberVisitsDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes to the row count, and a negative count throws here.
            this.Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<LoyaltyMemberVisitsDetail>();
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
    public class LoyaltyPreTaxSalesData : ReportData
    {
        public LoyaltyPreTaxSalesDetails Details { get; set; }

        public LoyaltyPreTaxSalesData()
        {
            Details = new LoyaltyPreTaxSalesDetails();
        }

        public LoyaltyPreTaxSalesData(LoyaltyPreTaxSalesDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<LoyaltyPreTaxSalesDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class LoyaltyPreTaxSalesDetail : ISerialize
    {
        public string Location { get; set; }
        /// <summary>
        /// CardType here is a plain string, unlike the SerializeNull CardType of the items and
        /// visits rows, so AccountNumber is the only null-aware field in this row.
        /// </summary>
        public string CardType { get; set; }
        [SerializeNull]
        public string AccountNumber { get; set; }
        public string Name { get; set; }
        public decimal PreTaxSales { get; set; }
        public int Visits { get; set; }
        public decimal AverageSalesPerVisit { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The decimal PreTaxSales comes before the int Visits. Swapping the two numeric reads
            // without changing Write would misread both values.
            Location = reader.ReadString();
            CardType = reader.ReadString();
            AccountNumber = reader.ReadStringNull();
            Name = reader.ReadString();
            PreTaxSales = reader.ReadDecimal();
            Visits = reader.ReadInt32();
            AverageSalesPerVisit = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Location);
            writer.WriteString(CardType);
            writer.WriteStringNull(AccountNumber);
            writer.WriteString(Name);
            writer.WriteDecimal(PreTaxSales);
            writer.WriteInt32(Visits);
            writer.WriteDecimal(AverageSalesPerVisit);
        }
    }

    public sealed class LoyaltyPreTaxSalesDetails : List<LoyaltyPreTaxSalesDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list so Add does not regrow it, and a negative count fails at this
            // assignment.
            this.Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<LoyaltyPreTaxSalesDetail>();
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
    [XmlSerializeIgnore]
    public class LoyaltyRewardSummaryByPlanData : ReportData
    {
        /// <summary>
        /// Details is an int-keyed dictionary rather than a list, so its serialized form carries
        /// keys alongside the entries.
        /// </summary>
        public LoyaltyRewardSummaryByPlans Details { get; set; }

        public LoyaltyRewardSummaryByPlanData()
        {
            Details = new LoyaltyRewardSummaryByPlans();
        }

        public LoyaltyRewardSummaryByPlanData(LoyaltyRewardSummaryByPlans details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Reads after the base fields, as Write emits them.
            Details = reader.ReadObject<LoyaltyRewardSummaryByPlans>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyRewardSummaryByPlanDetail : ISerialize
    {
        public string RewardName { get; set; }
        public int Awarded { get; set; }
        public int Redeemed { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The reward name comes first, then the awarded count and the redeemed count, in the
            // order Write emits.
            RewardName = reader.ReadString();
            Awarded = reader.ReadInt32();
            Redeemed = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(RewardName);
            writer.WriteInt32(Awarded);
            writer.WriteInt32(Redeemed);
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyRewardSummaryByPlanEntry : ISerialize
    {
        public string PlanName { get; set; }
        /// <summary>
        /// No constructor sets Rewards, so an entry created in code has a null Rewards until it is
        /// assigned or read.
        /// </summary>
        public LoyaltyRewardSummaryByPlanRewards Rewards { get; set; }

        void ISerialize.Read(IReader reader)
        {
            PlanName = reader.ReadString();
            // The nested reward map follows the plan name in the stream.
            Rewards = reader.ReadObject<LoyaltyRewardSummaryByPlanRewards>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(PlanName);
            writer.WriteObject(Rewards);
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyRewardSummaryByPlans : Dictionary<int, LoyaltyRewardSummaryByPlanEntry>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Each entry is a key followed by an entry object. A non-positive count yields an
            // empty map, and a repeated plan key makes Add throw and stops the read.
            var count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<LoyaltyRewardSummaryByPlanEntry>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // For example, plans 1 and 2 are written as 2, 1, <entry 1>, 2, <entry 2>, and each
            // entry then nests its own reward count and pairs.
            writer.WriteInt32(this.Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyRewardSummaryByPlanRewards : Dictionary<int, LoyaltyRewardSummaryByPlanDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // A non-positive count leaves the map empty, and duplicate reward keys throw in Add.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; ++i)
            {
                var key = reader.ReadInt32();
                var value = reader.ReadObject<LoyaltyRewardSummaryByPlanDetail>();
                this.Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Each reward is written as a key followed by its detail object, after the count.
            writer.WriteInt32(this.Count);
            foreach (var kvp in this)
            {
                var key = kvp.Key;
                writer.WriteInt32(key);
                var value = kvp.Value;
                writer.WriteObject(value);
            }
        }
    }
    public class MemberSalesComparisonByDayPartData : ReportData
    {
        public MemberSalesComparisonByDayPartDetails Details { get; set; }

        public MemberSalesComparisonByDayPartData()
        {
            // Starts with an empty Details so the report can be filled without a null check.
            Details = new MemberSalesComparisonByDayPartDetails();
        }

        public MemberSalesComparisonByDayPartData(MemberSalesComparisonByDayPartDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // Reading the base fields before Details must mirror the order in Write below.
            base.Read(reader);
            Details = reader.ReadObject<MemberSalesComparisonByDayPartDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }
}
