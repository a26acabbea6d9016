/*
 * An int-keyed dictionary of AddOnPurchasesByPromotionDetail groups, serialized as an Int32 count
 * and then a key and an object for each entry. One entry writes 1, its key and its object.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public sealed class AddOnPurchasesByPromotionDetails : Dictionary<int, AddOnPurchasesByPromotionDetail>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // Reads the count once and then that many pairs. A repeated key makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                AddOnPurchasesByPromotionDetail value = reader.ReadObject<AddOnPurchasesByPromotionDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, AddOnPurchasesByPromotionDetail> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                AddOnPurchasesByPromotionDetail value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
