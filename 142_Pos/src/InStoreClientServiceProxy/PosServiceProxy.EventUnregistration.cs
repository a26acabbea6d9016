/*
 * Detaches one stored handler per call: UnRegisterEvent picks the case for the given event kind,
 * reads the delegate kept under that kind in _subscribedEvents, casts it to the exact delegate
 * type of the proxy event paired with that kind, and removes it from that event with -=. For
 * events whose custom remove accessor appears in this class, such as FutureOrderSet, the -= runs
 * that accessor, so taking off the last handler also calls SubscribeEvent with that kind and
 * false. The entry is read without any check that it is there, so it has to be present before this
 * runs.
 */
using System;
using Syrator.Foundation;

namespace Pos.InStoreClientServiceProxy {
	public partial class PosServiceProxy : Proxy, IPosService, IDisposable {

		/// <summary>
		/// Detaches the listener recorded in _subscribedEvents for one event kind from the matching
		/// event on this proxy. The entry itself is left in _subscribedEvents, so the same stored
		/// delegate is still there after this returns. Calling this twice for one kind runs the
		/// removal twice against the same delegate.
		/// </summary>
		private void UnRegisterEvent(Event eventType) {
			// Each case must cast to exactly the delegate type the event declares. The explicit
			// cast throws InvalidCastException if the stored value is a delegate of another type,
			// even one with the same signature, because delegate types do not convert into each
			// other. A null stored value casts to null.
			switch (eventType) {
				// The switch has no default branch, so a kind with no case here returns without
				// reading _subscribedEvents and without touching any event.
				case Event.AddPreviousDaysKitchenOrders:
					// The event kind and the event member are named differently here. The key is
					// AddPreviousDaysKitchenOrders, but the event is AddKitchenOrders.
					// Subscription has to store its listener under this same key for the removal
					// to find it.
					AddKitchenOrders -= (AddPreviousDaysKitchenOrdersDelegate)_subscribedEvents[eventType];
					// C# forbids falling from one non-empty case into the next, so each break is
					// required; deleting one is a compile error rather than a second removal.
					break;
				case Event.AddPreviousDaysRegisterOrders:
					// Here too the key and the event differ: the key is
					// AddPreviousDaysRegisterOrders, the event is AddRegisterOrders.
					AddRegisterOrders -= (AddPreviousDaysRegisterOrdersDelegate)_subscribedEvents[eventType];
					break;
				// Every case reads _subscribedEvents with the same eventType that chose the case,
				// so the delegate type in each cast only has to match what was stored under that
				// one kind.
				case Event.BegunRefund:
					BegunRefund -= (BegunRefundDelegate)_subscribedEvents[eventType];
					break;
				case Event.BreakEnded:
					BreakEnded -= (BreakEndedDelegate)_subscribedEvents[eventType];
					break;
				case Event.BreakStarted:
					BreakStarted -= (BreakStartedDelegate)_subscribedEvents[eventType];
					break;
				case Event.BusinessDateSet:
					BusinessDateSet -= (BusinessDateSetDelegate)_subscribedEvents[eventType];
					break;
				// Each of the call events has its own key and cast, and this case touches only
				// CallAnswered, so the CallHeld and CallHungup handlers stay attached.
				case Event.CallAnswered:
					CallAnswered -= (CallAnsweredDelegate)_subscribedEvents[eventType];
					break;
				case Event.CallerIdStatusUpdated:
					CallerIdStatusUpdated -= (CallerIdStatusUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CallHeld:
					CallHeld -= (CallHeldDelegate)_subscribedEvents[eventType];
					break;
				case Event.CallHungup:
					CallHungup -= (CallHungupDelegate)_subscribedEvents[eventType];
					break;
				case Event.CancelTransferringParties:
					// Here too the key and the event differ: the key is CancelTransferringParties,
					// the event is CancelTransferParties.
					CancelTransferParties -= (CancelTransferPartiesDelegate)_subscribedEvents[eventType];
					break;
				case Event.CardSavedToParty:
					CardSavedToParty -= (CardSavedToPartyDelegate)_subscribedEvents[eventType];
					break;
				case Event.CardTransactionProcessed:
					CardTransactionProcessed -= (CardTransactionProcessedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CashDrawerAssigned:
					CashDrawerAssigned -= (CashDrawerAssignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CashDrawerMadePublic:
					CashDrawerMadePublic -= (CashDrawerMadePublicDelegate)_subscribedEvents[eventType];
					break;
				case Event.CashDrawerOpened:
					CashDrawerOpened -= (CashDrawerOpenedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CashDrawerPaidInOutDone:
					CashDrawerPaidInOutDone -= (CashDrawerPaidInOutDoneDelegate)_subscribedEvents[eventType];
					break;
				case Event.CashDrawerReassigned:
					CashDrawerReassigned -= (CashDrawerReassignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CashDrawerUnassigned:
					CashDrawerUnassigned -= (CashDrawerUnassignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ChangesetPublished:
					ChangesetPublished -= (ChangesetPublishedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CharityAssociated:
					CharityAssociated -= (CharityAssociatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CheckedOut:
					CheckedOut -= (CheckedOutDelegate)_subscribedEvents[eventType];
					break;
				case Event.CheckoutEdited:
					CheckoutEdited -= (CheckoutEditedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CheckoutUndone:
					CheckoutUndone -= (CheckoutUndoneDelegate)_subscribedEvents[eventType];
					break;
				case Event.ClockedIn:
					ClockedIn -= (ClockedInDelegate)_subscribedEvents[eventType];
					break;
				case Event.ClockedOut:
					ClockedOut -= (ClockedOutDelegate)_subscribedEvents[eventType];
					break;
				case Event.ComboBroken:
					ComboBroken -= (ComboBrokenDelegate)_subscribedEvents[eventType];
					break;
				case Event.ComboComponentSubstituted:
					ComboComponentSubstituted -= (ComboComponentSubstitutedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ComboMade:
					ComboMade -= (ComboMadeDelegate)_subscribedEvents[eventType];
					break;
				case Event.ComboOrdered:
					ComboOrdered -= (ComboOrderedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CombosRepeated:
					CombosRepeated -= (CombosRepeatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CustomerAssigned:
					CustomerAssigned -= (CustomerAssignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CustomerCreated:
					CustomerCreated -= (CustomerCreatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.CustomerUnassigned:
					CustomerUnassigned -= (CustomerUnassignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.DeliveryOrderAssigned:
					// DeliveryOrderAssigned and DeliveryOrderSet are distinct kinds; the handler
					// stored for one is never cast to the other's delegate type.
					DeliveryOrderAssigned -= (DeliveryOrderAssignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.DeliveryOrderSet:
					DeliveryOrderSet -= (DeliveryOrderSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.DiscountApplied:
					DiscountApplied -= (DiscountAppliedDelegate)_subscribedEvents[eventType];
					break;
				case Event.DiscountsRemoved:
					DiscountsRemoved -= (DiscountsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.DonationsRemoved:
					DonationsRemoved -= (DonationsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ElectronicReceiptSent:
					ElectronicReceiptSent -= (ElectronicReceiptSentDelegate)_subscribedEvents[eventType];
					break;
				case Event.EodBegun:
					EodBegun -= (EodBegunDelegate)_subscribedEvents[eventType];
					break;
				case Event.EodCompleted:
					EodCompleted -= (EodCompletedDelegate)_subscribedEvents[eventType];
					break;
				case Event.FutureDateOrderProcessed:
					FutureDateOrderProcessed -= (FutureDateOrderProcessedDelegate)_subscribedEvents[eventType];
					break;
				case Event.FutureOrderAccepted:
					// FutureOrderAccepted, FutureOrderCancelled and FutureOrderParametersSet are
					// separate kinds, each read and removed only in its own case.
					FutureOrderAccepted -= (FutureOrderAcceptedDelegate)_subscribedEvents[eventType];
					break;
				case Event.FutureOrderCancelled:
					FutureOrderCancelled -= (FutureOrderCancelledDelegate)_subscribedEvents[eventType];
					break;
				case Event.FutureOrderParametersSet:
					FutureOrderParametersSet -= (FutureOrderParametersSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.FutureOrderSet:
					// Trace for FutureOrderSet: with _futureOrderSet holding H then G and H stored
					// here, the -= leaves G and makes no call; with H alone it leaves null and the
					// accessor calls SubscribeEvent(Event.FutureOrderSet, false).
					FutureOrderSet -= (FutureOrderSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.FutureOrderUpdated:
					// For kinds such as FutureOrderUpdated, the event's remove accessor in this
					// class makes the false call once its field is empty, so this switch can end a
					// subscription as well as detach a handler.
					FutureOrderUpdated -= (FutureOrderUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.GiftCardOrdered:
					// GiftCardOrdered's key, event and Event value share one name, so the key, the
					// cast and the accessor line up with no translation like the one
					// AddKitchenOrders needs.
					GiftCardOrdered -= (GiftCardOrderedDelegate)_subscribedEvents[eventType];
					break;
				case Event.GuestCountSet:
					GuestCountSet -= (GuestCountSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemAvailabilityUpdated:
					ItemAvailabilityUpdated -= (ItemAvailabilityUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemBumped:
					// For ItemBumped, once the first UnRegisterEvent has removed the only handler,
					// a second call finds _itemBumped already null; the -= leaves it null and the
					// accessor calls SubscribeEvent(Event.ItemBumped, false) again.
					ItemBumped -= (ItemBumpedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemFired:
					// For ItemFired the accessor applies Delegate.Remove to _itemFired: a stored
					// combination such as H+G comes off only where H and G sit next to each other
					// in that order; otherwise the field is unchanged.
					ItemFired -= (ItemFiredDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemNoteCleared:
					ItemNoteCleared -= (ItemNoteClearedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemNoteSet:
					ItemNoteSet -= (ItemNoteSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemOrdered:
					ItemOrdered -= (ItemOrderedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemReplaced:
					// The cast to ItemReplacedDelegate is checked at run time, so a stored value
					// of the wrong type fails here during unregistration, not at the moment it was
					// stored.
					ItemReplaced -= (ItemReplacedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsHeld:
					ItemsHeld -= (ItemsHeldDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsMoved:
					// If the stored delegate is no longer in _itemsMoved, for example because its
					// owner already removed it with -=, the accessor leaves the field as it was
					// and makes the false call only if the field is null.
					ItemsMoved -= (ItemsMovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsOrdered:
					ItemsOrdered -= (ItemsOrderedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsReleased:
					ItemsReleased -= (ItemsReleasedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsRemoved:
					ItemsRemoved -= (ItemsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsRepeated:
					ItemsRepeated -= (ItemsRepeatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsTransferred:
					ItemsTransferred -= (ItemsTransferredDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemsVoided:
					ItemsVoided -= (ItemsVoidedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ItemUnBumped:
					ItemUnBumped -= (ItemUnBumpedDelegate)_subscribedEvents[eventType];
					break;
				case Event.KitchenDisplayRerouted:
					KitchenDisplayRerouted -= (KitchenDisplayReroutedDelegate)_subscribedEvents[eventType];
					break;
				case Event.KitchenOrderRecalled:
					KitchenOrderRecalled -= (KitchenOrderRecalledDelegate)_subscribedEvents[eventType];
					break;
				case Event.KitchenQueueRerouted:
					KitchenQueueRerouted -= (KitchenQueueReroutedDelegate)_subscribedEvents[eventType];
					break;
				case Event.LaneChanged:
					LaneChanged -= (LaneChangedDelegate)_subscribedEvents[eventType];
					break;
				case Event.LoadBalanceOverrideChanged:
					LoadBalanceOverrideChanged -= (LoadBalanceOverrideChangedDelegate)_subscribedEvents[eventType];
					break;
				case Event.LoggedIn:
					LoggedIn -= (LoggedInDelegate)_subscribedEvents[eventType];
					break;
				case Event.LoggedOut:
					LoggedOut -= (LoggedOutDelegate)_subscribedEvents[eventType];
					break;
				case Event.LoginSet:
					LoginSet -= (LoginSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.ModifierOrdered:
					// For ModifierOrdered the accessor tests _modifierOrdered after the -=, so
					// handlers on ModifiersOrdered, held in _modifiersOrdered, never affect
					// whether this removal ends the subscription.
					ModifierOrdered -= (ModifierOrderedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ModifiersOrdered:
					ModifiersOrdered -= (ModifiersOrderedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ModifiersRemoved:
					ModifiersRemoved -= (ModifiersRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OfflineUpdated:
					OfflineUpdated -= (OfflineUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderAdded:
					// A raise of OrderAdded that has already read _orderAdded keeps the list it
					// read, so the stored handler can still run once during that raise after this
					// removal.
					OrderAdded -= (OrderAddedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderAddedToLoyaltyAccount:
					OrderAddedToLoyaltyAccount -= (OrderAddedToLoyaltyAccountDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderAdditionalDataModified:
					OrderAdditionalDataModified -= (OrderAdditionalDataModifiedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderBumped:
					OrderBumped -= (OrderBumpedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderChitReprinted:
					// The kind is OrderChitReprinted but the delegate type is
					// ReOrderChitPrintedDelegate and its remove accessor works on
					// _reOrderChitPrinted, so the stored delegate must have been created as
					// ReOrderChitPrintedDelegate.
					OrderChitReprinted -= (ReOrderChitPrintedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderCleared:
					OrderCleared -= (OrderClearedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderClosed:
					OrderClosed -= (OrderClosedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderConfirmationDisplayOverriden:
					OrderConfirmationDisplayOverriden -= (OrderConfirmationDisplayOverridenDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderDepositAdded:
					OrderDepositAdded -= (OrderDepositAddedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderDepositReversed:
					OrderDepositReversed -= (OrderDepositReversedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderDepositsRemoved:
					OrderDepositsRemoved -= (OrderDepositsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderDestinationSet:
					OrderDestinationSet -= (OrderDestinationSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderItemModified:
					OrderItemModified -= (OrderItemModifiedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderItemSplit:
					// OrderItemSplit and SplitOrderItemCombined are independent kinds; each is
					// unregistered by its own call.
					OrderItemSplit -= (OrderItemSplitDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderItemsSent:
					OrderItemsSent -= (OrderItemsSentDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderNamed:
					OrderNamed -= (OrderNamedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderNewed:
					OrderNewed -= (OrderNewedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderPrinted:
					OrderPrinted -= (OrderPrintedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderReopened:
					OrderReopened -= (OrderReopenedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderRushed:
					OrderRushed -= (OrderRushedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrdersCombined:
					OrdersCombined -= (OrdersCombinedDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderSent:
					OrderSent -= (OrderSentDelegate)_subscribedEvents[eventType];
					break;
				case Event.OrderSentWithDestination:
					// OrderSent and OrderSentWithDestination are separate kinds; each case
					// detaches only its own stored handler and, through its accessor, ends only
					// its own subscription.
					OrderSentWithDestination -= (OrderSentWithDestinationDelegate)_subscribedEvents[eventType];
					break;
				// PaymentAdjustmentsRemoved sits among the Party cases rather than with the other
				// Payment cases. Order does not matter in a switch, because each enum value can
				// appear in only one case.
				case Event.PaymentAdjustmentsRemoved:
					// The PaymentAdjustmentsRemoved accessor pairs Event.PaymentAdjustmentsRemoved
					// with _paymentAdjustmentsRemoved, so detaching here can end that subscription
					// without touching PaymentAdjusted.
					PaymentAdjustmentsRemoved -= (PaymentAdjustmentsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyAccepted:
					PartyAccepted -= (PartyAcceptedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyAddedToWaitList:
					// PartyAddedToWaitList and PartyRemovedFromWaitList have separate cases and
					// separate accessors, so unregistering one leaves the other's handler attached
					// and its subscription open.
					PartyAddedToWaitList -= (PartyAddedToWaitListDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyContactDataUpdated:
					PartyContactDataUpdated -= (PartyContactDataUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyContacted:
					PartyContacted -= (PartyContactedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyMoved:
					PartyMoved -= (PartyMovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyNamed:
					PartyNamed -= (PartyNamedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyNewed:
					PartyNewed -= (PartyNewedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartyRemovedFromWaitList:
					PartyRemovedFromWaitList -= (PartyRemovedFromWaitListDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartySeated:
					// For PartySeated a null stored value reaches the remove accessor as null:
					// _partySeated is left unchanged, so no false call is made unless the field
					// was already null.
					PartySeated -= (PartySeatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartySent:
					PartySent -= (PartySentDelegate)_subscribedEvents[eventType];
					break;
				case Event.PartiesTransferred:
					PartiesTransferred -= (PartiesTransferredDelegate)_subscribedEvents[eventType];
					break;
				case Event.PaymentAdjusted:
					PaymentAdjusted -= (PaymentAdjustedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PaymentApplied:
					PaymentApplied -= (PaymentAppliedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PaymentsRemoved:
					// If the false call inside the PaymentsRemoved accessor throws, the exception
					// leaves UnRegisterEvent as well, after _paymentsRemoved has already lost the
					// stored handler.
					PaymentsRemoved -= (PaymentsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PrinterRerouted:
					PrinterRerouted -= (PrinterReroutedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PromotionApplied:
					PromotionApplied -= (PromotionAppliedDelegate)_subscribedEvents[eventType];
					break;
				case Event.PromotionsRemoved:
					PromotionsRemoved -= (PromotionsRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ReminderEmailSent:
					ReminderEmailSent -= (ReminderEmailSentDelegate)_subscribedEvents[eventType];
					break;
				case Event.ReroutedPrintJob:
					// ReroutedPrintJob and PrinterRerouted are separate kinds with separate
					// accessors; detaching one makes no call for the other.
					ReroutedPrintJob -= (ReroutedPrintJobDelegate)_subscribedEvents[eventType];
					break;
				case Event.ScheduledItemRan:
					ScheduledItemRan -= (ScheduledItemRanDelegate)_subscribedEvents[eventType];
					break;
				case Event.SectionSet:
					// If SectionSet still holds a handler added by another caller, the -= here
					// removes only the stored one and the accessor sees a non-null field, so no
					// false call is made.
					SectionSet -= (SectionSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.SelectedItemsCleared:
					SelectedItemsCleared -= (SelectedItemsClearedDelegate)_subscribedEvents[eventType];
					break;
				case Event.SentItemsEdited:
					SentItemsEdited -= (SentItemsEditedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ServerAssigned:
					ServerAssigned -= (ServerAssignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ServerStatusChanged:
					ServerStatusChanged -= (ServerStatusChangedDelegate)_subscribedEvents[eventType];
					break;
				case Event.SettingsPublished:
					SettingsPublished -= (SettingsPublishedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ShiftAdded:
					// ShiftAdded, ShiftDeleted and ShiftUpdated each drive their own accessor, so
					// unregistering all three can produce up to three separate false calls.
					ShiftAdded -= (ShiftAddedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ShiftDeleted:
					ShiftDeleted -= (ShiftDeletedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ShiftUpdated:
					ShiftUpdated -= (ShiftUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.SplitOrderItemCombined:
					SplitOrderItemCombined -= (SplitOrderItemCombinedDelegate)_subscribedEvents[eventType];
					break;
				case Event.StateSynchronized:
					StateSynchronized -= (StateSynchronizedDelegate)_subscribedEvents[eventType];
					break;
				case Event.StationsClosed:
					StationsClosed -= (StationsClosedDelegate)_subscribedEvents[eventType];
					break;
				case Event.StationsOpened:
					StationsOpened -= (StationsOpenedDelegate)_subscribedEvents[eventType];
					break;
				case Event.SurchargeAdded:
					SurchargeAdded -= (SurchargeAddedDelegate)_subscribedEvents[eventType];
					break;
				case Event.SurchargesRemoved:
					SurchargesRemoved -= (SurchargesRemovedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TableAssigned:
					TableAssigned -= (TableAssignedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TableClosed:
					TableClosed -= (TableClosedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TableOpened:
					TableOpened -= (TableOpenedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TableStatusUpdated:
					TableStatusUpdated -= (TableStatusUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TabNewed:
					TabNewed -= (TabNewedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TabSaved:
					TabSaved -= (TabSavedDelegate)_subscribedEvents[eventType];
					break;
				case Event.TaxExemptionSet:
					TaxExemptionSet -= (TaxExemptionSetDelegate)_subscribedEvents[eventType];
					break;
				case Event.TerminalsRestarted:
					TerminalsRestarted -= (TerminalsRestartedDelegate)_subscribedEvents[eventType];
					break;
				// From here on the cases are not in alphabetical order. To check whether a kind is
				// covered, search for it by name rather than by position.
				case Event.PaidExpoSequencingToggled:
					PaidExpoSequencingToggled -= (PaidExpoSequencingToggledDelegate)_subscribedEvents[eventType];
					break;
				case Event.GroupLocationNumberUpdated:
					GroupLocationNumberUpdated -= (GroupLocationNumberUpdatedDelegate)_subscribedEvents[eventType];
					break;
				case Event.UpgradeProgress:
					UpgradeProgress -= (UpgradeProgressDelegate)_subscribedEvents[eventType];
					break;
				case Event.DegradedModeChanged:
					DegradedModeChanged -= (DegradedModeChangedDelegate)_subscribedEvents[eventType];
					break;
				case Event.ServerEndpointChanged:
					ServerEndpointChanged -= (ServerEndpointChangedDelegate)_subscribedEvents[eventType];
					break;
				// SaveExpoSortOrder's accessors call SubscribeEvent with
				// Event.SaveManualSortOrder, the same kind used as the key here, so the key and
				// the false call agree.
				case Event.SaveManualSortOrder:
					// Three names differ in this case: the key SaveManualSortOrder, the event
					// SaveExpoSortOrder, and the delegate type SaveManualExpoSortOrderDelegate.
					// Renaming any one of them means updating the subscribing side to match.
					SaveExpoSortOrder -= (SaveManualExpoSortOrderDelegate)_subscribedEvents[eventType];
					break;
				case Event.ChangedOrderLane:
					// ChangedOrderLane and LaneChanged are separate kinds with separate cases;
					// unregistering one leaves the other's stored handler attached.
					ChangedOrderLane -= (ChangedOrderLaneDelegate)_subscribedEvents[eventType];
					break;
			}
		}
	}
}
