/*
 * Carries an item's ingredients as one list object and leaves each entry's format to
 * ItemIngredient's own serialization code, in binary and in XML.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A list of <see cref="ItemIngredient"/>, stored as an Int32 count followed by each item.
    /// </summary>
    [Serializable]
    public class ItemIngredients : List<ItemIngredient>, ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set to the stored count first, so a negative count throws
            // ArgumentOutOfRangeException. Read items are appended to any already present.
            Capacity = count;
            for (int i = 0; i < count; i++)
                Add(reader.ReadObject<ItemIngredient>());
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ItemIngredient item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<ItemIngredient>("ItemIngredient", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<ItemIngredient>("ItemIngredient", this);
        }
    }
}
