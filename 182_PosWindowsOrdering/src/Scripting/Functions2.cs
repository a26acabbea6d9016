using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Pos.Windows.Common;
using Pos.InStoreClientService.Hosting;
using System.Linq;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// Provides access to ordering screen functions which are normally associated with buttons.
    /// By scripting buttons to invoke these functions, other programming rules associated with the buttons are honored.
    /// </summary>
    [ComVisible(true)]
    public class Functions2 : ScriptableObject
    {
        #region --- Members / Properties ---

        /// <summary>
        /// Every script call is forwarded to this provider. It is set once in the constructor and
        /// never replaced, so a null provider surfaces only when the first forwarded call throws,
        /// and that exception is still recorded on the host.
        /// </summary>
        private readonly IFunctionProvider2 _functionProvider;

        #endregion

        #region --- Constructors ---

        /// <summary>
        /// Initializes an instance with the specified provider.
        /// </summary>
        internal Functions2(IFunctionProvider2 provider, IScriptHost host) : base(host)
        {
            _functionProvider = provider;
        }

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Adds the specified panels to the screen currently showing on the terminal.
        /// </summary>
        /// <param name="panelIds">JSON Array of panelIds to add to the screen</param>
        public void AddPanelsToScreen(object panelIds)
        {
            // The panel list is passed through as an untyped object, as the script engine delivers
            // it. Parsing it, and any error from a malformed array, is left to the provider.
            ExceptionProtect(() => _functionProvider.AddPanelsToScreen(panelIds));
        }

        /// <summary>
        /// Executes the Change Lane function to change the lane on the associated drive-through terminal.
        /// </summary>
        public void ChangeLane(int laneId)
        {
            ExceptionProtect(() => _functionProvider.ChangeLane(laneId));
        }

        /// <summary>
        /// Executes the Charity function to change the charity on the active order according to the specified charity.
        /// </summary>
        /// <param name="charityId">The unique identifier of the charity to use.</param>
        public void Charity(int charityId)
        {
            ExceptionProtect(() => _functionProvider.Charity(charityId));
        }

        /// <summary>
        /// Executes the Checkout function with the specified options.
        /// </summary>
        /// <param name="confirmCheckout">If true, the table will not be closed until additional user confirmation.</param>
        /// <param name="printReport">If true, after checkout any configured reports will be printed.</param>
        /// <param name="openCashDrawer">If true, the default cash drawer will be opened after checkout.</param>
        /// <param name="checkoutType">The checkout type.</param>
        public void Checkout(bool confirmCheckout, bool printReport, bool openCashDrawer, CheckoutType checkoutType)
        {
            ExceptionProtect(() => _functionProvider.Checkout(confirmCheckout, printReport, openCashDrawer, checkoutType));
        }

        /// <summary>
        /// This function clears the current party.
        /// </summary>
        public void ClearCurrentParty()
        {
            ExceptionProtect(() => _functionProvider.ClearCurrentParty());
        }

        /// <summary>
        /// Executes the Clear Customer function to clear the associated customer from the current order.
        /// </summary>
        public void ClearCustomer()
        {
            ExceptionProtect(() => _functionProvider.ClearCustomer());
        }

        /// <summary>
        /// Executes the Clear Note function to clear the order note on the active order.
        /// </summary>
        public void ClearNote()
        {
            ExceptionProtect(() => _functionProvider.ClearNote());
        }

        /// <summary>
        /// Deselects all selected order items.
        /// </summary>
        public void ClearSelectedItems()
        {
            ExceptionProtect(() => _functionProvider.ClearSelectedItems());
        }
        
        /// <summary>
        /// Executes the Close Order function to close the active order.
        /// </summary>
        public void CloseOrder(bool printReceipt, bool electronicReceipt, bool showChangeDue)
        {
            // The first argument is always false from scripts. Only the receipt and change-due
            // options can be chosen by the caller.
            ExceptionProtect(() => _functionProvider.CloseOrder(false, printReceipt, electronicReceipt, showChangeDue));
        }

        /// <summary>
        /// Executes the Credit Card function to pay the order using a credit card as tender.
        /// </summary>
        public void CreditCard()
        {
            ExceptionProtect(() => _functionProvider.CreditCard());
        }

        /// <summary>
        /// Executes the Delete function to delete the selected order item.
        /// </summary>
        public void Delete()
        {
            ExceptionProtect(() => _functionProvider.Delete());
        }

        /// <summary>
        /// Executes the Delete All function to delete all items on the active order.
        /// </summary>
        public void DeleteAll()
        {
            ExceptionProtect(() => _functionProvider.DeleteAll());
        }

        /// <summary>
        /// Executes the Deposit function, prompting the user to enter a deposit amount.
        /// </summary>
        public void Deposit()
        {
            ExceptionProtect(() => _functionProvider.Deposit());
        }

        /// <summary>
        /// This function deselects all items that were selected via the select screen button and scripting.
        /// </summary>
        public void DeselectAllItems()
        {
            ExceptionProtect(() => _functionProvider.DeselectAllItems());
        }

        /// <summary>
        /// This function deselects the specified order item.
        /// </summary>
        /// <param name="orderItemId">The order item ID to deselect.</param>
        public void DeselectOrderItem(int orderItemId)
        {
            ExceptionProtect(() => _functionProvider.DeselectOrderItem(orderItemId));
        }

        /// <summary>
        /// Executes the Destination function to change the destination on the active order according to the specified destination id.
        /// </summary>
        /// <param name="destinationId">The unique identifier of the destination to use.</param>
        public void Destination(int destinationId)
        {
            ExceptionProtect(() => _functionProvider.Destination(destinationId));
        }

        /// <summary>
        /// Executes the Discount function to change the discount on the active order according to the specified discount id.
        /// </summary>
        /// <param name="discountId">The unique identifier of the discount to use.</param>
        public void Discount(int discountId)
        {
            ExceptionProtect(() => _functionProvider.Discount(discountId));
        }

        /// <summary>
        /// Executes the Edit Customer function to edit the current customer used on the current order.
        /// </summary>
        public void EditCustomer()
        {
            ExceptionProtect(() => _functionProvider.EditCustomer());
        }

        /// <summary>
        /// Executes the Electronic Receipt function for sending an electronic receipt
        /// </summary>
        public void ElectronicReceipt()
        {
            ExceptionProtect(() => _functionProvider.ElectronicReceipt());
        }

        /// <summary>
        /// Executes the Employee Discount function to apply an employee discount.
        /// </summary>
        /// <param name="promptType">Whether to prompt for the employee discount or bypass the prompt.</param>
        /// <param name="discountSource">The source of the employee the discount applies to.</param>
        public void EmployeeDiscount(EmployeeDiscountPromptType promptType, EmployeeDiscountSource discountSource)
        {
            ExceptionProtect(() => _functionProvider.EmployeeDiscount(promptType, discountSource));
        }

        /// <summary>
        /// This function ensures that at least one item is selected. 
        /// It works with *either* selected by button or selected by script.
        /// </summary>
        /// <returns>True if one or more items were already selected. False otherwise.</returns>
        public bool EnsureItemsSelected()
        {
            bool result = false;
            // The result is assigned inside the lambda because ExceptionProtect takes an Action.
            // On failure the exception is rethrown, so the default false is never returned to the
            // script in that case.
            ExceptionProtect(() => result = _functionProvider.EnsureItemsSelected());
            return result;
        }

        /// <summary>
        /// This function ensures that *exactly* one non-combo item is selected. 
        /// It works with *either* selected by button or selected by script.
        /// </summary>
        public void EnsureOnlyOneNonComboItemSelected()
        {
            ExceptionProtect(() => _functionProvider.EnsureOnlyOneNonComboItemSelected());
        }

        /// <summary>
        /// Executes the Equal Payments function to distribute the remaining amount as equal payments.
        /// </summary>
        public void EqualPayments()
        {
            ExceptionProtect(() => _functionProvider.EqualPayments());
        }

        /// <summary>
        /// Exits the application.
        /// </summary>
        public void Exit()
        {
            ExceptionProtect(() => _functionProvider.Exit());
        }

        /// <summary>
        /// This function finishes the future order.
        /// </summary>
        public void FinishFutureOrder()
        {
            ExceptionProtect(() => _functionProvider.FinishFutureOrder());
        }
        
        /// <summary>
        /// Returns an instance of the <see cref="ButtonChooser"/> for managing buttons.
        /// </summary>
        public ButtonChooser GetChooser()
        {
            // When construction throws, the exception is recorded and rethrown, so a null chooser
            // is never returned.
            ButtonChooser chooser = null;
            ExceptionProtect(() => chooser = new ButtonChooser(Host));
            return chooser;
        }

        /// <summary>
        /// Retrieves the amount of cash in the specified till.
        /// </summary>
        /// <param name="tillNumber">The number of the till to retrieve the amount for.</param>
        /// <returns>The amount of cash in the specified till.</returns>
        public decimal GetCashInTill(int tillNumber)
        {
            decimal amount = 0m;
            // The second argument is always false here. A till number with no cash or no record
            // yields whatever the client interface returns for it.
            ExceptionProtect(() => amount = PosWindowsClient.ClientInterface.GetCashInTill(tillNumber, false));
            return amount;
        }

        /// <summary>
        /// This function gets the current lane id associated with the current ordering terminal.
        /// </summary>
        public int GetCurrentLane()
        {
            // This lookup runs outside ExceptionProtect, so a failure here is not recorded on the
            // host as LastException and propagates directly.
            Pos.Windows.ClientInterface clientInterface = PosWindowsClient.ClientInterface;
            Pos.Clients.Terminal currentTerminal = clientInterface.Terminals.GetById(clientInterface.CurrentTerminalId);
            // Non-ordering terminals and an unknown terminal id both report lane 0, so a script
            // cannot tell "no lane" from "not an ordering terminal".
            if ((currentTerminal == null) || !(currentTerminal is Pos.Clients.OrderingTerminal))
                return 0;
            return (currentTerminal as Pos.Clients.OrderingTerminal).LaneId;
        }

        /// <summary>
        /// Returns the item identifier with the specified <paramref name="plu"/>, or 0 if no such item exists.
        /// </summary>
        public int GetItemIdByPLU(string plu)
        {
            int itemId = 0;
            ExceptionProtect(() =>
            {
                var item = PosWindowsClient.ClientInterface.Items.GetByPLU(plu);
                if (item != null)
                    itemId = item.Id;
            });
            return itemId;
        }

        /// <summary>
        /// Returns the item identifier with the specified <paramref name="sku"/>, or 0 if no such item exists.
        /// </summary>
        public int GetItemIdBySKU(string sku)
        {
            int itemId = 0;
            ExceptionProtect(() =>
            {
                // More than one item can share a SKU. Only the first one returned is used. For
                // example, if two items share SKU "A1", the id of whichever the collection lists
                // first is returned.
                var items = PosWindowsClient.ClientInterface.Items.GetBySKU(sku);
                // The count is checked before FirstOrDefault because FirstOrDefault on an empty
                // list would give null and the Id access would throw.
                if (items.Count > 0)
                    itemId = items.FirstOrDefault().Id;
            });
            return itemId;
        }

        /// <summary>
        /// Returns the result of the most recently completed function.  
        /// In general the script should call <see cref="SetLastFunctionResultToFailed"/> in the catch (Exception ex) part of the script.
        /// </summary>
        public FunctionResult GetLastResult()
        {
            FunctionResult result = default(FunctionResult);
            ExceptionProtect(() => result = _functionProvider.GetLastFunctionResult());
            return result;
        }

        /// <summary>
        /// Returns the name of current terminal (POS) we are running on.
        /// </summary>
        public string GetPOSName()
        {
            // An empty string is returned when the terminal is missing or is not an ordering
            // terminal, matching the lane lookup's rule that only ordering terminals count.
            string name = string.Empty;
            ExceptionProtect(() =>
            {
                var posWindowsClient = PosWindowsClient.ClientInterface;
                var currentTerminal = posWindowsClient.Terminals.GetById(posWindowsClient.CurrentTerminalId);
                if (currentTerminal != null)
                {
                    if (currentTerminal is Pos.Clients.OrderingTerminal)
                    {
                        name = currentTerminal.Name;
                    }
                }
            });

            return name;
        }

        /// <summary>
        /// Returns the promotion identifier with the specified <paramref name="code"/>, or 0 if no such promotion code exists.
        /// </summary>
        public int GetPromotionIdByCode(string code)
        {
            int promotionId = 0;
            ExceptionProtect(() =>
            {
                var promotion = PosWindowsClient.ClientInterface.Promotions.LookupPromotionByCode(code);
                if (promotion != null)
                    promotionId = promotion.Id;
            });
            return promotionId;
        }

        /// <summary>
        /// This function holds the order according to the specified clusivity, duration and release type.
        /// </summary>
        public void Hold(Clusivity clusivity, byte minutes, ReleaseType releaseType)
        {
            // The hold duration is a byte, so it is capped at 255 minutes. Larger script values
            // fail in conversion before reaching this method.
            ExceptionProtect(() => _functionProvider.Hold(clusivity, minutes, releaseType));
        }

        /// <summary>
        /// Returns a value indicating whether the current employee is a hostess.
        /// </summary>
        public bool IsCurrentEmployeeHostess()
        {
            bool isHostess = false;
            ExceptionProtect(() =>
            {
                var state = PosWindowsClient.ClientInterface.CurrentEmployeeState;
                // With no logged-in state or no current job, the employee is reported as not a
                // hostess rather than raising an error.
                if ((state == null) || (state.CurrentJob == null))
                    return;

                // The job from settings is not null-checked. A job id that is missing from
                // settings throws, and that exception is recorded and rethrown.
                var job = PosWindowsClient.ClientInterface.Settings.Jobs.GetById(state.CurrentJob.JobId);

                isHostess = job.IsHostess;
            });
            return isHostess;
        }

        /// <summary>
        /// Determines if the current location is a quick service location.
        /// </summary>
        public bool IsQuickService()
        {
            bool result = false;
            ExceptionProtect(() => result = (PosWindowsClient.ClientInterface.CurrentLocationType == LocationType.QuickService));
            return result;
        }

        /// <summary>
        /// Determines if the current location is a table service location.
        /// </summary>
        public bool IsTableService()
        {
            bool result = false;
            ExceptionProtect(() => result = (PosWindowsClient.ClientInterface.CurrentLocationType == LocationType.TableService));
            return result;
        }

        /// <summary>
        /// This function determines if the specified item is part of the item group
        /// </summary>
        public bool IsItemMemberOfItemGroup(int itemId, int itemGroupId)
        {
            bool result = false;
            ExceptionProtect(() =>
            {
                // An unknown group id is not null-checked, so the ItemIds access throws instead of
                // returning false.
                var itemGroup = PosWindowsClient.ClientInterface.ItemGroups.GetById(itemGroupId);

                var isGroupMember = itemGroup.ItemIds.Contains(itemId);

                result = isGroupMember;
            });
            return result;
        }

        /// <summary>
        /// This function opens the item availability screen.
        /// </summary>
        public void ItemAvailability()
        {
            ExceptionProtect(() => _functionProvider.ItemAvailability());
        }

        /// <summary>
        /// Executes the Logout function to logout the current employee.
        /// </summary>
        public void Logout()
        {
            ExceptionProtect(() => _functionProvider.Logout());
        }

        /// <summary>
        /// Executes the Lookup Customer function to lookup a customer for the current order.
        /// </summary>
        public void LookupCustomer()
        {
            ExceptionProtect(() => _functionProvider.LookupCustomer());
        }

        /// <summary>
        /// This function manages the list of future orders.
        /// </summary>
        public void ManageFutureOrders()
        {
            ExceptionProtect(() => _functionProvider.ManageFutureOrders());
        }

        /// <summary>
        /// This function applies the specified modifier code.
        /// </summary>
        /// <param name="modifierCodeId">The ID of the modifier code to apply.</param>
        public void ModifierCode(int modifierCodeId)
        {
            ExceptionProtect(() => _functionProvider.ModifierCode(modifierCodeId));
        }

        /// <summary>
        /// This function prompts the user to modify the current item if any are selected.
        /// </summary>
        public void Modify()
        {
            ExceptionProtect(() => _functionProvider.Modify());
        }

        /// <summary>
        /// This function prompts for a move destination and transfers the party after confirmation
        /// </summary>
        public void MoveParty()
        {
            ExceptionProtect(() => _functionProvider.MoveParty());
        }

        /// <summary>
        /// This function prompts for a party name.
        /// </summary>
        public bool NameParty(string defaultValue, bool useNumericKeypad)
        {
            bool result = false;
            ExceptionProtect(() => result = _functionProvider.NameParty(defaultValue, useNumericKeypad));
            return result;
        }

        /// <summary>
        /// Executes the New Customer function to create a new customer for the current order.
        /// </summary>
        public void NewCustomer()
        {
            ExceptionProtect(() => _functionProvider.NewCustomer());
        }

        /// <summary>
        /// Executes the New Order function to create a new order containing no items.
        /// </summary>
        public void NewOrder(bool suppressErrorMessage, bool isLoggingIn = false)
        {
            ExceptionProtect(() => _functionProvider.NewOrder(suppressErrorMessage, isLoggingIn));
        }

        /// <summary>
        /// This function creates a new tab.
        /// </summary>
        public void NewTab(bool promptForName)
        {
            ExceptionProtect(() => _functionProvider.NewTab(promptForName));
        }

        /// <summary>
        /// This function creates a new table.
        /// </summary>
        public void NewTable()
        {
            ExceptionProtect(() => _functionProvider.NewTable());
        }

        /// <summary>
        /// This function opens up the specified table
        /// </summary>
        /// <param name="tableId"></param>
        public void OpenTable(int tableId)
        {
            ExceptionProtect(() => _functionProvider.OpenTable(tableId));
        }

        /// <summary>
        /// Executes the Next Person function to move to the next party's order.
        /// </summary>
        public void NextPerson()
        {
            ExceptionProtect(() => _functionProvider.NextPerson());
        }

        /// <summary>
        /// This function applies the specified note to the current order.
        /// </summary>
        /// <param name="note">A note string.</param>
        public void Note(string note)
        {
            ExceptionProtect(() => _functionProvider.Note2(note));
        }

        /// <summary>
        /// Opens or closes the specified order panels
        /// </summary>
        public void OpenPanels(object panelIds)
        {
            ExceptionProtect(() => _functionProvider.OpenPanels(panelIds));
        }

        /// <summary>
        /// Opens or closes the specified order panels while saving the return panels. This requires the 
        /// restore panels function to be called to close all the associated panels if they are no longer needed.
        /// </summary>
        public void OpenPanelsWithSavedReturn(object panelIds)
        {
            ExceptionProtect(() => _functionProvider.OpenPanelsWithSavedReturn(panelIds));
        }

        /// <summary>
        /// This function orders the specified item as the next item to be ordered.
        /// </summary>
        /// <param name="itemId">The ID of the item to order.</param>
        public void OrderItem(int itemId)
        {
            // Null means no price override. OrderItemWithPrice uses the same provider call with a
            // price.
            ExceptionProtect(() => _functionProvider.OrderItem(itemId, null));
        }

        /// <summary>
        /// This function orders the item whose SKU matches the specified parameters.
        /// </summary>
        /// <param name="parametersText">The textual representation of an order by SKU.</param>
        public void OrderItemBySku(string parametersText)
        {
            ExceptionProtect(() => _functionProvider.OrderItemBySKU(parametersText));
        }

        /// <summary>
        /// This function prompts for an item by SKU to order as the next item to be ordered.
        /// </summary>
        public void OrderItemBySku()
        {
            ExceptionProtect(() => _functionProvider.OrderItemBySKU());
        }

        /// <summary>
        /// This function orders the specified item with an override price as the next item to be ordered.
        /// </summary>
        /// <param name="itemId">The ID of the item to order.</param>
        /// <param name="price">The item's order price.</param>
        public void OrderItemWithPrice(int itemId, decimal price)
        {
            ExceptionProtect(() => _functionProvider.OrderItem(itemId, price));
        }

        /// <summary>
        /// Executes the Order Modifier function to order the specified modifer item.
        /// </summary>
        /// <param name="itemId">The item which is a modifier.</param>
        public void OrderModifier(int itemId)
        {
            ExceptionProtect(() => _functionProvider.OrderModifier(itemId));
        }

        /// <summary>
        /// Executes the Print Member Summary function to print a member summary report with the current customers points and rewards.
        /// </summary>
        public void PrintMemberSummary()
        {
            ExceptionProtect(() => _functionProvider.PrintMemberSummary());
        }

        /// <summary>
        /// This function prints the last order.
        /// </summary>
        public void PrintLastOrder()
        {
            ExceptionProtect(() => _functionProvider.PrintLastOrder());
        }

        /// <summary>
        /// This function prints the current order.  
        /// </summary>
        public void PrintOrder()
        {
            ExceptionProtect(() => _functionProvider.PrintOrder());
        }

        /// <summary>
        /// This function applies the specified promotion to the current order according to the specified promotion Id.  
        /// </summary>
        /// <param name="promotionId">The ID of the promotion to use.</param>
        public void Promotion(int promotionId)
        {
            ExceptionProtect(() => _functionProvider.Promotion(promotionId));
        }

        /// <summary>
        /// This function redeems the specified promotion code.
        /// </summary>
        /// <param name="processor">The processor to use to verify and redeem the promotion code.</param>
        /// <param name="promotionCode">The promotion code to redeem.</param>
        public void PromotionCode(int processor, string promotionCode)
        {
            // The script passes a plain int, which is narrowed to a byte before the enum cast.
            // Values above 255 wrap. For example, 257 becomes 1 under the default unchecked
            // context.
            ExceptionProtect(() => _functionProvider.PromotionCode((SingleUsePromotionProcessor)((byte)processor), promotionCode));
        }

        /// <summary>
        /// This function prompts for a date.
        /// </summary>
        public DateTime PromptDate(string promptMessage)
        {
            DateTime? result = null;
            // The prompt opens on today's date.
            ExceptionProtect(() => result = PosDatePrompt.Show(null, promptMessage, DateTime.Today, null));

            // When the prompt returns no date, DateTime.MinValue is returned. Scripts should
            // compare against MinValue to detect that case.
            return result == null ? DateTime.MinValue : result.GetValueOrDefault();
        }

        /// <summary>
        /// This function prompts for a string via the standard POS keyboard function.
        /// </summary>
        public string PromptString(string promptMessage)
        {
            string message = string.Empty;
            ExceptionProtect(() =>
            {
                // Keyboard input is limited to 99 characters. If the helper leaves the out value
                // null, null is returned rather than empty.
                OrderingFunctionHelper.GetKeyboardText(promptMessage, 99, out message);
            });
            return message;
        }

        /// <summary>
        /// This function shows YES/NO prompt.
        /// </summary>
        /// <param name="message">Message to show in the prompt.</param>
        /// <returns>The prompt result.</returns>
        public int PromptYesNo(string message)
        {
            int msgResult = 0;
            ExceptionProtect(() =>
            {
                msgResult = _functionProvider.PromptYesNo(message);
            });
            return msgResult;
        }

        /// <summary>
        /// Executes the Recall Next function to recall the next order.
        /// </summary>
        public void RecallNext()
        {
            ExceptionProtect(() => _functionProvider.RecallNext());
        }

        /// <summary>
        /// Executes the Recall Next Open function to recall the next open order.
        /// </summary>
        public void RecallNextOpen()
        {
            ExceptionProtect(() => _functionProvider.RecallNextOpen());
        }

        /// <summary>
        /// This function recalls an order according to the specified recall type.
        /// </summary>
        public void RecallOrder(RecallType recallType)
        {
            ExceptionProtect(() => _functionProvider.RecallOrder(recallType));
        }

        /// <summary>
        /// Executes the Recall Previous function to recall the previous order.
        /// </summary>
        public void RecallPrevious()
        {
            ExceptionProtect(() => _functionProvider.RecallPrevious());
        }

        /// <summary>
        /// Executes the Refund function to issue a refund for the order.
        /// </summary>
        public void Refund()
        {
            ExceptionProtect(() => _functionProvider.Refund());
        }

        /// <summary>
        /// This function releases the hold on the current order.
        /// </summary>
        /// <param name="sendOnRelease"></param>
        public void Release(bool sendOnRelease)
        {
            ExceptionProtect(() => _functionProvider.Release(sendOnRelease));
        }
        
        /// <summary>
        /// This function starts printing the specified report type.
        /// </summary>
        /// <param name="reportType">The report type.</param>
        public void Report(Pos.Reporting.ReportType reportType)
        {
            ExceptionProtect(() => _functionProvider.Report(reportType));
        }

        /// <summary>
        /// This function orders a new copy of each selected order item.
        /// </summary>
        public void Repeat(bool promptForQuantity)
        {
            ExceptionProtect(() => _functionProvider.Repeat(promptForQuantity));
        }
        /// <summary>
        /// This function reprints all credit drafts of all payments in the current party.
        /// </summary>
        public void ReprintAllCreditDrafts(bool suppressErrorMessage)
        {
            ExceptionProtect(() => _functionProvider.ReprintAllCreditDrafts(suppressErrorMessage));
        }

        /// <summary>
        /// This function restores the panels to the default panels.
        /// </summary>
        public void RestorePanels()
        {
            ExceptionProtect(() => _functionProvider.RestorePanels());
        }

        /// <summary>
        /// Selects an OrderItem.  Has same functionality as the "Order List Select" button on the Ordering screen.
        /// </summary>
        public void SelectOrderItem(int orderItemId)
        {
            ExceptionProtect(() => _functionProvider.SelectOrderItem(orderItemId));
        }

        /// <summary>
        /// This function prompts for a guest count and set it on the current tab/table.
        /// </summary>
        public void SetGuestCount()
        {
            ExceptionProtect(() => _functionProvider.SetGuestCount());
        }

        /// <summary>
        /// Sets the last function result to <see cref="FunctionResult.Aborted"/>.
        /// </summary>
        public void SetLastFunctionResultToAborted()
        {
            ExceptionProtect(() => _functionProvider.SetLastFunctionResult(FunctionResult.Aborted));
        }

        /// <summary>
        /// Sets the last function result to <see cref="FunctionResult.Failed"/>.
        /// </summary>
        public void SetLastFunctionResultToFailed()
        {
            ExceptionProtect(() => _functionProvider.SetLastFunctionResult(FunctionResult.Failed));
        }

        /// <summary>
        /// Sets the last function result to <see cref="FunctionResult.Succeeded"/>.
        /// </summary>
        public void SetLastFunctionResultToSucceeded()
        {
            ExceptionProtect(() => _functionProvider.SetLastFunctionResult(FunctionResult.Succeeded));
        }

        /// <summary>
        /// This function displays the given message.
        /// </summary>
        public void ShowMessage(string message)
        {
            ExceptionProtect(() => _functionProvider.ShowMessage(message));
        }

        /// <summary>
        /// This function shows the specified screen.
        /// </summary>
        public void ShowScreen(int screenId)
        {
            ExceptionProtect(() => _functionProvider.ShowScreen(screenId));
        }

        /// <summary>
        /// Causes the current thread to sleep for the specified number of milliseconds.
        /// </summary>
        public void Sleep(int milliseconds)
        {
            // This blocks the calling thread. If scripts run on the UI thread, the screen stops
            // responding for the whole duration.
            ExceptionProtect(() => System.Threading.Thread.Sleep(milliseconds));
        }

        /// <summary>
        /// Executes the Send Order function to send the current order.
        /// </summary>
        public void SendOrder()
        {
            ExceptionProtect(() => _functionProvider.SendOrder());
        }

        /// <summary>
        /// Executes the Send Order function to send the current order.
        /// </summary>
        public void SendOrder(bool suppressErrorMessage)
        {
            ExceptionProtect(() => _functionProvider.SendOrder(suppressErrorMessage));
        }

        /// <summary>
        /// This function sends the unsent order items.
        /// </summary>
        public void SendOrderItems()
        {
            ExceptionProtect(() => _functionProvider.SendOrderItems());
        }

        /// <summary>
        /// This function sends all orders in the current party.
        /// </summary>
        public void SendParty()
        {
            ExceptionProtect(() => _functionProvider.SendParty());
        }

        /// <summary>
        /// This function sends all orders in the current party.
        /// </summary>
        public void SendParty(bool suppressErrorMessage)
        {
            ExceptionProtect(() => _functionProvider.SendParty(suppressErrorMessage));
        }

        /// <summary>
        /// This function sends the order with the specified destination.
        /// </summary>
        /// <param name="destinationId"></param>
        public void SendWithDestination(int destinationId)
        {
            ExceptionProtect(() => _functionProvider.SendWithDestination(destinationId));
        }

        /// <summary>
        /// This function sets up the current order as a future order.
        /// </summary>
        public void SetFutureOrder()
        {
            ExceptionProtect(() => _functionProvider.SetFutureOrder());
        }

        /// <summary>
        /// This function turns on the tax exempt setting for the current order.
        /// </summary>
        public void SetTaxExempt()
        {
            ExceptionProtect(() => _functionProvider.SetTaxExempt());
        }

        /// <summary>
        /// Executes the Show Default Screen function to show the default screen.
        /// </summary>
        public void ShowDefaultScreen()
        {
            ExceptionProtect(() => _functionProvider.ShowDefaultScreen());
        }

        /// <summary>
        /// Executes the Show Order Screen function to show the order screen.
        /// </summary>
        public void ShowOrderScreen()
        {
            ExceptionProtect(() => _functionProvider.ShowOrderScreen());
        }

        /// <summary>
        /// Executes the Split Order function to split the active order into multiple parts.
        /// </summary>
        public void SplitOrder()
        {
            ExceptionProtect(() => _functionProvider.SplitOrder());
        }

        /// <summary>
        /// Executes the Surcharge function to change the surcharge on the active order according to the specified surcharge id.
        /// </summary>
        /// <param name="surchargeId">The unique identifier of the surcharge to use.</param>
        public void Surcharge(int surchargeId)
        {
            ExceptionProtect(() => _functionProvider.Surcharge(surchargeId));
        }

        /// <summary>
        /// This function applies a payment with the specified tender id and amount.
        /// </summary>
        public bool Tender(int tenderId, decimal amount)
        {
            bool result = false;
            ExceptionProtect(() => result = _functionProvider.Tender(tenderId, amount));
            return result;
        }

        /// <summary>
        /// This function toggles the display of employee names.
        /// </summary>
        public void ToggleShowEmployeeNames()
        {
            ExceptionProtect(() => _functionProvider.ToggleShowEmployeeNames());
        }

        /// <summary>
        /// This function toggles the order list select behavior to select a single item or multiple items.
        /// </summary>
        public void ToggleOrderListSelection()
        {
            ExceptionProtect(() => _functionProvider.ToggleOrderListSelection());
        }

        /// <summary>
        /// This function prompts for a transfer destination, and transfers the items to that party.
        /// </summary>
        public void TransferItems()
        {
            ExceptionProtect(() => _functionProvider.TransferItems());
        }

        /// <summary>
        /// This function prompts for a transfer destination, and transfers the party to that destination.
        /// </summary>
        public void TransferParty()
        {
            ExceptionProtect(() => _functionProvider.TransferParty());
        }

        /// <summary>
        /// This function undoes the checkout of the table currently in checkout.
        /// </summary>
        public void UndoCheckout()
        {
            ExceptionProtect(() => _functionProvider.UndoCheckout());
        }

        /// <summary>
        /// This function updates the current tables status to the given state.
        /// </summary>
        public void UpdateTableStatus(TableStatus tableStatus)
        {
            ExceptionProtect(() => _functionProvider.UpdateTableStatus(tableStatus));
        }

        #endregion
    }
}
