using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientServiceProxy
{
    public partial class PosServiceProxy : Proxy, IPosService, IDisposable
    {
        /// <summary>
        /// Each event here follows one pattern. The service is asked to send an event only while
        /// this proxy holds at least one handler for it. The add accessor checks for null before
        /// combining, so the subscribe request goes out only for the first handler. The remove
        /// accessor detaches first and checks afterwards, so the unsubscribe request goes out only
        /// once the last handler is gone.
        /// </summary>
        public event FutureOrderSetDelegate FutureOrderSet
        {
            add
            {
                // The null test must come before the += below. If the order were swapped, the
                // field would never be null here and the service would never be asked to start
                // sending this event.
                if (_futureOrderSet == null)
                {
                    // The number passed here identifies this event to the service. The same number
                    // must be used in the matching unsubscribe call in remove, or the service
                    // would keep sending an event nobody listens to.
                    this.SubscribeEvent(43, true);
                }
                this._futureOrderSet += value;
            }
            remove
            {
                // Delegate removal takes out the last matching entry in the invocation list. A
                // handler added twice must be removed twice before the field becomes null.
                this._futureOrderSet -= value;
                // The test comes after the -= so that removing the final handler leaves the field
                // null and triggers the unsubscribe. Removing a handler that was never added
                // leaves the field as it was. If the field was already null, this sends another
                // unsubscribe request for an event that has no listeners.
                if (_futureOrderSet == null)
                {
                    // The false flag asks the service to stop sending this event. This call is
                    // skipped while any other handler remains attached.
                    this.SubscribeEvent(43, false);
                }
            }
        }
        public event FutureOrderUpdatedDelegate FutureOrderUpdated
        {
            add
            {
                // When the field is already non-null, a new handler is only appended locally. No
                // further subscribe request is made for this event.
                if (_futureOrderUpdated == null)
                {
                    this.SubscribeEvent(44, true);
                }
                this._futureOrderUpdated += value;
            }
            remove
            {
                // This follows the same detach-then-check order as the other events. Checking
                // before the -= would miss the transition to zero listeners.
                this._futureOrderUpdated -= value;
                if (_futureOrderUpdated == null)
                {
                    this.SubscribeEvent(44, false);
                }
            }
        }

        public event GiftCardOrderedDelegate GiftCardOrdered
        {
            add
            {
                // Only the first handler for gift card orders triggers a subscribe request to the
                // service.
                if (_giftCardOrdered == null)
                {
                    this.SubscribeEvent(45, true);
                }
                this._giftCardOrdered += value;
            }
            remove
            {
                this._giftCardOrdered -= value;
                if (_giftCardOrdered == null)
                {
                    this.SubscribeEvent(45, false);
                }
            }
        }
        public event GuestCountSetDelegate GuestCountSet
        {
            add
            {
                // A handler added while the field is non-null relies on the subscription already
                // made for the first handler.
                if (_guestCountSet == null)
                {
                    this.SubscribeEvent(46, true);
                }
                this._guestCountSet += value;
            }
            remove
            {
                this._guestCountSet -= value;
                if (_guestCountSet == null)
                {
                    this.SubscribeEvent(46, false);
                }
            }
        }
        public event ItemAvailabilityUpdatedDelegate ItemAvailabilityUpdated
        {
            add
            {
                // The service begins sending availability updates only after this call. Updates
                // sent before the first handler attaches are not delivered through this event.
                if (_itemAvailabilityUpdated == null)
                {
                    this.SubscribeEvent(47, true);
                }
                this._itemAvailabilityUpdated += value;
            }
            remove
            {
                this._itemAvailabilityUpdated -= value;
                if (_itemAvailabilityUpdated == null)
                {
                    this.SubscribeEvent(47, false);
                }
            }
        }
        public event ItemBumpedDelegate ItemBumped
        {
            add
            {
                // Item bump and unbump are separate events with separate numbers, so a listener
                // for one does not cause the other to be sent.
                if (_itemBumped == null)
                {
                    this.SubscribeEvent(48, true);
                }
                this._itemBumped += value;
            }
            remove
            {
                // If the same delegate instance was attached more than once, one removal leaves
                // the remaining copies attached and the subscription stays open.
                this._itemBumped -= value;
                if (_itemBumped == null)
                {
                    this.SubscribeEvent(48, false);
                }
            }
        }
        public event ItemFiredDelegate ItemFired
        {
            add
            {
                // This subscribe call runs before the handler is stored. The field is still null
                // while the call is made.
                if (_itemFired == null)
                {
                    this.SubscribeEvent(49, true);
                }
                this._itemFired += value;
            }
            remove
            {
                this._itemFired -= value;
                if (_itemFired == null)
                {
                    this.SubscribeEvent(49, false);
                }
            }
        }
        public event ItemNoteClearedDelegate ItemNoteCleared
        {
            add
            {
                // The note cleared and note set events are subscribed independently. Each needs
                // its own first handler.
                if (_itemNoteCleared == null)
                {
                    this.SubscribeEvent(50, true);
                }
                this._itemNoteCleared += value;
            }
            remove
            {
                this._itemNoteCleared -= value;
                if (_itemNoteCleared == null)
                {
                    this.SubscribeEvent(50, false);
                }
            }
        }
        public event ItemNoteSetDelegate ItemNoteSet
        {
            add
            {
                if (_itemNoteSet == null)
                {
                    this.SubscribeEvent(51, true);
                }
                this._itemNoteSet += value;
            }
            remove
            {
                this._itemNoteSet -= value;
                if (_itemNoteSet == null)
                {
                    this.SubscribeEvent(51, false);
                }
            }
        }
        public event ItemOrderedDelegate ItemOrdered
        {
            add
            {
                // The single-item and multi-item ordered events use distinct numbers. A listener
                // must attach to whichever one the service raises for the change it needs.
                if (_itemOrdered == null)
                {
                    this.SubscribeEvent(52, true);
                }
                this._itemOrdered += value;
            }
            remove
            {
                this._itemOrdered -= value;
                if (_itemOrdered == null)
                {
                    this.SubscribeEvent(52, false);
                }
            }
        }
        public event ItemReplacedDelegate ItemReplaced
        {
            add
            {
                if (_itemReplaced == null)
                {
                    this.SubscribeEvent(53, true);
                }
                this._itemReplaced += value;
            }
            remove
            {
                this._itemReplaced -= value;
                if (_itemReplaced == null)
                {
                    this.SubscribeEvent(53, false);
                }
            }
        }
        public event ItemsHeldDelegate ItemsHeld
        {
            add
            {
                // The held and released events are subscribed separately. Listening for holds
                // alone does not start release notifications.
                if (_itemsHeld == null)
                {
                    this.SubscribeEvent(54, true);
                }
                this._itemsHeld += value;
            }
            remove
            {
                this._itemsHeld -= value;
                if (_itemsHeld == null)
                {
                    this.SubscribeEvent(54, false);
                }
            }
        }
        public event ItemsMovedDelegate ItemsMoved
        {
            add
            {
                if (_itemsMoved == null)
                {
                    this.SubscribeEvent(55, true);
                }
                this._itemsMoved += value;
            }
            remove
            {
                this._itemsMoved -= value;
                if (_itemsMoved == null)
                {
                    this.SubscribeEvent(55, false);
                }
            }
        }
        public event ItemsOrderedDelegate ItemsOrdered
        {
            add
            {
                // Attaching here affects only this event's subscription, even though related item
                // events share similar names.
                if (_itemsOrdered == null)
                {
                    this.SubscribeEvent(56, true);
                }
                this._itemsOrdered += value;
            }
            remove
            {
                this._itemsOrdered -= value;
                if (_itemsOrdered == null)
                {
                    this.SubscribeEvent(56, false);
                }
            }
        }
        public event ItemsReleasedDelegate ItemsReleased
        {
            add
            {
                if (_itemsReleased == null)
                {
                    this.SubscribeEvent(57, true);
                }
                this._itemsReleased += value;
            }
            remove
            {
                this._itemsReleased -= value;
                if (_itemsReleased == null)
                {
                    this.SubscribeEvent(57, false);
                }
            }
        }
        public event ItemsRemovedDelegate ItemsRemoved
        {
            add
            {
                // Removing all handlers of a sibling event does not touch this subscription,
                // because each event tracks its own delegate field.
                if (_itemsRemoved == null)
                {
                    this.SubscribeEvent(58, true);
                }
                this._itemsRemoved += value;
            }
            remove
            {
                this._itemsRemoved -= value;
                if (_itemsRemoved == null)
                {
                    this.SubscribeEvent(58, false);
                }
            }
        }
        public event ItemsRepeatedDelegate ItemsRepeated
        {
            add
            {
                if (_itemsRepeated == null)
                {
                    this.SubscribeEvent(59, true);
                }
                this._itemsRepeated += value;
            }
            remove
            {
                this._itemsRepeated -= value;
                if (_itemsRepeated == null)
                {
                    this.SubscribeEvent(59, false);
                }
            }
        }
        public event ItemsTransferredDelegate ItemsTransferred
        {
            add
            {
                if (_itemsTransferred == null)
                {
                    this.SubscribeEvent(60, true);
                }
                this._itemsTransferred += value;
            }
            remove
            {
                this._itemsTransferred -= value;
                if (_itemsTransferred == null)
                {
                    this.SubscribeEvent(60, false);
                }
            }
        }
        public event ItemsVoidedDelegate ItemsVoided
        {
            add
            {
                if (_itemsVoided == null)
                {
                    this.SubscribeEvent(61, true);
                }
                this._itemsVoided += value;
            }
            remove
            {
                this._itemsVoided -= value;
                if (_itemsVoided == null)
                {
                    this.SubscribeEvent(61, false);
                }
            }
        }
        public event ItemUnBumpedDelegate ItemUnBumped
        {
            add
            {
                if (_itemUnBumped == null)
                {
                    this.SubscribeEvent(62, true);
                }
                this._itemUnBumped += value;
            }
            remove
            {
                this._itemUnBumped -= value;
                if (_itemUnBumped == null)
                {
                    this.SubscribeEvent(62, false);
                }
            }
        }
        public event KitchenDisplayReroutedDelegate KitchenDisplayRerouted
        {
            add
            {
                // The kitchen display, kitchen queue and printer reroute events each carry their
                // own number and subscription state.
                if (_kitchenDisplayRerouted == null)
                {
                    this.SubscribeEvent(63, true);
                }
                this._kitchenDisplayRerouted += value;
            }
            remove
            {
                this._kitchenDisplayRerouted -= value;
                if (_kitchenDisplayRerouted == null)
                {
                    this.SubscribeEvent(63, false);
                }
            }
        }
        public event KitchenOrderRecalledDelegate KitchenOrderRecalled
        {
            add
            {
                if (_kitchenOrderRecalled == null)
                {
                    this.SubscribeEvent(64, true);
                }
                this._kitchenOrderRecalled += value;
            }
            remove
            {
                this._kitchenOrderRecalled -= value;
                if (_kitchenOrderRecalled == null)
                {
                    this.SubscribeEvent(64, false);
                }
            }
        }
        public event KitchenQueueReroutedDelegate KitchenQueueRerouted
        {
            add
            {
                if (_kitchenQueueRerouted == null)
                {
                    this.SubscribeEvent(65, true);
                }
                this._kitchenQueueRerouted += value;
            }
            remove
            {
                this._kitchenQueueRerouted -= value;
                if (_kitchenQueueRerouted == null)
                {
                    this.SubscribeEvent(65, false);
                }
            }
        }
        public event LaneChangedDelegate LaneChanged
        {
            add
            {
                if (_laneChanged == null)
                {
                    this.SubscribeEvent(66, true);
                }
                this._laneChanged += value;
            }
            remove
            {
                this._laneChanged -= value;
                if (_laneChanged == null)
                {
                    this.SubscribeEvent(66, false);
                }
            }
        }
        public event LoadBalanceOverrideChangedDelegate LoadBalanceOverrideChanged
        {
            add
            {
                // This event's number is outside the run used by its neighbours. The add and
                // remove calls must keep using the same value.
                if (this._loadBalanceOverrideChanged == null)
                {
                    this.SubscribeEvent(141, true);
                }
                this._loadBalanceOverrideChanged += value;
            }
            remove
            {
                this._loadBalanceOverrideChanged -= value;
                if (this._loadBalanceOverrideChanged == null)
                {
                    this.SubscribeEvent(141, false);
                }
            }
        }
        public event LoggedInDelegate LoggedIn
        {
            add
            {
                // The login-related events (logged in, logged out, login set) are subscribed one
                // by one. A screen needing all three must attach to each of them.
                if (_loggedIn == null)
                {
                    this.SubscribeEvent(67, true);
                }
                this._loggedIn += value;
            }
            remove
            {
                this._loggedIn -= value;
                if (_loggedIn == null)
                {
                    this.SubscribeEvent(67, false);
                }
            }
        }

        public event LoggedOutDelegate LoggedOut
        {
            add
            {
                if (_loggedOut == null)
                {
                    this.SubscribeEvent(68, true);
                }
                this._loggedOut += value;
            }
            remove
            {
                this._loggedOut -= value;
                if (_loggedOut == null)
                {
                    this.SubscribeEvent(68, false);
                }
            }
        }
        public event LoginSetDelegate LoginSet
        {
            add
            {
                if (_loginSet == null)
                {
                    this.SubscribeEvent(69, true);
                }
                this._loginSet += value;
            }
            remove
            {
                this._loginSet -= value;
                if (_loginSet == null)
                {
                    this.SubscribeEvent(69, false);
                }
            }
        }
        public event ModifierOrderedDelegate ModifierOrdered
        {
            add
            {
                // The modifier ordered and modifiers ordered events are distinct subscriptions
                // despite their near-identical names.
                if (_modifierOrdered == null)
                {
                    this.SubscribeEvent(70, true);
                }
                this._modifierOrdered += value;
            }
            remove
            {
                this._modifierOrdered -= value;
                if (_modifierOrdered == null)
                {
                    this.SubscribeEvent(70, false);
                }
            }
        }
        public event ModifiersOrderedDelegate ModifiersOrdered
        {
            add
            {
                if (_modifiersOrdered == null)
                {
                    this.SubscribeEvent(71, true);
                }
                this._modifiersOrdered += value;
            }
            remove
            {
                this._modifiersOrdered -= value;
                if (_modifiersOrdered == null)
                {
                    this.SubscribeEvent(71, false);
                }
            }
        }
        public event ModifiersRemovedDelegate ModifiersRemoved
        {
            add
            {
                // This number sits apart from the surrounding sequence, and the same value appears
                // in the unsubscribe call below.
                if (_modifiersRemoved == null)
                {
                    this.SubscribeEvent(147, true);
                }
                this._modifiersRemoved += value;
            }
            remove
            {
                this._modifiersRemoved -= value;
                if (_modifiersRemoved == null)
                {
                    this.SubscribeEvent(147, false);
                }
            }
        }

        public event OfflineUpdatedDelegate OfflineUpdated
        {
            add
            {
                // The first handler starts offline updates from the service. The last removal
                // stops them.
                if (_offlineUpdated == null)
                {
                    this.SubscribeEvent(72, true);
                }
                this._offlineUpdated += value;
            }
            remove
            {
                this._offlineUpdated -= value;
                if (_offlineUpdated == null)
                {
                    this.SubscribeEvent(72, false);
                }
            }
        }
        public event OrderAddedDelegate OrderAdded
        {
            add
            {
                // Only the transition from no handlers to one handler sends a request. Later
                // additions are local only.
                if (_orderAdded == null)
                {
                    this.SubscribeEvent(73, true);
                }
                this._orderAdded += value;
            }
            remove
            {
                this._orderAdded -= value;
                if (_orderAdded == null)
                {
                    this.SubscribeEvent(73, false);
                }
            }
        }
        public event OrderAddedToLoyaltyAccountDelegate OrderAddedToLoyaltyAccount
        {
            add
            {
                if (_orderAddedToLoyaltyAccount == null)
                {
                    this.SubscribeEvent(74, true);
                }
                this._orderAddedToLoyaltyAccount += value;
            }
            remove
            {
                this._orderAddedToLoyaltyAccount -= value;
                if (_orderAddedToLoyaltyAccount == null)
                {
                    this.SubscribeEvent(74, false);
                }
            }
        }
        public event OrderAdditionalDataModifiedDelegate OrderAdditionalDataModified
        {
            add
            {
                if (_orderAdditionalDataModified == null)
                {
                    // Like the other out-of-sequence numbers, this one must match the value used
                    // in remove.
                    this.SubscribeEvent(148, true);
                }
                this._orderAdditionalDataModified += value;
            }
            remove
            {
                this._orderAdditionalDataModified -= value;
                if (_orderAdditionalDataModified == null)
                {
                    this.SubscribeEvent(148, false);
                }
            }
        }
        public event OrderBumpedDelegate OrderBumped
        {
            add
            {
                if (_orderBumped == null)
                {
                    this.SubscribeEvent(75, true);
                }
                this._orderBumped += value;
            }
            remove
            {
                this._orderBumped -= value;
                if (_orderBumped == null)
                {
                    this.SubscribeEvent(75, false);
                }
            }
        }
        public event OrderClearedDelegate OrderCleared
        {
            add
            {
                if (_orderCleared == null)
                {
                    this.SubscribeEvent(76, true);
                }
                this._orderCleared += value;
            }
            remove
            {
                this._orderCleared -= value;
                if (_orderCleared == null)
                {
                    this.SubscribeEvent(76, false);
                }
            }
        }
        public event OrderClosedDelegate OrderClosed
        {
            add
            {
                if (_orderClosed == null)
                {
                    this.SubscribeEvent(77, true);
                }
                this._orderClosed += value;
            }
            remove
            {
                this._orderClosed -= value;
                if (_orderClosed == null)
                {
                    this.SubscribeEvent(77, false);
                }
            }
        }
        public event OrderConfirmationDisplayOverridenDelegate OrderConfirmationDisplayOverriden
        {
            add
            {
                if (_orderConfirmationDisplayOverriden == null)
                {
                    this.SubscribeEvent(146, true);
                    this._orderConfirmationDisplayOverriden += value;
                }
            }
            remove
            {
                // Detaching happens before the null test, matching the other events, so the
                // unsubscribe fires when the field becomes empty.
                this._orderConfirmationDisplayOverriden -= value;
                if (_orderConfirmationDisplayOverriden == null)
                {
                    this.SubscribeEvent(146, false);
                }
            }
        }
        public event OrderDepositAddedDelegate OrderDepositAdded
        {
            add
            {
                if (_orderDepositAdded == null)
                {
                    // Deposit added, reversed and removed are three independent subscriptions.
                    this.SubscribeEvent(78, true);
                }
                this._orderDepositAdded += value;
            }
            remove
            {
                this._orderDepositAdded -= value;
                if (_orderDepositAdded == null)
                {
                    this.SubscribeEvent(78, false);
                }
            }
        }
        public event OrderDepositReversedDelegate OrderDepositReversed
        {
            add
            {
                if (_orderDepositReversed == null)
                {
                    this.SubscribeEvent(79, true);
                }
                this._orderDepositReversed += value;
            }
            remove
            {
                this._orderDepositReversed -= value;
                if (_orderDepositReversed == null)
                {
                    this.SubscribeEvent(79, false);
                }
            }
        }
        public event OrderDepositsRemovedDelegate OrderDepositsRemoved
        {
            add
            {
                if (_orderDepositsRemoved == null)
                {
                    this.SubscribeEvent(80, true);
                }
                this._orderDepositsRemoved += value;
            }
            remove
            {
                this._orderDepositsRemoved -= value;
                if (_orderDepositsRemoved == null)
                {
                    this.SubscribeEvent(80, false);
                }
            }
        }
        public event OrderDestinationSetDelegate OrderDestinationSet
        {
            add
            {
                if (_orderDestinationSet == null)
                {
                    this.SubscribeEvent(81, true);
                }
                this._orderDestinationSet += value;
            }
            remove
            {
                this._orderDestinationSet -= value;
                if (_orderDestinationSet == null)
                {
                    this.SubscribeEvent(81, false);
                }
            }
        }
        public event OrderItemModifiedDelegate OrderItemModified
        {
            add
            {
                if (_orderItemModified == null)
                {
                    this.SubscribeEvent(82, true);
                }
                this._orderItemModified += value;
            }
            remove
            {
                this._orderItemModified -= value;
                if (_orderItemModified == null)
                {
                    this.SubscribeEvent(82, false);
                }
            }
        }
        public event OrderItemSplitDelegate OrderItemSplit
        {
            add
            {
                if (_orderItemSplit == null)
                {
                    this.SubscribeEvent(83, true);
                }
                this._orderItemSplit += value;
            }
            remove
            {
                this._orderItemSplit -= value;
                if (_orderItemSplit == null)
                {
                    this.SubscribeEvent(83, false);
                }
            }
        }
        /// <summary>
        /// Item sent and whole-order sent events are tracked separately. Attaching to one does not
        /// deliver the other.
        /// </summary>
        public event OrderItemsSentDelegate OrderItemsSent
        {
            add
            {
                if (_orderItemsSent == null)
                {
                    this.SubscribeEvent(84, true);
                }
                this._orderItemsSent += value;
            }
            remove
            {
                this._orderItemsSent -= value;
                if (_orderItemsSent == null)
                {
                    this.SubscribeEvent(84, false);
                }
            }
        }
        public event OrderNamedDelegate OrderNamed
        {
            add
            {
                if (_orderNamed == null)
                {
                    this.SubscribeEvent(85, true);
                }
                this._orderNamed += value;
            }
            remove
            {
                this._orderNamed -= value;
                if (_orderNamed == null)
                {
                    this.SubscribeEvent(85, false);
                }
            }
        }
        public event OrderNewedDelegate OrderNewed
        {
            add
            {
                if (_orderNewed == null)
                {
                    this.SubscribeEvent(86, true);
                }
                this._orderNewed += value;
            }
            remove
            {
                this._orderNewed -= value;
                if (_orderNewed == null)
                {
                    this.SubscribeEvent(86, false);
                }
            }
        }
        public event OrderPrintedDelegate OrderPrinted
        {
            add
            {
                if (_orderPrinted == null)
                {
                    this.SubscribeEvent(87, true);
                }
                this._orderPrinted += value;
            }
            remove
            {
                this._orderPrinted -= value;
                if (_orderPrinted == null)
                {
                    this.SubscribeEvent(87, false);
                }
            }
        }
        /// <summary>
        /// The public event name differs from the delegate type and backing field names. The field
        /// named here is the one tested and combined in both accessors.
        /// </summary>
        public event ReOrderChitPrintedDelegate OrderChitReprinted
        {
            add
            {
                if (_reOrderChitPrinted == null)
                {
                    // The number for this event comes from the high range, and the same value is
                    // used when unsubscribing.
                    this.SubscribeEvent(154, true);
                }
                this._reOrderChitPrinted += value;
            }
            remove
            {
                this._reOrderChitPrinted -= value;
                if (_reOrderChitPrinted == null)
                {
                    this.SubscribeEvent(154, false);
                }
            }
        }
        public event OrderReopenedDelegate OrderReopened
        {
            add
            {
                if (_orderReopened == null)
                {
                    this.SubscribeEvent(88, true);
                }
                this._orderReopened += value;
            }
            remove
            {
                this._orderReopened -= value;
                if (_orderReopened == null)
                {
                    this.SubscribeEvent(88, false);
                }
            }
        }
        public event OrderRushedDelegate OrderRushed
        {
            add
            {
                // The rushed event uses a number outside the main sequence. Its add and remove
                // calls must stay paired on it.
                if (_orderRushed == null)
                {
                    this.SubscribeEvent(140, true);
                }
                this._orderRushed += value;
            }
            remove
            {
                this._orderRushed -= value;
                if (_orderRushed == null)
                {
                    this.SubscribeEvent(140, false);
                }
            }
        }
        public event OrdersCombinedDelegate OrdersCombined
        {
            add
            {
                if (_ordersCombined == null)
                {
                    this.SubscribeEvent(89, true);
                }
                this._ordersCombined += value;
            }
            remove
            {
                this._ordersCombined -= value;
                if (_ordersCombined == null)
                {
                    this.SubscribeEvent(89, false);
                }
            }
        }
        public event OrderSentDelegate OrderSent
        {
            add
            {
                if (_orderSent == null)
                {
                    this.SubscribeEvent(90, true);
                }
                this._orderSent += value;
            }
            remove
            {
                this._orderSent -= value;
                if (_orderSent == null)
                {
                    this.SubscribeEvent(90, false);
                }
            }
        }
        /// <summary>
        /// This is a separate subscription from the plain order sent event. A listener may need
        /// both to see every send.
        /// </summary>
        public event OrderSentWithDestinationDelegate OrderSentWithDestination
        {
            add
            {
                if (_orderSentWithDestination == null)
                {
                    this.SubscribeEvent(91, true);
                }
                this._orderSentWithDestination += value;
            }
            remove
            {
                this._orderSentWithDestination -= value;
                if (_orderSentWithDestination == null)
                {
                    this.SubscribeEvent(91, false);
                }
            }
        }
        public event PaymentAdjustmentsRemovedDelegate PaymentAdjustmentsRemoved
        {
            add
            {
                if (_paymentAdjustmentsRemoved == null)
                {
                    this.SubscribeEvent(92, true);
                }
                this._paymentAdjustmentsRemoved += value;
            }
            remove
            {
                this._paymentAdjustmentsRemoved -= value;
                if (_paymentAdjustmentsRemoved == null)
                {
                    this.SubscribeEvent(92, false);
                }
            }
        }
        /// <summary>
        /// Each party event (accepted, waitlist, contact, moved, named, newed, seated, sent,
        /// transferred) starts its own subscription when its first handler attaches.
        /// </summary>
        public event PartyAcceptedDelegate PartyAccepted
        {
            add
            {
                if (_partyAccepted == null)
                {
                    this.SubscribeEvent(93, true);
                }
                this._partyAccepted += value;
            }
            remove
            {
                this._partyAccepted -= value;
                if (_partyAccepted == null)
                {
                    this.SubscribeEvent(93, false);
                }
            }
        }
        public event PartyAddedToWaitListDelegate PartyAddedToWaitList
        {
            add
            {
                if (_partyAddedToWaitList == null)
                {
                    this.SubscribeEvent(94, true);
                }
                this._partyAddedToWaitList += value;
            }
            remove
            {
                this._partyAddedToWaitList -= value;
                if (_partyAddedToWaitList == null)
                {
                    this.SubscribeEvent(94, false);
                }
            }
        }
        public event PartyContactDataUpdatedDelegate PartyContactDataUpdated
        {
            add
            {
                if (_partyContactDataUpdated == null)
                {
                    this.SubscribeEvent(95, true);
                }
                this._partyContactDataUpdated += value;
            }
            remove
            {
                this._partyContactDataUpdated -= value;
                if (_partyContactDataUpdated == null)
                {
                    this.SubscribeEvent(95, false);
                }
            }
        }
        public event PartyContactedDelegate PartyContacted
        {
            add
            {
                if (_partyContacted == null)
                {
                    this.SubscribeEvent(96, true);
                }
                this._partyContacted += value;
            }
            remove
            {
                this._partyContacted -= value;
                if (_partyContacted == null)
                {
                    this.SubscribeEvent(96, false);
                }
            }
        }
        public event PartyMovedDelegate PartyMoved
        {
            add
            {
                if (_partyMoved == null)
                {
                    this.SubscribeEvent(97, true);
                }
                this._partyMoved += value;
            }
            remove
            {
                this._partyMoved -= value;
                if (_partyMoved == null)
                {
                    this.SubscribeEvent(97, false);
                }
            }
        }
        public event PartyNamedDelegate PartyNamed
        {
            add
            {
                if (_partyNamed == null)
                {
                    this.SubscribeEvent(98, true);
                }
                this._partyNamed += value;
            }
            remove
            {
                this._partyNamed -= value;
                if (_partyNamed == null)
                {
                    this.SubscribeEvent(98, false);
                }
            }
        }
        public event PartyNewedDelegate PartyNewed
        {
            add
            {
                if (_partyNewed == null)
                {
                    this.SubscribeEvent(99, true);
                }
                this._partyNewed += value;
            }
            remove
            {
                this._partyNewed -= value;
                if (_partyNewed == null)
                {
                    this.SubscribeEvent(99, false);
                }
            }
        }
        public event PartyRemovedFromWaitListDelegate PartyRemovedFromWaitList
        {
            add
            {
                if (_partyRemovedFromWaitList == null)
                {
                    this.SubscribeEvent(100, true);
                }
                this._partyRemovedFromWaitList += value;
            }
            remove
            {
                this._partyRemovedFromWaitList -= value;
                if (_partyRemovedFromWaitList == null)
                {
                    this.SubscribeEvent(100, false);
                }
            }
        }
        public event PartySeatedDelegate PartySeated
        {
            add
            {
                if (_partySeated == null)
                {
                    this.SubscribeEvent(101, true);
                }
                this._partySeated += value;
            }
            remove
            {
                this._partySeated -= value;
                if (_partySeated == null)
                {
                    this.SubscribeEvent(101, false);
                }
            }
        }
        public event PartySentDelegate PartySent
        {
            add
            {
                if (_partySent == null)
                {
                    this.SubscribeEvent(102, true);
                }
                this._partySent += value;
            }
            remove
            {
                this._partySent -= value;
                if (_partySent == null)
                {
                    this.SubscribeEvent(102, false);
                }
            }
        }
        public event PartiesTransferredDelegate PartiesTransferred
        {
            add
            {
                if (_partiesTransferred == null)
                {
                    this.SubscribeEvent(103, true);
                }
                this._partiesTransferred += value;
            }
            remove
            {
                this._partiesTransferred -= value;
                if (_partiesTransferred == null)
                {
                    this.SubscribeEvent(103, false);
                }
            }
        }
        /// <summary>
        /// The payment adjusted, applied, removed and adjustments removed events each open their
        /// own subscription.
        /// </summary>
        public event PaymentAdjustedDelegate PaymentAdjusted
        {
            add
            {
                if (_paymentAdjusted == null)
                {
                    this.SubscribeEvent(104, true);
                }
                this._paymentAdjusted += value;
            }
            remove
            {
                this._paymentAdjusted -= value;
                if (_paymentAdjusted == null)
                {
                    this.SubscribeEvent(104, false);
                }
            }
        }
        public event PaymentAppliedDelegate PaymentApplied
        {
            add
            {
                if (_paymentApplied == null)
                {
                    this.SubscribeEvent(105, true);
                }
                this._paymentApplied += value;
            }
            remove
            {
                this._paymentApplied -= value;
                if (_paymentApplied == null)
                {
                    this.SubscribeEvent(105, false);
                }
            }
        }
        public event PaymentsRemovedDelegate PaymentsRemoved
        {
            add
            {
                if (_paymentsRemoved == null)
                {
                    this.SubscribeEvent(106, true);
                }
                this._paymentsRemoved += value;
            }
            remove
            {
                this._paymentsRemoved -= value;
                if (_paymentsRemoved == null)
                {
                    this.SubscribeEvent(106, false);
                }
            }
        }
        public event PrinterReroutedDelegate PrinterRerouted
        {
            add
            {
                if (_printerRerouted == null)
                {
                    this.SubscribeEvent(107, true);
                }
                this._printerRerouted += value;
            }
            remove
            {
                this._printerRerouted -= value;
                if (_printerRerouted == null)
                {
                    this.SubscribeEvent(107, false);
                }
            }
        }
        public event PromotionAppliedDelegate PromotionApplied
        {
            add
            {
                if (_promotionApplied == null)
                {
                    this.SubscribeEvent(109, true);
                }
                this._promotionApplied += value;
            }
            remove
            {
                this._promotionApplied -= value;
                if (_promotionApplied == null)
                {
                    this.SubscribeEvent(109, false);
                }
            }
        }
        public event PromotionsRemovedDelegate PromotionsRemoved
        {
            add
            {
                if (_promotionsRemoved == null)
                {
                    this.SubscribeEvent(110, true);
                }
                this._promotionsRemoved += value;
            }
            remove
            {
                this._promotionsRemoved -= value;
                if (_promotionsRemoved == null)
                {
                    this.SubscribeEvent(110, false);
                }
            }
        }
        public event ReminderEmailSentDelegate ReminderEmailSent
        {
            add
            {
                if (_reminderEmailSent == null)
                {
                    this.SubscribeEvent(111, true);
                }
                this._reminderEmailSent += value;
            }
            remove
            {
                this._reminderEmailSent -= value;
                if (_reminderEmailSent == null)
                {
                    this.SubscribeEvent(111, false);
                }
            }
        }
        public event ReroutedPrintJobDelegate ReroutedPrintJob
        {
            add
            {
                if (_reroutedPrintJob == null)
                {
                    this.SubscribeEvent(112, true);
                }
                this._reroutedPrintJob += value;
            }
            remove
            {
                this._reroutedPrintJob -= value;
                if (_reroutedPrintJob == null)
                {
                    this.SubscribeEvent(112, false);
                }
            }
        }
        /// <summary>
        /// The event name, delegate type and field name differ here. The field tested and combined
        /// is the one used in both accessors.
        /// </summary>
        public event SaveManualExpoSortOrderDelegate SaveExpoSortOrder
        {
            add
            {
                if (_saveExpoSortOrder == null)
                {
                    this.SubscribeEvent(155, true);
                }
                this._saveExpoSortOrder += value;
            }
            remove
            {
                this._saveExpoSortOrder -= value;
                if (_saveExpoSortOrder == null)
                {
                    this.SubscribeEvent(155, false);
                }
            }
        }
        public event ScheduledItemRanDelegate ScheduledItemRan
        {
            add
            {
                if (_scheduledItemRan == null)
                {
                    this.SubscribeEvent(113, true);
                }
                this._scheduledItemRan += value;
            }
            remove
            {
                this._scheduledItemRan -= value;
                if (_scheduledItemRan == null)
                {
                    this.SubscribeEvent(113, false);
                }
            }
        }
        public event SectionSetDelegate SectionSet
        {
            add
            {
                if (_sectionSet == null)
                {
                    this.SubscribeEvent(114, true);
                }
                this._sectionSet += value;
            }
            remove
            {
                this._sectionSet -= value;
                if (_sectionSet == null)
                {
                    this.SubscribeEvent(114, false);
                }
            }
        }
        public event SelectedItemsClearedDelegate SelectedItemsCleared
        {
            add
            {
                if (_selectedItemsCleared == null)
                {
                    this.SubscribeEvent(115, true);
                }
                this._selectedItemsCleared += value;
            }
            remove
            {
                this._selectedItemsCleared -= value;
                if (_selectedItemsCleared == null)
                {
                    this.SubscribeEvent(115, false);
                }
            }
        }
        public event ServerAssignedDelegate ServerAssigned
        {
            add
            {
                if (_serverAssigned == null)
                {
                    this.SubscribeEvent(116, true);
                }
                this._serverAssigned += value;
            }
            remove
            {
                this._serverAssigned -= value;
                if (_serverAssigned == null)
                {
                    this.SubscribeEvent(116, false);
                }
            }
        }
        /// <summary>
        /// This event's number falls inside the range used by other events while sitting out of
        /// order. Keep the add and remove values identical.
        /// </summary>
        public event ServerStatusChangedDelegate ServerStatusChanged
        {
            add
            {
                if (_serverStatusChanged == null)
                {
                    this.SubscribeEvent(108, true);
                }
                this._serverStatusChanged += value;
            }
            remove
            {
                this._serverStatusChanged -= value;
                if (_serverStatusChanged == null)
                {
                    this.SubscribeEvent(108, false);
                }
            }
        }
        public event SettingsPublishedDelegate SettingsPublished
        {
            add
            {
                if (_settingsPublished == null)
                {
                    this.SubscribeEvent(117, true);
                }
                this._settingsPublished += value;
            }
            remove
            {
                this._settingsPublished -= value;
                if (_settingsPublished == null)
                {
                    this.SubscribeEvent(117, false);
                }
            }
        }
        /// <summary>
        /// The shift added, deleted and updated events are subscribed independently of one another.
        /// </summary>
        public event ShiftAddedDelegate ShiftAdded
        {
            add
            {
                if (_shiftAdded == null)
                {
                    this.SubscribeEvent(119, true);
                }
                this._shiftAdded += value;
            }
            remove
            {
                this._shiftAdded -= value;
                if (_shiftAdded == null)
                {
                    this.SubscribeEvent(119, false);
                }
            }
        }
        public event ShiftDeletedDelegate ShiftDeleted
        {
            add
            {
                if (_shiftDeleted == null)
                {
                    this.SubscribeEvent(120, true);
                }
                this._shiftDeleted += value;
            }
            remove
            {
                this._shiftDeleted -= value;
                if (_shiftDeleted == null)
                {
                    this.SubscribeEvent(120, false);
                }
            }
        }
        public event ShiftUpdatedDelegate ShiftUpdated
        {
            add
            {
                if (_shiftUpdated == null)
                {
                    this.SubscribeEvent(122, true);
                }
                this._shiftUpdated += value;
            }
            remove
            {
                this._shiftUpdated -= value;
                if (_shiftUpdated == null)
                {
                    this.SubscribeEvent(122, false);
                }
            }
        }
        public event SplitOrderItemCombinedDelegate SplitOrderItemCombined
        {
            add
            {
                if (_splitOrderItemCombined == null)
                {
                    this.SubscribeEvent(123, true);
                }
                this._splitOrderItemCombined += value;
            }
            // Once the final handler is detached and the field is null, the service is told to
            // stop sending this event. A later add subscribes again from scratch.
            remove
            {
                this._splitOrderItemCombined -= value;
                if (_splitOrderItemCombined == null)
                {
                    this.SubscribeEvent(123, false);
                }
            }
        }
    }
}
