/*
 * Holds the guest count settings: whether a zero count is allowed, the counting method, and a list
 * of item group allocations. The binary order is the flag, the method as a 32-bit integer, the
 * element count, then each allocation. XML uses named elements, with false and None supplied as
 * defaults.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class GuestCountOptions : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("false")]
        public bool AllowZeroGuestCount { get; set; }
        [XmlSerializeDefault("GuestCountMethod.None")]
        public GuestCountMethod GuestCountMethod { get; set; }
        public List<ItemGroupAllocation> ItemGroupAllocations { get; set; }

        public GuestCountOptions()
        {
            // Starts with an empty list, so Write can take its Count on a new instance.
            ItemGroupAllocations = new List<ItemGroupAllocation>();
        }

        void ISerialize.Read(IReader reader)
        {
            AllowZeroGuestCount = reader.ReadBoolean();
            // The method is stored as an Int32, not a byte. The cast accepts any number, even one
            // that matches no enum member.
            GuestCountMethod = (GuestCountMethod) reader.ReadInt32();
            var count = reader.ReadInt32();
            // Reading replaces the list with a new one sized to the stored count. A negative count
            // makes the List constructor throw ArgumentOutOfRangeException.
            ItemGroupAllocations = new List<ItemGroupAllocation>(count);
            for (var i = 0; i < count; i++)
            {
                var itemGroupAllocation = reader.ReadObject<ItemGroupAllocation>();
                ItemGroupAllocations.Add(itemGroupAllocation);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(AllowZeroGuestCount);
            writer.WriteInt32((int) GuestCountMethod);
            writer.WriteInt32(ItemGroupAllocations.Count);
            foreach (var itemGroupAllocation in ItemGroupAllocations)
            {
                writer.WriteObject(itemGroupAllocation);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            AllowZeroGuestCount = reader.ReadBoolean("AllowZeroGuestCount", false);
            GuestCountMethod = reader.ReadEnum("GuestCountMethod", GuestCountMethod.None);
            ItemGroupAllocations = reader.ReadObjectList<List<ItemGroupAllocation>, ItemGroupAllocation>("ItemGroupAllocations", "ItemGroupAllocation", ItemGroupAllocations);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("AllowZeroGuestCount", AllowZeroGuestCount, false);
            writer.WriteEnum("GuestCountMethod", GuestCountMethod, GuestCountMethod.None);
            writer.WriteObjectList("ItemGroupAllocations", "ItemGroupAllocation", ItemGroupAllocations);
        }
    }
}
