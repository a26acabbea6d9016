/*
 * Works out order-level values from location settings: it builds and checks discounts and
 * promotions, values promotions by type, works out lead and prep minutes, counts and checks
 * surcharges, lists future pickup slots, checks loyalty awards, finds end-of-day boundaries and
 * auto-numbers items. Almost every calculation takes a decimal state version and branches on
 * thresholds of it, so the same order can give different results under different versions.
 * Promotion values flow from ApplyPromotion into CalculateOrderPromotionValue, which hands each
 * promotion type to a private helper; the helpers share IsPromotionValidForItem and a
 * discountable-base wrapper. SeparateItems and its three helpers split candidate items into
 * qualifiers and discount targets, and they change item flags only once every requirement is met.
 */
namespace Pos.State
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator;
    using Syrator.Collections.Generic;
    using Clients;
    using Exceptions;
    using GeoCoding;
    using Loyalty;
    using Ordering;
    using Ordering.Calculation;
    using Reductions;
    using Settings;
    using TerminalType = Pos.Clients.TerminalType;
    using SingleUsePromotionProcessor = Pos.SingleUsePromotionProcessor;
    using PromotionType = Pos.PromotionType;
    using RoundingMethod = Pos.RoundingMethod;
    using OrderReductionType = Pos.OrderReductionType;
    using BogoPricingMethod = Pos.BogoPricingMethod;
    using QualificationType = Pos.QualificationType;
    using NumberingMethod = Pos.NumberingMethod;
    using SurchargeMethod = Pos.SurchargeMethod;
    using ScheduledEventType = Pos.ScheduledEventType;
    using Validation;
    using static Syrator.Collections.Generic.CollectionHelper;

    #endregion

    /// <summary>
    /// Declares no fields, so its results depend only on the arguments passed in. This instance is
    /// handed to the coupon calculator and to the discountable-base helper so those can call back
    /// into it.
    /// </summary>
    public class OrderSettingsHelper : IOrderSettingsHelper
    {
        #region IOrderSettingsHelper Members

        /// <summary>
        /// Refuses a deleted discount before doing any work. Otherwise it builds the OrderDiscount
        /// from all the given ids and amounts, validates it, and returns it. Any validation failure
        /// comes out of Validate rather than as a return value.
        /// </summary>
        public OrderDiscount ApplyDiscount(Order order, Discount discount, decimal amount, decimal percent,
            IdList orderItemIds, string name, Guid customerId, int employeeId, int approverEmployeeId, int forEmployeeId,
            int loyaltyAwardId, DiscountSource source, string externalLoyaltyAccount, decimal currentStateVersion,
            int currentTerminalId, ILocationSettings locationSettings, ILocationState state = null)
        {
            if (discount.IsDeleted)
            {
                throw new DiscountDeletedException();
            }

            OrderDiscount orderDiscount = DiscountHelper.CreateOrderDiscount(order, discount, amount, percent,
                orderItemIds, name, customerId, employeeId, approverEmployeeId, forEmployeeId, loyaltyAwardId, source,
                externalLoyaltyAccount, currentStateVersion);


            // Validation must come after creation because the validator is built around the
            // finished OrderDiscount. System-originated discounts are flagged through
            // IsSystemSource so the validator can treat them apart from manual ones.
            OrderDiscountValidatorFactory.Instance.Create(orderDiscount, order, locationSettings)
                .Validate(currentTerminalId, DiscountHelper.IsSystemSource(source), false, currentStateVersion, state);

            return orderDiscount;
        }

        public OrderPromotion ApplyPromotion(
            Order order,
            Promotion promotion,
            List<IdList> idLists,
            string name,
            int employeeId,
            int approverEmployeeId,
            string code,
            decimal currentStateVersion,
            ILocationSettings locationSettings,
            SingleUsePromotionProcessor processor = 0,
            int? externalOfferId = null)
        {
            // Validate turns the raw idLists into the filtered orderItemIds and
            // requiredOrderItemIds returned through out parameters. Only these filtered lists are
            // stored on the new promotion.
            PromotionHelper.Validate(
                promotion,
                order,
                idLists,
                locationSettings,
                currentStateVersion,
                out var orderItemIds,
                out var requiredOrderItemIds
            );
            // The new promotion takes its Id from the order's NextUniqueId. Nothing in this method
            // advances that counter.
            var orderPromotionNextUniqueId = order.NextUniqueId;

            // Amount starts at zero because the real value can only be worked out from this
            // finished object.
            var orderPromotion = new OrderPromotion
            {
                Amount = decimal.Zero,
                ApproverEmployeeId = approverEmployeeId,
                Code = code,
                Deleted = false,
                EmployeeId = employeeId,
                ExternalOfferId = externalOfferId,
                Id = orderPromotionNextUniqueId,
                IsSystemApplied = false,
                Name = name,
                OrderId = order.Id,
                OrderItemIds = orderItemIds,
                Priority = promotion.Priority,
                PromotionId = promotion.Id,
                PromotionProcessor = processor,
                RequiredOrderItemIds = requiredOrderItemIds
            };
            // Runs after construction because the calculators read PromotionId, OrderItemIds,
            // RequiredOrderItemIds, Priority and Id from the OrderPromotion itself.
            orderPromotion.Amount = CalculateOrderPromotionValue(order, orderPromotion, currentStateVersion, locationSettings);

            return orderPromotion;
        }

        /// <summary>
        /// Starts from the caller's futureOrderLeadTime, or the location minimum when none is
        /// given. Each threshold can only raise the value, so the result is the largest lead time
        /// among the base and all matching thresholds. Example: base 30, an ItemCount threshold
        /// (count 5, lead 45) and an OrderAmount threshold (lead 40) both match; the result is 45
        /// whatever their order. Comparisons are strict, so an order with exactly 5 unvoided items
        /// does not meet a count-5 threshold.
        /// </summary>
        public int CalculateLeadMinutes(Order order, ILocationSettings locationSettings, int? futureOrderLeadTime = null)
        {
            var orderLeadMinutes = futureOrderLeadTime ?? locationSettings.Options.FutureOrdering.MinimumLeadMinutes;

            foreach (var threshold in locationSettings.Options.FutureOrdering.LeadTimeThresholds)
            {
                switch (threshold.Type)
                {
                    // Matches when the unvoided item count is strictly greater than the
                    // threshold's count.
                    case LeadTimeThresholdType.ItemCount:
                        if (order.GetUnVoidedItemCount() > threshold.ItemCount
                            && threshold.LeadMinutes > orderLeadMinutes)
                        {
                            orderLeadMinutes = threshold.LeadMinutes;
                        }
                        break;
                    case LeadTimeThresholdType.OrderAmount:
                        // Compares against order.SubTotal as already stored on the order; nothing
                        // is recalculated here.
                        if (order.SubTotal > threshold.OrderAmount
                            && threshold.LeadMinutes > orderLeadMinutes)
                        {
                            orderLeadMinutes = threshold.LeadMinutes;
                        }
                        break;
                    case LeadTimeThresholdType.ContainsItem:
                        // Any single item with the threshold's ItemId that is not cleared, deleted
                        // or voided triggers the threshold. Further matches change nothing,
                        // because the lead time is already raised.
                        foreach (var orderItem in order.Entries.Items)
                        {
                            if (orderItem.Cleared == false && orderItem.Deleted == false
                                && orderItem.Voided == false && orderItem.ItemId == threshold.ItemId
                                && threshold.LeadMinutes > orderLeadMinutes)
                            {
                                orderLeadMinutes = threshold.LeadMinutes;
                            }

                        }
                        break;
                    case LeadTimeThresholdType.ContainsItemInGroup:
                        // If the threshold names a group that the settings do not contain, the
                        // threshold is skipped without error.
                        var group = locationSettings.ItemGroups.GetById(threshold.ItemGroupId);
                        if (group != null)
                        {
                            foreach (var orderItem in order.Entries.Items)
                            {
                                if (orderItem.Cleared == false && orderItem.Deleted == false
                                && orderItem.Voided == false && group.ItemIds.Contains(orderItem.ItemId)
                                && threshold.LeadMinutes > orderLeadMinutes)
                                {
                                    orderLeadMinutes = threshold.LeadMinutes;
                                }

                            }
                        }
                        break;
                    // Threshold types not listed above leave the lead time unchanged.
                    default:
                        break;
                }

            }

            return orderLeadMinutes;
        }

        /// <summary>
        /// Adds up ModifierWeight for each modifier whose item exists in items. Modifiers whose
        /// item cannot be found add nothing, and an empty list gives 0. Example: weights 1 and 2
        /// plus one unknown item give 3.
        /// </summary>
        public int CalculateModifiersCount(IList<OrderItemModifier> orderItemModifiers, Items items)
        {
            var modifierCount = 0;

            foreach (var modifier in orderItemModifiers)
            {
                var item = items.GetById(modifier.ItemId);
                if (item != null)
                {
                    modifierCount += item.ModifierWeight;
                }
            }

            return modifierCount;
        }

        /// <summary>
        /// Finds the promotion definition by id and sends it to the calculator for its type. Types
        /// not in the switch stay at 0. The optional maximum is then applied, and the result is
        /// rounded to 2 decimals with the nearest method. Example: a raw value of 12.346 with an
        /// enforced maximum of 10 gives 10.00; without the maximum it gives 12.35.
        /// </summary>
        public decimal CalculateOrderPromotionValue(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings)
        {
            var promotion = locationSettings.Promotions.GetById(orderPromotion.PromotionId);
            decimal promotionValue = 0;

            switch (promotion.Type)
            {
                case PromotionType.Bogo:
                    promotionValue = CalculateBogoPromotionValue(order, orderPromotion, currentStateVersion, locationSettings, promotion, promotionValue);
                    break;
                case PromotionType.Combo:
                    promotionValue = CalculateComboPromotionValue(order, orderPromotion, currentStateVersion, locationSettings, promotion);
                    break;
                case PromotionType.Coupon:
                    // Coupon valuation is handed to CouponCalculator. This helper is passed as its
                    // last argument so the calculator can reuse these checks.
                    promotionValue = new Ordering.Calculation.PromotionCalculator.CouponCalculator(locationSettings, null, order, orderPromotion, currentStateVersion, this).Execute();
                    break;
                case PromotionType.GiftCard:
                    promotionValue = CalculateGiftCardValue(order, orderPromotion, currentStateVersion, locationSettings, promotion, promotionValue);
                    break;
                case PromotionType.OrderReduction:
                    promotionValue = CalculateOrderReductionValue(order, orderPromotion, currentStateVersion, locationSettings, promotion, promotionValue);
                    break;
            }

            // The cap is applied after dispatch, so it limits every promotion type in the same
            // way.
            if (promotion.EnforceMaximumAmount && promotionValue > promotion.MaximumAmount)
            {
                promotionValue = promotion.MaximumAmount;
            }

            return MoneyHelper.Round(promotionValue, RoundingMethod.Nearest, 2);
        }

        /// <summary>
        /// Values an order-reduction promotion in four steps. It picks the discountable item ids,
        /// checks the order minimum, selects the items and modifiers to price, and then applies the
        /// reduction type. Each step branches on state version, so changing any threshold changes
        /// results for states at those versions. The promotionValue argument is the running total;
        /// callers pass in 0.
        /// </summary>
        private decimal CalculateOrderReductionValue(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings, Promotion promotion, decimal promotionValue)
        {
            ICollection<int> discountedItems;

            var orderReductionPromotion = (OrderReductionPromotion)promotion;
            // Which item ids count as discountable depends on version: the active set from
            // 50.0110, the discountable set from 49.0120 up to that, and the plain included ids
            // before 49.0120.
            if (currentStateVersion >= 50.0110M)
            {
                discountedItems = orderReductionPromotion.GetActiveDiscountableItemIdSet(locationSettings.ItemGroups).ToList();
            }
            else if (currentStateVersion < 50.0110M && currentStateVersion >= 49.0120M)
            {
                discountedItems = orderReductionPromotion.GetDiscountableItemIdSet(locationSettings.ItemGroups);
            }
            else
            {
                discountedItems = orderReductionPromotion.GetIncludedItemIds(locationSettings.ItemGroups).ToList();
            }
            decimal orderSubTotal;

            // The subtotal is worked out without the flag set to false. For refunds its sign is
            // flipped before the minimum check.
            if (order.Refund)
            {
                orderSubTotal = -order.CalculateSubTotal(false, currentStateVersion);
            }
            else
            {
                orderSubTotal = order.CalculateSubTotal(false, currentStateVersion);
            }

            // From 44.0130, an order below OrderMinimum returns the incoming value unchanged,
            // which is 0 from the caller. No items are looked at.
            if (currentStateVersion >= 44.0130M && orderSubTotal < orderReductionPromotion.OrderMinimum)
            {
                return promotionValue;
            }

            IEnumerable<OrderItem> items;
            var modifiers = new List<OrderItemModifier>();
            // Chooses which entries are priced. From 31.93 these are active items whose Id is in
            // OrderItemIds. From 33.18 the same rule also picks modifiers at any nesting depth,
            // via Traverse, that are not deleted. The modifiers list is filled only in this
            // branch, so it stays empty for every older version.
            if (currentStateVersion >= 31.93m)
            {
                items = order.GetActiveItems().Where(i => orderPromotion.OrderItemIds.Contains(i.Id)).ToList();

                if (currentStateVersion >= 33.18m)
                {
                    var localModifiers = order.GetActiveItems().SelectMany(x => x.Modifiers).Traverse(x => x.Modifiers)
                            .Where(x => x.Deleted == false && orderPromotion.OrderItemIds.Contains(x.Id)).ToList();
                    modifiers.AddRange(localModifiers);
                }
            }
            else if ((currentStateVersion >= 31.8m && orderReductionPromotion.ReductionType == OrderReductionType.Percentage)
                     || (currentStateVersion >= 31.5m &&
                         (orderReductionPromotion.ReductionType == OrderReductionType.NewTotalPrice
                          || orderReductionPromotion.ReductionType == OrderReductionType.NewIndividualPrice) ||
                         (currentStateVersion >= 24.0m && orderReductionPromotion.ReductionType == OrderReductionType.Amount)))
            {
                // If both id lists are empty, every entry item passes. Otherwise an item must
                // appear in either list. The query is deferred, so it is evaluated again each time
                // items is enumerated below.
                items = order.Entries.Items.Where(i =>
                {
                    if (orderPromotion.OrderItemIds.Count == 0 && orderPromotion.RequiredOrderItemIds.Count == 0)
                    {
                        //intentional blank to pass all conditions
                    }
                    else
                    {
                        if (orderPromotion.OrderItemIds.Contains(i.Id) == false
                            && orderPromotion.RequiredOrderItemIds.Contains(i.Id) == false)
                        {
                            return false;
                        }
                    }
                    return true;
                });
            }
            else if (currentStateVersion >= 22.0m && orderReductionPromotion.ReductionType == OrderReductionType.Amount)
            {
                // For Amount reductions between 22.0 and the later branches, only items in
                // RequiredOrderItemIds are priced.
                items = order.Entries.Items.Where(i => orderPromotion.RequiredOrderItemIds.Contains(i.Id));
            }
            else
            {
                // The oldest versions price every item in Entries.Items without filtering by id.
                items = order.Entries.Items;
            }

            switch (orderReductionPromotion.ReductionType)
            {
                // Each item adds the smaller of the fixed Amount and its discountable base.
                // Example: Amount 2 with bases 5 and 1.5 gives 2 + 1.5 = 3.5.
                case OrderReductionType.Amount:
                    // Inside the 44.0110 to 44.0130 window a different rule applies. All active
                    // items are re-selected, and their prices are added when the promotion is
                    // valid for them. The value is then the flat Amount, or 0 when that total is
                    // below OrderMinimum. The reassigned items also feed the combo-component count
                    // below.
                    if (currentStateVersion < 44.0130M && currentStateVersion >= 44.0110M)
                    {
                        items = order.GetActiveItems();
                        decimal entryTotal = 0;
                        foreach (var item in items)
                        {
                            if (IsPromotionValidForItem(promotion, item, order, false, currentStateVersion, locationSettings.Options))
                            {
                                entryTotal += item.Price;
                            }
                        }
                        promotionValue = entryTotal < orderReductionPromotion.OrderMinimum ? 0 : orderReductionPromotion.Amount;
                    }
                    // Outside that window the per-item minimum rule is used. From 33.18 it is also
                    // applied to the collected modifiers.
                    if (currentStateVersion < 44.0110M || currentStateVersion >= 44.0130M)
                    {
                        foreach (var orderItem in items)
                        {
                            var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, orderItem, order, discountedItems, currentStateVersion, locationSettings.Options);
                            promotionValue += Math.Min(orderReductionPromotion.Amount, itemBase);
                        }

                        if (currentStateVersion >= 33.18m)
                        {
                            foreach (var modifier in modifiers)
                            {
                                var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, modifier, order, discountedItems, currentStateVersion, locationSettings.Options);
                                promotionValue += Math.Min(orderReductionPromotion.Amount, itemBase);
                            }
                        }
                    }

                    // Caps the value at Amount times the number of selected items that are both
                    // discountable and valid. Example: Amount 2, two qualifying components and a
                    // computed 5 gives 4.
                    if (orderReductionPromotion.AppliesToComboComponents)
                    {
                        var discountedComponentsCount = items.Count(oi => discountedItems.Contains(oi.ItemId) && IsPromotionValidForItem(promotion, oi, order, false, currentStateVersion, locationSettings.Options));
                        promotionValue = Math.Min(promotionValue, discountedComponentsCount * orderReductionPromotion.Amount);
                    }

                    break;
                // Both new-price types discount each unit down to Amount. A unit with a base above
                // Amount adds base minus Amount; a base at or below Amount adds nothing. Example:
                // Amount 5 with bases 8 and 4 gives 3.
                case OrderReductionType.NewIndividualPrice:
                case OrderReductionType.NewTotalPrice:
                    if (orderReductionPromotion.AppliesToComboComponents)
                    {
                        // Using a dictionary here, as we'll need to group the calculated discountable base per combo
                        var discountableBaseByComboDictionary = new Dictionary<int, decimal>();
                        foreach (var orderItem in items)
                        {
                            var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, orderItem, order, discountedItems, currentStateVersion, locationSettings.Options);
                            // Components are keyed by CompositeOrderItemId when it is positive,
                            // and other items by their own Id. Components of one combo are
                            // therefore added together and compared with Amount once. Example:
                            // components with bases 3 and 4 and Amount 5 give 7 - 5 = 2, not 0 for
                            // each.
                            var itemsComboId = (orderItem.CompositeOrderItemId > 0)? orderItem.CompositeOrderItemId : orderItem.Id;

                            // A key seen for the first time leaves the out value at 0, so the
                            // first component starts the combo's running sum.
                            discountableBaseByComboDictionary.TryGetValue(itemsComboId, out var discountedBaseForCombo);
                            discountableBaseByComboDictionary[itemsComboId] = discountedBaseForCombo + itemBase;
                        }

                        foreach (var discountableBaseOfCombo in discountableBaseByComboDictionary)
                        {
                            if (discountableBaseOfCombo.Value > orderReductionPromotion.Amount)
                            {
                                promotionValue += (discountableBaseOfCombo.Value - orderReductionPromotion.Amount);
                            }
                        }
                    }
                    else
                    {
                        foreach (var orderItem in items)
                        {
                            var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, orderItem, order, discountedItems, currentStateVersion, locationSettings.Options);
                            if (itemBase > orderReductionPromotion.Amount)
                            {
                                promotionValue += (itemBase - orderReductionPromotion.Amount);
                            }
                        }
                    }

                    // Modifiers are priced against Amount from 33.18 up to 48.0010. From 48.0030
                    // up to 48.0090 they are priced only when the promotion does not apply to
                    // modifiers. Between 48.0010 and 48.0030, and from 48.0090 up to 49.0230, they
                    // add nothing.
                    if ((currentStateVersion >= 33.18M && currentStateVersion < 48.0010M) ||
                        (currentStateVersion >= 48.0030M && currentStateVersion < 48.0090M && !orderReductionPromotion.AppliesToModifiers))
                    {
                        foreach (var modifier in modifiers)
                        {
                            var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, modifier, order, discountedItems, currentStateVersion, locationSettings.Options);
                            if (itemBase > orderReductionPromotion.Amount)
                            {
                                promotionValue += (itemBase - orderReductionPromotion.Amount);
                            }
                        }
                    }

                    // From 49.0230 every collected modifier is priced against Amount again,
                    // whatever AppliesToModifiers says.
                    if (currentStateVersion >= 49.0230M)
                    {
                        foreach (var modifier in modifiers)
                        {
                            var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, modifier, order, discountedItems, currentStateVersion, locationSettings.Options);
                            if (itemBase > orderReductionPromotion.Amount)
                            {
                                promotionValue += (itemBase - orderReductionPromotion.Amount);
                            }
                        }
                    }

                    break;
                // Adds the discountable bases of the selected items and modifiers and subtracts
                // the target Amount once. Union drops entries that are equal under the default
                // comparer. Example: bases 6 and 4 with Amount 7 give 3.
                case OrderReductionType.NewPrice:
                    promotionValue = items.Select(i => i as IPromotionRelatedItem).Union(modifiers.Select(i => i as IPromotionRelatedItem)).Sum(x =>
                        CalculateDiscountableBaseForPromotionRelatedItem(promotion, x, order, discountedItems, currentStateVersion,
                        locationSettings.Options)) -
                                     orderReductionPromotion.Amount;

                    // From 49.0160 a negative result is raised to zero. Earlier versions return it
                    // as is, so bases of 10 against Amount 12 give -2.
                    if (currentStateVersion >= 49.0160M && promotionValue < decimal.Zero)
                    {
                        promotionValue = Math.Max(promotionValue, decimal.Zero);
                    }

                    break;
                // Amount is a whole-number percent, so 15 becomes 0.15.
                case OrderReductionType.Percentage:
                    decimal total = 0;
                    var percentage = orderReductionPromotion.Amount / 100;
                    // The same 44.0110 to 44.0130 window as the Amount type re-selects all active
                    // items before adding up bases.
                    if (currentStateVersion < 44.0130M && currentStateVersion >= 44.0110M)
                    {
                        items = order.GetActiveItems();
                    }
                    foreach (var orderItem in items)
                    {
                        var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, orderItem, order, discountedItems, currentStateVersion, locationSettings.Options);
                        total += itemBase;
                    }

                    // Inside these three version windows, every collected modifier's base is added
                    // to the total.
                    if (((currentStateVersion < 35.0360m && currentStateVersion >= 33.18m) ||
                         (currentStateVersion < 36.0510m && currentStateVersion >= 36.0010m) ||
                        (currentStateVersion < 37.0070m && currentStateVersion >= 37.0000m)) && modifiers.Any())
                    {
                        foreach (var modifier in modifiers)
                        {
                            var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, modifier, order, discountedItems, currentStateVersion, locationSettings.Options);
                            total += itemBase;
                        }
                    }

                    // From 38.0150 a modifier is added only if its parent is neither a selected
                    // item nor another selected modifier. Modifiers whose parent is also selected
                    // add nothing here.
                    if (currentStateVersion >= 38.0150M)
                    {
                        foreach (var modifier in modifiers)
                        {
                            if (items.Any(x => modifier.ParentEntryId == x.Id) == false
                                && modifiers.Any(x => modifier.ParentEntryId == x.Id) == false)
                            {
                                var itemBase = CalculateDiscountableBaseForPromotionRelatedItem(promotion, modifier, order, discountedItems, currentStateVersion, locationSettings.Options);
                                total += itemBase;
                            }
                        }
                    }

                    // Inside the window the order minimum decides between zero and an unrounded
                    // percentage. Elsewhere the result is rounded to 2 decimals. Example: 10
                    // percent of 12.34 gives 1.23.
                    if (currentStateVersion < 44.0130M && currentStateVersion >= 44.0110M)
                    {
                        promotionValue = total < orderReductionPromotion.OrderMinimum ? decimal.Zero : percentage * total;
                    }
                    else
                    {
                        promotionValue = MoneyHelper.Round(percentage * total, RoundingMethod.Nearest, 2);
                    }
                    break;
            }

            return promotionValue;
        }

        /// <summary>
        /// Percentage gift-card promotions take a percent of the summed prices of eligible
        /// gift-card items. Amount promotions give the flat Amount. Example: Amount 10 on cards
        /// priced 25 and 50 gives 7.50. Other reduction types return the incoming value.
        /// </summary>
        private static decimal CalculateGiftCardValue(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings, Promotion promotion, decimal promotionValue)
        {
            var giftCardPromotion = (GiftCardPromotion)promotion;
            var discountedItemIds = giftCardPromotion.GetIncludedItemIds(locationSettings.ItemGroups).ToList();
            switch (giftCardPromotion.ReductionType)
            {
                case GiftCardPromotionReductionType.Percentage:
                    decimal total = 0;
                    foreach (var orderItem in order.Entries.GiftCardItems)
                    {
                        // A gift card counts if it is not deleted and either the promotion has no
                        // discounted group under a version before 33.13, or its ItemId is among
                        // the included ids. The && is evaluated before the ||.
                        if (!orderItem.Deleted &&
                            (giftCardPromotion.DiscountedItemGroupId == 0 && currentStateVersion < 33.13M ||
                            discountedItemIds.Contains(orderItem.ItemId)))
                        {
                            var amount = giftCardPromotion.Amount * orderItem.Price;
                            var orderItemPromotion = new OrderItemPromotion(orderItem.Promotions.Count, order.Id,
                                                                            orderPromotion.Id, orderPromotion.PromotionId,
                                                                            orderItem.ItemId,
                                                                            amount, false, orderPromotion.Priority);
                            total += orderItem.Price;
                        }
                    }

                    promotionValue = MoneyHelper.Round(giftCardPromotion.Amount / 100.0M * total, RoundingMethod.Nearest, 2);
                    break;
                case GiftCardPromotionReductionType.Amount:
                    promotionValue = giftCardPromotion.Amount;
                    break;
            }

            return promotionValue;
        }

        /// <summary>
        /// Values a combo as the summed prices of valid items in OrderItemIds minus the combo
        /// Price. Ids that resolve to no entry are skipped. Example: items 4, 3 and 2 with a combo
        /// price of 7 give 2. There is no lower bound here, so items totalling less than the combo
        /// price give a negative value.
        /// </summary>
        private decimal CalculateComboPromotionValue(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings, Promotion promotion)
        {
            var comboPromotion = (ComboPromotion)promotion;
            decimal comboPromotionItemsTotal = 0;

            foreach (var orderItemId in orderPromotion.OrderItemIds)
            {
                var orderItem = (OrderItem)order.Entries.GetById(orderItemId, currentStateVersion);
                if (orderItem != null && IsPromotionValidForItem(promotion, orderItem, order, false, currentStateVersion, locationSettings.Options))
                {
                    comboPromotionItemsTotal += orderItem.Price;
                }
            }
            return comboPromotionItemsTotal - comboPromotion.Price;
        }

        /// <summary>
        /// Returns 0 when no order items are attached. Otherwise it finds the price of the item
        /// that gets the BOGO benefit and turns it into a value by pricing method. Pricing methods
        /// not listed return the incoming value.
        /// </summary>
        private decimal CalculateBogoPromotionValue(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings, Promotion promotion, decimal promotionValue)
        {
            if (orderPromotion.OrderItemIds.Count == 0)
            {
                return decimal.Zero;
            }
            decimal bogoItemPrice;
            var bogoPromotion = (BogoPromotion)promotion;
            // From 21.0 the price comes from validated candidates including modifiers. Before that
            // it is simply the cheapest attached item.
            if (currentStateVersion >= 21.0m)
            {
                bogoItemPrice = FindBogoItemPrice(order, orderPromotion, currentStateVersion, locationSettings, promotion, bogoPromotion);
            }
            else
            {
                bogoItemPrice = BogoItemPriceStateVersionBelow35A(order, orderPromotion, currentStateVersion);
            }

            switch (bogoPromotion.PricingMethod)
            {
                case BogoPricingMethod.DiscountedPrice:
                    // The value equals the chosen item's full price.
                    promotionValue = bogoItemPrice;
                    break;
                case BogoPricingMethod.Free:
                    // Gives price minus Amount, or the full price when Amount is larger. Example:
                    // price 8 with Amount 3 gives 5; Amount 10 gives 8.
                    promotionValue = FindPromotionValueForDiscountedPriceBogo(bogoPromotion, bogoItemPrice);
                    break;
                case BogoPricingMethod.DollarDiscount:
                    // Gives the smaller of Amount and the item price from 32.24, and 0 before
                    // that.
                    promotionValue = FindPromotionValueForDollarDiscountBogo(currentStateVersion, bogoPromotion, bogoItemPrice);
                    break;
                case BogoPricingMethod.PercentDiscount:
                    // Amount is a percent. Example: price 8 at 25 gives 2.
                    promotionValue = bogoItemPrice * (bogoPromotion.Amount / 100.0M);
                    break;
            }

            return promotionValue;
        }

        /// <summary>
        /// Caps the dollar discount at the item price, so Amount 10 on a 6.00 item gives 6.00.
        /// Below 32.24 it gives 0.
        /// </summary>
        private static decimal FindPromotionValueForDollarDiscountBogo(decimal currentStateVersion, BogoPromotion bogo, decimal bogoItemPrice)
        {
            decimal result = 0;
            if (currentStateVersion >= 32.24m)
            {
                if (bogo.Amount > bogoItemPrice)
                {
                    result = bogoItemPrice;
                }
                else
                {
                    result = bogo.Amount;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares Amount with the price: a larger Amount gives the whole price, otherwise the
        /// price reduced by Amount.
        /// </summary>
        private static decimal FindPromotionValueForDiscountedPriceBogo(BogoPromotion bogo, decimal bogoItemPrice)
        {
            decimal result;
            if (bogo.Amount > bogoItemPrice)
            {
                result = bogoItemPrice;
            }
            else
            {
                result = bogoItemPrice - bogo.Amount;
            }
            return result;
        }

        /// <summary>
        /// Looks up each attached id and takes the lowest Price among them, or 0 when the list is
        /// empty. No validity, destination or time checks are made on this path.
        /// </summary>
        private static decimal BogoItemPriceStateVersionBelow35A(Order order,  OrderPromotion orderPromotion, decimal currentStateVersion)
        {
            var orderItems = new List<OrderItem>();

            foreach (var orderItemId in orderPromotion.OrderItemIds)
            {
                orderItems.Add((OrderItem) order.Entries.GetById(orderItemId, currentStateVersion));
            }

            var bogoItem = orderItems.OrderBy(i => i.Price).FirstOrDefault();

            return bogoItem?.Price ?? decimal.Zero;
        } // This function is kept for supporting older recorded projections.

        /// <summary>
        /// Builds PromotionItem candidates from order items and, from 33.18, from modifiers. Each
        /// candidate records its price, whether it is discounted and whether it qualifies. The
        /// method then returns the price of the most or least expensive eligible candidate,
        /// depending on FreeItemType. Items are priced with PriceWithModifiers and modifiers with
        /// their own Price.
        /// </summary>
        private decimal FindBogoItemPrice(Order order, OrderPromotion orderPromotion, decimal currentStateVersion, ILocationSettings locationSettings, Promotion promotion, BogoPromotion bogo)
        {
            var discountedItemIds = bogo.GetIncludedItemIds(locationSettings.ItemGroups).ToList();
            var bogoItems = new PromotionItems();
            IEnumerable<OrderItem> items = order.Entries.Items;
            // From 31.7 only items in OrderItemIds or RequiredOrderItemIds are considered. Earlier
            // versions look at every entry item.
            if (currentStateVersion >= 31.7m)
            {
                items = items.Where(i => orderPromotion.OrderItemIds.Contains(i.Id) ||
                                         orderPromotion.RequiredOrderItemIds.Contains(i.Id));
            }
            foreach (var item in items)
            {
                // From 26.0, except in the 30.0 to 30.6 window, every item is checked. Otherwise
                // only items with no promotions are. Example: at 30.2 an item that already has a
                // promotion is skipped.
                if ((currentStateVersion >= 26.0m && !(30.0M <= currentStateVersion && currentStateVersion < 30.6M))
                    || item.Promotions.Count <= 0)
                {
                    if (IsPromotionValidForItem(promotion, item, order, true, currentStateVersion, locationSettings.Options))
                    {
                        // A candidate is discounted when the promotion has no discounted group
                        // under a version before 33.13, or when its ItemId is in the included set.
                        var isDiscounted = bogo.DiscountedItemGroupId == 0 && currentStateVersion < 33.13M ||
                                           discountedItemIds.Contains(item.ItemId);
                        var itemToAdd = new PromotionItem(item.Id, item.ItemId, item.PriceWithModifiers, isDiscounted,
                                                          PromotionHelper.IsItemQualifier(promotion, item.ItemId, locationSettings), 0);
                        bogoItems.Add(itemToAdd);
                    }
                }
            }

            if (currentStateVersion >= 33.18m)
            {
                // Modifiers at any depth under active items count only if their Id is attached to
                // the promotion and the promotion is valid for them with the count check on.
                var bogoModifiers = order.GetActiveItems().SelectMany(x => x.Modifiers).Traverse(x => x.Modifiers)
                    .Where(x => orderPromotion.OrderItemIds.Contains(x.Id) &&
                                IsPromotionValidForItem(promotion, x, order, true, currentStateVersion, locationSettings.Options))
                    .ToList();

                foreach (var orderItemModifier in bogoModifiers)
                {
                    var isDiscounted = bogo.DiscountedItemGroupId == 0 && currentStateVersion < 33.13M ||
                                       discountedItemIds.Contains(orderItemModifier.ItemId);

                    var isItemQualifier = PromotionHelper.IsItemQualifier(promotion, orderItemModifier.ItemId, locationSettings);
                    var itemToAdd = new PromotionItem(orderItemModifier.Id, orderItemModifier.ItemId, orderItemModifier.Price,   isDiscounted,
                        isItemQualifier, 0);
                    bogoItems.Add(itemToAdd);
                }
            }

            PromotionItem collection;
            // GreatestPrice picks the most expensive eligible candidate. Any other FreeItemType
            // picks the cheapest.
            if (bogo.FreeItemType == FreeItemType.GreatestPrice)
            {
                collection = bogoItems.Where(a => a.IsEligible).OrderByDescending(i => i.Price).FirstOrDefault();
            }
            else
            {
                collection = bogoItems.Where(a => a.IsEligible).OrderBy(i => i.Price).FirstOrDefault();
            }
            // Returns 0 when no candidate is eligible.
            return collection?.Price ?? decimal.Zero;
        }

        /// <summary>
        /// Works like CalculateLeadMinutes but with prep thresholds, and with no override, so it
        /// starts from the location's minimum prep minutes. Each matching threshold can only raise
        /// the value. Example: minimum 10, with a ContainsItem threshold of 25 whose item is on the
        /// order, gives 25.
        /// </summary>
        public int CalculatePrepMinutes(Order order, ILocationSettings locationSettings)
        {
            int orderPrepMinutes = locationSettings.Options.FutureOrdering.MinimumPrepMinutes;

            foreach (var threshold in locationSettings.Options.FutureOrdering.PrepTimeThresholds)
            {
                switch (threshold.Type)
                {
                    case PrepTimeThresholdType.ItemCount:
                        if (order.GetUnVoidedItemCount() > threshold.ItemCount
                            && threshold.PrepMinutes > orderPrepMinutes)
                        {
                            orderPrepMinutes = threshold.PrepMinutes;
                        }
                        break;
                    case PrepTimeThresholdType.OrderAmount:
                        if (order.SubTotal > threshold.OrderAmount
                            && threshold.PrepMinutes > orderPrepMinutes)
                        {
                            orderPrepMinutes = threshold.PrepMinutes;
                        }
                        break;
                    case PrepTimeThresholdType.ContainsItem:
                        foreach (var orderItem in order.Entries.Items)
                        {
                            if (orderItem.Cleared == false && orderItem.Deleted == false
                                && orderItem.Voided == false && orderItem.ItemId == threshold.ItemId
                                && threshold.PrepMinutes > orderPrepMinutes)
                            {
                                orderPrepMinutes = threshold.PrepMinutes;
                            }

                        }
                        break;
                    case PrepTimeThresholdType.ContainsItemInGroup:
                        var group = locationSettings.ItemGroups.GetById(threshold.ItemGroupId);
                        if (group != null)
                        {
                            foreach (var orderItem in order.Entries.Items)
                            {
                                if (orderItem.Cleared == false && orderItem.Deleted == false
                                && orderItem.Voided == false && group.ItemIds.Contains(orderItem.ItemId)
                                && threshold.PrepMinutes > orderPrepMinutes)
                                {
                                    orderPrepMinutes = threshold.PrepMinutes;
                                }

                            }
                        }
                        break;
                    default:
                        break;
                }

            }

            return orderPrepMinutes;
        }

        /// <summary>
        /// Splits candidate items into qualifier ids and eligible (discounted) ids. It returns true
        /// only when every requirement is met; only then does it set UsedAsQualifier and fill the
        /// out lists. On every false path the out lists stay empty and no flags are changed.
        /// Without qualifications there are no requirements, so any unused, undiscounted qualifier
        /// item becomes eligible.
        /// </summary>
        public bool SeparateItems(List<PromotionItem> items, Promotion promotion, out IdList qualifiedOrderItemIds,
                                  out IdList eligibleOrderItemIds, decimal currentStateVersion, ItemGroups itemGroups)
        {
            qualifiedOrderItemIds = new IdList();
            eligibleOrderItemIds = new IdList();
            var requirements = new Requirements();
            var usedQualifierItems = new List<PromotionItem>();
            var itemsToAdd = new List<PromotionItem>();
            // The promotion counts as qualifying only when Qualify is set and at least one
            // qualification exists.
            var isQualify = promotion.Qualify && promotion.Qualifications.Count > 0;
            if (isQualify == false)
            {
                foreach (var item in items)
                {
                    if (item.UsedAsQualifier == false && item.WasDiscounted == false && item.IsQualifier)
                    {
                        itemsToAdd.Add(item);
                    }
                }
            }
            else
            {
                // The requirements are copied into a list here, so the counters raised below stay
                // on these objects and are read by AreAllRequirementsSatisfied.
                requirements.AddRange(CreateBoGoRequirements(promotion, itemGroups));

                // The chosen eligible item is kept out of the qualifier pool, so the item about to
                // be discounted cannot also count toward its own qualification.
                PromotionItem bestEligibleItem = null;
                if (promotion.Type == PromotionType.Bogo)
                {
                    if (((BogoPromotion)promotion).FreeItemType == FreeItemType.LowestPrice)
                    {
                        bestEligibleItem = items.Where(i => i.IsEligible).OrderBy(j => j.Price).FirstOrDefault();
                    }
                    else
                    {
                        bestEligibleItem = items.Where(i => i.IsEligible).OrderByDescending(j => j.Price).FirstOrDefault();
                    }
                }
                else if (currentStateVersion >= 7.0M)
                {
                    bestEligibleItem = items.Where(i => i.IsEligible).OrderBy(j => j.Price).FirstOrDefault();
                }

                // From 7.0, having no eligible item ends the split with false.
                if (currentStateVersion >= 7.0m && bestEligibleItem == null)
                {
                    return false;
                }

                // From 32.22 coupons reserve no item. The same item may then both qualify and be
                // eligible, which the eligible loop below also allows for coupons.
                if (currentStateVersion >= 32.22m && promotion.Type == PromotionType.Coupon)
                {
                    bestEligibleItem = null;
                }

                // Each qualifier can add to every requirement whose ItemIds contain its ItemId.
                // isAdded is reset per item, not per requirement.
                foreach (var item in FilterValidQualifierItems(items, bestEligibleItem))
                {
                    var isAdded = false;

                    foreach (var requirement in requirements)
                    {
                        if (requirement.ItemIds.Contains(item.ItemId))
                        {
                            switch (requirement.Type)
                            {
                                case QualificationType.ItemQuantity:
                                    // Each matching item adds one unit. From 31.9 items stop
                                    // counting once the required quantity is reached. Example:
                                    // with 2 required, a third matching item is not used.
                                    if (currentStateVersion < 31.9m ||
                                        (requirement.QualifiedAmount < requirement.RequiredAmount))
                                    {
                                        requirement.QualifiedAmount += 1.0m;
                                        isAdded = true;
                                    }
                                    break;
                                case QualificationType.ItemAmount:
                                    // Adds item prices while the total is below the required
                                    // amount, so the last item may overshoot. Example: required 10
                                    // with prices 6, 6 and 6 counts two items for 12.
                                    if (requirement.QualifiedAmount < requirement.RequiredAmount)
                                    {
                                        requirement.QualifiedAmount += item.Price;
                                        isAdded = true;
                                    }
                                    break;
                            }

                            if (isAdded)
                            {
                                usedQualifierItems.Add(item);
                            }
                        }
                    }
                }

                // Eligible items already used as qualifiers or already discounted are skipped. So
                // are items used as qualifiers in this run, except for coupons from 32.22.
                foreach (var item in items.Where(i => i.IsEligible))
                {
                    if (currentStateVersion < 32.22m)
                    {
                        if (item.UsedAsQualifier || item.WasDiscounted)
                        {
                            continue;
                        }
                        if (usedQualifierItems.Contains(item))
                        {
                            continue;
                        }
                    }
                    else if (item.UsedAsQualifier || item.WasDiscounted || (usedQualifierItems.Contains(item) && promotion.Type != PromotionType.Coupon))
                    {
                        continue;
                    }

                    itemsToAdd.Add(item);
                }
            }

            // Both out lists are still empty here. So for versions up to 15.0 this check comes
            // down to its inner test, which throws when there are no qualifications or a
            // zero-quantity ItemQuantity qualification.
            if (currentStateVersion > 15.0m)
            {
                if (itemsToAdd.Count == 0)
                {
                    return false;
                }
            }
            else if (eligibleOrderItemIds.Count == 0 && qualifiedOrderItemIds.Count == 0)
            {
                if (isQualify == false ||
                    promotion.Qualifications.Any(i => i.Type == QualificationType.ItemQuantity && i.Amount == decimal.Zero))
                {
                    throw new InvalidPromotionException(promotion.Id);
                }
            }

            // Flags and ids are written only after every requirement passes. A failed run
            // therefore leaves items free for another promotion.
            if (AreAllRequirementsSatisfied(requirements))
            {
                // commit updates
                foreach (var item in usedQualifierItems)
                {
                    item.UsedAsQualifier = true;
                    qualifiedOrderItemIds.Add(item.OrderItemId);
                }

                foreach (var item in itemsToAdd)
                {
                    // WasDiscounted is set only for versions before 31.9. Later versions record
                    // eligibility only through the returned ids.
                    if (currentStateVersion < 31.9m)
                    {
                        item.WasDiscounted = true;
                    }
                    eligibleOrderItemIds.Add(item.OrderItemId);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Yields one fresh Requirement per qualification, with QualifiedAmount at zero. The
        /// iterator is deferred, so each enumeration builds new objects; callers that change
        /// counters must keep the objects from a single pass.
        /// </summary>
        public IEnumerable<Requirement> CreateBoGoRequirements(Promotion promotion, ItemGroups itemGroups)
        {
            // Make each requirement
            foreach (var qualification in promotion.Qualifications)
            {
                var itemIds = qualification.GetIncludedItemIds(itemGroups).ToIdList();
                var requirement = new Requirement
                {
                    ItemIds = itemIds,
                    Type = qualification.Type,
                    RequiredAmount = qualification.Amount,
                    QualifiedAmount = decimal.Zero
                };

                yield return requirement;
            }
        }

        /// <summary>
        /// Lazily yields the items not yet used as qualifiers or discounted that are qualifiers,
        /// leaving out bestEligibleItem by OrderItemId. A null bestEligibleItem leaves nothing out.
        /// Flags are read as the sequence is enumerated.
        /// </summary>
        public IEnumerable<PromotionItem> FilterValidQualifierItems(List<PromotionItem> items, PromotionItem bestEligibleItem)
        {

            foreach (var item in items)
            {
                if (item.UsedAsQualifier == false && item.WasDiscounted == false)
                {
                    if (bestEligibleItem == null || item.OrderItemId != bestEligibleItem.OrderItemId)
                    {
                        if (item.IsQualifier)
                        {
                            yield return item;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// An empty requirement set counts as satisfied, which lets promotions without
        /// qualifications pass.
        /// </summary>
        public static bool AreAllRequirementsSatisfied(Requirements requirements)
        {
            foreach (var requirement in requirements)
            {
                if (requirement.IsSatisfied() == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Passes null as the first argument and this helper as the callback, so every base in this
        /// class is worked out the same way.
        /// </summary>
        private decimal CalculateDiscountableBaseForPromotionRelatedItem(
            Promotion promotion,
            IPromotionRelatedItem promotionRelatedItem,
            Order order,
            ICollection<int> discountedItems,
            decimal currentStateVersion,
            Options options)
        {
            return DiscountableBaseHelper.CalculateDiscountableBaseForPromotionRelatedItem(
                null,
                promotion,
                promotionRelatedItem,
                order,
                discountedItems,
                currentStateVersion,
                this,
                options);
        }

        /// <summary>
        /// Returns how many times a surcharge applies. From 32.00 up to 32.07, and from 32.07 when
        /// items are not limited, it is 1 for the whole order. Fixed and FixedPerItem surcharges
        /// count items instead; other methods stay at 1. Example: at 33.0 with LimitItems and a
        /// Fixed surcharge matching three items, the result is 3.
        /// </summary>
        public int GetOrderSurchargeCount(Surcharge surcharge, Order order, ref IdList orderItemIds, decimal currentStateVersion)
        {
            int orderCount = 1;

            if (currentStateVersion >= 32.00m && (currentStateVersion < 32.07m || !surcharge.LimitItems))
            {
                return orderCount;
            }

            if (surcharge.Method == SurchargeMethod.Fixed || surcharge.Method == SurchargeMethod.FixedPerItem)
            {
                orderCount = 0;

                if (surcharge.LimitItems)
                {
                    if (currentStateVersion >= 12.0m)
                    {
                        // From 12.0 the list passed by reference is replaced by the recursively
                        // gathered ids, and the count is that list's size.
                        orderItemIds = GetSurchargeOrderItemIds(currentStateVersion, surcharge, order.Entries.Items);
                        orderCount = orderItemIds.Count;
                    }
                    else
                    {
                        // Before 12.0 ids come from the order itself, including modifiers and
                        // zero-priced items unless the surcharge excludes them. Matching ids are
                        // appended to the list the caller passed in.
                        foreach (var id in order.GetItemIds(currentStateVersion, !surcharge.ExcludeModifiers, !surcharge.ExcludeZeroPricedItems))
                        {
                            if (surcharge.IsItemIdValid(id))
                            {
                                orderCount++;

                                orderItemIds.Add(id);
                            }
                        }
                    }
                }
                else
                {
                    // Unlimited surcharges reach this loop only below 32.00. They count every
                    // OrderItem that is not cleared, deleted or voided and append its Id.
                    foreach (var orderItem in order.Entries.OfType<OrderItem>())
                    {
                        if (!orderItem.Cleared && !orderItem.Deleted && !orderItem.Voided)
                        {
                            orderCount++;

                            orderItemIds.Add(orderItem.Id);
                        }
                    }
                }
            }

            return orderCount;
        }

        /// <summary>
        /// Resolves the online-ordering destination ids to their definitions and keeps those found
        /// that are active and not deleted, in settings order. Duplicate ids in the settings are
        /// not removed.
        /// </summary>
        public List<Destination> GetOnlineOrderingDestinations(ILocationSettings locationSettings)
        {
            var destinations = new List<Destination>();
            foreach (var destination in locationSettings.Options.OnlineOrdering.Destinations)
            {
                var d = locationSettings.Destinations.GetById(destination.DestinationId);
                if (d != null && d.Active && d.IsDeleted == false)
                {
                    destinations.Add(d);
                }
            }
            return destinations;
        }

        /// <summary>
        /// Lists pickup times for one day from the increments that fall inside a two-day window
        /// from the day's midnight. A slot is kept when it passes the date or end-of-day limit, is
        /// at least the lead time away from now, and the location is open both at the slot and one
        /// lead time before it. Kept slots are shifted by the destination's delivery minutes.
        /// </summary>
        public List<DateTime> GetValidFutureOrderTimes(DateTime orderDate, int destinationId, bool useOnlineIncrements, DateTime businessDate, ILocationSettings locationSettings, int? futureOrderLeadTime = null)
        {
            var validTimes = new List<DateTime>();

            // Get current order destination.
            var destination = locationSettings.Destinations.GetById(destinationId);

            // Get delivery minutes.
            var deliveryMinutes = destination != null && destination.IsDelivery ? destination.DeliveryMinutes : 0;

            // Get pickup time increment.
            var pickupTimeIncrement = useOnlineIncrements && locationSettings.Options.OnlineOrdering.PickupTimeIncrement > 0 ?
                                      locationSettings.Options.OnlineOrdering.PickupTimeIncrement : 5;

            // Must take in account future order lead time and location minimum preparation time.
            var orderLeadMinutes = orderDate.Date > businessDate ?
                                   locationSettings.Options.FutureOrdering.MinimumLeadMinutes :
                                   futureOrderLeadTime ?? locationSettings.Options.FutureOrdering.MinimumLeadMinutes;

            // The lead time is never shorter than the location's minimum prep minutes.
            if (orderLeadMinutes < locationSettings.Options.FutureOrdering.MinimumPrepMinutes)
            {
                orderLeadMinutes = locationSettings.Options.FutureOrdering.MinimumPrepMinutes;
            }

            // First order time start at midnight.
            var orderTime = new DateTime(orderDate.Year, orderDate.Month, orderDate.Day, 0, 0, 0);

            // Minute 0 is a multiple of any positive increment, so this loop stops on its first
            // pass and slots start at midnight.
            while (true)
            {
                if (orderTime.Minute % pickupTimeIncrement == 0)
                {
                    break;
                }

                orderTime = orderTime.AddMinutes(1);
            }

            // Last order time end at 2 days from order date.
            var lastOrderTime = orderTime.AddDays(2);

            // Get current time at location.
            var now = locationSettings.Options.Location.GetCurrentTime();

            var endOfDayTime = new DateTime(now.Year, now.Month, now.Day, locationSettings.Options.System.EndOfDayTime.Hour, locationSettings.Options.System.EndOfDayTime.Minute, 0);

            // Rolls today's end-of-day forward until it is not before now, giving the next
            // end-of-day boundary at the location.
            while (endOfDayTime < now)
            {
                endOfDayTime = endOfDayTime.AddDays(1);
            }

            while (orderTime <= lastOrderTime)
            {
                // Without future-date ordering, slots at or after the next end of day are dropped.
                // With it, only slots on the requested date are kept. The loop still walks the
                // whole two-day window.
                if (!locationSettings.Options.FutureOrdering.AllowFutureDateOrdering)
                {
                    if (orderTime >= endOfDayTime)
                    {
                        orderTime = orderTime.AddMinutes(pickupTimeIncrement);
                        continue;
                    }
                }
                else
                {
                    if (orderTime.Date != orderDate.Date)
                    {
                        orderTime = orderTime.AddMinutes(pickupTimeIncrement);
                        continue;
                    }
                }

                // Example: at 10:03 with a 20-minute lead and 15-minute increments, 10:15 is
                // dropped because it is before 10:23, and 10:30 is the first slot checked for
                // opening hours.
                if (orderTime < now.AddMinutes(orderLeadMinutes))
                {
                    orderTime = orderTime.AddMinutes(pickupTimeIncrement);
                    continue;
                }

                // The location must be open at the slot and also one lead time before it, when
                // preparation would start.
                if (locationSettings.Options.Location.IsOpen(orderTime.AddMinutes(orderLeadMinutes * -1)) && locationSettings.Options.Location.IsOpen(orderTime))
                {
                    // Delivery minutes move only the returned time. The lead and opening checks
                    // above use the pickup slot itself.
                    validTimes.Add(orderTime.AddMinutes(deliveryMinutes));
                }
                orderTime = orderTime.AddMinutes(pickupTimeIncrement);
            }

            return validTimes;
        }

        /// <summary>
        /// Runs the checks in order and returns false at the first failure: terminal type from the
        /// order source, date and weekday against the business date, time against the order's local
        /// open time, section, then destinations and items. Example: a surcharge limited to one
        /// destination fails when no active item is routed there.
        /// </summary>
        public bool IsAutoAppliedSurchargeValidForOrder(Surcharge surcharge,
                                                        Order order,
                                                        decimal currentStateVersion,
                                                        DateTime businessDate,
                                                        Options options,
                                                        Destinations destinations)
        {
            TerminalType orderTerminalType = Clients.TerminalHelper.GetTypeByOrderSource(order.Source);
            if (SurchargeHelper.IsValidTerminalType(surcharge, orderTerminalType) == false)
            {
                return false;
            }

            if (SurchargeHelper.IsDateValid(surcharge, businessDate) == false)
            {
                return false;
            }

            if (SurchargeHelper.IsDayValid(surcharge, businessDate) == false)
            {
                return false;
            }

            if (SurchargeHelper.IsTimeValid(surcharge, options.Location.GetLocalTime(order.OpenTime)) == false)
            {
                return false;
            }

            if (surcharge.IsSectionValid(order.SectionId) == false)
            {
                return false;
            }

            if (surcharge.LimitDestinations)
            {
                // Uses the distinct destinations of active items. An order with no active items
                // fails this check.
                var orderDestinationIds = GetOrderDestinationIds(order, destinations);

                var isValid = false;
                foreach (var orderDestinationId in orderDestinationIds)
                {
                    if (surcharge.ValidDestinationIds.Contains(orderDestinationId))
                    {
                        isValid = true;
                        break;
                    }
                }

                if (!isValid)
                {
                    return false;
                }
            }

            if (surcharge.LimitItems)
            {
                // Passes if at least one order item id, with modifiers and zero-priced items
                // included unless excluded, is accepted by the surcharge.
                var orderItemIds = order.GetItemIds(currentStateVersion, !surcharge.ExcludeModifiers, !surcharge.ExcludeZeroPricedItems);

                var isValid = false;
                foreach (var orderItemId in orderItemIds)
                {
                    if (surcharge.IsItemIdValid(orderItemId))
                    {
                        isValid = true;
                        break;
                    }
                }

                if (!isValid)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false at the first failing check. The award must not be attached to a discount
        /// on another open order, not redeemed, usable at this location, inside its date range for
        /// the business date, valid for the order source, and the customer must be registered when
        /// the plan requires it.
        /// </summary>
        public bool IsAwardAvailable(Customer customer, LoyaltyPlan plan, LoyaltyAward award, Order order, TerminalType terminalType, Orders orders, DateTime businessDate, Guid locationId)
        {
            foreach (var openOrder in orders.Values.Where(i => i.Closed == false))
            {
                // The current order is left out, so re-checking an award already on this order
                // does not reject it.
                if ((openOrder.Id != order.Id) && openOrder.GetDiscountLoyaltyAwardIds().Contains(award.Id))
                {
                    return false;
                }
            }

            if (award.Redeemed)
            {
                return false;
            }

            // An empty EligibleLocationId means the award is usable at any location.
            if (award.EligibleLocationId != Guid.Empty && award.EligibleLocationId != locationId)
            {
                return false;
            }

            // A ValidFromDate equal to DateTime.MinValue means there is no start limit. Otherwise
            // only the date parts are compared, so an award valid from today is available all day.
            if (DateTime.MinValue.Date != award.ValidFromDate)
            {
                if (award.ValidFromDate.Date > businessDate.Date)
                {
                    return false; // not available yet
                }
            }

            // An ExpirationDate equal to DateTime.MinValue means no expiry. An award expiring
            // today is still available today.
            if (DateTime.MinValue.Date != award.ExpirationDate)
            {
                if (award.ExpirationDate.Date < businessDate.Date)
                {
                    return false; // expired
                }
            }

            if (Pos.Loyalty.LoyaltyHelper.IsValidSource(award, order.Source) == false)
            {
                return false;
            }

            // A null plan skips the registration check altogether.
            if (plan != null && plan.RequiresRegistration)
            {
                if (customer.IsRegistered == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Requires a delivery coordinate. It then looks at each destination used by active items
        /// that limits by delivery zone, keeping only that destination's zones linked to this
        /// surcharge. The surcharge applies when the coordinate lies in any of those zones.
        /// Destinations without the zone limit never match.
        /// </summary>
        public bool IsDeliveryZoneSurchargeValidForOrder(Surcharge surcharge, Order order, Destinations destinations)
        {
            if (order.Delivery == null || order.Delivery.AddressCoordinate == null)
            {
                return false;
            }

            foreach (var orderDestinationId in GetOrderDestinationIds(order, destinations))
            {
                // The ids come from GetOrderDestinationIds over the same collection, which keeps
                // only destinations that exist, so this lookup finds each one.
                var destination = destinations.GetById(orderDestinationId);

                if (destination.LimitByDeliveryZone)
                {
                    var deliveryZones =
                        destination.ValidDeliveryZones.Where(i => i.SurchargeId == surcharge.Id).ToList();

                    if (GeoCoordinateHelper.IsCoordinateInZones(order.Delivery.AddressCoordinate, deliveryZones))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for a null order, an order without future-order data, and future orders
        /// already closed or processed. Otherwise the answer depends only on the pickup time.
        /// </summary>
        public bool IsOrderForFutureDate(Order order, Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion, bool isLocalTime = false)
        {
            // return false if there is not future order information in the order
            if (order == null)
            {
                return false;
            }

            if (order.FutureOrder == null)
            {
                return false;
            }
            if (order.FutureOrder.FutureDateStatus == FutureDateOrderStatus.Closed)
            {
                return false;
            }

            if (order.FutureOrder.FutureDateStatus == FutureDateOrderStatus.Processed)
            {
                return false;
            }

            return IsOrderPickupTimeForFutureDate(order.FutureOrder.PickupTime, options, scheduledEvents, currentStateVersion, isLocalTime);
        }

        /// <summary>
        /// The pickup time is taken as local time when isLocalTime is set and converted otherwise.
        /// It counts as a future date when it falls after the end-of-day boundary that follows the
        /// current location time. Example: with end of day at 04:00 and now 23:00 on day D, the
        /// boundary is D+1 04:00, so a pickup at D+1 10:00 is future-dated.
        /// </summary>
        public bool IsOrderPickupTimeForFutureDate(DateTime orderPickupTime, Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion, bool isLocalTime = false)
        {
            var locationOptions = options.Location;
            var localPickupTime = isLocalTime ? orderPickupTime : locationOptions.GetLocalTime(orderPickupTime);
            var currentLocationTime = locationOptions.GetCurrentTime();
            var locationEndOfDay = GetEndOfDayTimeForDateTime(currentLocationTime, options, scheduledEvents, currentStateVersion);

            return localPickupTime > locationEndOfDay;
        }

        /// <summary>
        /// Only same-day requests can be past the cutoff, and only when the daily cutoff is
        /// enforced. It returns true once the location's current time of day reaches the cutoff's
        /// time of day. Requests for other dates always return false.
        /// </summary>
        public bool IsPastCutoff(DateTime requestDate, ILocationSettings locationSettings)
        {
            if (locationSettings.Options.OnlineOrdering.EnforceDailyCutoffTime)
            {
                if (requestDate.Date == locationSettings.Options.Location.GetCurrentTime().Date)
                {
                    if (locationSettings.Options.Location.GetCurrentTime().TimeOfDay >= locationSettings.Options.OnlineOrdering.DailyCutoffTime.TimeOfDay)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the entry by type: items, gift cards and modifiers each have their own rules,
        /// gated by version. It then checks the promotion's day, date and time rules against a
        /// reference time. That time is the item's order time, the gift card's order time or the
        /// modifier parent's order time. For future orders it is the pickup time instead. Other
        /// entry types keep DateTime.MinValue as the reference.
        /// </summary>
        public bool IsPromotionValidForItem(Promotion promotion, OrderEntry entry, Order order, bool checkCount, decimal currentStateVersion, Options options)
        {
            if (entry == null || entry.Deleted)
            {
                return false;
            }

            var localEntryToCheckAgainstPromotion = DateTime.MinValue;

            if (entry.Type == OrderEntryType.Item)
            {
                var orderItem = (OrderItem)entry;
                if (orderItem.Cleared || orderItem.Voided)
                {
                    return false;
                }

                // From 2.10, combo promotions never apply to an item that is a combo component.
                if (currentStateVersion >= 2.10m && orderItem.CompositeComponentId > 0 && promotion.Type == PromotionType.Combo)
                {
                    return false;
                }

                // Without AllowPriorItemPromotions, an item holding a promotion with a lower
                // Priority value is rejected. Before 4.90005 any existing promotion rejects it.
                if (!promotion.AllowPriorItemPromotions &&
                    orderItem.Promotions.Any(promo => currentStateVersion < 4.90005M || promo.Priority < promotion.Priority))
                {
                    return false;
                }

                // With checkCount on, an item that already carries this same promotion is
                // rejected.
                if (checkCount && orderItem.Promotions.GetCountOfPromotion(promotion.Id) > 0)
                {
                    return false;
                }

                if (promotion.LimitDestinations &&
                    promotion.ValidDestinationIds.Contains(orderItem.DestinationId) == false)
                {
                    return false;
                }

                localEntryToCheckAgainstPromotion = options.Location.GetLocalTime(orderItem.OrderTime);
            }
            else if (entry.Type == OrderEntryType.GiftCardItem)
            {
                var giftCardOrder = (OrderGiftCard) entry;
                if (checkCount && giftCardOrder.Promotions.GetCountOfPromotion(promotion.Id) > 0)
                {
                    return false;
                }
                localEntryToCheckAgainstPromotion = options.Location.GetLocalTime(giftCardOrder.OrderTime);
            }
            else if (entry.Type == OrderEntryType.ModifierItem)
            {
                // In these version windows, modifiers are rejected by order-reduction promotions
                // that do not apply to modifiers. Other promotion types give null here, which is
                // not false, so they pass.
                if (currentStateVersion >= 3.80018M
                    || (currentStateVersion >= 3.70023M && currentStateVersion < 3.80000M)
                    || (currentStateVersion >= 3.60059M && currentStateVersion < 3.70000M)
                    || (3.50042M) <= currentStateVersion && currentStateVersion < 3.60001M)
                {
                    var orderReductionPromotion = promotion as OrderReductionPromotion;
                    if (orderReductionPromotion?.AppliesToModifiers == false)
                    {
                        return false;
                    }
                }
                // Below 3.1930 no modifier checks run, and the reference time stays
                // DateTime.MinValue unless the order is a future order.
                if (currentStateVersion >= 3.1930m)
                {
                    if (promotion.Type == PromotionType.Combo)
                    {
                        return false;
                    }

                    var modifier = (OrderItemModifier)entry;
                    // Before 3.404 the prior-promotion rule is also applied to the modifier's own
                    // active promotions.
                    if (currentStateVersion < 3.40400M && promotion.AllowPriorItemPromotions == false &&
                        modifier.Promotions.GetActivePromotions().Any(promo => currentStateVersion < 4.90005M || promo.Priority < promotion.Priority))
                    {
                        return false;
                    }

                    if (promotion.AllowPriorModifierPromotions == false)
                    {
                        // In the 3.1931 to 3.1940 window, a modifier is rejected when more than
                        // one order promotion covers any modifier of the same parent item.
                        if (currentStateVersion >= 3.1931m && currentStateVersion < 3.1940m)
                        {
                            var orderItem = order.GetParentOrderItem(modifier, currentStateVersion);
                            if ((3.50033M <= currentStateVersion && currentStateVersion < 3.60001M) ||
                                (3.60027M <= currentStateVersion && currentStateVersion < 3.70000M) ||
                                (3.70003M <= currentStateVersion))
                            {
                                // The null-parent rejection applies only in these version windows.
                                if (orderItem == null)
                                {
                                    return false;
                                }
                            }

                            var itemModifierIds = orderItem.Modifiers.Select(i => i.Id);

                            if (order.Promotions.Count(i => i.OrderItemIds.Any(j => itemModifierIds.Contains(j))) > 1)
                            {
                                return false;
                            }
                        }
                        else if (currentStateVersion >= 3.1940m)
                        {
                            var orderItem = order.GetParentOrderItem(modifier, currentStateVersion);
                            if ((3.50033M <= currentStateVersion && currentStateVersion < 3.60001M) ||
                                (3.60027M <= currentStateVersion && currentStateVersion < 3.70000M) ||
                                (3.70003M <= currentStateVersion))
                            {
                                if (orderItem == null)
                                {
                                    return false;
                                }
                            }

                            foreach (var mod in orderItem.Modifiers.Where(i => i.Promotions.Any()))
                            {
                                var modifierPromotionIds = mod.Promotions.Select(i => i.OrderPromotionId);

                                if (order.Promotions.Where(i => modifierPromotionIds.Contains(i.Id))
                                    .Where(i => currentStateVersion < 4.90005M || i.Priority < promotion.Priority)
                                    .Any(i => i.OrderItemIds.Contains(mod.Id)))
                                {
                                    return false;
                                }
                            }
                        }
                    }

                    if (checkCount && modifier.Promotions.GetCountOfPromotion(promotion.Id) > 0)
                    {
                        return false;
                    }

                    // Inside this branch the version is at least 3.1930, so the parent always
                    // comes from GetParentOrderItem.
                    OrderItem parentOrderItem;
                    if ((currentStateVersion >= 3.1930m && currentStateVersion < 3.2000m) ||
                        (currentStateVersion >= 3.2000m))
                    {
                        parentOrderItem = order.GetParentOrderItem(modifier, currentStateVersion);
                        if (((3.50033M <= currentStateVersion && currentStateVersion < 3.60001M) ||
                             (3.60027M <= currentStateVersion && currentStateVersion < 3.70000M) ||
                             (3.70003M <= currentStateVersion)) && parentOrderItem == null)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        parentOrderItem = order.GetOrderItemById(modifier.ParentEntryId, currentStateVersion);
                    }

                    // Destination limits are checked against the parent item's destination,
                    // because the modifier is routed with it.
                    if (promotion.LimitDestinations &&
                        promotion.ValidDestinationIds.Contains(parentOrderItem.DestinationId) == false)
                    {
                        return false;
                    }
                    localEntryToCheckAgainstPromotion = options.Location.GetLocalTime(parentOrderItem.OrderTime);
                }
            }

            // From 0.04, any future order is checked against its local pickup time instead of the
            // entry's order time.
            if (order.FutureOrder != null && currentStateVersion >= 0.04m)
            {
                localEntryToCheckAgainstPromotion = options.Location.GetLocalTime(order.FutureOrder.PickupTime);
            }

            if (PromotionHelper.IsDayValid(promotion, localEntryToCheckAgainstPromotion, currentStateVersion) == false)
            {
                return false;
            }

            if (PromotionHelper.IsDateValid(promotion, localEntryToCheckAgainstPromotion, currentStateVersion) == false)
            {
                return false;
            }

            if (PromotionHelper.IsTimeValid(promotion, localEntryToCheckAgainstPromotion, currentStateVersion) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works only from 15.0 and only when auto numbering is on. Items whose ItemId falls in a
        /// numbered group get numbers from 1 upward within that group, together with the group id
        /// and its prefix. Example: with group A holding items x and y and group B holding z,
        /// ordered x, z, y, they are numbered x=1, z=1, y=2.
        /// </summary>
        public void CalculateAutoNumbers(Order order, decimal currentStateVersion, Options options, ItemGroups itemGroups)
        {
            if (currentStateVersion < 15.0m || options.Ordering.AutoNumbering.UseAutoNumbering == false)
            {
                return;
            }

            // This query is deferred and is enumerated twice below, once for the item ids and once
            // for numbering.
            var orderItems = order.Entries.OfType<OrderItem>();

            var autoNumberedGroupAndPrefixes = GetAutoNumberingGroupsAndPrefixes(
                options,
                itemGroups,
                Enumerable.ToHashSet(orderItems.Select(x => x.ItemId))
            );
            var itemsToAutoNumber = orderItems
                .Where(x => autoNumberedGroupAndPrefixes.ContainsKey(x.ItemId));

            // From 22.0 the numbering order follows the configured method. Before that, and for
            // other methods, entry order is used.
            if (currentStateVersion >= 22.0m)
            {
                switch (options.Ordering.AutoNumbering.NumberingMethod)
                {
                    case NumberingMethod.SequenceOrdered:
                        itemsToAutoNumber = itemsToAutoNumber.OrderBy(i => i.OrderTime);
                        break;
                    case NumberingMethod.KitchenPrintPriority:
                        itemsToAutoNumber = itemsToAutoNumber.OrderBy(i => i.SortPriority).ThenBy(i => i.OrderTime);
                        break;
                    default:
                        break;
                }
            }

            // Initializing counters per auto numbering group for increments only by group here.
            var autoNumberingGroupIncrements = new Dictionary<int, byte>();
            // Each group starts at 0, so the first item numbered in it gets 1.
            foreach (var entry in autoNumberedGroupAndPrefixes)
            {
                if (autoNumberingGroupIncrements.ContainsKey(entry.Value.groupId) == false)
                {
                    autoNumberingGroupIncrements.Add(entry.Value.groupId, 0);
                }
            }

            foreach (var item in itemsToAutoNumber)
            {
                // Cleared, deleted, voided and combo-component items are set to 0 and do not use
                // up a number.
                if (item.Cleared || item.Deleted || item.Voided || item.CompositeOrderItemId > 0)
                {
                    item.AutoNumber = 0;
                    continue;
                }

                // Get prefix from ItemGroupAutoNumbering settings.
                var (itemGroupId, autoNumberPrefix) = autoNumberedGroupAndPrefixes.GetByKey(item.ItemId, default((int groupId, string prefix)));

                // The counter is a byte, so in an unchecked context a group's 256th item wraps to
                // 0.
                item.AutoNumber = ++autoNumberingGroupIncrements[itemGroupId];
                item.AutoNumberItemGroupId = itemGroupId;
                item.AutoNumberPrefix = autoNumberPrefix;
            }
        }

        /// <summary>
        /// Starts from the system end-of-day time of day. The first active, non-deleted EndOfDay
        /// scheduled event in Values order may replace it. From 32.44 the event's time always
        /// replaces it, because a TimeOfDay is never negative. Earlier versions use it only when it
        /// is later. Example: system 03:00 and event 02:00 give 02:00 from 32.44 and 03:00 before.
        /// </summary>
        public TimeSpan GetEndOfDayTime(Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion)
        {
            TimeSpan endOfDayTime = options.System.EndOfDayTime.TimeOfDay;

            // check for System.EndOfDayTime ScheduledEvents
            var endOfDayScheduledEvents = scheduledEvents.Values.FirstOrDefault(i => i.IsDeleted == false &&
                                                                                          i.Active &&
                                                                                          i.Type == ScheduledEventType.EndOfDay);
            if (endOfDayScheduledEvents != null)
            {
                var scheduledEventTime = endOfDayScheduledEvents.ScheduledTime.TimeOfDay;
                if (currentStateVersion >= 32.44m)
                {
                    if (scheduledEventTime.Ticks >= 0)
                    {
                        endOfDayTime = scheduledEventTime;
                    }
                }
                else if (scheduledEventTime > endOfDayTime)
                {
                    endOfDayTime = scheduledEventTime;
                }
            }

            return endOfDayTime;
        }

        /// <summary>
        /// Returns the end-of-day boundary that closes the business day containing dateTime. A time
        /// of day at or before the cutoff belongs to the same calendar date; a later one rolls to
        /// the next day. Example: with a cutoff of 04:00, 02:00 on D gives D 04:00 and 10:00 on D
        /// gives D+1 04:00.
        /// </summary>
        public DateTime GetEndOfDayTimeForDateTime(DateTime dateTime, Options options, ScheduledEvents scheduledEvents, decimal currentStateVersion)
        {
            var endOfDayTime = GetEndOfDayTime(options, scheduledEvents, currentStateVersion);

            var date = dateTime.Date;
            var startOfDay = dateTime.TimeOfDay <= endOfDayTime ? date : date.AddDays(1);

            return startOfDay + endOfDayTime;
        }

        /// <summary>
        /// Keeps modifiers whose code type equals the requested one and, when modifierGroupId is
        /// given, whose group matches. The default code id maps to ModifierCode.Default. A code id
        /// not found in modifierCodes counts as Normal.
        /// </summary>
        public List<OrderItemModifier> GetItemModifiersByCodeGroup(OrderItemModifiers modifiers, ModCodeType code, ModifierCodes modifierCodes, int? modifierGroupId)
        {
            return modifiers.Where(i =>
            {
                var codeType =  ModCodeType.Normal; // default Normal
                var modifierCode = i.ModifierCodeId == ModifierCode.Default.Id
                    ? ModifierCode.Default
                    : modifierCodes.GetById(i.ModifierCodeId);
                if (modifierCode != null)
                {
                    codeType = modifierCode.Type;
                }

                if (modifierGroupId.HasValue)
                {
                    if (i.ModifierGroupId != modifierGroupId)
                    {
                        return false;
                    }
                }

                return codeType == code;
            }).ToList();
        }

        /// <summary>
        /// Normal-code shortcut over a modifier collection.
        /// </summary>
        public List<OrderItemModifier> GetNormalItemModifiers(OrderItemModifiers modifiers, ModifierCodes modifierCodes, int? modifierGroupId)
        {
            return GetItemModifiersByCodeGroup(modifiers, ModCodeType.Normal, modifierCodes, modifierGroupId);
        }

        /// <summary>
        /// Same as the collection overload, taking the item's own modifiers.
        /// </summary>
        public List<OrderItemModifier> GetNormalItemModifiers(OrderItemBase item, ModifierCodes modifierCodes, int? modifierGroupId)
        {
            return GetNormalItemModifiers(item.Modifiers, modifierCodes, modifierGroupId);
        }

        /// <summary>
        /// Collects the distinct ids of existing destinations used by items that are not cleared,
        /// deleted or voided, in order of first use. Unknown destination ids are skipped.
        /// </summary>
        private IdList GetOrderDestinationIds(Order order, Destinations destinations)
        {
            var irest = new IdList();
            foreach (var entry in order.Entries.Items)
            {
                if (entry.Cleared == false && entry.Deleted == false && entry.Voided == false)
                {
                    var destination = destinations.GetById(entry.DestinationId);
                    if (destination != null && irest.Contains(destination.Id) == false)
                    {
                        irest.Add(destination.Id);
                    }
                }
            }
            return irest;
        }

        /// <summary>
        /// Walks items and modifiers recursively, adding the entry Id of each one whose ItemId the
        /// surcharge accepts. Deleted entries are skipped along with everything under them. So are
        /// cleared or voided items and, when zero-priced items are excluded, zero-priced entries.
        /// Modifier ids are added before their parent's id.
        /// </summary>
        private static IdList GetSurchargeOrderItemIds(decimal stateVersion, Surcharge surcharge, IEnumerable<OrderItemBase> orderItems)
        {
            var orderItemIds = new IdList();
            foreach (var orderItem in orderItems)
            {
                if (orderItem.Deleted == false)
                {
                    if (orderItem.Type == OrderEntryType.Item)
                    {
                        var item = orderItem as OrderItem;
                        if (item.Cleared || item.Voided)
                        {
                            continue;
                        }
                    }
                    if (surcharge.ExcludeZeroPricedItems && orderItem.GetTaxablePrice(stateVersion) == decimal.Zero)
                    {
                        continue;
                    }
                    // Modifiers are searched even when the parent's own ItemId is not accepted, so
                    // a matching modifier can count under a non-matching item.
                    if (surcharge.ExcludeModifiers == false && orderItem.Modifiers.Count > 0)
                    {
                        orderItemIds.AddRange(GetSurchargeOrderItemIds(stateVersion, surcharge, orderItem.Modifiers));
                    }

                    if (surcharge.IsItemIdValid(orderItem.ItemId))
                    {
                        orderItemIds.Add(orderItem.Id);
                    }
                }
            }

            return orderItemIds;
        }

        /// <summary>
        /// Maps each given ItemId to the group id and prefix of the first non-deleted numbering
        /// setting whose group contains it. Settings whose group does not exist are skipped, and a
        /// null itemIds gives an empty map. Example: item 7 in groups A and B, with A listed first,
        /// maps to A's prefix.
        /// </summary>
        public Dictionary<int, (int groupId, string prefix)> GetAutoNumberingGroupsAndPrefixes(Options options, ItemGroups itemGroups, HashSet<int> itemIds)
        {
            var autoNumberGroupsAndPrefixes = new Dictionary<int, (int groupId, string prefix)>();

            foreach (var autoNumberingSetting in options.Ordering.AutoNumbering.ItemGroupAutoNumberings)
            {
                if (autoNumberingSetting.IsDeleted)
                {
                    continue;
                }

                var autoNumberingItemGroups = itemGroups.GetById(autoNumberingSetting.ItemGroupId);
                if (autoNumberingItemGroups != null)
                {
                    itemIds?.ForEach(itemId =>
                    {
                        if (autoNumberingItemGroups.ItemIds.Contains(itemId) && !autoNumberGroupsAndPrefixes.ContainsKey(itemId))
                        {
                            autoNumberGroupsAndPrefixes.Add(itemId, (autoNumberingSetting.ItemGroupId, autoNumberingSetting.AutoNumberPrefix));
                        }
                    });
                }
            }

            return autoNumberGroupsAndPrefixes;
        }
        #endregion
    }
}
