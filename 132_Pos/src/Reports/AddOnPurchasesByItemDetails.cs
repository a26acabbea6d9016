/*
 * A dictionary of AddOnPurchasesByItemDetail keyed by int. It is stored as an Int32 count followed
 * by alternating keys and objects, in the dictionary's enumeration order.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public sealed class AddOnPurchasesByItemDetails : Dictionary<int, AddOnPurchasesByItemDetail>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // Loops exactly the stored number of times. A count of 0 reads nothing more, and a
            // duplicate key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                AddOnPurchasesByItemDetail value = reader.ReadObject<AddOnPurchasesByItemDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so that Read knows how many pairs follow.
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, AddOnPurchasesByItemDetail> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                AddOnPurchasesByItemDetail value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
