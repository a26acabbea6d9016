/*
 * Handles the order-entry window's button commands. It declares the window's shared state, lists
 * the button behaviors the window accepts, and routes each behavior and its parameter text to a
 * handler. ProcessCommand is the single dispatcher: it stops barcode scans from reaching the
 * window while the outermost command runs, and it resubscribes when that command returns or
 * throws. Handlers report their outcome by writing _lastFunctionResult, and many set it to Failure
 * first so that any early return reads as a failure. The panel handlers accept an XML string, a
 * script object array or a single id, and all of them funnel into one IdList overload that
 * creates, shows and hides panels. The lane, menu and kitchen load-balancing handlers open a
 * button chooser when their configured id is zero or a prompt is requested.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Syrator.Core;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Hardware.BarCodeReader;
using Syrator.Hardware.Msr;
using Syrator.Integration.OrderEvents;
using Syrator.Integration.Settings;
using Syrator.Settings.Common;
using Syrator.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Common;
using Pos.CompCard;
using Pos.Core;
using Pos.Geocoding;
using Pos.Hardware;
using Pos.Hardware.Devices;
using Pos.Historical;
using Pos.Settings;
using Pos.Settings.Layout;
using Pos.Settings.Layout.Buttons;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.State;
using Pos.State.Ordering.Calculation;
using Pos.State.Processing;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Eventing;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.OrderConfirmationDisplay;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.OperationHandlers;
using Pos.Windows.Ordering.PosActions;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.ViewModels;
using Button = System.Windows.Controls.Button;
using Debug = System.Diagnostics.Debug;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        private bool _userSelectedToOverrideExistingPromo;
        /// <summary>
        /// Same value as the Win32 DBT_DEVICEARRIVAL event code, which arrives in the wParam of a
        /// WM_DEVICECHANGE message when a device is attached.
        /// </summary>
        public const int DEVICE_ARRIVAL = 0x8000;

        /// <summary>
        /// Same value as the Win32 DBT_DEVICEREMOVECOMPLETE event code, sent in the wParam of
        /// WM_DEVICECHANGE after a device has been removed.
        /// </summary>
        public const int DEVICE_REMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Win32 system command value for closing a window, carried in the wParam of a
        /// WM_SYSCOMMAND message.
        /// </summary>
        public const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Win32 message number the system sends when hardware is added or removed; DEVICE_ARRIVAL
        /// and DEVICE_REMOVECOMPLETE are the event codes that come with it.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// Win32 message number for window-menu and title-bar commands such as SC_CLOSE.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;

        private bool _abortCurrentBehavior;

        private UserActivityHook _activityHook;

        private BarCodeReader _barCodeReader;

        private int _currentModifierCodeId;

        private CustomerDisplayWindow _customerDisplayWindow;

        private DeferredFlowViewModel _deferredFlowViewModel;

        private IOrderConfirmationDisplayConfigurationViewModel _orderConfirmationDisplayConfigurationViewModel;

        private bool _electronicReceiptOnClose;

        private IntPtr _handle;

        private static OrderingMainView _instance;

        private DispatcherTimer _inactivityTimer;

        private IIntegrationSettingsFactory _integrationSettingsFactory;

        private bool _isPromptedForReceipt;

        private readonly ItemComboOrderingTracker _itemComboOrderingTracker;

        private readonly ItemPriceCalculator _itemPriceCalculator;

        /// <summary>
        /// Outcome of the most recent handler. Some handlers below leave it untouched on some
        /// paths, so a caller that reads it after such a path sees whatever the previous command
        /// left.
        /// </summary>
        private FunctionResult _lastFunctionResult;

        /// <summary>
        /// ChangeItemSize sets this to -1 after every resize attempt.
        /// </summary>
        private int _lastOrderItemId;

        private MagStripeReader _magStripeReader;

        private const int _maxMessageLength = 200;

        /// <summary>
        /// Current menu; ChangeMenu replaces it, and AddPanelsToScreen passes it to each newly
        /// created UIPanel.
        /// </summary>
        protected Menu _menu;

        private bool _needsInitialization;

        private UIOrderList _orderList;

        private bool _printReceiptOnClose;

        /// <summary>
        /// Nesting depth of ProcessCommand calls; ProcessCommand unsubscribes the barcode reader
        /// when this leaves zero and resubscribes it when the count returns to zero.
        /// </summary>
        private int _processCommandRecursionCount;

        private string _quantityDigits;

        /// <summary>
        /// Screen being shown; AddPanelsToScreen uses its Id when building panels and records each
        /// added panel on it.
        /// </summary>
        protected Screen _screen;

        private int _screenTimeoutSeconds;

        private readonly ScriptHost _scripting;

        private SmartSelectController _smartSelectController;

        private IntPtr _usbEventHandle;

        private IPaymentDeviceEventListener _paymentDeviceEventListener;

        private bool _removingTableSelection;

        private readonly IConversationalOrderingHandler _conversationalOrderingHandler;

        /// <summary>
        /// Imports the WinINet function that reports whether the machine has an internet
        /// connection; the out parameter receives connection-type flags and the second argument is
        /// reserved.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Returns true for the behaviors this window accepts and false for every other value,
        /// including NotSet; derived windows can override it to widen or narrow the set.
        /// ProcessCommand does not call this method, so the two lists are kept separately:
        /// EditSentItems and FinishFutureOrder, for example, are dispatched there but not listed
        /// here.
        /// </summary>
        protected virtual bool IsSupportedBehavior(ButtonBehavior behavior)
        {
            switch (behavior)
            {
                case ButtonBehavior.ItemSale:
                case ButtonBehavior.Quantity:
                case ButtonBehavior.ModifierCode:
                case ButtonBehavior.OpenPanels:
                case ButtonBehavior.LookupCustomer:
                case ButtonBehavior.Discount:
                case ButtonBehavior.Surcharge:
                case ButtonBehavior.Repeat:
                case ButtonBehavior.SmartSelect:
                case ButtonBehavior.SmartItem:
                case ButtonBehavior.NextPerson:
                case ButtonBehavior.Note:
                case ButtonBehavior.NewCustomer:
                case ButtonBehavior.EditCustomer:
                case ButtonBehavior.ClearNote:
                case ButtonBehavior.CheckGiftCardBalance:
                case ButtonBehavior.ClearCustomer:
                case ButtonBehavior.Clear:
                case ButtonBehavior.Delete:
                case ButtonBehavior.Modify:
                case ButtonBehavior.NameOrder:
                case ButtonBehavior.OrderItem:
                case ButtonBehavior.ClearSelectedItems:
                case ButtonBehavior.DeleteAll:
                case ButtonBehavior.NewOrder:
                case ButtonBehavior.OrderMenuItem:
                case ButtonBehavior.Substitute:
                case ButtonBehavior.CloseOrder:
                case ButtonBehavior.SendOrder:
                case ButtonBehavior.ExecuteScript:
                case ButtonBehavior.Tender:
                case ButtonBehavior.ExecuteMacro:
                case ButtonBehavior.Destination:
                case ButtonBehavior.CreditCard:
                case ButtonBehavior.Deposit:
                case ButtonBehavior.EqualPayments:
                case ButtonBehavior.Combo:
                case ButtonBehavior.ChangeSeat:
                case ButtonBehavior.OrderWeightedItems:
                case ButtonBehavior.PromotionCode:
                case ButtonBehavior.ManagePaymentDevice:
                case ButtonBehavior.EnsureItemsSelected:
                case ButtonBehavior.ShowMessage:
                case ButtonBehavior.Promotion:
                case ButtonBehavior.SendWithDestination:
                case ButtonBehavior.OrderItemBySKU:
                case ButtonBehavior.AdjustPayment:
                case ButtonBehavior.PrintMemberSummary:
                case ButtonBehavior.ChangeLane:
                case ButtonBehavior.ClearCurrentParty:
                case ButtonBehavior.RewardHistory:
                case ButtonBehavior.CompCard:
                case ButtonBehavior.RedeemRewards:
                case ButtonBehavior.PaymentDevice:
                case ButtonBehavior.ExecutePaymentDeviceAction:
                case ButtonBehavior.Charity:
                case ButtonBehavior.SaveCardToParty:
                case ButtonBehavior.CheckMember:
                case ButtonBehavior.SetGuestCount:
                case ButtonBehavior.SetPartyContactData:
                case ButtonBehavior.ChangeItemSize:
                case ButtonBehavior.ChangeMenu:
                case ButtonBehavior.NameParty:
                case ButtonBehavior.SendParty:
                case ButtonBehavior.DynamicIncludedModifier:
                case ButtonBehavior.SetFutureOrder:
                case ButtonBehavior.SetFutureOrderParameters:
                case ButtonBehavior.OrderModifier:
                case ButtonBehavior.PrintLastOrderCreditDrafts:
                case ButtonBehavior.BreakCombo:
                case ButtonBehavior.ElectronicReceipt:
                case ButtonBehavior.OtherTender:
                case ButtonBehavior.ControlPanel:
                case ButtonBehavior.ReprioritizeKitchenOrder:
                case ButtonBehavior.ChangeKitchenLoadBalancing:
                case ButtonBehavior.SendOrderItems:
                case ButtonBehavior.SelectCombo:
                case ButtonBehavior.VehicleID:
                // Unused counts as supported here, but ProcessCommand answers it only with a
                // no-longer-supported message.
                case ButtonBehavior.Unused:
                case ButtonBehavior.EnterLoyaltyCode:
                case ButtonBehavior.SelectOrder:
                case ButtonBehavior.OpenPanelsWithSavedReturn:
                case ButtonBehavior.RestorePanels:
                case ButtonBehavior.MakeCombo:
                case ButtonBehavior.Discount2:
                case ButtonBehavior.OrderComboItem:
                case ButtonBehavior.ClaimOrderConfirmationDisplay:
                case ButtonBehavior.OverrideOrderConfirmationDisplay:
                case ButtonBehavior.ShowOrderConfirmationDisplayConfigScreen:
                case ButtonBehavior.ShowOpenOrdersScreen:
                case ButtonBehavior.EnableAggregateOrders:
                case ButtonBehavior.DisableAggregateOrders:
                case ButtonBehavior.OrderConfirmationDisplaySelection:
                case ButtonBehavior.ShowOrderScreen:
                case ButtonBehavior.ShowDefaultScreen:
                case ButtonBehavior.ShowScreen:
                case ButtonBehavior.AddPanelsToScreen:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs one button behavior. parametersText is handed unchanged to the handlers that take
        /// parameters, which parse it themselves, mostly as XML; handlers without parameters ignore
        /// it. The try/finally wraps the whole switch so that the barcode subscription is restored
        /// even when a handler throws.
        /// </summary>
        protected virtual void ProcessCommand(ButtonBehavior behavior, string parametersText)
        {
            // The post-increment tests the old value, so only the outermost call unsubscribes.
            // Trace: an outer command moves the count from 0 to 1 and unsubscribes; a handler that
            // re-enters ProcessCommand moves it from 1 to 2 and leaves the reader alone; the inner
            // exit drops it back to 1, and the outer exit drops it to 0, which resubscribes.
            if (_processCommandRecursionCount++ == 0)
            {
                DeviceManager.UnsubscribeBarcodeReader();
            }
            try
            {
            // Each case maps one behavior to one handler. A behavior with no case falls to default
            // and does nothing, which leaves _lastFunctionResult as the previous command set it.
            switch (behavior)
            {
                case ButtonBehavior.AddPanelsToScreen:
                    AddPanelsToScreen(parametersText);
                    break;
                case ButtonBehavior.AdjustPayment: {
                        AdjustPayment();
                    }
                    break;
                case ButtonBehavior.BreakCombo: {
                        BreakCombo();
                    }
                    break;
                case ButtonBehavior.ChangeItemSize:
                    ChangeItemSize(parametersText);
                    break;
                case ButtonBehavior.ChangeKitchenLoadBalancing: {
                        ChangeKitchenLoadBalancing(parametersText);
                    }
                    break;
                case ButtonBehavior.ChangeLane:
                    ChangeLane(parametersText);
                    break;
                case ButtonBehavior.ChangeMenu:
                    ChangeMenu(parametersText);
                    break;
                case ButtonBehavior.ChangeSeat: {
                        ChangeSeat();
                    }
                    break;
                case ButtonBehavior.Charity:
                    Charity(parametersText);
                    break;
                case ButtonBehavior.CheckGiftCardBalance:
                    CheckGiftCardBalance(parametersText);
                    break;
                case ButtonBehavior.ClaimOrderConfirmationDisplay:
                    ClaimOrderConfirmationDisplay(parametersText);
                    break;
                case ButtonBehavior.Clear: {
                        Clear();
                    }
                    break;
                case ButtonBehavior.ClearCurrentParty: {
                        ClearCurrentParty();
                    }
                    break;
                case ButtonBehavior.ClearCustomer: {
                        ClearCustomer();
                    }
                    break;
                case ButtonBehavior.ClearNote: {
                        ClearNote();
                    }
                    break;
                case ButtonBehavior.ClearSelectedItems: {
                        ClearSelectedItems();
                    }
                    break;
                case ButtonBehavior.CloseOrder:
                    CloseOrder(parametersText);
                    break;
                case ButtonBehavior.Combo:
                    Combo(parametersText);
                    break;
                case ButtonBehavior.CompCard:
                    CompCard();
                    break;
                case ButtonBehavior.CreditCard: {
                        CreditCard();
                    }
                    break;
                case ButtonBehavior.Delete: {
                        Delete();
                    }
                    break;
                case ButtonBehavior.DeleteAll: {
                        DeleteAll();
                    }
                    break;
                case ButtonBehavior.Deposit: {
                        Deposit();
                    }
                    break;
                case ButtonBehavior.Destination:
                    Destination(parametersText);
                    break;
                case ButtonBehavior.Discount:
                    Discount(parametersText);
                    break;
                case ButtonBehavior.DynamicComponentItem:
                    DynamicComponentItem(parametersText);
                    break;
                case ButtonBehavior.DynamicIncludedModifier:
                    DynamicIncludedModifier(parametersText);
                    break;
                case ButtonBehavior.EditCustomer: {
                        EditCustomer();
                    }
                    break;
                case ButtonBehavior.EditSentItems:
                    EditSentItems();
                    break;
                case ButtonBehavior.ElectronicReceipt: {
                        ElectronicReceipt();
                    }
                    break;
                case ButtonBehavior.EnsureItemsSelected: {
                        EnsureItemsSelected();
                    }
                    break;
                case ButtonBehavior.EnterLoyaltyCode: {
                        EnterLoyaltyCode();
                    }
                    break;
                case ButtonBehavior.EqualPayments: {
                        EqualPayments();
                    }
                    break;
                case ButtonBehavior.ExecuteMacro:
                    ExecuteMacro(parametersText);
                    break;
                case ButtonBehavior.ExecutePaymentDeviceAction: {
                        ExecutePaymentDeviceAction(parametersText);
                    }
                    break;
                case ButtonBehavior.ExecuteScript:
                    ExecuteScript(parametersText);
                    break;
                case ButtonBehavior.FinishFutureOrder: {
                        FinishFutureOrder();
                    }
                    break;
                case ButtonBehavior.LookupCustomer: {
                        LookupCustomer();
                    }
                    break;
                case ButtonBehavior.MakeCombo: {
                        MakeCombo();
                    }
                    break;
                case ButtonBehavior.ManagePaymentDevice: {
                        ManagePaymentDevice();
                    }
                    break;
                case ButtonBehavior.ModifierCode:
                    ModifierCode(parametersText);
                    break;
                case ButtonBehavior.Modify: {
                        Modify();
                    }
                    break;
                case ButtonBehavior.NameOrder: {
                        NameOrder();
                    }
                    break;
                case ButtonBehavior.NameParty:
                    NameParty(parametersText);
                    break;
                case ButtonBehavior.NewCustomer: {
                        NewCustomer();
                    }
                    break;
                case ButtonBehavior.NewOrder:
                    NewOrder(parametersText);
                    break;
                case ButtonBehavior.NextPerson: {
                        NextPerson();
                    }
                    break;
                case ButtonBehavior.Note:
                    Note(parametersText);
                    break;
                case ButtonBehavior.OpenPanels:
                    OpenPanels(parametersText);
                    break;
                case ButtonBehavior.OpenPanelsWithSavedReturn:
                    OpenPanelsWithSavedReturn(parametersText);
                    break;
                case ButtonBehavior.OrderItem:
                    OrderItem(parametersText);
                    break;
                case ButtonBehavior.OrderItemBySKU:
                    OrderItemBySKU(parametersText);
                    break;
                case ButtonBehavior.OrderMenuItem:
                    OrderMenuItem(parametersText);
                    break;
                case ButtonBehavior.OrderModifier:
                    OrderModifier(parametersText);
                    break;
                case ButtonBehavior.OrderWeightedItems:
                    OrderWeightedItems(parametersText);
                    break;
                case ButtonBehavior.OverrideOrderConfirmationDisplay:
                    OverrideOrderConfirmationDisplay(parametersText);
                    break;
                case ButtonBehavior.OrderConfirmationDisplaySelection:
                    OrderConfirmationDisplaySelection();
                    break;
                case ButtonBehavior.PaymentDevice: {
                        PaymentDevice(parametersText);
                    }
                    break;
                case ButtonBehavior.PrintLastOrderCreditDrafts: {
                        PrintLastOrderCreditDrafts();
                    }
                    break;
                case ButtonBehavior.PrintMemberSummary: {
                        PrintMemberSummary();
                    }
                    break;
                case ButtonBehavior.Promotion:
                    Promotion(parametersText);
                    break;
                case ButtonBehavior.PromotionCode:
                    PromotionCode(parametersText);
                    break;
                case ButtonBehavior.Quantity:
                    Quantity(parametersText);
                    break;
                case ButtonBehavior.RedeemRewards: {
                        RedeemRewards();
                    }
                    break;
                case ButtonBehavior.Repeat:
                    Repeat(parametersText);
                    break;
                case ButtonBehavior.ReprioritizeKitchenOrder:
                    ReprioritizeKitchenOrder(parametersText);
                    break;
                case ButtonBehavior.RestorePanels: {
                        RestorePanels();
                    }
                    break;
                case ButtonBehavior.RewardHistory: {
                        RewardHistory();
                    }
                    break;
                case ButtonBehavior.SaveCardToParty: {
                        SaveCardToParty();
                    }
                    break;
                case ButtonBehavior.SelectCombo:
                    SelectCombo();
                    break;
                case ButtonBehavior.SelectOrder:
                    SelectOrder(parametersText);
                    break;
                case ButtonBehavior.SendOrder:
                    SendOrder(parametersText);
                    break;
                case ButtonBehavior.SendOrderItems:
                    SendOrderItems();
                    break;
                case ButtonBehavior.SendParty:
                    SendParty(parametersText);
                    break;
                case ButtonBehavior.SendWithDestination:
                    SendWithDestination(parametersText);
                    break;
                case ButtonBehavior.SetFutureOrder: {
                        SetFutureOrder();
                    }
                    break;
                case ButtonBehavior.SetFutureOrderParameters:
                    SetFutureOrderParameters(parametersText);
                    break;
                case ButtonBehavior.SetGuestCount: {
                        SetGuestCount();
                    }
                    break;
                case ButtonBehavior.SetPartyContactData:
                    SetPartyContactData(parametersText);
                    break;
                case ButtonBehavior.ShowDefaultScreen: {
                        ShowDefaultScreen();
                    }
                    break;
                case ButtonBehavior.ShowMessage:
                    ShowMessage(parametersText);
                    break;
                case ButtonBehavior.ShowOpenOrdersScreen: {
                        ShowOpenOrdersScreen();
                    }
                    break;
                case ButtonBehavior.ShowOrderConfirmationDisplayConfigScreen: {
                        ShowOrderConfirmationDisplayConfigurationView();
                    }
                    break;
                case ButtonBehavior.ShowOrderScreen: {
                        ShowOrderScreen();
                    }
                    break;
                case ButtonBehavior.ShowScreen:
                    ShowScreen(parametersText);
                    break;
                case ButtonBehavior.SmartItem:
                    SmartItem(parametersText);
                    break;
                case ButtonBehavior.SmartSelect:
                    SmartSelect(parametersText);
                    break;
                case ButtonBehavior.Substitute: {
                        Substitute();
                    }
                    break;
                case ButtonBehavior.Surcharge:
                    Surcharge(parametersText);
                    break;
                case ButtonBehavior.Tender:
                    Tender(parametersText);
                    break;
                case ButtonBehavior.Unused: {
                        // Shows a message only; no handler runs and _lastFunctionResult is not
                        // written.
                        PosClientMessageBox.Show(UserMessages.BehaviorNoLongerSupported);
                    }
                    break;
                case ButtonBehavior.VerifyAllCombosAreFulfilled: {
                        VerifyAllCombosAreFulfilled(true);
                    }
                    break;
                case ButtonBehavior.VehicleID: {
                        VehicleIDPanel();
                    }
                    break;
                // NotSet shares the default branch, so a button with no behavior configured does
                // nothing and shows nothing.
                case ButtonBehavior.NotSet:
                default:
                    break;
            }
            }
            finally
            {
            // The pre-decrement resubscribes only when the outermost call finishes, so scans stay
            // blocked until every nested command has returned. This runs in a finally block, so
            // the count and the subscription are restored even if a handler throws.
            if (--_processCommandRecursionCount == 0)
            {
                // Resubscribes this window, with OnReadBarcode as the scan callback.
                DeviceManager.SubscribeBarcodeReader(this, OnReadBarcode);
            }
            }
        }

        /// <summary>
        /// Looks up the selection panel set for the item on the current screen. A zero id means
        /// none is set, and then nothing is added; otherwise the single-id path creates or reuses
        /// the panel, shows it and hides the panels it overlaps.
        /// </summary>
        private void AddItemSelectionPanelToScreen(Item item)
        {
            var newPanelId = item.SelectionPanels.GetPanelId(CurrentScreenId);
            if (newPanelId != 0)
            {
                AddPanelToScreen(newPanelId);
            }
        }

        /// <summary>
        /// Wraps one id in AddPanelsToScreenParameters and takes the same route as the XML form.
        /// The IdList overload resets and sets _lastFunctionResult itself, so the Failure written
        /// here is overwritten once that overload runs.
        /// </summary>
        public void AddPanelToScreen(int panelId)
        {
            _lastFunctionResult = FunctionResult.Failure;
            var parameters = new AddPanelsToScreenParameters();
            parameters.PanelIds.Add(panelId);
            AddPanelsToScreen(parameters);
        }

        // Methods for IFunctionProvider2
        public void AddPanelsToScreen(object panelIds)
        {
            // The argument must be exactly an object[], which is how a script passes it. An int[]
            // or string[] fails this exact-type test and throws ArgumentException, and null throws
            // NullReferenceException from GetType before the test is reached.
            if (panelIds.GetType() != typeof(object[]))
            {
                throw new ArgumentException("Argument must be an array of integers");
            }
            // Each element is converted with Convert.ToInt32, so boxed ints, doubles and numeric
            // strings are all accepted, and the ids are then sorted ascending. Example: {5, "2",
            // 3.0} becomes [2, 3, 5]. Each panel shown hides any visible panel it overlaps, so the
            // highest id among overlapping panels ends up visible, whatever order the script gave.
            var idIds = ((object[])panelIds).Select(Convert.ToInt32).OrderBy(p => p).ToArray();
            AddPanelsToScreen(new IdList(idIds));
        }

        // Methods for IFunctionProvider
        public void AddPanelsToScreen(string parametersText)
        {
            // Failure is set first, so parameter text that VerifyScriptParameters rejects returns
            // as a failure without touching the screen.
            _lastFunctionResult = FunctionResult.Failure;
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }
            var parameters = AddPanelsToScreenParameters.FromXml(parametersText);
            AddPanelsToScreen(parameters);
        }

        private void AddPanelsToScreen(AddPanelsToScreenParameters parameters)
        {
            var panelIds = parameters.PanelIds;
            AddPanelsToScreen(new IdList(panelIds));
        }

        private void AddPanelsToScreen(IdList panelIds)
        {
            // Reset to Failure so that a missing panel id, which returns early, reports failure;
            // panels handled before that id stay shown and stay recorded on the screen.
            _lastFunctionResult = FunctionResult.Failure;
            var order = OrderController.GetCurrent();
            foreach (var panelId in panelIds)
            {
                // Looks up the panel definition by id in the client data; a missing one stops the
                // loop with a message that names the id.
                var panel = PosWindowsClient.ClientInterface.Panels.GetById(panelId);
                if (panel == null)
                {
                    PosClientMessageBox.Show(UserMessages.CouldNotFindPanel + " " + panelId);
                    return;
                }
                // Reuses a panel already in the container whose source control has this id, so
                // adding the same panel twice shows it again instead of creating a duplicate.
                var uiPanel = PanelContainer.Children.OfType<UIPanel>().Where((p) => p.SourceControl.Id == panelId).FirstOrDefault();
                if (uiPanel == null)
                {
                    // A new panel is built with the current screen id, menu and order, added to
                    // the container, given its logical tree and set up with sticky buttons; a
                    // reused panel skips all of this and is only shown.
                    uiPanel = UIPanel.Create(panel, this, _screen.Id, _menu, order);
                    PanelContainer.Children.Add(uiPanel);
                    uiPanel.BuildLogicalTree();
                    SetStickyButtons(uiPanel);
                }
                if (uiPanel != null)
                {
                    uiPanel.Show();
                    // Both rectangles are shrunk by 1 on every side before the overlap test,
                    // because WPF's Rect.IntersectsWith counts touching edges as intersecting.
                    // Example: a panel at Left 0 with Width 100 and one at Left 100 touch at x =
                    // 100; once shrunk they span 1 to 99 and 101 to 199, so the neighbour stays
                    // visible.
                    var thisRect = new Rect(uiPanel.SourceControl.Left, uiPanel.SourceControl.Top, uiPanel.SourceControl.Width, uiPanel.SourceControl.Height);
                    thisRect.Inflate(-1, -1);
                    // Only visible panels are tested. Any that overlap the panel just shown are
                    // hidden, not removed, so a later add finds them in the container and shows
                    // them again.
                    foreach (var childPanel in PanelContainer.Children.OfType<UIPanel>().Where((p) => p.Visibility == Visibility.Visible))
                    {
                        if (childPanel != uiPanel)
                        {
                            var childRect = new Rect(childPanel.SourceControl.Left, childPanel.SourceControl.Top, childPanel.SourceControl.Width, childPanel.SourceControl.Height);
                            childRect.Inflate(-1, -1);
                            if (childRect.IntersectsWith(thisRect))
                            {
                                childPanel.Hide();
                            }
                        }
                    }
                    // Button indicators are refreshed after each panel is shown and its overlaps
                    // are hidden.
                    UpdateButtonIndicators();
                }
                // Records the panel on the screen model if it is not there yet, using the panel id
                // as the lookup key, so a repeated add does not record it twice.
                if (_screen.GetPanelByUid(panelId) == null)
                {
                    _screen.AddPanel(panel);
                }
            }
            // Item availability is refreshed once after the loop, and Success is set only when
            // every id in the list was found.
            UpdateItemsQuantityAvailable();
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Builds an AdjustPaymentOperationHandler from the window and the payment services and
        /// maps its Boolean Execute result to Success or Failure.
        /// </summary>
        private void AdjustPayment()
        {
            var adjustPaymentHandler = new AdjustPaymentOperationHandler(this, ClientInterface, Settings, CreditCardService,
                GiftCardService, PaymentServiceRedirector, PaymentDeviceService);
            _lastFunctionResult = adjustPaymentHandler.Execute() ? FunctionResult.Success : FunctionResult.Failure;
        }

        /// <summary>
        /// Runs the combo-break task with its own logger; this method does not write
        /// _lastFunctionResult.
        /// </summary>
        private void BreakCombo()
        {
            var breakComboTask = new BreakComboTask(this, LoggerFactory.CreateLogger<BreakComboTask>());
            breakComboTask.Execute();
        }

        /// <summary>
        /// Parses the size-change direction from the XML, runs the resize task, and then sets
        /// _lastOrderItemId to -1 whatever the task did.
        /// </summary>
        private void ChangeItemSize(string parametersText)
        {
            var parameters = ChangeItemSizeParameters.FromXml(parametersText);
            var executor = new ChangeItemSizeTask(this, parameters.Direction, LoggerFactory.CreateLogger<ChangeItemSizeTask>());
            executor.Execute();
            _lastOrderItemId = -1;
        }

        /// <summary>
        /// Applies a kitchen load-balance override. The queue id and override id start as
        /// configured in the parameters; when PromptForOverride is set, the user picks a queue and
        /// then an override, and those picks replace both ids.
        /// </summary>
        private void ChangeKitchenLoadBalancing(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }
            var parameters = ChangeKitchenLoadBalancingParameters.FromXml(parametersText);
            var clientInterface = PosWindowsClient.ClientInterface;
            var kitchenQueueId = parameters.KitchenQueueId;
            var loadBalanceOverrideId = parameters.LoadBalanceOverrideId;
            if (parameters.PromptForOverride)
            {
                // If the dialog closes without an int selection, selectedQueueId stays 0. Then
                // selectedQueue is usually null, and the configured ids from the parameters are applied
                // instead.
                var selectedQueueId = 0;
                var choices = new ButtonChooserDlg { ShowOKButton = false, Title = UserMessages.ChangeKitchenloadBalancingQueuePromptTitle };
                // Only queues set to load-balance incoming orders are offered; if there are none,
                // an error is shown and nothing changes.
                foreach (var queue in clientInterface.KitchenQueues.Values)
                {
                    if (queue.LoadBalanceIncomingOrders)
                    {
                        var choice = new ButtonChoice { Label = queue.Name, Tag = queue.Id, };
                        choices.ButtonChoices.Add(choice);
                    }
                }
                if (choices.ButtonChoices.Count == 0)
                {
                    PosClientMessageBox.Show(UserMessages.ChangeKitchenloadBalancingErrorMessage);
                    return;
                }
                // Show returning false means the dialog was canceled; the method then returns
                // without changing anything or writing _lastFunctionResult.
                if (choices.Show())
                {
                    // The type check on the tag means a selection that is not an int leaves
                    // selectedQueueId at 0.
                    if (choices.SelectedItem != null && choices.SelectedItem is int)
                    {
                        selectedQueueId = (int) choices.SelectedItem;
                    }
                }
                else
                {
                    return;
                }
                // FirstOrDefault over the dictionary's key-value pairs yields a default pair with
                // a null Value when no key matches, so no exception is thrown here.
                var selectedQueue = clientInterface.KitchenQueues.FirstOrDefault(x => x.Key == selectedQueueId).Value;
                if (selectedQueue != null)
                {
                    // The override dialog lists a default choice tagged 0 first, then every
                    // non-deleted override of the chosen queue, each tagged with its id.
                    var overrideChoices = new ButtonChooserDlg
                    {
                        ShowOKButton = false,
                        Title = UserMessages.ChangeKitchenloadBalancingOverridePromptTitle
                    };
                    overrideChoices.ButtonChoices.Add(new ButtonChoice
                    {
                        Label = UserMessages.ChangeKitchenloadBalancingDefaultOverrideLabel,
                        Tag = 0
                    });
                    foreach (var o in selectedQueue.LoadBalanceOverrides.Where(x => !x.IsDeleted))
                    {
                        var choice = new ButtonChoice { Label = o.Name, Tag = o.Id, };
                        overrideChoices.ButtonChoices.Add(choice);
                    }
                    if (overrideChoices.Show())
                    {
                        // Confirming sets both ids from the two dialogs; canceling this second
                        // dialog returns with nothing changed.
                        loadBalanceOverrideId = (int)overrideChoices.SelectedItem;
                        kitchenQueueId = selectedQueueId;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            try
            {
                // An error from ChangeLoadBalanceOverride is shown to the user and reported as
                // Failure; a successful change leaves _lastFunctionResult as it was.
                clientInterface.ChangeLoadBalanceOverride(kitchenQueueId, loadBalanceOverrideId, false);
            }
            catch (Exception ex)
            {
                PosClientMessageBox.Show(ex.Message);
                _lastFunctionResult = FunctionResult.Failure;
            }
        }

        /// <summary>
        /// Reads the lane id from the XML and hands it to the int overload, where a 0 triggers a
        /// prompt.
        /// </summary>
        public void ChangeLane(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }
            var changeLaneParameters = ChangeLaneParameters.FromXml(parametersText);
            var laneId = changeLaneParameters.LaneId;
            ChangeLane(laneId);
        }

        /// <summary>
        /// Switches this terminal to another lane. A zero id prompts the user, and a zero after the
        /// prompt is a failure. An unknown lane fails without a message, and the current lane
        /// succeeds without any change.
        /// </summary>
        public void ChangeLane(int laneId)
        {
            var dataSet = PosWindowsClient.ClientInterface;
            if (laneId == 0)
            {
                laneId = PromptUserForLaneId(laneId);
                if (laneId == 0)
                {
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }
            var lane = dataSet.Lanes.GetById(laneId);
            if (lane == null)
            {
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }
            if (lane.Id == dataSet.CurrentLaneId)
            {
                _lastFunctionResult = FunctionResult.Success;
                return;
            }
            try
            {
                // The lane change is made for the current terminal. A ClientException is shown and
                // fails the command before any local state changes; other exceptions propagate to
                // the caller.
                dataSet.ChangeLane(dataSet.CurrentTerminalId, lane.Id);
            }
            catch (ClientException e)
            {
                PosClientMessageBox.Show(e.Message);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }
            // Clears the current order before a party from the new lane is chosen.
            OrderController.SetCurrent(null);
            // The new lane's open parties are tried oldest first by CreatedTime, and the first one
            // that PartyController.SetCurrent accepts becomes current.
            var parties = dataSet.GetLaneState(lane.Id).Parties.Values.Where((i) => !i.Closed).OrderBy(p => p.CreatedTime);
            var foundParty = false;
            foreach (var party in parties)
            {
                if (PartyController.SetCurrent(party))
                {
                    foundParty = true;
                    break;
                }
            }
            // When no open party is accepted, including when the lane has none,
            // CheckCurrentOrder(false) runs instead.
            if (!foundParty)
            {
                CheckCurrentOrder(false);
            }
            // The window refreshes for the new lane before OnLaneChanged is called on the client
            // data, and only after both steps is Success set.
            UpdateLane();
            dataSet.OnLaneChanged();
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// Switches the menu used by the window; a configured menu id of 0 prompts the user to
        /// choose among the non-deleted menus.
        /// </summary>
        private void ChangeMenu(string parametersText)
        {
            if (!VerifyScriptParameters(parametersText))
            {
                return;
            }
            var dataSet = PosWindowsClient.ClientInterface;
            var menuId = ChangeMenuParameters.FromXml(parametersText).MenuId;
            Menu menu;
            if (menuId == 0)
            {
                var dialog = new ButtonChooserDlg();
                dialog.ShowOKButton = false;
                dialog.Title = UserMessages.SelectMenu;
                foreach (var currentMenu in dataSet.Menus.Values)
                {
                    if (!currentMenu.IsDeleted)
                    {
                        var choice = new ButtonChoice();
                        choice.Label = currentMenu.Name;
                        choice.Tag = currentMenu.Id;
                        dialog.ButtonChoices.Add(choice);
                    }
                }
                if (dialog.Show())
                {
                    // The tag is type-checked, so a selection that is not an int leaves menuId at
                    // 0.
                    if (dialog.SelectedItem != null && dialog.SelectedItem is int)
                    {
                        menuId = (int) dialog.SelectedItem;
                    }
                }
                // A 0 here means the dialog was canceled or returned no int, and the command
                // fails.
                if (menuId == 0)
                {
                    // Canceled
                    _lastFunctionResult = FunctionResult.Failure;
                    return;
                }
            }
            // Both configured and chosen ids are looked up again; a missing or deleted menu shows
            // a message and fails the command.
            menu = dataSet.Menus.GetById(menuId);
            if (menu == null || menu.IsDeleted)
            {
                PosClientMessageBox.Show(UserMessages.MenuNotValid);
                _lastFunctionResult = FunctionResult.Failure;
                return;
            }
            // The new menu replaces _menu before UpdateMenu runs, and panels that
            // AddPanelsToScreen creates afterwards receive it.
            _menu = menu;
            UpdateMenu();
            _lastFunctionResult = FunctionResult.Success;
        }
    }
}
