using System.Linq;
using Pos.Exceptions;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Processing.Helpers;
using Pos.State.Processing.Tasks;

namespace Pos.State.Processing.EventProcessors
{
	/// <summary>
	/// Handles a kitchen display bump for state versions before 51, marking the item bumped and
	/// forwarding it to other queues in the bump-to video group.
	/// </summary>
	public class BumpItemEventPre51Processor : EventProcessor, IEventProcessorWithEventArgs<ItemBumpedEventArgs>
	{
		private readonly BumpItemEvent _event;
		private readonly ILocationSettings _settings;
		private readonly IState _state;

		public BumpItemEventPre51Processor(BumpItemEvent @event, 
			ILocationSettings settings, 
			IState state)
		{
			_event = @event;
			_settings = settings;
			_state = state;
		}

		/// <summary>
		/// The version comes from the event rather than live state, so every check below follows
		/// the version of the sender.
		/// </summary>
		private decimal CurrentStateVersion => _event.Version;

		public ItemBumpedEventArgs EventArgs { get; private set; }

		protected override void Process()
		{
			// The cast throws if the terminal exists but is not a kitchen terminal; only a null
			// result reaches the check below.
			var terminal = (KitchenTerminalState)_state.GetTerminalState(_event.TerminalId);
			if (terminal == null)
				throw new InvalidTerminalException();

			var queueId = terminal.UseQueueId;
			var queue = _state.KitchenQueues.GetById(queueId);
			if (queue == null)
				throw new InvalidKitchenQueueException();

			var queueState = _state.GetKitchenQueueState(queueId);
			var kitchenOrder = queueState.GetKitchenOrderByKitchenOrderId(_event.KitchenOrderId);
			if (kitchenOrder == null)
				throw new InvalidKitchenOrderException(_event.KitchenOrderId);

			//If order is not in state we will still allow the bump to occur because there might be bags to bump.
			//The order will not exist if the bag item is for a different order
			//that is dining in, was served at a future date, and has a new order id.
			var order = _state.Orders.GetById(_event.OrderId);

			//For this to be removed Syrator.POS.Server and KDS would need to be released atleast 20% once more to remove backwards compatibility for sending in the OrderItemId (311 or earlier)
			var kitchenItem = (KitchenOrderItem)kitchenOrder.Items.GetById(_event.OrderItemId);
			if (kitchenItem == null)
				throw new InvalidKitchenOrderItemException();

			kitchenItem.BumpDeviceId = _event.TerminalId;
			kitchenItem.BumpTime = _event.Created;

			if (KitchenOrderHelper.IsKitchenItemComplete(_state, _settings, kitchenOrder, kitchenItem))
			{
				KitchenOrderHelper.CompleteKitchenItem(_state, _settings, kitchenOrder.OrderId, kitchenItem, true);
			}

			// The kitchen order itself is stamped as bumped only once it has been sent and every
			// item is bumped.
			if (kitchenOrder.IsSent && !kitchenOrder.HasUnBumpedItems)
			{
				kitchenOrder.BumpTime = _event.Created;
				kitchenOrder.BumpDeviceId = _event.TerminalId;
			}

			// Without an order, only the kitchen item bump is kept; no forwarding and no EventArgs
			// are produced.
			if (order == null)
				return;

			OrderItemBase orderItem;
			
			//this check is actually on the same version for 4.9.1.0-beta13, 4.9.2.0-beta8, 4.9.3.0 (MergePosAndKdsStates branch), 4.9.3.0-beta6 and above are fixed this way
			if ((CurrentStateVersion >= 31.9921m && CurrentStateVersion < 32.00m) || CurrentStateVersion >= 32.11m)
			{
				//these are all the new state version that include the mergePosKdsState features
				orderItem = order.GetOrderItemBaseById(_event.OrderItemId, CurrentStateVersion);
				if (orderItem == null)
					throw new InvalidOrderItemException();
			}
			else
			{
				orderItem = order.GetOrderItemById(_event.OrderItemId, CurrentStateVersion);
				//This if statement was here because bags will bump items that don't exist in the online order.
				//This is still required because some locations may be running old version of the KDS for an extended period of time.
				//However, as long as linked bags exists as separate order items this will continue to work.
				//If linked bags is removed, this if statement should no longer be needed.
				if (CurrentStateVersion >= 31.1m && orderItem == null)
					throw new InvalidOrderItemException();
			}

			if (queue.BumpToVideoGroupId != 0)
			{
				var videoGroup = _settings.VideoGroups.GetById(queue.BumpToVideoGroupId);
				if (videoGroup == null)
					throw new InvalidKitchenVideoGroupException();

				var otherActiveQueuesInVideoGroup = new IdList();
				foreach (var id in videoGroup.KitchenQueueIds)
				{
					// A queue counts as needing the item when it lacks the matching order for this
					// send number, or, from version 20, lacks this item within it.
					var otherKitchenOrder = _state.GetKitchenQueueState(id).KitchenOrders.Values.FirstOrDefault(i => i.OrderId == order.Id && i.SendNumber == kitchenOrder.SendNumber);

					if (CurrentStateVersion >= 20.0m)
					{
						if (otherKitchenOrder == null || otherKitchenOrder.Items.Any(x => x.Id == _event.OrderItemId) == false)
						{
							otherActiveQueuesInVideoGroup.Add(id);
						}
					}
					else
					{
						if (otherKitchenOrder == null)
						{
							otherActiveQueuesInVideoGroup.Add(id);
						}
					}
				}

				// Nothing is forwarded when every queue in the group already has the item.
				if (otherActiveQueuesInVideoGroup.Count > 0)
				{
					var task = new AddItemToKitchenQueueTask(_event, order, _event.Created, kitchenOrder.DestinationId, _state, CurrentStateVersion, _settings);
					task.Execute(new[] { new OrderItemData(orderItem, kitchenItem.OriginalParentId) }, kitchenOrder.SendNumber, kitchenOrder.IsSent, otherActiveQueuesInVideoGroup);
				}
			}

			// Below version 31.1 EventArgs stays null because orderItem may be missing.
			if (CurrentStateVersion >= 31.1m)
			{
				//Ensuring we are using the top level parent
				var parentOrderItem = (CurrentStateVersion >= 31.9921m && CurrentStateVersion < 32.00m) || CurrentStateVersion >= 32.11m
					? order.GetParentOrderItem(orderItem, CurrentStateVersion)
					: (OrderItem)orderItem;

				//the additional state version checks are included because we had a state restore bug at various points of the ~3.5 and ~3.4 version that is fixed and need the exception on the dev branch.
				if ((CurrentStateVersion >= 35.0330m && CurrentStateVersion < 36.0010m) ||
					(CurrentStateVersion >= 36.0270m && CurrentStateVersion < 37.0000m) ||
					CurrentStateVersion >= 37.0030m)
				{
					if (parentOrderItem == null)
						throw new InvalidOrderItemException();
				}

				// Sent and fire times come from the top-level parent item, not the bumped child.
				EventArgs = new ItemBumpedEventArgs(orderItem.Id, order, kitchenOrder, _event.TerminalId,
					parentOrderItem.SentTime, parentOrderItem.FireTime, _event.Created);
			}
		}

		protected override void Validate()
		{
		}
	}
}
