/*
 * Decides whether a promotion may be applied to an order, and works out which order entries it
 * qualifies with and which it discounts. The public Validate overloads run the checks in a fixed
 * order: date, day and time window, then per-order limit, terminal, destination and section. Next
 * come item qualification through EnsureOrderIsQualified, type-specific entry checks, and the
 * rules on prior and later reductions. A failed check throws PromotionException or a related
 * exception instead of returning a flag. Many branches compare a decimal state version against
 * thresholds, so one order can be judged by the rules of the version its state carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Syrator;
using Syrator.Collections.Generic;

using Pos.Clients;
using Pos.Exceptions;
using Pos.Resources;
using Pos.Settings;
using TerminalType = Pos.Clients.TerminalType;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Utility;

namespace Pos.Reductions
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share nothing except the order, promotion
    /// and settings passed to them.
    /// </summary>
    public class PromotionHelper
    {
        /// <summary>
        /// Throws PromotionException unless every qualification of the promotion is met by the
        /// order. It first picks the entries allowed to count, using version-dependent rules about
        /// promotions already on them. It then groups the active items and gift cards by catalog
        /// ItemId and passes each qualification to the quantity or amount validator. Qualifications
        /// of any other type fall through the switch unchecked, and a promotion with no
        /// qualifications returns without error.
        /// </summary>
        public static void EnsureOrderIsQualified(
            decimal currentStateVersion,
            Pos.State.Order order,
            Promotion promotion,
            ILocationSettings settings,
            int orderPromotionId = 0)
        {
            // Every branch below replaces this empty list, so it only serves as the declared type.
            var orderEntries = new List<OrderEntry>();

            // From 49.0005 an entry counts if the promotion allows prior item promotions, or if
            // none of the entry's promotions has equal or higher priority apart from the record
            // being re-validated. Each `?.Any(...) == false` yields false when the cast fails or
            // Promotions is null, so such entries drop out unless AllowPriorItemPromotions is set.
            // For example, with promotion priority 2, an item holding a priority-1 promotion
            // stays, and one holding a priority-3 promotion is excluded.
            if(currentStateVersion >= 49.0005M)
            {
                orderEntries = order.Entries.Where(i => promotion.AllowPriorItemPromotions
                    || (i as OrderGiftCard)?.Promotions?.Any(promo => promo.Priority >= promotion.Priority && promo.OrderPromotionId != orderPromotionId) == false
                    || (i as OrderItem)?.Promotions?.Any(promo => promo.Priority >= promotion.Priority && promo.OrderPromotionId != orderPromotionId) == false).ToList();
            }
            else if ((currentStateVersion >= 32.01M && currentStateVersion < 32.20M) || 
                (currentStateVersion >= 31.95M && currentStateVersion < 31.9923M))
            {
                // In these two version bands, any promotion on the entry excludes it, including
                // the record that is being re-validated.
                orderEntries = order.Entries.Where(i => promotion.AllowPriorItemPromotions
                    || (i as OrderGiftCard)?.Promotions?.Any() == false
                    || (i as OrderItem)?.Promotions?.Any() == false).ToList();
            }
            else if (currentStateVersion >= 32.20M || (currentStateVersion >= 31.9923M && currentStateVersion < 32.00M))
            {
                // This branch runs from 32.20 up to just below 49.0005, and from 31.9923 up to
                // just below 32.00. Here only promotions other than orderPromotionId exclude an
                // entry, so re-validating a promotion does not disqualify its own entries.
                orderEntries = order.Entries.Where(i => promotion.AllowPriorItemPromotions
                    || (i as OrderGiftCard)?.Promotions?.Any(j => j.OrderPromotionId != orderPromotionId) == false
                    || (i as OrderItem)?.Promotions?.Any(j => j.OrderPromotionId != orderPromotionId) == false).ToList();
            }
            else
            {
                // This branch covers versions below 31.95 and those from 32.00 up to just below
                // 32.01. All entries may count, whatever promotions they already carry.
                orderEntries = order.Entries.ToList();
            }

            // This draws from all entries, not from the filtered list above. Non-item entries
            // become a blank OrderItem, so the filter and the null guard on Modifiers still apply
            // to them.
            var lineItems = order.Entries.Select(entry => entry as OrderItem ?? new OrderItem()).Where((item) => !item.Cleared && !item.Deleted && !item.Voided);
            // Nested modifiers are reached through Traverse over each modifier's Modifiers. The
            // query is deferred, so each validator that enumerates it walks the entries again. The
            // validators use it only from version 34.10 on.
            var modifierIds = lineItems.SelectMany((item) => (item.Modifiers ?? new OrderItemModifiers())).Traverse((m) => m.Modifiers);

            // Cleared, deleted and voided items cannot help a qualification. Gift cards below are
            // excluded only when Deleted.
            var items = orderEntries.Select(entry => entry as OrderItem).Where((item) => item != null && !item.Cleared && !item.Deleted && !item.Voided);
            // Keys are catalog ItemIds, so every line of the same product lands in one list. For
            // example, two burger lines with ItemId 7 give key 7 mapped to both entries.
            var itemsByItemId = items.GroupBy(x => x.ItemId).ToDictionary(kvp => kvp.Key, kvp => kvp.ToList());

            var giftCards = orderEntries.Select(entry => entry as OrderGiftCard).Where((item) => item != null && !item.Deleted);
            var giftCardsById = giftCards.GroupBy(x => x.ItemId).ToDictionary(kvp => kvp.Key, kvp => kvp.ToList());

            // Qualifications are checked in their stored order, and the first one that fails
            // throws, so later ones are not evaluated.
            foreach (var qualification in promotion.Qualifications)
            {
                // load the item ids from the item group itself which is necessary for the new version
                var itemIds = qualification.GetIncludedItemIds(settings.ItemGroups).ToIdList();

                switch (qualification.Type)
                {
                    case QualificationType.ItemQuantity:
                        // Qualifying entries are counted as one each. The count does not read any
                        // quantity field on an entry.
                        if (!ValidateItemQuantityPromotion(currentStateVersion, qualification, itemIds, itemsByItemId, giftCardsById, promotion, modifierIds))
                        {
                            var quantity = qualification.Amount;

                            string errorMessage = String.Empty;
                            // A zero Amount selects the message that takes only the promotion
                            // name. Otherwise the required count is shown truncated to an integer,
                            // so 2.7 appears as 2.
                            if (quantity == decimal.Zero)
                            {
                                errorMessage = String.Format(UserMessages.PromotionRequirement2_1, promotion.Name, promotion.Name);
                            }
                            else
                            {
                                errorMessage = String.Format(UserMessages.PromotionRequirement2_2, promotion.Name, (int)quantity, promotion.Name);
                            }

                            throw new PromotionException(errorMessage);
                        }
                        break;
                    case QualificationType.ItemAmount:
                        if (!ValidateItemAmountPromotion(currentStateVersion, qualification, itemIds, itemsByItemId, giftCardsById, promotion, modifierIds))
                        {
                            // The required amount is formatted with the "C" currency format of the
                            // current culture.
                            throw new PromotionException(
                                String.Format(
                                    UserMessages.PromotionRequirement1,
                                    promotion.Name,
                                    qualification.Amount.ToString("C"),
                                    promotion.Name));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the prices of items and gift cards whose catalog ItemId is listed, and returns true
        /// as soon as the running total reaches qualification.Amount. Example: Amount 10 with ids
        /// [5, 8], one item 5 at 4.00 and two items 8 at 3.00 each gives 4, then 7, then 10, so it
        /// returns true on the third entry. A repeated id adds its entries again. A zero Amount
        /// passes even with no matches, because 0 &gt;= 0.
        /// </summary>
        public static bool ValidateItemAmountPromotion(
            decimal currentStateVersion,
            Qualification qualification,
            IList<int> qualifiedItemIds,
            IDictionary<int, List<OrderItem>> itemsByItemId,
            IDictionary<int, List<OrderGiftCard>> giftCardsbyId,
            Promotion promotion,
            IEnumerable<OrderItemModifier> allModifiersFromOrderEntries)
        {
            // The running total is shared across all ids, so matches for different ids add up
            // toward the one threshold.
            var amount = decimal.Zero;

            foreach (var itemId in qualifiedItemIds)
            {
                List<OrderItem> items;
                // Holds only the latest entry's price; the total lives in amount.
                var price = 0.0M;
                if (itemsByItemId.TryGetValue(itemId, out items))
                {
                    foreach (var item in items)
                    {
                        price = item.Price;
                        amount += price;

                        // Only between 33.22 and 34.09 inclusive, each item's nested modifiers
                        // whose own ItemId is qualified add their price before the threshold test.
                        // A qualified modifier on a non-qualified item is not reached here.
                        if(currentStateVersion >= 33.22M && currentStateVersion <= 34.09M)
                        { 
                            amount += item.Modifiers.Traverse(m => m.Modifiers)
                                .Where(m => !m.Deleted && qualifiedItemIds.Contains(m.ItemId))
                                .Sum(m => m.Price);
                        }

                        // The test follows every entry, so the loop stops early once the total is
                        // reached.
                        if (amount >= qualification.Amount)
                        {
                            return true;
                        }
                    }
                }

                List<OrderGiftCard> giftCards;
                // Gift cards of the same id are added after that id's items, and they share the
                // same running total.
                if (giftCardsbyId.TryGetValue(itemId, out giftCards))
                {
                    foreach (var item in giftCards)
                    {
                        price = item.Price;
                        amount += price;
                        
                        if (amount >= qualification.Amount)
                        {
                            return true;
                        }
                    }
                }
            }

            // From 34.10 the qualified, non-deleted modifiers from every active line item are
            // added once, after the loops. This point is reached only if the entries alone fell
            // short. Example: Amount 10, entries total 8.00, qualified modifiers 2.50, giving
            // 10.50 and true.
            if(currentStateVersion >= 34.10M)
            {
                amount += allModifiersFromOrderEntries.Where(m => !m.Deleted && qualifiedItemIds.Contains(m.ItemId)).Sum(m => m.Price);
            }

            // The final test matches the early-exit rule: a total equal to Amount qualifies.
            if (amount < qualification.Amount)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Counts qualifying entries toward qualification.Amount truncated to an integer. Each item
        /// or gift card adds exactly one, and the count returns true as soon as it reaches the
        /// target. Example: Amount 2.9 becomes 2, so two matching lines pass. An Amount below 1
        /// truncates to 0 and passes even with no matching entries. Modifiers count under the same
        /// version rules as in the amount validator.
        /// </summary>
        public static bool ValidateItemQuantityPromotion(
            decimal currentStateVersion,
            Qualification qualification,
            IList<int> qualifiedItemIds,
            IDictionary<int, List<OrderItem>> itemsByItemId,
            IDictionary<int, List<OrderGiftCard>> giftCardsbyId,
            Promotion promotion,
            IEnumerable<OrderItemModifier> allModifiersFromOrderEntries)
        {
            // A decimal counter is used so it can be compared with the truncated Amount and can
            // take the modifier counts added below.
            var quantity = decimal.Zero;

            foreach (var itemId in qualifiedItemIds)
            {
                List<OrderItem> items;
                if (itemsByItemId.TryGetValue(itemId, out items))
                {
                    foreach (var item in items)
                    {
                        quantity++;
                        if (currentStateVersion >= 33.22M && currentStateVersion <= 34.09M)
                        { 
                            // Between 33.22 and 34.09 each qualified, non-deleted nested modifier
                            // of the item counts as one more unit. For example, a qualified burger
                            // with two qualified modifiers adds 3.
                            quantity += (decimal)item.Modifiers.Traverse(m => m.Modifiers)
                                .Where(m => !m.Deleted && qualifiedItemIds.Contains(m.ItemId))
                                .Count();
                        }

                        if (quantity >= (int)qualification.Amount)
                        {
                            return true;
                        }
                    }
                }

                List<OrderGiftCard> giftCards;
                if (giftCardsbyId.TryGetValue(itemId, out giftCards))
                {
                    foreach (var item in giftCards)
                    {
                        quantity++;
                        // Gift cards share the counter with items, so one item and one gift card
                        // meet a target of 2.
                        if (quantity >= (int)qualification.Amount)
                        {
                            return true;
                        }
                    }
                }
            }

            if (currentStateVersion >= 34.10M)
            {                
                // From 34.10 qualified modifiers across all active line items are counted once,
                // after the per-id loops.
                quantity += allModifiersFromOrderEntries
                    .Where(m => !m.Deleted && qualifiedItemIds.Contains(m.ItemId))
                    .Count();
            }

            if (quantity < (int)qualification.Amount)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Reads the AutomaticallyApply flag for the promotion's type. It casts by the Type value,
        /// so Type must match the runtime subclass or the cast throws InvalidCastException. Coupons
        /// and any type not listed return false.
        /// </summary>
        public static bool IsAutomaticallyApplied(Promotion promotion)
        {
            switch (promotion.Type)
            {
                case PromotionType.Bogo:
                    return ((BogoPromotion)promotion).AutomaticallyApply;
                case PromotionType.Combo:
                    return ((ComboPromotion)promotion).AutomaticallyApply;
                case PromotionType.Coupon:
                    return false;
                case PromotionType.GiftCard:
                    return ((GiftCardPromotion)promotion).AutomaticallyApply;
                case PromotionType.OrderReduction:
                    return ((OrderReductionPromotion)promotion).AutomaticallyApply;
            }
            return false;
        }

        /// <summary>
        /// Returns true when date ranges are not enforced. Otherwise the date part of the given
        /// time must lie between StartDate and EndDate, both ends inclusive.
        /// </summary>
        public static bool IsDateValid(Promotion promotion, DateTime date, decimal currentStateVersion)
        {
            if (!promotion.EnforceDateRanges)
                return true;

            // In these version bands, a time after midnight inside a window that wraps midnight is
            // counted as the previous day. With a 22:00 to 02:00 window, Tuesday at 01:00 is
            // judged as Monday, so a promotion ending on Monday still accepts it.
            if((currentStateVersion >=36.0590M && currentStateVersion<37.0000M) || 
                (currentStateVersion >=37.0220M && currentStateVersion<38.0000M) ||
                currentStateVersion >=38.0180M)
            {
                if (PromotionHelper.IsPastMidnight(promotion, date))
                    date = date.AddDays(-1.0);
            }
           
            // Only date parts are compared, so times of day on StartDate and EndDate play no part.
            if (date.Date < promotion.StartDate.Date
                || date.Date > promotion.EndDate.Date)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when days are not enforced. Otherwise it returns the promotion's flag for
        /// the weekday of the given time. Under the same version bands as IsDateValid, an
        /// after-midnight time in a wrapping window uses the previous weekday. Example: window
        /// 23:00 to 01:00, order Saturday 00:30, checked against the Friday flag.
        /// </summary>
        public static bool IsDayValid(Promotion promotion, DateTime date, decimal currentStateVersion)
        {
            if (!promotion.EnforceDays)
                return true;

            if ((currentStateVersion >= 36.0590M && currentStateVersion < 37.0000M) ||
                (currentStateVersion >= 37.0220M && currentStateVersion < 38.0000M) ||
                currentStateVersion >= 38.0180M)
            {
                if (PromotionHelper.IsPastMidnight(promotion, date))
                    date = date.AddDays(-1.0);
            }
            
            var dayIsValid = false;
            // The switch covers all seven DayOfWeek values, so dayIsValid always ends up as one of
            // the promotion's day flags.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    dayIsValid = promotion.Sunday;
                    break;
                case DayOfWeek.Monday:
                    dayIsValid = promotion.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    dayIsValid = promotion.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    dayIsValid = promotion.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    dayIsValid = promotion.Thursday;
                    break;
                case DayOfWeek.Friday:
                    dayIsValid = promotion.Friday;
                    break;
                case DayOfWeek.Saturday:
                    dayIsValid = promotion.Saturday;
                    break;
            }

            return dayIsValid;
        }

        /// <summary>
        /// Returns true when the promotion needs no qualification. Otherwise the item must appear
        /// in the included ids of at least one qualification, resolved from the location's item
        /// groups. If the promotion has no qualifications, the result is false. Filtering out empty
        /// lists cannot change the result, since an empty list contains no id.
        /// </summary>
        public static bool IsItemQualifier(Promotion promotion, int itemId, ILocationSettings settings)
        {
            // If promotion doesn't need to qualify
            if (!promotion.Qualify)
                return true;

            // Else, loop through all qualifications passed
            var itemQualificationGroups = promotion.Qualifications
                .Select(q => q.GetIncludedItemIds(settings.ItemGroups).ToList())
                .Where(qualifyingItemIds => qualifyingItemIds.Any());

            // And look to see if which are qualifying item groups (ie not empty)
            return itemQualificationGroups.Any(
                qualifyingItemIds => qualifyingItemIds.Contains(itemId));
        }

        /// <summary>
        /// Same logic as IsItemQualifier, but the item groups are passed in directly rather than
        /// read from ILocationSettings. The stateless validation path relies on this version.
        /// </summary>
        public static bool IsItemQualifier_Stateless(Promotion promotion, int itemId, ItemGroups itemGroups)
        {
            if (!promotion.Qualify)
                return true;
            var itemQualificationGroups = promotion.Qualifications
                .Select(q => q.GetIncludedItemIds(itemGroups).ToList())
                .Where(qualifyingItemIds => qualifyingItemIds.Any());
            return itemQualificationGroups.Any(
                qualifyingItemIds => qualifyingItemIds.Contains(itemId));
        }

        /// <summary>
        /// True only when time ranges are enforced, EndTime's time of day is earlier than
        /// StartTime's (the window wraps midnight), and the given time is before the end. Example:
        /// with start 22:00 and end 02:00, 01:30 is true and 23:00 is false, since 23:00 still
        /// falls on the start day. Date parts of StartTime and EndTime are ignored.
        /// </summary>
        public static bool IsPastMidnight(Promotion promotion, DateTime dtTime)
        {
            var startTime = promotion.StartTime.TimeOfDay;
            var endTime = promotion.EndTime.TimeOfDay;

            return promotion.EnforceTimeRanges && dtTime.TimeOfDay < endTime && endTime < startTime;
        }

        /// <summary>
        /// Returns true when time ranges are not enforced. Which comparison applies depends on the
        /// state version.
        /// </summary>
        public static bool IsTimeValid(Promotion promotion, DateTime dtTime, decimal currentStateVersion)
        {
            if (!promotion.EnforceTimeRanges)
                return true;

            if ((currentStateVersion >= 36.0590M && currentStateVersion < 37.0000M) ||
                (currentStateVersion >= 37.0220M && currentStateVersion < 38.0000M) ||
                currentStateVersion >= 38.0180M)
            { 
                // Bounds are exclusive here. With 22:00 to 02:00, both 23:00 and 01:00 pass, 12:00
                // fails, and exactly 22:00 fails. When start equals end, the first branch applies,
                // and no time can be both after and before it, so every time fails.
                var time = dtTime.TimeOfDay;
                var startTime = promotion.StartTime.TimeOfDay;
                var endTime = promotion.EndTime.TimeOfDay;

                // If the promotion doesn't span past midnight...
                if (endTime >= startTime)
                    // If time is before end and after start, it should be valid
                    return time < endTime && time > startTime;

                // endTime < startTime
                // else If time is before end OR after start, it should be valid
                return time < endTime || time > startTime;
            }
            else
            { 
                // Before those bands, the window is inclusive at both ends and is read as start to
                // end within one day, with no wrap past midnight.
                if (dtTime.TimeOfDay < promotion.StartTime.TimeOfDay
                    || dtTime.TimeOfDay > promotion.EndTime.TimeOfDay)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when terminals are not limited. Otherwise the terminal type is mapped to a
        /// ValidTerminalType flag. A mapping of None rejects the terminal outright. Any other flag
        /// must have all of its bits set in the promotion's ValidTerminalTypes mask.
        /// </summary>
        public static bool IsValidTerminalType(Promotion promotion, TerminalType terminalType)
        {
            if (!promotion.LimitTerminals)
                return true;

            var validType = TerminalHelper.GetValidType(terminalType);
            if (validType == ValidTerminalType.None)
                return false;

            return (promotion.ValidTerminalTypes & validType) == validType;
        }

        /// <summary>
        /// Removes from the order every applied promotion whose definition limits destinations and
        /// does not list the order's DestinationId. Promotions without that limit are left
        /// untouched. Each PromotionId is looked up through the settings indexer.
        /// </summary>
        public static void RemoveInvalidPromotions(ILocationSettings settings, Pos.State.Order order)
        {
            // ToArray takes a snapshot before any removal, so removing from order.Promotions below
            // does not change the sequence being looped over.
            var keepers = order.Promotions
                .Select(i => new { OrderPromotion = i, Promotion = settings.Promotions[i.PromotionId] })
                .Where(i => i.Promotion.LimitDestinations)
                .ToArray();

            foreach (var keeper in keepers)
            {
                // For a promotion that limits destinations, an empty ValidDestinationIds list
                // means it is always removed.
                if (!keeper.Promotion.ValidDestinationIds.Any(i => i == order.DestinationId))
                    order.Promotions.Remove(keeper.OrderPromotion);
            }
        }

        /// <summary>
        /// Runs the checks that need no item data, in a fixed order: null, active, order closed,
        /// date, day, then time. The first failure throws, so a later condition is reported only
        /// once the earlier ones pass.
        /// </summary>
        public static void Validate(DateTime promotionTime, Promotion promotion, Pos.State.Order order, List<IdList> idLists, decimal state)
        {
            if (promotion == null)
                throw new InvalidPromotionException();

            if (!promotion.Active)
                throw new InactivePromotionException();

            if (order.Closed)
                throw new OrderClosedException();

            switch (promotion.Type)
            {
                case PromotionType.Bogo:
                    break;
                case PromotionType.OrderReduction:
                    break;
                case PromotionType.Coupon:
                    break;
                case PromotionType.GiftCard:
                    break;
                case PromotionType.Combo:
                    break;
            }
            
            // The message shows the configured range as short date strings in the current culture.
            if (!PromotionHelper.IsDateValid(promotion, promotionTime, state))
            {
                throw new PromotionException(string.Format("Promotion valid between {0} and {1}.",
                    promotion.StartDate.ToShortDateString(),
                    promotion.EndDate.ToShortDateString()));
            }

            if (!PromotionHelper.IsDayValid(promotion, promotionTime, state))
            {
                // Days are gathered from Sunday to Saturday, so the message lists them in that
                // order.
                var days = new List<string>();

                if (promotion.Sunday)
                    days.Add("Sunday");
                if (promotion.Monday)
                    days.Add("Monday");
                if (promotion.Tuesday)
                    days.Add("Tuesday");
                if (promotion.Wednesday)
                    days.Add("Wednesday");
                if (promotion.Thursday)
                    days.Add("Thursday");
                if (promotion.Friday)
                    days.Add("Friday");
                if (promotion.Saturday)
                    days.Add("Saturday");

                // With no day flag set, IsDayValid has returned false for every date, so this
                // message names the configuration as the cause.
                if (days.Count == 0)
                    throw new PromotionException("Promotion is misconfigured. It is not valid on any day.");

                if (days.Count == 1)
                    throw new PromotionException(string.Format("Promotion is only valid on {0}.",
                        days[0]));

                if (days.Count == 2)
                    throw new PromotionException(string.Format("Promotion is only valid on {0} and {1}.",
                        days[0],
                        days[1]));

                // For three or more days, the names are joined with commas and the last pair with
                // "and". For example, Monday, Wednesday and Friday produce "Monday, Wednesday and
                // Friday".
                var daysSB = new StringBuilder();

                for (int i = 0; i < days.Count; i++)
                {
                    if (i == 0)
                        daysSB.Append(days[0]);
                    else if (i == days.Count - 1)
                    {
                        daysSB.Append(" and ");
                        daysSB.Append(days[i]);
                    }
                    else
                    {
                        daysSB.Append(", ");
                        daysSB.Append(days[i]);
                    }
                }

                throw new PromotionException(string.Format("Promotion is valid on {0}.", daysSB.ToString()));
            }

            // The window is shown with short time strings. Date parts of StartTime and EndTime are
            // not displayed.
            if (!PromotionHelper.IsTimeValid(promotion, promotionTime, state))
            {
                throw new PromotionException(string.Format("Promotion valid between {0} and {1}.",
                    promotion.StartTime.ToShortTimeString(),
                    promotion.EndTime.ToShortTimeString()));
            }
        }

        /// <summary>
        /// Uses the dataset's CurrentStateVersion and passes the dataset itself as the
        /// ILocationSettings argument of the full overload.
        /// </summary>
        public static void Validate(Promotion promotion, Pos.State.Order order, List<IdList> idLists, Pos.State.DataSet dataset, out IdList orderItemIds, out IdList requiredItemIds, int orderPromotionId = 0)
        {
            Validate(promotion, order, idLists, dataset, dataset.CurrentStateVersion, out orderItemIds, out requiredItemIds, orderPromotionId);
        }

        /// <summary>
        /// Main validation. Both out lists start empty. Bogo, Coupon and GiftCard take them from
        /// idLists; OrderReduction computes them; Combo leaves them empty. Required ids are the
        /// qualifying entries, and order item ids are the entries to discount.
        /// IsWebServiceCalculateMode only changes the OrderReduction path for
        /// customer-portal-mobile orders in the 50.0080 to 50.0140 band. Any failed rule throws.
        /// </summary>
        public static void Validate(Promotion promotion, Pos.State.Order order, List<IdList> idLists, ILocationSettings settings, decimal stateVersion, out IdList orderItemIds, out IdList requiredItemIds, int orderPromotionId = 0, bool IsWebServiceCalculateMode = false)
        {
            // Future orders are judged at their pickup time converted to location time, so date,
            // day and time windows apply to when the order will be collected.
            var time = order.IsFutureOrder ? settings.Options.Location.GetLocalTime(order.FutureOrder.PickupTime) : settings.Options.Location.GetCurrentTime();
            Validate(time, promotion, order, idLists, stateVersion);

            // Counts copies of this promotion already on the order, leaving out the record being
            // re-validated. With MaximumPerOrder 2 and two copies present, adding a third throws.
            // Re-validating one of those two counts only 1, so it passes.
            var curPromo = order.Promotions.Except(orderPromotionId).GetCountOfPromotion(promotion.Id);
            if (promotion.EnforceMaximumPerOrder && curPromo >= promotion.MaximumPerOrder)
                throw new PromotionException(string.Format(UserMessages.PromotionLimitMessage, promotion.MaximumPerOrder, promotion.Name));

            // The terminal type is resolved from the order's TerminalId against the configured
            // terminals. The check after it throws with the type's display name.
            var terminalType = Pos.Clients.TerminalHelper.GetTypeById(order.TerminalId, settings.Terminals);
            PromotionHelper.ValidateTerminalType(promotion, terminalType);

            // The destination is looked up only to put its name in the message.
            if (!promotion.IsDestinationValid(order.DestinationId))
            {
                var destination = settings.Destinations.GetById(order.DestinationId);
                throw new PromotionException(String.Format(UserMessages.PromotionNotValidForMessage, promotion.Name, destination.Name));
            }

            if (!promotion.IsSectionValid(order.SectionId))
            {
                var section = settings.Sections.GetById(order.SectionId);
                throw new PromotionException(String.Format(UserMessages.PromotionNotValidForMessage, promotion.Name, section.Name));
            }

            // Qualification runs before the type checks, so a missing qualifier is reported ahead
            // of any per-entry conflict.
            if (promotion.Qualify)
                PromotionHelper.EnsureOrderIsQualified(stateVersion, order, promotion, settings, orderPromotionId);
            
            orderItemIds = new IdList();
            requiredItemIds = new IdList();

            switch (promotion.Type)
            {
                case PromotionType.Bogo:
                    BogoPromotion bogo = (BogoPromotion)promotion;
                    // For these types idLists must hold at least two lists. Index 0 holds the
                    // required (qualifying) entry ids and index 1 the entries to discount.
                    requiredItemIds = idLists[0];
                    orderItemIds = idLists[1];

                    // From 33.22, entries are fetched with the third argument set to true and
                    // treated as IPromotionRelatedItem. This lets modifier entries take part, and
                    // the checks below handle them. Earlier versions look up OrderItem only.
                    if (stateVersion >= 33.22M)
                    {
                        foreach (var orderEntryId in requiredItemIds)
                        {
                            // A required id that does not resolve to a promotion-related entry is
                            // skipped rather than rejected.
                            var item = order.Entries.GetById(orderEntryId, stateVersion, true) as IPromotionRelatedItem;
                            if (item != null)
                            {
                                // An entry that already qualifies an active copy of this same
                                // promotion, apart from the record being re-validated, cannot
                                // qualify it again.
                                if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(orderItemPromotion => orderItemPromotion.PromotionId == promotion.Id))
                                {
                                    throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                                }
                            }
                        }

                        foreach (var orderEntryId in orderItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, true) as IPromotionRelatedItem;

                            // The same rule applies to discounted entries: one entry cannot be
                            // discounted twice by the same promotion.
                            if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(orderItemPromotion => orderItemPromotion.PromotionId == promotion.Id))
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }

                            // From 34.01 conflicts with other promotions are checked too, unless
                            // the promotion allows prior item or modifier promotions.
                            if (stateVersion >= 34.01M)
                            {
                                // From 48.0060, customer-portal-mobile orders compare against the
                                // other promotions' required (qualifying) ids. All other sources
                                // compare against the ids those promotions discount.
                                if (stateVersion >= 48.0060M && order.Source == OrderSource.CustomerPortalMobile)
                                {
                                    if (item.Type == OrderEntryType.Item && !promotion.AllowPriorItemPromotions)
                                    {
                                        // Below 49.0005 every order promotion is considered. From
                                        // 49.0005 only those with equal or higher priority are, so
                                        // a lower-priority promotion does not block this one.
                                        if (order.Promotions.Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Any(i => i.RequiredOrderItemIds.Contains(orderEntryId)))
                                        {
                                            throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfPromotion, promotion.Name));
                                        }
                                    }
                                }
                                else if (item.Type == OrderEntryType.Item && !promotion.AllowPriorItemPromotions)
                                {
                                    if (order.Promotions.Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Any(i => i.OrderItemIds.Contains(orderEntryId)))
                                    {
                                        throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfPromotion, promotion.Name));
                                    }
                                }

                                // For a modifier entry, the ids of its parent item's direct
                                // modifiers are gathered. The promotion is rejected if a
                                // considered order promotion already discounts any of them, so one
                                // promotion per parent's modifier set. In the listed version
                                // bands, the check runs only when a parent is found; in other
                                // versions it runs unconditionally.
                                if (item.Type == OrderEntryType.ModifierItem && !promotion.AllowPriorModifierPromotions)
                                {
                                    var modifier = item as OrderItemModifier;
                                    var itemParent = order.GetParentOrderItem(modifier, stateVersion);
                                    if (!((stateVersion >= 35.0330M && stateVersion < 36.0010M)||
                                        (stateVersion >= 36.0270M && stateVersion < 37.0000M)||
                                        stateVersion >= 37.0030M) ||
                                        itemParent != null)
                                    {

                                        // Only the parent's direct modifiers are taken; nested
                                        // ones are not included here.
                                        var itemModifierIds = itemParent.Modifiers.Select(i => i.Id);
                                        if (order.Promotions.Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Any(i => i.OrderItemIds.Any(j => itemModifierIds.Contains(j))))
                                        {
                                            throw new PromotionException(String.Format(UserMessages.ItemsModifierAlreadyPartOfPromotion, itemParent.Description));
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        foreach (var orderEntryId in requiredItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                            if (item != null)
                            {
                                if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(p => p.PromotionId == promotion.Id))
                                {
                                    throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                                }
                            }
                        }

                        foreach (var orderEntryId in orderItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                            if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(p => p.PromotionId == promotion.Id))
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }
                    // Before 33.13, a Bogo without a discounted item group skips the group check
                    // below.
                    if (bogo.DiscountedItemGroupId == 0 && stateVersion < 33.13M)
                        break;

                    // Resolves the promotion's discounted product ids from the location's item
                    // groups.
                    var itemIds = bogo.GetIncludedItemIds(settings.ItemGroups).ToList();

                    // At least one discounted entry must have a catalog ItemId in the promotion's
                    // group. Example: three discounted entries with one match passes; no match
                    // throws PromotionItemValidation.
                    if (stateVersion >= 33.22M)
                    {
                        int itemCount = 0;
                        foreach (var orderEntryId in orderItemIds)
                        {
                            var itemPromo = order.Entries.GetById(orderEntryId, stateVersion, true) as IPromotionRelatedItem;

                            // The new path skips ids that do not resolve.
                            if (itemPromo != null && itemIds.Contains(itemPromo.ItemId))
                            {
                                itemCount++;
                            }
                        }

                        if (itemCount == 0)
                        {
                            throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                        }
                    }
                    else
                    {
                        // The pre-33.22 path looks up OrderItem only.
                        int itemCount = 0;
                        foreach (var orderEntryId in orderItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;
                            if (itemIds.Contains(item.ItemId))
                            {
                                itemCount++;
                            }
                        }

                        if (itemCount == 0)
                        {
                            throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                        }
                    }

                    break;
                case PromotionType.Coupon:
                    // The coupon's required entries reject the same promotion when it is not
                    // deleted, skipping the re-validated record. Its discounted entries use
                    // GetActiveExceptPromotions instead.
                    CouponPromotion coupon = (CouponPromotion)promotion;
                    requiredItemIds = idLists[0];
                    orderItemIds = idLists[1];

                    foreach (var orderEntryId in requiredItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                        foreach (var promo in item.Promotions.Except(orderPromotionId))
                        {
                            if (!promo.Deleted && promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }

                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                        foreach (var promo in item.Promotions.GetActiveExceptPromotions(orderPromotionId))
                        {
                            if (promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }

                    // From 49.0100 the ids come from GetDiscountableItemIdSet, and only when the
                    // coupon has discounted item groups. Otherwise the list stays empty and the
                    // count below stays at zero. Earlier versions use GetIncludedItemIds.
                    List<int> comboPriceItemIds = new List<int>();
                    if (coupon.DiscountedItemGroupId == 0 && stateVersion < 33.13M)
                        break;

                    if (stateVersion >= 49.0100M)
                    { 
                        if(coupon.DiscountedItemGroups.Any())
                            comboPriceItemIds = coupon.GetDiscountableItemIdSet(settings.ItemGroups).ToList();
                    }
                    else
                    { 
                        comboPriceItemIds = coupon.GetIncludedItemIds(settings.ItemGroups).ToList();
                    }

                    // At least one discounted entry must belong to the resolved id list, or
                    // PromotionItemValidation is thrown.
                    int itemCounter = 0;
                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;
                        if (comboPriceItemIds.Contains(item.ItemId))
                        {
                            itemCounter++;
                        }
                    }

                    if (itemCounter == 0)
                    {
                        throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                    }

                    break;
                case PromotionType.GiftCard:
                    // Gift card promotions follow the coupon pattern, but entries are looked up as
                    // OrderGiftCard. Both lists skip deleted and re-validated records.
                    GiftCardPromotion giftCardPromotion = (GiftCardPromotion)promotion;
                    
                    requiredItemIds = idLists[0];
                    orderItemIds = idLists[1];

                    foreach (var orderEntryId in requiredItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;

                        foreach (var promo in item.Promotions.Except(orderPromotionId))
                        {
                            if (!promo.Deleted && promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }
                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;

                        foreach (var promo in item.Promotions.Except(orderPromotionId))
                        {
                            if (!promo.Deleted && promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }
                    // Before 33.13, a gift card promotion with no discounted group skips the
                    // eligibility count.
                    if (giftCardPromotion.DiscountedItemGroupId == 0 && stateVersion < 33.13M)
                        break;

                    // At least one discounted gift card must have a catalog ItemId in this list.
                    var eligibleGiftCardItemIds = giftCardPromotion.GetIncludedItemIds(settings.ItemGroups).ToList();

                    int giftcardItemCounter = 0;
                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;
                        if (eligibleGiftCardItemIds.Contains(item.ItemId))
                        {
                            giftcardItemCounter++;
                        }
                    }

                    if (giftcardItemCounter == 0)
                    {
                        throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                    }

                    break;
                case PromotionType.OrderReduction:

                    // Order reductions compute their own id lists rather than reading them from
                    // idLists.
                    OrderReductionPromotion reduction = (OrderReductionPromotion)promotion;
                    
                    // From 31.93, OrderReductionValidation fills the lists. For
                    // customer-portal-mobile orders between 50.0080 and 50.0140, this happens only
                    // in web-service calculate mode, and the lists otherwise stay empty.
                    if (stateVersion >= 31.93M)
                    { 
                        if(stateVersion >= 50.0080M && stateVersion < 50.0140M && order.Source == OrderSource.CustomerPortalMobile)
                        {
                            if (IsWebServiceCalculateMode)
                                OrderReductionValidation(order, settings, stateVersion, out orderItemIds, out requiredItemIds, reduction);
                        }
                        else
                        {
                            OrderReductionValidation(order, settings, stateVersion, out orderItemIds, out requiredItemIds, reduction);
                        }

                        // From 44.0010 the order subtotal must reach OrderMinimum. From 44.0080
                        // its absolute value is used, so a subtotal of -30.00 is compared as 30.00
                        // and meets a 25.00 minimum.
                        if (stateVersion >= 44.0010M)
                        {
                            var orderValue = order.SubTotal;
                            if (stateVersion >= 44.0080M)
                            {
                                orderValue = Math.Abs(orderValue);
                            }

                            // In that portal-mobile band, the minimum is skipped in calculate mode
                            // and checked otherwise. DoesOrderMeetPromotionMinimum decides which
                            // versions apply it.
                            if(stateVersion >= 50.0080M && stateVersion < 50.0140M && order.Source == OrderSource.CustomerPortalMobile)
                            { 
                                if (!IsWebServiceCalculateMode && !DoesOrderMeetPromotionMinimum(order, stateVersion, orderPromotionId, orderValue, reduction))
                                {
                                    throw new PromotionException(String.Format(UserMessages.OrderDoesNotQualifyPromotionMinimum, reduction.OrderMinimum.ToString("C"), order.SubTotal.ToString("C")));
                                }
                            }
                            else if (!DoesOrderMeetPromotionMinimum(order, stateVersion, orderPromotionId, orderValue, reduction))
                            {
                                // The message shows the signed SubTotal, not the absolute value
                                // used in the comparison.
                                throw new PromotionException(String.Format(UserMessages.OrderDoesNotQualifyPromotionMinimum, reduction.OrderMinimum.ToString("C"), order.SubTotal.ToString("C")));
                            }
                        }
                    }
                    else
                    {
                        // Before 31.93, active items and non-deleted gift cards are counted when
                        // IsItemQualifier accepts their catalog id. Any other entry keeps id 0 and
                        // is still tested. No match throws, and then the signed subtotal must
                        // reach the minimum.
                        decimal eligibleAmount = 0.0M;
                        int itemCount = 0;
                        foreach (var entry in order.Entries)
                        {
                            int entryItemId = 0;
                            if (entry is OrderItem)
                            {
                                var orderItem = (OrderItem)entry;
                                if (orderItem.Cleared || orderItem.Deleted || orderItem.Voided)
                                {
                                    continue;
                                }

                                entryItemId = orderItem.ItemId;
                            }
                            if (entry is OrderGiftCard)
                            {
                                var orderGiftCard = (OrderGiftCard)entry;
                                if (orderGiftCard.Deleted)
                                {
                                    continue;
                                }

                                entryItemId = orderGiftCard.ItemId;
                            }

                            // validate if the current item is a part of the qualification
                            if (PromotionHelper.IsItemQualifier(promotion, entryItemId, settings))
                            {
                                eligibleAmount += entry.Price;
                                itemCount++;
                            }	
                        }

                        if (itemCount == 0)
                        {
                            throw new PromotionException(String.Format(UserMessages.PromotionNoEligibleItems, promotion.Name));
                        }

                        if (order.SubTotal < reduction.OrderMinimum)
                        {
                            throw new PromotionException(String.Format(UserMessages.OrderDoesNotQualifyPromotionMinimum, reduction.OrderMinimum.ToString("C"), order.SubTotal.ToString("C")));
                        }
                    }

                    break;
            }

            // Together these bands mean from 31.9925 up to just below 32.00, and every version
            // from 32.27 on.
            if ((stateVersion >= 31.9925M && stateVersion < 32.00M) ||
                ((stateVersion >= 32.27M && stateVersion < 33.00M) || stateVersion >= 33.00M))
            {
                // Any non-deleted manual discount blocks a promotion that disallows prior
                // reductions. So does any non-deleted applied promotion, filtered by priority from
                // 49.0005 on. The promotion being re-validated is excluded, so it cannot block
                // itself.
                if (!promotion.AllowPriorOrderReductions)
                {
                    if (order.Discounts.Any(x => !x.Deleted) || order.Promotions.Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Where(x => !x.Deleted && x.Id != orderPromotionId).Any())
                        throw new PromotionException(String.Format(UtilityResources.PromotionDoesNotAllowPriorReductions, promotion.Name));
                }

                // Each other non-deleted promotion on the order, priority-filtered from 49.0005,
                // is looked up in the settings. If one forbids later reductions, this promotion is
                // rejected. A null lookup makes the `?.` comparison false, so it is skipped.
                foreach (var orderPromoId in order.Promotions.Where(x => !x.Deleted && x.Id != orderPromotionId).Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Select(x => x.PromotionId))
                {
                    var promo = settings.Promotions.GetById(orderPromoId);
                    if (promo?.AllowLaterOrderReductions == false)
                        throw new PromotionException(String.Format(UtilityResources.PromotionDoesNotAllowLaterReductions, promotion.Name, promo.Name));
                }
            }
        }

        /// <summary>
        /// Builds the order reduction's id lists from the order's active items in two steps through
        /// ApplyPromotionHelper. Step one gathers the candidate promotion items once. Step two runs
        /// at least once and repeats while CanApplyPromotion is true, adding eligible and
        /// qualifying ids. Hash sets drop ids repeated across passes. An empty eligible list
        /// throws; the qualifying list may be empty.
        /// </summary>
        private static void OrderReductionValidation(Pos.State.Order order, ILocationSettings settings, decimal stateVersion, out IdList orderItemIds, out IdList requiredItemIds, OrderReductionPromotion orderReductionPromotion)
        {
            var orderItems = order.GetActiveItems().ToList();

            // Order Discounts - Step 1
            var promotionItems = Pos.State.Ordering.Reductions.ApplyPromotionHelper.GetOrderReductionPromotionItems(stateVersion, settings, order, orderItems, orderReductionPromotion, new Pos.State.OrderSettingsHelper());
            bool keepLooping = false;

            // get a qualifing list of ids
            HashSet<int> eligableIds = new HashSet<int>();
            HashSet<int> qualifyingIds = new HashSet<int>();

            do
            {
                // Order Discounts - Step 2
                var result = Pos.State.Ordering.Reductions.ApplyPromotionHelper.ProcessOrderReductionPromotionItems(stateVersion, settings, order, orderReductionPromotion, promotionItems);
                keepLooping = result.CanApplyPromotion;
                if (keepLooping)
                {
                    eligableIds.AddRange(result.EligibleOrderItemIds);
                    qualifyingIds.AddRange(result.QualifiedOrderItemIds);
                    // From 31.94 a successful pass ends the loop, so at most one pass adds ids.
                    // Earlier versions keep looping until a pass reports it cannot apply.
                    if (stateVersion >= 31.94M)
                        keepLooping = false;
                }
            } while (keepLooping);

            orderItemIds = eligableIds.ToIdList();
            requiredItemIds = qualifyingIds.ToIdList();

            if (orderItemIds.Count == 0)
                throw new PromotionException(String.Format(UserMessages.PromotionNoEligibleItems, orderReductionPromotion.Name));
        }

        /// <summary>
        /// Returns false only when the order value is below OrderMinimum under the rules of the
        /// state version. Below 44.0010 it always returns true.
        /// </summary>
        private static bool DoesOrderMeetPromotionMinimum(Pos.State.Order order, decimal stateVersion, int orderPromotionId,
            decimal orderValue, OrderReductionPromotion orderReductionPromotion)
        {
            var promotionValid = true;

            if (stateVersion >= 47.0090M)
            {
                // From 47.0090 the minimum is waived when an order promotion has Id equal to
                // orderPromotionId. Example: minimum 20, value 15; re-validating an existing
                // record returns true, while a new application with no matching record returns
                // false.
                if (!order.Promotions.Any(p => p.Id == orderPromotionId)
                    && orderValue < orderReductionPromotion.OrderMinimum)
                {
                    promotionValid = false;
                }
            }
            else
            {
                // Between 44.0010 and just below 47.0090, the value is compared plainly with no
                // waiver.
                if (stateVersion < 47.0090M && stateVersion >= 44.0010M)
                {
                    if (orderValue < orderReductionPromotion.OrderMinimum)
                        promotionValid = false;
                }
            }

            return promotionValid;
        }

        /// <summary>
        /// Wraps IsValidTerminalType and throws with the promotion name and the terminal type's
        /// display name.
        /// </summary>
        public static void ValidateTerminalType(Promotion promotion, TerminalType terminalType)
        {
            if (!PromotionHelper.IsValidTerminalType(promotion, terminalType))
                throw new PromotionException(
                    String.Format("The {0} promotion cannot be applied on {1}.",
                        promotion.Name, 
                        TerminalHelper.GetTypeName(terminalType)));
        }

        /// <summary>
        /// Runs the same sequence as the main Validate, but the caller passes the time, terminal
        /// type, destination, section, catalog items, item groups, options and promotion list.
        /// Nothing is read from ILocationSettings. Destination and section are used only for names
        /// in messages. It has no customer-portal-mobile branches. Coupons always use
        /// GetIncludedItemIds. The order minimum is compared directly, with no waiver for a
        /// re-validated record.
        /// </summary>
        public static void Validate_Stateless(Promotion promotion, Pos.State.Order order, List<IdList> idLists, DateTime promotionTime, TerminalType terminalType, Destination destination, Section section, Items items, ItemGroups itemGroups, Options options, decimal stateVersion, Promotions promotions, out IdList orderItemIds, out IdList requiredItemIds, int orderPromotionId = 0)
        {
            // The promotion time is used as given, with no future-order pickup conversion done
            // here.
            PromotionHelper.Validate(promotionTime, promotion, order, idLists, stateVersion);

            var curPromo = order.Promotions.Except(orderPromotionId).GetCountOfPromotion(promotion.Id);
            if (promotion.EnforceMaximumPerOrder && curPromo >= promotion.MaximumPerOrder)
                throw new PromotionException(String.Format(UserMessages.PromotionLimitMessage, promotion.MaximumPerOrder, promotion.Name));

            // The terminal type is supplied by the caller instead of being looked up from the
            // order's TerminalId.
            PromotionHelper.ValidateTerminalType(promotion, terminalType);

            if (!promotion.IsDestinationValid(order.DestinationId))
            {
                throw new PromotionException(String.Format(UserMessages.PromotionNotValidForMessage, promotion.Name, destination.Name));
            }

            if (!promotion.IsSectionValid(order.SectionId))
            {
                throw new PromotionException(String.Format(UserMessages.PromotionNotValidForMessage, promotion.Name, section.Name));
            }

            // Resolves qualifications through the ItemGroups overload of EnsureOrderIsQualified.
            if (promotion.Qualify)
                PromotionHelper.EnsureOrderIsQualified(stateVersion, order, promotion, itemGroups, orderPromotionId);

            orderItemIds = new IdList();
            requiredItemIds = new IdList();

            switch (promotion.Type)
            {
                case PromotionType.Bogo:
                    BogoPromotion bogo = (BogoPromotion)promotion;
                    requiredItemIds = idLists[0];
                    orderItemIds = idLists[1];

                    if (stateVersion >= 33.22M)
                    {
                        foreach (var orderEntryId in requiredItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, true) as IPromotionRelatedItem;
                            if (item != null)
                            {
                                if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(orderItemPromotion => orderItemPromotion.PromotionId == promotion.Id))
                                {
                                    throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                                }
                            }
                        }

                        foreach (var orderEntryId in orderItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, true) as IPromotionRelatedItem;

                            if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(orderItemPromotion => orderItemPromotion.PromotionId == promotion.Id))
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }

                            if (stateVersion >= 34.01M)
                            {

                                if (item.Type == OrderEntryType.Item && !promotion.AllowPriorItemPromotions)
                                {
                                    if (order.Promotions.Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Any(i => i.OrderItemIds.Contains(orderEntryId)))
                                    {
                                        throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfPromotion, promotion.Name));
                                    }
                                }

                                if (item.Type == OrderEntryType.ModifierItem && !promotion.AllowPriorModifierPromotions)
                                {
                                    var modifier = item as OrderItemModifier;
                                    var itemParent = order.GetParentOrderItem(modifier, stateVersion);
                                    if (!((stateVersion >= 35.0330M && stateVersion < 36.0010M) ||
                                        (stateVersion >= 36.0270M && stateVersion < 37.0000M) ||
                                        stateVersion >= 37.0030M) ||
                                        itemParent != null)
                                    {

                                        var itemModifierIds = itemParent.Modifiers.Select(i => i.Id);
                                        if (order.Promotions.Any(i => i.OrderItemIds.Any(j => itemModifierIds.Contains(j))))
                                        {
                                            throw new PromotionException(String.Format(UserMessages.ItemsModifierAlreadyPartOfPromotion, itemParent.Description));
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        foreach (var orderEntryId in requiredItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                            if (item != null)
                            {
                                if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(p => p.PromotionId == promotion.Id))
                                {
                                    throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                                }
                            }
                        }

                        foreach (var orderEntryId in orderItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                            if (item.Promotions.GetActiveExceptPromotions(orderPromotionId).Any(p => p.PromotionId == promotion.Id))
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }
                    // Same Bogo rules as the main path: before 33.13 a Bogo with no discounted
                    // group skips the group check, and otherwise at least one discounted entry
                    // must be in the group.
                    if (bogo.DiscountedItemGroupId == 0 && stateVersion < 33.13M)
                        break;

                    var itemIds = bogo.GetIncludedItemIds(itemGroups).ToList();

                    if (stateVersion >= 33.22M)
                    {
                        int itemCount = 0;
                        foreach (var orderEntryId in orderItemIds)
                        {
                            var itemPromo = order.Entries.GetById(orderEntryId, stateVersion, true) as IPromotionRelatedItem;

                            if (itemPromo != null && itemIds.Contains(itemPromo.ItemId))
                            {
                                itemCount++;
                            }
                        }

                        if (itemCount == 0)
                        {
                            throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                        }
                    }
                    else
                    {

                        int itemCount = 0;
                        foreach (var orderEntryId in orderItemIds)
                        {
                            var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;
                            if (itemIds.Contains(item.ItemId))
                            {
                                itemCount++;
                            }
                        }

                        if (itemCount == 0)
                        {
                            throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                        }
                    }

                    break;
                case PromotionType.Coupon:
                    CouponPromotion coupon = (CouponPromotion)promotion;
                    requiredItemIds = idLists[0];
                    orderItemIds = idLists[1];

                    foreach (var orderEntryId in requiredItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                        foreach (var promo in item.Promotions.Except(orderPromotionId))
                        {
                            if (!promo.Deleted && promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }

                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;

                        foreach (var promo in item.Promotions.GetActiveExceptPromotions(orderPromotionId))
                        {
                            if (promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }

                    if (coupon.DiscountedItemGroupId == 0 && stateVersion < 33.13M)
                        break;

                    // Unlike the main path, every version takes these ids from GetIncludedItemIds.
                    var comboPriceItemIds = coupon.GetIncludedItemIds(itemGroups).ToList();

                    int itemCounter = 0;
                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderItem;
                        if (comboPriceItemIds.Contains(item.ItemId))
                        {
                            itemCounter++;
                        }
                    }

                    if (itemCounter == 0)
                    {
                        throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                    }
                    break;
                case PromotionType.GiftCard:
                    GiftCardPromotion giftCardPromotion = (GiftCardPromotion)promotion;

                    requiredItemIds = idLists[0];
                    orderItemIds = idLists[1];

                    foreach (var orderEntryId in requiredItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;

                        foreach (var promo in item.Promotions.Except(orderPromotionId))
                        {
                            if (!promo.Deleted && promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyAQualifierForSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }
                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;

                        foreach (var promo in item.Promotions.Except(orderPromotionId))
                        {
                            if (!promo.Deleted && promo.PromotionId == promotion.Id)
                            {
                                throw new PromotionException(String.Format(UserMessages.ItemIsAlreadyPartOfSpecificPromotion, item.Description, promotion.Name));
                            }
                        }
                    }
                    foreach (var orderEntryId in requiredItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;

                        var isItemDeleted = item.Deleted;

                    }

                    if (giftCardPromotion.DiscountedItemGroupId == 0 && stateVersion < 33.13M)
                        break;

                    var eligibleGiftCardItemIds = giftCardPromotion.GetIncludedItemIds(itemGroups).ToList();

                    int giftcardItemCounter = 0;
                    foreach (var orderEntryId in orderItemIds)
                    {
                        var item = order.Entries.GetById(orderEntryId, stateVersion, false) as OrderGiftCard;
                        if (eligibleGiftCardItemIds.Contains(item.ItemId))
                        {
                            giftcardItemCounter++;
                        }
                    }

                    if (giftcardItemCounter == 0)
                    {
                        throw new PromotionException(String.Format(UserMessages.PromotionItemValidation, promotion.Name));
                    }

                    break;
                case PromotionType.OrderReduction:

                    OrderReductionPromotion reduction = (OrderReductionPromotion)promotion;
                    // From 31.93 this inlines the two-step order reduction process, calling the
                    // _Stateless variants of ApplyPromotionHelper with the supplied items, item
                    // groups and options.
                    if (stateVersion >= 31.93M)
                    {
                        var orderItems = order.GetActiveItems().ToList();

                        // Order Discounts - Step 1
                        var promotionItems = Pos.State.Ordering.Reductions.ApplyPromotionHelper.GetOrderReductionPromotionItems_Stateless(stateVersion, itemGroups, order, orderItems, options, reduction, new Pos.State.OrderSettingsHelper());
                        bool keepLooping = false;

                        // get a qualifing list of ids
                        HashSet<int> eligableIds = new HashSet<int>();
                        HashSet<int> qualifyingIds = new HashSet<int>();

                        // Same loop rule as OrderReductionValidation: from 31.94 one successful
                        // pass ends it, and earlier versions repeat while CanApplyPromotion holds.
                        do
                        {
                            // Order Discounts - Step 2
                            var result = Pos.State.Ordering.Reductions.ApplyPromotionHelper.ProcessOrderReductionPromotionItems_Stateless(stateVersion, items, itemGroups, order, reduction, promotionItems);
                            keepLooping = result.CanApplyPromotion;
                            if (keepLooping)
                            {
                                eligableIds.AddRange(result.EligibleOrderItemIds);
                                qualifyingIds.AddRange(result.QualifiedOrderItemIds);
                                if (stateVersion >= 31.94M)
                                    keepLooping = false;
                            }
                        } while (keepLooping);

                        orderItemIds = eligableIds.ToIdList();
                        requiredItemIds = qualifyingIds.ToIdList();

                        // No eligible entries means the reduction has nothing to discount, so it
                        // fails before the minimum is checked.
                        if (orderItemIds.Count == 0)
                            throw new PromotionException(String.Format(UserMessages.PromotionNoEligibleItems, reduction.Name));

                        if (stateVersion >= 44.0010M)
                        {
                            var orderValue = order.SubTotal;
                            if (stateVersion >= 44.0080M)
                            {
                                orderValue = Math.Abs(orderValue);
                            }

                            // From 44.0010 the value must reach the minimum, using the absolute
                            // value from 44.0080. Calculate mode and the re-validation waiver do
                            // not apply here.
                            if (orderValue < reduction.OrderMinimum)
                            {
                                throw new PromotionException(String.Format(UserMessages.OrderDoesNotQualifyPromotionMinimum, reduction.OrderMinimum.ToString("C"), order.SubTotal.ToString("C")));
                            }
                        }
                    }
                    else
                    {
                        // Before 31.93 the same entry walk as the main path is used, with
                        // IsItemQualifier_Stateless resolving ids from the supplied item groups.
                        decimal eligibleAmount = 0.0M;
                        int itemCount = 0;
                        foreach (var entry in order.Entries)
                        {
                            int entryItemId = 0;
                            if (entry is OrderItem)
                            {
                                var orderItem = (OrderItem)entry;
                                if (orderItem.Cleared || orderItem.Deleted || orderItem.Voided)
                                {
                                    continue;
                                }

                                entryItemId = orderItem.ItemId;
                            }
                            if (entry is OrderGiftCard)
                            {
                                var orderGiftCard = (OrderGiftCard)entry;
                                if (orderGiftCard.Deleted)
                                {
                                    continue;
                                }

                                entryItemId = orderGiftCard.ItemId;
                            }

                            // validate if the current item is a part of the qualification
                            if (PromotionHelper.IsItemQualifier_Stateless(promotion, entryItemId, itemGroups))
                            {
                                eligibleAmount += entry.Price;
                                itemCount++;
                            }
                        }

                        if (itemCount == 0)
                        {
                            throw new PromotionException(String.Format(UserMessages.PromotionNoEligibleItems, promotion.Name));
                        }

                        if (order.SubTotal < reduction.OrderMinimum)
                        {
                            throw new PromotionException(String.Format(UserMessages.OrderDoesNotQualifyPromotionMinimum, reduction.OrderMinimum.ToString("C"), order.SubTotal.ToString("C")));
                        }
                    }
                    break;
            }

            // The same prior and later reduction rules as the main path. Later-reduction flags are
            // read from the supplied promotions list.
            if ((stateVersion >= 31.9925M && stateVersion < 32.00M) ||
                ((stateVersion >= 32.27M && stateVersion < 33.00M) || stateVersion >= 33.00M))
            {
                if (!promotion.AllowPriorOrderReductions)
                {
                    if (order.Discounts.Any(x => !x.Deleted) || order.Promotions.Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Where(x => !x.Deleted && x.Id != orderPromotionId).Any())
                        throw new PromotionException(String.Format(UtilityResources.PromotionDoesNotAllowPriorReductions, promotion.Name));
                }

                foreach (var orderPromoId in order.Promotions.Where(x => !x.Deleted && x.Id != orderPromotionId).Where(i => stateVersion < 49.0005M || i.Priority >= promotion.Priority).Select(x => x.PromotionId))
                {
                    var promo = promotions.GetById(orderPromoId);
                    if (promo?.AllowLaterOrderReductions == false)
                        throw new PromotionException(String.Format(UtilityResources.PromotionDoesNotAllowLaterReductions, promotion.Name, promo.Name));
                }
            }
        }
        /// <summary>
        /// Same qualification rules as the ILocationSettings overload, but qualification ids are
        /// resolved from the given item groups.
        /// </summary>
        public static void EnsureOrderIsQualified(
            decimal currentStateVersion,
            Pos.State.Order order,
            Promotion promotion,
            ItemGroups itemGroups,
            int orderPromotionId = 0)
        {
            var orderEntries = new List<OrderEntry>();

            // Entry filtering matches the other overload version for version, including the
            // priority rule from 49.0005 and the exclusion of the re-validated record.
            if (currentStateVersion >= 49.0005M)
            {
                orderEntries = order.Entries.Where(i => promotion.AllowPriorItemPromotions
                    || (i as OrderGiftCard)?.Promotions?.Any(promo => promo.Priority >= promotion.Priority && promo.OrderPromotionId != orderPromotionId) == false
                    || (i as OrderItem)?.Promotions?.Any(promo => promo.Priority >= promotion.Priority && promo.OrderPromotionId != orderPromotionId) == false).ToList();
            }
            else if ((currentStateVersion >= 32.01M && currentStateVersion < 32.20M) ||
                (currentStateVersion >= 31.95M && currentStateVersion < 31.9923M))
            {
                orderEntries = order.Entries.Where(i => promotion.AllowPriorItemPromotions
                    || (i as OrderGiftCard)?.Promotions?.Any() == false
                    || (i as OrderItem)?.Promotions?.Any() == false).ToList();
            }
            else if (currentStateVersion >= 32.20M || (currentStateVersion >= 31.9923M && currentStateVersion < 32.00M))
            {
                orderEntries = order.Entries.Where(i => promotion.AllowPriorItemPromotions
                    || (i as OrderGiftCard)?.Promotions?.Any(j => j.OrderPromotionId != orderPromotionId) == false
                    || (i as OrderItem)?.Promotions?.Any(j => j.OrderPromotionId != orderPromotionId) == false).ToList();
            }
            else
            {
                orderEntries = order.Entries.ToList();
            }

            // As in the other overload, modifiers come from all active line items, not only the
            // filtered entries, and are counted only from 34.10.
            var lineItems = order.Entries.Select(entry => entry as OrderItem ?? new OrderItem()).Where((item) => !item.Cleared && !item.Deleted && !item.Voided);
            var modifierIds = lineItems.SelectMany((item) => (item.Modifiers ?? new OrderItemModifiers())).Traverse((m) => m.Modifiers);

            var items = orderEntries.Select(entry => entry as OrderItem).Where((item) => item != null && !item.Cleared && !item.Deleted && !item.Voided);
            var itemsByItemId = items.GroupBy(x => x.ItemId).ToDictionary(kvp => kvp.Key, kvp => kvp.ToList());

            var giftCards = orderEntries.Select(entry => entry as OrderGiftCard).Where((item) => item != null && !item.Deleted);
            var giftCardsById = giftCards.GroupBy(x => x.ItemId).ToDictionary(kvp => kvp.Key, kvp => kvp.ToList());

            // The first qualification that fails throws; any type other than ItemQuantity or
            // ItemAmount passes without a check.
            foreach (var qualification in promotion.Qualifications)
            {
                // load the item ids from the item group itself which is necessary for the new version
                var itemIds = qualification.GetIncludedItemIds(itemGroups).ToIdList();

                switch (qualification.Type)
                {
                    case QualificationType.ItemQuantity:
                        if (!ValidateItemQuantityPromotion(currentStateVersion, qualification, itemIds, itemsByItemId, giftCardsById, promotion, modifierIds))
                        {
                            var quantity = qualification.Amount;

                            string errorMessage = String.Empty;
                            if (quantity == decimal.Zero)
                            {
                                errorMessage = String.Format(UserMessages.PromotionRequirement2_1, promotion.Name, promotion.Name);
                            }
                            else
                            {
                                errorMessage = String.Format(UserMessages.PromotionRequirement2_2, promotion.Name, (int)quantity, promotion.Name);
                            }

                            throw new PromotionException(errorMessage);
                        }
                        break;
                    case QualificationType.ItemAmount:
                        if (!ValidateItemAmountPromotion(currentStateVersion, qualification, itemIds, itemsByItemId, giftCardsById, promotion, modifierIds))
                        {
                            throw new PromotionException(
                                String.Format(
                                    UserMessages.PromotionRequirement1,
                                    promotion.Name,
                                    qualification.Amount.ToString("C"),
                                    promotion.Name));
                        }
                        break;
                }
            }
        }
    }
}
