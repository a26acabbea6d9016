using System;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// Bump bar state for one view, read from the kitchen state repository; recall and fire calls
    /// are passed through to it.
    /// </summary>
    public class BumpBarModel : ComputedBindableBase, IBumpBarModel
    {
#region Fields

        private bool _isDisposed;
        private bool _isFireEnabled;
        private bool _isItemModeEnabled;
        private bool _isSplitScreenEnabled;
        private ILogger<IBumpBarModel> _logger;
        private int _orderCardCellCount;
        private readonly IKitchenStateRepository _stateRepository;
        private int _viewId;
        private ViewOrientationType _viewOrientation;

#endregion

#region Properties

        public bool IsFireEnabled
        {
            get { return _isFireEnabled; }
            private set { SetProperty(ref _isFireEnabled, value); }
        }

        public bool IsItemModeEnabled
        {
            get { return _isItemModeEnabled; }
            private set { SetProperty(ref _isItemModeEnabled, value); }
        }

        public bool IsSplitScreenEnabled
        {
            get { return _isSplitScreenEnabled; }
            private set { SetProperty(ref _isSplitScreenEnabled, value); }
        }

        public int OrderCardCellCount
        {
            get { return _orderCardCellCount; }
            private set { SetProperty(ref _orderCardCellCount, value); }
        }

        public int ViewId
        {
            get { return _viewId; }
            private set { SetProperty(ref _viewId, value); }
        }

        public ViewOrientationType ViewOrientation
        {
            get { return _viewOrientation; }
            private set { SetProperty(ref _viewOrientation, value); }
        }

#endregion

#region Constructors

        public BumpBarModel(ILogger<IBumpBarModel> logger, IKitchenStateRepository stateRepository)
        {
            _logger = logger;
            _stateRepository = stateRepository;
        }

#endregion

#region IDisposable implementation

        /// <summary>
        /// Nothing to release; this exists so Dispose can be called to end bindings.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // Normally a model who doesn't own anything to clean up *isn't* disposable (since there's no point in that),
            // but since bindings to PropertyModel holds BumpBarModel in memory, we need an easy way to unregister those bindings
            // (which happens in BumpBarViewModel.Dispose()).
        }

#endregion

#region Public methods

        public void Dispose()
        {
            // A second Dispose is logged and throws instead of being ignored.
            if (_isDisposed)
            {
                _logger.LogError("BumpBarModel object has called disposed multiple times");
                throw new ObjectDisposedException("BumpBarModel");
            }

            Dispose(true);
            _isDisposed = true;

            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        public void FireItem(int kitchenOrderId, int orderItemId)
        {
            _stateRepository.FireOrderItem(kitchenOrderId, orderItemId);
        }

        /// <summary>
        /// Handle Recall of the last item bumped if possible
        /// </summary>
        public void RecallLastOrderItem()
        {
            // Uses the view id from the last UpdateProperties; before that it is 0.
            _stateRepository.RecallLastOrderItem(_viewId);
        }

        /// <summary>
        /// Handles recall of the last order bumped if possible. Can fail on Network error or TimeLimit error
        /// </summary>
        public void RecallLastOrder()
        {
            _stateRepository.RecallLastOrder(_viewId);
        }

        /// <summary>
        /// Updates properties with data from the repository.
        /// </summary>
        public void UpdateProperties(bool isPrimary)
        {
            IsSplitScreenEnabled = _stateRepository.IsSplitScreenEnabled;
            // Item mode is always off in split screen, whatever the primary view setting.
            IsItemModeEnabled = !_stateRepository.IsSplitScreenEnabled && _stateRepository.IsPrimaryViewLineItemMode;
            ViewOrientation = _stateRepository.ViewOrientation;
            // The primary flag picks which view's settings drive fire, cell count and view id.
            IKitchenViewState kitchenViewState = isPrimary
                ? _stateRepository.PrimaryKitchenViewState
                : _stateRepository.SecondaryKitchenViewState;
            IsFireEnabled = kitchenViewState.CanFireItems;
            // Cells per card grid, e.g. 2 rows by 4 columns gives 8.
            OrderCardCellCount = kitchenViewState.OrderCardRowCount * kitchenViewState.OrderCardColumnCount;
            ViewId = kitchenViewState.Id;
        }

#endregion
    }
}
