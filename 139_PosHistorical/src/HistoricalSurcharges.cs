/*
 * Serializes a list of HistoricalSurcharge as a count and then each surcharge, including its
 * nested taxes. Read reconstructs them in order.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalSurcharges : List<HistoricalSurcharge>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list to the stored count before adding items.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<HistoricalSurcharge>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
