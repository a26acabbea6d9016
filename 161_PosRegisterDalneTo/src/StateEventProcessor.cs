/*
 * Turns register state events into saved data-feed orders. ProcessEvent first asks
 * ShouldProcessEvent whether this terminal owns the event. It then sends bump, fire, new-order and
 * send events to handlers that attach named order events. Any other order, party or payment-device
 * event that DoesEventTriggerOrderUpdate accepts goes to handlers that re-save the order with no
 * events. Each handler reads the current order from the state provider, skips it when absent, and
 * passes a clone to SaveOrder, which maps it with the mapper and writes it with the order service,
 * logging and swallowing failures in either step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.State.Events;
using Pos.Register.DalneTo.Mappers;
using Par.DalneTo.TerminalComponents;
using Par.DalneTo.Models.Version1;
using Pos.Clients;
using Pos.State.Kitchen;
using Pos.State;
using Pos.Ordering;
using Order = Pos.State.Order;

namespace Pos.Register.DalneTo
{
    internal class StateEventProcessor : IStateEventProcessor
    {
        #region Private Fields
        /// <summary>
        /// Lists start sized for the single event most handlers add; the bump handlers may add up
        /// to two more, and the list grows as needed.
        /// </summary>
        private const int EventCollectionInitialCapacity = 1;

        private readonly ILogger<StateEventProcessor> _logger;
        private readonly IDalneToMapper _mapper;
        private readonly IOrderService _orderService;
        private readonly IRegisterStateProvider _stateProvider;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StateEventProcessor"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when any of the provided parameters is <c>null</c>.</exception>
        [ExcludeFromCodeCoverage]
        public StateEventProcessor(IRegisterStateProvider stateProvider, IDalneToMapper mapper, IOrderService orderService, ILogger<StateEventProcessor> logger)
        {
            _stateProvider = stateProvider ?? throw new ArgumentNullException(nameof(stateProvider));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _orderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Order, payment-device and party events qualify unless their Type is in the excluded
        /// list. The pattern combinators bind before the &amp;&amp;, so the type checks apply to
        /// all three interface kinds; for example, an event whose Type is Event.PrintBillEvent
        /// returns false even when it implements IOrderEvent.
        /// </summary>
        public static bool DoesEventTriggerOrderUpdate(EventBase eventData)
        {
            return eventData is IOrderEvent or IPaymentDeviceOrderEvent or IPartyEvent && eventData.Type != Event.DUICounterReceived &&
                   eventData.Type != Event.EFTSecurityCode && eventData.Type != Event.OneTimeUrlUpdated && eventData.Type != Event.PaymentErrorOccurred && eventData.Type != Event.RecallBillEvent &&
                   eventData.Type != Event.RecallBillOrderItemsEvent && eventData.Type != Event.ServiceChargesChanged && eventData.Type != Event.ServiceChargesRecalculated && eventData.Type != Event.TabTransfered &&
                   eventData.Type != Event.TableListChangeEvent && eventData.Type != Event.ViewOrderFailedEvent && eventData.Type != Event.PrintBillEvent && eventData.Type != Event.TaxRecalculationEvent;
        }
        #endregion Public Methods

        #region Private Methods

        private void LogStateEventProcessed(string stateEventType, long orderId, params string[] events)
        {
            // The events array is logged as one structured value, and callers that pass no event
            // names log an empty array.
            _logger.LogInformation("State event {StateEventType} processed for order {OrderId} (Event(s):{Events}).", stateEventType, orderId, events);
        }

        internal void ProcessBumpItemEvent(BumpItemEvent @event)
        {
            // An order id not found in state ends processing with nothing saved or logged.
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            // OrderItemsBumped is always recorded; the two completion events below are added only
            // when their checks find nothing left unbumped.
            List<OrderEvent> orderEvents = new(EventCollectionInitialCapacity)
            {
                new OrderEvent("OrderItemsBumped", @event.Created)
            };

            // Maps each kitchen queue id to this order's kitchen orders in that queue. It is
            // assigned before the local function that captures it first runs.
            Dictionary<int, List<KitchenOrder>> kitchenOrderLookup = _stateProvider.GetKitchenQueueToKitchenOrderLookup(stateOrder.Id);

            // OrderBumpedFromAllNonExpo is added when no non-expediter queue still has a kitchen
            // order with unbumped items. Example: grill queue fully bumped and expediter queue
            // still holding items gives OrderBumpedFromAllNonExpo but not OrderBumpedFromAll. An
            // empty lookup adds both events.
            if (!HasUnbumpedItems(includeExpediters: false))
            {
                orderEvents.Add(new OrderEvent("OrderBumpedFromAllNonExpo", @event.Created));
            }

            if (!HasUnbumpedItems(includeExpediters: true))
            {
                orderEvents.Add(new OrderEvent("OrderBumpedFromAll", @event.Created));
            }

            // The clone, not the live state order, is what SaveOrder maps and stores.
            SaveOrder(stateOrder.Clone(), orderEvents);

            LogStateEventProcessed(nameof(BumpItemEvent), stateOrder.Id, orderEvents.Select(i => i.Type).ToArray());

            // Returns true at the first queue holding a kitchen order that still has unbumped
            // items, skipping expediter queues unless they are included. GetKitchenQueue is called
            // for each key on every pass.
            bool HasUnbumpedItems(bool includeExpediters)
            {
                foreach (int key in kitchenOrderLookup.Keys)
                {
                    KitchenQueue queue = _stateProvider.GetKitchenQueue(key);

                    if (!includeExpediters && queue.IsExpediter)
                        continue;

                    if (kitchenOrderLookup[key].Exists(i => i.HasUnBumpedItems))
                        return true;
                }

                return false;
            }
        }

        private void ProcessBumpOrderEvent(BumpOrderEvent @event)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            List<OrderEvent> orderEvents = new(EventCollectionInitialCapacity)
            {
                new OrderEvent("OrderItemsBumped", @event.Created)
            };

            Dictionary<int, List<KitchenOrder>> kitchenOrderLookup = _stateProvider.GetKitchenQueueToKitchenOrderLookup(stateOrder.Id);

            if (!IsUnbumped(includeExpediters: false))
            {
                orderEvents.Add(new OrderEvent("OrderBumpedFromAllNonExpo", @event.Created));
            }

            if (!IsUnbumped(includeExpediters: true))
            {
                orderEvents.Add(new OrderEvent("OrderBumpedFromAll", @event.Created));
            }

            SaveOrder(stateOrder.Clone(), orderEvents);

            LogStateEventProcessed(nameof(BumpOrderEvent), stateOrder.Id, orderEvents.Select(i => i.Type).ToArray());

            // Same flow as the item handler, except completion is judged per kitchen order by
            // IsBumped instead of by HasUnBumpedItems.
            bool IsUnbumped(bool includeExpediters)
            {
                foreach (int key in kitchenOrderLookup.Keys)
                {
                    KitchenQueue queue = _stateProvider.GetKitchenQueue(key);

                    if (!includeExpediters && queue.IsExpediter)
                        continue;

                    if (kitchenOrderLookup[key].Exists(i => !i.IsBumped))
                        return true;
                }

                return false;
            }
        }

        public void ProcessEvent(EventBase @event)
        {
            // Events this terminal doesn't own are dropped before any order lookup.
            if (!ShouldProcessEvent(@event))
                return;

            // Set by the specific handlers so the generic order-update path below doesn't save the
            // same event a second time.
            bool orderEventsProcessed = false;

            switch (@event)
            {
                case BumpItemEvent bumpItemEvent:
                    ProcessBumpItemEvent(bumpItemEvent);
                    orderEventsProcessed = true;
                    break;
                case BumpOrderEvent bumpOrderEvent:
                    ProcessBumpOrderEvent(bumpOrderEvent);
                    orderEventsProcessed = true;
                    break;
                case FireItemEvent fireItemEvent:
                    ProcessFireItemEvent(fireItemEvent);
                    orderEventsProcessed = true;
                    break;
                case NewOrderEvent newOrderEvent:
                    ProcessNewOrderEvent(newOrderEvent);
                    orderEventsProcessed = true;
                    break;
                case SendOrderEvent sendOrderEvent:
                    ProcessSendOrderEvent(sendOrderEvent);
                    orderEventsProcessed = true;
                    break;
                case SendOrderItemsEvent sendOrderItemsEvent:
                    ProcessSendOrderItemsEvent(sendOrderItemsEvent);
                    orderEventsProcessed = true;
                    break;
            }

            // Kitchen-flow events stop here even when they also implement an order interface;
            // other events go on only if DoesEventTriggerOrderUpdate accepts them.
            if (orderEventsProcessed ||
                !DoesEventTriggerOrderUpdate(@event))
                return;

            // Case order decides the route for events implementing several interfaces: IOrderEvent
            // is matched before IPartyEvent, which is matched before IPaymentDeviceOrderEvent.
            switch (@event)
            {
                case IOrderEvent eventOrderEvent:
                    ProcessOrderEvent(eventOrderEvent, @event.Type);
                    return;
                case IPartyEvent eventPartyEvent:
                    ProcessPartyEvent(eventPartyEvent, @event.Type);
                    return;
                case IPaymentDeviceOrderEvent eventPaymentDeviceOrderEvent:
                    ProcessPaymentDeviceOrderEvent(eventPaymentDeviceOrderEvent, @event.Type);
                    break;
            }
        }

        private void ProcessFireItemEvent(FireItemEvent @event)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            // Saves the order with a single OrderItemsFired event stamped with the event's
            // creation time.
            SaveOrder(stateOrder.Clone(), "OrderItemsFired", @event.Created);

            LogStateEventProcessed(nameof(FireItemEvent), stateOrder.Id, "OrderItemsFired");
        }

        private void ProcessNewOrderEvent(NewOrderEvent @event)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            SaveOrder(stateOrder.Clone(), "OrderCreated", @event.Created);

            LogStateEventProcessed(nameof(NewOrderEvent), stateOrder.Id, "OrderCreated");
        }

        private void ProcessOrderEvent(IOrderEvent @event, Event type)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            // Generic updates save the current order with no order events attached, through the
            // overload that passes null.
            SaveOrder(stateOrder.Clone());

            LogStateEventProcessed(type.ToString(), stateOrder.Id);
        }

        private void ProcessPartyEvent(IPartyEvent @event, Event type)
        {
            // An unknown party id yields no party, and the event is skipped.
            var party = _stateProvider.GetParty(@event.PartyId);

            if (party == null)
                return;

            // Each order in the party is saved and logged separately, so one party event can
            // produce several saves. A failure on one order is logged inside SaveOrder and the
            // loop goes on.
            foreach (Order stateOrder in party.Orders.Values)
            {
                SaveOrder(stateOrder.Clone());

                LogStateEventProcessed(type.ToString(), stateOrder.Id);
            }
        }

        private void ProcessPaymentDeviceOrderEvent(IPaymentDeviceOrderEvent @event, Event type)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            SaveOrder(stateOrder.Clone());

            LogStateEventProcessed(type.ToString(), stateOrder.Id);
        }

        private void ProcessSendOrderEvent(SendOrderEvent @event)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            SaveOrder(stateOrder.Clone(), "OrderItemsSentToKitchen", @event.Created);

            LogStateEventProcessed(nameof(SendOrderEvent), stateOrder.Id, "OrderItemsSentToKitchen");
        }

        private void ProcessSendOrderItemsEvent(SendOrderItemsEvent @event)
        {
            Order stateOrder = _stateProvider.GetOrder(@event.OrderId);

            if (stateOrder == null)
                return;

            // Sending selected items and sending the whole order both record the same
            // OrderItemsSentToKitchen event type.
            SaveOrder(stateOrder.Clone(), "OrderItemsSentToKitchen", @event.Created);

            LogStateEventProcessed(nameof(SendOrderItemsEvent), stateOrder.Id, "OrderItemsSentToKitchen");
        }

        private void SaveOrder(Order stateOrder)
        {
            // Passes a null event list on to the order service.
            SaveOrder(stateOrder, null);
        }

        private void SaveOrder(Order stateOrder, string orderEventType, DateTimeOffset eventTime)
        {
            SaveOrder(stateOrder, new List<OrderEvent>(EventCollectionInitialCapacity)
            {
                new OrderEvent(orderEventType, eventTime)
            });
        }

        /// <summary>
        /// Mapping and saving are guarded separately so their errors get distinct log messages. A
        /// mapping failure returns before any save is attempted, and no exception reaches the
        /// caller.
        /// </summary>
        internal void SaveOrder(Order stateOrder, List<OrderEvent> events)
        {
            Par.DalneTo.Models.Version1.Order order;

            try
            {
                order = _mapper.MapOrder(stateOrder);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Error mapping order {OrderId} to Data Feed order.", stateOrder.Id);
                return;
            }

            try
            {
                _orderService.SaveOrder(order, events);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Error saving order {OrderId} to the Data Feed database.", stateOrder.Id);
            }
        }

        internal bool ShouldProcessEvent(EventBase @event)
        {
            // The terminal that raised the event decides ownership; its type and id are compared
            // with this terminal's role.
            Pos.Clients.Terminal eventTerminal = _stateProvider.GetTerminal(@event.TerminalId);

            bool @do;

            // The master handles events from master-register terminals and its own events.
            // Example: master terminal 1 accepts events from terminal 1 and from any
            // MasterRegister terminal, but not from kitchen terminal 7.
            if (_stateProvider.IsMaster)
            {
                @do = eventTerminal.TerminalType == TerminalType.MasterRegister ||
                      eventTerminal.Id == _stateProvider.CurrentTerminalId;
            }
            else
            {
                // A non-master handles only its own events, and only when the event's terminal is
                // of Kitchen type. An event from this terminal with a non-Kitchen type is
                // therefore rejected.
                @do = eventTerminal.TerminalType == TerminalType.Kitchen &&
                      eventTerminal.Id == _stateProvider.CurrentTerminalId;
            }

            // The value -1 is used only in the log line, for events that carry no order id.
            long orderId = @event is IOrderEvent ? ((IOrderEvent)@event).OrderId : -1;

            // Every event is logged whether it is accepted or not; kitchen-origin lines leave out
            // the IsPrimary flag.
            if (eventTerminal.TerminalType == TerminalType.Kitchen)
            {
                _logger.LogInformation("Processing event for BDF from kitchen terminal {TerminalId} (ShouldProcess:{ShouldProcess} EventType:{EventType} OrderId:{OrderId}).",
                    eventTerminal.Id,
                    @do,
                    @event.Type,
                    orderId);
            }
            else
            {
                _logger.LogInformation("Processing event for BDF from register terminal {TerminalId} (ShouldProcess:{ShouldProcess} IsPrimary:{IsPrimary} EventType:{EventType} OrderId:{OrderId}).",
                    eventTerminal.Id,
                    @do,
                    _stateProvider.IsMaster,
                    @event.Type,
                    orderId);
            }

            return @do;
        }
        #endregion Private Methods
    }
}
