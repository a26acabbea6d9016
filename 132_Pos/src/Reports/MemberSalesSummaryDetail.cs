/*
 * A member sales line made of name, count and amount, plus a sealed list of such lines. Each line
 * serializes its three fields in a fixed order. The list writes its count followed by every line,
 * and Read replays that sequence to rebuild it.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class MemberSalesSummaryDetail : ISerialize
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Read must follow Write's order of string, then Int32, then decimal.
            Name = reader.ReadString();
            Count = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteInt32(Count);
            writer.WriteDecimal(Amount);
        }
    }

    public sealed class MemberSalesSummaryDetails : List<MemberSalesSummaryDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set to the count before the items are added, and a negative count throws
            // from the setter.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<MemberSalesSummaryDetail>();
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
