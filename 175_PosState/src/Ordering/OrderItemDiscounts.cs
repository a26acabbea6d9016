/*
 * Holds an item's discounts as a list, with lookups by discount Id and by OrderDiscountId, removal
 * by Id, and binary and XML serialization as a counted sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderItemDiscounts : List<OrderItemDiscount>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// SingleOrDefault returns null when nothing matches and throws when more than one discount
        /// has the id.
        /// </summary>
        public OrderItemDiscount GetById(int nOrderItemDiscountId)
        {
            return this.Where(i => i.Id == nOrderItemDiscountId).SingleOrDefault();
        }

        public OrderItemDiscount GetByOrderDiscountId(int orderDiscountId)
        {
            return this.Where(i => i.OrderDiscountId == orderDiscountId).SingleOrDefault();
        }

        /// <summary>
        /// Linear search returning the index of the first matching Id, or -1 when there is none;
        /// Remove uses it and removes only that first match, doing nothing when the Id is absent.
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
            // Presizing from the stored count throws if that count is negative.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderItemDiscount>();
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
            reader.ReadObjectListItems("OrderItemDiscount", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderItemDiscount>("OrderItemDiscount", this);
        }
    }
}
