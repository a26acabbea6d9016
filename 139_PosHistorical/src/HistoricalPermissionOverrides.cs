/*
 * Serializes a list of HistoricalPermissionOverride items as a 32-bit count followed by each item
 * as an object, and reads them back in the same order.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalPermissionOverrides : List<HistoricalPermissionOverride>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes storage to the stored count before the items are added.
            this.Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<HistoricalPermissionOverride>();
                this.Add(item);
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
