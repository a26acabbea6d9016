/*
 * Flattens a POS order into an IntegrationOrder for outside integrations. Names for destinations,
 * charities, promotions, discounts and modifier codes are looked up in the location settings.
 * Top-level items come first: combos carry their component entries as sub-items, and entrees carry
 * their modifiers. After them come surcharges, discounts, promotions and donations, each as a
 * plain priced item. Every collection drops entries marked Deleted. Several timestamps are taken
 * from DateTime.Now at mapping time, so mapping the same order twice can give different times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Integration.OrderEvents.Interfaces;
using Pos;
using Pos.State;
using Pos.State.Ordering;
using static Pos.Windows.PosWindowsClient;
using Pos.Settings;

namespace Syrator.Integration.OrderEvents
{
    public class OrderTranslator
    {
        public ILocationSettings _locationSettings;
        public OrderTranslator(ILocationSettings locationSettings)
        {
            _locationSettings = locationSettings;
        }
        public IntegrationOrder MapOrderToIntegrationOrder(Order order)
        {
            // DestinationName resolves to null if the settings, the destination list or the
            // destination itself is missing.
            var newOrder = new IntegrationOrder()
            {
                EncodedOrderId = order?.GetIdFormatted(ClientInterface.GroupSettings),
                DestinationName = _locationSettings?.Destinations?.GetById(order.DestinationId)?.Name,
                OrderId = order.Id,
                Number = order.Number,
                Register = order.TerminalId,
                OrderState = GetOrderState(order),
                SubTotal = order.SubTotal,
                Tax = order.Tax,
                Total = order.Total,
                BusinessDate = DateTime.Now,
                CreatedDate = order.IsNewOrder ? DateTime.Now : order.OpenTime,
                OpenTime = order.IsNewOrder ? DateTime.Now : order.OpenTime
            };
            // The branches are exclusive and checked in this order. A closed order gets only its
            // paid and close times even if it was also sent, and a sent order gets only a totaled
            // time.
            if (order.Closed)
            {
                newOrder.PaidTime = newOrder.CloseTime = order.CloseTime;
            }
            else if (order.Sent)
            {
                newOrder.TotaledTime = DateTime.Now;
            }
            else if (order.IsNewOrder)
            {
                newOrder.CancelledTime = DateTime.Now;
            }
            var items = new List<IntegrationOrderItem>();
            newOrder.Items = items;
            // The list is built once so the combo and entree checks and the combo's component
            // search all see the same snapshot of active items.
            var activeItems = order.GetActiveItems().ToList();
            foreach (var item in activeItems)
            {
                // Items that are neither combo nor entree are not added at top level; a combo's
                // own entries reach the output only as its sub-items.
                if (activeItems.IsCombo(item))
                {
                    AddComboToDisplay(item, activeItems, items);
                }
                else if (activeItems.IsEntree(item))
                {
                    AddEntreeToDisplay(items, item);
                    // This must follow AddEntreeToDisplay, because AddModifiers attaches to the
                    // last item in the list.
                    AddModifiers(item, items);
                }
            }
            // These calls set the order of the adjustment items that follow the menu items.
            AddSurcharges(order, items);
            AddDiscounts(order, items);
            AddPromotions(order, items);
            AddDonation(order, items);
            return newOrder;
        }
        private void AddDonation(Order order, List<IntegrationOrderItem> itemsToDisplay)
        {
            var donations = order.Donations.Where(i => !i.Deleted);
            foreach (var donation in donations)
            {
                // Id and Price come from the donation, but the displayed name comes from the
                // charity configured for its CharityId.
                var charity = _locationSettings.Charities[donation.CharityId];
                itemsToDisplay.Add(new IntegrationOrderItem
                {
                    Id = donation.Id,
                    Price = donation.Amount,
                    Name = charity.Name,
                });
            }
        }
        private void AddSurcharges(Order order, List<IntegrationOrderItem> itemsToDisplay)
        {
            // Surcharges carry their own name and need no settings lookup.
            var surcharges = order.Surcharges.Where(i => !i.Deleted);
            foreach (var surcharge in surcharges)
            {
                itemsToDisplay.Add(new IntegrationOrderItem
                {
                    Id = surcharge.Id,
                    Price = surcharge.Amount,
                    Name = surcharge.Name,
                });
            }
        }
        private void AddPromotions(Order order, List<IntegrationOrderItem> itemsToDisplay)
        {
            var promotions = order.Promotions.Where(i => !i.Deleted);
            foreach (var promotion in promotions)
            {
                var promotionSetting = _locationSettings.Promotions[promotion.PromotionId];
                itemsToDisplay.Add(new IntegrationOrderItem
                {
                    Id = promotion.Id,
                    Price = promotion.Amount,
                    Name = promotionSetting.Name,
                });
            }
        }
        private void AddDiscounts(Order order, List<IntegrationOrderItem> itemsToDisplay)
        {
            var discounts = order.Discounts.Where(i => !i.Deleted);
            foreach (var discount in discounts)
            {
                // Discounts show the configured printed name rather than a name stored on the
                // order.
                var discountSettings = _locationSettings.Discounts[discount.DiscountId];
                itemsToDisplay.Add(new IntegrationOrderItem
                {
                    Id = discount.Id,
                    Price = discount.Amount,
                    Name = discountSettings.PrintedName,
                });
            }
        }
        private void AddEntreeToDisplay(List<IntegrationOrderItem> itemsToDisplay, OrderItem orderItem)
        {
            itemsToDisplay.Add(new IntegrationOrderItem
            {
                Id = orderItem.ItemId,
                Name = orderItem.Description,
                ItemType = ItemType.Entree,
                Quantity = orderItem.Quantity,
                Price = orderItem.Price
            });
        }
        private OrderStates GetOrderState(Order order)
        {
            const OrderStates result = OrderStates.Unknown;
            return result;
        }
        private void AddComboToDisplay(OrderItem item, List<OrderItem> entries, List<IntegrationOrderItem> itemsToDisplay)
        {
            // Components are linked by the combo's order-line Id, while the output Id uses ItemId.
            // The query is lazy and runs again for the price sum and for the sub-item mapping.
            var comboEntries = entries.Where(i => !i.Deleted && i.CompositeOrderItemId == item.Id);
            // A combo priced at zero shows the sum of its component prices. For example,
            // components at 4.50 and 1.25 give 5.75, while a nonzero combo price is kept.
            var newComboItem = new IntegrationOrderItem
            {
                Id = item.ItemId,
                Name = item.Description,
                ItemType = ItemType.Combo,
                Quantity = item.Quantity,
                Price = item.Price == Decimal.Zero ? comboEntries.Sum(i => i.Price) : item.Price,
                SubItems = MapOrderItemsToHyperActiveOrderItems(comboEntries)
            };
            itemsToDisplay.Add(newComboItem);
        }
        /// <summary>
        /// Each combo component becomes an Entree. Its non-deleted modifiers, nested ones included,
        /// are added flat into that entry's SubItems.
        /// </summary>
        private List<IntegrationOrderItem> MapOrderItemsToHyperActiveOrderItems(IEnumerable<OrderItem> entries)
        {
            var items = new List<IntegrationOrderItem>();
            foreach (var entry in entries)
            {
                var newEntry = new IntegrationOrderItem
                {
                    Id = entry.ItemId,
                    Name = entry.Description,
                    ItemType = ItemType.Entree,
                    Quantity = entry.Quantity,
                    Price = entry.Price,
                };
                items.Add(newEntry);
                var modifiers = entry.Modifiers.Where(i => !i.Deleted);
                foreach (var modifier in modifiers)
                {
                    AddOrderItemModifier(modifier, newEntry.SubItems);
                }
            }
            return items;
        }
        private void AddModifiers(OrderItem orderItem, List<IntegrationOrderItem> itemsToDisplay)
        {
            var modifiers = orderItem.Modifiers.Where(i => !i.Deleted);
            foreach (var modifier in modifiers)
            {
                // Last() is the entree just added by the caller, so the modifiers land under the
                // right item.
                AddOrderItemModifier(modifier, itemsToDisplay.Last().SubItems);
            }
        }
        /// <summary>
        /// Recursion is depth-first into the same list, so nesting is flattened. A modifier with
        /// one nested modifier yields two siblings, parent first. Quantity is 1 for every modifier.
        /// excludePrice passes down to nested modifiers; every call in this class uses the default
        /// false, so prices are kept.
        /// </summary>
        private void AddOrderItemModifier(OrderItemModifier orderItemModifier, IList<IntegrationOrderItem> subItems, bool excludePrice = false)
        {
            var price = excludePrice == true ? Decimal.Zero : orderItemModifier.Price;
            var description = GetModifierDescription(orderItemModifier);
            subItems.Add(new IntegrationOrderItem()
            {
                Id = orderItemModifier.ItemId,
                Name = description,
                Price = price,
                Quantity = 1,
            });
            var modifiers = orderItemModifier.Modifiers.Where(i => !i.Deleted);
            foreach (var modifier in modifiers)
            {
                AddOrderItemModifier(modifier, subItems, excludePrice);
            }
        }
        private string GetModifierDescription(OrderItemModifier orderItemModifier)
        {
            ModifierCode modifierCode;
            // Without a matching modifier code the name is empty, not the modifier's own
            // description. With abbreviation "NO" and description "Onion" the name is "NO Onion".
            _locationSettings.ModifierCodes.TryGetValue(orderItemModifier.ModifierCodeId, out modifierCode);
            if (modifierCode == null)
            {
                return string.Empty;
            }
            else
            {
                return modifierCode.Abbreviation + " " + orderItemModifier.Description;
            }
        }
    }
}
