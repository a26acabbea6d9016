/*
 * An int-keyed dictionary of AddOnPurchasesByDiscountItemDetail rows. It is written as an Int32
 * entry count followed by each key and its row as an object, and read back by re-adding the pairs
 * in stream order.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public sealed class AddOnPurchasesByDiscountItemDetails : Dictionary<int, AddOnPurchasesByDiscountItemDetail>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // The count is read before the loop starts. With a count of 3 the loop reads three key
            // and row pairs, and a repeated key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                AddOnPurchasesByDiscountItemDetail value = reader.ReadObject<AddOnPurchasesByDiscountItemDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, AddOnPurchasesByDiscountItemDetail> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                AddOnPurchasesByDiscountItemDetail value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
