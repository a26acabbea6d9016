/*
 * A list of LeadTimeThreshold records that hands out new ids and serializes as a count plus each
 * element, or as named XML items.
 */
using Syrator;
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos
{
    [Serializable]
    public class LeadTimeThresholds : List<LeadTimeThreshold>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Returns one more than the highest Id, or 1 for an empty list; gaps are not reused, so
        /// Ids 2 and 9 give 10.
        /// </summary>
        public int GetNextId()
        {
            return (Count == 0 ? 0 : this.Max(i => i.Id)) + 1;
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Setting Capacity below the current Count throws, so Read expects an empty list.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<LeadTimeThreshold>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (LeadTimeThreshold item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems(nameof(LeadTimeThreshold), this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems(nameof(LeadTimeThreshold), this);
        }
    }
}
