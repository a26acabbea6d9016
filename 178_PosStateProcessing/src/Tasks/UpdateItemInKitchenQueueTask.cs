/*
 * Updates an item in the kitchen queues by removing it with one task and adding it back with
 * another. For newer state versions, removal reports the removed item indexes, and the version and
 * event type decide whether those indexes reach the add task. Older versions remove and re-add
 * without indexes. Afterwards the deleted-item lists of every queue state are cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Ordering;

namespace Pos.State.Processing.Tasks
{
    public class UpdateItemInKitchenQueueTask
    {
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// Passed to both tasks and used for all version branches here.
        /// </summary>
        private readonly decimal _stateVersion;

        public UpdateItemInKitchenQueueTask(IState state, decimal stateVersion, ILocationSettings settings)
        {
            _state = state;
            _stateVersion = stateVersion;
            _settings = settings;
        }

        public void Execute(EventBase originalEvent, Order order, OrderItem orderItem, DateTime sendTime, int destinationId, bool? matchingShowUnsentOrderValue = null)
        {
            var removeItemTask = new RemoveItemFromKitchenQueueTask(_state, _stateVersion, _settings);
            var addItemTask = new AddItemToKitchenQueueTask(originalEvent, order, sendTime, destinationId, _state, _stateVersion, _settings);

            // Newer path: 38.101 up to 39, or 39.006 and up.
            if ((_stateVersion >= 38.101m && _stateVersion < 39m) || _stateVersion >= 39.006m)
            {
                Dictionary<int, int> removedItemIndexes;
                removeItemTask.Execute(order, orderItem, out removedItemIndexes, matchingShowUnsentOrderValue, true);

                var eventType = originalEvent.Type;
                // Branches are tested in order and the first match wins. Only the first turns a
                // null matchingShowUnsentOrderValue into true; the others pass it as is. For
                // example 38.13 with (Event)93 reaches the third branch and passes indexes, while
                // 38.125 with (Event)93 matches none and adds without them.
                if ((((_stateVersion >= 38.101m && _stateVersion < 39m) || _stateVersion >= 39.01m)
                        && (eventType == (Event)100 || eventType == (Event)91 || eventType == (Event)77))
                    || (((_stateVersion >= 38.123m && _stateVersion < 39m) || _stateVersion >= 39.068m)
                        && eventType == (Event)76))
                {
                    addItemTask.Execute(orderItem, matchingShowUnsentOrderValue ?? true, true, removedItemIndexes);
                }
                else if (((_stateVersion >= 38.1m && _stateVersion < 38.101m) || (_stateVersion >= 39.008m && _stateVersion < 39.01m))
                    && (eventType == (Event)100 || eventType == (Event)91))
                {
                    addItemTask.Execute(orderItem, matchingShowUnsentOrderValue, true, removedItemIndexes);
                }
                else if (((_stateVersion >= 38.13m && _stateVersion < 39m) || _stateVersion >= 39.074m)
                    && (eventType == (Event)100 || eventType == (Event)91 || eventType == (Event)76 || eventType == (Event)77 || eventType == (Event)93))
                {
                    addItemTask.Execute(orderItem, matchingShowUnsentOrderValue, true, removedItemIndexes);
                }
                else if (((_stateVersion >= 38.128m && _stateVersion < 39m) || _stateVersion == 39.073m)
                    && (eventType == (Event)100 || eventType == (Event)91 || eventType == (Event)76 || eventType == (Event)77))
                {
                    addItemTask.Execute(orderItem, matchingShowUnsentOrderValue, true, removedItemIndexes);
                }
                else if (((_stateVersion >= 38.126m && _stateVersion < 39m) || (_stateVersion >= 39.071m && _stateVersion < 39.073m))
                    && eventType == (Event)100)
                {
                    addItemTask.Execute(orderItem, matchingShowUnsentOrderValue, true, removedItemIndexes);
                }
                else
                {
                    addItemTask.Execute(orderItem, matchingShowUnsentOrderValue, true, null);
                }
            }
            else
            {
                // Both tasks get false for the final flag that the newer path sets to true.
                removeItemTask.Execute(order, orderItem, false);
                addItemTask.Execute(orderItem, matchingShowUnsentOrderValue, false, null);
            }

            var kitchenQueueStates = _state.GetKitchenQueueStates();
            if (kitchenQueueStates == null)
            {
                return;
            }
            // Deleted-item lists that are null are skipped; if there are no queue states at all,
            // nothing is cleared.
            kitchenQueueStates.ToList().ForEach(x => x.Value.DeletedKitchenOrderItems?.Clear());
        }
    }
}
