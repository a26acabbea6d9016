/*
 * Decides whether two order items, kitchen items, modifier lists or promotions count as the same,
 * for callers that need to match entries within one order. An instance is built either from
 * location settings or from a bare item catalogue, and that choice decides which item lookup the
 * comparisons use. The order-item checks go field by field and return false at the first
 * difference. Combo parents and components, modifiers and promotions are then compared by
 * recursing back into the same methods. Flags in OrderItemComparisonOptions relax or extend single
 * checks, and _stateVersion switches between rule sets that differ by state version.
 */
using Syrator.Core;
using Pos.Settings;
using Pos.State.Kitchen;
using Pos.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Ordering
{
    public class OrderItemComparer
    {
        /// <summary>
        /// Item definitions come from here in AreOrderItemsEqual; in AreOrderPromotionsEqual a null
        /// value routes nested item comparisons to the stateless variant instead.
        /// </summary>
        private readonly ILocationSettings _settings;
        /// <summary>
        /// Item catalogue used by AreOrderItemsEqualStateless for combo parents and item types; set
        /// only by the second constructor.
        /// </summary>
        private readonly Items _locationItems;
        /// <summary>
        /// Picks version-dependent rules (Selected-flag masking, null checks) and is passed to
        /// every order and entry lookup so they resolve items the same way.
        /// </summary>
        private readonly decimal _stateVersion;

        /// <summary>
        /// Settings are required here; _locationItems stays null, so this instance is meant for
        /// AreOrderItemsEqual.
        /// </summary>
        public OrderItemComparer(ILocationSettings settings, decimal stateVersion = 50.0160m)
        {
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _stateVersion = stateVersion;
        }
        
        /// <summary>
        /// Leaves _settings null, which makes promotion comparisons fall back to
        /// AreOrderItemsEqualStateless; locationItems is not null-checked.
        /// </summary>
        public OrderItemComparer(Items locationItems, decimal stateVersion = 50.0160m)
        {
            _locationItems = locationItems;
            _stateVersion = stateVersion;
        }

        /// <summary>
        /// Compares two modifier trees by position: same count, and at each index the same ItemId,
        /// ModifierCodeId and, recursively, the same child modifiers. A null first list gives
        /// false, including when both are null; a null second list against a non-null first fails
        /// the count check, because an int never equals a null count. Order matters, so [A, B]
        /// against [B, A] gives false.
        /// </summary>
        public bool AreActiveOrderItemModifiersEqual(IList<OrderItemModifier> originalModifers,
            IList<OrderItemModifier> comparisonModifiers)
        {
            if (originalModifers?.Count != comparisonModifiers?.Count || originalModifers == null)
            {
                return false;
            }
            
            return Enumerable.Range(0, originalModifers.Count)
                .All(i => originalModifers[i].ItemId == comparisonModifiers[i].ItemId &&
                          originalModifers[i].ModifierCodeId == comparisonModifiers[i].ModifierCodeId &&
                          AreActiveOrderItemModifiersEqual(originalModifers[i].Modifiers, comparisonModifiers[i].Modifiers));
        }
        
        /// <summary>
        /// Note: Does not account for composite order item Id mismatch - for simplicity, logically, they're the same
        /// </summary>
        private bool AreComboOrderItemsEqual(OrderItem firstOrderItem, OrderItem secondOrderItem, Order order, Item item)
        {
            // From state version 50.0100 a null combo item gives false before its components are
            // looked up.
            if (_stateVersion >= 50.0100m)
            {
                if (firstOrderItem == null || secondOrderItem == null)
                {
                    return false;
                }
            }
            
            // Components are sorted by CompositeComponentId so that the component filling each
            // combo slot lines up at the same index in both arrays.
            var firstComponentOrderItems =
                ItemComboHelper.GetAllComponentItemsForCompositeItem(order, firstOrderItem.Id).OrderBy(i => i.CompositeComponentId).ToArray();
            var secondComponentOrderItems =
                ItemComboHelper.GetAllComponentItemsForCompositeItem(order, secondOrderItem.Id).OrderBy(i => i.CompositeComponentId).ToArray();

            // A cheap first pass: the combos must hold the same items in the same slots before any
            // full per-component comparison runs.
            if (!firstComponentOrderItems.Select(i => i.ItemId).SequenceEqual(secondComponentOrderItems.Select(i => i.ItemId)))
            {
                return false;
            }


            for (int i = 0; i < firstComponentOrderItems.Length; i++)
            {
                // The two components belong to different parents, so their CompositeOrderItemId
                // always differs and is ignored here. checkParentOfComboItem is false so the
                // component check does not climb back to the parent combo and recurse without end.
                if (!AreOrderItemsEqual(firstComponentOrderItems[i], secondComponentOrderItems[i], order,
                    OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch, false))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Same combo check as AreComboOrderItemsEqual, but without the version-gated null check.
        /// It recurses into AreOrderItemsEqualStateless, which uses the item catalogue rather than
        /// the settings.
        /// </summary>
        private bool AreComboOrderItemsEqualStateless(OrderItem firstOrderItem, OrderItem secondOrderItem, Order order, Item item)
        {
            var firstComponentOrderItems =
                ItemComboHelper.GetAllComponentItemsForCompositeItem(order, firstOrderItem.Id).OrderBy(i => i.CompositeComponentId).ToArray();
            var secondComponentOrderItems =
                ItemComboHelper.GetAllComponentItemsForCompositeItem(order, secondOrderItem.Id).OrderBy(i => i.CompositeComponentId).ToArray();

            if (!firstComponentOrderItems.Select(i => i.ItemId).SequenceEqual(secondComponentOrderItems.Select(i => i.ItemId)))
            {
                return false;
            }


            for (int i = 0; i < firstComponentOrderItems.Length; i++)
            {
                if (!AreOrderItemsEqualStateless(firstComponentOrderItems[i], secondComponentOrderItems[i], order,
                    OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch, false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares kitchen-facing items by seat, combo parent, note, modifiers and trimmed
        /// description. CompositeOrderItemId is checked only when at least one side belongs to a
        /// combo, and IgnoreCompositeOrderItemIdMismatch turns that check off.
        /// </summary>
        public bool AreKitchenItemsEqual(IAlternateKitchenNameComparisonItem first, IAlternateKitchenNameComparisonItem second, OrderItemComparisonOptions options = OrderItemComparisonOptions.None)
        {
            if (first.Person != second.Person)
            {
                return false;
            }

            if (first.CompositeOrderItemId != 0 || second.CompositeOrderItemId != 0)
            {
                if (first.CompositeOrderItemId != second.CompositeOrderItemId &&
                    !options.HasFlag(OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch))
                {
                    return false;
                }
            }

            if (!StringEqualsIgnoreEmptyOrWhitespace(first.Note, second.Note))
            {
                return false;
            }

            // The description comparison is trimmed but case-sensitive, and it runs only after the
            // modifiers match.
            return AreKitchenOrderItemModifiersEqual(first.Modifiers, second.Modifiers) && 
                   first.Description.Trim().Equals(second.Description.Trim());
        }

        /// <summary>
        /// Null, empty and whitespace-only strings all count as no value, so a note of "  " equals
        /// a null note. Any other text must match exactly under the invariant culture.
        /// </summary>
        bool StringEqualsIgnoreEmptyOrWhitespace(string str1, string str2)
        {
            var firstValue = string.IsNullOrWhiteSpace(str1) ? null : str1;
            var secondValue = string.IsNullOrWhiteSpace(str2) ? null : str2;
            return string.Equals(firstValue, secondValue, StringComparison.InvariantCulture);
        }

        private bool AreKitchenOrderItemModifiersEqual(IEnumerable<IModifier> firstItemModifiers, IEnumerable<IModifier> secondItemModifiers)
        {
            // Sorting both sides by ItemId makes the modifier comparison independent of order;
            // ModifierComparer then decides equality pair by pair.
            return firstItemModifiers.OrderBy(m => m.ItemId).SequenceEqual(secondItemModifiers.OrderBy(m => m.ItemId), new ModifierComparer());
        }
        
        /// <summary>
        /// Gift cards count as the same when they have the same item and price; nothing else on the
        /// card is compared.
        /// </summary>
        private bool AreOrderGiftCardsEqual(OrderGiftCard firstCard, OrderGiftCard secondCard)
        {
            if (firstCard.ItemId != secondCard.ItemId || firstCard.Price != secondCard.Price)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stateless counterpart of the settings-based AreOrderItemsEqual, using _locationItems for
        /// item definitions. Unlike that method, it compares State including the Selected flag and
        /// has no IgnoreOrderItemNotes option. It throws when either item belongs to a different
        /// order than the one passed.
        /// </summary>
        public bool AreOrderItemsEqualStateless(
            OrderItem firstOrderItem,
            OrderItem secondOrderItem, 
            Order order,
            OrderItemComparisonOptions options = OrderItemComparisonOptions.None,
            bool checkParentOfComboItem = true)
        {
            Guard.ArgumentNotNull(firstOrderItem, nameof(firstOrderItem));
            Guard.ArgumentNotNull(secondOrderItem, nameof(secondOrderItem));
            Guard.ArgumentNotNull(order, nameof(order));
            if (firstOrderItem.OrderId != order.Id || secondOrderItem.OrderId != order.Id)
            {
                throw new ArgumentException("Order/order-item mismatch");
            }
            
            if (firstOrderItem.ItemId != secondOrderItem.ItemId || 
                firstOrderItem.State != secondOrderItem.State || 
                firstOrderItem.Description.Trim() != secondOrderItem.Description.Trim())
            {
                return false;
            }

            // Null and empty notes are treated as equal, but a whitespace-only note still differs
            // from an empty one.
            var firstOrderItemNote = string.IsNullOrEmpty(firstOrderItem.Note) ? string.Empty : firstOrderItem.Note;
            var secondOrderItemNote = string.IsNullOrEmpty(secondOrderItem.Note) ? string.Empty : secondOrderItem.Note;
            if (firstOrderItemNote != secondOrderItemNote)
            {
                return false;
            }

            if (!options.HasFlag(OrderItemComparisonOptions.IgnoreAutoNumber))
            {
                if (firstOrderItem.AutoNumber != secondOrderItem.AutoNumber)
                {
                    return false;
                }
            }

            if (firstOrderItem.Price != secondOrderItem.Price)
            {
                return false;
            }

            if (firstOrderItem.Person != secondOrderItem.Person)
            {
                return false;
            }

            if (firstOrderItem.Units != secondOrderItem.Units)
            {
                return false;
            }

            if (firstOrderItem.Voided != secondOrderItem.Voided)
            {
                return false;
            }

            if (!options.HasFlag(OrderItemComparisonOptions.IgnoreCompositeComponentIdMismatch) && firstOrderItem.CompositeComponentId != secondOrderItem.CompositeComponentId)
            {
                return false;
            }

            if (firstOrderItem.Denominator != secondOrderItem.Denominator)
            {
                return false;
            }

            if (firstOrderItem.SplitItemId != secondOrderItem.SplitItemId)
            {
                return false;
            }

            // Only items that belong to a combo have their parent id compared. Two standalone
            // items, both with id 0, skip this check.
            if (firstOrderItem.CompositeOrderItemId != 0 || secondOrderItem.CompositeOrderItemId != 0)
            {
                if (firstOrderItem.CompositeOrderItemId != secondOrderItem.CompositeOrderItemId &&
                    !options.HasFlag(OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch))
                {
                    return false;
                }
            }
            
            // When both items sit inside combos, the two parent combos must be equivalent as a
            // whole, for example the same burger meal with the same side and drink in each slot.
            if (checkParentOfComboItem && firstOrderItem.CompositeOrderItemId != 0 && secondOrderItem.CompositeOrderItemId != 0)
            {
                var firstParentComboItem = order.GetOrderItemById(firstOrderItem.CompositeOrderItemId, _stateVersion);
                var secondParentComboItem = order.GetOrderItemById(secondOrderItem.CompositeOrderItemId, _stateVersion);
                var item = _locationItems.GetById(firstParentComboItem.ItemId);
                
                if (!AreComboOrderItemsEqualStateless(firstParentComboItem, secondParentComboItem, order, item))
                {
                    return false;
                }
            }

            // A count check runs first so that CompareModifiers only sees lists of equal length.
            if (firstOrderItem.Modifiers.Count != secondOrderItem.Modifiers.Count)
            {
                return false;
            }
            
            if (!OrderItemBase.CompareModifiers(firstOrderItem.Modifiers, secondOrderItem.Modifiers))
            {
                return false;
            }
            
            // When the item itself is a combo, its components are compared as well, so two meals
            // with different drinks are not equal.
            var itemDefinition = _locationItems[firstOrderItem.ItemId];
            if (itemDefinition.ItemType == ItemType.Composite && !AreComboOrderItemsEqualStateless(firstOrderItem, secondOrderItem, order, itemDefinition))
            {
                return false;
            }

            // Promotions are compared only when asked for. Either flag is enough; the flag decides
            // which parts AreOrderPromotionsEqual compares.
            if (options.HasFlag(OrderItemComparisonOptions.ComparePromotions) ||
                options.HasFlag(OrderItemComparisonOptions.ComparePromotionRequiredOrderItem))
            {
                if (firstOrderItem.Promotions.Count != secondOrderItem.Promotions.Count)
                {
                    return false;
                }

                // Matching needs only existence: with equal counts, each promotion on the first
                // item must equal at least one promotion on the second.
                foreach (var firstPromotion in firstOrderItem.Promotions)
                {
                    bool any = false;
                    foreach (var secondPromotion in secondOrderItem.Promotions)
                    {
                        if (AreOrderItemPromotionsEqual(firstPromotion, secondPromotion, order, options))
                        {
                            any = true;
                            break;
                        }
                    }

                    if (!any)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        
        public bool AreOrderItemsEqual(
            OrderItem firstOrderItem,
            OrderItem secondOrderItem, 
            Order order,
            OrderItemComparisonOptions options = OrderItemComparisonOptions.None,
            bool checkParentOfComboItem = true)
        {
            // Any null argument is rejected first; both items must then belong to the given order,
            // or an ArgumentException is thrown.
            Guard.ArgumentNotNull(firstOrderItem, nameof(firstOrderItem));
            Guard.ArgumentNotNull(secondOrderItem, nameof(secondOrderItem));
            Guard.ArgumentNotNull(order, nameof(order));
            if (firstOrderItem.OrderId != order.Id || secondOrderItem.OrderId != order.Id)
            {
                throw new ArgumentException("Order/order-item mismatch");
            }
            
            // Below state version 47.0080 the whole State must match.
            if (_stateVersion < 47.0080m)
            {
                if (firstOrderItem.ItemId != secondOrderItem.ItemId || 
                    firstOrderItem.State != secondOrderItem.State || 
                    firstOrderItem.Description.Trim() != secondOrderItem.Description.Trim())
                {
                    return false;
                }
            }
            else
            {
                // From version 47.0080 the Selected bit is masked out of both states. An item
                // whose state is Selected plus another flag therefore equals an item with only
                // that other flag, so UI selection does not make items differ.
                if (firstOrderItem.ItemId != secondOrderItem.ItemId || 
                    ((short)firstOrderItem.State & ~(short)OrderItemState.Selected) != ((short)secondOrderItem.State & ~(short)OrderItemState.Selected) || 
                    firstOrderItem.Description.Trim() != secondOrderItem.Description.Trim())
                {
                    return false;
                }
            }

            // IgnoreOrderItemNotes skips the note check entirely. Otherwise null and empty notes
            // count as equal.
            if (!options.HasFlag(OrderItemComparisonOptions.IgnoreOrderItemNotes))
            {
                var firstOrderItemNote = string.IsNullOrEmpty(firstOrderItem.Note) ? string.Empty : firstOrderItem.Note;
                var secondOrderItemNote = string.IsNullOrEmpty(secondOrderItem.Note) ? string.Empty : secondOrderItem.Note;
                if (firstOrderItemNote != secondOrderItemNote)
                {
                    return false;
                }
            }

            if (!options.HasFlag(OrderItemComparisonOptions.IgnoreAutoNumber))
            {
                if (firstOrderItem.AutoNumber != secondOrderItem.AutoNumber)
                {
                    return false;
                }
            }

            if (firstOrderItem.Price != secondOrderItem.Price)
            {
                return false;
            }

            if (firstOrderItem.Person != secondOrderItem.Person)
            {
                return false;
            }

            if (firstOrderItem.Units != secondOrderItem.Units)
            {
                return false;
            }

            if (firstOrderItem.Voided != secondOrderItem.Voided)
            {
                return false;
            }

            // IgnoreCompositeComponentIdMismatch lets the same item count as equal when it fills
            // different slots of its combo.
            if (!options.HasFlag(OrderItemComparisonOptions.IgnoreCompositeComponentIdMismatch) && firstOrderItem.CompositeComponentId != secondOrderItem.CompositeComponentId)
            {
                return false;
            }

            if (firstOrderItem.Denominator != secondOrderItem.Denominator)
            {
                return false;
            }

            if (firstOrderItem.SplitItemId != secondOrderItem.SplitItemId)
            {
                return false;
            }
            
            if (firstOrderItem.CompositeOrderItemId != 0 || secondOrderItem.CompositeOrderItemId != 0)
            {
                if (firstOrderItem.CompositeOrderItemId != secondOrderItem.CompositeOrderItemId &&
                    !options.HasFlag(OrderItemComparisonOptions.IgnoreCompositeOrderItemIdMismatch))
                {
                    return false;
                }
            }
            
            // Both items must have a parent combo for the parents to be compared. Each parent is
            // compared through its components with checkParentOfComboItem set to false, which ends
            // the recursion.
            if (checkParentOfComboItem && firstOrderItem.CompositeOrderItemId != 0 && secondOrderItem.CompositeOrderItemId != 0)
            {
                var firstParentComboItem = order.GetOrderItemById(firstOrderItem.CompositeOrderItemId, _stateVersion);
                var secondParentComboItem = order.GetOrderItemById(secondOrderItem.CompositeOrderItemId, _stateVersion);
                // The parent's item definition is looked up from the settings catalogue.
                var item = _settings.Items.GetById(firstParentComboItem.ItemId);

                
                if (!AreComboOrderItemsEqual(firstParentComboItem, secondParentComboItem, order, item))
                {
                    return false;
                }
            }

            if (firstOrderItem.Modifiers.Count != secondOrderItem.Modifiers.Count)
            {
                return false;
            }
            
            if (!OrderItemBase.CompareModifiers(firstOrderItem.Modifiers, secondOrderItem.Modifiers))
            {
                return false;
            }
            
            // The indexer on _settings.Items supplies the definition used to decide whether the
            // item is a combo.
            var itemDefinition = _settings.Items[firstOrderItem.ItemId];
            if (itemDefinition.ItemType ==  ItemType.Composite && !AreComboOrderItemsEqual(firstOrderItem, secondOrderItem, order, itemDefinition))
            {
                return false;
            }

            // Promotion matching repeats the existence-based loop of the stateless variant, with
            // the same options passed down.
            if (options.HasFlag(OrderItemComparisonOptions.ComparePromotions) ||
                options.HasFlag(OrderItemComparisonOptions.ComparePromotionRequiredOrderItem))
            {
                if (firstOrderItem.Promotions.Count != secondOrderItem.Promotions.Count)
                {
                    return false;
                }

                foreach (var firstPromotion in firstOrderItem.Promotions)
                {
                    bool any = false;
                    foreach (var secondPromotion in secondOrderItem.Promotions)
                    {
                        if (AreOrderItemPromotionsEqual(firstPromotion, secondPromotion, order, options))
                        {
                            any = true;
                            break;
                        }
                    }

                    if (!any)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Looser match on the modifier trees plus either the same trimmed description, ignoring
        /// case, or the same ItemId. Two items with different ItemIds but the description "Soda"
        /// and "soda " therefore count as equal; a null item gives false.
        /// </summary>
        public bool AreOrderItemsEqual(OrderItem first, OrderItem second)
        {
            if (first == null || second == null)
            {
                return false;
            }

            return AreActiveOrderItemModifiersEqual(first.Modifiers, second.Modifiers) &&
                   (first.Description.Trim().Equals(second.Description.Trim(), StringComparison.OrdinalIgnoreCase) || 
                    first.ItemId == second.ItemId);
        }

        /// <summary>
        /// Promotions must share a PromotionId, and both order-level promotions must exist in the
        /// order; a missing one gives false.
        /// </summary>
        private bool AreOrderItemPromotionsEqual(
            OrderItemPromotion firstOrderItemPromotion,
            OrderItemPromotion secondOrderItemPromotion,
            Order order,
            OrderItemComparisonOptions options)
        {
            if (firstOrderItemPromotion.PromotionId != secondOrderItemPromotion.PromotionId)
            {
                return false;
            }
            
            var firstOrderPromotion = order.Promotions.GetById(firstOrderItemPromotion.OrderPromotionId);
            var secondOrderPromotion = order.Promotions.GetById(secondOrderItemPromotion.OrderPromotionId);
            if (firstOrderPromotion == null || secondOrderPromotion == null)
            {
                return false;
            }

            return AreOrderPromotionsEqual(firstOrderPromotion, secondOrderPromotion, order, options);
        }

        private bool AreOrderPromotionsEqual(
            OrderPromotion firstOrderPromotion,
            OrderPromotion secondOrderPromotion,
            Order order,
            OrderItemComparisonOptions options)
        {
            // With ComparePromotionRequiredOrderItem, the entries each promotion requires are
            // compared pairwise by position, and the counts must match first.
            if (options.HasFlag(OrderItemComparisonOptions.ComparePromotionRequiredOrderItem))
            {
                if (firstOrderPromotion.RequiredOrderItemIds.Count != secondOrderPromotion.RequiredOrderItemIds.Count)
                {
                    return false;
                }

                // The flag is cleared before the required entries are compared, so their own
                // promotions are not compared again and the recursion stays bounded.
                options &= ~OrderItemComparisonOptions.ComparePromotionRequiredOrderItem;
                for (int i = 0; i < firstOrderPromotion.RequiredOrderItemIds.Count; i++)
                {
                    var firstOrderItemId = firstOrderPromotion.RequiredOrderItemIds[i];
                    var secondOrderItemId = secondOrderPromotion.RequiredOrderItemIds[i];
                    
                    // pull from non-deleted entries first, then retrieve from modifiers
                    OrderEntry firstOrderEntry = (OrderEntry) 
                            order.Entries.GetById(firstOrderItemId, _stateVersion, false) ?? 
                            order.GetOrderItemBaseById(firstOrderItemId, _stateVersion);
                    
                    // Ids that are not found among the order's entries fall back to the
                    // item-or-modifier lookup, so a required id may resolve to a modifier.
                    OrderEntry secondOrder = (OrderEntry) 
                        order.Entries.GetById(secondOrderItemId, _stateVersion, false) ?? 
                        order.GetOrderItemBaseById(secondOrderItemId, _stateVersion);

                    // Both entries must be of the same kind: gift card, order item or modifier. A
                    // mixed pair, or an id that resolves to nothing, gives false.
                    if (firstOrderEntry is OrderGiftCard && secondOrder is OrderGiftCard)
                    {
                        if (!(AreOrderGiftCardsEqual((OrderGiftCard)firstOrderEntry, (OrderGiftCard)secondOrder)))
                        {
                            return false;
                        }
                    }
                    else if (firstOrderEntry is OrderItem && secondOrder is OrderItem)
                    {
                        if (!(_settings != null
                            ? AreOrderItemsEqual((OrderItem)firstOrderEntry, (OrderItem)secondOrder, order, options, true)
                            : AreOrderItemsEqualStateless((OrderItem)firstOrderEntry, (OrderItem)secondOrder, order, options, true)))
                        {
                            return false;
                        }
                    }
                    else if (firstOrderEntry is OrderItemModifier && secondOrder is OrderItemModifier)
                    {
                        if (!(OrderItemBase.CompareModifiers((OrderItemModifier)firstOrderEntry, (OrderItemModifier)secondOrder)))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // The promoted entries must also match in count, then pairwise by position.
            if (firstOrderPromotion.OrderItemIds.Count != secondOrderPromotion.OrderItemIds.Count)
            {
                return false;
            }

            // By this point neither promotion flag remains set, because the required-item flag was
            // already cleared above when present. Nested item comparisons below therefore never
            // compare promotions.
            if (options.HasFlag(OrderItemComparisonOptions.ComparePromotions))
            {
                options &= ~OrderItemComparisonOptions.ComparePromotions; // don't compare promo options (leads to infinite promo hierarchies)
            }
            else
            {
                options &= ~OrderItemComparisonOptions.ComparePromotionRequiredOrderItem; // don't compare promo options (leads to infinite promo hierarchies)
            }
            for (int i = 0; i < firstOrderPromotion.OrderItemIds.Count; i++)
            {
                var firstOrderItemId = firstOrderPromotion.OrderItemIds[i];
                var secondOrderItemId = secondOrderPromotion.OrderItemIds[i];
                // Promoted entries are looked up only among the order's entries, with no fallback
                // to modifiers. A missing entry fails both type tests and gives false.
                var firstOrderEntry = order.Entries.GetById(firstOrderItemId, _stateVersion, false);
                var secondOrderEntry = order.Entries.GetById(secondOrderItemId, _stateVersion, false);
                
                if (firstOrderEntry is OrderItem && secondOrderEntry is OrderItem)
                {
                    if (!(_settings != null
                        ? AreOrderItemsEqual((OrderItem)firstOrderEntry, (OrderItem)secondOrderEntry, order, options, true)
                        : AreOrderItemsEqualStateless((OrderItem)firstOrderEntry, (OrderItem)secondOrderEntry, order, options, true)))
                    {
                        return false;
                    }
                }
                else if (firstOrderEntry is OrderGiftCard && secondOrderEntry is OrderGiftCard)
                {
                    if (!(AreOrderGiftCardsEqual((OrderGiftCard)firstOrderEntry, (OrderGiftCard)secondOrderEntry)))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
