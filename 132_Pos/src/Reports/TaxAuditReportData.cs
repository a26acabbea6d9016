/*
 * Carries a tax-change audit report: ReportData followed by an Int32 count and that many change
 * records. Each record holds when and where a tax changed and who changed it, plus the optional
 * tax name and its old and new values. The three optional fields use the Null-aware string calls.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class TaxAuditReportData : ReportData
    {
        /// <summary>
        /// Only this class can replace the list; callers add or remove records through the list
        /// itself.
        /// </summary>
        public List<TaxAuditReportDetail> Details { get; private set; }

        public TaxAuditReportData()
        {
            Details = new List<TaxAuditReportDetail>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            var count = reader.ReadInt32();
            // Read builds a new list sized to the count, dropping any records held before.
            Details = new List<TaxAuditReportDetail>(count);

            for (var i = 0; i < count; i++)
            {
                var detail = reader.ReadObject<TaxAuditReportDetail>();
                Details.Add(detail);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(Details.Count);

            foreach (var detail in Details)
            {
                writer.WriteObject(detail);
            }
        }
    }

    public class TaxAuditReportDetail : ISerialize
    {
        public DateTime DateTimeOfChange { get; set; }

        public string Location { get; set; }

        [SerializeNull]
        public string NewTaxValue { get; set; }

        [SerializeNull]
        public string OldTaxValue { get; set; }

        [SerializeNull]
        public string TaxName { get; set; }

        public string User { get; set; }

        void ISerialize.Read(IReader reader)
        {
            DateTimeOfChange = reader.ReadDateTime();
            Location = reader.ReadString();
            // The three optional strings are read as new value, old value, then tax name, matching
            // the order in Write.
            NewTaxValue = reader.ReadStringNull();
            OldTaxValue = reader.ReadStringNull();
            TaxName = reader.ReadStringNull();
            User = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(DateTimeOfChange);
            writer.WriteString(Location);
            writer.WriteStringNull(NewTaxValue);
            writer.WriteStringNull(OldTaxValue);
            writer.WriteStringNull(TaxName);
            writer.WriteString(User);
        }
    }
}
