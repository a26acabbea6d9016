/*
 * Works out how much of an order entry's price a promotion may discount, for that entry and, by
 * recursion, its modifiers. The public method first returns zero for item entries the promotion is
 * not valid for. It then picks a base, either from the discounted-items path inside one
 * state-version window or from a finder chosen by promotion type. Outside that window it adds each
 * modifier's own result through CalculateForModifiers, which calls back into the public method.
 * The discounted item ids and the state version pass unchanged down every level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering.Calculation
{
    public static class DiscountableBaseHelper
    {
        #region Parameter Fields

        private static IState Dataset;
        private static Promotion Promotion;
        private static IPromotionRelatedItem PromotionRelatedItem;
        private static Order Order;
        private static List<int> DiscountedItems;
        private static decimal CurrentStateVersion;
        private static IOrderSettingsHelper OrderSettingsHelper;
        private static Options Options;

        #endregion

        /// <summary>
        /// An item entry that fails the validity check returns zero at once, so none of its
        /// modifiers count either. Entries whose Type is not Item skip the check. Promotion types
        /// other than OrderReduction and Coupon leave the entry's own base at zero, though its
        /// modifiers may still add to it.
        /// </summary>
        public static decimal CalculateDiscountableBaseForPromotionRelatedItem(
            IState dataSet, Promotion promotion,
            IPromotionRelatedItem promotionRelatedItem, Order order,
            ICollection<int> discountedItems, decimal currentStateVersion,
            IOrderSettingsHelper orderSettingsHelper, Options options)
        {
            if (promotionRelatedItem.Type == OrderEntryType.Item)
            {
                // The cast relies on entries of Type Item being OrderItem instances; any other
                // class would throw InvalidCastException here.
                var orderItem = (OrderItem) promotionRelatedItem;
                bool canPromoOrderItem;
                
                if (dataSet != null)
                {
                    canPromoOrderItem = dataSet.IsPromotionValidForItem(promotion, orderItem, order, false);
                }
                else
                {
                    canPromoOrderItem = orderSettingsHelper.IsPromotionValidForItem(promotion, orderItem, order, false,
                        currentStateVersion, options);
                }

                if (!canPromoOrderItem)
                {
                    return decimal.Zero;
                }
            }

            var discountableBase = decimal.Zero;

            // stateCheck is true in three half-open version windows (33.05, for example, falls in
            // the third), and it makes both type-specific finders count the entry price.
            bool stateCheck = ((currentStateVersion >= 31.9925m && currentStateVersion < 32.00m) ||
                               (currentStateVersion >= 32.29m && currentStateVersion < 32.43m) ||
                               (currentStateVersion >= 33.02m && currentStateVersion < 33.12m));

            // Inside [48.003, 48.009), an entry whose ItemId is in discountedItems takes the
            // discounted-items path, which adds modifier prices itself; the same window turns off
            // the recursive modifier pass below, so no modifier is counted twice.
            if ((currentStateVersion >= 48.003m && discountedItems.Contains(promotionRelatedItem.ItemId) &&
                 currentStateVersion < 48.009m))
            {
                discountableBase = FindDiscountableBaseForDiscountedItems(currentStateVersion, promotion,
                    promotionRelatedItem);
            }
            else
            {
                // Inside the 48.003 window, entries not in discountedItems come here and get no
                // modifier amounts at all.
                switch (promotion.Type)
                {
                    case PromotionType.OrderReduction:
                        discountableBase = FindDiscountableBaseForOrderReduction(promotion, promotionRelatedItem,
                            order, discountedItems, currentStateVersion, stateCheck);
                        break;
                    case PromotionType.Coupon:
                        discountableBase = FindDiscountableBaseForCoupon(promotion, promotionRelatedItem,
                            discountedItems, currentStateVersion, stateCheck);
                        break;
                }
            }

            // We don't want the modifiers to be calculated for each condiment that is also in a combo.
            // Every modifier in the combo gets added to the list of condiments.
            if (currentStateVersion < 48.003m || currentStateVersion >= 48.009m)
            {
                discountableBase = CalculateForModifiers(dataSet, promotion, promotionRelatedItem, order, discountedItems, currentStateVersion,
                    orderSettingsHelper, options, discountableBase);
            }
            return discountableBase;
        }

        /// <summary>
        /// Each direct modifier repeats the validity check and recurses into its own modifiers
        /// before its result is added to the caller's base.
        /// </summary>
        private static decimal CalculateForModifiers(IState dataSet, Promotion promotion,
            IPromotionRelatedItem promotionRelatedItem, Order order, ICollection<int> discountedItems,
            decimal currentStateVersion, IOrderSettingsHelper orderSettingsHelper, Options options,
            decimal discountableBase)
        {
            foreach (var modifier in promotionRelatedItem.Modifiers)
            {
                discountableBase += CalculateDiscountableBaseForPromotionRelatedItem(dataSet, promotion, modifier,
                    order, discountedItems, currentStateVersion, orderSettingsHelper, options);
            }
            return discountableBase;
        }

        /// <summary>
        /// Counts the entry price plus the Price of each direct modifier, with no validity check,
        /// when an order reduction applies to modifiers; for example, 5.00 with modifiers of 1.00
        /// and 0.50 gives 6.50.
        /// </summary>
        private static decimal FindDiscountableBaseForDiscountedItems(decimal currentStateVersion, Promotion promotion,
            IPromotionRelatedItem promotionRelatedItem)
        {
            decimal discountableBase = 0;
            discountableBase += promotionRelatedItem.Price;

            if ((promotion as OrderReductionPromotion)?.AppliesToModifiers == true)
            {
                foreach (var modifier in promotionRelatedItem.Modifiers)
                {
                    discountableBase += modifier.Price;
                }
            }

            // Coupons add modifier prices only from 48.005 on; between 48.003 and 48.005 a coupon
            // entry counts its own price alone.
            if ((currentStateVersion >= 48.005m && currentStateVersion < 48.009m) &&
                ((promotion as CouponPromotion)?.AppliesToModifiers == true))
            {
                foreach (var modifier in promotionRelatedItem.Modifiers)
                {
                    discountableBase += modifier.Price;
                }
            }
            return discountableBase;
        }

        /// <summary>
        /// The cast needs a CouponPromotion, which the caller's switch on Type provides. The result
        /// is the entry's full Price or zero, never a part of it.
        /// </summary>
        private static decimal FindDiscountableBaseForCoupon(
            Promotion promotion,
            IPromotionRelatedItem promotionRelatedItem,
            ICollection<int> discountedItems,
            decimal currentStateVersion,
            bool stateCheck
        )
        {
            decimal discountableBase = 0;
            var couponPromotion = (CouponPromotion) promotion;

            bool versionCheck = ((currentStateVersion >= 32.43m) && (currentStateVersion < 33.00m) &&
                                 couponPromotion.AppliesToModifiers) || ((currentStateVersion >= 33.12m) && couponPromotion.AppliesToModifiers);

            var hasComboComponents = discountedItems.Contains(promotionRelatedItem.ItemId);

            // Example: at 33.05 with AppliesToModifiers set, group id 5 and the item not in the
            // list, versionCheck is false (33.05 is neither below 33.00 nor at least 33.12), but
            // stateCheck is true, so the price counts. A group id of 0 counts every entry, but
            // only below 33.13.
            if ((versionCheck || stateCheck || (couponPromotion.DiscountedItemGroupId == 0 && currentStateVersion < 33.13m) || hasComboComponents))
            {
                discountableBase += promotionRelatedItem.Price;
            }

            return discountableBase;
        }

        /// <summary>
        /// Uses the same inclusion rules as the coupon finder, but an entry that fails them can
        /// still count through its combo parent.
        /// </summary>
        private static decimal FindDiscountableBaseForOrderReduction(Promotion promotion,
            IPromotionRelatedItem promotionRelatedItem, Order order, ICollection<int> discountedItems,
            decimal currentStateVersion, bool stateCheck)
        {
            decimal discountableBase = 0;
            var orderReductionPromotion = (OrderReductionPromotion) promotion;
            bool versionCheck = ((currentStateVersion >= 32.43m) && (currentStateVersion < 33.00m) &&
                                 orderReductionPromotion.AppliesToModifiers) || ((currentStateVersion >= 33.12m) && orderReductionPromotion.AppliesToModifiers);

            var hasComboComponents = discountedItems.Contains(promotionRelatedItem.ItemId);

            if (versionCheck || stateCheck ||
                (orderReductionPromotion.DiscountedItemGroupId == 0 && currentStateVersion < 33.13m) || hasComboComponents)
            {
                discountableBase += promotionRelatedItem.Price;
            }
            //KA-11755: When using an order reduction promotion and one modifier within a combo is discounted,
            //the combo item will count towards the discountableBase.
            else if (orderReductionPromotion.AppliesToComboComponents &&
                     promotionRelatedItem.Type == OrderEntryType.Item)
            {
                var compositeOrderItemId = ((OrderItem) promotionRelatedItem).CompositeOrderItemId;
                // A lookup happens only for a positive CompositeOrderItemId; otherwise the entry
                // has no parent and adds nothing.
                var compositeOrderItem = compositeOrderItemId > 0
                    ? order.GetOrderItemById(compositeOrderItemId, 50.016m)
                    : null;

                // The child's price counts only when the parent was found and its ItemId is among
                // the discounted items.
                if (compositeOrderItem != null && discountedItems.Contains(compositeOrderItem.ItemId))
                {
                    discountableBase += promotionRelatedItem.Price;
                }
            }
            return discountableBase;
        }
    }
}
