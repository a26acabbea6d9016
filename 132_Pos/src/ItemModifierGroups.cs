/*
 * Carries an item's modifier groups as one list object and leaves each entry's format to
 * ItemModifierGroup's own serialization code.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A list of <see cref="ItemModifierGroup"/>, stored as an Int32 count followed by each item.
    /// </summary>
    [Serializable]
    public class ItemModifierGroups : List<ItemModifierGroup>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // The stored count presizes the list, so a negative count throws
            // ArgumentOutOfRangeException. Read entries are added after any the list already
            // holds.
            Capacity = count;
            for (int i = 0; i < count; i++)
                Add(reader.ReadObject<ItemModifierGroup>());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ItemModifierGroup item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<ItemModifierGroup>("ItemModifierGroup", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<ItemModifierGroup>("ItemModifierGroup", this);
        }
    }
}
