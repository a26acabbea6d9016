/*
 * Keeps an order's discounts as a list that finds, removes and counts entries by id, and saves
 * itself in two forms: binary, as a count followed by each item, and XML, as OrderDiscount items.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;


namespace Pos.State.Ordering
{
    public class OrderDiscounts : List<OrderDiscount>, ISerialize, IXmlSerialize
    {
        public OrderDiscount GetById(int orderDiscountId)
        {
            // Returns the default value when no Id matches, and SingleOrDefault throws if two
            // entries share the Id.
            return this.Where(i => i.Id == orderDiscountId).SingleOrDefault();
        }
        
        private int IndexOf(int id)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only the first entry with this Id is removed, and an unknown Id changes nothing.
        /// </summary>
        public void Remove(int id)
        {
            var index = IndexOf(id);
            if (index != -1)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Counts by DiscountId rather than Id, so each application of the same discount adds one.
        /// </summary>
        public int GetCountOfDiscount(int discountId)
        {
            return this.Count(od => od.DiscountId == discountId);
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Presizes the list for count items, so the list must be empty here, since setting
            // Capacity below the current Count throws.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var r = reader.ReadObject<OrderDiscount>();
                Add(r);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var r in this)
            {
                writer.WriteObject(r);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Clear();
            reader.ReadObjectListItems("OrderDiscount", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderDiscount", this);
        }
    }
}
