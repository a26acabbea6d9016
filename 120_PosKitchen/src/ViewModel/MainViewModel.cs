/*
 * Drives the kitchen screen's child view models from the events of one IMainModel. The constructor
 * subscribes to the model's Initialized and UpdateEventData events, and both handlers run their
 * work on the UI dispatcher. On initialization it applies size and touch settings, builds the
 * display views the first time and refreshes their settings on later calls. Every data event then
 * runs Refresh, which updates the displays, the key-ingredient summary, the summary when shown,
 * and the status bar. The status bar always mirrors the primary display. Dispose detaches the
 * events and disposes the displays and the model, which this class owns.
 */
using System;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Base;
using Pos.Common.Mvvm.Dispatcher;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    /// The kitchen screen: once the kitchen state is read it creates the primary view (order cards
    /// or items, as the view is set up) and, in split screen, the secondary one, hands them to the
    /// keyboard, and refreshes them, the key-ingredient summary and the status bar on each event.
    /// </summary>
    public class MainViewModel : ComputedBindableBase, IMainViewModel
    {
        private readonly IItemFactory _itemFactory;
        private readonly ILogger<IMainViewModel> _logger;
        private readonly IMainModel _model;
        private readonly IOrderCardFactory _orderCardFactory;
        /// <summary>
        /// Null means no custom size; ModelOnInitialized maps a model value of zero or less to
        /// null.
        /// </summary>
        private double? _customHeight;
        private double? _customWidth;
        private bool _isDisposed;
        /// <summary>
        /// Null until the model's first Initialized event; Refresh returns early while it is null.
        /// </summary>
        private IDisplayViewModel _primaryDisplayViewModel;
        /// <summary>
        /// Stays null when split screen is off, so every use goes through a null-conditional call.
        /// </summary>
        private IDisplayViewModel _secondaryDisplayViewModel;

        public MainViewModel(ILogger<IMainViewModel> logger, IMainModel model, IOrderCardFactory orderCardFactory, IItemFactory itemFactory,
            IDialogViewModel dialogViewModel, IKeyboardViewModel keyboardViewModel, IKeyIngredientSummaryViewModel keyIngredientSummaryViewModel,
            IRecallOrderViewModel recallOrderViewModel, IDisplayStatusBarViewModel statusBarViewModel, ISummaryDisplayViewModel summaryViewModel)
        {
            _logger = logger;
            _model = model;
            _orderCardFactory = orderCardFactory;
            _itemFactory = itemFactory;
            DialogViewModel = dialogViewModel;
            KeyboardViewModel = keyboardViewModel;
            KeyIngredientSummaryViewModel = keyIngredientSummaryViewModel;
            RecallOrderViewModel = recallOrderViewModel;
            StatusBarViewModel = statusBarViewModel;
            SummaryViewModel = summaryViewModel;

            // Both handlers are removed in Dispose.
            _model.Initialized += ModelOnInitialized;
            _model.UpdateEventData += ModelOnUpdateEventData;
        }

        public double? CustomHeight { get => _customHeight; set => SetProperty(ref _customHeight, value); }
        public double? CustomWidth { get => _customWidth; set => SetProperty(ref _customWidth, value); }
        public IDialogViewModel DialogViewModel { get; }
        public bool IsTouchScreenEnabled => _model.IsTouchScreenEnabled;
        public IKeyboardViewModel KeyboardViewModel { get; }
        public IKeyIngredientSummaryViewModel KeyIngredientSummaryViewModel { get; }
        public IDisplayViewModel PrimaryDisplayViewModel { get => _primaryDisplayViewModel; private set => SetProperty(ref _primaryDisplayViewModel, value); }
        public IRecallOrderViewModel RecallOrderViewModel { get; }
        public IDisplayViewModel SecondaryDisplayViewModel { get => _secondaryDisplayViewModel; private set => SetProperty(ref _secondaryDisplayViewModel, value); }
        public IDisplayStatusBarViewModel StatusBarViewModel { get; }
        public ISummaryDisplayViewModel SummaryViewModel { get; }

        /// <summary>
        /// Chooses the factory by mode: item displays for line-item mode, order-card displays
        /// otherwise, both built for the model's current orientation. The cast gives the
        /// conditional expression a common type.
        /// </summary>
        private IDisplayViewModel CreateDisplayViewModel(bool isPrimary, bool isLineItemMode)
        {
            return isLineItemMode
                ? (IDisplayViewModel)_itemFactory.CreateItemDisplayViewModel(isPrimary, _model.ViewOrientation)
                : _orderCardFactory.CreateOrderCardDisplayViewModel(isPrimary, _model.ViewOrientation);
        }

        private void ModelOnInitialized(object sender, EventArgs e)
        {
            // The work runs through DispatcherService so that bindings see these property changes
            // on the dispatcher thread.
            DispatcherService.Invoke(() =>
            {
                // A size of zero or less counts as unset: a model CustomHeight of 0 becomes null,
                // while 720 stays 720.
                CustomHeight = _model.CustomHeight > 0 ? _model.CustomHeight : (double?)null;
                CustomWidth = _model.CustomWidth > 0 ? _model.CustomWidth : (double?)null;
                // IsTouchScreenEnabled reads through to the model and has no setter, so its change
                // is announced by hand.
                OnPropertyChanged(nameof(IsTouchScreenEnabled));

                // The views are created once; on a later connection they read their settings again.
                if (PrimaryDisplayViewModel == null)
                {
                    PrimaryDisplayViewModel = CreateDisplayViewModel(true, _model.IsPrimaryViewLineItemMode);
                    // Only the primary display is watched, because the status bar describes the
                    // primary display alone.
                    PrimaryDisplayViewModel.PropertyChanged += PrimaryDisplayViewModelOnPropertyChanged;
                    SecondaryDisplayViewModel = _model.IsSplitScreenEnabled ? CreateDisplayViewModel(false, _model.IsSecondaryViewLineItemMode) : null;
                    // The keyboard gets both displays once they exist; the secondary one may be
                    // null.
                    KeyboardViewModel.UpdateProperties(PrimaryDisplayViewModel, SecondaryDisplayViewModel);
                }
                else
                {
                    PrimaryDisplayViewModel.UpdateProperties();
                    SecondaryDisplayViewModel?.UpdateProperties();
                }

                KeyIngredientSummaryViewModel.UpdateProperties();
                StatusBarViewModel.UpdateProperties();
                SummaryViewModel.UpdateProperties();
                // Refresh runs last, so the displays load current data with the settings just
                // read.
                Refresh();
            });
        }

        private void ModelOnUpdateEventData(object sender, EventArgs e)
        {
            DispatcherService.Invoke(Refresh);
        }

        private void Refresh()
        {
            // Data events can come before Initialized; with no display yet there is nothing to
            // update.
            if (PrimaryDisplayViewModel == null)
            {
                return;
            }

            PrimaryDisplayViewModel.Update();
            SecondaryDisplayViewModel?.Update();
            KeyIngredientSummaryViewModel.Update();
            // The summary is updated only while it is shown.
            if (SummaryViewModel.Show)
            {
                SummaryViewModel.Update();
            }

            // The status bar is set after the displays update, so it reads their new page and
            // order counts.
            UpdateStatusBar();
        }

        private void PrimaryDisplayViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only paging and count changes move the status bar; other display property changes
            // are ignored.
            if (e.PropertyName == nameof(IDisplayViewModel.CurrentPageIndex) || e.PropertyName == nameof(IDisplayViewModel.PageCount) ||
                e.PropertyName == nameof(IDisplayViewModel.OrderCount) || e.PropertyName == nameof(IDisplayViewModel.LastItemPosition))
            {
                UpdateStatusBar();
            }
        }

        private void UpdateStatusBar()
        {
            // The status bar always describes the primary display, whichever display is active.
            var view = PrimaryDisplayViewModel;
            StatusBarViewModel.UpdateProperties(view.CurrentPageIndex, view.PageCount, view.OrderCount, view.FirstItemPosition, view.LastItemPosition, view.ViewType);
        }

        public void Dispose()
        {
            // A second call returns here, so the model and the displays are disposed only once.
            if (_isDisposed)
            {
                return;
            }

            _model.Initialized -= ModelOnInitialized;
            _model.UpdateEventData -= ModelOnUpdateEventData;
            PrimaryDisplayViewModel?.Dispose();
            SecondaryDisplayViewModel?.Dispose();
            // The model is disposed here as well, so it must not be shared with an owner that
            // outlives this view model.
            _model.Dispose();
            _isDisposed = true;
        }
    }
}
