/*
 * One tax charged on an order item, holding its amount, whether it is already inside the price,
 * and two ids. It is serialized in the same fixed order by Read and Write.
 */
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemTax : ISerialize
    {
        public decimal Amount { get; set; }
        /// <summary>
        /// Only taxes with Inclusive set are added into HistoricalOrderItemModifier.DisplayPrice;
        /// the others are left out of that price.
        /// </summary>
        public bool Inclusive { get; set; }
        public int OrderItemTaxId { get; set; }
        public int TaxId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Amount = reader.ReadDecimal();
            Inclusive = reader.ReadBoolean();
            OrderItemTaxId = reader.ReadInt32();
            TaxId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(Amount);
            writer.WriteBoolean(Inclusive);
            writer.WriteInt32(OrderItemTaxId);
            writer.WriteInt32(TaxId);
        }
    }
}
