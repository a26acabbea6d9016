/*
 * A list of item discounts serialized as a 32-bit count followed by each discount's own fields in
 * list order.
 */
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemDiscounts : List<HistoricalOrderItemDiscount>, ISerialize
    {
        #region ISerialize

        /// <summary>
        /// Presizes to the stored count, which the Capacity setter rejects if negative, then
        /// appends each discount, so the list is expected to start empty.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; ++i)
            {
                var discount = reader.ReadObject<HistoricalOrderItemDiscount>();
                Add(discount);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var discount in this)
            {
                writer.WriteObject(discount);
            }
        }
        #endregion ISerialize
    }
}
