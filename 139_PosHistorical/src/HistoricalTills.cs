/*
 * Persists a list of HistoricalTill as a count followed by each till as an object. Read restores
 * that many tills in stored order.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class HistoricalTills : List<HistoricalTill>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes storage to the stored count before adding.
            this.Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<HistoricalTill>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);

            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
