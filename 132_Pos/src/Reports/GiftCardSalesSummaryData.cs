/*
 * Serializes the gift card sales summary as flat totals with no nested collection. After the base
 * report fields come the cash-out count and total, then the issue and reload counts, then the
 * issue and reload totals.
 */
namespace Pos.Reports
{
    using Syrator.Foundation;

    [XmlSerializeIgnore]
    public class GiftCardSalesSummaryData : ReportData
    {

        public int CashOutCount { get; set; }
        public decimal CashOutTotal { get; set; }

        public int IssueCount { get; set; }
        public int ReloadCount { get; set; }
        public decimal IssueTotal { get; set; }
        public decimal ReloadTotal { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Fields are read in the order Write emits them. The counts are Int32 and the totals
            // Decimal, so swapping a count and a total would misread the stream.
            this.CashOutCount = reader.ReadInt32();
            this.CashOutTotal = reader.ReadDecimal();
            this.IssueCount = reader.ReadInt32();
            this.ReloadCount = reader.ReadInt32();
            this.IssueTotal = reader.ReadDecimal();
            this.ReloadTotal = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(this.CashOutCount);
            writer.WriteDecimal(this.CashOutTotal);
            writer.WriteInt32(this.IssueCount);
            writer.WriteInt32(this.ReloadCount);
            writer.WriteDecimal(this.IssueTotal);
            writer.WriteDecimal(this.ReloadTotal);
        }
    }
}
