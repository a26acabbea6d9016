/*
 * Holds how many units are available per item, as id/quantity pairs and a list of them. Each type
 * is written in a binary form and an XML form. In the binary form, a list is written as its Count
 * followed by each detail as an object. In the XML form, fields are named after the properties,
 * and list entries are handled as ItemAvailabilityDetail elements.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ItemAvailabilityDetail : ISerialize, IXmlSerialize
    {
        public int ItemId { get; set; }

        public int QuantityAvailable { get; set; }

        public ItemAvailabilityDetail()
        {
        }

        public ItemAvailabilityDetail(int itemId, int quantityAvailable)
        {
            ItemId = itemId;
            QuantityAvailable = quantityAvailable;
        }

        #region ISerialize Members
        void ISerialize.Read(IReader reader)
        {
            // Must mirror Write, because the binary stream carries no field names: reading
            // quantity first would silently swap id and quantity.
            ItemId = reader.ReadInt32();
            QuantityAvailable = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(ItemId);
            writer.WriteInt32(QuantityAvailable);
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            ItemId = reader.ReadInt32("ItemId", ItemId);
            QuantityAvailable = reader.ReadInt32("QuantityAvailable", QuantityAvailable);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("ItemId", ItemId);
            writer.WriteInt32("QuantityAvailable", QuantityAvailable);
        }
        #endregion
    }

    [Serializable]
    public class ItemAvailabilityDetails : List<ItemAvailabilityDetail>, ISerialize, IXmlSerialize
    {
        public ItemAvailabilityDetails()
        {
        }

        public ItemAvailabilityDetails(IEnumerable<ItemAvailabilityDetail> details)
        {
            // A null source throws at once, naming the details parameter.
            if (details == null)
                throw new ArgumentNullException("details");
            AddRange(details);
        }

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes storage to the stored count; the List setter throws if this is below the
            // current Count, so a negative count fails here.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                var itemStockCount = reader.ReadObject<ItemAvailabilityDetail>();
                // Entries are appended, so anything already in the list stays ahead of the ones
                // read.
                Add(itemStockCount);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes first so Read knows how many objects follow.
            writer.WriteInt32(Count);
            foreach (var itemStockCount in this)
            {
                writer.WriteObject(itemStockCount);
            }
        }
        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("ItemAvailabilityDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("ItemAvailabilityDetail", this);
        }
        #endregion
    }

}
