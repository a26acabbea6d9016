/*
 * Backs a dialog that offers each active, undeleted destination as an order filter and hands the
 * chosen one back to the caller. The constructor builds the list once from the shared client and
 * keeps the caller's callback. Picking an entry invokes that callback with it and closes the
 * window, while the cancel command only closes the window, so the callback does not run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pos.Clients;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Windows.Interfaces.Models;
using Pos.Windows.Models;

namespace Pos.Windows.ViewModels
{
   public class AllDestinationsViewModel : DialogViewModel
    {
        #region Fields 
        private readonly ClientInterface _clientInterface;
        private ObservableCollection<IOrderFilter> _filterableModels;
        private IOrderFilter _selectedFilter;
        private Action<IOrderFilter> _updateLaneManagerDestination;
        private DelegateCommand _cancelAllDestinationSelection;
        #endregion


        #region Properties

        public ObservableCollection<IOrderFilter> FilterableModels
        {
            get { return _filterableModels;}
            set { SetProperty(ref _filterableModels, value); }
        }

        /// <summary>
        /// The setter passes the picked filter to the callback and then closes the dialog, so the
        /// caller's update runs before the window goes away.
        /// </summary>
        public IOrderFilter SelectedFilter
        {
            get { return _selectedFilter; }
            set { UpdateLaneManagerDestination(value);
                Window.Close();
            }
        }

        public Action<IOrderFilter> UpdateLaneManagerDestination
        {
            get => _updateLaneManagerDestination;
            private set => SetProperty(ref _updateLaneManagerDestination, value);
        }

        public DelegateCommand CancelAllDestinationSelection
        {
            get => _cancelAllDestinationSelection;
            set => SetProperty(ref _cancelAllDestinationSelection, value);
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AllDestinationsViewModel(PosBaseWindow window, Action<IOrderFilter> updateWithDestinationAction)
        {
            // Window is assigned first because both the selection setter and the cancel command
            // close it.
            Window = window;
            _clientInterface = PosWindowsClient.ClientInterface;
            // Built once here; destinations that change while the dialog is open are not picked
            // up.
            FilterableModels = new ObservableCollection<IOrderFilter>(GetOrderFilters());
            UpdateLaneManagerDestination = updateWithDestinationAction;
            CancelAllDestinationSelection = new DelegateCommand(CancelDestinationSelection);
        }

        #region Private Methods

        /// <summary>
        /// Keeps the order in which the client's Destinations values enumerate, one
        /// DestinationModel per matching destination.
        /// </summary>
        private List<IOrderFilter> GetOrderFilters()
        {
            var destinations = _clientInterface.Destinations.Values.Where(i => i.Active && !i.IsDeleted);
            var filterModels = new List<IOrderFilter>();
            foreach (var destination in destinations)
            {
                var destinationModel = new DestinationModel(destination);
                filterModels.Add(destinationModel);
            }
            return filterModels;
        }


        private void CancelDestinationSelection()
        {
            Window.Close();
        }

        #endregion


    }
}
