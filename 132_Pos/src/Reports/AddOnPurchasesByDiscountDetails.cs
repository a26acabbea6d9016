/*
 * An int-keyed dictionary of AddOnPurchasesByDiscountDetail that serializes as an Int32 count and
 * then a key and an object for each entry, in enumeration order. Two entries, for example, write
 * 2, key, object, key, object.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Reports
{
    public sealed class AddOnPurchasesByDiscountDetails : Dictionary<int, AddOnPurchasesByDiscountDetail>, ISerialize
    {
        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            // Reads the count once into index and loops that many times. A key that is already
            // present makes Add throw.
            for (int index = reader.ReadInt32(), i = 0; i < index; i++)
            {
                int key = reader.ReadInt32();
                AddOnPurchasesByDiscountDetail value = reader.ReadObject<AddOnPurchasesByDiscountDetail>();
                Add(key, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (KeyValuePair<int, AddOnPurchasesByDiscountDetail> kvp in this)
            {
                int key = kvp.Key;
                writer.WriteInt32(key);

                AddOnPurchasesByDiscountDetail value = kvp.Value;
                writer.WriteObject(value);
            }
        }

        #endregion Serialization
    }
}
