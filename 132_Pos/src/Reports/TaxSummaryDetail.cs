/*
 * Defines a tax summary row with string id, name, count and amount, and a list of such rows. Each
 * row serializes its four values positionally, and the list writes a count before them.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class TaxSummaryDetail : ISerialize
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This Count property belongs to the row; it is unrelated to the List Count that
        /// TaxSummaryDetails writes.
        /// </summary>
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadString();
            Name = reader.ReadString();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Id);
            writer.WriteString(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    public sealed class TaxSummaryDetails : List<TaxSummaryDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizing throws if the stored count is negative.
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                TaxSummaryDetail ob = reader.ReadObject<TaxSummaryDetail>();
                base.Add(ob);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (TaxSummaryDetail ob in this)
            {
                writer.WriteObject(ob);
            }
        }
    }
}
