/*
 * Declares the Event enum, which numbers each state event, and one typed delegate per event whose
 * single parameter is that event's data object. Enum values come from member position except where
 * a value is set explicitly, so member order fixes the numbers. The delegates follow their own,
 * roughly alphabetical order, not the enum's. Most delegates take types resolved through the
 * Pos.State.Events using; three take types from Pos.InStoreClientService.Message.
 */
using System;
using Pos.State.Events;

namespace Pos.InStoreClientServiceProxy
{
    // NOTE: If you add a new event class here, you MUST add a new event type as well. (search tag: {62D4D2C9-6093-4a82-9B4E-D64AFD2C50AC})
    public enum Event
    {
        /// <summary>
        /// The first member is 0. Each later member without an explicit value is one more than the
        /// member before it.
        /// </summary>
        BegunRefund,
        BreakEnded,
        BreakStarted,
        BusinessDateSet,
        CallAnswered,
        CallerIdStatusUpdated,
        CallHeld,
        CallHungup,
        CardSavedToParty,
        CardTransactionProcessed,
        CashDrawerAssigned,
        CashDrawerMadePublic,
        CashDrawerOpened,
        CashDrawerPaidInOutDone,
        CashDrawerReassigned,
        CashDrawerUnassigned,
        ChangesetPublished,
        CharityAssociated,
        CheckedOut,
        CheckoutEdited,
        CheckoutUndone,
        ClockedIn,
        ClockedOut,
        ComboBroken,
        ComboComponentSubstituted,
        ComboMade,
        ComboOrdered,
        CombosRepeated,
        CustomerAssigned,
        CustomerCreated,
        CustomerUnassigned,
        DeliveryOrderAssigned,
        DeliveryOrderSet,
        DiscountApplied,
        DiscountsRemoved,
        DonationsRemoved,
        ElectronicReceiptSent,
        EodBegun,
        EodCompleted,
        FutureDateOrderProcessed,
        FutureOrderAccepted,
        FutureOrderCancelled,
        FutureOrderParametersSet,
        FutureOrderSet,
        FutureOrderUpdated,
        GiftCardOrdered,
        GuestCountSet,
        ItemAvailabilityUpdated,
        ItemBumped,
        ItemFired,
        ItemNoteCleared,
        ItemNoteSet,
        ItemOrdered,
        ItemReplaced,
        ItemsHeld,
        ItemsMoved,
        ItemsOrdered,
        ItemsReleased,
        ItemsRemoved,
        ItemsRepeated,
        ItemsTransferred,
        ItemsVoided,
        ItemUnBumped,
        KitchenDisplayRerouted,
        KitchenOrderRecalled,
        KitchenQueueRerouted,
        LaneChanged,
        LoggedIn,
        LoggedOut,
        LoginSet,
        ModifierOrdered,
        ModifiersOrdered,
        OfflineUpdated,
        OrderAdded,
        OrderAddedToLoyaltyAccount,
        OrderBumped,
        OrderCleared,
        OrderClosed,
        OrderDepositAdded,
        OrderDepositReversed,
        OrderDepositsRemoved,
        OrderDestinationSet,
        OrderItemModified,
        OrderItemSplit,
        OrderItemsSent,
        OrderNamed,
        OrderNewed,
        OrderPrinted,
        OrderReopened,
        OrdersCombined,
        OrderSent,
        OrderSentWithDestination,
        PaymentAdjustmentsRemoved,
        PartyAccepted,
        PartyAddedToWaitList,
        PartyContactDataUpdated,
        PartyContacted,
        PartyMoved,
        PartyNamed,
        PartyNewed,
        PartyRemovedFromWaitList,
        PartySeated,
        PartySent,
        PartiesTransferred,
        PaymentAdjusted,
        PaymentApplied,
        PaymentsRemoved,
        PrinterRerouted,
        /// <summary>
        /// This member's value, 108, comes from its position. Inserting or removing any member
        /// above it changes that value.
        /// </summary>
        ServerStatusChanged,
        PromotionApplied,
        PromotionsRemoved,
        ReminderEmailSent,
        ReroutedPrintJob,
        ScheduledItemRan,
        SectionSet,
        SelectedItemsCleared,
        ServerAssigned,
        /// <summary>
        /// SettingsPublished is implicitly 117, so no member has the value 118.
        /// </summary>
        SettingsPublished,
        /// <summary>
        /// The explicit 119 pins every later implicit value: ShiftDeleted is 120, UpgradeProgress
        /// 121, ShiftUpdated 122. Adding one member above this line moves SettingsPublished to 118.
        /// Adding two would give it 119, the same value as ShiftAdded.
        /// </summary>
        ShiftAdded = 119,
        ShiftDeleted,
        UpgradeProgress,
        ShiftUpdated,
        SplitOrderItemCombined,
        StateSynchronized,
        StationsClosed,
        StationsOpened,
        SurchargeAdded,
        SurchargesRemoved,
        TableAssigned,
        TableClosed,
        TableOpened,
        TableStatusUpdated,
        TabNewed,
        TabSaved,
        TaxExemptionSet,
        TerminalsRestarted,
        GroupDomainChanged,
        GroupSettingsChanged,
        /// <summary>
        /// BankDeposited stays in the enum with value 139 so that OrderRushed keeps 140 and later
        /// members keep their numbers. Removing it would lower every following value by one. The
        /// attribute marks any use of it as obsolete.
        /// </summary>
        [Obsolete]
        BankDeposited,
        OrderRushed,
        LoadBalanceOverrideChanged,
        DegradedModeChanged,
        SentItemsEdited,
        GroupLocationNumberUpdated,
        CancelTransferringParties,
        OrderConfirmationDisplayOverriden,
        ModifiersRemoved,
        OrderAdditionalDataModified,
        EmployeeSettingChanged,
        PaidExpoSequencingToggled,
        AddPreviousDaysKitchenOrders,
        SkimCash,
        ServerEndpointChanged,
        OrderChitReprinted,
        SaveManualSortOrder,
        ChangedOrderLane,
        /// <summary>
        /// This last member is 157. Members added after it take 158 onward and leave all existing
        /// values unchanged.
        /// </summary>
        AddPreviousDaysRegisterOrders
    }

    /// <summary>
    /// Each delegate is named after its Event member plus "Delegate", but its parameter type has
    /// its own name, often the verb form: BegunRefund takes BeginRefundEvent, BreakEnded takes
    /// EndBreakEvent. To find an event's handler type, search by the delegate name rather than the
    /// event type name.
    /// </summary>
    public delegate void BegunRefundDelegate(BeginRefundEvent eventData);
    public delegate void BreakEndedDelegate(EndBreakEvent eventData);
    public delegate void BreakStartedDelegate(StartBreakEvent eventData);
    public delegate void BusinessDateSetDelegate(BusinessDateEvent eventData);
    public delegate void CallAnsweredDelegate(AnswerCallEvent eventData);
    public delegate void CallerIdStatusUpdatedDelegate(UpdateCallerIdStatusEvent eventData);
    public delegate void CallHeldDelegate(HoldCallEvent eventData);
    public delegate void CallHungupDelegate(HangupCallEvent eventData);
    /// <summary>
    /// The delegate is named CancelTransferParties, but the Event member is
    /// CancelTransferringParties, so searching by the member name will not find this delegate.
    /// </summary>
    public delegate void CancelTransferPartiesDelegate(CancelTransferringPartiesEvent eventData);
    public delegate void CardSavedToPartyDelegate(SaveCardToPartyEvent eventData);
    public delegate void CardTransactionProcessedDelegate(CardTransactionProcessedEvent eventData);
    public delegate void CashDrawerAssignedDelegate(AssignCashDrawerEvent eventData);
    public delegate void CashDrawerMadePublicDelegate(MakeCashDrawerPublicEvent eventData);
    public delegate void CashDrawerOpenedDelegate(OpenCashDrawerEvent eventData);
    public delegate void CashDrawerPaidInOutDoneDelegate(CashDrawerPaidInOutEvent eventData);
    public delegate void CashDrawerReassignedDelegate(ReassignCashDrawerEvent eventData);
    public delegate void CashDrawerUnassignedDelegate(UnassignCashDrawerEvent eventData);
    /// <summary>
    /// ChangedOrderLane is listed here by name, although its Event member is near the end of the
    /// enum at 156.
    /// </summary>
    public delegate void ChangedOrderLaneDelegate(ChangedOrderLaneEvent eventData);
    public delegate void ChangesetPublishedDelegate(ChangesetPublishedEvent eventData);
    public delegate void CharityAssociatedDelegate(AssociateCharityEvent eventData);
    public delegate void CheckedOutDelegate(CheckoutEvent eventData);
    public delegate void CheckoutEditedDelegate(EditCheckoutEvent eventData);
    public delegate void CheckoutUndoneDelegate(UndoCheckoutEvent eventData);
    public delegate void ClockedInDelegate(ClockInEvent eventData);
    public delegate void ClockedOutDelegate(ClockOutEvent eventData);
    public delegate void ComboBrokenDelegate(ComboBrokenEvent eventData);
    public delegate void ComboComponentSubstitutedDelegate(SubstituteComboComponentEvent eventData);
    public delegate void ComboMadeDelegate(ComboMadeEvent eventData);
    public delegate void ComboOrderedDelegate(OrderComboEvent eventData);
    public delegate void CombosRepeatedDelegate(RepeatCombosEvent eventData);
    public delegate void CustomerAssignedDelegate(AssignCustomerEvent eventData);
    public delegate void CustomerCreatedDelegate(NewCustomerEvent eventData);
    public delegate void CustomerUnassignedDelegate(UnassignCustomerEvent eventData);
    /// <summary>
    /// This name is partly qualified. Inside Pos.InStoreClientServiceProxy,
    /// InStoreClientService.Message resolves through the enclosing Pos namespace to
    /// Pos.InStoreClientService.Message, not through the Pos.State.Events using.
    /// </summary>
    public delegate void DegradedModeChangedDelegate(InStoreClientService.Message.DegradedModeChangedEvent eventData);
    public delegate void DeliveryOrderAssignedDelegate(AssignDeliveryOrderEvent eventData);
    public delegate void DeliveryOrderSetDelegate(SetDeliveryOrderEvent eventData);
    public delegate void DiscountAppliedDelegate(ApplyDiscountEvent eventData);
    public delegate void DiscountsRemovedDelegate(RemoveDiscountsEvent eventData);
    public delegate void DonationsRemovedDelegate(RemoveDonationsEvent eventData);
    public delegate void ElectronicReceiptSentDelegate(ElectronicReceiptEvent eventData);
    public delegate void EmployeeSettingChangedDelegate(EmployeeSettingChangedEvent eventData);
    /// <summary>
    /// The event type capitalises EOD (EODBeginEvent, EODCompleteEvent), while the delegates and
    /// Event members use Eod.
    /// </summary>
    public delegate void EodBegunDelegate(EODBeginEvent eventData);
    public delegate void EodCompletedDelegate(EODCompleteEvent eventData);
    /// <summary>
    /// These two delegates sit between the Eod and Future delegates rather than in name order. The
    /// register variant takes AddPreviousDaysRegisterOrderEvent, with Order in the singular.
    /// </summary>
    public delegate void AddPreviousDaysKitchenOrdersDelegate(AddPreviousDaysKitchenOrdersEvent eventData);
    public delegate void AddPreviousDaysRegisterOrdersDelegate(AddPreviousDaysRegisterOrderEvent eventData);
    public delegate void FutureDateOrderProcessedDelegate(ProcessFutureDateOrderEvent eventData);
    public delegate void FutureOrderAcceptedDelegate(AcceptFutureOrderEvent eventData);
    public delegate void FutureOrderCancelledDelegate(CancelFutureOrderEvent eventData);
    public delegate void FutureOrderParametersSetDelegate(SetFutureOrderParametersEvent eventData);
    public delegate void FutureOrderSetDelegate(SetFutureOrderEvent eventData);
    public delegate void FutureOrderUpdatedDelegate(UpdateFutureOrderEvent eventData);
    public delegate void GiftCardOrderedDelegate(OrderGiftCardEvent eventData);
    /// <summary>
    /// Like DegradedModeChangedDelegate, this takes its type from Pos.InStoreClientService.Message
    /// through the same partial qualification. GroupSettingsChangedDelegate does the same.
    /// </summary>
    public delegate void GroupDomainChangedDelegate(InStoreClientService.Message.GroupDomainChangedEvent eventData);
    public delegate void GroupLocationNumberUpdatedDelegate(UpdateGroupLocationNumberEvent eventData);
    public delegate void GroupSettingsChangedDelegate(InStoreClientService.Message.GroupSettingsChangedEvent eventData);
    public delegate void GuestCountSetDelegate(SetGuestCountEvent eventData);
}
