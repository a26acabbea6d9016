/*
 * Binary list form for BusinessDayItemSummary records. Write emits the Int32 count and then each
 * element, and Read uses that same count to know how many elements to rebuild.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Historical
{
    public sealed class BusinessDayItemSummaries : List<BusinessDayItemSummary>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var x = reader.ReadObject<BusinessDayItemSummary>();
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
