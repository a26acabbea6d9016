/*
 * Holds a gift card summary per employee, with cash-out, issue and reload counts and amounts, and
 * moves it through the stream format. GiftCardSummaryByEmployeeData extends ReportData and writes
 * its detail list after the base fields. The list writes a count and then each
 * GiftCardSummaryByEmployeeDetail. Each detail's Read and Write walk eight fields in the same
 * fixed sequence.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class GiftCardSummaryByEmployeeData : ReportData
    {
        public GiftCardSummaryByEmployeeDetails Details { get; set; }

        public GiftCardSummaryByEmployeeData()
        {
            Details = new GiftCardSummaryByEmployeeDetails();
        }

        /// <summary>
        /// Uses the caller's list instance directly rather than copying it.
        /// </summary>
        public GiftCardSummaryByEmployeeData(GiftCardSummaryByEmployeeDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            // The base report fields precede the details in the stream, matching the order in
            // Write.
            base.Read(reader);
            Details = reader.ReadObject<GiftCardSummaryByEmployeeDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    [XmlSerializeIgnore]
    public class GiftCardSummaryByEmployeeDetail : ISerialize
    {
        public decimal CashOutAmount { get; set; }
        public int CashOutCount { get; set; }
        public string LocationName { get; set; }
        public string EmployeeName { get; set; }
        public int IssueCount { get; set; }
        public decimal IssueAmount { get; set; }
        public int ReloadCount { get; set; }
        public decimal ReloadAmount { get; set; }

        public GiftCardSummaryByEmployeeDetail()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // The stream order starts with the cash-out pair, then the two names, then the issue
            // and reload pairs. This differs from the property order above. Changing Read or Write
            // alone would misalign every field that follows.
            CashOutAmount = reader.ReadDecimal();
            CashOutCount = reader.ReadInt32();
            LocationName = reader.ReadString();
            EmployeeName = reader.ReadString();
            IssueCount = reader.ReadInt32();
            IssueAmount = reader.ReadDecimal();
            ReloadCount = reader.ReadInt32();
            ReloadAmount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(CashOutAmount);
            writer.WriteInt32(CashOutCount);
            writer.WriteString(LocationName);
            writer.WriteString(EmployeeName);
            writer.WriteInt32(IssueCount);
            writer.WriteDecimal(IssueAmount);
            writer.WriteInt32(ReloadCount);
            writer.WriteDecimal(ReloadAmount);
        }
    }

    [XmlSerializeIgnore]
    public sealed class GiftCardSummaryByEmployeeDetails : List<GiftCardSummaryByEmployeeDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes for the incoming count. A negative value throws from the Capacity setter.
            Capacity = count;
            for (var index = 0; index < count; ++index)
            {
                var arg = reader.ReadObject<GiftCardSummaryByEmployeeDetail>();
                Add(arg);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // Read uses this count to know how many details to read back.
            writer.WriteInt32(Count);
            foreach (var giftCardSummaryByEmployeeDetail in this)
            {
                writer.WriteObject(giftCardSummaryByEmployeeDetail);
            }
        }
    }
}
