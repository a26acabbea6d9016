/*
 * Works out which kitchen views, and which kitchen queues, are in use by the active, non-deleted
 * kitchen terminals in the location settings. GetActiveKitchenViews walks those terminals' runtime
 * states and gathers each terminal's primary view and optional secondary view once.
 * GetActiveKitchenQueueIds builds on that result to list the queues those views point at.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.Settings;
using TerminalType = Pos.Clients.TerminalType;

namespace Pos.State.Utility
{
    public class ActiveKitchenFilter
    {
        /// <summary>
        /// Keeps each QueueId once, in order of first appearance: views with queues 3, 5 and 3
        /// yield [3, 5].
        /// </summary>
        public static List<int> GetActiveKitchenQueueIds(IState state, ILocationSettings locationSettings)
        {
            List<int> activeQueueIds = new List<int>();
            foreach (var kitchenView in GetActiveKitchenViews(state, locationSettings))
            {
                if (!activeQueueIds.Contains(kitchenView.Value.QueueId))
                {
                    activeQueueIds.Add(kitchenView.Value.QueueId);
                }
            }

            return activeQueueIds;
        }

        public static KitchenViews GetActiveKitchenViews(IState state, ILocationSettings settings)
        {
            KitchenViews activeKitchenViews = new KitchenViews();

            var kitchenTerminalIds = settings.Terminals.Values
                                        .Where(t => (t.TerminalType == TerminalType.Kitchen) && t.Active && (!t.IsDeleted))
                                        .Select(t => t.Id)
                                        .ToList();

            foreach (int terminalId in kitchenTerminalIds)
            {
                // The explicit cast requires any state returned for a kitchen terminal to be a
                // KitchenTerminalState; terminals with no state are skipped below.
                KitchenTerminalState terminalState = (KitchenTerminalState) state.GetTerminalState(terminalId);

                if (terminalState != null)
                {
                    // When two terminals share a primary view, it is added only once. A view is
                    // added only when the lookup in state.KitchenViews yields a non-null Value.
                    if (activeKitchenViews.All(kv => kv.Value.Id != terminalState.PrimaryKitchenViewId))
                    {
                        var kitchenView = state.KitchenViews
                                                .FirstOrDefault(kv => kv.Value.Id == terminalState.PrimaryKitchenViewId)
                                                .Value;

                        if (kitchenView != null)
                        {
                            activeKitchenViews.Add(kitchenView);
                        }
                    }
                    // The secondary view is optional and gets the same duplicate check and lookup
                    // as the primary one.
                    if (terminalState.SecondaryKitchenViewId.HasValue &&
                        activeKitchenViews.All(kv => kv.Value.Id != terminalState.SecondaryKitchenViewId.Value))
                    {
                        var kitchenView = state.KitchenViews
                                                .FirstOrDefault(kv => kv.Value.Id == terminalState.SecondaryKitchenViewId)
                                                .Value;
                        if (kitchenView != null)
                        {
                            activeKitchenViews.Add(kitchenView);
                        }
                    }
                }
            }

            return activeKitchenViews;
        }
    }
}
