/*
 * Joins the split shares of order items back into one item. Process takes the selected active
 * order items, ordered by id, and keeps the first as the combined item. That item receives the
 * summed price of all shares and, for each of its modifiers, the summed price of every share's
 * modifier with the same Index. The other shares are marked deleted and, in some state versions,
 * also removed from the order's entries. Every share ends with SplitItemId 0 and Denominator 1.
 */
using Syrator.Collections.Generic;
using Pos.Ordering;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;
using Pos.Utilities;
using System.Linq;

namespace Pos.State.Processing
{
    internal class SplitOrderItemCombinedEventProcessor : EventProcessor
    {
        private readonly byte _denominator;
        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly IdList _selectedOrderItemIds;
        private readonly short _splitItemId;
        private readonly IState _state;
        private readonly int _terminalId;
        private readonly System.DateTime _time;
        private readonly ILocationSettings _settings;

        public SplitOrderItemCombinedEventProcessor(
           int terminalId,
           int employeeId,
           long orderId,
           IdList selectedOrderItemIds,
           byte denominator,
           short splitItemId,
           System.DateTime time,
           IState state,
           ILocationSettings settings)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _denominator = denominator;
            _selectedOrderItemIds = selectedOrderItemIds;
            _splitItemId = splitItemId;
            _time = time;
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _state = Guard.ArgumentNotNull(state, nameof(state));
        }

        protected override void Process()
        {
            // The hash set gives a fast lookup for each selected id; ids of inactive or missing
            // items simply match nothing.
            var itemHash = Enumerable.ToHashSet(_selectedOrderItemIds);
            var order = _state.Orders[_orderId];
            var splitItemGroup = new OrderItems();
            splitItemGroup.AddRange(order.GetActiveItems().Where(i => itemHash.Contains(i.Id)).OrderBy(i => i.Id));
            // Modifiers are gathered before any price changes, so the sums below include the first
            // share's original modifier prices.
            var modifiers = splitItemGroup.SelectMany(i => i.Modifiers).ToList();

            for (var i = 0; i < splitItemGroup.Count; i++)
            {
                var group = splitItemGroup[i];
                if (i == 0)
                {
                    // The sum is taken before this assignment and includes the first share itself,
                    // so shares of 3.34, 3.33 and 3.33 give 10.00.
                    group.Price = splitItemGroup.Sum(j => j.Price);

                    foreach (var modifier in group.Modifiers)
                    {
                        modifier.Price = modifiers.Where(j => j.Index == modifier.Index).Sum(j => j.Price);
                    }
                }
                else
                {
                    // Removal from Entries applies from 35.026 up to but not including 36.001, and
                    // from 36.008 on; in other versions the share is only marked deleted.
                    group.Deleted = true;
                    // in this state there is a bug that the removed quantities were not being updated with the new
                    // price. To compensate for this, we need to remove the items here
                    if ((_state.CurrentStateVersion >= 35.026m &&
                         _state.CurrentStateVersion < 36.001m)
                        || (_state.CurrentStateVersion >= 36.008m))
                    {
                        order.Entries.Remove(group);
                    }
                }

                // Deleted shares are reset as well, so no item keeps the old split grouping.
                group.SplitItemId = 0;
                group.Denominator = 1;
            }
        }

        protected override void Validate()
        {
            new CombineSplitOrderItemValidator(
               _terminalId,
               _employeeId,
               _orderId,
               _selectedOrderItemIds,
               _denominator,
               _splitItemId,
               _settings,
               _state).Execute();
        }
    }
}
