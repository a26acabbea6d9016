/*
 * Carries the daily tax report in binary form. DailyTaxData writes the base report fields, then
 * one nested DailyTaxDetails list. That list writes its count, followed by each DailyTaxDetail as
 * id, name, count and amount. Reading walks the same path in the same order, so a field added to
 * one Write must be added at the same place in the matching Read.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class DailyTaxData : ReportData
    {
        /// <summary>
        /// Either constructor sets this, and Read replaces it with the object read from the stream.
        /// </summary>
        public DailyTaxDetails Details { get; set; }

        public DailyTaxData()
        {
            Details = new DailyTaxDetails();

        }

        public DailyTaxData(DailyTaxDetails details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<DailyTaxDetails>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);

        }
    }

    public class DailyTaxDetail : ISerialize
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadString();
            this.Name = reader.ReadString();
            this.Count = reader.ReadInt32();
            this.Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(this.Id);
            writer.WriteString(this.Name);
            writer.WriteInt32(this.Count);
            writer.WriteDecimal(this.Amount);

        }

    }

    public sealed class DailyTaxDetails : List<DailyTaxDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizes the list to the stored count so it allocates once before the loop; a
            // negative count makes the Capacity setter throw.
            Capacity = count;
            for (int index = 0; index < count; ++index)
            {
                DailyTaxDetail detail = reader.ReadObject<DailyTaxDetail>();
                Add(detail);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (DailyTaxDetail detail in this)
            {
                writer.WriteObject(detail);
            }
        }

    }

}
