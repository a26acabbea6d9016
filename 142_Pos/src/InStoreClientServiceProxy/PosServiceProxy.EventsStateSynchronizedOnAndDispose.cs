/*
 * Exposes the service's notifications as C# events on the proxy, and ends its subscriptions when
 * the proxy is disposed. Each event keeps its handlers in its own multicast delegate field. Its
 * add and remove accessors call SubscribeEvent with that event's id only at the edges: true when
 * the field goes from empty to one handler, and false when the last handler leaves. Adding or
 * removing handlers between those edges changes only local state. Dispose guards itself with
 * _isDisposed and calls Dispose(true), which runs UnRegisterEvents and then empties
 * _subscribedEvents.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    /// <summary>
    /// Class to implement IPosService using a proxy.
    /// </summary>
    public partial class PosServiceProxy : Proxy, IPosService, IDisposable
    {
        // event delegates

        public event StateSynchronizedDelegate StateSynchronized
        {
            // Adding the first handler subscribes this event with the service; later handlers only
            // join the local delegate, so the service is asked once per event however many
            // handlers attach.
            add
            {
                // The null test must run before the handler is added; checking after the add would
                // never see null and the subscription would never be sent.
                if (_stateSynchronized == null)
                {
                    SubscribeEvent(Event.StateSynchronized, true);
                }
                _stateSynchronized += value;
            }
            remove
            {
                // Removing the last handler unsubscribes from the service, so it stops sending an
                // event nobody listens to. Removing a handler that was never added leaves the
                // delegate as it was and sends nothing.
                _stateSynchronized -= value;
                // The test follows the removal so that only the handler that empties the delegate
                // triggers the unsubscribe.
                if (_stateSynchronized == null)
                {
                    SubscribeEvent(Event.StateSynchronized, false);
                }
            }
        }

        /// <summary>
        /// A worked trace with handlers A and B: adding A finds _stationsClosed null and sends
        /// (StationsClosed, true). Adding B finds A and sends nothing. Removing A leaves B and
        /// sends nothing. Removing B leaves null and sends (StationsClosed, false). That is two
        /// service calls for four accessor calls.
        /// </summary>
        public event StationsClosedDelegate StationsClosed
        {
            add
            {
                // The subscription is sent before the handler joins, so an exception from
                // SubscribeEvent leaves _stationsClosed null and the handler unattached, and the
                // next add sends the subscription again.
                if (_stationsClosed == null)
                {
                    SubscribeEvent(Event.StationsClosed, true);
                }
                _stationsClosed += value;
            }
            remove
            {
                // The local removal happens first, so if the unsubscribe call throws, the handler
                // is already gone from _stationsClosed.
                _stationsClosed -= value;
                if (_stationsClosed == null)
                {
                    SubscribeEvent(Event.StationsClosed, false);
                }
            }
        }

        /// <summary>
        /// Each event has its own field and event id, so subscribing StationsOpened leaves
        /// StationsClosed's field and its service subscription untouched.
        /// </summary>
        public event StationsOpenedDelegate StationsOpened
        {
            add
            {
                if (_stationsOpened == null)
                {
                    SubscribeEvent(Event.StationsOpened, true);
                }
                _stationsOpened += value;
            }
            remove
            {
                _stationsOpened -= value;
                if (_stationsOpened == null)
                {
                    SubscribeEvent(Event.StationsOpened, false);
                }
            }
        }

        public event SurchargeAddedDelegate SurchargeAdded
        {
            add
            {
                if (_surchargeAdded == null)
                {
                    SubscribeEvent(Event.SurchargeAdded, true);
                }
                // Adding the same handler twice puts two copies in _surchargeAdded, while the
                // service is asked only once. Removing it once leaves one copy, so the unsubscribe
                // waits for the second removal.
                _surchargeAdded += value;
            }
            remove
            {
                _surchargeAdded -= value;
                if (_surchargeAdded == null)
                {
                    SubscribeEvent(Event.SurchargeAdded, false);
                }
            }
        }

        public event SurchargesRemovedDelegate SurchargesRemoved
        {
            add
            {
                if (_surchargesRemoved == null)
                {
                    SubscribeEvent(Event.SurchargesRemoved, true);
                }
                _surchargesRemoved += value;
            }
            remove
            {
                // Delegate removal takes out the last matching entry: with handlers A, B, A,
                // removing A leaves A, B. The field stays non-null, so no unsubscribe is sent.
                _surchargesRemoved -= value;
                if (_surchargesRemoved == null)
                {
                    SubscribeEvent(Event.SurchargesRemoved, false);
                }
            }
        }

        public event TableAssignedDelegate TableAssigned
        {
            add
            {
                if (_tableAssigned == null)
                {
                    SubscribeEvent(Event.TableAssigned, true);
                }
                _tableAssigned += value;
            }
            remove
            {
                _tableAssigned -= value;
                if (_tableAssigned == null)
                {
                    SubscribeEvent(Event.TableAssigned, false);
                }
            }
        }

        /// <summary>
        /// TableClosed, TableOpened, TableAssigned and TableStatusUpdated are subscribed one by
        /// one, so a listener that attaches to all four causes four separate subscribe calls, one
        /// per event id.
        /// </summary>
        public event TableClosedDelegate TableClosed
        {
            add
            {
                if (_tableClosed == null)
                {
                    SubscribeEvent(Event.TableClosed, true);
                }
                _tableClosed += value;
            }
            remove
            {
                _tableClosed -= value;
                if (_tableClosed == null)
                {
                    SubscribeEvent(Event.TableClosed, false);
                }
            }
        }

        public event TableOpenedDelegate TableOpened
        {
            add
            {
                if (_tableOpened == null)
                {
                    SubscribeEvent(Event.TableOpened, true);
                }
                _tableOpened += value;
            }
            remove
            {
                _tableOpened -= value;
                if (_tableOpened == null)
                {
                    SubscribeEvent(Event.TableOpened, false);
                }
            }
        }

        public event TableStatusUpdatedDelegate TableStatusUpdated
        {
            add
            {
                if (_tableStatusUpdated == null)
                {
                    SubscribeEvent(Event.TableStatusUpdated, true);
                }
                _tableStatusUpdated += value;
            }
            remove
            {
                _tableStatusUpdated -= value;
                if (_tableStatusUpdated == null)
                {
                    SubscribeEvent(Event.TableStatusUpdated, false);
                }
            }
        }

        public event TabNewedDelegate TabNewed
        {
            add
            {
                // The null test and the += below must name the same field, _tabNewed; if they
                // differed, the first-handler test would never see the add and every add would
                // send a subscription.
                if (_tabNewed == null)
                {
                    SubscribeEvent(Event.TabNewed, true);
                }
                _tabNewed += value;
            }
            remove
            {
                _tabNewed -= value;
                if (_tabNewed == null)
                {
                    SubscribeEvent(Event.TabNewed, false);
                }
            }
        }

        /// <summary>
        /// Subscribing TabSaved does not also subscribe TabNewed, so a caller watching a tab from
        /// creation to save attaches to both and triggers two subscription calls.
        /// </summary>
        public event TabSavedDelegate TabSaved
        {
            add
            {
                if (_tabSaved == null)
                {
                    SubscribeEvent(Event.TabSaved, true);
                }
                _tabSaved += value;
            }
            remove
            {
                _tabSaved -= value;
                if (_tabSaved == null)
                {
                    SubscribeEvent(Event.TabSaved, false);
                }
            }
        }

        public event TaxExemptionSetDelegate TaxExemptionSet
        {
            add
            {
                if (_taxExemptionSet == null)
                {
                    SubscribeEvent(Event.TaxExemptionSet, true);
                }
                _taxExemptionSet += value;
            }
            remove
            {
                _taxExemptionSet -= value;
                if (_taxExemptionSet == null)
                {
                    SubscribeEvent(Event.TaxExemptionSet, false);
                }
            }
        }

        public event PaidExpoSequencingToggledDelegate PaidExpoSequencingToggled
        {
            add
            {
                if (_paidExpoSequencingToggled == null)
                {
                    SubscribeEvent(Event.PaidExpoSequencingToggled, true);
                }
                _paidExpoSequencingToggled += value;
            }
            remove
            {
                _paidExpoSequencingToggled -= value;
                if (_paidExpoSequencingToggled == null)
                {
                    SubscribeEvent(Event.PaidExpoSequencingToggled, false);
                }
            }
        }

        /// <summary>
        /// While every SubscribeEvent call succeeds, _terminalsRestarted is null exactly when the
        /// service has never been told true for TerminalsRestarted or was last told false.
        /// </summary>
        public event TerminalsRestartedDelegate TerminalsRestarted
        {
            add
            {
                if (_terminalsRestarted == null)
                {
                    SubscribeEvent(Event.TerminalsRestarted, true);
                }
                _terminalsRestarted += value;
            }
            remove
            {
                _terminalsRestarted -= value;
                if (_terminalsRestarted == null)
                {
                    SubscribeEvent(Event.TerminalsRestarted, false);
                }
            }
        }

        /// <summary>
        /// A handler attached again after the last one was removed sends a fresh subscription,
        /// since the field went back to null on that removal.
        /// </summary>
        public event UpgradeProgressDelegate UpgradeProgress
        {
            add
            {
                if (_upgradeProgress == null)
                {
                    SubscribeEvent(Event.UpgradeProgress, true);
                }
                _upgradeProgress += value;
            }
            remove
            {
                _upgradeProgress -= value;
                if (_upgradeProgress == null)
                {
                    SubscribeEvent(Event.UpgradeProgress, false);
                }
            }
        }

        /// <summary>
        /// The three group events use separate ids, so GroupDomainChanged, GroupSettingsChanged and
        /// GroupLocationNumberUpdated can each be on or off at the service independently.
        /// </summary>
        public event GroupDomainChangedDelegate GroupDomainChanged
        {
            add
            {
                if (_groupDomainChanged == null)
                {
                    SubscribeEvent(Event.GroupDomainChanged, true);
                }
                _groupDomainChanged += value;
            }
            remove
            {
                _groupDomainChanged -= value;
                if (_groupDomainChanged == null)
                {
                    SubscribeEvent(Event.GroupDomainChanged, false);
                }
            }
        }

        public event GroupSettingsChangedDelegate GroupSettingsChanged
        {
            add
            {
                if (_groupSettingsChanged == null)
                {
                    SubscribeEvent(Event.GroupSettingsChanged, true);
                }
                _groupSettingsChanged += value;
            }
            remove
            {
                _groupSettingsChanged -= value;
                if (_groupSettingsChanged == null)
                {
                    SubscribeEvent(Event.GroupSettingsChanged, false);
                }
            }
        }

        public event GroupLocationNumberUpdatedDelegate GroupLocationNumberUpdated
        {
            add
            {
                if (_groupLocationNumberUpdated == null)
                {
                    SubscribeEvent(Event.GroupLocationNumberUpdated, true);
                }
                _groupLocationNumberUpdated += value;
            }
            remove
            {
                _groupLocationNumberUpdated -= value;
                if (_groupLocationNumberUpdated == null)
                {
                    SubscribeEvent(Event.GroupLocationNumberUpdated, false);
                }
            }
        }

        /// <summary>
        /// The public name differs from the backing field and event id: CashSkimPerformed maps to
        /// _cashSkim and Event.SkimCash.
        /// </summary>
        public event SkimCashPerformedDelegate CashSkimPerformed
        {
            add
            {
                // The null test reads _cashSkim, the same field changed below, and the id sent is
                // Event.SkimCash; when renaming, keep the test, the update and both ids pointing
                // at the same event.
                if (_cashSkim == null)
                {
                    SubscribeEvent(Event.SkimCash, true);
                }
                _cashSkim += value;
            }
            remove
            {
                _cashSkim -= value;
                if (_cashSkim == null)
                {
                    SubscribeEvent(Event.SkimCash, false);
                }
            }
        }

        public event ServerEndpointChangedDelegate ServerEndpointChanged
        {
            add
            {
                if (_serverEndpointChanged == null)
                {
                    SubscribeEvent(Event.ServerEndpointChanged, true);
                }
                _serverEndpointChanged += value;
            }
            remove
            {
                // If the handler being removed is not in the list, -= leaves
                // _serverEndpointChanged unchanged, so a non-null field keeps its service
                // subscription.
                _serverEndpointChanged -= value;
                if (_serverEndpointChanged == null)
                {
                    SubscribeEvent(Event.ServerEndpointChanged, false);
                }
            }

        }

        /// <summary>
        /// With disposing true, all registered events are unregistered and the local subscription
        /// list emptied; with false nothing is touched, because other managed objects may already
        /// be finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The null check lets Dispose(true) run when _subscribedEvents was never created, in
            // which case nothing is unregistered.
            if (disposing && _subscribedEvents != null)
            {
                UnRegisterEvents();
                // Clearing comes after UnRegisterEvents, so an exception there leaves
                // _subscribedEvents with its entries intact.
                _subscribedEvents.Clear();
            }
        }

        /// <summary>
        /// Repeated calls return at once, so events are unregistered only once.
        /// </summary>
        public void Dispose()
        {
            // After one successful Dispose, _isDisposed is true, so a later call returns here
            // without calling UnRegisterEvents again.
            if (_isDisposed)
            {
                return;
            }
            Dispose(true);
            // SuppressFinalize tells the runtime not to run a finalizer for this object, because
            // the managed cleanup has already been done through Dispose(true).
            GC.SuppressFinalize(this);
            // The flag is set only after Dispose(true) returns; if unregistering throws, a later
            // call tries again.
            _isDisposed = true;
        }
    }
}
