/*
 * Persists a list of HistoricalPromotion entries as a 32-bit count, then each entry as an object,
 * and rebuilds the list by reading that many entries.
 */
using System.Collections.Generic;

namespace Pos.Historical
{
    using Syrator.Foundation;

    public sealed class HistoricalPromotions : List<HistoricalPromotion>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<HistoricalPromotion>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many objects follow.
            writer.WriteInt32(this.Count);

            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
