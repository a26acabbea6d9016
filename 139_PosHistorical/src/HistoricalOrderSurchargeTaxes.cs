/*
 * The list of surcharge taxes, which totals their amounts and serializes as a count followed by
 * each tax object.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalOrderSurchargeTaxes : List<HistoricalOrderSurchargeTax>, ISerialize
    {
        /// <summary>
        /// Adds up every Amount with no filtering, so an empty list gives 0. Example: 1.25 and 0.75
        /// give 2.00.
        /// </summary>
        public decimal Total
        {
            get
            {
                decimal total = 0.0M;
                foreach (var tax in this)
                    total += tax.Amount;
                return total;
            }
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes to the stored count before adding, and a negative count throws.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var tax = reader.ReadObject<HistoricalOrderSurchargeTax>();
                Add(tax);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            for (int i = 0; i < Count; i++)
            {
                writer.WriteObject(this[i]);
            }
        }
    }
}
