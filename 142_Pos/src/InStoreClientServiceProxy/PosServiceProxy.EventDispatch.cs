/*
 * Turns a notification id and a reader over its payload into a call on one typed event delegate.
 * RaiseEvent switches on the id. For a known id whose delegate field is set, it reads one event
 * object of the type tied to that id and passes it to that delegate. The delegate fields are the
 * only state used, and this method only reads them, never assigning or clearing any. Adding a
 * notification kind means a new case here, with its own field and payload type.
 */
namespace Pos.InStoreClientServiceProxy
{
    using System;
    using Syrator.Foundation;
    using Pos.InStoreClientService.Message;
    using Pos.State.Events;
    public partial class PosServiceProxy : Proxy, IPosService, System.IDisposable
    {
        ///  <summary>
        /// Proxy event raised by remote source.
        /// </summary>
        public override void RaiseEvent(byte eventId, IReader eventData)
        {
            // Each case number is part of the protocol shared with the in-store service: the
            // sender writes the same byte for the same event type. Renumbering, reusing or
            // reordering a case makes this side read the payload as the wrong type. New events
            // need a new, unused number on both sides.
            switch (eventId)
            {
                // Each label casts an Event member to byte as a constant. The compiler therefore
                // rejects any member whose value does not fit in a byte, and any two members that
                // land on the same byte as duplicate labels.
                case (byte)Event.BegunRefund:
                    // The subscriber is checked before the payload is read. When nobody is
                    // subscribed, ReadObject is never called and the payload is not deserialized.
                    // This pattern is repeated in every case, so a malformed payload for an
                    // unsubscribed event never surfaces here.
                    if (_begunRefund != null)
                    {
                        // The type passed to ReadObject must be exactly the type the service wrote
                        // for this code. The reader takes no type from the stream in this code, so
                        // a mismatch is caught only by whatever ReadObject itself does.
                        var @event = eventData.ReadObject<BeginRefundEvent>();
                        // The subscriber runs synchronously on the thread that called RaiseEvent.
                        // If it throws, the exception leaves RaiseEvent and goes to its caller,
                        // because nothing here catches it.
                        _begunRefund(@event);
                    }
                    // Every case ends with break, so a single notification reaches at most one
                    // subscriber field. Dropping a break would be a compile error in C#, not a
                    // fall-through.
                    break;
                // BreakStarted and BreakEnded are separate cases with separate payloads,
                // StartBreakEvent and EndBreakEvent. A view of an employee's break state needs
                // both subscribers, because neither case touches the other's field.
                case (byte)Event.BreakEnded:
                    if (_breakEnded != null)
                    {
                        // The name @event is the keyword event escaped as an identifier. Each case
                        // declares it inside its own if block, and that block scope is what lets
                        // every case reuse the name. Declared directly in the switch section, the
                        // names would clash in the switch block's shared scope.
                        var @event = eventData.ReadObject<EndBreakEvent>();
                        _breakEnded(@event);
                    }
                    break;
                case (byte)Event.BreakStarted:
                    if (_breakStarted != null)
                    {
                        var @event = eventData.ReadObject<StartBreakEvent>();
                        _breakStarted(@event);
                    }
                    break;
                // BusinessDateSet hands a BusinessDateEvent to _businessDateSet. A subscriber
                // attached later is not given earlier date changes by this method, because nothing
                // here stores or replays them.
                case (byte)Event.BusinessDateSet:
                    if (_businessDateSet != null)
                    {
                        var @event = eventData.ReadObject<BusinessDateEvent>();
                        _businessDateSet(@event);
                    }
                    break;
                // The telephone notifications are split across four codes: answered, caller id
                // status, held and hung up. Each reads its own payload type and reaches only its
                // own field.
                case (byte)Event.CallAnswered:
                    if (_callAnswered != null)
                    {
                        var @event = eventData.ReadObject<AnswerCallEvent>();
                        _callAnswered(@event);
                    }
                    break;
                // The payload here is UpdateCallerIdStatusEvent, not the
                // UpdateCallerIdStatusRequest message. They are distinct classes, and ReadObject
                // must be given the event type.
                case (byte)Event.CallerIdStatusUpdated:
                    if (_callerIdStatusUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateCallerIdStatusEvent>();
                        _callerIdStatusUpdated(@event);
                    }
                    break;
                case (byte)Event.CallHeld:
                    if (_callHeld != null)
                    {
                        var @event = eventData.ReadObject<HoldCallEvent>();
                        _callHeld(@event);
                    }
                    break;
                case (byte)Event.CallHungup:
                    if (_callHungup != null)
                    {
                        var @event = eventData.ReadObject<HangupCallEvent>();
                        _callHungup(@event);
                    }
                    break;
                // CardSavedToParty reads SaveCardToPartyEvent. The field is named for the result
                // and the payload for the command, a pattern most cases in this switch follow.
                case (byte)Event.CardSavedToParty:
                    if (_cardSavedToParty != null)
                    {
                        var @event = eventData.ReadObject<SaveCardToPartyEvent>();
                        _cardSavedToParty(@event);
                    }
                    break;
                case (byte)Event.CardTransactionProcessed:
                    if (_cardTransactionProcessed != null)
                    {
                        // The payload is named as a processed card transaction, unlike most codes,
                        // which are named after the command. This is the wire type for code 9 and
                        // must match what the sender writes.
                        var @event = eventData.ReadObject<CardTransactionProcessedEvent>();
                        _cardTransactionProcessed(@event);
                    }
                    break;
                // Drawer ownership changes arrive under three codes: assigned, reassigned and
                // unassigned, each with its own payload type. A listener tracking who holds a
                // drawer must subscribe to all three fields.
                case (byte)Event.CashDrawerAssigned:
                    if (_cashDrawerAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignCashDrawerEvent>();
                        _cashDrawerAssigned(@event);
                    }
                    break;
                // Making a drawer public and opening a drawer are separate notifications from the
                // ownership changes, with payloads MakeCashDrawerPublicEvent and
                // OpenCashDrawerEvent.
                case (byte)Event.CashDrawerMadePublic:
                    if (_cashDrawerMadePublic != null)
                    {
                        var @event = eventData.ReadObject<MakeCashDrawerPublicEvent>();
                        _cashDrawerMadePublic(@event);
                    }
                    break;
                case (byte)Event.CashDrawerOpened:
                    if (_cashDrawerOpened != null)
                    {
                        var @event = eventData.ReadObject<OpenCashDrawerEvent>();
                        _cashDrawerOpened(@event);
                    }
                    break;
                // The code name covers both paid in and paid out, and a single
                // CashDrawerPaidInOutEvent type is read for it. The id byte alone therefore does
                // not tell the two apart; any distinction lives in the event object.
                case (byte)Event.CashDrawerPaidInOutDone:
                    if (_cashDrawerPaidInOutDone != null)
                    {
                        var @event = eventData.ReadObject<CashDrawerPaidInOutEvent>();
                        _cashDrawerPaidInOutDone(@event);
                    }
                    break;
                case (byte)Event.CashDrawerReassigned:
                    if (_cashDrawerReassigned != null)
                    {
                        var @event = eventData.ReadObject<ReassignCashDrawerEvent>();
                        _cashDrawerReassigned(@event);
                    }
                    break;
                case (byte)Event.CashDrawerUnassigned:
                    if (_cashDrawerUnassigned != null)
                    {
                        var @event = eventData.ReadObject<UnassignCashDrawerEvent>();
                        _cashDrawerUnassigned(@event);
                    }
                    break;
                case (byte)Event.ChangesetPublished:
                    if (_changesetPublished != null)
                    {
                        // Code 16 carries a published changeset. It is handled the same way as the
                        // order events: read only when _changesetPublished has a subscriber.
                        var @event = eventData.ReadObject<ChangesetPublishedEvent>();
                        _changesetPublished(@event);
                    }
                    break;
                case (byte)Event.CharityAssociated:
                    if (_charityAssociated != null)
                    {
                        var @event = eventData.ReadObject<AssociateCharityEvent>();
                        _charityAssociated(@event);
                    }
                    break;
                // Checkout has three codes, CheckedOut, CheckoutEdited and CheckoutUndone, which
                // read CheckoutEvent, EditCheckoutEvent and UndoCheckoutEvent. An undo arrives as
                // its own notification, and the UndoCheckoutRequest message class is never read
                // here.
                case (byte)Event.CheckedOut:
                    if (_checkedOut != null)
                    {
                        var @event = eventData.ReadObject<CheckoutEvent>();
                        _checkedOut(@event);
                    }
                    break;
                case (byte)Event.CheckoutEdited:
                    if (_checkoutEdited != null)
                    {
                        var @event = eventData.ReadObject<EditCheckoutEvent>();
                        _checkoutEdited(@event);
                    }
                    break;
                case (byte)Event.CheckoutUndone:
                    if (_checkoutUndone != null)
                    {
                        var @event = eventData.ReadObject<UndoCheckoutEvent>();
                        _checkoutUndone(@event);
                    }
                    break;
                // ClockedIn and ClockedOut read ClockInEvent and ClockOutEvent. Breaks between
                // them come through BreakStarted and BreakEnded, not through these two fields.
                case (byte)Event.ClockedIn:
                    if (_clockedIn != null)
                    {
                        var @event = eventData.ReadObject<ClockInEvent>();
                        _clockedIn(@event);
                    }
                    break;
                case (byte)Event.ClockedOut:
                    if (_clockedOut != null)
                    {
                        var @event = eventData.ReadObject<ClockOutEvent>();
                        _clockedOut(@event);
                    }
                    break;
                // Combo notifications span five codes: broken, component substituted, made,
                // ordered and repeated. ComboBrokenEvent and ComboMadeEvent are named for the
                // result, and the other three payload types are named for the command.
                case (byte)Event.ComboBroken:
                    if (_comboBroken != null)
                    {
                        var @event = eventData.ReadObject<ComboBrokenEvent>();
                        _comboBroken(@event);
                    }
                    break;
                case (byte)Event.ComboComponentSubstituted:
                    if (_comboComponentSubstituted != null)
                    {
                        var @event = eventData.ReadObject<SubstituteComboComponentEvent>();
                        _comboComponentSubstituted(@event);
                    }
                    break;
                case (byte)Event.ComboMade:
                    if (_comboMade != null)
                    {
                        var @event = eventData.ReadObject<ComboMadeEvent>();
                        _comboMade(@event);
                    }
                    break;
                case (byte)Event.ComboOrdered:
                    if (_comboOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderComboEvent>();
                        _comboOrdered(@event);
                    }
                    break;
                case (byte)Event.CombosRepeated:
                    if (_combosRepeated != null)
                    {
                        var @event = eventData.ReadObject<RepeatCombosEvent>();
                        _combosRepeated(@event);
                    }
                    break;
                // Customer assignment, creation and unassignment are three codes. Creation reads
                // NewCustomerEvent, so a subscriber to _customerAssigned alone is not told when a
                // customer is first created.
                case (byte)Event.CustomerAssigned:
                    if (_customerAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignCustomerEvent>();
                        _customerAssigned(@event);
                    }
                    break;
                case (byte)Event.CustomerCreated:
                    if (_customerCreated != null)
                    {
                        var @event = eventData.ReadObject<NewCustomerEvent>();
                        _customerCreated(@event);
                    }
                    break;
                // UnassignCustomerEvent arrives here. UnassignCustomerRequest, which carries only
                // an order id, is a separate class and is not read by this method.
                case (byte)Event.CustomerUnassigned:
                    if (_customerUnassigned != null)
                    {
                        var @event = eventData.ReadObject<UnassignCustomerEvent>();
                        _customerUnassigned(@event);
                    }
                    break;
                // DeliveryOrderAssigned and DeliveryOrderSet are different codes, with payloads
                // AssignDeliveryOrderEvent and SetDeliveryOrderEvent. Neither case raises the
                // other's field.
                case (byte)Event.DeliveryOrderAssigned:
                    if (_deliveryOrderAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignDeliveryOrderEvent>();
                        _deliveryOrderAssigned(@event);
                    }
                    break;
                case (byte)Event.DeliveryOrderSet:
                    if (_deliveryOrderSet != null)
                    {
                        var @event = eventData.ReadObject<SetDeliveryOrderEvent>();
                        _deliveryOrderSet(@event);
                    }
                    break;
                // An applied discount and the removal of discounts come as separate codes. The
                // removal type is plural, RemoveDiscountsEvent, while ApplyDiscountEvent is
                // singular.
                case (byte)Event.DiscountApplied:
                    if (_discountApplied != null)
                    {
                        var @event = eventData.ReadObject<ApplyDiscountEvent>();
                        _discountApplied(@event);
                    }
                    break;
                case (byte)Event.DiscountsRemoved:
                    if (_discountsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveDiscountsEvent>();
                        _discountsRemoved(@event);
                    }
                    break;
                // DonationsRemoved reads RemoveDonationsEvent and goes only to _donationsRemoved.
                // CharityAssociated is a separate code, with AssociateCharityEvent.
                case (byte)Event.DonationsRemoved:
                    if (_donationsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveDonationsEvent>();
                        _donationsRemoved(@event);
                    }
                    break;
                case (byte)Event.ElectronicReceiptSent:
                    if (_electronicReceiptSent != null)
                    {
                        var @event = eventData.ReadObject<ElectronicReceiptEvent>();
                        _electronicReceiptSent(@event);
                    }
                    break;
                case (byte)Event.EodBegun:
                    if (_eodBegun != null)
                    {
                        // Code 37 reads EODBeginEvent, and code 38 reads EODCompleteEvent. The two
                        // are separate codes, so a subscriber to one never sees the other.
                        var @event = eventData.ReadObject<EODBeginEvent>();
                        _eodBegun(@event);
                    }
                    break;
                case (byte)Event.EodCompleted:
                    if (_eodCompleted != null)
                    {
                        var @event = eventData.ReadObject<EODCompleteEvent>();
                        _eodCompleted(@event);
                    }
                    break;
                // Future orders use six codes, from FutureDateOrderProcessed to
                // FutureOrderUpdated: processed, accepted, cancelled, parameters set, set and
                // updated. Each has its own payload type and reaches a different field.
                case (byte)Event.FutureDateOrderProcessed:
                    if (_futureDateOrderProcessed != null)
                    {
                        var @event = eventData.ReadObject<ProcessFutureDateOrderEvent>();
                        _futureDateOrderProcessed(@event);
                    }
                    break;
                case (byte)Event.FutureOrderAccepted:
                    if (_futureOrderAccepted != null)
                    {
                        var @event = eventData.ReadObject<AcceptFutureOrderEvent>();
                        _futureOrderAccepted(@event);
                    }
                    break;
                // With _futureOrderAccepted set but _futureOrderCancelled null, a cancellation
                // notification is skipped entirely. A view built only from acceptances then keeps
                // showing the cancelled order.
                case (byte)Event.FutureOrderCancelled:
                    if (_futureOrderCancelled != null)
                    {
                        var @event = eventData.ReadObject<CancelFutureOrderEvent>();
                        _futureOrderCancelled(@event);
                    }
                    break;
                case (byte)Event.FutureOrderParametersSet:
                    if (_futureOrderParametersSet != null)
                    {
                        var @event = eventData.ReadObject<SetFutureOrderParametersEvent>();
                        _futureOrderParametersSet(@event);
                    }
                    break;
                // FutureOrderSet and FutureOrderParametersSet are easy to confuse. The first reads
                // SetFutureOrderEvent and the second SetFutureOrderParametersEvent, and swapping
                // the two types would misread the payload.
                case (byte)Event.FutureOrderSet:
                    if (_futureOrderSet != null)
                    {
                        var @event = eventData.ReadObject<SetFutureOrderEvent>();
                        _futureOrderSet(@event);
                    }
                    break;
                // This code carries UpdateFutureOrderEvent. UpdateFutureOrderRequest, with its id,
                // Order object and edit flag, is a different class and is never read here.
                case (byte)Event.FutureOrderUpdated:
                    if (_futureOrderUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateFutureOrderEvent>();
                        _futureOrderUpdated(@event);
                    }
                    break;
                // GiftCardOrdered reads OrderGiftCardEvent, separate from ItemOrdered and
                // ComboOrdered. A listener for all three kinds of ordering must subscribe to each
                // field.
                case (byte)Event.GiftCardOrdered:
                    if (_giftCardOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderGiftCardEvent>();
                        _giftCardOrdered(@event);
                    }
                    break;
                case (byte)Event.GuestCountSet:
                    if (_guestCountSet != null)
                    {
                        var @event = eventData.ReadObject<SetGuestCountEvent>();
                        _guestCountSet(@event);
                    }
                    break;
                // UpdateItemAvailabilityEvent is read here, not the ItemAvailabilityDetails object
                // that UpdateItemAvailabilityRequest wraps. The two must not be mixed up when
                // changing either side.
                case (byte)Event.ItemAvailabilityUpdated:
                    if (_itemAvailabilityUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateItemAvailabilityEvent>();
                        _itemAvailabilityUpdated(@event);
                    }
                    break;
                // Bumping and unbumping an item are separate codes: ItemBumped with BumpItemEvent
                // and ItemUnBumped with UnBumpItemEvent. OrderBumped is a third code, for whole
                // orders.
                case (byte)Event.ItemBumped:
                    if (_itemBumped != null)
                    {
                        var @event = eventData.ReadObject<BumpItemEvent>();
                        _itemBumped(@event);
                    }
                    break;
                // ItemFired reads FireItemEvent. Holding and releasing items, ItemsHeld and
                // ItemsReleased, are separate plural codes further down.
                case (byte)Event.ItemFired:
                    if (_itemFired != null)
                    {
                        var @event = eventData.ReadObject<FireItemEvent>();
                        _itemFired(@event);
                    }
                    break;
                // The item note codes come as a pair. ItemNoteSet reads SetItemNoteEvent and
                // ItemNoteCleared reads ClearItemNoteEvent, and each has its own subscriber field.
                case (byte)Event.ItemNoteCleared:
                    if (_itemNoteCleared != null)
                    {
                        var @event = eventData.ReadObject<ClearItemNoteEvent>();
                        _itemNoteCleared(@event);
                    }
                    break;
                case (byte)Event.ItemNoteSet:
                    if (_itemNoteSet != null)
                    {
                        var @event = eventData.ReadObject<SetItemNoteEvent>();
                        _itemNoteSet(@event);
                    }
                    break;
                case (byte)Event.ItemOrdered:
                    if (_itemOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderItemEvent>();
                        _itemOrdered(@event);
                    }
                    break;
                // ItemReplaced reads ReplaceItemEvent and is distinct from ItemsRemoved and
                // ItemOrdered. A replacement reaches only _itemReplaced.
                case (byte)Event.ItemReplaced:
                    if (_itemReplaced != null)
                    {
                        var @event = eventData.ReadObject<ReplaceItemEvent>();
                        _itemReplaced(@event);
                    }
                    break;
                // Holding and releasing are separate codes. With only _itemsHeld set, a release
                // notification is ignored and its payload stays unread, so a held-item view never
                // learns of the release.
                case (byte)Event.ItemsHeld:
                    if (_itemsHeld != null)
                    {
                        var @event = eventData.ReadObject<HoldItemsEvent>();
                        _itemsHeld(@event);
                    }
                    break;
                // ItemsMoved and ItemsTransferred are separate codes, with MoveItemsEvent and
                // TransferItemsEvent. They have separate fields, and neither handler is called for
                // the other.
                case (byte)Event.ItemsMoved:
                    if (_itemsMoved != null)
                    {
                        var @event = eventData.ReadObject<MoveItemsEvent>();
                        _itemsMoved(@event);
                    }
                    break;
                case (byte)Event.ItemsOrdered:
                    if (_itemsOrdered != null)
                    {
                        // Code 52 carries a single ordered item, and code 56 carries
                        // OrderItemsEvent for several items. They go to different subscribers,
                        // _itemOrdered and _itemsOrdered. Subscribing to only one misses the other
                        // form.
                        var @event = eventData.ReadObject<OrderItemsEvent>();
                        _itemsOrdered(@event);
                    }
                    break;
                case (byte)Event.ItemsReleased:
                    if (_itemsReleased != null)
                    {
                        var @event = eventData.ReadObject<ReleaseItemsEvent>();
                        _itemsReleased(@event);
                    }
                    break;
                // ItemsRemoved and ItemsVoided are different codes, with payloads RemoveItemsEvent
                // and VoidItemsEvent. A subscriber to one is not told about the other.
                case (byte)Event.ItemsRemoved:
                    if (_itemsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveItemsEvent>();
                        _itemsRemoved(@event);
                    }
                    break;
                // ItemsRepeated is the item counterpart of CombosRepeated, with RepeatItemsEvent
                // as its payload. Each reaches only its own field.
                case (byte)Event.ItemsRepeated:
                    if (_itemsRepeated != null)
                    {
                        var @event = eventData.ReadObject<RepeatItemsEvent>();
                        _itemsRepeated(@event);
                    }
                    break;
                case (byte)Event.ItemsTransferred:
                    if (_itemsTransferred != null)
                    {
                        var @event = eventData.ReadObject<TransferItemsEvent>();
                        _itemsTransferred(@event);
                    }
                    break;
                case (byte)Event.ItemsVoided:
                    if (_itemsVoided != null)
                    {
                        var @event = eventData.ReadObject<VoidItemsEvent>();
                        _itemsVoided(@event);
                    }
                    break;
                // UnBumpItemEvent is read here, not UnBumpItemRequest. The request carries only a
                // kitchen queue id, and the event's contents come from its own type.
                case (byte)Event.ItemUnBumped:
                    if (_itemUnBumped != null)
                    {
                        var @event = eventData.ReadObject<UnBumpItemEvent>();
                        _itemUnBumped(@event);
                    }
                    break;
                // KitchenDisplayRerouted and KitchenQueueRerouted target different kitchen parts
                // and read RerouteKitchenDisplayEvent and RerouteKitchenQueueEvent. Subscribing to
                // one does not cover the other.
                case (byte)Event.KitchenDisplayRerouted:
                    if (_kitchenDisplayRerouted != null)
                    {
                        var @event = eventData.ReadObject<RerouteKitchenDisplayEvent>();
                        _kitchenDisplayRerouted(@event);
                    }
                    break;
                case (byte)Event.KitchenOrderRecalled:
                    if (_kitchenOrderRecalled != null)
                    {
                        var @event = eventData.ReadObject<RecallKitchenOrderEvent>();
                        _kitchenOrderRecalled(@event);
                    }
                    break;
                case (byte)Event.KitchenQueueRerouted:
                    if (_kitchenQueueRerouted != null)
                    {
                        var @event = eventData.ReadObject<RerouteKitchenQueueEvent>();
                        _kitchenQueueRerouted(@event);
                    }
                    break;
                case (byte)Event.LaneChanged:
                    if (_laneChanged != null)
                    {
                        var @event = eventData.ReadObject<ChangeLaneEvent>();
                        _laneChanged(@event);
                    }
                    break;
                // The session codes LoggedIn, LoggedOut and LoginSet read LoginEvent, LogoutEvent
                // and SetLoginEvent. LoginSet is its own code and is not raised as LoggedIn.
                case (byte)Event.LoggedIn:
                    if (_loggedIn != null)
                    {
                        var @event = eventData.ReadObject<LoginEvent>();
                        _loggedIn(@event);
                    }
                    break;
                case (byte)Event.LoggedOut:
                    if (_loggedOut != null)
                    {
                        var @event = eventData.ReadObject<LogoutEvent>();
                        _loggedOut(@event);
                    }
                    break;
                case (byte)Event.LoginSet:
                    if (_loginSet != null)
                    {
                        var @event = eventData.ReadObject<SetLoginEvent>();
                        _loginSet(@event);
                    }
                    break;
                case (byte)Event.ModifierOrdered:
                    if (_modifierOrdered != null)
                    {
                        // Code 70 carries one ordered modifier, and code 71 carries several. They
                        // go to separate subscribers, and code 147 is the matching removal.
                        var @event = eventData.ReadObject<OrderModifierEvent>();
                        _modifierOrdered(@event);
                    }
                    break;
                case (byte)Event.ModifiersOrdered:
                    if (_modifiersOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderModifiersEvent>();
                        _modifiersOrdered(@event);
                    }
                    break;
                case (byte)Event.OfflineUpdated:
                    if (_offlineUpdated != null)
                    {
                        var @event = eventData.ReadObject<OfflineUpdateEvent>();
                        _offlineUpdated(@event);
                    }
                    break;
                // OrderAdded reads AddOrderEvent, while OrderNewed reads NewOrderEvent. They are
                // separate codes with separate fields.
                case (byte)Event.OrderAdded:
                    if (_orderAdded != null)
                    {
                        var @event = eventData.ReadObject<AddOrderEvent>();
                        _orderAdded(@event);
                    }
                    break;
                // OrderAddedToLoyaltyAccount reads AddOrderToLoyaltyAccountEvent. The field and
                // type names put their words in a different order, so search for both when tracing
                // this code.
                case (byte)Event.OrderAddedToLoyaltyAccount:
                    if (_orderAddedToLoyaltyAccount != null)
                    {
                        var @event = eventData.ReadObject<AddOrderToLoyaltyAccountEvent>();
                        _orderAddedToLoyaltyAccount(@event);
                    }
                    break;
                // OrderBumped reads BumpOrderEvent. Bumping a whole order does not pass through
                // _itemBumped, so an item-level listener sees nothing for it here.
                case (byte)Event.OrderBumped:
                    if (_orderBumped != null)
                    {
                        var @event = eventData.ReadObject<BumpOrderEvent>();
                        _orderBumped(@event);
                    }
                    break;
                // OrderCleared, OrderClosed and OrderReopened are three separate codes, with
                // ClearOrderEvent, CloseOrderEvent and ReopenOrderEvent. Each reaches only its own
                // field.
                case (byte)Event.OrderCleared:
                    if (_orderCleared != null)
                    {
                        var @event = eventData.ReadObject<ClearOrderEvent>();
                        _orderCleared(@event);
                    }
                    break;
                case (byte)Event.OrderClosed:
                    if (_orderClosed != null)
                    {
                        var @event = eventData.ReadObject<CloseOrderEvent>();
                        _orderClosed(@event);
                    }
                    break;
                // Deposits have three codes, added, reversed and removed, which read
                // AddOrderDepositEvent, ReverseOrderDepositEvent and RemoveOrderDepositsEvent.
                // Only the removal type is plural.
                case (byte)Event.OrderDepositAdded:
                    if (_orderDepositAdded != null)
                    {
                        var @event = eventData.ReadObject<AddOrderDepositEvent>();
                        _orderDepositAdded(@event);
                    }
                    break;
                // A reversed deposit and removed deposits are separate codes. A listener
                // subscribed only to _orderDepositsRemoved is never called for a reversal.
                case (byte)Event.OrderDepositReversed:
                    if (_orderDepositReversed != null)
                    {
                        var @event = eventData.ReadObject<ReverseOrderDepositEvent>();
                        _orderDepositReversed(@event);
                    }
                    break;
                case (byte)Event.OrderDepositsRemoved:
                    if (_orderDepositsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveOrderDepositsEvent>();
                        _orderDepositsRemoved(@event);
                    }
                    break;
                // OrderDestinationSet reads SetOrderDestinationEvent. Sending with a destination
                // is the separate OrderSentWithDestination code.
                case (byte)Event.OrderDestinationSet:
                    if (_orderDestinationSet != null)
                    {
                        var @event = eventData.ReadObject<SetOrderDestinationEvent>();
                        _orderDestinationSet(@event);
                    }
                    break;
                // OrderItemModified reads ModifyOrderItemEvent, and OrderAdditionalDataModified
                // reads ModifyOrderAdditionalDataEvent. Both type names use Modify, but they are
                // separate codes and fields.
                case (byte)Event.OrderItemModified:
                    if (_orderItemModified != null)
                    {
                        var @event = eventData.ReadObject<ModifyOrderItemEvent>();
                        _orderItemModified(@event);
                    }
                    break;
                case (byte)Event.OrderItemSplit:
                    if (_orderItemSplit != null)
                    {
                        // Code 83 splits an order item, and code 123 (SplitOrderItemCombinedEvent)
                        // is its counterpart. They are separate codes with separate subscribers.
                        var @event = eventData.ReadObject<OrderItemSplitEvent>();
                        _orderItemSplit(@event);
                    }
                    break;
                // OrderItemsSent reads SendOrderItemsEvent, distinct from OrderSent and
                // OrderSentWithDestination. The three send codes reach three different fields.
                case (byte)Event.OrderItemsSent:
                    if (_orderItemsSent != null)
                    {
                        var @event = eventData.ReadObject<SendOrderItemsEvent>();
                        _orderItemsSent(@event);
                    }
                    break;
                // OrderNamed reads NameOrderEvent. PartyNamed, further down, is the party
                // equivalent, with NamePartyEvent.
                case (byte)Event.OrderNamed:
                    if (_orderNamed != null)
                    {
                        var @event = eventData.ReadObject<NameOrderEvent>();
                        _orderNamed(@event);
                    }
                    break;
                // OrderNewed reads NewOrderEvent, PartyNewed reads NewPartyEvent and TabNewed
                // reads NewTabEvent. Every Newed code takes a New-prefixed type.
                case (byte)Event.OrderNewed:
                    if (_orderNewed != null)
                    {
                        var @event = eventData.ReadObject<NewOrderEvent>();
                        _orderNewed(@event);
                    }
                    break;
                // OrderPrinted reads PrintOrderEvent. A chit reprint arrives as the separate
                // OrderChitReprinted code, with RePrintOrderChitEvent.
                case (byte)Event.OrderPrinted:
                    if (_orderPrinted != null)
                    {
                        var @event = eventData.ReadObject<PrintOrderEvent>();
                        _orderPrinted(@event);
                    }
                    break;
                case (byte)Event.OrderReopened:
                    if (_orderReopened != null)
                    {
                        var @event = eventData.ReadObject<ReopenOrderEvent>();
                        _orderReopened(@event);
                    }
                    break;
                // OrdersCombined reads CombineOrdersEvent. It is separate from
                // SplitOrderItemCombined, which reads SplitOrderItemCombinedEvent.
                case (byte)Event.OrdersCombined:
                    if (_ordersCombined != null)
                    {
                        var @event = eventData.ReadObject<CombineOrdersEvent>();
                        _ordersCombined(@event);
                    }
                    break;
                case (byte)Event.OrderSent:
                    if (_orderSent != null)
                    {
                        var @event = eventData.ReadObject<SendOrderEvent>();
                        _orderSent(@event);
                    }
                    break;
                case (byte)Event.OrderSentWithDestination:
                    if (_orderSentWithDestination != null)
                    {
                        // Code 90 sends an order, and code 91 sends it with a destination. They
                        // are different payload types, so each needs its own subscriber.
                        var @event = eventData.ReadObject<SendWithDestinationEvent>();
                        _orderSentWithDestination(@event);
                    }
                    break;
                case (byte)Event.PaymentAdjustmentsRemoved:
                    // Codes are not in alphabetical order of their handlers, so a code cannot be
                    // worked out from a name. For example, 92 is a payment event in the middle of
                    // the party events (93 to 103), and 108 is a server status event between
                    // payments (104 to 106) and promotions (109 to 110). Always look up the number
                    // in this switch.
                    if (_paymentAdjustmentsRemoved != null)
                    {
                        var @event = eventData.ReadObject<PaymentAdjustmentsRemovedEvent>();
                        _paymentAdjustmentsRemoved(@event);
                    }
                    break;
                // Each party code reads its own payload: accepted, added to or removed from the
                // wait list, contact data updated, contacted, moved, named, newed, seated, sent
                // and transferred.
                case (byte)Event.PartyAccepted:
                    if (_partyAccepted != null)
                    {
                        var @event = eventData.ReadObject<AcceptPartyEvent>();
                        _partyAccepted(@event);
                    }
                    break;
                // Joining and leaving the wait list are separate codes, PartyAddedToWaitList and
                // PartyRemovedFromWaitList, which read AddPartyToWaitListEvent and
                // RemovePartyFromWaitListEvent.
                case (byte)Event.PartyAddedToWaitList:
                    if (_partyAddedToWaitList != null)
                    {
                        var @event = eventData.ReadObject<AddPartyToWaitListEvent>();
                        _partyAddedToWaitList(@event);
                    }
                    break;
                // PartyContactDataUpdated reads SetPartyContactDataEvent, a Set type under an
                // Updated code name. PartyContacted is a different code, with ContactPartyEvent.
                case (byte)Event.PartyContactDataUpdated:
                    if (_partyContactDataUpdated != null)
                    {
                        var @event = eventData.ReadObject<SetPartyContactDataEvent>();
                        _partyContactDataUpdated(@event);
                    }
                    break;
                case (byte)Event.PartyContacted:
                    if (_partyContacted != null)
                    {
                        var @event = eventData.ReadObject<ContactPartyEvent>();
                        _partyContacted(@event);
                    }
                    break;
                // PartyMoved reads MovePartyEvent, and PartiesTransferred reads
                // TransferPartiesEvent. Moving and transferring parties reach different fields, as
                // they do for items.
                case (byte)Event.PartyMoved:
                    if (_partyMoved != null)
                    {
                        var @event = eventData.ReadObject<MovePartyEvent>();
                        _partyMoved(@event);
                    }
                    break;
                case (byte)Event.PartyNamed:
                    if (_partyNamed != null)
                    {
                        var @event = eventData.ReadObject<NamePartyEvent>();
                        _partyNamed(@event);
                    }
                    break;
                case (byte)Event.PartyNewed:
                    if (_partyNewed != null)
                    {
                        var @event = eventData.ReadObject<NewPartyEvent>();
                        _partyNewed(@event);
                    }
                    break;
                case (byte)Event.PartyRemovedFromWaitList:
                    if (_partyRemovedFromWaitList != null)
                    {
                        var @event = eventData.ReadObject<RemovePartyFromWaitListEvent>();
                        _partyRemovedFromWaitList(@event);
                    }
                    break;
                // PartySeated reads SeatPartyEvent, and PartySent reads SendPartyEvent. The two
                // names differ by one letter, so check the code name before wiring a handler.
                case (byte)Event.PartySeated:
                    if (_partySeated != null)
                    {
                        var @event = eventData.ReadObject<SeatPartyEvent>();
                        _partySeated(@event);
                    }
                    break;
                case (byte)Event.PartySent:
                    if (_partySent != null)
                    {
                        var @event = eventData.ReadObject<SendPartyEvent>();
                        _partySent(@event);
                    }
                    break;
                // PartiesTransferred reads TransferPartiesEvent. Cancelling a transfer comes as
                // CancelTransferringParties, whose field is named _cancelTransferParties.
                case (byte)Event.PartiesTransferred:
                    if (_partiesTransferred != null)
                    {
                        var @event = eventData.ReadObject<TransferPartiesEvent>();
                        _partiesTransferred(@event);
                    }
                    break;
                // PaymentAdjusted, PaymentApplied and PaymentsRemoved read AdjustPaymentEvent,
                // ApplyPaymentEvent and RemovePaymentsEvent. PaymentAdjustmentsRemoved, earlier in
                // the switch, uses a result-named type instead.
                case (byte)Event.PaymentAdjusted:
                    if (_paymentAdjusted != null)
                    {
                        var @event = eventData.ReadObject<AdjustPaymentEvent>();
                        _paymentAdjusted(@event);
                    }
                    break;
                case (byte)Event.PaymentApplied:
                    if (_paymentApplied != null)
                    {
                        var @event = eventData.ReadObject<ApplyPaymentEvent>();
                        _paymentApplied(@event);
                    }
                    break;
                // PaymentsRemoved and PaymentAdjustmentsRemoved are separate codes. Removing
                // payments does not also raise the adjustments field, because each case calls
                // exactly one delegate.
                case (byte)Event.PaymentsRemoved:
                    if (_paymentsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemovePaymentsEvent>();
                        _paymentsRemoved(@event);
                    }
                    break;
                // PrinterRerouted reads ReroutePrinterEvent for a printer, while ReroutedPrintJob
                // reads ReroutePrintJobEvent. The two code names also put Rerouted in different
                // places.
                case (byte)Event.PrinterRerouted:
                    if (_printerRerouted != null)
                    {
                        var @event = eventData.ReadObject<ReroutePrinterEvent>();
                        _printerRerouted(@event);
                    }
                    break;
                case (byte)Event.ServerStatusChanged:
                    // Code 108 sits among the order and payment events, but it carries server
                    // status. Keep it at 108 regardless of where related events are numbered.
                    if (_serverStatusChanged != null)
                    {
                        var @event = eventData.ReadObject<ServerStatusChangedEvent>();
                        _serverStatusChanged(@event);
                    }
                    break;
                // PromotionApplied is singular and PromotionsRemoved is plural, matching
                // ApplyPromotionEvent and RemovePromotionsEvent, the same shape as the discount
                // pair.
                case (byte)Event.PromotionApplied:
                    if (_promotionApplied != null)
                    {
                        var @event = eventData.ReadObject<ApplyPromotionEvent>();
                        _promotionApplied(@event);
                    }
                    break;
                case (byte)Event.PromotionsRemoved:
                    if (_promotionsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemovePromotionsEvent>();
                        _promotionsRemoved(@event);
                    }
                    break;
                case (byte)Event.ReminderEmailSent:
                    if (_reminderEmailSent != null)
                    {
                        var @event = eventData.ReadObject<SendReminderEmailEvent>();
                        _reminderEmailSent(@event);
                    }
                    break;
                case (byte)Event.ReroutedPrintJob:
                    if (_reroutedPrintJob != null)
                    {
                        var @event = eventData.ReadObject<ReroutePrintJobEvent>();
                        _reroutedPrintJob(@event);
                    }
                    break;
                case (byte)Event.ScheduledItemRan:
                    if (_scheduledItemRan != null)
                    {
                        var @event = eventData.ReadObject<RunScheduledItemEvent>();
                        _scheduledItemRan(@event);
                    }
                    break;
                // SectionSet reads SetSectionEvent, and ServerAssigned, below it, reads
                // AssignServerEvent. They reach separate fields.
                case (byte)Event.SectionSet:
                    if (_sectionSet != null)
                    {
                        var @event = eventData.ReadObject<SetSectionEvent>();
                        _sectionSet(@event);
                    }
                    break;
                // SelectedItemsCleared reads ClearSelectedItemsEvent, separate from OrderCleared,
                // which reads ClearOrderEvent.
                case (byte)Event.SelectedItemsCleared:
                    if (_selectedItemsCleared != null)
                    {
                        var @event = eventData.ReadObject<ClearSelectedItemsEvent>();
                        _selectedItemsCleared(@event);
                    }
                    break;
                case (byte)Event.ServerAssigned:
                    if (_serverAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignServerEvent>();
                        _serverAssigned(@event);
                    }
                    break;
                // SettingsPublished reads SettingsPublishedEvent. Group settings changes use
                // GroupSettingsChanged, and a single employee setting uses EmployeeSettingChanged,
                // each with its own code.
                case (byte)Event.SettingsPublished:
                    if (_settingsPublished != null)
                    {
                        var @event = eventData.ReadObject<SettingsPublishedEvent>();
                        _settingsPublished(@event);
                    }
                    break;
                // The numbering skips from 117 to 119. A notification with id 118 has no case, so
                // it is ignored like any other unknown code.
                case (byte)Event.ShiftAdded:
                    // The shift codes for added, deleted and updated read AddShiftEvent,
                    // DeleteShiftEvent and UpdateShiftEvent. The updated code follows
                    // UpgradeProgress in this switch.
                    if (_shiftAdded != null)
                    {
                        var @event = eventData.ReadObject<AddShiftEvent>();
                        _shiftAdded(@event);
                    }
                    break;
                case (byte)Event.ShiftDeleted:
                    if (_shiftDeleted != null)
                    {
                        var @event = eventData.ReadObject<DeleteShiftEvent>();
                        _shiftDeleted(@event);
                    }
                    break;
                case (byte)Event.UpgradeProgress:
                    // Code 121 carries upgrade progress between the shift events at 120 and 122.
                    // The number must stay as it is, even though its neighbours are about shifts.
                    if (_upgradeProgress != null)
                    {
                        var @event = eventData.ReadObject<UpgradeProgressEvent>();
                        _upgradeProgress(@event);
                    }
                    break;
                // UpdateShiftEvent is read here. The UpdateShiftRequest message, with its reason
                // id and Shift object, is a different class.
                case (byte)Event.ShiftUpdated:
                    if (_shiftUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateShiftEvent>();
                        _shiftUpdated(@event);
                    }
                    break;
                case (byte)Event.SplitOrderItemCombined:
                    if (_splitOrderItemCombined != null)
                    {
                        var @event = eventData.ReadObject<SplitOrderItemCombinedEvent>();
                        _splitOrderItemCombined(@event);
                    }
                    break;
                case (byte)Event.StateSynchronized:
                    if (_stateSynchronized != null)
                    {
                        // Code 124 carries StateSynchronizedEvent. Like every other code, it is
                        // dropped when _stateSynchronized has no subscriber.
                        var @event = eventData.ReadObject<StateSynchronizedEvent>();
                        _stateSynchronized(@event);
                    }
                    break;
                // StationsClosed and StationsOpened read CloseStationsEvent and OpenStationsEvent.
                // They reach separate fields, so a listener for station state subscribes to both.
                case (byte)Event.StationsClosed:
                    if (_stationsClosed != null)
                    {
                        var @event = eventData.ReadObject<CloseStationsEvent>();
                        _stationsClosed(@event);
                    }
                    break;
                case (byte)Event.StationsOpened:
                    if (_stationsOpened != null)
                    {
                        var @event = eventData.ReadObject<OpenStationsEvent>();
                        _stationsOpened(@event);
                    }
                    break;
                // Surcharges follow the discount pattern: a single added surcharge, read as
                // AddSurchargeEvent, and removal in the plural, RemoveSurchargesEvent.
                case (byte)Event.SurchargeAdded:
                    if (_surchargeAdded != null)
                    {
                        var @event = eventData.ReadObject<AddSurchargeEvent>();
                        _surchargeAdded(@event);
                    }
                    break;
                case (byte)Event.SurchargesRemoved:
                    if (_surchargesRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveSurchargesEvent>();
                        _surchargesRemoved(@event);
                    }
                    break;
                // The table codes for assigned, closed, opened and status updated each read their
                // own payload type. A status change reaches only _tableStatusUpdated, not the open
                // or close fields.
                case (byte)Event.TableAssigned:
                    if (_tableAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignTableEvent>();
                        _tableAssigned(@event);
                    }
                    break;
                case (byte)Event.TableClosed:
                    if (_tableClosed != null)
                    {
                        var @event = eventData.ReadObject<CloseTableEvent>();
                        _tableClosed(@event);
                    }
                    break;
                case (byte)Event.TableOpened:
                    if (_tableOpened != null)
                    {
                        var @event = eventData.ReadObject<OpenTableEvent>();
                        _tableOpened(@event);
                    }
                    break;
                // UpdateTableStatusEvent is the payload here, not the UpdateTableStatusRequest
                // message, which carries an id list and a byte status.
                case (byte)Event.TableStatusUpdated:
                    if (_tableStatusUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateTableStatusEvent>();
                        _tableStatusUpdated(@event);
                    }
                    break;
                // TabNewed and TabSaved read NewTabEvent and SaveTabEvent and reach separate
                // fields.
                case (byte)Event.TabNewed:
                    if (_tabNewed != null)
                    {
                        var @event = eventData.ReadObject<NewTabEvent>();
                        _tabNewed(@event);
                    }
                    break;
                case (byte)Event.TabSaved:
                    if (_tabSaved != null)
                    {
                        var @event = eventData.ReadObject<SaveTabEvent>();
                        _tabSaved(@event);
                    }
                    break;
                // TaxExemptionSet reads SetTaxExemptEvent. The type name says Exempt, not
                // Exemption, so search for both spellings.
                case (byte)Event.TaxExemptionSet:
                    if (_taxExemptionSet != null)
                    {
                        var @event = eventData.ReadObject<SetTaxExemptEvent>();
                        _taxExemptionSet(@event);
                    }
                    break;
                case (byte)Event.TerminalsRestarted:
                    if (_terminalsRestarted != null)
                    {
                        var @event = eventData.ReadObject<RestartTerminalsEvent>();
                        _terminalsRestarted(@event);
                    }
                    break;
                // The two group codes read GroupDomainChangedEvent and GroupSettingsChangedEvent.
                // GroupLocationNumberUpdated, further down, is a third group code, with
                // UpdateGroupLocationNumberEvent.
                case (byte)Event.GroupDomainChanged:
                    if (_groupDomainChanged != null)
                    {
                        var @event = eventData.ReadObject<GroupDomainChangedEvent>();
                        _groupDomainChanged(@event);
                    }
                    break;
                case (byte)Event.GroupSettingsChanged:
                    if (_groupSettingsChanged != null)
                    {
                        var @event = eventData.ReadObject<GroupSettingsChangedEvent>();
                        _groupSettingsChanged(@event);
                    }
                    break;
                // The numbering skips from 138 to 140. A notification with id 139 has no case, so
                // it is ignored.
                case (byte)Event.OrderRushed:
                    if (_orderRushed != null)
                    {
                        var @event = eventData.ReadObject<RushOrderEvent>();
                        _orderRushed(@event);
                    }
                    break;
                case (byte)Event.LoadBalanceOverrideChanged:
                    if (_loadBalanceOverrideChanged != null)
                    {
                        var @event = eventData.ReadObject<ChangeLoadBalanceOverrideEvent>();
                        _loadBalanceOverrideChanged(@event);
                    }
                    break;
                case (byte)Event.DegradedModeChanged:
                    if (_degradedModeChanged != null)
                    {
                        // Code 142 carries DegradedModeChangedEvent. It is dispatched like any
                        // other event, with no special ordering relative to other codes.
                        var @event = eventData.ReadObject<DegradedModeChangedEvent>();
                        _degradedModeChanged(@event);
                    }
                    break;
                // SentItemsEdited reads EditSentItemsEvent. CheckoutEdited is a separate code,
                // with EditCheckoutEvent.
                case (byte)Event.SentItemsEdited:
                    if (_sentItemsEdited != null)
                    {
                        var @event = eventData.ReadObject<EditSentItemsEvent>();
                        _sentItemsEdited(@event);
                    }
                    break;
                case (byte)Event.GroupLocationNumberUpdated:
                    if (_groupLocationNumberUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateGroupLocationNumberEvent>();
                        _groupLocationNumberUpdated(@event);
                    }
                    break;
                // The field for this code is _cancelTransferParties, not a name built from
                // CancelTransferringParties, so renaming by pattern would miss it.
                case (byte)Event.CancelTransferringParties:
                    if (_cancelTransferParties != null)
                    {
                        var @event = eventData.ReadObject<CancelTransferringPartiesEvent>();
                        _cancelTransferParties(@event);
                    }
                    break;
                case (byte)Event.OrderConfirmationDisplayOverriden:
                    if (_orderConfirmationDisplayOverriden != null)
                    {
                        var @event = eventData.ReadObject<OverrideOrderConfirmationDisplayEvent>();
                        _orderConfirmationDisplayOverriden(@event);
                    }
                    break;
                // ModifiersRemoved, the plural removal, reads RemoveModifiersEvent. There is no
                // single-modifier removal code in this switch.
                case (byte)Event.ModifiersRemoved:
                    if (_modifiersRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveModifiersEvent>();
                        _modifiersRemoved(@event);
                    }
                    break;
                case (byte)Event.OrderAdditionalDataModified:
                    if (_orderAdditionalDataModified != null)
                    {
                        var @event = eventData.ReadObject<ModifyOrderAdditionalDataEvent>();
                        _orderAdditionalDataModified(@event);
                    }
                    break;
                case (byte)Event.EmployeeSettingChanged:
                    if (_employeeSettingChangedDelegate != null)
                    {
                        // The subscriber field for code 149 carries a Delegate suffix, unlike the
                        // other fields. It is still checked and invoked the same way as the rest.
                        var @event = eventData.ReadObject<EmployeeSettingChangedEvent>();
                        _employeeSettingChangedDelegate(@event);
                    }
                    break;
                // PaidExpoSequencingToggled reads TogglePaidExpoSequencingEvent.
                // SaveManualSortOrder, further down, is a different expo code, delivered to
                // _saveExpoSortOrder.
                case (byte)Event.PaidExpoSequencingToggled:
                    if (_paidExpoSequencingToggled != null)
                    {
                        var @event = eventData.ReadObject<TogglePaidExpoSequencingEvent>();
                        _paidExpoSequencingToggled(@event);
                    }
                    break;
                case (byte)Event.AddPreviousDaysKitchenOrders:
                    if (_addPreviousDaysKitchenOrders != null)
                    {
                        // Code 151 carries kitchen orders from previous days, and code 157 carries
                        // register orders from previous days. They are separate codes with
                        // different payload types: AddPreviousDaysKitchenOrdersEvent and
                        // AddPreviousDaysRegisterOrderEvent.
                        var @event = eventData.ReadObject<AddPreviousDaysKitchenOrdersEvent>();
                        _addPreviousDaysKitchenOrders(@event);
                    }
                    break;
                // SkimCash reads SkimCashEvent but invokes _cashSkim. The field name reverses the
                // words, so search for both when tracing skims.
                case (byte)Event.SkimCash:
                    if (_cashSkim != null)
                    {
                        var @event = eventData.ReadObject<SkimCashEvent>();
                        _cashSkim(@event);
                    }
                    break;
                case (byte)Event.ServerEndpointChanged:
                    if (_serverEndpointChanged != null)
                    {
                        // Code 153 carries ChangeServerEndpointEvent. Its subscriber runs inside
                        // this call, before RaiseEvent returns to the proxy base.
                        var @event = eventData.ReadObject<ChangeServerEndpointEvent>();
                        _serverEndpointChanged(@event);
                    }
                    break;
                // OrderChitReprinted invokes _reOrderChitPrinted with RePrintOrderChitEvent. The
                // code, the field and the type each order their words differently.
                case (byte)Event.OrderChitReprinted:
                    if (_reOrderChitPrinted != null)
                    {
                        var @event = eventData.ReadObject<RePrintOrderChitEvent>();
                        _reOrderChitPrinted(@event);
                    }
                    break;
                // SaveManualSortOrder reads SaveManualExpoSortOrderEvent and invokes
                // _saveExpoSortOrder. The field name leaves out the word Manual.
                case (byte)Event.SaveManualSortOrder:
                    if (_saveExpoSortOrder != null)
                    {
                        var @event = eventData.ReadObject<SaveManualExpoSortOrderEvent>();
                        _saveExpoSortOrder(@event);
                    }
                    break;
                case (byte)Event.ChangedOrderLane:
                    if (_changedOrderLane != null)
                    {
                        // Code 66 (ChangeLaneEvent) and code 156 (ChangedOrderLaneEvent) are
                        // distinct payload types with distinct subscribers. Neither one raises the
                        // other.
                        var @event = eventData.ReadObject<ChangedOrderLaneEvent>();
                        _changedOrderLane(@event);
                    }
                    break;
                case (byte)Event.AddPreviousDaysRegisterOrders:
                    if (_addPreviousDaysRegisterOrders != null)
                    {
                        // Code 157 is the highest code handled.
                        var @event = eventData.ReadObject<AddPreviousDaysRegisterOrderEvent>();
                        _addPreviousDaysRegisterOrders(@event);
                    }
                    // The switch has no default case, so an unknown code returns normally with the
                    // reader left unread.
                    break;
            }
        }
    }
}
