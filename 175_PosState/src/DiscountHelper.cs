/*
 * Builds order discounts and decides whether a discount applies to a date, time, day or item.
 * CreateOrderDiscount works out the money amount from the discount type and returns a new
 * OrderDiscount that takes its Id from the order. The IsXValidForDiscount checks each pass when
 * their filter flag is off. RemoveSystemDiscounts drops the discounts whose source IsSystemSource
 * counts as loyalty-driven.
 */
using Pos.State.Ordering;
using System;
using System.Linq;

namespace Pos.State
{
    public static class DiscountHelper
    {
        /// <summary>
        /// The amount stays 0 for types other than Comp and NewPrice. The caller's amount is stored
        /// as MaxAmount, and percent is passed through unchanged.
        /// </summary>
        public static OrderDiscount CreateOrderDiscount(Order order, Discount discount, decimal amount, decimal percent, IdList orderItemIds, String name, Guid customerId, int employeeId, int approverEmployeeId, int forEmployeeId, int loyaltyAwardId, DiscountSource source, string externalLoyaltyAccount, decimal stateVersion)
        {
            decimal discountAmount = 0.0M;
            switch (discount.Type)
            {
                case DiscountType.Comp:
                {
                        if (discount.Granularity == DiscountGranularity.Items)
                        {
                            // A zero amount means the value is computed from the discount rate;
                            // any other amount is used as given.
                            if (amount == 0.0M)
                            {
                                foreach (int orderItemId in orderItemIds)
                                {
                                    OrderItem item = order.GetOrderItemById(orderItemId, stateVersion);
                                    // Ids that match no item in this state version are skipped.
                                    // E.g. rate 0.1 on prices 4.99 and 5.00 sums to 0.999, which
                                    // rounds to 1.00.
                                    if (item is object)
                                        discountAmount += discount.Rate * item.Price;
                                }
                                discountAmount = MoneyHelper.Round(discountAmount, RoundingMethod.AwayFromZero, 2);
                            }
                            else
                                discountAmount = amount;
                        }
                        else
                        {
                            // Whole-order comps use the order Balance, e.g. rate 0.15 on 20.03
                            // gives 3.0045, which rounds to 3.00.
                            discountAmount = amount;
                            if (amount == 0.0M)
                                discountAmount = MoneyHelper.Round(discount.Rate * order.Balance, RoundingMethod.AwayFromZero, 2);
                        }

                        // Caps first at the order subtotal and then at the discount maximum, so
                        // the smaller of the two limits wins.
                        if (discountAmount > order.SubTotal)
                            discountAmount = order.SubTotal;

                        if (discount.EnforceMaximumAmount && discountAmount > discount.MaximumAmount)
                            discountAmount = discount.MaximumAmount;

                        break;
                    }
                case DiscountType.NewPrice:
                {
                        // Only the first item id is used; First throws if the list is empty, and a
                        // missing item leaves the amount at 0.
                        OrderItem item = order.GetOrderItemById(orderItemIds.First(), stateVersion);
                        if (item is object)
                        {
                            // A zero NewPrice discounts the whole price; otherwise the discount is
                            // the difference, e.g. 8.00 down to 5.00 gives 3.00.
                            if (discount.NewPrice == 0.0M)
                                discountAmount = item.Price;
                            else
                                discountAmount = item.Price - discount.NewPrice;
                        }
                        if (discount.EnforceMaximumAmount && discountAmount > discount.MaximumAmount)
                            discountAmount = discount.MaximumAmount;
                        break;
                    }
                default:
                    break;
            }

            int nextUniqueId = order.NextUniqueId;

            return new OrderDiscount
            {
                Amount = discountAmount,
                ApproverEmployeeId = approverEmployeeId,
                CustomerId = customerId,
                DiscountId = discount.Id,
                EmployeeId = employeeId,
                ExternalLoyaltyAccount = externalLoyaltyAccount,
                ForEmployeeId = forEmployeeId,
                Id = nextUniqueId,
                LoyaltyAwardId = loyaltyAwardId,
                MaxAmount = amount,
                Name = name,
                OrderId = order.Id,
                OrderItemIds = orderItemIds,
                Percent = percent,
                Source = source
            };
        }

        /// <summary>
        /// Validates whether they given date is valid for the discount's start and end date range
        /// </summary>
        /// <returns>
        /// true if validation is successful, otherwise false.
        /// </returns>
        public static bool IsDateValidForDiscount(Discount discount, DateTime date)
        {
            if (!discount.UseDateRangeFilter)
                return true;

            // Compares full timestamps, including time of day, against StartDate and EndDate, both
            // ends inclusive.
            if (date < discount.StartDate || date > discount.EndDate)
                return false;

            return true;
        }

        public static bool IsDayValidForDiscount(Discount discount, DateTime date)
        {
            if (!discount.UseDayFilter)
                return true;

            bool valid = false;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    valid = discount.Sunday;
                    break;
                case DayOfWeek.Monday:
                    valid = discount.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    valid = discount.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    valid = discount.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    valid = discount.Thursday;
                    break;
                case DayOfWeek.Friday:
                    valid = discount.Friday;
                    break;
                case DayOfWeek.Saturday:
                    valid = discount.Saturday;
                    break;
            }
            return valid;
        }

        public static bool IsItemValidForDiscount(Discount discount, int itemId, Pos.Settings.ILocationSettings settings)
        {
            if (!discount.UseItemGroupFilter)
                return true;

            // Returns true on the first eligible group that contains the item. Group ids that
            // resolve to nothing are skipped, and an empty group list rejects every item.
            foreach (int itemGroupId in discount.EligibleItemGroupIds)
            {
                ItemGroup itemGroup = settings.ItemGroups.GetById(itemGroupId);
                if (itemGroup is object && itemGroup.ItemIds.Contains(itemId))
                    return true;
            }

            return false;
        }

        public static bool IsSystemSource(DiscountSource source)
        {
            return (source == DiscountSource.LoyaltyAward || source == DiscountSource.LoyaltyCard);
        }

        public static bool IsTimeValidForDiscount(Discount discount, DateTime dtTime)
        {
            if (!discount.UseTimeRangeFilter)
                return true;

            // When StartTime is after EndTime, the window crosses midnight, and only times
            // strictly between the end and the start are rejected. E.g. 22:00 to 02:00 accepts
            // 23:00 and 01:00 and rejects 03:00.
            if (discount.StartTime.TimeOfDay <= discount.EndTime.TimeOfDay)
            {
                if (dtTime.TimeOfDay < discount.StartTime.TimeOfDay || dtTime.TimeOfDay > discount.EndTime.TimeOfDay)
                    return false;
            }
            else if (dtTime.TimeOfDay < discount.StartTime.TimeOfDay && dtTime.TimeOfDay > discount.EndTime.TimeOfDay)
                return false;
            
            return true;
        }

        public static void RemoveSystemDiscounts(Order order)
        {
            // The ids are copied into a list before any removal, so the removals do not change the
            // sequence being enumerated.
            var ids = order.Discounts.Where(i => IsSystemSource(i.Source)).Select(i => i.Id).ToList();
            foreach (var id in ids)
                order.Discounts.Remove(id);
        }
    }
}
