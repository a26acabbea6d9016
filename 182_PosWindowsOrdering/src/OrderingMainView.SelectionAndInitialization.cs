/*
 * Decides which order items, modifiers and combo components a button press acts on, runs button
 * presses through their checks, and sets up devices, geocoding, tokenization and the inactivity
 * timeout for the ordering window. Button presses enter through HandleButtonEvent, which checks
 * support and employee permission, pauses the inactivity timer, runs any pre-process script and
 * then dispatches the behavior. Script-callable checks report their outcome through the shared
 * _lastFunctionResult field rather than a return value, and HandleButtonEvent reads that field
 * after the script. Selection lookups all read the current order from OrderController and the
 * selected rows from OrderList, falling back to empty collections when no order list exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Syrator.Hardware.BarCodeReader;
using Syrator.Hardware.Msr;
using Syrator.Integration.Settings;
using Syrator.Services;
using Syrator.Sms.Core;
using Microsoft.Extensions.Logging;
using Pos.Clients;
using Pos.Common.Mvvm;
using Pos.CompCard;
using Pos.Core;
using Pos.Core.Extensions;
using Pos.DataStructures;
using Pos.Geocoding;
using Pos.Hardware.Devices;
using Pos.PrepaidItems;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Processing;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.CustomControls;
using Pos.Windows.Eventing;
using Pos.Windows.Interfaces;
using Pos.Windows.Interfaces.ViewModels;
using Pos.Windows.Ordering.Helper;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.Settings;
using GunType = Syrator.Hardware.BarCodeReaderType;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        #region Loyalty related behaviors

        /// <summary>
        /// Ensures that the current loyalty provider, if any, is Syrator.
        /// </summary>
        /// <returns></returns>
        private bool EnsureSyratorLoyaltyProvider()
        {
            // A null LoyaltyService yields a null name, which never equals the string, so the
            // message is shown and false returned. The comparison is case-sensitive, so the stored
            // provider name must already be lower case to match the lower-cased enum name.
            if (this.LoyaltyService?.LoyaltyProviderName != LoyaltyProvider.Syrator.ToString().ToLower())
            {
                PosClientMessageBox.Show(UserMessages.BehaviorOnlyValidWithSyratorLoyalty);
                return false;
            }

            return true;
        }

        #endregion

        #region Order Modifications

        /// <summary>
        /// Ensures that the chosen item (OrderItem) is selected and is the only item chosen.
        /// The logic involved in this is complicated and could differ per item based on how they are configured in Back Office.
        /// </summary>
        public void EnsureOnlyOneNonComboItemSelected()
        {
            // Every exit sets _lastFunctionResult instead of returning a value, so callers read
            // the outcome through that field or GetLastFunctionResult.
            if (!this.VerifyCurrentOrder(false))
            {
                _lastFunctionResult = FunctionResult.Fail;
                return;
            }

            Order currentOrder = OrderController.GetCurrent();
            if (currentOrder == null || OrderList == null)
            {
                _lastFunctionResult = FunctionResult.Fail;
                return;
            }

            OrderItems selectedItems = this.OrderList.GetSelectedItems();
            // Zero selected items fails here as well as two or more.
            if (selectedItems.Count != 1)
            {
                PosClientMessageBox.Show(UserMessages.OneItemMustBeSelected);
                _lastFunctionResult = FunctionResult.Fail;
                return;
            }

            OrderItem orderItem = selectedItems[0];
            // Rejects both a combo child (its CompositeOrderItemId points to a parent) and a combo
            // parent (some active item points back to this item's Id).
            if (orderItem.CompositeOrderItemId > 0 || currentOrder.GetActiveItems().Any(i => i.CompositeOrderItemId == orderItem.Id))
            {
                PosClientMessageBox.Show(UserMessages.ItemIsAlreadyPartOfACombo);
                _lastFunctionResult = FunctionResult.Fail;
                return;
            }

            // Success is recorded only after every check above has passed.
            _lastFunctionResult = FunctionResult.Success;
        }

        /// <summary>
        /// If the payment device is a FiPay device, then the close order flag is disabled. Useful for tipping, apply promos, checking balance behaviors.
        /// </summary>
        private void DisableCloseOrderFlag()
        {
            var currentPaymentDeviceSettings = PaymentDeviceService?.GetCurrentPaymentDeviceSettings();
            // The model name is lower-cased on both sides, so the match ignores case; any other
            // device leaves the order untouched.
            if (currentPaymentDeviceSettings != null && currentPaymentDeviceSettings.Model.ToLower().Equals("FiPay".ToLower()))
            {
                // The flag is stored as the lower-case string "true", not a boolean.
                OrderController.GetCurrent().SetAdditionalDataValue("DisableFlag", true.ToString().ToLower());
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Virtual so derived views can supply the behavior; here it only reports it as
        /// unsupported.
        /// </summary>
        public virtual void Exit() => this.ReportUnsupportedBehavior();

        public virtual void FastCash() => this.ReportUnsupportedBehavior();

        #endregion

        #region Get UI Elements

        /// <summary>
        /// Searches every panel, so matching buttons on several panels are all returned; an empty
        /// array means no button uses that modifier code.
        /// </summary>
        private UserDefinedButtonControl[] GetButtonsByModifierCodeId(int modifierCodeId) =>
        PanelContainer.Children.OfType<UIPanel>()
            .SelectMany(i => i.UIControls.OfType<UserDefinedButtonControl>()
            .Where(userDefinedButton =>
            {
                var vm = (IUserDefinedButtonViewModel)userDefinedButton.DataContext;
                // Only ModifierCode buttons have their XML parameters parsed, so buttons with any
                // other behavior never match.
                if (vm.ActionType == ButtonBehavior.ModifierCode)
                {
                    ModifierCodeParameters p = ModifierCodeParameters.FromXml(vm.ActionParameters);
                    return modifierCodeId == p.ModifierCodeId;
                }

                return false;
            }))
            .ToArray();

        private CompositeComponent GetComponentByPosition(Item item, byte position)
        {
            if (item?.ItemType != ItemType.Composite)
            {
                return null;
            }

            // Position is 1-based: with three components, position 3 returns Components[2] and
            // position 4 returns null.
            if (item.Components.Count < position)
            {
                return null;
            }

            return item.Components[position - 1];
        }

        private int GetComponentItemIdByPositions(byte componentPosition, byte componentItemPosition)
        {
            // Zero is the "no item" result throughout these lookups, including when the
            // unsupported-behavior message has been shown.
            if (DisplayErrorForUnsupportedModifierBehavior())
            {
                return 0;
            }

            // Both positions are 1-based, so 0 means no position was given.
            if (componentPosition == 0 || componentItemPosition == 0)
            {
                return 0;
            }

            // Get the current item.
            Item currentItem = SelectionHelper.DetermineTargetItemFromOrderItems(OrderController.GetCurrent(), GetSelectedItems(), true);
            // The item is re-read by id so the component lists come from the current item
            // definition.
            Item latestItem = PosWindowsClient.ClientInterface.Items.GetById(currentItem.Id);

            return this.GetComponentItemIdByPositions(latestItem, componentPosition, componentItemPosition);
        }

        private int GetComponentItemIdByPositions(Item item, byte componentPosition, byte componentItemPosition)
        {
            // Realistically, this shouldn't happen (if the item has been loaded, then the component existed).
            // But to be safe, the component needs to be verified as well.
            CompositeComponent component = this.GetComponentByPosition(item, componentPosition);
            // A missing component, one without items, or a position past its item count all give
            // 0.
            if (component == null || !component.HasItems || component.Items.Count < componentItemPosition)
            {
                return 0;
            }

            // With componentItemPosition 2 this reads Items[1], the second item of the component.
            return component.Items[(componentItemPosition - 1)].ItemId;
        }

        public FunctionResult GetLastFunctionResult() => _lastFunctionResult;

        private UIOrderList GetOrderList()
        {
            // Returns the first UIOrderList found in panel order, or null when no panel hosts one.
            return (from p in PanelContainer.Children.Cast<UIPanel>()
                    from c in p.UIControls.Cast<FrameworkElement>()
                    select new { Panel = p, Control = c })
                           .Where(a => a.Control is UIOrderList)
                           .Select(a => a.Control as UIOrderList)
                           .FirstOrDefault();
        }

        public int GetIncludedModifierItemIdByPosition(byte position)
        {
            OrderItems selectedOrderItems = this.GetSelectedItems();
            OrderItemModifiers selectedModifiers = this.GetSelectedModifiers();
            // With quick substitution on, selecting a single modifier and no item makes the
            // modifier's parent item the target.
            if (PosWindowsClient.ClientInterface.Options.Ordering.EnableModifierQuickSubstitution && selectedOrderItems.Count == 0 && selectedModifiers.Count == 1)
            {
                selectedOrderItems.Add(OrderController.GetCurrent().GetParentOrderItem(selectedModifiers[0], 50.0160m));
            }

            if (selectedOrderItems.Count != 1)
            {
                return 0;
            }

            Item currentItem = PosWindowsClient.ClientInterface.Items.GetById(selectedOrderItems[0].ItemId);
            // Example: with three included modifiers, position 2 returns IncludedModifiers[1];
            // position 0 or 4 returns 0.
            if (currentItem == null || position <= 0 || currentItem.IncludedModifiers.Count < position) // boundary check.
            {
                return 0;
            }

            return currentItem.IncludedModifiers[(position - 1)].ItemId;
        }

        /// <inheritdoc cref="UIOrderList.GetSelectedDeposits"/>
        protected OrderDeposits GetSelectedDeposits() => this.OrderList?.GetSelectedDeposits() ?? new OrderDeposits();

        /// <inheritdoc cref="UIOrderList.GetSelectedDiscounts"/>
        protected OrderDiscounts GetSelectedDiscounts() => this.OrderList?.GetSelectedDiscounts() ?? new OrderDiscounts();

        /// <inheritdoc cref="UIOrderList.GetSelectedDonations"/>
        protected OrderDonations GetSelectedDonations() => this.OrderList?.GetSelectedDonations() ?? new OrderDonations();

        /// <inheritdoc cref="UIOrderList.GetSelectedEntries"/>
        protected OrderEntries GetSelectedEntries() => this.OrderList?.GetSelectedEntries() ?? new OrderEntries();

        /// <inheritdoc cref="UIOrderList.GetSelectedGiftCardItems"/>
        protected OrderGiftCards GetSelectedGiftCardItems() => this.OrderList?.GetSelectedGiftCardItems() ?? new OrderGiftCards();

        /// <inheritdoc cref="IOrderingMainView.GetSelectedItems"/>
        public override OrderItems GetSelectedItems() => this.OrderList?.GetSelectedItems() ?? new OrderItems();

        /// <summary>
        /// Filters the given selected OrderItem objects for ordering and determines
        /// the combo and the combo component that the given item would be added to.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="itemId"></param>
        /// <param name="compositeOrderItemId"></param>
        /// <param name="compositeComponentId"></param>
        /// <param name="selectedOrderItems"></param>
        /// <returns></returns>
        protected internal OrderItems GetSelectedItemsForOrdering(Order order, int itemId, out int compositeOrderItemId, out int compositeComponentId, OrderItems selectedOrderItems)
        {
            // Set the initial values.
            compositeOrderItemId = 0;
            // Both out values start at 0, so each early return reports no combo and no component.
            compositeComponentId = 0;

            // Cleared, deleted and voided entries are removed from the caller's collection itself,
            // not from a copy.
            selectedOrderItems.RemoveAll(i => i.Cleared || i.Deleted || i.Voided);

            // One selected item proceeds directly; two proceed only as a combo parent plus one of
            // its own components; any other count returns the filtered selection with both ids at
            // 0.
            switch (selectedOrderItems.Count)
            {
                case 1:
                    break;
                case 2:
                    // Items with CompositeOrderItemId 0 are treated as top-level; the rest belong
                    // to some combo.
                    var selectedItems = selectedOrderItems.Where(i => i.CompositeOrderItemId == 0).ToList();
                    var componentParentItems = selectedOrderItems.Except(selectedItems).ToList();
                    // Example: parent 10 (CompositeOrderItemId 0) and child 11
                    // (CompositeOrderItemId 10) pass; compositeOrderItemId becomes 10 and only
                    // child 11 stays selected.
                    if (selectedItems.Count == 1 && componentParentItems.Count == 1 && componentParentItems[0].CompositeOrderItemId == selectedItems[0].Id)
                    {
                        compositeOrderItemId = selectedItems[0].Id;
                        selectedOrderItems.Remove(selectedItems[0]);
                    }
                    else
                    {
                        return selectedOrderItems;
                    }
                    break;
                default:
                    return selectedOrderItems;
            }

            Item selectedItem = Settings.Items.GetById(selectedOrderItems[0].ItemId);
            // A composite item with selection panels is treated as an entree combo that the new
            // item can join.
            if (selectedItem.ItemType == ItemType.Composite && selectedItem.SelectionPanels.Count > 0)  // Entree
            {
                if (compositeOrderItemId == 0)
                {
                    // Keeps the parent id set in the two-item case; otherwise the selected item
                    // itself is the combo.
                    compositeOrderItemId = selectedOrderItems[0].Id;
                }

                // Try to find the composite component id.
                foreach (CompositeComponent component in selectedItem.Components)
                {
                    // The first component whose allowed items include itemId wins; later
                    // components are not checked.
                    if (ItemComboHelper.GetItemIds(component, base.Settings, true).Contains(itemId))
                    {
                        compositeComponentId = component.Id;
                        // Narrows the selection to the combo entries already assigned to that
                        // component, if any exist.
                        var itemsToRetain = ItemComboHelper.GetAllComboItemsFromOrderItems(order, selectedOrderItems, 50.0160m, true).Where(i => i.CompositeComponentId == component.Id);
                        if (itemsToRetain.Any())
                        {
                            selectedOrderItems = new OrderItems();
                            selectedOrderItems.AddRange(itemsToRetain);
                        }

                        break;
                    }
                }
            }
            else if (selectedOrderItems.FirstOrDefault(i => i.ItemId == selectedItem.Id)?.CompositeComponentId != 0)
            {
                // Retrieve items within order
                var orderItems = order.GetActiveItems();

                // The combo member without a component id is taken as the parent of the selected
                // combo child.
                OrderItem parentOrderItem = ItemComboHelper.GetAllComboItemsFromOrderItems(order, selectedOrderItems, 50.0160m, true)
                    .Where(i => i.CompositeComponentId == 0)
                    .FirstOrDefault();

                if (parentOrderItem != null)
                {
                    // Retrieve all combo parent component
                    var itemParent = Settings.Items.GetById(parentOrderItem.ItemId);
                    // Picks the first parent component not yet filled in this order whose allowed
                    // items include itemId.
                    foreach (var component in itemParent.Components)
                    {
                        // Find the first instance of the parent not containing the specific component assignment
                        if (!orderItems.Any(i => i.CompositeOrderItemId == parentOrderItem.Id && i.CompositeComponentId == component.Id))
                        {
                            // Check if composite item's component is valid
                            if (ItemComboHelper.GetItemIds(component, Settings, true).Contains(itemId))
                            {
                                compositeComponentId = component.Id;
                                compositeOrderItemId = parentOrderItem.Id;
                                return selectedOrderItems;
                            }
                        }
                    }
                }

                // No resulting component found
                compositeComponentId = 0;

                // No free matching component: the component id goes back to 0, while
                // compositeOrderItemId keeps any value set in the two-item case.
                return selectedOrderItems;
            }

            return selectedOrderItems;
        }

        /// <inheritdoc cref="UIOrderList.GetSelectedModifiers"/>
        protected OrderItemModifiers GetSelectedModifiers() => this.OrderList?.GetSelectedModifiers() ?? new OrderItemModifiers();

        /// <inheritdoc cref="UIOrderList.GetSelectedPayments"/>
        protected internal IPayment[] GetSelectedPayments() => this.OrderList?.GetSelectedPayments() ?? new IPayment[0];

        /// <inheritdoc cref="UIOrderList.GetSelectedPromotions"/>
        protected ISelectedPromotionItem[] GetSelectedPromotions() => this.OrderList?.GetSelectedPromotions() ?? new ISelectedPromotionItem[0];

        /// <summary>
        /// Filters on the sticky flags only, whatever the button's behavior. The result is lazy, so
        /// the panels are re-read each time it is enumerated.
        /// </summary>
        private IEnumerable<UserDefinedButtonControl> GetSelectedStickyModifierCodeButtons()
        {
            IEnumerable<UserDefinedButtonControl> buttonControls =
                PanelContainer.Children.OfType<UIPanel>().SelectMany(i => i.UIControls.OfType<UserDefinedButtonControl>());

            foreach (UserDefinedButtonControl buttonControl in buttonControls)
            {
                IUserDefinedButtonViewModel buttonViewModel = (IUserDefinedButtonViewModel)buttonControl.DataContext;
                if (buttonViewModel.IsStickySelected && buttonViewModel.IsSticky)
                {
                    yield return buttonControl;
                }
            }
        }

        /// <inheritdoc cref="UIOrderList.GetSelectedSurcharges"/>
        protected OrderSurcharges GetSelectedSurcharges() => this.OrderList?.GetSelectedSurcharges() ?? new OrderSurcharges();

        #endregion

        #region Main Methods
        protected void HandleButtonEvent(PanelButton button)
        {
            // Unsupported behaviors stop before arguments are captured or permissions checked.
            if (!this.IsSupportedBehavior(button.Behavior))
            {
                PosClientMessageBox.Show(UserMessages.BehaviorNotSupported);
                return;
            }
            // Records the button text and behavior for permission-override tracking when that
            // notifier service is registered.
            CaptureButtonArguments(button);

            IOrderingFlowValidator orderingFlowValidator = Syrator.Services.ServiceProvider.Instance.GetService<IOrderingFlowValidator>();
            // A refused button returns before the timer is stopped, so the timer needs no restart
            // here.
            if (!orderingFlowValidator.CanEmployeeExecuteButton(this.ClientInterface.CurrentEmployee, button))
            {
                return;
            }

            // The timer stays stopped while the script and behavior run; each later exit restarts
            // it.
            this.StopInactivityTimer(true);

            if (!string.IsNullOrEmpty(button.PreProcessScript))
            {
                // Cleared before the script so only an abort requested during this script is seen.
                _abortCurrentBehavior = false;
                _scripting.ExecuteScript(button.PreProcessScript);

                // If the script fails to properly execute, then the behavior shouldn't execute at all, so exit out right away.
                if (_lastFunctionResult != FunctionResult.Success)
                {
                    // A script that leaves _lastFunctionResult at anything other than Success
                    // cancels the behavior.
                    this.StartInactivityTimer();
                    return;
                }
                else if (_abortCurrentBehavior)
                {
                    // An abort is reported as ScriptAbort and the flag reset so it does not affect
                    // the next button.
                    _lastFunctionResult = FunctionResult.ScriptAbort;
                    _abortCurrentBehavior = false; //reset
                    this.StartInactivityTimer();
                    return;
                }
            }

            // The behavior runs only after the support, permission and script checks above have
            // all passed.
            this.ProcessCommand(button.Behavior, button.BehaviorParameters); // main button action here!

            this.StartInactivityTimer();
        }

        private void CaptureButtonArguments(PanelButton panelButton)
        {
            IPermissionOverrideTrackingEventNotifier permissionOverrideTrackingEventNotifier = (IPermissionOverrideTrackingEventNotifier)PosApp.ServiceProvider.GetService(typeof(IPermissionOverrideTrackingEventNotifier));
            if (permissionOverrideTrackingEventNotifier != null)
            {
                permissionOverrideTrackingEventNotifier.CaptureButtonArguments(panelButton.Text, panelButton.Behavior);
            }
        }

        /// <summary>
        /// Returns null when no order exists, when more than one item is selected where one is
        /// required, or when the remembered last item can't be found; otherwise the list may still
        /// be empty.
        /// </summary>
        private OrderItems GetTargetItems(TargetItemOptions options, bool suppressClientMessages = false)
        {
            Order order = OrderController.GetCurrent();

            if (order == null)
            {
                if (!suppressClientMessages)
                {
                    PosClientMessageBox.Show(UserMessages.OrderNotValid);
                }

                return null;
            }

            var selectedItems = this.OrderList?.GetSelectedItemsInfo() ?? new UIOrderList.SelectedItemsInfo();
            // This is the same collection as selectedItems.SelectedItems, so items added below
            // also count in the single-item check.
            OrderItems targetItems = selectedItems.SelectedItems;

            if (options.HasFlag(TargetItemOptions.IncludeItemWhenModifierSelected))
            {
                // Include the modifier's target item in selected items.
                foreach (OrderItemModifier selectedModifier in this.GetSelectedModifiers())
                {
                    // Parents already in the list are skipped, so two selected modifiers on one
                    // item add it once.
                    OrderItem targetItem = order.GetParentOrderItem(selectedModifier, 50.0160m);
                    if (targetItem != null && !targetItems.Contains(targetItem))
                    {
                        targetItems.Add(targetItem);
                    }
                }
            }

            // Several items are rejected when one is required or when the selection is not split;
            // example: two modifiers on different items with the include option give a count of 2
            // and null.
            if (options.HasFlag(TargetItemOptions.Single) || !selectedItems.AreSelectedItemsSplit)
            {
                if (selectedItems.SelectedItems.Count > 1)
                {
                    if (!suppressClientMessages)
                    {
                        PosClientMessageBox.Show(UserMessages.SelectOnlyOneItem);
                    }

                    return null;
                }
            }

            // With nothing selected, the last ordered item is used and highlighted in the list.
            if (targetItems.Count == 0 && _lastOrderItemId > 0)
            {
                var lastOrderItem = order.Entries.GetById(_lastOrderItemId, 50.0160m, false) as OrderItem;
                if (lastOrderItem == null)
                {
                    // Returns null here instead of trying the most recent unsent item.
                    return null;
                }

                targetItems.Add(lastOrderItem);
                OrderList?.SelectOrderItem(lastOrderItem, true);
            }

            if (targetItems.Count == 0)
            {
                // Last fallback: the most recent active unsent item, also highlighted.
                var mostRecentUnsentItem = order.Entries.GetMostRecentActiveUnsentItem(true);
                if (mostRecentUnsentItem != null)
                {
                    targetItems.Add(mostRecentUnsentItem);
                    OrderList?.SelectOrderItem(mostRecentUnsentItem, true);
                }
            }

            return targetItems;
        }

        /// <summary>
        /// Checks for a selected <see cref="OrderItem"/>.
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        private OrderItem GetWorkingItem(TargetItemOptions options = TargetItemOptions.None)
        {
            // Single is always added, so more than one target is rejected before this method sees
            // it.
            OrderItems targetItems = this.GetTargetItems(options | TargetItemOptions.Single);
            if (targetItems == null)
            {
                return null;
            }

            // An empty result, unlike null, has not shown a message yet, so one is shown here.
            if (targetItems.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.SelectAnItemToModify);
                return null;
            }

            // By this point the list holds exactly one item.
            return targetItems.Single();
        }

        private void HideAllPanels()
        {
            // Each child of the container is cast to UIPanel by the foreach.
            foreach (UIPanel panel in PanelContainer.Children)
            {
                panel.Hide();
            }
        }

        /// <summary>
        /// Both Hold overloads only report the behavior as unsupported unless a derived view
        /// overrides them.
        /// </summary>
        public virtual void Hold(Clusivity clusivity, byte minutes, ReleaseType releaseType) => this.ReportUnsupportedBehavior();

        public virtual void Hold(string parametersText) => this.ReportUnsupportedBehavior();

        private void InitializeBarCodeReader()
        {
            _barCodeReader = BarCodeReaderManager.Initialize();
            // Subscribes to scans only when a reader was created and its type is not None.
            if (_barCodeReader != null && _barCodeReader.Type != GunType.None)
            {
                DeviceManager.SubscribeBarcodeReader(
                    this,
                    OnReadBarcode);
            }
        }

        private void InitializeCardReader()
        {
            _magStripeReader = CardReaderManager.Initialize();
            // Same rule as the bar code reader: no card events without a configured reader type.
            if (_magStripeReader != null && _magStripeReader.Type != Syrator.Hardware.MagStripeType.None)
            {
                DeviceManager.SubscribeMagStripeReader(
                    this,
                    OnReadMagStripe);
            }
        }

        private void InitializeGeoCodingProvider()
        {
            var googleApiSettings = Pos.Windows.PosWindowsClient.ClientInterface.GlobalSettings?.GoogleApi;
            // Without API settings no geocoding provider is assigned and the previous value is
            // kept.
            if (googleApiSettings != null)
            {
                OrderingClient.Instance.GeocodingProvider = new GoogleGeocodingProvider(googleApiSettings.GeoCodeApiUrl, base.LoggerFactory.CreateLogger<GoogleGeocodingProvider>(), 60000);
            }
        }

        private void InitializeTokenization()
        {
            Pos.InStoreClientService.Data.GroupSettings groupSettings = Pos.Windows.PosWindowsClient.ClientInterface.GroupSettings;
            // A None tokenization type shows an error and leaves OrderingClient.Tokenization
            // unchanged.
            if (groupSettings.Tokenization.Type == Pos.Groups.TokenizationType.None)
            {
                PosClientMessageBox.Show(UserMessages.TokenizationCommunicationError);
                return;
            }

            OrderingClient.Tokenization = Pos.TokenizationHelper.TokenizationProviderFactory.Create(groupSettings.Tokenization);
        }

        private void InitializeInactivityTimer()
        {
            IOrderingClientSettings orderingTerminalDevelopmentSettings = (IOrderingClientSettings)((PosWindowsClient)OrderingClient.Instance).Settings;
            // The development switch forces a timeout of 0 seconds and skips the terminal lookup.
            if (orderingTerminalDevelopmentSettings.Development != null && orderingTerminalDevelopmentSettings.Development.DisableInactivityTimer)
            {
                this._screenTimeoutSeconds = 0;
                return;
            }

            ClientInterface clientInterface = Pos.Windows.PosWindowsClient.ClientInterface;

            var terminal = (OrderingTerminal)clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId);
            // Otherwise the timeout comes from the current terminal's record, which is cast to
            // OrderingTerminal.
            this._screenTimeoutSeconds = terminal.ScreenTimeoutSeconds;
        }

        #endregion

        /// <summary>
        /// Returns the non-deleted entries whose CompositeOrderItemId points to the given combo
        /// item.
        /// </summary>
        private IEnumerable<OrderItem> GetComboSubItems(List<OrderItem> entries, OrderItem orderItem) => entries.Where(i => !i.Deleted && i.CompositeOrderItemId == orderItem.Id);

        #region Functions

        public virtual void Ingredients() => this.ReportUnsupportedBehavior();

        protected bool IsCloseDrawerWindowVisible()
        {
            // Any open CloseDrawerWindow counts, whatever its Visibility value.
            for (int index = 0; index < Application.Current.Windows.Count; index++)
            {
                if (Application.Current.Windows[index] is CloseDrawerWindow)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsDynamicComponentItemButtonBehavior(ButtonBehavior buttonBehavior) => (buttonBehavior == ButtonBehavior.DynamicComponentItem);

        /// <summary>
        /// True for DynamicComponentItem and for every behavior IsModifierButtonBehavior accepts.
        /// </summary>
        private bool IsDynamicComponentItemOrModifierButtonBehavior(ButtonBehavior buttonBehavior) => (this.IsDynamicComponentItemButtonBehavior(buttonBehavior) || this.IsModifierButtonBehavior(buttonBehavior));

        /// <summary>
        /// Determines whether an item is available or not.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="businessDate"></param>
        /// <param name="itemState"></param>
        /// <returns></returns>
        private static bool IsItemAvailable(Item item, DateTime businessDate, ItemState itemState)
        {
            // All four conditions must hold; the same business date drives both the day and the
            // date availability checks.
            return item.Active && item.IsAvailableThisDay(businessDate) && item.IsAvailableThisDate(businessDate) && !itemState.Unavailable;
        }

        #endregion
    }
}
