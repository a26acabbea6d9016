/*
 * Presents one view's kitchen orders as order cards, in pages of RowCount x ColumnCount cells.
 * Initialize reads the settings, hooks up the bump bar and starts a one-second timer that
 * refreshes each card's elapsed time. Update then rebuilds the cards from the model, arms
 * auto-bump timers and works out the page count. Page count, page changes and the card grid's own
 * layout all lead into UpdateBumpTargets. That method numbers the cards on the page shown, passes
 * those bump targets to the bump bar and refreshes the view's status bar. The bump bar drives page
 * changes back through its page-request events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Kitchen.Interfaces.Enums;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Kitchen.Models;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    /// A view showing its kitchen orders as order cards, a page of RowCount x ColumnCount cells at
    /// a time: the cards of the page shown get the bump numbers its bump bar and keys bump, the bump
    /// bar pages through them, and the view's status bar tells the page and order count.
    /// </summary>
    public class OrderCardDisplayViewModel : ComputedBindableBase, IOrderCardDisplayViewModel
    {
        private readonly ILogger<IOrderCardDisplayViewModel> _logger;
        private readonly IOrderCardDisplayModel _model;
        private readonly IOrderCardFactory _orderCardFactory;
        private readonly IBumpViewModel _bumpViewModel;
        /// <summary>
        /// Ticks on the dispatcher of the thread that creates this view model; started in
        /// Initialize and stopped in Dispose.
        /// </summary>
        private readonly DispatcherTimer _orderTimer;
        private Color _activeViewBorderColor;
        private int _columnCount;
        /// <summary>
        /// Pages are numbered from 1, matching the i / CellsPerPage + 1 test in UpdateBumpTargets.
        /// </summary>
        private int _currentPageIndex = 1;
        private DisplayViewType _displayingViewType;
        /// <summary>
        /// 1-based list positions of the first and last order on the page shown, or 0 when that
        /// page has no order.
        /// </summary>
        private int _firstItemPosition;
        private bool _isActive;
        private bool _isDisposed;
        private bool _isSplitScreenEnabled;
        private int _lastItemPosition;
        private ObservableCollection<IOrderCardViewModel> _orderCardViewModels = new ObservableCollection<IOrderCardViewModel>();
        private int _orderCount;
        /// <summary>
        /// Never below 1, even with no orders, because SetPageCount clamps it.
        /// </summary>
        private int _pageCount = 1;
        private int _rowCount;
        private bool _show;

        public OrderCardDisplayViewModel(ILogger<IOrderCardDisplayViewModel> logger, IOrderCardDisplayModel model, IOrderCardFactory orderCardFactory,
            IBumpBarViewModel bumpBarViewModel, IBumpViewModel bumpViewModel, IViewStatusBarViewModel viewStatusBarViewModel)
        {
            _logger = logger;
            _model = model;
            _orderCardFactory = orderCardFactory;
            _bumpViewModel = bumpViewModel;
            BumpBarViewModel = bumpBarViewModel;
            ViewStatusBarViewModel = viewStatusBarViewModel;
            _orderTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            // The timer only rewrites elapsed-time text; the card list and paging change in
            // Update.
            _orderTimer.Tick += (sender, e) => UpdateOrderTimes();
        }

        public Color ActiveViewBorderColor { get => _activeViewBorderColor; set => SetProperty(ref _activeViewBorderColor, value); }
        public IBumpBarViewModel BumpBarViewModel { get; }
        public int ColumnCount { get => _columnCount; set => SetProperty(ref _columnCount, value); }
        public int CurrentPageIndex { get => _currentPageIndex; private set => SetProperty(ref _currentPageIndex, value); }
        public DisplayViewType DisplayingViewType { get => _displayingViewType; set => SetProperty(ref _displayingViewType, value); }
        public int FirstItemPosition { get => _firstItemPosition; private set => SetProperty(ref _firstItemPosition, value); }
        public bool IsActive
        {
            get => _isActive;
            set
            {
                SetProperty(ref _isActive, value);
                // Passed to the status bar on every set, even when SetProperty found no change.
                ViewStatusBarViewModel.IsViewActive = value;
            }
        }

        /// <summary>
        /// This view shows whole orders, so item mode is always off and the item index is always 0.
        /// </summary>
        public bool IsItemModeEnabled => false;
        public bool IsPrimaryView { get; private set; }
        public bool IsSplitScreenEnabled { get => _isSplitScreenEnabled; private set => SetProperty(ref _isSplitScreenEnabled, value); }
        public int ItemIndexToDisplay => 0;
        public int LastItemPosition { get => _lastItemPosition; private set => SetProperty(ref _lastItemPosition, value); }
        public ObservableCollection<IOrderCardViewModel> OrderCardViewModels { get => _orderCardViewModels; set => SetProperty(ref _orderCardViewModels, value); }
        public int OrderCount { get => _orderCount; private set => SetProperty(ref _orderCount, value); }
        public ViewOrientationType Orientation { get; private set; }
        public int PageCount { get => _pageCount; private set => SetProperty(ref _pageCount, value); }
        public int RowCount { get => _rowCount; set => SetProperty(ref _rowCount, value); }
        public bool Show { get => _show; set => SetProperty(ref _show, value); }
        /// <summary>
        /// Derived from OrderCount; Update raises its change by hand after setting OrderCount.
        /// </summary>
        public bool ShowNoOrdersOverlay => OrderCount == 0;
        public UserInputType UserInput => _model.UserInput;
        public int ViewId => _model.ViewId;
        public IViewStatusBarViewModel ViewStatusBarViewModel { get; }
        public DisplayViewType ViewType => DisplayViewType.OrderView;

        /// <summary>
        /// At least 1, so the divisions in Update and UpdateBumpTargets never divide by zero when
        /// the row or column count is 0.
        /// </summary>
        private int CellsPerPage => Math.Max(1, RowCount * ColumnCount);

        public void Initialize(bool isPrimary, ViewOrientationType orientation)
        {
            IsPrimaryView = isPrimary;
            Orientation = orientation;
            // The primary view starts as the active one.
            IsActive = isPrimary;
            ViewStatusBarViewModel.Initialize(isPrimary, orientation);
            DisplayingViewType = DisplayViewType.OrderView;
            // UpdateProperties must run before Show is set, since it reads IsSplitScreenEnabled
            // from the model; a secondary view is shown only in split screen.
            UpdateProperties();
            Show = isPrimary || IsSplitScreenEnabled;

            BumpBarViewModel.Initialize(isPrimary);
            BumpBarViewModel.UpdateProperties(_bumpViewModel);
            BumpBarViewModel.PropertyChanged += BumpBarViewModelOnPropertyChanged;
            // Next and previous requests share one handler, which reads the new index from the
            // bump bar.
            BumpBarViewModel.NextPageRequested += BumpBarViewModelOnPageRequested;
            BumpBarViewModel.PreviousPageRequested += BumpBarViewModelOnPageRequested;
            _orderTimer.Start();
        }

        /// <summary>
        /// Reads the view's orders again as cards; orders not recalled get their auto-bump timer.
        /// </summary>
        public void Update()
        {
            // The new collection is assigned before the old cards are disposed, so the binding
            // moves to the new cards first.
            var oldCards = OrderCardViewModels;
            OrderCardViewModels = new ObservableCollection<IOrderCardViewModel>(
                _model.GetOrderCardModels(ViewId).Select(_orderCardFactory.CreateOrderCardViewModel));
            foreach (var card in oldCards)
            {
                card.Dispose();
            }

            OrderCount = OrderCardViewModels.Count;
            OnPropertyChanged(nameof(ShowNoOrdersOverlay));
            if (_bumpViewModel.UseAutoBump)
            {
                foreach (var card in OrderCardViewModels.Where(x => !x.IsRecalled))
                {
                    _bumpViewModel.SetAutoBumpTimer(ViewId, card.KitchenOrderId);
                }
            }

            // Ceiling division: 7 orders on a 2 x 3 grid give (7 + 6 - 1) / 6 = 2 pages. No orders
            // give 0, which SetPageCount raises to 1. The grid may later replace this count
            // through OnOrderCardPagesBuilt.
            SetPageCount((OrderCount + CellsPerPage - 1) / CellsPerPage);
            // Time texts are filled at once instead of waiting up to a second for the timer.
            UpdateOrderTimes();
        }

        public void UpdateProperties()
        {
            // The model must read this view's settings first, because the properties below copy
            // from it.
            _model.UpdateProperties(IsPrimaryView);
            ActiveViewBorderColor = _model.ActiveViewBorderColor;
            ColumnCount = _model.ColumnCount;
            RowCount = _model.RowCount;
            IsSplitScreenEnabled = _model.IsSplitScreenEnabled;
            OnPropertyChanged(nameof(UserInput));
            OnPropertyChanged(nameof(ViewId));
            ViewStatusBarViewModel.UpdateProperties();
        }

        /// <summary>
        /// The grid has laid the cards out on pages (a long card may span cells and pages).
        /// </summary>
        public void OnOrderCardPagesBuilt(object sender, EventArgs e)
        {
            // Takes the highest page any card occupies; with no cards, or none laid out yet,
            // DefaultIfEmpty gives 1.
            SetPageCount(OrderCardViewModels.SelectMany(x => x.PageIndices).DefaultIfEmpty(1).Max());
        }

        private void SetPageCount(int pageCount)
        {
            PageCount = Math.Max(1, pageCount);
            BumpBarViewModel.MaxPageIndex = PageCount;
            // When the pages shrink below the page shown, both this view and the bump bar move to
            // the last page: page 3 of 2 becomes page 2.
            if (CurrentPageIndex > PageCount)
            {
                CurrentPageIndex = PageCount;
                BumpBarViewModel.PageIndex = PageCount;
            }

            // Bump numbers are rebuilt on every call, even when the count has not changed.
            UpdateBumpTargets();
        }

        /// <summary>
        /// The cards on the page shown are numbered 1, 2, ... for the bump bar; the others have no
        /// number. Before the grid has laid them out, each card counts as one cell.
        /// </summary>
        private void UpdateBumpTargets()
        {
            var cards = OrderCardViewModels.ToList();
            // Once any card has page indices, the grid layout decides for every card, and a card
            // without indices is then on no page.
            var laidOut = cards.Any(x => x.PageIndices.Count > 0);
            var targets = new List<IBumpTargetModel>();
            FirstItemPosition = 0;
            LastItemPosition = 0;
            for (var i = 0; i < cards.Count; i++)
            {
                var onPage = laidOut
                    ? cards[i].PageIndices.Contains(CurrentPageIndex)
                    : i / CellsPerPage + 1 == CurrentPageIndex;
                // Numbers restart at 1 on each page; on page 2 above, card i = 6 shows 1.
                cards[i].BumpNumberText = onPage ? (targets.Count + 1).ToString() : string.Empty;
                if (onPage)
                {
                    targets.Add(new BumpTargetModel(ViewId, cards[i].KitchenOrderId, targets.Count + 1));
                    // Card i = 6 gives FirstItemPosition 7. Both positions stay 0 when no card is
                    // on the page.
                    FirstItemPosition = FirstItemPosition == 0 ? i + 1 : FirstItemPosition;
                    LastItemPosition = i + 1;
                }
            }

            // The bump bar gets only the targets of the page shown, numbered as the cards show
            // them.
            BumpBarViewModel.UpdateOnDataChange(targets);
            ViewStatusBarViewModel.UpdateProperties(CurrentPageIndex, PageCount, OrderCount, FirstItemPosition, LastItemPosition, ViewType);
        }

        private void UpdateOrderTimes()
        {
            // Cards whose SentTime is DateTime.MinValue keep their current text.
            foreach (var card in OrderCardViewModels.Where(x => x.SentTime != DateTime.MinValue))
            {
                // The difference is taken against UtcNow, so SentTime is treated as UTC. Minutes
                // are total and not capped at 59, so 3725 seconds show as 62:05.
                var elapsed = DateTime.UtcNow - card.SentTime;
                card.OrderTimeText = $"{(int)elapsed.TotalMinutes}:{elapsed.Seconds:00}";
            }
        }

        private void BumpBarViewModelOnPageRequested(object sender, EventArgs e)
        {
            // The bump bar holds the page index; this view copies it and renumbers the cards.
            CurrentPageIndex = BumpBarViewModel.PageIndex;
            UpdateBumpTargets();
        }

        private void BumpBarViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DisplayingViewType is mirrored from the bump bar; its other changes are
            // ignored.
            if (e.PropertyName == nameof(IBumpBarViewModel.DisplayingViewType))
            {
                DisplayingViewType = BumpBarViewModel.DisplayingViewType;
            }
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // Stopping the timer ends the ticks that would keep rewriting the cards' time text.
            _orderTimer.Stop();
            BumpBarViewModel.NextPageRequested -= BumpBarViewModelOnPageRequested;
            BumpBarViewModel.PreviousPageRequested -= BumpBarViewModelOnPageRequested;
            BumpBarViewModel.PropertyChanged -= BumpBarViewModelOnPropertyChanged;
            // The bump bar is disposed here, so this view owns it.
            BumpBarViewModel.Dispose();
            foreach (var card in OrderCardViewModels)
            {
                card.Dispose();
            }

            _isDisposed = true;
        }
    }
}
