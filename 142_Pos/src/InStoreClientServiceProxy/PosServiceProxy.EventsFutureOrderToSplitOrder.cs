/*
 * Exposes each service notification as an event on the proxy and keeps the service-side
 * subscription for that notification in step with whether any local handler is attached. Every
 * event has its own private backing delegate field and its own member of Event. Its add accessor
 * calls SubscribeEvent with true when the field goes from empty to non-empty, and its remove
 * accessor calls it with false when the field becomes empty again. No state is shared between
 * events, so attaching or detaching on one never calls SubscribeEvent for another. The backing
 * fields are the only record here of which handlers are listening.
 */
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
            // Worked trace for two handlers A and B. Adding A finds the field null, makes the call
            // with true and stores A. Adding B finds A already there, skips the call and leaves
            // the field holding A then B. One subscribe call covers both handlers.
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
                    this.SubscribeEvent(Event.FutureOrderSet, true);
                }
                // Delegates are immutable, so += builds a new combined delegate and writes it back
                // into the field. Adding a null handler to a null field leaves it null, so the
                // next add makes the call with true again.
                this._futureOrderSet += value;
            }
            // This continues the trace from add. Removing A leaves B, so no call is made. Removing
            // B leaves null and makes the single call with false, which keeps subscribe and
            // unsubscribe calls paired one to one.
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
                    this.SubscribeEvent(Event.FutureOrderSet, false);
                }
            }
        }
        /// <summary>
        /// This uses the same first-handler and last-handler rule as FutureOrderSet, but with its
        /// own field and Event member. The two future order events are therefore subscribed and
        /// unsubscribed independently.
        /// </summary>
        public event FutureOrderUpdatedDelegate FutureOrderUpdated
        {
            add
            {
                // When the field is already non-null, a new handler is only appended locally. No
                // further subscribe request is made for this event.
                if (_futureOrderUpdated == null)
                {
                    // If this call throws, the += below never runs and the field stays null. The
                    // exception reaches the caller, and the next attach attempt makes the call
                    // with true again.
                    this.SubscribeEvent(Event.FutureOrderUpdated, true);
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
                    // A handler attached again after this point starts the cycle over, because add
                    // finds the field null. Attaching, detaching and attaching again therefore
                    // produces three calls, with the flags true, false, true.
                    this.SubscribeEvent(Event.FutureOrderUpdated, false);
                }
            }
        }

        /// <summary>
        /// The field type has to match GiftCardOrderedDelegate for the += and -= below to compile.
        /// A handler of another delegate type can never end up stored here.
        /// </summary>
        public event GiftCardOrderedDelegate GiftCardOrdered
        {
            add
            {
                // Only the first handler for gift card orders triggers a subscribe request to the
                // service.
                if (_giftCardOrdered == null)
                {
                    this.SubscribeEvent(Event.GiftCardOrdered, true);
                }
                this._giftCardOrdered += value;
            }
            // Removal matches handlers by delegate equality, not by reference. A method group such
            // as Handler, converted again at the remove site, equals the one added because it has
            // the same target and method. A second, identical lambda is not guaranteed to equal
            // the first, and may leave the field untouched.
            remove
            {
                this._giftCardOrdered -= value;
                if (_giftCardOrdered == null)
                {
                    // This runs only when the field is null after detaching. If a handler that was
                    // never attached is removed while others remain, the field stays non-null and
                    // no call with false is made.
                    this.SubscribeEvent(Event.GiftCardOrdered, false);
                }
            }
        }
        /// <summary>
        /// The Event member passed in add is the same one passed in remove, which keeps the
        /// service-side state paired with this field.
        /// </summary>
        public event GuestCountSetDelegate GuestCountSet
        {
            add
            {
                // A handler added while the field is non-null relies on the subscription already
                // made for the first handler.
                if (_guestCountSet == null)
                {
                    this.SubscribeEvent(Event.GuestCountSet, true);
                }
                this._guestCountSet += value;
            }
            // If the call with false below throws, the handler has already been detached and the
            // field is already null. A later add still sees null and subscribes again.
            remove
            {
                this._guestCountSet -= value;
                if (_guestCountSet == null)
                {
                    this.SubscribeEvent(Event.GuestCountSet, false);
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
                    this.SubscribeEvent(Event.ItemAvailabilityUpdated, true);
                }
                // The handler is stored only after the subscribe call returns. A subscribe call
                // that throws therefore leaves no new handler attached to this event.
                this._itemAvailabilityUpdated += value;
            }
            // A multicast value is removed only when its whole invocation list appears in the
            // field as a contiguous run. With a field of A, B, C, removing A+B leaves C and makes
            // no call. Removing A+C leaves the field unchanged and also makes no call.
            remove
            {
                this._itemAvailabilityUpdated -= value;
                if (_itemAvailabilityUpdated == null)
                {
                    this.SubscribeEvent(Event.ItemAvailabilityUpdated, false);
                }
            }
        }
        /// <summary>
        /// ItemBumped and ItemUnBumped each keep their own field. Detaching every bump handler
        /// makes a false call only for Event.ItemBumped, and unbump handlers stay attached.
        /// </summary>
        public event ItemBumpedDelegate ItemBumped
        {
            add
            {
                // Item bump and unbump are separate events with separate numbers, so a listener
                // for one does not cause the other to be sent.
                if (_itemBumped == null)
                {
                    this.SubscribeEvent(Event.ItemBumped, true);
                }
                // The invocation list keeps handlers in the order they were added. A handler
                // attached here comes after every handler already held in the field.
                this._itemBumped += value;
            }
            remove
            {
                // If the same delegate instance was attached more than once, one removal leaves
                // the remaining copies attached and the subscription stays open.
                this._itemBumped -= value;
                if (_itemBumped == null)
                {
                    this.SubscribeEvent(Event.ItemBumped, false);
                }
            }
        }
        /// <summary>
        /// Only the _itemFired field decides whether the calls in these accessors run. Handlers on
        /// other item events play no part.
        /// </summary>
        public event ItemFiredDelegate ItemFired
        {
            add
            {
                // This subscribe call runs before the handler is stored. The field is still null
                // while the call is made.
                if (_itemFired == null)
                {
                    this.SubscribeEvent(Event.ItemFired, true);
                }
                this._itemFired += value;
            }
            // Detaching a null handler changes nothing. If other handlers are still attached, the
            // field stays non-null and no call follows.
            remove
            {
                this._itemFired -= value;
                if (_itemFired == null)
                {
                    this.SubscribeEvent(Event.ItemFired, false);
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
                    this.SubscribeEvent(Event.ItemNoteCleared, true);
                }
                this._itemNoteCleared += value;
            }
            // When the last note cleared handler goes, the call with false is made only for
            // ItemNoteCleared. ItemNoteSet keeps its own subscription as long as its field is
            // non-null.
            remove
            {
                this._itemNoteCleared -= value;
                if (_itemNoteCleared == null)
                {
                    this.SubscribeEvent(Event.ItemNoteCleared, false);
                }
            }
        }
        /// <summary>
        /// Note set events use the same pair: the field is tested before combining in add and after
        /// detaching in remove.
        /// </summary>
        public event ItemNoteSetDelegate ItemNoteSet
        {
            add
            {
                if (_itemNoteSet == null)
                {
                    this.SubscribeEvent(Event.ItemNoteSet, true);
                }
                // After this line the field is non-null for any non-null value. That is what lets
                // the next add skip the subscribe call.
                this._itemNoteSet += value;
            }
            remove
            {
                this._itemNoteSet -= value;
                if (_itemNoteSet == null)
                {
                    this.SubscribeEvent(Event.ItemNoteSet, false);
                }
            }
        }
        /// <summary>
        /// Attaching to single item orders has no effect on ItemsOrdered or ModifierOrdered, which
        /// keep their own fields.
        /// </summary>
        public event ItemOrderedDelegate ItemOrdered
        {
            add
            {
                // The single-item and multi-item ordered events use distinct numbers. A listener
                // must attach to whichever one the service raises for the change it needs.
                if (_itemOrdered == null)
                {
                    this.SubscribeEvent(Event.ItemOrdered, true);
                }
                this._itemOrdered += value;
            }
            remove
            {
                this._itemOrdered -= value;
                if (_itemOrdered == null)
                {
                    this.SubscribeEvent(Event.ItemOrdered, false);
                }
            }
        }
        public event ItemReplacedDelegate ItemReplaced
        {
            add
            {
                if (_itemReplaced == null)
                {
                    // The boolean is the only argument that differs between this call and the one
                    // in remove. The Event member is the same in both.
                    this.SubscribeEvent(Event.ItemReplaced, true);
                }
                this._itemReplaced += value;
            }
            // Worked trace with A and B attached. Removing C, which was never attached, leaves A
            // and B and makes no call. Removing B and then A empties the field only on the second
            // removal, and that removal makes the single call with false.
            remove
            {
                this._itemReplaced -= value;
                if (_itemReplaced == null)
                {
                    this.SubscribeEvent(Event.ItemReplaced, false);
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
                    this.SubscribeEvent(Event.ItemsHeld, true);
                }
                this._itemsHeld += value;
            }
            // Removing every ItemsHeld handler makes the false call for ItemsHeld only. Any
            // ItemsReleased handlers stay attached, and that subscription is left as it was.
            remove
            {
                this._itemsHeld -= value;
                if (_itemsHeld == null)
                {
                    this.SubscribeEvent(Event.ItemsHeld, false);
                }
            }
        }
        /// <summary>
        /// Moved items follow the same rule: one true call on the first handler and one false call
        /// after the last.
        /// </summary>
        public event ItemsMovedDelegate ItemsMoved
        {
            add
            {
                if (_itemsMoved == null)
                {
                    this.SubscribeEvent(Event.ItemsMoved, true);
                }
                // Once combined, the delegate holds this handler alongside any earlier ones. Later
                // removals of other handlers leave this one in place.
                this._itemsMoved += value;
            }
            remove
            {
                this._itemsMoved -= value;
                if (_itemsMoved == null)
                {
                    this.SubscribeEvent(Event.ItemsMoved, false);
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
                    this.SubscribeEvent(Event.ItemsOrdered, true);
                }
                this._itemsOrdered += value;
            }
            // The ItemsOrdered subscription ends only when this field is empty. Handlers still
            // attached to ItemOrdered do not keep it active.
            remove
            {
                this._itemsOrdered -= value;
                if (_itemsOrdered == null)
                {
                    this.SubscribeEvent(Event.ItemsOrdered, false);
                }
            }
        }
        /// <summary>
        /// Released items use their own field and Event member. Nothing here reads or changes the
        /// ItemsHeld field.
        /// </summary>
        public event ItemsReleasedDelegate ItemsReleased
        {
            add
            {
                if (_itemsReleased == null)
                {
                    this.SubscribeEvent(Event.ItemsReleased, true);
                }
                this._itemsReleased += value;
            }
            remove
            {
                this._itemsReleased -= value;
                if (_itemsReleased == null)
                {
                    this.SubscribeEvent(Event.ItemsReleased, false);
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
                    this.SubscribeEvent(Event.ItemsRemoved, true);
                }
                this._itemsRemoved += value;
            }
            // Only handlers of ItemsRemovedDelegate can be passed here, so removal only affects
            // handlers that were stored through ItemsRemoved.
            remove
            {
                this._itemsRemoved -= value;
                if (_itemsRemoved == null)
                {
                    this.SubscribeEvent(Event.ItemsRemoved, false);
                }
            }
        }
        /// <summary>
        /// Both calls pass Event.ItemsRepeated. Changing the member in only one of them would make
        /// add and remove refer to different events.
        /// </summary>
        public event ItemsRepeatedDelegate ItemsRepeated
        {
            add
            {
                if (_itemsRepeated == null)
                {
                    this.SubscribeEvent(Event.ItemsRepeated, true);
                }
                this._itemsRepeated += value;
            }
            remove
            {
                this._itemsRepeated -= value;
                if (_itemsRepeated == null)
                {
                    this.SubscribeEvent(Event.ItemsRepeated, false);
                }
            }
        }
        /// <summary>
        /// Item transfers and party transfers (PartiesTransferred) have separate fields and
        /// separate calls.
        /// </summary>
        public event ItemsTransferredDelegate ItemsTransferred
        {
            add
            {
                if (_itemsTransferred == null)
                {
                    this.SubscribeEvent(Event.ItemsTransferred, true);
                }
                this._itemsTransferred += value;
            }
            remove
            {
                this._itemsTransferred -= value;
                if (_itemsTransferred == null)
                {
                    this.SubscribeEvent(Event.ItemsTransferred, false);
                }
            }
        }
        /// <summary>
        /// Voided items use the standard pair of accessors. The true call is made on the first
        /// attach and the false call after the last detach, with no calls in between.
        /// </summary>
        public event ItemsVoidedDelegate ItemsVoided
        {
            add
            {
                if (_itemsVoided == null)
                {
                    this.SubscribeEvent(Event.ItemsVoided, true);
                }
                this._itemsVoided += value;
            }
            remove
            {
                this._itemsVoided -= value;
                if (_itemsVoided == null)
                {
                    this.SubscribeEvent(Event.ItemsVoided, false);
                }
            }
        }
        /// <summary>
        /// The first handler here triggers its own call with true, whether or not any ItemBumped
        /// handlers are attached.
        /// </summary>
        public event ItemUnBumpedDelegate ItemUnBumped
        {
            add
            {
                if (_itemUnBumped == null)
                {
                    this.SubscribeEvent(Event.ItemUnBumped, true);
                }
                this._itemUnBumped += value;
            }
            remove
            {
                this._itemUnBumped -= value;
                if (_itemUnBumped == null)
                {
                    this.SubscribeEvent(Event.ItemUnBumped, false);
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
                    this.SubscribeEvent(Event.KitchenDisplayRerouted, true);
                }
                this._kitchenDisplayRerouted += value;
            }
            // Each reroute event is unsubscribed only when its own field empties. Detaching
            // display reroute handlers leaves queue and printer reroute handlers untouched.
            remove
            {
                this._kitchenDisplayRerouted -= value;
                if (_kitchenDisplayRerouted == null)
                {
                    this.SubscribeEvent(Event.KitchenDisplayRerouted, false);
                }
            }
        }
        /// <summary>
        /// The SubscribeEvent calls run inside the accessor itself, so a += or -= on this event
        /// returns only after the call has returned.
        /// </summary>
        public event KitchenOrderRecalledDelegate KitchenOrderRecalled
        {
            add
            {
                if (_kitchenOrderRecalled == null)
                {
                    this.SubscribeEvent(Event.KitchenOrderRecalled, true);
                }
                this._kitchenOrderRecalled += value;
            }
            remove
            {
                this._kitchenOrderRecalled -= value;
                if (_kitchenOrderRecalled == null)
                {
                    this.SubscribeEvent(Event.KitchenOrderRecalled, false);
                }
            }
        }
        /// <summary>
        /// Queue reroutes have a field separate from display and printer reroutes. Attaching here
        /// makes a call only for Event.KitchenQueueRerouted.
        /// </summary>
        public event KitchenQueueReroutedDelegate KitchenQueueRerouted
        {
            add
            {
                if (_kitchenQueueRerouted == null)
                {
                    this.SubscribeEvent(Event.KitchenQueueRerouted, true);
                }
                this._kitchenQueueRerouted += value;
            }
            remove
            {
                this._kitchenQueueRerouted -= value;
                if (_kitchenQueueRerouted == null)
                {
                    this.SubscribeEvent(Event.KitchenQueueRerouted, false);
                }
            }
        }
        /// <summary>
        /// Lane changes get one true call when the first handler attaches and one false call when
        /// the last one leaves.
        /// </summary>
        public event LaneChangedDelegate LaneChanged
        {
            add
            {
                if (_laneChanged == null)
                {
                    this.SubscribeEvent(Event.LaneChanged, true);
                }
                this._laneChanged += value;
            }
            remove
            {
                this._laneChanged -= value;
                if (_laneChanged == null)
                {
                    this.SubscribeEvent(Event.LaneChanged, false);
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
                    this.SubscribeEvent(Event.LoadBalanceOverrideChanged, true);
                }
                this._loadBalanceOverrideChanged += value;
            }
            // This accessor reads the field through this., unlike most others. It refers to the
            // same field either way, so the behaviour matches the other events.
            remove
            {
                this._loadBalanceOverrideChanged -= value;
                if (this._loadBalanceOverrideChanged == null)
                {
                    this.SubscribeEvent(Event.LoadBalanceOverrideChanged, false);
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
                    this.SubscribeEvent(Event.LoggedIn, true);
                }
                this._loggedIn += value;
            }
            // Detaching the last LoggedIn handler does not affect LoggedOut or LoginSet, whose
            // fields and calls are separate.
            remove
            {
                this._loggedIn -= value;
                if (_loggedIn == null)
                {
                    this.SubscribeEvent(Event.LoggedIn, false);
                }
            }
        }

        /// <summary>
        /// Logged out events use the same pair, with Event.LoggedOut in both calls.
        /// </summary>
        public event LoggedOutDelegate LoggedOut
        {
            add
            {
                if (_loggedOut == null)
                {
                    this.SubscribeEvent(Event.LoggedOut, true);
                }
                this._loggedOut += value;
            }
            remove
            {
                this._loggedOut -= value;
                if (_loggedOut == null)
                {
                    this.SubscribeEvent(Event.LoggedOut, false);
                }
            }
        }
        /// <summary>
        /// Login set events follow the same add and remove rule as the two login events above.
        /// </summary>
        public event LoginSetDelegate LoginSet
        {
            add
            {
                if (_loginSet == null)
                {
                    this.SubscribeEvent(Event.LoginSet, true);
                }
                this._loginSet += value;
            }
            remove
            {
                this._loginSet -= value;
                if (_loginSet == null)
                {
                    this.SubscribeEvent(Event.LoginSet, false);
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
                    this.SubscribeEvent(Event.ModifierOrdered, true);
                }
                this._modifierOrdered += value;
            }
            remove
            {
                this._modifierOrdered -= value;
                if (_modifierOrdered == null)
                {
                    this.SubscribeEvent(Event.ModifierOrdered, false);
                }
            }
        }
        /// <summary>
        /// ModifiersOrdered keeps its own field. Attaching here does not make the ModifierOrdered
        /// field non-null, so that event still makes its own call with true when its first handler
        /// arrives.
        /// </summary>
        public event ModifiersOrderedDelegate ModifiersOrdered
        {
            add
            {
                if (_modifiersOrdered == null)
                {
                    this.SubscribeEvent(Event.ModifiersOrdered, true);
                }
                this._modifiersOrdered += value;
            }
            remove
            {
                this._modifiersOrdered -= value;
                if (_modifiersOrdered == null)
                {
                    this.SubscribeEvent(Event.ModifiersOrdered, false);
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
                    this.SubscribeEvent(Event.ModifiersRemoved, true);
                }
                this._modifiersRemoved += value;
            }
            remove
            {
                this._modifiersRemoved -= value;
                if (_modifiersRemoved == null)
                {
                    this.SubscribeEvent(Event.ModifiersRemoved, false);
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
                    this.SubscribeEvent(Event.OfflineUpdated, true);
                }
                this._offlineUpdated += value;
            }
            remove
            {
                this._offlineUpdated -= value;
                if (_offlineUpdated == null)
                {
                    this.SubscribeEvent(Event.OfflineUpdated, false);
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
                    this.SubscribeEvent(Event.OrderAdded, true);
                }
                this._orderAdded += value;
            }
            // A detach that leaves even one handler in the field sends nothing. Only the
            // transition from one handler to none makes the false call.
            remove
            {
                this._orderAdded -= value;
                if (_orderAdded == null)
                {
                    this.SubscribeEvent(Event.OrderAdded, false);
                }
            }
        }
        /// <summary>
        /// Loyalty account additions are a separate event from OrderAdded. A handler on OrderAdded
        /// alone does not cause the true call for this event.
        /// </summary>
        public event OrderAddedToLoyaltyAccountDelegate OrderAddedToLoyaltyAccount
        {
            add
            {
                if (_orderAddedToLoyaltyAccount == null)
                {
                    this.SubscribeEvent(Event.OrderAddedToLoyaltyAccount, true);
                }
                this._orderAddedToLoyaltyAccount += value;
            }
            remove
            {
                this._orderAddedToLoyaltyAccount -= value;
                if (_orderAddedToLoyaltyAccount == null)
                {
                    this.SubscribeEvent(Event.OrderAddedToLoyaltyAccount, false);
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
                    this.SubscribeEvent(Event.OrderAdditionalDataModified, true);
                }
                this._orderAdditionalDataModified += value;
            }
            remove
            {
                this._orderAdditionalDataModified -= value;
                if (_orderAdditionalDataModified == null)
                {
                    this.SubscribeEvent(Event.OrderAdditionalDataModified, false);
                }
            }
        }
        /// <summary>
        /// Whole-order bumps use a field separate from ItemBumped, so either level can be listened
        /// to on its own.
        /// </summary>
        public event OrderBumpedDelegate OrderBumped
        {
            add
            {
                if (_orderBumped == null)
                {
                    this.SubscribeEvent(Event.OrderBumped, true);
                }
                this._orderBumped += value;
            }
            remove
            {
                this._orderBumped -= value;
                if (_orderBumped == null)
                {
                    this.SubscribeEvent(Event.OrderBumped, false);
                }
            }
        }
        /// <summary>
        /// The guard in add keeps repeated attaches from repeating the subscribe call for cleared
        /// orders.
        /// </summary>
        public event OrderClearedDelegate OrderCleared
        {
            add
            {
                if (_orderCleared == null)
                {
                    this.SubscribeEvent(Event.OrderCleared, true);
                }
                this._orderCleared += value;
            }
            remove
            {
                this._orderCleared -= value;
                if (_orderCleared == null)
                {
                    this.SubscribeEvent(Event.OrderCleared, false);
                }
            }
        }
        /// <summary>
        /// Only the null state of the field is checked, not how many handlers it holds. Three
        /// handlers and one handler look the same to these tests.
        /// </summary>
        public event OrderClosedDelegate OrderClosed
        {
            add
            {
                if (_orderClosed == null)
                {
                    this.SubscribeEvent(Event.OrderClosed, true);
                }
                this._orderClosed += value;
            }
            remove
            {
                this._orderClosed -= value;
                if (_orderClosed == null)
                {
                    this.SubscribeEvent(Event.OrderClosed, false);
                }
            }
        }
        /// <summary>
        /// The spelling Overriden is used in the event, delegate type, field and Event member as
        /// they stand. Renaming any one of them means updating every place that refers to it.
        /// </summary>
        public event OrderConfirmationDisplayOverridenDelegate OrderConfirmationDisplayOverriden
        {
            add
            {
                if (_orderConfirmationDisplayOverriden == null)
                {
                    this.SubscribeEvent(Event.OrderConfirmationDisplayOverriden, true);
                }
                this._orderConfirmationDisplayOverriden += value;
            }
            remove
            {
                // Detaching happens before the null test, matching the other events, so the
                // unsubscribe fires when the field becomes empty.
                this._orderConfirmationDisplayOverriden -= value;
                if (_orderConfirmationDisplayOverriden == null)
                {
                    this.SubscribeEvent(Event.OrderConfirmationDisplayOverriden, false);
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
                    this.SubscribeEvent(Event.OrderDepositAdded, true);
                }
                this._orderDepositAdded += value;
            }
            remove
            {
                this._orderDepositAdded -= value;
                if (_orderDepositAdded == null)
                {
                    this.SubscribeEvent(Event.OrderDepositAdded, false);
                }
            }
        }
        public event OrderDepositReversedDelegate OrderDepositReversed
        {
            add
            {
                if (_orderDepositReversed == null)
                {
                    this.SubscribeEvent(Event.OrderDepositReversed, true);
                }
                this._orderDepositReversed += value;
            }
            remove
            {
                // If the handler passed was attached to OrderDepositAdded instead, this removal
                // finds nothing to take out. With the field still non-null, no call is made.
                this._orderDepositReversed -= value;
                if (_orderDepositReversed == null)
                {
                    this.SubscribeEvent(Event.OrderDepositReversed, false);
                }
            }
        }
        public event OrderDepositsRemovedDelegate OrderDepositsRemoved
        {
            add
            {
                if (_orderDepositsRemoved == null)
                {
                    this.SubscribeEvent(Event.OrderDepositsRemoved, true);
                }
                this._orderDepositsRemoved += value;
            }
            remove
            {
                // Removing the last deposits-removed handler makes the call with false only for
                // Event.OrderDepositsRemoved. The other deposit events keep their handlers.
                this._orderDepositsRemoved -= value;
                if (_orderDepositsRemoved == null)
                {
                    this.SubscribeEvent(Event.OrderDepositsRemoved, false);
                }
            }
        }
        /// <summary>
        /// OrderSentWithDestination is a different event with its own field, so handlers attached
        /// here are not shared with it.
        /// </summary>
        public event OrderDestinationSetDelegate OrderDestinationSet
        {
            add
            {
                if (_orderDestinationSet == null)
                {
                    this.SubscribeEvent(Event.OrderDestinationSet, true);
                }
                this._orderDestinationSet += value;
            }
            remove
            {
                this._orderDestinationSet -= value;
                if (_orderDestinationSet == null)
                {
                    this.SubscribeEvent(Event.OrderDestinationSet, false);
                }
            }
        }
        /// <summary>
        /// Item modification events keep their own field. ModifiersOrdered and ModifierOrdered are
        /// not affected by attaching here.
        /// </summary>
        public event OrderItemModifiedDelegate OrderItemModified
        {
            add
            {
                if (_orderItemModified == null)
                {
                    this.SubscribeEvent(Event.OrderItemModified, true);
                }
                this._orderItemModified += value;
            }
            remove
            {
                this._orderItemModified -= value;
                if (_orderItemModified == null)
                {
                    this.SubscribeEvent(Event.OrderItemModified, false);
                }
            }
        }
        /// <summary>
        /// OrderItemSplit and SplitOrderItemCombined use separate fields and separate Event
        /// members. Each is subscribed only through its own accessors.
        /// </summary>
        public event OrderItemSplitDelegate OrderItemSplit
        {
            add
            {
                if (_orderItemSplit == null)
                {
                    this.SubscribeEvent(Event.OrderItemSplit, true);
                }
                this._orderItemSplit += value;
            }
            remove
            {
                this._orderItemSplit -= value;
                if (_orderItemSplit == null)
                {
                    this.SubscribeEvent(Event.OrderItemSplit, false);
                }
            }
        }
        /// <summary>
        /// Item sent and whole-order sent events are tracked separately. Attaching to one does not
        /// deliver the other.
        /// </summary>
        public event OrderItemsSentDelegate OrderItemsSent
        {
            // Worked trace: attaching handler H here and H to OrderSent makes two true calls, one
            // per Event member. Each field then holds its own copy of H, and each copy must be
            // removed through its own event.
            add
            {
                if (_orderItemsSent == null)
                {
                    this.SubscribeEvent(Event.OrderItemsSent, true);
                }
                this._orderItemsSent += value;
            }
            remove
            {
                this._orderItemsSent -= value;
                if (_orderItemsSent == null)
                {
                    this.SubscribeEvent(Event.OrderItemsSent, false);
                }
            }
        }
        /// <summary>
        /// Named orders follow the same rule, with Event.OrderNamed passed in both calls.
        /// </summary>
        public event OrderNamedDelegate OrderNamed
        {
            add
            {
                if (_orderNamed == null)
                {
                    this.SubscribeEvent(Event.OrderNamed, true);
                }
                this._orderNamed += value;
            }
            remove
            {
                this._orderNamed -= value;
                if (_orderNamed == null)
                {
                    this.SubscribeEvent(Event.OrderNamed, false);
                }
            }
        }
        /// <summary>
        /// New orders use the same accessor pair. PartyNewed is a separate event with its own
        /// field.
        /// </summary>
        public event OrderNewedDelegate OrderNewed
        {
            add
            {
                if (_orderNewed == null)
                {
                    this.SubscribeEvent(Event.OrderNewed, true);
                }
                this._orderNewed += value;
            }
            remove
            {
                this._orderNewed -= value;
                if (_orderNewed == null)
                {
                    this.SubscribeEvent(Event.OrderNewed, false);
                }
            }
        }
        /// <summary>
        /// This event and OrderChitReprinted have separate fields, so attaching to one does not
        /// subscribe to the other.
        /// </summary>
        public event OrderPrintedDelegate OrderPrinted
        {
            add
            {
                if (_orderPrinted == null)
                {
                    this.SubscribeEvent(Event.OrderPrinted, true);
                }
                this._orderPrinted += value;
            }
            remove
            {
                this._orderPrinted -= value;
                if (_orderPrinted == null)
                {
                    this.SubscribeEvent(Event.OrderPrinted, false);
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
                    this.SubscribeEvent(Event.OrderChitReprinted, true);
                }
                this._reOrderChitPrinted += value;
            }
            remove
            {
                this._reOrderChitPrinted -= value;
                if (_reOrderChitPrinted == null)
                {
                    this.SubscribeEvent(Event.OrderChitReprinted, false);
                }
            }
        }
        /// <summary>
        /// Reopened orders follow the same first-handler and last-handler rule, passing
        /// Event.OrderReopened both times.
        /// </summary>
        public event OrderReopenedDelegate OrderReopened
        {
            add
            {
                if (_orderReopened == null)
                {
                    this.SubscribeEvent(Event.OrderReopened, true);
                }
                this._orderReopened += value;
            }
            remove
            {
                this._orderReopened -= value;
                if (_orderReopened == null)
                {
                    this.SubscribeEvent(Event.OrderReopened, false);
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
                    this.SubscribeEvent(Event.OrderRushed, true);
                }
                this._orderRushed += value;
            }
            remove
            {
                this._orderRushed -= value;
                if (_orderRushed == null)
                {
                    this.SubscribeEvent(Event.OrderRushed, false);
                }
            }
        }
        /// <summary>
        /// Because only null is tested, attaching three handlers to combined orders still results
        /// in exactly one call with true.
        /// </summary>
        public event OrdersCombinedDelegate OrdersCombined
        {
            add
            {
                if (_ordersCombined == null)
                {
                    this.SubscribeEvent(Event.OrdersCombined, true);
                }
                this._ordersCombined += value;
            }
            remove
            {
                this._ordersCombined -= value;
                if (_ordersCombined == null)
                {
                    this.SubscribeEvent(Event.OrdersCombined, false);
                }
            }
        }
        /// <summary>
        /// Worked trace: adding H1 and H2 and then removing H1 leaves H2, so the subscription
        /// stays. Only removing H2 as well makes the call with false.
        /// </summary>
        public event OrderSentDelegate OrderSent
        {
            add
            {
                if (_orderSent == null)
                {
                    this.SubscribeEvent(Event.OrderSent, true);
                }
                this._orderSent += value;
            }
            remove
            {
                this._orderSent -= value;
                if (_orderSent == null)
                {
                    this.SubscribeEvent(Event.OrderSent, false);
                }
            }
        }
        /// <summary>
        /// This is a separate subscription from the plain order sent event. A listener may need
        /// both to see every send.
        /// </summary>
        public event OrderSentWithDestinationDelegate OrderSentWithDestination
        {
            // Both accessors pass Event.OrderSentWithDestination. The plain OrderSent calls are
            // never made from here.
            add
            {
                if (_orderSentWithDestination == null)
                {
                    this.SubscribeEvent(Event.OrderSentWithDestination, true);
                }
                this._orderSentWithDestination += value;
            }
            remove
            {
                this._orderSentWithDestination -= value;
                if (_orderSentWithDestination == null)
                {
                    this.SubscribeEvent(Event.OrderSentWithDestination, false);
                }
            }
        }
        /// <summary>
        /// Payment adjustment removals are separate from PaymentAdjusted and PaymentsRemoved, and
        /// each has its own field.
        /// </summary>
        public event PaymentAdjustmentsRemovedDelegate PaymentAdjustmentsRemoved
        {
            add
            {
                if (_paymentAdjustmentsRemoved == null)
                {
                    this.SubscribeEvent(Event.PaymentAdjustmentsRemoved, true);
                }
                this._paymentAdjustmentsRemoved += value;
            }
            remove
            {
                this._paymentAdjustmentsRemoved -= value;
                if (_paymentAdjustmentsRemoved == null)
                {
                    this.SubscribeEvent(Event.PaymentAdjustmentsRemoved, false);
                }
            }
        }
        /// <summary>
        /// Each party event (accepted, waitlist, contact, moved, named, newed, seated, sent,
        /// transferred) starts its own subscription when its first handler attaches.
        /// </summary>
        public event PartyAcceptedDelegate PartyAccepted
        {
            // If the subscribe call here throws, PartyAccepted keeps no new handler. Other party
            // events that are already subscribed are unaffected.
            add
            {
                if (_partyAccepted == null)
                {
                    this.SubscribeEvent(Event.PartyAccepted, true);
                }
                this._partyAccepted += value;
            }
            remove
            {
                this._partyAccepted -= value;
                if (_partyAccepted == null)
                {
                    this.SubscribeEvent(Event.PartyAccepted, false);
                }
            }
        }
        /// <summary>
        /// Wait list additions and removals are two events. PartyRemovedFromWaitList has its own
        /// field and calls.
        /// </summary>
        public event PartyAddedToWaitListDelegate PartyAddedToWaitList
        {
            add
            {
                if (_partyAddedToWaitList == null)
                {
                    this.SubscribeEvent(Event.PartyAddedToWaitList, true);
                }
                this._partyAddedToWaitList += value;
            }
            remove
            {
                this._partyAddedToWaitList -= value;
                if (_partyAddedToWaitList == null)
                {
                    this.SubscribeEvent(Event.PartyAddedToWaitList, false);
                }
            }
        }
        /// <summary>
        /// Contact data updates differ from PartyContacted. Attaching to one leaves the other's
        /// field as it was.
        /// </summary>
        public event PartyContactDataUpdatedDelegate PartyContactDataUpdated
        {
            add
            {
                if (_partyContactDataUpdated == null)
                {
                    this.SubscribeEvent(Event.PartyContactDataUpdated, true);
                }
                this._partyContactDataUpdated += value;
            }
            remove
            {
                this._partyContactDataUpdated -= value;
                if (_partyContactDataUpdated == null)
                {
                    this.SubscribeEvent(Event.PartyContactDataUpdated, false);
                }
            }
        }
        /// <summary>
        /// Contacted parties use the standard pair, with one true call on the first attach.
        /// </summary>
        public event PartyContactedDelegate PartyContacted
        {
            add
            {
                if (_partyContacted == null)
                {
                    this.SubscribeEvent(Event.PartyContacted, true);
                }
                this._partyContacted += value;
            }
            remove
            {
                this._partyContacted -= value;
                if (_partyContacted == null)
                {
                    this.SubscribeEvent(Event.PartyContacted, false);
                }
            }
        }
        /// <summary>
        /// Detaching a handler while others remain changes only the invocation list, not the
        /// subscription.
        /// </summary>
        public event PartyMovedDelegate PartyMoved
        {
            add
            {
                if (_partyMoved == null)
                {
                    this.SubscribeEvent(Event.PartyMoved, true);
                }
                this._partyMoved += value;
            }
            remove
            {
                this._partyMoved -= value;
                if (_partyMoved == null)
                {
                    this.SubscribeEvent(Event.PartyMoved, false);
                }
            }
        }
        /// <summary>
        /// Named parties follow the same rule as OrderNamed, but through a different field and
        /// Event member.
        /// </summary>
        public event PartyNamedDelegate PartyNamed
        {
            add
            {
                if (_partyNamed == null)
                {
                    this.SubscribeEvent(Event.PartyNamed, true);
                }
                this._partyNamed += value;
            }
            remove
            {
                this._partyNamed -= value;
                if (_partyNamed == null)
                {
                    this.SubscribeEvent(Event.PartyNamed, false);
                }
            }
        }
        /// <summary>
        /// New parties pass Event.PartyNewed in both accessors.
        /// </summary>
        public event PartyNewedDelegate PartyNewed
        {
            add
            {
                if (_partyNewed == null)
                {
                    this.SubscribeEvent(Event.PartyNewed, true);
                }
                this._partyNewed += value;
            }
            remove
            {
                this._partyNewed -= value;
                if (_partyNewed == null)
                {
                    this.SubscribeEvent(Event.PartyNewed, false);
                }
            }
        }
        /// <summary>
        /// Removing all handlers here stops only the wait list removal subscription.
        /// PartyAddedToWaitList handlers stay attached.
        /// </summary>
        public event PartyRemovedFromWaitListDelegate PartyRemovedFromWaitList
        {
            add
            {
                if (_partyRemovedFromWaitList == null)
                {
                    this.SubscribeEvent(Event.PartyRemovedFromWaitList, true);
                }
                this._partyRemovedFromWaitList += value;
            }
            remove
            {
                this._partyRemovedFromWaitList -= value;
                if (_partyRemovedFromWaitList == null)
                {
                    this.SubscribeEvent(Event.PartyRemovedFromWaitList, false);
                }
            }
        }
        /// <summary>
        /// The same guard in add applies, so attaching a second handler makes no call.
        /// </summary>
        public event PartySeatedDelegate PartySeated
        {
            add
            {
                if (_partySeated == null)
                {
                    this.SubscribeEvent(Event.PartySeated, true);
                }
                this._partySeated += value;
            }
            remove
            {
                this._partySeated -= value;
                if (_partySeated == null)
                {
                    this.SubscribeEvent(Event.PartySeated, false);
                }
            }
        }
        /// <summary>
        /// Removing a handler that is not in the list leaves the field unchanged. If the field is
        /// non-null, no call is made.
        /// </summary>
        public event PartySentDelegate PartySent
        {
            add
            {
                if (_partySent == null)
                {
                    this.SubscribeEvent(Event.PartySent, true);
                }
                this._partySent += value;
            }
            remove
            {
                this._partySent -= value;
                if (_partySent == null)
                {
                    this.SubscribeEvent(Event.PartySent, false);
                }
            }
        }
        /// <summary>
        /// Transferred parties have their own field, separate from ItemsTransferred.
        /// </summary>
        public event PartiesTransferredDelegate PartiesTransferred
        {
            add
            {
                if (_partiesTransferred == null)
                {
                    this.SubscribeEvent(Event.PartiesTransferred, true);
                }
                this._partiesTransferred += value;
            }
            remove
            {
                this._partiesTransferred -= value;
                if (_partiesTransferred == null)
                {
                    this.SubscribeEvent(Event.PartiesTransferred, false);
                }
            }
        }
        /// <summary>
        /// The payment adjusted, applied, removed and adjustments removed events each open their
        /// own subscription.
        /// </summary>
        public event PaymentAdjustedDelegate PaymentAdjusted
        {
            // Attaching a handler that is already attached appends a second copy, because the null
            // test is the only check made. The subscribe call is not repeated.
            add
            {
                if (_paymentAdjusted == null)
                {
                    this.SubscribeEvent(Event.PaymentAdjusted, true);
                }
                this._paymentAdjusted += value;
            }
            remove
            {
                this._paymentAdjusted -= value;
                if (_paymentAdjusted == null)
                {
                    this.SubscribeEvent(Event.PaymentAdjusted, false);
                }
            }
        }
        /// <summary>
        /// The delegate in this field holds every attached handler in the order they were attached.
        /// </summary>
        public event PaymentAppliedDelegate PaymentApplied
        {
            add
            {
                if (_paymentApplied == null)
                {
                    this.SubscribeEvent(Event.PaymentApplied, true);
                }
                this._paymentApplied += value;
            }
            remove
            {
                this._paymentApplied -= value;
                if (_paymentApplied == null)
                {
                    this.SubscribeEvent(Event.PaymentApplied, false);
                }
            }
        }
        /// <summary>
        /// Removed payments follow the same rule, with Event.PaymentsRemoved in both calls.
        /// </summary>
        public event PaymentsRemovedDelegate PaymentsRemoved
        {
            add
            {
                if (_paymentsRemoved == null)
                {
                    this.SubscribeEvent(Event.PaymentsRemoved, true);
                }
                this._paymentsRemoved += value;
            }
            remove
            {
                this._paymentsRemoved -= value;
                if (_paymentsRemoved == null)
                {
                    this.SubscribeEvent(Event.PaymentsRemoved, false);
                }
            }
        }
        /// <summary>
        /// Printer reroutes have their own field. ReroutedPrintJob is also separate, with its own
        /// field and Event member.
        /// </summary>
        public event PrinterReroutedDelegate PrinterRerouted
        {
            add
            {
                if (_printerRerouted == null)
                {
                    this.SubscribeEvent(Event.PrinterRerouted, true);
                }
                this._printerRerouted += value;
            }
            remove
            {
                this._printerRerouted -= value;
                if (_printerRerouted == null)
                {
                    this.SubscribeEvent(Event.PrinterRerouted, false);
                }
            }
        }
        /// <summary>
        /// The first promotion handler triggers the call with true. Later handlers are only
        /// appended to the field.
        /// </summary>
        public event PromotionAppliedDelegate PromotionApplied
        {
            add
            {
                if (_promotionApplied == null)
                {
                    this.SubscribeEvent(Event.PromotionApplied, true);
                }
                this._promotionApplied += value;
            }
            remove
            {
                this._promotionApplied -= value;
                if (_promotionApplied == null)
                {
                    this.SubscribeEvent(Event.PromotionApplied, false);
                }
            }
        }
        /// <summary>
        /// Removed promotions use their own field, and PromotionApplied handlers are not touched
        /// here.
        /// </summary>
        public event PromotionsRemovedDelegate PromotionsRemoved
        {
            add
            {
                if (_promotionsRemoved == null)
                {
                    this.SubscribeEvent(Event.PromotionsRemoved, true);
                }
                this._promotionsRemoved += value;
            }
            remove
            {
                this._promotionsRemoved -= value;
                if (_promotionsRemoved == null)
                {
                    this.SubscribeEvent(Event.PromotionsRemoved, false);
                }
            }
        }
        /// <summary>
        /// Reminder email events follow the standard accessor pair, with Event.ReminderEmailSent
        /// passed both times.
        /// </summary>
        public event ReminderEmailSentDelegate ReminderEmailSent
        {
            add
            {
                if (_reminderEmailSent == null)
                {
                    this.SubscribeEvent(Event.ReminderEmailSent, true);
                }
                this._reminderEmailSent += value;
            }
            remove
            {
                this._reminderEmailSent -= value;
                if (_reminderEmailSent == null)
                {
                    this.SubscribeEvent(Event.ReminderEmailSent, false);
                }
            }
        }
        /// <summary>
        /// Rerouted print jobs have a field and an Event member separate from PrinterRerouted.
        /// </summary>
        public event ReroutedPrintJobDelegate ReroutedPrintJob
        {
            add
            {
                if (_reroutedPrintJob == null)
                {
                    this.SubscribeEvent(Event.ReroutedPrintJob, true);
                }
                this._reroutedPrintJob += value;
            }
            remove
            {
                this._reroutedPrintJob -= value;
                if (_reroutedPrintJob == null)
                {
                    this.SubscribeEvent(Event.ReroutedPrintJob, false);
                }
            }
        }
        /// <summary>
        /// The event name, delegate type and field name differ here. The field tested and combined
        /// is the one used in both accessors.
        /// </summary>
        public event SaveManualExpoSortOrderDelegate SaveExpoSortOrder
        {
            // The Event member passed in both accessors is SaveManualSortOrder, not a member named
            // after SaveExpoSortOrder. Both calls must keep using that same member.
            add
            {
                if (_saveExpoSortOrder == null)
                {
                    this.SubscribeEvent(Event.SaveManualSortOrder, true);
                }
                this._saveExpoSortOrder += value;
            }
            remove
            {
                this._saveExpoSortOrder -= value;
                if (_saveExpoSortOrder == null)
                {
                    this.SubscribeEvent(Event.SaveManualSortOrder, false);
                }
            }
        }
        /// <summary>
        /// Scheduled item runs get one call with true on the first attach and one with false after
        /// the last detach.
        /// </summary>
        public event ScheduledItemRanDelegate ScheduledItemRan
        {
            add
            {
                if (_scheduledItemRan == null)
                {
                    this.SubscribeEvent(Event.ScheduledItemRan, true);
                }
                this._scheduledItemRan += value;
            }
            remove
            {
                this._scheduledItemRan -= value;
                if (_scheduledItemRan == null)
                {
                    this.SubscribeEvent(Event.ScheduledItemRan, false);
                }
            }
        }
        /// <summary>
        /// Section changes follow the same pattern, tracked only by _sectionSet.
        /// </summary>
        public event SectionSetDelegate SectionSet
        {
            add
            {
                if (_sectionSet == null)
                {
                    this.SubscribeEvent(Event.SectionSet, true);
                }
                this._sectionSet += value;
            }
            remove
            {
                this._sectionSet -= value;
                if (_sectionSet == null)
                {
                    this.SubscribeEvent(Event.SectionSet, false);
                }
            }
        }
        /// <summary>
        /// Cleared selections use their own field. Attaching here makes a call only for
        /// Event.SelectedItemsCleared.
        /// </summary>
        public event SelectedItemsClearedDelegate SelectedItemsCleared
        {
            add
            {
                if (_selectedItemsCleared == null)
                {
                    this.SubscribeEvent(Event.SelectedItemsCleared, true);
                }
                this._selectedItemsCleared += value;
            }
            remove
            {
                this._selectedItemsCleared -= value;
                if (_selectedItemsCleared == null)
                {
                    this.SubscribeEvent(Event.SelectedItemsCleared, false);
                }
            }
        }
        /// <summary>
        /// Server assignments are separate from ServerStatusChanged, which has its own field and
        /// calls.
        /// </summary>
        public event ServerAssignedDelegate ServerAssigned
        {
            add
            {
                if (_serverAssigned == null)
                {
                    this.SubscribeEvent(Event.ServerAssigned, true);
                }
                this._serverAssigned += value;
            }
            remove
            {
                this._serverAssigned -= value;
                if (_serverAssigned == null)
                {
                    this.SubscribeEvent(Event.ServerAssigned, false);
                }
            }
        }
        /// <summary>
        /// This event's number falls inside the range used by other events while sitting out of
        /// order. Keep the add and remove values identical.
        /// </summary>
        public event ServerStatusChangedDelegate ServerStatusChanged
        {
            // The first ServerStatusChanged handler makes the call with true. Handlers on
            // ServerAssigned play no part in it.
            add
            {
                if (_serverStatusChanged == null)
                {
                    this.SubscribeEvent(Event.ServerStatusChanged, true);
                }
                this._serverStatusChanged += value;
            }
            remove
            {
                this._serverStatusChanged -= value;
                if (_serverStatusChanged == null)
                {
                    this.SubscribeEvent(Event.ServerStatusChanged, false);
                }
            }
        }
        /// <summary>
        /// The subscribe call for published settings is made once, however many handlers attach
        /// after the first.
        /// </summary>
        public event SettingsPublishedDelegate SettingsPublished
        {
            add
            {
                if (_settingsPublished == null)
                {
                    this.SubscribeEvent(Event.SettingsPublished, true);
                }
                this._settingsPublished += value;
            }
            remove
            {
                this._settingsPublished -= value;
                if (_settingsPublished == null)
                {
                    this.SubscribeEvent(Event.SettingsPublished, false);
                }
            }
        }
        /// <summary>
        /// The shift added, deleted and updated events are subscribed independently of one another.
        /// </summary>
        public event ShiftAddedDelegate ShiftAdded
        {
            // Adding to ShiftAdded while ShiftUpdated already has handlers still makes a call with
            // true here, since only _shiftAdded is tested.
            add
            {
                if (_shiftAdded == null)
                {
                    this.SubscribeEvent(Event.ShiftAdded, true);
                }
                this._shiftAdded += value;
            }
            remove
            {
                this._shiftAdded -= value;
                if (_shiftAdded == null)
                {
                    this.SubscribeEvent(Event.ShiftAdded, false);
                }
            }
        }
        /// <summary>
        /// Deleted shifts follow the same rule through their own field.
        /// </summary>
        public event ShiftDeletedDelegate ShiftDeleted
        {
            add
            {
                if (_shiftDeleted == null)
                {
                    this.SubscribeEvent(Event.ShiftDeleted, true);
                }
                this._shiftDeleted += value;
            }
            remove
            {
                this._shiftDeleted -= value;
                if (_shiftDeleted == null)
                {
                    this.SubscribeEvent(Event.ShiftDeleted, false);
                }
            }
        }
        /// <summary>
        /// Detaching the last ShiftUpdated handler makes the false call only for
        /// Event.ShiftUpdated.
        /// </summary>
        public event ShiftUpdatedDelegate ShiftUpdated
        {
            add
            {
                if (_shiftUpdated == null)
                {
                    this.SubscribeEvent(Event.ShiftUpdated, true);
                }
                this._shiftUpdated += value;
            }
            remove
            {
                this._shiftUpdated -= value;
                if (_shiftUpdated == null)
                {
                    this.SubscribeEvent(Event.ShiftUpdated, false);
                }
            }
        }
        /// <summary>
        /// This event uses the same first-handler and last-handler rule as every other event.
        /// </summary>
        public event SplitOrderItemCombinedDelegate SplitOrderItemCombined
        {
            add
            {
                if (_splitOrderItemCombined == null)
                {
                    this.SubscribeEvent(Event.SplitOrderItemCombined, true);
                }
                // From this line on the field is non-null. Any further add skips the subscribe
                // call until a removal empties the field again.
                this._splitOrderItemCombined += value;
            }
            // Once the final handler is detached and the field is null, the service is told to
            // stop sending this event. A later add subscribes again from scratch.
            remove
            {
                this._splitOrderItemCombined -= value;
                if (_splitOrderItemCombined == null)
                {
                    this.SubscribeEvent(Event.SplitOrderItemCombined, false);
                }
            }
        }
    }
}
