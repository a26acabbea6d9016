/*
 * Turns bump bar commands into kitchen actions. It bumps whole orders or single items through a
 * separately supplied bump view model, fires the selected item and recalls orders through the bar
 * model, toggles the summary display, and steps through pages and items. State arrives in three
 * calls: Initialize copies the bar model's settings for a primary or secondary bar,
 * UpdateProperties hands over the bump view model and hooks recall events, and UpdateOnDataChange
 * supplies the current bump targets. The displayed panel is recomputed whenever the recall or
 * summary Show flag changes. Navigation only sets PageIndex or ItemIndex and raises page events
 * for the view to act on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;


namespace Pos.Kitchen.ViewModel
{
    /// <inheritdoc cref="IBumpBarViewModel" />
    public class BumpBarViewModel : ComputedBindableBase, IBumpBarViewModel
    {
        /// <summary>
        /// Each command backing field is created on first access of its property, so later reads
        /// return the same command instance.
        /// </summary>
        private DelegateCommand _bumpCommand;
        private List<IBumpTargetModel> _bumpTargetModels;
        /// <summary>
        /// Not set by the constructor; it stays null until UpdateProperties supplies it, and Bump
        /// calls into it.
        /// </summary>
        private IBumpViewModel _bumpViewModel;

        /// <summary>
        /// DisplayingViewType tracks which panel is showing now, while ViewType is the bar's base
        /// mode, fixed by the constructor and Initialize.
        /// </summary>
        private DisplayViewType _displayingViewType;
        private DelegateCommand _fireCommand;
        private bool _isDisposed;
        private bool _isFireEnabled;
        private bool _isItemModeEnabled;
        private bool _isPrimary;
        private bool _isSplitScreenEnabled;
        /// <summary>
        /// Zero-based item position for the view to select; moving up off the first item sets it to
        /// int.MaxValue, a value above any index on the new page.
        /// </summary>
        private int _itemIndex;
        private readonly ILogger<IBumpBarViewModel> _logger;
        private int _maxItemIndex;
        private IBumpBarModel _model;
        private DelegateCommand _moveDownCommand;
        private DelegateCommand _moveUpCommand;
        private int _orderCardCellCount;

        private DelegateCommand _pageDownCommand;
        private DelegateCommand _pageUpCommand;
        private DelegateCommand _recallCommand;
        private IRecallOrderViewModel _recallOrderViewModel;
        private IItemViewModel _selectedItemViewModel;
        private DelegateCommand _summaryCommand;
        private ISummaryDisplayViewModel _summaryDisplayViewModel;
        private int _viewId;
        private ViewOrientationType _viewOrientation;
        private DisplayViewType _viewType;
        private int _visibleOrderCount;
        /// <summary>
        /// Page indices are one-based and start at 1; the navigation methods wrap between 1 and
        /// MaxPageIndex.
        /// </summary>
        private int _maxPageIndex = 1;
        private int _pageIndex = 1;



        /// <inheritdoc cref="IBumpBarViewModel.NextPageRequested" />
        public event EventHandler NextPageRequested;

        /// <inheritdoc cref="IBumpBarViewModel.PreviousPageRequested" />
        public event EventHandler PreviousPageRequested;

        /// <inheritdoc cref="IBumpBarViewModel.BumpCommand" />
        public DelegateCommand BumpCommand => _bumpCommand ?? (_bumpCommand = new DelegateCommand(BumpExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.BumpTargetModels" />
        public List<IBumpTargetModel> BumpTargetModels
        {
            get => _bumpTargetModels;
            private set => SetProperty(ref _bumpTargetModels, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.DisplayingViewType" />
        public DisplayViewType DisplayingViewType
        {
            get => _displayingViewType;
            private set => SetProperty(ref _displayingViewType, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.FireCommand" />
        public DelegateCommand FireCommand => _fireCommand ?? (_fireCommand = new DelegateCommand(FireExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.IsFireEnabled" />
        public bool IsFireEnabled { get => _isFireEnabled; set => SetProperty(ref _isFireEnabled, value); }

        /// <inheritdoc cref="IBumpBarViewModel.IsItemModeEnabled" />
        public bool IsItemModeEnabled
        {
            get => _isItemModeEnabled;
            private set => SetProperty(ref _isItemModeEnabled, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.IsPrimary" />
        public bool IsPrimary
        {
            get => _isPrimary;
            set
            {
                // Assigns and notifies directly, so PropertyChanged is raised on every set, even
                // when the value is unchanged.
                _isPrimary = value;
                OnPropertyChanged(nameof(IsPrimary));
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.IsSplitScreenEnabled" />
        public bool IsSplitScreenEnabled
        {
            get => _isSplitScreenEnabled;
            private set => SetProperty(ref _isSplitScreenEnabled, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.ItemIndex" />
        public int ItemIndex
        {
            get => _itemIndex;
            private set
            {
                // Raises PropertyChanged on every assignment, so setting ItemIndex to 0 again
                // after another page change still notifies the view.
                _itemIndex = value;
                OnPropertyChanged(nameof(ItemIndex));
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.MaxItemIndex" />
        public int MaxItemIndex { get => _maxItemIndex; set => SetProperty(ref _maxItemIndex, value); }

        /// <summary>
        /// Set from outside; page navigation wraps to and from this value.
        /// </summary>
        public int MaxPageIndex { get => _maxPageIndex; set => SetProperty(ref _maxPageIndex, value); }

        /// <inheritdoc cref="IBumpBarViewModel.MoveDownCommand" />
        public DelegateCommand MoveDownCommand =>
            _moveDownCommand ?? (_moveDownCommand = new DelegateCommand(MoveDownCommandExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.MoveUpCommand" />
        public DelegateCommand MoveUpCommand =>
            _moveUpCommand ?? (_moveUpCommand = new DelegateCommand(MoveUpCommandExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.OrderCardCellCount" />
        public int OrderCardCellCount
        {
            get => _orderCardCellCount;
            private set => SetProperty(ref _orderCardCellCount, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.PageDownCommand" />
        public DelegateCommand PageDownCommand =>
            _pageDownCommand ?? (_pageDownCommand = new DelegateCommand(PageDownCommandExecuted));

        public int PageIndex { get => _pageIndex; set => SetProperty(ref _pageIndex, value); }

        /// <inheritdoc cref="IBumpBarViewModel.PageUpCommand" />
        public DelegateCommand PageUpCommand =>
            _pageUpCommand ?? (_pageUpCommand = new DelegateCommand(PageUpCommandExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.RecallCommand" />
        public DelegateCommand RecallCommand =>
            _recallCommand ?? (_recallCommand = new DelegateCommand(RecallCommandExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.RecallOrderViewModel" />
        public IRecallOrderViewModel RecallOrderViewModel
        {
            get => _recallOrderViewModel;
            private set => SetProperty(ref _recallOrderViewModel, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.SelectedItemViewModel" />
        public IItemViewModel SelectedItemViewModel
        {
            get => _selectedItemViewModel;
            set => SetProperty(ref _selectedItemViewModel, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.SummaryCommand" />
        public DelegateCommand SummaryCommand =>
            _summaryCommand ?? (_summaryCommand = new DelegateCommand(SummaryCommandExecuted));

        /// <inheritdoc cref="IBumpBarViewModel.SummaryDisplayViewModel" />
        public ISummaryDisplayViewModel SummaryDisplayViewModel
        {
            get => _summaryDisplayViewModel;
            private set => SetProperty(ref _summaryDisplayViewModel, value);
        }

        /// <inheritdoc cref="IBumpBarViewModel.ViewOrientation" />
        public ViewOrientationType ViewOrientation
        {
            get => _viewOrientation;
            set
            {
                _viewOrientation = value;
                OnPropertyChanged(nameof(ViewOrientation));
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.ViewType" />
        public DisplayViewType ViewType { get => _viewType; private set => SetProperty(ref _viewType, value); }

        /// <inheritdoc cref="IBumpBarViewModel.VisibleOrderCount" />
        public int VisibleOrderCount
        {
            get => _visibleOrderCount;
            private set
            {
                // Holds the highest bump number in the last data update; see UpdateOnDataChange.
                _visibleOrderCount = value;
                OnPropertyChanged(nameof(VisibleOrderCount));
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.Ctor()" />
        public BumpBarViewModel(ILogger<IBumpBarViewModel> logger,
            IBumpBarModel model,
            ISummaryDisplayViewModel summaryDisplayViewModel,
            IRecallOrderViewModel recallOrderViewModel)
        {
            _logger = logger;
            _model = model;
            // The summary view model is hooked here, but the recall view model is only hooked in
            // UpdateProperties.
            SummaryDisplayViewModel = summaryDisplayViewModel;
            BumpTargetModels = new List<IBumpTargetModel>();
            RecallOrderViewModel = recallOrderViewModel;
            // Starts in Normal mode; Initialize switches it to Item when the bar model enables
            // item mode.
            ViewType = DisplayViewType.Normal;

            SummaryDisplayViewModel.PropertyChanged += SummaryDisplayViewModelOnPropertyChanged;
        }

        /// <inheritdoc cref="IBumpBarViewModel.Bump(int)" />
        public void Bump(int bumpNumber)
        {
            // With no bump targets, nothing is bumped, not even the selected item on the -1 path.
            if (!BumpTargetModels.Any())
            {
                return;
            }

            // -1 means bump the current selection: in item mode the selected item, otherwise the
            // target with bump number 1.
            if (bumpNumber == -1)
            {
                if (IsItemModeEnabled)
                {
                    if (SelectedItemViewModel == null)
                    {
                        return;
                    }

                    // The selected item's own ids are used, with no bump target lookup.
                    var viewId = SelectedItemViewModel.ViewId;
                    var kitchenOrderId = SelectedItemViewModel.KitchenOrderId;
                    var orderItemId = SelectedItemViewModel.OrderItemId;
                    _bumpViewModel.BumpOrderItem(viewId, kitchenOrderId, orderItemId);

                    return;
                }

                // Outside item mode, -1 falls through to the lookup below, e.g. bumping the order
                // whose BumpNumber is 1.
                bumpNumber = 1;
            }

            // Find returns the first target with a matching number, so if numbers repeat only the
            // first match is bumped.
            var bumpTargetModel = BumpTargetModels.Find(x => x.BumpNumber == bumpNumber);

            if (bumpTargetModel is null)
            {
                // An unknown bump number is logged and ignored; no exception reaches the caller.
                _logger.LogError($"Bump number {bumpNumber} could not be located.");

                return;
            }

            if (IsItemModeEnabled)
            {
                _bumpViewModel.BumpOrderItem(bumpTargetModel.ViewId, bumpTargetModel.KitchenOrderId, bumpTargetModel.OrderItemId);
                // The selection is cleared after a numbered item bump, but not after the -1 path
                // above.
                SelectedItemViewModel = null;
                _logger.LogInformation($"Kitchen-BumpBar: Bumping order item {bumpTargetModel.OrderItemId}.");
                return;
            }

            _bumpViewModel.BumpOrder(bumpTargetModel.ViewId, bumpTargetModel.KitchenOrderId);
            _logger.LogInformation($"Kitchen-BumpBar: Bumping order {bumpTargetModel.KitchenOrderId}.");
        }

        private void BumpExecuted(object param)
        {
            // The parameter's text is parsed, e.g. "3" calls Bump(3) and "-1" bumps the selection;
            // non-numeric text is ignored.
            if (int.TryParse(param.ToString(), out int bumpNumber))
            {
                Bump(bumpNumber);
            }
        }

        /// <summary>
        /// Disposes each child this bar holds and clears its reference, skipping any child that
        /// already reports IsDisposed.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (_bumpViewModel != null && !_bumpViewModel.IsDisposed)
                {
                    _bumpViewModel.Dispose();
                    _bumpViewModel = null;
                }

                if (_model != null)
                {
                    _model.Dispose();
                    _model = null;
                }

                if (RecallOrderViewModel != null)
                {
                    if (!RecallOrderViewModel.IsDisposed)
                    {
                        RecallOrderViewModel.Dispose();
                    }
                    // The recall reference is cleared even when it was already disposed elsewhere.
                    RecallOrderViewModel = null;
                }

                if (SummaryDisplayViewModel != null && !SummaryDisplayViewModel.IsDisposed)
                {
                    SummaryDisplayViewModel.Dispose();
                    SummaryDisplayViewModel = null;
                }
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.Dispose()" />
        public void Dispose()
        {
            // A second call logs an error and throws ObjectDisposedException, so owners must
            // dispose exactly once.
            if (_isDisposed)
            {
                _logger.LogError($"Kitchen-BumpBar: BumpBarViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(BumpBarViewModel));
            }

            Dispose(true);
            // The flag is set only after Dispose(true) completes, so if it throws, a later call
            // runs the teardown again.
            _isDisposed = true;
            GC.SuppressFinalize(this);
        }


        private void FireExecuted()
        {
            FireSelectedOrderItem();
        }

        /// <inheritdoc cref="IBumpBarViewModel.FireSelectedOrderItem" />
        public void FireSelectedOrderItem()
        {
            // Firing needs both a selected item and fire enabled, a setting copied from the bar
            // model in Initialize.
            if (_selectedItemViewModel == null || !IsFireEnabled)
            {
                return;
            }

            var kitchenOrderId = _selectedItemViewModel.KitchenOrderId;
            var orderItemId = _selectedItemViewModel.OrderItemId;

            _model.FireItem(kitchenOrderId, orderItemId);
        }

        /// <summary>
        /// Priority order: item mode, then recall, then summary, then normal; e.g. with both recall
        /// and summary showing, Recall wins.
        /// </summary>
        private void HandleDisplayingViewChange()
        {
            if (IsItemModeEnabled)
            {
                DisplayingViewType = DisplayViewType.Item;
            }
            else if (RecallOrderViewModel.Show)
            {
                DisplayingViewType = DisplayViewType.Recall;
            }
            else if (SummaryDisplayViewModel.Show)
            {
                DisplayingViewType = DisplayViewType.Summary;
            }
            else
            {
                DisplayingViewType = DisplayViewType.Normal;
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.Initialize(bool)" />
        public void Initialize(bool isPrimary)
        {
            // The model is refreshed for this bar's role first, so the reads below return that
            // role's settings.
            _model.UpdateProperties(isPrimary);
            IsPrimary = isPrimary;
            // The view id is cached for RecallOrderViewModel.Update and UpdateProperties, so
            // Initialize must run before UpdateProperties.
            _viewId = _model.ViewId;
            ViewOrientation = _model.ViewOrientation;
            IsFireEnabled = _model.IsFireEnabled;
            IsSplitScreenEnabled = _model.IsSplitScreenEnabled;
            IsItemModeEnabled = _model.IsItemModeEnabled;

            // Only switches ViewType to Item; it never sets it back to Normal.
            if (IsItemModeEnabled)
            {
                ViewType = DisplayViewType.Item;
            }
        }

        private void MoveDownCommandExecuted()
        {
            if (SelectedItemViewModel is null)
            {
                return;
            }

            // BumpNumber is one-based, so the zero-based index is one less.
            var currentBumpIndex = SelectedItemViewModel.BumpNumber - 1;
            // E.g. with MaxItemIndex 5, BumpNumber 5 gives index 4 and 4 + 1 >= 5, so it moves to
            // the next page (wrapping from MaxPageIndex to 1) with ItemIndex 0; BumpNumber 3
            // instead sets ItemIndex 3, the next item.
            if (currentBumpIndex + 1 >= MaxItemIndex)
            {
                if (SelectedItemViewModel.PageIndex == MaxPageIndex)
                {
                    PageIndex = 1;
                }
                else
                {
                    // The next page is counted from the selected item's page, not from this bar's
                    // PageIndex.
                    PageIndex = SelectedItemViewModel.PageIndex + 1;
                }

                NextPageRequested?.Invoke(this, EventArgs.Empty);
                ItemIndex = 0;
                return;
            }

            ItemIndex = ++currentBumpIndex;
        }

        private void MoveUpCommandExecuted()
        {
            if (SelectedItemViewModel == null)
            {
                return;
            }

            // E.g. BumpNumber 1 gives 0, so it goes to the previous page (wrapping from 1 to
            // MaxPageIndex) with ItemIndex int.MaxValue; BumpNumber 4 gives 3 and sets ItemIndex
            // 2.
            var nextBumpIndex = SelectedItemViewModel.BumpNumber - 1;
            if (nextBumpIndex <= 0)
            {
                if (SelectedItemViewModel.PageIndex == 1)
                {
                    PageIndex = MaxPageIndex;
                }
                else
                {
                    PageIndex = SelectedItemViewModel.PageIndex - 1;
                }

                PreviousPageRequested?.Invoke(this, EventArgs.Empty);
                ItemIndex = int.MaxValue;
                return;
            }

            ItemIndex = --nextBumpIndex;
        }

        private void PageDownCommandExecuted()
        {
            // Uses >= so an out-of-range PageIndex also wraps; e.g. with MaxPageIndex 3 the pages
            // run 1, 2, 3, 1.
            if (PageIndex >= MaxPageIndex)
            {
                PageIndex = 1;
            }
            else
            {
                PageIndex++;
            }

            NextPageRequested?.Invoke(this, EventArgs.Empty);
        }

        private void PageUpCommandExecuted()
        {
            // Uses <= so PageIndex 1 or below wraps to MaxPageIndex.
            if (PageIndex <= 1)
            {
                PageIndex = MaxPageIndex;
            }
            else
            {
                PageIndex--;
            }

            PreviousPageRequested?.Invoke(this, EventArgs.Empty);
        }

        private void RecallCommandExecuted()
        {
            // In item mode, recalls the last item through the model and keeps the item panel.
            if (IsItemModeEnabled)
            {
                RecallLastOrderItem();
                DisplayingViewType = DisplayViewType.Item;
            }
            else
            {
                // Otherwise the recall list is refreshed for this view and shown only if hidden,
                // so pressing again keeps it open rather than toggling it.
                if (!RecallOrderViewModel.Show)
                {
                    RecallOrderViewModel.Update(_viewId);
                    RecallOrderViewModel.Show = true;
                }

                // Set directly whether or not the Show change also reaches the handler hooked in
                // UpdateProperties.
                DisplayingViewType = DisplayViewType.Recall;
            }
        }

        private void RecallOrderViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Equals(e.PropertyName, nameof(RecallOrderViewModel.Show)))
            {
                HandleDisplayingViewChange();
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.RecallLastOrder()" />
        public void RecallLastOrder()
        {
            _model.RecallLastOrder();
        }

        /// <inheritdoc cref="IBumpBarViewModel.RecallLastOrderItem()" />
        public void RecallLastOrderItem()
        {
            _model.RecallLastOrderItem();
        }

        private void SummaryCommandExecuted()
        {
            // Item mode ignores the summary and keeps the item panel.
            if (IsItemModeEnabled)
            {
                DisplayingViewType = DisplayViewType.Item;
            }
            else
            {
                // Toggles the summary, refreshing its data only when opening; the displayed panel
                // then follows through SummaryDisplayViewModelOnPropertyChanged.
                if (!SummaryDisplayViewModel.Show)
                {
                    SummaryDisplayViewModel.Update();
                    SummaryDisplayViewModel.Show = true;
                }
                else
                {
                    SummaryDisplayViewModel.Show = false;
                }
            }
        }

        private void SummaryDisplayViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Equals(e.PropertyName, nameof(SummaryDisplayViewModel.Show)))
            {
                HandleDisplayingViewChange();
            }
        }

        /// <inheritdoc cref="IBumpBarViewModel.UpdateOnDataChange(List&lt;IBumpTargetModel&gt;)" />
        public void UpdateOnDataChange(List<IBumpTargetModel> bumpTargetModels)
        {
            BumpTargetModels = bumpTargetModels;

            // The count is the highest bump number, not the list length; e.g. bump numbers 1, 2
            // and 4 give 4, and an empty list gives 0.
            VisibleOrderCount = bumpTargetModels.Any()
                ? bumpTargetModels.Select(x => x.BumpNumber).Max()
                : 0;

            // The cell count is re-read from the model on every data change.
            OrderCardCellCount = _model.OrderCardCellCount;
        }

        /// <inheritdoc cref="IBumpBarViewModel.UpdateProperties(IBumpViewModel)" />
        public void UpdateProperties(IBumpViewModel bumpViewModel)
        {
            _bumpViewModel = bumpViewModel;

            // Passes the view id cached by Initialize.
            _bumpViewModel.UpdateProperties(_viewId);

            // Removing before adding keeps exactly one recall handler when UpdateProperties is
            // called more than once.
            RecallOrderViewModel.PropertyChanged -= RecallOrderViewModelOnPropertyChanged;
            RecallOrderViewModel.PropertyChanged += RecallOrderViewModelOnPropertyChanged;
        }
    }
}
