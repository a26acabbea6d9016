/*
 * Implements the ordering view's button functions: saving a card to a party, selecting combos,
 * orders and items, sending orders, parties and selected items, setting future-order options and
 * party contact data, and switching screens. Each function reports its outcome through
 * _lastFunctionResult or the LastFunctionResult property. Most set Error first and Success only
 * once every check passes, so an early return leaves Error. The send functions share one sequence:
 * validate the order, release items of unfired future orders, snapshot the sendable items, call
 * the client, then hand that snapshot to ExternalKitchenManager.TotalOrder. String overloads read
 * XML parameter text and delegate to typed overloads.
 */
using Pos.Clients;
using Pos.DataStructures;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.CustomControls;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.Controls;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.PosActions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Syrator.Credit;
using Payment.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        #region SaveCardToParty

        /// <summary>
        /// Prompts for a card and stores it against the current party, keeping only a token, the
        /// expiry, a detected card type and a masked number, never the raw number. A missing or
        /// closed party, a cancelled dialog, an empty token or a ClientException each end with
        /// Error. Only a completed save reports Success.
        /// </summary>
        private void SaveCardToParty()
        {
            ClientInterface ci = PosWindowsClient.ClientInterface;
            Party current = PartyController.GetCurrent();

            if (current == null)
            {
                PosClientMessageBox.Show(UserMessages.PartyNotFound);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            if (current.Closed)
            {
                PosClientMessageBox.Show(UserMessages.CannotAddCardToClosedParty);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            // The window opens with CardType.Unknown and tips disabled. The card type actually
            // stored is worked out from the entered number afterwards.
            var openCreditCard = new SaveCardToPartyWindow(OrderingFunctionHelperProxy.Instance, OrderingValidationHelper.Instance)
            {
                CardType = CardType.Unknown,
                AllowTips = false,
                Owner = this
            };

            // A false dialog result means the user backed out. It ends with Error and shows no
            // message.
            if (!openCreditCard.ShowDialog().Value)
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            string expirationDate = openCreditCard.ExpirationDate;

            // The type is derived from the digits, not from anything picked in the window. Every
            // card saved here is recorded with TenderType.CreditCard.
            CardType cardType = CardHelper.GetTypeFromNumber(openCreditCard.CardNumber);
            TenderType tenderType = TenderType.CreditCard;

            string token = TokenizationService.Tokenize(openCreditCard.CardNumber);
            // A null or empty token stops the save with Error and no message, so nothing reaches
            // the client without a token.
            if (string.IsNullOrEmpty(token))
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            string maskedCardNumber = CardHelper.MaskNumber(openCreditCard.CardNumber);

            try
            {
                // Only the party id, the token, the expiry and the masked number are passed along.
                // The full card number stays in the window.
                ci.SaveCardToParty(current.Id, tenderType, cardType, token, expirationDate, maskedCardNumber);
            }
            catch (ClientException ce)
            {
                PosClientMessageBox.Show(ce.Message);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }
            _lastFunctionResult = FunctionResult.Success;
        }
        #endregion SaveCardToParty

        #region SaveTab

        /// <summary>
        /// Virtual, so a derived view can supply the behaviour. Here it only calls
        /// ReportUnsupportedBehavior.
        /// </summary>
        public virtual void SaveTab()
        {
            ReportUnsupportedBehavior();
        }

        #endregion SaveTab

        #region SelectCombo

        /// <summary>
        /// Replaces each selected combo component, whether selected directly or through one of its
        /// modifiers, with its composite parent item in the order list. Example: selecting a
        /// modifier on a combo's side item ends with the whole combo selected.
        /// </summary>
        private void SelectCombo()
        {
            // Error is set first so that an exception thrown inside the loop leaves Error rather
            // than a stale result.
            _lastFunctionResult = FunctionResult.Error;

            Order currentOrder = OrderController.GetCurrent();
            OrderItems parentItems = GetComboSelectedSubEntries();
            foreach (OrderItem parentItem in parentItems)
            {
                // CompositeOrderItemId links a combo component to the item that owns the combo.
                // The component is deselected before the owner is selected.
                OrderItem orderItem = currentOrder.GetOrderItemById(parentItem.CompositeOrderItemId, 50.0160m);
                OrderList.DeselectOrderItem(parentItem);
                OrderList.SelectOrderItem(orderItem, true);
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Collects the selected order items that are combo components. It also deselects, as a
        /// side effect, every selected modifier whose parent item is a combo component. If both a
        /// modifier and its parent item are selected, the parent is added twice.
        /// </summary>
        private OrderItems GetComboSelectedSubEntries()
        {
            Order currentOrder = OrderController.GetCurrent();

            OrderItemModifiers selectedModifiers = GetSelectedModifiers();
            OrderItems selectedItems = GetSelectedItems();

            OrderItems allMenuComponentItems = new OrderItems();

            foreach (OrderItemModifier selectedModifier in selectedModifiers)
            {
                // Modifiers are resolved to their parent item, because combo membership is checked
                // on items, not on modifiers.
                OrderItem parentOrderItem = currentOrder.GetParentOrderItem(selectedModifier, 50.0160m);
                if (parentOrderItem.IsComboComponent())
                {
                    allMenuComponentItems.Add(parentOrderItem);
                    OrderList.DeselectOrderItemModifier(selectedModifier, parentOrderItem);
                }
            }

            foreach (OrderItem item in selectedItems)
            {
                if (item.IsComboComponent())
                {
                    allMenuComponentItems.Add(item);
                }
            }

            return allMenuComponentItems;
        }

        #endregion SelectCombo

        #region SelectOrder

        /// <summary>
        /// Makes the order whose id is given as text the current order. A non-numeric id, an
        /// unknown order or a refused SetCurrent each give Error. Example: "1234" parses to 1234,
        /// and that order is looked up in the client's order list.
        /// </summary>
        private void SelectOrder(string parameter)
        {
            if (!long.TryParse(parameter, out long orderId))
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            Order order = base.ClientInterface.Orders.GetById(orderId);

            if (order == null)
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            // SetCurrent can refuse the switch. Its false return is reported as Error.
            if (!OrderController.SetCurrent(order, false))
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        #endregion SelectOrder

        #region SelectOrderItem

        /// <summary>
        /// Ensures the item with the given id in the current order is selected in the order list.
        /// An item that is already selected is left alone, so it is not selected a second time.
        /// </summary>
        public void SelectOrderItem(int orderItemId)
        {
            if (!VerifyCurrentOrder())
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }
            Order order = OrderController.GetCurrent();
            if (order == null)
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }
            // Only the current order's own items are searched, so an id that belongs to another
            // order gives Error.
            OrderItem orderItem = OrderController.GetCurrent().Entries.Items.FirstOrDefault(i => i.Id == orderItemId);
            if (orderItem == null)
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            var selectedItems = OrderList?.GetSelectedItems();
            // When OrderList is null, the Contains check yields null and the select call is
            // skipped by the null-conditional. The method still reports Success.
            if (selectedItems?.Contains(orderItem) != true)
            {
                OrderList?.SelectOrderItem(orderItem);
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        #endregion SelectOrderItem

        #region SendOrder

        /// <summary>
        /// Sends several orders in turn, and first aligns each order's cover count with the first
        /// order's. Example: covers of 4, 2 and 4 become 4, 4 and 4 before sending. unsentOrders
        /// must hold at least one order, since First throws on an empty sequence.
        /// </summary>
        public void SendOrders(IEnumerable<Order> unsentOrders)
        {
            _lastFunctionResult = FunctionResult.Error;

            decimal currentCoverCount = unsentOrders.First().CoverCount;

            foreach (Order currentOrder in unsentOrders)
            {
                if (currentCoverCount != currentOrder.CoverCount)
                {
                    currentOrder.CoverCount = currentCoverCount;
                }
                // Errors are not suppressed here, so each order's failure shows its own message
                // box.
                SendOrder(currentOrder, false);
            }

            _lastFunctionResult = FunctionResult.Success;
        }

        public void SendOrder()
        {
            SendOrder(suppressErrorMessage: false);
        }

        /// <summary>
        /// Reads SuppressErrorMessage from the XML parameter text, then sends the current order.
        /// </summary>
        public void SendOrder(string parametersText)
        {
            SendOrderParameters parameters = SendOrderParameters.FromXml(parametersText);
            SendOrder(parameters.SuppressErrorMessage);
        }

        /// <summary>
        /// A null current order passes through to the overload below, which treats it as nothing to
        /// send.
        /// </summary>
        public void SendOrder(bool suppressErrorMessage)
        {
            Order order = OrderController.GetCurrent();
            SendOrder(order, suppressErrorMessage);
        }

        /// <summary>
        /// Sends one order's items: the checks and steps of SendParty and SendOrderItems for a
        /// single order. No order, or nothing left to send, counts as Success.
        /// </summary>
        public void SendOrder(Order order, bool suppressErrorMessage)
        {
            // Error is preset so that every early return below, including those after a shown
            // message, reports failure.
            _lastFunctionResult = FunctionResult.Error;
            ClientInterface ci = PosWindowsClient.ClientInterface;

            if (order == null)
            {
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            if (order.Closed && !suppressErrorMessage)
            {
                PosClientMessageBox.Show(UserMessages.CannotSendClosedOrder);
                return;
            }

            // This check always shows its own message, whatever suppressErrorMessage says.
            if (!VerifyAllCombosAreFulfilled(order, showErrorMessage: true))
            {
                return;
            }

            if (order.FutureOrder != null && order.FutureOrder.IsBeingEdited)
            {
                PosClientMessageBox.Show(UserMessages.CannotSendFutureOrdersBeingEdited);
                return;
            }

            // A future order that has not fired has its items released before sending. A release
            // failure is shown and stops the send only when errors are not suppressed.
            if (order.IsFutureOrder && !order.IsFired)
            {
                try
                {
                    ci.ReleaseItems(ci.CurrentEmployeeId, order.Id, true);
                }
                catch (ClientException ce)
                {
                    if (!suppressErrorMessage)
                    {
                        PosClientMessageBox.Show(ce.Message);
                        return;
                    }
                }
            }

            // Any deferred items block the whole send. This message is shown even when
            // suppressErrorMessage is set.
            if (ci.OrderHasDeferredOrderItems(order, true))
            {
                PosClientMessageBox.Show(UserMessages.OrderContainsDeferredItems);
                return;
            }

            // An order with nothing sendable and not held reports Success without calling the
            // client.
            if (!order.HasSendableAndNotHeldItems(50.0160m))
            {
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            // The sendable items are gathered before the client call. The list therefore reflects
            // the items as they stood before the send, and it is what goes to the external
            // kitchen.
            OrderItems sendItems = new OrderItems();
            foreach (OrderItem orderItem in order.Entries.Items)
            {
                if (orderItem.CanSend(50.0160m))
                {
                    sendItems.Add(orderItem);
                }
            }

            try
            {
                // The client sends by order id. The local snapshot is used only for the kitchen
                // hand-off that follows.
                ci.SendOrder(ci.CurrentEmployeeId, order.Id);

                string orderName = ci.GetOrderName(order);
                int terminalNumber = Pos.State.TerminalHelper.GetNumber(order.TerminalId, ci);
                // Runs only after SendOrder returns without an exception, so the external kitchen
                // never gets items from a failed send.
                ExternalKitchenManager.TotalOrder(ci, order, sendItems, (int)order.SendCount, order.OwnerId, orderName, terminalNumber);
            }
            catch (ClientException ce)
            {
                if (!suppressErrorMessage)
                {
                    PosClientMessageBox.Show(ce.Message);
                    return;
                }
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Sends only the entries selected in the order list. Every message is shown and every
        /// failure reports Error; none can be suppressed. Unlike SendOrder, there is no check for
        /// held or sendable items before the client call.
        /// </summary>
        public void SendOrderItems()
        {
            OrderEntries selectedEntries = GetSelectedEntries();
            ClientInterface ci = PosWindowsClient.ClientInterface;

            // An empty selection is rejected before the current order is even read.
            if (selectedEntries.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.SelectItemToSend);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            Order order = OrderController.GetCurrent();
            if (order == null)
            {
                // With no current order there is nothing to send, which counts as Success.
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            if (!VerifyAllCombosAreFulfilled(true))
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.CannotSendClosedOrder);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            if (order.FutureOrder != null && order.FutureOrder.IsBeingEdited)
            {
                PosClientMessageBox.Show(UserMessages.CannotSendFutureOrdersBeingEdited);
                // This return reports Error, so the caller does not continue as if the items
                // were sent.
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            if (order.IsFutureOrder && !order.IsFired)
            {
                try
                {
                    ci.ReleaseItems(ci.CurrentEmployeeId, order.Id, true);
                }
                catch (ClientException ce)
                {
                    PosClientMessageBox.Show(ce.Message);
                    _lastFunctionResult = FunctionResult.Error;
                    return;
                }
            }

            if (ci.OrderHasDeferredOrderItems(order, true))
            {
                PosClientMessageBox.Show(UserMessages.OrderContainsDeferredItems);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            OrderItems sendItems = new OrderItems();
            IdList sendOrderIds = new IdList();

            // Only entries of type Item are taken; modifiers and other entry types are skipped.
            // Every selected item's id goes to the client. Only the items whose CanSend passes are
            // passed to the external kitchen.
            foreach (OrderEntry orderEntry in selectedEntries)
            {
                if (orderEntry.Type == OrderEntryType.Item)
                {
                    sendOrderIds.Add(orderEntry.Id);
                    OrderItem orderItem = (OrderItem)orderEntry;
                    if (orderItem.CanSend(50.0160m))
                    {
                        sendItems.Add(orderItem);
                    }
                }
            }

            try
            {
                // The order's own DestinationId is passed along with the selected ids.
                ci.SendOrderItems(ci.CurrentEmployeeId, order.Id, order.DestinationId, sendOrderIds);
            }
            catch (ClientException ce)
            {
                PosClientMessageBox.Show(ce.Message);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            // The order name and terminal number are read only after the client call succeeds, and
            // only for the kitchen hand-off.
            string orderName = ci.GetOrderName(order);

            int terminalNumber = Pos.State.TerminalHelper.GetNumber(order.TerminalId, ci);

            ExternalKitchenManager.TotalOrder(ci, order, sendItems, (int)order.SendCount, order.OwnerId, orderName, terminalNumber);
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Sends every order of the current party with error messages shown.
        /// </summary>
        public void SendParty()
        {
            SendParty(suppressErrorMessage: false);
        }

        public void SendParty(string parametersText)
        {
            SendPartyParameters parameters = SendPartyParameters.FromXml(parametersText);
            SendParty(parameters.SuppressErrorMessage);
        }

        /// <summary>
        /// Sends all orders of the current party in one client call. All orders are validated
        /// before any future-order items are released. No party, or no order with sendable items,
        /// reports Success without sending.
        /// </summary>
        public void SendParty(bool suppressErrorMessage)
        {
            _lastFunctionResult = FunctionResult.Error;

            ClientInterface ci = PosWindowsClient.ClientInterface;
            Party party = PartyController.GetCurrent();

            if (party == null)
            {
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            if (party.Closed && !suppressErrorMessage)
            {
                PosClientMessageBox.Show(UserMessages.CannotSendClosedParty);
                return;
            }

            bool hasSendableItems = false;

            // This first pass checks every order before anything is changed. An unfulfilled combo
            // or a future order being edited in any order stops the whole party.
            foreach (Order order in party.Orders.Values)
            {
                if (!VerifyAllCombosAreFulfilled(order, showErrorMessage: true))
                {
                    return;
                }

                if (order.FutureOrder != null && order.FutureOrder.IsBeingEdited)
                {
                    PosClientMessageBox.Show(UserMessages.CannotSendFutureOrdersBeingEdited);
                    return;
                }
            }

            // The second pass releases items of unfired future orders and looks for sendable
            // items. It stops at the first order that has sendable, unheld items, so orders after
            // that one are not visited in this loop.
            foreach (Order order in party.Orders.Values)
            {
                if (order.IsFutureOrder && !order.IsFired)
                {
                    try
                    {
                        ci.ReleaseItems(ci.CurrentEmployeeId, order.Id, true);
                    }
                    catch (ClientException ce)
                    {
                        if (!suppressErrorMessage)
                        {
                            PosClientMessageBox.Show(ce.Message);
                            return;
                        }
                    }
                }

                if (order.HasSendableAndNotHeldItems(50.0160m))
                {
                    hasSendableItems = true;
                    break;
                }
            }

            if (!hasSendableItems)
            {
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            // Get new send item lists for each order
            Dictionary<long, OrderItems> orderIdToSendItems = new Dictionary<long, OrderItems>();
            foreach (Order order in party.Orders.Values)
            {
                OrderItems sendItems = new OrderItems();
                foreach (OrderItem orderItem in order.Entries.Items)
                {
                    if (orderItem.CanSend(50.0160m))
                    {
                        sendItems.Add(orderItem);
                    }
                }
                orderIdToSendItems.Add(order.Id, sendItems);
            }

            try
            {
                // One call sends the whole party. Any ClientException here or in the loop below
                // skips the remaining kitchen hand-offs.
                PosWindowsClient.ClientInterface.SendParty(party.Id);

                foreach (Order order in party.Orders.Values)
                {
                    // see if this is a order that needs to go to ExternalKitchenProcessor
                    OrderItems sendItems = null;
                    // Every order was added to the dictionary above, so this lookup finds each
                    // order that was present when the lists were built.
                    if (orderIdToSendItems.TryGetValue(order.Id, out sendItems))
                    {
                        string orderName = ci.GetOrderName(order);

                        int terminalNumber = Pos.State.TerminalHelper.GetNumber(order.TerminalId, ci);

                        ExternalKitchenManager.TotalOrder(ci, order, sendItems, (int)order.SendCount, order.OwnerId, orderName, terminalNumber);
                    }
                }
            }
            catch (ClientException ce)
            {
                if (!suppressErrorMessage)
                {
                    PosClientMessageBox.Show(ce.Message);
                    return;
                }
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Script entry point for sending with a destination. When the view has deferred order
        /// items, it runs the deferred-items flow instead of sending. Otherwise empty parameter
        /// text shows DestinationNotConfigured, and XML text supplies the destination id.
        /// </summary>
        public void SendWithDestination(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            if (HasDeferredOrderItems)
            {
                RunDeferredOrderItemsFlow(true, null);
            }
            else
            {
                if (parametersText.Length == 0)
                {
                    PosClientMessageBox.Show(UserMessages.DestinationNotConfigured);
                    return;
                }

                SendWithDestinationParameters parameters = SendWithDestinationParameters.FromXml(parametersText);
                int destinationId = parameters.DestinationId;

                SendWithDestination(destinationId);
            }
        }

        /// <summary>
        /// Sends the current order to a chosen destination after the usual order checks and
        /// destination checks. A zero id, an invalid destination, or a destination other than the
        /// one the current job is limited to each show a message and leave Error.
        /// </summary>
        public void SendWithDestination(int destinationId)
        {
            _lastFunctionResult = FunctionResult.Error;

            ClientInterface ci = PosWindowsClient.ClientInterface;
            Order order = OrderController.GetCurrent();
            if (order == null)
            {
                _lastFunctionResult = FunctionResult.Success;
                return;
            }

            if (!VerifyAllCombosAreFulfilled(showErrorMessage: true))
            {
                return;
            }

            if (order.Closed)
            {
                PosClientMessageBox.Show(UserMessages.DestinationClosedOrderChangeError);
                return;
            }

            if (order.FutureOrder != null && order.FutureOrder.IsBeingEdited)
            {
                PosClientMessageBox.Show(UserMessages.CannotSendFutureOrdersBeingEdited);
                return;
            }

            // Release failures are always shown here and stop the send; there is no suppression
            // option on this path.
            if (order.IsFutureOrder && !order.IsFired)
            {
                try
                {
                    ci.ReleaseItems(ci.CurrentEmployeeId, order.Id, true);
                }
                catch (ClientException ce)
                {
                    PosClientMessageBox.Show(ce.Message);
                    return;
                }
            }

            // Zero is rejected before any lookup, with the same message as an unknown destination.
            if (destinationId == 0)
            {
                PosClientMessageBox.Show(UserMessages.DestinationInvalidError);
                return;
            }

            Destination destination = ci.Destinations.GetById(destinationId);
            if (!IsValidDestination(destination))
            {
                PosClientMessageBox.Show(UserMessages.DestinationInvalidError);
                return;
            }

            Job currentJob = ci.CurrentEmployeeCurrentJob;
            // A LimitedDestinationId of 0 means the job has no restriction. Example: with the job
            // limited to destination 3, a request for 5 is refused and the message names
            // destination 5.
            if (currentJob.LimitedDestinationId != 0 && destinationId != currentJob.LimitedDestinationId)
            {
                PosClientMessageBox.Show(String.Format(UserMessages.DestinationSpecificToJobError_WithParameter_Destination, destination.Name));
                return;
            }

            OrderItems sendItems = new OrderItems();
            foreach (OrderItem orderItem in order.Entries.Items)
            {
                if (orderItem.CanSend(50.0160m))
                {
                    sendItems.Add(orderItem);
                }
            }

            try
            {
                // The client call carries only the order id and the destination. The sendItems
                // snapshot above is used only for the kitchen hand-off that follows.
                ci.SendWithDestination(order.Id, destinationId);
            }
            catch (ClientException ce)
            {
                PosClientMessageBox.Show(ce.Message);
                return;
            }

            string orderName = ci.GetOrderName(order);

            int terminalNumber = Pos.State.TerminalHelper.GetNumber(order.TerminalId, ci);

            ExternalKitchenManager.TotalOrder(ci, order, sendItems, (int)order.SendCount, order.OwnerId, orderName, terminalNumber);
            _lastFunctionResult = FunctionResult.Success;
        }

        #endregion SendOrder

        #region SetFutureOrder

        /// <summary>
        /// Turns the current order into a future order. It validates the order against its party,
        /// attaches a customer, then creates the future order. A failed validation, a false result
        /// from CreateFutureOrder or a ClientException leaves Error.
        /// </summary>
        public void SetFutureOrder()
        {
            _lastFunctionResult = FunctionResult.Error;

            if (!VerifyCurrentOrder())
            {
                return;
            }

            Order currentOrder = OrderController.GetCurrent();
            ClientInterface ci = PosWindowsClient.ClientInterface;
            // If the client interface is null, the null-conditional makes party null, and that
            // null is passed on to ValidateFutureOrder.
            Party party = ci?.Parties.GetById(currentOrder.PartyId);
            if (!ValidateFutureOrder(currentOrder, ci, party))
            {
                return;
            }

            // The customer is assigned before creation, and CreateFutureOrder receives that
            // customer.
            Customer currentCustomer = AssignCustomerToFutureOrder(currentOrder);

            try
            {
                if (!CreateFutureOrder(party, ci, currentOrder, currentCustomer))
                {
                    return;
                }
            }
            catch (ClientException ce)
            {
                PosClientMessageBox.Show(ce.Message);
                return;
            }
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Sets the future-order lead time and the online-ordering switch, then confirms both in a
        /// message. A Minutes value of 0 opens a numeric pad for the lead time; any other value is
        /// used as given. Example: Minutes 0 and a pad entry of "30" give a lead time of 30.
        /// </summary>
        private void SetFutureOrderParameters(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            // Success is set early, so cancelling the numeric pad also ends with Success. Only a
            // ClientException from the client call changes the result to Error.
            LastFunctionResult = FunctionResult.Success;

            ClientInterface ci = PosWindowsClient.ClientInterface;
            SetFutureOrderParametersParameters parameters = SetFutureOrderParametersParameters.FromXml(parametersText);
            bool onlineOrderingUnavailable = parameters.OnlineOrderingUnavailable;
            // The configured lead time is the default. It stays in use when the pad is confirmed
            // empty.
            int leadTime = ci.FutureOrderLeadTime;

            if (parameters.Minutes == 0)
            {
                NumericPadModal npModal = new NumericPadModal();
                npModal.Title = EditorCaptions.LeadTime;
                npModal.NumericPad.DecimalPrecision = 0;      // So not to allow fractional values.
                npModal.NumericPad.MaxDigits = 4;
                // Together with DecimalPrecision 0 and MaxDigits 4, the pad accepts only whole
                // numbers up to 1440, which keeps int.Parse below within range for the pad's
                // value.
                npModal.NumericPad.MaxRange = 1440;
                npModal.NumericPad.Value = ci.FutureOrderLeadTime.ToString();

                if (!npModal.Show()) return;

                if (npModal.NumericPad.Value.Length > 0)
                {
                    leadTime = int.Parse(npModal.NumericPad.Value);
                }
            }
            else
            {
                leadTime = parameters.Minutes;
            }

            try
            {
                ci.SetFutureOrderParameters(leadTime, onlineOrderingUnavailable);
            }
            catch (ClientException ce)
            {
                PosClientMessageBox.Show(ce.Message);
                LastFunctionResult = FunctionResult.Error;
                return;
            }

            // The message shows the lead time and shows online ordering as Disabled when the flag
            // is set, otherwise as Enabled.
            PosClientMessageBox.Show(string.Format(UserMessages.PrepTime, leadTime.ToString(), onlineOrderingUnavailable ? UserMessages.Disabled : UserMessages.Enabled));
        }

        #endregion SetFutureOrder

        #region SetGuestCount

        /// <summary>
        /// Virtual, so a derived view can supply the behaviour. Here it only calls
        /// ReportUnsupportedBehavior.
        /// </summary>
        public virtual void SetGuestCount()
        {
            ReportUnsupportedBehavior();
        }

        #endregion SetGuestCount

        #region SetPartyContactData

        /// <summary>
        /// Hands the parsed parameters to SetPartyContactDataOperationHandler. Its Execute result
        /// maps directly to Success or Error.
        /// </summary>
        private void SetPartyContactData(string parametersText)
        {
            Pos.Settings.Layout.Buttons.Parameters.SetPartyContactDataParameters parameters = Pos.Settings.Layout.Buttons.Parameters.SetPartyContactDataParameters.FromXml(parametersText);

            SetPartyContactDataOperationHandler operationHandler = new SetPartyContactDataOperationHandler(this, parameters);
            if (operationHandler.Execute())
            {
                _lastFunctionResult = FunctionResult.Success;
            }
            else
            {
                _lastFunctionResult = FunctionResult.Error;
            }
        }

        #endregion SetPartyContactData

        /// <summary>
        /// Marks every user-defined button on the panel whose action is Pay as sticky. Other
        /// buttons are left as they are, including any already sticky. The DataContext is cast to
        /// IUserDefinedButtonViewModel, so each such button must carry that view model.
        /// </summary>
        private void SetStickyButtons(UIPanel panel)
        {
            foreach (IUserDefinedButtonControl userDefinedButton in panel.UIControls.OfType<IUserDefinedButtonControl>())
            {
                if (((IUserDefinedButtonViewModel)userDefinedButton.DataContext).ActionType == ButtonBehavior.Pay)
                {
                    ((IUserDefinedButtonViewModel)userDefinedButton.DataContext).IsSticky = true;
                }
            }
        }

        #region ShowDefaultScreen

        /// <summary>
        /// Opens the current job's screen, or the current terminal's screen when the job gives 0.
        /// No current employee and no current job each show a message and set Error. An unknown
        /// screen id returns silently and leaves the result unchanged.
        /// </summary>
        public void ShowDefaultScreen()
        {
            ClientInterface ci = PosWindowsClient.ClientInterface;

            Employee employee = ci.Settings.Employees.GetById(ci.CurrentEmployeeId);
            if (employee == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentUser);
                LastFunctionResult = FunctionResult.Error;
                return;
            }

            Job currentJob = ci.CurrentEmployeeCurrentJob;
            if (currentJob == null)
            {
                PosClientMessageBox.Show(UserMessages.EmployeeCurrentJobNotValid);
                LastFunctionResult = FunctionResult.Error;
                return;
            }

            // This call uses the job's default lookup. ShowOrderScreen passes allowDefaultScreenId
            // false instead.
            int screenId = currentJob.GetCurrentScreenId();

            if (screenId == 0)
            {
                // The terminal is cast to OrderingTerminal through RegisterTerminal, so the
                // current terminal must be an ordering terminal.
                screenId = ((OrderingTerminal)(RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId)).GetCurrentScreenId();
            }

            Screen screen = ci.Screens.GetById(screenId);
            if (screen == null)
            {
                return;
            }

            // CurrentScreenId is updated before the panels open.
            CurrentScreenId = screen.Id;

            OpenPanels(screen.PanelIds);
        }

        #endregion ShowDefaultScreen

        #region ShowMessage

        public void ShowMessage(string message)
        {
            PosClientMessageBox.Show(message);
        }

        #endregion ShowMessage

        #region ShowOpenOrdersScreen

        /// <summary>
        /// Opens the lane manager as a modal dialog. Error is set first, so an exception while
        /// opening leaves Error. Success is set once the dialog closes, whatever the user did in
        /// it.
        /// </summary>
        private void ShowOpenOrdersScreen()
        {
            LastFunctionResult = FunctionResult.Error;

            LaneManagerWindow laneManagerWindow = new LaneManagerWindow();

            laneManagerWindow.ShowDialog();

            LastFunctionResult = FunctionResult.Success;
        }

        #endregion ShowOpenOrdersScreen

        #region ShowOrderConfirmationDisplayConfigurationView

        /// <summary>
        /// Only sets a flag on the configuration view model. Whatever reacts to that flag handles
        /// the display.
        /// </summary>
        private void ShowOrderConfirmationDisplayConfigurationView()
        {
            _orderConfirmationDisplayConfigurationViewModel.ShowOrderConfirmationDisplayConfiguration = true;
        }

        #endregion ShowOrderConfirmationDisplayConfigurationView

        #region ShowOrderScreen

        /// <summary>
        /// Opens the order screen and refreshes the job menu before the panels. Screen lookup uses
        /// the job's screen without its default, then falls back to the terminal's screen. An
        /// unknown screen or a failed employee check leaves Error.
        /// </summary>
        public void ShowOrderScreen()
        {
            LastFunctionResult = FunctionResult.Error;
            if (!VerifyCurrentEmployee())
            {
                return;
            }

            ClientInterface ci = PosWindowsClient.ClientInterface;

            int screenId = ci.CurrentEmployeeCurrentJob.GetCurrentScreenId(allowDefaultScreenId: false);

            // The terminal can be null here and is checked first. The screen id then stays 0, and
            // the lookup below returns null.
            if (screenId == 0)
            {
                RegisterTerminal terminal = (RegisterTerminal)ci.Terminals.GetById(ci.CurrentTerminalId);
                if (terminal != null)
                {
                    screenId = ((OrderingTerminal)terminal).GetCurrentScreenId();
                }
            }

            Screen screen = PosWindowsClient.ClientInterface.Screens.GetById(screenId);

            if (screen == null)
            {
                return;
            }

            // The job menu is set and the menu updated before the panels open.
            SetJobMenu();

            UpdateMenu();

            OpenPanels(screen.PanelIds);

            LastFunctionResult = FunctionResult.Success;
        }

        #endregion ShowOrderScreen

        #region ShowScreen

        /// <summary>
        /// Success is set before parsing, so a valid screen leaves Success. The int overload
        /// changes the result only on failure.
        /// </summary>
        public void ShowScreen(string parametersText)
        {
            _lastFunctionResult = FunctionResult.Success;
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            ShowScreenParameters parameters = ShowScreenParameters.FromXml(parametersText);
            int screenId = parameters.ScreenId;
            ShowScreen(screenId);
        }

        /// <summary>
        /// Rejects 0 or an unknown id with InvalidScreen and Error. On success it updates
        /// CurrentScreenId and opens the screen's panels without setting a result of its own.
        /// </summary>
        public void ShowScreen(int screenId)
        {
            if (screenId == 0)
            {
                PosClientMessageBox.Show(UserMessages.InvalidScreen);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            Screen screen = PosWindowsClient.ClientInterface.Screens.GetById(screenId);
            if (screen == null)
            {
                PosClientMessageBox.Show(UserMessages.InvalidScreen);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            CurrentScreenId = screenId;

            OpenPanels(screen.PanelIds);
        }

        #endregion ShowScreen

        #region SmartItem

        /// <summary>
        /// Adds an item picked by the smart-select controller to the current order. The controller
        /// returns an item id and a flag, and the flag is passed to OrderItem as
        /// shouldShowModifierModalInCaseOfZero. Example: a result of (42, true) orders item 42 with
        /// that flag set.
        /// </summary>
        public void SmartItem(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }

            if (!VerifyCurrentOrder())
            {
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            if (OrderController.GetCurrent().Closed)
            {
                PosClientMessageBox.Show(UserMessages.ItemsCannotBeAddedToClosedOrder);
                _lastFunctionResult = FunctionResult.Error;
                return;
            }

            SmartItemParameters parameters = SmartItemParameters.FromXml(parametersText);

            Tuple<int, bool> selectedItem = _smartSelectController.GetSelectedItem(parameters);
            int resultItemId = selectedItem.Item1;
            bool shouldShowModifierModalInCaseOfZero = selectedItem.Item2;

            // An id of -1 shows ItemCannotBeOrdered. An id of 0 fails silently. Both end with
            // Error and add nothing.
            switch (resultItemId)
            {
                case -1:

                    PosClientMessageBox.Show(UserMessages.ItemCannotBeOrdered);
                    _lastFunctionResult = FunctionResult.Error;
                    return;

                case 0:

                    _lastFunctionResult = FunctionResult.Error;
                    return;
            }

            OrderItem(resultItemId, 0, null, null, shouldShowModifierModalInCaseOfZero);

            _lastFunctionResult = FunctionResult.Success;
        }

        #endregion SmartItem

        #region SplitOrder

        /// <summary>
        /// Virtual, so a derived view can supply the behaviour. Here it only calls
        /// ReportUnsupportedBehavior.
        /// </summary>
        public virtual void SplitOrder()
        {
            ReportUnsupportedBehavior();
        }

        #endregion SplitOrder

        #region StartBreak

        /// <summary>
        /// Virtual, so a derived view can supply the behaviour. Here it only calls
        /// ReportUnsupportedBehavior.
        /// </summary>
        public virtual void StartBreak()
        {
            ReportUnsupportedBehavior();
        }

        #endregion StartBreak
    }
}
