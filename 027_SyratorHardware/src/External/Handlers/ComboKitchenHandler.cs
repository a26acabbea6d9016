/*
 * Turns combo changes on an order into kitchen commands and queues them on the command processor.
 * A combo can be built, auto-applied, broken or deleted. Building a combo sends one parent combo
 * command, then either converts items already on the order into children or sends the children as
 * new. Each child's note and modifiers go to the screen group chosen by the child's
 * ModifierRouting. Breaking or deleting a combo runs the other way: the surviving children are
 * resent as standalone items, and then the parent is deleted through the item handler. Those two
 * paths read combo membership from the pre-modified state and the items themselves from the
 * current state.
 */
using Syrator.Hardware.External.Interfaces;
using Syrator.Hardware.External.Utilities;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Syrator.Hardware.Kitchen.External.Logger;
using Hardware.Kitchen.Interfaces.External;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Hardware.External.Handlers
{
    /// <summary>
    /// Keeps no state beyond the injected collaborators; the fields are only read, so each public
    /// method works purely from its arguments.
    /// </summary>
    public class ComboKitchenHandler : IComboKitchenHandler

    {
        private ICommandProcessor _commandProcessor;
        /// <summary>
        /// Only ever checked for null. When it is absent, the four private Order* helpers enqueue
        /// nothing, but notes, modifiers and deletes still go to the modifier and item handlers.
        /// </summary>
        private IExternalKitchenServer _kitchen;
        private IModifierKitchenHandler _modifierKitchenHandler;
        private IItemKitchenHandler _itemKitchenHandler;
        private IExternalKitchenManagerLogger _externalKitchenManagerLogger;

        public ComboKitchenHandler(ICommandProcessor commandProcessor, IExternalKitchenServer kitchenServer,
           IModifierKitchenHandler modifierKitchenHandler,
            IItemKitchenHandler itemKitchenHandler, IExternalKitchenManagerLogger externalKitchenManagerLogger)
        {
            _commandProcessor = commandProcessor;
            _kitchen = kitchenServer;
            _modifierKitchenHandler = modifierKitchenHandler;
            _itemKitchenHandler = itemKitchenHandler;
            _externalKitchenManagerLogger = externalKitchenManagerLogger;
        }

        private void OrderChildComboItem(int orderId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            if (_kitchen == null) return;

            // Argument order differs between command types: here itemNumber (the order item Id)
            // comes before parentId, while the modified-order-item-to-child command takes
            // itemNumber last.
            _commandProcessor.Enqueue(new KitchenOrderChildComboItemCommand(orderId, 0, itemNumber, parentId, itemId, description, videoGroupId,
                revenueCenterId, seat, price, sort));
        }

        private void OrderModifiedChildComboItemToOrderItem(int orderId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            if (_kitchen == null) return;

            _commandProcessor.Enqueue(new KitchenModifiedOrderChildComboItemToOrderItem(orderId, 0, itemNumber, itemId, description,
                videoGroupId, revenueCenterId, seat, price, sort));
        }

        private void OrderModifiedOrderItemToChildComboItem(int orderId, int parentId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            if (_kitchen == null) return;

            _commandProcessor.Enqueue(new KitchenModifiedOrderItemToChildComboItemCommand(orderId, 0,
                parentId, itemId, description, videoGroupId,
                revenueCenterId, seat, price, sort, itemNumber));
        }

        private void OrderParentComboItem(int orderId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            if (_kitchen == null) return;

            _commandProcessor.Enqueue(new KitchenOrderParentComboItemCommand(orderId, 0, itemNumber, itemId, description, videoGroupId,
                revenueCenterId, seat, price, sort));
        }

        /// <summary>
        /// Resends each given child as a standalone item after its combo is gone. It uses the
        /// child's own VideoGroupId, since no parent routing applies any more, and it resends no
        /// notes or modifiers.
        /// </summary>
        private void ProcessModifiedOrderChildComboItemsToOrderItems(ILocationSettings locationSettings, Order order, IEnumerable<OrderItem> modifiedChildComboOrderItems)
        {

            LogMethod(order?.Id.ToString(), "ProcessModifiedOrderChildComboItemsToOrderItems");

            foreach (OrderItem modifiedChildOrderItem in modifiedChildComboOrderItems)
            {
                Item childItemDetails = locationSettings.Items.GetById(modifiedChildOrderItem.ItemId);
                string childItemDescription = CommonMethodsUtility.GetItemNameForDisplay(childItemDetails, modifiedChildOrderItem);

                OrderModifiedChildComboItemToOrderItem(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    modifiedChildOrderItem.ItemId,
                    childItemDescription,
                    childItemDetails.VideoGroupId,
                    childItemDetails.RevenueCenterId,
                    modifiedChildOrderItem.Person,
                    modifiedChildOrderItem.Price,
                    modifiedChildOrderItem.SortPriority,
                    modifiedChildOrderItem.Id
                    );
            }
        }

        /// <summary>
        /// Converts items already on the order into children of parentOrderItem. Each one gets a
        /// modified-to-child command, then its note through OrderModifiedItemChild, then each
        /// modifier through OrderModifiedItemModifier, all aimed at the same routetoId.
        /// </summary>
        private void ProcessModifiedOrderItemsToChildComboItems(ILocationSettings locationSettings, Order order,
            OrderItem parentOrderItem, IEnumerable<OrderItem> comboChildItems)
        {
            LogMethod(order?.Id.ToString(), "ProcessModifiedOrderItemsToChildComboItems");

            foreach (var orderItem in comboChildItems)
            {
                Item itemDetails = locationSettings.Items.GetById(orderItem.ItemId);
                Item parentItemDetails = locationSettings.Items.GetById(parentOrderItem.ItemId);
                var itemDescription = CommonMethodsUtility.GetItemNameForDisplay(itemDetails, orderItem);
                // Children whose ModifierRouting is RouteSeparately keep their own screen group; all others
                // follow the parent's group, and their note and modifiers use the same target.
                var routetoId = itemDetails.ModifierRouting == ModifierRoutingOptions.RouteSeparately ? itemDetails.VideoGroupId : parentItemDetails.VideoGroupId;

                OrderModifiedOrderItemToChildComboItem(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    parentOrderItem.Id,
                    orderItem.ItemId,
                    itemDescription,
                    routetoId,
                    itemDetails.RevenueCenterId,
                    orderItem.Person,
                    orderItem.Price,
                    orderItem.SortPriority,
                    orderItem.Id
                    );

                // IsNullOrEmpty lets a whitespace-only note through; the text sent is the note
                // with one leading space.
                if (!string.IsNullOrEmpty(orderItem.Note))
                {
                    _modifierKitchenHandler.OrderModifiedItemChild(CommonMethodsUtility.GetShortOrderId(order.Id), orderItem.Id, orderItem.ItemId,
                        $" {orderItem.Note}", routetoId, 0, (int)orderItem.Person, 0, 0, orderItem.Id);
                }

                foreach (var modifier in orderItem.Modifiers)
                {
                    _modifierKitchenHandler.OrderModifiedItemModifier(locationSettings, order, modifier, orderItem.Id, routetoId, (int)orderItem.Person);
                }
            }
        }

        private void LogMethod(string orderIdString, string nameOfMethod)
        {
            // Debug-level trace on method entry; the null-conditional makes a missing logger a
            // no-op.
            _externalKitchenManagerLogger?.Log(orderIdString,
                "ExternalKitchenManager - Starting method: " + nameOfMethod + " in ComboKitchenHandler class", LogLevel.Debug);
        }

        public void ProcessAutoApplyComboOrder(ILocationSettings locationSettings, Order order, OrderItems triggeredAutoApplyOrderItems)
        {
            // Handles items auto-applied into a combo. The parent is the order item whose Id
            // equals the first triggered item's CompositeOrderItemId. If the triggered list is
            // empty, the lookup compares against null, finds nothing, and no command is sent.
            LogMethod(order.Id.ToString(), "ProcessAutoApplyComboOrder");

            var parentOrderItem = order.Entries.Items.FirstOrDefault(i => i.Id == triggeredAutoApplyOrderItems.FirstOrDefault()?.CompositeOrderItemId);

            if (parentOrderItem != null)
            {
                // Children already in the combo but not among the triggered items are converted in
                // place, and the triggered ones are then sent as new child combo items. For
                // example, with parent 10, children 11 and 12, and 12 triggered: the parent is
                // resent, 11 goes through ProcessOrderToComboOrder, and 12 goes through
                // ProcessOrderChildComboItems.
                var applicableOrderEntries = new OrderItems();
                applicableOrderEntries.AddRange(
                    order.Entries.Items.Where(i => i.CompositeOrderItemId == parentOrderItem.Id &&
                     triggeredAutoApplyOrderItems.All(t => t.Id != i.Id)));

                ProcessOrderToComboOrder(locationSettings, order, parentOrderItem, applicableOrderEntries);
                ProcessOrderChildComboItems(locationSettings, order, parentOrderItem, triggeredAutoApplyOrderItems);
            }
        }

        // For ComboBrokenEvent
        public void ProcessBreakComboOrder(ComboBrokenEvent comboBrokenEvent, IState dataSet, IState preModifiedState, bool useOnTheFly)
        {
            // The broken combo item and its child Ids are looked up in preModifiedState. The
            // children are then taken from the current order by Id, so any child no longer present
            // there is skipped.
            LogMethod(comboBrokenEvent.OrderId.ToString(), "ProcessBreakComboOrder");

            Order order = dataSet.GetOrder(comboBrokenEvent.OrderId);
            Order preModifiedOrder = preModifiedState.GetOrder(comboBrokenEvent.OrderId);
            var preModifiedComboOrderItem = preModifiedOrder.Entries.Items.FirstOrDefault(i => i.Id == comboBrokenEvent.OrderItemId);

            // If the broken combo item is not in the pre-modified order, nothing is sent or
            // deleted.
            if (preModifiedComboOrderItem != null)
            {
                // Check for all children
                var lstPreModifiedChildComboOrderItemIds = preModifiedOrder.Entries.Items
                    .Where(i => i.CompositeOrderItemId == preModifiedComboOrderItem.Id)
                        .Select(c => c.Id);

                var applicableComboOrderEntries = order.Entries.Items.Where(i => lstPreModifiedChildComboOrderItemIds.Contains(i.Id));

                // The cast requires the state object to also implement ILocationSettings,
                // otherwise it throws InvalidCastException. Children are resent as standalone
                // before the parent delete is issued.
                ProcessModifiedOrderChildComboItemsToOrderItems((ILocationSettings)dataSet, order, applicableComboOrderEntries);

                // The delete gets the pre-modified order and combo item, the same objects the
                // combo was found in.
                _itemKitchenHandler.DeleteItem(dataSet, preModifiedOrder, preModifiedComboOrderItem, useOnTheFly);
            }
        }

        public void ProcessMakeComboOrder(IState dataSet, ComboMadeEvent comboMadeEvent, IState preModifiedState = null)
        {
            LogMethod(comboMadeEvent.OrderId.ToString() ,"ProcessMakeComboOrder");

            var order = dataSet.GetOrder(comboMadeEvent.OrderId);
            // Deferred query over the event's component Ids; it is enumerated again by each
            // Contains and Any below.
            var componentItems = comboMadeEvent.ComponentItems.Select(c => c.Id);
            var applicableComboOrderEntries = new OrderItems();
            var unmodifiedOrderEntries = new OrderItems();

            var comboChildOrderItems = order.Entries.Items.Where(i => componentItems.Contains(i.Id));
            applicableComboOrderEntries.AddRange(comboChildOrderItems);

            // The parent is found through the first component that is present on the order. If
            // none of the component Ids are on the order, nothing is sent.
            var parentOrderItem = order.Entries.Items.FirstOrDefault(i => i.Id == comboChildOrderItems.FirstOrDefault()?.CompositeOrderItemId);

            if (parentOrderItem != null)
            {
                var settings = (ILocationSettings)dataSet;

                ProcessOrderToComboOrder(settings, order, parentOrderItem, applicableComboOrderEntries);

                // A component Id of -1 turns on a second pass: children of the parent whose Ids
                // are not among the components are sent as new child combo items, after the listed
                // ones were converted. For example, components {21, -1} under parent 20 with
                // children 21 and 22: 21 is converted and 22 is sent new.
                if (componentItems.Any(c => c == -1 ))
                {
                    var ignoredOrderEntries = order.Entries.Items.Where(i => i.CompositeOrderItemId == parentOrderItem.Id &&
                        !componentItems.Contains(i.Id));
                    unmodifiedOrderEntries.AddRange(ignoredOrderEntries);
                    ProcessOrderChildComboItems(settings, order, parentOrderItem, unmodifiedOrderEntries);
                }
            }
        }

        public void ProcessOrderToComboOrder(ILocationSettings locationSettings, Order order, OrderItem parentOrderItem, OrderItems comboChildOrderItems)
        {
            // Sends the parent command with the parent's own screen group and its order-item
            // RevenueCenterId, then its note and modifiers through the modifier handler, then
            // converts comboChildOrderItems into children. The log text names ProcessOrderCombo
            // rather than this method.
            LogMethod(order?.Id.ToString(), "ProcessOrderCombo");

            Item parentItemDetails = locationSettings.Items.GetById(parentOrderItem.ItemId);
            string parentItemDescription = CommonMethodsUtility.GetItemNameForDisplay(parentItemDetails, parentOrderItem);

            OrderParentComboItem(
                CommonMethodsUtility.GetShortOrderId(order.Id),
                parentOrderItem.ItemId,
                parentItemDescription,
                parentItemDetails.VideoGroupId,
                parentOrderItem.RevenueCenterId,
                parentOrderItem.Person,
                parentOrderItem.Price,
                parentOrderItem.SortPriority,
                parentOrderItem.Id
            );

            if (!string.IsNullOrEmpty(parentOrderItem.Note))
            {
                _modifierKitchenHandler.OrderItemChild(CommonMethodsUtility.GetShortOrderId(order.Id), parentOrderItem.ItemId, parentOrderItem.Id,
                    $" {parentOrderItem.Note}", parentItemDetails.VideoGroupId, 0, (int)parentOrderItem.Person, 0, 0, parentOrderItem.Id);
            }

            foreach (var modifier in parentOrderItem.Modifiers)
                _modifierKitchenHandler.OrderItemModifier(locationSettings, order, modifier, parentOrderItem.Id, parentItemDetails.VideoGroupId, (int)parentOrderItem.Person);

            ProcessModifiedOrderItemsToChildComboItems(locationSettings, order, parentOrderItem, comboChildOrderItems);
        }

        public void ProcessComboDeletedOrder(IState dataSet, IState preModifiedState, Order order, IEnumerable<OrderItem> applicableOrderEntries, long orderId, bool useOnTheFly)
        {
            LogMethod(order?.Id.ToString(), "ProcessComboDeletedOrder");

            // Each distinct nonzero CompositeOrderItemId among the deleted entries names a combo
            // parent. For example, entries with composite ids 0, 7, 7 and 9 yield parents 7 and 9;
            // entries with 0 belong to no combo and are ignored.
            var preModifiedOrder = preModifiedState.GetOrder(orderId);
            var comboOrderItemIds = applicableOrderEntries.Where(i => i.CompositeOrderItemId != 0).Select(i => i.CompositeOrderItemId).Distinct();

            foreach (int parentOrderItemId in comboOrderItemIds)
            {
                // Parents and child Ids come from the pre-modified order; a parent not found there
                // is skipped.
                var deletedComboParentOrderItem = preModifiedOrder.Entries.Items.FirstOrDefault(i => i.Id == parentOrderItemId);

                if (deletedComboParentOrderItem != null)
                {
                    var applicableComboOrderEntriesIds = preModifiedOrder.Entries.Items.Where(i => i.CompositeOrderItemId == parentOrderItemId)
                        .Select(c => c.Id).ToList();
                    // Only children still live in the current order are resent as standalone; a
                    // child counts as live when none of its Voided, Deleted or Cleared flags is
                    // true.
                    var applicableComboOrderEntries = order.Entries.Items.Where(i => applicableComboOrderEntriesIds.Contains(i.Id)
                        && i.Voided != true && i.Deleted != true && i.Cleared != true);

                    ProcessModifiedOrderChildComboItemsToOrderItems((ILocationSettings)dataSet, order, applicableComboOrderEntries);
                    // Unlike the break path, this delete passes the current order together with
                    // the parent object found in the pre-modified order.
                    _itemKitchenHandler.DeleteItem(dataSet, order, deletedComboParentOrderItem, useOnTheFly);
                }
            }
        }

        public void ProcessOrderChildComboItems(ILocationSettings locationSettings, Order order,
            OrderItem parentOrderItem, OrderItems comboChildItems)
        {
            LogMethod(order?.Id.ToString(), "ProcessOrderChildComboItems");

            // Sends each child as a new child combo item under parentOrderItem. Its note goes
            // through the item handler's SetItemNote and its modifiers through OrderItemModifier,
            // all routed to routetoId.
            foreach (OrderItem childOrderItem in comboChildItems)
            {
                Item childItemDetails = locationSettings.Items.GetById(childOrderItem.ItemId);
                string childItemDescription = CommonMethodsUtility.GetItemNameForDisplay(childItemDetails, childOrderItem);
                Item parentItemDetails = locationSettings.Items.GetById(parentOrderItem.ItemId);
                // Same rule as the converted-children path: RouteSeparately keeps the child's
                // group, otherwise the parent's group is used.
                var routetoId = childItemDetails.ModifierRouting == ModifierRoutingOptions.RouteSeparately ? childItemDetails.VideoGroupId : parentItemDetails.VideoGroupId;
                OrderChildComboItem(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    parentOrderItem.Id,
                    childOrderItem.ItemId,
                    childItemDescription,
                    routetoId,
                    childItemDetails.RevenueCenterId,
                    childOrderItem.Person,
                    childOrderItem.Price,
                    childOrderItem.SortPriority,
                    childOrderItem.Id
                );

                if (!string.IsNullOrEmpty(childOrderItem.Note))
                {
                    _itemKitchenHandler.SetItemNote(CommonMethodsUtility.GetShortOrderId(order.Id), childOrderItem.Id, childOrderItem.ItemId,
                        $" {childOrderItem.Note}", routetoId, (int)childOrderItem.Person, childOrderItem.Id);
                }

                foreach (var modifier in childOrderItem.Modifiers)
                    _modifierKitchenHandler.OrderItemModifier(locationSettings, order, modifier, childOrderItem.Id, routetoId, (int)childOrderItem.Person);
            }
        }

        public void ProcessOrderCombo(ILocationSettings locationSettings, Order order, OrderItem parentOrderItem, OrderItems comboChildItems)
        {
            // Sends a whole new combo: the parent command, the parent note via SetItemNote, the
            // parent modifiers, then every child as a new child combo item. It differs from
            // ProcessOrderToComboOrder only in how the parent note is sent and in sending children
            // as new rather than converted.
            LogMethod(order?.Id.ToString(), "ProcessOrderCombo");

            Item parentItemDetails = locationSettings.Items.GetById(parentOrderItem.ItemId);
            string parentItemDescription = CommonMethodsUtility.GetItemNameForDisplay(parentItemDetails, parentOrderItem);

            OrderParentComboItem(
                CommonMethodsUtility.GetShortOrderId(order.Id),
                parentOrderItem.ItemId,
                parentItemDescription,
                parentItemDetails.VideoGroupId,
                parentOrderItem.RevenueCenterId,
                parentOrderItem.Person,
                parentOrderItem.Price,
                parentOrderItem.SortPriority,
                parentOrderItem.Id
            );

            if (!string.IsNullOrEmpty(parentOrderItem.Note))
            {
                _itemKitchenHandler.SetItemNote(CommonMethodsUtility.GetShortOrderId(order.Id), parentOrderItem.Id, parentOrderItem.ItemId,
                    $" {parentOrderItem.Note}", parentItemDetails.VideoGroupId, (int)parentOrderItem.Person, parentOrderItem.Id);
            }

            foreach (var modifier in parentOrderItem.Modifiers)
                _modifierKitchenHandler.OrderItemModifier(locationSettings, order, modifier, parentOrderItem.Id, parentItemDetails.VideoGroupId, (int)parentOrderItem.Person);

            ProcessOrderChildComboItems(locationSettings, order, parentOrderItem, comboChildItems);
        }
    }
}
