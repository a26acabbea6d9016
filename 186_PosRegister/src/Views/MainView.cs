/*
 * Adds the register's till and labour functions to the main ordering view: a bank-deposit dialog
 * gated by service access, a calibrate placeholder, two cash-checkout workflows, a handler for
 * failed scheduled events, and clock-in with labour-schedule checks. Most functions set
 * LastFunctionResult to Failure first and set Success only at the end of the path that completes,
 * so any early return leaves Failure. The XML-driven Checkout parses its parameters and hands them
 * to the flag-based overload. That overload checks out one till picked for the current employee or
 * the terminal's public drawer. TryCheckoutOnClockOut repeats the same cash-declaration steps for
 * every till that is unowned or owned by the current employee, and collects errors instead of
 * stopping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using Syrator;
using Microsoft.Extensions.DependencyInjection;
using Pos.Clients;
using Pos.Core.Extensions;
using Pos.Historical;
using Pos.Loyalty.Core;
using Pos.Register.Data;
using Pos.Register.Interfaces;
using Pos.Register.Interfaces.Views;
using Pos.Register.Printing;
using Pos.Register.Resources;
using Pos.Register.ViewModels;
using Pos.Register.Windows;
using Pos.State;
using Pos.State.Labor;
using Pos.State.TillManagement;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering;
using Pos.Windows.Ordering.Windows;

namespace Pos.Register.Views
{
    public partial class MainView : OrderingMainView, IMainView
    {
        /// <summary>
        /// Opens the deposits dialog only if the three named service functions pass the above-store
        /// access check. When that check fails it returns without touching LastFunctionResult, so
        /// the previous value stays.
        /// </summary>
        public void BankDeposit()
        {
            var requiredFunctions =
                new[]
                {
                    "InStoreFrontendService.GetDeposits",
                    "InStoreFrontendService.DeleteDeposits",
                    "InStoreFrontendService.UpsertDeposit"
                };
            if (!CheckAboveStoreAccessForFunctions(requiredFunctions))
            {
                return;
            }

            var client = PosWindowsClient.ClientInterface;
            // The same access check is handed to the view model as a callback, and the one client
            // object fills all three of its service parameters.
            var viewModel = new BankDepositsViewModel(() => CheckAboveStoreAccessForFunctions(requiredFunctions), client, client, client);

            var win = new BankDeposits1
            {
                DataContext = viewModel
            };
            win.ShowDialog();
            // Success is recorded once the modal dialog closes, whatever was done inside it.
            LastFunctionResult = FunctionResult.Success;
        }

        public void Calibrate()
        {
            PosClientMessageBox.Show(UserMessages.NotImplemented);
            LastFunctionResult = FunctionResult.Failure;
        }

        /// <summary>
        /// Deserializes the XML parameters and forwards their four values to the flag-based
        /// overload, so both entry points run one workflow.
        /// </summary>
        public override void Checkout(string parametersText)
        {
            var parameters = CheckoutParameters.FromXml(parametersText);
            Checkout(parameters.ConfirmCheckout, parameters.PrintReport, parameters.OpenCashDrawer, parameters.CheckoutType);
        }

        /// <summary>
        /// Checks out every till in reach of the current employee and reports the result through
        /// errorMessage and the return value. A message is only ever stored together with success =
        /// false. Drawer and eligibility problems keep the first message found. A refused
        /// reconciliation override or a checkout exception replaces it. A failed till does not stop
        /// the loop, so the remaining tills are still attempted.
        /// </summary>
        public bool TryCheckoutOnClockOut(out string errorMessage)
        {
            LastFunctionResult = FunctionResult.Failure;
            var success = true;
            var myState = ClientInterface.CurrentEmployeeState;
            CashDrawer cashDrawer = null;
            errorMessage = string.Empty;

            // The three early exits return false and leave LastFunctionResult at the Failure set
            // above.
            if (myState == null)
            {
                errorMessage = UserMessages.NoCurrentUser;
                return false;
            }

            if (!OrderingFunctionHelper.VerifyEmployeeIsNotTraining(ClientInterface.CurrentEmployeeId, true))
            {
                errorMessage = UserMessages.CheckoutEmployeeIsTrainee;
                return false;
            }

            var job = ClientInterface.GetCurrentJob(ClientInterface.CurrentEmployeeId);
            // Stays 0 unless an approval or reconciliation override succeeds; the approver's id is
            // then passed to the checkout call.
            var securityId = 0;

            if (job.CheckoutRequiresApproval &&
                OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveCheckout, out securityId) != CheckForPermissionResult.Success)
            {
                errorMessage = UserMessages.CheckoutNeedPermissions;
                return false;
            }

            // Unowned tills (owner 0) are included with the employee's own; with the current
            // employee 5 and owners 0, 5 and 7, the first two are checked out.
            var localTills = ClientInterface.Tills.Values.Where(p => p.OwnerEmployeeId == 0 || p.OwnerEmployeeId == ClientInterface.CurrentEmployeeId).ToList();

            foreach (var till in localTills)
            {
                if (till.IsAssignedToCashDrawer)
                {
                    // cashDrawer lives outside the loop, so after the loop it holds the last
                    // drawer that was looked up.
                    cashDrawer = ClientInterface.CashDrawers.GetById(till.CashDrawerId);
                    if (cashDrawer == null)
                    {
                        // A missing drawer only sets the message and success when nothing was
                        // recorded yet; a non-empty message already implies success is false.
                        if (string.IsNullOrWhiteSpace(errorMessage))
                        {
                            errorMessage = string.Format(UserMessages.NoCashDrawerForTillNumber, till.CashDrawerId.ToString(),
                                                         TillHelper.GetDisplayableTillNumber(till.Number));
                            success = false;
                        }

                        continue;
                    }

                    // A drawer attached to another terminal blocks this till; only the first such
                    // case builds a message.
                    if (cashDrawer.TerminalId != ClientInterface.CurrentTerminalId)
                    {
                        if (!string.IsNullOrWhiteSpace(errorMessage))
                        {
                            continue;
                        }

                        // terminal?.Name is null when no terminal matches, which leaves that slot
                        // of the message blank.
                        var terminal = ClientInterface.GetTerminals().Values.FirstOrDefault(t => t.Id == cashDrawer?.TerminalId);
                        errorMessage = string.Format(UserMessages.CheckoutTillAssignedToOtherCashDrawer, cashDrawer.Name, terminal?.Name);
                        success = false;

                        continue;
                    }
                }

                // An ineligible till is skipped; its message is kept only if no earlier message
                // exists, but success is cleared either way.
                if (!RegisterFunctionHelper.CanCheckoutTill(ClientInterface, till.Number, out var canCheckoutMessage))
                {
                    if (string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = canCheckoutMessage;
                    }

                    success = false;
                    continue;
                }

                var declaredCash = new decimal(0.0);
                var variance = new decimal(0.0);
                // Three attempts by default; a till with a drawer uses that drawer's
                // AttemptsAllowed instead.
                var maxTries = 3;
                // The count uses only this till's own drawer; cashDrawer keeps the last drawer
                // seen, for the open after the loop.
                var tillCashDrawer = till.IsAssignedToCashDrawer ? cashDrawer : null;
                if (tillCashDrawer != null)
                {
                    maxTries = tillCashDrawer.AttemptsAllowed;
                }

                var cashExpected = ClientInterface.GetCashInTill(till.Number);

                if (ClientInterface.Options.Accounting.DrawerCheckout.MustDeclareCash)
                {
                    // Cash is counted only for unowned tills or owners who do not self-bank; a
                    // self-banking owner's till declares exactly the expected cash with zero
                    // variance.
                    if (till.OwnerEmployeeId == 0 || !new EmployeeHelper(ClientInterface, ClientInterface).IsEmployeeSelfBanking(till.OwnerEmployeeId))
                    {
                        var goodVarience = false;
                        var cashTenderId = ClientInterface.Tenders.GetCashTenderId();
                        var cashTender = ClientInterface.Tenders.GetById(cashTenderId);
                        var tries = 0;

                        // Drawers that perform reconciliation get the management window instead of
                        // the numeric prompt. This branch leaves declaredCash at 0 and tries at 0
                        // for the steps below.
                        if (tillCashDrawer != null && tillCashDrawer.PerformReconciliation)
                        {
                            var win = new CashDrawerManagementWindow
                            {
                                Owner = this
                            };
                            win.ShowDialog();
                        }
                        else
                        {
                            if (tillCashDrawer != null)
                            {
                                // The drawer is opened before the prompt so the cash can be
                                // counted.
                                RegisterClient.Instance.OpenDrawer(tillCashDrawer.DrawerNumber, UserMessages.CloseCashDrawer);
                            }

                            var enforceVariance = ClientInterface.Options.Accounting.DrawerCheckout.EnforceVarianceAmount;
                            // Repeats the prompt until a count falls within the cash tender's
                            // variance or the attempts run out. Example: expected 100.00, allowed
                            // variance 5.00, three tries: entering 90.00 gives a difference of
                            // 10.00, so tries becomes 1 and a recount is asked. A third miss ends
                            // the loop with tries equal to maxTries. An empty entry or unparsable
                            // text neither counts as a try nor ends the loop.
                            do
                            {
                                var win = new NumericPadModal();

                                var windowTitle = ClientInterface.Options.Accounting.DrawerCheckout.DeclaredCashIncludesBank
                                                      ? UserMessages.EnterDeclaredCashIncludeBank
                                                      : UserMessages.EnterDeclaredCashExcludeBank;

                                win.Owner = this;
                                win.Title = windowTitle;
                                // Each attempt starts with a fresh pad limited to ten digits with
                                // two decimal places.
                                win.NumericPad.Value = string.Empty;
                                win.NumericPad.DecimalPrecision = 2;
                                win.NumericPad.MaxDigits = 10;

                                if (!ClientInterface.Options.Accounting.DrawerCheckout.IsBlind)
                                {
                                    // When the count is not blind, the pad is seeded with the
                                    // expected amount as a digit string: 123.45 is formatted as
                                    // "123.45", and removing the dot gives "12345".
                                    string expectedCash = cashExpected.ToString("F02");
                                    expectedCash = expectedCash.Replace(".", "");
                                    win.NumericPad.Value = expectedCash;
                                }

                                // Cancelling the pad leaves the loop at once, with declaredCash
                                // still at its last accepted value or 0.
                                if (win.Show())
                                {
                                    if (win.NumericPad.Value.Length > 0)
                                    {
                                        var value = 0.0m;
                                        // Unparsable text clears success but does not consume an
                                        // attempt, so the prompt returns.
                                        if (!decimal.TryParse(win.NumericPad.Value, out value))
                                        {
                                            PosClientMessageBox.Show(UserMessages.NotValidAmount);
                                            success = false;
                                        }
                                        else if (enforceVariance && Math.Abs(cashExpected - value) > cashTender.VarianceAmount)
                                        {
                                            tries++;

                                            if (tillCashDrawer != null && tries < maxTries)
                                            {
                                                // A recount is requested only while attempts remain
                                                // and the till has a drawer; the drawer name
                                                // identifies which one to count.
                                                PosClientMessageBox.Show(UserMessages.RecountCash + " for " + tillCashDrawer.Name);
                                            }
                                        }
                                        else
                                        {
                                            goodVarience = true; //end loop
                                            // Only an accepted amount is stored, so if every
                                            // attempt misses, declaredCash stays 0 for the
                                            // variance below.
                                            declaredCash = value;
                                        }
                                    }
                                }
                                else
                                {
                                    break; //end loop
                                }
                            } while (!goodVarience && (tries < maxTries));
                        }

                        //If current security level can never reconcile - then dont do permissions
                        var securityLevel = ClientInterface.Settings.SecurityLevels.GetById(ClientInterface.CurrentEmployeeState.CurrentJob.SecurityLevelId);

                        // The override prompt appears only when the employee's level lacks
                        // ForceReconciliation, enforcement is on, every attempt was used and none
                        // was accepted. A refused override skips this till. An approved one puts
                        // the approver's id in securityId.
                        if (!securityLevel.ForceReconciliation
                            && ClientInterface.Options.Accounting.DrawerCheckout.EnforceVarianceAmount && tries == maxTries
                            && !goodVarience
                            && OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ForceReconciliation, out securityId) != CheckForPermissionResult.Success
                        )
                        {
                            errorMessage = UserMessages.PermissionsNeededForReconciliation;
                            success = false;
                            continue;
                        }

                        // Variance is declared minus expected: declaring 95.00 against 100.00
                        // records -5.00.
                        variance = declaredCash - cashExpected;
                    }
                    else
                    {
                        declaredCash = cashExpected;
                    }
                }
                else
                {
                    // Without mandatory declaration the till is closed at exactly its expected
                    // cash with zero variance.
                    declaredCash = cashExpected;
                }

                //Checkout
                try
                {
                    // Each till is checked out as an Employee checkout with its report printed. A
                    // ClientException replaces the message and the loop goes on to the next till.
                    ClientInterface.Checkout(ClientInterface.CurrentEmployeeId, till.Number, declaredCash, variance, securityId, true, CheckoutType.Employee);
                }
                catch (ClientException error)
                {
                    errorMessage = error.Message;
                    success = false;
                }
            }

            // When no declaration was required, no drawer was opened in the loop, so the last
            // drawer looked up is opened once here.
            if (!PosWindowsClient.ClientInterface.Options.Accounting.DrawerCheckout.MustDeclareCash && cashDrawer != null)
            {
                RegisterClient.Instance.OpenDrawer(cashDrawer.DrawerNumber, UserMessages.CloseCashDrawer);
            }

            // Incoming party transfers to the employee are cancelled whether or not the tills
            // checked out.
            var incomingTransferPartyIds = ClientInterface.Parties.GetIncomingTransferPartyIds(ClientInterface.CurrentEmployeeId);
            if (incomingTransferPartyIds.Count > 0)
            {
                ClientInterface.CancelTransferringParties(incomingTransferPartyIds);
            }

            LastFunctionResult = (success ? FunctionResult.Success : FunctionResult.Failure);

            return success;
        }

        /// <summary>
        /// Checks out a single till, either the terminal's public drawer (Drawer type) or the
        /// current employee's till, and stops with a message at the first problem. Eligibility is
        /// tested before and after the cash count. Incoming transfers the user agreed to give up
        /// are cancelled only after a successful checkout.
        /// </summary>
        public override void Checkout(bool confirmCheckout, bool printReport, bool openCashDrawer, CheckoutType checkoutType)
        {
            LastFunctionResult = FunctionResult.Failure;

            var client = PosWindowsClient.ClientInterface;
            // Starts as the employee's own id and is still that id when used for the
            // unassigned-till lookups below. A later approval or override replaces it with the
            // approver's id.
            var securityId = client.CurrentEmployeeId;
            var transferredPartyIds = new List<long>();
            CashDrawer cashDrawer = null;
            Till till;
            var tills = new List<Till>();
            var confirmText = UserMessages.SureToCheckout;

            if (checkoutType == CheckoutType.Drawer)
            {
                // A drawer checkout skips every employee check and uses the till currently open on
                // the terminal's public drawer.
                cashDrawer = TillHelper.GetTerminalPublicDrawer(client.CurrentTerminalId, client, client);

                if (cashDrawer == null)
                {
                    PosClientMessageBox.Show(UserMessages.CheckoutNoTerminalDrawerAvailable);
                    return;
                }

                till = client.GetCashDrawerState(cashDrawer.Id).CurrentTill;
            }
            else
            {
                if (client.CurrentEmployee == null)
                {
                    PosClientMessageBox.Show(UserMessages.NoCurrentUser);
                    return;
                }
                else if (!OrderingFunctionHelper.VerifyEmployeeIsNotTraining(ClientInterface.CurrentEmployeeId, true))
                {
                    return;
                }

                // First looks for the employee's till on this terminal, including unassigned ones.
                OrderingFunctionHelper.GetEmployeeTill(EmployeeTillOptions.IncludeUnassigned | EmployeeTillOptions.CurrentTerminal, out till);

                if (till == null)
                {
                    confirmText = UserMessages.SureToCheckoutUnassigned;

                    // With no till found, the confirmation wording switches to the unassigned
                    // form, and the employee's unassigned tills are tried: one is taken directly,
                    // several go to a picker, and cancelling the picker ends the checkout.
                    tills = TillHelper.GetUnassignedTillsForEmployee(securityId, client);

                    if (tills?.Count == 1)
                    {
                        till = tills.FirstOrDefault();
                    }
                    else if (tills?.Count > 1)
                    {
                        Till selectedTill;

                        if (TryPromptForTill(tills, out selectedTill))
                        {
                            till = selectedTill;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // With still no till, the shift decides the message: a self-banking shift
                    // needs no checkout. Otherwise the message depends on whether the employee
                    // owns a drawer on another terminal.
                    if (till == null)
                    {
                        Shift shift;

                        if (!OrderingFunctionHelper.GetEmployeeShift(client.CurrentEmployeeId, out shift))
                        {
                            return;
                        }
                        else if (shift.SelfBanking)
                        {
                            PosClientMessageBox.Show(UserMessages.NoNeedToCheckout);
                            return;
                        }
                        else
                        {
                            PosClientMessageBox.Show(TillHelper.DoesEmployeeOwnCashDrawerOnOtherTerminal(securityId, client.CurrentTerminalId, client, client)
                                                         ? UserMessages
                                                             .CashDrawerNotAssignedToEmployeeOnCurrentTerminal
                                                         : UserMessages.CashDrawerNotAssignedToCurrentUser);
                            return;
                        }
                    }
                }

                if (client.CurrentLocationType == LocationType.QuickService)
                {
                    // In quick service, any open party that is not new on this terminal and is a
                    // tab or sits at a table blocks checkout.
                    foreach (Party party in client.Parties.GetOpenPartiesOwnedByEmployee(client.CurrentEmployeeId))
                    {
                        if (!party.IsNew(client.CurrentTerminalId))
                        {
                            if (party.IsTab || party.TableId != 0)
                            {
                                PosClientMessageBox.Show(UserMessages.CloseOrTransferParties);
                                return;
                            }
                        }
                    }

                    if (client.Parties.HasIncomingTransfers(client.CurrentEmployeeId))
                    {
                        // Agreeing to check out with incoming transfers records them for
                        // cancellation after checkout. The later confirmation is skipped because
                        // the user has just answered a yes/no prompt.
                        if (PosClientMessageBox.Show(UserMessages.CheckoutWithIncomingTransfers, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                        {
                            transferredPartyIds.AddRange(
                                client.Parties.GetIncomingTransferPartyIds(client.CurrentEmployeeId));
                            confirmCheckout = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                var job = client.GetCurrentJob(client.CurrentEmployeeId);

                // Open delivery orders block checkout before the approval prompt is shown.
                if (OrderingFunctionHelper.CheckForOpenDeliveryOrders())
                {
                    PosClientMessageBox.Show(UserMessages.CloseOrReassignDeliveryOrders);
                    return;
                }
                else if (job.CheckoutRequiresApproval &&
                         OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveCheckout, out securityId) != CheckForPermissionResult.Success
                )
                {
                    return;
                }
            }

            // For both checkout types, an assigned till needs an existing drawer on this terminal.
            // This lookup replaces the public drawer found for a drawer checkout with the till's
            // own drawer.
            if (till.IsAssignedToCashDrawer)
            {
                cashDrawer = client.CashDrawers.GetById(till.CashDrawerId);

                if (cashDrawer == null)
                {
                    PosClientMessageBox.Show(string.Format(
                                                 UserMessages.NoCashDrawerForTillNumber, till.CashDrawerId.ToString(),
                                                 TillHelper.GetDisplayableTillNumber(till.Number)));
                    return;
                }
                else if (cashDrawer.TerminalId != client.CurrentTerminalId)
                {
                    PosClientMessageBox.Show(UserMessages.NotAssignedToCashDrawer + " " + cashDrawer.Name);
                    return;
                }
            }

            // The till is tested before any prompt; a failure ends the checkout with Failure.
            if (!RegisterFunctionHelper.CanCheckoutTill(client, till.Number))
            {
                LastFunctionResult = FunctionResult.Failure;
                return;
            }

            if (confirmCheckout &&
                PosClientMessageBox.Show(confirmText, MessageBoxButtonType.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            var declaredCash = new decimal(0.0);
            var variance = new decimal(0.0);
            var maxTries = 3;
            // Attempts default to three, or come from the drawer's AttemptsAllowed when a drawer
            // is present.
            if (cashDrawer != null)
            {
                maxTries = cashDrawer.AttemptsAllowed;
            }

            var cashExpected = client.GetCashInTill(till.Number);

            if (client.Options.Accounting.DrawerCheckout.MustDeclareCash)
            {
                // The same declaration rule as at clock-out: only unowned tills or
                // non-self-banking owners count cash.
                if (till.OwnerEmployeeId == 0 || !new EmployeeHelper(client, client).IsEmployeeSelfBanking(till.OwnerEmployeeId))
                {
                    var goodVarience = false;
                    var cashTenderId = client.Tenders.GetCashTenderId();
                    var cashTender = client.Tenders.GetById(cashTenderId);
                    var tries = 0;

                    if (cashDrawer != null && cashDrawer.PerformReconciliation)
                    {
                        var win = new CashDrawerManagementWindow
                                  {
                                      Owner = this
                                  };
                        win.ShowDialog();
                    }
                    else
                    {
                        // Here the drawer is opened for the count only when the caller asked for
                        // it.
                        if (cashDrawer != null && openCashDrawer)
                        {
                            RegisterClient.Instance.OpenDrawer(cashDrawer.DrawerNumber, UserMessages.CloseCashDrawer);
                        }

                        var enforceVariance = client.Options.Accounting.DrawerCheckout.EnforceVarianceAmount;
                        do
                        {
                            var win = new NumericPadModal();

                            var windowTitle = client.Options.Accounting.DrawerCheckout.DeclaredCashIncludesBank
                                                  ? UserMessages.EnterDeclaredCashIncludeBank
                                                  : UserMessages.EnterDeclaredCashExcludeBank;
                            win.Owner = this;
                            win.Title = windowTitle;
                            win.NumericPad.Value = string.Empty;
                            win.NumericPad.DecimalPrecision = 2;
                            win.NumericPad.MaxDigits = 10;

                            if (!client.Options.Accounting.DrawerCheckout.IsBlind)
                            {
                                string expectedCash = cashExpected.ToString("F02");
                                expectedCash = expectedCash.Replace(".", "");
                                win.NumericPad.Value = expectedCash;
                            }

                            if (win.Show())
                            {
                                if (win.NumericPad.Value.Length > 0)
                                {
                                    // The parse writes straight into declaredCash, so a rejected
                                    // count keeps the last amount typed. Example: expected 100.00,
                                    // limit 5.00, entries 90, 92 and 91 leave 91.00, and an
                                    // approved override records -9.00. Unparsable text ends the
                                    // whole checkout.
                                    if (!decimal.TryParse(win.NumericPad.Value, out declaredCash))
                                    {
                                        PosClientMessageBox.Show(UserMessages.NotValidAmount);
                                        return;
                                    }
                                    else if (enforceVariance && Math.Abs(cashExpected - declaredCash) > cashTender.VarianceAmount)
                                    {
                                        tries++;

                                        if (cashDrawer != null && tries < maxTries)
                                        {
                                            PosClientMessageBox.Show(UserMessages.RecountCash);
                                        }
                                    }
                                    else
                                    {
                                        goodVarience = true; //end loop
                                    }
                                }
                            }
                            else
                            {
                                // Cancelling the pad abandons the checkout rather than moving on.
                                return;
                            }
                        } while (!goodVarience && (tries < maxTries));
                    }

                    //If current security level can never reconcile - then dont do permissions
                    var securityLevel = client.Settings.SecurityLevels.GetById(client.CurrentEmployeeState.CurrentJob.SecurityLevelId);

                    // Same override rule as at clock-out; a refusal ends the checkout with
                    // Failure.
                    if (!securityLevel.ForceReconciliation && client.Options.Accounting.DrawerCheckout.EnforceVarianceAmount && tries == maxTries && !goodVarience
                        && OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ForceReconciliation, out securityId) != CheckForPermissionResult.Success)
                    {
                        return;
                    }

                    variance = declaredCash - cashExpected;
                }
                else
                {
                    declaredCash = cashExpected;
                }
            }
            else
            {
                declaredCash = cashExpected;
            }

            // Checked again after the counting dialogs, so a till that became ineligible while
            // they were open is not checked out.
            if (!RegisterFunctionHelper.CanCheckoutTill(client, till.Number))
            {
                LastFunctionResult = FunctionResult.Failure;
                return;
            }

            //Checkout
            try
            {
                // The caller's print and checkout-type choices are passed on. Recorded transfers
                // are cancelled only once the checkout call returns without an exception.
                client.Checkout(client.CurrentEmployeeId, till.Number, declaredCash, variance, securityId, printReport, checkoutType);

                if (transferredPartyIds.Count > 0)
                {
                    client.CancelTransferringParties(transferredPartyIds);
                }
            }
            catch (ClientException error)
            {
                // The error is shown and LastFunctionResult stays Failure.
                PosClientMessageBox.Show(error.Message);
                return;
            }

            // When no count was taken, the drawer opens after checkout, and only if the caller
            // asked for it.
            if (!PosWindowsClient.ClientInterface.Options.Accounting.DrawerCheckout.MustDeclareCash && cashDrawer != null && openCashDrawer)
            {
                RegisterClient.Instance.OpenDrawer(cashDrawer.DrawerNumber, UserMessages.CloseCashDrawer);
            }

            LastFunctionResult = FunctionResult.Success;
        }


        /// <summary>
        /// Shows a failed scheduled event to the user, with its own prefix for end-of-day events
        /// and the event's message after two spaces.
        /// </summary>
        void Client_ScheduledEventFailed(object sender, ScheduledEventFailedEventArgs e)
        {
            string promptText;

            if (PosWindowsClient.ClientInterface.ScheduledEvents[e.EventId].Type == ScheduledEventType.EndOfDay)
            {
                promptText = UserMessages.ScheduledEODFailed + "  " + e.Message;
            }
            else
            {
                promptText = UserMessages.ScheduledEventFailed + "  " + e.Message;
            }

            WindowController.PromptUser(promptText);
        }

        /// <summary>
        /// Clocks in the current employee after duplicate, job, schedule and approval checks, then
        /// lets the employee pick the job in ClockInWindow. The schedule and approval checks use
        /// the employee's first job assignment and its security level, not the job later chosen.
        /// </summary>
        public override void ClockIn()
        {
            LastFunctionResult = FunctionResult.Failure;

            var client = PosWindowsClient.ClientInterface;
            var state = client.CurrentEmployeeState;

            // An employee who already has a current job is treated as clocked in.
            if (state.CurrentJob != null)
            {
                PosClientMessageBox.Show(UserMessages.AlreadyLoggedIn);
                return;
            }

            if (client.CurrentEmployee.Jobs.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.CannotClockInNoJobsAssigned);
                return;
            }

            var job = client.Settings.Jobs.GetById(client.CurrentEmployee.Jobs[0].JobId);
            var securityLevel = client.Settings.SecurityLevels.GetById(client.CurrentEmployee.Jobs[0].SecurityLevelId);
            var schedulingOptions = client.Options.Labor.Scheduling;
            var securityLevelId = 0;

            //Schedule
            //Care for manager override capture
            if (!job.ExemptFromLaborSchedule)
            {
                // Override button details are captured before any permission prompt in the
                // schedule checks.
                CaptureOverridingPermissionButtonArgs(ButtonBehavior.ClockIn.ToString(), ButtonBehavior.ClockIn);
                if (schedulingOptions.UseSchedule && !job.ExemptFromLaborSchedule)
                {
                    if (schedulingOptions.EnforceClockInPunctuality)
                    {
                        LaborScheduleDay daySchedule;
                        try
                        {
                            // The day's schedule comes from the labour service for the business
                            // date; a ClientException stops the clock-in.
                            daySchedule = Syrator.Services.ServiceProvider.Instance
                                                         .GetService<ILaborService>()
                                                         .GetSchedule(client.BusinessDate);
                        }
                        catch (ClientException error)
                        {
                            PosClientMessageBox.Show(error.Message);
                            return;
                        }

                        var skipSchedule = false;
                        // With no schedule for the day, a manager approval for an unscheduled
                        // shift lets the clock-in continue without the timing check.
                        if (daySchedule == null)
                        {
                            if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockIn,
                                                                          UserMessages.EnterManagerPinUnscheduledShift, out securityLevelId)
                             != CheckForPermissionResult.Success)
                            {
                                PosClientMessageBox.Show(UserMessages.CannotClockInNotScheduled);
                                return;
                            }

                            skipSchedule = true;
                        }

                        if (!skipSchedule)
                        {
                            var shifts = daySchedule.GetShiftsForEmployee(client.CurrentEmployeeId);
                            // An employee with no shifts that day needs the same unscheduled-shift
                            // approval.
                            if (shifts.Count == 0 && !job.ExemptFromLaborSchedule)
                            {
                                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockIn,
                                                                              UserMessages.EnterManagerPinUnscheduledShift, out securityLevelId)
                                 != CheckForPermissionResult.Success)
                                {
                                    PosClientMessageBox.Show(UserMessages.CannotClockInNotScheduled);
                                    return;
                                }

                                skipSchedule = true;
                            }

                            if (!skipSchedule)
                            {
                                // Minutes between the best-matching shift start and now, truncated
                                // toward zero by the cast, so 10.9 becomes 10.
                                var minutesFromStartTime = (int) shifts.GetBestShiftForCurrentTime().StartTime.Subtract(DateTime.Now).TotalMinutes;

                                // A negative value beyond EarlyClockInMinutes asks for the early
                                // override; a positive value beyond LateClockInMinutes asks for
                                // the late one. Refusal ends the clock-in with the matching
                                // message.
                                if ((minutesFromStartTime < 0) && Math.Abs(minutesFromStartTime) > schedulingOptions.EarlyClockInMinutes)
                                {
                                    if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockIn,
                                                                                  UserMessages.EnterManagerPinClockInEarly, out securityLevelId)
                                     != CheckForPermissionResult.Success)
                                    {
                                        PosClientMessageBox.Show(
                                            string.Format(UserMessages.CannotClockInMoreThanXMinutesEarly, schedulingOptions.EarlyClockInMinutes));

                                        return;
                                    }
                                }
                                else if (minutesFromStartTime > schedulingOptions.LateClockInMinutes)
                                {
                                    if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockIn,
                                                                                  UserMessages.EnterManagerPinClockInLate, out securityLevelId)
                                     != CheckForPermissionResult.Success)
                                    {
                                        PosClientMessageBox.Show(
                                            string.Format(UserMessages.CannotClockInMoreThanXMinutesLate, schedulingOptions.LateClockInMinutes));

                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Approve Clock In
            if (job.ClockInRequiresApproval && !securityLevel.ApproveClockIn
                                            && OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockIn, out securityLevelId) != CheckForPermissionResult.Success
            )
            {
                return;
            }

            var win = new ClockInWindow
                      {
                          Owner = this
                      };

            // Closing the window or choosing no job counts as Success with no clock-in.
            if (!win.ShowDialog().Value || win.SelectedJobID == 0)
            {
                LastFunctionResult = FunctionResult.Success;
                return;
            }

            try
            {
                var shiftId = client.ClockIn(win.SelectedJobID);
                // A shift id of 0 is treated as a failed clock-in.
                if (shiftId == 0)
                {
                    LastFunctionResult = FunctionResult.Failure;
                    return;
                }

                if (client.Options.Labor.PrintClockIn)
                {
                    // The clock-in slip prints only when the option is on and the local printer
                    // check passes.
                    if (OrderingUIHelper.CheckLocalPrinter())
                    {
                        RegisterPrintHelper.PrintClockIn(state.Shifts.CurrentShift);
                    }
                }

                // Runs the register's post-clock-in step only after a non-zero shift and any
                // printing.
                RegisterEmployeeHelper.OnClockIn();
            }
            catch (ClientException error)
            {
                PosClientMessageBox.Show(error.Message);
                return;
            }

            LastFunctionResult = FunctionResult.Success;
        }
    }
}
