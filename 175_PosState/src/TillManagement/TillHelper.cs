using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Pos.Historical;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.State.TillManagement
{
    public class TillHelper
    {

        #region Methods

        /// <summary>
        /// Returns whether a payment can be applied to the order owners till returned by GetApplicableTillNumber.
        /// </summary>
        /// <returns></returns>
        public static bool CanApplyPaymentToOrderOwnersTill(ILocationState state, ILocationSettings settings, int employeeId, int orderOwnerTillNumber, int orderOwnerEmployeeId, bool isPayAtTable)
        {
            // A zero id or till number means there is no owner or till to pay into, so the payment
            // can never go to the owner's till.
            if (employeeId == 0 || orderOwnerEmployeeId == 0 || orderOwnerTillNumber == 0)
            {
                return false;
            }

            var employeeState = state.GetEmployeeState(employeeId);
            // The job is looked up before the till checks because it is needed for both permission
            // results at the end. This assumes the employee state and current job exist.
            var job = settings.Jobs.GetById(employeeState.CurrentJob.JobId);

            var orderOwnersTill = state.Tills.GetByNumber(orderOwnerTillNumber);

            if (orderOwnersTill == null)
            {
                return false;
            }

            var orderOwnersState = state.GetEmployeeState(orderOwnerEmployeeId);

            // Newer state versions also require the owner to be clocked in. The three ranges let
            // each release line pick this up from its own minimum version. A null owner state
            // fails the first test and then throws on IsClockedIn, so the owner state must exist
            // in these versions.
            if (state.CurrentStateVersion >= 45.0010m ||
                (state.CurrentStateVersion >= 44.0180m && state.CurrentStateVersion < 45.0000m) ||
                (state.CurrentStateVersion >= 43.0130m && state.CurrentStateVersion < 44.0000m))
            {
                if (orderOwnersState?.Shifts?.Any() == false || orderOwnersState.IsClockedIn == false)
                {
                    return false;
                }
            }
            else if (orderOwnersState != null)
            {
                if (orderOwnersState.Shifts?.Any() == false)
                {
                    return false;
                }
            }

            // Only a self-banking owner's till can take payments from others. Any other till falls
            // back to the caller's own till selection.
            if (!orderOwnersTill.IsSelfBanking)
            {
                return false;
            }

            // From 45.0020, outside pay-at-table, even the owner needs the on-behalf permission.
            // Before that, or at the table, the owner may always pay into their own till.
            if (state.CurrentStateVersion >= 45.0020m && !isPayAtTable)
            {
                return job.CanApplyPaymentsOnBehalfOfSelfBankingEmployee;
            }

            return employeeId == orderOwnerEmployeeId || job.CanApplyPaymentsOnBehalfOfSelfBankingEmployee;
        }

        /// <summary>
        /// Returns true if the employee has the ability to use the till with the provided number.
        /// </summary>
        /// <param name="tillNumber"></param>
        /// <param name="terminalId"></param>
        /// <param name="employeeId"></param>
        /// <param name="settings"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool CanUseTill(int tillNumber, int terminalId, int employeeId, ILocationSettings settings, ILocationState state)
        {
            // Employee already owns the till
            if (state.GetEmployeeTillNumbers(employeeId, terminalId, false).Contains(tillNumber))
            {
                return true;
            }

            var till = state.Tills.GetByNumber(tillNumber);

            // Assumes the till exists: GetByNumber's result is used without a null check.
            if (till.CheckedOut)
            {
                return false;
            }

            if (!till.IsPublic)
            {
                var employee = state.GetEmployeeState(till.OwnerEmployeeId);

                // Another employee's self-banking till is allowed before the drawer-terminal and
                // security-level checks, so it skips them.
                if (till.IsSelfBanking)
                {
                    return true;
                }

                // The owner's current shift decides whether a private till still counts as tied to
                // a drawer. An unassigned private till is refused.
                if (till.IsUnassignedFromCashDrawer(employee.Shifts.CurrentShift))
                {
                    return false;
                }
            }

            // Check if the selected drawer is owned by another terminal. If so, don't allow an employee to use it
            if (till.IsAssignedToCashDrawer && settings.CashDrawers.GetById(till.CashDrawerId).TerminalId != terminalId)
            {
                return false;
            }

            // Every other case comes down to the caller's security level allowing use of others'
            // tills.
            var employeeState = state.GetEmployeeState(employeeId);
            var securityLevel = settings.SecurityLevels.GetById(employeeState.CurrentJob.SecurityLevelId);

            return securityLevel.CanUseOthersTills;
        }

        /// <summary>
        /// Returns true if the employee owns a till that has been assigned to the provided cashdrawer id
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="selectedDrawerId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool DoesEmployeeHaveATillAssignedToTheCashDrawer(int employeeId, int selectedDrawerId, IState state)
        {
            var employeeState = state.GetEmployeeState(employeeId);

            return state.Tills.Values.Any(t => employeeState.TillNumbers.Contains(t.Number) && t.CashDrawerId == selectedDrawerId);
        }

        /// <summary>
        /// Returns true if the employee has any till that has not been assigned to a cash drawer
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool DoesEmployeeHaveUnassignedTills(int employeeId, IState state)
        {
            var unassignedTills = GetUnassignedTillsForEmployee(employeeId, state);

            return unassignedTills.Count > 0;
        }

        /// <summary>
        /// Returns true if the employee is clocked in and their till is assigned to a cashdrawer that is assigned to a different terminal.
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="terminalId"></param>
        /// <returns></returns>
        public static bool DoesEmployeeOwnCashDrawerOnOtherTerminal(int employeeId, int terminalId, IState state, ILocationSettings settings)
        {
            return GetCashDrawersOwnedByEmployeeOnOtherTerminal(employeeId, terminalId, state, settings).Count != 0;
        }

        /// <summary>
        /// Returns the till owned by the order owner, sorted in ascending order by cash drawer name.
        /// </summary>
        /// <returns></returns>
        public static int GetFirstTillNumberOrderedByCashDrawerName(IState state, ILocationSettings settings, int employeeId)
        {
            // TillNumber of the employee trying to place the order
            var orderOwnersState = state.GetEmployeeState(employeeId);
            var shift = orderOwnersState.Shifts.CurrentShift;
            // Only tills still tied to a drawer for the owner's current shift are candidates. A
            // result of 0 means the owner has no such till.
            var employeeTills = state.Tills?.Values.Where(till => orderOwnersState.TillNumbers.Contains(till.Number) && !till.IsUnassignedFromCashDrawer(shift)).ToList();
            var employeeTillsNumber = 0;

            if (employeeTills != null && employeeTills.Count > 0)
            {
                if (employeeTills.Any(till => till.CashDrawerId != 0))
                {
                    // Drawers are sorted by name so the same till is picked each time an employee
                    // holds several drawer-backed tills.
                    var assignedCashDrawersForEmployeeTills = settings.CashDrawers.Values.Where(cd => employeeTills.Any(till => till.CashDrawerId == cd.Id)).OrderBy(cd => cd.Name).ToList();

                    if (assignedCashDrawersForEmployeeTills.Count > 0)
                    {
                        //First alphabetical cash drawer assigned
                        employeeTillsNumber = employeeTills.Find(till => till.CashDrawerId == assignedCashDrawersForEmployeeTills[0].Id).Number;
                    }
                    else
                    {
                        // Reached when tills point at drawer ids that are missing from settings.
                        // The id list in the message is always empty, because it is built from the
                        // empty result.
                        throw new InvalidOperationException($"Unable to locate CashDrawers with IDs {string.Join(",", assignedCashDrawersForEmployeeTills.Select(cd => cd.Id))}");
                    }
                }
                else
                {
                    //Physical cash drawer order by employee till
                    employeeTillsNumber = orderOwnersState.TillNumbers.First(tn => employeeTills.Any(till => till.Number == tn));
                }
            }

            return employeeTillsNumber;
        }

        /// <summary>
        /// Generates the next till number based on the argumented parameters
        /// </summary>
        /// <param name="terminalNumber">terminal number in which to generate a number for</param>
        /// <param name="existingTillNumbers">terminal numbers to take into account</param>
        /// <returns></returns>
        public static int GenerateNextTillNumber(short terminalNumber, IEnumerable<int> existingTillNumbers)
        {
            // The sequence starts at 1, so a terminal with no existing tills gets sequence 1, and
            // the result is one past the highest sequence seen, not the first gap. For example,
            // with terminal 3 holding sequences 1 and 4, the next is (3 << 16) | 5 = 196613.
            var newTillNumber = 1;

            foreach (var tillNumber in existingTillNumbers)
            {
                // A till number packs the terminal number in the high 16 bits and a per-terminal
                // sequence in the low 16 bits; only numbers whose high half matches this terminal
                // count toward the next sequence.
                if (tillNumber >> 16 == terminalNumber)
                {
                    var tillNumberRecord = tillNumber & 0xFFFF;

                    if (tillNumberRecord >= newTillNumber)
                    {
                        newTillNumber = tillNumberRecord + 1;
                    }
                }
            }

            // No check is made that the sequence stays below 0x10000, so sequence 65536 would
            // carry into the terminal bits.
            return (terminalNumber << 16) | newTillNumber;
        }



        /// <summary>
        /// Gets the till that can be applied to
        /// </summary>
        /// <param name="state"></param>
        /// <param name="settings"></param>
        /// <param name="terminalId"></param>
        /// <param name="employeeId"></param>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static int GetApplicableTillNumber(ILocationState state, ILocationSettings settings, int terminalId, int employeeId, long orderId)
        {
            // Events, etc
            if (employeeId == 0)
            {
                return 0;
            }

            var order = state.Orders.GetById(orderId);

            // From 47.0010 a missing order skips the owner's till and goes to terminal selection.
            // Older versions read the order's fields directly, so the order must exist there.
            if (state.CurrentStateVersion >= 47.0010m)
            {
                if (order != null && CanApplyPaymentToOrderOwnersTill(state, settings, employeeId, order.TillNumber, order.OwnerId, false))
                {
                    return order.TillNumber;
                }
            }
            else if (CanApplyPaymentToOrderOwnersTill(state, settings, employeeId, order.TillNumber, order.OwnerId, false))
            {
                return order.TillNumber;
            }

            // Later versions choose the till by the cash drawer on this terminal. Earlier ones
            // take the employee's first till, or 0 when there is none.
            if (state.CurrentStateVersion >= 40.0020m)
            {
                return GetEmployeeTillNumberOnTerminal(employeeId, terminalId, state, settings);
            }

            return state.GetEmployeeState(employeeId).TillNumbers.FirstOrDefault();
        }

        /// <summary>
        /// Returns a list of cashdrawerids owned by the employee on a different terminal than the provided one.
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="terminalId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static List<CashDrawer> GetCashDrawersOwnedByEmployeeOnOtherTerminal(int employeeId, int terminalId, IState state, ILocationSettings settings)
        {
            var tillWithCashDrawersOnOtherTerminals = new List<CashDrawer>();
            var employeeState = state.GetEmployeeState(employeeId);

            if (employeeState.TillNumbers.Count == 0)
            {
                return tillWithCashDrawersOnOtherTerminals;
            }

            foreach (var tillNumber in employeeState.TillNumbers)
            {
                var ownedTill = state.Tills.Values.FirstOrDefault(t => t.Number == tillNumber);
                // Assumes every listed till number exists in state; a missing till throws here. A
                // drawer id with no matching drawer is skipped.
                var cashDrawer = settings.CashDrawers.Values.FirstOrDefault(cd => cd.Id == ownedTill.CashDrawerId);
                if (cashDrawer != null && cashDrawer.TerminalId != terminalId)
                {
                    tillWithCashDrawersOnOtherTerminals.Add(cashDrawer);
                }
            }

            return tillWithCashDrawersOnOtherTerminals;
        }

        public static int GetEmployeeTillNumberOnTerminal(int employeeId, int terminalId, ILocationState state, ILocationSettings settings)
        {
            var employeesState = state.GetEmployeeState(employeeId);

            // Zero entries in TillNumbers are treated as placeholders, so a list holding only
            // zeros counts as having no till.
            if (employeesState == null || employeesState.TillNumbers.Any(tn => tn != 0) == false)
            {
                // No till assigned..cant do anything
                return 0;
            }

            if (employeesState.Shifts?.CurrentShift != null && employeesState.Shifts.CurrentShift.SelfBanking)
            {
                // From 43.0120 only an open self-banking till is returned. If there is none, the
                // search falls through to the drawer lookup below instead of returning a closed
                // till.
                if (state.CurrentStateVersion >= 43.0120m)
                {
                    var selfBankingActiveTillNumber = GetSelfBankingActiveTillNumber(state, employeesState.TillNumbers);

                    if (selfBankingActiveTillNumber != 0)
                    {
                        return selfBankingActiveTillNumber;
                    }
                }
                else
                {
                    // For self banking, return the first till number they have permission to use... it should be the only one
                    return employeesState.TillNumbers.FirstOrDefault();
                }
            }

            // Picks the first listed till whose drawer belongs to this terminal. Order in
            // TillNumbers decides ties.
            foreach (var tillNumber in employeesState.TillNumbers)
            {
                var employeesTill = state.Tills.GetByNumber(tillNumber);
                if (employeesTill.IsAssignedToCashDrawer)
                {
                    // Find cashdrawer associated to the terminal
                    var cashDrawer = settings.CashDrawers.GetById(employeesTill.CashDrawerId);
                    if (cashDrawer != null && cashDrawer.TerminalId == terminalId)
                    {
                        return tillNumber;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns all tills that are checked out
        /// </summary>
        /// <param name="locationSettings"></param>
        /// <param name="state"></param>
        /// <param name="excludeSelfBanking">Should self banking lists be excluded</param>
        /// <returns></returns>
        public static List<Till> GetCheckedOut(ILocationSettings locationSettings, IState state, bool excludeSelfBanking = false)
        {
            return GetCheckedOutCore(state, locationSettings, excludeSelfBanking).ToList();
        }

        private static IEnumerable<Till> GetCheckedOutCore(IState state, ILocationSettings locationSettings, bool excludeSelfBanking = false)
        {
            var employee = new EmployeeHelper(state, locationSettings);

            // Tills with no owner are kept even when self-banking is excluded, since no employee
            // can be checked for them.
            foreach (var checkedOut in state.Tills.Values
                                    .Where(i => i.CheckedOut && (!excludeSelfBanking || i.OwnerEmployeeId == 0 || !employee.IsEmployeeSelfBanking(i.OwnerEmployeeId))))
            {
                yield return checkedOut;
            }
        }

        /// <summary>
        /// Returns a list of tills that are checked out, that may be undone from the close till view.
        /// This includes:
        /// 1. Public tills checked out from the same terminal.
        /// 2. Self-banking paid in / paid out tills that arent checked out.
        /// 3. Tills checked out by clocked in employees.
        /// </summary>
        /// <returns></returns>
        public static List<Till> GetCheckedOutUndoable(IState state, ILocationSettings locationSettings)
        {
            var results = new List<Till>();

            // No easy way to check if the terminal has open tills.
            var publicTillsTerminalIds = Enumerable.ToHashSet(GetOpenPublicTills(state).Select(i => locationSettings.CashDrawers.GetById(i.CashDrawerId).TerminalId));

            foreach (var checkedOutTill in GetCheckedOutCore(state, locationSettings))
            {
                if (checkedOutTill.IsPublic)
                {
                    var cashDrawerOfCheckedOutTill = locationSettings.CashDrawers.GetById(checkedOutTill.CashDrawerId);
                    // A checked-out public till cannot be undone while its terminal already has
                    // another public till open.
                    var check = publicTillsTerminalIds.Contains(cashDrawerOfCheckedOutTill.TerminalId);
                    if (check)
                    {
                        //This is a checked out public till from a terminal that has a public till open
                        continue;
                    }
                }
                else
                {
                    var employee = state.GetEmployeeState(checkedOutTill.OwnerEmployeeId);
                    // Private tills of clocked-out owners are not offered for undo.
                    if (employee.IsClockedIn == false)
                    {
                        continue;
                    }
                }

                var cashDrawerIdNotInUse = false;

                if (checkedOutTill.IsAssignedToCashDrawer)
                {
                    var cashDrawerState = state.GetCashDrawerState(checkedOutTill.CashDrawerId);

                    // If the cash drawer open then assume its not in use
                    cashDrawerIdNotInUse = cashDrawerState.CurrentTill == null;
                }

                if (checkedOutTill.IsAssignedToCashDrawer == false || cashDrawerIdNotInUse)
                {
                    results.Add(checkedOutTill);
                }
            }

            return results;
        }

        /// <summary>
        /// Formats a till number in a displayable format
        /// </summary>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static string GetDisplayableTillNumber(int tillNumber)
        {
            // Splits the packed number back into terminal and sequence. For example, 196613
            // displays as "3-5".
            return $"{(tillNumber >> 16).ToString()}-{(tillNumber & 0xFFFF).ToString()}";
        }

        /// <summary>
        /// Formats a till name based on how its mapping to the drawer and employee
        /// </summary>
        /// <param name="till"></param>
        /// <returns></returns>
        public static string GetDrawerName(Till till, ILocationSettings settings)
        {
            if (!till.IsAssignedToCashDrawer)
            {
                return "Virtual";
            }

            var cashDrawer = settings.CashDrawers.GetById(till.CashDrawerId);

            return cashDrawer.Name;
        }

        /// <summary>
        /// Formats a till name based on its ownership
        /// </summary>
        /// <param name="till"></param>
        /// <returns></returns>
        public static string GetEmployeeName(Till till, ILocationSettings settings)
        {
            if (till.IsPublic)
            {
                return "Public";
            }

            var employee = settings.Employees.GetById(till.OwnerEmployeeId);

            return employee.FullName;
        }

        /// <summary>
        /// Returns a hashset of the open tills numbers belonging to an employee.
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static HashSet<int> GetEmployeeOpenTillNumbers(int employeeId, IState state)
        {
            var employeeState = state.GetEmployeeState(employeeId);

            // An employee without a real till sees all open public tills as theirs.
            if (employeeState.TillNumbers.Any(tn => tn != 0))
            {
                return new HashSet<int>(employeeState.TillNumbers.Where(tn => tn != 0));
            }
            else
            {
                // Non-zero till numbers are the employee's own; zeros are dropped.
                return Enumerable.ToHashSet(state.Tills.Values.Where(i => i.IsPublic && !i.CheckedOut).Select(i => i.Number));
            }
        }

        /// <summary>
        /// Returns the list of logged on/open public tills. This, obviously, includes only the tills that are in the opened period state.
        /// </summary>
        public static IEnumerable<Till> GetOpenPublicTills(IState state)
        {
            return GetOpenTillsCore(state).Where(i => i.IsPublic);
        }

        /// <summary>
        /// Returns the list of logged on/open tills. This, obviously, includes only the tills that are in the opened period state.
        /// </summary>
        /// <returns></returns>
        public static List<Till> GetOpenTills(IState state)
        {
            return GetOpenTillsCore(state).ToList();
        }

        private static IEnumerable<Till> GetOpenTillsCore(IState state)
        {
            foreach (var openTill in state.Tills.Values.Where(i => i.CheckedOut == false))
            {
                yield return openTill;
            }
        }

        /// <summary>
        /// Returns the employee who owns the till
        /// </summary>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static Employee GetTillOwner(int tillNumber, IState state)
        {
            var till = state.Tills.Values.FirstOrDefault(t => t.Number == tillNumber);

            // Owner id 0 marks a till with no owner, such as a public till.
            if (till == null || till.OwnerEmployeeId == 0)
            {
                return null;
            }

            return state.GetEmployee(till.OwnerEmployeeId);
        }


        public static string GetOwnerName(Till till, ILocationSettings settings)
        {
            if (till == null)
            {
                return "Unknown";
            }
            else if (till.IsPublic)
            {
                var cashDrawer = settings.CashDrawers.GetById(till.CashDrawerId);

                return cashDrawer.Name;
            }
            else
            {
                return settings.Employees.GetDisplayNameById(till.OwnerEmployeeId);
            }
        }

        /// <summary>
        /// Returns the amount of unique employees that have payments attached to the till number
        /// </summary>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static int GetPublicEmployeeCount(int tillNumber, IState state)
        {
            return state.Orders.Values.SelectMany(i => i.Payments)
                .SelectMany(i => i.Details)
                .Where(i => i.TillNumber == tillNumber)
                .Select(i => i.EmployeeId)
                .Distinct()
                .Where(i => state.GetEmployeeState(i).IsClockedIn).Count();
        }

        public static int GetSelfBankingActiveTillNumber(ILocationState state, List<int> tillNumbers)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            if (tillNumbers == null)
            {
                return 0;
            }

            // Returns the first open self-banking till in list order, or 0 if there is none.
            foreach (var tillNumber in tillNumbers)
            {
                var till = state.Tills.GetByNumber(tillNumber);

                if (till != null && !till.CheckedOut && till.IsSelfBanking)
                {
                    return tillNumber;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the tills that belong to this terminal that are not currently checked out
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="settings"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static List<Till> GetTerminalActiveTills(int terminalId, ILocationSettings settings, IState state)
        {
            // Tills whose drawer id matches no drawer, including virtual tills, never count as
            // active on a terminal.
            return state.Tills.Where(t => !t.Value.CheckedOut &&
                                          settings.CashDrawers.Any(cd => cd.Key == t.Value.CashDrawerId && cd.Value.TerminalId == terminalId))
                              .Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Returns drawers that are assignable to a terminal.
        /// Takes into consideration:
        /// 1.  can be assigned to logged in employee
        /// 2.  terminal has drawers not assigned to any till
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="settings"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static List<CashDrawer> GetTerminalAssignableDrawers(int terminalId, ILocationSettings settings, IState state)
        {
            // A drawer is assignable only while no till currently occupies it.
            return GetTerminalDrawersCore(terminalId, settings).Where(i => state.GetCashDrawerState(i.Id).CurrentTill == null).ToList();
        }

        /// <summary>
        /// Returns the cash drawers that belong to a specific terminal
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="settings"></param>
        /// <remarks>
        /// This version does not take into consideration how may tills are still assigned to a drawer 
        /// see GetTerminalAssignableDrawers if you are looking for that functionality.
        /// </remarks>
        /// <returns></returns>
        public static List<CashDrawer> GetTerminalDrawers(int terminalId, ILocationSettings settings)
        {
            return GetTerminalDrawersCore(terminalId, settings).ToList();
        }

        private static IEnumerable<CashDrawer> GetTerminalDrawersCore(int terminalId, ILocationSettings settings)
        {
            // Deleted drawers are always left out.
            return settings.CashDrawers.Values.Where(i => !i.IsDeleted && i.TerminalId == terminalId);
        }

        public static int? GetTerminalIdForTill(int tillNumber, ILocationSettings settings, ILocationState state)
        {
            var till = state.Tills.Values.FirstOrDefault(t => t.Number == tillNumber);

            // Drawer id 0 marks a virtual till, which belongs to no terminal.
            if (till == null || till.CashDrawerId == 0)
            {
                // Virtual
                return null;
            }

            var cashDrawer = settings.CashDrawers.Values.FirstOrDefault(cd => cd.Id == till.CashDrawerId);
            return cashDrawer?.TerminalId;
        }

        /// <summary>
        /// Returns the terminals assigned public drawer.
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="settings"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static CashDrawer GetTerminalPublicDrawer(int terminalId, ILocationSettings settings, ILocationState state)
        {
            foreach (var cashDrawer in GetTerminalDrawersCore(terminalId, settings))
            {
                var cashDrawerState = state.GetCashDrawerState(cashDrawer.Id);

                // The public drawer is found through the till currently in it, not through a
                // setting on the drawer.
                if (cashDrawerState.CurrentTill != null && cashDrawerState.CurrentTill.IsPublic)
                {
                    return cashDrawer;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns tills that do not have a cash drawer
        /// </summary>
        /// <returns></returns>
        public static List<Till> GetUnassignedTillsForEmployee(int employeeId, IState state)
        {
            var unassignedTills = new List<Till>();
            var employeeState = state.GetEmployeeState(employeeId);

            if (employeeState.TillNumbers.Count == 0)
            {
                return unassignedTills;
            }

            unassignedTills.AddRange(state.Tills.Values.Where(t => employeeState.TillNumbers.Contains(t.Number) && IsTillUnassigned(state, t.Number) && !t.CheckedOut));

            return unassignedTills;
        }

        /// <summary>
        /// Returns whether a till name is virtual or associated to the cashier-bank or the server-bank
        /// </summary>
        /// <returns></returns>
        public static string GetVirtualTillName(IState state)
        {
            // The label follows the current employee's job: table service gets the server bank,
            // all others the cashier bank.
            if (!state.GetCurrentJob(state.CurrentEmployeeId).IsTableService)
            {
                return "Cashier-Bank";
            }

            return "Server-Bank";
        }


        public static bool IsTillPublic(IState state, ILocationSettings settings, int tillNumber)
        {
            // Combines checks: the till must be open, public and on this terminal's drawer.
            return !IsTillCheckedOut(state, tillNumber) && IsTillPublic(state, tillNumber) && IsTillAffiliatedWithCurrentTerminal(state, settings, tillNumber);
        }

        public static bool IsTillSelfBanking(IState state, ILocationSettings settings, int tillNumber)
        {
            // An open, drawer-assigned till qualifies when it is self-banking or sits on this
            // terminal.
            return !IsTillCheckedOut(state, tillNumber) && !IsTillUnassigned(state, tillNumber) && (IsTillSelfBanking(state, tillNumber) || IsTillAffiliatedWithCurrentTerminal(state, settings, tillNumber));
        }

        public static bool IsEmployeeAssignedCashDrawerOnTerminal(int employeeId, int terminalId, ILocationState state, ILocationSettings settings)
        {
            var employeeState = state.GetEmployeeState(employeeId);

            var validCashDrawerIdsForTerminal = settings.CashDrawers.Values.Where(cd => cd.TerminalId == terminalId).Select(cd => cd.Id).ToList();

            if (employeeState.TillNumbers.Any(tn => tn != 0))
            {
                foreach (var employeeTillNumber in employeeState.TillNumbers.Where(tn => tn != 0))
                {
                    var employeeTill = state.Tills.GetByNumber(employeeTillNumber);
                    if (validCashDrawerIdsForTerminal.Contains(employeeTill.CashDrawerId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a value indicating whether manager is doing a refill/paid-out on a till that was closed prior to manager's refill/paid-out
        /// </summary>
        /// <param name="state"></param>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static bool IsSelfBankingTillCheckedOut(IState state, int tillNumber)
        {
            return IsTillCheckedOut(state, tillNumber) && IsTillSelfBanking(state, tillNumber);
        }

        public static bool IsTillAffiliatedWithCurrentTerminal(IState state, ILocationSettings settings, int tillNumber)
        {
            var till = state.Tills.GetByNumber(tillNumber);

            if (till == null)
            {
                return false;
            }

            // Assumes the till's drawer id exists in settings; a virtual till with drawer id 0
            // depends on GetById's handling of that id.
            var cashDrawer = settings.CashDrawers.GetById(till.CashDrawerId);
            return state.CurrentTerminalId == cashDrawer.TerminalId;
        }

        /// <summary>
        /// True if the checkedOut flag has been set on the till
        /// </summary>
        /// <returns></returns>
        public static bool IsTillCheckedOut(IState state, int tillNumber)
        {
            // Till number 0 means no till, so it is never reported as checked out.
            if (tillNumber == 0)
            {
                return false;
            }

            var till = state.Tills.GetByNumber(tillNumber);

            if (till == null)
            {
                return false;
            }

            return till.CheckedOut;
        }

        /// <summary>
        /// True if the till is public
        /// </summary>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static bool IsTillPublic(IState state, int tillNumber)
        {
            var till = state.Tills.GetByNumber(tillNumber);

            if (till == null)
            {
                return false;
            }

            return till.IsPublic;
        }

        /// <summary>
        /// True if the till is marked as self banking
        /// </summary>
        /// <param name="state"></param>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static bool IsTillSelfBanking(IState state, int tillNumber)
        {
            var till = state.Tills.GetByNumber(tillNumber);

            if (till == null)
            {
                return false;
            }

            var employeeState = state?.GetEmployeeState(till.OwnerEmployeeId);
            // A till whose owner has no current shift is not treated as self-banking, whatever its
            // flag says.
            if (employeeState?.Shifts?.CurrentShift == null)
            {
                return false;
            }

            return till.IsSelfBanking;
        }

        /// <summary>
        /// True if the till is marked as unassigned
        /// </summary>
        /// <param name="state"></param>
        /// <param name="tillNumber"></param>
        /// <returns></returns>
        public static bool IsTillUnassigned(IState state, int tillNumber)
        {
            var till = state.Tills.GetByNumber(tillNumber);

            // Safety measure if programmers dont check before hand.
            if (till == null)
            {
                return false;
            }

            // From 42.0050 public tills always count as unassigned, and only private tills consult
            // their owner's shift. Before that, every till consults its owner's state.
            if (state.CurrentStateVersion >= 42.0050m)
            {
                if (!till.IsPublic)
                {
                    EmployeeState employee = state.GetEmployeeState(till.OwnerEmployeeId);

                    return till.IsUnassignedFromCashDrawer(employee.Shifts.CurrentShift);
                }

                return true;
            }
            else
            {
                var employee = state.GetEmployeeState(till.OwnerEmployeeId);

                return till.IsUnassignedFromCashDrawer(employee.Shifts.CurrentShift);   
            }
        }

        #endregion
    }
}
