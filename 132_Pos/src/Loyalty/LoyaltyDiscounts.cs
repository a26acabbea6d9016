/*
 * A list of LoyaltyDiscount entries that serialises itself. In binary it writes an Int32 count
 * followed by each discount as an object, and in XML it writes repeated LoyaltyDiscount items.
 */
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Loyalty
{
    public class LoyaltyDiscounts : List<LoyaltyDiscount>, ISerialize, IXmlSerialize
    {
        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Read appends to the list and assumes it starts empty. Capacity cannot be set below
            // Count, and reserving the count up front avoids repeated growth.
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var loyaltyDiscount = reader.ReadObject<LoyaltyDiscount>();
                Add(loyaltyDiscount);
            }
        }

        public void Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var loyaltyDiscount in this)
            {
                writer.WriteObject(loyaltyDiscount);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("LoyaltyDiscount", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("LoyaltyDiscount", this);
        }
        #endregion
    }
}
