/*
 * Client-side proxy for the in-store POS service: the constructor passes the service id to the
 * Proxy base, and the class implements IPosService and IDisposable. It keeps one private delegate
 * field per event kind, plus a dictionary that maps each Event to a Delegate. UnRegisterEvents
 * walks that dictionary and unregisters each Event key it holds. SubscribeEvent narrows an Event
 * to a byte before forwarding the subscribe or unsubscribe request. Two constants give request
 * timeouts in milliseconds: 60000 by default, and 60 × 60000 = 3,600,000 (one hour) for
 * long-running scheduled-item operations.
 */
using Syrator.Foundation;
using Pos.InStoreClientService;
using System;
using System.Collections.Generic;

namespace Pos.InStoreClientServiceProxy
{
    public partial class PosServiceProxy : Proxy, IPosService, IDisposable
    {
        /// <summary>
        /// Readonly and assigned only in the constructor, so after construction it is never null.
        /// Its keys are exactly the events that UnRegisterEvents acts on.
        /// </summary>
        private readonly Dictionary<Event, Delegate> _subscribedEvents;

        /// <summary>
        /// Returns the live dictionary, not a copy. Entries a caller adds or removes through this
        /// property change what UnRegisterEvents will later iterate.
        /// </summary>
        public Dictionary<Event, Delegate> SubscribedEvents => _subscribedEvents;

        /// <summary>
        /// The default request timeout of every operation, in msecs.
        /// </summary>
        private const int ONE_MINUTE = 60000;

        /// <summary>
        /// The timeout of the operations that may run long (scheduled items), in msecs.
        /// </summary>
        private const int ONE_HOUR = 60 * ONE_MINUTE;

        private bool _isDisposed;

        /// <summary>
        /// A plain auto-property with no logic behind it, so it holds whatever a caller last
        /// assigned and starts as false.
        /// </summary>
        public bool EventsAreRegistered { get; set; }

        /// <summary>
        /// Each field is typed to one event's own delegate type and defaults to null until
        /// something assigns it, so a handler for one event kind cannot be stored in another's
        /// slot.
        /// </summary>
        private FutureOrderSetDelegate _futureOrderSet;
        private FutureOrderUpdatedDelegate _futureOrderUpdated;
        private GiftCardOrderedDelegate _giftCardOrdered;
        private GuestCountSetDelegate _guestCountSet;
        private ItemAvailabilityUpdatedDelegate _itemAvailabilityUpdated;
        private ItemBumpedDelegate _itemBumped;
        private ItemFiredDelegate _itemFired;
        private ItemNoteClearedDelegate _itemNoteCleared;
        private ItemNoteSetDelegate _itemNoteSet;
        private ItemOrderedDelegate _itemOrdered;
        private ItemReplacedDelegate _itemReplaced;
        private ItemsHeldDelegate _itemsHeld;
        private ItemsMovedDelegate _itemsMoved;
        private ItemsOrderedDelegate _itemsOrdered;
        private ItemsReleasedDelegate _itemsReleased;
        private ItemsRemovedDelegate _itemsRemoved;
        private ItemsRepeatedDelegate _itemsRepeated;
        private ItemsTransferredDelegate _itemsTransferred;
        private ItemsVoidedDelegate _itemsVoided;
        private ItemUnBumpedDelegate _itemUnBumped;
        private KitchenDisplayReroutedDelegate _kitchenDisplayRerouted;
        private KitchenOrderRecalledDelegate _kitchenOrderRecalled;
        private KitchenQueueReroutedDelegate _kitchenQueueRerouted;
        private LaneChangedDelegate _laneChanged;
        private LoadBalanceOverrideChangedDelegate _loadBalanceOverrideChanged;
        private LoggedInDelegate _loggedIn;
        private LoggedOutDelegate _loggedOut;
        private LoginSetDelegate _loginSet;
        private ModifierOrderedDelegate _modifierOrdered;
        private ModifiersOrderedDelegate _modifiersOrdered;
        private ModifiersRemovedDelegate _modifiersRemoved;
        private OfflineUpdatedDelegate _offlineUpdated;
        private OrderAddedDelegate _orderAdded;
        private OrderAddedToLoyaltyAccountDelegate _orderAddedToLoyaltyAccount;
        private OrderAdditionalDataModifiedDelegate _orderAdditionalDataModified;
        private OrderBumpedDelegate _orderBumped;
        private OrderClearedDelegate _orderCleared;
        private OrderClosedDelegate _orderClosed;
        private OrderConfirmationDisplayOverridenDelegate _orderConfirmationDisplayOverriden;
        private OrderDepositAddedDelegate _orderDepositAdded;
        private OrderDepositReversedDelegate _orderDepositReversed;
        private OrderDepositsRemovedDelegate _orderDepositsRemoved;
        private OrderDestinationSetDelegate _orderDestinationSet;
        private OrderItemModifiedDelegate _orderItemModified;
        private OrderItemSplitDelegate _orderItemSplit;
        private OrderItemsSentDelegate _orderItemsSent;
        private OrderNamedDelegate _orderNamed;
        private OrderNewedDelegate _orderNewed;
        private OrderPrintedDelegate _orderPrinted;
        private ReOrderChitPrintedDelegate _reOrderChitPrinted;
        private OrderReopenedDelegate _orderReopened;
        private OrderRushedDelegate _orderRushed;
        private OrdersCombinedDelegate _ordersCombined;
        private OrderSentDelegate _orderSent;
        private OrderSentWithDestinationDelegate _orderSentWithDestination;
        private PaymentAdjustmentsRemovedDelegate _paymentAdjustmentsRemoved;
        private PartyAcceptedDelegate _partyAccepted;
        private PartyAddedToWaitListDelegate _partyAddedToWaitList;
        private PartyContactDataUpdatedDelegate _partyContactDataUpdated;
        private PartyContactedDelegate _partyContacted;
        private PartyMovedDelegate _partyMoved;
        private PartyNamedDelegate _partyNamed;
        private PartyNewedDelegate _partyNewed;
        private PartyRemovedFromWaitListDelegate _partyRemovedFromWaitList;
        private PartySeatedDelegate _partySeated;
        private PartySentDelegate _partySent;
        private PartiesTransferredDelegate _partiesTransferred;
        private PaymentAdjustedDelegate _paymentAdjusted;
        private PaymentAppliedDelegate _paymentApplied;
        private PaymentsRemovedDelegate _paymentsRemoved;
        private PrinterReroutedDelegate _printerRerouted;
        private PromotionAppliedDelegate _promotionApplied;
        private PromotionsRemovedDelegate _promotionsRemoved;
        private ReminderEmailSentDelegate _reminderEmailSent;
        private ReroutedPrintJobDelegate _reroutedPrintJob;
        private SaveManualExpoSortOrderDelegate _saveExpoSortOrder;
        private ScheduledItemRanDelegate _scheduledItemRan;
        private SectionSetDelegate _sectionSet;
        private SelectedItemsClearedDelegate _selectedItemsCleared;
        private ServerAssignedDelegate _serverAssigned;
        private ServerStatusChangedDelegate _serverStatusChanged;
        private SettingsPublishedDelegate _settingsPublished;
        private ShiftAddedDelegate _shiftAdded;
        private ShiftDeletedDelegate _shiftDeleted;
        private ShiftUpdatedDelegate _shiftUpdated;
        private SplitOrderItemCombinedDelegate _splitOrderItemCombined;
        private StateSynchronizedDelegate _stateSynchronized;
        private StationsClosedDelegate _stationsClosed;
        private StationsOpenedDelegate _stationsOpened;
        private SurchargeAddedDelegate _surchargeAdded;
        private SurchargesRemovedDelegate _surchargesRemoved;
        private TableAssignedDelegate _tableAssigned;
        private TableClosedDelegate _tableClosed;
        private TableOpenedDelegate _tableOpened;
        private TableStatusUpdatedDelegate _tableStatusUpdated;
        private TabNewedDelegate _tabNewed;
        private TabSavedDelegate _tabSaved;
        private TaxExemptionSetDelegate _taxExemptionSet;
        private PaidExpoSequencingToggledDelegate _paidExpoSequencingToggled;
        private TerminalsRestartedDelegate _terminalsRestarted;
        private UpgradeProgressDelegate _upgradeProgress;
        private GroupDomainChangedDelegate _groupDomainChanged;
        private GroupSettingsChangedDelegate _groupSettingsChanged;
        private GroupLocationNumberUpdatedDelegate _groupLocationNumberUpdated;
        private SkimCashPerformedDelegate _cashSkim;
        private ServerEndpointChangedDelegate _serverEndpointChanged;

        /// <summary>
        /// The base constructor receives the service id that identifies which service this proxy
        /// talks to. The dictionary is created here so the readonly field is usable as soon as
        /// construction finishes.
        /// </summary>
        public PosServiceProxy() : base(InStoreClientService.Define.ServiceId)
        {
            _subscribedEvents = new Dictionary<Event, Delegate>();
        }

        /// <summary>
        /// The explicit cast keeps only the low 8 bits of the enum value in an unchecked context,
        /// so each Event value must lie in 0–255 to map to a distinct byte id. For example, an
        /// Event with value 5 is forwarded as byte 5, while a value of 261 would also arrive as 5.
        /// </summary>
        private void SubscribeEvent(Event eventType, bool subscribe)
        {
            SubscribeEvent((byte)eventType, subscribe);
        }

        /// <summary>
        /// Unregisters by key only, calling UnRegisterEvent once per Event in the dictionary; the
        /// stored Delegate values are not read here.
        /// </summary>
        public void UnRegisterEvents()
        {
            // An empty dictionary means nothing was subscribed, so the method returns without
            // calling anything. The null check covers the field even though the constructor always
            // assigns it.
            if (_subscribedEvents == null || _subscribedEvents.Count == 0)
            {
                return;
            }

            // Iterates the dictionary's live key collection, so the set of events handled is
            // whatever the dictionary holds at the moment the loop starts.
            foreach (var evt in _subscribedEvents.Keys)
            {
                UnRegisterEvent(evt);
            }
        }
    }
}
