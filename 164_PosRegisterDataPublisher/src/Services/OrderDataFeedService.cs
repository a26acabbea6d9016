/*
 * Turns point-of-sale state events into persisted order packages for a data feed. After
 * StartMonitoring subscribes to the client's EventProcessed, each event is first filtered by the
 * terminal it came from. It is then dispatched by type: kitchen send, fire and bump events add
 * typed event entries, while other order, payment-device-order and party events only refresh the
 * order snapshot. Every change finds or creates the package for the order's Guid in the in-memory
 * OrderPackages list and upserts it to the key-value repository with a newly incremented legacy
 * id. RetrieveOrderPackagesFromDatabase reloads stored packages and raises that counter, and
 * RemovePackage drops a package from both stores.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Register.Data.DataAccess;
using Pos.Register.DataPublisher.Data.Models;
using Pos.Register.DataPublisher.Enums;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Register.DataPublisher.Mapping;
using Pos.State.Events;
using Pos.State;
using Pos.State.Kitchen;
using Pos.Windows;
using Pos.Windows.Interfaces;
using System.Collections.Generic;

namespace Pos.Register.DataPublisher.Services
{
    public class OrderDataFeedService : IOrderDataFeedService
    {
        #region Fields

        /// <summary>
        /// Set only by the public Dispose; a second Dispose call sees it and throws.
        /// </summary>
        private bool _isDisposed;

        private readonly ILogger<IOrderDataFeedService> _logger;

        /// <summary>
        /// Highest legacy id loaded or assigned so far. UpsertOrderPackageInDatabase increments it
        /// before each write, so ids keep rising across all packages. It stays at zero until
        /// RetrieveOrderPackagesFromDatabase raises it to the stored maximum.
        /// </summary>
        private int _lastLegacyId;

        private readonly IRegisterKeyValueRepository<OrderPackageModel> _orderPackageRepository;

        /// <summary>
        /// Set by StartMonitoring and cleared by Dispose. The event handler, the terminal filter
        /// and the log methods read its ClientInterface and IsMaster.
        /// </summary>
        private IPosWindowsClient _posWindowsClient;

        #endregion

        #region Properties

        /// <summary>
        /// In-memory mirror of the packages, with at most one per order Guid because every add path
        /// looks the Guid up first. It becomes null after Dispose.
        /// </summary>
        public List<OrderPackageModel> OrderPackages { get; private set; }

        #endregion

        #region Public methods

        public OrderDataFeedService(IRegisterKeyValueRepository<OrderPackageModel> orderPackageRepository, ILogger<IOrderDataFeedService> logger)
        {
            _orderPackageRepository = orderPackageRepository ?? throw new ArgumentNullException(nameof(orderPackageRepository));
            _logger = logger;
            OrderPackages = new List<OrderPackageModel>();
        }

        /// <summary>
        /// Removing the handler before adding it means that calling this again with the same client
        /// does not subscribe twice, so each event is handled once.
        /// </summary>
        public void StartMonitoring(IPosWindowsClient posWindowsClient)
        {
            _posWindowsClient = posWindowsClient ?? throw new ArgumentNullException(nameof(posWindowsClient));

            _posWindowsClient.EventProcessed -= OnStateEventProcessed;

            _posWindowsClient.EventProcessed += OnStateEventProcessed;
        }

        /// <summary>
        /// Does nothing if StartMonitoring was never called. The client reference and the packages
        /// stay in place, so monitoring can be restarted.
        /// </summary>
        public void StopMonitoring()
        {
            if (_posWindowsClient == null)
            {
                return;
            }

            _posWindowsClient.EventProcessed -= OnStateEventProcessed;
        }

        #endregion

        #region Private methods

        #region Monitor methods

        /// <summary>
        /// The terminal filter runs before any order lookup, so events from terminals this instance
        /// does not handle are dropped without touching state. The specific kitchen event types are
        /// matched first, so they never reach the generic refresh in the default branch.
        /// </summary>
        private void OnStateEventProcessed(object sender, PosEventArgs e)
        {
            var shouldSaveEvent = ShouldSaveOrderPackage(e.EventData);

            if (!shouldSaveEvent)
            {
                return;
            }

            var clientInterface = _posWindowsClient.ClientInterface;

            switch (e.EventData)
            {
                case SendOrderItemsEvent sendOrderItemsEvent:
                    {
                        // The order is looked up by the event's id and cloned, and the package is
                        // built from the clone.
                        var order = clientInterface.State.Orders.GetById(sendOrderItemsEvent.OrderId).Clone();

                        // Event entries carry only the item ids sent in this event, not every item
                        // in the order.
                        var orderItemIds = sendOrderItemsEvent.OrderItems;

                        var orderEventActionTypes = new List<OrderEventTypes> {OrderEventTypes.OrderItemsSentToKitchen};

                        AddOrUpdateOrderDataFeedPackage(order, orderItemIds, orderEventActionTypes);

                        LogReactionToStateEvent(nameof(SendOrderItemsEvent), order.Guid, order.Id, isEventTriggered: true);
                    }
                    break;

                // A whole-order send records the same event type as an item send, but its entries
                // carry no item ids.
                case SendOrderEvent sendOrderEvent:
                    {
                        var order = clientInterface.State.Orders.GetById(sendOrderEvent.OrderId).Clone();

                        var orderEventActionTypes = new List<OrderEventTypes> {OrderEventTypes.OrderItemsSentToKitchen};

                        AddOrUpdateOrderDataFeedPackage(order, orderEventActionTypes);

                        LogReactionToStateEvent(nameof(SendOrderEvent), order.Guid, order.Id, isEventTriggered: true);
                    }
                    break;

                case FireItemEvent fireItemEvent:
                    {
                        var order = clientInterface.State.Orders.GetById(fireItemEvent.OrderId).Clone();

                        // A fire event names a single item, so that id is wrapped in a one-element
                        // list for the event entry.
                        var orderItemIds = new List<int> { fireItemEvent.OrderItemId };

                        var orderEventActionTypes = new List<OrderEventTypes> {OrderEventTypes.OrderItemsFired};

                        AddOrUpdateOrderDataFeedPackage(order, orderItemIds, orderEventActionTypes);

                        LogReactionToStateEvent(nameof(FireItemEvent), order.Guid, order.Id, isEventTriggered: true);
                    }
                    break;

                case BumpItemEvent bumpItemEvent:
                    {
                        var order = clientInterface.State.Orders.GetById(bumpItemEvent.OrderId).Clone();

                        var orderItemIds = new List<int> { bumpItemEvent.OrderItemId };

                        var orderEventActionTypes = new List<OrderEventTypes> { OrderEventTypes.OrderItemsBumped };

                        // Both checks run against the order's kitchen orders after this bump.
                        // Example: a non-expediter grill queue has everything bumped, but an
                        // expediter queue still holds an unbumped item. The first check passes and
                        // adds OrderBumpedFromAllNonExpo, while the second fails, so
                        // OrderBumpedFromAll is not added.
                        if (IsBumpedFromQueues(clientInterface, order, checkIfExpo: true, checkOrderItems: true))
                        {
                            orderEventActionTypes.Add(OrderEventTypes.OrderBumpedFromAllNonExpo);
                        }

                        if (IsBumpedFromQueues(clientInterface, order, checkIfExpo: false, checkOrderItems: true))
                        {
                            orderEventActionTypes.Add(OrderEventTypes.OrderBumpedFromAll);
                        }

                        AddOrUpdateOrderDataFeedPackage(order, orderItemIds, orderEventActionTypes);

                        LogReactionToStateEvent(nameof(BumpItemEvent), order.Guid, order.Id, isEventTriggered: true);
                    }
                    break;

                case BumpOrderEvent bumpOrderEvent:
                    {
                        var order = clientInterface.State.Orders.GetById(bumpOrderEvent.OrderId).Clone();

                        var orderEventActionTypes = new List<OrderEventTypes> { OrderEventTypes.OrderItemsBumped };

                        // These are the same two checks as for an item bump, but each kitchen
                        // order is judged by its IsBumped flag instead of by its unbumped items.
                        if (IsBumpedFromQueues(clientInterface, order, checkIfExpo: true, checkOrderItems: false))
                        {
                            orderEventActionTypes.Add(OrderEventTypes.OrderBumpedFromAllNonExpo);
                        }

                        if (IsBumpedFromQueues(clientInterface, order, checkIfExpo: false, checkOrderItems: false))
                        {
                            orderEventActionTypes.Add(OrderEventTypes.OrderBumpedFromAll);
                        }

                        // No item ids are passed, so the entries refer to the whole order.
                        AddOrUpdateOrderDataFeedPackage(order, orderEventActionTypes);

                        LogReactionToStateEvent(nameof(BumpOrderEvent), order.Guid, order.Id, isEventTriggered: true);
                    }
                    break;

                default:
                    {
                        // Other order-related events only refresh the order snapshot. No event
                        // entry is added, and the log line leaves out the EVENT_TRIGGERED marker.
                        if (DoesEventTriggerOrderUpdate(e.EventData))
                        {
                            if (e.EventData is IOrderEvent orderEvent)
                            {
                                var order = clientInterface.State.Orders.GetById(orderEvent.OrderId).Clone();

                                AddOrUpdateOrderDataFeedPackage(order);

                                LogReactionToStateEvent(e.EventData.Type.ToString(), order.Guid, order.Id, isEventTriggered: false);
                            } else if (e.EventData is IPaymentDeviceOrderEvent paymentDeviceOrderEvent)
                            {
                                var order = clientInterface.State.Orders.GetById(paymentDeviceOrderEvent.OrderId).Clone();

                                AddOrUpdateOrderDataFeedPackage(order);

                                LogReactionToStateEvent(e.EventData.Type.ToString(), order.Guid, order.Id, isEventTriggered: false);
                            } else if (e.EventData is IPartyEvent partyEvent)
                            {
                                // A party event affects every order in the party, so each order
                                // gets its own package refresh, upsert and legacy id. A party with
                                // no orders produces no writes.
                                var party = clientInterface.State.Parties.GetById(partyEvent.PartyId);

                                foreach (var order in party.Orders.Values)
                                {
                                    var clonedOrder = order.Clone();

                                    AddOrUpdateOrderDataFeedPackage(clonedOrder);

                                    LogReactionToStateEvent(e.EventData.Type.ToString(), clonedOrder.Guid, clonedOrder.Id, isEventTriggered: false);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// On the master instance, events from any kitchen terminal and from the instance's own
        /// terminal are kept. On other instances, only events from the instance's own terminal are
        /// kept, and only when that terminal is a register. Example: a non-master register with id
        /// 3 keeps an event from terminal 3 but drops one from kitchen terminal 7 or register 5,
        /// while the master would keep the kitchen event.
        /// </summary>
        private bool ShouldSaveOrderPackage(EventBase eventData)
        {
            var clientInterface = _posWindowsClient.ClientInterface;

            var terminal = clientInterface.GetTerminals().GetById(eventData.TerminalId);

            bool shouldSaveEvent;

            if (_posWindowsClient.IsMaster)
            {
                shouldSaveEvent = terminal.TerminalType == TerminalType.Kitchen || terminal.Id == clientInterface.CurrentTerminalId;
            }
            else
            {
                shouldSaveEvent = terminal.TerminalType == TerminalType.Register && terminal.Id == clientInterface.CurrentTerminalId;
            }

            LogEventData(terminal.TerminalType, eventData.TerminalId, shouldSaveEvent);

            return shouldSaveEvent;
        }

        /// <summary>
        /// Builds one event entry per event type, each tagged with the order's numeric Id and the
        /// given item ids, and stores the type as its enum name. An existing package has its data
        /// entry replaced and the new entries appended, so event history builds up across calls. A
        /// new package starts with these entries. In both cases the package is then upserted.
        /// </summary>
        private void AddOrUpdateOrderDataFeedPackage(Order order, List<int> orderItemIds, List<OrderEventTypes> orderEventTypes)
        {
            var mapper = new OrderDataFeedMapper();

            var dataOrder = mapper.MapStateOrderToDataFeedOrder(order);

            var orderDataEntry = new OrderDataEntryModel(dataOrder);

            var orderEventEntries = new List<OrderEventEntryModel>();

            if (orderEventTypes != null)
            {
                foreach (var orderEventType in orderEventTypes)
                {
                    orderEventEntries.Add(new OrderEventEntryModel(orderId: order.Id, orderItemIds: orderItemIds, eventType: Enum.GetName(typeof(OrderEventTypes), orderEventType)));
                }
            }

            // Lookup is by Guid, while the event entries use the numeric Id; this lookup keeps the
            // list at one package per order.
            var foundPackage = OrderPackages.Find(pkg => pkg.Id == order.Guid);

            if (foundPackage == null)
            {
                foundPackage = new OrderPackageModel(orderId: order.Guid, orderDataEntry: orderDataEntry, orderEventEntries: orderEventEntries);

                OrderPackages.Add(foundPackage);
            }
            else
            {
                foundPackage.OrderDataEntry = orderDataEntry;

                // When no types were given (null or an empty list), the existing event list is
                // left as it is.
                if ( orderEventEntries.Any() )
                {
                    foundPackage.OrderEventEntries.AddRange(orderEventEntries);
                }
            }

            UpsertOrderPackageInDatabase(foundPackage);
        }

        /// <summary>
        /// Works the same as the item-aware overload, but the entries carry no item ids. It is used
        /// for whole-order send and bump events.
        /// </summary>
        private void AddOrUpdateOrderDataFeedPackage(Order order, List<OrderEventTypes> orderEventTypes)
        {
            var mapper = new OrderDataFeedMapper();

            var dataOrder = mapper.MapStateOrderToDataFeedOrder(order);

            var orderDataEntry = new OrderDataEntryModel(dataOrder);

            var orderEventEntries = new List<OrderEventEntryModel>();

            if (orderEventTypes != null)
            {
                foreach (var orderEventType in orderEventTypes)
                {
                    orderEventEntries.Add(new OrderEventEntryModel(orderId: order.Id, eventType: Enum.GetName(typeof(OrderEventTypes), orderEventType)));
                }
            }

            var foundPackage = OrderPackages.Find(pkg => pkg.Id == order.Guid);

            if (foundPackage == null)
            {
                foundPackage = new OrderPackageModel(orderId: order.Guid, orderDataEntry: orderDataEntry, orderEventEntries: orderEventEntries);

                OrderPackages.Add(foundPackage);
            }
            else
            {
                foundPackage.OrderDataEntry = orderDataEntry;

                if ( orderEventEntries.Any() )
                {
                    foundPackage.OrderEventEntries.AddRange(orderEventEntries);
                }
            }

            UpsertOrderPackageInDatabase(foundPackage);
        }

        /// <summary>
        /// Refreshes only the order snapshot. A package that already exists keeps its event
        /// entries, and a new one is created without passing any event entries.
        /// </summary>
        private void AddOrUpdateOrderDataFeedPackage(Order order)
        {
            var mapper = new OrderDataFeedMapper();

            var dataOrder = mapper.MapStateOrderToDataFeedOrder(order);

            var orderDataEntry = new OrderDataEntryModel(dataOrder);

            var foundPackage = OrderPackages.Find(pkg => pkg.Id == order.Guid);

            if (foundPackage != null)
            {
                foundPackage.OrderDataEntry = orderDataEntry;
            }
            else
            {
                foundPackage = new OrderPackageModel(orderId: order.Guid, orderDataEntry: orderDataEntry);

                OrderPackages.Add(foundPackage);
            }

            UpsertOrderPackageInDatabase(foundPackage);
        }

        /// <summary>
        /// True only for order, payment-device-order or party events whose type is not in the
        /// excluded list. One excluded type is compared only by its numeric value. Events that fail
        /// this test pass through the default branch with no update and no log line.
        /// </summary>
        private bool DoesEventTriggerOrderUpdate(EventBase eventData)
        {
            return (eventData is IOrderEvent ||
                    eventData is IPaymentDeviceOrderEvent ||
                    eventData is IPartyEvent) &&
                   eventData.Type != Event.OrderCheckCalculated &&
                   eventData.Type != Event.OrderRemovedByState &&
                   eventData.Type != Event.DiningOptionChanged &&
                   eventData.Type != Event.OrderTypeChanged &&
                   eventData.Type != Event.OrderReceiptSuppressed &&
                   eventData.Type != Event.TransactionVoided &&
                   eventData.Type != Event.TransactionVoidRefund &&
                   eventData.Type != Event.TenderMediaVoided &&
                   eventData.Type != Event.TenderMediaVoidRefund &&
                   eventData.Type != Event.OrderCompleted &&
                   eventData.Type != Event.AccountLinked &&
                   eventData.Type != Event.AccountUnlinked &&
                   eventData.Type != Event.TicketExchanged &&
                   eventData.Type != Event.QuantityChanged &&
                   eventData.Type != Event.DiscountDiscretionaryValueChanged &&
                   ( int ) eventData.Type != 146;
        }

        /// <summary>
        /// Returns false as soon as any queue holding this order still has unbumped work. Otherwise
        /// it returns true, including when the order has no kitchen orders at all. checkIfExpo
        /// skips expediter queues, and checkOrderItems chooses between item-level HasUnBumpedItems
        /// and order-level IsBumped.
        /// </summary>
        private bool IsBumpedFromQueues(IClientInterface clientInterface, Order order, bool checkIfExpo, bool checkOrderItems)
        {
            var dataSet = clientInterface.GetDataSet();

            var kitchenOrdersByQueue = dataSet.GetKitchenOrders(order);

            foreach (var queueId in kitchenOrdersByQueue.Keys)
            {
                // The queue id comes from the kitchen order map and is read through the
                // KitchenQueues indexer directly.
                var kitchenQueue = dataSet.KitchenQueues[queueId];

                if (checkIfExpo)
                {
                    if(checkOrderItems)
                    {
                        if(HasUnBumpedItemsInNonExpediterKitchenQueues(kitchenQueue.IsExpediter, kitchenOrdersByQueue[queueId]))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (HasUnBumpedOrdersInNonExpediterKitchenQueues(kitchenQueue.IsExpediter, kitchenOrdersByQueue[queueId]))
                        {
                            return false;
                        }
                    }
                    
                } 
                else
                {
                    if(checkOrderItems)
                    {
                        if (HasUnBumpedItemsInKitchenQueues(kitchenOrdersByQueue[queueId]))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if(HasUnBumpedOrdersKitchenQueues(kitchenOrdersByQueue[queueId]))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private bool HasUnBumpedItemsInKitchenQueues(List<KitchenOrder> kitchenOrders)
        {
            return kitchenOrders.Any(ko => ko.HasUnBumpedItems);
        }

        private bool HasUnBumpedItemsInNonExpediterKitchenQueues(bool isExpediterQueue, List<KitchenOrder> kitchenOrders)
        {
            // An expediter queue never counts as holding unbumped work here, whatever its items.
            return !isExpediterQueue && kitchenOrders.Any(ko => ko.HasUnBumpedItems);
        }

        private bool HasUnBumpedOrdersInNonExpediterKitchenQueues(bool isExpediterQueue, List<KitchenOrder> kitchenOrders)
        {
            // Order-level version of the check above: a non-expediter queue counts when any of its
            // kitchen orders is not marked bumped.
            return !isExpediterQueue && kitchenOrders.Any(ko => !ko.IsBumped);
        }

        private bool HasUnBumpedOrdersKitchenQueues(List<KitchenOrder> kitchenOrders)
        {
            return kitchenOrders.Any(ko => !ko.IsBumped);
        }

        #endregion

        #region Data methods

        /// <summary>
        /// Merges stored packages into the list and skips any Guid already present, so the
        /// in-memory versions win. Call it before monitoring starts; otherwise new upserts number
        /// from a counter that may be below the stored ids. A null result from GetAll changes
        /// nothing, and any exception is logged rather than thrown.
        /// </summary>
        public void RetrieveOrderPackagesFromDatabase()
        {
            try
            {
                if(_orderPackageRepository == null)
                {
                    throw new InvalidOperationException("_orderPackageRepository cannot be null.");
                }

                var packages = _orderPackageRepository.GetAll()?.ToList();

                if (packages == null)
                {
                    return;
                }

                foreach (var orderPackageModel in packages)
                {
                    // True when no package in the list has this Guid, so only new packages are
                    // added.
                    var found = OrderPackages.All(pkg => pkg.Id != orderPackageModel.Id);

                    if (found)
                    {
                        OrderPackages.Add(orderPackageModel);
                    }

                    // This also runs for skipped packages, so the counter reflects every stored
                    // package.
                    if (orderPackageModel.LegacyId > _lastLegacyId)
                    {
                        _lastLegacyId = orderPackageModel.LegacyId;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }
        }

        /// <summary>
        /// The repository delete runs first and logs its own failures, so the in-memory package is
        /// removed even when the delete failed. An unknown id changes nothing in memory.
        /// </summary>
        public void RemovePackage(Guid id)
        {
            RemoveOrderPackageFromDatabase(id);

            var toRemove = OrderPackages.Find(pkg => pkg.Id == id);

            if (toRemove != null)
            {
                OrderPackages.Remove(toRemove);
            }
        }

        /// <summary>
        /// Every upsert, including an update to an existing package, takes the next legacy id, so a
        /// package's LegacyId changes on each write. Example: with the counter at 41, updating
        /// package A gives it 42, and a new package B written next gets 43. A failure is logged and
        /// swallowed, and the counter stays advanced.
        /// </summary>
        private void UpsertOrderPackageInDatabase(OrderPackageModel orderPackageModel)
        {
            try
            {
                if (_orderPackageRepository == null)
                {
                    throw new InvalidOperationException("_orderPackageRepository cannot be null.");
                }

                _lastLegacyId++;

                orderPackageModel.LegacyId = _lastLegacyId;

                _orderPackageRepository.Upsert(orderPackageModel.Id, orderPackageModel, _lastLegacyId);


            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }
        }

        private void RemoveOrderPackageFromDatabase(Guid orderPackageId)
        {
            try
            {
                if (_orderPackageRepository == null)
                {
                    throw new InvalidOperationException("_orderPackageRepository cannot be null.");
                }

                _orderPackageRepository.Delete(orderPackageId);
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }
        }

        #endregion

        #region Logging methods

        /// <summary>
        /// Only register terminals get the master flag in the log line; any other terminal type is
        /// reported as Kitchen.
        /// </summary>
        private void LogEventData(TerminalType terminalType, int terminalId, bool shouldPublish)
        {
            if(terminalType == TerminalType.Register)
            {
                _logger.LogInformation($"Processing order data publish event originated from Terminal: {terminalId} of type Register; Is Primary: {_posWindowsClient.IsMaster}.");
            }
            else
            {
                _logger.LogInformation($"Processing order data publish event originated from Terminal: {terminalId} of type Kitchen.");
            }

            if (shouldPublish)
            {
                _logger.LogInformation("Order processed successfully and saved in local db for publishing.");
            }
            else
            {
                _logger.LogInformation("Order is invalid to be published and will be discarded.");
            }
        }

        /// <summary>
        /// Event-triggered updates add an EVENT_TRIGGERED line after ORDER_UPDATED, so triggered
        /// updates can be told apart from refresh-only updates in the logs.
        /// </summary>
        private void LogReactionToStateEvent(string stateEventType, Guid packageId, long orderId, bool isEventTriggered)
        {
            string logMessage;

            if (isEventTriggered)
            {
                logMessage = $"State Event {stateEventType} occurred triggering an update to package {packageId} for OrderID: {orderId}  \n" +
                                "ORDER_UPDATED\n" +
                                "EVENT_TRIGGERED";
            }
            else
            {
                logMessage = $"State Event {stateEventType} occurred triggering an update to package {packageId} for OrderID: {orderId}  \n" +
                                "ORDER_UPDATED";
            }

            if (!string.IsNullOrWhiteSpace(logMessage))
            {
                _logger.LogInformation(logMessage);
            }
        }
        #endregion

        #region Disposal methods

        /// <summary>
        /// Unsubscribes from the client and clears and nulls the package list. After this,
        /// OrderPackages is null, so the service cannot be used again.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_posWindowsClient != null)
                {
                    _posWindowsClient.EventProcessed -= OnStateEventProcessed;

                    _posWindowsClient = null;
                }

                if (OrderPackages != null)
                {
                    OrderPackages.Clear();
                    OrderPackages = null;
                }
            }
        }

        /// <summary>
        /// A second call logs an error and throws ObjectDisposedException instead of being ignored.
        /// The flag is set only after cleanup has finished.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                _logger.LogError("Duplicate disposal of IOrderDataFeedService attempted.");

                throw new ObjectDisposedException($"{nameof(IOrderDataFeedService)}");
            }

            Dispose(true);

            _isDisposed = true;

            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
