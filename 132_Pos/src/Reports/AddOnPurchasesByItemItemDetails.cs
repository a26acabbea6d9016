/*
 * An int-keyed dictionary of AddOnPurchasesByItemItemDetail rows that writes its entry count and
 * then each key with its row as an object. Read rebuilds it by adding the pairs in stream order.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public sealed class AddOnPurchasesByItemItemDetails : Dictionary<int, AddOnPurchasesByItemItemDetail>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // index holds the stored count and i counts up to it. A key that is already in the
            // dictionary makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                AddOnPurchasesByItemItemDetail value = reader.ReadObject<AddOnPurchasesByItemItemDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, AddOnPurchasesByItemItemDetail> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                AddOnPurchasesByItemItemDetail value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
