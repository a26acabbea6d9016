using Syrator.Hardware.External;
using Syrator.Hardware.External.Interfaces;
using Syrator.Hardware.External.Utilities;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Syrator.Hardware.Kitchen.External.Logger;
using Hardware.Kitchen.Interfaces.External;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Ordering;
using Pos.Settings;
using Pos.State;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using System;
using System.Linq;

namespace Syrator.Hardware.Kitchen.External.Handlers
{
    /// <summary>
    /// Turns item changes in the POS into queued kitchen commands; nothing here talks to the device
    /// directly, so calls return before the device has acted.
    /// </summary>
    public class ItemKitchenHandler : IItemKitchenHandler
    {
        /// <summary>
        /// Note ids are offset by this value so a note and its item never share an id, e.g. item
        /// entry 12 gets note id 50012, as long as item entry numbers stay below it.
        /// </summary>
        private const int itemNotePrefix = 50000;

        private ICommandProcessor _commandProcessor;
        private IExternalKitchenServer _kitchen;
        private IExternalKitchenManagerLogger _externalKitchenManagerLogger;
        private IModifierKitchenHandler _modifierKitchenHandler;
        private IOrderKitchenHandler _orderKitchenHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemKitchenHandler" /> class.
        /// </summary>
        /// <param name="commandProcessor">Provides external command processor.</param>
        /// <param name="kitchen">Indicates external kitchen server.</param>
        /// <param name="externalKitchenManagerLogger">Provides external kitchen manager logger.</param>
        /// <param name="modifierKitchenHandler">Provides external modifier kitchen handler.</param>
        /// <param name="orderKitchenHandler">Provides external order kitchen handler.</param>
        public ItemKitchenHandler(ICommandProcessor commandProcessor, IExternalKitchenServer kitchen, IExternalKitchenManagerLogger externalKitchenManagerLogger, IModifierKitchenHandler modifierKitchenHandler, IOrderKitchenHandler orderKitchenHandler)
        {
            _commandProcessor = commandProcessor;
            _kitchen = kitchen;
            _externalKitchenManagerLogger = externalKitchenManagerLogger;
            _modifierKitchenHandler = modifierKitchenHandler;
            _orderKitchenHandler = orderKitchenHandler;
        }

        /// <summary>
        /// Deletes an item from the external kitchen device.
        /// </summary>
        /// <param name="orderId">Indicates the order id of the item to delete.</param>
        /// <param name="orderItemId">Indicates the order item id of the item to delete.</param>
        public void DeleteItem(int orderId, int orderItemId)
        {
            // Without a kitchen server no delete is queued; the other overload relies on this
            // check and does not test _kitchen itself.
            if (_kitchen == null)
                return;

            _commandProcessor.Enqueue(new KitchenDeleteItemCommand(orderId, 0, orderItemId));
        }

        /// <summary>
        ///  Deletes an item before it has been sent to the external kitchen device.
        /// </summary>
        /// <param name="state">Indicates the Pos state.</param>
        /// <param name="order">Indicates the order.</param>
        /// <param name="orderEntry">Indicates the order entry or item to delete.</param>
        /// <param name="useOnTheFly">Indicates whether on the fly course mode is turned on.</param>
        /// <param name="sendTotalCommand">Indicates whether to send a total command.</param>
        public void DeleteItem(IState state, Order order, OrderEntry orderEntry, bool useOnTheFly, bool sendTotalCommand = false)
        {
            // order may be null here, so the log text uses a null-conditional and the later
            // lookups risk an exception that the catch below only logs.
            LogMethod(order?.Id.ToString(), nameof(DeleteItem));

            try
            {
                // The state must also implement ILocationSettings and the entry must be an
                // OrderItem; any other type throws and is caught and logged, so no delete is sent.
                ILocationSettings locationSettings = (ILocationSettings)state;
                OrderItem orderItem = (OrderItem)orderEntry;
                int sendNumber = 0;

                Pos.Item item = locationSettings.Items.GetById(orderItem.ItemId);
                // Items unknown to the location settings are skipped without sending anything.
                if (item == null)
                    return;
                
                // Items with video group 0 skip the kitchen queue lookup, so their send number
                // stays 0.
                if (item.VideoGroupId != 0)
                {
                    Pos.VideoGroup videoGroup = locationSettings.VideoGroups.GetById(item.VideoGroupId);
                    if (videoGroup == null)
                        return;

                    // Only the first kitchen queue of the video group is consulted for the send
                    // number.
                    if (videoGroup.KitchenQueueIds.Count > 0)
                    {
                        IKitchenQueueState kitchenQueueState = state.GetKitchenQueueState(videoGroup.KitchenQueueIds.FirstOrDefault());
                        if (kitchenQueueState == null)
                            return;

                        // In on-the-fly mode the send number comes from the whole kitchen order;
                        // otherwise it comes from the kitchen order that holds this exact item.
                        if (useOnTheFly == true)
                        {
                            KitchenOrder kitchenOrder = kitchenQueueState.GetKitchenOrderByOrderId(order.Id);
                            if (kitchenOrder != null)
                                sendNumber = kitchenOrder.SendNumber;
                        }
                        else
                        {
                            KitchenOrderItem kitchenOrderItem = kitchenQueueState.GetKitchenItemFromOrderItemId(order.Id, orderItem.Id);
                            if (kitchenOrderItem != null)
                            {
                                KitchenOrder kitchenOrder = kitchenQueueState.GetKitchenOrderByKitchenOrderId(kitchenOrderItem.KitchenOrderId);
                                if (kitchenOrder != null)
                                    sendNumber = kitchenOrder.SendNumber;
                            }
                        }
                    }
                }

                // An item with no send number was never sent, so no delete is needed, unless the
                // order is a future order being edited. When FutureOrder is null the comparison is
                // false and the delete still goes out.
                if (sendNumber == 0 && order != null && order.FutureOrder?.IsBeingEdited == false)
                    return;

                // The device is keyed by the short order id, so deletes and totals must both use
                // GetShortOrderId to reach the same order.
                DeleteItem(order.Id.GetShortOrderId(), orderEntry.Id);

                // The total is queued after the delete, and the worker handles the queue in order,
                // so the device shows the new total only once the item is gone.
                if (sendTotalCommand == true)
                    _orderKitchenHandler.TotalOrder(order.Id.GetShortOrderId(), order.SubTotal, order.Tax, order.Total);
            }
            catch(Exception ex)
            {
                string errorMessage = "ExternalKitchenManger error in ItemKitchenHandler";
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), errorMessage, LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Sends a new item to the external kitchen device.
        /// </summary>
        /// <param name="locationSettings">Indicates the location settings.</param>
        /// <param name="order">Indicates the order.</param>
        /// <param name="orderItem">Indicates the order item.</param>
        public void OrderItem(ILocationSettings locationSettings, Order order, OrderItem orderItem)
        {
            // Sends the item first, then its note, then its modifiers, so the device already has
            // the parent entry when the children arrive.
            LogMethod(order?.Id.ToString(), nameof(OrderItem));

            Pos.Item item = locationSettings.Items.GetById(orderItem.ItemId);
            // An unknown item id gives a null item and throws here, since this method has no
            // catch.
            string itemName = item.GetItemNameForDisplay(orderItem);

            OrderItem(order.Id.GetShortOrderId(), orderItem.ItemId, itemName, item.VideoGroupId, orderItem.RevenueCenterId, (int)orderItem.Person, orderItem.Price, orderItem.SortPriority, orderItem.Id);
            if (!string.IsNullOrEmpty(orderItem.Note))
            {
                // The note text is sent with a leading space. Its parent is the item's entry id,
                // and its own id is that entry id plus the note offset.
                SetItemNote(order.Id.GetShortOrderId(), orderItem.Id, orderItem.ItemId, $" {orderItem.Note}", item.VideoGroupId, orderItem.Person, orderItem.Id);
            }

            foreach (OrderItemModifier modifier in orderItem.Modifiers)
            {
                // Each modifier is handed the parent entry id, video group and seat, so it groups
                // under the same item on the device.
                _modifierKitchenHandler.OrderItemModifier(locationSettings, order, modifier, orderItem.Id, item.VideoGroupId, (int)orderItem.Person);
            }
        }

        /// <summary>
        /// Sends an update to the external kitchen device to add a note to an item.
        /// </summary>
        /// <param name="orderId">Indicates the order's id.</param>
        /// <param name="parentId">Indicates the parent's id.</param>
        /// <param name="itemId">Indicates the item's id.</param>
        /// <param name="description">Indicates the item's description.</param>
        /// <param name="videoGroupId">Indicates the item's video group.</param>
        /// <param name="seat">Indicates the item's seat.</param>
        /// <param name="itemNumber">Indicates the item's entry number.</param>
        public void SetItemNote(int orderId, int parentId, int itemId, string description, int videoGroupId, int seat, int itemNumber)
        {
            // The itemId argument is not used: 0 is sent as the item id and 0 as the send number.
            _commandProcessor.Enqueue(new KitchenSetItemNoteCommand(orderId, 0, itemNotePrefix + itemNumber, parentId, 0, description, videoGroupId, seat));
        }

        /// <summary>
        /// Sends an update to the external kitchen device to modify a note on an item.
        /// </summary>
        /// <param name="orderId">Indicates the order's id.</param>
        /// <param name="parentId">Indicates the parent's id.</param>
        /// <param name="itemId">Indicates the item's id.</param>
        /// <param name="videoGroupId">Indicates the item's video group.</param>
        /// <param name="seat">Indicates the item's seat.</param>
        /// <param name="itemNumber">Indicates the item's entry number.</param>
        /// <param name="description">Indicates the item's description.</param>
        public void ModifyItemNote(int orderId, int parentId, int itemId, int videoGroupId, int seat, int itemNumber, string description)
        {
            // Uses the same note id formula as SetItemNote, so a modified note replaces the one
            // sent earlier for that entry.
            _commandProcessor.Enqueue(new KitchenModifyItemNoteCommand(orderId, 0, itemNotePrefix + itemNumber, parentId, 0, description, videoGroupId, seat));
        }

        /// <summary>
        /// Sends a new item to the external kitchen device.
        /// </summary>
        /// <param name="orderId">Indicates the order's id.</param>
        /// <param name="itemId">Indicates the item's id.</param>
        /// <param name="description">Indicates the item's kitchen description.</param>
        /// <param name="videoGroupId">Indicates the item's video group.</param>
        /// <param name="revenueCenterId">Indicates the item's revenue center.</param>
        /// <param name="seat">Indicates the item's seat.</param>
        /// <param name="price">Indicates the item's price.</param>
        /// <param name="sort">Indicates the item's sorting priority.</param>
        /// <param name="itemNumber">Indicates the item's entry number.</param>
        private void OrderItem(int orderId, int itemId, string description, int videoGroupId, int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            // When the handler has no kitchen server the item is dropped without an error.
            if (_kitchen == null)
                return;

            _commandProcessor.Enqueue(new KitchenOrderItemCommand(orderId, 0, itemNumber, itemId, description, videoGroupId, revenueCenterId, seat, price, sort));
        }

        private void LogMethod(string orderIdString, string nameOfMethod)
        {
            string callingMethod = $"{nameOfMethod} in ItemKitchenHandler class";

            _externalKitchenManagerLogger?.Log(orderIdString, $"ExternalKitchenManager - Starting method: {callingMethod}", LogLevel.Debug, null);
        }
    }
}
