/*
 * A list of order item modifiers that serializes as a count followed by each modifier written as
 * an object, and reads them back in the same order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class HistoricalOrderItemModifiers : List<HistoricalOrderItemModifier>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizing to the stored count avoids regrowth while adding, and a negative count
            // makes the Capacity setter throw.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var value = reader.ReadObject<HistoricalOrderItemModifier>();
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
