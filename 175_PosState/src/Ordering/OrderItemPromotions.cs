/*
 * Holds an item's promotions as a list, with views that skip a given order promotion or Deleted
 * entries, single lookups, removal by Id, a count by PromotionId, and counted binary plus
 * element-per-item XML serialization.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderItemPromotions : List<OrderItemPromotion>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Returns a deferred query, so it reflects changes made to the list before it is
        /// enumerated.
        /// </summary>
        public IEnumerable<OrderItemPromotion> Except(int orderPromotionId)
        {
            return this.Where(i => i.OrderPromotionId != orderPromotionId);
        }

        public IEnumerable<OrderItemPromotion> GetActiveExceptPromotions(int orderPromotionId)
        {
            return this.GetActivePromotions().Where(i => i.OrderPromotionId != orderPromotionId);
        }

        public IEnumerable<OrderItemPromotion> GetActivePromotions()
        {
            return this.Where(i => !i.Deleted);
        }

        /// <summary>
        /// Both single lookups return null for no match and throw if two promotions share the
        /// value.
        /// </summary>
        public OrderItemPromotion GetById(int orderItemPromotionId)
        {
            return this.SingleOrDefault(i => i.Id == orderItemPromotionId);
        }

        public OrderItemPromotion GetByOrderPromotionId(int orderPromotionId)
        {
            return this.SingleOrDefault(i => i.OrderPromotionId == orderPromotionId);
        }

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

        /// <summary>
        /// Removes only the first promotion with this Id found by the private IndexOf; does nothing
        /// when there is none.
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
        /// Counts by PromotionId, not OrderPromotionId, and includes Deleted promotions.
        /// </summary>
        public int GetCountOfPromotion(int promotionId)
        {
           return this.Count(op => op.PromotionId == promotionId);
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            // Throws on a negative stored count before any item is read.
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderItemPromotion>();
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
            reader.ReadObjectListItems("OrderItemPromotion", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems<OrderItemPromotion>("OrderItemPromotion", this);
        }
    }
}
