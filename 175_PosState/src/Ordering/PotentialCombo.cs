/*
 * Finds which combo items a set of loose order items could form, and how well each combo fits.
 * Create fills each combo component greedily from a shared pool of order items. It tries the
 * component's default item first, then any item the component allows, and removes each used item
 * from the pool so no item fills two components. CreateList runs Create for every candidate combo
 * and keeps the ones that fit. CreateBestMatch takes the fit with the most default-item matches,
 * breaking ties by combo name. CreateForComboReplacement fills whatever components it can without
 * rejecting the combo.
 */
using Pos.Settings;
using Pos.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering
{
    public class PotentialCombo
    {
        /// <summary>
        /// Pairs an order item with the combo component it fills, and records whether it matched
        /// that component's default item.
        /// </summary>
        public class OrderItemComponent
        {
            public int ComponentId { get; }

            public bool IsDefault { get; }

            public OrderItem OrderItem { get; }
            
            public OrderItemComponent(OrderItem orderItem, int componentId, bool isDefault)
            {
                OrderItem = orderItem;
                ComponentId = componentId;
                IsDefault = isDefault;
            }
        }

        /// <summary>
        /// True only when every component has a default item defined and every component was filled
        /// by its default. A combo whose drink was filled by a non-default soda is not satisfied.
        /// </summary>
        public bool AllDefaultsSatisfied => ComboItem.Components.All(i => i.DefaultItem != default(CompositeComponentItem)) &&
                                            DefaultComponentCount == ComboItem.Components.Count;
        public Item ComboItem { get; }
        public int DefaultComponentCount => OrderItemComponents.Count(i => i.IsDefault);
        public List<OrderItemComponent> OrderItemComponents { get; } = new List<OrderItemComponent>();

        internal PotentialCombo(Item comboItem)
        {
            ComboItem = comboItem;
        }

        public void AddComponent(OrderItem orderItem, int componentId, bool isDefault)
        {
            OrderItemComponents.Add(new OrderItemComponent(orderItem, componentId, isDefault));
        }

        /// <summary>
        /// Returns null when the combo does not fit. With accountForAllComponents, it rejects early
        /// when there are fewer items than components, and rejects when any component stays
        /// unfilled. ToDictionary throws if two potential components share an Id.
        /// </summary>
        static PotentialCombo Create(Item comboItem, OrderItem[] potentialComponents, ILocationSettings settings, decimal stateVersion, bool accountForAllComponents, bool accountForAllOrderItems)
        {
            if (accountForAllComponents && potentialComponents.Length < comboItem.Components.Count)
            {
                return null;
            }

            var itemPool = potentialComponents.ToDictionary(i => i.Id, i => i);

            PotentialCombo potentialCombo = new PotentialCombo(comboItem);
            foreach (var component in comboItem.Components)
            {
                var defaultComponentItem = component.DefaultItem;
                if (defaultComponentItem != null)
                {
                    // The default item is tried first, so an order item that is both the default
                    // and an allowed choice always counts toward DefaultComponentCount.
                    var defaultOrderItem = itemPool.Values.FirstOrDefault(i => i.ItemId == defaultComponentItem.ItemId);
                    if (defaultOrderItem != null)
                    {
                        potentialCombo.AddComponent(defaultOrderItem, component.Id, true);
                        itemPool.Remove(defaultOrderItem.Id);
                        continue;
                    }
                }

                if (component.HasItems)
                {
                    // The component's allowed item ids are resolved through ItemComboHelper using
                    // the location settings.
                    var itemIdLookup = ItemComboHelper.GetItemIds(component, settings, true);
                    var orderItem = itemPool.Values.FirstOrDefault(i => itemIdLookup.Contains(i.ItemId));
                    if (orderItem != null)
                    {
                        potentialCombo.AddComponent(orderItem, component.Id, false);
                        itemPool.Remove(orderItem.Id);
                        continue;
                    }
                }

                if (accountForAllComponents)
                {
                    return null;
                }

                // Below state version 30.1, an unfilled component fails the combo when any items
                // are still left in the pool.
                if (stateVersion < 30.1m)
                {
                    if (itemPool.Count > 0)
                    {
                        return null;
                    }
                }
            }

            if (stateVersion >= 30.1m)
            {
                // From version 30.1, leftover items fail the combo only when
                // accountForAllOrderItems is set. A combo that matched no items at all is always
                // rejected.
                if ((accountForAllOrderItems && itemPool.Count > 0) || potentialCombo.OrderItemComponents.Count == 0)
                {
                    return null;
                }
            }
            else
            {
                if (potentialCombo.OrderItemComponents.Count == 0)
                {
                    return null;
                }
            }

            return potentialCombo;
        }

        /// <summary>
        /// Never returns null: components with no matching item are simply left empty, and the
        /// result may hold no components at all. Among matching items, it picks the earliest
        /// OrderTime, then the lowest Id, so repeated calls choose the oldest items first.
        /// </summary>
        public static PotentialCombo CreateForComboReplacement(Item comboItem, OrderItem[] potentialComponents, ILocationSettings settings, decimal stateVersion)
        {
            var itemPool = potentialComponents.ToList();

            PotentialCombo potentialCombo = new PotentialCombo(comboItem);
            foreach (var component in comboItem.Components)
            {
                if (component.HasItems)
                {
                    var itemIdLookup = ItemComboHelper.GetItemIds(component, settings, true);
                    var orderItem = itemPool.Where(i => itemIdLookup.Contains(i.ItemId))
                                            .OrderBy(i => i.OrderTime)
                                            .ThenBy(i => i.Id)
                                            .FirstOrDefault();
                    if (orderItem != null)
                    {
                        potentialCombo.AddComponent(orderItem, component.Id, false);
                        itemPool.Remove(orderItem);
                    }
                }
            }

            return potentialCombo;
        }

        public static PotentialCombo CreateBestMatch(Item[] comboItems, OrderItem[] potentialComponents, ILocationSettings settings, decimal stateVersion)
        {
            // All components must be filled, while leftover order items are allowed. It returns
            // null when no combo fits.
            return CreateList(comboItems, potentialComponents, settings, stateVersion, true, false).OrderByDescending(i => i.DefaultComponentCount).ThenBy(i => i.ComboItem.Name).FirstOrDefault();
        }

        public static PotentialCombo CreateBestMatch(Item[] comboItems, OrderItem[] potentialComponents, ILocationSettings settings, decimal stateVersion,
            bool accountForAllOrderItems)
        {

            // Same ranking as the other overload, with the caller choosing whether leftover order
            // items disqualify a combo.
            return CreateList(comboItems, potentialComponents, settings, stateVersion, true, accountForAllOrderItems).OrderByDescending(i => i.DefaultComponentCount).ThenBy(i => i.ComboItem.Name).FirstOrDefault();
        }
        
        /// <summary>
        /// By default a combo must fill all its components and use up every order item. Combos that
        /// do not fit are left out, so the list may be empty.
        /// </summary>
        public static List<PotentialCombo> CreateList(
            Item[] comboItems, 
            OrderItem[] potentialComponents, 
            ILocationSettings settings, 
            decimal stateVersion = 50.0160m, 
            bool accountForAllComponents = true, 
            bool accountForAllOrderItems = true)
        {
            List<PotentialCombo> combos = new List<PotentialCombo>();
            foreach (var comboItem in comboItems)
            {
                var combo = Create(comboItem, potentialComponents, settings, stateVersion, accountForAllComponents, accountForAllOrderItems);
                if (combo != null)
                {
                    combos.Add(combo);               
                }
            }
            return combos;
        }
    }
}
