/*
 * Forwards point-of-sale order events to the configured integrations. Initialize reads the enabled
 * integration type names and their JSON settings. It builds REST or binary transporters for the
 * generic type and configures the Chef integration. ProcessEvent finds the order an event belongs
 * to and translates it into a payload on the caller's thread, then queues the send onto one task
 * chain so sends for successive events run one after another. On that chain each generic
 * transporter gets the serialized payload in parallel, while Chef only gets closed orders and only
 * when this client is master; Initialize must run before any event is processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Syrator.Collections.Generic;
using Syrator.Integration.OrderEvents.Interfaces;
using Syrator.Integration.Settings;
using Syrator.Integration.OrderEvents.Generic;
using Pos.Settings;
using Pos.State;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.Windows;
using Newtonsoft.Json.Linq;
using Syrator.Services;
using Syrator.Integration.OrderEvents.CustomIntegrations.Chef;

namespace Syrator.Integration.OrderEvents
{
    public class OrderStatusEventProcessor : IOrderStatusEventProcessor
    {
        private readonly ILogger<OrderStatusEventProcessor> _logger;

        /// <summary>
        /// Filled only during Initialize, one transporter per accepted generic setting; the send
        /// tasks later read it without taking a lock.
        /// </summary>
        private List<IGenericIntegration> _genericTransporter;
        private ChefCustom _chefCustom;
        private OrderTranslator _orderTranslator;
        /// <summary>
        /// Enabled integration type names from the settings factory, or empty when none resolves;
        /// they decide both which settings entries are accepted and which integrations each event
        /// is sent to.
        /// </summary>
        private string[] _orderStatusNames;
        private readonly object _sendLock = new object();
        /// <summary>
        /// Tail of the send chain. It starts as an already completed task so the first queued send
        /// runs at once, and each new event's send is chained behind it while _sendLock is held.
        /// </summary>
        private Task _lastSend = Task.FromResult(true);
        public OrderStatusEventProcessor(ILogger<OrderStatusEventProcessor> logger)
        {
            _logger = logger;
        }

        public void Initialize(ILocationSettings locationSettings)
        {
            _genericTransporter = new List<IGenericIntegration>();
            _chefCustom = new ChefCustom();
            _orderTranslator = new OrderTranslator(locationSettings);

            // The factory may resolve to null; then no names are enabled and no settings are read,
            // so later events are still translated but sent nowhere.
            var settingsFactory = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(true);
            _orderStatusNames = settingsFactory?.GetOrderStatusEventsTypeNames() ?? new string[0];
            if(settingsFactory != null)
            {
                // Each JSON object is one integration entry; null entries are skipped by
                // InitializeOrderStatusEventSettings.
                var orderStatusEventsSettings = settingsFactory.GetOrderStatusEventsSettings<IEnumerable<JObject>>(locationSettings);
                if (orderStatusEventsSettings != null)
                {
                    orderStatusEventsSettings.ForEach(x =>
                    {
                        InitializeOrderStatusEventSettings(x, locationSettings);
                    });
                }
                
            }
        }

        private void InitializeOrderStatusEventSettings(JObject orderStatusEventSetting, ILocationSettings locationSettings)
        {
            if (orderStatusEventSetting == null)
                return;

            // Both values are lower-cased and default to empty, so an entry missing either key
            // matches no branch below and is ignored.
            var protocol = orderStatusEventSetting["protocol"]?.Value<string>()?.ToLower() ?? "";
            var orderStatusEvent = orderStatusEventSetting["type"]?.Value<string>()?.ToLower() ?? "";

            // An entry is used only if its type is also among the enabled names; the array lookup
            // needs the exact text "Generic" or "Chef", while the entry's own type is compared
            // ignoring case.
            if (_orderStatusNames.Contains("Generic") && orderStatusEvent.Equals("Generic", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only "rest" and "binary" build a transporter; any other protocol value drops the
                // entry without a log. Several generic entries give several transporters, and
                // every event goes to all of them.
                switch (protocol)
                {
                    case "rest":
                        {
                            var settings = orderStatusEventSetting.ToObject<GenericRestSettings>();
                            _genericTransporter.Add(new RestTransporter(_logger, settings));
                        }
                        break;
                    case "binary":
                        {
                            var settings = orderStatusEventSetting.ToObject<GenericBinarySettings>();
                            _genericTransporter.Add(new BinaryTransporter(_logger, settings));
                        }
                        break;
                }
            }
            else if(_orderStatusNames.Contains("Chef") && orderStatusEvent.Equals("Chef", StringComparison.InvariantCultureIgnoreCase))
            {
                // Chef settings go to the one shared ChefCustom instance, so a second Chef entry
                // calls Initialize again on the same object instead of creating another receiver.
                var setting = orderStatusEventSetting.ToObject<Chef.Transformer.Chef.ChefSettings>();
                _chefCustom.Initialize(setting, locationSettings, _logger);
            }
        }

        public void ProcessEvent(EventBase eventBase)
        {
            Order order = null;
            var state = PosWindowsClient.ClientInterface.State;
            // Only the event types matched here yield an order; any other event leaves order null,
            // gets no payload, and its queued send returns at once.
            switch (eventBase)
            {
                case AddSurchargeEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ApplyDiscountEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ApplyPaymentEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ApplyPromotionEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case AssociateCharityEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case BeginRefundEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ClearOrderEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ClearSelectedItemsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case CombineOrdersEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ComboBrokenEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ComboMadeEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case CloseOrderEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ModifyOrderItemEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case NewOrderEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case OrderComboEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case OrderItemsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case OrderModifierEvent e:
                    // This event has no order id of its own; the id comes from its modifier cast
                    // to OrderEntry, and that cast throws InvalidCastException, outside the try
                    // below, if the modifier is another type.
                    order = state?.Orders.GetById(((OrderEntry)e.OrderItemModifier).OrderId);
                    break;
                case OrderModifiersEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RemoveDiscountsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RemoveDonationsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RemoveItemsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RemoveModifiersEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RemovePromotionsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RemoveSurchargesEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RepeatCombosEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case RepeatItemsEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case ReplaceItemEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case SendOrderEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case SetTaxExemptEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case SplitOrderItemCombinedEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
                case SubstituteComboComponentEvent e:
                    order = state?.Orders.GetById(e.OrderId);
                    break;
            }
            // The order is looked up and translated on the calling thread; sending runs on
            // thread-pool tasks chained in arrival order, so this returns before any receiver is
            // contacted and a failure inside the task never reaches the caller.
            Payload payload = null;
            try
            {
                // A translation failure is logged and leaves payload null, so the event is dropped
                // rather than sent partly built. The event name is the event object's ToString
                // text.
                payload = order == null ? null : new Payload { Order = _orderTranslator.MapOrderToIntegrationOrder(order), EventName = eventBase.ToString() };
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"{nameof(OrderStatusEventProcessor)}: translating order failed");
            }
            // The lock makes reading and replacing _lastSend a single step, so two threads cannot
            // chain onto the same predecessor and send concurrently. For events A then B, A runs
            // after the completed seed task and B starts only when A's send finishes. ContinueWith
            // with default options also runs after a faulted predecessor, so one failed send does
            // not stop later ones.
            lock (_sendLock)
            {
                // TaskScheduler.Default is given explicitly so the continuation does not pick up
                // whatever scheduler is current on the calling thread.
                _lastSend = _lastSend.ContinueWith(_ => { ProcessEvent(order, eventBase, payload); }, TaskScheduler.Default);
            }
        }

        private void ProcessEvent(Order order, EventBase ev, Payload payload)
        {
            if (payload == null)
            {
                return;
            }
            // Each entry in the names array is handled once, so a name listed twice causes a
            // second send of the same payload.
            foreach (var orderStatusName in _orderStatusNames)
            {
                if (orderStatusName.Equals("Generic", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The payload is serialized once here and the same text goes to every
                    // transporter.
                    var payloadContent = payload.SerializePrettify();

                    _logger?.LogDebug($"{nameof(OrderStatusEventProcessor)}: serializing payload:\n" + payloadContent);

                    // Parallel.ForEach blocks this worker until every transporter returns, which
                    // keeps the per-event ordering of the chain. An exception from any transporter
                    // surfaces as an AggregateException that faults this task and is not logged
                    // here.
                    Parallel.ForEach(_genericTransporter, (x) =>
                    {
                        x.SendEvent(payloadContent);
                    });
                }
                else if(orderStatusName.Equals("Chef", StringComparison.InvariantCultureIgnoreCase) && ev is CloseOrderEvent && PosWindowsClient.Instance.IsMaster)
                {
                    // Chef is handed the Order object looked up when the event arrived, not the
                    // translated payload.
                    _chefCustom?.ProcessEvent(order);
                }
            }
             
        }
    }
}
