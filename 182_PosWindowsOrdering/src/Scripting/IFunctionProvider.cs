/*
 * Declares the operations a script can call on the ordering screen, each taking its arguments as
 * one unparsed parameter string or taking none. Most members return nothing. NameOrder, NameParty,
 * Tender and EnsureItemsSelected return bool, and PromptYesNo returns an int, so scripts can
 * branch on these. A last FunctionResult can also be stored and read back, so a script can see the
 * outcome of the previous handler call.
 */
using Pos.State;
using Pos.Windows.Common;
using Pos.Windows.Ordering.Settings;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// Provides an API to functionality common to both the POS and dbEdit Scripting Engine's scripts.
    /// </summary>
    public interface IFunctionProvider
    {
        /// <summary>
        /// Like every member with a parametersText argument, this receives the raw text and leaves
        /// its parsing to the implementation.
        /// </summary>
        void Charity(string parametersText);
        void Destination(string parametersText);
        void Discount(string parametersText);
        void Hold(string parametersText);
        void Release(string parametersText);
        void OpenPanels(string parametersText);
        void OpenPanelsWithSavedReturn(string parametersText);
        void ShowScreen(string parametersText);
        void AddPanelsToScreen(string parametersText);
        void OrderModifier(string parametersText);
        void Promotion(string parametersText);
        void PrintMemberSummary();
        void PrintLastOrder();
        void PrintOrder();
        void CheckGiftCardBalance(string parametersText);
        void SmartSelect(string parametersText);
        void SmartItem(string parametersText);
        void SendWithDestination(string parametersText);
        void OrderItem(string parametersText);
        /// <summary>
        /// Unlike OrderItem above, this takes no parameter text.
        /// </summary>
        void OrderItemBySKU();
        void Repeat(string parametersText);
        /// <summary>
        /// Returns bool, so a script can test the result before going on.
        /// </summary>
        bool NameOrder();
        bool NameParty(string parametersText);
        void EmployeeDiscount(string parametersText);
        void Surcharge(string parametersText);
        void ModifierCode(string parametersText);
        /// <summary>
        /// This is the only member here that takes a typed int instead of text.
        /// </summary>
        void OpenTable(int tableId);
        void ManageFutureOrders();
        void SplitOrder();
        void NextPerson();
        void ManageDrawers();
        void CloseOrder(string parametersText);
        void ReopenOrder();
        void NewOrder(string parametersText);
        /// <summary>
        /// NewTab, SendOrder and SendParty each have two overloads: one without parameters and one
        /// that takes parameter text.
        /// </summary>
        void NewTab();
        void NewTab(string parametersText);
        void CreditCard();
        void Deposit();
        void RecallPrevious();
        void RecallNext();
        void RecallNextOpen();
        void RecallOrder(string paramaters);
        void ChangeLane(string parametersText);
        void ItemAvailability();
        void Logout();
        void ClockIn();
        void ClockOut();
        void StartBreak();
        void EndBreak();
        void ElectronicReceipt();
        void NewCustomer();
        void LookupCustomer();
        void Clear();
        void Substitute();
        void Refund();
        void Modify();
        void MoveParty();
        void Exit();
        void FinishFutureOrder();
        void ReprintAllCreditDrafts(string parametersText);
        void ReprintCreditDraft();
        void ReprintCheckout();
        void EqualPayments();
        /// <summary>
        /// Returns bool like NameOrder and NameParty, so the caller can check the result.
        /// </summary>
        bool Tender(string parametersText);
        void Report(string parametersText);
        void UndoCheckout();
        void ShowDefaultScreen();
        void ShowOrderScreen();
        void RestorePanels();
        void SendOrder();
        void SendOrder(string parametersText);
        void SendParty();
        void SendParty(string parametersText);
        void SendOrderItems();
        void NewTable();
        void DeleteAll();
        void Combo(string parametersText);
        void ToggleShowEmployeeNames();
        void ToggleOrderListSelection();
        void Note(string parametersText);
        void ClearCustomer();
        void EditCustomer();
        void ReplaceCustomerCard();
        void AbortBehavior();
        /// <summary>
        /// Takes the text to show as its argument, not encoded parameters.
        /// </summary>
        void ShowMessage(string message);
        void ClearSelectedItems();
        void ClearNote();
        void SetFutureOrder();
        void SetGuestCount();
        void ClearCurrentParty();
        void UpdateTableStatus(string parametersText);
        /// <summary>
        /// Returns bool, so a script can stop when the check fails.
        /// </summary>
        bool EnsureItemsSelected();
        void SetTaxExempt();
        void Checkout(string parametersText);
        void Delete();

        /// <summary>
        /// Unlike the bool-returning members, this returns the answer as an int.
        /// </summary>
        int PromptYesNo(string parametersText);

        /// <summary>
        /// Gets the last <see cref="FunctionResult"/> that was returned from an Order Ordering OperationHandler.
        /// </summary>
        /// <returns>The last <see cref="FunctionResult"/>.</returns>
        FunctionResult GetLastFunctionResult();

        /// <summary>
        /// Sets the last <see cref="FunctionResult"/> that was returned from an Order Ordering OperationHandler.
        /// </summary>
        /// <param name="result">The last <see cref="FunctionResult"/>.</param>
        void SetLastFunctionResult(FunctionResult result);
    }
}
