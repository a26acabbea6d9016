/*
 * Splits one order item into a given number of equal shares. Process keeps the original item as
 * the first share and adds quantity minus one copies to the order. It then spreads the original
 * item price, and the price of each of its modifiers, over the whole group through
 * MoneyHelper.Allocate. Ids for the copies and their cloned modifiers come from the order's
 * NextUniqueId counter, which moves forward as each copy is built. Validate hands the event values
 * to SplitOrderItemValidator.
 */
using Pos.Ordering;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;
using Pos.Utilities;
using System;
using System.Linq;

namespace Pos.State.Processing
{
    internal class OrderItemSplitEventProcessor : EventProcessor
    {
        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly int _orderItemId;
        private readonly byte _quantity;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        private readonly DateTime _time;

        public OrderItemSplitEventProcessor(
           int terminalId,
           int employeeId,
           long orderId,
           int orderItemId,
           byte quantity,
           DateTime time,
           IState state,
           ILocationSettings settings,
           StateProcessor stateProcessor)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _orderItemId = orderItemId;
            _quantity = quantity;
            _time = time;
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
        }

        protected override void Process()
        {
            // Holds the original item and all its copies, so both price allocations below run over
            // the whole split group.
            var splitItemGroup = new OrderItems();

            var order = _state.Orders[_orderId];
            var originalOrderItem = order.GetOrderItemById(_orderItemId, _state.CurrentStateVersion);
            // The price is read before anything changes, so the allocation total is the unsplit
            // price even though the allocation later overwrites the original item's own Price.
            var orderItemPrice = originalOrderItem.Price;
            var splitItemId = _state.NextSplitItemId;

            // These values are set before the loop because each copy takes its SortPriority,
            // Denominator and SplitItemId from the original. With a quantity of 3, the original
            // and both copies end up with Denominator 3 and the same SplitItemId.
            originalOrderItem.SortPriority = 1;
            originalOrderItem.Denominator = _quantity;
            originalOrderItem.SplitItemId = splitItemId;

            splitItemGroup.Add(originalOrderItem);

            // Runs quantity minus one times because the original item is reused as the first
            // share, so a quantity of 1 adds no copies.
            for (var i = 0; i < _quantity - 1; i++)
            {
                // The copy takes the current NextUniqueId, and its cloned modifiers are numbered
                // from the next value up. Cloning advances orderItemCopyUniqueId by ref, and
                // writing it back to NextUniqueId afterwards makes the next copy start past every
                // id used here.
                var splitId = order.NextUniqueId;
                var orderItemCopyUniqueId = order.NextUniqueId + 1;
                // Each copy has quantity 1, the event time, the original's price (replaced later
                // by the allocation) and the original's modifiers cloned with fresh ids.
                var splitOrderItem = new OrderItem(
                   splitId,
                   _orderId,
                   originalOrderItem.ItemId,
                   1,
                   originalOrderItem.Price,
                   originalOrderItem.PrinterGroupId,
                   originalOrderItem.Description,
                   originalOrderItem.Note,
                   originalOrderItem.Person,
                   _time,
                   originalOrderItem.DayPartId,
                   originalOrderItem.RevenueCenterId,
                   originalOrderItem.DestinationId,
                   originalOrderItem.SortPriority,
                   originalOrderItem.CardNumber,
                   _stateProcessor.CloneOrderItemModifiers(originalOrderItem.Modifiers, ref orderItemCopyUniqueId),
                   originalOrderItem.DeferredModifiers.Clone(ref orderItemCopyUniqueId),
                   originalOrderItem.NonRevenueItem,
                   originalOrderItem.Denominator,
                   originalOrderItem.SplitItemId,
                   0)
                {
                    Sent = true
                };

                order.Entries.Add(splitOrderItem);
                splitItemGroup.Add(splitOrderItem);
                order.NextUniqueId = orderItemCopyUniqueId;
            }

            // Allocate order item price across split items
            MoneyHelper.Allocate(splitItemGroup, orderItemPrice, i => i.Price / i.Denominator, (i, a) => i.Price = a, false, null);

            // Allocate modifier prices across split items
            var modifiers = splitItemGroup.SelectMany(i => i.Modifiers).ToList();
            // For each modifier of the original item, the matching modifiers on every share are
            // found by Index, so the original and its clones are handled as one set per modifier.
            foreach (var modifier in originalOrderItem.Modifiers)
            {
                // The total passed in is the original modifier's price, and each share's estimate
                // is its own modifier price divided by the split quantity. For a 1.50 modifier
                // split 3 ways, each estimate is 0.50 and the total is 1.50.
                MoneyHelper.Allocate(
                   modifiers.Where(i => i.Index == modifier.Index),
                   modifier.Price,
                   i => i.Price / _quantity,
                   (i, a) => i.Price = a,
                   false,
                   null);
            }
        }

        protected override void Validate()
        {
            new SplitOrderItemValidator(
               _terminalId,
               _employeeId,
               _orderId,
               _orderItemId,
               _quantity,
               _settings,
               _state).Execute();
        }
    }
}
