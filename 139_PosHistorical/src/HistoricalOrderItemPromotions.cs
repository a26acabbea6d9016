/*
 * A list of item promotions stored as a count followed by each promotion as an object, and read
 * back in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemPromotions : List<HistoricalOrderItemPromotion>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set from the stored count before adding, and a negative count makes the
            // List setter throw.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var value = reader.ReadObject<HistoricalOrderItemPromotion>();
                Add(value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            for (int i = 0; i < Count; ++i)
            {
                writer.WriteObject(this[i]);
            }
        }
    }
}
