/*
 * Forwards point-of-sale order activity to an external kitchen device through a set of kitchen
 * handlers. Initialize reads the ZENMEREX kitchen settings, creates or accepts a kitchen server
 * and a command processor, and wires order, modifier, item and combo handlers that share them;
 * before that, handler and logger fields are null and most calls reach them through
 * null-conditional operators. The on-the-fly setting picks one of two paths. When it is off,
 * direct calls such as CloseOrder, NameOrder and TotalOrder drive the device. When it is on, most
 * of those return early and ProcessEvent turns this terminal's POS events into handler calls. A
 * lock-guarded set of order ids tracks orders created from a NewOrderEvent until they are named,
 * and most public methods log exceptions at critical level instead of passing them on.
 */
using Syrator.Hardware.External;
using Syrator.Hardware.External.Handlers;
using Syrator.Hardware.External.Interfaces;
using Syrator.Hardware.External.Models;
using Syrator.Hardware.External.Utilities;
using Syrator.Hardware.Kitchen.External.Handlers;
using Syrator.Hardware.Kitchen.External.Logger;
using Syrator.Hardware.Kitchen.Interfaces.External;
using Syrator.Integration.Settings;
using Microsoft.Extensions.Logging;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;
using System.Linq;
using Hardware.Kitchen.Interfaces.External;

namespace Syrator.Hardware.Kitchen.External
{
    /// <summary>
    /// Class that handles the logic for working with external kitchen devices.
    /// </summary>
    public class ExternalKitchenManager : IExternalKitchenManager
    {
        /// <summary>
        /// Created at the end of Initialize unless one is injected. A later Initialize terminates
        /// it before replacing it, and Terminate stops it after the kitchen shuts down.
        /// </summary>
        private ICommandProcessor _commandProcessor;
        /// <summary>
        /// Null until Initialize gets past the settings check. PerformEndOfDay, TotalOrder and
        /// Terminate test for null before using it.
        /// </summary>
        private ExternalKitchenServer _kitchen;
        /// <summary>
        /// Stays null until Initialize finds usable settings, so every use goes through a
        /// null-conditional call.
        /// </summary>
        private IExternalKitchenManagerLogger _externalKitchenManagerLogger;
        private int _outgoingItemNumber;
        /// <summary>
        /// Selects the working mode. When true, most direct methods return at once and ProcessEvent
        /// does the work. When false, ProcessEvent ignores every event.
        /// </summary>
        private bool UseOnTheFly;
        /// <summary>
        /// Holds ids of orders created through the NewOrderEvent path that have not yet been named
        /// on the device. Every read and write takes a lock on the set. Ids are removed when a
        /// naming event, a second party order or the first unnamed item send handles the name.
        /// </summary>
        private HashSet<long> _orderIds;
        /// <summary>
        /// The four handler fields are either injected into Initialize or built there around the
        /// shared command processor, kitchen server and logger.
        /// </summary>
        private IItemKitchenHandler _itemKitchenHandler;
        private IModifierKitchenHandler _modifierKitchenHandler;
        private IOrderKitchenHandler _orderKitchenHandler;
        private IComboKitchenHandler _comboKitchenHandler;
        /// <summary>
        /// The only dependency required at construction; all other collaborators wait for
        /// Initialize.
        /// </summary>
        private IIntegrationSettingsFactory _integrationSettingsFactory;


        public ExternalKitchenManager(
            IIntegrationSettingsFactory integrationSettingsFactory)
        {
            // A null factory fails construction immediately instead of failing later inside
            // Initialize.
            _integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException(nameof(integrationSettingsFactory));
        }

        /// <summary>
        /// Called when you want to initialize the class.
        /// </summary>
        /// <param name="locationSettings">Storage of the current configuration for this workstation.</param>
        /// <param name="logger">The ILogger object to use for logging</param>
        /// <param name="commandProcessor">The ICommand processor object to use for processing Zenmerex commands</param>
        /// <param name="kitchenServer">The IExternalKitchenServer object to use for kitchen server communication</param>
        public void Initialize(ILocationSettings locationSettings, ILogger logger, ICommandProcessor commandProcessor = null, IExternalKitchenServer kitchenServer = null, IModifierKitchenHandler modifierKitchenHandler = null, IItemKitchenHandler itemKitchenHandler = null, IOrderKitchenHandler orderKitchenHandler = null, IComboKitchenHandler comboKitchenHandler = null)
        {
            var zenmerexKitchenSettings = _integrationSettingsFactory?.GetExternalKitchenSettings<ZENMEREXKitchenSettings>(locationSettings);

            // Missing settings, or a kitchen type of None, leave the manager disabled. On a first
            // call every field stays null and UseOnTheFly stays false, so later calls return early
            // or reach no handler.
            if ((zenmerexKitchenSettings == null) || (zenmerexKitchenSettings.ExternalKitchenType == Syrator.Hardware.External.Models.ExternalKitchenType.None))
            {
                logger.LogDebug("Will not initialize ExternalKitchen" + Environment.NewLine + string.Format("Null?: {0}{1}", zenmerexKitchenSettings == null, Environment.NewLine) + string.Format("Type?: {0}", zenmerexKitchenSettings?.ExternalKitchenType));
                return;
            }

            // Read before anything else is built, so the mode is fixed even if the device fails to
            // start below.
            UseOnTheFly = zenmerexKitchenSettings.OnTheFlyEnabled;
            // Created only after the settings check, so a disabled manager has no logger and logs
            // nothing through it.
            _externalKitchenManagerLogger = new ExternalKitchenMangerLogger(logger);

            try
            {
                // An injected server is cast to ExternalKitchenServer. Without one, a
                // ZENMEREXKitchen is built with the supplied logger, and it is given the settings
                // before any handler exists.
                _kitchen = (kitchenServer != null) ? (ExternalKitchenServer)kitchenServer : new ZENMEREXKitchen(logger);
                _kitchen.Initialize(zenmerexKitchenSettings);
            }
            catch (ExternalKitchenException kEx)
            {
                if (_externalKitchenManagerLogger != null)
                {
                    var exceptionMessage = string.Empty;
                    // The message uses the inner exception's text when there is one and the outer
                    // text otherwise. Both branches add the same prefix.
                    if (kEx.InnerException == null)
                    {
                        exceptionMessage = "Failed activating External Kitchen Device: " + kEx.Message;
                    }
                    else
                    {
                        exceptionMessage = "Failed activating External Kitchen Device: " + kEx.InnerException.Message;
                    }

                    // A device start failure of this type is only logged. Execution continues, and
                    // the command processor and handlers are still built around _kitchen.
                    _externalKitchenManagerLogger.Log(string.Empty, exceptionMessage, LogLevel.Critical, kEx);
                }
            }
            catch (Exception ex)
            {
                if (_externalKitchenManagerLogger != null)
                {
                    var exceptionMessage = "";
                    if (ex.InnerException == null)
                    {
                        exceptionMessage = "Unexpected exception activating External Kitchen Device: " + ex.Message;
                    }
                    else
                    {
                        exceptionMessage = "Unexpected exception activating External Kitchen Device: " + ex.InnerException.Message;
                    }

                    _externalKitchenManagerLogger.Log(string.Empty, exceptionMessage, LogLevel.Critical, ex);
                }
                // Any other exception is logged and then rethrown, so the processor and handlers
                // below are not rebuilt.
                throw;
            }

            // A processor left from an earlier Initialize is terminated before the field is
            // overwritten.
            _commandProcessor?.Terminate();
            _commandProcessor = commandProcessor ?? new CommandProcessor(logger, _kitchen);
            // A fresh set drops any pending order ids kept from an earlier initialization.
            _orderIds = new HashSet<long>();
            // Construction order matters. The item handler takes the modifier and order handlers,
            // and the combo handler takes the modifier and item handlers, so those must exist
            // first.
            _orderKitchenHandler = orderKitchenHandler ?? new OrderKitchenHandler(_commandProcessor, _kitchen, _externalKitchenManagerLogger);
            _modifierKitchenHandler = modifierKitchenHandler ?? new ModifierKitchenHandler(_commandProcessor, _kitchen, _externalKitchenManagerLogger);
            _itemKitchenHandler = itemKitchenHandler ?? new Handlers.ItemKitchenHandler(_commandProcessor, _kitchen, _externalKitchenManagerLogger, _modifierKitchenHandler, _orderKitchenHandler);
            _comboKitchenHandler = comboKitchenHandler ?? new ComboKitchenHandler(_commandProcessor, _kitchen, _modifierKitchenHandler, _itemKitchenHandler, _externalKitchenManagerLogger);
        }

        /// <summary>
        /// Helper method to logger method start.
        /// </summary>
        /// <param name="orderIdString">The order identifier to log with</param>
        /// <param name="nameOfMethod">The name of the method being started</param>
        private void LogMethod(string orderIdString, string nameOfMethod)
        {
            // Trace-level entry marker. It is a no-op while the logger is null.
            _externalKitchenManagerLogger?.Log(orderIdString, $"ExternalKitchenManager - Starting method: {nameOfMethod} in ExternalKitchenManager class", LogLevel.Trace);
        }

        /// <summary>
        /// Closes / finalizes an order.
        /// </summary>
        /// <param name="order">The order to close</param>
        public void CloseOrder(Order order)
        {
            // order?.Id lets the log call run with a null order. The later dereference then throws
            // and is caught below.
            LogMethod(order?.Id.ToString(), "CloseOrder");
            // In on-the-fly mode a close reaches the device through CloseOrderEvent in
            // ProcessEvent instead.
            if (UseOnTheFly)
            {
                return;
            }

            try
            {
                // Amount paid is the sum of payment amounts. For example, payments of 10.00 and
                // 5.50 give 15.50, which is sent along with subtotal, tax, total and balance.
                var amountPaid = order.Payments.Sum(t => t.Amount);

                // Handlers receive the id produced by CommonMethodsUtility.GetShortOrderId, not
                // the full order id.
                _orderKitchenHandler?.CloseOrder(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    order.SubTotal,
                    order.Tax,
                    order.Total,
                    amountPaid,
                    order.Balance
                );
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller never sees a device
                // failure.
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), errorMessage, LogLevel.Critical, ex);
            }
        }

        /// <summary>
        /// Called when we need to delete some items from the Kitchen Device
        /// </summary>
        /// <param name="state">The current POS System State</param>
        /// <param name="order">The order related to the items</param>
        /// <param name="orderEntryIds">List of items being deleted</param>
        public void DeleteItems(DataSet state, Order order, IdList orderEntryIds)
        {
            LogMethod(order?.Id.ToString(), "DeleteItems");
            try
            {
                if (UseOnTheFly)
                {
                    return;
                }

                // Each id is looked up as of the current state version. Only entries of type Item
                // are deleted; other entry types in the list are skipped.
                foreach (int orderEntryId in orderEntryIds)
                {
                    var detectedItem = order.Entries.GetById(orderEntryId, state.CurrentStateVersion, false);
                    if (detectedItem.Type == OrderEntryType.Item)
                    {
                        _itemKitchenHandler?.DeleteItem(state, order, detectedItem, UseOnTheFly, false);
                    }
                }

                // Totals are refreshed once after the loop, even when none of the ids matched an
                // item.
                _orderKitchenHandler?.TotalOrder(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    order.SubTotal,
                    order.Tax,
                    order.Total
                );
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), errorMessage, LogLevel.Critical, ex);
            }
        }


        /// <summary>
        /// Called when you wish to change the name of an order.
        /// </summary>
        /// <param name="order">The order we are changing the name of.</param>
        /// <param name="name">The name of the order we are changing to.</param>
        public void NameOrder(Order order, string name)
        {
            LogMethod(order?.Id.ToString(), "NameOrder");
            if (UseOnTheFly)
            {
                return;
            }

            try
            {
                // An order that has not been sent is not renamed on the device.
                if (!order.Sent)
                {
                    return;
                }

                _orderKitchenHandler?.NameOrderInternal(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    name);
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), errorMessage, LogLevel.Critical, ex);
            }
        }


        /// <summary>
        /// Creates a new order in the Kitchen Device
        /// </summary>
        /// <param name="locationSettings">data structure that contains the current location settings</param>
        /// <param name="order">The order being placed</param>
        /// <param name="orderName">The name of the order</param>
        /// <param name="terminalNumber">Terminal Number</param>
        public void NewOrder(ILocationSettings locationSettings, Order order, string orderName, int terminalNumber)
        {
            LogMethod(order?.Id.ToString(), "NewOrder");
            if (UseOnTheFly)
            {
                return;
            }

            // Validation and creation are left to the order handler. Unlike most methods, this
            // call is not wrapped in a try/catch.
            _orderKitchenHandler?.ValidateAndProcessNewOrder(locationSettings, order, orderName, terminalNumber);
        }

        /// <summary>
        /// Sends an item / list of items to the Kitchen Device
        /// </summary>
        /// <param name="locationSettings">data structure that contains the current location settings</param>
        /// <param name="order">The order being placed</param>
        /// <param name="orderItems">The list of items to send</param>
        public void OrderItems(ILocationSettings locationSettings, Order order, IEnumerable<OrderItem> orderItems)
        {
            LogMethod(order?.Id.ToString(), "OrderItems");
            try
            {
                // Only top-level items drive the loop. Children are found among the order's
                // entries whose CompositeOrderItemId equals the top-level item's id, excluding
                // deleted, cleared and voided entries. With no children the item is sent plainly;
                // otherwise the combo handler gets the parent and its children. There is no
                // on-the-fly check, because ProcessEvent calls this in on-the-fly mode.
                foreach (var orderItem in orderItems.Where(i => i.CompositeOrderItemId == 0))
                {
                    var items = new OrderItems();
                    items.AddRange(order.Entries.Items.Where(i =>
                        i.CompositeOrderItemId == orderItem.Id & !i.Deleted && !i.Cleared && !i.Voided));
                    if (items.Count == 0)
                    {
                        // For example, a burger entry with no live entries pointing to it as
                        // composite parent is sent here as a single item.
                        _itemKitchenHandler?.OrderItem(locationSettings, order, orderItem);
                    }
                    else
                    {
                        _comboKitchenHandler?.ProcessOrderCombo(locationSettings, order, orderItem, items);
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), errorMessage, LogLevel.Critical, ex);
            }
        }

        /// <summary>
        /// Called when we need to inform the Kitchen device we are performing an end of day procedure.
        /// </summary>
        public void PerformEndOfDay()
        {
            LogMethod(string.Empty, "PerformEndOfDay");
            try
            {
                // End of day is skipped entirely if the kitchen server was never created.
                if (_kitchen == null)
                {
                    return;
                }

                _kitchen.PerformEndOfDay();
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(string.Empty, errorMessage, LogLevel.Critical, ex);
            }
        }

        /// <summary>
        /// Set an order to the EvmeVex destination
        /// </summary>
        /// <param name="orderId">orderId of the order that is being updated</param>
        /// <param name="destination">the EVMEVEX destination to set</param>
        public void SetOrderDestination(int orderId, Destination destination)
        {
            LogMethod("ExternalKitchenOrderID - orderId.ToString()", "SetOrderDestination");
            // In on-the-fly mode destinations arrive through SetOrderDestinationEvent in
            // ProcessEvent.
            if (UseOnTheFly)
            {
                return;
            }

            try
            {
                // Only the destination's id and name go to the device. A null destination throws
                // and is logged below.
                _orderKitchenHandler?.SetOrderDestination(orderId, destination.Id, destination.Name);
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(orderId.ToString(), errorMessage, LogLevel.Critical, ex);
            }
        }

        /// <summary>
        /// Called when we need to terminate the Kitchen Device interface.
        /// </summary>
        public void Terminate()
        {
            LogMethod(string.Empty, "Terminate");
            try
            {
                if (_kitchen != null)
                {
                    try
                    {
                        // The device is shut down before the processor. If Shutdown throws an
                        // ExternalKitchenException, processor termination is skipped and the error
                        // is logged.
                        _kitchen.Shutdown();
                        _commandProcessor.Terminate();
                    }
                    catch (ExternalKitchenException kEx)
                    {
                        var errorMessage = "Failed terminating External Kitchen Device: " + kEx.InnerException.Message;
                        _externalKitchenManagerLogger?.Log(string.Empty, errorMessage, LogLevel.Critical, kEx);
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(string.Empty, errorMessage, LogLevel.Critical, ex);
            }
        }

        /// <summary>
        /// Sends the total order information to the kitchen device. Also sends any new items we have not yet sent.
        /// </summary>
        /// <param name="locationSettings">data structure that contains the current location settings</param>
        /// <param name="order">The order we are totaling</param>
        /// <param name="orderItems">Any items that need to be updated</param>
        /// <param name="sendNumber">The number of the send for the order</param>
        /// <param name="employeeId">The identifier for the employee that processed the order</param>
        /// <param name="orderName">Name of the order</param>
        /// <param name="terminalNumber">The identifier for the terminal</param>
        public void TotalOrder(ILocationSettings locationSettings, Order order, OrderItems orderItems, int sendNumber, int employeeId, string orderName, int terminalNumber)
        {
            LogMethod(order?.Id.ToString(), "TotalOrder");

            // In on-the-fly mode only future orders pass this point. A null order also returns
            // here, because order?.FutureOrder is then null.
            if ((UseOnTheFly) && (order?.FutureOrder == null))
            {
                return;
            }

            try
            {
                if (_kitchen == null)
                {
                    return;
                }

                // A destination or employee missing from the location settings becomes an empty
                // name instead of an error.
                var destination = locationSettings.Destinations.GetById(order.DestinationId);
                var destinationName = destination != null ? destination.Name : string.Empty;

                var employee = locationSettings.Employees.GetById(employeeId);
                var employeeName = employee != null ? employee.DisplayName : string.Empty;

                // For terminal number 1000 or 1001 the displayed employee name is replaced with
                // "Customer Portal". The employee id is still sent unchanged.
                if ((terminalNumber == 1000) || (terminalNumber == 1001))
                {
                    employeeName = "Customer Portal";
                }

                var memo = CommonMethodsUtility.ProcessFutureOrderData(order, locationSettings);

                // The first send, or any future order, opens the order on the device with full
                // header data and then sends its items. A later send on a regular order in direct
                // mode opens a course instead; for example, sendNumber 3 calls NewCourse with 3.
                // In on-the-fly mode only future orders reach this point, and they always take the
                // first branch.
                if ((sendNumber == 1) || (order?.FutureOrder != null))
                {
                    _orderKitchenHandler?.NewOrder(
                        CommonMethodsUtility.GetShortOrderId(order.Id),
                        terminalNumber,
                        order.DestinationId,
                        destinationName,
                        employeeId,
                        employeeName,
                        orderName,
                        order.Training,
                        memo);

                    OrderItems(locationSettings, order, orderItems);
                }
                else if (!UseOnTheFly)
                {
                    _orderKitchenHandler?.NewCourse(
                        CommonMethodsUtility.GetShortOrderId(order.Id),
                        terminalNumber,
                        order.DestinationId,
                        destinationName,
                        employeeId,
                        employeeName,
                        orderName,
                        sendNumber,
                        order.Training,
                        memo);

                    OrderItems(locationSettings, order, orderItems);
                }

                // Totals are sent after the header and items on every path that reaches this line.
                _orderKitchenHandler?.TotalOrder(
                    CommonMethodsUtility.GetShortOrderId(order.Id),
                    order.SubTotal,
                    order.Tax,
                    order.Total);
            }
            catch (Exception ex)
            {
                var errorMessage = "ExternalKitchenManger error in ExternalKitchenManager";
                _externalKitchenManagerLogger?.Log(order?.Id.ToString(), errorMessage, LogLevel.Critical, ex);
            }
        }


        /// <summary>
        /// Called when the pos event system raised a new evmevex event.
        /// </summary>
        /// <param name="request">The evmevex event that was raised</param>
        /// <param name="dataSet">The evmevex state</param>
        /// <param name="preModifiedState">The evmevex state before the event was applied</param>
        public void ProcessEvent(EventBase request, IState dataSet, IState preModifiedState)
        {
            // Events are handled only in on-the-fly mode and only when the event came from this
            // state's current terminal. Everything else is logged at trace level and dropped.
            if (!UseOnTheFly || (request.TerminalId != dataSet.CurrentTerminalId))
            {
                string errorMsg = $"Duplicate event found from terminal {request.TerminalId}";
                _externalKitchenManagerLogger?.Log(string.Empty, errorMsg, LogLevel.Trace);
                return;
            }

            try
            {
                string message = $"ExternalKitchenManager.ProcessEvent: {request.GetType()}";
                // The log id is filled only for events that implement IOrderEvent; other events
                // are logged with an empty id.
                string orderIdAsString = (request as IOrderEvent)?.OrderId.ToString() ?? "";
                _externalKitchenManagerLogger?.Log(orderIdAsString, message, LogLevel.Trace);

                // Dispatch is by concrete event type. The first matching branch wins, and
                // unmatched types fall to the trace-only branch at the end.
                if (request is AddOrderEvent addOrderEvent)
                {
                    ProcessCreateNewOrder(addOrderEvent, dataSet);
                }
                else if (request is BeginRefundEvent refundEvent)
                {
                    // A refund removes the order from the device only when a refund reason is set.
                    // Each item is deleted first, then the check is removed.
                    if (refundEvent.RefundReasonId != 0)
                    {
                        //Remove order from kitchen
                        var order = dataSet.GetOrder(refundEvent.OrderId);
                        foreach (var item in order.Entries.OfType<OrderItem>())
                        {
                            _itemKitchenHandler.DeleteItem(dataSet, order, item as OrderEntry, UseOnTheFly);
                        }

                        _orderKitchenHandler.RemoveCheck(CommonMethodsUtility.GetShortOrderId(order.Id));
                    }
                }
                else if (request is ClearOrderEvent clearOrderEvent)
                {
                    var order = dataSet.GetOrder(clearOrderEvent.OrderId);
                    // Only entries flagged Cleared are deleted from the device; other entries are
                    // left as they are.
                    foreach (var item in order.Entries.OfType<OrderItem>().Where(e => e.Cleared))
                    {
                        _itemKitchenHandler.DeleteItem(dataSet, order, item as OrderEntry, UseOnTheFly);
                    }
                }
                else if (request is ClearItemNoteEvent clearItemNoteEvent)
                {
                    // The state object is also cast to ILocationSettings to look up catalog items.
                    // Clearing a note is sent as a note change to a single space.
                    var locationSettings = (ILocationSettings)dataSet;
                    var order = dataSet.GetOrder(clearItemNoteEvent.OrderId);
                    var orderItem = order.Entries.Items.FirstOrDefault(i => i.Id == clearItemNoteEvent.OrderItemId);
                    var item = locationSettings.Items.GetById(orderItem.ItemId);
                    _itemKitchenHandler.ModifyItemNote(CommonMethodsUtility.GetShortOrderId(order.Id),
                                                       orderItem.Id,
                                                       orderItem.ItemId,
                                                       item.VideoGroupId,
                                                       (int)orderItem.Person,
                                                       orderItem.Id,
                                                        " ");
                }
                else if (request is CloseOrderEvent closeOrderEvent)
                {
                    // This branch reads the order through GetClosedOrder instead of GetOrder, then
                    // sends the same totals as the direct CloseOrder path.
                    var order = dataSet.GetClosedOrder(closeOrderEvent.OrderId);
                    var amountPaid = order.Payments.Sum(t => t.Amount);
                    _orderKitchenHandler.CloseOrder(CommonMethodsUtility.GetShortOrderId(order.Id),
                                                    order.SubTotal,
                                                    order.Tax,
                                                    order.Total,
                                                    amountPaid,
                                                    order.Balance);
                }
                else if (request is ComboBrokenEvent breakComboEvent)
                {
                    // Breaking a combo needs the state from before the event. Without it, only a
                    // warning is logged and the device is not updated.
                    if (preModifiedState != null)
                    {
                        _comboKitchenHandler.ProcessBreakComboOrder(breakComboEvent, dataSet, preModifiedState,
                            UseOnTheFly);
                    }
                    else
                    {
                        string logMessage = $"Received comboBrokenEvent but {nameof(preModifiedState)} " +
                                            $"object was null.";
                        _externalKitchenManagerLogger?.Log(breakComboEvent.OrderId.ToString(), logMessage,
                            LogLevel.Warning);
                    }
                }
                else if (request is ComboMadeEvent makeComboEvent)
                {
                    // Unlike the broken-combo branch, a made combo is passed on even when
                    // preModifiedState is null.
                    _comboKitchenHandler.ProcessMakeComboOrder(dataSet, makeComboEvent, preModifiedState);
                }
                else if (request is NameOrderEvent nameOrderEvent)
                {
                    var order = dataSet.GetOrder(nameOrderEvent.OrderId);
                    var orderEntries = order.Entries.Count;
                    // Naming is forwarded only when the order already has entries.
                    if (orderEntries > 0)
                    {
                        var orderId = CommonMethodsUtility.GetShortOrderId(nameOrderEvent.OrderId);
                        var orderName = nameOrderEvent.Name;

                        // Dropping the pending id stops the OrderItemsEvent branch from later
                        // overwriting this explicit name with an order number.
                        lock (_orderIds)
                        {
                            if (_orderIds.Contains(nameOrderEvent.OrderId))
                            {
                                string infoMessage = $"Removing Order: {nameOrderEvent.OrderId} from _orderIds due to {nameof(NameOrderEvent)}.";
                                _externalKitchenManagerLogger?.Log( nameOrderEvent.OrderId.ToString(), infoMessage, LogLevel.Trace);
                                _orderIds.Remove(nameOrderEvent.OrderId);
                            }
                        }

                        _orderKitchenHandler.NameOrderInternal(orderId, orderName);
                    }
                }
                else if (request is NamePartyEvent namePartyEvent)
                {
                    // The party id is used as the order id, both for the lookup and for the name
                    // sent to the device.
                    var order = dataSet.GetOrder(namePartyEvent.PartyId);
                    var orderEntries = order.Entries.Count;
                    if (orderEntries > 0)
                    {
                        var orderId = CommonMethodsUtility.GetShortOrderId(namePartyEvent.PartyId);
                        var orderName = namePartyEvent.Name;

                        lock (_orderIds)
                        {
                            if (_orderIds.Contains(namePartyEvent.PartyId))
                            {
                                string infoMessage = $"Removing Order: {namePartyEvent.PartyId} from _orderIds due to {nameof(NamePartyEvent)}.";
                                _externalKitchenManagerLogger?.Log(namePartyEvent.PartyId.ToString(), infoMessage, LogLevel.Trace);
                                _orderIds.Remove(namePartyEvent.PartyId);
                            }
                        }

                        _orderKitchenHandler.NameOrderInternal(orderId, orderName);
                    }
                }
                else if (request is NewOrderEvent)
                {
                    // Do Nothing
                }
                else if (request is OrderItemsEvent orderItemsEvent)
                {
                    var orderId = orderItemsEvent.OrderId;
                    var order = dataSet.GetOrder(orderId);

                    //Create Order if not already sent
                    NewOrderCheck(dataSet, preModifiedState, order, orderItemsEvent.TerminalId);

                    lock (_orderIds)
                    {
                        // An unnamed order still pending from the NewOrderEvent path is named with
                        // the event's order number, then dropped from the set so this happens
                        // once. For example, OrderNumber 42 names the order "42".
                        if (string.IsNullOrEmpty(order?.Name))
                        {
                            if (_orderIds.Contains(orderId))
                            {
                                var nextOrderNumber = orderItemsEvent.OrderNumber;
                                _orderKitchenHandler.NameOrderInternal(CommonMethodsUtility.GetShortOrderId(orderId), nextOrderNumber.ToString());
                                _orderIds.Remove(orderId);
                            }
                        }
                    }

                    var locationSettings = (ILocationSettings)dataSet;
                    var items = new OrderItems();
                    // Picks event items whose stored CompositeOrderItemId differs from the one
                    // carried in the event. If any exist, the combo handler's auto-apply path
                    // takes the whole set and the branch returns; otherwise the event's items go
                    // through OrderItems.
                    items.AddRange(order.Entries.Items.Where(i =>
                        orderItemsEvent.OrderItems.Any(o =>
                            o.Id == i.Id &&
                            o.CompositeOrderItemId != i.CompositeOrderItemId)));

                    if (items.Count() != 0)
                    {
                        _comboKitchenHandler?.ProcessAutoApplyComboOrder((ILocationSettings)dataSet, order, items);
                        return;
                    }
                    else
                    {
                        OrderItems(locationSettings, order, orderItemsEvent.OrderItems);
                    }
                }
                else if (request is OrderModifiersEvent orderModifiersEvent)
                {
                    var locationSettings = (ILocationSettings)dataSet;
                    var order = dataSet.GetOrder(orderModifiersEvent.OrderId);
                    // The parent item comes from the first modifier's ParentEntryId. That parent's
                    // video group and person are used for every modifier in the event. An empty
                    // modifier list throws, and that is logged below. A missing parent sends
                    // nothing.
                    var orderItem = order.Entries.Items.FirstOrDefault(i => i.Id == orderModifiersEvent.OrderItemModifiers.First().ParentEntryId);
                    if (orderItem != null)
                    {
                        var item = locationSettings.Items.GetById(orderItem.ItemId);
                        var videoGroupId = item.VideoGroupId;
                        foreach (var orderItemModifier in orderModifiersEvent.OrderItemModifiers)
                        {
                            _modifierKitchenHandler.OrderItemModifier(locationSettings, order, orderItemModifier, orderItemModifier.ParentEntryId, videoGroupId, (int)orderItem.Person);
                        }
                    }
                }
                else if (request is ClearSelectedItemsEvent || request is RemoveItemsEvent || request is VoidItemsEvent)
                {
                    // Clear-selected, remove and void events share one removal path, which reads
                    // the right id list by event type.
                    ProcessItemRemovalEvents(request, dataSet, preModifiedState);
                }
                else if (request is RemoveModifiersEvent removeModifiersEvent)
                {
                    foreach (var orderItemModifier in removeModifiersEvent.OrderItemModifiers)
                    {
                        // Each modifier is deleted by its own order id and entry id, not by the
                        // event's order id.
                        _modifierKitchenHandler.DeleteItemModifier(dataSet, (orderItemModifier as OrderEntry).OrderId, orderItemModifier.Id);
                    }
                }
                else if (request is RepeatItemsEvent repeatItemsEvent)
                {
                    var locationSettings = (ILocationSettings)dataSet;
                    var order = dataSet.GetOrder(repeatItemsEvent.OrderId);
                    var items = new List<OrderItem>();
                    foreach (var detail in repeatItemsEvent.RepeatItemDetails)
                    {
                        // Repeated items are looked up at the current state version. Ids that are
                        // not found are skipped, and found items go through OrderItems so combos
                        // keep their children.
                        var item = order.GetOrderItemById(detail.RepeatedOrderItemId, dataSet.CurrentStateVersion);
                        if (item != null)
                        {
                            items.Add(item);
                        }
                    }

                    OrderItems(locationSettings, order, items);
                }
                else if (request is ReplaceItemEvent replaceItemEvent)
                {
                    ProcessItemReplaceEvent(replaceItemEvent, dataSet);
                }
                else if (request is SendOrderEvent sendOrderEvent)
                {
                    var order = dataSet.GetOrder(sendOrderEvent.OrderId);
                    // Future orders are not totaled on send; TotalOrder handles them.
                    if (order.IsFutureOrder)
                    {
                        return;
                    }

                    // For an order that belongs to a different party order, every order in the
                    // party is renamed with its current name before totals are sent.
                    if (order.PartyId != order.Id)
                    {
                        var party = dataSet.Parties.GetById(order.PartyId);
                        if (party != null)
                        {
                            foreach (var partyOrderId in party.OrderIds)
                            {
                                var orderName = dataSet.GetOrderName(partyOrderId);
                                _orderKitchenHandler.NameOrderInternal(
                                    CommonMethodsUtility.GetShortOrderId(partyOrderId),
                                    orderName);
                            }
                        }
                    }

                    _orderKitchenHandler?.TotalOrder(
                        CommonMethodsUtility.GetShortOrderId(order.Id),
                        order.SubTotal,
                        order.Tax,
                        order.Total);
                }
                else if (request is SetFutureOrderEvent setFutureOrder)
                {
                    var order = dataSet.GetOrder(setFutureOrder.OrderId);

                    if (order is not null)
                    {
                        // Marking an order as a future order removes its check from the device,
                        // unless the event says the order is being edited.
                        if (!setFutureOrder.IsOrderBeingEdited)
                        {
                            _orderKitchenHandler.RemoveCheck(
                                CommonMethodsUtility.GetShortOrderId(order.Id));
                        }
                    }
                }
                else if (request is SetItemNoteEvent setItemNoteEvent)
                {
                    var locationSettings = (ILocationSettings)dataSet;
                    var order = dataSet.GetOrder(setItemNoteEvent.OrderId);
                    // The state before the event is checked to see whether the item already had a
                    // note. The HasNote flag set at the end of this branch feeds that check.
                    var preModifiedOrder = preModifiedState?.GetOrder(setItemNoteEvent.OrderId);
                    var orderItem = order.Entries.Items.FirstOrDefault(i => i.Id == setItemNoteEvent.OrderItemId);
                    var preModifiedorderItem = preModifiedOrder?.Entries.Items.FirstOrDefault(i => i.Id == setItemNoteEvent.OrderItemId);
                    var item = locationSettings.Items.GetById(orderItem.ItemId);

                    //We need to clear the note first before we can replace it
                    if (OrderItemHasNote(preModifiedorderItem))
                    {
                        _itemKitchenHandler.ModifyItemNote(CommonMethodsUtility.GetShortOrderId(order.Id),
                                                           orderItem.Id,
                                                           orderItem.ItemId,
                                                           item.VideoGroupId,
                                                           (int)orderItem.Person,
                                                           orderItem.Id,
                                                            " " + setItemNoteEvent.Note);

                    }

                    _itemKitchenHandler.SetItemNote(CommonMethodsUtility.GetShortOrderId(order.Id),
                                                    orderItem.Id,
                                                    orderItem.ItemId,
                                                    " " + setItemNoteEvent.Note,
                                                    item.VideoGroupId,
                                                    (int)orderItem.Person,
                                                    orderItem.Id);

                    // Records a HasNote value on the item. OrderItemHasNote tests only for the
                    // key, so any value counts as a note.
                    orderItem.AdditionalData = orderItem.AdditionalData ?? new NameValuePairs();
                    orderItem.AdditionalData.SetValue("HasNote", "true");
                }
                else if (request is SetOrderDestinationEvent setOrderDestinationEvent)
                {
                    var orderId = CommonMethodsUtility.GetShortOrderId(setOrderDestinationEvent.OrderId);
                    // The destination is looked up by id in the location settings; only its id and
                    // name go to the device.
                    var destination = ((ILocationSettings) dataSet)?.Destinations?.GetById(setOrderDestinationEvent.DestinationId);
                    _orderKitchenHandler.SetOrderDestination(orderId, destination.Id, destination.Name);
                }
                else if (request is SubstituteComboComponentEvent substituteComboComponentEvent)
                {
                    var order = dataSet.GetOrder(substituteComboComponentEvent.OrderId);
                    // The original component is deleted by its id, and the replacement is sent
                    // under its combo parent only when that parent is found.
                    _itemKitchenHandler.DeleteItem(CommonMethodsUtility.GetShortOrderId(order.Id), substituteComboComponentEvent.OriginalOrderItemId);
                    var parentItem = order.Entries.Items?.FirstOrDefault(i => i.Id == substituteComboComponentEvent.OrderItem?.CompositeOrderItemId);

                    if (parentItem != null)
                    {
                        var orderItem = order.Entries.Items.FirstOrDefault(i => i.Id == substituteComboComponentEvent.OrderItem.Id);
                        var comboChildItems = new OrderItems
                        {
                            orderItem
                        };
                        _comboKitchenHandler.ProcessOrderChildComboItems((ILocationSettings)dataSet, order, parentItem, comboChildItems);
                    }
                }
                else
                {
                    // Events with no branch here are logged at trace level, with the order id when
                    // the event carries one.
                    string orderId = string.Empty;
                    if (request is IOrderEvent orderEvent)
                    {
                        orderId = orderEvent.OrderId.ToString();
                    }

                    string infoMessage = $"Received event: {request.GetType()} but does not need to be processed in {nameof(ExternalKitchenManager)}.{nameof(ProcessEvent)}";
                    _externalKitchenManagerLogger?.Log(orderId, infoMessage, LogLevel.Trace);
                }
            }
            catch (Exception ex)
            {
                string orderId = string.Empty;
                if (request is IOrderEvent orderEvent)
                {
                    orderId = orderEvent.OrderId.ToString();
                }

                // Any failure while handling an event is logged with the event type and the full
                // exception text and is not rethrown.
                string exMessage = $"Failed to process event: {request.GetType()} in {nameof(ExternalKitchenManager)}.{nameof(ProcessEvent)}. Exception message: {ex}";
                _externalKitchenManagerLogger?.Log(orderId, exMessage, LogLevel.Critical, ex);
            }
        }


        /// <summary>
        /// Checks to see if an order item has a note associated with it.
        /// </summary>
        /// <param name="preModifiedOrderItem">Order Item to check for note</param>
        /// <returns>A boolean value that is true if the order item has a note</returns>
        private static bool OrderItemHasNote(OrderItem preModifiedOrderItem)
        {
            // Returns true when a HasNote value exists, whatever that value is. A null item or
            // null AdditionalData gives false.
            return preModifiedOrderItem?.AdditionalData?.GetValue("HasNote") is not null;
        }

        /// <summary>
        /// Removes Items from order and child combo items for order
        /// </summary>
        private void ProcessItemRemovalEvents(EventBase request, IState dataSet, IState preModifiedState)
        {
            // The event's Type chooses which id list to read. If the Type matches none of the
            // three, the list stays empty and nothing is deleted.
            var lstOrderItems = new IdList();
            var orderId = (request as IOrderEvent).OrderId;
            LogMethod(orderId.ToString(), "ProcessItemRemovalEvents");

            if (request.Type == Event.ItemsRemoved)
            {
                RemoveItemsEvent removeItemEvent = (RemoveItemsEvent)request;
                lstOrderItems = removeItemEvent.OrderItemIds;
            }
            else if (request.Type == Event.ItemsVoided)
            {
                VoidItemsEvent voidItemEvent = (VoidItemsEvent)request;
                lstOrderItems = voidItemEvent.OrderItemIds;
            }
            else if (request.Type == Event.SelectedItemsCleared)
            {
                ClearSelectedItemsEvent clearSelectedItemsEvent = (ClearSelectedItemsEvent)request;
                lstOrderItems = clearSelectedItemsEvent.OrderItemIds;
            }

            var order = dataSet.GetOrder(orderId);
            // This is a lazy query over the order's entries. It is evaluated again by Any below
            // and wherever the combo handler enumerates it.
            var orderItems = order.Entries.OfType<OrderItem>().Where(e => lstOrderItems.Contains(e.Id));
            foreach (var item in orderItems)
            {
                _itemKitchenHandler.DeleteItem(dataSet, order, item as OrderEntry, UseOnTheFly);
            }

            // The combo follow-up runs only when at least one removed item is a combo child, that
            // is, has a nonzero CompositeOrderItemId.
            if (orderItems.Any(i => i.CompositeOrderItemId != 0))
            {
                if (preModifiedState != null)
                {
                    _comboKitchenHandler.ProcessComboDeletedOrder(dataSet, preModifiedState, order, orderItems, orderId, UseOnTheFly);
                }
                else
                {
                    string logMessage = $"Could not check if removed items from event {nameof(request.GetType)} " +
                        $"contained any children items part of a combo because the {nameof(preModifiedState)} object was null.";
                    _externalKitchenManagerLogger?.Log(order?.Id.ToString(), logMessage, LogLevel.Warning);
                }
            }
        }

        private void NewOrderCheck(IState dataSet, IState preModifiedState, Order order, int terminalId)
        {
            // A pre-event order with zero entries means this event added the first items. A
            // missing pre-state or order makes the comparison false, so nothing is created.
            var preModefiedOrder = preModifiedState?.GetOrder(order?.Id ?? 0);
            if ((preModefiedOrder?.Entries.Count == 0))
            {
                // Builds a synthetic NewOrderEvent with a new Guid, the order id and the caller's
                // terminal id, so it goes through the same de-duplication as a real one.
                var newOrderEvent = new NewOrderEvent(Guid.NewGuid(),
                    preModefiedOrder.Id,
                    0,
                    Guid.Empty,
                    0
                )
                { TerminalId = terminalId };

                // The already loaded order is passed along so ProcessCreateNewOrder skips a second
                // lookup.
                ProcessCreateNewOrder(newOrderEvent, dataSet, order);
            }
        }

        private void ProcessCreateNewOrder(EventBase request, IState dataSet, Order order = null)
        {
            long orderId = (request as IOrderEvent).OrderId;
            LogMethod(orderId.ToString(), "ProcessCreateNewOrder");

            // The terminal number comes from location settings. When the terminal is not found,
            // the raw terminal id is used instead.
            int terminalNumber = ((ILocationSettings)dataSet).Terminals.GetById(request.TerminalId)?.Number ?? request.TerminalId;
            var orderName = "";
            if (request.Type == Event.OrderAdded)
            {
                var addOrderEvent = (AddOrderEvent)request;
                if (order == null)
                {
                    order = dataSet.GetOrder(addOrderEvent.OrderId);
                }

                orderName = dataSet.GetOrderName(addOrderEvent.OrderId);
                var party = dataSet.Parties.GetById(order.PartyId);

                // When the added order is the second in its party, the party's first order, whose
                // id equals PartyId, is named on the device. It is also dropped from the pending
                // set so it is not later renamed with an order number.
                if (party?.GetOrderNumber(order.Id) == 2)
                {
                    var firstOrderName = dataSet.GetOrderName(order.PartyId);
                    _orderKitchenHandler.NameOrderInternal(CommonMethodsUtility.GetShortOrderId(order.PartyId), firstOrderName);
                    lock (_orderIds)
                    {
                        if (_orderIds.Contains(order.PartyId))
                        {
                            _orderIds.Remove(order.PartyId);
                        }
                    }
                }
            }
            else if (request.Type == Event.OrderNewed)
            {
                var newOrderEvent = (NewOrderEvent)request;
                if (order == null)
                {
                    order = dataSet.GetOrder(newOrderEvent.OrderId);
                }

                lock (_orderIds)
                {
                    // HashSet.Add returns false for an id already present. The duplicate is logged
                    // as a warning and no second device order is created.
                    if (!_orderIds.Add(order.Id))
                    {
                        string errorMessage = 
                            $"OrderId: {order.Id} received " +
                            $"from {request.GetType()} but _orderIds already contains OrderId";
                        _externalKitchenManagerLogger?.Log(order.Id.ToString(), errorMessage, LogLevel.Warning);
                        return;
                    }
                }

                // The name is read only after the id was newly added, so a duplicate never reaches
                // the device.
                orderName = dataSet.GetOrderName(order.Id);
            }

            var locationSettings = (ILocationSettings)dataSet;
            // Both event paths end here with the resolved order, name and terminal number.
            _orderKitchenHandler.ValidateAndProcessNewOrder(locationSettings, order, orderName, terminalNumber);
        }

        private void ProcessItemReplaceEvent(ReplaceItemEvent replaceItemEvent, IState dataSet)
        {
            LogMethod(replaceItemEvent.OrderId.ToString(), "ProcessItemReplaceEvent");

            var order = dataSet.GetOrder(replaceItemEvent.OrderId);
            // The original item is deleted from the device before the replacement is sent.
            _itemKitchenHandler.DeleteItem(CommonMethodsUtility.GetShortOrderId(order.Id), replaceItemEvent.OriginalOrderItemId);
            var items = new OrderItems { replaceItemEvent.OrderItem };
            // A replacement that belongs to a combo is sent through the combo child path with its
            // parent. If the parent cannot be found, only a warning is logged and nothing is sent.
            if (replaceItemEvent.OrderItem.CompositeOrderItemId != 0)
            {
                var parentItem = order.Entries.Items.FirstOrDefault(i => i.Id == replaceItemEvent.OrderItem.CompositeOrderItemId);
                if (parentItem != null)
                {
                    _comboKitchenHandler.ProcessOrderChildComboItems((ILocationSettings)dataSet, order, parentItem, items);
                }
                else
                {
                    string errorMessage =
                        $"Failed to retrieve Parent Combo Item for Child Item {replaceItemEvent.OrderItem.Id} for Order: {order.Id}" +
                        "when replacing item.";
                    _externalKitchenManagerLogger?.Log(replaceItemEvent.OrderId.ToString(), errorMessage, LogLevel.Warning);
                }
            }
            else
            {
                // A top-level replacement goes through OrderItems, which also sends any children
                // it has.
                OrderItems((ILocationSettings) dataSet, order, items);
            }
        }
    }
}
