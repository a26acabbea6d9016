using Pos.Reporting;
using Pos.State;
using Pos.Windows.Common;
using Pos.Windows.Ordering.Settings;

namespace Pos.Windows.Ordering.Scripting
{
	/// <summary>
	/// Typed variant of the scripting API: parameters arrive already parsed instead of as raw text.
	/// </summary>
	public interface IFunctionProvider2
	{
        void Charity(int charityId);
        void Destination(int destinationId);
        void Discount(int discountId);
        /// <summary>
        /// Minutes is a byte, so a hold is at most 255 minutes.
        /// </summary>
        void Hold(Clusivity clusivity, byte minutes, ReleaseType releaseType);
        void Release(bool sendOnRelease);
        /// <summary>
        /// Panel ids come as object so scripts can pass a single id or a collection.
        /// </summary>
        void OpenPanels(object panelIds);
        void OpenPanelsWithSavedReturn(object panelIds);
        void ShowScreen(int screenId);
        void AddPanelsToScreen(object panelIds);
        void OrderModifier(int itemId);
        void ModifierCode(int modifierCodeId);
        void PromotionCode(SingleUsePromotionProcessor processor, string promotionCode);
        void Promotion(int promotionId);
        void PrintMemberSummary();
        void PrintLastOrder();
        void PrintOrder();
        void SendWithDestination(int destinationId);
        /// <summary>
        /// A null price leaves the item at its configured price.
        /// </summary>
        void OrderItem(int itemId, decimal? price);
        void OrderItemBySKU();
        void OrderItemBySKU(string parametersText);
        void Repeat(bool promptForQuantity);
        bool NameOrder();
        bool NameParty(string defaultValue, bool useNumericKeypad);
        void EmployeeDiscount(EmployeeDiscountPromptType promptType, EmployeeDiscountSource discountSource);
        void Surcharge(int surchargeId);
        void OpenTable(int tableId);
        void ManageFutureOrders();
        void SplitOrder();
        void NextPerson();
        void ManageDrawers();
        /// <summary>
        /// The flags choose independently how the receipt is handled and whether change due is
        /// shown.
        /// </summary>
        void CloseOrder(bool promptReceipt, bool printReceipt, bool electronicReceipt, bool showChangeDue);
        void ReopenOrder();
        /// <summary>
        /// Returns whether a new order was started.
        /// </summary>
        bool NewOrder(bool suppressErrorMessage, bool isLoggingIn);
        void NewTab();
        void NewTab(bool promptForName);
        void CreditCard();
        void Deposit();
        void RecallPrevious();
        void RecallNext();
        void RecallNextOpen();
        void RecallOrder(RecallType recallType);
        void ChangeLane(int laneId);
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
        void ReprintAllCreditDrafts(bool suppressErrorMessage);
        void ReprintCreditDraft();
        void ReprintCheckout();
        void EqualPayments();
        /// <summary>
        /// Returns whether the amount was tendered.
        /// </summary>
        bool Tender(int tenderId, decimal amount);
        void Report(ReportType reportType);
        void UndoCheckout();
        void ShowDefaultScreen();
        void ShowOrderScreen();
        void RestorePanels();
        void SendOrder();
        void SendOrder(bool suppressErrorMessage);
        void SendParty();
        void SendParty(bool suppressErrorMessage);
        void SendOrderItems();
        void NewTable();
        void DeleteAll();
        void ToggleShowEmployeeNames();
        void ToggleOrderListSelection();
        /// <summary>
        /// Named Note2 so its signature differs from the raw-text Note of the other interface.
        /// </summary>
        void Note2(string parametersText);
        void ClearCustomer();
        void EditCustomer();
        void ReplaceCustomerCard();
        void AbortBehavior();
        void ShowMessage(string message);
        void ClearSelectedItems();
        void ClearNote();
        void SetFutureOrder();
        void SetGuestCount();

        /// <summary>
        /// Sends the party to the Hospitality-Manager if store has Checkin connector and 
        ///     Party does not have Resersvation
        /// Set the party as checked-in and open the table for ordering.
        /// </summary>
        void ClearCurrentParty();
        /// <summary>
        /// Takes a parsed TableStatus instead of text.
        /// </summary>
        void UpdateTableStatus(TableStatus tableStatus);
        bool EnsureItemsSelected();
        /// <summary>
        /// Used before functions that must act on one non-combo item.
        /// </summary>
        void EnsureOnlyOneNonComboItemSelected();
        void SetTaxExempt();
        void Checkout(bool confirmCheckout, bool printReport, bool openCashDrawer, CheckoutType checkoutType);
        void Delete();

        /// <summary>
        /// Marks the <see cref="IOrder"/>'s entry identified with the specified id as selected.
        /// </summary>
        /// <param name="orderItemId">The <see cref="IOrderEntry"/>'s id.</param>
        void SelectOrderItem(int orderItemId);

        /// <summary>
        /// Marks the <see cref="IOrder"/>'s entry identified with the specified id as not selected.
        /// </summary>
        /// <param name="orderItemId">The <see cref="IOrderEntry"/>'s id.</param>
        void DeselectOrderItem(int orderItemId);

        /// <summary>
        /// Marks all of the <see cref="IOrder"/>'s entries as not selected.
        /// </summary>
        void DeselectAllItems();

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

        /// <summary>
        /// Transfer functions exist only on this interface.
        /// </summary>
        void TransferItems();
        void TransferParty();
        int PromptYesNo(string parametersText);
    }
}
