using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State.Interfaces;
using Pos.State.Kitchen;
using Pos.State.Ordering;

namespace Pos.State.Processing.Tasks
{
    /// <summary>
    /// Chooses the kitchen view that should receive an order. The result is left in
    /// LoadBalanceKitchenViewId, which stays 0 when no view is applicable.
    /// </summary>
    public class LoadBalanceOrderTask
    {
        public LoadBalanceOrderTask(KitchenViews kitchenViews, decimal stateVersion)
        {
            CurrentStateVersion = stateVersion;
            this.KitchenViews = kitchenViews;
        }

        public decimal CurrentStateVersion { get; }

        public KitchenViews KitchenViews { get; }

        /// <summary>
        /// Gets the load balance kitchen view id that is set from the Execute method while processing the task.
        /// </summary>
        public int LoadBalanceKitchenViewId { get; private set; }

        /// <summary>
        /// Executes the load balance order task.
        /// </summary>
        /// <param name="kitchenOrders">The available kitchen orders.</param>
        /// <param name="queue">The kitchen queue, which ordering device command belongs to.</param>
        /// <param name="order">The <see cref="Order"/> which has been added/modified to <see cref="IState"/>.</param>
        public void Execute(List<KitchenOrder> kitchenOrders, KitchenQueue queue, Order order)
        {
            // if the order is already load balanced to a kitchen view we keep that kitchen view
            var kitchenOrder = kitchenOrders.FirstOrDefault(i => i.OrderId == order.Id);

            // An order that already has a view keeps it. Zero means not yet balanced, so it falls
            // through to a fresh pick.
            if (kitchenOrder != null && kitchenOrder.LoadBalanceKitchenViewId != 0)
            {
                this.LoadBalanceKitchenViewId = kitchenOrder.LoadBalanceKitchenViewId;
                return;
            }

            var applicableKitchenViewIds = this.GetKitchenViewIdsAvailableForLoadBalancing(queue, order);

            var kitchenViewId = this.FindKitchenViewWithFewestItemsAndLowestKitchenQueueIndex(applicableKitchenViewIds, kitchenOrders);

            this.LoadBalanceKitchenViewId = kitchenViewId;
        }

        /// <summary>
        /// The lowest item count wins. A tie goes to the view whose highest live queue index is
        /// smaller. When counts are equal, the earlier view in the sequence is kept, and the
        /// sequence is ordered by name. Returns 0 for an empty sequence.
        /// </summary>
        public int FindKitchenViewWithFewestItemsAndLowestKitchenQueueIndex(IEnumerable<int> kitchenViewIds, List<KitchenOrder> kitchenOrders)
        {
            int fewestKitchenViewItemsKitchenViewId = 0;
            var fewestKitchenViewItems = 0;
            var lowestKitchenQueueIndex = 0;

            foreach (var kitchenViewId in kitchenViewIds)
            {
                var orderItemCountForKitchenView = this.GetOrderItemCountForKitchenView(kitchenOrders, kitchenViewId);
                var highestKitchenQueueIndexForKitchenView = this.GetHighestKitchenQueueIndexForKitchenView(kitchenOrders, kitchenViewId);

                // Zero is used as "nothing chosen yet", so a kitchen view id of 0 would never be
                // kept as the first candidate.
                if (fewestKitchenViewItemsKitchenViewId == 0)
                {
                    fewestKitchenViewItemsKitchenViewId = kitchenViewId;
                    fewestKitchenViewItems = orderItemCountForKitchenView;
                    lowestKitchenQueueIndex = highestKitchenQueueIndexForKitchenView;
                    continue;
                }

                if (orderItemCountForKitchenView < fewestKitchenViewItems)
                {
                    fewestKitchenViewItemsKitchenViewId = kitchenViewId;
                    fewestKitchenViewItems = orderItemCountForKitchenView;
                    lowestKitchenQueueIndex = highestKitchenQueueIndexForKitchenView;
                    continue;
                }

                // When the current best has index 0, the tie is never broken. Example: with view A
                // at 3 items and index 0, a later view B with 3 items and index 5 does not replace
                // A.
                if (orderItemCountForKitchenView == fewestKitchenViewItems && lowestKitchenQueueIndex != 0 && highestKitchenQueueIndexForKitchenView < lowestKitchenQueueIndex)
                {
                    fewestKitchenViewItemsKitchenViewId = kitchenViewId;
                    fewestKitchenViewItems = orderItemCountForKitchenView;
                    lowestKitchenQueueIndex = highestKitchenQueueIndexForKitchenView;
                }
            }

            return fewestKitchenViewItemsKitchenViewId;
        }

        public int GetHighestKitchenQueueIndexForKitchenView(IEnumerable<IKitchenOrder> kitchenOrders, int kitchenViewId)
        {
            // Unbalanced orders (view id 0) count against every view. Bumped and empty orders are
            // ignored. With no matching orders, Max on int? yields null and the result becomes 0.
            int kitchenQueueIndex = kitchenOrders?.Where(i => (i.LoadBalanceKitchenViewId == kitchenViewId || i.LoadBalanceKitchenViewId == 0) && !i.IsBumped && i.Items.Count > 0).Max(i => (int?)i.KitchenQueueIndex) ?? default(int);

            return kitchenQueueIndex;
        }

        /// <summary>
        /// An active override restricts the candidates to its non-deleted views. Otherwise every
        /// view on the queue is a candidate. Both lists are ordered by name so tie-breaking is
        /// repeatable.
        /// </summary>
        public IEnumerable<int> GetKitchenViewIdsAvailableForLoadBalancing(KitchenQueue queue, Order order)
        {
            var loadBalanceOverride = this.ResolveActiveOverride(queue, order.ModifiedTime);

            if (loadBalanceOverride != null)
            {
                return loadBalanceOverride.KitchenViews.Where(x => !x.Value.IsDeleted).OrderBy(x =>
                {
                    // A view missing from KitchenViews sorts with a null name, which puts it ahead
                    // of named views.
                    if (!this.KitchenViews.TryGetValue(x.Value.Id, out KitchenView kitchenQueueKitchenView))
                    {
                        return null;
                    }

                    return kitchenQueueKitchenView.Name;
                }).Select(x => x.Value.Id);
            }

            return this.KitchenViews.Values.Where(x => x.QueueId == queue.Id).OrderBy(x => x.Name).Select(x => x.Id);
        }

        public int GetOrderItemCountForKitchenView(IEnumerable<IKitchenOrder> kitchenOrders, int kitchenViewId)
        {
            // This uses the same filter as the queue-index lookup, except that bumped orders are
            // dropped and empty orders still count, adding 0.
            kitchenOrders = kitchenOrders.Where(i => (i.LoadBalanceKitchenViewId == kitchenViewId || i.LoadBalanceKitchenViewId == 0) && !i.IsBumped);

            return kitchenOrders.Sum(order => order.Items.Count);
        }

        public LoadBalanceOverride ResolveActiveOverride(KitchenQueue queue, DateTime atDateTime)
        {
            // if manually override is active choose manually activated override, else
            // the override is active if override time matches currentTime and current day is active for the override
            var manuallyActivatedOverride = queue.LoadBalanceOverrides.FirstOrDefault(x => !x.IsDeleted && x.IsActivatedManually);
            // Unlike the manual lookup, this one does not skip deleted overrides. It relies on
            // IsActive for that.
            var applicableOverride = queue.LoadBalanceOverrides.FirstOrDefault(x => x.IsActive(atDateTime));

            // The manual override wins only when no scheduled override is active, or when it was
            // switched on today at or after the scheduled start time.
            if (manuallyActivatedOverride == null)
            {
                return applicableOverride;
            }

            if (applicableOverride == null)
            {
                return manuallyActivatedOverride;
            }

            // when the override was manually activated today at or after the start time of the applicable override, the manually activated override is used
            if (manuallyActivatedOverride.ActivatedTime.Date == DateTime.Now.Date && manuallyActivatedOverride.ActivatedTime.TimeOfDay >= applicableOverride.StartTime.TimeOfDay)
            {
                return manuallyActivatedOverride;
            }

            // no longer manually activated - other overrides are now applicable
            manuallyActivatedOverride.IsActivatedManually = false;
            manuallyActivatedOverride.ActivatedTime = DateTime.MinValue;

            return applicableOverride;
        }
    }
}
