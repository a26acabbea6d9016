/*
 * Serializes the donation summary report. DonationSummaryData writes the base report fields and
 * then a DonationSummaryDetails dictionary. The dictionary stores its entry count, followed by
 * each key and its DonationSummaryDetail of name, count and amount. Read mirrors Write value for
 * value, so the two must change together.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class DonationSummaryData : ReportData
    {
        public DonationSummaryDetails Details { get; set; }
        public DonationSummaryData()
        {
            this.Details = new DonationSummaryDetails();
        }
        public DonationSummaryData(DonationSummaryDetails details)
        {
            this.Details = details; 
        }
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this.Details = reader.ReadObject<DonationSummaryDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(this.Details);
        }
    }

    public class DonationSummaryDetail : ISerialize
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.Name   = reader.ReadString();
            this.Count  = reader.ReadInt32();
            this.Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {

            writer.WriteString(this.Name);
            writer.WriteInt32(this.Count);
            writer.WriteDecimal(this.Amount);
        }
    }

    /// <summary>
    /// Keyed by an int that the read and write loops call an item group id; the key travels beside
    /// the detail in the stream, not inside it.
    /// </summary>
    public sealed class DonationSummaryDetails : Dictionary<int, DonationSummaryDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            for (int index = 0; index < count; ++index)
            {
                int itemGroupId = reader.ReadInt32();
                DonationSummaryDetail detail = reader.ReadObject<DonationSummaryDetail>();
                // Add throws on a group id already read, so a stream with a repeated key fails
                // here rather than keeping the last entry.
                Add(itemGroupId, detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            // Example: two groups give Int32 2, then key, detail, key, detail, in the dictionary's
            // enumeration order.
            foreach (var kvp in this)
            {
                int itemGroupId = kvp.Key;
                writer.WriteInt32(itemGroupId);
                DonationSummaryDetail detail = kvp.Value;
                writer.WriteObject(detail);
            }
        }
    }

}
