/*
 * Holds a flat list of loyalty adjustment rows for a report and serializes them after the base
 * report fields. The list writes its count and then each row. Each row writes its ten fields in a
 * fixed order, and Read consumes them in that same order. Notes is the only field written with the
 * null-aware string calls, which matches its SerializeNull attribute.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class LoyaltyAdjustmentDetailData : ReportData
    {
        public LoyaltyAdjustmentDetails Details { get; set; }

        public LoyaltyAdjustmentDetailData()
        {
            Details = new LoyaltyAdjustmentDetails();
        }

        public LoyaltyAdjustmentDetailData(LoyaltyAdjustmentDetails details)
        {
            // Stores the caller's list reference without copying it, so rows added to that list
            // later are part of this report.
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // Base fields precede Details in the stream, mirroring Write below.
            base.Read(reader);
            Details = reader.ReadObject<LoyaltyAdjustmentDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class LoyaltyAdjustmentDetail : ISerialize
    {
        public DateTime AdjustmentTime { get; set; }
        public string CustomerName { get; set; }
        public string PortalUserName { get; set; }
        public decimal Value { get; set; }
        public string PlanName { get; set; }
        public string Reason { get; set; }
        public bool IsBulk { get; set; }
        public string Reward { get; set; }
        public decimal RewardValue { get; set; }
        [SerializeNull] public string Notes { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read order must track Write field for field, running from the timestamp through the
            // strings, the decimals and the flag to Notes.
            AdjustmentTime = reader.ReadDateTime();
            CustomerName = reader.ReadString();
            PortalUserName = reader.ReadString();
            Value = reader.ReadDecimal();
            PlanName = reader.ReadString();
            Reason = reader.ReadString();
            IsBulk = reader.ReadBoolean();
            Reward = reader.ReadString();
            RewardValue = reader.ReadDecimal();
            // Notes is read with ReadStringNull to pair with WriteStringNull below, and changing
            // only one side would desynchronize the stream.
            Notes = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(AdjustmentTime);
            writer.WriteString(CustomerName);
            writer.WriteString(PortalUserName);
            writer.WriteDecimal(Value);
            writer.WriteString(PlanName);
            writer.WriteString(Reason);
            writer.WriteBoolean(IsBulk);
            writer.WriteString(Reward);
            writer.WriteDecimal(RewardValue);
            writer.WriteStringNull(Notes);
        }
    }

    [XmlSerializeIgnore]
    public sealed class LoyaltyAdjustmentDetails : List<LoyaltyAdjustmentDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes the list to the declared count so Add never has to regrow it. A negative
            // count throws here, because Capacity may not go below Count.
            this.Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                var item = reader.ReadObject<LoyaltyAdjustmentDetail>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so that Read knows how many rows to pull before it enters the
            // loop.
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
