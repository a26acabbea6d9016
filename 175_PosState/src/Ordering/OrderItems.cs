/*
 * Keeps order items in a LookupList keyed by item Id, with a version-gated lookup, removal by
 * predicate, and counted binary and XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;

namespace Pos.State.Ordering
{
    public class OrderItems : DataStructures.LookupList<int, OrderItem>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Key selector passed to the base list, so GetByKey matches on OrderItem.Id.
        /// </summary>
        public static Func<OrderItem, int> GetKey = item => item.Id;

        readonly decimal _hReleaseStateVersion = 44.0090m;

        public OrderItems() : base(GetKey)
        {
        }

        public OrderItems Clone()
        {
            // This method just uses the binary serializer to do its magic.
            return BinarySerializer.Clone(this);
        }

        public OrderItem GetById(int id, decimal stateVersion = 50.0160m)
        {
            // Same version gate as OrderEntries.GetById: the default 50.0160 uses the keyed
            // lookup, while for example 45.0020 scans with SingleOrDefault, which throws when two
            // items share the Id.
            if (stateVersion >= 44.0090m && stateVersion < 45.0000m || stateVersion >= 45.0040m)
            {
                return GetByKey(id);
            }

            return this.SingleOrDefault(i => i.Id == id);
        }

        public void RemoveAll(Predicate<OrderItem> criteria)
        {
            // Matches are collected first and removed after the loop, because removing while
            // enumerating the list would break the enumeration.
            var itemsToRemove = new List<OrderItem>();

            foreach (var orderItem in this)
            {
                if (!criteria(orderItem)) { continue; }

                itemsToRemove.Add(orderItem);
            }

            foreach (var item in itemsToRemove)
            {
                Remove(item);
            }
        }

        #region serialize

        void ISerialize.Read(IReader reader)
        {
            // Unlike the plain list collections, no capacity is set here; each item read is added
            // through the base Add.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var oi = reader.ReadObject<OrderItem>();
                Add(oi);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var oi in this)
            {
                writer.WriteObject(oi);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("OrderItem", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("OrderItem", this);
        }
        #endregion
    }
}
