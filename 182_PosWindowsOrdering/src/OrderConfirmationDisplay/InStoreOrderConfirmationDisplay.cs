/*
 * Drives one hardware order confirmation display from the POS client's state events.
 * UpdateOnEventProcessed drops an event unless the client has this display registered, the event
 * came from the current terminal and that terminal claims the display. For most order-changing
 * events it then refreshes a shared item count on the order and sends the order to the device.
 * Close and send events end the order on the device instead. The store open, close and refresh
 * methods forward to the device, some gated only by the claim check. Id is copied from the device
 * at construction and is the key for every client lookup, including the setting read in
 * Initialize.
 */
using System.Linq;

using Pos.State;
using Pos.State.Events;
using Pos.Windows;

namespace Pos.Windows.Ordering.OrderConfirmationDisplay
{
    public class InStoreOrderConfirmationDisplay : IInStoreOrderConfirmationDisplay
    {
        #region Private Members

        /// <summary>
        /// Supplies the state, the settings and the display-claim checks; every order sent to the
        /// device is looked up through its State, except in the override branch.
        /// </summary>
        private readonly IClientInterface _clientInterface;
        /// <summary>
        /// All device output goes through this one instance, and its Id becomes this wrapper's Id.
        /// </summary>
        private readonly Syrator.Hardware.Interfaces.IOrderConfirmationDisplay _orderConfirmationDisplay;
        /// <summary>
        /// Only the override branch of UpdateOnEventProcessed takes this lock; the other branches
        /// run without it.
        /// </summary>
        private readonly object lockObject;

        #endregion

        #region Public Members

        public int Id { get; }

        public InStoreOrderConfirmationDisplay(IClientInterface clientInterface, Syrator.Hardware.Interfaces.IOrderConfirmationDisplay orderConfirmationDisplay)
        {
            _clientInterface = clientInterface;
            _orderConfirmationDisplay = orderConfirmationDisplay;
            Id = _orderConfirmationDisplay.Id;
            lockObject = new object();
        }

        /// <summary>
        /// Ends the order on the device without the claim or terminal checks that the event path
        /// applies.
        /// </summary>
        public void EndOrder(Order order)
        {
            _orderConfirmationDisplay.EndOrder(order);
        }

        /// <summary>
        /// Returns the largest per-order count across every order in the client state, not just the
        /// order being shown, and 0 when there are no orders. Each order's count is its item ids
        /// from GetItemIds at the current state version plus its entries, discounts, promotions,
        /// surcharges and donations. For example, 3 ids, 1 entry, 1 discount and 2 surcharges give
        /// 7; with one other order counting 5, the result is 7.
        /// </summary>
        private int GetMaxNumberOfMenuItems()
        {
            int maxMenuItemCount = 0;
            foreach (var order in _clientInterface.State.Orders.Values)
            {
                int orderMenuItemCount = 0;
                orderMenuItemCount += order.GetItemIds(_clientInterface.State.CurrentStateVersion, true, true).Count;
                orderMenuItemCount += order.Entries.Count + order.Discounts.Count + order.Promotions.Count + order.Surcharges.Count + order.Donations.Count;

                if (orderMenuItemCount > maxMenuItemCount)
                {
                    maxMenuItemCount = orderMenuItemCount;
                }
            }

            return maxMenuItemCount;
        }
        
        public void Initialize(Pos.Settings.ILocationSettings locationSettings, Microsoft.Extensions.Logging.ILogger logger)
        {
            // The setting is fetched by this display's Id, which the constructor has already
            // copied from the device.
            var option = _clientInterface.GetOrderConfirmationDisplaySetting(Id);

            _orderConfirmationDisplay.Initialize(logger, option, locationSettings);
        }

        /// <summary>
        /// Unlike UpdateOnStoreClosed, this closes the store on the device whether or not the
        /// current terminal claims it.
        /// </summary>
        public void StoreClosed()
        {
            _orderConfirmationDisplay.CloseStore();
        }

        public void StoreOpened()
        {
            // Enquiry is sent before OpenStore, the same order that UpdateOnStoreOpened uses.
            _orderConfirmationDisplay.Enquiry();
            _orderConfirmationDisplay.OpenStore();
        }

        /// <summary>
        /// Dispatches on the concrete event type through pattern matching: the first matching
        /// branch wins, and event types with no branch are ignored. Most branches look the order up
        /// by the event's OrderId, restamp MaxOrderItemCount and send the order to the device.
        /// </summary>
        public void UpdateOnEventProcessed(EventBase eventBase)
        {
            // Any one of three conditions ends processing: the client has no display registered
            // under Id, the event was raised on another terminal, or the current terminal does not
            // hold the claim on this display.
            if (_clientInterface.GetOrderConfirmationDisplay(Id) == null 
                || _clientInterface.CurrentTerminalId != eventBase.TerminalId
                || !_clientInterface.IsCurrentTerminalClaimingOcd(Id))
            {
                return;
            }

            // Read once, so every branch looks orders up in the same state object.
            var state = _clientInterface.State;

            if (eventBase is AddSurchargeEvent addSurchargeEvent)
            {
                var order = state.Orders.GetById(addSurchargeEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ApplyDiscountEvent applyDiscountEvent)
            {
                var order = state.Orders.GetById(applyDiscountEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ApplyPromotionEvent applyPromotionEvent)
            {
                var order = state.Orders.GetById(applyPromotionEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is AssociateCharityEvent associateCharityEvent)
            {
                var order = state.Orders.GetById(associateCharityEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is BeginRefundEvent beginRefundEvent)
            {
                var order = state.Orders.GetById(beginRefundEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ClearOrderEvent clearOrderEvent)
            {
                var order = state.Orders.GetById(clearOrderEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ClearSelectedItemsEvent clearSelectedItemsEvent)
            {
                var order = state.Orders.GetById(clearSelectedItemsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is CombineOrdersEvent combineOrdersEvent)
            {
                var order = state.Orders.GetById(combineOrdersEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ComboBrokenEvent comboBrokenEvent)
            {
                var order = state.Orders.GetById(comboBrokenEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ComboMadeEvent comboMadeEvent)
            {
                var order = state.Orders.GetById(comboMadeEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is CloseOrderEvent closeOrderEvent)
            {
                // A closed order is ended on the display rather than updated, so the item count is
                // not recomputed; SendOrderEvent below is handled the same way.
                var closedOrder = state.Orders.GetById(closeOrderEvent.OrderId);
                _orderConfirmationDisplay.EndOrder(closedOrder);
            }
            else if (eventBase is ModifyOrderItemEvent modifyOrderItem)
            {
                var order = state.Orders.GetById(modifyOrderItem.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is NewOrderEvent newOrderEvent)
            {
                var order = state.Orders.GetById(newOrderEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is OrderComboEvent orderComboEvent)
            {
                var order = state.Orders.GetById(orderComboEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is OrderItemsEvent orderItemsEvent)
            {
                var order = state.Orders.GetById(orderItemsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is OrderModifierEvent orderModifierEvent)
            {
                // This event carries its order id inside OrderItemModifier rather than directly.
                var order = state.Orders.GetById(orderModifierEvent.OrderItemModifier.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is OrderModifiersEvent orderModifiersEvent)
            {
                var order = state.Orders.GetById(orderModifiersEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is OverrideOrderConfirmationDisplayEvent overrideOrderConfirmationDisplayEvent)
            {
                // The lock keeps two override events from interleaving the terminal check with the
                // count refresh and display update for this display.
                lock (lockObject)
                {
                    // Takes the terminal's current order from OrderController rather than an order
                    // id from the event.
                    var order = OrderController.GetCurrent();

                    var currentTerminalId = _clientInterface.CurrentTerminalId;
                    // Finds the terminal that the event assigns to this display; if no entry has
                    // this display's Id, the result is null.
                    var terminalId = overrideOrderConfirmationDisplayEvent.OrderConfirmationDisplaysClaimedTerminalModels
                        .FirstOrDefault(ocd => ocd.OcdId == Id)?.TerminalId;
                    // Even after the claim check above, the display is updated only when the
                    // event's own claim list names the current terminal for it.
                    if (currentTerminalId != terminalId)
                    {
                        return;
                    }

                    UpdateOrderMaxOrderItemCount(order);
                    _orderConfirmationDisplay.UpdateDisplay(order);
                }
            }
            else if (eventBase is RemoveDiscountsEvent removeDiscountsEvent)
            {
                var order = state.Orders.GetById(removeDiscountsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RemoveDonationsEvent removeDonationsEvent)
            {
                var order = state.Orders.GetById(removeDonationsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RemoveItemsEvent removeItemsEvent)
            {
                var order = state.Orders.GetById(removeItemsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RemoveModifiersEvent removeModifiersEvent)
            {
                var order = state.Orders.GetById(removeModifiersEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RemovePromotionsEvent removePromotionsEvent)
            {
                var order = state.Orders.GetById(removePromotionsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RemoveSurchargesEvent removeSurchargesEvent)
            {
                var order = state.Orders.GetById(removeSurchargesEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RepeatCombosEvent repeatCombosEvent)
            {
                var order = state.Orders.GetById(repeatCombosEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is RepeatItemsEvent repeatItemsEvent)
            {
                var order = state.Orders.GetById(repeatItemsEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is ReplaceItemEvent replaceItemEvent)
            {
                var order = state.Orders.GetById(replaceItemEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is SendOrderEvent sendOrderEvent)
            {
                // As with CloseOrderEvent, a sent order is ended on the display with no count
                // refresh.
                var order = state.Orders.GetById(sendOrderEvent.OrderId);
                _orderConfirmationDisplay.EndOrder(order);
            }
            else if (eventBase is SetTaxExemptEvent setTaxExemptEvent)
            {
                var order = state.Orders.GetById(setTaxExemptEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is SplitOrderItemCombinedEvent splitOrderItemCombinedEvent)
            {
                var order = state.Orders.GetById(splitOrderItemCombinedEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
            else if (eventBase is SubstituteComboComponentEvent substituteComboComponentEvent)
            {
                var order = state.Orders.GetById(substituteComboComponentEvent.OrderId);
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
        }

        /// <summary>
        /// Only the claim check applies here. The display-registration and terminal-of-origin
        /// checks from UpdateOnEventProcessed are not made.
        /// </summary>
        public void UpdateOnOrderRefreshed(Order order)
        {
            if (_clientInterface.IsCurrentTerminalClaimingOcd(Id))
            {
                UpdateOrderMaxOrderItemCount(order);
                _orderConfirmationDisplay.UpdateDisplay(order);
            }
        }

        /// <summary>
        /// Claim-gated counterpart of StoreClosed.
        /// </summary>
        public void UpdateOnStoreClosed()
        {
            if (_clientInterface.IsCurrentTerminalClaimingOcd(Id))
            {
                _orderConfirmationDisplay.CloseStore();
            }
        }

        /// <summary>
        /// Claim-gated counterpart of StoreOpened, keeping Enquiry before OpenStore.
        /// </summary>
        public void UpdateOnStoreOpened()
        {
            if (_clientInterface.IsCurrentTerminalClaimingOcd(Id))
            {
                _orderConfirmationDisplay.Enquiry();
                _orderConfirmationDisplay.OpenStore();
            }
        }

        /// <summary>
        /// Stores the result of GetMaxNumberOfMenuItems as a string under the name
        /// MaxOrderItemCount in the order's AdditionalData. The order handed to the device
        /// therefore carries the largest count over all current orders, not its own size. The name
        /// match uses string Equals, which is case-sensitive.
        /// </summary>
        private void UpdateOrderMaxOrderItemCount(Order order)
        {
            // A null collection, or one with no entry of that name, takes the Add path; an
            // existing entry is overwritten with SetValue, so the name is never added twice.
            if (order.AdditionalData == null || order.AdditionalData.All(ad => !Equals(ad.Name, "MaxOrderItemCount")))
            {
                string maxOrderItemCount = GetMaxNumberOfMenuItems().ToString();
                
                if (order.AdditionalData == null)
                {
                    // Created here so that the Add below has a collection to write into.
                    order.AdditionalData = new Syrator.NameValuePairs();
                }

                order.AdditionalData.Add("MaxOrderItemCount", maxOrderItemCount);
            }
            else
            {
                order.AdditionalData.SetValue("MaxOrderItemCount", GetMaxNumberOfMenuItems().ToString());
            }
        }
        #endregion Public Members
    }
}
