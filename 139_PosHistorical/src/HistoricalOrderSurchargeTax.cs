/*
 * A tax on an order surcharge, holding the amount and two ids. Read and Write use the same order:
 * amount, surcharge tax id, then tax id.
 */
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderSurchargeTax : ISerialize
    {
        public decimal Amount { get; set; }
        public int OrderSurchargeTaxId { get; set; }
        public int TaxId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();
            OrderSurchargeTaxId = reader.ReadInt32();
            TaxId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(Amount);
            writer.WriteInt32(OrderSurchargeTaxId);
            writer.WriteInt32(TaxId);
        }
    }
}
