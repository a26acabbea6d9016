/*
 * Holds persisted register orders, written in binary as a count followed by each order, or in XML
 * as repeated PersistedRegisterOrder elements.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class PersistedRegisterOrders : List<PersistedRegisterOrder>, ISerialize, IXmlSerialize
    {
        public void Read(IReader reader)
        {
            // The stored count sets Capacity, and Capacity then serves as the loop bound. Starting
            // from an empty list, three Adds stay within a capacity of 3, so a stored 3 reads
            // exactly three orders.
            Capacity = reader.ReadInt32();

            for (int i = 0; i < Capacity; i++)
            {
                Add(reader.ReadObject<PersistedRegisterOrder>());
            }
        }

        public void Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("PersistedRegisterOrder", this);
        }

        public void Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var i in this)
                writer.WriteObject(i);
        }

        public void Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("PersistedRegisterOrder", this);
        }
    }
}
