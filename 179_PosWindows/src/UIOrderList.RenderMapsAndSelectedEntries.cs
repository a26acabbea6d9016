/*
 * Builds the display rows for payment, seat and seat-subtotal lines, sends each page mapping to
 * the row builder for its item's type, and manages what is selected in the order list. Selection
 * reads and writes go through _selections, which holds one bucket for each OrderListItemType. Row
 * lookups read _pages at _currentPage, so they only find items on the page now shown. When
 * SourceControl.ConsolidateLikeItems is on, each selected order item is expanded to every order
 * item the comparer treats as equal, ignoring selection state. Deferred-modifier checks scan the
 * order's active items.
 */
using Syrator.FeatureFlags.Abstractions;
using EnumsNET;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.DataStructures;
using Pos.Historical;
using Pos.Interfaces;
using Pos.PrepaidItems;
using Pos.PrepaidItems.Renderers;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Exceptions;
using Pos.Windows.Helper;
using Pos.Windows.Models;
using Pos.Windows.Service;
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Pos.Windows
{
    public partial class UIOrderList
    {
        /// <summary>
        /// Writes one row with the tender label and amount at the caller's row index, then a second
        /// indented "Tip" row when there is a tip, and advances row through ref so the caller can
        /// continue below. For example, a 20.00 payment with a 3.00 tip starting at row 2 fills
        /// rows 2 and 3 and leaves row at 4. Both rows wrap the same payment object.
        /// </summary>
        private void CreatePaymentRenderMap(PageMapping pageMap, ref int row)
        {
            // Callers must pass a mapping whose Item implements IPayment, because payment is
            // dereferenced right after this cast.
            var payment = pageMap.Item as IPayment;

            Tender tender = PosWindowsClient.ClientInterface.Tenders.GetById(payment.TenderId);
            string reference;
            // Cash and Check tenders get fixed labels whatever their configured name is; every
            // other tender type shows its own Name.
            if (tender.Type == TenderType.Cash)
            {
                reference = "Cash";
            }
            else if (tender.Type == TenderType.Check)
            {
                reference = "Check";
            }
            else
            {
                reference = tender.Name;
            }

            // A payment that came from an earlier deposit keeps its tender label with a suffix,
            // for example "Cash (Prior Deposit)".
            if (payment.WasDeposit)
            {
                reference += " (Prior Deposit)";
            }

            pageMap.RenderMap[row] = new RenderItem((ObjectBaseInt32)payment);
            pageMap.RenderMap[row].Add(reference);
            // The "C" format string renders the amount as currency in the current culture.
            pageMap.RenderMap[row].Add(payment.Amount.ToString("C"));
            row++;

            // A zero or negative tip adds no row, so row advances by one only.
            if (payment.TipAmount > 0)
            {
                pageMap.RenderMap[row] = new RenderItem((ObjectBaseInt32)payment);
                pageMap.RenderMap[row].Add("   Tip");
                pageMap.RenderMap[row].Add(payment.TipAmount.ToString("C"));
                row++;
            }
        }

        /// <summary>
        /// Dispatches on the item's runtime type in a fixed order and stops at the first match, so
        /// a type that derives from an earlier-listed type is handled by the earlier builder. An
        /// item of none of these types leaves the render map untouched. GiftCertificatePayment goes
        /// to CreateOrderGiftCertificateRenderMap.
        /// </summary>
        private void CreateRenderMap(PageMapping pageMap)
        {
            if (pageMap.Item is OrderItem)
            {
                CreateOrderItemRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is OrderGiftCard)
            {
                CreateOrderGiftCardRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is OrderDiscount)
            {
                CreateOrderDiscountRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is OrderDonation)
            {
                CreateOrderDonationRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is OrderPromotion)
            {
                CreateOrderPromotionRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is OrderSurcharge)
            {
                CreateOrderSurchargeRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is CreditCardPayment)
            {
                CreateCreditCardPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is DebitPayment)
            {
                CreateDebitPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is ExternalPayment)
            {
                CreateExternalPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is GiftCardPayment)
            {
                CreateGiftCardPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is GiftCertificatePayment)
            {
                CreateOrderGiftCertificateRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is HouseAccountPayment)
            {
                CreateHouseAccountPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is CheckPayment)
            {
                CreateCheckPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is CashPayment)
            {
                CreateCashPaymentRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is OrderDeposit)
            {
                CreateOrderDepositRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is SeatEntry)
            {
                CreateSeatEntryRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is SeatSubtotalEntry)
            {
                CreateSeatSubtotalEntryRenderMap(pageMap);
                return;
            }

            if (pageMap.Item is EbtCardPayment)
            {
                CreateEbtCardPaymentRenderMap(pageMap);
            }
        }

        /// <summary>
        /// Produces a single header row for a seat. Seat 0 gets the destination's party label, and
        /// any other seat number is formatted into the destination's seat resource string. The
        /// order's DestinationId picks the destination, so the wording can differ between
        /// destinations.
        /// </summary>
        private void CreateSeatEntryRenderMap(PageMapping pageMap)
        {
            var orderSeat = pageMap.Item as SeatEntry;
            var orderDestination = _settings.Destinations.GetById(_order.DestinationId);

            pageMap.RenderMap[0] = new RenderItem(orderSeat);

            if (orderSeat.Seat == 0)
            {
                pageMap.RenderMap[0].Add(ResourceHelper.GetPartyResource(orderDestination));
            }
            else
            {
                pageMap.RenderMap[0].Add(string.Format(ResourceHelper.GetSeatResource(orderDestination), orderSeat.Seat));
            }
        }

        /// <summary>
        /// Produces one row with three cells. The first cell is left empty so that the "Subtotal"
        /// label and the currency amount fall in the second and third cells.
        /// </summary>
        private void CreateSeatSubtotalEntryRenderMap(PageMapping pageMap)
        {
            var seatSubtotalEntry = pageMap.Item as SeatSubtotalEntry;

            pageMap.RenderMap[0] = new RenderItem(seatSubtotalEntry);

            pageMap.RenderMap[0].Add(string.Empty);

            pageMap.RenderMap[0].Add("Subtotal");

            pageMap.RenderMap[0].Add(seatSubtotalEntry.Subtotal.ToString("C"));
        }

        /// <summary>
        /// Refreshes the status indicator whenever the connectivity controller reports new status
        /// text.
        /// </summary>
        private void ConnectivityController_ConnectionStatusTextChanged(object sender, EventArgs e)
        {
            UpdateStatusIndicator();
        }

        /// <summary>
        /// Clears the Selected flag on every OrderItem in the order, then empties the _selections
        /// buckets, then clears the selected-item state. With no order or no entries the flag loop
        /// is skipped, but both stores are still cleared.
        /// </summary>
        public void DeselectAll()
        {
            if (_order != null && _order.Entries != null)
            {
                foreach (var item in _order.Entries.Where(e => e is OrderItem).Cast<OrderItem>())
                {
                    item.Selected = false;
                }
            }

            _selections.ClearAll();

            ClearAllSelectedItems();
        }

        /// <summary>
        /// Does nothing for null or for an item that is not in the OrderItem selection bucket.
        /// Otherwise it updates the selection state of the item's rows on the current page, and
        /// skips that update when the item is not on that page. OrderController is notified
        /// whenever the method gets past the guard.
        /// </summary>
        public void DeselectOrderItem([CanBeNull] OrderItem itemToDeselect)
        {
            if (itemToDeselect == null || !IsItemSelected(itemToDeselect))
            {
                return;
            }

            List<PageMapRow> pageMapRows = GetPageMappedRows(itemToDeselect);
            if (pageMapRows != null)
            {
                UpdateSelectionState(pageMapRows, itemToDeselect, true, false, null, false, true);
            }

            OrderController.SelectionChanged();
        }

        /// <summary>
        /// The rows are looked up through parentItem because a modifier is displayed inside its
        /// parent's page mapping. This method does not check whether the modifier is currently
        /// selected.
        /// </summary>
        public void DeselectOrderItemModifier([CanBeNull] OrderItemModifier itemToDeselect, [NotNull] OrderItem parentItem)
        {
            if (itemToDeselect == null)
            {
                return;
            }

            List<PageMapRow> pageMapRows = GetPageMappedRows(parentItem);
            UpdateSelectionState(pageMapRows, itemToDeselect, true, false, null, false, true);

            OrderController.SelectionChanged();
        }

        /// <summary>
        /// Finds the first page that has a mapping with the item's Id. It switches to that page and
        /// redraws only when it is not already the current page. If no page holds the item, nothing
        /// changes.
        /// </summary>
        public void EnsureOrderItemIsVisible(OrderItem orderItem)
        {
            foreach (KeyValuePair<int, List<PageMapping>> pageMap in _pages)
            {
                if (pageMap.Value.Any(i => i.Item.Id == orderItem.Id))
                {
                    if (_currentPage != pageMap.Key)
                    {
                        _currentPage = pageMap.Key;
                        ShowCurrentPage(false, true);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// This creates Null Page Mappings when a user is unable to select the Modifier due to limits.
        /// </summary>
        private List<PageMapRow> GetComboComponentPageMappedRows(OrderItem orderItem, List<PageMapping> pageMappings)
        {
            // Returns an empty list when there is no item, when the item is not a combo component
            // (CompositeOrderItemId of zero or less), or when the parent item or its mapping is
            // missing. It returns null when a mapped row index falls outside the parent's rows.
            var pageMapRows = new List<PageMapRow>();

            if (orderItem == null || orderItem.CompositeOrderItemId <= 0)
            {
                return pageMapRows;
            }

            OrderItem parentOrderItem = CurrentOrder.GetOrderItemById(orderItem.CompositeOrderItemId);
            if (parentOrderItem != null)
            {
                // get selected combo item
                PageMapping selectedCombo = pageMappings.FirstOrDefault(i => i.Item.Id == parentOrderItem.Id);
                if (selectedCombo != null)
                {
                    // SubItemRowMappings maps each sub item to indices into this list of the
                    // parent's page rows.
                    List<PageMapRow> parentItemPageMapRows = ConvertRelativeRowsToPageMappedRows(selectedCombo);
                    // Builds the parent's render map on demand when its sub-item row mappings have
                    // not been filled yet.
                    if (selectedCombo.SubItemRowMappings.IsNullOrEmpty())
                    {
                        CreateOrderItemRenderMap(selectedCombo);
                    }

                    // FirstOrDefault on a KeyValuePair sequence returns a default pair whose Key
                    // is null when nothing matches, which is why Key is checked next.
                    var comboItems = selectedCombo.SubItemRowMappings.FirstOrDefault(i => i.Key.Id == orderItem.Id);
                    if (comboItems.Key != null && selectedCombo.SubItemRowMappings.Any(i => i.Key.Id == orderItem.Id))
                    {
                        // Each relative index is turned into the parent's page row, and an index
                        // past the end becomes a null placeholder. For example, with 3 parent
                        // rows, indices {1, 4} give [row 1, null].
                        pageMapRows.AddRange(comboItems.Value.Select(index =>
                        {
                            if (parentItemPageMapRows.Count() <= index)
                            {
                                return null;
                            }
                            return parentItemPageMapRows[index];
                        }));

                        // When modifier selection is allowed, only the first resolved row is kept,
                        // so one row stands for the component.
                        if (SourceControl.AllowModifierSelection)
                        {
                            pageMapRows = new List<PageMapRow>()
                            {
                                // single select because there is no distinction when only item is selected prior to options from a user
                                pageMapRows.FirstOrDefault(),
                            };
                        }

                        // this indicates that the modifier was not able to be located in pagemap and was ignored.
                        // the single selection is no longer valid; must be redone from scratch
                        if (pageMapRows.Contains(null))
                        {
                            // Null tells the caller that the component's rows could not be
                            // resolved. This is different from the empty list returned when there
                            // is nothing to look up.
                            return null;
                        }
                    }
                }
            }
            return pageMapRows;
        }

        /// <summary>
        /// Checks the item's types in order and falls back to OrderListItemType.OrderItem for
        /// anything unmatched, null included. OrderPromotion and OrderItemPromotion both map to
        /// Promotion, and any IPayment maps to Payment.
        /// </summary>
        private OrderListItemType GetItemTypeFromItem(ObjectBaseInt32 item)
        {
            OrderListItemType itemType = OrderListItemType.OrderItem;

            if (item is OrderItem)
            {
                itemType = OrderListItemType.OrderItem;
            }
            else if (item is OrderGiftCard)
            {
                itemType = OrderListItemType.OrderGiftCard;
            }
            else if (item is OrderDiscount)
            {
                itemType = OrderListItemType.Discount;
            }
            else if (item is OrderDonation)
            {
                itemType = OrderListItemType.Donation;
            }
            else if (item is OrderPromotion || item is OrderItemPromotion)
            {
                itemType = OrderListItemType.Promotion;
            }
            else if (item is OrderSurcharge)
            {
                itemType = OrderListItemType.Surcharge;
            }
            else if (item is IPayment)
            {
                itemType = OrderListItemType.Payment;
            }
            else if (item is OrderDeposit)
            {
                itemType = OrderListItemType.Deposit;
            }
            else if (item is OrderItemModifier)
            {
                itemType = OrderListItemType.Modifier;
            }

            return itemType;
        }

        /// <summary>
        /// This is only a partial inverse of GetItemTypeFromItem. Promotion gives OrderPromotion
        /// alone, Payment gives the IPayment interface, and any value not listed gives null.
        /// </summary>
        private Type GetTypeFromItemType(OrderListItemType itemType)
        {
            switch (itemType)
            {
                case OrderListItemType.OrderItem:
                    return typeof(OrderItem);
                case OrderListItemType.Deposit:
                    return typeof(OrderDeposit);
                case OrderListItemType.OrderGiftCard:
                    return typeof(OrderGiftCard);
                case OrderListItemType.Discount:
                    return typeof(OrderDiscount);
                case OrderListItemType.Donation:
                    return typeof(OrderDonation);
                case OrderListItemType.Modifier:
                    return typeof(OrderItemModifier);
                case OrderListItemType.Payment:
                    return typeof(IPayment);
                case OrderListItemType.Promotion:
                    return typeof(OrderPromotion);
                case OrderListItemType.Surcharge:
                    return typeof(OrderSurcharge);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when there is no order, when no customer is assigned, when the client is
        /// offline, or when the lookup throws ClientException. Any other exception propagates to
        /// the caller.
        /// </summary>
        [CanBeNull]
        private Customer GetOrderCustomer()
        {
            if (_order == null || !_order.CustomerAssigned)
            {
                return null;
            }

            // The lookup is skipped only when the data-center connection is down and the heartbeat
            // is also unhealthy. If either one is up, the lookup is attempted.
            if (!PosWindowsClient.Instance.PrimaryConnection.IsConnectedToDataCenter && !HeartbeatService.IsHealthy)
            {
                return null;
            }

            try
            {
                return CustomerService.GetById(_order.CustomerId, true, true);
            }
            catch (ClientException)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks only at the current page and returns null when that page has no mappings or the
        /// item's mapping is not valid. A combo component is resolved through its parent's mapping
        /// with special row handling. Any other item gets its own relative rows converted to page
        /// rows.
        /// </summary>
        [CanBeNull]
        public List<PageMapRow> GetPageMappedRows(OrderItem orderItem)
        {
            if (!_pages.TryGetValue(_currentPage, out List<PageMapping> pageMappings))
            {
                return null;
            }

            PageMapping selectedPageMapping = GetPageMapping(pageMappings, orderItem);
            if (IsPageMapValid(selectedPageMapping))
            {
                if (orderItem.IsComboComponent())
                {
                    return GetSelectedSpecialRowMappings(selectedPageMapping, orderItem);
                }
                else
                {
                    return ConvertRelativeRowsToPageMappedRows(selectedPageMapping);
                }
            }

            return null;
        }

        /// <summary>
        /// A combo component is found by its CompositeOrderItemId because it is drawn inside the
        /// parent's mapping. Any other item is found by its own Id. The result is null when no
        /// mapping matches.
        /// </summary>
        private PageMapping GetPageMapping(List<PageMapping> pageMappings, OrderItem orderItem)
        {
            if (orderItem.IsComboComponent())
            {
                return pageMappings.FirstOrDefault(i => i.Item.Id == orderItem.CompositeOrderItemId);
            }

            return pageMappings.FirstOrDefault(i => i.Item.Id == orderItem.Id);
        }

        /// <summary>
        /// The configured prepaid processor picks the renderer. When there is no renderer the
        /// method returns an empty array instead of null, so callers can always iterate the result.
        /// </summary>
        private string[] GetPrepaidItemDetailText(OrderItem orderItem)
        {
            IOrderListOrderItemRenderer renderer = PrepaidItemRendererFactory.GetOrderListOrderItemRenderer(_settings.Options.PrepaidItem.Processor);
            if (renderer == null)
            {
                return Array.Empty<string>();
            }
            return renderer.GetItemDetails(orderItem);
        }

        /// <summary>
        /// Copies the Deposit selection bucket into a new OrderDeposits collection. The getters
        /// below do the same for their own buckets.
        /// </summary>
        public OrderDeposits GetSelectedDeposits()
        {
            var orderDeposits = new OrderDeposits();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.Deposit])
            {
                orderDeposits.Add(item as OrderDeposit);
            }

            return orderDeposits;
        }

        public OrderDiscounts GetSelectedDiscounts()
        {
            var orderDiscounts = new OrderDiscounts();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.Discount])
            {
                orderDiscounts.Add(item as OrderDiscount);
            }

            return orderDiscounts;
        }

        public OrderDonations GetSelectedDonations()
        {
            var orderDonations = new OrderDonations();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.Donation])
            {
                orderDonations.Add(item as OrderDonation);
            }

            return orderDonations;
        }

        /// <summary>
        /// Combines the OrderItem and OrderGiftCard buckets. When consolidation is on, the method
        /// expands them so that each consolidated line yields every order item it stands for.
        /// </summary>
        public OrderEntries GetSelectedEntries()
        {
            var orderEntries = new OrderEntries();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.OrderItem].Concat(_selections[OrderListItemType.OrderGiftCard]))
            {
                orderEntries.Add(item as OrderEntry);
            }

            if (SourceControl.ConsolidateLikeItems)
            {
                //  We know we are only returning the consolidated order items because
                //  we are only splitting OrderItems when ConsolidateLikeItems is true.
                orderEntries = GetSplitOrderEntries(orderEntries);
            }

            return orderEntries;
        }

        /// <summary>
        /// Each OrderItem in entries is replaced by every order item that has the same Id or that
        /// the comparer treats as equal. Other entries pass through unchanged. For example, if the
        /// order holds X, Y and Z, and Y equals X, then the entries [X] become [X, Y].
        /// </summary>
        public OrderEntries GetSplitOrderEntries(OrderEntries entries)
        {
            OrderEntries splitEntries = new OrderEntries();

            // IgnoreSelectionState is added so that the selected representative also matches equal
            // items that are not flagged as selected.
            OrderItemComparisonOptions options = OrderItemComparisonOptions | OrderItemComparisonOptions.IgnoreSelectionState;

            foreach (OrderEntry entry in entries)
            {
                if (entry is OrderItem orderItem)
                {
                    foreach (OrderItem item in _order.Entries.Where(e => e is OrderItem).Cast<OrderItem>())
                    {
                        if (item.Id == orderItem.Id || _orderItemComparer.AreOrderItemsEqual(orderItem, item, CurrentOrder, options))
                        {
                            splitEntries.Add(item);
                        }
                    }
                }
                else
                {
                    splitEntries.Add(entry);
                }
            }

            return splitEntries;
        }

        public OrderGiftCards GetSelectedGiftCardItems()
        {
            var orderGiftCards = new OrderGiftCards();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.OrderGiftCard])
            {
                orderGiftCards.Add(item as OrderGiftCard);
            }

            return orderGiftCards;
        }

        public OrderItems GetSelectedItems()
        {
            return GetSelectedItemsInfo().SelectedItems;
        }

        /// <summary>
        /// Gathers the OrderItems from the selection bucket and skips anything else in it. With
        /// consolidation on, it expands each one to its equal items and sets AreSelectedItemsSplit
        /// when the expansion changed the count. For example, one selected line standing for two
        /// equal items gives a count of 2 against 1, so the flag is true.
        /// </summary>
        public SelectedItemsInfo GetSelectedItemsInfo()
        {
            ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            var SelectedItemsInfo = new SelectedItemsInfo();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.OrderItem])
            {
                if (item is OrderItem orderItem)
                {
                    SelectedItemsInfo.SelectedItems.Add(orderItem);
                }
            }

            if (SourceControl.ConsolidateLikeItems)
            {
                var splitOrderItems = new OrderItems();

                foreach (OrderItem item in SelectedItemsInfo.SelectedItems)
                {
                    List<OrderItem> orderItems;

                    // The entries are copied to a list while holding the client's LockObject, and
                    // the comparisons then run on that copy outside the lock.
                    lock (clientInterface.LockObject)
                    {
                        orderItems = _order.Entries.OfType<OrderItem>().ToList();
                    }

                    OrderItemComparisonOptions options = OrderItemComparisonOptions | OrderItemComparisonOptions.IgnoreSelectionState;

                    foreach (OrderItem orderItem in orderItems)
                    {
                        if (orderItem.Id == item.Id || _orderItemComparer.AreOrderItemsEqual(item, orderItem, CurrentOrder, options))
                        {
                            splitOrderItems.Add(orderItem);
                        }
                    }
                }

                int splitOrderItemsCount = splitOrderItems.Count;

                int selectedOrderItemsCount = SelectedItemsInfo.SelectedItems.Count;

                // Equal counts mean that no selected line stood for more than one order item.
                SelectedItemsInfo.AreSelectedItemsSplit = (splitOrderItemsCount != selectedOrderItemsCount);

                // The selection is replaced by a clone of the expanded list, not by the list
                // itself.
                SelectedItemsInfo.SelectedItems = splitOrderItems.Clone();
            }
            return SelectedItemsInfo;
        }

        public OrderItemModifiers GetSelectedModifiers()
        {
            var modifiers = new OrderItemModifiers();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.Modifier])
            {
                modifiers.Add(item as OrderItemModifier);
            }

            return modifiers;
        }

        /// <summary>
        /// Returns true as soon as a selected item has deferred modifiers, or when it is configured
        /// as a ComboMeal and some active order item built from that combo's component items has
        /// deferred modifiers. An empty selection gives false.
        /// </summary>
        public bool HasDeferredModifiers(OrderItems selectedItems)
        {
            foreach (OrderItem parentItem in selectedItems)
            {
                // Only items whose settings type is Combo take this branch. A combo returns true
                // right away only when its sub items have deferred modifiers.
                Item itemId = _settings.Items.FirstOrDefault(i => i.Value.Id == parentItem.ItemId && i.Value.ItemType == ItemType.ComboMeal).Value;

                if (itemId != null && HasDeferredModifiersOnCombo(itemId))
                {
                    //  We need to check to make sure the sub items don't have any modifiers on them.
                    return true;
                }

                if (parentItem.DeferredModifiers.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the candidate item ids from every component through ItemComboHelper. It then
        /// reports whether any active order item with one of those ItemIds has deferred modifiers.
        /// The check covers the whole order, not only the children of a single combo line.
        /// </summary>
        public bool HasDeferredModifiersOnCombo(Item combo)
        {
            CompositeComponents components = combo.Components;
            List<int> subItemIds = new List<int>();
            foreach (CompositeComponent component in components)
            {
                subItemIds.AddRange(ItemComboHelper.GetItemIds(component, _settings));
            }

            foreach (IOrderItem item in _order.GetActiveOrderItems())
            {
                // The direct cast requires every active order item to be an OrderItem, and any
                // other type would throw InvalidCastException.
                OrderItem orderItem = (OrderItem)item;
                if (subItemIds.Contains(orderItem.ItemId) && orderItem.DeferredModifiers.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any active order item has at least one deferred modifier. An order with no
        /// active items gives false.
        /// </summary>
        public bool HasDeferredModifiersOnOrder()
        {
            foreach (IOrderItem item in _order.GetActiveOrderItems())
            {
                OrderItem orderItem = (OrderItem)item;
                if (orderItem.DeferredModifiers.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses a direct cast, so the Payment bucket is expected to hold only IPayment objects.
        /// </summary>
        public IPayment[] GetSelectedPayments()
        {
            var payments = new List<IPayment>();
            foreach (var item in _selections[OrderListItemType.Payment])
            {
                payments.Add((IPayment)item);
            }

            return payments.ToArray();
        }

        /// <summary>
        /// Accepts both promotion kinds that GetItemTypeFromItem files under Promotion and silently
        /// skips any other object in that bucket.
        /// </summary>
        public ISelectedPromotionItem[] GetSelectedPromotions()
        {
            var promotions = new List<ISelectedPromotionItem>();

            foreach (var item in _selections[OrderListItemType.Promotion])
            {
                if (item is OrderPromotion orderPromotion)
                {
                    promotions.Add(orderPromotion);
                    continue;
                }

                if (item is OrderItemPromotion itemPromo)
                {
                    promotions.Add(itemPromo);
                }
            }

            return promotions.ToArray();
        }

        public OrderSurcharges GetSelectedSurcharges()
        {
            var orderSurcharges = new OrderSurcharges();
            foreach (ObjectBaseInt32? item in _selections[OrderListItemType.Surcharge])
            {
                orderSurcharges.Add(item as OrderSurcharge);
            }

            return orderSurcharges;
        }

        /// <summary>
        /// Reports membership in the OrderItem selection bucket only. Modifiers and gift cards are
        /// tracked in their own buckets.
        /// </summary>
        public bool IsItemSelected(OrderItem orderItem)
        {
            if (_selections[OrderListItemType.OrderItem].Contains(orderItem))
            {
                return true;
            }

            return false;
        }
    }

}
