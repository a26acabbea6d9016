/*
 * Tallies quantity and value per item id across the historical orders, then derives an average
 * price for each row of the product mix. Refund orders are skipped entirely. Gift cards, regular
 * items and the modifiers of regular items all accumulate in one dictionary keyed by item id, so
 * any of them sharing an id land in the same row. Items that are deleted, cleared or voided, or
 * that carry an order discount whose definition excludes items from the product mix, are left out,
 * and so are modifiers with Extra or No codes. Split items add their value on every part but add
 * quantity only when the split tracker allows it.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Historical;
using Pos.Reports;
using Pos.Reporting;

namespace Pos.Register.Reports
{
    public class ProductMixReportGenerator : ReportGenerator
    {
        public ProductMixReportGenerator(IReportFacade reportFacade)
            : base(reportFacade)
        {
        }

        /// <summary>
        /// Returns false as soon as any item discount links to an order discount whose definition
        /// sets ExcludeItemsFromProductMix. Item discounts whose OrderDiscountId is 0 are not
        /// looked up, a definition that isn't found does not exclude the item, and an item with no
        /// discounts is included.
        /// </summary>
        private bool IncludeDiscountInProductMix(HistoricalOrder order, HistoricalItem item)
        {
            foreach (var itemDiscount in item.Discounts)
            {
                if (itemDiscount.OrderDiscountId != 0)
                {
                    HistoricalDiscount orderDiscount = order.Discounts.FirstOrDefault(i => i.OrderDiscountId == itemDiscount.OrderDiscountId);
                    Discount definition = _reportFacade.Discounts.GetById(orderDiscount.DiscountId);
                    if (definition != null && definition.ExcludeItemsFromProductMix)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only HistoricalItem entries are filtered; any entry that isn't a HistoricalItem is
        /// included.
        /// </summary>
        private bool IncludeItemInProductMixReport(HistoricalOrderEntry entry, HistoricalOrder order)
        {
            if (entry is HistoricalItem)
            {
                HistoricalItem historicalItem = (HistoricalItem)entry;
                if (historicalItem.Deleted || historicalItem.Cleared || historicalItem.Voided || !IncludeDiscountInProductMix(order, historicalItem))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The default modifier code is used without a lookup, and a code id that isn't found
        /// counts as included; only Extra and No codes exclude a modifier.
        /// </summary>
        private bool IncludeModifierItemInProductMixReport(HistoricalOrderItemModifier modifier)
        {
            ModifierCode modCode = modifier.ModifierCodeId == ModifierCode.Default.Id ? ModifierCode.Default : _reportFacade.ModifierCodes.GetById(modifier.ModifierCodeId);
            if (modCode != null)
            {
                if (modCode.Type == ModCodeType.Extra || modCode.Type == ModCodeType.No)
                {
                    return false;
                }
            }

            return true;
        }

        public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
        {
            // Rows are keyed by item id alone, so the revenue center name and group ids come from
            // whichever entry first creates the row.
            var result = new ProductMixData();
            var resultData = new Dictionary<int, ProductMixDetail>();
            var splitItemTracker = new ReportSplitItemTracker();
            decimal totalValue;

            foreach (HistoricalOrder order in _reportFacade.GetHistoricalOrders())
            {
                if (order.IsRefund)
                {
                    continue;
                }

                foreach (var item in order.Items.OfType<HistoricalOrderGiftCard>())
                {
                    if (!IncludeItemInProductMixReport(item, order))
                    {
                        continue;
                    }

                    // A gift card's sold amount is its price less its promotions, and each card
                    // adds one to quantity.
                    decimal amountSold = item.Price - item.GetValueOfPromotions();
                    ProductMixDetail orderGiftCard = null;
                    if (!resultData.TryGetValue(item.ItemId, out orderGiftCard))
                    {
                        orderGiftCard = new ProductMixDetail();
                        orderGiftCard.ItemName = _reportFacade.Items.GetNameById(item.ItemId);
                        orderGiftCard.RevenueCenterName = _reportFacade.RevenueCenters.GetNameById(item.RevenueCenterId);
                        // Group ids are gathered only when the row is first created, from every
                        // item group whose item list holds this item id.
                        var itemGroups = _reportFacade.ItemGroups.Values.Where(g => g.ItemIds.Contains(item.ItemId));
                        IdList groupIds = new IdList();
                        foreach (var group in itemGroups)
                        {
                            groupIds.Add(group.Id);
                        }
                        orderGiftCard.GroupIds = groupIds;
                        resultData.Add(item.ItemId, orderGiftCard);
                    }
                    orderGiftCard.TotalQuantity = orderGiftCard.TotalQuantity + 1;
                    orderGiftCard.TotalValue = orderGiftCard.TotalValue + amountSold;
                }

                foreach (var item in order.Items.OfType<HistoricalItem>())
                {
                    if (!IncludeItemInProductMixReport(item, order))
                    {
                        continue;
                    }

                    // Asked once per item, before the row lookup, so the same answer governs the
                    // item's own quantity and each of its modifiers' quantities below; item value
                    // is added either way.
                    bool canAdd = splitItemTracker.CanAdd(order.LocationId, order.BusinessDate, item.SplitItemId);

                    ProductMixDetail orderItem = null;
                    if (!resultData.TryGetValue(item.ItemId, out orderItem))
                    {
                        orderItem = new ProductMixDetail
                                    {
                                        ItemName = _reportFacade.Items.GetNameById(item.ItemId),
                                        RevenueCenterName = _reportFacade.RevenueCenters.GetNameById(item.RevenueCenterId)
                                    };
                        var itemGroups = _reportFacade.ItemGroups.Values.Where(g => g.ItemIds.Contains(item.ItemId));
                        IdList groupIds = new IdList();
                        foreach (var group in itemGroups)
                        {
                            groupIds.Add(group.Id);
                        }
                        orderItem.GroupIds = groupIds;
                        resultData.Add(item.ItemId, orderItem);

                    }

                    if (canAdd)
                    {
                        orderItem.TotalQuantity = orderItem.TotalQuantity + 1;
                    }
                    orderItem.TotalValue = orderItem.TotalValue + item.ItemNetSales;

                    foreach (var historicalModifier in item.GetAllOrderItemModifiers())
                    {
                        // orderItem is reused for the modifier's row, so from here on it no longer
                        // refers to the parent item's row.
                        orderItem = null;
                        if (IncludeModifierItemInProductMixReport(historicalModifier))
                        {
                            if (!resultData.TryGetValue(historicalModifier.ItemId, out orderItem))
                            {
                                // Modifier rows get no group ids, and a modifier item id that
                                // isn't found gets the unknown label as its revenue center name.
                                orderItem = new ProductMixDetail();
                                var modifierItem = _reportFacade.Items.GetById(historicalModifier.ItemId);
                                orderItem.ItemName = _reportFacade.Items.GetNameById(historicalModifier.ItemId);
                                if (modifierItem != null)
                                {
                                    orderItem.RevenueCenterName = _reportFacade.RevenueCenters.GetNameById(modifierItem.RevenueCenterId);
                                }
                                else
                                {
                                    orderItem.RevenueCenterName = _reportFacade.Label_Unknown;
                                }
                                resultData.Add(historicalModifier.ItemId, orderItem);
                            }

                            if (canAdd)
                            {
                                orderItem.TotalQuantity = orderItem.TotalQuantity + 1;
                            }

                            orderItem.TotalValue = orderItem.TotalValue + historicalModifier.ItemNetSales;
                        }
                    }
                }
            }

            totalValue = 0.0m;
            foreach (var entry in resultData.Values)
            {
                // Average price is rounded to cents. For example, 10.00 over 3 units gives 3.33. A
                // row whose quantity is 0 is given an average of zero.
                entry.AveragePrice = entry.TotalQuantity != 0 ? decimal.Round(entry.TotalValue / entry.TotalQuantity, 2) : 0m;
                totalValue = totalValue + (entry.TotalQuantity * entry.AveragePrice);
                result.Details.Add(entry);
            }

            return result;
        }
    }
}
