/*
 * Builds a product mix: for each item id, how many were sold, their total value and the average
 * price. Refund orders are skipped, and so are items that were deleted, cleared or voided or that
 * carry a discount flagged to exclude items from the product mix. Gift cards are valued at price
 * less promotions and regular items at their net sales. Each modifier of a counted item becomes
 * its own product under the modifier's item id, unless its modifier code is of Open or Pool type.
 * All passes share one dictionary keyed by item id, and the averages are computed after every
 * order has been added.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Windows;
using Syrator;
using Syrator.Services;
using Pos.Reporting;
using Pos.Reports;
using Pos.Settings;
using Pos.State;
using Pos.Register.Resources;
using System;
using Pos.Historical;
using Pos.State.Labor;
using Pos.Labor;
using Pos.Register.Interfaces.LaborService;
namespace Pos.Register.Service;

internal class ProductMixReportGenerator : ReportGenerator
{
    /// <summary>
    /// Returns false as soon as an item discount tied to an order discount leads, through that
    /// order discount's DiscountId, to a configured Discount marked ExcludeItemsFromProductMix.
    /// Discounts with OrderDiscountId 0 are not checked, and an item with no discounts is included.
    /// </summary>
    private bool IncludeDiscountInProductMix(
        HistoricalOrder order,
        HistoricalItem item,
        ILocationSettings settings)
    {
        foreach (HistoricalOrderItemDiscount itemDiscount in item.Discounts)
        {
            if (itemDiscount.OrderDiscountId != 0)
            {
                // The matching order discount is found by OrderDiscountId, and the first match is
                // used.
                HistoricalDiscount discount = order.Discounts.FirstOrDefault<HistoricalDiscount>((Func<HistoricalDiscount, bool>)(i => i.OrderDiscountId == itemDiscount.OrderDiscountId));
                if (settings.Discounts.GetById(discount.DiscountId) is Discount byId && byId.ExcludeItemsFromProductMix)
                    return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Only entries that are HistoricalItem are checked; any other entry type is included without
    /// checks.
    /// </summary>
    private bool IncludeItemInProductMixReport(HistoricalOrderEntry entry, ILocationSettings settings, HistoricalOrder order)
    {
        if (entry is HistoricalItem historicalItem)
        {
            if (historicalItem.Deleted || historicalItem.Cleared || historicalItem.Voided || !IncludeDiscountInProductMix(order, historicalItem, settings))
                return false;
        }
        return true;
    }


    private bool IncludeModifierItemInProductMixReport(ILocationSettings settings, HistoricalOrderItemModifier modifier)
    {
        // The default modifier code is matched by id without a settings lookup. If a code cannot
        // be found the modifier stays included, because only the Open and Pool code types exclude
        // it.
        ModifierCode modifierCode = (modifier.ModifierCodeId == ModifierCode.Default.Id) ? ModifierCode.Default : settings.ModifierCodes.GetById(modifier.ModifierCodeId);
        if (modifierCode != null && (modifierCode.Type == ModCodeType.Open || modifierCode.Type == ModCodeType.Pool))
            return false;

        return true;
    }

    public override ReportData GenerateReport(ReportCriteriaBase reportCriteria)
    {
        ProductMixData productMixData = new ProductMixData();
        Dictionary<int, ProductMixDetail> productDetails = new Dictionary<int, ProductMixDetail>();

        ReportSplitItemTracker splitItemTracker = new ReportSplitItemTracker();
        
        // These settings serve every item name, revenue center, item group, discount and modifier
        // code lookup below.
        var settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>(false);
        
        foreach (HistoricalOrder order in DataAccessHelper.GetOrders())
            if (!order.IsRefund)
            {
                // Gift cards are handled in a pass before the regular items of the same order, but
                // both passes add to the same entries in productDetails.
                foreach (HistoricalOrderGiftCard item in order.Items.OfType<HistoricalOrderGiftCard>())
                {
                    if (!IncludeItemInProductMixReport(item, settings, order))
                        continue;

                    // For example, a 50.00 gift card carrying 5.00 of promotions adds 45.00 to the
                    // total value and 1 to the quantity.
                    decimal value = item.Price - item.GetValueOfPromotions(); // Subtracting GC + Promo promotions
                    
                    ProductMixDetail details = null;
                    if (!productDetails.TryGetValue(item.ItemId, out details))
                    {
                        details = new ProductMixDetail
                        {
                            ItemName = settings.Items.GetNameById(item.ItemId),
                            RevenueCenterName = settings.RevenueCenters.GetNameById(item.RevenueCenterId),
                            GroupIds = new IdList()
                        };
                        // Group ids are collected once, when the item id is first seen, from every
                        // item group that lists that item id.
                        foreach (ItemGroup group in settings.ItemGroups.Values.Where(g => g.ItemIds.Contains(item.ItemId)))
                            details.GroupIds.Add(group.Id);
                        productDetails.Add(item.ItemId, details);
                    }

                    details.TotalQuantity += 1;
                    details.TotalValue += value;
                }

                foreach (HistoricalItem item in order.Items.OfType<HistoricalItem>())
                {
                    if (!IncludeItemInProductMixReport(item, settings, order))
                        continue;

                    // When CanAdd returns false, the piece still adds its net sales to the total
                    // value but nothing to the quantity. Pieces of one split item therefore need
                    // not each count as a sale.
                    bool canAdd = splitItemTracker.CanAdd(order.LocationId, order.BusinessDate, item.SplitItemId, 0);

                    ProductMixDetail details = null;
                    if (!productDetails.TryGetValue(item.ItemId, out details))
                    {
                        details = new ProductMixDetail()
                        {
                            ItemName = settings.Items.GetNameById(item.ItemId),
                            RevenueCenterName = settings.RevenueCenters.GetNameById(item.RevenueCenterId),
                            GroupIds = new IdList()
                        };
                        foreach (ItemGroup group in settings.ItemGroups.Values.Where(g => g.ItemIds.Contains(item.ItemId)))
                            details.GroupIds.Add(group.Id);
                        productDetails.Add(item.ItemId, details);
                    }
                    if (canAdd)
                    {
                        details.TotalQuantity += 1;
                    }
                    details.TotalValue += item.ItemNetSales;
                    foreach (HistoricalOrderItemModifier modifier in item.GetAllOrderItemModifiers())
                    {
                        // details is reset so that each modifier looks up its own entry under the
                        // modifier's item id, not the parent item's.
                        details = null;

                        if (IncludeModifierItemInProductMixReport(settings, modifier))
                        {
                            if (!productDetails.TryGetValue(modifier.ItemId, out details))
                            {
                                details = new ProductMixDetail();
                                // The revenue center comes from the modifier's configured item; if
                                // that item is missing, the name falls back to
                                // ReportContent.Unknown. Entries first created here get no group
                                // ids.
                                Item byId = settings.Items.GetById(modifier.ItemId);
                                details.ItemName = settings.Items.GetNameById(modifier.ItemId);
                                details.RevenueCenterName = (byId != null) ? settings.RevenueCenters.GetNameById(byId.RevenueCenterId) : ReportContent.Unknown;
                                productDetails.Add(modifier.ItemId, details);
                            }
                            // A modifier's quantity follows the same canAdd result as its parent
                            // item, while its net sales are always added.
                            if (canAdd)
                            {
                                details.TotalQuantity += 1;
                            }
                            details.TotalValue += modifier.ItemNetSales;
                        }
                    }
                }
            }
        // Details are added to the result in the dictionary's enumeration order; nothing here
        // sorts them.
        using (Dictionary<int, ProductMixDetail>.ValueCollection.Enumerator enumerator3 = productDetails.Values.GetEnumerator())
        {
            while (enumerator3.MoveNext())
            {
                ProductMixDetail details = enumerator3.Current;
                // The average is rounded to cents: 3 sold for 10.00 gives 3.33. A detail whose
                // quantity stayed at zero, because every split piece was refused, is given an
                // average of zero.
                details.AveragePrice = details.TotalQuantity != 0 ? decimal.Round(details.TotalValue / (decimal)details.TotalQuantity, 2) : 0m;
                productMixData.Details.Add(details);
            }
            return productMixData;
        }
    }
}
