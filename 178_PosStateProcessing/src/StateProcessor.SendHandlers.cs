/*
 * Handles the events that seat a party, send orders, whole parties or chosen items to the kitchen,
 * and start editing sent items. Each Process method casts the base event to its concrete type,
 * looks up the party or order in State, and throws if a required lookup fails. It then mutates
 * that state and finishes with some of RecalculateOrder, OnOrderModified and UpdateKitchenOrders.
 * All send handlers meet in ProcessSendOrderHelper, which assigns lane and till numbers, marks
 * items sent, syncs kitchen order items, prints chits and sets kitchen send numbers and queue
 * indices. Many steps branch on CurrentStateVersion, so the same event can produce different state
 * depending on the state version in effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Exceptions;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Partying;
using Pos.State.Processing.Helpers;

namespace Pos.State.Processing
{
	public partial class StateProcessor : IStateProcessor
	{
		/// <summary>
		/// Both lookups throw before any state is touched, so an event with an unknown party or
		/// employee changes nothing. The new order is created and attached before the tables are
		/// seated.
		/// </summary>
		private void ProcessSeatParty(EventBase theEventBase)
		{
			SeatPartyEvent theEvent = (SeatPartyEvent) theEventBase;
			Party party = State.Parties.GetById(theEvent.PartyId);
			if (party is null)
				throw new InvalidPartyException();

			Employee employee = Settings.Employees.GetById(theEvent.EmployeeId);
			if (employee is null)
				throw new InvalidEmployeeException();

			State.IsEmployeeTraining(employee.Id);

			// Now we create an order to start ordering for the party
			Order order = AddOrderToParty(theEvent.TerminalId, theEvent.EmployeeId, 0, 0, theEvent.PartyId, theEvent.PartyId, theEvent.Created, 0, theEvent.OrderGuid);

			party.AddOrder(order);

			party.Status = PartyStatus.Seated;
			party.SeatedTime = theEvent.Created;
			//for backwards compat! If this is a new party, the party is guaranteed to only have one table; but a loaded old party could have multiple tables...
			party.TableId = theEvent.TableIds.First();
			// Now we seat all the tables.
			foreach(int TableId in theEvent.TableIds)
			{
				// TableId is overwritten on each pass, so the party ends up holding the last table
				// in the list. For example, TableIds {5, 7} leaves TableId 7. It is set even for
				// tables that have no table state.
				party.TableId = TableId;
				TableState tableState = State.GetTableState(TableId);
				// Tables without a TableState are skipped without error. OwnerEmployeeId is
				// overwritten for every table whose station state exists, so the last such table's
				// station employee wins.
				if (tableState is object)
				{
					tableState.Status = TableStatus.Seated;
					tableState.PartyId = theEvent.PartyId;

					StationState stationState = State.GetStationState(tableState.StationId);
					if(stationState is object)
					{
						party.OwnerEmployeeId = stationState.CurrentEmployeeId;
					}
				}
			}

			//if we're seating from waitlist, we now need to remove the party from waitlist
			if(party.WaitListEntryId != Guid.Empty)
			{
				// A party that did not come from the waitlist has an empty WaitListEntryId and
				// skips this removal.
				State.WaitList.Remove(party.WaitListEntryId);
			}

			// Raised once, after the party, tables and waitlist are all updated.
			OnOrderModified(order, theEvent.Created);
		}

		/// <summary>
		/// The order-send event processor runs before the order is read here. The order is not
		/// null-checked, so the event must name an existing order.
		/// </summary>
		private void ProcessSendOrder(EventBase theEventBase)
		{
			var theEvent = (SendOrderEvent)theEventBase;

			_eventProcessorFactory.CreateOrderSendEventProcessor(theEvent.OrderId, theEvent.EmployeeId, theEvent.DestinationId).Execute();

			Order order = State.Orders.GetById(theEvent.OrderId);

			int laneId;
			// From 42.0030 on, a future order keeps its own lane and falls back to the configured
			// future-ordering lane only when its LaneId is 0. Earlier versions always use the
			// configured lane for future orders. Example: a future order with LaneId 3 gets lane 3
			// at 42.0030 but the configured lane at 41.
			if (State.CurrentStateVersion >= 42.0030m)
			{
				laneId = order.IsFutureOrder && order.LaneId == 0 ? Settings.Options.FutureOrdering.LaneId : order.LaneId;
			}
			else
			{
				laneId = order.IsFutureOrder ? Settings.Options.FutureOrdering.LaneId : order.LaneId;
			}

			// Future orders skip the normal order number; any number they get comes from the lane
			// inside the helper.
			if (!order.IsFutureOrder)
			{
				SetNormalOrderNumber(theEvent.OrderNumber, order, theEvent.Created);
			}

			// allItems is true, so the helper sends every sendable item and never reads the null
			// item-id list.
			ProcessSendOrderHelper(theEvent, order, laneId, theEvent.Created, theEvent.DestinationId, true, null, theEvent.TerminalId, theEventBase.EmployeeId);

			// Combos are auto-created during recalculation only for state versions below 30.
			Action<OrderCalculator> calcOptions = i => i.CanAutoCreateCombos = CurrentStateVersion < 30.0m;
			RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId, calcOptions);

			// The helper already called this once before recalculation; it runs again after
			// RecalculateOrder.
			UpdateKitchenOrders(order);
		}

		/// <summary>
		/// Shared by all send handlers. When allItems is true every sendable item is considered and
		/// orderItemIds is ignored; when it is false, orderItemIds must be non-null and lists the
		/// items to send. It finishes by applying deposits, setting IsFired, LastSendTime and
		/// SendCount, and updating kitchen orders.
		/// </summary>
		private void ProcessSendOrderHelper(EventBase theEvent, Order order, int laneId, DateTime sendTime, int destinationId, bool allItems, IdList orderItemIds, int terminalId, int employeeId)
		{
			// The party is not null-checked; the order's PartyId must resolve.
			Party party = State.Parties.GetById(order.PartyId);
			// If this order is not a walkout assign a lane number will be 0 if not sent
			if(((!party.IsTab && party.TableId == 0) || order.IsFutureOrder))
			{
				// Reached only for non-tab parties with no table, or for any future order. A
				// laneId of 0 leaves the order without a lane number.
				if (laneId != 0)
				{
					order.LaneId = laneId;
					// Inside this version window the order keeps its existing Number, and the
					// party takes it as its lane number only if it has none yet. Outside the
					// window a new lane number is drawn only when Number is -1, so resending an
					// already numbered order keeps its number.
					if (CurrentStateVersion >= 38.0170m && CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
					{
						// we need to NOT assign a new lane number when the party already has one,
						// which happens when we seat "Call On Deck"
						if (party.LaneNumber <= 0)
						{
							order.LastSendTime = sendTime;
							party.LaneNumber = order.Number;
						}
					}
					else if (order.Number == -1)
					{
						// The lane state is not null-checked, so laneId must name an existing
						// lane.
						int orderNumber = State.GetLaneState(laneId).GetNextOrderNumber();
						order.Number = orderNumber;
						order.LaneId = laneId;
						order.LastSendTime = sendTime;
						party.LaneNumber = orderNumber;
					}
				}
			}

			// Assign a TillNumber if employee is part of a Till Group and has a blank TillNumber.
			if(order.TillNumber == 0 && order.OwnerId != 0 && employeeId != 0)
			{
				// The till number is filled only when it is still 0, the order has an owner and
				// the employee is known.
				order.TillNumber = State.GetEmployeeTillNumber(employeeId, terminalId);
			}
			// Collects the items passed to PrintChits, matched against kitchen orders, and, in
			// older versions, marked sent after the loop.
			OrderItems itemsToSend = new OrderItems();
			if(allItems)
			{
				foreach(OrderItem item in order.Entries.Items)
				{
					if(item.CanSend(State.CurrentStateVersion))
					{
                        // By precedence this reads (version ≥ 40.0080 and not held) or version <
                        // 40.0080. From 40.0080, held items are left out of itemsToSend and so are
                        // not printed; earlier versions include them.
                        if (CurrentStateVersion >= 40.0080m && !item.Held || CurrentStateVersion < 40.0080m)
                        {
                            itemsToSend.Add(item);
                        }
                        // In these versions items are marked sent inside the loop. The remaining
                        // versions mark itemsToSend after the loop (see the check at 278).
                        if (CurrentStateVersion >= 39.0660m || (CurrentStateVersion >= 38.1210m && CurrentStateVersion < 39.0000m))
                        {
                            SetOrderItemToSentState(item);
                        }
						// Non-held items get the destination and send time. Held items only
						// receive a SentTime the first time, and their destination is left
						// unchanged.
						if(!item.Held)
						{
							item.DestinationId = destinationId;
							item.SentTime = sendTime;
							// Both branches together mean any version ≥ 38.1000 passes false as
							// the extra argument.
							if ((CurrentStateVersion >= 38.1000m && CurrentStateVersion < 39.0000m) || CurrentStateVersion >= 39.0000m)
							{
								UpdateKitchenOrderItems(theEvent, order, item, sendTime, destinationId, false);
							}
							else
							{
								UpdateKitchenOrderItems(theEvent, order, item, sendTime, destinationId);
							}
							// Only kitchen orders for which CanShowUnsentOrder is true get their
							// items stamped with the send time and taken out of editing.
							if ((CurrentStateVersion >= 38.1050m && CurrentStateVersion < 39.0000m) || CurrentStateVersion >= 39.0520m)
							{
								List<KitchenOrderItem> kos = GetKitchenItemsForOrderItem(order.Id, item.Id);
								foreach(KitchenOrderItem kitchenOrderItem in kos)
								{
									int kitchenOrderId = kitchenOrderItem.KitchenOrderId;
									if(CanShowUnsentOrder(kitchenOrderId))
									{
										kitchenOrderItem.SentTime = sendTime;
										kitchenOrderItem.IsEditing = false;
										// WasEdited accumulates by OR with the item's editing
										// flag; in the newer windows it is then replaced outright
										// by item.IsEdited.
										kitchenOrderItem.WasEdited = (kitchenOrderItem.WasEdited || item.IsEditing);
										if (CurrentStateVersion >= 39.0660m || (CurrentStateVersion >= 38.1210m && CurrentStateVersion < 39.0000m))
										{
											kitchenOrderItem.WasEdited = item.IsEdited;
										}
									}
								}
							}
						}
						else
						{
							if(item.SentTime == DateTime.MinValue)
							{
								item.SentTime = sendTime;
							}
						}
                    }
				}
			}
			else
			{
				// Unlike the all-items path, held items that pass CanSend are added to
				// itemsToSend. The Held check below runs even for items that fail CanSend.
				// GetOrderItemById is not null-checked, so every id must exist on the order.
				foreach(int itemId in orderItemIds)
				{
					OrderItem orderItem = order.GetOrderItemById(itemId, _currentEvent.Version);
					if(orderItem.CanSend(State.CurrentStateVersion))
					{
						itemsToSend.Add(orderItem);
						if (CurrentStateVersion >= 39.0660m || (CurrentStateVersion >= 38.1210m && CurrentStateVersion < 39.0000m))
						{
							SetOrderItemToSentState(orderItem);
						}
					}
					if(!orderItem.Held)
					{
						orderItem.DestinationId = destinationId;
						orderItem.SentTime = sendTime;
						// This path uses the 38.1050 and 39.0520 boundaries for the extra
						// argument, whereas the all-items path switches at 38.1000.
						if ((CurrentStateVersion >= 38.1050m && CurrentStateVersion < 39.0000m) || CurrentStateVersion >= 39.0520m)
						{
							UpdateKitchenOrderItems(theEvent, order, orderItem, sendTime, destinationId, false);
						}
						else
						{
							UpdateKitchenOrderItems(theEvent, order, orderItem, sendTime, destinationId);
						}
						if ((CurrentStateVersion >= 38.1050m && CurrentStateVersion < 39.0000m) || CurrentStateVersion >= 39.0520m)
						{
							List<KitchenOrderItem> kos = GetKitchenItemsForOrderItem(order.Id, orderItem.Id);
							foreach (KitchenOrderItem kitchenOrderItem in kos)
							{
								int kitchenOrderId = kitchenOrderItem.KitchenOrderId;
								if (CanShowUnsentOrder(kitchenOrderId))
								{
									kitchenOrderItem.SentTime = sendTime;
									kitchenOrderItem.IsEditing = false;
									kitchenOrderItem.WasEdited = (kitchenOrderItem.WasEdited || orderItem.IsEditing);
									if (CurrentStateVersion >= 39.0660m || (CurrentStateVersion >= 38.1210m && CurrentStateVersion < 39.0000m))
									{
										kitchenOrderItem.WasEdited = orderItem.IsEdited;
									}
								}
							}
						}
					}
					else
					{
						if(orderItem.SentTime == DateTime.MinValue)
						{
							orderItem.SentTime = sendTime;
						}
					}
				}
			}
			// Stamps this order's kitchen order items in every queue. In a partial send, only
			// items whose Id or OriginalParentId is in orderItemIds are stamped. When allItems is
			// true, the null list is never touched because of short-circuit evaluation.
			if ((CurrentStateVersion >= 38.1080m && CurrentStateVersion < 39.0000m) || CurrentStateVersion >= 39.0550m)
			{
				foreach (KitchenQueue kitchenQueue in State.KitchenQueues.Values)
				{
					IEnumerable<KitchenOrder> kitchenOrders = State.GetKitchenQueueState(kitchenQueue.Id).KitchenOrders.Values.Where((i) => i.OrderId == order.Id);
					foreach (KitchenOrder kitchenOrder in kitchenOrders)
					{
						IEnumerable<KitchenOrderItem> kitchenOrderItems = kitchenOrder.Items.Where((i) => allItems || (orderItemIds.Contains(i.Id) || orderItemIds.Contains(i.OriginalParentId)));
						foreach (KitchenOrderItem kitchenOrderItem2 in kitchenOrderItems)
						{
							kitchenOrderItem2.SentTime = sendTime;
							kitchenOrderItem2.IsEditing = false;
						}
					}
				}
			}

			// Chits are printed only for live events. Events processed with FromLoad or FromSync
			// skip printing, so replaying or syncing does not print again.
			if(State.PrintHost is object && !_currentEventProcessOptions.HasFlag(EventProcessOptions.FromLoad) && !_currentEventProcessOptions.HasFlag(EventProcessOptions.FromSync))
			{
				RunExternalLogic(() => { State.PrintHost.PrintChits(order, itemsToSend, destinationId, terminalId, false, LoggerFactory); });
			}


			short number = 0;
			// FirstSendTime is set only on the first send and is later passed to the
			// subsequent-order helper.
			if (order.FirstSendTime == DateTime.MinValue)
			{
				order.FirstSendTime = sendTime;
			}
			// In these versions number starts at SendCount; otherwise it starts at SendCount + 1.
			// Example: with SendCount 2, number starts at 2 or 3.
			if ((CurrentStateVersion >= 38.1010m && CurrentStateVersion < 39.0000m) || CurrentStateVersion >= 39.0080m)
			{
				number = order.SendCount;
			}
			else
			{
				number = (short)(order.SendCount + 1);
			}
			// Versions below 38.1210, and 39.0000 up to 39.0660, mark items sent here, after the
			// kitchen sync, instead of inside the item loop.
			if (CurrentStateVersion < 39.0660m)
			{
				if (CurrentStateVersion < 38.1210m || CurrentStateVersion >= 39.0000m)
				{
					foreach (OrderItem itemToSend in itemsToSend)
					{
						SetOrderItemToSentState(itemToSend);
					}
				}
			}

			// Computed once, before any kitchen order changes, as one more than the highest
			// existing send number for the order. Example: a highest value of 2 gives 3.
			short kitchenOrderSendNumber = (short)(this.State.GetMaxKitchenOrderSendNumber(order.Id) + 1);

			foreach (KitchenQueue kitchenQueue2 in State.KitchenQueues.Values)
			{
				IKitchenQueueState kitchenQueueState = State.GetKitchenQueueState(kitchenQueue2.Id);
				// In these windows number is reset for each queue, so increments made while
				// processing one queue do not carry over to the next.
				if ((CurrentStateVersion >= 38.1220m && CurrentStateVersion < 39.0000m)
					|| CurrentStateVersion >= 39.0670m)
				{
					number = (short)(order.SendCount + 1);
				}
				else if ((CurrentStateVersion >= 38.1040m && CurrentStateVersion < 38.1220m)
					|| (CurrentStateVersion >= 39.0500m && CurrentStateVersion < 39.0670m))
				{
					number = order.SendCount;
				}
				foreach(KitchenOrder ko in kitchenQueueState.KitchenOrders.Values)
				{
                    // From 39.0300 this is true when the kitchen order holds any item whose ItemId
                    // matches an item in this send.
                    bool OrderItemIdIsInList = this.CurrentStateVersion >= 39.0300m &&
                        ko.Items.Any((ki) => itemsToSend.Any((s) => s.ItemId == ki.ItemId));


					if (ko.OrderId == order.Id)
					{
                        // A kitchen order of this order is processed if it is unsent, or if it
                        // belongs to the current send count and shares an item with this send.
                        if (!ko.IsSent ||
                            (order.SendCount == ko.SendNumber && OrderItemIdIsInList) )
                        {
                            KitchenQueue kQueue = Settings.KitchenQueues.GetById(ko.KitchenQueueId);
                            // SentTime is overwritten unless the queue shows unsent orders and
                            // already has a time. A queue missing from Settings counts as not
                            // showing them.
                            if (!(kQueue?.ShowUnsentOrders == true) || ko.SentTime == DateTime.MinValue)
                            {
                                ko.SentTime = sendTime;
                            }

                            // This is equivalent to version ≥ 37.0100. SentFromRegisterTime is set
                            // only once.
                            if (CurrentStateVersion >= 38.0000m || (CurrentStateVersion < 38.0000m && CurrentStateVersion >= 37.0100m))
                            {
                                if (ko.SentFromRegisterTime.HasValue == false)
                                {
                                    ko.SentFromRegisterTime = sendTime;
                                }
                            }

                            KitchenOrderHelper.UpdateSentTimeAndSubsequentSendFlagOfSubsequentKitchenOrder(CurrentStateVersion,
                                                                                                            kitchenQueueState,
                                                                                                            ko,
                                                                                                            kitchenQueue2.PrioritizeSubsequentItems,
                                                                                                            sendTime,
                                                                                                            order.FirstSendTime);
                            // In these windows each processed kitchen order gets the next number,
                            // and IsSent is not set in this branch. Example: number 2 gives the
                            // first kitchen order 3 and the next 4.
                            if ((CurrentStateVersion >= 38.1010m && CurrentStateVersion < 38.1220m)
                                || (CurrentStateVersion >= 39.0080m && CurrentStateVersion < 39.0670m))
                            {
                                ko.SendNumber = (short)++number;
                            }
                            else
                            {
                                // Newest versions merge in the per-order kitchenOrderSendNumber,
                                // middle versions set number directly, and older versions set a
                                // number only when SendNumber is still 0.
                                if (this.State.CurrentStateVersion >= 39.0880m || (this.State.CurrentStateVersion >= 38.1350m && this.State.CurrentStateVersion < 39.0000m))
                                {
                                    KitchenOrderHelper.MergeSendNumber(ko, kitchenOrderSendNumber);
                                }
                                else if ((this.State.CurrentStateVersion >= 38.1320m && this.State.CurrentStateVersion < 39.0000m)
                                    || this.State.CurrentStateVersion >= 39.0850m)
                                {
                                    KitchenOrderHelper.SetSendNumber(ko, number);
                                }
                                else if (ko.SendNumber == 0)
                                {
                                    KitchenOrderHelper.SetSendNumber(this.State, kQueue?.ShowUnsentOrders ?? false, order.Id, ko, number);
                                }

                                ko.IsSent = true;
                            }

                            ko.DestinationId = destinationId;
                            bool showUnsentOrders = kQueue?.ShowUnsentOrders ?? false;

                            // Rush state is copied to the kitchen order only in these two narrow
                            // version windows.
                            if ((this.State.CurrentStateVersion >= 36.0190m && this.State.CurrentStateVersion < 36.0210m)
                                || (this.State.CurrentStateVersion >= 37.0000m && this.State.CurrentStateVersion < 37.0010m))
                            {
                                if (order.OrderRushed && (!ko.OrderRushed) && (ko.IsSent || showUnsentOrders))
                                {
                                    ko.OrderRushed = true;
                                    ko.RushedTime = order.OrderRushedTime;
                                    kitchenQueueState.SetRushOrderKitchenQueueIndex(ko, order.CellDestination);
                                }
                            }

                            // Queues that show unsent orders keep their current position; all
                            // others get a new queue index.
                            if (!showUnsentOrders)
                            {
                                // set the index of the kitchen order in the list 
                                if (this.CurrentStateVersion >= 45.0030m || (this.CurrentStateVersion >= 44.0200m && this.CurrentStateVersion < 45.0000m))
                                {
                                    // From 44.0200 (below 45) and from 45.0030, the expediter
                                    // priority comes from the OrderSequencing option instead of
                                    // PrioritizeExpediterOnlyOrders.
                                    bool isExpediterToSendFirstOfBOH = this.Settings.Options.Kitchen.OrderSequencing == OrderSequencingTypes.PrioritizeExpeditorOnlyItems &&
                                                                       kitchenQueue2.IsExpediter;
                                    kitchenQueueState.SetKitchenQueueIndex(ko,
                                                                            order,
                                                                            isExpediterToSendFirstOfBOH,
                                                                            kitchenQueue2.PrioritizeSubsequentItems);
                                }
                                else
                                {
                                    bool prioritizeExpediterOnlyOrders = this.Settings.Options.Kitchen.PrioritizeExpediterOnlyOrders &&
                                                                         kitchenQueue2.IsExpediter;
                                    kitchenQueueState.SetKitchenQueueIndex(ko,
                                                                            order,
                                                                             prioritizeExpediterOnlyOrders,
                                                                             kitchenQueue2.PrioritizeSubsequentItems);
                                }
                            }
                        }
					}
				}
			}
			
			// SendCount takes the final value of number. Example: SendCount 2 at version ≥ 39.0670
			// gives number 3, so SendCount becomes 3. In the incrementing windows it ends at the
			// last number assigned.
			ApplyOrderDeposits(order);

			order.IsFired = true;
			order.LastSendTime = sendTime;
			order.SendCount = (short)number;
			UpdateKitchenOrders(order);
		}

		/// <summary>
		/// Sends only the listed items. The party is not null-checked, and the lane must exist only
		/// for non-tab parties without a table, otherwise InvalidLaneException is thrown.
		/// </summary>
		private void ProcessSendOrderItems(EventBase theEventBase)
		{
			var theEvent = (SendOrderItemsEvent)theEventBase;

			Order order = State.Orders.GetById(theEvent.OrderId);
			if (order is null)
				throw new InvalidOrderException();

			Party party = State.Parties.GetById(order.PartyId);
			int laneId = order.LaneId;
			LaneState laneState = State.GetLaneState(laneId);

			Job job = State.GetCurrentJob(theEventBase.EmployeeId);
			if(!party.IsTab && party.TableId == 0)
			{
				if(laneState is null)
					throw new InvalidLaneException();
				// The lane used here is the order's own LaneId, not the configured future-ordering
				// lane.
				if(order.IsFutureOrder)
				{
					if (CurrentStateVersion >= 38.0170m && CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
					{
						party.LaneNumber = order.Number;
					}
					else
					{
						int number = laneState.GetNextOrderNumber();
						order.Number = number;
						party.LaneNumber = number;
					}
					laneState.AddParty(party);
				}
			}


			// The destination is stored on the order before the helper runs; the helper also
			// stamps it on each non-held item.
			order.DestinationId = theEvent.DestinationId;
			if (!order.IsFutureOrder)
			{
				SetNormalOrderNumber(theEvent.OrderNumber, order, theEvent.Created);
			}

			// allItems is false, so theEvent.OrderItems must list the ids to send.
			ProcessSendOrderHelper(theEvent, order, laneId, theEvent.Created, theEvent.DestinationId, false, theEvent.OrderItems, theEvent.TerminalId, theEvent.EmployeeId);

			RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);

			OnOrderModified(order, theEvent.Created);
		}

		/// <summary>
		/// Sends every order of the party in ascending order Number. The party itself is not
		/// null-checked.
		/// </summary>
		private void ProcessSendParty(EventBase theEventBase)
		{
			var theEvent = (SendPartyEvent)theEventBase;

			Party party = State.Parties.GetById(theEvent.PartyId);
			foreach(Order order in party.Orders.Values.OrderBy(o => o.Number))
			{
				if(order is null)
					throw new InvalidOrderException();
				// Lane choice matches ProcessSendOrder: from 42.0030 a future order keeps a
				// non-zero LaneId, and older versions always use the configured lane.
				int laneId = order.LaneId;
				if (State.CurrentStateVersion >= 42.0030m)
				{
					if (order.IsFutureOrder && order.LaneId == 0)
					{
						laneId = Settings.Options.FutureOrdering.LaneId;
					}
				}
				else
				{
					if (order.IsFutureOrder)
					{
						laneId = Settings.Options.FutureOrdering.LaneId;
					}
				}

				LaneState laneState = State.GetLaneState(laneId);

				// The lane requirement depends on the employee's current job location, not on the
				// party's tab or table state as in ProcessSendOrderItems.
				if(State.GetCurrentJob(theEventBase.EmployeeId).LocationType == LocationType.QuickService)
				{
					if(laneState is null)
						throw new InvalidLaneException();
					if(order.IsFutureOrder)
					{
						if (CurrentStateVersion >= 38.0170m && CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
						{
							party.LaneNumber = order.Number;
						}
						else
						{
							int number = laneState.GetNextOrderNumber();
							order.Number = number;
							party.LaneNumber = number;
						}
						// Several future orders of one party can reach this point, so the party is
						// added to the lane only once.
						if (!laneState.Parties.Keys.Contains(party.Id))
						{
							laneState.AddParty(party);
						}
					}
				}

				// Each order is sent to its own stored DestinationId.
				ProcessSendOrderHelper(theEvent, order, laneId, theEvent.Created, order.DestinationId, true, null, theEvent.TerminalId, theEventBase.EmployeeId);

				RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);

				OnOrderModified(order, theEvent.Created);
			}
		}

		/// <summary>
		/// Only flags the reminder as sent; the order's FutureOrder must be non-null.
		/// </summary>
		private void ProcessSendReminderEmail(EventBase theEventBase)
		{
			var theEvent = (SendReminderEmailEvent)theEventBase;
			Order order = State.Orders.GetById(theEvent.OrderId);
			if(order is null)
				throw new InvalidOrderException();
			order.FutureOrder.ReminderEmailSent = true;
			OnOrderModified(order, theEvent.Created);
		}

		private void ProcessSendWithDestination(EventBase theEventBase)
		{
			var theEvent = (SendWithDestinationEvent)theEventBase;
			Order order = State.Orders.GetById(theEvent.OrderId);
			if(order is null)
				throw new InvalidOrderException();
			Party party = State.Parties.GetById(order.PartyId);

			Job job = State.GetCurrentJob(theEvent.EmployeeId);
			int laneId = 0;
			// From version 12 only an unsent future order sent by a QuickService job gets a lane.
			// Below 12, the configured future-ordering lane is always passed to the helper, and
			// QuickService jobs require that lane to exist.
			if(CurrentStateVersion >= 12.0m)
			{
				// Only an unsent future order sent from a lane gets a lane; otherwise laneId
				// stays 0 and the helper assigns no lane number.
				if(job.LocationType == LocationType.QuickService && order.IsFutureOrder && !order.Sent)
				{
					//this is an assignment to a temp location (future order lane) and it needs a number!
					if (State.CurrentStateVersion >= 42.0030m)
					{
						laneId = order.LaneId == 0 ? Settings.Options.FutureOrdering.LaneId : order.LaneId;
					}
					else
					{
						laneId = Settings.Options.FutureOrdering.LaneId;
					}
				}
			}
			else
			{
				laneId = Settings.Options.FutureOrdering.LaneId;
				LaneState laneState = State.GetLaneState(laneId);
				if(job.LocationType == LocationType.QuickService)
				{
					if(laneState is null)
						throw new InvalidLaneException();
					if(order.IsFutureOrder && !order.Sent)
					{
						//this is an assignment to a temp location (future order lane) and it needs a number!
						int number = laneState.GetNextOrderNumber();
						order.Number = number;
						party.LaneNumber = number;
						laneState.AddParty(party);
					}
				}
			}
			// SetOrderDestination is used from 32.01 and in the 31.96–32.00 window; other versions
			// only set the field.
			if ((CurrentStateVersion >= 32.01m) || (CurrentStateVersion >= 31.96m && CurrentStateVersion < 32.00m))
			{
				SetOrderDestination(theEvent, order, theEvent.DestinationId, theEvent.Created);
			}
			else
			{
				order.DestinationId = theEvent.DestinationId;
			}
			ProcessSendOrderHelper(theEvent, order, laneId, theEvent.Created, theEvent.DestinationId, true, null, theEvent.TerminalId, theEvent.EmployeeId);
			RecalculateOrder(order, theEvent.EmployeeId, theEvent.Created, theEvent.TerminalId);
			OnOrderModified(order, theEvent.Created);
			// Runs after OnOrderModified, unlike ProcessSendOrder, where it runs right after
			// recalculation.
			UpdateKitchenOrders(order);
		}

		/// <summary>
		/// Items are first flagged as editing by FindRegisterOrderItems, then EditSentItems applies
		/// the edit to them.
		/// </summary>
		private void ProcessEditSentItems(EventBase theEventBase)
		{
			var theEvent = (EditSentItemsEvent)theEventBase;
			Order registerOrder = State.Orders.GetById(theEvent.OrderId);
			if (registerOrder is null)
				throw new InvalidOrderException();

			OrderItems registerOrderItems = FindRegisterOrderItems(theEvent, registerOrder);

			EditSentItems(theEvent, registerOrderItems, registerOrder);
			OnOrderModified(registerOrder, theEvent.Created);
		}
		/// <summary>
		/// Besides collecting the items, this sets IsEditing on each one. GetOrderItemById is not
		/// null-checked, so every id must exist on the order.
		/// </summary>
		private OrderItems FindRegisterOrderItems(EditSentItemsEvent editSentItemEvent, Order registerOrder)
		{
			// Since here is the source of truth of the order, mark it as editing
			OrderItems registerOrderItems = new OrderItems();
			foreach (int orderItemId in editSentItemEvent.OrderItemIds)
			{
				OrderItem orderItem = registerOrder.GetOrderItemById(orderItemId, _currentEvent.Version);
				orderItem.IsEditing = true;
				// make sure the item's ModifiersBeforeEditing are kept so that rejecting the changes can reset them properly
				if ((this.State.CurrentStateVersion >= 38.1190m && this.State.CurrentStateVersion < 39.0000m)
					|| this.State.CurrentStateVersion >= 39.0650m)
				{
					// A snapshot is taken only for an item that is not yet edited and has none.
					// Repeated edit events keep the first snapshot, so a rejection restores the
					// original modifiers.
					if (orderItem.IsEdited == false && orderItem.ModifiersBeforeEditing == null)
					{
						orderItem.ModifiersBeforeEditing = orderItem.Modifiers.Clone();
					}
				}
				registerOrderItems.Add(orderItem);
			}

			return registerOrderItems;
		}
	}
}
