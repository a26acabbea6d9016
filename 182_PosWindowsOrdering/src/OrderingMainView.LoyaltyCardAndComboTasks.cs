/*
 * Implements part of the main ordering window: a numeric SKU prompt, loyalty and non-cash
 * adjustment checks, a window message hook, order close and delete entry points, and nested task
 * classes that break or build combos and look up customers. Each nested task gets the window
 * through the OrderingMainViewTask base constructor. Tasks read CurrentOrder and Settings,
 * validate before calling ClientInterface, and report through SetLastFunctionResult or a message
 * box. MakeComboTask runs its steps in a fixed order: gather the selection, validate it, pick a
 * combo, resolve its components, build the composite item, then call MakeCombo. Each step fills a
 * field the next step reads.
 */
using Pos.Windows.Enums;
#pragma warning disable 108

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Syrator.Collections.Generic;
using Syrator.FeatureFlags.Abstractions;
using Syrator.Hardware.Pager;
using Syrator.Services;
using Syrator.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pos.Common;
using Pos.CompCard.Core;
using Pos.Geocoding;
using Pos.Historical;
using Pos.InStoreClientService.Hosting;
using Pos.Loyalty.Core;
using Pos.Reporting;
using Pos.Ordering;
using Pos.Security;
using Pos.State.Ordering;
using Payment.Common;
using Pos.Windows.Common;
using Pos.Windows.Constants;
using Pos.Windows.Controls;
using Pos.Windows.CustomControls;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Service;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Service;
using Pos.Windows.Utilities;
using ControlList = System.Collections.Generic.List<System.Windows.FrameworkElement>;
using Item = Pos.Item;
using Order = Pos.State.Order;
using Syrator;
using Microsoft.Extensions.Caching.Memory;
using Pos.Client;

namespace Pos.Windows.Ordering
{
	/// <summary>
	/// Main view for the Windows POS Ordering module.
	/// </summary>
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
		#region Functions

        /// <summary>
        /// Shows a modal numeric pad for whole numbers (no decimals, minimum 0, up to 20 digits).
        /// Leading zeroes are kept, so a SKU such as 00123 is returned as typed. Returns the
        /// entered value when the pad is accepted and null when it is cancelled.
        /// </summary>
        private string PromptForSKU()
        {
            var numericPad = new NumericPadModal
                             {
                                 Title = UserMessages.EnterSKU,
                                 NumericPad =
                                 {
                                     DecimalPrecision = 0,
                                     MinRange = 0,
                                     MaxDigits = 20,
                                     IsAcceptLeadingZeroes = true
                                 }
                             };


            return numericPad.Show()
                       ? numericPad.NumericPad.Value
                       : null;
        }

        #endregion

        /// <summary>
        /// Reads the loyalty points value stored on the order's additional data when the payment
        /// device filled it before close. A positive number sends the order, records success and
        /// then tries to close the order.
        /// </summary>
        private void ProcessLoyaltyCardPostOperation(Order order)
        {
            try
            {
                var canCloseOrder = 0;

                // A missing or non-numeric value fails TryParse and leaves canCloseOrder at 0, so
                // the order is neither sent nor closed.
                int.TryParse(order.GetAdditionalDataValue(PaymentDeviceField.PaymentLoyaltyPointsAvailableBeforeClose.ToString()), out canCloseOrder);

                if (canCloseOrder > 0)
                {
                    SendOrder(true);
                    _lastFunctionResult = FunctionResult.Success;
                    CloseOrderIfPossible(order);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so callers never see an exception from this method
                // and the order simply stays open.
                Logger.LogError("ProcessLoyaltyCardPostOperation : " + ex.Message);
            }
        }

        /// <summary>
        /// Decides whether a non-cash adjustment surcharge may be added and returns the computed
        /// amount. Checks run in order: feature enabled, refund order, surcharge not already
        /// present, positive amount. Only the first three set an errorMessage; a zero amount
        /// returns false with an empty message.
        /// </summary>
        private bool IsNonCashAdjustmentOnOrderApplicable(Order order, int surchargeId, out decimal amount, out string errorMessage)
        {
            var isApplicable = false;
            amount = 0;
            errorMessage = string.Empty;

            var surcharge =
                ClientInterface.Settings.Surcharges.FirstOrDefault(s =>
                    s.Value.Id == surchargeId);

            // A null wrapper makes this comparison null == false, which is false, so the check
            // passes. The amount at the end then falls back to 0 and the method returns false.
            if (NonCashAdjustmentServiceWrapper?.IsNonCashAdjustmentEnabled == false)
            {
                errorMessage = UserMessages.OrderNotQqualifiedForSurcharge;
                return isApplicable;
            }

            if (order.Refund == false)
            {
                errorMessage = UserMessages.NonCashAdjustmentOnlyApplicableOnRefundOrder;
                return isApplicable;
            }

            // Rejects a second copy of the same surcharge id, so an order carries at most one
            // adjustment of this surcharge.
            if (order.Surcharges.Any(s => s.SurchargeId == surchargeId))
            {
                errorMessage = UserMessages.MultipleNonCashAdjustmentNotAllowed;
                return isApplicable;
            }

            // For example, if the wrapper returns 2.50 for the order total, isApplicable becomes
            // true and 2.50 is returned in amount. A return of 0 or a missing wrapper leaves it
            // false.
            amount = NonCashAdjustmentServiceWrapper?.CalculateNonCashAdjustmentAmount(order.Id, order.Total) ?? 0;

            if (amount > 0)
            {
                isApplicable = true;
            }

            return isApplicable;
        }

        /// <summary>
        /// True only when the configured surcharge with this id exists and its Type is
        /// NonCashAdjustment. A null client, settings or surcharge collection short-circuits the
        /// whole chain to null. An id with no match yields a default entry whose Value is null.
        /// Both cases give false.
        /// </summary>
        private bool IsNonCashAdjustmentSurcharge(Order order, int surchargeId)
        {
            var nonCashAdjustmentSurcharge =
                ClientInterface?.Settings?.Surcharges?.FirstOrDefault(s => s.Value !=null && s.Value.Id == surchargeId)
                    .Value;

            return (nonCashAdjustmentSurcharge != null) && nonCashAdjustmentSurcharge.Type == SurchargeType.NonCashAdjustment;
        }

        /// <summary>
        /// Window message hook. It raises the device arrival or removal events for device-change
        /// notifications and clears _isAllowedToClose when the system close command arrives.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
            {
                switch (wParam.ToInt32())
                {
                    // This wParam value raises OnDeviceArrived; 0x8004 below raises
                    // OnDeviceRemoved. Any other device-change value is ignored.
                    case 0x8000:
                        OnDeviceArrived?.Invoke(this, new EventArgs());
                        break;

                    case 0x8004:
                        OnDeviceRemoved?.Invoke(this, new EventArgs());
                        break;
                }
            }

			if(msg ==WM_SYSCOMMAND)
			{
				if(wParam.ToInt32() == SC_CLOSE)
				{
					_isAllowedToClose = false;
				}
			}
            // handled is never set, so every message still goes on to default processing after
            // this hook runs.
            return IntPtr.Zero;
        }

       /// <param name="identificationMethod">Method using which this card is scanned on the UI </param>
        private  bool ProcessLoyaltyCard(string cardNumber, Order order, bool showMessage = true, CustomerIdentificationMethod identificationMethod = CustomerIdentificationMethod.Manual)
        {
            // Delegates the whole card lookup and assignment to ProcessLoyaltyAccountDataTask,
            // passing the window's payment and loyalty services. Returns that task's result
            // unchanged.
            return new ProcessLoyaltyAccountDataTask(this, cardNumber, order, showMessage, identificationMethod, ExternalPaymentService, LoyaltyService,
                                                     LoggerFactory.CreateLogger<ProcessLoyaltyAccountDataTask>(), LoggerFactory)
                .Execute();
        }

        /// <summary>
        /// Splits a single unsent, breakable combo on the current order back into its parts.
        /// CanExecute stores the combo's order item id in _comboOrderItemId, and Execute reads it
        /// afterwards, so CanExecute must run first.
        /// </summary>
        protected class BreakComboTask : OrderingMainViewTask
        {
            private int _comboOrderItemId;

            public BreakComboTask(OrderingMainView window, ILogger<BreakComboTask> logger) : base(window, logger)
            {
            }

            public void Execute()
            {

                // Bails out early when the window has already shown an error for unsupported
                // modifier behavior. The current-order check comes after it.
                if (Window.DisplayErrorForUnsupportedModifierBehavior())
                {
                    return;
                }

                if (EnsureCurrentOrder() == false)
                {
                    PosClientMessageBox.Show(UserMessages.NoCurrentOrder, MessageBoxIconType.Error);
                    return;
                }

                var selectedItems = Window.GetSelectedItems();
                if (!CanExecute(selectedItems))
                {
                    return;
                }

                try
                {
                    // A ClientException from the server call is shown to the user rather than
                    // thrown, and the order is left as it was.
                    ClientInterface.BreakCombo(CurrentOrder.Id, _comboOrderItemId);
                }
                catch (ClientException clientException)
                {
                    PosClientMessageBox.Show(clientException.Message, MessageBoxIconType.Error);
                }
            }

            /// <summary>
            /// Maps each selected line to its combo: a component maps to its CompositeOrderItemId,
            /// and a composite item maps to its own Id. Duplicates are then removed. For example, a
            /// combo header with Id 10 plus one of its components (CompositeOrderItemId 10) both
            /// give 10, which is accepted. Components of combos 10 and 14 give two ids and are
            /// rejected with SelectSingleCombo.
            /// </summary>
            private bool CanExecute(OrderItems selectedItems)
            {
                var selectedItemIds = selectedItems.Where(i => i.CompositeOrderItemId > 0 || Settings.Items[i.ItemId].ItemType == ItemType.CompositeItem)
                                                   .Select(i => i.CompositeOrderItemId > 0 ? i.CompositeOrderItemId : i.Id)
                                                   .Distinct()
                                                   .ToArray();

                if (!selectedItemIds.Any())
                {
                    PosClientMessageBox.Show(UserMessages.NoComboSelected, MessageBoxIconType.Error);
                    return false;
                }

                if (selectedItemIds.Length > 1)
                {
                    PosClientMessageBox.Show(UserMessages.SelectSingleCombo, MessageBoxIconType.Error);
                    return false;
                }

                var comboItem = CurrentOrder.GetOrderItemById(selectedItemIds[0]);

                // Combos already sent cannot be broken, whatever their item settings.
                if (comboItem.Sent)
                {
                    PosClientMessageBox.Show(UserMessages.SelectedComboAlreadySent, MessageBoxIconType.Error);
                    return false;
                }

                // A combo whose item is missing from settings is logged and reported as not in the
                // database rather than treated as breakable.
                var posItem = Settings.Items.GetById(comboItem.ItemId);
                if (posItem == null)
                {
                    Logger.LogError($"A combo item was not found with the id of {comboItem.ItemId}");
                    PosClientMessageBox.Show(UserMessages.ItemNotInDatabase, MessageBoxIconType.Error);
                    return false;
                }

                if (!ItemComboHelper.IsComboItemBreakable(posItem))
                {
                    PosClientMessageBox.Show(UserMessages.UnableToBreakCombo, MessageBoxIconType.Error);
                    return false;
                }

                _comboOrderItemId = comboItem.Id;

                return true;
            }
        }

        /// <summary>
        /// Turns the selected order items into a combo. It finds composite items whose components
        /// can absorb the selection, fills any missing components from defaults or user choice,
        /// then asks the server to merge them. Each private step fills a field the next one reads.
        /// </summary>
        protected class MakeComboTask : OrderingMainViewTask
        {
            private List<OrderItem> _componentItems;
            private OrderItem _compositeItem;
            private PotentialCombo _potentialCombo;
            private List<PotentialCombo> _potentialCombos;
            private ICollection<OrderItem> _selectedItems;

            public MakeComboTask(OrderingMainView window, ILogger<MakeComboTask> logger) : base(window, logger)
            {
            }

            public void Execute()
            {

                if (Window.DisplayErrorForUnsupportedModifierBehavior())
                {
                    return;
                }

                if (EnsureCurrentOrder() == false)
                {
                    PosClientMessageBox.Show(UserMessages.NoCurrentOrder, MessageBoxIconType.Error);
                    return;
                }

                // Must run before CanExecute, because CanExecute reads _selectedItems.
                GetSelectedItems();

                if (!CanExecute())
                {
                    return;
                }

                if (!DeterminePotentialCombo())
                {
                    return;
                }

                if (!DetermineComponentItems())
                {
                    return;
                }

                if (!DetermineCompositeItem())
                {
                    return;
                }

                try
                {
                    // The server receives the new composite line plus the full component list.
                    // Selected lines are sent as clones tagged with their component id, and other
                    // components are sent as new lines.
                    ClientInterface.MakeCombo(CurrentOrder.Id, _compositeItem, _componentItems);
                }
                catch (ClientException clientException)
                {
                    PosClientMessageBox.Show(clientException.Message, MessageBoxIconType.Error);
                }
            }

            /// <summary>
            /// Rejects an empty selection, lines still being edited, and lines that already belong
            /// to a combo or are combo items themselves. This keeps combos from nesting.
            /// </summary>
            private bool CanExecute()
            {
                if (_selectedItems.Count == 0)
                {
                    PosClientMessageBox.Show(UserMessages.NoSelectedItems, MessageBoxIconType.Error);
                    return false;
                }

                if (_selectedItems.Any(i => i.IsEditing))
                {
                    PosClientMessageBox.Show(UserMessages.ItemSent, MessageBoxIconType.Error);
                    return false;
                }

                if (_selectedItems.Any(i => i.CompositeOrderItemId > 0 || Settings.Items[i.ItemId].ItemType == ItemType.CompositeItem))
                {
                    PosClientMessageBox.Show(UserMessages.SelectedItemsAreAlreadyPartOfCombo, MessageBoxIconType.Error);
                    return false;
                }

                return true;
            }

            private bool DetermineComponentItems()
            {
                _componentItems = GetComponentItems(_potentialCombo);

                // A null list means the user cancelled a component choice. A short list means some
                // component could not be filled. Either way the combo is not made and the function
                // result is set to Failure.
                if ((_componentItems == null) || (_componentItems.Count != _potentialCombo.ComboItem.Components.Count))
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    return false;
                }

                return true;
            }

            private bool DetermineCompositeItem()
            {
                // Builds the composite order line for the chosen combo item with quantity 1,
                // assigned to the window's current person.
                _compositeItem = OrderingFunctionHelper.GetOrderItem(CurrentOrder, _potentialCombo.ComboItem, null, 1, Window.CurrentPerson);

                if (_compositeItem == null)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Shows a message only when no combo fits the selection. A cancelled choice among
            /// several combos fails silently, with just the function result set.
            /// </summary>
            private bool DeterminePotentialCombo()
            {
                _potentialCombos = GetPotentialCombos();

                if (_potentialCombos.Count == 0)
                {
                    PosClientMessageBox.Show(UserMessages.NoAvailableCombosFoundForSelectedItems, MessageBoxIconType.Error);
                    SetLastFunctionResult(FunctionResult.Failure);
                    return false;
                }

                _potentialCombo = PickPotentialCombo();

                if (_potentialCombo == null)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Builds one order item per combo component, in the combo's component order. A
            /// component matched by a selected line reuses a clone of that line. Otherwise it uses
            /// the component's default item if that item is active and not deleted. Failing that,
            /// it asks the user to pick. Returns null as soon as any dialog is cancelled.
            /// </summary>
            private List<OrderItem> GetComponentItems(PotentialCombo potentialCombo)
            {
                // Per-call cache of item lookups by id, so repeated component items read settings
                // only once.
                var items = new Dictionary<int, Item>();

                List<OrderItem> result = new List<OrderItem>();
                foreach (CompositeComponent component in potentialCombo.ComboItem.Components)
                {
                    PotentialCombo.OrderItemComponent orderItemComponent = potentialCombo.OrderItemComponents.FirstOrDefault(i => i.ComponentId == component.Id);
                    if (orderItemComponent != null)
                    {
                        // The selected line is cloned before being tagged, so the line on the
                        // current order is not changed here.
                        var orderItem = orderItemComponent.OrderItem.Clone();
                        orderItem.CompositeComponentId = orderItemComponent.ComponentId;
                        result.Add(orderItem);
                    }
                    else
                    {
                        Item item = null;

                        if (component.DefaultItem != null)
                        {
                            item = items.GetOrCreate(component.DefaultItem.ItemId, i => Settings.Items[i]);
                            if ((item.Active == false) || item.IsDeleted)
                            {
                                item = null;
                            }
                        }

                        //If no item, determine how user must choose.
                        if (item == null && component.HasItems)
                        {
                            // Prefers the panel configured for the current screen. A panel id of 0
                            // means none is set, and a generic button chooser is used instead.
                            int currentPanelId = component.Panels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);

                            if (currentPanelId != 0)
                            {
                                //If a panel is available for the current order type - use it to show the selectable items to the user
                                var selectView = new ComboComponentSelectWindow(currentPanelId, component);
                                bool? dlgResult = selectView.ShowDialog();

                                if (dlgResult != true)
                                {
                                    return null;
                                }

                                item = items.GetOrCreate(selectView.SelectedItemId, i => Settings.Items[i]);
                            }
                            else
                            {
                                //If no panel for the current order type is found then show the first panel containing 
                                //any of the potentially selectable items
                                var choiceDialog = new ButtonChooserDlg
                                                   {
                                                       ShowOKButton = false,
                                                       Title = UserMessages.SelectComponent
                                                   };

                                // The chooser lists only active, non-deleted items. If none
                                // qualify, the dialog has no choices and closing it returns null.
                                foreach (var itemId in ItemComboHelper.GetItemIds(component, Settings))
                                {
                                    var posItem = items.GetOrCreate(itemId, i => Settings.Items[i]);
                                    if (posItem != null)
                                    {
                                        if (posItem.Active && !posItem.IsDeleted)
                                        {
                                            choiceDialog.ButtonChoices.Add(new ButtonChoice(posItem.Name, posItem));
                                        }
                                    }
                                }

                                if (!choiceDialog.Show())
                                {
                                    return null;
                                }

                                if (choiceDialog.SelectedItem == null)
                                {
                                    return null;
                                }

                                item = (Item) choiceDialog.SelectedItem;
                            }
                        }

                        // Reached with a null item when the component has no default and no
                        // selectable items. If no order item results, the component is skipped and
                        // the count check in DetermineComponentItems rejects the list.
                        OrderItem orderItem1 = OrderingFunctionHelper.GetOrderItem(CurrentOrder, item, null, 1, Window.CurrentPerson);

                        if (orderItem1 != null)
                        {
                            orderItem1.CompositeComponentId = component.Id;
                            result.Add(orderItem1);
                        }
                    }
                }

                return result;
            }

            private List<PotentialCombo> GetPotentialCombos()
            {
                // Candidates are the active, non-deleted composite items that have at least one
                // component. PotentialCombo.CreateList matches these against the selected lines.
                return PotentialCombo.CreateList(Settings.Items.Values.Where(i => (i.IsDeleted == false) && (i.Active) && (i.ItemType == ItemType.CompositeItem) && (i.Components.IsNullOrEmpty() == false))
                                                                       .ToArray(),
                                                 _selectedItems.ToArray(),
                                                 Settings);
            }

            /// <summary>
            /// Falls back to the most recently added order line when nothing is selected and a last
            /// item id is recorded (not -1). A lone new line can then be made into a combo without
            /// selecting it.
            /// </summary>
            private void GetSelectedItems()
            {
                _selectedItems = Window.GetSelectedItems();

                if ((_selectedItems.Count != 0) || (Window._lastOrderItemId == -1))
                {
                    return;
                }

                var orderItem = CurrentOrder.GetOrderItemById(Window.LastOrderItemId);

                if (orderItem != null)
                {
                    _selectedItems = new Collection<OrderItem>
                    {
                        orderItem
                    };
                }
            }

            /// <summary>
            /// A single candidate is used directly. Otherwise, a unique candidate whose
            /// DefaultComponentCount equals the number of selected lines wins. For example, with
            /// three candidates and two selected lines, if only one candidate has two default
            /// components it is chosen with no dialog. Two or more such matches, or none, fall back
            /// to the chooser.
            /// </summary>
            private PotentialCombo PickPotentialCombo()
            {
                if (_potentialCombos.Count == 1)
                {
                    return _potentialCombos[0];
                }

                List<PotentialCombo> exactMatchCombos = _potentialCombos.Where(i => i.DefaultComponentCount == _selectedItems.Count).ToList();
                    
                    
                if (exactMatchCombos.Count == 1)
                {
                    return exactMatchCombos[0];
                }

                var dlg = new ButtonChooserDlg {ShowOKButton = false, Title = UserMessages.SelectFromAvailableCombos};

                // Every candidate is offered in the chooser, sorted by combo name, not just the
                // exact matches. A cancelled chooser returns null.
                foreach (PotentialCombo combo in _potentialCombos.OrderBy(i => i.ComboItem.Name))
                {
                    dlg.ButtonChoices.Add(new ButtonChoice(combo.ComboItem.Name, combo));
                }

                if (!dlg.Show())
                {
                    return null;
                }

                return (PotentialCombo) dlg.SelectedItem;
            }
        }

        protected partial class UpdateSmartSelectButtonsTask : OrderingMainViewTask
        {
            /// <summary>
            /// Task state shared across the parts of this partial class.
            /// </summary>
            private int _targetItemId;
            private UserDefinedButtonControl[] _userDefinedSmartButtons;

            internal UpdateSmartSelectButtonsTask(OrderingMainView window, ILogger<UpdateSmartSelectButtonsTask> logger) : base(window, logger)
            {
            }

            /// <summary>
            /// Shortcut to the window's smart select controller, so the task reads the same
            /// instance the window holds.
            /// </summary>
            private SmartSelectController SmartSelectController => Window._smartSelectController;
        }

        /// <summary>
        /// Finds a customer for the current order and assigns it. Which path runs depends on the
        /// configured loyalty provider name. The order fetched in CanExecute is kept in _order for
        /// the lookup methods.
        /// </summary>
        private class LookupCustomerTask : OrderingMainViewTask
        {
            private readonly ILoyaltyService _loyaltyService;
            private readonly IPaymentDeviceService _paymentDeviceService;
            private Order _order;

            internal LookupCustomerTask(OrderingMainView window, ILoyaltyService loyaltyService, IPaymentDeviceService paymentDeviceService, ILogger<LookupCustomerTask> logger) : base(window, logger)
            {
                // Both services are required at construction, so the task cannot be built without
                // them.
                _loyaltyService = Pos.Utilities.Guard.ArgumentNotNull(loyaltyService, nameof(loyaltyService));
                _paymentDeviceService = Pos.Utilities.Guard.ArgumentNotNull(paymentDeviceService, nameof(paymentDeviceService));
            }

            public void Execute()
            {
                // The inactivity timer is restarted before validation, so even a rejected lookup
                // counts as activity.
                Window.StartInactivityTimer();
                if (!CanExecute())
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    return;
                }

                // Cancels any customer information request still pending on the payment device
                // before a new lookup opens its own UI.
                _paymentDeviceService?.CancelGetCustomerInformation();

                // The provider name is compared with the lower-cased name of the enum member. A
                // name in a different case or form takes the external loyalty path.
                if (_loyaltyService?.LoyaltyProviderName == LoyaltyProvider.Syrator.ToString().ToLower())
                {
                    LookupSyratorCustomer();
                }
                else
                {
                    LookupCustomerFromExternalLoyalty();
                }
            }

            /// <summary>
            /// Requires a current, open, non-training order. A missing order fails without a
            /// message; closed and training orders show one.
            /// </summary>
            private bool CanExecute()
            {
                if (Window.VerifyCurrentOrder(false) == false)
                {
                    return false;
                }

                _order = OrderController.GetCurrent();
                if (_order == null)
                {
                    return false;
                }

                if (_order.Closed)
                {
                    PosClientMessageBox.Show(UserMessages.OrderClosed, MessageBoxIconType.Error);
                    return false;
                }

                if (_order.Training)
                {
                    PosClientMessageBox.Show(UserMessages.NoLoyaltyWhenTraining, MessageBoxIconType.Error);
                    return false;
                }

                return true;
            }

            private void LookupSyratorCustomer()
            {
                // The offline card-swipe flow runs only when the primary connection is not
                // connected to the data center and a heartbeat service exists and reports
                // unhealthy. If no heartbeat service is registered, the check gives null, which is
                // not false, and the normal lookup window is used.
                if (!((PosWindowsClient) OrderingClient.Instance).PrimaryConnection.IsConnectedToDataCenter)
                {
                    var heartBeatService = Syrator.Services.ServiceProvider.Instance.GetService<IHeartbeatService>();
                    if (heartBeatService?.IsHealthy == false)
                    {
                        var enrollWindow = new EnrollNewCardWindow
                                           {
                                               Owner = Window,
                                               IsLoyalty = false
                                           };

                        enrollWindow.SetActionText("Terminal is running in offline mode.");
                        enrollWindow.SetPromptText("Please swipe card");

                        // In this offline flow, only the swiped account number is sent to
                        // AssignCustomer. The function result is not set on this path.
                        if (enrollWindow.ShowDialog().Value)
                        {
                            if (enrollWindow.AccountNumber != null)
                            {
                                ClientInterface.AssignCustomer(_order.Id, enrollWindow.AccountNumber);
                            }
                        }

                        return;
                    }
                }

                var window = new LookupCustomerWindow
                             {
                                 MagStripeReader = Window._magStripeReader,
                                 Owner = Window
                             };
                if (window.ShowDialog().Value)
                {
                    Customer customer = window.SelectedCustomer;
                    if (customer != null)
                    {
                        // The chosen customer is cached before assignment. The result is Success
                        // only if the window accepts the assignment; a cancelled dialog or no
                        // selection records Failure.
                        CustomerService.AddToCache(customer);

                        if (Window.AssignCustomer(_order, customer, false))
                        {
                            SetLastFunctionResult(FunctionResult.Success);
                        }
                        else
                        {
                            SetLastFunctionResult(FunctionResult.Failure);
                        }
                    }
                    else
                    {
                        SetLastFunctionResult(FunctionResult.Failure);
                    }
                }
                else
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                }
            }

            private void LookupCustomerFromExternalLoyalty()
            {
                try
                {
                    // A false return from the loyalty service leaves the previous function result
                    // unchanged. Only a LoyaltyException records Failure, after showing its
                    // message.
                    if (_loyaltyService.LookupCustomer(_order))
                    {
                        SetLastFunctionResult(FunctionResult.Success);
                    }
                }
                catch (LoyaltyException ex)
                {
                    PosClientMessageBox.Show(ex.Message, MessageBoxIconType.Error);
                    SetLastFunctionResult(FunctionResult.Failure);
                }
            }
        }

        /// <summary>
        /// True only while CloseOrderTask is running inside CloseOrder(bool, bool, bool, bool).
        /// </summary>
        public bool IsOrderClosing { get; set; }

        /// <summary>
        /// Finalize printing & checkout order.
        /// </summary>
        public void CloseOrder(string parametersText)
        {
            // Parses the XML parameter text into CloseOrderParameters and forwards it to the
            // overload below.
            var parameters = CloseOrderParameters.FromXml(parametersText);
            CloseOrder(parameters);
        }

        public void CloseOrder(CloseOrderParameters parameters)
        {
            CloseOrder(parameters.PromptReceipt,
                       parameters.PrintReceipt,
                       parameters.ElectronicReceipt,
                       parameters.ShowChangeDue);
        }

        /// <summary>
        /// Does nothing without a current order. With deferred order items pending, it runs the
        /// deferred items flow instead and the order is not closed by this call.
        /// </summary>
        public void CloseOrder(bool promptReceipt, bool printReceipt, bool electronicReceipt, bool showChangeDue = false)
        {
            if (OrderController.GetCurrent() == null)
            {
                return;
            }

            if (HasDeferredOrderItems)
            {
                RunDeferredOrderItemsFlow(true, null);
                return;
            }

            // Set before the task and cleared in finally, so the flag cannot stay true after
            // CloseOrderTask throws.
            IsOrderClosing = true;

            try
            {
                new CloseOrderTask(this,
                                   TokenizationService,
                                   promptReceipt,
                                   printReceipt,
                                   electronicReceipt,
                                   showChangeDue,
                                   GiftCardService,
                                   CreditCardService,
                                   CompCardService,
                                   LoyaltyService,
                                   PaymentServiceRedirector,
                                   ExternalPaymentService,
                                   ExternalKitchenManager,
                                   LoggerFactory.CreateLogger<CloseOrderTask>()).Execute();
            }
            finally
            {
                IsOrderClosing = false;
            }
        }

        /// <summary>
        /// Builds a DeleteTask with the window's loyalty, payment, comp card and kitchen services
        /// and runs it immediately.
        /// </summary>
        public void Delete()
        {
            new DeleteTask(this, LoyaltyService, PaymentService, ExternalPaymentService, CompCardService,
                PaymentServiceRedirector, ExternalKitchenManager, LoggerFactory.CreateLogger<DeleteTask>()).Execute();
        }
		
		/// <summary>
		/// Re-runs tokenization setup whenever the tokenization service signals a change.
		/// </summary>
		private void TokenizationServiceOnChanged(object sender, EventArgs e)
        {
            InitializeTokenization();
        }

        /// <summary>
        /// Returns the active PosBaseWindow. If that is the customer display window, this main
        /// window is returned instead, so dialogs are not attached to the customer display.
        /// </summary>
        private PosBaseWindow ActiveWindow()
        {
            var aw = Syrator.Windows.WindowHelper.ActiveWindow<PosBaseWindow>();
            if (aw == _customerDisplayWindow)
            {
                return this;
            }

            return aw;
        }
    }
}
