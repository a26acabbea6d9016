/*
 * A dictionary of AddOnPurchasesByPromotionItemDetail rows keyed by int. It is written as the
 * entry count followed by each key and row in enumeration order, and read back in the same layout.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public sealed class AddOnPurchasesByPromotionItemDetails : Dictionary<int, AddOnPurchasesByPromotionItemDetail>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // The loop runs exactly the stored number of times. With a count of 0 it reads no
            // pairs, and a duplicate key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                AddOnPurchasesByPromotionItemDetail value = reader.ReadObject<AddOnPurchasesByPromotionItemDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, AddOnPurchasesByPromotionItemDetail> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                AddOnPurchasesByPromotionItemDetail value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
