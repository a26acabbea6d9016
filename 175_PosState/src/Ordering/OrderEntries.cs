/*
 * Keeps an order's gift cards, items and item modifiers in a LookupList keyed by entry Id, and
 * answers lookups, filtered item views and counts over them. GetById either uses the keyed lookup
 * or scans the list, depending on the state version given, and can also descend into item
 * modifiers. Binary serialization writes a count and then a one-byte type tag plus the object for
 * each entry, and Read rebuilds entries from those tags; XML delegates to the type maps on
 * OrderEntry.
 */
using Syrator.Foundation;
using Pos.DataStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering
{
    public class OrderEntries : LookupList<int, OrderEntry>, ISerialize, IXmlSerialize
    {
        readonly decimal _hReleaseStateVersion = 44.0090m;
        /// <summary>
        /// Key selector handed to the LookupList base, so GetByKey matches on OrderEntry.Id.
        /// </summary>
        private static readonly Func<OrderEntry, int> _func = (OrderEntry oe) => oe.Id;

        public OrderEntries() : base(_func)
        {
        }

        public OrderEntry GetById(int id, decimal stateVersion = 50.0160m, bool checkModifiers = false, bool includeDeleted = true)
        {
            // With includeDeleted false, the lookup reruns with the default of true and then hides
            // a deleted match; a deleted modifier found through checkModifiers is hidden too.
            if (!includeDeleted)
            {
                var entry = GetById(id, stateVersion, checkModifiers);
                return entry != null && entry.Deleted ? null : entry;
            }


            // Versions in [44.0090, 45.0000) or at or above 45.0040 use the keyed lookup; for
            // example the default 50.0160 takes this path, while 45.0020 falls through to the
            // linear scan.
            if (stateVersion >= 44.0090m && stateVersion < 45.0000m || stateVersion >= 45.0040m)
            {
                var oe = GetByKey(id);

                // Modifiers are searched only when no top-level entry has the id.
                if (oe is null && checkModifiers)
                {
                    return SearchOrderEntryModifiers(id);
                }

                return oe;
            }

            // The scan checks each entry and then that entry's modifiers before moving on, so a
            // modifier of an earlier entry can be returned ahead of a later top-level entry with
            // the same id.
            foreach (var oe in this)
            {
                if (oe.Id == id) { return oe; }

                if (checkModifiers && oe is OrderItemBase obi)
                {
                    var mod = obi.Modifiers.GetById(id);
                    if (mod != null) { return mod; }
                }
            }

            return null;
        }

        OrderEntry SearchOrderEntryModifiers(int id)
        {
            foreach (var item in this)
            {
                if (item is OrderItemBase obi)
                {
                    OrderItemModifier mod = obi.Modifiers.GetById(id);
                    if (mod != null) { return mod; }
                }
            }

            return null;
        }

        public IEnumerable<OrderItem> Items
        {
            get { return GetItems(GetItemOptions.None); }
        }

        public IEnumerable<OrderGiftCard> GiftCardItems
        {
            // Filters on Type and then casts; an entry whose Type says GiftCardItem but which is
            // not an OrderGiftCard makes enumeration throw.
            get { return this.Where(oe => oe.Type == OrderEntryType.GiftCardItem).Cast<OrderGiftCard>(); }
        }

        /// <summary>
        /// Counts only entries of Type Item that are not Deleted, Cleared or Voided; gift cards and
        /// modifiers never count.
        /// </summary>
        public int CalculateUndeletedOrderItemCount()
        {
            var itemCount = 0;
            foreach (var orderEntry in this)
            {
                if (orderEntry.Type is OrderEntryType.Item)
                {
                    var item = (OrderItem)orderEntry;
                    if (!item.Deleted && !item.Cleared && !item.Voided)
                    {
                        itemCount++;
                    }
                }
            }
            return itemCount;
        }

        public void AddGiftCard(OrderGiftCard item)
        {
            Add(item);
        }

        public void AddItem(OrderItem item)
        {
            Add(item);
        }

        public IEnumerable<OrderItem> GetItems() => GetItems(GetItemOptions.None);

        public IEnumerable<OrderItem> GetItems(GetItemOptions options)
        {
            IEnumerable<OrderItem> items;
            items = this.Where(i => i.Type is OrderEntryType.Item).Cast<OrderItem>();
            if (options == GetItemOptions.Active)
            {
                items = items.Where(i => i.IsActive());
            }
            else if (options == GetItemOptions.ActiveAndVoid)
            {
                items = items.Where(i => i.IsActiveOrVoid());
            }

            return items;
        }

        /// <summary>
        /// Candidates are OrderItems that are not deleted, cleared, voided or sent, sorted newest
        /// first by descending Id.
        /// </summary>
        public OrderItem GetMostRecentActiveUnsentItem(bool returnCompositeIfComponent = true)
        {
            var orderItems = this.OfType<OrderItem>()
                .Where(i => !i.Deleted &&
                    !i.Cleared &&
                    !i.Voided &&
                    !i.Sent)
                .OrderByDescending(i => i.Id).ToArray();

            if (!returnCompositeIfComponent)
            {
                return orderItems.FirstOrDefault();
            }

            // ToDictionary throws if two candidates share an Id.
            var itemsById = orderItems.ToDictionary(i => i.Id);
            // Walking newest first, a standalone item (CompositeOrderItemId 0) is returned as is,
            // and a component returns its composite when that composite is also a candidate;
            // components whose composite is not a candidate are skipped. Example: candidates 7
            // (composite 5) and 5 (standalone) yield item 5 on the first pass.
            foreach (var item in orderItems)
            {
                if (item.CompositeOrderItemId == 0)
                {
                    return item;
                }
                else if (itemsById.TryGetValue(item.CompositeOrderItemId, out var cItem))
                {
                    return cItem;
                }
            }

            return null;
        }

        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                OrderEntry oe;
                // Tags match Write: 0 gift card, 1 item, 2 modifier; any other byte throws before
                // anything is added for that entry.
                var type = reader.ReadByte();
                if (type == 0)
                {
                    oe = reader.ReadObject<OrderGiftCard>();
                }
                else if (type == 1)
                {
                    oe = reader.ReadObject<OrderItem>();
                }
                else if (type == 2)
                {
                    oe = reader.ReadObject<OrderItemModifier>();
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }
                Add(oe);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var oe in this)
            {
                // The type tests run in this order and the first match picks the tag, so the order
                // matters if one of these types derives from another.
                if (oe is OrderGiftCard)
                {
                    writer.WriteByte(0);
                }
                else if (oe is OrderItem)
                {
                    writer.WriteByte(1);
                }
                else if (oe is OrderItemModifier)
                {
                    writer.WriteByte(2);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }
                writer.WriteObject(oe);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectTypedListItems("OrderEntry", OrderEntry.XmlNameTypeMap, this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectTypedListItems("OrderEntry", OrderEntry.XmlTypeNameMap, this);
        }
    }
}
