/*
 * Sends the current state of an order to a HyperActive order confirmation display. UpdateDisplay
 * works out a display state from the order's flags, and EndOrder forces the Closed state. Both
 * pass the order to Send, which builds a tree: live entrees, with their side lines nested under
 * them, and modifiers nested recursively. It then appends discounts and promotions and serializes
 * everything, with enums written as names, into one JSON message. The connector sends that message
 * to the address and port stored by Initialize, so Initialize must run before any update. Every
 * failure in Send is logged and swallowed, so the display can never make the caller fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Hardware.OrderConfirmationDisplay.HyperActive.Enums;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Pos;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Syrator.Hardware;
using Syrator.Hardware.Interfaces;

namespace Hardware.OrderConfirmationDisplay.HyperActive
{
    /// <summary>
    /// HyperActive order confirmation display (and drive-thru timer): each update sends the whole
    /// order, its state, type and lines, as one JSON message over TCP to the display's address.
    /// </summary>
    public class HyperActiveOrderConfirmationDisplay : IOrderConfirmationDisplay
    {
        /// <summary>
        /// One connector is created per display instance and reused for every message, so sends
        /// from the same instance share it.
        /// </summary>
        private readonly OcdConnector _ocdConnector = new OcdConnector();

        private string _ipAddress;
        private int _port;
        private ILogger _logger;

        public int Id { get; private set; }

        /// <summary>
        /// Stores the logger and endpoint that Send reads later; before this runs, the address is
        /// null and the port is 0.
        /// </summary>
        public void Initialize(ILogger logger, IDisplayOptions displayOptions, ILocationSettings locationSettings)
        {
            _logger = logger;
            _ipAddress = displayOptions.IpAddress;
            _port = displayOptions.IpPort;
            // Options that are not IOrderConfirmationDisplayOptions leave the Id at 0 rather than
            // failing.
            Id = (displayOptions as IOrderConfirmationDisplayOptions)?.Id ?? 0;

            _logger?.LogInformation($"HyperActive OCD initialized: IpAddress - {_ipAddress}, Port - {_port}");
        }

        /// <summary>
        /// A null order is ignored here; with any other order, the state is recomputed from its
        /// flags on every call.
        /// </summary>
        public void UpdateDisplay(Order order)
        {
            if (order != null)
            {
                Send(order, GetOrderState(order));
            }
        }

        /// <summary>
        /// Always reports Closed, whatever the order's flags say; a null order returns silently
        /// inside Send.
        /// </summary>
        public void EndOrder(Order order)
        {
            Send(order, HyperActiveOrderState.Closed);
        }

        /// <summary>
        /// No message is sent for store, enquiry or shutdown events; the display only hears from
        /// UpdateDisplay and EndOrder.
        /// </summary>
        public void OpenStore()
        {
        }

        public void CloseStore()
        {
        }

        public void Enquiry()
        {
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// The order of the checks decides ties: Closed wins over everything, so a paid order whose
        /// lines were all voided still shows Paid. An unpaid order with no live line shows Canceled
        /// even if Sent. A Sent order with one live line shows Totaled.
        /// </summary>
        private static HyperActiveOrderState GetOrderState(Order order)
        {
            if (order.Closed) return HyperActiveOrderState.Paid;
            if (!order.Entries.Items.Any(i => !i.Deleted && !i.Cleared && !i.Voided)) return HyperActiveOrderState.Canceled;
            if (order.Sent) return HyperActiveOrderState.Totaled;
            return HyperActiveOrderState.Open;
        }

        /// <summary>
        /// Every exception is caught and logged, so a bad order or an unreachable display never
        /// reaches the point-of-sale caller.
        /// </summary>
        private void Send(Order order, HyperActiveOrderState state)
        {
            try
            {
                if (order == null)
                {
                    return;
                }

                // Uses the same live-line filter as GetOrderState, so the items sent agree with
                // the state reported.
                var entries = order.Entries.Items.Where(i => !i.Deleted && !i.Cleared && !i.Voided).ToList();
                var items = new List<object>();
                // Only entrees become top-level items, and only lines whose CompositeOrderItemId
                // matches a live entree's Id appear nested under it. Nesting is one level deep,
                // and a line that fits neither case is not sent.
                foreach (var item in entries.Where(i => entries.IsEntree(i)))
                {
                    items.Add(new
                    {
                        item.Id,
                        Type = entries.IsCombo(item) ? HyperActiveItemType.Combo : HyperActiveItemType.Entree,
                        item.Quantity,
                        item.Description,
                        Price = item.PriceWithModifiers,
                        Items = entries.Where(s => s.CompositeOrderItemId == item.Id).Select(s => new
                        {
                            s.Id,
                            Type = HyperActiveItemType.Side,
                            s.Quantity,
                            s.Description,
                            Price = s.PriceWithModifiers,
                            Modifiers = GetModifiers(s.Modifiers)
                        }).ToList(),
                        Modifiers = GetModifiers(item.Modifiers)
                    });
                }
                // Discounts and promotions come after all items, carrying only a type and a
                // negated amount; an Amount of 2.00 is sent as -2.00.
                items.AddRange(order.Discounts.Where(d => !d.Deleted).Select(d => new { Type = HyperActiveItemType.Discount, Price = -d.Amount }));
                items.AddRange(order.Promotions.Where(p => !p.Deleted).Select(p => new { Type = HyperActiveItemType.Promo, Price = -p.Amount }));

                // Only lane orders are typed DriveThru; every other order goes out as Unknown.
                var message = new
                {
                    OrderId = order.Id,
                    OrderNumber = order.Number,
                    order.TerminalId,
                    State = state,
                    Type = order.IsLaneOrder ? HyperActiveOrderType.DriveThru : HyperActiveOrderType.Unknown,
                    Items = items,
                    order.SubTotal,
                    order.Tax,
                    order.Total
                };

                // StringEnumConverter writes the state and type enums by name instead of by
                // number.
                var data = JsonConvert.SerializeObject(message, new StringEnumConverter());
                _logger?.LogDebug("HyperActive OCD : sending data : " + data);
                _ocdConnector.SendDataTcp(data, _ipAddress, _port);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Recurses through the modifier tree, dropping deleted modifiers together with everything
        /// under them. ToList evaluates each level at once, while the order data is still as it was
        /// when Send was called.
        /// </summary>
        private static IEnumerable<object> GetModifiers(IEnumerable<OrderItemModifier> modifiers)
        {
            return modifiers.Where(m => !m.Deleted).Select(m => new
            {
                m.Id,
                Type = HyperActiveItemType.Modifier,
                m.Description,
                m.Price,
                Modifiers = GetModifiers(m.Modifiers)
            }).ToList();
        }

        /// <summary>
        /// CallerMemberName fills in the caller's name, so an error from Send is logged as being
        /// "in Send".
        /// </summary>
        private void LogError(Exception exception, [CallerMemberName] string callingMethod = "")
        {
            _logger?.LogError(exception, "HyperActive OCD error in " + callingMethod);
        }
    }
}
