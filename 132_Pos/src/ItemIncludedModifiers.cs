/*
 * A list of ItemIncludedModifier records that serializes as a count followed by each element in
 * binary form, and as repeated named items in XML.
 */
using Syrator;
using Syrator.Foundation;
using System;
using System.Collections.Generic;

namespace Pos
{
    [Serializable]
    public class ItemIncludedModifiers : List<ItemIncludedModifier>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity cannot be set below Count, so Read expects an empty list, and a negative
            // count from the stream throws here before any element is read.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<ItemIncludedModifier>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (ItemIncludedModifier item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems(nameof(ItemIncludedModifier), this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems(nameof(ItemIncludedModifier), this);
        }
    }
}
