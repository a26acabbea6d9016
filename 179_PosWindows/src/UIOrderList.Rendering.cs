/*
 * Builds the rows the order list shows. CreateOrderListEntryCollection puts the order's entries in
 * list order, optionally collapsing alike items and grouping items under seat headers and
 * subtotals. CreateOrderItemRenderMap and the promotion and surcharge builders then fill a
 * PageMapping's RenderMap with one entry of strings per row, numbered by a running row counter
 * passed by ref. For an item with combo components or a buy-x-get-y promotion, SubItemRowMappings
 * records which rows belong to which part. Consolidation is driven by SourceControl, and seat
 * grouping by the current employee's job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Syrator.Integration.Settings;
using PrepaidItemHelper = Pos.PrepaidItems.PrepaidItemHelper;

namespace Pos.Windows
{
    public partial class UIOrderList
    {
        /// <summary>
        /// render: only the page now shown is drawn again; without it the pages are laid out anew
        /// first (the grid's rows changed).
        /// </summary>
        private void ShowCurrentPage(bool render)
        {
            // The second flag is the inverse of render: true redraws the shown page without a new
            // layout, false lays the pages out anew first.
            ShowCurrentPage(false, !render, null);
        }

        /// <summary>
        /// The entries of the order in the list's order: its items and sold gift cards (by seat,
        /// each seat under its header and over its subtotal, when the employee's job groups items
        /// by seat; alike items once when the list consolidates them), then discounts, donations,
        /// promotions, surcharges, payments and deposits.
        /// </summary>
        private List<ObjectBaseInt32> CreateOrderListEntryCollection()
        {
            var entries = new List<ObjectBaseInt32>();
            // With no order the collection is empty.
            if (_order == null)
            {
                return entries;
            }

            var items = new List<OrderEntry>();
            foreach (var entry in _order.Entries)
            {
                // When consolidating, a shown top-level item is skipped if an alike one was
                // already taken, so only the first of alike items stays and
                // GetConsolidatedQuantity later sums their quantities. Components are always kept.
                if (entry is OrderItem orderItem && SourceControl.ConsolidateLikeItems && orderItem.CompositeOrderItemId == 0 && IsShownItem(orderItem)
                    && items.OfType<OrderItem>().Any(taken => taken.CompositeOrderItemId == 0 && IsShownItem(taken) && AreAlike(taken, orderItem)))
                {
                    continue;
                }

                items.Add(entry);
            }

            var employeeState = PosWindowsClient.ClientInterface.CurrentEmployeeState;
            // Seat grouping happens only when the current employee state has a job and that job
            // groups items by seat.
            var job = employeeState?.CurrentJob != null ? _settings.Jobs.GetById(employeeState.CurrentJob.JobId) : null;
            if (job != null && job.GroupItemsBySeat)
            {
                // Seats come in ascending number; entries that are not order items fall into seat
                // 0 through GetSeat.
                foreach (var seatItems in items.GroupBy(GetSeat).OrderBy(g => g.Key))
                {
                    entries.Add(new SeatEntry(seatItems.Key));
                    entries.AddRange(seatItems);
                    // Each shown, non-voided top-level item counts once at its consolidated
                    // quantity times PriceWithModifiers, plus non-deleted gift cards; e.g.
                    // quantity 2 at 4.00 and a 10.00 card give 18.00.
                    var subtotal = seatItems.OfType<OrderItem>().Where(i => i.CompositeOrderItemId == 0 && IsShownItem(i) && !i.Voided).Sum(i => GetConsolidatedQuantity(i) * i.PriceWithModifiers)
                        + seatItems.OfType<OrderGiftCard>().Where(g => !g.Deleted).Sum(g => g.Price);
                    entries.Add(new SeatSubtotalEntry(seatItems.Key, subtotal));
                }
            }
            else
            {
                entries.AddRange(items);
            }

            // Non-item entries follow the items in this fixed order and are never grouped by seat.
            entries.AddRange(_order.Discounts);
            entries.AddRange(_order.Donations);
            entries.AddRange(_order.Promotions);
            entries.AddRange(_order.Surcharges);
            entries.AddRange(_order.Payments.OfType<ObjectBaseInt32>());
            entries.AddRange(_order.Deposits);
            return entries;
        }

        private int GetSeat(OrderEntry entry)
        {
            if (!(entry is OrderItem item))
            {
                return 0;
            }

            // A combo component takes its parent's seat so it stays with the parent; if the parent
            // is not found, its own Person is used.
            var parent = item.CompositeOrderItemId > 0 ? _order.GetOrderItemById(item.CompositeOrderItemId) : null;
            return (parent ?? item).Person;
        }

        private static bool IsShownItem(OrderItem item)
        {
            return !item.Deleted && !item.Cleared;
        }

        private bool AreAlike(OrderItem first, OrderItem second)
        {
            // Matching ids count as alike, so an item always matches itself; selection state is
            // ignored so selecting one line does not split alike items.
            return first.Id == second.Id || _orderItemComparer.AreOrderItemsEqual(first, second, _order, OrderItemComparisonOptions | OrderItemComparisonOptions.IgnoreSelectionState);
        }

        /// <summary>
        /// The quantity a line of the list shows: the item's own, or, when the list consolidates
        /// like items, that of every alike item of the order.
        /// </summary>
        private int GetConsolidatedQuantity(OrderItem item)
        {
            // Components, and lists that do not consolidate, show the item's own quantity.
            if (SourceControl == null || !SourceControl.ConsolidateLikeItems || item.CompositeOrderItemId > 0)
            {
                return item.Quantity;
            }

            // Sums the quantities of all shown top-level alike items; e.g. alike items of 2 and 3
            // show 5.
            return _order.Entries.Items.Where(i => i.CompositeOrderItemId == 0 && IsShownItem(i) && AreAlike(item, i)).Sum(i => i.Quantity);
        }

        /// <summary>
        /// The rows of an order item, as many as CalculateOrderItemHeight counts: its line, units,
        /// note, auto number, loyalty card, modifiers, deferred modifiers, discounts, then its combo
        /// components or the other items of its buy-x-get-y promotion under a promotion line. The
        /// rows of a combo or promotion are kept by part in SubItemRowMappings; a prepaid item's
        /// detail lines follow its rows.
        /// </summary>
        private void CreateOrderItemRenderMap(ref int row, PageMapping pageMap, OrderItem item, bool isComponent, bool isPromotionItem)
        {
            bool isTopLevel = !isComponent && !isPromotionItem;
            bool isPrepaid = isTopLevel && PrepaidItemHelper.IsPrepaidItem(item, _settings);
            bool checkPromos = isTopLevel && !isPrepaid;
            // Only a top-level call starts a fresh map; recursive calls for components and
            // promotion items append to the same map.
            if (isTopLevel)
            {
                pageMap.RenderMap.Clear();
                pageMap.SubItemRowMappings.Clear();
            }

            var locationSettings = (LocationSettings)PosWindowsClient.ClientInterface;
            int firstRow = row;
            // Nested items get one indent level, three spaces before their text, which also shifts
            // their modifiers.
            int indentLevel = isTopLevel ? 0 : 1;
            string indent = isTopLevel ? string.Empty : "   ";
            int quantity = isTopLevel ? GetConsolidatedQuantity(item) : item.Quantity;

            // The price is quantity times unit price in the current culture's currency format;
            // e.g. 3 at 2.50 shows 7.50.
            AddRow(ref row, pageMap, item, quantity.ToString(), indent + item.Description, (quantity * item.Price).ToString("C"));

            if (item.Units != 0.0m)
            {
                // Units show up to three decimals, e.g. 1.5 as "1.5".
                AddRow(ref row, pageMap, item, string.Empty, indent + "   " + item.Units.ToString("0.###"), string.Empty);
            }

            if (!string.IsNullOrEmpty(item.Note))
            {
                AddRow(ref row, pageMap, item, string.Empty, indent + "   " + item.Note, string.Empty);
            }

            // Auto numbers appear only for top-level, non-prepaid items, and only when the
            // location's auto-numbering settings show them on the list.
            if (item.AutoNumber > 0 && checkPromos && locationSettings.Options.Ordering.AutoNumbering.ShowOnOrderList)
            {
                AddRow(ref row, pageMap, item, string.Empty, indent + "   " + item.AutoNumberPrefix + item.AutoNumber, string.Empty);
            }

            var loyaltyProviderName = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false)?.GetLoyaltyProviderName(_settings);
            // The masked card row is added for any named loyalty provider except Arrivia and
            // CheddarUp, compared case-insensitively.
            if (!string.IsNullOrEmpty(loyaltyProviderName)
                && loyaltyProviderName.ToUpper() != LoyaltyProvider.Arrivia.ToString().ToUpper()
                && loyaltyProviderName.ToUpper() != LoyaltyProvider.CheddarUp.ToString().ToUpper())
            {
                var settingsItem = locationSettings.Items.GetById(item.ItemId);
                if (settingsItem != null && settingsItem.IsLoyaltyItem && !string.IsNullOrEmpty(item.CardNumber))
                {
                    AddRow(ref row, pageMap, item, string.Empty, indent + "   " + Syrator.Credit.CardHelper.MaskNumber(item.CardNumber), string.Empty);
                }
            }

            CreateModifiersRenderMap(ref row, quantity, item.Modifiers, pageMap, indentLevel);
            CreateDeferredModifiersRenderMap(ref row, indentLevel + 1, item.DeferredModifiers, pageMap);

            if (SourceControl != null && SourceControl.ShowDiscountOnItem)
            {
                CreateDiscountsRenderMap(ref row, item.Discounts, pageMap);
            }

            // Marks where the item's own rows end, before any component or promotion rows.
            int ownRowsEnd = row;
            // Components are shown items whose CompositeOrderItemId is this item's id; each is
            // rendered recursively and its row range recorded under its object.
            var components = _order.Entries.Items.Where(i => IsShownItem(i) && i.CompositeOrderItemId == item.Id).ToList();
            if (components.Count > 0)
            {
                foreach (var component in components)
                {
                    int componentFirstRow = row;
                    CreateOrderItemRenderMap(ref row, pageMap, component, true, false);
                    pageMap.SubItemRowMappings[component] = Enumerable.Range(componentFirstRow, row - componentFirstRow).ToList();
                }
            }
            else if (checkPromos && item.Promotions?.Count > 0)
            {
                foreach (OrderItemPromotion itemPromotion in item.Promotions)
                {
                    var promotion = PosWindowsClient.ClientInterface.Promotions.GetById(itemPromotion.PromotionId);
                    // Only Bogo promotions add rows, and the loop stops after the first one.
                    if (promotion == null || promotion.Type != PromotionType.Bogo)
                    {
                        continue;
                    }

                    // The promotion row is keyed by the order-level promotion when found, else by
                    // the item's own promotion entry.
                    var orderPromotion = (ObjectBaseInt32)_order.Promotions.Find(p => p.Id == itemPromotion.OrderPromotionId) ?? itemPromotion;
                    pageMap.SubItemRowMappings[orderPromotion] = new List<int> { row };
                    AddRow(ref row, pageMap, itemPromotion, string.Empty, "   " + promotion.Name, "-" + Math.Abs(itemPromotion.Amount).ToString("C"));

                    // The promotion's other items render as promotion items; not being top-level,
                    // they neither clear the map nor check promotions again.
                    foreach (var promotionItem in GetPromotionItems(itemPromotion.OrderPromotionId).Where(i => i.Id != item.Id))
                    {
                        int promotionItemFirstRow = row;
                        CreateOrderItemRenderMap(ref row, pageMap, promotionItem, false, true);
                        pageMap.SubItemRowMappings[promotionItem] = Enumerable.Range(promotionItemFirstRow, row - promotionItemFirstRow).ToList();
                    }

                    break;
                }
            }

            int prepaidFirstRow = row;
            if (isPrepaid)
            {
                AppendPrepaidItemDataToRenderMap(item, pageMap, ref row);
            }

            if (isTopLevel && pageMap.SubItemRowMappings.Count > 0)
            {
                // The item's own rows are recorded only when some part was recorded; e.g. own rows
                // 0-2, components 3-5 and prepaid rows 6-7 give 0, 1, 2, 6, 7.
                pageMap.SubItemRowMappings[item] = Enumerable.Range(firstRow, ownRowsEnd - firstRow).Concat(Enumerable.Range(prepaidFirstRow, row - prepaidFirstRow)).ToList();
            }
        }

        /// <summary>
        /// The items of the list that carry the order promotion, as the page layout counts them.
        /// </summary>
        private IEnumerable<OrderItem> GetPromotionItems(int orderPromotionId)
        {
            // Uses the same collection as the list, so with consolidation only the first of alike
            // items is returned.
            return CreateOrderListEntryCollection().Where(e => !e.Deleted).OfType<OrderItem>()
                .Where(i => IsShownItem(i) && i.CompositeOrderItemId == 0 && i.Promotions != null && i.Promotions.Any(p => p.OrderPromotionId == orderPromotionId));
        }

        /// <summary>
        /// A promotion of the order: its name and amount, then the name it was given, when it has
        /// one (as CalculateOrderPromotionHeight counts).
        /// </summary>
        private void CreateOrderPromotionRenderMap(PageMapping pageMap)
        {
            int row = 0;
            var orderPromotion = pageMap.Item as OrderPromotion;
            var promotion = PosWindowsClient.ClientInterface.Promotions.GetById(orderPromotion.PromotionId);
            // A refund shows the absolute amount; any other order shows a minus sign before it.
            string amount = CurrentOrder.Refund ? Math.Abs(orderPromotion.Amount).ToString("C") : "-" + Math.Abs(orderPromotion.Amount).ToString("C");

            // Row 0 prefers the configured promotion's name, falling back to the order promotion's
            // own name.
            pageMap.RenderMap[row] = new RenderItem(orderPromotion) { promotion?.Name ?? orderPromotion.Name, amount };
            row = row + 1;

            if (!string.IsNullOrEmpty(orderPromotion.Name))
            {
                pageMap.RenderMap[row] = new RenderItem(orderPromotion) { "   Name: " + orderPromotion.Name, string.Empty };
            }
        }

        /// <summary>
        /// A surcharge of the order on one row: its name and amount.
        /// </summary>
        private void CreateOrderSurchargeRenderMap(PageMapping pageMap)
        {
            var orderSurcharge = pageMap.Item as OrderSurcharge;
            // The surcharge's own name wins; otherwise the configured surcharge's name is used,
            // which may be null.
            string name = !string.IsNullOrEmpty(orderSurcharge.Name) ? orderSurcharge.Name : _settings.Surcharges.GetById(orderSurcharge.SurchargeId)?.Name;
            pageMap.RenderMap[0] = new RenderItem(orderSurcharge) { name, orderSurcharge.Amount.ToString("C") };
        }

        private static void AddRow(ref int row, PageMapping pageMap, ObjectBaseInt32 item, string quantity, string text, string price)
        {
            // The entry holds the three strings in the order passed: quantity, text, price.
            pageMap.RenderMap[row] = new RenderItem(item) { quantity, text, price };
            row = row + 1;
        }
    }
}
