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
                case 0:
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
                case 1:
                    if (_breakEnded != null)
                    {
                        var @event = eventData.ReadObject<EndBreakEvent>();
                        _breakEnded(@event);
                    }
                    break;
                case 2:
                    if (_breakStarted != null)
                    {
                        var @event = eventData.ReadObject<StartBreakEvent>();
                        _breakStarted(@event);
                    }
                    break;
                case 3:
                    if (_businessDateSet != null)
                    {
                        var @event = eventData.ReadObject<BusinessDateEvent>();
                        _businessDateSet(@event);
                    }
                    break;
                case 4:
                    if (_callAnswered != null)
                    {
                        var @event = eventData.ReadObject<AnswerCallEvent>();
                        _callAnswered(@event);
                    }
                    break;
                case 5:
                    if (_callerIdStatusUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateCallerIdStatusEvent>();
                        _callerIdStatusUpdated(@event);
                    }
                    break;
                case 6:
                    if (_callHeld != null)
                    {
                        var @event = eventData.ReadObject<HoldCallEvent>();
                        _callHeld(@event);
                    }
                    break;
                case 7:
                    if (_callHungup != null)
                    {
                        var @event = eventData.ReadObject<HangupCallEvent>();
                        _callHungup(@event);
                    }
                    break;
                case 8:
                    if (_cardSavedToParty != null)
                    {
                        var @event = eventData.ReadObject<SaveCardToPartyEvent>();
                        _cardSavedToParty(@event);
                    }
                    break;
                case 9:
                    if (_cardTransactionProcessed != null)
                    {
                        // The payload is named as a processed card transaction, unlike most codes,
                        // which are named after the command. This is the wire type for code 9 and
                        // must match what the sender writes.
                        var @event = eventData.ReadObject<CardTransactionProcessedEvent>();
                        _cardTransactionProcessed(@event);
                    }
                    break;
                case 10:
                    if (_cashDrawerAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignCashDrawerEvent>();
                        _cashDrawerAssigned(@event);
                    }
                    break;
                case 11:
                    if (_cashDrawerMadePublic != null)
                    {
                        var @event = eventData.ReadObject<MakeCashDrawerPublicEvent>();
                        _cashDrawerMadePublic(@event);
                    }
                    break;
                case 12:
                    if (_cashDrawerOpened != null)
                    {
                        var @event = eventData.ReadObject<OpenCashDrawerEvent>();
                        _cashDrawerOpened(@event);
                    }
                    break;
                case 13:
                    if (_cashDrawerPaidInOutDone != null)
                    {
                        var @event = eventData.ReadObject<CashDrawerPaidInOutEvent>();
                        _cashDrawerPaidInOutDone(@event);
                    }
                    break;
                case 14:
                    if (_cashDrawerReassigned != null)
                    {
                        var @event = eventData.ReadObject<ReassignCashDrawerEvent>();
                        _cashDrawerReassigned(@event);
                    }
                    break;
                case 15:
                    if (_cashDrawerUnassigned != null)
                    {
                        var @event = eventData.ReadObject<UnassignCashDrawerEvent>();
                        _cashDrawerUnassigned(@event);
                    }
                    break;
                case 16:
                    if (_changesetPublished != null)
                    {
                        // Code 16 carries a published changeset. It is handled the same way as the
                        // order events: read only when _changesetPublished has a subscriber.
                        var @event = eventData.ReadObject<ChangesetPublishedEvent>();
                        _changesetPublished(@event);
                    }
                    break;
                case 17:
                    if (_charityAssociated != null)
                    {
                        var @event = eventData.ReadObject<AssociateCharityEvent>();
                        _charityAssociated(@event);
                    }
                    break;
                case 18:
                    if (_checkedOut != null)
                    {
                        var @event = eventData.ReadObject<CheckoutEvent>();
                        _checkedOut(@event);
                    }
                    break;
                case 19:
                    if (_checkoutEdited != null)
                    {
                        var @event = eventData.ReadObject<EditCheckoutEvent>();
                        _checkoutEdited(@event);
                    }
                    break;
                case 20:
                    if (_checkoutUndone != null)
                    {
                        var @event = eventData.ReadObject<UndoCheckoutEvent>();
                        _checkoutUndone(@event);
                    }
                    break;
                case 21:
                    if (_clockedIn != null)
                    {
                        var @event = eventData.ReadObject<ClockInEvent>();
                        _clockedIn(@event);
                    }
                    break;
                case 22:
                    if (_clockedOut != null)
                    {
                        var @event = eventData.ReadObject<ClockOutEvent>();
                        _clockedOut(@event);
                    }
                    break;
                case 23:
                    if (_comboBroken != null)
                    {
                        var @event = eventData.ReadObject<ComboBrokenEvent>();
                        _comboBroken(@event);
                    }
                    break;
                case 24:
                    if (_comboComponentSubstituted != null)
                    {
                        var @event = eventData.ReadObject<SubstituteComboComponentEvent>();
                        _comboComponentSubstituted(@event);
                    }
                    break;
                case 25:
                    if (_comboMade != null)
                    {
                        var @event = eventData.ReadObject<ComboMadeEvent>();
                        _comboMade(@event);
                    }
                    break;
                case 26:
                    if (_comboOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderComboEvent>();
                        _comboOrdered(@event);
                    }
                    break;
                case 27:
                    if (_combosRepeated != null)
                    {
                        var @event = eventData.ReadObject<RepeatCombosEvent>();
                        _combosRepeated(@event);
                    }
                    break;
                case 28:
                    if (_customerAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignCustomerEvent>();
                        _customerAssigned(@event);
                    }
                    break;
                case 29:
                    if (_customerCreated != null)
                    {
                        var @event = eventData.ReadObject<NewCustomerEvent>();
                        _customerCreated(@event);
                    }
                    break;
                case 30:
                    if (_customerUnassigned != null)
                    {
                        var @event = eventData.ReadObject<UnassignCustomerEvent>();
                        _customerUnassigned(@event);
                    }
                    break;
                case 31:
                    if (_deliveryOrderAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignDeliveryOrderEvent>();
                        _deliveryOrderAssigned(@event);
                    }
                    break;
                case 32:
                    if (_deliveryOrderSet != null)
                    {
                        var @event = eventData.ReadObject<SetDeliveryOrderEvent>();
                        _deliveryOrderSet(@event);
                    }
                    break;
                case 33:
                    if (_discountApplied != null)
                    {
                        var @event = eventData.ReadObject<ApplyDiscountEvent>();
                        _discountApplied(@event);
                    }
                    break;
                case 34:
                    if (_discountsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveDiscountsEvent>();
                        _discountsRemoved(@event);
                    }
                    break;
                case 35:
                    if (_donationsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveDonationsEvent>();
                        _donationsRemoved(@event);
                    }
                    break;
                case 36:
                    if (_electronicReceiptSent != null)
                    {
                        var @event = eventData.ReadObject<ElectronicReceiptEvent>();
                        _electronicReceiptSent(@event);
                    }
                    break;
                case 37:
                    if (_eodBegun != null)
                    {
                        // Code 37 reads EODBeginEvent, and code 38 reads EODCompleteEvent. The two
                        // are separate codes, so a subscriber to one never sees the other.
                        var @event = eventData.ReadObject<EODBeginEvent>();
                        _eodBegun(@event);
                    }
                    break;
                case 38:
                    if (_eodCompleted != null)
                    {
                        var @event = eventData.ReadObject<EODCompleteEvent>();
                        _eodCompleted(@event);
                    }
                    break;
                case 39:
                    if (_futureDateOrderProcessed != null)
                    {
                        var @event = eventData.ReadObject<ProcessFutureDateOrderEvent>();
                        _futureDateOrderProcessed(@event);
                    }
                    break;
                case 40:
                    if (_futureOrderAccepted != null)
                    {
                        var @event = eventData.ReadObject<AcceptFutureOrderEvent>();
                        _futureOrderAccepted(@event);
                    }
                    break;
                case 41:
                    if (_futureOrderCancelled != null)
                    {
                        var @event = eventData.ReadObject<CancelFutureOrderEvent>();
                        _futureOrderCancelled(@event);
                    }
                    break;
                case 42:
                    if (_futureOrderParametersSet != null)
                    {
                        var @event = eventData.ReadObject<SetFutureOrderParametersEvent>();
                        _futureOrderParametersSet(@event);
                    }
                    break;
                case 43:
                    if (_futureOrderSet != null)
                    {
                        var @event = eventData.ReadObject<SetFutureOrderEvent>();
                        _futureOrderSet(@event);
                    }
                    break;
                case 44:
                    if (_futureOrderUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateFutureOrderEvent>();
                        _futureOrderUpdated(@event);
                    }
                    break;
                case 45:
                    if (_giftCardOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderGiftCardEvent>();
                        _giftCardOrdered(@event);
                    }
                    break;
                case 46:
                    if (_guestCountSet != null)
                    {
                        var @event = eventData.ReadObject<SetGuestCountEvent>();
                        _guestCountSet(@event);
                    }
                    break;
                case 47:
                    if (_itemAvailabilityUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateItemAvailabilityEvent>();
                        _itemAvailabilityUpdated(@event);
                    }
                    break;
                case 48:
                    if (_itemBumped != null)
                    {
                        var @event = eventData.ReadObject<BumpItemEvent>();
                        _itemBumped(@event);
                    }
                    break;
                case 49:
                    if (_itemFired != null)
                    {
                        var @event = eventData.ReadObject<FireItemEvent>();
                        _itemFired(@event);
                    }
                    break;
                case 50:
                    if (_itemNoteCleared != null)
                    {
                        var @event = eventData.ReadObject<ClearItemNoteEvent>();
                        _itemNoteCleared(@event);
                    }
                    break;
                case 51:
                    if (_itemNoteSet != null)
                    {
                        var @event = eventData.ReadObject<SetItemNoteEvent>();
                        _itemNoteSet(@event);
                    }
                    break;
                case 52:
                    if (_itemOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderItemEvent>();
                        _itemOrdered(@event);
                    }
                    break;
                case 53:
                    if (_itemReplaced != null)
                    {
                        var @event = eventData.ReadObject<ReplaceItemEvent>();
                        _itemReplaced(@event);
                    }
                    break;
                case 54:
                    if (_itemsHeld != null)
                    {
                        var @event = eventData.ReadObject<HoldItemsEvent>();
                        _itemsHeld(@event);
                    }
                    break;
                case 55:
                    if (_itemsMoved != null)
                    {
                        var @event = eventData.ReadObject<MoveItemsEvent>();
                        _itemsMoved(@event);
                    }
                    break;
                case 56:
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
                case 57:
                    if (_itemsReleased != null)
                    {
                        var @event = eventData.ReadObject<ReleaseItemsEvent>();
                        _itemsReleased(@event);
                    }
                    break;
                case 58:
                    if (_itemsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveItemsEvent>();
                        _itemsRemoved(@event);
                    }
                    break;
                case 59:
                    if (_itemsRepeated != null)
                    {
                        var @event = eventData.ReadObject<RepeatItemsEvent>();
                        _itemsRepeated(@event);
                    }
                    break;
                case 60:
                    if (_itemsTransferred != null)
                    {
                        var @event = eventData.ReadObject<TransferItemsEvent>();
                        _itemsTransferred(@event);
                    }
                    break;
                case 61:
                    if (_itemsVoided != null)
                    {
                        var @event = eventData.ReadObject<VoidItemsEvent>();
                        _itemsVoided(@event);
                    }
                    break;
                case 62:
                    if (_itemUnBumped != null)
                    {
                        var @event = eventData.ReadObject<UnBumpItemEvent>();
                        _itemUnBumped(@event);
                    }
                    break;
                case 63:
                    if (_kitchenDisplayRerouted != null)
                    {
                        var @event = eventData.ReadObject<RerouteKitchenDisplayEvent>();
                        _kitchenDisplayRerouted(@event);
                    }
                    break;
                case 64:
                    if (_kitchenOrderRecalled != null)
                    {
                        var @event = eventData.ReadObject<RecallKitchenOrderEvent>();
                        _kitchenOrderRecalled(@event);
                    }
                    break;
                case 65:
                    if (_kitchenQueueRerouted != null)
                    {
                        var @event = eventData.ReadObject<RerouteKitchenQueueEvent>();
                        _kitchenQueueRerouted(@event);
                    }
                    break;
                case 66:
                    if (_laneChanged != null)
                    {
                        var @event = eventData.ReadObject<ChangeLaneEvent>();
                        _laneChanged(@event);
                    }
                    break;
                case 67:
                    if (_loggedIn != null)
                    {
                        var @event = eventData.ReadObject<LoginEvent>();
                        _loggedIn(@event);
                    }
                    break;
                case 68:
                    if (_loggedOut != null)
                    {
                        var @event = eventData.ReadObject<LogoutEvent>();
                        _loggedOut(@event);
                    }
                    break;
                case 69:
                    if (_loginSet != null)
                    {
                        var @event = eventData.ReadObject<SetLoginEvent>();
                        _loginSet(@event);
                    }
                    break;
                case 70:
                    if (_modifierOrdered != null)
                    {
                        // Code 70 carries one ordered modifier, and code 71 carries several. They
                        // go to separate subscribers, and code 147 is the matching removal.
                        var @event = eventData.ReadObject<OrderModifierEvent>();
                        _modifierOrdered(@event);
                    }
                    break;
                case 71:
                    if (_modifiersOrdered != null)
                    {
                        var @event = eventData.ReadObject<OrderModifiersEvent>();
                        _modifiersOrdered(@event);
                    }
                    break;
                case 72:
                    if (_offlineUpdated != null)
                    {
                        var @event = eventData.ReadObject<OfflineUpdateEvent>();
                        _offlineUpdated(@event);
                    }
                    break;
                case 73:
                    if (_orderAdded != null)
                    {
                        var @event = eventData.ReadObject<AddOrderEvent>();
                        _orderAdded(@event);
                    }
                    break;
                case 74:
                    if (_orderAddedToLoyaltyAccount != null)
                    {
                        var @event = eventData.ReadObject<AddOrderToLoyaltyAccountEvent>();
                        _orderAddedToLoyaltyAccount(@event);
                    }
                    break;
                case 75:
                    if (_orderBumped != null)
                    {
                        var @event = eventData.ReadObject<BumpOrderEvent>();
                        _orderBumped(@event);
                    }
                    break;
                case 76:
                    if (_orderCleared != null)
                    {
                        var @event = eventData.ReadObject<ClearOrderEvent>();
                        _orderCleared(@event);
                    }
                    break;
                case 77:
                    if (_orderClosed != null)
                    {
                        var @event = eventData.ReadObject<CloseOrderEvent>();
                        _orderClosed(@event);
                    }
                    break;
                case 78:
                    if (_orderDepositAdded != null)
                    {
                        var @event = eventData.ReadObject<AddOrderDepositEvent>();
                        _orderDepositAdded(@event);
                    }
                    break;
                case 79:
                    if (_orderDepositReversed != null)
                    {
                        var @event = eventData.ReadObject<ReverseOrderDepositEvent>();
                        _orderDepositReversed(@event);
                    }
                    break;
                case 80:
                    if (_orderDepositsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveOrderDepositsEvent>();
                        _orderDepositsRemoved(@event);
                    }
                    break;
                case 81:
                    if (_orderDestinationSet != null)
                    {
                        var @event = eventData.ReadObject<SetOrderDestinationEvent>();
                        _orderDestinationSet(@event);
                    }
                    break;
                case 82:
                    if (_orderItemModified != null)
                    {
                        var @event = eventData.ReadObject<ModifyOrderItemEvent>();
                        _orderItemModified(@event);
                    }
                    break;
                case 83:
                    if (_orderItemSplit != null)
                    {
                        // Code 83 splits an order item, and code 123 (SplitOrderItemCombinedEvent)
                        // is its counterpart. They are separate codes with separate subscribers.
                        var @event = eventData.ReadObject<OrderItemSplitEvent>();
                        _orderItemSplit(@event);
                    }
                    break;
                case 84:
                    if (_orderItemsSent != null)
                    {
                        var @event = eventData.ReadObject<SendOrderItemsEvent>();
                        _orderItemsSent(@event);
                    }
                    break;
                case 85:
                    if (_orderNamed != null)
                    {
                        var @event = eventData.ReadObject<NameOrderEvent>();
                        _orderNamed(@event);
                    }
                    break;
                case 86:
                    if (_orderNewed != null)
                    {
                        var @event = eventData.ReadObject<NewOrderEvent>();
                        _orderNewed(@event);
                    }
                    break;
                case 87:
                    if (_orderPrinted != null)
                    {
                        var @event = eventData.ReadObject<PrintOrderEvent>();
                        _orderPrinted(@event);
                    }
                    break;
                case 88:
                    if (_orderReopened != null)
                    {
                        var @event = eventData.ReadObject<ReopenOrderEvent>();
                        _orderReopened(@event);
                    }
                    break;
                case 89:
                    if (_ordersCombined != null)
                    {
                        var @event = eventData.ReadObject<CombineOrdersEvent>();
                        _ordersCombined(@event);
                    }
                    break;
                case 90:
                    if (_orderSent != null)
                    {
                        var @event = eventData.ReadObject<SendOrderEvent>();
                        _orderSent(@event);
                    }
                    break;
                case 91:
                    if (_orderSentWithDestination != null)
                    {
                        // Code 90 sends an order, and code 91 sends it with a destination. They
                        // are different payload types, so each needs its own subscriber.
                        var @event = eventData.ReadObject<SendWithDestinationEvent>();
                        _orderSentWithDestination(@event);
                    }
                    break;
                case 92:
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
                case 93:
                    if (_partyAccepted != null)
                    {
                        var @event = eventData.ReadObject<AcceptPartyEvent>();
                        _partyAccepted(@event);
                    }
                    break;
                case 94:
                    if (_partyAddedToWaitList != null)
                    {
                        var @event = eventData.ReadObject<AddPartyToWaitListEvent>();
                        _partyAddedToWaitList(@event);
                    }
                    break;
                case 95:
                    if (_partyContactDataUpdated != null)
                    {
                        var @event = eventData.ReadObject<SetPartyContactDataEvent>();
                        _partyContactDataUpdated(@event);
                    }
                    break;
                case 96:
                    if (_partyContacted != null)
                    {
                        var @event = eventData.ReadObject<ContactPartyEvent>();
                        _partyContacted(@event);
                    }
                    break;
                case 97:
                    if (_partyMoved != null)
                    {
                        var @event = eventData.ReadObject<MovePartyEvent>();
                        _partyMoved(@event);
                    }
                    break;
                case 98:
                    if (_partyNamed != null)
                    {
                        var @event = eventData.ReadObject<NamePartyEvent>();
                        _partyNamed(@event);
                    }
                    break;
                case 99:
                    if (_partyNewed != null)
                    {
                        var @event = eventData.ReadObject<NewPartyEvent>();
                        _partyNewed(@event);
                    }
                    break;
                case 100:
                    if (_partyRemovedFromWaitList != null)
                    {
                        var @event = eventData.ReadObject<RemovePartyFromWaitListEvent>();
                        _partyRemovedFromWaitList(@event);
                    }
                    break;
                case 101:
                    if (_partySeated != null)
                    {
                        var @event = eventData.ReadObject<SeatPartyEvent>();
                        _partySeated(@event);
                    }
                    break;
                case 102:
                    if (_partySent != null)
                    {
                        var @event = eventData.ReadObject<SendPartyEvent>();
                        _partySent(@event);
                    }
                    break;
                case 103:
                    if (_partiesTransferred != null)
                    {
                        var @event = eventData.ReadObject<TransferPartiesEvent>();
                        _partiesTransferred(@event);
                    }
                    break;
                case 104:
                    if (_paymentAdjusted != null)
                    {
                        var @event = eventData.ReadObject<AdjustPaymentEvent>();
                        _paymentAdjusted(@event);
                    }
                    break;
                case 105:
                    if (_paymentApplied != null)
                    {
                        var @event = eventData.ReadObject<ApplyPaymentEvent>();
                        _paymentApplied(@event);
                    }
                    break;
                case 106:
                    if (_paymentsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemovePaymentsEvent>();
                        _paymentsRemoved(@event);
                    }
                    break;
                case 107:
                    if (_printerRerouted != null)
                    {
                        var @event = eventData.ReadObject<ReroutePrinterEvent>();
                        _printerRerouted(@event);
                    }
                    break;
                case 108:
                    // Code 108 sits among the order and payment events, but it carries server
                    // status. Keep it at 108 regardless of where related events are numbered.
                    if (_serverStatusChanged != null)
                    {
                        var @event = eventData.ReadObject<ServerStatusChangedEvent>();
                        _serverStatusChanged(@event);
                    }
                    break;
                case 109:
                    if (_promotionApplied != null)
                    {
                        var @event = eventData.ReadObject<ApplyPromotionEvent>();
                        _promotionApplied(@event);
                    }
                    break;
                case 110:
                    if (_promotionsRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemovePromotionsEvent>();
                        _promotionsRemoved(@event);
                    }
                    break;
                case 111:
                    if (_reminderEmailSent != null)
                    {
                        var @event = eventData.ReadObject<SendReminderEmailEvent>();
                        _reminderEmailSent(@event);
                    }
                    break;
                case 112:
                    if (_reroutedPrintJob != null)
                    {
                        var @event = eventData.ReadObject<ReroutePrintJobEvent>();
                        _reroutedPrintJob(@event);
                    }
                    break;
                case 113:
                    if (_scheduledItemRan != null)
                    {
                        var @event = eventData.ReadObject<RunScheduledItemEvent>();
                        _scheduledItemRan(@event);
                    }
                    break;
                case 114:
                    if (_sectionSet != null)
                    {
                        var @event = eventData.ReadObject<SetSectionEvent>();
                        _sectionSet(@event);
                    }
                    break;
                case 115:
                    if (_selectedItemsCleared != null)
                    {
                        var @event = eventData.ReadObject<ClearSelectedItemsEvent>();
                        _selectedItemsCleared(@event);
                    }
                    break;
                case 116:
                    if (_serverAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignServerEvent>();
                        _serverAssigned(@event);
                    }
                    break;
                case 117:
                    if (_settingsPublished != null)
                    {
                        var @event = eventData.ReadObject<SettingsPublishedEvent>();
                        _settingsPublished(@event);
                    }
                    break;
                // The numbering skips from 117 to 119. A notification with id 118 has no case, so
                // it is ignored like any other unknown code.
                case 119:
                    if (_shiftAdded != null)
                    {
                        var @event = eventData.ReadObject<AddShiftEvent>();
                        _shiftAdded(@event);
                    }
                    break;
                case 120:
                    if (_shiftDeleted != null)
                    {
                        var @event = eventData.ReadObject<DeleteShiftEvent>();
                        _shiftDeleted(@event);
                    }
                    break;
                case 121:
                    // Code 121 carries upgrade progress between the shift events at 120 and 122.
                    // The number must stay as it is, even though its neighbours are about shifts.
                    if (_upgradeProgress != null)
                    {
                        var @event = eventData.ReadObject<UpgradeProgressEvent>();
                        _upgradeProgress(@event);
                    }
                    break;
                case 122:
                    if (_shiftUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateShiftEvent>();
                        _shiftUpdated(@event);
                    }
                    break;
                case 123:
                    if (_splitOrderItemCombined != null)
                    {
                        var @event = eventData.ReadObject<SplitOrderItemCombinedEvent>();
                        _splitOrderItemCombined(@event);
                    }
                    break;
                case 124:
                    if (_stateSynchronized != null)
                    {
                        // Code 124 carries StateSynchronizedEvent. Like every other code, it is
                        // dropped when _stateSynchronized has no subscriber.
                        var @event = eventData.ReadObject<StateSynchronizedEvent>();
                        _stateSynchronized(@event);
                    }
                    break;
                case 125:
                    if (_stationsClosed != null)
                    {
                        var @event = eventData.ReadObject<CloseStationsEvent>();
                        _stationsClosed(@event);
                    }
                    break;
                case 126:
                    if (_stationsOpened != null)
                    {
                        var @event = eventData.ReadObject<OpenStationsEvent>();
                        _stationsOpened(@event);
                    }
                    break;
                case 127:
                    if (_surchargeAdded != null)
                    {
                        var @event = eventData.ReadObject<AddSurchargeEvent>();
                        _surchargeAdded(@event);
                    }
                    break;
                case 128:
                    if (_surchargesRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveSurchargesEvent>();
                        _surchargesRemoved(@event);
                    }
                    break;
                case 129:
                    if (_tableAssigned != null)
                    {
                        var @event = eventData.ReadObject<AssignTableEvent>();
                        _tableAssigned(@event);
                    }
                    break;
                case 130:
                    if (_tableClosed != null)
                    {
                        var @event = eventData.ReadObject<CloseTableEvent>();
                        _tableClosed(@event);
                    }
                    break;
                case 131:
                    if (_tableOpened != null)
                    {
                        var @event = eventData.ReadObject<OpenTableEvent>();
                        _tableOpened(@event);
                    }
                    break;
                case 132:
                    if (_tableStatusUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateTableStatusEvent>();
                        _tableStatusUpdated(@event);
                    }
                    break;
                case 133:
                    if (_tabNewed != null)
                    {
                        var @event = eventData.ReadObject<NewTabEvent>();
                        _tabNewed(@event);
                    }
                    break;
                case 134:
                    if (_tabSaved != null)
                    {
                        var @event = eventData.ReadObject<SaveTabEvent>();
                        _tabSaved(@event);
                    }
                    break;
                case 135:
                    if (_taxExemptionSet != null)
                    {
                        var @event = eventData.ReadObject<SetTaxExemptEvent>();
                        _taxExemptionSet(@event);
                    }
                    break;
                case 136:
                    if (_terminalsRestarted != null)
                    {
                        var @event = eventData.ReadObject<RestartTerminalsEvent>();
                        _terminalsRestarted(@event);
                    }
                    break;
                case 137:
                    if (_groupDomainChanged != null)
                    {
                        var @event = eventData.ReadObject<GroupDomainChangedEvent>();
                        _groupDomainChanged(@event);
                    }
                    break;
                case 138:
                    if (_groupSettingsChanged != null)
                    {
                        var @event = eventData.ReadObject<GroupSettingsChangedEvent>();
                        _groupSettingsChanged(@event);
                    }
                    break;
                // The numbering skips from 138 to 140. A notification with id 139 has no case, so
                // it is ignored.
                case 140:
                    if (_orderRushed != null)
                    {
                        var @event = eventData.ReadObject<RushOrderEvent>();
                        _orderRushed(@event);
                    }
                    break;
                case 141:
                    if (_loadBalanceOverrideChanged != null)
                    {
                        var @event = eventData.ReadObject<ChangeLoadBalanceOverrideEvent>();
                        _loadBalanceOverrideChanged(@event);
                    }
                    break;
                case 142:
                    if (_degradedModeChanged != null)
                    {
                        // Code 142 carries DegradedModeChangedEvent. It is dispatched like any
                        // other event, with no special ordering relative to other codes.
                        var @event = eventData.ReadObject<DegradedModeChangedEvent>();
                        _degradedModeChanged(@event);
                    }
                    break;
                case 143:
                    if (_sentItemsEdited != null)
                    {
                        var @event = eventData.ReadObject<EditSentItemsEvent>();
                        _sentItemsEdited(@event);
                    }
                    break;
                case 144:
                    if (_groupLocationNumberUpdated != null)
                    {
                        var @event = eventData.ReadObject<UpdateGroupLocationNumberEvent>();
                        _groupLocationNumberUpdated(@event);
                    }
                    break;
                case 145:
                    if (_cancelTransferParties != null)
                    {
                        var @event = eventData.ReadObject<CancelTransferringPartiesEvent>();
                        _cancelTransferParties(@event);
                    }
                    break;
                case 146:
                    if (_orderConfirmationDisplayOverriden != null)
                    {
                        var @event = eventData.ReadObject<OverrideOrderConfirmationDisplayEvent>();
                        _orderConfirmationDisplayOverriden(@event);
                    }
                    break;
                case 147:
                    if (_modifiersRemoved != null)
                    {
                        var @event = eventData.ReadObject<RemoveModifiersEvent>();
                        _modifiersRemoved(@event);
                    }
                    break;
                case 148:
                    if (_orderAdditionalDataModified != null)
                    {
                        var @event = eventData.ReadObject<ModifyOrderAdditionalDataEvent>();
                        _orderAdditionalDataModified(@event);
                    }
                    break;
                case 149:
                    if (_employeeSettingChangedDelegate != null)
                    {
                        // The subscriber field for code 149 carries a Delegate suffix, unlike the
                        // other fields. It is still checked and invoked the same way as the rest.
                        var @event = eventData.ReadObject<EmployeeSettingChangedEvent>();
                        _employeeSettingChangedDelegate(@event);
                    }
                    break;
                case 150:
                    if (_paidExpoSequencingToggled != null)
                    {
                        var @event = eventData.ReadObject<TogglePaidExpoSequencingEvent>();
                        _paidExpoSequencingToggled(@event);
                    }
                    break;
                case 151:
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
                case 152:
                    if (_cashSkim != null)
                    {
                        var @event = eventData.ReadObject<SkimCashEvent>();
                        _cashSkim(@event);
                    }
                    break;
                case 153:
                    if (_serverEndpointChanged != null)
                    {
                        // Code 153 carries ChangeServerEndpointEvent. Its subscriber runs inside
                        // this call, before RaiseEvent returns to the proxy base.
                        var @event = eventData.ReadObject<ChangeServerEndpointEvent>();
                        _serverEndpointChanged(@event);
                    }
                    break;
                case 154:
                    if (_reOrderChitPrinted != null)
                    {
                        var @event = eventData.ReadObject<RePrintOrderChitEvent>();
                        _reOrderChitPrinted(@event);
                    }
                    break;
                case 155:
                    if (_saveExpoSortOrder != null)
                    {
                        var @event = eventData.ReadObject<SaveManualExpoSortOrderEvent>();
                        _saveExpoSortOrder(@event);
                    }
                    break;
                case 156:
                    if (_changedOrderLane != null)
                    {
                        // Code 66 (ChangeLaneEvent) and code 156 (ChangedOrderLaneEvent) are
                        // distinct payload types with distinct subscribers. Neither one raises the
                        // other.
                        var @event = eventData.ReadObject<ChangedOrderLaneEvent>();
                        _changedOrderLane(@event);
                    }
                    break;
                case 157:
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
