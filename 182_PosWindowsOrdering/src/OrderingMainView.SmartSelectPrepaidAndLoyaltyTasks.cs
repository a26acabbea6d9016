/*
 * Holds three tasks for the ordering screen. The first swaps a selected order item for the variant
 * that matches a chosen smart-select element. The second adds prepaid items through the configured
 * prepaid processor. The third routes scanned loyalty account data. Each task is built with the
 * window and a logger, reaches settings, the client interface and the current order through its
 * OrderingMainViewTask base, and does its work when Execute is called. The smart-select task reads
 * and changes the toggle state kept by the window's smart-select controller. The prepaid task
 * checks its arguments in the constructor, then checks the processor configuration before any
 * dialog opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;
using Payment.ExternalProcessor;
using Pos.Loyalty.Core;
using Pos.PrepaidItems;
using Pos.PrepaidItems.InComm;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering.Resources;
using Pos.Windows.Ordering.Scripting;
using Pos.Windows.Ordering.Windows.PrepaidItem;

namespace Pos.Windows.Ordering
{
    public partial class OrderingMainView : PosMainWindow, IOrderingMainView, IControlClickHandler, IFunctionProvider, IFunctionProvider2
    {
        /// <summary>
        /// Runs one press of a smart-select button. It either toggles the button's pending state or
        /// replaces the single selected order item with the item that sits at the requested element
        /// in the same smart item set.
        /// </summary>
        protected class SmartSelectTask : OrderingMainViewTask
        {
            /// <summary>
            /// Group id and element of the pressed button; they are compared against the
            /// controller's current group and element.
            /// </summary>
            private readonly SmartSelectParameters _parameters;

            private UIOrderList OrderList => Window.OrderList;

            private SmartSelectController SmartSelectController => Window._smartSelectController;

            internal SmartSelectTask(OrderingMainView window, SmartSelectParameters parameters, Microsoft.Extensions.Logging.ILogger<OrderingMainView.SmartSelectTask> logger)
                : base(window, logger)
            {
                _parameters = parameters;
            }

            internal void Execute()
            {
                // Stops before doing anything else when the window has shown an error for an
                // unsupported modifier behavior.
                if (Window.DisplayErrorForUnsupportedModifierBehavior())
                    return;

                // A press from a different group than the active one only arms the new group.
                // Because the groups differ, HandleNoItemsSelected takes its set branch rather
                // than its clear branch, and any selection is dropped so that it does not carry
                // over.
                if (_parameters.SmartGroupId != SmartSelectController.SmartSelectGroup)
                {
                    HandleNoItemsSelected();
                    OrderList?.DeselectAll();
                    return;
                }

                OrderItems selectedItems = Window.GetSelectedItems();
                switch (selectedItems.Count)
                {
                    case 0:
                        HandleNoItemsSelected();
                        return;
                    case 1:
                        HandleOneItemSelected(selectedItems.First());
                        return;
                    // More than one selected item has no single target to replace, so the press
                    // fails and asks for one item.
                    default:
                        SetLastFunctionResult(FunctionResult.Failure);
                        PosClientMessageBox.Show(UserMessages.SelectOneItem);
                        return;
                }
            }

            /// <summary>
            /// Returns the replacement item id found on one panel button, or null. A SmartItem
            /// button is read directly. For an ExecuteMacro button, only its first SmartItem record
            /// is examined, because the loop returns on its first pass. Any other button behavior
            /// yields null.
            /// </summary>
            private int? FindItemInButton(PanelButton panelButton, int itemId)
            {
                if (panelButton.Behavior == ButtonBehavior.SmartItem)
                {
                    SmartItemParameters smartItemParameters = SmartItemParameters.FromXml(panelButton.BehaviorParameters);
                    return FindItemItemInSmartItemParameters(smartItemParameters, itemId);
                }

                if (panelButton.Behavior == ButtonBehavior.ExecuteMacro)
                {
                    foreach (ExecuteMacroRecord record in ExecuteMacroParameters.FromXml(panelButton.BehaviorParameters).Records.Where(i => i.ButtonBehavior == ButtonBehavior.SmartItem))
                    {
                        SmartItemParameters smartItemParameters = SmartItemParameters.FromXml(record.ButtonParameters);
                        return FindItemItemInSmartItemParameters(smartItemParameters, itemId);
                    }
                }

                return null;
            }

            /// <summary>
            /// Returns null unless the selected item belongs to this smart item set. Otherwise it
            /// returns the id of the entry whose element matches the pressed one. Example: the set
            /// holds element A as 101 and element B as 103, the selected item is 101 and B is
            /// pressed, so the result is 103. If the set has no entry for the pressed element, the
            /// result is also null.
            /// </summary>
            private int? FindItemItemInSmartItemParameters(SmartItemParameters parameters, int itemId)
            {
                if (!parameters.SmartItems.Any(i => i.ItemId == itemId))
                    return null;

                return parameters.SmartItems.FirstOrDefault(i => i.SmartElement == _parameters.SmartElement)?.ItemId;
            }

            /// <summary>
            /// Builds one order item for each component of the replacement combo, or returns null
            /// if the user cancels a prompt. Existing component items are cloned and kept.
            /// Otherwise the component's active default item is used. Otherwise the user picks an
            /// item.
            /// </summary>
            private List<OrderItem> GetComponentItems(PotentialCombo potentialCombo)
            {
                // Caches item lookups, so an item id that appears in several components is read
                // from settings only once.
                var itemCache = new Dictionary<int, Item>();
                var componentItems = new List<OrderItem>();

                foreach (CompositeComponent component in potentialCombo.ComboItem.Components)
                {
                    // A current component that already fills this component id is reused as a
                    // clone, re-tagged with the component id. The original order item is left
                    // unchanged.
                    PotentialCombo.OrderItemComponent existingComponent = potentialCombo.OrderItemComponents.FirstOrDefault(i => i.ComponentId == component.Id);
                    if (existingComponent != null)
                    {
                        OrderItem clonedItem = existingComponent.OrderItem.Clone();
                        clonedItem.CompositeComponentId = existingComponent.ComponentId;
                        componentItems.Add(clonedItem);
                        continue;
                    }

                    Item item = null;
                    CompositeComponentItem defaultItem = component.DefaultItem;
                    if (defaultItem != null)
                    {
                        item = itemCache.GetOrCreate(defaultItem.ItemId, i => Settings.Items[i]);
                        // An inactive or deleted default is dropped, which falls through to the
                        // user prompt below.
                        if (!item.Active || item.IsDeleted)
                            item = null;
                    }

                    if (item == null && component.HasItems)
                    {
                        // A panel id of zero means the current screen has no panel for this
                        // component. In that case a plain button chooser is built instead of the
                        // panel window.
                        int panelId = component.Panels.GetPanelId(OrderingMainView.Instance.CurrentScreenId);
                        if (panelId != 0)
                        {
                            var selectWindow = new ComboComponentSelectWindow(panelId, component);
                            // Closing the panel window without confirming aborts the whole combo
                            // build.
                            if (selectWindow.ShowDialog() != true)
                                return null;

                            item = itemCache.GetOrCreate(selectWindow.SelectedItemId, i => Settings.Items[i]);
                        }
                        else
                        {
                            var chooser = new ButtonChooserDlg
                            {
                                ShowOKButton = false,
                                Title = UserMessages.SelectComponent
                            };

                            foreach (int componentItemId in ItemComboHelper.GetItemIds(component, Settings, true))
                            {
                                Item componentItem = itemCache.GetOrCreate(componentItemId, i => Settings.Items[i]);
                                // Only active, non-deleted component items are offered as choices.
                                if (componentItem != null && componentItem.Active && !componentItem.IsDeleted)
                                    chooser.ButtonChoices.Add(new ButtonChoice(componentItem.Name, componentItem, null, true, false, false, null));
                            }

                            if (!chooser.Show())
                                return null;

                            if (chooser.SelectedItem == null)
                                return null;

                            item = (Item)chooser.SelectedItem;
                        }
                    }

                    // This is also reached with item still null when the component has neither a
                    // usable default nor items. In that case only a non-null order item is added.
                    OrderItem orderItem = OrderingFunctionHelper.GetOrderItem(OrderController.GetCurrent(), item, null, 1, Window.CurrentPerson, null, "");
                    if (orderItem != null)
                    {
                        orderItem.CompositeComponentId = component.Id;
                        componentItems.Add(orderItem);
                    }
                }

                // A component skipped above leaves the list short. The user is warned, but the
                // partial list is still returned.
                if (componentItems.Count != potentialCombo.ComboItem.Components.Count)
                    PosClientMessageBox.Show(UserMessages.ErrorDeterminingSmartSizeComboComponents);

                return componentItems;
            }

            /// <summary>
            /// Toggles the pending smart-select state. Pressing the button that is already active
            /// clears it; pressing any other element or group makes that one active.
            /// </summary>
            private void HandleNoItemsSelected()
            {
                if (SmartSelectController.SmartSelectGroup == _parameters.SmartGroupId && SmartSelectController.SmartSelectElement == _parameters.SmartElement)
                {
                    SmartSelectController.ClearSmartSelect();
                    return;
                }

                SmartSelectController.SetSmartSelectButtonState(_parameters.SmartGroupId, _parameters.SmartElement);
            }

            /// <summary>
            /// Replaces one selected order item. Voided, sent and in-edit items are refused first.
            /// The replacement id is then found by scanning the panel buttons, and the outcome
            /// depends on whether the selected item is a combo component, a standalone item, or a
            /// combo target.
            /// </summary>
            private void HandleOneItemSelected(OrderItem selectedItem)
            {
                if (selectedItem.Voided)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    PosClientMessageBox.Show(UserMessages.VoidItemsCannotBeReplaced);
                    return;
                }

                if (selectedItem.Sent || selectedItem.IsEditing)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    PosClientMessageBox.Show(UserMessages.SentItemsCannotBeReplaced);
                    return;
                }

                // Every non-deleted button on every non-deleted panel is a candidate. The first
                // button that yields an id wins, so the button order decides between overlapping
                // smart item sets.
                IEnumerable<PanelControl> buttons = Settings.Panels.Values
                    .Where(i => !i.IsDeleted)
                    .SelectMany(i => i.Controls.Values)
                    .Where(i => i.ControlType == PanelControlType.Button && !i.IsDeleted);

                int itemId = 0;
                foreach (PanelControl button in buttons)
                {
                    itemId = FindItemInButton((PanelButton)button, selectedItem.ItemId).GetValueOrDefault();
                    if (itemId != 0)
                        break;
                }

                // No button maps this item to the pressed element. The user is told, and no
                // function result is set.
                if (itemId == 0)
                {
                    string elementName = SmartSelectController.GetSmartElementName(_parameters.SmartGroupId, _parameters.SmartElement);
                    PosClientMessageBox.Show(elementName + " " + UserMessages.IsNotValid + " " + selectedItem.Description + ".");
                    return;
                }

                Item item = Settings.Items.GetById(itemId);
                if (!OrderingFunctionHelper.CanItemBeOrdered(item))
                    return;

                // A positive composite order item id marks the selected item as a combo component.
                // The replacement must pass the component's rules before it is substituted in
                // place, using the current seat.
                if (selectedItem.CompositeOrderItemId > 0)
                {
                    if (!ValidateItemReplacement(selectedItem, itemId))
                        return;

                    if (!OrderingFunctionHelper.ProcessComboComponentSubstitution(itemId, selectedItem, OrderController.GetCurrent(), (sbyte)OrderController.OrderManager.CurrentSeat))
                        return;
                }
                else if (selectedItem.CompositeOrderItemId == 0)
                {
                    // When the target is a combo, no replacement is made for a standalone item.
                    // The selection is cleared and the button state is toggled instead.
                    if (item.ItemType == ItemType.Composite)
                    {
                        OrderList?.DeselectAll();
                        HandleNoItemsSelected();
                    }
                    else if (selectedItem.ItemId != item.Id)
                    {
                        ReplaceItem(selectedItem, item);
                    }
                }

                SetLastFunctionResult(FunctionResult.Success);
            }

            /// <summary>
            /// Builds a new combo order item for the replacement combo, together with its component
            /// items. The current active components of the selected combo are carried in as
            /// candidates for reuse.
            /// </summary>
            public void ReplaceEntireCombo(OrderItem selectedItem, Item replacementItem)
            {
                Order order = OrderController.GetCurrent();
                OrderItem comboOrderItem = OrderingFunctionHelper.GetOrderItem(order, replacementItem, null, 1, Window.CurrentPerson, null, "");
                if (comboOrderItem == null)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    return;
                }

                // The ids of the components being replaced are collected here. They are passed to
                // ReplaceCombo so that those items can be identified.
                OrderItem[] currentComponents = order.GetActiveItems().Where(x => x.CompositeOrderItemId == selectedItem.Id).ToArray();
                List<int> currentComponentIds = currentComponents.Select(x => x.Id).ToList();

                PotentialCombo potentialCombo = PotentialCombo.CreateForComboReplacement(replacementItem, currentComponents, Settings, State.CurrentStateVersion);
                List<OrderItem> componentItems = GetComponentItems(potentialCombo);
                if (componentItems == null)
                {
                    SetLastFunctionResult(FunctionResult.Failure);
                    return;
                }

                // The replacement is sent to the client interface only when the current terminal
                // is configured, active and numbered 1. The summary message below is shown either
                // way.
                if (Settings.Terminals.TryGetValue(ClientInterface.CurrentTerminalId, out var terminal) && terminal.Active && terminal.Number == 1)
                    ClientInterface.ReplaceCombo(order.Id, selectedItem.Id, comboOrderItem, currentComponentIds, componentItems);

                var message = new StringBuilder();
                message.AppendLine("Combo Replacement:");
                message.AppendLine(replacementItem.Name);
                foreach (OrderItem componentItem in componentItems)
                    message.AppendLine("   " + componentItem.Description);

                PosClientMessageBox.Show(message.ToString());
            }

            /// <summary>
            /// Replaces a standalone item with the chosen item. It keeps the selected line's card
            /// number, composite ids, person, quantity, note, units and deferred modifiers, and
            /// takes the description, item id, modifiers and price from the replacement.
            /// </summary>
            private void ReplaceItem(OrderItem selectedItem, Item item)
            {
                Order order = OrderController.GetCurrent();
                OrderItem replacement = OrderingFunctionHelper.GetOrderItemReplacement(order, selectedItem, item, (short)selectedItem.Quantity, (sbyte)OrderController.OrderManager.CurrentSeat);
                // If no replacement could be built, the method returns without clearing the
                // smart-select state.
                if (replacement == null)
                    return;

                try
                {
                    ClientInterface.ReplaceItem(order.Id, selectedItem.Id, selectedItem.CardNumber, replacement.Description, replacement.ItemId,
                        selectedItem.CompositeOrderItemId, selectedItem.CompositeComponentId, replacement.Modifiers, selectedItem.Person,
                        replacement.Price, (short)selectedItem.Quantity, selectedItem.Note, selectedItem.Units, selectedItem.DeferredModifiers);
                }
                catch (ClientException ex)
                {
                    PosClientMessageBox.Show(ex.Message, MessageBoxIconType.Error);
                }
                finally
                {
                    // Clears the smart-select state whether the replace call succeeded or threw.
                    SmartSelectController.ClearSmartSelect();
                }
            }

            /// <summary>
            /// Looks up the parent combo order item and its item definition, then the component
            /// that the selected item fills. The actual rule check is left to
            /// ValidateComponentItem. A missing combo item or component shows an error and rejects
            /// the replacement.
            /// </summary>
            private bool ValidateItemReplacement(OrderItem selectedItem, int itemId)
            {
                OrderItem comboOrderItem = OrderController.GetCurrent().GetOrderItemById(selectedItem.CompositeOrderItemId, 50.0160m);
                Item comboItem = PosWindowsClient.ClientInterface.Items.GetById(comboOrderItem.ItemId);
                if (comboItem == null)
                {
                    PosClientMessageBox.Show(UserMessages.ItemNotFound);
                    return false;
                }

                CompositeComponent component = comboItem.Components.FirstOrDefault(i => i.Id == selectedItem.CompositeComponentId);
                if (component == null)
                {
                    PosClientMessageBox.Show(EditorCaptions.ComboComponentNotFound);
                    return false;
                }

                return OrderingFunctionHelper.ValidateComponentItem(itemId, component);
            }
        }

        /// <summary>
        /// Adds a prepaid item to the given order through the configured prepaid processor. Only
        /// the InComm processor is handled; any other configured processor, including an
        /// unrecognized value, throws.
        /// </summary>
        protected class AddPrepaidItemToOrderTask : OrderingMainViewTask
        {
            private readonly Item _item;
            private readonly Order _order;
            private readonly short _quantity;
            /// <summary>
            /// A SKU that was scanned overrides the item's configured SKUs when it is not null or
            /// empty.
            /// </summary>
            private readonly string _scannedSku;

            /// <summary>
            /// Read from settings on each access, so CanExecute and Execute see the current
            /// configuration.
            /// </summary>
            private PrepaidItemProcessor Processor => Settings.Options.PrepaidItem.Processor;

            public AddPrepaidItemToOrderTask(OrderingMainView window, Order order, Item item, string scannedSku, short quantity, Microsoft.Extensions.Logging.ILogger<OrderingMainView.AddPrepaidItemToOrderTask> logger)
                : base(window, logger)
            {
                _order = Guard.ArgumentNotNull(order, "order");
                _item = Guard.ArgumentNotNull(item, "item");
                _scannedSku = scannedSku;
                _quantity = quantity;

                // Quantity must be positive. A Code-type item must have a quantity of exactly 1,
                // because Code items go through a single dialog and result.
                if (_quantity <= 0)
                    throw new ArgumentException("Invalid quantity value");

                if (_quantity != 1 && _item.PrepaidItemType == PrepaidItemType.Code)
                    throw new ArgumentException("'Code' prepaid items must be ordered one at a time.");
            }

            /// <summary>
            /// Unpacks the processor's result data and orders one line priced at the returned
            /// amount. The description field is read but not kept. The code field is optional and
            /// stays null when it is absent.
            /// </summary>
            private void AddInCommItemToOrder(PrepaidItemProcessorResult result)
            {
                var packager = new InCommPackager(result.ResultData);
                decimal amount = packager.Unpack<decimal>(InCommField.Amount);
                packager.Unpack<string>(InCommField.Description);
                string upc = packager.Unpack<string>(InCommField.Upc);
                string code = null;
                if (packager.HasField(InCommField.Code))
                    code = packager.Unpack<string>(InCommField.Code);

                OrderingFunctionHelper.OrderItems(_order, _item, null, 1, Window.CurrentPerson, 0, 0, amount, null,
                    i => PrepaidItemHelper.InComm.InitializeOrderItem(i, code, upc, amount));
            }

            /// <summary>
            /// A processor of None shows a configuration alert. An InComm processor is checked for
            /// complete settings. Any other value throws.
            /// </summary>
            private bool CanExecute()
            {
                switch (Processor)
                {
                    case PrepaidItemProcessor.None:
                        PosClientMessageBox.Show(UserMessages.NoPrepaidItemProcessorConfigured, MessageBoxButtonType.OK, MessageBoxIconType.Alert);
                        return false;
                    case PrepaidItemProcessor.InComm:
                        return CanExecuteInComm();
                    default:
                        throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// Fails without a message when the global settings, the InComm options, the endpoint
            /// URL, or any of the access id, private key, retailer name or store id is missing or
            /// empty.
            /// </summary>
            private bool CanExecuteInComm()
            {
                var globalSettings = ClientInterface.GetGlobalSettings(0);
                var options = Settings.Options.PrepaidItem.ProcessorOptions as InCommPrepaidItemOptions;

                if (globalSettings == null
                    || options == null
                    || string.IsNullOrEmpty(globalSettings.PrepaidItemProcessors.InComm.EndPointUrl)
                    || string.IsNullOrEmpty(options.AccessId)
                    || string.IsNullOrEmpty(options.PrivateAccessKey)
                    || string.IsNullOrEmpty(options.RetailerName)
                    || string.IsNullOrEmpty(options.StoreId))
                {
                    return false;
                }

                return true;
            }

            public void Execute()
            {
                if (!CanExecute())
                    return;

                if (Processor == PrepaidItemProcessor.InComm)
                {
                    ExecuteInComm();
                    return;
                }

                throw new InvalidOperationException();
            }

            private void ExecuteInComm()
            {
                // An item with no SKUs cannot be looked up at InComm.
                if (_item.Skus.IsNullOrEmpty())
                {
                    PosClientMessageBox.Show(UserMessages.InvalidPrepaidItemConfiguration);
                    return;
                }

                switch (_item.PrepaidItemType)
                {
                    case PrepaidItemType.Code:
                    {
                        // The dialog is limited to the scanned SKU when one exists; otherwise it
                        // offers every SKU configured on the item.
                        IEnumerable<string> skus = string.IsNullOrEmpty(_scannedSku)
                            ? _item.Skus.Select(k => k.Sku)
                            : new[] { _scannedSku };

                        var prepaidItemWindow = new PrepaidItemWindow(Window, Settings, OrderingClient.PrepaidItemProcessor, new HashSet<string>(skus));
                        prepaidItemWindow.ShowDialog();

                        PrepaidItemProcessorResult result = prepaidItemWindow.ViewModel.PreauthorizationResult;
                        // A closed dialog or a result that is not a success adds nothing to the
                        // order.
                        if (result == null || result.ResultCode != PrepaidItemProcessorResultCode.Success)
                            return;

                        AddInCommItemToOrder(result);
                        return;
                    }
                    case PrepaidItemType.Activation:
                    case PrepaidItemType.Reload:
                    {
                        // Each unit of the quantity is ordered as its own line at the item's
                        // price, all with the same SKU. Example: a quantity of 3 adds three lines
                        // of quantity 1.
                        string sku = string.IsNullOrEmpty(_scannedSku) ? _item.Skus.First().Sku : _scannedSku;
                        for (int j = 0; j < _quantity; j++)
                        {
                            OrderingFunctionHelper.OrderItems(_order, _item, null, 1, Window.CurrentPerson, 0, 0, _item.Price, null,
                                i => PrepaidItemHelper.InComm.InitializeOrderItem(i, null, sku, _item.Price));
                        }
                        return;
                    }
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        private partial class ProcessLoyaltyAccountDataTask : OrderingMainViewTask
        {
            /// <summary>
            /// Raw card or account data as scanned or entered; it is masked only in the log line.
            /// </summary>
            private readonly string _accountData;

            private readonly CustomerIdentificationMethod _identificationMethod;

            private readonly IExternalPaymentService _externalPaymentService;
            private readonly ILoyaltyService _loyaltyService;
            private readonly Order _order;

            private readonly bool _showMessage;

            private readonly Microsoft.Extensions.Logging.ILoggerFactory _loggerFactory;

            /// <summary>
            /// Stores its dependencies and logs the call. The card number is masked so that only
            /// its last four characters stay visible. Example: "123456789" is logged as
            /// "*****6789".
            /// </summary>
            internal ProcessLoyaltyAccountDataTask(OrderingMainView window, string cardNumber, Order order, bool showMessage, CustomerIdentificationMethod identificationMethod, IExternalPaymentService externalPaymentService, ILoyaltyService loyaltyService, Microsoft.Extensions.Logging.ILogger<OrderingMainView.ProcessLoyaltyAccountDataTask> logger, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
                : base(window, logger)
            {
                _accountData = cardNumber;
                _order = order;
                _showMessage = showMessage;
                _identificationMethod = identificationMethod;
                _externalPaymentService = externalPaymentService;
                _loyaltyService = loyaltyService;
                _loggerFactory = loggerFactory;

                string maskedCardNumber = string.IsNullOrEmpty(cardNumber)
                    ? cardNumber
                    : new string('*', Math.Max(cardNumber.Length - 4, 0)) + cardNumber.Substring(Math.Max(cardNumber.Length - 4, 0));

                logger.LogInformation("ProcessLoyaltyAccountDataTask called:" + Environment.NewLine
                    + "cardNumber: " + maskedCardNumber + Environment.NewLine
                    + "identificationMethod: " + identificationMethod + Environment.NewLine
                    + string.Format("Order: {0}", order?.Id) + Environment.NewLine
                    + string.Format("showMessage: {0}", showMessage));
            }

            /// <summary>
            /// Handles account data in this order: a missing order fails; an external payment
            /// service that supports unsolicited scans and accepts this order does the lookup;
            /// training orders get a message; the loyalty provider then decides. The method returns
            /// true when the data was handled.
            /// </summary>
            public bool Execute()
            {
                if (_order == null)
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                    return false;
                }

                // The null-conditional operators treat a missing external payment service as
                // unable to accept a scan, which falls through to loyalty handling.
                if ((_externalPaymentService?.IsUnsolicitedScanSupported ?? false)
                    && (_externalPaymentService?.CanAcceptScan(_order) ?? false))
                {
                    return _externalPaymentService.Lookup(_order, _identificationMethod, _accountData);
                }

                if (_order.Training)
                {
                    PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoLoyaltyWhenTraining);
                    // Training returns true, so the scan counts as handled even though no loyalty
                    // is applied.
                    return true;
                }

                // Provider names are compared with the lowercase enum names. A null loyalty
                // service gives a null name, which matches neither name and leads to the false
                // result below.
                string providerName = _loyaltyService?.LoyaltyProviderName;
                if (providerName == LoyaltyProvider.Syrator.ToString().ToLower())
                    return ProcessForSyrator();

                if (providerName == LoyaltyProvider.None.ToString().ToLower())
                    return false;

                try
                {
                    return _loyaltyService?.ProcessLoyaltyAccountData(_order, _accountData, _showMessage) ?? false;
                }
                catch (LoyaltyException ex)
                {
                    if (_showMessage)
                        PosClientMessageBox.Show(ex.Message);
                    return false;
                }
            }
        }
    }
}
