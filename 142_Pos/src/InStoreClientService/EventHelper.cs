/*
 * Bridges two layers' events. GetEvent turns a state-layer Event value into the proxy's Event enum
 * by matching member names. SubscribeEvents connects one caller-supplied Action<EventBase> to the
 * PosServiceProxy's typed events. It first asks the proxy to subscribe to all events. Then, for
 * each event kind, it builds a forwarder of that event's own delegate type, records that exact
 * instance in proxy.SubscribedEvents under its Event key, and attaches it to the matching proxy
 * event. The caller's handler therefore sees every event as an EventBase. The class keeps no state
 * of its own; the only state written is on the proxy passed in.
 */
using Pos.InStoreClientServiceProxy;
using Pos.State.Events;
using System;
using Event = Pos.InStoreClientServiceProxy.Event;

namespace Pos.InStoreClientService
{
    /// <summary>
    /// Holds only static helpers. Inside this class the bare name Event means the proxy enum,
    /// because a using alias takes precedence over the Event that the Pos.State.Events import also
    /// brings in. Without the alias the two imports would make the bare name ambiguous, which is
    /// why the state-layer type is written fully qualified in GetEvent.
    /// </summary>
    public static class EventHelper
    {
        /// <summary>
        /// Translates by name, not by numeric value. The text from ToString is parsed as a proxy
        /// member name, so a state value whose text is OrderClosed becomes Event.OrderClosed even
        /// if the two enums number their members differently. The two-argument Enum.Parse overload
        /// is case-sensitive, so the names have to match exactly, casing included. If the text
        /// names no proxy member, Enum.Parse throws ArgumentException.
        /// </summary>
        public static Event GetEvent(Pos.State.Events.Event stateEvent)
        {
            // Enum.Parse returns object, so the cast is needed to get a typed value back. It
            // unboxes to the same enum type that was asked for, so it cannot fail once parsing has
            // succeeded. Enum.Parse also accepts a string of digits. If ToString ever produces a
            // number instead of a name, the result is a proxy value with that number, whether or
            // not the proxy enum defines it.
            return (Event)Enum.Parse(typeof(Event), stateEvent.ToString());
        }

        /// <summary>
        /// Each proxy event has its own delegate type, so the single Action&lt;EventBase&gt; cannot
        /// be attached directly. Every block wraps it in a lambda of the exact delegate type, and
        /// that lambda only compiles while the event's argument class converts to EventBase.
        /// Calling this twice on the same proxy hands SubscribedEvents.Add the same keys a second
        /// time. It also attaches a second set of forwarders to the same events, so each set would
        /// pass a raised event to the handler.
        /// </summary>
        public static void SubscribeEvents(PosServiceProxy proxy, Action<EventBase> eventHandler)
        {
            // The all-events subscription is requested before any forwarder below is recorded or
            // attached. A null proxy fails on this line with NullReferenceException, before
            // anything is registered.
            proxy.SubscribeAllEvents(true);

            #region SubscribedEvents

            // Every block below repeats one pattern: declare a forwarder typed to the proxy
            // delegate, record it under its Event key, then attach it. In this block the key is
            // Event.AddPreviousDaysKitchenOrders but the proxy member attached to is
            // AddKitchenOrders. Code that goes from a key to its event therefore cannot derive one
            // name from the other and has to follow these blocks.
            AddPreviousDaysKitchenOrdersDelegate addPreviousDaysKitchenOrders = (AddPreviousDaysKitchenOrdersEvent e) =>
            {
                // The closure captures eventHandler itself. As long as the forwarder stays
                // attached, the proxy keeps the handler, and any object it targets, reachable. A
                // null eventHandler is not rejected at subscription time. It only shows up as
                // NullReferenceException the first time the proxy raises this event.
                eventHandler(e);
            };
            // The same delegate instance goes into SubscribedEvents and onto the event. A freshly
            // written lambda would be a different delegate that a later -= could not match, so the
            // stored instance is the one that identifies this attachment.
            proxy.SubscribedEvents.Add(Event.AddPreviousDaysKitchenOrders, addPreviousDaysKitchenOrders);
            // In every block, attaching comes after recording. If Add throws for a key, execution
            // stops before the += runs, so that forwarder is never attached and none of the later
            // blocks run either.
            proxy.AddKitchenOrders += addPreviousDaysKitchenOrders;

            // The delegate type, key and event member all use BegunRefund, while the argument
            // class is BeginRefundEvent. Here the key-to-class pairing is stated explicitly in
            // this block rather than following from a naming rule.
            BegunRefundDelegate begunRefund = (BeginRefundEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.BegunRefund, begunRefund);
            proxy.BegunRefund += begunRefund;

            // Ending and starting a break are two keys with two delegate types. One lambda could
            // not be attached to both even though the bodies are the same, because a lambda
            // converts to a single delegate type per declaration.
            BreakEndedDelegate breakEnded = (EndBreakEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.BreakEnded, breakEnded);
            proxy.BreakEnded += breakEnded;

            // BreakStarted carries StartBreakEvent. The handler receives it as EventBase, so the
            // only way it can tell this apart from EndBreakEvent is the object's runtime type.
            BreakStartedDelegate breakStarted = (StartBreakEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.BreakStarted, breakStarted);
            proxy.BreakStarted += breakStarted;

            // The call events each have their own argument class: AnswerCallEvent,
            // UpdateCallerIdStatusEvent, HoldCallEvent and HangupCallEvent. Nothing in the
            // forwarder tags which event fired, so the handler has to inspect the runtime type of
            // the EventBase it gets.
            CallAnsweredDelegate callAnswered = (AnswerCallEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CallAnswered, callAnswered);
            proxy.CallAnswered += callAnswered;

            CallerIdStatusUpdatedDelegate callerIdStatusUpdated = (UpdateCallerIdStatusEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CallerIdStatusUpdated, callerIdStatusUpdated);
            proxy.CallerIdStatusUpdated += callerIdStatusUpdated;

            CallHeldDelegate callHeld = (HoldCallEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CallHeld, callHeld);
            proxy.CallHeld += callHeld;

            CallHungupDelegate callHungup = (HangupCallEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CallHungup, callHungup);
            proxy.CallHungup += callHungup;

            // Three spellings meet here: the delegate type CancelTransferPartiesDelegate, the key
            // Event.CancelTransferringParties and the event member CancelTransferParties.
            // Searching the code for any one of them will not find the other two.
            CancelTransferPartiesDelegate cancelTransferringParties = (CancelTransferringPartiesEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CancelTransferringParties, cancelTransferringParties);
            proxy.CancelTransferParties += cancelTransferringParties;

            // CardSavedToParty is fed by SaveCardToPartyEvent. Most blocks follow this pattern of
            // a past-tense key with an imperative-named argument class, but several in this method
            // do not, so the pairing cannot be relied on by pattern.
            CardSavedToPartyDelegate cardSavedToParty = (SaveCardToPartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CardSavedToParty, cardSavedToParty);
            proxy.CardSavedToParty += cardSavedToParty;

            // Here the argument class has the same name as the key, CardTransactionProcessedEvent,
            // unlike the imperative AssignCashDrawerEvent style next to it. Both styles work here
            // because only the conversion to EventBase matters to the forwarder.
            CardTransactionProcessedDelegate cardTransactionProcessed = (CardTransactionProcessedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CardTransactionProcessed, cardTransactionProcessed);
            proxy.CardTransactionProcessed += cardTransactionProcessed;

            // The cash drawer keys each carry a separate class: AssignCashDrawerEvent,
            // MakeCashDrawerPublicEvent, OpenCashDrawerEvent, CashDrawerPaidInOutEvent,
            // ReassignCashDrawerEvent and UnassignCashDrawerEvent. Adding another drawer event
            // means a new block with its own key, not reusing one of these.
            CashDrawerAssignedDelegate cashDrawerAssigned = (AssignCashDrawerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CashDrawerAssigned, cashDrawerAssigned);
            proxy.CashDrawerAssigned += cashDrawerAssigned;

            CashDrawerMadePublicDelegate cashDrawerMadePublic = (MakeCashDrawerPublicEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CashDrawerMadePublic, cashDrawerMadePublic);
            proxy.CashDrawerMadePublic += cashDrawerMadePublic;

            CashDrawerOpenedDelegate cashDrawerOpened = (OpenCashDrawerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CashDrawerOpened, cashDrawerOpened);
            proxy.CashDrawerOpened += cashDrawerOpened;

            CashDrawerPaidInOutDoneDelegate cashDrawerPaidInOutDone = (CashDrawerPaidInOutEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CashDrawerPaidInOutDone, cashDrawerPaidInOutDone);
            proxy.CashDrawerPaidInOutDone += cashDrawerPaidInOutDone;

            // The key is Event.SkimCash, the event member is CashSkimPerformed and the delegate
            // type is SkimCashPerformedDelegate. Each block attaches to a different proxy event,
            // so moving blocks around only changes the order in which keys reach SubscribedEvents.
            SkimCashPerformedDelegate cashSkimPerformed = (SkimCashEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SkimCash, cashSkimPerformed);
            proxy.CashSkimPerformed += cashSkimPerformed;

            CashDrawerReassignedDelegate cashDrawerReassigned = (ReassignCashDrawerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CashDrawerReassigned, cashDrawerReassigned);
            proxy.CashDrawerReassigned += cashDrawerReassigned;

            CashDrawerUnassignedDelegate cashDrawerUnassigned = (UnassignCashDrawerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CashDrawerUnassigned, cashDrawerUnassigned);
            proxy.CashDrawerUnassigned += cashDrawerUnassigned;

            // ChangedOrderLane, with ChangedOrderLaneEvent, is a separate key from LaneChanged
            // further down, which carries ChangeLaneEvent. The two are registered and forwarded
            // independently, so the handler can receive either one.
            ChangedOrderLaneDelegate changedOrderLane = (ChangedOrderLaneEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ChangedOrderLane, changedOrderLane);
            proxy.ChangedOrderLane += changedOrderLane;

            // ChangesetPublished and, further down, SettingsPublished both pass argument classes
            // named after their keys. Each goes through its own typed forwarder even though the
            // handler sees both as EventBase.
            ChangesetPublishedDelegate changesetPublished = (ChangesetPublishedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ChangesetPublished, changesetPublished);
            proxy.ChangesetPublished += changesetPublished;

            CharityAssociatedDelegate charityAssociated = (AssociateCharityEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CharityAssociated, charityAssociated);
            proxy.CharityAssociated += charityAssociated;

            // The checkout keys map to CheckoutEvent, EditCheckoutEvent and UndoCheckoutEvent.
            // Undoing a checkout arrives as its own event rather than as a checkout carrying a
            // flag, so a handler tracking checkout state has to handle both classes.
            CheckedOutDelegate checkedOut = (CheckoutEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CheckedOut, checkedOut);
            proxy.CheckedOut += checkedOut;

            CheckoutEditedDelegate checkoutEdited = (EditCheckoutEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CheckoutEdited, checkoutEdited);
            proxy.CheckoutEdited += checkoutEdited;

            CheckoutUndoneDelegate checkoutUndone = (UndoCheckoutEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CheckoutUndone, checkoutUndone);
            proxy.CheckoutUndone += checkoutUndone;

            // Clocking in and clocking out use ClockInEvent and ClockOutEvent. Each has its own
            // key and delegate type, following the same record-then-attach order as every other
            // block.
            ClockedInDelegate clockedIn = (ClockInEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ClockedIn, clockedIn);
            proxy.ClockedIn += clockedIn;

            ClockedOutDelegate clockedOut = (ClockOutEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ClockedOut, clockedOut);
            proxy.ClockedOut += clockedOut;

            // ComboBroken and ComboMade pass classes named after their keys.
            // ComboComponentSubstituted, ComboOrdered and CombosRepeated pass imperative-named
            // classes. The forwarder treats them all the same, so the naming style has no effect
            // on how they arrive.
            ComboBrokenDelegate comboBroken = (ComboBrokenEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ComboBroken, comboBroken);
            proxy.ComboBroken += comboBroken;

            ComboComponentSubstitutedDelegate comboComponentSubstituted = (SubstituteComboComponentEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ComboComponentSubstituted, comboComponentSubstituted);
            proxy.ComboComponentSubstituted += comboComponentSubstituted;

            ComboMadeDelegate comboMade = (ComboMadeEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ComboMade, comboMade);
            proxy.ComboMade += comboMade;

            ComboOrderedDelegate comboOrdered = (OrderComboEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ComboOrdered, comboOrdered);
            proxy.ComboOrdered += comboOrdered;

            CombosRepeatedDelegate combosRepeated = (RepeatCombosEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CombosRepeated, combosRepeated);
            proxy.CombosRepeated += combosRepeated;

            // CustomerCreated is paired with NewCustomerEvent, not a class named after the key.
            // The same Newed or Created to New pattern appears for orders, parties and tabs
            // further down.
            CustomerAssignedDelegate customerAssigned = (AssignCustomerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CustomerAssigned, customerAssigned);
            proxy.CustomerAssigned += customerAssigned;

            CustomerCreatedDelegate customerCreated = (NewCustomerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CustomerCreated, customerCreated);
            proxy.CustomerCreated += customerCreated;

            CustomerUnassignedDelegate customerUnassigned = (UnassignCustomerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.CustomerUnassigned, customerUnassigned);
            proxy.CustomerUnassigned += customerUnassigned;

            // DeliveryOrderAssigned and DeliveryOrderSet are distinct keys, with
            // AssignDeliveryOrderEvent and SetDeliveryOrderEvent as their classes. Each must stay
            // paired with its own proxy member, or events would reach the handler under the wrong
            // recorded key.
            DeliveryOrderAssignedDelegate deliveryOrderAssigned = (AssignDeliveryOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.DeliveryOrderAssigned, deliveryOrderAssigned);
            proxy.DeliveryOrderAssigned += deliveryOrderAssigned;

            DeliveryOrderSetDelegate deliveryOrderSet = (SetDeliveryOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.DeliveryOrderSet, deliveryOrderSet);
            proxy.DeliveryOrderSet += deliveryOrderSet;

            // Applying a discount is singular and removing discounts is plural. DiscountApplied
            // carries ApplyDiscountEvent and DiscountsRemoved carries RemoveDiscountsEvent.
            // Promotions, surcharges, payments and deposits below follow the same singular/plural
            // split.
            DiscountAppliedDelegate discountApplied = (ApplyDiscountEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.DiscountApplied, discountApplied);
            proxy.DiscountApplied += discountApplied;

            DiscountsRemovedDelegate discountsRemoved = (RemoveDiscountsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.DiscountsRemoved, discountsRemoved);
            proxy.DiscountsRemoved += discountsRemoved;

            DonationsRemovedDelegate donationsRemoved = (RemoveDonationsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.DonationsRemoved, donationsRemoved);
            proxy.DonationsRemoved += donationsRemoved;

            // ElectronicReceiptSent carries ElectronicReceiptEvent, whose name leaves out the
            // verb. As in every block, only the key and the delegate type tie this class to the
            // event.
            ElectronicReceiptSentDelegate electronicReceiptSent = (ElectronicReceiptEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ElectronicReceiptSent, electronicReceiptSent);
            proxy.ElectronicReceiptSent += electronicReceiptSent;

            // The proxy member being attached to is itself named EmployeeSettingChangedDelegate,
            // the same text as the local variable. It is still the event, not the type, so
            // renaming that proxy member means editing this += line.
            EmployeeSettingChangedDelegate employeeSettingChangedDelegate = (EmployeeSettingChangedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.EmployeeSettingChanged, employeeSettingChangedDelegate);
            proxy.EmployeeSettingChangedDelegate += employeeSettingChangedDelegate;

            // The argument classes spell EOD in capitals (EODBeginEvent, EODCompleteEvent), while
            // the keys and delegate types use Eod. The compiler resolves those names here. Casing
            // only matters where names are matched as strings, as GetEvent does case-sensitively
            // for Event members.
            EodBegunDelegate eodBegun = (EODBeginEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.EodBegun, eodBegun);
            proxy.EodBegun += eodBegun;

            EodCompletedDelegate eodCompleted = (EODCompleteEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.EodCompleted, eodCompleted);
            proxy.EodCompleted += eodCompleted;

            // FutureDateOrderProcessed, with ProcessFutureDateOrderEvent, is a separate key from
            // the FutureOrder group that follows. Its key starts with FutureDate, so it does not
            // share the FutureOrder prefix of the others.
            FutureDateOrderProcessedDelegate futureDateOrderProcessed = (ProcessFutureDateOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.FutureDateOrderProcessed, futureDateOrderProcessed);
            proxy.FutureDateOrderProcessed += futureDateOrderProcessed;

            // The future order keys are Accepted, Cancelled, ParametersSet, Set and Updated. Each
            // has its own imperative-named class, such as AcceptFutureOrderEvent, and
            // FutureOrderSet and FutureOrderParametersSet are distinct events despite their
            // similar names.
            FutureOrderAcceptedDelegate futureOrderAccepted = (AcceptFutureOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.FutureOrderAccepted, futureOrderAccepted);
            proxy.FutureOrderAccepted += futureOrderAccepted;

            FutureOrderCancelledDelegate futureOrderCancelled = (CancelFutureOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.FutureOrderCancelled, futureOrderCancelled);
            proxy.FutureOrderCancelled += futureOrderCancelled;

            FutureOrderParametersSetDelegate futureOrderParametersSet = (SetFutureOrderParametersEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.FutureOrderParametersSet, futureOrderParametersSet);
            proxy.FutureOrderParametersSet += futureOrderParametersSet;

            FutureOrderSetDelegate futureOrderSet = (SetFutureOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.FutureOrderSet, futureOrderSet);
            proxy.FutureOrderSet += futureOrderSet;

            FutureOrderUpdatedDelegate futureOrderUpdated = (UpdateFutureOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.FutureOrderUpdated, futureOrderUpdated);
            proxy.FutureOrderUpdated += futureOrderUpdated;

            GiftCardOrderedDelegate giftCardOrdered = (OrderGiftCardEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.GiftCardOrdered, giftCardOrdered);
            proxy.GiftCardOrdered += giftCardOrdered;

            GuestCountSetDelegate guestCountSet = (SetGuestCountEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.GuestCountSet, guestCountSet);
            proxy.GuestCountSet += guestCountSet;

            // ItemAvailabilityUpdated carries UpdateItemAvailabilityEvent. The item events that
            // follow split into singular-item keys (Bumped, Fired, NoteCleared, NoteSet, Replaced,
            // UnBumped) and plural Items keys.
            ItemAvailabilityUpdatedDelegate itemAvailabilityUpdated = (UpdateItemAvailabilityEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemAvailabilityUpdated, itemAvailabilityUpdated);
            proxy.ItemAvailabilityUpdated += itemAvailabilityUpdated;

            // Bumping and un-bumping an item are separate keys. ItemBumped uses BumpItemEvent
            // here, and ItemUnBumped, registered further down, uses UnBumpItemEvent, so a handler
            // undoing a bump sees a different class.
            ItemBumpedDelegate itemBumped = (BumpItemEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemBumped, itemBumped);
            proxy.ItemBumped += itemBumped;

            ItemFiredDelegate itemFired = (FireItemEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemFired, itemFired);
            proxy.ItemFired += itemFired;

            ItemNoteClearedDelegate itemNoteCleared = (ClearItemNoteEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemNoteCleared, itemNoteCleared);
            proxy.ItemNoteCleared += itemNoteCleared;

            ItemNoteSetDelegate itemNoteSet = (SetItemNoteEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemNoteSet, itemNoteSet);
            proxy.ItemNoteSet += itemNoteSet;

            ItemReplacedDelegate itemReplaced = (ReplaceItemEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemReplaced, itemReplaced);
            proxy.ItemReplaced += itemReplaced;

            // The plural item keys (Held, Moved, Ordered, Released, Removed, Repeated,
            // Transferred, Voided) each carry their own imperative class, such as HoldItemsEvent
            // and ReleaseItemsEvent. Holding and releasing therefore arrive as two separate
            // events.
            ItemsHeldDelegate itemsHeld = (HoldItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsHeld, itemsHeld);
            proxy.ItemsHeld += itemsHeld;

            ItemsMovedDelegate itemsMoved = (MoveItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsMoved, itemsMoved);
            proxy.ItemsMoved += itemsMoved;

            ItemsOrderedDelegate itemsOrdered = (OrderItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsOrdered, itemsOrdered);
            proxy.ItemsOrdered += itemsOrdered;

            ItemsReleasedDelegate itemsReleased = (ReleaseItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsReleased, itemsReleased);
            proxy.ItemsReleased += itemsReleased;

            ItemsRemovedDelegate itemsRemoved = (RemoveItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsRemoved, itemsRemoved);
            proxy.ItemsRemoved += itemsRemoved;

            ItemsRepeatedDelegate itemsRepeated = (RepeatItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsRepeated, itemsRepeated);
            proxy.ItemsRepeated += itemsRepeated;

            ItemsTransferredDelegate itemsTransferred = (TransferItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsTransferred, itemsTransferred);
            proxy.ItemsTransferred += itemsTransferred;

            ItemsVoidedDelegate itemsVoided = (VoidItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemsVoided, itemsVoided);
            proxy.ItemsVoided += itemsVoided;

            ItemUnBumpedDelegate itemUnBumped = (UnBumpItemEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ItemUnBumped, itemUnBumped);
            proxy.ItemUnBumped += itemUnBumped;

            // KitchenDisplayRerouted, KitchenQueueRerouted, PrinterRerouted and ReroutedPrintJob
            // are four distinct rerouting keys. ReroutedPrintJob puts the verb first, so searching
            // for a Rerouted suffix misses it.
            KitchenDisplayReroutedDelegate kitchenDisplayRerouted = (RerouteKitchenDisplayEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.KitchenDisplayRerouted, kitchenDisplayRerouted);
            proxy.KitchenDisplayRerouted += kitchenDisplayRerouted;

            KitchenOrderRecalledDelegate kitchenOrderRecalled = (RecallKitchenOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.KitchenOrderRecalled, kitchenOrderRecalled);
            proxy.KitchenOrderRecalled += kitchenOrderRecalled;

            KitchenQueueReroutedDelegate kitchenQueueRerouted = (RerouteKitchenQueueEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.KitchenQueueRerouted, kitchenQueueRerouted);
            proxy.KitchenQueueRerouted += kitchenQueueRerouted;

            LaneChangedDelegate laneChanged = (ChangeLaneEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.LaneChanged, laneChanged);
            proxy.LaneChanged += laneChanged;

            LoadBalanceOverrideChangedDelegate loadBalanceOverrideChanged = (ChangeLoadBalanceOverrideEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.LoadBalanceOverrideChanged, loadBalanceOverrideChanged);
            proxy.LoadBalanceOverrideChanged += loadBalanceOverrideChanged;

            // LoggedIn, LoggedOut and LoginSet map to LoginEvent, LogoutEvent and SetLoginEvent.
            // LoginSet is its own key, not a variant of LoggedIn, so the handler receives it
            // separately.
            LoggedInDelegate loggedIn = (LoginEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.LoggedIn, loggedIn);
            proxy.LoggedIn += loggedIn;

            LoggedOutDelegate loggedOut = (LogoutEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.LoggedOut, loggedOut);
            proxy.LoggedOut += loggedOut;

            LoginSetDelegate loginSet = (SetLoginEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.LoginSet, loginSet);
            proxy.LoginSet += loginSet;

            ModifiersOrderedDelegate modifiersOrdered = (OrderModifiersEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ModifiersOrdered, modifiersOrdered);
            proxy.ModifiersOrdered += modifiersOrdered;

            ModifiersRemovedDelegate modifiersRemoved = (RemoveModifiersEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ModifiersRemoved, modifiersRemoved);
            proxy.ModifiersRemoved += modifiersRemoved;

            // OrderAdded carries AddOrderEvent, while OrderNewed further down carries
            // NewOrderEvent. These are separate keys and classes even though both concern an order
            // coming into existence.
            OrderAddedDelegate orderAdded = (AddOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderAdded, orderAdded);
            proxy.OrderAdded += orderAdded;

            OrderAddedToLoyaltyAccountDelegate orderAddedToLoyaltyAccount = (AddOrderToLoyaltyAccountEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderAddedToLoyaltyAccount, orderAddedToLoyaltyAccount);
            proxy.OrderAddedToLoyaltyAccount += orderAddedToLoyaltyAccount;

            OrderAdditionalDataModifiedDelegate orderAdditionalDataModified = (ModifyOrderAdditionalDataEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderAdditionalDataModified, orderAdditionalDataModified);
            proxy.OrderAdditionalDataModified += orderAdditionalDataModified;

            OrderBumpedDelegate orderBumped = (BumpOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderBumped, orderBumped);
            proxy.OrderBumped += orderBumped;

            // The key and event member are OrderChitReprinted, but the delegate type is
            // ReOrderChitPrintedDelegate and the argument class is RePrintOrderChitEvent. The Re
            // prefix sits in a different place in each name.
            ReOrderChitPrintedDelegate orderChitReprinted = (RePrintOrderChitEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderChitReprinted, orderChitReprinted);
            proxy.OrderChitReprinted += orderChitReprinted;

            OrderClearedDelegate orderCleared = (ClearOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderCleared, orderCleared);
            proxy.OrderCleared += orderCleared;

            OrderClosedDelegate orderClosed = (CloseOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderClosed, orderClosed);
            proxy.OrderClosed += orderClosed;

            OrderConfirmationDisplayOverridenDelegate orderConfirmationDisplayOverriden = (OverrideOrderConfirmationDisplayEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderConfirmationDisplayOverriden, orderConfirmationDisplayOverriden);
            proxy.OrderConfirmationDisplayOverriden += orderConfirmationDisplayOverriden;

            // The deposit events pair OrderDepositAdded with AddOrderDepositEvent,
            // OrderDepositReversed with ReverseOrderDepositEvent and OrderDepositsRemoved with
            // RemoveOrderDepositsEvent. Reversing one deposit and removing all deposits are
            // different keys.
            OrderDepositAddedDelegate orderDepositAdded = (AddOrderDepositEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderDepositAdded, orderDepositAdded);
            proxy.OrderDepositAdded += orderDepositAdded;

            OrderDepositReversedDelegate orderDepositReversed = (ReverseOrderDepositEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderDepositReversed, orderDepositReversed);
            proxy.OrderDepositReversed += orderDepositReversed;

            OrderDepositsRemovedDelegate orderDepositsRemoved = (RemoveOrderDepositsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderDepositsRemoved, orderDepositsRemoved);
            proxy.OrderDepositsRemoved += orderDepositsRemoved;

            OrderDestinationSetDelegate orderDestinationSet = (SetOrderDestinationEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderDestinationSet, orderDestinationSet);
            proxy.OrderDestinationSet += orderDestinationSet;

            OrderItemModifiedDelegate orderItemModified = (ModifyOrderItemEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderItemModified, orderItemModified);
            proxy.OrderItemModified += orderItemModified;

            // OrderItemSplit passes OrderItemSplitEvent. The reverse operation is registered much
            // later as SplitOrderItemCombined, with its own class, so splitting and recombining
            // never share a forwarder.
            OrderItemSplitDelegate orderItemSplit = (OrderItemSplitEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderItemSplit, orderItemSplit);
            proxy.OrderItemSplit += orderItemSplit;

            OrderItemsSentDelegate orderItemsSent = (SendOrderItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderItemsSent, orderItemsSent);
            proxy.OrderItemsSent += orderItemsSent;

            OrderNamedDelegate orderNamed = (NameOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderNamed, orderNamed);
            proxy.OrderNamed += orderNamed;

            OrderNewedDelegate orderNewed = (NewOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderNewed, orderNewed);
            proxy.OrderNewed += orderNewed;

            OrderPrintedDelegate orderPrinted = (PrintOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderPrinted, orderPrinted);
            proxy.OrderPrinted += orderPrinted;

            OrderReopenedDelegate orderReopened = (ReopenOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderReopened, orderReopened);
            proxy.OrderReopened += orderReopened;

            OrderRushedDelegate orderRushed = (RushOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderRushed, orderRushed);
            proxy.OrderRushed += orderRushed;

            OrdersCombinedDelegate ordersCombined = (CombineOrdersEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrdersCombined, ordersCombined);
            proxy.OrdersCombined += ordersCombined;

            // OrderSent and OrderSentWithDestination are separate keys, carrying SendOrderEvent
            // and SendWithDestinationEvent. A send with a destination is not also raised through
            // OrderSent by anything in this method.
            OrderSentDelegate orderSent = (SendOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderSent, orderSent);
            proxy.OrderSent += orderSent;

            OrderSentWithDestinationDelegate orderSentWithDestination = (SendWithDestinationEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.OrderSentWithDestination, orderSentWithDestination);
            proxy.OrderSentWithDestination += orderSentWithDestination;

            // PaymentAdjustmentsRemoved sits between the order and party blocks and passes a class
            // named after its key. Its position has no effect because each block wires an
            // independent event.
            PaymentAdjustmentsRemovedDelegate paymentAdjustmentsRemoved = (PaymentAdjustmentsRemovedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PaymentAdjustmentsRemoved, paymentAdjustmentsRemoved);
            proxy.PaymentAdjustmentsRemoved += paymentAdjustmentsRemoved;

            // The party events run from PartyAccepted through PartySent, plus PartiesTransferred.
            // Each is paired with an imperative class, for example SetPartyContactDataEvent for
            // PartyContactDataUpdated, where the class name uses Set rather than Update.
            PartyAcceptedDelegate partyAccepted = (AcceptPartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyAccepted, partyAccepted);
            proxy.PartyAccepted += partyAccepted;

            PartyAddedToWaitListDelegate partyAddedToWaitList = (AddPartyToWaitListEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyAddedToWaitList, partyAddedToWaitList);
            proxy.PartyAddedToWaitList += partyAddedToWaitList;

            PartyContactDataUpdatedDelegate partyContactDataUpdated = (SetPartyContactDataEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyContactDataUpdated, partyContactDataUpdated);
            proxy.PartyContactDataUpdated += partyContactDataUpdated;

            PartyContactedDelegate partyContacted = (ContactPartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyContacted, partyContacted);
            proxy.PartyContacted += partyContacted;

            PartyMovedDelegate partyMoved = (MovePartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyMoved, partyMoved);
            proxy.PartyMoved += partyMoved;

            PartyNamedDelegate partyNamed = (NamePartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyNamed, partyNamed);
            proxy.PartyNamed += partyNamed;

            PartyNewedDelegate partyNewed = (NewPartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyNewed, partyNewed);
            proxy.PartyNewed += partyNewed;

            PartyRemovedFromWaitListDelegate partyRemovedFromWaitList = (RemovePartyFromWaitListEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartyRemovedFromWaitList, partyRemovedFromWaitList);
            proxy.PartyRemovedFromWaitList += partyRemovedFromWaitList;

            PartySeatedDelegate partySeated = (SeatPartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartySeated, partySeated);
            proxy.PartySeated += partySeated;

            PartySentDelegate partySent = (SendPartyEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartySent, partySent);
            proxy.PartySent += partySent;

            PartiesTransferredDelegate partiesTransferred = (TransferPartiesEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PartiesTransferred, partiesTransferred);
            proxy.PartiesTransferred += partiesTransferred;

            // PaymentAdjusted, PaymentApplied and PaymentsRemoved carry AdjustPaymentEvent,
            // ApplyPaymentEvent and RemovePaymentsEvent. PaymentAdjustmentsRemoved, registered
            // earlier, is a fourth, separate payment-related key.
            PaymentAdjustedDelegate paymentAdjusted = (AdjustPaymentEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PaymentAdjusted, paymentAdjusted);
            proxy.PaymentAdjusted += paymentAdjusted;

            PaymentAppliedDelegate paymentApplied = (ApplyPaymentEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PaymentApplied, paymentApplied);
            proxy.PaymentApplied += paymentApplied;

            PaymentsRemovedDelegate paymentsRemoved = (RemovePaymentsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PaymentsRemoved, paymentsRemoved);
            proxy.PaymentsRemoved += paymentsRemoved;

            PrinterReroutedDelegate printerRerouted = (ReroutePrinterEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PrinterRerouted, printerRerouted);
            proxy.PrinterRerouted += printerRerouted;

            PromotionAppliedDelegate promotionApplied = (ApplyPromotionEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PromotionApplied, promotionApplied);
            proxy.PromotionApplied += promotionApplied;

            PromotionsRemovedDelegate promotionsRemoved = (RemovePromotionsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PromotionsRemoved, promotionsRemoved);
            proxy.PromotionsRemoved += promotionsRemoved;

            ReminderEmailSentDelegate reminderEmailSent = (SendReminderEmailEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ReminderEmailSent, reminderEmailSent);
            proxy.ReminderEmailSent += reminderEmailSent;

            ReroutedPrintJobDelegate reroutedPrintJob = (ReroutePrintJobEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ReroutedPrintJob, reroutedPrintJob);
            proxy.ReroutedPrintJob += reroutedPrintJob;

            // The key is Event.SaveManualSortOrder, the proxy member is SaveExpoSortOrder and the
            // delegate and argument class both carry SaveManualExpoSortOrder. Three different
            // names identify the same subscription.
            SaveManualExpoSortOrderDelegate manualSortOrderSaved = (SaveManualExpoSortOrderEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SaveManualSortOrder, manualSortOrderSaved);
            proxy.SaveExpoSortOrder += manualSortOrderSaved;

            ScheduledItemRanDelegate scheduledItemRan = (RunScheduledItemEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ScheduledItemRan, scheduledItemRan);
            proxy.ScheduledItemRan += scheduledItemRan;

            SectionSetDelegate sectionSet = (SetSectionEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SectionSet, sectionSet);
            proxy.SectionSet += sectionSet;

            SelectedItemsClearedDelegate selectedItemsCleared = (ClearSelectedItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SelectedItemsCleared, selectedItemsCleared);
            proxy.SelectedItemsCleared += selectedItemsCleared;

            SentItemsEditedDelegate sentItemsEdited = (EditSentItemsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SentItemsEdited, sentItemsEdited);
            proxy.SentItemsEdited += sentItemsEdited;

            ServerAssignedDelegate serverAssigned = (AssignServerEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ServerAssigned, serverAssigned);
            proxy.ServerAssigned += serverAssigned;

            SettingsPublishedDelegate settingsPublished = (SettingsPublishedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SettingsPublished, settingsPublished);
            proxy.SettingsPublished += settingsPublished;

            // ShiftAdded, ShiftDeleted and ShiftUpdated map to AddShiftEvent, DeleteShiftEvent and
            // UpdateShiftEvent. Each goes through its own typed forwarder into the one handler.
            ShiftAddedDelegate shiftAdded = (AddShiftEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ShiftAdded, shiftAdded);
            proxy.ShiftAdded += shiftAdded;

            ShiftDeletedDelegate shiftDeleted = (DeleteShiftEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ShiftDeleted, shiftDeleted);
            proxy.ShiftDeleted += shiftDeleted;

            ShiftUpdatedDelegate shiftUpdated = (UpdateShiftEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ShiftUpdated, shiftUpdated);
            proxy.ShiftUpdated += shiftUpdated;

            SplitOrderItemCombinedDelegate splitOrderItemCombined = (SplitOrderItemCombinedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SplitOrderItemCombined, splitOrderItemCombined);
            proxy.SplitOrderItemCombined += splitOrderItemCombined;

            // StateSynchronized passes StateSynchronizedEvent, named after its key. Like every
            // other event, it reaches the handler only as an EventBase.
            StateSynchronizedDelegate stateSynchronized = (StateSynchronizedEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.StateSynchronized, stateSynchronized);
            proxy.StateSynchronized += stateSynchronized;

            StationsClosedDelegate stationsClosed = (CloseStationsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.StationsClosed, stationsClosed);
            proxy.StationsClosed += stationsClosed;

            StationsOpenedDelegate stationsOpened = (OpenStationsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.StationsOpened, stationsOpened);
            proxy.StationsOpened += stationsOpened;

            SurchargeAddedDelegate surchargeAdded = (AddSurchargeEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SurchargeAdded, surchargeAdded);
            proxy.SurchargeAdded += surchargeAdded;

            SurchargesRemovedDelegate surchargesRemoved = (RemoveSurchargesEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.SurchargesRemoved, surchargesRemoved);
            proxy.SurchargesRemoved += surchargesRemoved;

            // The table keys Assigned, Closed, Opened and StatusUpdated use AssignTableEvent,
            // CloseTableEvent, OpenTableEvent and UpdateTableStatusEvent. Opening and closing a
            // table are separate events rather than one status change.
            TableAssignedDelegate tableAssigned = (AssignTableEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TableAssigned, tableAssigned);
            proxy.TableAssigned += tableAssigned;

            TableClosedDelegate tableClosed = (CloseTableEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TableClosed, tableClosed);
            proxy.TableClosed += tableClosed;

            TableOpenedDelegate tableOpened = (OpenTableEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TableOpened, tableOpened);
            proxy.TableOpened += tableOpened;

            TableStatusUpdatedDelegate tableStatusUpdated = (UpdateTableStatusEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TableStatusUpdated, tableStatusUpdated);
            proxy.TableStatusUpdated += tableStatusUpdated;

            // TabNewed and TabSaved carry NewTabEvent and SaveTabEvent. TabNewed follows the same
            // pattern as OrderNewed and PartyNewed, where the key ends in Newed and the class
            // begins with New.
            TabNewedDelegate tabNewed = (NewTabEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TabNewed, tabNewed);
            proxy.TabNewed += tabNewed;

            TabSavedDelegate tabSaved = (SaveTabEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TabSaved, tabSaved);
            proxy.TabSaved += tabSaved;

            TaxExemptionSetDelegate taxExemptionSet = (SetTaxExemptEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TaxExemptionSet, taxExemptionSet);
            proxy.TaxExemptionSet += taxExemptionSet;

            TerminalsRestartedDelegate terminalsRestarted = (RestartTerminalsEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.TerminalsRestarted, terminalsRestarted);
            proxy.TerminalsRestarted += terminalsRestarted;

            // Here the local variable is named togglePaidExpoSequencingDelegate, while the key,
            // delegate type and event member use PaidExpoSequencingToggled. The variable name has
            // no effect outside this block.
            PaidExpoSequencingToggledDelegate togglePaidExpoSequencingDelegate = (TogglePaidExpoSequencingEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.PaidExpoSequencingToggled, togglePaidExpoSequencingDelegate);
            proxy.PaidExpoSequencingToggled += togglePaidExpoSequencingDelegate;

            // This is the final block. A new proxy event is wired by adding a block of the same
            // shape: a forwarder of that event's delegate type, an Add under a key not already
            // used in this method, then the +=. Leaving out the Add leaves the attached forwarder
            // unrecorded, and leaving out the += means the event never reaches the handler.
            ServerEndpointChangedDelegate serverEndpointChanged = (ChangeServerEndpointEvent e) =>
            {
                eventHandler(e);
            };
            proxy.SubscribedEvents.Add(Event.ServerEndpointChanged, serverEndpointChanged);
            proxy.ServerEndpointChanged += serverEndpointChanged;
            #endregion
        }
    }
}
