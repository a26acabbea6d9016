/*
 * The constructor binds every StateProcessor event to a matching virtual handler, and Unsubscribe
 * detaches exactly the same set. The two lists must stay in step: an event added to Subscribe but
 * not Unsubscribe stays attached after unsubscribing. Settings and State are forwarded from the
 * processor, so subclasses reach them without holding their own copies. Because Subscribe runs
 * inside the base constructor, the handlers are attached before any derived constructor body runs.
 */
using Pos.Utilities;

namespace Pos.State.Processing
{
    #region Base Class Usings


    #endregion Base Class Usings

    /// <summary>
    /// Base for code that reacts to StateProcessor events. A subclass overrides only the handlers
    /// it needs; the others stay empty no-zalnenor. Every handler is attached in the constructor, so a
    /// listener receives events as soon as it is built and keeps receiving them until Unsubscribe
    /// is called.
    /// </summary>
    public class StateProcessorEventListener
    {
        #region Constructors

        /// <summary>
        /// A subclass's fields are not yet set when the handlers are attached, so overrides must
        /// tolerate being called before the derived constructor has finished.
        /// </summary>
        public StateProcessorEventListener(StateProcessor stateProcessor)
        {
            // Assigned before Subscribe, which dereferences StateProcessor for every event.
            StateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
            Subscribe();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Both shortcuts read through the processor on each access rather than caching, so they
        /// reflect whatever the processor returns at that moment.
        /// </summary>
        protected Pos.Settings.ILocationSettings Settings => StateProcessor.Settings;
        protected IState State => StateProcessor.State;
        /// <summary>
        /// Get-only, so Unsubscribe always detaches from the same processor that the constructor
        /// subscribed to.
        /// </summary>
        protected StateProcessor StateProcessor { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The delegates are created from virtual methods, so a subclass override is what actually
        /// runs when the event fires, even though Subscribe is defined here.
        /// </summary>
        protected virtual void OnBreakEnded(object sender, BreakEndedEventArgs e) { }
        protected virtual void OnBreakStarted(object sender, BreakStartedEventArgs e) { }
        protected virtual void OnCashDrawerAssigned(object sender, CashDrawerAssignedEventArgs e) { }
        protected virtual void OnCashDrawerMadePublic(object sender, CashDrawerMadePublicEventArgs e) { }
        protected virtual void OnCashDrawerPaidInOut(object sender, CashDrawerPaidInOutEventArgs e) { }
        protected virtual void OnChangesetPublished(object sender, ChangesetPublishedEventArgs e) { }
        protected virtual void OnCheckedOut(object sender, CheckedOutEventArgs e) { }
        protected virtual void OnCheckoutEdited(object sender, CheckoutEditedEventArgs e) { }
        protected virtual void OnCheckoutUndone(object sender, CheckoutUndoneEventArgs e) { }
        protected virtual void OnClockedIn(object sender, ClockedInEventArgs e) { }
        protected virtual void OnClockedOut(object sender, ClockedOutEventArgs e) { }
        protected virtual void OnCustomerCreated(object sender, CustomerCreatedEventArgs e) { }
        protected virtual void OnElectronicReceiptSent(object sender, ElectronicReceiptEventArgs e) { }
        protected virtual void OnFutureDateOrderProcessed(object sender, FutureDateOrderProcessedEventArgs e) { }
        protected virtual void OnFutureOrderAccepted(object sender, FutureOrderAcceptedEventArgs e) { }
        protected virtual void OnFutureOrderCancelled(object sender, FutureOrderCancelledEventArgs e) { }
        protected virtual void OnFutureOrderSet(object sender, FutureOrderSetEventArgs e) { }
        protected virtual void OnItemBumped(object sender, ItemBumpedEventArgs e) { }
        protected virtual void OnItemUnbumped(object sender, ItemUnbumpedEventArgs e) { }
        protected virtual void OnKitchenOrderRecalled(object sender, KitchenOrderRecalledEventArgs e) { }
        protected virtual void OnLoginSet(object sender, LoginSetEventArgs e) { }
        protected virtual void OnOrderBumped(object sender, OrderBumpedEventArgs e) { }
        protected virtual void OnOrderClosed(object sender, OrderClosedEventArgs e) { }
        protected virtual void OnOrderReopened(object sender, OrderReopenedEventArgs e) { }
        protected virtual void OnPartyRemovedFromWaitList(object sender, PartyRemovedFromWaitListEventArgs e) { }
        protected virtual void OnPaymentAdjusted(object sender, PaymentAdjustedEventArgs e) { }
        protected virtual void OnShiftAdded(object sender, ShiftAddedEventArgs e) { }
        protected virtual void OnShiftDeleted(object sender, ShiftDeletedEventArgs e) { }
        protected virtual void OnShiftUpdated(object sender, ShiftUpdatedEventArgs e) { }

        /// <summary>
        /// Private and called only from the constructor, so each handler is attached once per
        /// listener.
        /// </summary>
        private void Subscribe()
        {
            StateProcessor.BreakEnded += OnBreakEnded;
            StateProcessor.BreakStarted += OnBreakStarted;
            StateProcessor.CashDrawerAssigned += OnCashDrawerAssigned;
            StateProcessor.CashDrawerMadePublic += OnCashDrawerMadePublic;
            StateProcessor.CashDrawerPaidInOut += OnCashDrawerPaidInOut;
            StateProcessor.ChangesetPublished += OnChangesetPublished;
            StateProcessor.CheckedOut += OnCheckedOut;
            StateProcessor.CheckoutEdited += OnCheckoutEdited;
            StateProcessor.CheckoutUndone += OnCheckoutUndone;
            StateProcessor.ClockedIn += OnClockedIn;
            StateProcessor.ClockedOut += OnClockedOut;
            StateProcessor.CustomerCreated += OnCustomerCreated;
            StateProcessor.ElectronicReceiptSent += OnElectronicReceiptSent;
            StateProcessor.FutureDateOrderProcessed += OnFutureDateOrderProcessed;
            StateProcessor.FutureOrderAccepted += OnFutureOrderAccepted;
            StateProcessor.FutureOrderCancelled += OnFutureOrderCancelled;
            StateProcessor.FutureOrderSet += OnFutureOrderSet;
            StateProcessor.ItemBumped += OnItemBumped;
            StateProcessor.ItemUnbumped += OnItemUnbumped;
            StateProcessor.KitchenOrderRecalled += OnKitchenOrderRecalled;
            StateProcessor.LoginSet += OnLoginSet;
            StateProcessor.OrderBumped += OnOrderBumped;
            StateProcessor.OrderClosed += OnOrderClosed;
            StateProcessor.OrderReopened += OnOrderReopened;
            StateProcessor.PartyRemovedFromWaitList += OnPartyRemovedFromWaitList;
            StateProcessor.PaymentAdjusted += OnPaymentAdjusted;
            StateProcessor.ShiftAdded += OnShiftAdded;
            StateProcessor.ShiftDeleted += OnShiftDeleted;
            StateProcessor.ShiftUpdated += OnShiftUpdated;
        }

        /// <summary>
        /// The processor's event delegates reference this listener and keep it reachable until they
        /// are removed. An override that skips base.Unsubscribe leaves every handler attached.
        /// </summary>
        public virtual void Unsubscribe()
        {
            StateProcessor.BreakEnded -= OnBreakEnded;
            StateProcessor.BreakStarted -= OnBreakStarted;
            StateProcessor.CashDrawerAssigned -= OnCashDrawerAssigned;
            StateProcessor.CashDrawerMadePublic -= OnCashDrawerMadePublic;
            StateProcessor.CashDrawerPaidInOut -= OnCashDrawerPaidInOut;
            StateProcessor.ChangesetPublished -= OnChangesetPublished;
            StateProcessor.CheckedOut -= OnCheckedOut;
            StateProcessor.CheckoutEdited -= OnCheckoutEdited;
            StateProcessor.CheckoutUndone -= OnCheckoutUndone;
            StateProcessor.ClockedIn -= OnClockedIn;
            StateProcessor.ClockedOut -= OnClockedOut;
            StateProcessor.CustomerCreated -= OnCustomerCreated;
            StateProcessor.ElectronicReceiptSent -= OnElectronicReceiptSent;
            StateProcessor.FutureDateOrderProcessed -= OnFutureDateOrderProcessed;
            StateProcessor.FutureOrderAccepted -= OnFutureOrderAccepted;
            StateProcessor.FutureOrderCancelled -= OnFutureOrderCancelled;
            StateProcessor.FutureOrderSet -= OnFutureOrderSet;
            StateProcessor.ItemBumped -= OnItemBumped;
            StateProcessor.ItemUnbumped -= OnItemUnbumped;
            StateProcessor.KitchenOrderRecalled -= OnKitchenOrderRecalled;
            StateProcessor.LoginSet -= OnLoginSet;
            StateProcessor.OrderBumped -= OnOrderBumped;
            StateProcessor.OrderClosed -= OnOrderClosed;
            StateProcessor.OrderReopened -= OnOrderReopened;
            StateProcessor.PartyRemovedFromWaitList -= OnPartyRemovedFromWaitList;
            StateProcessor.PaymentAdjusted -= OnPaymentAdjusted;
            StateProcessor.ShiftAdded -= OnShiftAdded;
            StateProcessor.ShiftDeleted -= OnShiftDeleted;
            StateProcessor.ShiftUpdated -= OnShiftUpdated;
        }

        #endregion Methods
    }
}
