/*
 * Serializes gift card sales broken down by store. GiftCardSalesSummaryByStoreData writes the base
 * report fields and then its Details as one nested object. GiftCardStoreDetail is a flat record
 * for one store, holding issue, reload and cash-out counts and totals plus the store name.
 */
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Reports
{
    /// <summary>
    /// Data for the gift card sales summary by store report.
    /// </summary>
    [XmlSerializeIgnore]
    public class GiftCardSalesSummaryByStoreData : ReportData
    {
        public GiftCardStoreDetails Details { get; set; }

        /// <summary>
        /// Only a parameterless constructor exists, so Details starts as a new GiftCardStoreDetails
        /// and is replaced on Read.
        /// </summary>
        public GiftCardSalesSummaryByStoreData()
        {
            Details = new GiftCardStoreDetails();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<GiftCardStoreDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    /// <summary>
    /// Gift card sales detail of one store.
    /// </summary>
    public class GiftCardStoreDetail : ISerialize
    {
        public int CashOutCount { get; set; }
        public decimal CashOutTotal { get; set; }

        public string Name { get; set; }
        public int IssueCount { get; set; }
        public int ReloadCount { get; set; }
        public decimal IssueTotal { get; set; }
        public decimal ReloadTotal { get; set; }
        /// <summary>
        /// Cash-out values come first, before Name. Read and Write keep the same Int32, Decimal,
        /// String, Int32, Int32, Decimal, Decimal sequence and must change together.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            CashOutCount = reader.ReadInt32();
            CashOutTotal = reader.ReadDecimal();
            Name = reader.ReadString();
            IssueCount = reader.ReadInt32();
            ReloadCount = reader.ReadInt32();
            IssueTotal = reader.ReadDecimal();
            ReloadTotal = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(CashOutCount);
            writer.WriteDecimal(CashOutTotal);
            writer.WriteString(Name);
            writer.WriteInt32(IssueCount);
            writer.WriteInt32(ReloadCount);
            writer.WriteDecimal(IssueTotal);
            writer.WriteDecimal(ReloadTotal);
        }
    }
}
