/*
 * Combines several sales-by-location results into one. The list form folds details that share a
 * location id into the first one seen, adding their counts, amounts and keyed totals. The data
 * form keeps the first result's field lists, sets each display flag if any result sets it, then
 * merges the details through the list form. Detail merging writes into the first detail seen for
 * each location instead of copying it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.Reports
{
    public static class SalesSummaryByLocationExtensions
    {
        /// <summary>
        /// Null or empty input throws ArgumentNullException. Example: two lists that each hold
        /// location L, with GuestCount 3 and 5, give one entry for L with GuestCount 8, and that
        /// entry is the same object as the first list's.
        /// </summary>
        public static List<SalesSummaryByLocationDetail> Merge(this IEnumerable<List<SalesSummaryByLocationDetail>> source)
        {
            if (source == null || !source.Any())
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Materialised so the caller's sequence is enumerated only once.
            source = source.ToList();

            var dataMap = new Dictionary<Guid, SalesSummaryByLocationDetail>();
            foreach (var list in source)
            {
                foreach (var data in list)
                {
                    // The first detail seen for a location is kept as the accumulator; every later
                    // detail with that id is added into it field by field.
                    if (dataMap.ContainsKey(data.LocationId))
                    {
                        var oldData = dataMap[data.LocationId];
                        oldData.CountData.GuestCount += data.CountData.GuestCount;
                        oldData.CountData.OrderCount += data.CountData.OrderCount;

                        // Keys present in only one detail are copied in; keys present in both are
                        // summed.
                        foreach (var kvp in data.DiscountData)
                        {
                            if (oldData.DiscountData.ContainsKey(kvp.Key))
                            {
                                oldData.DiscountData[kvp.Key] += kvp.Value;
                            }
                            else
                            {
                                oldData.DiscountData.Add(kvp.Key, kvp.Value);
                            }
                        }

                        // Same add-or-sum rule as for discounts.
                        foreach (var kvp in data.PromotionData)
                        {
                            if (oldData.PromotionData.ContainsKey(kvp.Key))
                            {
                                oldData.PromotionData[kvp.Key] += kvp.Value;
                            }
                            else
                            {
                                oldData.PromotionData.Add(kvp.Key, kvp.Value);
                            }
                        }

                        oldData.SalesData.Discounts += data.SalesData.Discounts;
                        oldData.SalesData.GrossSales += data.SalesData.GrossSales;
                        oldData.SalesData.NetSales += data.SalesData.NetSales;
                        oldData.SalesData.NonTaxableSales += data.SalesData.NonTaxableSales;
                        oldData.SalesData.Refunds += data.SalesData.Refunds;
                        oldData.SalesData.Surcharges += data.SalesData.Surcharges;
                        oldData.SalesData.Tax += data.SalesData.Tax;
                        oldData.SalesData.TaxableSales += data.SalesData.TaxableSales;
                        oldData.SalesData.Voided += data.SalesData.Voided;

                        // Same add-or-sum rule as for discounts.
                        foreach (var kvp in data.TenderData)
                        {
                            if (oldData.TenderData.ContainsKey(kvp.Key))
                            {
                                oldData.TenderData[kvp.Key] += kvp.Value;
                            }
                            else
                            {
                                oldData.TenderData.Add(kvp.Key, kvp.Value);
                            }
                        }

                        oldData.TillData.DepositsAccepted += data.TillData.DepositsAccepted;
                        oldData.TillData.DepositsRedeemed += data.TillData.DepositsRedeemed;
                        oldData.TillData.Donations += data.TillData.Donations;
                        oldData.TillData.NoSaleCount += data.TillData.NoSaleCount;
                        oldData.TillData.PaidIn += data.TillData.PaidIn;
                        oldData.TillData.PaidOut += data.TillData.PaidOut;
                        oldData.TillData.Tips += data.TillData.Tips;
                    }
                    else
                    {
                        // Stored by reference, so later sums for this location change this input
                        // object.
                        dataMap.Add(data.LocationId, data);
                    }
                }
            }
            
            return dataMap.Values.ToList();
        }

        /// <summary>
        /// Null gives a new empty result, a single item returns that same item, and an empty
        /// sequence throws from First.
        /// </summary>
        public static SalesSummaryByLocationData Merge(this IEnumerable<SalesSummaryByLocationData> data)
        {
            var result = new SalesSummaryByLocationData();

            if (data == null)
            {
                return result;
            }

            data = data.ToList();

            var first = data.First();
            if (data.Count() == 1)
            {
                return first;
            }

            // Lists are matched by index, so every input must list the same entries in the same
            // order as the first and have at least as many. A field is displayed if any input
            // flags it at that index.
            for (var i = 0; i < first.DiscountInfo.Count; ++i)
            {
                var discount = first.DiscountInfo[i];
                // Example: ShouldDisplay false in the first result and true in the second makes
                // the entry displayed.
                discount.ShouldDisplay = data.Select(j => j.DiscountInfo).Any(j => j[i].ShouldDisplay);

                result.DiscountInfo.Add(discount);
            }

            for (var i = 0; i < first.PromotionInfo.Count; ++i)
            {
                var promotion = first.PromotionInfo[i];
                promotion.ShouldDisplay =
                    data.Select(j => j.PromotionInfo).Any(j => j[i].ShouldDisplay);

                result.PromotionInfo.Add(promotion);
            }

            for (var i = 0; i < first.TenderInfo.Count; ++i)
            {
                var tender = first.TenderInfo[i];
                tender.ShouldDisplay = data.Select(j => j.TenderInfo).Any(j => j[i].ShouldDisplay);

                result.TenderInfo.Add(tender);
            }

            for (var i = 0; i < first.TillInfo.Count; ++i)
            {
                var till = first.TillInfo[i];
                till.ShouldDisplay = data.Select(j => j.TillInfo).Any(j => j[i].ShouldDisplay);

                result.TillInfo.Add(till);
            }

            // Details are combined through the list Merge, which leaves a single entry per
            // location.
            result.Details = data.Select(i => i.Details).Merge();

            return result;
        }
    }
}
