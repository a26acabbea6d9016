/*
 * Holds an order's surcharges as a list with lookup and removal by Id, saved in binary as a count
 * followed by each item and in XML as OrderSurcharge items.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderSurcharges : List<OrderSurcharge>, ISerialize, IXmlSerialize
    {
        public OrderSurcharge GetById(int id)
        {
            // Gives the default value when no Id matches, and SingleOrDefault throws if two
            // surcharges share an Id.
            return this.Where(i => i.Id == id).SingleOrDefault();
        }

        /// <summary>
        /// Scans by Id in list order and returns -1 when absent, which Remove treats as nothing to
        /// do.
        /// </summary>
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

        void ISerialize.Read(IReader reader)
        {
            // Must read exactly what Write produces: a count, then that many objects in list
            // order.
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var r = reader.ReadObject<OrderSurcharge>();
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
            reader.ReadObjectListItems("OrderSurcharge", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderSurcharge", this);
        }
    }
}
