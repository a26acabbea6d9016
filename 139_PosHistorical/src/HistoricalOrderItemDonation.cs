/*
 * Links one order-level donation to an order item and records the Amount applied, serialized as
 * two ints then a decimal.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemDonation : ISerialize
    {

        public int OrderDonationId { get; set; }
        public int OrderItemDonationId { get; set; }
        public decimal Amount { get; set; }

        #region ISerialize

        /// <summary>
        /// Fields are read in the same order Write emits them: OrderDonationId,
        /// OrderItemDonationId, then Amount.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            OrderDonationId = reader.ReadInt32();
            OrderItemDonationId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OrderDonationId);
            writer.WriteInt32(OrderItemDonationId);
            writer.WriteDecimal(Amount);
        }
        #endregion ISerialize
    }
}
