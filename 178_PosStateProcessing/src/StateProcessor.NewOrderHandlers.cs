/*
 * Applies ordering-related events to the in-memory State: moving and naming parties, creating
 * orders, tabs and parties, opening cash drawers, stations and tables, and adding combos, gift
 * cards and items to orders. Each handler casts the generic event to its concrete type, looks up
 * what it touches in State or Settings, and throws a domain exception when a required entity is
 * missing. Order handlers advance order.NextUniqueId past the incoming ids and add entries. They
 * then call shared helpers such as OnItemOrdered, RecalculateOrder and the kitchen-queue methods,
 * and most end with OnOrderModified. Many steps are gated on CurrentStateVersion thresholds, so
 * the same event can take different paths depending on the state version.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Credit;
using Pos.DataStructures;
using Pos.Exceptions;
using Pos.ExternalPayments;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Persistence;
using Pos.State.Validation;

namespace Pos.State.Processing
{
	public partial class StateProcessor : IStateProcessor
	{
		/// <summary>
		/// The party is first released from every table it holds, then seated at each table in the
		/// event. Its owner is taken from the station of each seated table, and the last table
		/// whose station state exists wins.
		/// </summary>
		private void ProcessMoveParty(EventBase theEventBase)
		{
			
			var currentEvent = (MovePartyEvent)theEventBase;
			var party = State.Parties.GetById(currentEvent.PartyId);

			if (party == null)
			{
				throw new InvalidPartyException();
			}

			var employeeSetting = Settings.Employees.GetById(currentEvent.EmployeeId);
			if (employeeSetting == null)
			{
				throw new InvalidEmployeeException();
			}

			State.IsEmployeeTraining(employeeSetting.Id);

			// All configured tables are scanned rather than only party.TableId, so a party spread
			// over several tables is released from each one, and each goes back to Clean.
			if (party.TableId != 0)
			{
				foreach (int tableId in Settings.Tables.Keys)
				{
					var tableState = State.GetTableState(tableId);

					if (tableState.PartyId == currentEvent.PartyId)
					{
						tableState.PartyId = 0;
						tableState.Status = TableStatus.Clean;
					}
				}
			}
			
				// First() throws when TableIds is empty, and by then the old tables have already
				// been released.
				party.TableId = currentEvent.TableIds.First();

			foreach (int tableId in currentEvent.TableIds)
			{
				
				// TableId is overwritten on each pass, so for TableIds {4, 7} the party ends with
				// TableId 7.
				party.TableId = tableId;
				var newTableState = State.GetTableState(tableId);

				if (newTableState != null)
				{
					newTableState.Status = TableStatus.Seated;
					newTableState.PartyId = currentEvent.PartyId;

					var stationState = State.GetStationState(newTableState.StationId);
					if (stationState != null)
					{
						party.OwnerEmployeeId = stationState.CurrentEmployeeId;
					}
				}


				// From state version 47.0100, the party takes the name of the table it was just
				// assigned.
				if (State.CurrentStateVersion >= 47.0100m)
				{
					party.Name = Settings.Tables.GetById(party.TableId).Name;
				}

			}			
			// A party is a tab only when it has neither a table nor a lane, so moving it to any
			// non-zero table clears the flag.
			party.IsTab = party.TableId == 0 &&  party.LaneId == 0;
		}

		/// <summary>
		/// Gives the order its first normal number and sets the name on both the order and its
		/// party, if one exists. It then runs the started and modified hooks and refreshes the
		/// kitchen orders for it.
		/// </summary>
		private void ProcessNameOrder(EventBase theEventBase)
		{
			var currentEvent = (NameOrderEvent)theEventBase;

			var order = State.Orders.GetById(currentEvent.OrderId) ??
			            throw new InvalidOrderException($"Order {currentEvent.OrderId} could not be found");

			SetFirstNormalOrderNumber(currentEvent.OrderNumber, order, currentEvent.TerminalId);

			order.Name = currentEvent.Name;

			var party = State.Parties.GetById(order.PartyId);
			if (party != null)
			{
				party.Name = currentEvent.Name;
			}

			OnOrderStarted(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId);

			OnOrderModified(order, currentEvent.Created);

			UpdateKitchenOrders(order);
		}

		private void ProcessNameParty(EventBase theEventBase)
		{
			var currentEvent = (NamePartyEvent)theEventBase;
			var party = State.Parties.GetById(currentEvent.PartyId);

			if (party == null)
			{
				throw new InvalidPartyException();
			}

			party.Name = currentEvent.Name;

			// Only the party's first order is considered. The number and the started and modified
			// hooks apply only while that order is still new, so naming the party later leaves an
			// existing order's number alone.
			var order = party.Orders.Values.FirstOrDefault();

			if (order != null && order.IsNewOrder)
			{
				SetFirstNormalOrderNumber(currentEvent.OrderNumber, order, currentEvent.TerminalId);

				OnOrderStarted(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId);

				OnOrderModified(order, currentEvent.Created);
			}
		}

		private void ProcessNewOrder(EventBase theEventBase)
		{
			var currentEvent = (NewOrderEvent)theEventBase;

			// In the position where ProcessOpenTable passes its table id, this call passes 0. The
			// lane and order number come from the event.
			var order = AddNewOrder(currentEvent.TerminalId, currentEvent.EmployeeId, currentEvent.LaneId, currentEvent.OrderNumber, 0,
				currentEvent.OrderId, currentEvent.Created, currentEvent.DestinationId, currentEvent.IsTraining, currentEvent.OrderGuid);

			OnOrderModified(order, currentEvent.Created);
		}

		private void ProcessNewParty(EventBase theEventBase)
		{
			var currentEvent = (NewPartyEvent)theEventBase;
			// Only id, name, size and creation time are set. Table, lane and owner stay at their
			// defaults until events such as open table or new tab set them.
			var newParty = new Party
			{
				Id = currentEvent.PartyId,
				Name = currentEvent.Name,
				Size = currentEvent.GuestCount,
				CreatedTime = currentEvent.Created
			};

			State.Parties.Add(newParty.Id, newParty);
		}

		private void ProcessNewTab(EventBase theEventBase)
		{
			var currentEvent = (NewTabEvent)theEventBase;
			var employeeSetting = Settings.Employees.GetById(currentEvent.EmployeeId);

			if (employeeSetting == null)
			{
				throw new InvalidEmployeeException();
			}

			State.IsEmployeeTraining(employeeSetting.Id);

			var order = AddNewTab(currentEvent.TerminalId, currentEvent.EmployeeId, currentEvent.PartyId,
				currentEvent.Name, currentEvent.Created, currentEvent.DestinationId, currentEvent.IsTraining, currentEvent.OrderGuid);

			// Unlike ProcessOpenTable, a missing party is not an error here. The owner and guest
			// count are just not set.
			var party = State.Parties.GetById(currentEvent.PartyId);

			if (party != null)
			{
				party.OwnerEmployeeId = currentEvent.EmployeeId;
				party.Size = currentEvent.GuestCount;
			}

			OnOrderModified(order, currentEvent.Created);
		}

		//If the cash drawer is physically opened, increment NoSaleCount
		private void ProcessOpenCashDrawer(EventBase theEventBase)
		{
			// An unknown drawer id is ignored silently, and a drawer without a current till
			// records nothing.
			var currentEvent = (OpenCashDrawerEvent)theEventBase;

			var state = State.GetCashDrawerState(currentEvent.CashDrawerId);
			if (state == null)
			{
				return;
			}

			var till = state.CurrentTill;
			if (till != null)
			{
				till.NoSaleCount++;
			}
		}

		private void ProcessOpenStations(EventBase theEventBase)
		{
			var currentEvent = ((OpenStationsEvent)theEventBase);

			// Stations are opened one at a time. If a later id is invalid or already open, the
			// exception leaves the earlier stations already marked Open.
			foreach (int stationId in currentEvent.StationIds)
			{
				var stationState = State.GetStationState(stationId);
				
				if (stationState == null)
				{
                    throw new InvalidStationException();
				}

				if (stationState.IsOpen)
				{
					throw new StationOpenException();
				}

				stationState.Status = StationStatus.Open;

				stationState.LastOpenedTime = currentEvent.Created;
			}
		}

		private void ProcessOpenTable(EventBase theEventBase)
		{
			var currentEvent = (OpenTableEvent)theEventBase;

			// Order matters: the order is created and the table marked Seated before the party is
			// checked. A missing party therefore throws after those changes have been made.
			var tableState = State.GetTableState(currentEvent.TableId);

			if (tableState == null)
			{
				throw new InvalidTableException();
			}

			var employeeSetting = Settings.Employees.GetById(currentEvent.EmployeeId);
			if (employeeSetting == null)
			{
				throw new InvalidEmployeeException();
			}

			var isTraining = State.IsEmployeeTraining(employeeSetting.Id);

			Order order;
			// From version 39.0970, the tab name is also passed to AddNewOrder.
			if (CurrentStateVersion >= 39.0970m)
			{
				order = AddNewOrder(currentEvent.TerminalId, currentEvent.EmployeeId, 0, 0, currentEvent.TableId, currentEvent.PartyId,
					currentEvent.Created, currentEvent.DestinationId, isTraining, currentEvent.TabName, currentEvent.OrderGuid);
			}
			else
			{
				order = AddNewOrder(currentEvent.TerminalId, currentEvent.EmployeeId, 0, 0, currentEvent.TableId, currentEvent.PartyId,
				currentEvent.Created, currentEvent.DestinationId, isTraining, currentEvent.OrderGuid);
			}

			tableState.PartyId = currentEvent.PartyId;
			tableState.Status = TableStatus.Seated;
			// tableState.PartyId was just set from the event, so this looks up
			// currentEvent.PartyId.
			var party = State.Parties.GetById(tableState.PartyId);

			if (party == null)
			{
				throw new InvalidPartyException();
			}

			party.OwnerEmployeeId = currentEvent.EmployeeId;
			party.TableId = currentEvent.TableId;
			party.Size = currentEvent.GuestCount;

			// Guest counts are recalculated after Size is replaced with the event's guest count.
			State.RecalculateGuestCounts(party);

			OnOrderModified(order, currentEvent.Created);
		}

		/// <summary>
		/// Clones each combo item into the order, then adds the promotion and recalculates once.
		/// OnItemOrdered fires only for the first item, so the whole combo counts as one ordering
		/// action. Each item adds exactly 1 to QuantitySold.
		/// </summary>
		private void ProcessOrderCombo(EventBase theEventBase)
		{
			var currentEvent = (OrderComboEvent)theEventBase;

			var order = State.Orders.GetById(currentEvent.OrderId) ??
			            throw new InvalidOrderException($"Order {currentEvent.OrderId} could not be found");

			SetFirstNormalOrderNumber(currentEvent.OrderNumber, order, currentEvent.TerminalId);

			var firstItem = true;

			foreach (var currentEventItem in currentEvent.Items)
			{
				var orderItem = currentEventItem.Clone();
				// NextUniqueId follows the last id seen, not the largest. Items 5, 6, 7 and
				// promotion 8 leave it at 9, which assumes ids arrive in rising order with the
				// promotion last.
				order.NextUniqueId = orderItem.Id + 1;
				order.Entries.Add(orderItem);
				orderItem.OrderTime = currentEvent.Created;

				// In a future order every item is held and its delay cleared.
				if (order.IsFutureOrder)
				{
					orderItem.Held = true;
					orderItem.DelayMinutes = 0;
				}

				if (firstItem)
				{
					OnItemOrdered(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId);

					firstItem = false;
				}

				var itemState = State.GetItemState(orderItem.ItemId);
				if (itemState == null)
				{
					throw new InvalidItemException();
				}
				itemState.QuantitySold += 1;

				AddItemToKitchenQueue(currentEvent, currentEvent.Created, order, orderItem);
			}

            /* Order Promotion */
		    var orderPromotion = currentEvent.Promotion;
            order.NextUniqueId = orderPromotion.Id + 1;
		    order.Promotions.Add(orderPromotion.Clone());

            RecalculateOrder(order, currentEvent.EmployeeId, currentEvent.Created, currentEvent.TerminalId);

			OnOrderModified(order, currentEvent.Created);
		}

		private void ProcessOrderGiftCard(EventBase theEventBase)
		{
			var currentEvent = (OrderGiftCardEvent)theEventBase;

			var orderGiftCard = currentEvent.OrderGiftCard.Clone();
			// The order is found through the gift card's own OrderId rather than an order id on
			// the event.
			var order = State.Orders.GetById(orderGiftCard.OrderId) ??
			            throw new InvalidOrderException($"Order {orderGiftCard.OrderId} could not be found");

			SetFirstNormalOrderNumber(currentEvent.OrderNumber, order, currentEvent.TerminalId);

			order.NextUniqueId = orderGiftCard.Id + 1;

			order.Entries.AddGiftCard(orderGiftCard);

			OnItemOrdered(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId);

			RecalculateOrder(order, currentEvent.EmployeeId, currentEvent.Created, currentEvent.TerminalId);

			// A terminal transaction number of 0 means there is none to check. Any other value is
			// checked against the account type and terminal.
			if (currentEvent.TerminalTransactionNumber != 0)
			{
				CheckTerminalTransactionNumber(currentEvent.AccountType, currentEvent.TerminalId,
					currentEvent.TerminalTransactionNumber);
			}

			OnOrderModified(order, currentEvent.Created);
		}

		/// <summary>
		/// Single-item path. The item is added and the order recalculated before its item state is
		/// looked up, so an unknown ItemId throws after the order has already changed.
		/// </summary>
		private void ProcessOrderItem(EventBase theEventBase)
		{
			var currentEvent = (OrderItemEvent)theEventBase;

			if (currentEvent.OrderItem == null)
			{
				throw new InvalidOrderItemException();
			}

			var orderItem = currentEvent.OrderItem.Clone();
			var order = State.Orders.GetById(orderItem.OrderId);

			if (order == null)
			{
				throw new InvalidOrderException();
			}

			order.NextUniqueId = orderItem.Id + 1;
			order.Entries.Add(orderItem);
			orderItem.OrderTime = currentEvent.Created;

			if (order.IsFutureOrder)
			{
				orderItem.Held = true;
				orderItem.DelayMinutes = 0;
			}

			// Each item takes the order's destination, replacing whatever destination the event
			// carried.
			orderItem.DestinationId = order.DestinationId;

			// On a refund order, the item and each of its modifiers are flagged as refunded.
			if (order.Refund)
			{
				orderItem.Refunded = true;

				foreach (var modifier in orderItem.Modifiers)
				{
					SetModifierToRefund(modifier);
				}
			}

			OnItemOrdered(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId);

			RecalculateOrder(order, currentEvent.EmployeeId, currentEvent.Created, currentEvent.TerminalId);

			State.CalculateAutoNumbers(order);

			var itemState = State.GetItemState(orderItem.ItemId);
			if (itemState == null)
			{
				throw new InvalidItemException();
			}

			itemState.QuantitySold += 1;

			AddItemToKitchenQueue(currentEvent, currentEvent.Created, order, orderItem);

			UpdateKitchenAutoNumber(order);

			OnOrderModified(order, currentEvent.Created);
		}

		private void ProcessOrderItems(EventBase theEventBase)
		{
			var currentEvent = (OrderItemsEvent)theEventBase;
			var order = State.Orders.GetById(currentEvent.OrderId) ??
			            throw new InvalidOrderException($"Order {currentEvent.OrderId} could not be found");

			SetFirstNormalOrderNumber(currentEvent.OrderNumber, order, currentEvent.TerminalId);

			var orderItems = currentEvent.OrderItems.Clone();

			// The whole cloned batch is validated for modifier substitution first, so an invalid
			// substitution rejects the batch before any item is added.
			var validationResult = _modifierSubstitutionSubstitutionValidator.ValidateModifierSubstitution(CurrentStateVersion, Settings, orderItems);

			if (!validationResult.IsValid)
			{
				throw new StateValidationException(StateValidationErrorCode.InvalidModifierSubstitution);
			}
			
			foreach (var orderItem in orderItems)
			{
		        if (orderItem == null)
				{
					throw new InvalidOrderItemException();
				}

				// The settings check runs for 31.99 <= version < 32.00 or version >= 32.03. For
				// example, 32.01 skips it and 32.05 requires the item to exist and not be deleted.
				if ((CurrentStateVersion >= 31.99m 
                        && CurrentStateVersion < 32.00m)
                        || 
                        CurrentStateVersion >= 32.03m)
				{
					var itemId = orderItem.ItemId;

					var item = Settings.Items.GetById(itemId);
					if (item == null || item.IsDeleted)
					{
						throw new InvalidItemException(itemId);
					}
				}

				// NextUniqueId becomes one past the larger of the item id and its highest modifier
				// id. An item 10 with modifiers up to 14 gives 15. The flag passed to
				// GetModifiersMaxId depends on event version 5.0.
				int orderItemMaxId = orderItem.Id;
				if (orderItem.Modifiers.Count > 0)
				{
					var modifiersMaxId = GetModifiersMaxId(orderItem.Modifiers, currentEvent.Version >= 5.0m);

					if (modifiersMaxId > orderItemMaxId)
					{
						orderItemMaxId = modifiersMaxId;
					}
				}

				order.NextUniqueId = orderItemMaxId + 1;
				order.Entries.Add(orderItem);
				orderItem.OrderTime = currentEvent.Created;

				if (order.IsFutureOrder)
				{
					orderItem.Held = true;
					orderItem.DelayMinutes = 0;
				}

				orderItem.DestinationId = order.DestinationId;

				if (order.Refund)
				{
					orderItem.Refunded = true;

					foreach (var modifier in orderItem.Modifiers)
					{
						SetModifierToRefund(modifier);
					}
				}

				// The composite parent is looked up in order.Entries, so it must already be in the
				// order or earlier in this batch before this item's prices are set from it.
				if (orderItem.CompositeOrderItemId != 0)
				{
					ItemComboHelper.SetOrderItemPrices((OrderItem)order.Entries.GetById(orderItem.CompositeOrderItemId, _currentEvent.Version, false), orderItem, currentEvent.Created, Settings,
						CurrentStateVersion);
				}

				// Unlike the combo handler, OnItemOrdered fires once per item. From version
				// 43.0060 it also receives the till number and training flag.
				if (CurrentStateVersion >= 43.0060m)
				{
					OnItemOrdered(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId,
						currentEvent.TillNumber, currentEvent.TrainingOrder);
				}
				else
				{
					OnItemOrdered(order, currentEvent.Created, currentEvent.EmployeeId, currentEvent.TerminalId);
				}

			}

			// The list RecalculateOrder returns is queued to the kitchen below and compared by id
			// against the existing items.
			List<OrderItem> newOrderItems;

			if (CurrentStateVersion >= 43.0060m)
			{
				newOrderItems = RecalculateOrder(order, currentEvent.EmployeeId, currentEvent.Created,
					currentEvent.TerminalId, currentEvent.TillNumber);
			}
			else
			{
				newOrderItems =
					RecalculateOrder(order, currentEvent.EmployeeId, currentEvent.Created, currentEvent.TerminalId);
			}

			if (State.CurrentStateVersion >= 50.0050m)
			{
				UpdateKitchenOrders(order);
			}

			State.CalculateAutoNumbers(order);

			// Same window style as above: 31.9920 <= version < 32.00 or version >= 32.06.
			if ((State.CurrentStateVersion >= 31.9920m
                     && State.CurrentStateVersion < 32.00m)
                    ||
                     State.CurrentStateVersion >= 32.06m)
			{
				foreach (var newOrderItem in newOrderItems)
				{
					AddItemToKitchenQueue(currentEvent, currentEvent.Created, order, newOrderItem);
				}

				if (newOrderItems.Count > 0)
				{
					IEnumerable<OrderItem> existingOrderItems;

					if (State.CurrentStateVersion >= 36.0140m)
					{
						existingOrderItems = order.Entries.Items.Where(i => !i.Deleted && !i.Cleared && !i.Voided);
					}
					else
					{
						existingOrderItems = order.Entries.Items.Where(i => !i.Deleted && !i.Cleared);
					}

					// Both thresholds depend on the major version: 37.0190 and 37.0200 below 38,
					// and 38.0050 and 38.0070 from 38 on. At 38.0060, existing items are refreshed
					// only if the order is not reopened. At 38.0080, they are refreshed only if it
					// is not sent.
					var checkForSentNotNewSetting = (State.CurrentStateVersion < 38.0000m 
													? State.CurrentStateVersion < 37.0190m
													: State.CurrentStateVersion < 38.0050m);

					var checkForReOpenSetting = (State.CurrentStateVersion < 38.0000m
												? State.CurrentStateVersion < 37.0200m
												: State.CurrentStateVersion < 38.0070m);
					
					if (checkForSentNotNewSetting || (checkForReOpenSetting ? !order.Reopened : !order.Sent))
					{
						foreach (var existingOrderItem in existingOrderItems)
						{
							// Existing items that are neither returned by recalculation nor part
							// of this batch get a kitchen update using their own destination.
							if (!newOrderItems.Any(i => i.Id == existingOrderItem.Id) && !orderItems.Any(i => i.Id == existingOrderItem.Id))
							{
								UpdateKitchenOrderItems(currentEvent, order, existingOrderItem, currentEvent.Created, existingOrderItem.DestinationId);
							}
						}
					}
				}
			}

			// The list starts with the batch's top-level items. From version 36.0110, modifiers at
			// every nesting depth are added, and the deferred-modifier assignment below receives
			// this list.
			var orderItemDepth4 = new List<OrderItemBase>();
			orderItemDepth4.AddRange(orderItems);

			// This second pass adds 1 to QuantitySold per batch item and queues each to the
			// kitchen. It runs after the version-gated queueing of the recalculated items above.
			foreach (var orderItem in orderItems)
			{
				var itemState = State.GetItemState(orderItem.ItemId);
				if (itemState == null)
				{
					throw new InvalidItemException();
				}

				itemState.QuantitySold += 1;
				AddItemToKitchenQueue(currentEvent, currentEvent.Created, order, orderItem);

				if (CurrentStateVersion >= 36.0110m)
				{
					orderItemDepth4.AddRange(orderItem.Modifiers.Traverse(x => x.Modifiers));
				}
			}

			UpdateKitchenAutoNumber(order);

			// AssignDeferredModifiersToOrderItems may advance maxId through ref, and the result is
			// written back to NextUniqueId.
			var maxId = order.NextUniqueId;

			AssignDeferredModifiersToOrderItems(
				currentEvent.DeferredModifiersByOrderItem,
				orderItemDepth4,
				ref maxId);

			order.NextUniqueId = maxId;

			OnOrderModified(order, currentEvent.Created);
		}

		private void ProcessOrderItemSplit(EventBase eventBase)
		{
			// All splitting work happens in the processor's Execute, which receives State,
			// Settings and this processor.
			var currentEvent = (OrderItemSplitEvent)eventBase;
			(new OrderItemSplitEventProcessor(currentEvent.TerminalId, currentEvent.EmployeeId, currentEvent.OrderId,
				currentEvent.OrderItemId, currentEvent.Quantity, currentEvent.Created, State, Settings, this)).Execute();
		}
	}
}
