/*
 * Keeps an order's promotions as a list with id lookup, removal, a filtered copy and a count of
 * live uses, saved in binary as a count followed by each item and in XML as OrderPromotion items.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderPromotions : List<OrderPromotion>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Builds a new list without any entry of this Id and leaves this one unchanged, unlike
        /// Remove, which takes out only the first match.
        /// </summary>
        public OrderPromotions Except(int id)
        {
            var retVal = new OrderPromotions();
            retVal.AddRange(this.Where(i => !(i.Id == id)));
            return retVal;
        }

        public OrderPromotion GetById(int orderPromotionId)
        {
            // Gives the default value when absent, and SingleOrDefault throws on duplicate Ids.
            return this.Where(i => i.Id == orderPromotionId).SingleOrDefault();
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

        public void Remove(int id)
        {
            var index = IndexOf(id);
            if (index != -1)
            {
                RemoveAt(index);
            }
        }


        public int GetCountOfPromotion(int promotionId)
        {
            // Entries marked Deleted are skipped: two entries with PromotionId 5, one of them
            // Deleted, give 1.
            return this.Count(op => op.PromotionId == promotionId && !op.Deleted);
        }

        void ISerialize.Read(IReader reader)
        {
            // The count comes first, matching Write, and Capacity is set from it, so the list must
            // not already hold more items than that.
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var r = reader.ReadObject<OrderPromotion>();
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
            reader.ReadObjectListItems("OrderPromotion", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderPromotion", this);
        }

    }
}
