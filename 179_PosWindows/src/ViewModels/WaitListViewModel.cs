/*
 * Builds the rows of the wait list screen. It takes the party IDs in the client's wait list and
 * keeps the matching parties from the client's party table that pass the status filter and the
 * search text. It then sorts them and wraps each in a new PartyViewModel. A change to the filter,
 * search or sort, or any wait list collection change, rebuilds the whole collection through
 * RefreshParties, which reapplies selection by party ID and announces Parties. Seat and new party
 * events from this terminal clear row selection, and the setters of the two panel flags keep the
 * panels mutually exclusive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.State;
using Pos.State.Events;
using Pos.State.Partying;
using Pos.Windows.Enums;

namespace Pos.Windows.ViewModels
{
    public class WaitListViewModel : ComputedBindableBase
    {
        /// <summary>
        /// Starts empty, which GetFilteredParties treats as no search.
        /// </summary>
        private string _searchValue = string.Empty;
        private PartyFilters _filter;
        private ObservableCollection<PartyViewModel> _parties;
        private PartyList _selectedParties = new PartyList();
        private bool _showOptionsPanel;
        private bool _showSearchPanel;
        /// <summary>
        /// The default order is ascending by minutes remaining.
        /// </summary>
        private PartySortProperty _sortProperty = PartySortProperty.MinutesRemaining;

        public PartyFilters Filter
        {
            get { return _filter; }
            // RefreshParties is handed to SetProperty so the rows are rebuilt for the new filter.
            set { SetProperty(ref _filter, value, RefreshParties, nameof(Filter)); }
        }

        public ObservableCollection<PartyViewModel> Parties
        {
            get
            {
                // Built on first read; FilterAndSortParties then replaces the empty collection
                // with a filled one, and this first build does not restore selection.
                if (_parties == null)
                {
                    _parties = new ObservableCollection<PartyViewModel>();
                    FilterAndSortParties();
                }

                return _parties;
            }
        }

        public string SearchValue
        {
            get
            {
                return this._searchValue;
            }

            set
            {
                // Only a different value triggers a rebuild; no notification is raised for
                // SearchValue itself, only for Parties through RefreshParties.
                if (value != this._searchValue)
                {
                    this._searchValue = value;
                    this.RefreshParties();
                }
            }
        }

        public PartyList SelectedParties
        {
            // Each read wraps the field in a new PartyList, so a caller gets a distinct instance
            // rather than the stored one.
            get { return new PartyList(_selectedParties); }
            set { SetProperty(ref _selectedParties, value, nameof(SelectedParties)); }
        }
        public DelegateCommand ShowOptionsCommand { get; set; }

        public bool ShowOptionsPanel
        {
            get { return _showOptionsPanel; }
            set
            {
                // Changing this flag always closes the search panel, even when turning options
                // off, and both notifications go out so the view redraws each panel. For example,
                // with search open, setting options to true leaves options true and search false.
                if (_showOptionsPanel != value)
                {
                    _showOptionsPanel = value;
                    _showSearchPanel = false;
                    OnPropertyChanged(nameof(ShowOptionsPanel));
                    OnPropertyChanged(nameof(ShowSearchPanel));
                }
            }
        }

        public DelegateCommand ShowSearchCommand { get; set; }

        public bool ShowSearchPanel
        {
            get { return _showSearchPanel; }
            set
            {
                // Mirrors ShowOptionsPanel: any change here closes the options panel.
                if (_showSearchPanel != value)
                {
                    _showSearchPanel = value;
                    _showOptionsPanel = false;
                    OnPropertyChanged(nameof(ShowSearchPanel));
                    OnPropertyChanged(nameof(ShowOptionsPanel));
                }
            }
        }

        public PartySortProperty SortProperty
        {
            get { return _sortProperty; }
            set
            {
                // A new sort key rebuilds and reorders the rows.
                if (_sortProperty != value)
                {
                    _sortProperty = value;
                    this.RefreshParties();
                }
            }
        }

        /// <summary>
        /// Subscribes to client-wide events. Those events keep this instance alive, so the view
        /// removes the handlers through Pause when it unloads, and the finalizer only runs after
        /// that.
        /// </summary>
        public WaitListViewModel(PanelControl panelControl)
        {
            PosWindowsClient.Instance.EventProcessed += Client_EventProcessed;
            PosWindowsClient.ClientInterface.WaitList.CollectionChanged += WaitList_CollectionChanged;
            // Each command toggles its panel and can always execute; through the setters, opening
            // one panel closes the other.
            ShowOptionsCommand = new DelegateCommand(o => { ShowOptionsPanel = !ShowOptionsPanel; }, o => true);
            ShowSearchCommand = new DelegateCommand(o => { ShowSearchPanel = !ShowSearchPanel; }, o => true);
        }

        /// <summary>
        /// Called when the view leaves the screen: stops listening to the client, so a discarded
        /// wait list no longer refreshes and can be collected.
        /// </summary>
        public void Pause()
        {
            PosWindowsClient.Instance.EventProcessed -= Client_EventProcessed;
            PosWindowsClient.ClientInterface.WaitList.CollectionChanged -= WaitList_CollectionChanged;
        }

        /// <summary>
        /// Called when the view comes on screen: listens again, once, and rebuilds the list for
        /// the wait list changes missed while paused.
        /// </summary>
        public void Resume()
        {
            // Removing the handlers first keeps a single subscription per event even when Resume
            // runs twice without a Pause in between.
            Pause();
            PosWindowsClient.Instance.EventProcessed += Client_EventProcessed;
            PosWindowsClient.ClientInterface.WaitList.CollectionChanged += WaitList_CollectionChanged;
            RefreshParties();
        }

        private void Client_EventProcessed(object sender, PosEventArgs args)
        {
            var eventData = args.EventData;
            if (eventData is SeatPartyEvent || eventData is NewPartyEvent)
            {
                // Only seat and new party events raised by this terminal clear selection. They
                // change only the rows' IsSelected flags and leave _selectedParties as it is for
                // later rebuilds.
                if (eventData.TerminalId == PosWindowsClient.ClientInterface.CurrentTerminalId)
                {
                    // Reads _parties directly; if the list has not been built yet there is
                    // nothing to clear.
                    _parties?.Where(p => p.IsSelected).ToList().ForEach(p => p.IsSelected = false);
                }
            }
        }

        protected void FilterAndSortParties()
        {
            // A deferred projection of the wait list's party IDs. GetFilteredParties walks it once
            // per party through Contains, so with 50 parties and 20 wait list entries up to 1000
            // comparisons run.
            var numbers = PosWindowsClient.ClientInterface.WaitList.Values.Select(w => w.PartyId);
            var filteredParties = GetFilteredParties(numbers);
            var sortedParties = GetSortedParties(filteredParties);
            // A new collection replaces the old one each time, so views see the change only
            // through the Parties notification raised by RefreshParties, or on the first read of
            // Parties.
            _parties = new ObservableCollection<PartyViewModel>(sortedParties.Select(p => new PartyViewModel(p)));
        }

        protected IEnumerable<Party> GetFilteredParties(IEnumerable<long> partyIds)
        {
            IEnumerable<Party> filteredParties = null;
            // Each named filter keeps wait-listed parties whose Status matches; a Filter value
            // with no case keeps every wait-listed party regardless of status.
            switch (Filter)
            {
                case PartyFilters.Arrived:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.Arrived).Select(p => p.Value);
                    break;
                case PartyFilters.CallAhead:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.CallAhead).Select(p => p.Value);
                    break;
                case PartyFilters.Finished:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.Finished).Select(p => p.Value);
                    break;
                case PartyFilters.Paged:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.Paged).Select(p => p.Value);
                    break;
                case PartyFilters.Preassigned:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.Preassigned).Select(p => p.Value);
                    break;
                case PartyFilters.Seated:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.Seated).Select(p => p.Value);
                    break;
                case PartyFilters.Waiting:
                    filteredParties =
                        PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id) && p.Value.Status == PartyStatus.Waiting).Select(p => p.Value);
                    break;
                default:
                    filteredParties = PosWindowsClient.ClientInterface.Parties.Where(p => partyIds.Contains(p.Value.Id)).Select(p => p.Value).ToList();
                    break;
            }

            // Search matches either the name, ignoring case, or the party size's digits as a
            // substring. For example, "4" keeps a party named "Room 4" as well as parties of size
            // 4 or 14.
            if (!string.IsNullOrEmpty(this.SearchValue))
            {
                return filteredParties.Where(p => p.Name.ToLower().Contains(this.SearchValue.ToLower()) || p.Size.ToString().Contains(this.SearchValue)).ToList();
            }

            // ToList runs the deferred queries here, so the caller gets a fixed snapshot.
            return filteredParties.ToList();
        }

        protected IEnumerable<Party> GetSortedParties(IEnumerable<Party> parties)
        {
            // Ordering is ascending, and a SortProperty with no case returns the parties in
            // filtered order. The result stays deferred until FilterAndSortParties enumerates it.
            switch (SortProperty)
            {
                case PartySortProperty.ArrivalTime:
                    parties = parties.OrderBy(p => p.ArrivalTime);
                    break;
                case PartySortProperty.ContactedTime:
                    parties = parties.OrderBy(p => p.ContactedTime);
                    break;
                case PartySortProperty.MinutesEstimated:
                    parties = parties.OrderBy(p => p.MinutesEstimated);
                    break;
                case PartySortProperty.MinutesQuoted:
                    parties = parties.OrderBy(p => p.MinutesQuoted);
                    break;
                case PartySortProperty.MinutesRemaining:
                    parties = parties.OrderBy(p => p.MinutesRemaining);
                    break;
                case PartySortProperty.MinutesWaited:
                    parties = parties.OrderBy(p => p.MinutesWaited);
                    break;
                case PartySortProperty.Name:
                    parties = parties.OrderBy(p => p.Name);
                    break;
                case PartySortProperty.Size:
                    parties = parties.OrderBy(p => p.Size);
                    break;
            }

            return parties;
        }

        private void RefreshParties()
        {
            // Selection comes from _selectedParties by party ID and is reapplied to the newly
            // built rows; a selected party that is no longer in the list is simply skipped.
            List<long> selectedParties = SelectedParties.Select(p => p.Id).ToList();
            FilterAndSortParties();
            _parties.Where(p => selectedParties.Contains(p.Party.Id)).ToList().ForEach(p => p.IsSelected = true);
            // Raised because _parties now refers to a new collection instance.
            OnPropertyChanged(nameof(Parties));
        }

        protected void WaitList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any kind of change (add, remove, replace or reset) triggers a full rebuild.
            RefreshParties();
        }

        ~WaitListViewModel()
        {
            // Mirrors Pause as a final removal of both handlers.
            PosWindowsClient.Instance.EventProcessed -= Client_EventProcessed;
            PosWindowsClient.ClientInterface.WaitList.CollectionChanged -= WaitList_CollectionChanged;
        }
    }
}
