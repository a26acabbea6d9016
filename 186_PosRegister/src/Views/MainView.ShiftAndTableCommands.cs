/*
 * Button handlers on the register's main view for clocking out, closing a station or table,
 * combining two orders, opening shift editing and ending a break. Each handler reads state and
 * settings through the shared ClientInterface, runs a chain of checks that can stop early with a
 * message box, and on success makes one ClientInterface call that does the real work. Most
 * refusals set LastFunctionResult to Fail before returning, so the caller can tell the function
 * did not complete. ClockOut runs the longest chain: open tables, delivery orders, scheduled-shift
 * punctuality, manager approval, till checkout and declared tips, in that order, then clock-out,
 * printing and logout.
 */
using Syrator.Messaging;
using Syrator.Services;
using Microsoft.Extensions.DependencyInjection;
using Pos.Core.Extensions;
using Pos.Register.Data;
using Pos.Register.Resources;
using Pos.Register.ViewModels;
using Pos.Register.Views;
using Pos.State;
using Pos.State.Exceptions;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Controls;
using Pos.Windows.CustomControls;
using Pos.Windows.Enums;
using Pos.Windows.Exceptions;
using Pos.Windows.Interfaces;
using Pos.Windows.Ordering;
using Pos.Register.Interfaces;
using Pos.Register.Printing;
using Pos.Register.Printing.Checkout;
using Pos.State.Labor;
using Pos.State.Ordering;
using Pos.Windows.Eventing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using UserMessages = Pos.Register.Resources.UserMessages;

namespace Pos.Register.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : OrderingMainView
    {
        #region Clock Out
        /// <summary>
        /// Refuses the clock-out while the employee still owns work or breaks schedule rules;
        /// several rules can be overridden by a manager PIN. Every gate returns early, so later
        /// steps such as till checkout and tip declaration only run once all earlier checks have
        /// passed.
        /// </summary>
        public override void ClockOut()
        {

            ClientInterface ifChannel = PosWindowsClient.ClientInterface;
            EmployeeState empState = ifChannel.CurrentEmployeeState;
            // A missing employee state or current job means nobody is clocked in, so there is
            // nothing to end.
            if (empState == null || empState.CurrentJob == null)
            {
                PosClientMessageBox.Show(UserMessages.CurrentUserNotClockedIn);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }
            int employeeId = ifChannel.CurrentEmployeeId;
            // The job is looked up again by employee id here; the security level further down is
            // read from empState.CurrentJob instead.
            Job currentJob = ifChannel.GetCurrentJob(employeeId);

            //check if we're clocking out of a server job with no open tables
            if (currentJob.LocationType == LocationType.TableService)
            {
                // A party counts as blocking when it is a tab or sits at a table (TableId not 0)
                // and is no longer New, so parties that were started but never used do not stop
                // the clock-out.
                IEnumerable<Party> openParties = ifChannel.Parties.GetOpenPartiesOwnedByEmployee(employeeId);
                bool querKubs = openParties.Any(i => (i.IsTab || i.TableId != 0) && !i.New);
                if (querKubs == true)
                {
                    PosClientMessageBox.Show(UserMessages.CloseOrTransferParties);
                    LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                    return;
                }
            }

            //check if we're clocking out while there are pending delivery orders
            if (OrderingFunctionHelper.CheckForOpenDeliveryOrders())
            {
                PosClientMessageBox.Show(UserMessages.CloseOrReassignDeliveryOrders);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            // WFM-4520 - Enforce scheduled shifts

            SchedulingOptions scheduleOptions = ifChannel.Options.Labor.Scheduling;
            int permissionEmployeeId = 0;
            LaborScheduleDay schedule;
            try
            {
                // The day's schedule comes from the labor service through the global service
                // provider; a ClientException from that call is shown to the user and aborts the
                // clock-out.
                schedule = Syrator.Services.ServiceProvider.Instance.GetService<ILaborService>().GetSchedule(ifChannel.BusinessDate);
            }
            catch (ClientException serviceEx)
            {
                PosClientMessageBox.Show(serviceEx.Message);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            // Punctuality is only enforced when a schedule exists for the business date and both
            // UseSchedule and EnforceClockOutPunctuality are on; otherwise the code goes straight
            // to the approval check.
            if (schedule != null && scheduleOptions.UseSchedule && scheduleOptions.EnforceClockOutPunctuality)
            {
                // If no scheduled shift matches the current time, no job or timing rule applies.
                ScheduledShift currentShift = schedule.GetShiftsForEmployee(employeeId).GetBestShiftForCurrentTime();
                if (currentShift != null)
                {
                    // Clocking out of a job other than the scheduled one needs a manager PIN; if
                    // the PIN is given, the timing checks below still run.
                    if (currentJob.Id != currentShift.JobId)
                    {
                        Job scheduledJob = ifChannel.Settings.Jobs.GetById(currentShift.JobId);
                        if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockOut, UserMessages.EnterManagerPinUnscheduledJob, out permissionEmployeeId) != Pos.Windows.Common.CheckForPermissionResult.Success)
                        {
                            PosClientMessageBox.Show(String.Format(UserMessages.JobNotScheduled, scheduledJob.Name));
                            LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                            return;
                        }
                    }

                    int remainingClockInMinutes;
                    // Minutes past the scheduled end: negative means early, positive means late,
                    // and the cast to int drops any fraction. With an end time of 17:00, clocking
                    // out at 16:40 gives -20 and at 17:30 gives 30.
                    remainingClockInMinutes = (int)DateTime.Now.Subtract(currentShift.EndTime).TotalMinutes;
                    // Early case: with EarlyClockOutMinutes set to 15, a value of -20 is 20
                    // minutes early, which exceeds 15 and asks for a manager PIN; at -10 no PIN is
                    // needed.
                    if (remainingClockInMinutes < 0 && Math.Abs(remainingClockInMinutes) > scheduleOptions.EarlyClockOutMinutes)
                    {
                        if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockOut, UserMessages.EnterManagerPinClockOutEarly, out permissionEmployeeId) != Pos.Windows.Common.CheckForPermissionResult.Success)
                        {
                            PosClientMessageBox.Show(string.Format(UserMessages.CannotClockOutMoreThanXMinutesEarly, scheduleOptions.EarlyClockOutMinutes.ToString()));
                            LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                            return;
                        }
                    }
                    else if (remainingClockInMinutes > scheduleOptions.LateClockOutMinutes)
                    {
                        if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockOut, UserMessages.EnterManagerPinClockOutLate, out permissionEmployeeId) != Pos.Windows.Common.CheckForPermissionResult.Success)
                        {
                            PosClientMessageBox.Show(String.Format(UserMessages.CannotClockOutMoreThanXMinutesLate, scheduleOptions.LateClockOutMinutes.ToString()));
                            LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                            return;
                        }
                    }
                }
            }

            SecurityLevel securityLevel = ifChannel.Settings.SecurityLevels.GetById(empState.CurrentJob.SecurityLevelId);
            // Approval is only asked for when the job requires it and the employee's own security
            // level cannot approve clock-outs, so someone who holds that right approves
            // themselves.
            if (currentJob.ClockOutRequiresApproval && !securityLevel.ApproveClockOut)
            {
                if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockOut, out permissionEmployeeId) != Pos.Windows.Common.CheckForPermissionResult.Success)
                {
                    LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                    return; 
                }
            }

            // A non-zero till number means the employee still has a till assigned, and it has to
            // be checked out before they can leave.
            if (empState.TillNumbers.Any(tn => tn != 0))
            {
                // Answering No cancels the whole clock-out rather than skipping the checkout.
                if (PosClientMessageBox.Show(UserMessages.CheckoutBeforeClockingOut, MessageBoxButtonType.YesNo) == MessageBoxResult.No)
                {
                    LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                    return;
                }

                // The permission-override tracker is optional (null-conditional calls). It is
                // given Checkout as the current button context for the duration of the checkout,
                // then switched back to ClockOut.
                var trackingEventNotifier = Pos.Windows.PosApp.ServiceProvider.GetService<IPermissionOverrideTrackingEventNotifier>();
                trackingEventNotifier?.CaptureButtonArguments("Checkout", ButtonBehavior.Checkout);

                string message;
                // If the checkout fails, its message is shown and the clock-out stops here.
                if (!TryCheckoutOnClockOut(out message))
                {
                    PosClientMessageBox.Show(message);
                    return;
                }

                trackingEventNotifier?.CaptureButtonArguments("ClockOut", ButtonBehavior.ClockOut);
            }

            
            // Stays 0 when the job does not declare tips, or when the pad returns no digits, and
            // in that case 0 is what ClockOut receives.
            decimal declaredTips = 0.0M;
            
            if (currentJob.DeclareTips)
            {
                // Takes the first shift that is still clocked in; its start time bounds which till
                // checkouts count toward this shift's tips.
                Shift currentShift = empState.Shifts.Values.FirstOrDefault(sh => sh.IsClockedIn);
                // Only non-public tills that this employee asked to check out after the shift
                // started are counted, so checkouts from earlier shifts or on shared tills are
                // left out.
                var employeeCheckouts = ClientInterface.State.Tills.Values.Where(t => t.CheckedOut && t.CheckoutRequestedByEmployeeId == employeeId && t.CheckoutTime > currentShift.StartTime && t.IsPublic == false);
                decimal tipAmount = 0;
                foreach (var till in employeeCheckouts)
                {
                    // Each till's count data is rebuilt from settings and state, and its received
                    // cash and non-cash tips are added up as the suggested amount.
                    var countTask = new GenerateCountDrawerDataTask(ClientInterface.Settings, ClientInterface.State, till);
                    var checkoutData = countTask.Execute();
                    tipAmount += (checkoutData.Tips.Received.NonCash + checkoutData.Tips.Received.Cash);
                }

                var numPad = new NumericPadModal();
                numPad.Title = UserMessages.EnterDeclaredTips;
                numPad.NumericPad.IsPassword = false;
                numPad.NumericPad.DecimalPrecision = 2;
                numPad.NumericPad.MaxDigits = 9;
                numPad.InitialValue = tipAmount.ToString("C");
                // The pad is seeded with the tip amount's digits in cents, so 12.50 gives "1250",
                // which the two-decimal pad reads as 12.50. InitialValue shows the same amount as
                // currency.
                numPad.NumericPad.Value = (100 * tipAmount).ToString("F0");
                numPad.SubtitleVisibility = Visibility.Visible;
                // Closing the pad without confirming cancels the clock-out.
                if (numPad.Show() == false)
                {
                    LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                    return;
                }

                if (numPad.NumericPad.Value.Length > 0)
                {
                    // If the text does not parse, TryParse sets declaredTips to 0, which is then
                    // compared against the suggested amount like any other entry.
                    decimal.TryParse(numPad.NumericPad.Value, out declaredTips);
                    // Declaring less than the tips recorded on the employee's checked-out tills
                    // needs a manager PIN; the prompt shows the recorded amount as currency.
                    if (declaredTips < tipAmount)
                    {
                        string otpor = string.Format(UserMessages.EnterManagerPinDeclaredTipsBelow, tipAmount.ToString("C"));
                        int empId = ClientInterface.CurrentEmployee.Id;
                        if (OrderingFunctionHelper.CheckForPermission(SecurityLevelType.ApproveClockOut, otpor, out empId) !=
                            CheckForPermissionResult.Success)
                        {
                            SetLastFunctionResult(Pos.Windows.Common.FunctionResult.Fail);
                            return;
                        }
                    }
                }
            }

            try
            {
                // The shift number is saved before the call, because after clock-out CurrentShift
                // no longer points at the shift that was just closed, and the printout needs that
                // shift.
                byte shiftNumberBeforeClockOut = empState.Shifts.CurrentShift.Number;
                ifChannel.ClockOut(ifChannel.CurrentEmployeeId, declaredTips);
                // Polls every 50 ms until the employee state shows the clock-out, so the printed
                // shift already holds its end data.
                while (empState.IsClockedIn)
                {
                    Thread.Sleep(50);
                }
                // The PrintClockIn option also controls the clock-out slip, which is only printed
                // when a local printer is available.
                if (ifChannel.Options.Labor.PrintClockIn)
                {
                    if (OrderingUIHelper.CheckLocalPrinter())
                        RegisterPrintHelper.PrintClockOut(empState.Shifts.GetByNumber(shiftNumberBeforeClockOut));
                }
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }
            // Logout is only reached on success; every failure path above returns before it.
            Logout();
        }
        #endregion

        #region CloseStation
        /// <summary>
        /// Lets the user pick one open station from a button list and closes it; stations that are
        /// deleted, locked or already closed are not offered.
        /// </summary>
        public void CloseStation()
        {
            ClientInterface ifchannel = PosWindowsClient.ClientInterface;
            ButtonChooserDlg stationChooser = new ButtonChooserDlg();
            stationChooser.ShowOKButton = false;
            stationChooser.Title = UserMessages.SelectStation;
            foreach (var station in ifchannel.Stations.Values)
            {

                if (station.IsDeleted || station.IsLocked || ifchannel.GetStationState(station.Id).IsClosed)
                {
                    continue;
                }

                ButtonChoice stationButton = new ButtonChoice();
                stationButton.Label = station.Name;
                // The tag holds the station id, so the chosen item comes back as an int.
                stationButton.Tag = station.Id;
                stationChooser.ButtonChoices.Add(stationButton);
            }

            if (stationChooser.ButtonChoices.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.NoOpenStations);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            int stationId = 0;
            // Cancelling, or getting back anything that is not an int, leaves stationId at 0,
            // which is then treated as "nothing chosen".
            if (stationChooser.Show() && stationChooser.SelectedItem != null && stationChooser.SelectedItem is int)
            {
                stationId = (int)stationChooser.SelectedItem;
            }

            if (stationId == 0)
            {
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }
            
            ifchannel.CloseStation(stationId);
        }
        #endregion

        #region CloseTable
        /// <summary>
        /// Closes the table of the current party, but only in table service, when the table has no
        /// open orders and is still in the Opened state.
        /// </summary>
        public void CloseTable()
        {
            ClientInterface ifchannel = PosWindowsClient.ClientInterface;

            // Validate
            if (ifchannel.CurrentLocationType == LocationType.QuickService)
            {
                PosClientMessageBox.Show(UserMessages.NotAvailableForQuickService);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            Party party = PartyController.GetCurrent();

            if (party == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentParty);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            // The table comes from the current party, not from a separate table selection.
            int tableId = party.TableId;
            TableState tableState = ifchannel.GetTableState(tableId);
            if (tableState == null)
            {
                PosClientMessageBox.Show(UserMessages.NoCurrentTable);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            // Check for open orders on this table
            int openOrderCount = TableHelper.GetOpenOrderCount(ifchannel, tableId);
            // The open-order check runs before the status check, so a table that still has open
            // orders reports that even if it is no longer Opened.
            if (openOrderCount > 0)
            {
                PosClientMessageBox.Show(UserMessages.TableHasOpenOrders);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            // Check for already closed
            if (tableState.Status != TableStatus.Opened)
            {
                PosClientMessageBox.Show(UserMessages.TableAlreadyClosed);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            try
            {
                ifchannel.CloseTable(tableId);
                // Goes back to the default screen only after the server call succeeds; on a
                // ClientException the view stays where it is.
                ShowDefaultScreen();
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
            }
        }
        #endregion

        #region CombineOrders
        /// <summary>
        /// Merges another open order into the current one after the user picks it from a list. The
        /// merge is refused when the combined order would exceed the entry limit or any per-order
        /// cap on a discount, promotion or donation.
        /// </summary>
        public void CombineOrders()
        {
            ClientInterface ifChannel = PosWindowsClient.ClientInterface;
            var currentOrder = OrderController.GetCurrent();
            if (currentOrder == null)
            {
                PosClientMessageBox.Show(Pos.Windows.Resources.UserMessages.NoCurrentOrder);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            // Future orders cannot be combined; this refusal returns without setting a Fail
            // result.
            if (currentOrder.IsFutureOrder)
            {
                PosClientMessageBox.Show(UserMessages.CannotCombineFutureOrders);
                return;
            }

            Employee currentEmployee = ifChannel.CurrentEmployee;
            Shift currentShift = ifChannel.CurrentEmployeeState.Shifts.Values.FirstOrDefault(s => s.IsClockedIn);
            if (currentShift == null)
            {
                PosClientMessageBox.Show(UserMessages.EmployeeNotClockedIn);
                return;
            }

            // The employee's job for the clocked-in shift decides which parties they may access
            // when the candidate orders are listed.
            Shift empShift = ifChannel.GetEmployeeShift(currentEmployee.Id, currentShift.Id);
            Job job = ifChannel.Settings.Jobs.GetById(empShift.JobId);
            // Candidates are orders in parties this job and employee can access, plus lane orders.
            // Each must be another order that is not closed, not new, not a future order, has at
            // least one unvoided item, and has no future-date flag.
            List<Order> combinePossibleOrders = ifChannel.Orders.Values.Where(o => ifChannel.Parties.GetById(o.PartyId).IsPartyAccessibleAndOpen(job, ifChannel.CurrentEmployeeId) || o.IsLaneOrder)
                                                                      .Where(o => o.Id != currentOrder.Id && !o.Closed && !o.IsNewOrder && !o.IsFutureOrder && o.GetUnVoidedItemCount() > 0)
                                                                      .Where(o => o.FutureOrder == null || !o.FutureOrder.FutureDate)
                                                                      .ToList();
            if (combinePossibleOrders.Count == 0)
            {
                PosClientMessageBox.Show(UserMessages.CombineNoOrders);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            ButtonChooserDlg dlg = new ButtonChooserDlg() { SelectionRequired = true, Title = UserMessages.SelectOrderToCombine };
            foreach (Order order in combinePossibleOrders)
            {
                var button = new ButtonChoice
                {
                    Label = string.Format("{0} = {1}\n{2} = {3:C2}", EditorCaptions.Order, ifChannel.GetOrderName(order.Id), EditorCaptions.Amount, order.Total),
                    Tag = order
                };
                dlg.ButtonChoices.Add(button);
            }

            Order orderToCombineWithCurrentOrder = null;
            if (!dlg.Show())
            {
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            if (dlg.SelectedItem != null && dlg.SelectedItem is Order)
            {
                orderToCombineWithCurrentOrder = (Order)dlg.SelectedItem;
            }

            Party currentParty = PartyController.GetCurrent();
            // When the current party holds more than one order, an order that is being edited
            // cannot be combined; the selected order is checked for editing separately right
            // after.
            if (currentParty?.Orders?.Count > 1 && currentOrder.IsEditing)
            {
                PosClientMessageBox.Show(UserMessages.CombineOrdersEditedItems);
                return;
            }

            if (orderToCombineWithCurrentOrder.IsEditing)
            {
                PosClientMessageBox.Show(UserMessages.CombineOrdersEditedItems);
                return;
            }


            int? combineOrderItemCount = orderToCombineWithCurrentOrder?.GetSumOfOrderEntries();
            // The current order's count is its active items plus every modifier on its entries.
            // For example, 3 active items carrying 2 modifiers count as 5; adding a chosen order
            // summing to 10 gives 15, which is then compared with the maximum.
            int currentOrderItemCount = currentOrder.GetActiveItems().Count() + currentOrder.Entries.Items.SelectMany(x => x.Modifiers).Count();
            int? totalItemCount = combineOrderItemCount + currentOrderItemCount;

            if (totalItemCount > Define.MaxAllowedEntriesNumber)
            {
                // The message shows the room left on the current order, the maximum minus its own
                // count, next to the maximum itself.
                PosClientMessageBox.Show(string.Format(Pos.Windows.Ordering.Resources.UserMessages.CannotAddMoreItemThanMaxToOrder, Define.MaxAllowedEntriesNumber - currentOrderItemCount, Define.MaxAllowedEntriesNumber));
                return;
            }

            //While combining if there is any discount rule that exceeds the maximum allowed discounts per order when combined,
            //Discount cannot be combined so inform the user.
            Dictionary<int, int> currentDiscounts = new Dictionary<int, int>();
            foreach (OrderDiscount currentOrderDiscount in currentOrder.Discounts)
            {
                Discount discount = ifChannel.Settings.Discounts.GetById(currentOrderDiscount.DiscountId);
                if (discount == null)
                {
                    // A discount id missing from settings throws, and nothing in this method
                    // catches it, because the try block only wraps the final CombineOrders call.
                    throw new InvalidDiscountException();
                }

                if (currentDiscounts.ContainsKey(discount.Id))
                {
                    currentDiscounts[discount.Id] = currentDiscounts[discount.Id] + 1;
                }
                else
                {
                    currentDiscounts[discount.Id] = 1;
                }

                int count = currentDiscounts[discount.Id];

                // With MaximumPerOrder 2, one use on the current order and two on the chosen order
                // bring the count to 3 on the second one, and the combine is refused.
                if (discount.EnforceMaximumPerOrder &&
                    count > discount.MaximumPerOrder)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.CannotCombineOrders,
                                                              discount.MaximumPerOrder.ToString(),
                                                              discount.Name, count.ToString()));
                    return;
                }
            }

            // Continues from the counts left by the current order's loop; the dictionary is not
            // reset between the two loops.
            foreach (var combinedOrderDiscount in orderToCombineWithCurrentOrder.Discounts)
            {
                Discount discount = ifChannel.Settings.Discounts.GetById(combinedOrderDiscount.DiscountId);
                if (discount == null)
                {
                    throw new InvalidDiscountException();
                }
                if (currentDiscounts.ContainsKey(discount.Id))
                {
                    currentDiscounts[discount.Id] = currentDiscounts[discount.Id] + 1;
                }
                else
                {
                    currentDiscounts[discount.Id] = 1;
                }

                int count = currentDiscounts[discount.Id];

                if (discount.EnforceMaximumPerOrder &&
                    count > discount.MaximumPerOrder)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.CannotCombineOrders,
                                                              discount.MaximumPerOrder.ToString(),
                                                              discount.Name, count.ToString()));
                    return;
                }
            }

            //While combining if there is any promotion rule that exceeds the maximum allowed promotions per order when combined,
            //Promotion cannot be combined so inform the user that, promotions cannot be combined due to this rule

            Dictionary<int, int> currentPromotions = new Dictionary<int, int>();

            foreach (var currentOrderPromotion in currentOrder.Promotions)
            {
                Promotion promotion = ifChannel.Settings.Promotions.GetById(currentOrderPromotion.PromotionId);
                if (promotion == null)
                {
                    // A promotion id missing from settings throws, which also leaves this method
                    // uncaught.
                    throw new InvalidPromotionException();
                }

                if (currentPromotions.ContainsKey(promotion.Id))
                {
                    currentPromotions[promotion.Id] = currentPromotions[promotion.Id] + 1;
                }
                else
                {
                    currentPromotions[promotion.Id] = 1;
                }

                int count = currentPromotions[promotion.Id];

                if (promotion.EnforceMaximumPerOrder &&
                    count > promotion.MaximumPerOrder)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.CannotCombineOrders,
                                                              promotion.MaximumPerOrder.ToString(),
                                                              promotion.Name, count.ToString()));
                    return;
                }
            }

            // Adds the chosen order's promotions onto the current order's counts before checking
            // each cap.
            foreach (var combinedOrderPromotion in orderToCombineWithCurrentOrder.Promotions)
            {
                Promotion promotion = ifChannel.Settings.Promotions.GetById(combinedOrderPromotion.PromotionId);
                if (promotion == null)
                {
                    throw new InvalidPromotionException();
                }

                if (currentPromotions.ContainsKey(promotion.Id))
                {
                    currentPromotions[promotion.Id] = currentPromotions[promotion.Id] + 1;
                }
                else
                {
                    currentPromotions[promotion.Id] = 1;
                }

                int count = currentPromotions[promotion.Id];

                if (promotion.EnforceMaximumPerOrder &&
                    count > promotion.MaximumPerOrder)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.CannotCombineOrders,
                                                              promotion.MaximumPerOrder.ToString(),
                                                              promotion.Name, count.ToString()));
                    return;
                }
            }

            //While combining if there is any Donation rule that exceeds the maximum allowed donations per order when combined,
            //donations cannot be combined so inform the user.

            Dictionary<int, int> currentDonations = new Dictionary<int, int>();

            foreach (var currentOrderDonation in currentOrder.Donations)
            {
                Charity donation = ifChannel.Settings.Charities.GetById(currentOrderDonation.CharityId);
                if (donation == null)
                {
                    throw new InvalidCharityException();
                }

                if (currentDonations.ContainsKey(donation.Id))
                {
                    currentDonations[donation.Id] = currentDonations[donation.Id] + 1;
                }
                else
                {
                    currentDonations[donation.Id] = 1;
                }

                int count = currentDonations[donation.Id];

                if (donation.EnforceMaximumPerOrder &&
                    count > donation.MaximumPerOrder)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.CannotCombineOrders,
                                                              donation.MaximumPerOrder.ToString(),
                                                              donation.Name, count.ToString()));
                    return;
                }
            }

            // Adds the chosen order's donations onto the running per-charity counts.
            foreach (var combinedOrderDonation in orderToCombineWithCurrentOrder.Donations)
            {
                Charity donation = ifChannel.Settings.Charities.GetById(combinedOrderDonation.CharityId);
                if (donation == null)
                {
                    throw new InvalidCharityException();
                }

                if (currentDonations.ContainsKey(donation.Id))
                {
                    currentDonations[donation.Id] = currentDonations[donation.Id] + 1;
                }
                else
                {
                    currentDonations[donation.Id] = 1;
                }

                int count = currentDonations[donation.Id];

                if (donation.EnforceMaximumPerOrder &&
                    count > donation.MaximumPerOrder)
                {
                    PosClientMessageBox.Show(string.Format(UserMessages.CannotCombineOrders,
                                                              donation.MaximumPerOrder.ToString(),
                                                              donation.Name, count.ToString()));
                    return;
                }
            }

            try
            {
                // Only reached once every cap check has passed; the merge itself happens in this
                // single call.
                ifChannel.CombineOrders(currentOrder.Id, orderToCombineWithCurrentOrder.Id);
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
            }
        }
        #endregion

        /// <summary>
        /// Opens the time and attendance window as a modal dialog owned by this view; closing it
        /// always counts as success.
        /// </summary>
        public void EditShifts()
        {
            Window label = new TimeAttendance();
            label.Owner = this;
            label.ShowDialog();
            LastFunctionResult = Pos.Windows.Common.FunctionResult.Success;

        }

        #region EndBreak
        /// <summary>
        /// Ends the current employee's break, unless they are not clocked in, not on break, or have
        /// not yet served the minimum break length.
        /// </summary>
        public override void EndBreak()
        {

            ClientInterface ifChannel = PosWindowsClient.ClientInterface;
            EmployeeState empState = ifChannel.CurrentEmployeeState;
            if (empState.CurrentJob == null)
            {
                PosClientMessageBox.Show(UserMessages.CurrentUserNotClockedIn);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            //if employee is not on break
            if (!empState.IsOnBreak)
            {
                PosClientMessageBox.Show(UserMessages.NotOnBreak);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }

            TimeSpan? remainingMinimumMeal;
            // When the minimum has not been met, the out value holds the time still left, and it
            // is only read in that case; it is turned into readable text for the message.
            if (!Pos.State.Labor.ShiftHelper.HasMetBreakMinimum(empState.Shifts.CurrentShift, ifChannel, out remainingMinimumMeal))
            {
                string timeLeft = RegisterFunctionHelper.GetDescriptiveTime(remainingMinimumMeal.Value);
                PosClientMessageBox.Show(String.Format(UserMessages.BreakTimeLeft,timeLeft));
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
                return;
            }
            try
            {
                // A ClientException from the server call is shown to the user and marks the
                // function as failed.
                ifChannel.EndBreak();
            }
            catch (ClientException ex)
            {
                PosClientMessageBox.Show(ex.Message);
                LastFunctionResult = Pos.Windows.Common.FunctionResult.Fail;
            }
        }
        #endregion
    }
}
