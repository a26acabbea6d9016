/*
 * One menu comparison entry (difference type, optional description, item) plus a sealed list of
 * them. Each entry writes its enum as an Int32 and then its strings in a fixed order. The list
 * writes a count and then each entry, and Read mirrors both.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public class MenuComparisonDetail : ISerialize
    {
        public DifferenceType DifferenceType { get; set; }

        [SerializeNull]
        public string Description { get; set; }

        public string Item { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // The stored Int32 is cast straight back to DifferenceType. C# does not check the
            // value, so a number with no matching member still yields an enum value.
            DifferenceType = (DifferenceType)reader.ReadInt32();
            // Description goes through the StringNull pair to match its SerializeNull mark, while
            // Item uses the plain pair. Each side must use the same pair per field.
            Description = reader.ReadStringNull();
            Item = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)DifferenceType);
            writer.WriteStringNull(Description);
            writer.WriteString(Item);
        }
    }

    public sealed class MenuComparisonDetails : List<MenuComparisonDetail>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Capacity is set to the stored count before the loop, and a negative count makes the
            // setter throw.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<MenuComparisonDetail>();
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
