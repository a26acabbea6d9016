/*
 * A list of PrepTimeThreshold records that assigns new ids and serializes as a count followed by
 * each element, or as named XML items.
 */
using Syrator;
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos
{
    [Serializable]
    public class PrepTimeThresholds : List<PrepTimeThreshold>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Returns the highest Id plus one, or 1 when the list is empty; the list is scanned on
        /// each call, so Ids 1 and 4 yield 5.
        /// </summary>
        public int GetNextId()
        {
            return (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity may not drop below Count, so the list must be empty before Read runs.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<PrepTimeThreshold>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (PrepTimeThreshold item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems(nameof(PrepTimeThreshold), this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems(nameof(PrepTimeThreshold), this);
        }
    }
}
