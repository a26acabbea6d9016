/*
 * Builds and changes orders, parties and lanes in the shared IState while events are processed,
 * and branches on the version of the event being handled. CurrentStateVersion reads _currentEvent,
 * so an event must be set before any helper here runs. The AddNewOrder overloads all go through
 * one method that creates an order and its party and puts the party in a lane. AddOrderToParty
 * adds a further order to an existing party. Deposits become payments on the order, after which
 * totals, balance and kitchen orders are refreshed. Deferred modifiers are copied onto order items
 * by an id lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator;
using Syrator.Credit.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Clients;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Ordering.Calculation;
using Pos.State.Processing.Tasks;
using Pos.State.Validation;
using Pos.Settings;

namespace Pos.State.Processing
{
	public partial class StateProcessor : IStateProcessor
	{
		private readonly StateSourceSequences _ignoredSequences = new StateSourceSequences();
		private readonly StateSourceSequences _unprocessedSequences = new StateSourceSequences();
		/// <summary>
		/// The event being processed. CurrentStateVersion and AddFutureOrderToState dereference it,
		/// so it must be assigned before they are called.
		/// </summary>
		private EventBase _currentEvent;
		private EventProcessOptions _currentEventProcessOptions;
		private IEventProcessingErrorHandler _eventProcessingErrorHandler;
		private readonly IEventProcessorFactory _eventProcessorFactory;
		private readonly IReadOnlyDictionary<Event, Action<EventBase>> _eventProcessors;
		private readonly ItemHelper _itemHelper;
		private readonly ItemPriceCalculator _itemPriceCalculator;

		/// <summary>
		/// Logger should not be used until the logger factory has been set by the constructor (as per usual)
		/// </summary>
		private readonly Lazy<Microsoft.Extensions.Logging.ILogger<StateProcessor>> _logger;

		/// <summary>
		/// See comment for <see cref="_logger"/>
		/// </summary>
		private readonly Lazy<ILoggerFactory> _loggerFactory;

		private readonly IModifierSubstitutionValidator _modifierSubstitutionSubstitutionValidator;
		private IOrderSettingsHelper _orderSettingsHelper;

		public StateProcessor(IState state, ILocationSettings settings, IEventProcessorFactory eventProcessorFactory, Func<ILoggerFactory> loggerFactory)
		{
			_eventProcessors = BuildEventProcessorLookup();
			// The supplied delegate is not invoked until LoggerFactory is first read, so
			// constructing the processor does not create a logger factory.
			_loggerFactory = new Lazy<ILoggerFactory>(() => loggerFactory());
			_logger = new Lazy<Microsoft.Extensions.Logging.ILogger<StateProcessor>>(() => LoggerFactory.CreateLogger<StateProcessor>());

			// State, settings and the processor factory are null-checked, but the logger factory
			// delegate is not.
			State = state ?? throw new ArgumentNullException(nameof(state));
			Settings = settings ?? throw new ArgumentNullException(nameof(settings));
			_eventProcessorFactory = eventProcessorFactory ?? throw new ArgumentNullException(nameof(eventProcessorFactory));

			// These helpers read the Settings property, so they must be built after Settings is
			// assigned above; built earlier they would receive null.
			_itemHelper = new ItemHelper(Settings);
			_itemPriceCalculator = new ItemPriceCalculator(Settings);

			_modifierSubstitutionSubstitutionValidator = new ModifierSubstitutionValidator();
			_orderSettingsHelper = new OrderSettingsHelper();
		}

		public IEventProcessingErrorHandler EventProcessingErrorHandler
		{
			// When no handler has been set, reads return the shared fake instance instead of null.
			get => _eventProcessingErrorHandler ?? FakeEventProcessingErrorHandler.Instance;
			set => _eventProcessingErrorHandler = value;
		}

		public ItemHelper ItemHelper => _itemHelper;

		public ItemPriceCalculator ItemPriceCalculator => _itemPriceCalculator;

		private Microsoft.Extensions.Logging.ILogger<StateProcessor> Logger => _logger.Value;

		private ILoggerFactory LoggerFactory => _loggerFactory.Value;

		private decimal CurrentStateVersion => _currentEvent.Version;

		internal ILocationSettings Settings { get; }

		internal IState State { get; }

		internal void AddFutureOrderToState(Order order)
		{
			// A future order is marked as no longer new, and each of its items is held before the
			// party is built.
			order.IsNewOrder = false;
			var openTime = order.OpenTime;

			var openTimeLocalTime = Settings.Options.Location.GetLocalTime(openTime);
			var dayPartForTime = Settings.DayParts.GetDayPartForTime(openTimeLocalTime);

			foreach (var orderItem in order.Entries.Items)
			{
				orderItem.Held = true;

				var item = Settings.Items.GetById(orderItem.ItemId);
				// Items missing from settings are skipped. They stay held but get no printer
				// group, revenue center or day part, and they are not counted as sold.
				if (null == item)
				{
					continue;
				}

				var itemState = State.GetItemState(item.Id);
				orderItem.PrinterGroupId = item.PrinterGroupId;
				orderItem.RevenueCenterId = item.RevenueCenterId;
				orderItem.DayPartId = dayPartForTime;

				// Sold quantity grows by one per order item entry.
				++itemState.QuantitySold;
				foreach (var modifier in orderItem.Modifiers)
				{
					modifier.ParentEntryId = orderItem.Id;
				}
			}

			Party party;
			// The two branches differ only in LaneNumber, which is copied from order.Number for
			// states older than the corrected party lane id version.
			if (CurrentStateVersion >= StateModelConstants.StateVersionNumberWithCorrectPartyLaneId) // if the state being processed is 3.8.0.200 or after
			{
				party = new Party
				{
					Coordinate = order.FutureOrder.Coordinate,
					Id = order.Id,
					CreatedTime = order.OpenTime,
					LaneId = order.LaneId,
					Name = order.Name,
					TableId = 0
				};
			}
			else
			{
				party = new Party
				{
					Coordinate = order.FutureOrder.Coordinate,
					Id = order.Id,
					CreatedTime = order.OpenTime,
					LaneId = order.LaneId,
					LaneNumber = order.Number,
					Name = order.Name,
					TableId = 0
				};
			}

			// The party takes the order's id, so party and order share one id.
			order.PartyId = party.Id;
			party.AddOrder(order);

			// The future order is recalculated against this party before the party and the order
			// are added to the state collections.
			State.RecalculateFutureOrder(order, _currentEvent.Created, party);
			State.Parties.Add(party.Id, party);
			State.Orders.Add(order);
		}

		internal void AddItemToKitchenQueue(EventBase theEvent, DateTime sendTime, Order order, OrderItem orderItem)
		{
			// The kitchen destination comes from the order item, and the task receives the current
			// state version.
			var task = new AddItemToKitchenQueueTask(theEvent, order, sendTime, orderItem.DestinationId, State, CurrentStateVersion, Settings);
			task.Execute(orderItem, null, false);
		}

		private Order AddNewOrder(int terminalId, int employeeId, int laneId, int orderNumber, int tableId, long orderId, DateTime time, int destinationId, bool isTraining, string partyName, Guid orderGuid)
		{
			// Convenience overload that always creates a non-tab order.
			return AddNewOrder(terminalId, employeeId, laneId, orderNumber, tableId, orderId, time, destinationId, isTraining, partyName, false, orderGuid);
		}

		private Order AddNewOrder(int terminalId, int employeeId, int laneId, int orderNumber, int tableId, long orderId, DateTime time, int destinationId, bool isTraining, Guid orderGuid)
		{
			// Same as the named overload, with an empty party name.
			return AddNewOrder(terminalId, employeeId, laneId, orderNumber, tableId, orderId, time, destinationId, isTraining, string.Empty, false, orderGuid);
		}

		private Order AddNewOrder(int terminalId, int employeeId, int laneId, int orderNumber, int tableId, long orderId, DateTime time, int destinationId, bool isTraining, string partyName, bool isTab, Guid orderGuid)
		{
			// Section resolution: use the section of the employee's current job when the job id is
			// nonzero and found in settings. Otherwise use the register terminal's section, and
			// otherwise 0. For example, a job with section 0 still falls back to the register's
			// section.
			var sectionId = 0;

			//sectionId is the current job's id unless it is null then the register section id is used
			var terminal = (OrderingTerminal)Settings.Terminals.GetById(terminalId);
			var employeeState = State.GetEmployeeState(employeeId);
			Job job = null;
			if (null != employeeState && null != employeeState.CurrentJob && employeeState.CurrentJob.JobId != 0)
			{
				job = Settings.Jobs.GetById(employeeState.CurrentJob.JobId);
			}

			if (null != job)
			{
				sectionId = job.SectionId;
			}

			if (sectionId == 0)
			{
				sectionId = terminal is RegisterTerminal ? (terminal as RegisterTerminal).SectionId : 0;
			}

			Order order = null;
			// Before version 31.0 an existing order with the same id is reused. That skips
			// creating the party and adding it to a lane; from 31.0 on a new order is always
			// built.
			if (CurrentStateVersion < 31.0m)
			{
				State.Orders.TryGetValue(orderId, out order);
			}

			if (null == order)
			{
				order = new Order(orderGuid)
				{
					Id = orderId,
					PartyId = orderId,
					SectionId = sectionId,
					Source = Pos.Clients.TerminalHelper.GetOrderSource(terminal.TerminalType),
					TerminalId = terminalId,
					Training = isTraining
				};

				// The order is added to state before its party, and the party id equals the order
				// id.
				State.Orders.Add(order);

				var party = new Party
				{
					Id = orderId,
					IsTab = isTab,
					CreatedTime = time,
					Name = partyName,
					OwnerEmployeeId = employeeId,
					TableId = tableId,
					LaneId = isTab ? 0 : laneId,
					Training = isTraining
				};

				party.AddOrder(order);
				State.Parties.Add(party.Id, party);

				// Tabs keep lane 0 on the party and are never added to a lane.
				if (!isTab)
				{
					order.LaneId = laneId;

					// The order number is stored only for versions from the 170 party and order
					// number constant up to, but not including, the corrected party lane id
					// version.
					if (CurrentStateVersion >= StateModelConstants.StateVersionNumberWithCorrectPartyAndOrderNumber170 &&
					    CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
					{
						order.Number = orderNumber;
					}

					var lane = State.GetLaneState(laneId);
					// If the lane is not found, the party is created without being placed in any
					// lane.
					lane?.AddParty(party);
				}
			}

			// A destination of 0 leaves the order's current DestinationId unchanged.
			if (destinationId != default(int))
			{
				order.DestinationId = destinationId;
			}

			// Owner and open time are applied to reused orders as well as new ones.
			SetOrderOwner(order, employeeId, terminalId);
			order.OpenTime = time;

			// For states older than the till-flag version, the till number is derived from the
			// employee, and only when that employee has state.
			if (CurrentStateVersion < StateModelConstants.StateVersionNumberWhenTillNumbersAreFlaggedInState && null != employeeState)
			{
				order.TillNumber = State.GetEmployeeTillNumber(employeeId, terminalId);
			}

			return order;
		}

		private Order AddNewTab(int terminalId, int employeeId, long orderId, string partyName, DateTime time, int destinationId, bool isTraining, Guid orderGuid)
		{
			// A tab is an order with lane, order number and table all 0.
			return AddNewOrder(terminalId, employeeId, 0, 0, 0, orderId, time, destinationId, isTraining, partyName, true, orderGuid);
		}

		private Order AddOrderToParty(int terminalId, int employeeId, int laneId, int orderNumber, long partyId, long orderId, DateTime time, int destinationId, int sectionId, bool isTraining, int tillNumber, Guid orderGuid)
		{
			var party = State.Parties.GetById(partyId);
			var employeeState = State.GetEmployeeState(employeeId);
			var terminal = (OrderingTerminal)Settings.Terminals.GetById(terminalId);

			// Exactly one existing order means the new one is the party's second. The first order
			// then gets its normal number and, if it is still new, is started now.
			if (party.Orders.Count == 1)
			{
				var existingOrder = party.Orders.Values.First();
				SetFirstNormalOrderNumber(orderNumber, existingOrder, terminalId);

				if (existingOrder.IsNewOrder)
				{
					OnOrderStarted(existingOrder, time, employeeId, terminalId);
				}
			}

			var order = new Order(orderGuid)
			{
				Id = orderId,
				PartyId = partyId,
				SectionId = sectionId,
				TerminalId = terminalId,
				IsNewOrder = false
			};

			if (!party.IsTab)
			{
				order.LaneId = laneId;
				var lane = State.GetLaneState(laneId);
				// A party already in the lane is not added again.
				if (null != lane && !lane.Parties.ContainsKey(partyId))
				{
					lane.AddParty(party);
				}
			}

			State.Orders.Add(order);

			if (destinationId != default(int))
			{
				order.DestinationId = destinationId;
			}

			// Unlike the other overload, the till number is passed in explicitly instead of being
			// looked up by state version.
			SetOrderOwner(order, employeeId, terminalId, false, true, tillNumber);
			order.OpenTime = time;

			// Training comes straight from the caller, and the section id is taken as given rather
			// than resolved from the job.
			order.Training = isTraining;

			UpdateKitchenOrders(order);

			return order;
		}

		/// <summary>
		/// Same flow as the overload above, but the section, till number and training flag are
		/// resolved from the employee's current job and the terminal.
		/// </summary>
		private Order AddOrderToParty(int terminalId, int employeeId, int laneId, int orderNumber, long partyId, long orderId, DateTime time, int destinationId, Guid orderGuid)
		{
			var sectionId = 0;
			var party = State.Parties.GetById(partyId);
			var employeeState = State.GetEmployeeState(employeeId);
			var terminal = (OrderingTerminal)Settings.Terminals.GetById(terminalId);

			//sectionId is the current job's id unless it is null then the register section id is used
			Job job = null;
			// employeeState is dereferenced without a null check here, unlike in AddNewOrder.
			var employeeJob = employeeState.CurrentJob;
			if (null != employeeJob && employeeJob.JobId != 0)
			{
				job = Settings.Jobs.GetById(employeeJob.JobId);
			}

			if (null != job)
			{
				sectionId = job.SectionId;
			}

			if (sectionId == 0)
			{
				sectionId = terminal is RegisterTerminal ? (terminal as RegisterTerminal).SectionId : 0;
			}

			if (party.Orders.Count == 1)
			{
				var existingOrder = party.Orders.Values.First();
				SetFirstNormalOrderNumber(orderNumber, existingOrder, terminalId);

				if (existingOrder.IsNewOrder)
				{
					OnOrderStarted(existingOrder, time, employeeId, terminalId);
				}
			}

			var order = new Order(orderGuid)
			{
				Id = orderId,
				PartyId = partyId,
				SectionId = sectionId,
				TerminalId = terminalId,
				IsNewOrder = false
			};

			if (!party.IsTab)
			{
				order.LaneId = laneId;
				if (CurrentStateVersion >= StateModelConstants.StateVersionNumberWithCorrectPartyAndOrderNumber170 &&
				    CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
				{
					order.Number = orderNumber;
				}

				var lane = State.GetLaneState(laneId);
				//if the party is in the lane already and we add it again it will error
				if (null != lane && !lane.Parties.ContainsKey(partyId))
				{
					lane.AddParty(party);
				}
			}

			State.Orders.Add(order);

			if (destinationId != default(int))
			{
				order.DestinationId = destinationId;
			}

			SetOrderOwner(order, employeeId, terminalId);
			order.OpenTime = time;

			// Unlike AddNewOrder, this does not check whether the employee has state before
			// looking up the till number.
			if (CurrentStateVersion < StateModelConstants.StateVersionNumberWhenTillNumbersAreFlaggedInState)
			{
				order.TillNumber = State.GetEmployeeTillNumber(employeeId, terminalId);
			}

			// Training is set only when a job was found; otherwise the order keeps its default.
			if (null != job)
			{
				order.Training = job.Training;
			}

			UpdateKitchenOrders(order);

			return order;
		}

		/// <summary>
		/// Adds an order deposit to an order and sets playment data and amounts for that deposit.
		/// </summary>
		/// <param name="orderDeposit">An order deposit.</param>
		/// <param name="order">An order.</param>
		internal void ApplyOrderDeposit(OrderDeposit orderDeposit, Order order)
		{
			// The payment added to the order is the clone, and its DepositId points back to the
			// deposit.
			var orderDepositPaymentClone = orderDeposit.Payment.Clone();
			// Before version 21.0 the clone's finalized detail flags are reset to false before it
			// is added.
			if (CurrentStateVersion < 21.0m)
			{
				ResetClonedPaymentDetailFinalizedToFalse(orderDepositPaymentClone);
			}

			orderDepositPaymentClone.DepositId = orderDeposit.Id;

			order.AddPayment(orderDepositPaymentClone, State, Settings);
			// Marking the deposit applied keeps ApplyOrderDeposits from adding it again.
			orderDeposit.Applied = true;
			// Totals are recalculated before the balance, and kitchen orders are refreshed last.
			order.UpdateTotals(State, Settings);
			order.UpdateBalance(Settings);
			UpdateKitchenOrders(order);
		}

		/// <summary>
		/// Traverses each unapplied Order Deposit and adds a payment to an order with settings from each unapplied Order Deposit
		/// </summary>
		/// <remarks>
		/// This should only be called after the an order is opened
		/// </remarks>
		/// <param name="order">The parent order which potentially contains an order deposit to be applied.</param>
		internal void ApplyOrderDeposits(Order order)
		{
			// Only deposits still unapplied are added, so calling this again adds nothing for
			// deposits already applied.
			foreach (var orderDeposit in order.Deposits.Where(i => i.Applied == false))
			{
				ApplyOrderDeposit(orderDeposit, order);
			}
		}

		private static void ApplyOrderItemAdditionalDataChanges(Order order, IEnumerable<OrderItemAdditionalDataChange> changes, decimal stateVersion)
		{
			// Null changes do nothing. Changes run in order, so if an item is missing, the changes
			// before it have already been applied when the exception is thrown.
			if (changes == null) return;
			foreach (var change in changes)
			{
				if (!(order.Entries.GetById(change.OrderItemId, stateVersion) is OrderItem orderItem))
				{
					throw new StateValidationException(StateValidationErrorCode.OrderItemNotFound);
				}

				if (null == change.AdditionalData)
				{
					// Null additional data clears the item's data; otherwise a new NameValuePairs
					// is built from the change.
					orderItem.AdditionalData = null;
				}
				else
				{
					orderItem.AdditionalData = new NameValuePairs(change.AdditionalData);
				}
			}
		}

		private void AssignDeferredModifiersToOrderItems(DeferredModifiersByOrderItem deferredModifiersByOrderItem, List<OrderItemBase> destination, ref int maxOrderItemId)
		{
			foreach (var item in destination)
			{
				var deferredModifiersForCurrentItem = 0;
				var idForLookUp = item.Id;

				// Inside the feature constant up to 36.0010, and from 36.0060 on, a negative order
				// item id is looked up by the negated ItemId. For example, Id -3 with ItemId 42
				// gives key -42. A positive id, or any id outside these ranges, uses item.Id.
				if (CurrentStateVersion >= 36.0060m ||
				    StateModelConstants.StateVersionNumberWithFeatureExpoDeferredModifiers350240 <= CurrentStateVersion && CurrentStateVersion < 36.0010m)
				{
					//Negative order item ids are looked up by the negated item id,
					//otherwise the order item and deferred modifiers do not line up.
					deferredModifiersForCurrentItem = item.Id < 0 ? (-1 * item.ItemId) : item.Id;
					idForLookUp = deferredModifiersForCurrentItem;
				}

				if (deferredModifiersByOrderItem.TryGetValue(idForLookUp, out var value))
				{
					// The clone takes maxOrderItemId by reference, so cloned modifiers can advance
					// the caller's running maximum id.
					item.DeferredModifiers = value.Clone(ref maxOrderItemId);
				}
				else
				{
					// Items with no entry in the lookup have any existing deferred modifiers
					// cleared.
					item.DeferredModifiers.Clear();
				}
			}
		}
	}
}
