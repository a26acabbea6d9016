#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Utilities;
using Order = Pos.State.Order;

#endregion

// ReSharper disable once CheckNamespace
namespace Pos.Windows.Ordering
{

    public partial class OrderingMainView
    {
        #region Change Item Size Task

        protected partial class ChangeItemSizeTask : OrderingMainViewTask
        {
            #region Fields

            private readonly ChangeItemSizeDirection _direction;

            [SuppressMessage("ReSharper", "PrivateFieldCanBeConvertedToLocalVariable")]
            private OrderItemReplacementCollection _comboOrderItemReplacements = new OrderItemReplacementCollection();

            private readonly Dictionary<int, int> _oldIdToNewIdMapping = new Dictionary<int, int>();
            private OrderItemReplacementCollection _orderItemReplacements = new OrderItemReplacementCollection();
            private ItemSizeGroup[] _itemSizeGroups;
            private int _replacementCount;
            private Dictionary<int, OrderItem> _selectedOrderItems;
            private int _totalReplacementCount;

            #endregion

            #region Constructors

            public ChangeItemSizeTask(OrderingMainView window, ChangeItemSizeDirection direction,
                Microsoft.Extensions.Logging.ILogger<ChangeItemSizeTask> logger)
                : base(window, logger)
            {
                _direction = direction;
            }

            #endregion

            #region Methods

            private bool CanExecute()
            {
                // current order
                if (!EnsureCurrentOrder())
                {
                    PosClientMessageBox.Show(UserMessages.NoCurrentOrder);
                    return false;
                }

                // get the item size groups
                _itemSizeGroups = Settings.ItemSizeGroups.Values.Where(i => !i.IsDeleted).OrderBy(i => i.Name)
                    .ToArray();
                if (_itemSizeGroups.Length == 0)
                {
                    PosClientMessageBox.Show(UserMessages.NoItemSizeGroupsConfigured);
                    return false;
                }

                // get the selected items 
                _selectedOrderItems = Window.GetSelectedItems().ToDictionary(i => i.Id);
                if (_selectedOrderItems.Count == 0)
                {
                    // if nothing was explicitly selected, fall back on default selection logic
                    OrderItem recentActiveUnsentOrderItem = CurrentOrder.Entries.GetMostRecentActiveUnsentItem(true);
                    if (recentActiveUnsentOrderItem != null)
                    {
                        _selectedOrderItems.Add(recentActiveUnsentOrderItem.Id, recentActiveUnsentOrderItem);
                    }

                    // if nothing explicit selected or nothing to default selected
                    // then show an error since nothing can be done
                    if (_selectedOrderItems.Count == 0)
                    {
                        PosClientMessageBox.Show(UserMessages.NoSelectedItems);
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// This must run after CreateOrderItemReplacements. It reads _orderItemReplacements and
            /// removes the component entries it folds into a combo replacement, so
            /// ProcessReplacements does not also replace them one by one.
            /// </summary>
            private void CreateComboOrderItemReplacements()
            {
                // important: create replacements for the combo components first since we
                // remove entries from the _orderItemReplacements when a combo replacement is
                // sucessfully created

                // get the combo order item ids (these are the ones in the replacements list
                //   for combo components)
                var comboOrderItemIds =
                    _orderItemReplacements.Where(i =>
                            i.OrderItemType == OrderItemType.ComboComponent && i.ItemId.HasValue)
                        .GroupBy(i => i.OrderItem.CompositeOrderItemId)
                        .ToDictionary(i => i.Key, i => i.ToArray());
                if (comboOrderItemIds.Count == 0)
                {
                    // no replacements for combos, nothing to do 
                    return;
                }

                // for each of the combo order item ids get the components from the order and
                // then see if there is a combo that matches
                var itemCombos = Settings.Items.Values.Where(i =>
                    i.Active && !i.IsDeleted && i.ItemType == ItemType.ComboMeal && i.Components.Count > 0).ToArray();
                foreach (var kvPair in comboOrderItemIds)
                {
                    // The parent is looked up again for each group. Its ItemId is used below to
                    // make sure the match is a different combo.
                    var originalComboOrderItem = CurrentOrder.GetOrderItemById(kvPair.Key, 50.0160m);

                    // get the set of candidate items 
                    var componentOrderItems =
                        kvPair.Value.Select(i =>
                        {
                            // Each component is cloned with its new item id, so matching sees the
                            // resized set without changing the live order item.
                            var orderItem = i.OrderItem.Clone();
                            orderItem.ItemId = i.ItemId.Value;
                            return orderItem;
                        }).ToArray();
                    var replacementOrderItemIds = new HashSet<int>(kvPair.Value.Select(i => i.OrderItem.Id));
                    // Components of the same combo that were not resized are added, so the best
                    // match is judged on the full set.
                    var nonReplacementComponentOrderItems =
                        CurrentOrder.GetActiveItems().Where(i =>
                            i.CompositeOrderItemId == kvPair.Key && !replacementOrderItemIds.Contains(i.Id)).ToArray();
                    var candidateOrderItems =
                        componentOrderItems.Concat(nonReplacementComponentOrderItems).ToArray();

                    // find a matching replacement combo using "best case"
                    var replacementCombo = PotentialCombo.CreateBestMatch(
                        itemCombos,
                        candidateOrderItems,
                        Settings,
                        50.0160m,
                        true);

                    // a combo is "replaceable" if it is not the same as the original
                    // combo and if all DefaultItems with a matching item are present in
                    // the combo
                    if (replacementCombo != null && replacementCombo.ComboItem.Id != originalComboOrderItem.ItemId &&
                        replacementCombo.AllDefaultsSatisfied)
                    {
                        // all the components of this combo will be replaced at once, we need to make sure that we
                        // collect all of the replacements and remove them as a set
                        var comboReplacement = new ComboOrderItemReplacement(originalComboOrderItem,
                            replacementCombo.ComboItem.Id, replacementCombo);
                        foreach (var originalComponentReplacement in kvPair.Value)
                        {
                            comboReplacement.ComponentReplacements.Add(originalComponentReplacement);
                            _orderItemReplacements.Remove(originalComponentReplacement.OrderItem.Id);
                        }

                        // Unchanged components are added with their current item id, so the combo
                        // replacement covers every active component of the original combo.
                        foreach (var nonReplaceableComponentItem in nonReplacementComponentOrderItems)
                        {
                            var nonReplaceableComponentIem = new OrderItemReplacement(nonReplaceableComponentItem,
                                OrderItemType.ComboComponent, nonReplaceableComponentItem.ItemId);
                            comboReplacement.ComponentReplacements.Add(nonReplaceableComponentIem);
                        }

                        _comboOrderItemReplacements.Add(comboReplacement);
                    }
                }
            }

            /// <summary>
            /// Builds one replacement per affected order item and overwrites
            /// _orderItemReplacements. The groups are ordered by CompositeOrderItemId, so key 0
            /// (standalone items and whole combos) is handled first and fills processedOrderItemIds
            /// before any component group is seen.
            /// </summary>
            private void CreateOrderItemReplacements()
            {
                var processedOrderItemIds = new HashSet<int>();
                var orderItemReplacements = new OrderItemReplacementCollection();

                // create the replacements for composite components (combos) that are
                // part of the selected items
                foreach (var i in _selectedOrderItems.Values.GroupBy(i => i.CompositeOrderItemId).OrderBy(
                    i => i.Key))
                {
                    // item isn't a combo or a composite component; just process the actual item
                    if (i.Key == 0)
                    {
                        // only create replacements for non-combo items and replacements
                        // and components for combos
                        foreach (OrderItem j in i)
                        {
                            // The indexer throws if the order item's ItemId is not in settings.
                            var item = Settings.Items[j.ItemId];
                            if (item.ItemType == ItemType.ComboMeal)
                            {
                                foreach (
                                    OrderItemReplacement k in GetOrderItemReplacementsForComboOrderItem(j, item))
                                {
                                    orderItemReplacements.Add(k);
                                }

                                // Marks the combo as done, so components selected alongside their
                                // own combo are not given a second replacement in a later group.
                                processedOrderItemIds.Add(j.Id);
                            }
                            else
                            {
                                OrderItemReplacement orderItemReplacement = GetOrderItemReplacement(j);
                                orderItemReplacements.Add(orderItemReplacement);
                            }
                        }

                        continue;
                    }

                    // the item is a combo or composite component; take us to one if it's not
                    // already taken care of by the above loop
                    if (!processedOrderItemIds.Contains(i.Key))
                    {
                        // we have the combo or composite component; find the associated combo
                        OrderItem originalComboOrderItem = CurrentOrder.GetOrderItemById(i.Key, 50.0160m);
                        // If the parent combo cannot be found, the selected components in this
                        // group get no replacement at all.
                        if (originalComboOrderItem != null)
                        {
                            Item comboItem = Settings.Items[originalComboOrderItem.ItemId];
                            foreach (OrderItem j in i)
                            {
                                OrderItemReplacement orderItemReplacement =
                                    GetOrderItemReplacementForComponentOrderItem(j, comboItem);
                                orderItemReplacements.Add(orderItemReplacement);
                            }
                        }
                    }
                }

                _orderItemReplacements = orderItemReplacements;
            }

            public void Execute()
            {
                // check if we can run
                if (!CanExecute())
                {
                    return;
                }

                // logic does not support appliying operation on items having modifiers with incorrect settings
                if (Window.DisplayErrorForUnsupportedModifierBehavior())
                {
                    return;
                }

                // create the replacements
                CreateOrderItemReplacements();
                // Order matters: combo matching consumes component entries made by the previous
                // call.
                CreateComboOrderItemReplacements();

                // process the replacements now that they have been created
                try
                {
                    ProcessReplacements();
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message);
                }
            }

            private OrderItemReplacement GetOrderItemReplacement(OrderItem orderItem)
            {
                return GetOrderItemReplacementCore(orderItem, OrderItemType.Normal);
            }

            /// <summary>
            /// Scans groups in name order and stops at the first valid size move. If a size is
            /// refused by the validator, the scan goes on through later groups that hold the same
            /// item. Returns a replacement with no ItemId when nothing applies, including when the
            /// item is already at the end of its range.
            /// </summary>
            private OrderItemReplacement GetOrderItemReplacementCore(OrderItem orderItem, OrderItemType orderItemType,
                Func<int, bool> isValidReplacementItem = null)
            {
                // no validation is performed in the basic case
                isValidReplacementItem = isValidReplacementItem ?? (_ => true);

                // find the item size group
                foreach (ItemSizeGroup itemSizeGroup in _itemSizeGroups)
                {
                    // get the item sizes within the group sorted by size
                    ItemSize[] itemSizes =
                        itemSizeGroup.ItemSizes.Where(i => !i.IsDeleted).OrderBy(i => i.Size).ToArray();

                    // find the current item size
                    for (int i = 0; i < itemSizes.Length; i++)
                    {
                        if (itemSizes[i].ItemId == orderItem.ItemId)
                        {
                            // found the current item size
                            if (_direction == ChangeItemSizeDirection.Down && i > 0)
                            {
                                // go to next smaller size
                                ItemSize smallerItemSize = itemSizes[i - 1];

                                if (isValidReplacementItem(smallerItemSize.ItemId))
                                {
                                    return new OrderItemReplacement(orderItem, orderItemType,
                                        smallerItemSize.ItemId);
                                }
                            }
                            else if (_direction == ChangeItemSizeDirection.Up && i < itemSizes.Length - 1)
                            {
                                // go to next larger size
                                ItemSize nextItemSize = itemSizes[i + 1];

                                if (isValidReplacementItem(nextItemSize.ItemId))
                                {
                                    return new OrderItemReplacement(orderItem, orderItemType,
                                        nextItemSize.ItemId);
                                }
                            }
                            else if (_direction == ChangeItemSizeDirection.Up && i < itemSizes.Length - 1)
                            {
                                // go to the largest size
                                var nextItemSize = itemSizes[itemSizes.Length - 1];
                                if (isValidReplacementItem(nextItemSize.ItemId))
                                {
                                    return new OrderItemReplacement(orderItem, orderItemType,
                                        nextItemSize.ItemId);
                                }
                            }
                        }
                    }
                }

                // no replacement sizes found; return placeholder replacement
                return new OrderItemReplacement(orderItem, orderItemType);
            }

            /// <summary>
            /// Tries the component's default item first. A size move is accepted only if it lands
            /// exactly on that default item's id.
            /// </summary>
            private OrderItemReplacement GetOrderItemReplacementForComponentOrderItem(
                OrderItem componentOrderItem, Item comboItem)
            {
                // Single throws if the combo definition has no component matching the order item,
                // or has more than one.
                CompositeComponent comboCompositeComponent =
                    comboItem.Components.Single(i => i.Id == componentOrderItem.CompositeComponentId);

                OrderItemReplacement result = null;

                // if the component has one item then allow size replacement against the
                // single item
                var defaultItemForComponent = comboCompositeComponent.DefaultItem;
                if (defaultItemForComponent != null)
                {
                    result = GetOrderItemReplacementCore(componentOrderItem, OrderItemType.ComboComponent,
                        i => i == defaultItemForComponent.ItemId);
                }

                // if not the default item is not replaceable and there are items available then
                // do replacement within component's items
                if ((result == null || result.ItemId == null) && comboCompositeComponent.HasItems)
                {
                    var itemIds = ItemComboHelper.GetItemIds(comboCompositeComponent, Settings, true);
                    result = GetOrderItemReplacementCore(componentOrderItem, OrderItemType.ComboComponent,
                        i => itemIds.Contains(i));
                }

                // if component not default, combo does not have any items (option) or combo does have
                // items but none of them replacable keep the same item
                if (result == null)
                {
                    result = new OrderItemReplacement(componentOrderItem, OrderItemType.ComboComponent);
                }

                return result;
            }

            private OrderItemReplacement[] GetOrderItemReplacementsForComboOrderItem(OrderItem comboOrderItem,
                Item comboItem)
            {
                // get the order item component
                var orderItems = CurrentOrder.GetActiveItems().Where(i => i.CompositeOrderItemId == comboOrderItem.Id)
                    .ToArray();

                // get a replacement for each one
                var result = new OrderItemReplacement[orderItems.Length];
                for (int i = 0; i < orderItems.Length; i++)
                {
                    OrderItemReplacement orderItemReplacement =
                        GetOrderItemReplacementForComponentOrderItem(orderItems[i], comboItem);
                    result[i] = orderItemReplacement;
                }

                return result;
            }

            /// <summary>
            /// Matches only a ReplaceItemEvent for the current order and the given original item.
            /// It records the old-to-new id as a side effect.
            /// </summary>
            [DebuggerStepThrough]
            private bool IsEventMatch(EventBase @event, int originalOrderItemId)
            {
                // add the mapping if it's a match
                if (@event is ReplaceItemEvent replaceItemEvent &&
                    replaceItemEvent.OrderId == CurrentOrder.Id &&
                    replaceItemEvent.OriginalOrderItemId == originalOrderItemId)
                {
                    ObserveEvent(replaceItemEvent);
                    return true;
                }

                return false;
            }

            private void ObserveEvent(ReplaceItemEvent @event)
            {
                // Dictionary.Add throws if the same original id is seen twice, so each original
                // item must be matched only once.
                _oldIdToNewIdMapping.Add(@event.OriginalOrderItemId, @event.OrderItem.Id);
            }


            #endregion
        }

        #endregion
    }
}
