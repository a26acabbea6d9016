using System.Collections.Generic;
using System.Linq;
using Pos.Reductions;
using Pos.Settings;
using Syrator.Collections.Generic;

namespace Pos.State.Ordering.Reductions
{
   /// <summary>
   /// The order reduction (order discount) engine shared by automatic application and by the
   /// validation of a promotion applied by hand: step 1 lists the order's entries as promotion
   /// items, step 2 takes one pass of qualifiers and discounted entries from that list.
   /// </summary>
   public static class ApplyPromotionHelper
   {
      /// <summary>
      /// From 33.18 modifiers are promotion items of their own, so an item counts its own price;
      /// before that its modifiers are part of it.
      /// </summary>
      public static decimal GetPromotionItemPrice(OrderItem item, decimal stateVersion)
      {
         return stateVersion >= 33.18M ? item.Price : item.PriceWithModifiers;
      }

      /// <summary>
      /// For checking a promotion applied by hand (PromotionHelper): entries that already carry
      /// it still count. The overload with a state is the automatic one, where they do not.
      /// </summary>
      public static List<PromotionItem> GetOrderReductionPromotionItems(decimal stateVersion, ILocationSettings settings, Order order,
         List<OrderItem> items, OrderReductionPromotion promotion, IOrderSettingsHelper orderSettingsHelper)
      {
         return GetItems(stateVersion, settings.ItemGroups, order, items, promotion,
            e => orderSettingsHelper.IsPromotionValidForItem(promotion, e, order, false, stateVersion, settings.Options),
            itemId => PromotionHelper.IsItemQualifier(promotion, itemId, settings));
      }

      public static List<PromotionItem> GetOrderReductionPromotionItems(decimal stateVersion, ILocationSettings settings, IState state, Order order,
         List<OrderItem> items, OrderReductionPromotion promotion, IOrderSettingsHelper orderSettingsHelper)
      {
         return GetItems(stateVersion, settings.ItemGroups, order, items, promotion,
            e => state?.IsPromotionValidForItem(promotion, e, order, true)
                 ?? orderSettingsHelper.IsPromotionValidForItem(promotion, e, order, true, stateVersion, settings.Options),
            itemId => PromotionHelper.IsItemQualifier(promotion, itemId, settings));
      }

      public static List<PromotionItem> GetOrderReductionPromotionItems_Stateless(decimal stateVersion, ItemGroups itemGroups, Order order,
         List<OrderItem> items, Options options, OrderReductionPromotion promotion, IOrderSettingsHelper orderSettingsHelper)
      {
         return GetItems(stateVersion, itemGroups, order, items, promotion,
            e => orderSettingsHelper.IsPromotionValidForItem(promotion, e, order, false, stateVersion, options),
            itemId => PromotionHelper.IsItemQualifier_Stateless(promotion, itemId, itemGroups));
      }

      public static OrderReductionPromotionResult ProcessOrderReductionPromotionItems(decimal stateVersion, ILocationSettings settings, Order order,
         OrderReductionPromotion promotion, List<PromotionItem> promotionItems)
      {
         return Process(settings.ItemGroups, promotion, promotionItems);
      }

      public static OrderReductionPromotionResult ProcessOrderReductionPromotionItems_Stateless(decimal stateVersion, Items items, ItemGroups itemGroups,
         Order order, OrderReductionPromotion promotion, List<PromotionItem> promotionItems)
      {
         return Process(itemGroups, promotion, promotionItems);
      }

      /// <summary>
      /// One promotion item per active order item valid for the promotion, and from 33.18, when
      /// the promotion applies to modifiers, one per undeleted modifier (its parent id set).
      /// </summary>
      private static List<PromotionItem> GetItems(decimal stateVersion, ItemGroups itemGroups, Order order, List<OrderItem> items,
         OrderReductionPromotion promotion, System.Func<OrderEntry, bool> isValid, System.Func<int, bool> isQualifier)
      {
         var discountedItemIds = stateVersion >= 49.0120M
            ? promotion.GetActiveDiscountableItemIdSet(itemGroups)
            : new HashSet<int>(promotion.GetIncludedItemIds(itemGroups));

         var promotionItems = new List<PromotionItem>();
         foreach (var item in items.Where(i => !i.Deleted && !i.Cleared && !i.Voided))
         {
            if (item.CompositeOrderItemId != 0 && !promotion.AppliesToComboComponents)
            {
               continue;
            }

            if (isValid(item))
            {
               promotionItems.Add(new PromotionItem(item.Id, item.ItemId, GetPromotionItemPrice(item, stateVersion),
                  discountedItemIds.Contains(item.ItemId), isQualifier(item.ItemId))
               {
                  CompositeOrderItemId = item.CompositeOrderItemId
               });
            }

            if (stateVersion >= 33.18M && promotion.AppliesToModifiers)
            {
               foreach (var modifier in item.Modifiers.Traverse(m => m.Modifiers).Where(m => !m.Deleted))
               {
                  if (isValid(modifier))
                  {
                     promotionItems.Add(new PromotionItem(modifier.Id, modifier.ItemId, modifier.Price,
                        discountedItemIds.Contains(modifier.ItemId), isQualifier(modifier.ItemId), item.Id));
                  }
               }
            }
         }
         return promotionItems;
      }

      /// <summary>
      /// Every qualification must be met by unused qualifiers; then the unused eligible items
      /// (not those just taken as qualifiers) are discounted, at most DiscountedItemCount of them
      /// when LimitDiscountedItems is set, the dearest or cheapest first by DiscountedItemType.
      /// Nothing is marked unless the pass succeeds, so a failed pass leaves the items as they were.
      /// </summary>
      private static OrderReductionPromotionResult Process(ItemGroups itemGroups, OrderReductionPromotion promotion, List<PromotionItem> promotionItems)
      {
         var result = new OrderReductionPromotionResult();
         var qualifiers = new Dictionary<int, PromotionItem>();

         if (promotion.Qualify && promotion.Qualifications.Count > 0)
         {
            foreach (Qualification qualification in promotion.Qualifications)
            {
               var state = new OrderReductionPromotionQualification(qualification);
               var qualifyingItemIds = new HashSet<int>(qualification.GetIncludedItemIds(itemGroups));
               foreach (var item in promotionItems.Where(i => i.IsQualifier && !i.UsedAsQualifier && !qualifiers.ContainsKey(i.OrderItemId)
                                                              && qualifyingItemIds.Contains(i.ItemId)))
               {
                  if (state.Total >= qualification.Amount)
                  {
                     break;
                  }
                  state.Total += qualification.Type == QualificationType.ItemAmount ? item.Price : 1;
                  state.QualifyingItems[item.OrderItemId] = item;
               }

               state.IsQualified = state.Total >= qualification.Amount;
               if (!state.IsQualified)
               {
                  return result;
               }

               foreach (var qualifier in state.QualifyingItems)
               {
                  qualifiers[qualifier.Key] = qualifier.Value;
               }
            }
         }

         IEnumerable<PromotionItem> eligibles = promotionItems.Where(i => i.IsEligible && !i.WasDiscounted && !i.UsedAsQualifier
                                                                          && !qualifiers.ContainsKey(i.OrderItemId));
         if (promotion.LimitDiscountedItems && promotion.DiscountedItemCount.HasValue)
         {
            eligibles = (promotion.DiscountedItemType == FreeItemType.GreatestPrice
                  ? eligibles.OrderByDescending(i => i.Price)
                  : eligibles.OrderBy(i => i.Price))
               .Take(promotion.DiscountedItemCount.Value);
         }

         var discounted = eligibles.ToList();
         if (discounted.Count == 0)
         {
            return result;
         }

         foreach (var item in qualifiers.Values)
         {
            item.UsedAsQualifier = true;
            result.QualifiedOrderItemIds.Add(item.OrderItemId);
         }

         foreach (var item in discounted)
         {
            item.WasDiscounted = true;
            result.EligibleOrderItemIds.Add(item.OrderItemId);
         }

         result.CanApplyPromotion = true;
         return result;
      }
   }
}
