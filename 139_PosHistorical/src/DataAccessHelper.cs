using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;

namespace Pos.Historical
{
    public static class DataAccessHelper
    {
        /// <summary>
        /// Recursively gives each modifier, and each nested modifier, a share of the item's gross
        /// sales, and its own net sales, adding both into the running totals passed by reference.
        /// </summary>
        static void CalculateModifierTotals(HistoricalOrderItemModifiers modifiers, 
                                            decimal totalPrice, 
                                            decimal itemGrossSales, 
                                            decimal itemNetSales, 
                                            bool includePromotionsInNetSales, 
                                            bool isRefund, 
                                            ref decimal allocatedItemGrossSales, 
                                            ref decimal allocatedItemNetSales)
        {
            // totalPrice is nonzero here because the only call site checks it first, so the
            // division below cannot divide by zero.
            foreach (var modifier in modifiers)
            {
                decimal promotionAmount = modifier.Promotions.Sum(x => x.Amount);

                // Refunds flip the sign so promotions reduce negative refund totals in the
                // matching direction.
                if (isRefund)
                {
                    promotionAmount = -promotionAmount;
                }

                // A promotion lowers exactly one of gross or net, depending on
                // IncludePromotionsInNetSales, never both.
                decimal modifierPromotionsToDecreaseGrossSales = 0m;
                if (includePromotionsInNetSales)
                {
                    modifierPromotionsToDecreaseGrossSales = promotionAmount;
                }

                decimal modifierPromotionsToDecreaseNetSales = 0m;
                if (!includePromotionsInNetSales)
                {
                    modifierPromotionsToDecreaseNetSales = promotionAmount;
                }

                // Calculate how much gross sales this modifier accounts for in total, then
                // allocate an amount of item gross sales accordingly and save as ItemGrossSales

                modifier.ItemGrossSales = MoneyHelper.Round((itemGrossSales * ((modifier.Price - modifierPromotionsToDecreaseGrossSales) / totalPrice)));
                // Net is the signed modifier price less the promotion, not a share of the item's
                // net. For example, a price of 2.00 with a 0.50 promotion on a refund gives -2.00
                // - (-0.50) = -1.50.
                modifier.ItemNetSales = MoneyHelper.Round(((isRefund ? -1 : 1) * modifier.Price) - modifierPromotionsToDecreaseNetSales);

                allocatedItemGrossSales += modifier.ItemGrossSales;
                allocatedItemNetSales += modifier.ItemNetSales;

                // Nested modifiers share the same item totals and add into the same accumulators.
                if (modifier.Modifiers.Count > 0)
                {
                    CalculateModifierTotals(modifier.Modifiers,
                                            totalPrice, 
                                            itemGrossSales,
                                            itemNetSales, 
                                            includePromotionsInNetSales,
                                            isRefund,
                                            ref allocatedItemGrossSales,
                                            ref allocatedItemNetSales);
                }
            }
        }

        /// <summary>
        /// Flattens the location's surcharge map into a list and uses its reporting options.
        /// </summary>
        public static void CalculateOrderTotals(ILocationSettings settings, HistoricalOrder historicalOrder)
        {
            var surcharges = settings.Surcharges.Values.ToList();

            CalculateOrderTotals(surcharges, settings.Options.Accounting.Reporting, historicalOrder);
        }

        /// <summary>
        /// Computes per-item and order-level total, gross, net and adjusted gross sales from the
        /// store's reporting flags. Refunds carry negative amounts. A null order is left untouched.
        /// </summary>
        public static void CalculateOrderTotals(IReadOnlyList<Surcharge> surcharges, ReportingOptions reportingSettings, HistoricalOrder historicalOrder)
        {
            var totalSales = 0m;
            var grossSales = 0m;
            var netSales = 0m;
            var grossSalesAdj = 0m;

            if (historicalOrder == null)
            {
                return;
            }

            // Gift cards are handled apart from regular items. Their results add only to total and
            // net sales, never to gross.
            var orderGiftCards = historicalOrder.Items.OfType<HistoricalOrderGiftCard>();
            var items = historicalOrder.Items.OfType<HistoricalItem>();

            if (orderGiftCards != null && orderGiftCards.Count() > 0)
            {
                // Any gift card marks the order as counted.
                historicalOrder.OrderCount = 1;

                foreach (var giftCard in orderGiftCards)
                {
                    decimal grossAmount = 0m;
                    decimal returnedAmount = 0m;
                    decimal finalPromoAmount = 0m;
                    totalSales += historicalOrder.IsRefund == true ? -giftCard.Price : giftCard.Price;

                    if (historicalOrder.IsRefund == true)
                    {
                        // A refunded card gives grossAmount 0, so GrossSales becomes 0 - price
                        // = -price. This is the negative of the figure a sale yields.
                        returnedAmount = giftCard.Price;

                        foreach (var promotion in giftCard.Promotions)
                        {
                            finalPromoAmount += (promotion.Amount * -1m);
                        }
                    }
                    else
                    {
                        grossAmount = giftCard.Price;

                        foreach (var promotion in giftCard.Promotions)
                        {
                            finalPromoAmount += promotion.Amount;
                        }
                    }

                    // subtract out of net sales if promotions and discounts are not accounted for in reports
                    giftCard.GrossSales = (grossAmount - returnedAmount);
                    giftCard.NetSales = giftCard.GrossSales;

                    if (reportingSettings.IncludePromotionsInNetSales == false)
                    {
                        giftCard.NetSales = giftCard.NetSales - finalPromoAmount;
                    }


                    // GrossSalesAdj always ends up as the card's price less its promotions,
                    // whichever way the promotion flag is set.
                    giftCard.GrossSalesAdj = giftCard.NetSales;
                    if (reportingSettings.IncludePromotionsInNetSales == true)
                    {
                        giftCard.GrossSalesAdj = giftCard.GrossSalesAdj - finalPromoAmount;
                    }

                    netSales += giftCard.GrossSalesAdj;
                }
            }

            foreach (var item in items)
            {
                decimal itemVoidAmount = 0;
                decimal itemTaxAmount = 0;
                decimal itemTotalPrice = 0;
                decimal itemDiscountAmount = 0;
                decimal itemPromotionAmount = 0;
                decimal itemTotalReturnAmount = 0;

                // Only live, non-refund items are forced to count as one. Other items keep their
                // stored ItemCount.
                if (item.Cleared == false && item.Deleted == false && item.Voided == false && historicalOrder.IsRefund == false)
                {
                    item.ItemCount = 1;
                }

                if (item.ItemCount == 1)
                {                   
                    historicalOrder.OrderCount = 1;
                }

                // Cleared and deleted items are skipped entirely and add nothing to any total.
                if (item.Cleared == false && item.Deleted == false)
                {
                    // Voids are an amount offset. For reporting this allows operators to set 
                    // IncludeVoidsInGrossSales as they want to see it. This comes in handy 
                    // because voiding 2 items and selling 1 item of the same amount 
                    // means 2 void items and one sold item.
                    if (item.Voided == true)
                    {
                        itemVoidAmount = item.Price + item.GetValueOfModifiers();
                        itemTotalPrice = itemVoidAmount;
                    }

                    // Tax totals are done early so they can also be subtracted from gross sales
                    // if that is how the reporting is expecting. In the absence of this setting,
                    // the only calculation done with tax is TotalSales + tax.
                    if (historicalOrder.IsRefund == true)
                    {
                        // The return amount is price + modifiers + taxes, and the tax amount is
                        // negated to match the refund sign.
                        itemTotalReturnAmount = item.Price + item.GetValueOfModifiers() + item.GetValueOfTaxes();
                        itemTaxAmount = item.GetValueOfTaxes() * -1m;

                        foreach (var discount in item.Discounts)
                        {
                            itemDiscountAmount += (discount.Amount * -1m);
                        }

                        foreach (var promotion in item.Promotions)
                        {
                            itemPromotionAmount += (promotion.Amount * -1m);
                        }

                        itemPromotionAmount += (item.GetValueOfModifierPromotions() * -1m);

                        // Caps the refund discount at what is left after tax and promotions, and
                        // at zero, then negates it to match the refund sign.
                        itemDiscountAmount = -Math.Max(Math.Min(itemTotalReturnAmount + itemTaxAmount - -itemPromotionAmount, -itemDiscountAmount), 0.00M);
                    }

                    if (item.Voided == false && historicalOrder.IsRefund == false)
                    {
                        itemTotalPrice = (item.Price + item.GetValueOfModifiers() + item.GetValueOfTaxes());
                        itemTaxAmount = item.GetValueOfTaxes();

                        foreach (var discount in item.Discounts)
                        {
                            itemDiscountAmount += discount.Amount;
                        }

                        foreach (var promotion in item.Promotions)
                        {
                            itemPromotionAmount += promotion.Amount;
                        }

                        itemPromotionAmount += item.GetValueOfModifierPromotions();

                        // Caps the discount so it never exceeds the item's untaxed, post-promotion
                        // price and never goes below zero. For example, on a 10.00 total with 1.00
                        // tax and 2.00 promotion, a 9.00 discount becomes 7.00.
                        itemDiscountAmount = Math.Max(Math.Min(itemTotalPrice - itemTaxAmount - itemPromotionAmount, itemDiscountAmount), 0.00M);
                    }

                    item.TotalSales = itemTotalPrice;
                    // On a refund itemTotalPrice stays 0, so gross is the negated return amount.
                    item.GrossSales = itemTotalPrice - itemTotalReturnAmount;

                    if (reportingSettings.IncludeVoidsInGrossSales == false)
                    {
                        item.GrossSales -= itemVoidAmount;
                    }

                    if (reportingSettings.IncludeTaxInGrossSales == false)
                    {
                        item.GrossSales -= itemTaxAmount;
                    }

                    item.NetSales = item.GrossSales;

                    // subtract voids for net sales if voids are not included in gross sales
                    if (reportingSettings.IncludeVoidsInGrossSales == true)
                    {
                        item.NetSales -= itemVoidAmount;
                    }

                    if (reportingSettings.IncludeTaxInGrossSales == true)
                    {
                        item.NetSales -= itemTaxAmount;
                    }

                    // subtract discount amounts from net sales if they are not accounted for in the reports
                    if (reportingSettings.IncludeDiscountsInNetSales == false)
                    {
                        item.NetSales -= itemDiscountAmount;
                    }

                    // subtract promotion amounts from net sales if they are not accounted for in the reports
                    if (reportingSettings.IncludePromotionsInNetSales == false)
                    {
                        item.NetSales -= itemPromotionAmount;
                    }

                    // Adds tax back and then removes whichever of discounts or promotions net
                    // sales kept, so GrossSalesAdj comes out the same whichever way those two
                    // flags are set.
                    item.GrossSalesAdj = item.NetSales + itemTaxAmount;

                    if (reportingSettings.IncludeDiscountsInNetSales == true)
                    {
                        item.GrossSalesAdj -= itemDiscountAmount;
                    }

                    if (reportingSettings.IncludePromotionsInNetSales == true)
                    {
                        item.GrossSalesAdj -= itemPromotionAmount;
                    }

                    decimal totalModifierPrices = item.Price + item.GetValueOfModifiers();
                    // Skipped when price plus modifiers is zero, because the modifier allocation
                    // divides by this total.
                    if (totalModifierPrices != 0)
                    {
                        decimal allocatedItemGrossSales = 0;
                        decimal allocatedItemNetSales = 0;

                        CalculateModifierTotals(item.Modifiers,
                                                totalModifierPrices,
                                                item.GrossSales,
                                                item.NetSales, 
                                                reportingSettings.IncludePromotionsInNetSales, 
                                                historicalOrder.IsRefund, 
                                                ref allocatedItemGrossSales,
                                                ref allocatedItemNetSales);

                        // The modifiers above that we have iterated through have been allocated with their share of the
                        // gross sales total of the item. However, it's possible that the gross sales total of the item
                        // has been rounded or has rounding applied from various things. We subtract the total gross that 
                        // we've allocated to the modifiers from the gross sales total of the item to find out how much has
                        // been applied to these modifier items that we calculated above are not anywhere in our records.

                        item.ItemGrossSales = historicalOrder.IsRefund ? Math.Min(item.GrossSales - allocatedItemGrossSales, 0) : Math.Max(item.GrossSales - allocatedItemGrossSales, 0);
                        // Whatever the modifiers did not take is clamped toward zero: never below
                        // zero for sales, never above zero for refunds.
                        item.ItemNetSales = historicalOrder.IsRefund ? Math.Min(item.NetSales - allocatedItemNetSales, 0) : Math.Max(item.NetSales - allocatedItemNetSales, 0);
                    }

                    item.Sales = item.GrossSalesAdj;

                    // Non-revenue items still get their own figures but stay out of the order
                    // totals.
                    if (item.NonRevenueItem == false)
                    {
                        totalSales += itemTotalPrice;
                        grossSales += item.GrossSales;
                        netSales += item.NetSales;
                        grossSalesAdj += item.GrossSalesAdj;
                    }
                }
            }

            if (historicalOrder.Surcharges != null)
            {
                foreach (var surcharge in historicalOrder.Surcharges)
                {
                    historicalOrder.OrderCount = 1;

                    // Surcharges not found in the settings, or not service charges, add nothing to the
                    // totals.
                    var pullSurcharge = surcharges.FirstOrDefault(i => i.Id == surcharge.SurchargeId);

                    if (pullSurcharge != null && pullSurcharge.Type == SurchargeType.ServiceCharge)
                    {
                        if (historicalOrder.IsRefund == true)
                        {
                            totalSales += (-1m * surcharge.Amount);
                            grossSales += (-1m * surcharge.Amount);
                            grossSalesAdj += (-1m * surcharge.Amount);
                        }
                        else
                        {
                            totalSales += surcharge.Amount;
                            grossSales += surcharge.Amount;
                            grossSalesAdj += surcharge.Amount;
                        }

                        foreach (var tax in surcharge.Taxes)
                        {
                            if (historicalOrder.IsRefund == true)
                            {
                                totalSales += (-1m * tax.Amount);
                                grossSalesAdj += (-1m * tax.Amount);
                            }
                            else
                            {
                                totalSales += tax.Amount;
                                grossSalesAdj += tax.Amount;
                            }

                            // Surcharge tax always goes into total and adjusted gross, but into
                            // gross only when tax is included in gross. Surcharges never touch net
                            // sales.
                            if (reportingSettings.IncludeTaxInGrossSales == true)
                            {
                                if (historicalOrder.IsRefund == true)
                                {
                                    grossSales += (-1m * tax.Amount);
                                }
                                else
                                {
                                    grossSales += tax.Amount;
                                }
                            }
                        }
                    }
                }
            }
           
            // An order with no counted item, gift card or surcharge reports zero guests.
            if (historicalOrder.OrderCount == 0)
            {
                historicalOrder.GuestCount = 0;
            }

            historicalOrder.NetSales = netSales;
            historicalOrder.GrossSalesAdj = grossSalesAdj;
            historicalOrder.GrossSales = grossSales;
            // Sales mirrors gross sales at order level, while each item's Sales mirrors its
            // adjusted gross.
            historicalOrder.Sales = grossSales;
            historicalOrder.TotalSales = totalSales;
        }
    }
}
