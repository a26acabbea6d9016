/*
 * Maps each event type to the handler that applies it, and supplies helpers those handlers share
 * for kitchen orders, promotions, modifier cloning and payment change. The helpers read and change
 * the shared State and read Settings. Kitchen lookups walk every kitchen queue state to find
 * kitchen orders or items that belong to an order. Several helpers branch on CurrentStateVersion,
 * so the same event can take a different path depending on the state version being processed.
 * Change finalization updates payments or deposits first, then order totals, then balance, and
 * last the kitchen orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Credit;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Exceptions;
using Pos.State.Kitchen;
using Pos.State.Ordering;

namespace Pos.State.Processing
{
	public partial class StateProcessor : IStateProcessor
	{
		/// <summary>
		/// Each handler is a method group bound to this instance, so it runs against this
		/// processor's State and Settings. An Event value not listed here has no entry in the
		/// returned dictionary. With index initializers, a repeated key would overwrite the earlier
		/// handler rather than throw.
		/// </summary>
		private IReadOnlyDictionary<Event, Action<EventBase>> BuildEventProcessorLookup()
		{
			Dictionary<Event, Action<EventBase>> eventProcessorLookup = new Dictionary<Event, Action<EventBase>>
			{
				[Event.AddPreviousDaysKitchenOrders] = ProcessAddPreviousDaysKitchenOrder,
				[Event.AddPreviousDaysRegisterOrders] = ProcessAddPreviousDayRegisterOrder,

				[Event.BegunRefund] = ProcessBeginRefund,
				[Event.BreakEnded] = ProcessEndBreak,
				[Event.BreakStarted] = ProcessStartBreak,
				[Event.BusinessDateSet] = ProcessBusinessDate,
				[Event.CallAnswered] = ProcessAnswerCall,
				[Event.CallHeld] = ProcessHoldCall,
				[Event.CallHungup] = ProcessHangupCall,
				[Event.CallerIdStatusUpdated] = ProcessUpdateCallerIdStatus,
				[Event.CancelTransferringParties] = ProcessCancelTransferParties,

				[Event.CardSavedToParty] = ProcessSaveCardToParty,
				[Event.CardTransactionProcessed] = ProcessCardTransactionProcessed,
				[Event.CashDrawerAssigned] = ProcessAssignCashDrawer,
				[Event.CashDrawerMadePublic] = ProcessMakeCashDrawerPublic,
				[Event.CashDrawerOpened] = ProcessOpenCashDrawer,
				[Event.CashDrawerPaidInOutDone] = ProcessCashDrawerPaidInOut,
				[Event.CashDrawerReassigned] = ProcessReassignCashDrawer,
				[Event.CashDrawerUnassigned] = ProcessUnassignCashDrawer,
				[Event.ChangesetPublished] = ProcessChangesetPublished,
				[Event.CharityAssociated] = ProcessAssociateCharity,
				[Event.CheckedOut] = ProcessCheckout,
				[Event.CheckoutEdited] = ProcessEditCheckout,
				[Event.CheckoutUndone] = ProcessUndoCheckout,
				[Event.ClockedIn] = ProcessClockIn,
				[Event.ClockedOut] = ProcessClockOut,
				[Event.ComboBroken] = ProcessComboBroken,
				[Event.ComboComponentSubstituted] = ProcessSubstituteComboComponent,
				[Event.ComboMade] = ProcessComboMade,
				[Event.ComboOrdered] = ProcessOrderCombo,
				[Event.CombosRepeated] = ProcessRepeatCombos,

				[Event.CustomerAssigned] = ProcessAssignCustomer,
				[Event.CustomerCreated] = ProcessCreateCustomer,
				[Event.DeliveryOrderAssigned] = ProcessAssignDeliveryOrder,
				[Event.DeliveryOrderSet] = ProcessSetDeliveryOrder,
				[Event.CustomerUnassigned] = ProcessUnassignCustomer,
				[Event.DiscountApplied] = ProcessApplyDiscount,
				[Event.DiscountsRemoved] = ProcessRemoveDiscounts,
				[Event.DonationsRemoved] = ProcessRemoveDonations,
				[Event.ElectronicReceiptSent] = ProcessElectronicReceipt,
				[Event.EmployeeSettingChanged] = ProcessEmployeeSettingChanged,
				[Event.EodBegun] = ProcessBeginEndOfDay,
				[Event.EodCompleted] = ProcessCompleteEndOfDay,
				[Event.FutureDateOrderProcessed] = ProcessFutureDateOrderProcessed,
				[Event.FutureOrderAccepted] = ProcessAcceptFutureOrder,
				[Event.FutureOrderCancelled] = ProcessCancelFutureOrder,
				[Event.FutureOrderParametersSet] = ProcessSetFutureOrderParameters,
				[Event.FutureOrderSet] = ProcessSetFutureOrder,
				[Event.FutureOrderUpdated] = ProcessUpdateFutureOrder,
				[Event.GiftCardOrdered] = ProcessOrderGiftCard,
				[Event.GuestCountSet] = ProcessSetGuestCount,
				[Event.ItemAvailabilityUpdated] = ProcessUpdateItemAvailability,
				[Event.ItemBumped] = ProcessBumpItem,
				[Event.ItemFired] = ProcessFireItem,
				[Event.ItemNoteCleared] = ProcessClearItemNote,
				[Event.ItemNoteSet] = ProcessSetItemNote,
				[Event.ItemOrdered] = ProcessOrderItem,
				[Event.ItemReplaced] = ProcessReplaceItem,
				[Event.ItemUnBumped] = ProcessUnBumpItem,
				[Event.ItemsHeld] = ProcessHoldItems,
				[Event.ItemsMoved] = ProcessMoveItems,
				[Event.ItemsOrdered] = ProcessOrderItems,
				[Event.ItemsReleased] = ProcessReleaseItems,
				[Event.ItemsRemoved] = ProcessRemoveItems,
				[Event.ItemsRepeated] = ProcessRepeatItems,
				[Event.ItemsTransferred] = ProcessTransferItems,
				[Event.ItemsVoided] = ProcessVoidItems,
				[Event.KitchenDisplayRerouted] = ProcessKitchenDisplayRerouted,
				[Event.KitchenOrderRecalled] = ProcessRecallKitchenOrder,
				[Event.KitchenQueueRerouted] = ProcessKitchenQueueRerouted,
				[Event.LaneChanged] = ProcessChangeLane,
				[Event.LoadBalanceOverrideChanged] = ProcessChangeLoadBalanceOverride,
				[Event.LoggedIn] = ProcessLogin,
				[Event.LoginSet] = ProcessLoginSet,
				[Event.LoggedOut] = ProcessLogout,
				[Event.ModifiersOrdered] = ProcessOrderModifiers,
				[Event.ModifiersRemoved] = ProcessRemoveModifiers,
				[Event.OrderAdded] = ProcessAddOrder,
				[Event.OrderAddedToLoyaltyAccount] = ProcessAddOrderToLoyaltyAccount,
				[Event.OrderAdditionalDataModified] = ProcessModifyOrderAdditionalData,
				[Event.OrderBumped] = ProcessBumpOrder,
				[Event.OrderCleared] = ProcessClearOrder,
				[Event.OrderClosed] = ProcessCloseOrder,
				[Event.OrderConfirmationDisplayOverriden] = ProcessOverrideOrderConfirmationDisplay,
				[Event.OrderDepositAdded] = ProcessAddOrderDeposit,
				[Event.OrderDepositReversed] = ProcessReverseDeposit,
				[Event.OrderDepositsRemoved] = ProcessRemoveOrderDeposits,
				[Event.OrderDestinationSet] = ProcessSetOrderDestination,
				[Event.OrderItemModified] = ProcessModifyOrderItem,
				[Event.OrderItemSplit] = ProcessOrderItemSplit,
				[Event.OrderItemsSent] = ProcessSendOrderItems,
				[Event.OrderNamed] = ProcessNameOrder,
				[Event.OrderNewed] = ProcessNewOrder,
				[Event.OrderPrinted] = ProcessPrintOrder,
				[Event.OrderReopened] = ProcessReopenOrder,
				[Event.OrderRushed] = ProcessRushOrder,
				[Event.OrderSent] = ProcessSendOrder,
				[Event.OrderSentWithDestination] = ProcessSendWithDestination,
				[Event.OrdersCombined] = ProcessCombineOrders,
				[Event.PartiesTransferred] = ProcessTransferParties,
				[Event.PartyAccepted] = ProcessAcceptParty,
				[Event.PartyAddedToWaitList] = ProcessAddPartyToWaitList,
				[Event.PartyContactDataUpdated] = ProcessSetPartyContactData,
				[Event.PartyContacted] = ProcessContactParty,
				[Event.PartyMoved] = ProcessMoveParty,
				[Event.PartyNamed] = ProcessNameParty,
				[Event.PartyNewed] = ProcessNewParty,
				[Event.PartyRemovedFromWaitList] = ProcessRemovePartyFromWaitList,
				[Event.PartySeated] = ProcessSeatParty,
				[Event.PartySent] = ProcessSendParty,
				[Event.PaymentAdjusted] = ProcessAdjustPayment,
				[Event.PaymentAdjustmentsRemoved] = ProcessPaymentAdjustmentsRemoved,
				[Event.PaymentApplied] = ProcessApplyPayment,
				[Event.PaymentsRemoved] = ProcessRemovePayments,
				[Event.PrinterRerouted] = ProcessPrinterRerouted,
				[Event.PromotionApplied] = ProcessApplyPromotion,
				[Event.PromotionsRemoved] = ProcessRemovePromotions,
				[Event.ReminderEmailSent] = ProcessSendReminderEmail,
				[Event.ScheduledItemRan] = ProcessRunScheduledItem,
				[Event.SectionSet] = ProcessSetSection,
				[Event.SentItemsEdited] = ProcessEditSentItems,
				[Event.SelectedItemsCleared] = ProcessClearSelectedItems,
				[Event.ServerAssigned] = ProcessAssignServer,
				[Event.ShiftAdded] = ProcessAddShift,
				[Event.ShiftDeleted] = ProcessShiftDeleted,
				[Event.ShiftUpdated] = ProcessUpdateShift,
				[Event.SplitOrderItemCombined] = ProcessSplitOrderItemCombined,
				[Event.StationsClosed] = ProcessCloseStations,
				[Event.StationsOpened] = ProcessOpenStations,
				[Event.SurchargeAdded] = ProcessAddSurcharge,
				[Event.SurchargesRemoved] = ProcessRemoveSurcharges,
				[Event.TabNewed] = ProcessNewTab,
				[Event.TabSaved] = ProcessSaveTab,
				[Event.TableAssigned] = ProcessAssignTable,
				[Event.TableClosed] = ProcessCloseTable,
				[Event.TableOpened] = ProcessOpenTable,
				[Event.TableStatusUpdated] = ProcessUpdateTableStatus,
				[Event.TaxExemptionSet] = ProcessSetTaxExempt,
				[Event.PaidExpoSequencingToggled] = ProcessPaidExpoSequencingToggle,
				[Event.GroupLocationNumberUpdated] = ProcessUpdateGroupLocationNumber,
				[Event.SkimCash] = ProcessSkimCash,
				[Event.OrderChitReprinted] = ProcessRePrintOrderChit,
				[Event.SaveManualSortOrder] = ProcessSaveManualExpoSortOrder,
				[Event.ChangedOrderLane] = ProcessChangedOrderLane
			};

			return eventProcessorLookup;
		}

		private bool CanShowUnsentOrder(int kitchenOrderId)
		{
			// First throws InvalidOperationException when no queue holds the kitchen order id, and
			// takes the first queue that does. The queue id comes from the kitchen order's own
			// KitchenQueueId, not from the key of the queue it was found in.
			int kitchenQueueId = State.GetKitchenQueueStates().First(kqs => kqs.Value.KitchenOrders.ContainsKey(kitchenOrderId)).Value.KitchenOrders[kitchenOrderId].KitchenQueueId;

			return Settings.KitchenQueues[kitchenQueueId].ShowUnsentOrders;
		}

		internal void CalculateAndUpdateAutoNumber(Order order)
		{
			// Auto numbers are calculated on the order before UpdateKitchenAutoNumber is called
			// with that same order.
			State.CalculateAutoNumbers(order);
			UpdateKitchenAutoNumber(order);
		}

		/// <summary>
		/// Returns true only when no referenced order item is still live. An item counts as live
		/// when it is found and not Deleted. Example: ids [3, 7] where 3 is deleted and 7 is not
		/// found gives true, but if 7 exists and is not deleted it gives false.
		/// </summary>
		private bool CheckIfAllPromotionItemsAreDeleted(Order order, OrderPromotion orderPromotion)
		{
			bool orderItemsDeleted = true;
			// If orderItemIds.Count = 0 this means all of the orderItems have been deleted on future order so we must return orderItemsDeleted = true because we don't want to remove the promotion on future order
			if (orderPromotion.OrderItemIds.Count() == 0)
			{
				return orderItemsDeleted;
			}

			// The loop does not stop at the first live item, so every id is looked up. Only the
			// final flag matters.
			foreach (int orderItemId in orderPromotion.OrderItemIds)
			{
				// The direct cast throws InvalidCastException if the entry is some other entry
				// type. A null result passes the cast and is treated like a deleted item.
				OrderItem orderItem = (OrderItem)order.Entries.GetById(orderItemId, 50.0160m, false);

				if (orderItem != null && !orderItem.Deleted)
				{
					orderItemsDeleted = false;
				}
			}

			return orderItemsDeleted;
		}

		internal void CheckTerminalTransactionNumber(MerchantAccountType merchantAccountType, int terminalId, short terminalTransactionNumber)
		{
			// GetOrCreateValue creates the merchant account state for this account type on first
			// use, so the transaction number check never starts from a missing entry.
			State.MerchantAccountState.GetOrCreateValue(merchantAccountType).EnsureTransactionNumber(terminalId, terminalTransactionNumber, Settings.Terminals);
		}

		internal OrderItemModifiers CloneOrderItemModifiers(OrderItemModifiers orderItemModifiers, ref int nextUniqueId)
		{
			// && binds tighter than ||. Versions from 25.0 up to but not including 30.0, and
			// versions from 30.2 up, use the clone that assigns new ids and advances nextUniqueId.
			// Below 25.0 and from 30.0 up to 30.2, the plain Clone runs and nextUniqueId is left
			// as it was. Example: 29.9 takes the first path and 30.1 the second.
			if (CurrentStateVersion >= 30.2m || CurrentStateVersion >= 25.0m && CurrentStateVersion < 30.0m)
				return orderItemModifiers.Clone(ref nextUniqueId);
			else
				return orderItemModifiers.Clone();
		}

		internal OrderItemModifiers CloneOrderItemModifiers(OrderItemModifiers orderItemModifiers, ref int nextUniqueId, int parentEntryId)
		{
			// Unlike the overload above, there is no version gate here: the id-assigning clone
			// with a parent entry id always runs.
			return orderItemModifiers.Clone(ref nextUniqueId, parentEntryId);
		}

		/// <summary>
		/// The payments flag chooses the source of change. When true, change is finalized on
		/// non-deleted order payments; when false, it is finalized on deposits, including deleted
		/// ones. Only tenders that allow change, are not house accounts and have positive change
		/// qualify.
		/// </summary>
		private void FinalizePriorChange(Order order, bool payments)
		{
			bool orderUpdateRequired = false;

			if (payments)
			{
				// Deleted payments are skipped here, while the deposit branch below looks at every
				// deposit.
				foreach (IPayment payment in order.Payments.Where(i => !i.Deleted))
				{
					Tender tender = Settings.Tenders.GetById(payment.TenderId);

					if ((tender.Type != TenderType.HouseAccount) && tender.AllowChange && (payment.Change > decimal.Zero))
					{
						payment.FinalizeChange();
						orderUpdateRequired = true;
					}
				}
			}
			else
			{
				foreach (OrderDeposit deposit in order.Deposits)
				{
					IPayment depositPayment = deposit.Payment;

					Tender tender = Settings.Tenders.GetById(depositPayment.TenderId);

					if ((tender.Type != TenderType.HouseAccount) && tender.AllowChange && (depositPayment.Change > decimal.Zero))
					{
						depositPayment.FinalizeChange();
						orderUpdateRequired = true;

						// After FinalizeChange the deposit's Amount is copied from its payment so
						// the two agree.
						decimal amount = depositPayment.Amount;
						deposit.Amount = amount;

						// if the deposit was removed reverse that deposit's amount with a new deposit
						if (deposit.Deleted)
						{
							// Single throws unless exactly one deposit has this deposit as its
							// OriginalOrderDepositId. Both the reversing payment and its deposit
							// get the negated amount. Example: a finalized amount of 20 sets the
							// reversing deposit to -20.
							OrderDeposit reversingDeposit = order.Deposits.Single(i => i.OriginalOrderDepositId == deposit.Id);
							((IEditablePayment)reversingDeposit.Payment).SetAmount(-amount);
							reversingDeposit.Amount = -amount;
						}
					}
				}
			}

			if (orderUpdateRequired)
			{
				// Totals are recomputed before balance, and only when some change was finalized.
				order.UpdateTotals(State, Settings);
				order.UpdateBalance(Settings);
			}

			// Kitchen orders are updated even when no change was finalized.
			UpdateKitchenOrders(order);
		}

		private List<Pos.State.Kitchen.KitchenOrder> GetKitchenOrdersByOrderId(long orderId)
		{
			List<Pos.State.Kitchen.KitchenOrder> kitchenOrders = new List<Pos.State.Kitchen.KitchenOrder>();

			// An order can have kitchen orders in several queues, so the result gathers matches
			// from every queue. Null queue states and queues with no kitchen orders are skipped.
			foreach (KeyValuePair<int, KitchenQueueState> kitchenQueueState in State.GetKitchenQueueStates())
			{
				if (kitchenQueueState.Value?.KitchenOrders != null && kitchenQueueState.Value.KitchenOrders.Count != 0)
				{
					IEnumerable<Pos.State.Kitchen.KitchenOrder> orders = kitchenQueueState.Value.KitchenOrders.Values.Where(o => o.OrderId == orderId);

					if (orders.Any())
					{
						kitchenOrders.AddRange(orders);
					}
				}
			}

			return kitchenOrders;
		}

		/// <summary>
		/// Gets a list of items in the kitchen queue created for this order item.
		/// </summary>
		/// <param name="orderId">Identifies the order.</param>
		/// <param name="orderItemId">Identifies the order item.</param>
		/// <returns>A list of items in the kitchen queued for the specified order item.</returns>
		/// <exception cref="InvalidOrderException">The specified order is no longer active.</exception>
		/// <exception cref="InvalidOrderItemException">An order item with the specified Id is not currently active on the specified order.</exception>
		/// <exception cref="InvalidItemException">An item with the specified Id is not currently active.</exception>
		/// <exception cref="InvalidKitchenVideoGroupException">The video group of the item is not currently active.</exception>
		private KitchenOrderItemList GetKitchenItemsForOrderItem(long orderId, int orderItemId, bool includeMovedItems = false)
		{
			// The result is empty when the item has no video group, because the queue id list is
			// then empty.
			KitchenOrderItemList items = new KitchenOrderItemList();

			Order order = State.GetOrder(orderId, false);
			OrderItemBase orderItem = order.GetOrderItemById(orderItemId, _currentEvent.Version);

			// This throws for a missing order item, a missing item or a missing video group, and
			// the exception passes to the caller before any kitchen item is collected.
			List<int> kitchenQueueIds = GetKitchenQueueIdsActiveForOrderItem(orderId, orderItemId);

			if (kitchenQueueIds != null)
			{
				foreach (int kitchenQueueId in kitchenQueueIds)
				{
					foreach (Pos.State.Kitchen.KitchenOrder kitchenOrder in State.GetKitchenQueueState(kitchenQueueId).KitchenOrders.Values.Where(o => o.OrderId == orderId))
					{
						// Matches the kitchen item for the order item itself and any kitchen items
						// whose OriginalParentId is that order item id.
						foreach (KitchenOrderItem kitchenOrderItem in kitchenOrder.Items.Where(i => i.Id == orderItemId || i.OriginalParentId == orderItemId))
						{
							items.Add(kitchenOrderItem);
						}
					}
				}
			}

			return items;
		}

		/// <summary>
		/// Gets the kitchen queue ids applicable for the given order item
		/// </summary>
		/// <param name="orderId">Identifies the order.</param>
		/// <param name="orderItemId">Identifies the order item.</param>
		/// <returns>A list of kitchen queue ids.</returns>
		/// <exception cref="InvalidOrderException">The specified order is no longer active.</exception>
		/// <exception cref="InvalidOrderItemException">An order item with the specified Id is not currently active on the specified order.</exception>
		/// <exception cref="InvalidItemException">An item with the specified Id is not currently active.</exception>
		/// <exception cref="InvalidKitchenVideoGroupException">The video group of the item is not currently active.</exception>
		private List<int> GetKitchenQueueIdsActiveForOrderItem(long orderId, int orderItemId)
		{
			Order order = State.GetOrder(orderId, false);
			OrderItemBase orderItem = order.GetOrderItemById(orderItemId, _currentEvent.Version);

			// A null order item becomes InvalidOrderItemException, so callers get a domain
			// exception instead of a null dereference further on.
			if (orderItem == null)
			{
				throw new InvalidOrderItemException();
			}

			Item item = Settings.Items.GetById(orderItem.ItemId);

			if (item == null)
			{
				throw new InvalidItemException();
			}

			List<int> kitchenQueueIds = new List<int>();

			// A VideoGroupId of 0 skips every branch and returns an empty list. It does not throw.
			if (item.VideoGroupId != 0)
			{
				VideoGroup videoGroup = Settings.VideoGroups.GetById(item.VideoGroupId);

				if (videoGroup == null)
				{
					throw new InvalidKitchenVideoGroupException();
				}

				// Four ranges pick the queue ids, each checked in turn. From 39.0740 up, or
				// 38.1290 up to 39.0, every queue in State is used. From 39.0530 up, or 38.1060 up
				// to 39.0, the queues used when sending to the order's destination are used. From
				// 30.0 up, the queues including reroutes are used. Below 30.0, the video group's
				// own list is used. Example: 39.0600 and 38.1100 take the second branch, 38.1300
				// takes the first, and 35.0 takes the third.
				if (CurrentStateVersion >= 39.0740m || CurrentStateVersion >= 38.1290m && CurrentStateVersion < 39.0000m)
				{
					kitchenQueueIds = State.KitchenQueues.Keys.ToList();

				}
				else if (CurrentStateVersion >= 39.0530m || CurrentStateVersion >= 38.1060m && CurrentStateVersion < 39.0000m)
				{
					// Both this branch and the next take the queue ids from the order's
					// DestinationId as well as the item.
					kitchenQueueIds = State.GetItemKitchenQueueIdsWhenSending(order, item, order.DestinationId).ToList();
				}
				else if (CurrentStateVersion >= 30.0m)
				{
					kitchenQueueIds = State.GetItemKitchenQueueIdsIncludingReroute(order, item, order.DestinationId).ToList();
				}
				else
				{
					// Only state versions below 30.0 reach this branch.
					kitchenQueueIds = videoGroup.KitchenQueueIds;
				}
			}

			return kitchenQueueIds;
		}

		/// <summary>
		/// Searches the modifiers depth first and returns the largest Id at any level, or 0 when
		/// the collection is empty. Because maxId starts at 0, a result is never negative. Example:
		/// top-level ids 4 and 2, with 9 nested under 2, give 9.
		/// </summary>
		private static int GetModifiersMaxId(OrderItemModifiers modifiers, bool recursive = true)
		{
			int maxId = 0;

			foreach (var modifier in modifiers)
			{
				if (modifier.Id > maxId)
				{
					maxId = modifier.Id;
				}

				// With recursive false, only the top level is checked. The recursive call uses the
				// default true, so deeper levels are searched fully.
				if (modifier.Modifiers.Count > 0 && recursive)
				{
					int i = GetModifiersMaxId(modifier.Modifiers);

					if (i > maxId)
					{
						maxId = i;
					}
				}
			}

			return maxId;
		}
	}
}
