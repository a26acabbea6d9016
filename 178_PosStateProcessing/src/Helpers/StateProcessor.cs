/*
 * Static helpers that act only on the state and kitchen objects passed in, keeping nothing between
 * calls. They mark items complete across the queues of an item's video group, check whether an
 * item is still unbumped on any non-expediter queue, and find a kitchen order by send number. They
 * also recall orders and items, set sent times and subsequent-send flags, and assign or merge send
 * numbers. Many branches depend on decimal state-version thresholds, so the same input can give
 * different results under different versions. A second class applies a kitchen view reroute to
 * terminal view states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Exceptions;
using Pos.State.Interfaces;
using Pos.State.Kitchen;

namespace Pos.State.Processing.Helpers
{
public class KitchenOrderHelper
{
    /// <summary>
    /// Returns true for an order with no items, since All is true on an empty sequence.
    /// </summary>
    public static bool AreAllKitchenItemsBumped(IKitchenOrder kitchenOrder)
    {
        return kitchenOrder.Items.All(x => x.IsBumped);
    }

	/// <summary>
	/// Walks every queue of the item's video group and sets IsComplete on each item with the same
	/// Id in each matching kitchen order. It throws if the item, its video group or any queue state
	/// is missing.
	/// </summary>
	public static void CompleteKitchenItem(IState state, ILocationSettings settings, long orderId, KitchenOrderItem kitchenOrderItem, bool isComplete = true)
	{
		Item item = settings.Items.GetById(kitchenOrderItem.ItemId);
		if (item == null)
		{
			throw new InvalidItemException();
		}
		VideoGroup videoGroup = settings.VideoGroups.GetById(item.VideoGroupId);
		if (videoGroup == null)
		{
			throw new InvalidKitchenVideoGroupException();
		}
		foreach (int kitchenQueueId in videoGroup.KitchenQueueIds)
		{
			IKitchenQueueState kitchenQueueState = state.GetKitchenQueueState(kitchenQueueId);
			if (kitchenQueueState == null)
			{
				throw new InvalidKitchenQueueException();
			}
			foreach (KitchenOrder kitchenOrder in kitchenQueueState.KitchenOrders.Values)
			{
                // The state version chooses the filter, first match wins. From 38.124 below 39, or
                // 39.069 and up, orders also need their SendNumber among their MergedSendNumbers.
                // From 37.032 below 38, or 38.029 and up, they need the kitchen order Id.
                // Otherwise only the order id counts: 38.05 takes the second filter, 38.01 the
                // last.
                if (state.CurrentStateVersion >= 38.124m && state.CurrentStateVersion < 39m || state.CurrentStateVersion >= 39.069m)
                {
                    if (kitchenOrder.OrderId != orderId) continue;
                    if (!kitchenOrder.MergedSendNumbers.Exists(x => x.Equals(kitchenOrder.SendNumber))) continue;
                }
                else if (state.CurrentStateVersion >= 37.032m && state.CurrentStateVersion < 38m || state.CurrentStateVersion >= 38.029m)
                {
                    if (kitchenOrder.OrderId != orderId) continue;
                    if (kitchenOrder.Id != kitchenOrderItem.KitchenOrderId) continue;
                }
                else
                {
                    if (kitchenOrder.OrderId != orderId) continue;
                }

                foreach (KitchenOrderItem kitchenOrderItemInList in kitchenOrder.Items)
                {
                    // No break, so every matching item in every matching order is updated.
                    if (kitchenOrderItemInList.Id == kitchenOrderItem.Id)
                    {
                        kitchenOrderItemInList.IsComplete = isComplete;
                    }
                }
            }
		}
	}

	/// <summary>
	/// Returns false when the item has no video group (id 0). Otherwise it returns true unless a
	/// non-expediter queue holds this kitchen order with this item unbumped. Queues lacking the
	/// order or item do not count, and the loop stops at the first unbumped copy.
	/// </summary>
	public static bool IsKitchenItemComplete(IState state, ILocationSettings settings, IKitchenOrder kitchenOrder, KitchenOrderItem kitchenOrderItem)
	{
		Item item = settings.Items.GetById(kitchenOrderItem.ItemId);
		if (item == null)
		{
			throw new InvalidItemException();
		}
		if (item.VideoGroupId == 0)
		{
			return false;
		}
		VideoGroup videoGroup = settings.VideoGroups.GetById(item.VideoGroupId);
		if (videoGroup == null)
		{
			throw new InvalidKitchenVideoGroupException();
		}
		bool result = true;
		foreach (int kitchenQueueId in videoGroup.KitchenQueueIds)
		{
			KitchenQueue kitchenQueue = state.KitchenQueues.GetById(kitchenQueueId);
			if (!kitchenQueue.IsExpediter)
			{
				IKitchenQueueState kitchenQueueState = state.GetKitchenQueueState(kitchenQueueId);
				KitchenOrder queuedKitchenOrder = kitchenQueueState.GetKitchenOrderByKitchenOrderId(kitchenOrder.Id);
				if (queuedKitchenOrder != null)
				{
					KitchenOrderItem queuedKitchenOrderItem = queuedKitchenOrder.Items.GetById(kitchenOrderItem.Id);
					if (queuedKitchenOrderItem != null && !queuedKitchenOrderItem.IsBumped)
					{
						result = false;
						break;
					}
				}
			}
		}
		return result;
	}

    /// <summary>
    /// When exactly one order matches the order id and send number, it is returned even if its Id
    /// differs. Otherwise the match with the same Id is returned, or null.
    /// </summary>
    public static IKitchenOrder GetKitchenOrderByOrderIdAndSendNumber(IKitchenQueueState kitchenQueueState, IKitchenOrder kitchenOrder)
	{
		List<KitchenOrder> allKitchenOrdersByOrderIdAndSendNumber = kitchenQueueState.GetAllKitchenOrdersByOrderIdAndSendNumber(kitchenOrder.OrderId, kitchenOrder.SendNumber);
		if (allKitchenOrdersByOrderIdAndSendNumber.Count == 1)
		{
			return allKitchenOrdersByOrderIdAndSendNumber[0];
		}
		return allKitchenOrdersByOrderIdAndSendNumber.FirstOrDefault(ko => ko.Id == kitchenOrder.Id);
	}

	/// <summary>
	/// A null isComplete leaves the completion flag as it is; a value overwrites it.
	/// </summary>
	public static void SetKitchenOrderItemToRecalled(KitchenOrderItem kitchenOrderItem, bool? isComplete)
	{
		kitchenOrderItem.BumpDeviceId = 0;
		kitchenOrderItem.BumpQueueId = 0;
		kitchenOrderItem.BumpTime = DateTime.MinValue;
		kitchenOrderItem.IsRecalled = true;
		if (isComplete.HasValue)
		{
			kitchenOrderItem.IsComplete = isComplete.Value;
		}
    }

    public static void SetKitchenOrderToRecalled(decimal currentStateVersion, IKitchenQueueState kitchenQueueState, IKitchenOrder kitchenOrderToBeRecalled, DateTime lastRecallTime)
    {
        kitchenOrderToBeRecalled.BumpTime = DateTime.MinValue;
        kitchenOrderToBeRecalled.BumpDeviceId = 0;
        kitchenOrderToBeRecalled.BumpQueueId = 0;
        kitchenOrderToBeRecalled.IsRecalled = true;
        // The queue's last-recalled index is updated only when a real recall time, not
        // DateTime.MinValue, is passed.
        kitchenOrderToBeRecalled.LastRecallTimeWithRecallLastBumpedBehavior = lastRecallTime;

        if (kitchenOrderToBeRecalled.LastRecallTimeWithRecallLastBumpedBehavior != DateTime.MinValue)
        {
            kitchenQueueState.SetLastRecalledOrderKitchenQueueIndex(kitchenOrderToBeRecalled);
        }

        foreach (KitchenOrderItem kitchenOrderItem in kitchenOrderToBeRecalled.Items)
        {
            // Items get null, so their completion flags are kept.
            SetKitchenOrderItemToRecalled(kitchenOrderItem, null);
        }
    }

    public static void UpdateSentTimeAndSubsequentSendFlagOfSubsequentKitchenOrder(decimal stateVersion, IKitchenQueueState kitchenQueueState, IKitchenOrder kitchenOrder, PrioritizeSubsequentItems prioritizeSubsequentItemsOption, DateTime sentTime, DateTime registerOrderFirstSentTime)
	{
		// From 38.101 below 39, or 39.001 and up, the order counts as a subsequent send when the
		// queue's first kitchen order for the same register order is another one. Only EndOfQueue
		// fills an unset sent time.
		if ((stateVersion >= 38.101m && stateVersion < 39m) || stateVersion >= 39.001m)
		{
			KitchenOrder firstKitchenOrder = kitchenQueueState.KitchenOrders.Values.First(i => i.OrderId == kitchenOrder.OrderId);
			if (firstKitchenOrder != null)
			{
				if (firstKitchenOrder.Id != kitchenOrder.Id)
				{
					kitchenOrder.IsSubsequentSend = true;
				}
			}

			// This is necessary to prevent newly sent kitchen orders from assuming priority,
			// otherwise the older sent time value would be used.
			if (prioritizeSubsequentItemsOption == PrioritizeSubsequentItems.EndOfQueue)
			{
				if (kitchenOrder.SentTime == DateTime.MinValue)
				{
					kitchenOrder.SentTime = sentTime;
				}
			}
		}
		else if (prioritizeSubsequentItemsOption == PrioritizeSubsequentItems.EndOfQueue)
		{
			// Older versions act only under EndOfQueue, and only from 34.08 below 35.001 or from
			// 35.002 up. From 34.09, any other order for the same register order besides the first
			// sets the flag. From 34.11 an unset sent time is filled; from 34.09 below 34.11 it is
			// overwritten with registerOrderFirstSentTime. At exactly 34.08 neither step runs.
			if (stateVersion >= 35.002m || (stateVersion >= 34.08m && stateVersion < 35.001m))
			{
				if (stateVersion >= 34.09m)
				{
					int firstKitchenOrderId = kitchenQueueState.KitchenOrders.Values.FirstOrDefault(i => i.OrderId == kitchenOrder.OrderId)?.Id ?? 0;
					if (kitchenQueueState.KitchenOrders.Values.Count(i => i.Id != firstKitchenOrderId && i.OrderId == kitchenOrder.OrderId) > 0)
					{
						kitchenOrder.IsSubsequentSend = true;
					}
				}

				if (stateVersion >= 34.11m)
				{
					if (kitchenOrder.SentTime == DateTime.MinValue)
					{
						kitchenOrder.SentTime = sentTime;
					}
				}
				else if (stateVersion >= 34.09m && stateVersion < 34.11m)
				{
					kitchenOrder.SentTime = registerOrderFirstSentTime;
				}
			}
		}
	}

	[Obsolete("Currently only used by version protected code.")]
	public static void SetSendNumber(IState state, bool showUnsentOrders, long registerOrderId, IKitchenOrder kitchenOrder, short sendCount = 0)
	{
		if (state == null)
		{
			throw new ArgumentNullException(nameof(state));
		}
		if (kitchenOrder == null)
		{
			throw new ArgumentNullException(nameof(kitchenOrder));
		}
		// Kitchen orders of another register order are left unchanged.
		if (kitchenOrder.OrderId != registerOrderId)
		{
			return;
		}
		if (showUnsentOrders)
		{
			short maxKitchenOrderSendNumber = state.GetMaxKitchenOrderSendNumber(registerOrderId);
			short nextSendNumber = (short)(maxKitchenOrderSendNumber + 1);
			short sendNumber = 0;
			bool? isQueueUsingSendNumber = state.GetQueuesUsingSendNumber(registerOrderId, maxKitchenOrderSendNumber)?.Any((int q) => q.Equals(kitchenOrder.KitchenQueueId));
			// A new number, the max plus one, is taken when no send number exists yet (max 0), or
			// when this order's queue already used the max and the order has none. For example max
			// 2, queue used 2, SendNumber 0 gives 3; otherwise the max is reused.
			if ((isQueueUsingSendNumber.HasValue && isQueueUsingSendNumber.Value && kitchenOrder.SendNumber == 0) || maxKitchenOrderSendNumber == 0)
			{
				sendNumber = nextSendNumber;
			}
			else
			{
				sendNumber = maxKitchenOrderSendNumber;
			}
			kitchenOrder.SendNumber = sendNumber;
		}
		else
		{
			// Without unsent orders shown, sendCount is applied only to an order without a send
			// number.
			if (kitchenOrder.SendNumber == 0)
			{
				kitchenOrder.SendNumber = sendCount;
			}
		}
	}

    public static void MergeSendNumber(IKitchenOrder kitchenOrder, short sendNumber)
    {
        // Zero and negative numbers both throw.
        if (sendNumber <= 0)
        {
            throw new ArgumentException("sendNumber can't be less than 0");
        }
        // The first number is assigned directly; later ones are merged by the kitchen order
        // itself.
        if (kitchenOrder.SendNumber == 0)
        {
            kitchenOrder.SendNumber = sendNumber;
        }
        else
        {
            kitchenOrder.MergeSendNumber(sendNumber);
        }
    }

    public static void SetSendNumber(IKitchenOrder kitchenOrder, short nextSendNumber)
    {
        if (nextSendNumber <= 0)
        {
            throw new ArgumentException("nextSendNumber can't be less than 0");
        }
        // An existing send number is kept; only an unset one (0) is replaced.
        if (kitchenOrder.SendNumber == 0)
        {
            kitchenOrder.SendNumber = nextSendNumber;
        }
    }
}

public class StateProcessorHelper
{
    public static void ApplyKitchenViewReroute(IEnumerable<KitchenTerminalState> kitchenTerminalStates, int viewId, int toQueueId, bool persistAtEndOfDay)
    {
        // A null collection does nothing; each terminal's primary and secondary view states are
        // both checked.
        if (kitchenTerminalStates == null)
        {
            return;
        }
        foreach (var kitchenTerminalState in kitchenTerminalStates)
        {
            ApplyKitchenViewRerouteOnKitchenViewState(kitchenTerminalState.PrimaryKitchenViewState, viewId, toQueueId, persistAtEndOfDay);
            ApplyKitchenViewRerouteOnKitchenViewState(kitchenTerminalState.SecondaryKitchenViewState, viewId, toQueueId, persistAtEndOfDay);
        }
    }

    public static void ApplyKitchenViewRerouteOnKitchenViewState(KitchenViewState kitchenViewState, int viewId, int toQueueId, bool persistAtEndOfDay)
    {
        // Null view states and views with another id are left unchanged.
        if (kitchenViewState == null || kitchenViewState.KitchenViewId != viewId)
        {
            return;
        }
        kitchenViewState.QueueIdRerouted = toQueueId;
        kitchenViewState.PersistAtEndOfDay = persistAtEndOfDay;
    }
}
}
