/*
 * Holds an order's deposits as a list, with lookup and removal by deposit id and binary and XML
 * serialization of the whole set.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class OrderDeposits : List<OrderDeposit>, ISerialize, IXmlSerialize
    {
        public OrderDeposit GetById(int depositId)
        {
            // SingleOrDefault returns null when no deposit matches and throws when more than one
            // shares the id.
            return this.Where(i => i.Id == depositId).SingleOrDefault();
        }

        private int IndexOf(int id)
        {
            var itemCount = Count;
            for (var i = 0; i < itemCount; i++)
            {
                if (this[i].Id == id)
                    return i;
            }

            return -1;
        }

        internal void Remove(int id)
        {
            // Removes only the first match; an unknown id does nothing.
            var index = IndexOf(id);
            if (index != -1)
                RemoveAt(index);
        }

        void ISerialize.Read(IReader reader)
        {
            // The binary form is a count followed by that many deposits, and items are appended to
            // whatever the list already holds.
            var count = reader.ReadInt32();
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<OrderDeposit>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var item in this)
                writer.WriteObject(item);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderDeposit", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderDeposit", this);
        }
    }
}
