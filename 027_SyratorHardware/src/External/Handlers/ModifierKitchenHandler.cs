/*
 * Turns POS order-item modifiers into kitchen modifier commands queued on the command processor.
 * OrderItemModifier and OrderModifiedItemModifier look up each modifier's item and modifier code
 * in the location settings. They build its kitchen text and video group, pass these to
 * OrderItemChild or OrderModifiedItemChild, then recurse into nested modifiers with the current
 * one as parent. The child methods enqueue only when a kitchen server was supplied, while
 * DeleteItemModifier enqueues its delete command directly.
 */
using Syrator.Hardware.External.Constants;
using Syrator.Hardware.External.Interfaces;
using Syrator.Hardware.External.Models;
using Syrator.Hardware.External.Utilities;
using Syrator.Hardware.Kitchen.External.KitchenCommands;
using Syrator.Hardware.Kitchen.External.Logger;
using Hardware.Kitchen.Interfaces.External;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.State.Ordering;
using Pos.Settings;
using Pos;
using Pos.State;
using Pos.Ordering;

namespace Syrator.Hardware.External.Handlers
{
    public class ModifierKitchenHandler : IModifierKitchenHandler
    {
        private ICommandProcessor _commandProcessor;
        /// <summary>
        /// Used here only as a presence check: when it is null, the child methods return before
        /// building a command.
        /// </summary>
        private IExternalKitchenServer _kitchen;
        private readonly IExternalKitchenManagerLogger _externalKitchenManagerLogger;

        public ModifierKitchenHandler(ICommandProcessor commandProcessor, IExternalKitchenServer kitchen, IExternalKitchenManagerLogger externalKitchenManagerLogger)
        {
            _commandProcessor = commandProcessor;
            _kitchen = kitchen;
            _externalKitchenManagerLogger = externalKitchenManagerLogger;
        }

        public void DeleteItemModifier(IState dataSet, long orderId, int orderItemId)
        {
            LogMethod(orderId.ToString(), nameof(DeleteItemModifier));

            // The order id is shortened with GetShortOrderId, the same form the add paths send.
            var command = new KitchenDeleteItemModifierCommand(CommonMethodsUtility.GetShortOrderId(orderId), 0, orderItemId);

            _commandProcessor.Enqueue(command);
        }

        public void OrderItemChild(int orderId, int parentId, int itemId, string description, int videoGroupId,
           int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            LogMethod(orderId.ToString(), nameof(OrderItemChild));

            // Without a kitchen server nothing is queued, but the debug line above has already
            // been written.
            if (_kitchen is null)
            {
                return;
            }

            // Callers in this class pass the modifier's own Id as itemNumber and the enclosing
            // item or modifier Id as parentId, which keeps nested modifiers tied to their parent.
            var command = new KitchenOrderItemModifierCommand(orderId, 0, itemNumber, parentId, itemId, description, videoGroupId, revenueCenterId, seat, price, sort);
            _commandProcessor.Enqueue(command);
        }

        public void OrderItemModifier(ILocationSettings locationSettings, Order order, OrderItemModifier orderItemModifier, int parentId, int parentVideoGroupId, int person)
        {
            LogMethod(order?.Id.ToString(), nameof(OrderItemModifier));

            var item = locationSettings.Items.GetById(orderItemModifier.ItemId);
            // A modifier code id equal to ModifierCode.Default.Id resolves to the built-in default
            // without a lookup, so the default need not appear in the location's modifier code
            // list.
            var modifierCode = orderItemModifier.ModifierCodeId == ModifierCode.Default.Id
                ? ModifierCode.Default
                : locationSettings.ModifierCodes.GetById(orderItemModifier.ModifierCodeId);

            // The kitchen text is the code abbreviation, a space, then the item's alternate
            // kitchen name; abbreviation NO with kitchen name Onion gives "NO Onion".
            var description = $"{modifierCode.Abbreviation} {item.AlternateKitchenName}";
            // With RouteSeparately routing the modifier goes to its own video group; otherwise it inherits
            // the parent's, and its children inherit in turn.
            var videoGroupId = item.ModifierRouting == ModifierRoutingOptions.RouteSeparately ? item.VideoGroupId : parentVideoGroupId;

            // Items flagged AskName keep the abbreviation but replace the kitchen name with the
            // text stored on this modifier.
            if (item.AskName)
            {
                description = $"{modifierCode.Abbreviation} {orderItemModifier.Description}";
            }

            OrderItemChild(CommonMethodsUtility.GetShortOrderId(order.Id), parentId, orderItemModifier.ItemId, description, videoGroupId, item.RevenueCenterId, person, orderItemModifier.Price, orderItemModifier.SortPriority, orderItemModifier.Id);

            // Depth-first: each nested modifier gets this modifier's Id as parent and the video
            // group resolved here, so a chain A, B, C queues A, then B under A, then C under B.
            foreach (var orderItemModifiers in orderItemModifier.Modifiers)
            {
                OrderItemModifier(locationSettings, order, orderItemModifiers, orderItemModifier.Id, videoGroupId, person);
            }
        }

        /// <summary>
        /// Uses the same lookups, text and routing as OrderItemModifier, but sends through
        /// OrderModifiedItemChild and recurses into itself.
        /// </summary>
        public void OrderModifiedItemModifier(ILocationSettings locationSettings, Order order, OrderItemModifier orderItemModifier, int parentId, int parentVideoGroupId, int person)
        {
            LogMethod(order?.Id.ToString(), nameof(OrderModifiedItemModifier));

            var item = locationSettings.Items.GetById(orderItemModifier.ItemId);
            var modifierCode = orderItemModifier.ModifierCodeId == ModifierCode.Default.Id
                ? ModifierCode.Default
                : locationSettings.ModifierCodes.GetById(orderItemModifier.ModifierCodeId);

            var description = $"{modifierCode.Abbreviation} {item.AlternateKitchenName}";
            var videoGroupId = item.ModifierRouting == ModifierRoutingOptions.RouteSeparately ? item.VideoGroupId : parentVideoGroupId;

            if (item.AskName)
            {
                description = $"{modifierCode.Abbreviation} {orderItemModifier.Description}";
            }

            OrderModifiedItemChild(CommonMethodsUtility.GetShortOrderId(order.Id), parentId, orderItemModifier.ItemId, description, videoGroupId, item.RevenueCenterId, person, orderItemModifier.Price, orderItemModifier.SortPriority, orderItemModifier.Id);

            foreach (var orderItemModifiers in orderItemModifier.Modifiers)
            {
                OrderModifiedItemModifier(locationSettings, order, orderItemModifiers, orderItemModifier.Id, videoGroupId, person);
            }
        }

        public void OrderModifiedItemChild(int orderId, int parentId, int itemId, string description, int videoGroupId, 
                                           int revenueCenterId, int seat, decimal price, int sort, int itemNumber)
        {
            LogMethod(orderId.ToString(), nameof(OrderModifiedItemChild));

            if (_kitchen is null)
            {
                return;
            }

            var command = new KitchenOrderItemModifierCommand(orderId, 0, itemNumber, parentId, itemId, description, videoGroupId, revenueCenterId, seat, price, sort);
            _commandProcessor.Enqueue(command);
        }

        /// <summary>
        /// The null-conditional call lets a handler built without a logger skip logging instead of
        /// throwing.
        /// </summary>
        private void LogMethod(string orderIdString, string nameOfMethod)
        {
            _externalKitchenManagerLogger?.Log(orderIdString, "ExternalKitchenManager - Starting method: " + nameOfMethod + " in " +  nameof(ModifierKitchenHandler) + " class", LogLevel.Debug);
        }
    }
}
