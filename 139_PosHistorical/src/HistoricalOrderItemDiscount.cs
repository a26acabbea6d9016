/*
 * Links one order-level discount to an order item and records the Amount applied, serialized as
 * two ints then a decimal.
 */
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemDiscount : ISerialize
    {
        public int OrderDiscountId { get; set; }
        public int OrderItemDiscountId { get; set; }
        public decimal Amount { get; set; }

        #region ISerialize

        /// <summary>
        /// Fields are read in the same order Write emits them: OrderDiscountId,
        /// OrderItemDiscountId, then Amount.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            OrderDiscountId = reader.ReadInt32();
            OrderItemDiscountId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(OrderDiscountId);
            writer.WriteInt32(OrderItemDiscountId);
            writer.WriteDecimal(Amount);
        }
        #endregion ISerialize
    }
}
