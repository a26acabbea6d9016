using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pos.Clients;
using Pos.State.Kitchen;

namespace Pos.State
{
    /// <summary>
    /// Kitchen load balancing before kitchen views (state versions below 5.1): which kitchen
    /// terminals can take an order of a queue, and how loaded each one is.
    /// </summary>
    [Obsolete("Obsolete in 5.1 due to the introduction of KitchenView and rework of Load Balancing")]
    public class LoadBalanceOverrideHelper
    {
        private readonly decimal _stateVersion;

        public LoadBalanceOverrideHelper(decimal stateVersion)
        {
            _stateVersion = stateVersion;
        }

        /// <summary>
        /// The active kitchen terminals that have a state (are signed on) and work the queue.
        /// </summary>
        public IEnumerable<int> GetKitchenTerminalIdsAvailableForLoadBalancing(Terminals terminals, ConcurrentDictionary<int, TerminalState> terminalState, KitchenQueue queue, Order order)
        {
            return terminals.Values
                .OfType<KitchenTerminal>()
                .Where(t => t.Active
                            && terminalState.TryGetValue(t.Id, out var state)
                            && state is KitchenTerminalState kitchenState
                            && kitchenState.UseQueueId == queue.Id)
                .Select(t => t.Id)
                .ToList();
        }

        public int GetOrderItemCountForKitchenTerminal(IEnumerable<KitchenOrder> queueOrders, int terminalId)
        {
            return queueOrders.Where(o => o.LoadBalanceKitchenViewId == terminalId).Sum(o => o.Items.Count);
        }

        public int GetHighestKitchenQueueIndexForKitchenTerminal(IEnumerable<KitchenOrder> queueOrders, int terminalId)
        {
            return queueOrders.Where(o => o.LoadBalanceKitchenViewId == terminalId)
                .Select(o => o.KitchenQueueIndex)
                .DefaultIfEmpty(0)
                .Max();
        }
    }
}
