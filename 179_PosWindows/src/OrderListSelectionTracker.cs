/*
 * Keeps one selection collection per order-list item type, created on first access and kept
 * afterwards, so callers can add to tracker[type] directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Pos.State.Ordering;

namespace Pos.Windows
{
    /// <summary>
    /// Holds the order list's selected entries, one collection for each kind of entry.
    /// </summary>
    public class OrderListSelectionTracker
    {
        private readonly Dictionary<UIOrderList.OrderListItemType, OrderItemBaseCollection> _collections = new Dictionary<UIOrderList.OrderListItemType, OrderItemBaseCollection>();

        public OrderItemBaseCollection this[UIOrderList.OrderListItemType type]
        {
            get
            {
                // Reading an index never returns null: a missing type gets a new empty collection,
                // stored for later reads.
                if (!_collections.TryGetValue(type, out var items))
                {
                    items = new OrderItemBaseCollection();
                    _collections[type] = items;
                }
                return items;
            }
        }

        /// <summary>
        /// Empties each collection but keeps it, so references callers hold stay valid and become
        /// empty.
        /// </summary>
        public void ClearAll()
        {
            foreach (var items in _collections.Values)
            {
                items.Clear();
            }
        }

        public class OrderItemBaseCollection : Collection<ObjectBaseInt32>
        {
        }
    }
}
