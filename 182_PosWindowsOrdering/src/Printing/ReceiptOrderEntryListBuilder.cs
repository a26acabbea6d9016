/*
 * Turns an order's entries into receipt lines on a print job. The constructor captures the order,
 * the job and the client settings. AddItemListToPrintJob first builds a list of quantity-bearing
 * entries, merging like items when configured and keeping combo components right after their
 * parent. It then tallies how many units each order promotion covers and walks the list, printing
 * gift cards or items. For items, any promotion block is printed first. Its member ids are
 * recorded in shared fields so that later entries already shown inside a promotion are skipped.
 * Each remaining item line is followed by weight, comp card, note, modifier and void lines, in
 * that order.
 */
using Syrator.Credit;
using Pos.CompCard.Core;
using Pos.DataStructures;
using Pos.PrepaidItems;
using Pos.PrepaidItems.Renderers;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UserMessages = Pos.Windows.Resources.UserMessages;

namespace Pos.Windows.Ordering.Printing
{
    /// <summary>
    /// This class allows formatting an order's items into a ordered list of print items to the receipt.
    /// NOTE: This implementation needs to add all print information in a chronological order.  It increments a void item so that it always
    /// prints a void beneath its original item.
    /// </summary>
    internal class ReceiptOrderEntryListBuilder
    {
        /// <summary>
        /// Captured once at construction, but several methods read PosWindowsClient.ClientInterface
        /// again rather than using this field.
        /// </summary>
        private Pos.Windows.ClientInterface _client;
        /// <summary>
        /// Target of every printed line; the overload of AddItemListToPrintJob that takes a job
        /// replaces it before printing.
        /// </summary>
        private PrintJob _job;
        /// <summary>
        /// Order entry ids already printed inside a promotion block; ProcessOrderItem returns early
        /// for these so they do not print a second time as plain items.
        /// </summary>
        private IdList _itemsUsedInPromotions = new IdList();
        /// <summary>
        /// Order promotion ids already printed, so a promotion referenced by several items prints
        /// once, with the first item that references it.
        /// </summary>
        private List<int> _promotionsProcessed = new List<int>();
        private Order _order;
        private readonly Pos.State.Ordering.OrderItemComparer _orderItemComparer;
        /// <summary>
        /// Base comparison flags chosen in the constructor; GetOrderEntryWithQuantity adds more
        /// flags to them before each consolidation check.
        /// </summary>
        private OrderItemComparisonOptions _orderItemComparisonOptions;
        private ILocationSettings _settings;
        /// <summary>
        /// Maps an order promotion id to the summed quantity of all entries carrying it. For
        /// example, three consolidated entries of quantity 2 that share one combo give 6.
        /// </summary>
        private Dictionary<int, int> _itemPromotionIdCount = new Dictionary<int, int>();

        public ReceiptOrderEntryListBuilder(Order order, PrintJob job)
        {
            _order = order;
            _job = job;
            _client = Pos.Windows.PosWindowsClient.ClientInterface;
            _settings = _client.Settings;
            _orderItemComparer = new OrderItemComparer(_settings, 50.0160m);

            // With auto numbers on receipts, the comparison uses no extra flag. Otherwise
            // ComboComponentsIgnoreAutoNumber is passed to every consolidation comparison, which
            // affects which items merge into one line.
            if (_settings.Options.Ordering.AutoNumbering.ShowOnReceipts)
            {
                _orderItemComparisonOptions = OrderItemComparisonOptions.None;
            }
            else
            {
                _orderItemComparisonOptions = OrderItemComparisonOptions.ComboComponentsIgnoreAutoNumber;
            }
        }

        /// <summary>
        /// This method adds all the order's items to the receipt.
        /// NOTE: This implementation needs to add all print information in a chronological order.  It increments a void item so that it always
        /// prints a void beneath its original item.
        /// </summary>
        public void AddItemListToPrintJob()
        {
            // The full entry list and the promotion counts must exist before printing starts,
            // because combo portions are computed from the count across all entries, including
            // entries that come later than the one that triggers the promotion.
            var entries = GetOrderEntriesToPrint();
            CountOrderPromotionId(entries);
            foreach (var orderEntry in entries)
            {
                if (orderEntry.Entry.Type == OrderEntryType.Item)
                {
                    ProcessOrderItem(orderEntry, entries);
                }
                else if (orderEntry.Entry.Type == OrderEntryType.GiftCardItem)
                {
                    ProcessOrderGiftCard(orderEntry);
                }
            }
        }

        public void CountOrderPromotionId(List<OrderEntryWithQuantity> entries)
        {
            // Only OrderItem entries are counted, and items with null or empty Promotions add
            // nothing. A consolidated entry adds its whole Quantity to each promotion it carries,
            // not just 1.
            foreach (var item in entries)
            {
                if (item.Entry is OrderItem orderItem)
                {
                    if (orderItem.Promotions != null && orderItem.Promotions.Any())
                    {
                        foreach (OrderItemPromotion promotion in orderItem.Promotions)
                        {
                            int key = promotion.OrderPromotionId;
                            if (_itemPromotionIdCount.ContainsKey(key))
                            {
                                _itemPromotionIdCount[key] += item.Quantity;
                            }
                            else
                            {
                                _itemPromotionIdCount.Add(key, item.Quantity);
                            }
                        }
                    }
                }
            }
        }

        public void AddItemListToPrintJob(PrintJob job)
        {
            // Swaps in the new job and delegates. The promotion fields are not cleared, so on a
            // reused instance promotions printed by an earlier call stay marked as processed.
            _job = job;
            AddItemListToPrintJob();
        }

        private void AddOrderItemModifierToReceipt(OrderItemModifier orderItemModifier, int quantity, int level, bool voided,
            bool excludePrice = false)
        {
            var client = PosWindowsClient.ClientInterface;

            // The line price is quantity times the unit price, rounded to 2 places with the
            // default to-even midpoint rule. For example, 3 × 0.335 = 1.005 rounds to 1.00.
            // Refunded modifiers use the negated price.
            decimal price = Math.Round(quantity * orderItemModifier.Price, 2);
            if (orderItemModifier.IsRefunded)
                price = Math.Round(quantity * (-1M * orderItemModifier.Price), 2);

            // Only add modifiers if the system is set to display them
            if (client.Options.Printing.Receipt.ShowModifiers)
            {
                // Only add zero priced modifiers if the system is set to display them
                if (price != 0 || client.Options.Printing.Receipt.ShowZeroPricedModifiers)
                {
                    // Each nesting level adds two spaces on top of a base of three: level 1 gives
                    // 5 spaces and level 2 gives 7.
                    int indent = 3 + level * 2;
                    StringBuilder builder = new StringBuilder();
                    builder.Append(' ', indent);

                    // Create the initial description.
                    string description = DataHelper.GetFullDescription(orderItemModifier, false);

                    // Append the Tax exempt indicator.
                    string taxFreeIndicator = GetOrderItemBaseTaxFreeIndicator(orderItemModifier);
                    if (!String.IsNullOrWhiteSpace(taxFreeIndicator))
                        description += " " + taxFreeIndicator;

                    builder.Append(description);
                    // Voided lines get " (VOID)" and a minus-prefixed price; excludePrice has no
                    // effect on them.
                    if (voided)
                    {
                        _job.AddLeftAndRightLine(builder + " (VOID)", $@"-{price:C}");
                    }
                    else
                    {
                        if (excludePrice)
                        {
                            _job.AddLeftAndRightLine(builder.ToString(), null);
                        }
                        else
                        {
                            _job.AddLeftAndRightLine(builder.ToString(), price.ToString("C"));
                        }
                    }
                }
            }

            // Children are visited even when this modifier was not printed because of the display
            // options or a zero price. They are one level deeper and use the default excludePrice
            // of false, so children of an unpriced modifier still show their own price.
            foreach (OrderItemModifier modifier in orderItemModifier.Modifiers)
            {
                AddOrderItemModifierToReceipt(modifier, quantity, level + 1, voided);
            }
        }

        private void AddOrderLineItemToReceipt(OrderEntryWithQuantity entry, string lineItem)
        {
            // When IsTotalPositive is false (a combo parent whose total is not above zero), only
            // the description is printed, with no price column.
            if (IsTotalPositive(entry.Entry as OrderItem, entry))
            {
                if (_order.Refund)
                {
                    // On a refund order the entry total is printed negated.
                    _job.AddLeftAndRightLine(lineItem, (-1 * entry.Total).ToString("C"));
                }
                else
                {
                    if (entry.Total == 0)
                    {
                        // Zero-total lines switch to the configured zero-price font size and
                        // typeface, then restore them with the false calls below. With
                        // ShowZeroPricedItems off, only the description is printed.
                        OrderingPrintHelper.SetPrintJobSize(_job, _client.Options.Printing.Receipt.ZeroPricedItemsFontSize, true);
                        OrderingPrintHelper.SetPrintJobStyle(_job, _client.Options.Printing.Receipt.ZeroPricedItemsFontTypeface, true);
                        if (_client.Options.Printing.Receipt.ShowZeroPricedItems)
                        {
                            _job.AddLeftAndRightLine(lineItem, entry.Total.ToString("C"));
                        }
                        else
                        {
                            _job.AddLine(lineItem);
                        }
                        OrderingPrintHelper.SetPrintJobSize(_job, _client.Options.Printing.Receipt.ZeroPricedItemsFontSize, false);
                        OrderingPrintHelper.SetPrintJobStyle(_job, _client.Options.Printing.Receipt.ZeroPricedItemsFontTypeface, false);
                    }
                    else if (entry.Total != 0)
                    {
                        _job.AddLeftAndRightLine(lineItem, entry.Total.ToString("C"));
                    }
                }
            }
            else
            {
                _job.AddLine(lineItem);
            }
        }

        private void AddPriceByWeightToPrintJob(OrderItem item)
        {
            // Price By Weight
            var itemData = _client.Items.GetById(item.ItemId);
            // Builds a fixed-point format from the item's unit precision. For example, precision 2
            // turns 1.5 units into "1.50".
            string units = $"F{itemData.UnitPrecision}";
            string unitName = itemData.UnitName;
            // The rate comes from the catalog item, not from the order item, and is negated on a
            // refund order.
            decimal price = itemData.Price;
            if (_order.Refund)
            {
                price = -1 * itemData.Price;
            }

            string description;
            // Items with a tare use OZ or LB as the unit name and print the weight adjusted by
            // ItemHelper for this terminal, for example "1.50 LB @ $3.99/LB". Other items print
            // the raw Units with the catalog unit name.
            if (itemData.TareId != 0)
            {
                unitName = itemData.PricePer == PricePer.Ounce ? UserMessages.OZ : UserMessages.LB;
                decimal adjustedWeight = ItemHelper.GetAdjustedWeight(_settings, itemData.PricePer, _client.CurrentTerminalId, item.Units);
                description = $"{adjustedWeight.ToString(units)} {unitName} @ {price:C}/{unitName}";
            }
            else
            {
                description = $"{item.Units.ToString(units)} @ {price:C}/{unitName}";
            }
            _job.AddLine($@"   {description}");
        }

        private void AddPromotionItemsToReceipt(OrderPromotion orderPromotion, List<OrderEntryWithQuantity> entries)
        {
            // Catalog item ids already printed in this promotion block. With ConsolidateLikeItems
            // on, only the first order item of each catalog item gets a description line.
            List<int> itemIdsFilter = new List<int>();
            foreach (int orderItemId in orderPromotion.OrderItemIds)
            {
                // Entries are looked up by id at the client's current state version, so an id may
                // resolve to either an item or a modifier.
                OrderEntry entry = this._order.Entries.GetById(orderItemId, _client.CurrentStateVersion);

                if (entry is OrderItem orderItem)
                {
                    //Eliminate duplicates
                    if (!_settings.Options.Printing.Receipt.ConsolidateLikeItems || !itemIdsFilter.Contains(orderItem.ItemId))
                    {
                        var item = entries.Find(i => i.Entry.Id == entry.Id);
                        // The quantity comes from the entry in the print list with the same id,
                        // and falls back to 1 when no such entry exists.
                        int quantity = item?.Quantity ?? 1;

                        // Promoted items print at level 2 with two extra leading spaces and no
                        // unit price, since the promotion line above already carries the price.
                        string itemDescription = "  " + FormatItemDescription(orderItem, quantity, 2, false);
                        _job.AddLine(itemDescription);

                        itemIdsFilter.Add(orderItem.ItemId);
                    }
                    // Modifiers are printed for every order item in the promotion, including one
                    // whose description line was skipped as a duplicate.
                    foreach (OrderItemModifier modifier in orderItem.Modifiers)
                    {
                        if (!orderPromotion.OrderItemIds.Contains(modifier.Id))
                        {
                            //Modifiers outside the promotion are printed with their price
                            AddOrderItemModifierToReceipt(modifier, 1, 3, false);
                        }
                        else
                        {
                            //Modifiers included in the promotion are printed without price
                            AddOrderItemModifierToReceipt(modifier, 1, 3, false, true);
                        }
                    }
                }
                else if (entry is OrderItemModifier orderItemModifier)
                {
                    // A modifier listed on its own prints here, without price, only when its
                    // parent item is not in the promotion. Otherwise it is printed by the parent's
                    // modifier loop above.
                    OrderItem parentOrderItem = this._order.GetParentOrderItem(orderItemModifier, 50.0160m);

                    if (!orderPromotion.OrderItemIds.Contains(parentOrderItem.Id))
                    {
                        AddOrderItemModifierToReceipt(orderItemModifier, 1, 2, false, true);
                    }
                }
            }
        }

        private void AddPromotionsToReceipt(OrderPromotion orderPromotion, OrderEntryWithQuantity entry, int orderPromotionId, List<OrderEntryWithQuantity> entries)
        {
            var client = PosWindowsClient.ClientInterface;

            Promotion promotion = client.Promotions.GetById(orderPromotion.PromotionId);

            // Only order reductions of the percent-off-order or dollar-off-subtotal kind print
            // anything. For any other type nothing is printed and no ids are marked, so those
            // items print as ordinary lines.
            switch (promotion.Type)
            {
                case PromotionType.OrderReduction:
                    var orderReductionPromotion = (OrderReductionPromotion)promotion;
                    if (orderReductionPromotion.ReductionType == OrderReductionType.PercentOffOrder
                        || orderReductionPromotion.ReductionType == OrderReductionType.DollarOffSubtotal)
                    {
                        // The reduction line uses the promotion Amount as its price and the
                        // triggering entry's quantity in its description.
                        _job.AddLeftAndRightLine(FormatPromotionDescription(orderReductionPromotion, entry.Quantity),
                            orderReductionPromotion.Amount.ToString("C"));

                        AddPromotionItemsToReceipt(orderPromotion, entries);
                        _itemsUsedInPromotions.AddRange(orderPromotion.OrderItemIds);
                    }
                    break;
                case PromotionType.Combo:
                    var comboPromotion = ((ComboPromotion)client.Promotions.GetById(orderPromotion.PromotionId));
                    int componentCount = comboPromotion.Components.Count;

                    // Portions use integer division of the counted units by the number of combo
                    // components. For example, 7 units over a 3-component combo give 2 portions
                    // and the extra unit is dropped. A combo with no components would divide by
                    // zero.
                    int portions = _itemPromotionIdCount[orderPromotionId] / componentCount;

                    // The printed price is portions times the combo price, so 2 portions of a 9.99
                    // combo print 19.98.
                    decimal totalEntryPrice = portions * comboPromotion.Price;

                    _job.AddLeftAndRightLine($"{FormatPromotionDescription(comboPromotion, portions)}", totalEntryPrice.ToString("C"));
                    AddPromotionItemsToReceipt(orderPromotion, entries);
                    // Marks every id in the promotion so ProcessOrderItem skips those items,
                    // including the item currently being processed when it is listed.
                    _itemsUsedInPromotions.AddRange(orderPromotion.OrderItemIds);
                    break;
            }
        }

        internal string FormatItemDescription(OrderItem orderItem, int quantity, int level, bool showPrice = true)
        {
            // A denominator of 1 means the quantity prints as a whole number.
            return FormatItemDescription(orderItem, quantity, 1, level, showPrice);
        }

        internal string FormatItemDescription(OrderItem orderItem, int quantity, int denominator, int level, bool showPrice = true)
        {
            // Level 1 has no indent and each further level adds two spaces. Items with a non-zero
            // CompositeComponentId get five more.
            int indent = (level - 1) * 2;

            var builder = new StringBuilder(new string(' ', indent + ((orderItem.CompositeComponentId == 0) ? 0 : 5)));

            // When modifiers print on their own lines, the base price is shown; otherwise the
            // price including modifiers. The value is appended without currency formatting.
            var itemPrice = _settings.Options.Printing.Receipt.ShowModifiers ? orderItem.Price : orderItem.PriceWithModifiers;

            String sQty;

            if (denominator == 1)
                sQty = string.Format("{0}", quantity);
            else
                sQty = string.Format("{0}/{1}", quantity, denominator);

            // The check is deferred in a delegate so the settings item lookup only runs when the
            // quantity branch needs it.
            Func<bool> isZeroPriceGiftCard = () => orderItem.Price == 0 && _settings.Items[orderItem.ItemId].ItemType == ItemType.GiftCard;

            // Obtain description and add an indictor if it is tax free.
            string description = orderItem.Description;
            string taxFreeIndicator = GetOrderItemBaseTaxFreeIndicator(orderItem);
            if (!String.IsNullOrWhiteSpace(taxFreeIndicator))
                description += " " + taxFreeIndicator;

            // With quantities shown, the line looks like "  2 Burger (@5.00)". The unit price is
            // added only when quantity exceeds 1 and showPrice is set.
            if (_settings.Options.Printing.Receipt.ShowQuantities)
            {
                builder.Append(@"  " + sQty + @" " + description);
                if (quantity > 1 && !isZeroPriceGiftCard() && showPrice)
                {
                    builder.Append($@" (@{itemPrice})");
                }
            }
            else
            {
                builder.Append(description ?? "");
                // Without quantities, the line looks like "Burger (2 @ 5.00)", and showPrice is
                // not consulted. Top-level items need not to be a zero-price gift card, and combo
                // components need a non-zero price.
                if (quantity > 1)
                {
                    if ((orderItem.CompositeOrderItemId == 0 && !isZeroPriceGiftCard()) ||
                        (orderItem.CompositeOrderItemId != 0 && orderItem.Price != 0)
                        )
                    {
                        builder.Append($@" ({sQty} @ {itemPrice})");
                    }
                }
            }
            return builder.ToString();
        }

        internal string FormatPromotionDescription(ComboPromotion comboPromotion, int quantity)
        {
            var client = PosWindowsClient.ClientInterface;
            String description = "";
            // Quantities are right-aligned in three characters, so 2 portions print as "  2 Lunch
            // Combo (@9.99)". Without quantities the same case prints "Lunch Combo (2 @ 9.99)". A
            // single portion prints without a price.
            if (client.Options.Printing.Receipt.ShowQuantities)
            {
                if (quantity > 1)
                {
                    description = $"{quantity,3} {comboPromotion.PrintedName} (@{comboPromotion.Price})";
                }
                else
                {
                    description = $"{quantity,3} {comboPromotion.PrintedName}";
                }
            }
            else
            {
                if (quantity > 1)
                {
                    description = $"{comboPromotion.PrintedName} ({quantity} @ {comboPromotion.Price})";
                }
                else
                {
                    description = comboPromotion.PrintedName ?? "";
                }
            }

            return description;
        }

        internal string FormatPromotionDescription(OrderReductionPromotion orderPromotion, int quantity)
        {
            var client = PosWindowsClient.ClientInterface;
            String description = "";
            // Reduction descriptions never include a price, because the caller prints the
            // reduction amount in the right column.
            if (client.Options.Printing.Receipt.ShowQuantities)
            {
                description = $@"{quantity,3} {orderPromotion.PrintedName}";
            }
            else
            {
                description = orderPromotion.PrintedName ?? "";
            }

            return description;
        }

        private string GetItemDescription(OrderEntryWithQuantity entry, OrderItem item)
        {
            // Combo components omit the unit price suffix, while top-level items may show it; both
            // print at level 1 with the entry's quantity and denominator.
            if (item.CompositeOrderItemId != 0)
            {
                return FormatItemDescription(item, entry.Quantity, entry.Denominator, 1, false);
            }

            return FormatItemDescription(item, entry.Quantity, entry.Denominator, 1, true);
        }

        private List<OrderEntryWithQuantity> GetOrderEntriesToPrint()
        {
            var entriesWithQuantity = new List<OrderEntryWithQuantity>();

            // Components are never added on their own. Each live top-level item is added, or
            // merged, and then all of its own live components are scanned from the whole entry
            // list, so they follow their parent. Components of a cleared or deleted parent are
            // skipped. Voided items are not filtered here.
            foreach (var orderEntry in _order.Entries)
            {
                switch (orderEntry.Type)
                {
                    case OrderEntryType.Item:
                        var item = (OrderItem)orderEntry;
                        if (!item.Cleared && !item.Deleted && item.CompositeOrderItemId == 0)
                        {
                            // A null result means the item was merged into an existing entry, so
                            // nothing new is added.
                            OrderEntryWithQuantity entry = GetOrderEntryWithQuantity(item, entriesWithQuantity);
                            if (entry != null)
                            {
                                entriesWithQuantity.Add(entry);
                            }
                            foreach (var childItem in _order.Entries.Where(i => i.Type == OrderEntryType.Item))
                            {
                                var childOrderItem = (OrderItem)childItem;
                                if (childOrderItem.CompositeOrderItemId == item.Id && !childOrderItem.Cleared && !childOrderItem.Deleted)
                                {
                                    entry = GetOrderEntryWithQuantity(childOrderItem, entriesWithQuantity);
                                    if (entry != null)
                                    {
                                        entriesWithQuantity.Add(entry);
                                    }
                                }
                            }
                        }
                        break;
                    case OrderEntryType.GiftCardItem:
                        var orderGiftCard = (OrderGiftCard)orderEntry;
                        if (!orderGiftCard.Deleted)
                        {
                            bool matchFound = false;
                            // A gift card is merged into every existing gift card entry it equals,
                            // and matchFound keeps it from also becoming a new entry.
                            foreach (OrderEntryWithQuantity entryWithQuantity in entriesWithQuantity)
                            {
                                if (entryWithQuantity.Entry.Type == OrderEntryType.GiftCardItem)
                                {
                                    var otherOrderGiftCard = (OrderGiftCard)entryWithQuantity.Entry;
                                    if (orderGiftCard.Equals(otherOrderGiftCard))
                                    {
                                        entryWithQuantity.IncrementEntry(orderGiftCard);
                                        matchFound = true;
                                    }
                                }
                            }
                            if (!matchFound)
                            {
                                entriesWithQuantity.Add(new OrderEntryWithQuantity(orderGiftCard));
                            }
                        }
                        break;
                }
            }

            return entriesWithQuantity;
        }

        private bool CanItemsBeConsolidated(OrderItem orderItem, OrderItem entryOrderItem, OrderItemComparisonOptions comparisonOptions)
        {
            // The parent check applies when modifiers are shown, or when auto numbers are both
            // used and shown on receipts.
            bool showOnReceipts = _settings.Options.Printing.Receipt.ShowModifiers || (_settings.Options.Ordering.AutoNumbering.UseAutoNumbering && _settings.Options.Ordering.AutoNumbering.ShowOnReceipts);

            if (_orderItemComparer.AreOrderItemsEqual(orderItem, entryOrderItem, _order, comparisonOptions))
            {
                // Two combo components that compare equal are merged only if their parent combo
                // items also compare equal, so identical components from differing combos stay on
                // separate lines.
                if (showOnReceipts && orderItem.IsComboComponent() && entryOrderItem.IsComboComponent())
                {
                    OrderItem orderItemComposite = _order.GetOrderItemById(orderItem.CompositeOrderItemId, 50.0160m);
                    OrderItem entryOrderItemComposite = _order.GetOrderItemById(entryOrderItem.CompositeOrderItemId, 50.0160m);
                    if (_orderItemComparer.AreOrderItemsEqual(orderItemComposite, entryOrderItemComposite, _order, comparisonOptions))
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }

            return false;
        }

        private OrderEntryWithQuantity GetOrderEntryWithQuantity(OrderItem orderItem, List<OrderEntryWithQuantity> entries)
        {
            // Price, combo component state and the component's parent order item id are always
            // ignored here; the parent comparison in CanItemsBeConsolidated covers the parent.
            OrderItemComparisonOptions orderItemComparisonOptions = _orderItemComparisonOptions | OrderItemComparisonOptions.IgnorePrice | OrderItemComparisonOptions.IgnoreComboComponentState | OrderItemComparisonOptions.IgnoreComboComponentParentOrderItemId;

            // Prepaid items, and every item when ConsolidateLikeItems is off, always get their own
            // entry.
            if (PrepaidItemHelper.IsPrepaidItem(orderItem, _settings))
            {
                return new OrderEntryWithQuantity(orderItem, _settings.Options.Printing.Receipt);
            }

            if (!_settings.Options.Printing.Receipt.ConsolidateLikeItems)
            {
                return new OrderEntryWithQuantity(orderItem, _settings.Options.Printing.Receipt);
            }

            foreach (OrderEntryWithQuantity entryWithQuantity in entries.Where(i => (i.Entry.Type == OrderEntryType.Item)))
            {
                var entryOrderItem = (OrderItem)entryWithQuantity.Entry;
                // Only items of the same kind (both combo components or both not) can merge. The
                // first match absorbs the item, and null tells the caller nothing new was created.
                if (orderItem.IsComboComponent() == entryOrderItem.IsComboComponent() && CanItemsBeConsolidated(orderItem, entryOrderItem, orderItemComparisonOptions))
                {
                    entryWithQuantity.IncrementEntry(orderItem);
                    return null;
                }
            }

            return new OrderEntryWithQuantity(orderItem, _settings.Options.Printing.Receipt);
        }

        /// <summary>
        /// Gets the tax-free text (indicator) for an order item. Will return 'null' if tax indicator is not activated,
        /// order item is taxed or the item has a zero price.
        /// </summary>
        /// <param name="orderItem">The order item to print the indicator for.</param>
        /// <returns>
        /// Value if the item is tax-free or `null` if no indication should be printed.
        /// </returns>
        private string GetOrderItemBaseTaxFreeIndicator(OrderItem orderItem)
        {
            // Don't print tax information for order items with zero prices
            if (orderItem.DiscountedPriceWithModifiers == 0)
                return null;

            return GetOrderItemBaseTaxFreeIndicator((OrderItemBase)orderItem);
        }

        /// <summary>
        /// Gets the value which will indicate the given order item base is not taxed on the receipt if appropriate.
        /// </summary>
        /// <param name="orderItemBase">The order item base.</param>
        /// <returns>
        /// String value with the text to indicate the value is tax exempt if tax-free indictors are turned on
        /// and item is tax-exempt. Otherwise, will return <c>null</c>.
        /// </returns>
        private string GetOrderItemBaseTaxFreeIndicator(OrderItemBase orderItemBase)
        {
            // An order-wide tax exemption marks every item. The null-conditional checks with "==
            // true" treat missing receipt options as disabled.
            if (IsNotTaxed(orderItemBase))
            {
                if (_settings.Options.Printing.Receipt?.TaxFreeIndicatorEnabled == true)
                {
                    return _settings.Options.Printing.Receipt?.TaxFreeIndicator;
                }
            }

            return null;
        }

        public static bool HasPrintableItems(Order order)
        {
            // Counts any live item or gift card, including combo components.
            if (order.Entries.Any(i => IsEntryPrintable(i)))
            {
                return true;
            }

            return false;
        }

        private static bool IsEntryPrintable(OrderEntry entry)
        {
            // This method is static, so it reads the client directly instead of using the instance
            // field.
            var client = PosWindowsClient.ClientInterface;
            switch (entry.Type)
            {
                case OrderEntryType.Item:
                    var item = (OrderItem)entry;
                    if (!item.Cleared && !item.Deleted)
                    {
                        // Printing a voided item to the receipt is an option.
                        // If it is not turned on, don't print the item.  Otherwise, print it.
                        if (!item.Voided || client.Options.Printing.Receipt.PrintVoidedItems)
                        {
                            return true;
                        }
                    }
                    break;
                case OrderEntryType.GiftCardItem:
                    var orderGiftCard = (OrderGiftCard)entry;
                    if (!orderGiftCard.Deleted)
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        private bool IsNotTaxed(OrderItemBase orderItemBase)
        {
            return (_order.TaxExempt || orderItemBase.IsTaxFree);
        }

        private bool IsTotalPositive(OrderItem item, OrderEntryWithQuantity entry)
        {
            // Components print a price only when their total is above zero. A top-level item with
            // no components always does. A combo parent does so only when its own total is above
            // zero, so a zero-priced parent prints its description alone.
            if (item.CompositeOrderItemId != 0)
            {
                return (entry.Total > 0);
            }

            return !_order.Entries.OfType<OrderItem>().Any(i => i.CompositeOrderItemId == item.Id) || (entry.Total > 0);
        }

        private void ProcessItemModifiers(OrderEntryWithQuantity entry, OrderItem item)
        {
            // Top-level items put their modifiers at level 1 (5 spaces) and components at level 2
            // (7 spaces).
            var comboCompLevelCheck = item.CompositeOrderItemId == 0 ? 1 : 2;
            foreach (OrderItemModifier modifier in item.Modifiers)
            {
                // This filter uses the price including nested modifiers, while
                // AddOrderItemModifierToReceipt checks the modifier's own price again before
                // printing it.
                if (modifier.PriceWithModifiers != 0 || _client.Options.Printing.Receipt.ShowZeroPricedModifiers)
                {
                    AddOrderItemModifierToReceipt(modifier, entry.Quantity, comboCompLevelCheck, false);
                }
            }
        }

        private void ProcessItemPromotions(OrderEntryWithQuantity entry, OrderItem item, List<OrderEntryWithQuantity> entries)
        {
            foreach (OrderItemPromotion promotion in item.Promotions)
            {
                // Promotions whose definition the client cannot find, or that were already printed
                // for an earlier item, are skipped.
                if ((this._client.Promotions.GetById(promotion.PromotionId) != null) &&
                        (!this._promotionsProcessed.Contains(promotion.OrderPromotionId)))
                {
                    OrderPromotion orderPromotion = this._order.Promotions.GetById(promotion.OrderPromotionId);

                    AddPromotionsToReceipt(orderPromotion, entry, promotion.OrderPromotionId, entries);

                    _promotionsProcessed.Add(promotion.OrderPromotionId);
                }
            }
        }

        private void ProcessOrderGiftCard(OrderEntryWithQuantity entry)
        {
            var orderGiftCard = (OrderGiftCard)entry.Entry;

            string giftCardDescription;
            if (_client.Options.Printing.Receipt.ShowQuantities)
            {
                // The quantity is right-aligned in three characters. The masked card number
                // follows on an indented second line.
                giftCardDescription = $"{entry.Quantity,3} {orderGiftCard.Description}";
            }
            else
            {
                giftCardDescription = orderGiftCard.Description ?? "";
            }

            _job.AddLeftAndRightLine(giftCardDescription, entry.Total.ToString("C"));
            _job.AddLine(@"  " + CardHelper.MaskGiftCardNumber(orderGiftCard.Card.Number));
        }

        private void ProcessOrderItem(OrderEntryWithQuantity entry, List<OrderEntryWithQuantity> entries)
        {
            var item = (OrderItem)entry.Entry;

            // Cleared, deleted, and voided items (unless voided items are set to print) produce no
            // output, and their promotions are not processed.
            if (!IsEntryPrintable(item))
            {
                return;
            }

            // IF an item was involved in a promotion, a voiding of an item will
            // not split an item a void and non-void.   If you wanted to print a
            // 'VOID' - we'd have to do some biiiig changes to this algorithm.
            if (item.Promotions != null && item.Promotions.Any())
            {
                // The promotion block prints before the item. If the promotion lists this item,
                // the check below then suppresses the item's own line.
                ProcessItemPromotions(entry, item, entries);
            }

            if (_itemsUsedInPromotions.Contains(item.Id))
            {
                return;
            }

            var client = PosWindowsClient.ClientInterface;
            if (client.Options.Ordering.AutoNumbering.UseAutoNumbering && client.Options.Ordering.AutoNumbering.ShowOnReceipts && item.AutoNumber > 0)
            {
                // The auto number prints in bold on its own line above the item description, and
                // bold is switched off again for later lines.
                _job.Bold = true;
                _job.AddLine($@"  {entry.AutoNumberPrefix}{entry.AutoNumber}");
                _job.Bold = false;
            }

            // Add Line Item
            AddOrderLineItemToReceipt(entry, GetItemDescription(entry, item));

            // Add Prepaid POS Item Details
            if (OrderingPrepaidItemHelper.IsPrepaidItem(item))
            {
                // Get Sales Information
                IReceiptOrderItemRenderer orderItemRenderer = PrepaidItemRendererFactory.GetReceiptOrderItemRenderer(this._client.Options.PrepaidItem.Processor);
                // No detail lines are added when the factory returns no renderer for the
                // configured processor.
                orderItemRenderer?.AddItemDetail(item, _job);
            }

            // Check for Weighted Item
            if (item.Units != 0)
            {
                AddPriceByWeightToPrintJob(item);
            }

            // Check for Comp Card - should only print a mask of the number
            if (_client.Items.GetById(item.ItemId)?.IsCompCard == true)
            {
                // The card number is read from the item's additional data under the CardNumber key
                // and printed masked.
                _job.AddLine($@"   {CardHelper.MaskNumber(item.AdditionalData.GetValue(CompCardField.CardNumber.ToString()))}");
            }

            // Add Note
            if (_client.Options.Printing.Receipt.ShowNotes && !String.IsNullOrEmpty(item.Note))
            {
                _job.AddLine("     " + item.Note);
            }

            // Add Modifiers
            if (client.Options.Printing.Receipt.ShowModifiers)
            {
                ProcessItemModifiers(entry, item);
            }

            // Handle voided quantities
            if (entry.VoidQuantity > 0)
            {
                // Void lines come after the item and its modifiers so a void always prints beneath
                // its original item.
                ProcessVoids(entry, item);
            }
        }

        private void ProcessVoids(OrderEntryWithQuantity entry, OrderItem item)
        {
            var comboCompLevelCheck = item.CompositeOrderItemId == 0 ? 1 : 2;

            // This call resolves to the level overload, so the description prints at level 1 with
            // a price for the voided quantity. The total is shown negated with " (VOID)".
            String voidDesc = FormatItemDescription(item, entry.VoidQuantity, 1, true);

            _job.AddLeftAndRightLine($@"{voidDesc} (VOID)", $@"-{entry.VoidTotal:C}");

            foreach (OrderItemModifier modifier in item.Modifiers)
            {
                // Every modifier prints as voided with the void quantity, regardless of the
                // zero-price filter used for normal modifier lines.
                AddOrderItemModifierToReceipt(modifier, entry.VoidQuantity, comboCompLevelCheck, true);
            }
        }
    }
}
