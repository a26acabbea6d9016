/*
 * Defines one tax-exempt order row, with ids, item quantities as Fraction values, a total and an
 * optional exemption id, plus a list of such rows. Row serialization writes the formatted id, a
 * counted run of fractions, the total, the numeric order id and the nullable exemption id. The
 * list wraps the rows with a count.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.MathEntities;

namespace Pos.Reports
{
    public class TaxExemptSalesDetail : ISerialize
    {
        public long OrderId { get; set; }
        public string FormattedOrderId { get; set; }

        public List<Fraction> ItemQuantities { get; set; }

        public TaxExemptSalesDetail()
        {
            // The constructor presets an empty list so Write can read ItemQuantities.Count on a
            // new row.
            ItemQuantities = new List<Fraction>();
        }

        public decimal ItemTotal { get; set; }

        [SerializeNull]
        public string TaxExemptId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Stream order differs from declaration order: FormattedOrderId comes first, and
            // OrderId comes only after ItemTotal. Keep it matched to Write.
            FormattedOrderId = reader.ReadString();

            var ItemQuantitiesCount = reader.ReadInt32();
            // A fresh list replaces any existing one and is sized to the count; a negative count
            // makes the List constructor throw.
            ItemQuantities = new List<Fraction>(ItemQuantitiesCount);
            for (int i = 0; i < ItemQuantitiesCount; ++i)
            {
                Fraction frac = reader.ReadObject<Fraction>();
                ItemQuantities.Add(frac);
            }

            ItemTotal = reader.ReadDecimal();
            OrderId = reader.ReadInt64();
            TaxExemptId = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(FormattedOrderId);

            writer.WriteInt32(ItemQuantities.Count);
            foreach (Fraction frac in ItemQuantities)
            {
                writer.WriteObject(frac);
            }

            writer.WriteDecimal(ItemTotal);
            writer.WriteInt64(OrderId);
            writer.WriteStringNull(TaxExemptId);
        }
    }

    public sealed class TaxExemptSalesDetails : List<TaxExemptSalesDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; ++i)
            {
                TaxExemptSalesDetail ob = reader.ReadObject<TaxExemptSalesDetail>();
                base.Add(ob);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (TaxExemptSalesDetail ob in this)
            {
                writer.WriteObject(ob);
            }
        }
    }
}
