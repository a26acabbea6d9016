/*
 * Turns key presses from the WPF keyboard, a Windows Forms key-up handler and serial kitchen
 * keypads into kitchen actions. Each source turns its key into a value, looks up an IKeyModel in
 * the model's KeyModelsByKeyValue table, chooses the primary or secondary display and calls
 * HandleAction. HandleAction drives that display's bump bar view model, or the recall order view
 * model when the recall view is showing. UpdateProperties must run before any key is handled,
 * because it supplies both display view models and subscribes to the serial keypads; until then
 * the primary display is null. Which screen is active lives only in the IsActive flags of the two
 * display view models, and SetActiveKitchenView is the only place in this code that changes them.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Syrator.Hardware.Kitchen.Keypad;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Common.Mvvm.Commands;
using Pos.Kitchen.Interfaces.EventArguments;
using Pos.Kitchen.Interfaces.Models;
using Pos.Kitchen.Interfaces.ViewModels;
using Pos.Windows;

namespace Pos.Kitchen.ViewModel
{
    /// <summary>
    ///     Handles USB keyboard.
    /// </summary>
    public class KeyboardViewModel : Common.Mvvm.Base.ComputedBindableBase, IKeyboardViewModel
    {
        #region Fields

        /// <summary>
        /// Created on first read of KeyDownCommand and then reused.
        /// </summary>
        private DelegateCommand _keyDownCommand;

        private readonly ILogger<IKeyboardViewModel> _logger;
        private readonly IKeyboardModel _model;

        /// <summary>
        /// Supplied by UpdateProperties. Routing and action code below read it without a null
        /// check.
        /// </summary>
        private IDisplayViewModel _primaryDisplayViewModel;
        private readonly IRecallOrderViewModel _recallOrderViewModel;

        /// <summary>
        /// May be null on a single-display setup. GetActiveDisplayView, GetDisplayViewModelById and
        /// the split-routing test in GetTargetDisplayViewModel check for that.
        /// </summary>
        private IDisplayViewModel _secondaryDisplayViewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Set only by Dispose. Nothing else in this class reads it except the repeated-dispose
        /// check.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public DelegateCommand KeyDownCommand
        {
            get { return _keyDownCommand ?? (_keyDownCommand = new DelegateCommand(KeyDownExecuted)); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised for every keyboard key before the action lookup, whether or not the key maps to
        /// an action. Serial keypad presses do not raise it.
        /// </summary>
        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        #endregion

        #region Constructors

        public KeyboardViewModel(ILogger<IKeyboardViewModel> logger, IKeyboardModel model, IRecallOrderViewModel recallOrderViewModel)
        {
            _logger = logger;
            _model = model;
            _recallOrderViewModel = recallOrderViewModel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A numbered key acts only when the display shows the order card or order summary view.
        /// Other views ignore it.
        /// </summary>
        private void Bump(int bumpNumber, IDisplayViewModel displayViewModel)
        {
            if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard ||
                displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary)
            {
                displayViewModel.BumpBarViewModel.Bump(bumpNumber);
            }
        }

        private ILogger<T> CreateLogger<T>()
        {
            var loggerFactory = PosApp.ServiceProvider.GetRequiredService<ITerminalLoggerFactory>();
            return loggerFactory.CreateLogger<T>();
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }

        public void Dispose()
        {
            // A second call logs an error and throws ObjectDisposedException. Dispose(bool) does
            // no cleanup here, so this flag is the only state that changes.
            if (IsDisposed)
            {
                _logger.LogError("KeyboardViewModel object has called disposed multiple times");
                throw new ObjectDisposedException(nameof(KeyboardViewModel));
            }

            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The primary wins unless it is inactive and a secondary exists. With no secondary, the
        /// primary is returned even when inactive.
        /// </summary>
        private IDisplayViewModel GetActiveDisplayView()
        {
            if (_primaryDisplayViewModel.IsActive == false && _secondaryDisplayViewModel != null)
            {
                return _secondaryDisplayViewModel;
            }

            return _primaryDisplayViewModel;
        }

        /// <summary>
        ///     Adjust character for proper key lookup
        /// </summary>
        /// <param name="keyEventArgs"></param>
        /// <returns></returns>
        private int GetAsciiKeyValue(KeyEventArgs keyEventArgs)
        {
            // Starts from the Windows virtual-key code of the WPF key. For letters, those codes
            // are the uppercase ASCII values 'A'..'Z'.
            var adjust = 0;

            if (keyEventArgs.Key >= Key.A && keyEventArgs.Key <= Key.Z)
            {
                //lowercase is used when CAPS LOCK is not on and SHIFT is not pressed
                var isCapsLock = System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.CapsLock);
                var isShift = (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
                // Only the case with neither Shift nor Caps Lock lowers the letter. For example,
                // Key.A gives 0x41 + 0x20 = 0x61 ('a'). Shift together with Caps Lock stays
                // uppercase.
                if ((isShift == false) && (isCapsLock == false))
                {
                    var lower = 0x20;
                    adjust = lower;
                }
            }

            if (keyEventArgs.Key >= Key.NumPad0 && keyEventArgs.Key <= Key.NumPad9)
            {
                // Number-pad virtual keys start at 0x60, so subtracting 0x30 maps NumPad0..NumPad9
                // to '0'..'9'. That is the same value as the top-row digits.
                adjust = -0x30;
            }

            // Every other key passes through as its raw virtual-key code.
            return KeyInterop.VirtualKeyFromKey(keyEventArgs.Key) + adjust;
        }

        private IDisplayViewModel GetDisplayViewModelById(int viewId)
        {
            // Any id that is not the secondary's, including any id when there is no secondary,
            // falls back to the primary display.
            if (_secondaryDisplayViewModel != null && _secondaryDisplayViewModel.ViewId == viewId)
            {
                return _secondaryDisplayViewModel;
            }

            return _primaryDisplayViewModel;
        }

        public IKeyModel GetKeyModel(int keyValue)
        {
            // The int is cast to char to match the table's key type. A key with no entry returns
            // null, and every caller treats null as no action.
            var asciiKeyValue = (char) keyValue;
            if (_model.KeyModelsByKeyValue.TryGetValue(asciiKeyValue, out var result))
            {
                return result;
            }

            return null;
        }

        public IDisplayViewModel GetTargetDisplayViewModel(IKeyModel keyModel)
        {
            if (_model.HasDualKeypadConfiguration)
            {
                // With two keypads, each key model carries the ViewId of the screen it belongs to.
                return GetDisplayViewModelById(keyModel.ViewId);
            }

            //With Show-All toggle disabled and primary screen has Order Card and secondary screen has Order Summary, 
            //need to handle forward the correct command to display view properly
            if (_model.IsToggleActiveViewsEnabled == false &&
                _secondaryDisplayViewModel != null &&
                _primaryDisplayViewModel is IOrderCardDisplayViewModel orderCardViewModel &&
                keyModel.ActionType >= Interfaces.Enums.KitchenActionType.BumpCellOne &&
                keyModel.ActionType <= Interfaces.Enums.KitchenActionType.BumpCellSixteen)
            {
                // The action's numeric enum value is compared directly with the number of card
                // cells, so this routing depends on bump action values matching cell numbers. For
                // example, with 2 rows × 4 columns = 8 cells, an action whose value is 9 goes to
                // the secondary display.
                var orderCardDisplayItemCount = orderCardViewModel.RowCount * orderCardViewModel.ColumnCount;
                return ((int) keyModel.ActionType <= orderCardDisplayItemCount) ? _primaryDisplayViewModel : _secondaryDisplayViewModel;
            }

            // Otherwise the key goes to whichever display is currently active.
            return GetActiveDisplayView();
        }

        /// <summary>
        ///     Execute key action.
        /// </summary>
        /// <param name="keyModel">The key model.</param>
        public void HandleAction(IKeyModel keyModel)
        {
            // Actions with no case below, such as Cancel outside the recall view, do nothing.
            var displayViewModel = GetTargetDisplayViewModel(keyModel);

            if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.RecallOrder)
            {
                // The recall view takes over every key, and actions go to the single recall order
                // view model whichever display was targeted.
                HandleActionInRecallOrderView(_recallOrderViewModel, keyModel.ActionType);
                return;
            }

            switch (keyModel.ActionType)
            {
                case Interfaces.Enums.KitchenActionType.BumpCellOne:
                    Bump(1, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellTwo:
                    Bump(2, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellThree:
                    Bump(3, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFour:
                    Bump(4, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFive:
                    Bump(5, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellSix:
                    Bump(6, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellSeven:
                    Bump(7, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellEight:
                    Bump(8, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellNine:
                    Bump(9, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellTen:
                    Bump(10, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellEleven:
                    Bump(11, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellTwelve:
                    Bump(12, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellThirteen:
                    Bump(13, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFourteen:
                    Bump(14, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFifteen:
                    Bump(15, displayViewModel);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellSixteen:
                    Bump(16, displayViewModel);
                    break;
                // ToggleSummary switches between the card view and the summary-with-key-ingredients
                // view. It is ignored in every other view.
                case Interfaces.Enums.KitchenActionType.ToggleSummary:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard ||
                        displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummaryWithKeyIngredients)
                    {
                        // Runs the bump bar's SummaryCommand with a null parameter. What the
                        // toggle does is left to that command.
                        displayViewModel.BumpBarViewModel.SummaryCommand.Execute(null);
                    }
                    break;
                case Interfaces.Enums.KitchenActionType.FireItem:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary)
                    {
                        // Firing an item applies only in the summary view, where a single order
                        // item is selected.
                        displayViewModel.BumpBarViewModel.FireSelectedOrderItem();
                    }
                    break;
                case Interfaces.Enums.KitchenActionType.NextPage:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary ||
                        displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard)
                    {
                        displayViewModel.BumpBarViewModel.PageDownCommand.Execute(null);
                    }
                    break;
                case Interfaces.Enums.KitchenActionType.PreviousPage:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary ||
                        displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard)
                    {
                        displayViewModel.BumpBarViewModel.PageUpCommand.Execute(null);
                    }
                    break;
                // On a split-screen card view with a single keypad and without Show-All toggling,
                // ScrollDown moves focus to the secondary screen instead of scrolling. This path
                // expects a secondary view to exist.
                case Interfaces.Enums.KitchenActionType.ScrollDown:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary)
                    {
                        displayViewModel.BumpBarViewModel.MoveDownCommand.Execute(null);
                    }
                    else if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard &&
                             displayViewModel.IsSplitScreenEnabled &&
                             _model.HasDualKeypadConfiguration == false && _model.IsToggleActiveViewsEnabled == false)
                    {
                        SetActiveKitchenView(_secondaryDisplayViewModel.ViewId);
                    }
                    break;
                // This mirrors ScrollDown: on a split-screen card view, ScrollUp hands focus back to
                // the primary screen.
                case Interfaces.Enums.KitchenActionType.ScrollUp:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary)
                    {
                        displayViewModel.BumpBarViewModel.MoveUpCommand.Execute(null);
                    }
                    else if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard &&
                             displayViewModel.IsSplitScreenEnabled &&
                             _model.HasDualKeypadConfiguration == false && _model.IsToggleActiveViewsEnabled == false)
                    {
                        SetActiveKitchenView(_primaryDisplayViewModel.ViewId);
                    }
                    break;
                case Interfaces.Enums.KitchenActionType.RecallLastBumpedOrder:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary)
                    {
                        // The two checks are separate ifs, but a display has one view type, so at
                        // most one recall runs: the last item in summary view, or the last order
                        // in card view.
                        displayViewModel.BumpBarViewModel.RecallLastOrderItem();
                    }
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard)
                    {
                        displayViewModel.BumpBarViewModel.RecallLastOrder();
                    }
                    break;
                case Interfaces.Enums.KitchenActionType.RecallOrder:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard)
                    {
                        // In card view this runs the bump bar's RecallCommand. In summary view,
                        // RecallOrder does the same as RecallLastBumpedOrder.
                        displayViewModel.BumpBarViewModel.RecallCommand.Execute(null);
                    }
                    else if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary)
                    {
                        displayViewModel.BumpBarViewModel.RecallLastOrderItem();
                    }
                    break;
                // ToggleActiveView only swaps screens when Show-All toggling is enabled. It flips to
                // whichever view is not active at the moment and expects a secondary view to
                // exist.
                case Interfaces.Enums.KitchenActionType.ToggleActiveView:
                    if (displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderSummary ||
                        displayViewModel.DisplayingViewType == Interfaces.Enums.DisplayViewType.OrderCard)
                    {
                        if (_model.IsToggleActiveViewsEnabled)
                        {
                            // With a secondary present, this picks the screen that is not active
                            // and passes its id, so SetActiveKitchenView always finds a switch to
                            // make.
                            var nextActiveDisplayViewModel = _primaryDisplayViewModel.IsActive ? _secondaryDisplayViewModel : _primaryDisplayViewModel;
                            SetActiveKitchenView(nextActiveDisplayViewModel.ViewId);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// In the recall view, item keys 1–16 select rows, Cancel closes the view, RecallOrder
        /// recalls the selected order, and the move keys scroll. All other actions are ignored.
        /// </summary>
        private void HandleActionInRecallOrderView(IRecallOrderViewModel recallOrderViewModel, Interfaces.Enums.KitchenActionType actionType)
        {
            // Row numbers go straight to SelectRow, with no display routing or grid-size check.
            switch (actionType)
            {
                case Interfaces.Enums.KitchenActionType.BumpCellOne:
                    recallOrderViewModel.SelectRow(1);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellTwo:
                    recallOrderViewModel.SelectRow(2);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellThree:
                    recallOrderViewModel.SelectRow(3);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFour:
                    recallOrderViewModel.SelectRow(4);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFive:
                    recallOrderViewModel.SelectRow(5);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellSix:
                    recallOrderViewModel.SelectRow(6);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellSeven:
                    recallOrderViewModel.SelectRow(7);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellEight:
                    recallOrderViewModel.SelectRow(8);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellNine:
                    recallOrderViewModel.SelectRow(9);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellTen:
                    recallOrderViewModel.SelectRow(10);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellEleven:
                    recallOrderViewModel.SelectRow(11);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellTwelve:
                    recallOrderViewModel.SelectRow(12);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellThirteen:
                    recallOrderViewModel.SelectRow(13);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFourteen:
                    recallOrderViewModel.SelectRow(14);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellFifteen:
                    recallOrderViewModel.SelectRow(15);
                    break;
                case Interfaces.Enums.KitchenActionType.BumpCellSixteen:
                    recallOrderViewModel.SelectRow(16);
                    break;
                case Interfaces.Enums.KitchenActionType.Cancel:
                    recallOrderViewModel.CloseExecuted();
                    break;
                case Interfaces.Enums.KitchenActionType.RecallOrder:
                    recallOrderViewModel.RecallOrderExecuted();
                    break;
                case Interfaces.Enums.KitchenActionType.ScrollDown:
                    recallOrderViewModel.ScrollDownExecuted();
                    break;
                case Interfaces.Enums.KitchenActionType.ScrollUp:
                    recallOrderViewModel.ScrollUpExecuted();
                    break;
            }
        }

        /// <summary>
        /// Queues the lookup and action through DispatcherService.BeginInvoke and returns before
        /// they run. Serial key codes are looked up unchanged, without the letter-case or
        /// number-pad adjustment applied to keyboard keys.
        /// </summary>
        private void HandleEventWithDispatcher(SerialKitchenKeypadEventArgs e)
        {
            Common.Mvvm.Dispatcher.DispatcherService.BeginInvoke(
                () =>
                {
                    var keyModel = GetKeyModel(e.KeyCode);
                    // Unmapped serial keys are dropped silently, with no log entry.
                    if (keyModel == null)
                    {
                        return;
                    }

                    _logger.LogDebug($"HandleEventWithDispatcher : {e.KeyCode} {keyModel.ActionType}");
                    HandleAction(keyModel);
                }
            );
        }

        private void KeyDownExecuted(object param)
        {
            // The command parameter is cast directly, so anything other than a WPF KeyEventArgs
            // throws InvalidCastException.
            var keyEventArgs = (KeyEventArgs) param;
            // Subscribers are notified before the key is translated, so they also see keys that
            // map to no action.
            RaiseKeyPressedEvent(keyEventArgs);

            var key = GetAsciiKeyValue(keyEventArgs);

            var keyModel = GetKeyModel(key);
            if (keyModel != null)
            {
                HandleAction(keyModel);
            }
        }

        /// <summary>
        /// Both serial keypad handlers take the same dispatcher path. Which keypad a press came
        /// from matters only through the key model's ViewId in a dual-keypad setup.
        /// </summary>
        private void PrimarySerialKeypadOnPressed(object sender, SerialKitchenKeypadEventArgs e)
        {
            HandleEventWithDispatcher(e);
        }

        private void RaiseKeyPressedEvent(KeyEventArgs keyEventArgs)
        {
            KeyPressed?.Invoke(this, new KeyPressedEventArgs(keyEventArgs));
        }

        private void RaiseKeyPressedEvent(System.Windows.Forms.KeyEventArgs keyEventArgs)
        {
            KeyPressed?.Invoke(this, new KeyPressedEventArgs(keyEventArgs));
        }

        private void SecondarySerialKeypadOnKeyPressed(object sender, SerialKitchenKeypadEventArgs e)
        {
            HandleEventWithDispatcher(e);
        }

        /// <summary>
        /// Switches only when viewId names the view that is currently inactive. For example, with
        /// the primary active, the secondary's id flips both flags, while the primary's own id
        /// changes nothing. The first branch requires a non-null secondary.
        /// </summary>
        private void SetActiveKitchenView(int viewId)
        {
            if (_primaryDisplayViewModel.IsActive)
            {
                if (_secondaryDisplayViewModel.ViewId == viewId)
                {
                    _primaryDisplayViewModel.IsActive = false;
                    _secondaryDisplayViewModel.IsActive = true;
                }
            }
            else
            {
                if (_primaryDisplayViewModel.ViewId == viewId)
                {
                    _secondaryDisplayViewModel.IsActive = false;
                    _primaryDisplayViewModel.IsActive = true;
                }
            }
        }

        /// <summary>
        ///     Update the keyboard properties from the key configuration file.
        /// </summary>
        public void UpdateProperties(IDisplayViewModel primaryDisplayViewModel, IDisplayViewModel secondaryDisplayViewModel)
        {
            // Configuration is reloaded first, so the keypad type checks and key table reflect the
            // current file.
            _model.UpdateProperties();
            _primaryDisplayViewModel = primaryDisplayViewModel;
            _secondaryDisplayViewModel = secondaryDisplayViewModel;

            if (_model.IsPrimaryKeypadTypeSerial)
            {
                // Removing the handler before adding it means repeated UpdateProperties calls
                // leave one subscription instead of stacking handlers.
                _model.PrimarySerialKeypad.KeyPressed -= PrimarySerialKeypadOnPressed;
                _model.PrimarySerialKeypad.KeyPressed += PrimarySerialKeypadOnPressed;
            }

            // The secondary keypad is checked for null before use, while the primary serial keypad
            // is assumed to exist once its type is serial.
            if ((_model.SecondarySerialKeypad != null) && _model.IsSecondaryKeypadTypeSerial)
            {
                _model.SecondarySerialKeypad.KeyPressed -= SecondarySerialKeypadOnKeyPressed;
                _model.SecondarySerialKeypad.KeyPressed += SecondarySerialKeypadOnKeyPressed;
            }
        }

        /// <summary>
        /// Acts only on keys that arrive while the main WPF window lacks keyboard focus. Its raw
        /// KeyValue is looked up without the adjustment GetAsciiKeyValue makes.
        /// </summary>
        private void UserActivityHookOnKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // always deal with the primary window first
            if (System.Windows.Application.Current.MainWindow != null && System.Windows.Application.Current.MainWindow.IsKeyboardFocusWithin)
            {
                return;
            }

            RaiseKeyPressedEvent(e);

            var keyModel = GetKeyModel(e.KeyValue);
            if (keyModel != null)
            {
                HandleAction(keyModel);
            }
            else
            {
                // Only keys that map to no action are marked handled. Mapped keys run their action
                // and are left unhandled.
                e.Handled = true;
            }
        }

        #endregion
    }
}
