/*
 * Keeps an order's donations as a list that can find, count and remove them by id, and write or
 * read them all in binary or XML form.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderDonations : List<OrderDonation>, ISerialize, IXmlSerialize
    {
        public OrderDonation GetById(int donationId)
        {
            // Returns null when no donation has the id and throws if two share it.
            return
                this.Where(i => i.Id == donationId).
                    SingleOrDefault();
        }

        public int GetCountOfCharity(int charityId)
        {
            // Counts every donation for the charity, so two donations to one charity give 2.
            return this.Where(i => i.CharityId == charityId).Count();
        }

        private int IndexOf(int id)
        {
            var itemCount = Count;
            for (int i = 0; i < itemCount; i++)
            {
                if (this[i].Id == id)
                    return i;
            }

            return -1;
        }

        public void Remove(int id)
        {
            // Only the first matching donation is removed.
            var index = IndexOf(id);
            if (index != -1)
                RemoveAt(index);
        }

        void ISerialize.Read(IReader reader)
        {
            // Reads the count that Write puts first, then that many donations, appending them to
            // the list.
            var count = reader.ReadInt32();
            Capacity = count;
            
            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderDonation>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            var count = Count;
            writer.WriteInt32(count);

            foreach (var item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderDonation", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderDonation", this);
        }
    }
}
