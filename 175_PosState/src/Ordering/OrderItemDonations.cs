/*
 * Holds an item's donations as a list, with lookups by donation Id and by OrderDonationId, removal
 * by Id, and serialization as a count plus each donation, or as OrderItemDonation elements in XML.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderItemDonations : List<OrderItemDonation>, ISerialize, IXmlSerialize
    {
        public OrderItemDonation GetById(int orderItemDonationId)
        {
            // Returns null for no match; SingleOrDefault throws if two donations carry the same
            // Id.
            return this.Where(i => i.Id == orderItemDonationId).SingleOrDefault();
        }

        public OrderItemDonation GetByOrderDonationId(int orderDonationId)
        {
            return this.Where(i => i.OrderDonationId == orderDonationId).SingleOrDefault();
        }

        /// <summary>
        /// Returns the first index whose Id matches, or -1; Remove relies on this, so only the
        /// first duplicate is removed and a missing Id is ignored.
        /// </summary>
        int IndexOf(int id)
        {
            var c = Count;
            for (var i = 0; i < c; i++)
            {
                if (this[i].Id == id)
                    return i;
            }
            return -1;
        }

        public void Remove(int id)
        {
            var index = IndexOf(id);
            if (index != -1)
            {
                RemoveAt(index);
            }
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // The stored count sizes the list before reading; a negative value throws here.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderItemDonation>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderItemDonation", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderItemDonation>("OrderItemDonation", this);
        }
    }
}
