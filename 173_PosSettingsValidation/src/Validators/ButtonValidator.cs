/*
 * Checks a single button's behavior and parameter text and records any problems as validation
 * messages. A static table, filled once when the type is first used, maps each ButtonBehavior to a
 * parameter requirement (none, optional or required) and to a per-behavior check. ValidateCore
 * passes the button's behavior and raw parameter text to ValidateButtonParameters. That method
 * applies the requirement rule, compares the XML root element name with the behavior, and then
 * runs the per-behavior check. Most checks parse the text into a typed parameters object and look
 * up each referenced id in the validation context. A stack of context strings, pushed and popped
 * in pairs around list entries and macro steps, is joined into the location attached to every
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Pos.Settings.Validation.Messages;
using Pos.Settings.Validation.Validators.Settings.Layout;
using Pos.Settings.Typing;
using Pos.Settings.Translation.Settings;
using Pos.Settings.Layout.Buttons.Parameters;
using Pos.Reporting;
namespace Pos.Settings.Validation.Validators
{
    /// <summary>
    /// The behavior table is static and shared by all instances. The context stack belongs to one
    /// instance and must be empty again after each top-level check, so that later messages do not
    /// carry stale context.
    /// </summary>
    internal class ButtonValidator : NodeSettingsValidator
    {
        /// <summary>
        /// Target is cast with "as", so this is null when Target is not a Button. ValidateCore
        /// reads Behavior from it without a null check, which means this validator only works for
        /// Button targets.
        /// </summary>
        private Button Button
        {
            get { return Target as Button; }
        }

        /// <summary>
        /// Only the static constructor writes to this table; everything else only reads it.
        /// Dictionary.Add throws on a duplicate key, so registering a behavior twice would fail the
        /// type initializer, and every later use of ButtonValidator would then throw
        /// TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<ButtonBehavior, ButtonBehaviorParametersValidationInfo> _parameterValidationInfo = new Dictionary<ButtonBehavior, ButtonBehaviorParametersValidationInfo>();

        /// <summary>
        /// The CLR runs this once, before the first instance is created, so the table is complete
        /// before any button is validated.
        /// </summary>
        static ButtonValidator()
        {
            RegisterParameterValidations();
        }

        /// <summary>
        /// The top of the stack is the innermost location. For example, pushing "ComponentItems"
        /// and then "Index=2" makes GetContext return "ComponentItems;Index=2".
        /// </summary>
        private readonly Stack<string> _contextStack = new Stack<string>();

        public ButtonValidator(ValidationContext validationContext)
            : base(validationContext)
        {
        }

        /// <summary>
        /// Adds the current joined context to the base helper's arguments, so an id error raised
        /// deep inside a list or macro still records where it occurred.
        /// </summary>
        private void AddIdNotFoundError(object id, string propertyName, DataType dataType)
        {
            this.AddIdNotFoundError(id, propertyName, dataType, this.GetContext());
        }

        /// <summary>
        /// Severity defaults to Error. Only the unreferenced smart-select check passes Warning.
        /// </summary>
        private void AddSimpleValidationMessage(string message, ValidationMessageSeverity severity = ValidationMessageSeverity.Error)
        {
            this.AddSimpleValidationMessage(message, severity, this.GetContext());
        }

        /// <summary>
        /// Returns null when no context has been pushed, the single entry unchanged when there is
        /// one, and otherwise all entries joined with ';' from outermost to innermost.
        /// </summary>
        private string GetContext()
        {
            if (_contextStack.Count == 0)
                return null;
            if (_contextStack.Count == 1)
                return _contextStack.First();
            var sb = new StringBuilder();
            // Enumerating a Stack yields the newest entry first, so Reverse restores push order.
            // For example, a macro step at index 1 containing a combo entry at index 0 yields
            // "Index=1;ComponentItems;Index=0".
            foreach (string context in _contextStack.Reverse())
            {
                if (sb.Length > 0)
                    sb.Append(';');
                sb.Append(context);
            }
            return sb.ToString();
        }

        private void PushContext(string context)
        {
            this._contextStack.Push(context);
        }

        /// <summary>
        /// Formats the position as "Index=n", for example "Index=3", and uses the same form for
        /// macro steps and list entries.
        /// </summary>
        private void PushContextIndex(int index)
        {
            PushContext(string.Format("Index={0}", index.ToString()));
        }

        /// <summary>
        /// Stack.Pop throws InvalidOperationException on an empty stack, so every call must pair
        /// with an earlier push on the same path.
        /// </summary>
        private void PopContext()
        {
            this._contextStack.Pop();
        }

        /// <summary>
        /// The validation action defaults to null, and only None entries leave it out.
        /// ValidateButtonParameters returns before invoking the action for None. A Required or
        /// Optional entry with no action would therefore throw NullReferenceException when it is
        /// invoked.
        /// </summary>
        private static void RegisterParameterValidation(ButtonBehavior behavior, ButtonBehaviorParametersRequirement requirement, Action<ButtonValidator, string> validationAction = null)
        {
            var info = new ButtonBehaviorParametersValidationInfo(requirement, validationAction);

            _parameterValidationInfo.Add(behavior, info);
        }

        /// <summary>
        /// A behavior missing from this list is reported as InvalidButtonBehavior rather than
        /// skipped; Unknown alone is skipped before the lookup. Registration order has no effect.
        /// Report and PaymentMethodConfiguration receive special handling later in
        /// ValidateButtonParameters. SendParty is checked against a "SendOrder" root, and
        /// ExecuteScript against a "StringList" root.
        /// </summary>
        private static void RegisterParameterValidations()
        {
            //AddAllBookings
            RegisterParameterValidation(ButtonBehavior.AddAllBookings, ButtonBehaviorParametersRequirement.None);
            //AddPanelsToScreen
            RegisterParameterValidation(ButtonBehavior.AddPanelsToScreen, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateAddPanelsToScreenParameters(p));
            //AttachCustomerToTransaction
            RegisterParameterValidation(ButtonBehavior.AttachCustomerToTransaction, ButtonBehaviorParametersRequirement.None);
            //AxExportShows
            RegisterParameterValidation(ButtonBehavior.AxExportShows, ButtonBehaviorParametersRequirement.None);
            //BackButtonClick
            RegisterParameterValidation(ButtonBehavior.BackButtonClick, ButtonBehaviorParametersRequirement.None);
            //BackPage
            RegisterParameterValidation(ButtonBehavior.BackPage, ButtonBehaviorParametersRequirement.None);            
            //BagItem
            RegisterParameterValidation(ButtonBehavior.BagItem, ButtonBehaviorParametersRequirement.None);
            //Begin Amount
            RegisterParameterValidation(ButtonBehavior.BeginAmount, ButtonBehaviorParametersRequirement.None);
            //Booking
            RegisterParameterValidation(ButtonBehavior.Booking, ButtonBehaviorParametersRequirement.None);
            //CalculateChange
            RegisterParameterValidation(ButtonBehavior.CalculateChange, ButtonBehaviorParametersRequirement.Required, (v, p) => { });
            //ChangeKitchenLoadBalancing
            RegisterParameterValidation(ButtonBehavior.ChangeKitchenLoadBalancing, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateChangeKitchenLoadBalancingParameters(p));
            //ChangeLane
            RegisterParameterValidation(ButtonBehavior.ChangeLane, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateChangeLaneParameters(p));
            //ChangeMenu
            RegisterParameterValidation(ButtonBehavior.ChangeMenu, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateChangeMenuParameters(p));
            //ChangeSortOrder
            RegisterParameterValidation(ButtonBehavior.ChangeSortOrder, ButtonBehaviorParametersRequirement.None);
            //Charity
            RegisterParameterValidation(ButtonBehavior.Charity, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateCharityParameters(p));
            //CheckGiftCardBalance
            RegisterParameterValidation(ButtonBehavior.CheckGiftCardBalance, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateCheckGiftCardBalanceParameters(p));
            //Checkout
            RegisterParameterValidation(ButtonBehavior.Checkout, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateCheckoutParameters(p));
            //ClaimOrderConfirmationDisplayParameters
            RegisterParameterValidation(ButtonBehavior.ClaimOrderConfirmationDisplay, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateClaimOrderConfirmationDisplayParameters(p));
            //ClearPage
            RegisterParameterValidation(ButtonBehavior.ClearPage, ButtonBehaviorParametersRequirement.None);     
            //ClearTab
            RegisterParameterValidation(ButtonBehavior.ClearTab, ButtonBehaviorParametersRequirement.None);
            //ClearTable
            RegisterParameterValidation(ButtonBehavior.ClearTable, ButtonBehaviorParametersRequirement.None);
            //ClearTransaction
            RegisterParameterValidation(ButtonBehavior.ClearTransaction, ButtonBehaviorParametersRequirement.None);
            //ClockIn
            RegisterParameterValidation(ButtonBehavior.ClockIn, ButtonBehaviorParametersRequirement.None);
            //ClockOut
            RegisterParameterValidation(ButtonBehavior.ClockOut, ButtonBehaviorParametersRequirement.None);
            //CloseOrder
            RegisterParameterValidation(ButtonBehavior.CloseOrder, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateCloseOrderParameters(p));
            //CofResetPassword
            RegisterParameterValidation(ButtonBehavior.CofResetPassword, ButtonBehaviorParametersRequirement.None);
            //ComboComplete
            RegisterParameterValidation(ButtonBehavior.ComboComplete, ButtonBehaviorParametersRequirement.None);
            //ComboItem
            RegisterParameterValidation(ButtonBehavior.ComboItem, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateComboParameters(p));
            //ComboReturn
            RegisterParameterValidation(ButtonBehavior.ComboReturn, ButtonBehaviorParametersRequirement.None);
            //ComboSelect
            RegisterParameterValidation(ButtonBehavior.ComboSelect, ButtonBehaviorParametersRequirement.None);
            //ComboSelectWithReturn
            RegisterParameterValidation(ButtonBehavior.ComboSelectWithReturn, ButtonBehaviorParametersRequirement.None);
            //CopyOrder
            RegisterParameterValidation(ButtonBehavior.CopyOrder, ButtonBehaviorParametersRequirement.None);
            //CreateCreditDraft
            RegisterParameterValidation(ButtonBehavior.CreateCreditDraft, ButtonBehaviorParametersRequirement.None);
            //Destination
            RegisterParameterValidation(ButtonBehavior.Destination, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateDestinationParameters(p));
            //Discount
            RegisterParameterValidation(ButtonBehavior.Discount, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateDiscountParameters(p));
            //DuplicatePartyRecord
            RegisterParameterValidation(ButtonBehavior.DuplicatePartyRecord, ButtonBehaviorParametersRequirement.None);
            //DynamicComponentItem
            RegisterParameterValidation(ButtonBehavior.DynamicComponentItem, ButtonBehaviorParametersRequirement.None);
            //DynamicComponentItemParameters
            RegisterParameterValidation(ButtonBehavior.DynamicComponentItemParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateDynamicComponentItemParameters(p));
            //DynamicIncludedModifierParameters
            RegisterParameterValidation(ButtonBehavior.DynamicIncludedModifierParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateDynamicIncludedModifierParameters(p));
            //DynamicModifier
            RegisterParameterValidation(ButtonBehavior.DynamicModifier, ButtonBehaviorParametersRequirement.None);
            //EditCustomer
            RegisterParameterValidation(ButtonBehavior.EditCustomer, ButtonBehaviorParametersRequirement.None);
            //EmailTaskContact
            RegisterParameterValidation(ButtonBehavior.EmailTaskContact, ButtonBehaviorParametersRequirement.None);
            //EmployeeBreak
            RegisterParameterValidation(ButtonBehavior.EmployeeBreak, ButtonBehaviorParametersRequirement.None);
            //EmployeeCheckIn
            RegisterParameterValidation(ButtonBehavior.EmployeeCheckIn, ButtonBehaviorParametersRequirement.None);
            //EmployeeClockIn
            RegisterParameterValidation(ButtonBehavior.EmployeeClockIn, ButtonBehaviorParametersRequirement.None);
            //EmployeeClockOut
            RegisterParameterValidation(ButtonBehavior.EmployeeClockOut, ButtonBehaviorParametersRequirement.None);
            //EmployeeDiscount
            RegisterParameterValidation(ButtonBehavior.EmployeeDiscount, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateEmployeeDiscountParameters(p));
            //EmployeeInfo
            RegisterParameterValidation(ButtonBehavior.EmployeeInfo, ButtonBehaviorParametersRequirement.None);
            //EmployeeLogout
            RegisterParameterValidation(ButtonBehavior.EmployeeLogout, ButtonBehaviorParametersRequirement.None);
            //EmployeeTimeCard
            RegisterParameterValidation(ButtonBehavior.EmployeeTimeCard, ButtonBehaviorParametersRequirement.None);
            //EnableDynamicKeypad
            RegisterParameterValidation(ButtonBehavior.EnableDynamicKeypad, ButtonBehaviorParametersRequirement.None);
            //ExecuteCompletion
            RegisterParameterValidation(ButtonBehavior.ExecuteCompletion, ButtonBehaviorParametersRequirement.None);
            //ExecuteMacro
            RegisterParameterValidation(ButtonBehavior.ExecuteMacro, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateExecuteMacroParameters(p));
            //ExecuteMacroList
            RegisterParameterValidation(ButtonBehavior.ExecuteMacroList, ButtonBehaviorParametersRequirement.Required, (v, p) => { });
            //ExecuteScript
            RegisterParameterValidation(ButtonBehavior.ExecuteScript, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateExecuteScriptParameters(p));
            //ExitProgram
            RegisterParameterValidation(ButtonBehavior.ExitProgram, ButtonBehaviorParametersRequirement.None);
            //ExportShows
            RegisterParameterValidation(ButtonBehavior.ExportShows, ButtonBehaviorParametersRequirement.None);
            //GoToLastErrorScreen
            RegisterParameterValidation(ButtonBehavior.GoToLastErrorScreen, ButtonBehaviorParametersRequirement.None);
            //GoToStartScreen
            RegisterParameterValidation(ButtonBehavior.GoToStartScreen, ButtonBehaviorParametersRequirement.None);
            //Hold
            RegisterParameterValidation(ButtonBehavior.Hold, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateHoldParameters(p));
            //HoldOrder
            RegisterParameterValidation(ButtonBehavior.HoldOrder, ButtonBehaviorParametersRequirement.None);
            //HoldTransaction
            RegisterParameterValidation(ButtonBehavior.HoldTransaction, ButtonBehaviorParametersRequirement.None);
            //ImportShows
            RegisterParameterValidation(ButtonBehavior.ImportShows, ButtonBehaviorParametersRequirement.None);
            //Line___
            RegisterParameterValidation(ButtonBehavior.Line___, ButtonBehaviorParametersRequirement.None);
            //LoyaltyRedeem
            RegisterParameterValidation(ButtonBehavior.LoyaltyRedeem, ButtonBehaviorParametersRequirement.None);
            //MemberCheckout
            RegisterParameterValidation(ButtonBehavior.MemberCheckout, ButtonBehaviorParametersRequirement.None);
            //MembershipPackageComplete
            RegisterParameterValidation(ButtonBehavior.MembershipPackageComplete, ButtonBehaviorParametersRequirement.None);
            //MembershipPackageSelected
            RegisterParameterValidation(ButtonBehavior.MembershipPackageSelected, ButtonBehaviorParametersRequirement.None);
            //MembershipPackageSelection
            RegisterParameterValidation(ButtonBehavior.MembershipPackageSelection, ButtonBehaviorParametersRequirement.None);
            //ModifierCode
            RegisterParameterValidation(ButtonBehavior.ModifierCode, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateModifierCodeParameters(p));
            //ModifyItem
            RegisterParameterValidation(ButtonBehavior.ModifyItem, ButtonBehaviorParametersRequirement.None);
            //MoveItem
            RegisterParameterValidation(ButtonBehavior.MoveItem, ButtonBehaviorParametersRequirement.None);
            //MoveTable
            RegisterParameterValidation(ButtonBehavior.MoveTable, ButtonBehaviorParametersRequirement.None);
            //NameParty
            RegisterParameterValidation(ButtonBehavior.NameParty, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateNamePartyParameters(p));
            //New
            RegisterParameterValidation(ButtonBehavior.New, ButtonBehaviorParametersRequirement.None);
            //NewOrder
            RegisterParameterValidation(ButtonBehavior.NewOrder, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateNewOrderParameters(p));
            //NewTab
            RegisterParameterValidation(ButtonBehavior.NewTab, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateNewTabParameters(p));
            //NextAmount
            RegisterParameterValidation(ButtonBehavior.NextAmount, ButtonBehaviorParametersRequirement.None);
            //NoSale
            RegisterParameterValidation(ButtonBehavior.NoSale, ButtonBehaviorParametersRequirement.None);
            //Note
            RegisterParameterValidation(ButtonBehavior.Note, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateNoteParameters(p));
            //OpenCashDrawer
            RegisterParameterValidation(ButtonBehavior.OpenCashDrawer, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOpenCashDrawerParameters(p));
            //OpenPanels
            RegisterParameterValidation(ButtonBehavior.OpenPanels, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOpenPanelsParameters(p));
            //OpenPanelsWithSavedReturn
            RegisterParameterValidation(ButtonBehavior.OpenPanelsWithSavedReturn, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOpenPanelsWithSavedReturnParameters(p));
            //OrderItem
            RegisterParameterValidation(ButtonBehavior.OrderItem, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOrderItemParameters(p));
            //PageDown
            RegisterParameterValidation(ButtonBehavior.PageDown, ButtonBehaviorParametersRequirement.None);
            //OrderModifierParameters
            RegisterParameterValidation(ButtonBehavior.OrderModifierParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOrderModifierParameters(p));
            //OrderWeightedItemsParameters
            RegisterParameterValidation(ButtonBehavior.OrderWeightedItemsParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOrderWeightedItemsParameters(p));
            //OverrideOrderConfirmationDisplayParameters
            RegisterParameterValidation(ButtonBehavior.OverrideOrderConfirmationDisplay, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateOverrideOrderConfirmationDisplayParameters(p));
            //PaymentMethodParameters
            RegisterParameterValidation(ButtonBehavior.PaymentMethodConfiguration, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidatePaymentMethodParameters(p));
            //PageUp
            RegisterParameterValidation(ButtonBehavior.PageUp, ButtonBehaviorParametersRequirement.None);
            //PersonalTrainingRedemption
            RegisterParameterValidation(ButtonBehavior.PersonalTrainingRedemption, ButtonBehaviorParametersRequirement.None);
            //PreviousOrder
            RegisterParameterValidation(ButtonBehavior.PreviousOrder, ButtonBehaviorParametersRequirement.None);
            //Print
            RegisterParameterValidation(ButtonBehavior.Print, ButtonBehaviorParametersRequirement.None);
            //PrintOrder
            RegisterParameterValidation(ButtonBehavior.PrintOrder, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidatePrintOrder(p));
            //Promotion
            RegisterParameterValidation(ButtonBehavior.Promotion, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidatePromotionParameters(p));
            //QuantityKey
            RegisterParameterValidation(ButtonBehavior.QuantityKey, ButtonBehaviorParametersRequirement.None);
            //Quantity
            RegisterParameterValidation(ButtonBehavior.Quantity, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateQuantityParameters(p));
            //RecallLastOrder
            RegisterParameterValidation(ButtonBehavior.RecallLastOrder, ButtonBehaviorParametersRequirement.None);
            //RecallOrder
            RegisterParameterValidation(ButtonBehavior.RecallOrder, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateRecallOrderParameters(p));
            //RecallPayment
            RegisterParameterValidation(ButtonBehavior.RecallPayment, ButtonBehaviorParametersRequirement.None);
            //RecallTransaction
            RegisterParameterValidation(ButtonBehavior.RecallTransaction, ButtonBehaviorParametersRequirement.None);
            //ReEnterCustomerName
            RegisterParameterValidation(ButtonBehavior.ReEnterCustomerName, ButtonBehaviorParametersRequirement.None);
            //RejectOrder
            RegisterParameterValidation(ButtonBehavior.RejectOrder, ButtonBehaviorParametersRequirement.None);
            //RemoveCustomerFromTransaction
            RegisterParameterValidation(ButtonBehavior.RemoveCustomerFromTransaction, ButtonBehaviorParametersRequirement.None);
            //Repeat
            RegisterParameterValidation(ButtonBehavior.Repeat, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateRepeatParameters(p));
            //RepeatLast
            RegisterParameterValidation(ButtonBehavior.RepeatLast, ButtonBehaviorParametersRequirement.None);
            //ReportParameters
            RegisterParameterValidation(ButtonBehavior.Report, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateReportParameters(p));
            //ReprintAllCreditDrafts
            RegisterParameterValidation(ButtonBehavior.ReprintAllCreditDrafts, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateReprintAllCreditDraftsParameters(p));
            //ReprintPayment
            RegisterParameterValidation(ButtonBehavior.ReprintPayment, ButtonBehaviorParametersRequirement.None);
            //ReprintReceipt
            RegisterParameterValidation(ButtonBehavior.ReprintReceipt, ButtonBehaviorParametersRequirement.None);
            //ReprioritizeKitchenTicketByCell
            RegisterParameterValidation(ButtonBehavior.ReprioritizeKitchenTicketByCell, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateReprioritizeKitchenOrderParameters(p));
            //RerouteKitchenDisplayParameters
            RegisterParameterValidation(ButtonBehavior.RerouteKitchenDisplay, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateRerouteKitchenDisplayParameters(p));
            //RerouteKitchenLoadBalancingParameters
            RegisterParameterValidation(ButtonBehavior.RerouteKitchenOrderToLoadBalancingQueue, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateRerouteKitchenQueueParameters(p));
            //RevokeKitchenStation
            RegisterParameterValidation(ButtonBehavior.RevokeKitchenStation, ButtonBehaviorParametersRequirement.None);
            //SaleRecord
            RegisterParameterValidation(ButtonBehavior.SaleRecord, ButtonBehaviorParametersRequirement.None);
            //SaveTransaction
            RegisterParameterValidation(ButtonBehavior.SaveTransaction, ButtonBehaviorParametersRequirement.None);
            //ScoreCard
            RegisterParameterValidation(ButtonBehavior.ScoreCard, ButtonBehaviorParametersRequirement.None);
            //SearchCustomer
            RegisterParameterValidation(ButtonBehavior.SearchCustomer, ButtonBehaviorParametersRequirement.None);
            //SelectSeat
            RegisterParameterValidation(ButtonBehavior.SelectSeat, ButtonBehaviorParametersRequirement.None);
            //SendKitchenMessage
            RegisterParameterValidation(ButtonBehavior.SendKitchenMessage, ButtonBehaviorParametersRequirement.None);
            //SendOrder
            RegisterParameterValidation(ButtonBehavior.SendOrder, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateSendOrderParameters(p));
            //SendTransaction
            RegisterParameterValidation(ButtonBehavior.SendTransaction, ButtonBehaviorParametersRequirement.None);
            //ServeNextOrder
            RegisterParameterValidation(ButtonBehavior.ServeNextOrder, ButtonBehaviorParametersRequirement.None);
            //SendParty
            RegisterParameterValidation(ButtonBehavior.SendParty, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateSendPartyParameters(p));
            //SendWithDestination
            RegisterParameterValidation(ButtonBehavior.SendWithDestinationParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSendWithDestinationParameters(p));
            //Server
            RegisterParameterValidation(ButtonBehavior.Server, ButtonBehaviorParametersRequirement.None);
            //SetFutureOrderParameters
            RegisterParameterValidation(ButtonBehavior.SetFutureOrderParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSetFutureOrderParametersParameters(p));
            //Shift
            RegisterParameterValidation(ButtonBehavior.Shift, ButtonBehaviorParametersRequirement.None);
            //SetLogin
            RegisterParameterValidation(ButtonBehavior.SetLogin, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSetLoginParameters(p));
            //SetPartyContactData
            RegisterParameterValidation(ButtonBehavior.SetPartyContactData, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSetPartyContactDataParameters(p));
            //SetSectionParameters
            RegisterParameterValidation(ButtonBehavior.SetSectionParameters, ButtonBehaviorParametersRequirement.Optional, (v, p) => v.ValidateSetSectionParameters(p));
            //ShowCustomerTally
            RegisterParameterValidation(ButtonBehavior.ShowCustomerTally, ButtonBehaviorParametersRequirement.None);
            //ShowExpanded
            RegisterParameterValidation(ButtonBehavior.ShowExpanded, ButtonBehaviorParametersRequirement.None);
            //ShowOrders
            RegisterParameterValidation(ButtonBehavior.ShowOrders, ButtonBehaviorParametersRequirement.None);
            //ShowScreen
            RegisterParameterValidation(ButtonBehavior.ShowScreen, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateShowScreenParameters(p));
            //SmartItem
            RegisterParameterValidation(ButtonBehavior.SmartItem, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSmartItemParameters(p));
            //SmartSelect
            RegisterParameterValidation(ButtonBehavior.SmartSelect, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSmartSelectParameters(p));
            //SmartSelectReturn
            RegisterParameterValidation(ButtonBehavior.SmartSelectReturn, ButtonBehaviorParametersRequirement.None);
            //StartPage
            RegisterParameterValidation(ButtonBehavior.StartPage, ButtonBehaviorParametersRequirement.None);
            //StartAllPages
            RegisterParameterValidation(ButtonBehavior.StartAllPages, ButtonBehaviorParametersRequirement.None);
            //Subtotal
            RegisterParameterValidation(ButtonBehavior.Subtotal, ButtonBehaviorParametersRequirement.None);
            //SurchargeParameters
            RegisterParameterValidation(ButtonBehavior.SurchargeParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateSurchargeParameters(p));
            //SwitchToNextPanel
            RegisterParameterValidation(ButtonBehavior.SwitchToNextPanel, ButtonBehaviorParametersRequirement.None);
            //SwitchToPriorPanel
            RegisterParameterValidation(ButtonBehavior.SwitchToPriorPanel, ButtonBehaviorParametersRequirement.None);
            //TenderParameters
            RegisterParameterValidation(ButtonBehavior.TenderParameters, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateTenderParameters(p));
            //TipAdjust
            RegisterParameterValidation(ButtonBehavior.TipAdjust, ButtonBehaviorParametersRequirement.None);
            //TotalAmount
            RegisterParameterValidation(ButtonBehavior.TotalAmount, ButtonBehaviorParametersRequirement.None);
            //TransferItem
            RegisterParameterValidation(ButtonBehavior.TransferItem, ButtonBehaviorParametersRequirement.None);
            //TransferTable
            RegisterParameterValidation(ButtonBehavior.TransferTable, ButtonBehaviorParametersRequirement.None);
            //UpdateItemAvailabilities
            RegisterParameterValidation(ButtonBehavior.UpdateItemAvailabilities, ButtonBehaviorParametersRequirement.None);
            //UpdateTableStatusParameters
            RegisterParameterValidation(ButtonBehavior.UpdateTableStatus, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateUpdateTableStatusParameters(p));
            //UsePaidOrderSequencingParameters
            RegisterParameterValidation(ButtonBehavior.UsePaidOrderSequencing, ButtonBehaviorParametersRequirement.Required, (v, p) => v.ValidateUsePaidOrderSequencingParameters(p));
            //Text
            RegisterParameterValidation(ButtonBehavior.Text, ButtonBehaviorParametersRequirement.None);
            //Value
            RegisterParameterValidation(ButtonBehavior.Value, ButtonBehaviorParametersRequirement.None);
            //ViewLastCustomerInfo
            RegisterParameterValidation(ButtonBehavior.ViewLastCustomerInfo, ButtonBehaviorParametersRequirement.None);
            //Void
            RegisterParameterValidation(ButtonBehavior.Void, ButtonBehaviorParametersRequirement.None);
            //WrapItem
            RegisterParameterValidation(ButtonBehavior.WrapItem, ButtonBehaviorParametersRequirement.None);
        }

        /// <summary>
        /// The panel list must hold at least one id, or PanelsRequired is added. Each id must
        /// resolve to a panel, and each repeated id is reported once as a duplicate.
        /// </summary>
        private void ValidateAddPanelsToScreenParameters(string parameters)
        {
            var config = AddPanelsToScreenParameters.FromXml(parameters);

            ValidatePanels(config.PanelIds, ValidationMessages.PanelsRequired);
        }

        /// <summary>
        /// Runs the rules in a fixed order and stops at the first failure among: unknown behavior,
        /// unregistered behavior, requirement rule, missing text, XML parse, and root-name match.
        /// Only when all of these pass does the per-behavior action run. ExecuteMacro steps come
        /// back through here recursively.
        /// </summary>
        private void ValidateButtonParameters(ButtonBehavior behavior, string parameters)
        {
            // Unknown produces no message at all, whether it is the button's own behavior or a
            // behavior mapped from a macro step.
            if (behavior == ButtonBehavior.Unknown)
                return;

            ButtonBehaviorParametersValidationInfo info;

            // The message names the behavior through its enum name, for example by formatting
            // "ChangeMenu" into InvalidButtonBehavior.
            if (!_parameterValidationInfo.TryGetValue(behavior, out info))
            {
                string message = string.Format(ValidationMessages.InvalidButtonBehavior, behavior.ToString());
                this.AddSimpleValidationMessage(message);
                return;
            }

            // None ignores any text that is present. Optional with null or empty text passes.
            // Optional with text falls through and gets the same checks as Required.
            if (info.Requirement == ButtonBehaviorParametersRequirement.None || (info.Requirement == ButtonBehaviorParametersRequirement.Optional && string.IsNullOrEmpty(parameters)))
                return;

            // At this point only Required behaviors can still have empty text.
            // PaymentMethodConfiguration is exempt and passes null or empty text straight on to
            // ValidatePaymentMethodParameters.
            if (string.IsNullOrEmpty(parameters) && behavior != ButtonBehavior.PaymentMethodConfiguration)
            {
                this.AddSimpleValidationMessage(ValidationMessages.NoBehaviorParametersDefined);
                return;
            }

            // Report text is a plain enum name and PaymentMethodConfiguration may be empty, so
            // neither is parsed as XML or compared by root name here.
            if (behavior != ButtonBehavior.Report && behavior != ButtonBehavior.PaymentMethodConfiguration)
            {
                // Parameter text that is not well-formed XML produces ErrorParsingParameters here,
                // before the root element is compared.
                XElement root;
                try
                {
                    root = XDocument.Parse(parameters).Root;
                }
                catch (XmlException)
                {
                    this.AddSimpleValidationMessage(ValidationMessages.ErrorParsingParameters);
                    return;
                }
                // The root name and the behavior name match when either contains the other. For
                // example, behavior ChangeMenu with root "ChangeMenuParameters" matches, and so
                // does behavior TenderParameters with root "Tender". Behavior Discount with root
                // "Promotion" is a mismatch.
                bool matches;
                if (root == null)
                    matches = false;
                else if (behavior == ButtonBehavior.ExecuteScript)
                    matches = root.Name.LocalName == "StringList";
                else if (behavior == ButtonBehavior.SendParty)
                    matches = root.Name.LocalName == "SendOrder";
                else
                    matches = root.Name.LocalName.Contains(behavior.ToString()) || behavior.ToString().Contains(root.Name.LocalName);

                if (!matches)
                {
                    this.AddSimpleValidationMessage(ValidationMessages.ButtonAndParametersBehaviorMismatch);
                    return;
                }
            }

            // Per-behavior actions parse the text again through their FromXml calls. An
            // XmlException thrown there is reported as ErrorParsingParameters, while any other
            // exception type propagates to the caller.
            try
            {
                // Report receives the raw text unchanged, and PaymentMethodConfiguration may
                // receive empty text.
                info.ValidationAction(this, parameters);
            }
            catch (XmlException)
            {
                this.AddSimpleValidationMessage(ValidationMessages.ErrorParsingParameters);
            }
        }

        /// <summary>
        /// When PromptForOverride is true, nothing is looked up, because the queue and override are
        /// taken from the prompt. Otherwise the queue must exist, and a positive override id must
        /// belong to that queue.
        /// </summary>
        private void ValidateChangeKitchenLoadBalancingParameters(string parameters)
        {
            var config = ChangeKitchenLoadBalancingParameters.FromXml(parameters);

            if (!config.PromptForOverride)
            {
                ValidateKitchenQueue(config.KitchenQueueId);
                ValidateKitchenLoadBalanceOverride(config.KitchenQueueId, config.LoadBalanceOverrideId);
            }
        }

        /// <summary>
        /// A lane id of 0 is not looked up. Any other id must resolve in the context's Lanes, or a
        /// LaneId not-found error is added.
        /// </summary>
        private void ValidateChangeLaneParameters(string parameters)
        {
            var config = ChangeLaneParameters.FromXml(parameters);

            if (config.LaneId != 0)
                ValidateLane(config.LaneId);
        }

        /// <summary>
        /// A menu id of 0 is not looked up. Any other id must resolve in Menus, or a MenuId
        /// not-found error is added.
        /// </summary>
        private void ValidateChangeMenuParameters(string parameters)
        {
            var config = ChangeMenuParameters.FromXml(parameters);

            if (config.MenuId != 0)
                ValidateMenu(config.MenuId);
        }

        /// <summary>
        /// A null lookup result from the context's Charities is reported as a CharityId not-found
        /// error. Callers filter out 0 before calling this.
        /// </summary>
        private void ValidateCharity(int charityId)
        {
            var charity = this.ValidationContext.GetKeyedSettingsObject<Charity>(i => i.Charities, charityId);
            if (charity == null)
            {
                this.AddIdNotFoundError(charityId, "CharityId", DataType.E_Charity);
            }
        }

        /// <summary>
        /// A charity id of 0 is accepted without a lookup. Any other id goes to ValidateCharity.
        /// </summary>
        private void ValidateCharityParameters(string parameters)
        {
            var config = CharityParameters.FromXml(parameters);

            if (config.CharityId != 0)
                ValidateCharity(config.CharityId);
        }

        private void ValidateCheckGiftCardBalanceParameters(string parameters)
        {
        }

        private void ValidateCheckoutParameters(string parameters)
        {

        }
        
        private void ValidateClaimOrderConfirmationDisplayParameters(string parameters)
        {
            var config = ClaimOrderConfirmationDisplayParameters.FromXml(parameters);

            int id = config.OrderConfirmationDisplayOptionsId;
        }

        private void ValidateCloseOrderParameters(string parameters)
        {

        }

        private void ValidatePrintOrder(string parameters)
        {

        }

        /// <summary>
        /// ValidatePromotion reports a missing or automatically applied promotion. The promotion is
        /// then fetched again so its components can be checked. The return on null relies on the
        /// missing id having already been reported above.
        /// </summary>
        private void ValidateComboParameters(string parameters)
        {
            var config = ComboParameters.FromXml(parameters);

            ValidatePromotion(config.PromotionId);

            var promotion = this.ValidationContext.GetKeyedSettingsObject<Promotion>(i => i.Promotions, config.PromotionId);
            if (promotion == null)
                return;

            // A promotion that is not of type Combo is reported, but checking still continues. If
            // it is not a ComboPromotion instance, the component checks are skipped.
            if (promotion.Type != PromotionType.Combo)
                this.AddSimpleValidationMessage(ValidationMessages.PromotionNotComboPromotion);

            var combo = promotion as ComboPromotion;
            if (combo == null)
                return;
            
            // Every message from the component list below is tagged "ComponentItems;Index=n".
            PushContext("ComponentItems");
            // An empty ComponentItems list adds ComponentsRequired, and no entry is checked.
            // Otherwise each entry is checked in order, and repeated entries are reported as
            // duplicates by the entry type's equality.
            this.ValidateList(config.ComponentItems,
                (i, c) =>
                {
                    PushContextIndex(i);

                    // This lookup searches combo.Components rather than a top-level settings
                    // collection; the selector ignores its argument and always returns that
                    // promotion's components.
                    ComboComponent component = this.ValidationContext.GetKeyedSettingsObject<ComboComponent>(n => combo.Components, c.ComponentId);
                    if (component == null)
                    {
                        this.AddIdNotFoundError(c.ComponentId, "ComponentId", DataType.E_ComboComponent);
                    }
                    else
                    {
                        // OK to specify 0 item ID for combo items that can't be determined when the button is clicked.
                        // If the itemID is specified, validate that it matches one of the items in the component.
                        if (c.ItemId != 0)
                        {
                            // The item must be a non-deleted member of this component. The global
                            // lookup that follows is a separate check, and each check adds its own
                            // ItemId message.
                            var item = component.Items.FirstOrDefault(j => !j.IsDeleted && j.ItemId == c.ItemId);
                            if (item == null)
                                this.AddIdNotFoundError(c.ItemId, "ItemId", DataType.E_Item);

                            this.ValidateItem(c.ItemId);
                        }
                    }

                    // Pops the index pushed at the start of this entry. There is no early return
                    // in the lambda, so each entry always leaves the stack as it found it.
                    PopContext();
                }, ValidationMessages.ComponentsRequired);
            // Removes "ComponentItems" so later messages on this button are not tagged with it.
            PopContext();
        }

        /// <summary>
        /// Validation starts here with an empty context stack, so top-level messages carry a null
        /// context.
        /// </summary>
        protected override void ValidateCore()
        {
            this.ValidateButtonParameters(this.Button.Behavior, this.Button.BehaviorParameters);
        }

        /// <summary>
        /// A null lookup from Destinations becomes a DestinationId not-found error.
        /// ValidateDestinationParameters skips id 0, while ValidateSendWithDestinationParameters
        /// does not.
        /// </summary>
        private void ValidateDestination(int destinationId)
        {
            var destination = this.ValidationContext.GetKeyedSettingsObject<Destination>(i => i.Destinations, destinationId);
            if (destination == null)
            {
                this.AddIdNotFoundError(destinationId, "DestinationId", DataType.E_Destination);
            }
        }

        /// <summary>
        /// A destination id of 0 is accepted without a lookup. Any other id must resolve.
        /// </summary>
        private void ValidateDestinationParameters(string parameters)
        {
            var config = DestinationParameters.FromXml(parameters);

            if (config.DestinationId != 0)
                ValidateDestination(config.DestinationId);
        }

        /// <summary>
        /// A null lookup from Discounts becomes a DiscountId not-found error.
        /// </summary>
        private void ValidateDiscount(int discountId)
        {
            var discount = this.ValidationContext.GetKeyedSettingsObject<Discount>(i => i.Discounts, discountId);
            if (discount == null)
            {
                this.AddIdNotFoundError(discountId, "DiscountId", DataType.E_Discount);
            }
        }

        /// <summary>
        /// A discount id of 0 is accepted without a lookup. Any other id must resolve.
        /// </summary>
        private void ValidateDiscountParameters(string parameters)
        {
            var config = DiscountParameters.FromXml(parameters);

            if (config.DiscountId != 0)
                ValidateDiscount(config.DiscountId);
        }

        /// <summary>
        /// Only a position of exactly 0 is reported. Any other value, negative ones included,
        /// passes this check.
        /// </summary>
        private void ValidateDynamicComponentItemParameters(string parameters)
        {
            var config = DynamicComponentItemParameters.FromXml(parameters);

            if (config.ComponentPosition == 0)
            {
                this.AddSimpleValidationMessage(ValidationMessages.ComboComponentPositionIsNotValid);
            }
        }

        private void ValidateDynamicIncludedModifierParameters(string parameters)
        {
        }

        private void ValidateEmployeeDiscountParameters(string parameters)
        {

        }

        /// <summary>
        /// Each record carries its own behavior and parameter text. Its behavior is mapped to a
        /// ButtonBehavior and checked with that behavior's own rules under "Index=n". A nested
        /// ExecuteMacro step recurses again, producing context such as "Index=0;Index=2". An empty
        /// record list adds no message.
        /// </summary>
        private void ValidateExecuteMacroParameters(string parameters)
        {
            List<ExecuteMacroRecord> records = ExecuteMacroParameters.FromXml(parameters).Records;
            for (int commandIndex = 0; commandIndex < records.Count; commandIndex++)
            {
                ExecuteMacroRecord record = records[commandIndex];
                // The record's behavior value is converted by LocationToNodeSettingsMapper.
                // Whatever value comes back, Unknown included, selects the rules applied below.
                ButtonBehavior buttonBehavior = LocationToNodeSettingsMapper.GetButtonBehavior(record.ButtonBehavior);
                PushContextIndex(commandIndex);
                ValidateButtonParameters(buttonBehavior, record.ButtonParameters);
                PopContext();
            }
        }

        private void ValidateExecuteScriptParameters(string parameters)
        {

        }

        private void ValidateHoldParameters(string parameters)
        {

        }

        /// <summary>
        /// The property name is a parameter so that callers can label the error ItemId, ItemIds or
        /// DefaultItemId to match the field that held the id.
        /// </summary>
        private void ValidateItem(int itemId, string propertyName = "ItemId")
        {
            var item = this.ValidationContext.GetKeyedSettingsObject<Item>(i => i.Items, itemId);
            if (item == null)
            {
                this.AddIdNotFoundError(itemId, propertyName, DataType.E_Item);
            }
        }

        /// <summary>
        /// Each not-found error and each duplicate is labelled "ItemIds" with type E_Item. An empty
        /// list adds requiredMessage instead.
        /// </summary>
        private void ValidateItems(List<int> itemIds, string requiredMessage)
        {
            this.ValidateList(itemIds, (i, j) => ValidateItem(j, "ItemIds"), requiredMessage, "ItemIds", DataType.E_Item);
        }

        /// <summary>
        /// A null lookup from KitchenViews becomes a KitchenViewId not-found error.
        /// </summary>
        private void ValidateKitchenDisplay(int kitchenViewId)
        {
            var kitchenView = this.ValidationContext.GetKeyedSettingsObject<KitchenView>(i => i.KitchenViews, kitchenViewId);
            if (kitchenView == null)
            {
                this.AddIdNotFoundError(kitchenViewId, "KitchenViewId", DataType.E_KitchenView);
            }
        }

        /// <summary>
        /// Only positive override ids are checked, and only when the queue exists; a missing queue
        /// is reported separately by ValidateKitchenQueue. A deleted override counts as absent. For
        /// example, override 3 in a queue whose only live override is 5 adds
        /// InvalidOverrideSelectedForChangeKitchenLoadBalancingButton.
        /// </summary>
        private void ValidateKitchenLoadBalanceOverride(int kitchenQueueId, int loadBalanceOverrideId)
        {
            if (loadBalanceOverrideId > 0)
            {
                var kitchenQueue = this.ValidationContext.GetKeyedSettingsObject<KitchenQueue>(i => i.KitchenQueues, kitchenQueueId);
                if (kitchenQueue != null)
                {
                    var currentLoadBalanceOverride = kitchenQueue.LoadBalanceOverrides.FirstOrDefault(x => !x.IsDeleted && x.Id == loadBalanceOverrideId);

                    if (currentLoadBalanceOverride == null)
                        this.AddSimpleValidationMessage(ValidationMessages.InvalidOverrideSelectedForChangeKitchenLoadBalancingButton);
                }
            }
        }

        /// <summary>
        /// The property name lets the reroute checks report FromKitchenQueueId and ToKitchenQueueId
        /// separately, although both use the same lookup.
        /// </summary>
        private void ValidateKitchenQueue(int kitchenQueueId, string propertyName = "KitchenQueueId")
        {
            var kitchenQueue = this.ValidationContext.GetKeyedSettingsObject<KitchenQueue>(i => i.KitchenQueues, kitchenQueueId);
            if (kitchenQueue == null)
            {
                this.AddIdNotFoundError(kitchenQueueId, propertyName, DataType.E_KitchenQueue);
            }
        }

        private void ValidateLane(int laneId)
        {
            var lane = this.ValidationContext.GetKeyedSettingsObject<Lane>(i => i.Lanes, laneId);
            if (lane == null)
            {
                this.AddIdNotFoundError(laneId, "LaneId", DataType.E_Lane);
            }
        }

        /// <summary>
        /// An empty list adds requiredMessage and returns without invoking validateAction.
        /// Otherwise every entry is validated in order with its index. Each repeated value is
        /// reported once, however many times it repeats. For example, [4, 7, 4, 4] runs the action
        /// four times and then adds one duplicate error for 4.
        /// </summary>
        private void ValidateList<T>(List<T> items, Action<int, T> validateAction, string requiredMessage, string propertyName = null, DataType propertyDataType = DataType.None)
        {
            if (items.Count == 0)
            {
                this.AddSimpleValidationMessage(requiredMessage);
                return;
            }

            var set = new HashSet<T>();
            var duplicates = new HashSet<T>();

            for (int i = 0; i < items.Count; i++)
            {
                T item = items[i];

                validateAction(i, item);

                // The first occurrence goes into set; each later occurrence goes into duplicates,
                // and because that is also a set, a value is recorded only once.
                if (set.Contains(item))
                {
                    duplicates.Add(item);
                }
                else
                {
                    set.Add(item);
                }
            }

            // Duplicate errors are added after all per-entry messages, and they carry the given
            // property name and data type, which default to null and None.
            foreach (var duplicate in duplicates)
            {
                var message = new DuplicateIdInCollectionError(items, 0, duplicate, propertyName, propertyDataType);
                this.AddMessage(message);
            }
        }

        /// <summary>
        /// A null lookup from Menus becomes a MenuId not-found error.
        /// </summary>
        private void ValidateMenu(int menuId)
        {
            var menu = this.ValidationContext.GetKeyedSettingsObject<Menu>(i => i.Menus, menuId);
            if (menu == null)
            {
                this.AddIdNotFoundError(menuId, "MenuId", DataType.E_Menu);
            }
        }

        /// <summary>
        /// The id equal to Pos.ModifierCode.Default.Id is accepted without a lookup. Any other id,
        /// 0 included unless it equals the default, must resolve in ModifierCodes.
        /// </summary>
        private void ValidateModifierCode(int modifierCodeId)
        {
            if (modifierCodeId != Pos.ModifierCode.Default.Id)
            {
                var modifierCode = this.ValidationContext.GetKeyedSettingsObject<ModifierCode>(i => i.ModifierCodes, modifierCodeId);
                if (modifierCode == null)
                {
                    this.AddIdNotFoundError(modifierCodeId, "ModifierCodeId", DataType.E_ModifierCode);
                }
            }
        }

        /// <summary>
        /// The modifier code id is always passed on; ValidateModifierCode decides whether it needs
        /// a lookup.
        /// </summary>
        private void ValidateModifierCodeParameters(string parameters)
        {
            var config = ModifierCodeParameters.FromXml(parameters);

            ValidateModifierCode(config.ModifierCodeId);
        }

        private void ValidateNamePartyParameters(string parameters)
        {
        }

        private void ValidateNewOrderParameters(string parameters)
        {

        }

        private void ValidateNewTabParameters(string parameters)
        {

        }

        private void ValidateNoteParameters(string parameters)
        {

        }

        private void ValidateOpenCashDrawerParameters(string parameters)
        {

        }

        /// <summary>
        /// The panel list must be non-empty, each id must resolve, and repeated ids are reported.
        /// </summary>
        private void ValidateOpenPanelsParameters(string parameters)
        {
            var config = OpenPanelsParameters.FromXml(parameters);

            ValidatePanels(config.PanelIds, ValidationMessages.PanelsRequired);
        }

        /// <summary>
        /// The text is read with the same OpenPanelsParameters type as OpenPanels, so the same
        /// panel rules apply.
        /// </summary>
        private void ValidateOpenPanelsWithSavedReturnParameters(string parameters)
        {
            var config = OpenPanelsParameters.FromXml(parameters);

            ValidatePanels(config.PanelIds, ValidationMessages.PanelsRequired);
        }
        
        /// <summary>
        /// An id of 0 is not looked up. Any other id is searched under
        /// Options.System.OrderConfirmationDisplays rather than a top-level collection and is
        /// reported as OrderConfirmationDisplayId.
        /// </summary>
        private void ValidateOverrideOrderConfirmationDisplayParameters(string parameters)
        {
            int id = OverrideOrderConfirmationDisplayParameters.FromXml(parameters).OrderConfirmationDisplayOptionsId;

            if (id != 0)
            {
                var result = this.ValidationContext.GetKeyedSettingsObject<OrderConfirmationDisplayOptions>(i => i.Options.System.OrderConfirmationDisplays, id);
                if (result == null)
                    this.AddIdNotFoundError(id, "OrderConfirmationDisplayId", DataType.E_OrderConfirmationDisplay);
            }
        }

        /// <summary>
        /// There is no exemption for 0 here: the item id is always looked up, and a miss is
        /// reported as ItemId.
        /// </summary>
        private void ValidateOrderItemParameters(string parameters)
        {
            var itemFormatRule = OrderItemParameters.FromXml(parameters);

            ValidateItem(itemFormatRule.ItemId);
        }

        /// <summary>
        /// As with OrderItem, the item id is always looked up, with no exemption for 0.
        /// </summary>
        private void ValidateOrderModifierParameters(string parameters)
        {
            var itemFormatRule = OrderModifierParameters.FromXml(parameters);

            ValidateItem(itemFormatRule.ItemId);
        }

        /// <summary>
        /// The item list must be non-empty, each id must resolve, and repeats are reported under
        /// ItemIds.
        /// </summary>
        private void ValidateOrderWeightedItemsParameters(string parameters)
        {
            var itemFormatRule = OrderWeightedItemsParameters.FromXml(parameters);

            ValidateItems(itemFormatRule.ItemIds, ValidationMessages.ItemsRequired);
        }

        /// <summary>
        /// A null lookup from Panels becomes a not-found error under the given property name.
        /// </summary>
        private void ValidatePanel(int panelId, string propertyName = "PanelId")
        {
            var panel = this.ValidationContext.GetKeyedSettingsObject<Panel>(i => i.Panels, panelId);
            if (panel == null)
            {
                this.AddIdNotFoundError(panelId, propertyName, DataType.E_Panel);
            }
        }

        /// <summary>
        /// Wraps ValidateList so that each panel error and each duplicate is labelled "PanelIds"
        /// with type E_Panel.
        /// </summary>
        private void ValidatePanels(List<int> panelIds, string requiredMessage)
        {
            this.ValidateList(panelIds, (i, j) => ValidatePanel(j, "PanelIds"), requiredMessage, "PanelIds", DataType.E_Panel);
        }

        /// <summary>
        /// This runs even for empty text, because ValidateButtonParameters exempts this behavior
        /// from the missing-text and root-name checks.
        /// </summary>
        private void ValidatePaymentMethodParameters(string parameters)
        {
            var paymentMethodSettings = PaymentMethodParameters.FromXml(parameters);

            // Applies only when PromptForPayment is set. For example, PromptForPayment with
            // GiftCard set passes, while PromptForPayment with all seven method flags clear adds
            // PaymentMethodConfig_MustSelectAPaymentMethod.
            if (paymentMethodSettings.PromptForPayment &&
                !paymentMethodSettings.CreditCard &&
                !paymentMethodSettings.DebitCard &&
                !paymentMethodSettings.GiftCard &&
                !paymentMethodSettings.ManualCreditCard &&
                !paymentMethodSettings.EBTCash &&
                !paymentMethodSettings.EBTFood &&
                !paymentMethodSettings.PreAuth)
            {
                this.AddSimpleValidationMessage(ValidationMessages.PaymentMethodConfig_MustSelectAPaymentMethod);
            }
        }

        /// <summary>
        /// Shared by the Combo and Promotion checks. A missing promotion adds a PromotionId error.
        /// A promotion that exists but is applied automatically adds
        /// IsAutomaticallyAppliedPromotion, naming the promotion through MessageUtilities.
        /// </summary>
        private void ValidatePromotion(int promotionId)
        {
            var promotion = this.ValidationContext.GetKeyedSettingsObject<Promotion>(i => i.Promotions, promotionId);
            if (promotion == null)
            {
                this.AddIdNotFoundError(promotionId, "PromotionId", DataType.E_Promotion);
            }
            else
            {
                if (promotion.IsAutomaticallyApplied())
                {
                    this.AddSimpleValidationMessage(string.Format(ValidationMessages.IsAutomaticallyAppliedPromotion,
                        MessageUtilities.FormatSubjectObject(promotion, DataType.E_Promotion)));
                }
            }
        }

        /// <summary>
        /// A promotion id of 0 is accepted without a lookup. Any other id goes to
        /// ValidatePromotion.
        /// </summary>
        private void ValidatePromotionParameters(string parameters)
        {
            var config = PromotionParameters.FromXml(parameters);

            if (config.PromotionId != 0)
                ValidatePromotion(config.PromotionId);
        }

        private void ValidateQuantityParameters(string parameters)
        {

        }

        private void ValidateRecallOrderParameters(string parameters)
        {

        }

        private void ValidateRepeatParameters(string parameters)
        {

        }

        /// <summary>
        /// The text is an enum member name rather than XML, which is why the root-name check skips
        /// Report. Enum.TryParse(string, out T) matches names case-sensitively.
        /// </summary>
        private void ValidateReportParameters(string parameters)
        {
            ReportType result;

            if (!Enum.TryParse(parameters, out result))
            {
                AddSimpleValidationMessage(ValidationMessages.InvalidReportType);
            }
        }

        private void ValidateReprintAllCreditDraftsParameters(string parameters)
        {
        }

        /// <summary>
        /// A cell number of 0 or below adds CellNumberRequired. Any positive value passes with no
        /// further lookup.
        /// </summary>
        private void ValidateReprioritizeKitchenOrderParameters(string parameters)
        {
            if (ReprioritizeKitchenOrderParameters.FromXml(parameters).CellNumber <= 0)
            {
                this.AddSimpleValidationMessage(ValidationMessages.CellNumberRequired);
            }
        }

        /// <summary>
        /// When Prompt is true, nothing is looked up, because the view and target queue are chosen
        /// from the prompt. Otherwise both the kitchen view and ToKitchenQueueId must resolve.
        /// </summary>
        private void ValidateRerouteKitchenDisplayParameters(string parameters)
        {
            var config = RerouteKitchenDisplayParameters.FromXml(parameters);
            if (!config.Prompt)
            {
                ValidateKitchenDisplay(config.KitchenViewId);
                ValidateKitchenQueue(config.ToKitchenQueueId, "ToKitchenQueueId");
            }
        }

        /// <summary>
        /// When Prompt is true, nothing is looked up. Otherwise both queue ids must resolve, and
        /// each miss is labelled FromKitchenQueueId or ToKitchenQueueId.
        /// </summary>
        private void ValidateRerouteKitchenQueueParameters(string parameters)
        {
            var config = RerouteKitchenQueueParameters.FromXml(parameters);
            if (!config.Prompt)
            {
                ValidateKitchenQueue(config.FromKitchenQueueId, "FromKitchenQueueId");
                ValidateKitchenQueue(config.ToKitchenQueueId, "ToKitchenQueueId");
            }
        }

        /// <summary>
        /// A null lookup from Screens becomes a ScreenId not-found error.
        /// </summary>
        private void ValidateScreen(int screenId)
        {
            var screen = this.ValidationContext.GetKeyedSettingsObject<Screen>(i => i.Screens, screenId);
            if (screen == null)
            {
                this.AddIdNotFoundError(screenId, "ScreenId", DataType.E_Screen);
            }
        }

        /// <summary>
        /// A null lookup from Sections becomes a SectionId not-found error.
        /// </summary>
        private void ValidateSection(int sectionId)
        {
            var section = this.ValidationContext.GetKeyedSettingsObject<Section>(i => i.Sections, sectionId);
            if (section == null)
            {
                this.AddIdNotFoundError(sectionId, "SectionId", DataType.E_Section);
            }
        }

        private void ValidateSendOrderParameters(string parameters)
        {

        }

        private void ValidateSendPartyParameters(string parameters)
        {

        }

        /// <summary>
        /// The destination id is always looked up here, with no exemption for 0, unlike the
        /// Destination behavior.
        /// </summary>
        private void ValidateSendWithDestinationParameters(string parameters)
        {
            var config = SendWithDestinationParameters.FromXml(parameters);

            ValidateDestination(config.DestinationId);
        }

        private void ValidateSetFutureOrderParametersParameters(string parameters)
        {

        }

        private void ValidateSetLoginParameters(string parameters)
        {

        }

        private void ValidateSetPartyContactDataParameters(string parameters)
        {

        }

        /// <summary>
        /// A section id of 0 is accepted without a lookup. Any other id must resolve in Sections.
        /// </summary>
        private void ValidateSetSectionParameters(string parameters)
        {
            var config = SetSectionParameters.FromXml(parameters);

            if (config.SectionId != 0)
                ValidateSection(config.SectionId);
        }

        /// <summary>
        /// The screen id is always looked up, with no exemption for 0.
        /// </summary>
        private void ValidateShowScreenParameters(string parameters)
        {
            var config = ShowScreenParameters.FromXml(parameters);

            ValidateScreen(config.ScreenId);
        }

        /// <summary>
        /// A null lookup from SmartGroups becomes a SmartGroupId not-found error. Both smart-item
        /// and smart-select checks use it.
        /// </summary>
        private void ValidateSmartGroup(int smartGroupId)
        {
            var smartGroup = this.ValidationContext.GetKeyedSettingsObject<SmartGroup>(i => i.SmartGroups, smartGroupId);
            if (smartGroup == null)
            {
                this.AddIdNotFoundError(smartGroupId, "SmartGroupId", DataType.E_SmartGroup);
            }
        }

        /// <summary>
        /// A DefaultItemId of 0 is skipped, while the smart group id is always looked up. The
        /// SmartItems list must be non-empty. Each entry's nonzero ItemId is looked up under
        /// "SmartItems;Index=n", and entries with ItemId 0 are accepted.
        /// </summary>
        private void ValidateSmartItemParameters(string parameters)
        {
            var config = SmartItemParameters.FromXml(parameters);

            if (config.DefaultItemId != 0)
                ValidateItem(config.DefaultItemId, "DefaultItemId");

            ValidateSmartGroup(config.SmartGroupId);

            PushContext("SmartItems");
            this.ValidateList(config.SmartItems,
                (i, c) =>
                {
                    PushContextIndex(i);
                    if (c.ItemId != 0)
                        ValidateItem(c.ItemId, "ItemId");

                    PopContext();
                }, ValidationMessages.SmartItemsRequired);

            PopContext();
        }

        /// <summary>
        /// Warns when this group and element pair is not offered by any SmartItem button. The
        /// search covers every non-deleted button control on every non-deleted panel in the node
        /// settings, so its cost grows with the total control count for each SmartSelect button.
        /// </summary>
        private void ValidateSmartSelectParameters(string parameters)
        {
            SmartSelectParameters smartSelect = Pos.SmartSelectParameters.FromXml(parameters);

            int smartGroupId = smartSelect.SmartGroupId;
            ValidateSmartGroup(smartGroupId);

            int smartElement = smartSelect.SmartElement;
            var isAssociatedWithSmartItemButton = false;
            foreach (var panel in this.ValidationContext.NodeSettings.Panels.WhereNotDeleted())
            {
                foreach (var panelControl in panel.Controls.WhereNotDeleted())
                {

                    if (panelControl.Type == PanelControlType.Button)
                    {

                        // The cast relies on every control typed PanelControlType.Button being a
                        // Button instance.
                        var button = (Button)panelControl;
                        if (button.Behavior == ButtonBehavior.SmartItem)
                        {
                            // Other buttons' parameters are parsed while this button is being
                            // checked. An XmlException from a malformed SmartItem button reaches
                            // the handler in ValidateButtonParameters and is reported as
                            // ErrorParsingParameters against this SmartSelect button.
                            var smartItemParameters = SmartItemParameters.FromXml(button.BehaviorParameters);
                            if (smartItemParameters.SmartGroupId == smartGroupId)
                            {
                                foreach (var entry in smartItemParameters.SmartItems)
                                {
                                    // A match needs both the same SmartGroupId and an entry with
                                    // the same SmartElement. For example, a SmartSelect for group
                                    // 5, element 2 matches a SmartItem button for group 5 with
                                    // entries for elements 1 and 2.
                                    if (entry.SmartElement == smartElement)
                                    {
                                        isAssociatedWithSmartItemButton = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The message names the smart group id and element that had no matching SmartItem
            // button.
            if (!isAssociatedWithSmartItemButton)
            {
                // Warning only.
                this.AddSimpleValidationMessage(string.Format(ValidationMessages.UnreferencedSmartSelect, smartGroupId, smartElement), ValidationMessageSeverity.Warning);
            }
        }

        /// <summary>
        /// A null lookup from Surcharges becomes a SurchargeId not-found error.
        /// </summary>
        private void ValidateSurcharge(int surchargeId)
        {
            var surcharge = this.ValidationContext.GetKeyedSettingsObject<Surcharge>(i => i.Surcharges, surchargeId);
            if (surcharge == null)
            {
                this.AddIdNotFoundError(surchargeId, "SurchargeId", DataType.E_Surcharge);
            }
        }

        /// <summary>
        /// A surcharge id of 0 is accepted without a lookup. Any other id must resolve.
        /// </summary>
        private void ValidateSurchargeParameters(string parameters)
        {
            var config = SurchargeParameters.FromXml(parameters);

            if (config.SurchargeId != 0)
                ValidateSurcharge(config.SurchargeId);
        }

        /// <summary>
        /// The tender id is always looked up, with no exemption for 0, and a miss is reported as
        /// TenderId.
        /// </summary>
        private void ValidateTenderParameters(string parameters)
        {
            var config = TenderParameters.FromXml(parameters);
            var result = this.ValidationContext.GetKeyedSettingsObject<Tender>(i => i.Tenders, config.TenderId);
            if (result == null)
            {
                this.AddIdNotFoundError(config.TenderId, "TenderId", DataType.E_Tender);
            }
        }

        /// <summary>
        /// A lane id of 0 is accepted without a lookup. Any other id goes through the same
        /// ValidateLane check used by ChangeLane.
        /// </summary>
        private void ValidateUsePaidOrderSequencingParameters(string parameters)
        {
            var config = UsePaidOrderSequencingParameters.FromXml(parameters);

            if (config.LaneId != 0)
                ValidateLane(config.LaneId);
        }

        private void ValidateUpdateTableStatusParameters(string parameters)
        {
        }
    }
}
