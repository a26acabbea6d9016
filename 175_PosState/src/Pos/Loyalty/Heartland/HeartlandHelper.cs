/*
 * Wraps a Heartland provider's configured loyalty discounts and reads loyalty discounts back from
 * an order. The constructor adapts each configured discount to IHeartlandLoyaltyDiscount and
 * builds a read-only list and a lookup by DiscountId from the same list. GetRelevantOrderDiscounts
 * uses that lookup to pick the order's live loyalty-award discounts.
 * GetPointRedemptionTotalsOnOrder then sums their point values per loyalty account. The static
 * helpers build "Heartland_" keys and read or write them in the order's additional data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pos.State;
using Pos.State.Ordering;
using Pos.Settings;
using Pos.Utilities;

namespace Pos.Loyalty.Heartland
{
    public class HeartlandHelper
    {
        /// <summary>
        /// Adapter exposing a configured Pos.HeartlandLoyaltyDiscount through the interface; it
        /// forwards reads to the wrapped instance.
        /// </summary>
        private class HeartlandLoyaltyDiscount : IHeartlandLoyaltyDiscount
        {
            private readonly Pos.HeartlandLoyaltyDiscount _innerDiscount;

            int IHeartlandLoyaltyDiscount.DiscountId
            {
                get { return _innerDiscount.DiscountId; }
            }

            decimal IHeartlandLoyaltyDiscount.PointValue
            {
                get { return _innerDiscount.PointValue; }
            }

            internal HeartlandLoyaltyDiscount(Pos.HeartlandLoyaltyDiscount innerDiscount)
            {
                _innerDiscount = innerDiscount;
            }
        }

        private readonly IDictionary<int, IHeartlandLoyaltyDiscount> _loyaltyDiscountsByDiscountId;
        private readonly Pos.HeartlandLoyaltyProviderOptions _options;
        private readonly ReadOnlyCollection<IHeartlandLoyaltyDiscount> _readonlyLoyaltyDiscounts;

        public ReadOnlyCollection<IHeartlandLoyaltyDiscount> LoyaltyDiscounts
        {
            get { return _readonlyLoyaltyDiscounts; }
        }

        public HeartlandHelper(Pos.HeartlandLoyaltyProviderOptions options)
        {
            _options = Guard.ArgumentNotNull(options, nameof(options));

            // The list and the dictionary share the same adapter instances. ToDictionary throws
            // ArgumentException if two configured discounts share a DiscountId.
            var loyaltyDiscountsList = new List<IHeartlandLoyaltyDiscount>(_options.LoyaltyDiscounts.Select(i => new HeartlandLoyaltyDiscount(i)));
            _readonlyLoyaltyDiscounts = loyaltyDiscountsList.AsReadOnly();
            _loyaltyDiscountsByDiscountId = loyaltyDiscountsList.ToDictionary(i => i.DiscountId);
        }

        public static string GetFieldName(HeartlandField field, int? orderItemId = null)
        {
            // nameof(Heartland) yields "Heartland", so a field alone gives "Heartland_<field>" and
            // an item id of 7 appends ":7".
            string fieldName = $"{nameof(Heartland)}_{field}";

            if (orderItemId.HasValue)
            {
                fieldName += $":{orderItemId.Value}";
            }

            return fieldName;
        }

        public IHeartlandLoyaltyDiscount GetLoyaltyDiscountByDiscountId(int discountId)
        {
            // The indexer throws KeyNotFoundException for an id not in the configured options.
            return _loyaltyDiscountsByDiscountId[discountId];
        }

        public static string GetNameValuePairValue(Order order, HeartlandField field, int? id = null)
        {
            string fieldName = GetFieldName(field, id);
            // Untyped read returning the stored string for the field, optionally scoped to an item
            // id.
            return order.GetAdditionalDataValue(fieldName);
        }

        public static T GetNameValuePairValue<T>(Order order, HeartlandField field, int? id, T defaultValue = default(T)) 
            where T : IConvertible
        {
            string fieldName = GetFieldName(field, id);
            return order.GetAdditionalDataValue(fieldName, defaultValue);
        }

        public List<HeartlandPointRedemptionTotal> GetPointRedemptionTotalsOnOrder(Order order)
        {
            // GroupBy keeps groups in the order each account first appears in the time-sorted
            // sequence.
            var discountGroupsByAccountNumber = GetRelevantOrderDiscounts(order).GroupBy(i => i.ExternalLoyaltyAccount);
            var results = new List<HeartlandPointRedemptionTotal>();

            foreach (var discountByAccountNumberGroup in discountGroupsByAccountNumber)
            {
                decimal totalPointValue = 0m;

                foreach (var discount in discountByAccountNumberGroup)
                {
                    IHeartlandLoyaltyDiscount loyaltyDiscount;
                    // The relevant discounts were already filtered to configured ids, so this
                    // lookup succeeds for each of them.
                    if (_loyaltyDiscountsByDiscountId.TryGetValue(discount.DiscountId, out loyaltyDiscount))
                    {
                        totalPointValue += loyaltyDiscount.PointValue;
                    }
                }

                // Accounts whose summed points are not above zero are left out. For example,
                // discounts worth 100 and 50 on account "A" give one total of 150.
                if (totalPointValue > 0)
                {
                    results.Add(new HeartlandPointRedemptionTotal(discountByAccountNumberGroup.Key, totalPointValue));
                }
            }

            return results;
        }

        public IEnumerable<OrderDiscount> GetRelevantOrderDiscounts(Order order)
        {
            // Keeps discounts that are not deleted, come from a loyalty award and match a
            // configured DiscountId, ordered oldest first by CreatedTime.
            var loyaltyOrderDiscountsSortedByTime = order.Discounts.Where(
                i => !i.Deleted &&
                i.Source == DiscountSource.LoyaltyAward && 
                _loyaltyDiscountsByDiscountId.ContainsKey(i.DiscountId)).OrderBy(i => i.CreatedTime);

            // The query is lazy, so it is re-evaluated against the order each time it is
            // enumerated.
            return loyaltyOrderDiscountsSortedByTime;
        }

        public static void SetNameValuePairValue(Order order, HeartlandField field, string value, int? id = null)
        {
            string fieldName = GetFieldName(field, id);
            // Writes the string under the same key that GetNameValuePairValue reads, scoped by the
            // optional id.
            order.SetAdditionalDataValue(fieldName, value);
        }
    }
}
