/*
 * Exposes point-of-sale ordering commands to a script engine through COM, one public method per
 * command. Most methods hand their work to the IFunctionProvider given at construction and run
 * that call inside ExceptionProtect from the ScriptableObject base. A few read client state
 * directly from PosWindowsClient.ClientInterface or open prompts themselves. Methods that return a
 * value seed a local with a default, let the protected delegate overwrite it, and return whatever
 * the local holds afterwards. GetLastResult and the three SetLastFunctionResultTo methods go
 * through the provider's GetLastFunctionResult and SetLastFunctionResult, so a script can set a
 * result in one step and read it in a later one.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
	/// <summary>
	/// COM visibility lets a script host call these public methods by name, so each public member
	/// is a script-level command; renaming or removing one changes what scripts can call.
	/// </summary>
	[ComVisible(true)]
	public class Functions : ScriptableObject
	{
		/// <summary>
		/// Receives every command that is not answered from client state or a prompt; it is
		/// assigned once in the constructor and never replaced.
		/// </summary>
		private readonly IFunctionProvider _functionProvider;

		/// <summary>
		/// The constructor is internal, so only code in this assembly can create the object; the
		/// host goes to the base class, and GetChooser later reads it back as Host.
		/// </summary>
		internal Functions(IFunctionProvider provider, IScriptHost host) : base(host) { _functionProvider = provider; }

		/// <summary>
		/// Typical command shape: the script's raw parameter text is passed to the provider
		/// unchanged, and the provider call runs inside ExceptionProtect.
		/// </summary>
		public void AddPanelsToScreen(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.AddPanelsToScreen(parametersText));
		}
		public void ChangeLane(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.ChangeLane(parametersText));
		}
		public void Charity(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Charity(parametersText));
		}
		public void ClearCurrentParty()
		{
			ExceptionProtect(() => _functionProvider.ClearCurrentParty());
		}
		public void ClearCustomer()
		{
			ExceptionProtect(() => _functionProvider.ClearCustomer());
		}
		public void ClearNote()
		{
			ExceptionProtect(() => _functionProvider.ClearNote());
		}
		public void ClearSelectedItems()
		{
			ExceptionProtect(() => _functionProvider.ClearSelectedItems());
		}
		public void CloseOrder(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.CloseOrder(parametersText));
		}
		public void Combo(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Combo(parametersText));
		}
		public void CreditCard()
		{
			ExceptionProtect(() => _functionProvider.CreditCard());
		}
		public void Delete()
		{
			ExceptionProtect(() => _functionProvider.Delete());
		}
		public void DeleteAll()
		{
			ExceptionProtect(()=> _functionProvider.DeleteAll());
		}
		public void Deposit()
		{
			ExceptionProtect(() => _functionProvider.Deposit());
		}
		public void Destination(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Destination(parametersText));
		}
		public void Discount(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Discount(parametersText));
		}
		public void EditCustomer()
		{
			ExceptionProtect(() => _functionProvider.EditCustomer());
		}
		public void ElectronicReceipt()
		{
			ExceptionProtect(() => _functionProvider.ElectronicReceipt());
		}
		public void EmployeeDiscount( string parametersText)
		{
			ExceptionProtect(() => _functionProvider.EmployeeDiscount(parametersText));
		}
		public bool EnsureItemsSelected()
		{
			// Starts false, so the method reports false whenever the delegate does not reach the
			// assignment.
			var result = false;
			ExceptionProtect(() => result = _functionProvider.EnsureItemsSelected());
			return result;
		}
		public void EqualPayments()
		{
			ExceptionProtect(() => _functionProvider.EqualPayments());
		}
		public void Exit()
		{
			ExceptionProtect(() => _functionProvider.Exit());
		}
		public void FinishFutureOrder()
		{
			ExceptionProtect(() => _functionProvider.FinishFutureOrder());
		}
		public ButtonChooser GetChooser()
		{
			ButtonChooser chooser = null;

			// The chooser is built around the same script host as this object; chooser stays null
			// if construction does not complete inside the delegate.
			ExceptionProtect(() => { chooser = new ButtonChooser(Host); });

			return chooser;
		}
		public decimal GetCashInTill(int tillNumber)
		{
			// new decimal() is zero, so zero is returned when the lookup does not assign a value.
			var amount = new decimal();

			// Reads the till amount straight from the client interface rather than from the
			// provider; the second argument is always false here.
			ExceptionProtect(() => amount = Pos.Windows.PosWindowsClient.ClientInterface.GetCashInTill(tillNumber, false));

			return amount;
		}
		public int GetCurrentLane()
		{
			// Looks up the terminal this client runs on and keeps it only if it is an ordering
			// terminal; the as cast yields null for any other terminal type.
			var lane = Pos.Windows.PosWindowsClient.ClientInterface.Terminals.GetById(Pos.Windows.PosWindowsClient.ClientInterface.CurrentTerminalId) as Pos.Clients.OrderingTerminal;

			// Returns 0 whenever the cast above gives null.
			if (lane == null)
				return 0;

			return lane.LaneId;
		}
		public FunctionResult GetLastResult()
		{
			// Defaults to Succeeded, so a script reading the result sees success unless the
			// provider supplies another value.
			var result = FunctionResult.Succeeded;

			ExceptionProtect(() => result = _functionProvider.GetLastFunctionResult());

			return result;
		}
		public void Hold(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Hold(parametersText));
		}
		public bool IsCurrentEmployeeHostess()
		{
			var isCurrentEmployeeHostess = false;

			ExceptionProtect(() => {
				var employeeState = Pos.Windows.PosWindowsClient.ClientInterface.CurrentEmployeeState;

				// With no employee state or no current job, the delegate returns early and the
				// method reports false.
				if (employeeState == null || employeeState.CurrentJob == null)
					return;

				// The hostess flag comes from the settings' job list, matched by the current job's
				// id, not from the employee state object itself.
				var job = Pos.Windows.PosWindowsClient.ClientInterface.Settings.Jobs.GetById(employeeState.CurrentJob.JobId);

				isCurrentEmployeeHostess = job.IsHostess;
			});

			return isCurrentEmployeeHostess;
		}
		public bool IsQuickService()
		{
			var isQuickService = false;

			// IsQuickService and IsTableService compare the same current location type against
			// different values, so for any location type other than those two, both return false.
			ExceptionProtect(() => isQuickService = Pos.Windows.PosWindowsClient.ClientInterface.CurrentLocationType == LocationType.QuickService);

			return isQuickService;
		}
		public bool IsTableService()
		{
			var isTableService = false;

			ExceptionProtect(() => isTableService = Pos.Windows.PosWindowsClient.ClientInterface.CurrentLocationType == LocationType.TableService);

			return isTableService;
		}
		public bool IsItemMemberOfItemGroup(int itemId,int itemGroupId)
		{
			var isMember = false;

			// Membership is a plain lookup of the item id in the group's ItemIds; for example, a
			// group with ids [12, 40] gives true for itemId 40 and false for 41.
			ExceptionProtect(() => {
				var itemGroup = Pos.Windows.PosWindowsClient.ClientInterface.ItemGroups.GetById(itemGroupId);
				isMember = itemGroup.ItemIds.Contains(itemId);
			});

			return isMember;
		}
		public void ItemAvailability()
		{
			ExceptionProtect(() => _functionProvider.ItemAvailability());
		}
		public void Logout()
		{
			ExceptionProtect(() => _functionProvider.Logout());
		}
		public void LookupCustomer()
		{
			ExceptionProtect(() => _functionProvider.LookupCustomer());
		}
		public void ManageFutureOrders()
		{
			ExceptionProtect(() => _functionProvider.ManageFutureOrders());
		}
		public void ModifierCode(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.ModifierCode(parametersText));
		}
		public void Modify()
		{
			ExceptionProtect(() => _functionProvider.Modify());
		}
		public void MoveParty()
		{
			ExceptionProtect(() => _functionProvider.MoveParty());
		}
		public bool NameOrder()
		{
			var result = false;

			// Passes the provider's boolean outcome back to the script; NameParty below does the
			// same with its parameter text, and both report false by default.
			ExceptionProtect(() => result = _functionProvider.NameOrder());

			return result;
		}
		public bool NameParty(string parametersText)
		{
			var result = false;

			ExceptionProtect(() => result = _functionProvider.NameParty(parametersText));

			return result;
		}
		public void NewCustomer()
		{
			ExceptionProtect(() => _functionProvider.NewCustomer());
		}
		public void NewOrder(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.NewOrder(parametersText));
		}
		public void NewTab(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.NewTab(parametersText));
		}
		public void NewTab()
		{
			ExceptionProtect(() => _functionProvider.NewTab());
		}
		public void NewTable()
		{
			ExceptionProtect(() => _functionProvider.NewTable());
		}
		public void OpenTable(int tableId)
		{
			ExceptionProtect(() => _functionProvider.OpenTable(tableId));
		}
		public void NextPerson(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.NextPerson());
		}
		public void Note(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Note(parametersText));
		}
		public void OpenPanels(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.OpenPanels(parametersText));
		}
		public void OpenPanelsWithSavedReturn(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.OpenPanelsWithSavedReturn(parametersText));
		}
		public void OrderItem(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.OrderItem(parametersText));
		}
		public void OrderItemBySKU(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.OrderItemBySKU());
		}
		public void OrderModifier(string paramaters)
		{
			ExceptionProtect(() => _functionProvider.OrderModifier(paramaters));
		}
		public void PrintMemberSummary()
		{
			ExceptionProtect(() => _functionProvider.PrintMemberSummary());
		}
		public void PrintLastOrder()
		{
			ExceptionProtect(() => _functionProvider.PrintLastOrder());
		}
		public void PrintOrder()
		{
			ExceptionProtect(() => _functionProvider.PrintOrder());
		}
		public void Promotion(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Promotion(parametersText));
		}
		public DateTime PromptDate(string promptMessage)
		{
			DateTime? date = null;

			// Opens the date prompt with the message and DateTime.Today; the first and last
			// arguments are null.
			ExceptionProtect(() => date = PosDatePrompt.Show(null, promptMessage, DateTime.Today, null));

			// When no date comes back, DateTime.MinValue is returned, so a script can test for
			// that value to see that the prompt produced no date.
			return date.HasValue ? date.Value : DateTime.MinValue;
		}
		public string PromptString(string promptMessage)
		{
			var message = string.Empty;

			// The out argument writes the typed text into the captured local, so the lambda needs
			// no assignment; the helper's return value is ignored, and the empty string stays if
			// nothing is written.
			ExceptionProtect(() => OrderingFunctionHelper.GetKeyboardText(promptMessage, 99, out message));

			return message;
		}
		public int PromptYesNo(string message)
		{
			// Returns the provider's integer answer unchanged, or 0 if no answer is assigned.
			var result = 0;

			ExceptionProtect(() => result = _functionProvider.PromptYesNo(message));

			return result;
		}
		public void RecallNext()
		{
			ExceptionProtect(() => _functionProvider.RecallNext());
		}
		public void RecallNextOpen()
		{
			ExceptionProtect(() => _functionProvider.RecallNextOpen());
		}
		public void RecallOrder(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.RecallOrder(parametersText));
		}
		public void RecallPrevious()
		{
			ExceptionProtect(() => _functionProvider.RecallPrevious());
		}
		public void Refund()
		{
			ExceptionProtect(() => _functionProvider.Refund());
		}
		public void Release(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Release(parametersText));
		}
		public void Report(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Report(parametersText));
		}
		public void Repeat(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Repeat(parametersText));
		}
		public void ReprintAllCreditDrafts(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.ReprintAllCreditDrafts(parametersText));
		}
		public void RestorePanels()
		{
			ExceptionProtect(() => _functionProvider.RestorePanels());
		}
		public void SetGuestCount()
		{
			ExceptionProtect(() => _functionProvider.SetGuestCount());
		}
		/// <summary>
		/// The three setters differ only in the FunctionResult value they store through the
		/// provider, and GetLastResult reads that value back.
		/// </summary>
		public void SetLastFunctionResultToAborted()
		{
			ExceptionProtect(() => _functionProvider.SetLastFunctionResult(FunctionResult.Aborted));
		}
		public void SetLastFunctionResultToFailed()
		{
			ExceptionProtect(() => _functionProvider.SetLastFunctionResult(FunctionResult.Failed));
		}
		public void SetLastFunctionResultToSucceeded()
		{
			ExceptionProtect(() => _functionProvider.SetLastFunctionResult(FunctionResult.Succeeded));
		}
		public void ShowMessage(string message)
		{
			ExceptionProtect(() => _functionProvider.ShowMessage(message));
		}
		public void ShowScreen(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.ShowScreen(parametersText));
		}
		public void Sleep(int milliseconds)
		{
			// Blocks the calling thread for the given time; Thread.Sleep treats -1 as infinite and
			// throws ArgumentOutOfRangeException for other negative values, which then passes
			// through ExceptionProtect.
			ExceptionProtect(() => Thread.Sleep(milliseconds));
		}
		public void SmartItem(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.SmartItem(parametersText));
		}
		public void SmartSelect(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.SmartSelect(parametersText));
		}
		/// <summary>
		/// SendOrder and SendParty each come as a parameterless overload and an overload taking
		/// parameter text, and each maps to the provider method of the same shape.
		/// </summary>
		public void SendOrder()
		{
			ExceptionProtect(() => _functionProvider.SendOrder());
		}
		public void SendOrder(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.SendOrder(parametersText));
		}
		public void SendOrderItems()
		{
			ExceptionProtect(() => _functionProvider.SendOrderItems());
		}
		public void SendParty()
		{
			ExceptionProtect(() => _functionProvider.SendParty());
		}
		public void SendParty(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.SendParty(parametersText));
		}
		public void SendWithDestination(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.SendWithDestination(parametersText));
		}
		public void SetFutureOrder()
		{
			ExceptionProtect(() => _functionProvider.SetFutureOrder());
		}
		public void SetTaxExempt()
		{
			ExceptionProtect(() => _functionProvider.SetTaxExempt());
		}
		public void ShowDefaultScreen()
		{
			ExceptionProtect(() => _functionProvider.ShowDefaultScreen());
		}
		public void ShowOrderScreen()
		{
			ExceptionProtect(() => _functionProvider.ShowOrderScreen());
		}
		public void SplitOrder()
		{
			ExceptionProtect(() => _functionProvider.SplitOrder());
		}
		public void Surcharge(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.Surcharge(parametersText));
		}
		public bool Tender(string parametersText)
		{
			var result = false;

			// Unlike most commands, Tender hands the provider's boolean outcome back to the
			// script, with false as the default.
			ExceptionProtect(() => result = _functionProvider.Tender(parametersText));

			return result;
		}
		public void ToggleShowEmployeeNames()
		{
			ExceptionProtect(() => _functionProvider.ToggleShowEmployeeNames());
		}
		public void ToggleOrderListSelection()
		{
			ExceptionProtect(() => _functionProvider.ToggleOrderListSelection());
		}
		public void UndoCheckout()
		{
			ExceptionProtect(() => _functionProvider.UndoCheckout());
		}
		public void UpdateTableStatus(string parametersText)
		{
			ExceptionProtect(() => _functionProvider.UpdateTableStatus(parametersText));
		}
	}
}
