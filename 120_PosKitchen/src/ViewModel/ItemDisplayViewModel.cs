/*
 * Drives one item-mode kitchen view, primary or secondary, between the item model, the item grid
 * and the bump bar. Initialize sets the view up and subscribes to the bump bar. Update rebuilds
 * one item view model per model item, each in its own service scope. When the grid reports the
 * page it laid out, OnItemsDisplayBuilt works out positions and page counts, hands the shown items
 * to the bump bar as bump targets and restores the selection. Bump bar paging is forwarded as item
 * set requests, and changes to its ItemIndex move the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.EventArguments;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.Models;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    /// A view showing its kitchen orders item by item: the item grid fills a page with as many
    /// items as fit and numbers them; the bump bar pages through them, moves the selection and bumps
    /// the selected or numbered item.
    /// </summary>
    public class ItemDisplayViewModel : ComputedBindableBase, IItemDisplayViewModel
    {
        private readonly IBumpViewModel _bumpViewModel;
        private readonly IItemFactory _itemFactory;
        private readonly ILogger<IItemDisplayViewModel> _logger;
        private readonly IItemDisplayModel _model;
        /// <summary>
        /// Holds one scope per current item view model. Update disposes the previous set after
        /// swapping in the new one, and Dispose disposes whatever remains.
        /// </summary>
        private readonly List<IServiceScope> _scopes = new List<IServiceScope>();
        private Color _activeViewBorderColor;
        /// <summary>
        /// Both start at 1, so the status bar gets page 1 of 1 before the grid has reported a page.
        /// </summary>
        private int _currentPageIndex = 1;
        private DisplayViewType _displayingViewType;
        private int _firstItemPosition;
        private bool _isActive;
        private bool _isDisposed;
        private bool _isSplitScreenEnabled;
        private int _itemIndexToDisplay;
        private ObservableCollection<IItemViewModel> _itemViewModels = new ObservableCollection<IItemViewModel>();
        private int _lastItemPosition;
        private int _pageCount = 1;
        private bool _show;

        public ItemDisplayViewModel(ILogger<IItemDisplayViewModel> logger, IItemDisplayModel model, IItemFactory itemFactory,
            IBumpBarViewModel bumpBarViewModel, IBumpViewModel bumpViewModel, IViewStatusBarViewModel viewStatusBarViewModel)
        {
            _logger = logger;
            _model = model;
            _itemFactory = itemFactory;
            _bumpViewModel = bumpViewModel;
            BumpBarViewModel = bumpBarViewModel;
            ViewStatusBarViewModel = viewStatusBarViewModel;
        }

        public event EventHandler NextItemSetRequested;

        public event EventHandler PreviousItemSetRequested;

        public Color ActiveViewBorderColor { get => _activeViewBorderColor; set => SetProperty(ref _activeViewBorderColor, value); }
        public IBumpBarViewModel BumpBarViewModel { get; }
        public int CurrentPageIndex { get => _currentPageIndex; private set => SetProperty(ref _currentPageIndex, value); }
        public DisplayViewType DisplayingViewType { get => _displayingViewType; set => SetProperty(ref _displayingViewType, value); }
        public int FirstItemPosition { get => _firstItemPosition; private set => SetProperty(ref _firstItemPosition, value); }
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // The status bar's active flag always follows this one.
                SetProperty(ref _isActive, value);
                ViewStatusBarViewModel.IsViewActive = value;
            }
        }

        public bool IsItemModeEnabled => true;
        public bool IsPrimaryView { get; private set; }
        public bool IsSplitScreenEnabled { get => _isSplitScreenEnabled; private set => SetProperty(ref _isSplitScreenEnabled, value); }
        public int ItemIndexToDisplay { get => _itemIndexToDisplay; private set => SetProperty(ref _itemIndexToDisplay, value); }
        public ObservableCollection<IItemViewModel> ItemViewModels { get => _itemViewModels; set => SetProperty(ref _itemViewModels, value); }
        public int LastItemPosition { get => _lastItemPosition; private set => SetProperty(ref _lastItemPosition, value); }
        /// <summary>
        /// Counts the distinct orders among all loaded items, not only those on the current page.
        /// </summary>
        public int OrderCount => ItemViewModels.Select(x => x.KitchenOrderId).Distinct().Count();
        public ViewOrientationType Orientation { get; private set; }
        public int PageCount { get => _pageCount; private set => SetProperty(ref _pageCount, value); }
        public bool Show { get => _show; set => SetProperty(ref _show, value); }
        public bool ShowNoOrdersOverlay => ItemViewModels.Count == 0;
        public UserInputType UserInput => _model.UserInput;
        public int ViewId => _model.ViewId;
        public IViewStatusBarViewModel ViewStatusBarViewModel { get; }
        public DisplayViewType ViewType => DisplayViewType.ItemView;

        public void Initialize(bool isPrimary, ViewOrientationType orientation)
        {
            IsPrimaryView = isPrimary;
            Orientation = orientation;
            IsActive = isPrimary;
            ViewStatusBarViewModel.Initialize(isPrimary, orientation);
            DisplayingViewType = DisplayViewType.ItemView;
            UpdateProperties();
            // Runs after UpdateProperties, which loads IsSplitScreenEnabled. A primary view is
            // always shown; a secondary one is shown only with split screen.
            Show = isPrimary || IsSplitScreenEnabled;

            BumpBarViewModel.Initialize(isPrimary);
            BumpBarViewModel.UpdateProperties(_bumpViewModel);
            BumpBarViewModel.PropertyChanged += BumpBarViewModelOnPropertyChanged;
            BumpBarViewModel.NextPageRequested += BumpBarViewModelOnNextPageRequested;
            BumpBarViewModel.PreviousPageRequested += BumpBarViewModelOnPreviousPageRequested;
        }

        /// <summary>
        /// Reads the view's unbumped items again; the grid keeps showing from the first item it
        /// showed before.
        /// </summary>
        public void Update()
        {
            // The old scopes are set aside and disposed only after the new collection is in place,
            // so the bound collection never holds disposed view models.
            var oldScopes = _scopes.ToList();
            _scopes.Clear();
            // FirstItemPosition is 1-based and is 0 when nothing was shown, so this gives a
            // 0-based start: first shown item 7 gives 6, and none gives 0.
            ItemIndexToDisplay = Math.Max(0, FirstItemPosition - 1);
            ItemViewModels = new ObservableCollection<IItemViewModel>(_model.GetItemModels().Select(CreateItemViewModel));
            // Disposing an item's scope disposes its view model.
            oldScopes.ForEach(x => x.Dispose());
            // Both are computed from ItemViewModels, so their change notifications are raised by
            // hand after it changes.
            OnPropertyChanged(nameof(OrderCount));
            OnPropertyChanged(nameof(ShowNoOrdersOverlay));
            UpdateStatusBar();
        }

        private IItemViewModel CreateItemViewModel(IItemModel itemModel)
        {
            // Each item view model is resolved inside its own scope, which _scopes owns from here
            // on.
            var scope = _itemFactory.CreateScope();
            _scopes.Add(scope);
            return _itemFactory.CreateItemViewModel(scope, itemModel);
        }

        public void UpdateProperties()
        {
            // The model must be updated first, because the border colour and split-screen flag are
            // read from it right after.
            _model.UpdateProperties(IsPrimaryView);
            ActiveViewBorderColor = _model.ActiveViewBorderColor;
            IsSplitScreenEnabled = _model.IsSplitScreenEnabled;
            OnPropertyChanged(nameof(UserInput));
            OnPropertyChanged(nameof(ViewId));
            ViewStatusBarViewModel.UpdateProperties();
        }

        /// <summary>
        /// The grid has shown a page of items, numbered from 1: they become the bump bar's targets,
        /// and the selection stays on its number, or moves to the first item.
        /// </summary>
        public void OnItemsDisplayBuilt(object sender, PageUpdatedEventArgs e)
        {
            var items = ItemViewModels.ToList();
            // Shown items are ordered by bump number, and their positions are then looked up in
            // the full list.
            var shown = items.Where(x => x.IsDisplayed).OrderBy(x => x.BumpNumber).ToList();
            // Positions are 1-based in the full list and 0 when nothing is shown. Update reads
            // FirstItemPosition back to keep the grid's starting point.
            FirstItemPosition = shown.Count > 0 ? items.IndexOf(shown.First()) + 1 : 0;
            LastItemPosition = shown.Count > 0 ? items.IndexOf(shown.Last()) + 1 : 0;
            CurrentPageIndex = shown.Count > 0 ? shown[0].PageIndex : CurrentPageIndex;
            // The page count is the ceiling of all items over the number shown on this page: 23
            // items with 8 shown give (23 + 7) / 8 = 3. With nothing shown, the page count is 1
            // and CurrentPageIndex keeps its value.
            PageCount = shown.Count > 0 ? (items.Count + shown.Count - 1) / shown.Count : 1;
            // The bump bar's page limit is the page count and its item limit is the number shown;
            // only shown items become bump targets.
            BumpBarViewModel.MaxPageIndex = PageCount;
            BumpBarViewModel.MaxItemIndex = shown.Count;
            BumpBarViewModel.UpdateOnDataChange(shown
                .Select(x => (IBumpTargetModel)new BumpTargetModel(ViewId, x.KitchenOrderId, x.OrderItemId, x.BumpNumber)).ToList());

            var selected = BumpBarViewModel.SelectedItemViewModel;
            // With KeepSelectedIndex, a selection still on the page stays on its bump number,
            // turned into a 0-based index; otherwise the bump bar's ItemIndex decides. For
            // example, a selected item with bump number 3 gives index 2.
            SetSelectedIndex(e.KeepSelectedIndex && selected != null && shown.Contains(selected) ? selected.BumpNumber - 1 : BumpBarViewModel.ItemIndex);
            UpdateStatusBar();
        }

        /// <summary>
        /// Selects the shown item at this 0-based position; past the end, the last one.
        /// </summary>
        public void SetSelectedIndex(int selectedIndex)
        {
            var shown = ItemViewModels.Where(x => x.IsDisplayed).OrderBy(x => x.BumpNumber).ToList();
            // A negative index selects the first shown item, and with nothing shown the selection
            // is cleared.
            var selected = shown.Count == 0 ? null : shown[Math.Max(0, Math.Min(selectedIndex, shown.Count - 1))];
            foreach (var item in ItemViewModels)
            {
                // Every item, shown or not, is reset, so at most one item has IsSelected set.
                item.IsSelected = ReferenceEquals(item, selected);
            }

            // The bump bar gets the same item, or null when nothing is shown, so later bumps and
            // KeepSelectedIndex checks see it.
            BumpBarViewModel.SelectedItemViewModel = selected;
        }

        private void UpdateStatusBar()
        {
            ViewStatusBarViewModel.UpdateProperties(CurrentPageIndex, PageCount, OrderCount, FirstItemPosition, LastItemPosition, ViewType);
        }

        /// <summary>
        /// Bump bar paging becomes a request for the next or previous set of items, since the grid
        /// lays out the page itself.
        /// </summary>
        private void BumpBarViewModelOnNextPageRequested(object sender, EventArgs e)
        {
            NextItemSetRequested?.Invoke(this, EventArgs.Empty);
        }

        private void BumpBarViewModelOnPreviousPageRequested(object sender, EventArgs e)
        {
            PreviousItemSetRequested?.Invoke(this, EventArgs.Empty);
        }

        private void BumpBarViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new ItemIndex from the bump bar moves the selection, and a new displaying view
            // type is copied to this view model.
            if (e.PropertyName == nameof(IBumpBarViewModel.ItemIndex))
            {
                SetSelectedIndex(BumpBarViewModel.ItemIndex);
            }
            else if (e.PropertyName == nameof(IBumpBarViewModel.DisplayingViewType))
            {
                DisplayingViewType = BumpBarViewModel.DisplayingViewType;
            }
        }

        public void Dispose()
        {
            // A second call returns here, so nothing is unsubscribed or disposed twice.
            if (_isDisposed)
            {
                return;
            }

            BumpBarViewModel.PropertyChanged -= BumpBarViewModelOnPropertyChanged;
            BumpBarViewModel.NextPageRequested -= BumpBarViewModelOnNextPageRequested;
            BumpBarViewModel.PreviousPageRequested -= BumpBarViewModelOnPreviousPageRequested;
            // The bump bar and all current item scopes are disposed together with this view model.
            BumpBarViewModel.Dispose();
            _scopes.ForEach(x => x.Dispose());
            _isDisposed = true;
        }
    }
}
