/*
 * Serializes a list of Budget records as an Int32 count followed by each record written through
 * WriteObject.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public class Budgets : List<Budget>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Capacity is set to the count first so the adds below do not regrow the list; a count
            // of 0 reads nothing further.
            int count = reader.ReadInt32();
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var x = reader.ReadObject<Budget>();
                this.Add(x);
            }
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var x in this)
            {
                writer.WriteObject(x);
            }
        }
    }
}
