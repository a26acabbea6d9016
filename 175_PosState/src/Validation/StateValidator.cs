/*
 * Checks requests against the location settings (employees, jobs, security levels, tenders,
 * terminals) and against the live state (employee states, orders, parties, tills). Every failed
 * check goes through Fail, which throws. Code after a Fail call therefore only runs when the check
 * passed, and the dereferences that follow rely on this. Composite checks are built from the
 * lookups: GetValidOrder and GetValidTill sit under the order, payment and till rules, and
 * GetValidEmployee sits under the security checks. Nothing is cached, so each call reads the
 * settings and state as they currently stand.
 */
using System;
using System.Linq;
using Syrator;
using Pos.Clients;
using Pos.State.Ordering;

namespace Pos.State.Validation
{
    /// <summary>
    /// The checks the operation validators share: each Validate method throws a
    /// <see cref="StateValidationException"/> with the code of the first rule broken, and each
    /// GetValid method returns the object it checked.
    /// </summary>
    public class StateValidator : IStateValidator
    {
        private readonly Pos.Settings.ILocationSettings _settings;
        private readonly ILocationState _state;

        public StateValidator(Pos.Settings.ILocationSettings settings, ILocationState state)
        {
            _settings = settings;
            _state = state;
        }

        /// <summary>
        /// Always throws. Callers rely on this and never use a lookup result after a failed check.
        /// </summary>
        private static void Fail(StateValidationErrorCode errorCode)
        {
            throw new StateValidationException(errorCode);
        }

        #region Employees

        /// <summary>
        /// A missing id fails before Terminated is read. A terminated employee fails even though
        /// the lookup found them.
        /// </summary>
        public Employee GetValidEmployee(int employeeId)
        {
            Employee employee;
            if (!_settings.Employees.TryGetValue(employeeId, out employee))
            {
                Fail(StateValidationErrorCode.EmployeeNotFound);
            }

            if (employee.Terminated)
            {
                Fail(StateValidationErrorCode.EmployeeTerminated);
            }

            return employee;
        }

        public void ValidateEmployee(int employeeId)
        {
            GetValidEmployee(employeeId);
        }

        /// <summary>
        /// A missing employee state and a clocked-out employee give the same code. An employee who
        /// is clocked in but on break passes only when checkBreak is false.
        /// </summary>
        public void ValidateEmployeeClockedIn(int employeeId, bool checkBreak = true)
        {
            var employeeState = _state.GetEmployeeState(employeeId);
            if (employeeState == null || !employeeState.IsClockedIn)
            {
                Fail(StateValidationErrorCode.EmployeeNotClockedIn);
            }

            if (checkBreak && employeeState.IsOnBreak)
            {
                Fail(StateValidationErrorCode.EmployeeOnBreak);
            }
        }

        /// <summary>
        /// Fails when the job is not in settings. A job without a default security level looks up
        /// id 0. The result may be null, which the caller treats as having no rights.
        /// </summary>
        private SecurityLevel GetSecurityLevel(int jobId)
        {
            var job = _settings.Jobs.GetById(jobId);
            if (job == null)
            {
                Fail(StateValidationErrorCode.JobNotFound);
            }

            return _settings.SecurityLevels.GetById(job.DefaultSecurityLevelId ?? 0);
        }

        /// <summary>
        /// Returns false without throwing when the employee holds no job with this id. It still
        /// throws for a missing or terminated employee, or for a job missing from settings. Rights
        /// come from the job's default security level.
        /// </summary>
        public bool EmployeeHasSecurityLevelType(int employeeId, int jobId, SecurityLevelType type)
        {
            var employee = GetValidEmployee(employeeId);
            if (employee.Jobs.All(j => j.JobId != jobId))
            {
                return false;
            }

            var securityLevel = GetSecurityLevel(jobId);
            return securityLevel != null && securityLevel.HasSecurityLevelType(type);
        }

        /// <summary>
        /// Uses the current job from the live state. No state or no current job is an error here,
        /// not a false result.
        /// </summary>
        public bool EmployeeCurrentJobHasSecurityLevelType(int employeeId, SecurityLevelType type)
        {
            var currentJob = _state.GetEmployeeState(employeeId)?.CurrentJob;
            if (currentJob == null)
            {
                Fail(StateValidationErrorCode.EmployeeHasNoCurrentJob);
            }

            return EmployeeHasSecurityLevelType(employeeId, currentJob.JobId, type);
        }

        /// <summary>
        /// Turns a false answer into AccessDenied. Lookup errors from deeper calls still surface
        /// with their own codes.
        /// </summary>
        public void ValidateEmployeeHasRight(int employeeId, SecurityLevelType right)
        {
            if (!EmployeeCurrentJobHasSecurityLevelType(employeeId, right))
            {
                Fail(StateValidationErrorCode.AccessDenied);
            }
        }

        public void ValidateEmployeeHasRight(int employeeId, int jobId, SecurityLevelType right)
        {
            if (!EmployeeHasSecurityLevelType(employeeId, jobId, right))
            {
                Fail(StateValidationErrorCode.AccessDenied);
            }
        }

        /// <summary>
        /// Only a current job marked Training fails. No state, no current job, or a job missing
        /// from settings all pass.
        /// </summary>
        public void ValidateEmployeeNotTraining(int employeeId)
        {
            var currentJob = _state.GetEmployeeState(employeeId)?.CurrentJob;
            if (currentJob != null && _settings.Jobs.GetById(currentJob.JobId)?.Training == true)
            {
                Fail(StateValidationErrorCode.OperationNotAllowedInTrainingMode);
            }
        }

        /// <summary>A training employee may change only training orders, and the reverse.</summary>
        public void ValidateEmployeeCanModifyOrder(int employeeId, Order order)
        {
            // Training counts as false when there is no current job or the job is unknown. Such an
            // employee may therefore change only non-training orders.
            var currentJob = _state.GetEmployeeState(employeeId)?.CurrentJob;
            var training = currentJob != null && _settings.Jobs.GetById(currentJob.JobId)?.Training == true;
            if (training && !order.Training)
            {
                Fail(StateValidationErrorCode.CantModifyNonTrainingOrder);
            }

            if (!training && order.Training)
            {
                Fail(StateValidationErrorCode.CantModifyTrainingOrder);
            }
        }

        public void ValidateEmployeeCanModifyOrder(int employeeId, long orderId)
        {
            ValidateEmployeeCanModifyOrder(employeeId, GetValidOrder(orderId));
        }

        /// <summary>
        /// Training orders need no till. For any other order, the employee must have at least one
        /// till number on this terminal; an empty list gives EmployeeHasNoTill.
        /// </summary>
        public void ValidateEmployeeCanProcessPayments(int employeeId, int terminalId, long orderId)
        {
            var order = GetValidOrder(orderId);
            ValidateEmployeeCanModifyOrder(employeeId, order);
            if (!order.Training && _state.GetEmployeeTillNumbers(employeeId, terminalId).Count == 0)
            {
                Fail(StateValidationErrorCode.EmployeeHasNoTill);
            }
        }

        /// <summary>
        /// GetValidTill first rejects a checked-out till. After that, the check passes for a public
        /// till, a till the employee owns, or a till listed for the employee on this terminal.
        /// </summary>
        public void ValidateEmployeeTill(int employeeId, int terminalId, int tillNumber)
        {
            var till = GetValidTill(tillNumber);
            if (!till.IsPublic && till.OwnerEmployeeId != employeeId
                && !_state.GetEmployeeTillNumbers(employeeId, terminalId).Contains(tillNumber))
            {
                Fail(StateValidationErrorCode.TillNotValidForEmployee);
            }
        }

        #endregion

        #region Orders

        public Order GetValidOrder(long orderId)
        {
            var order = _state.Orders.GetById(orderId);
            if (order == null)
            {
                Fail(StateValidationErrorCode.OrderNotFound);
            }

            return order;
        }

        public void ValidateOrder(long orderId)
        {
            GetValidOrder(orderId);
        }

        public void ValidateOrderIsOpen(Order order)
        {
            if (order.Closed)
            {
                Fail(StateValidationErrorCode.OrderClosed);
            }
        }

        public void ValidateOrderIsOpen(long orderId)
        {
            ValidateOrderIsOpen(GetValidOrder(orderId));
        }

        public OrderItem GetValidOrderItem(long orderId, int orderItemId)
        {
            // Looks the item up at the state's current version. A deleted item is found but still
            // fails.
            var orderItem = GetValidOrder(orderId).GetOrderItemById(orderItemId, _state.CurrentStateVersion);
            if (orderItem == null)
            {
                Fail(StateValidationErrorCode.OrderItemNotFound);
            }

            if (orderItem.Deleted)
            {
                Fail(StateValidationErrorCode.OrderItemDeleted);
            }

            return orderItem;
        }

        public void ValidateOrderItem(long orderId, int orderItemId)
        {
            GetValidOrderItem(orderId, orderItemId);
        }

        public OrderDeposit GetValidOrderDeposit(Order order, int depositId, bool errorOnDeleted = true)
        {
            // Missing and deleted deposits share the DepositNotFound code. With errorOnDeleted
            // false, a deleted deposit is returned.
            var deposit = order.Deposits.GetById(depositId);
            if (deposit == null || (errorOnDeleted && deposit.Deleted))
            {
                Fail(StateValidationErrorCode.DepositNotFound);
            }

            return deposit;
        }

        public void ValidateOrderDeposit(Order order, int depositId, bool errorOnDeleted)
        {
            GetValidOrderDeposit(order, depositId, errorOnDeleted);
        }

        public void ValidateOrderDeposit(long orderId, int depositId, bool errorOnDeleted = true)
        {
            GetValidOrderDeposit(GetValidOrder(orderId), depositId, errorOnDeleted);
        }

        public PaymentDetail GetValidOrderDepositPaymentDetail(long orderId, int depositId, int paymentDetailId)
        {
            var deposit = GetValidOrderDeposit(GetValidOrder(orderId), depositId);
            // A deposit with no payment gives null here, and so PaymentDetailNotFound. Deleted
            // deposits are always rejected because errorOnDeleted keeps its default.
            var detail = deposit.Payment?.Details.FirstOrDefault(d => d.Id == paymentDetailId);
            if (detail == null)
            {
                Fail(StateValidationErrorCode.PaymentDetailNotFound);
            }

            return detail;
        }

        public IPayment GetValidOrderPayment(long orderId, int paymentId, bool errorOnDeleted = true)
        {
            var payment = GetValidOrder(orderId).GetPaymentById(paymentId);
            if (payment == null || (errorOnDeleted && payment.Deleted))
            {
                Fail(StateValidationErrorCode.PaymentNotFound);
            }

            return payment;
        }

        public void ValidateOrderPayment(long orderId, int paymentId, bool errorOnDeleted = true)
        {
            GetValidOrderPayment(orderId, paymentId, errorOnDeleted);
        }

        public PaymentDetail GetValidOrderPaymentDetail(long orderId, int paymentId, int paymentDetailId)
        {
            // Deleted payments are rejected here because errorOnDeleted keeps its default.
            var detail = GetValidOrderPayment(orderId, paymentId).Details.FirstOrDefault(d => d.Id == paymentDetailId);
            if (detail == null)
            {
                Fail(StateValidationErrorCode.PaymentDetailNotFound);
            }

            return detail;
        }

        /// <summary>
        /// A payment may not pass the balance due unless its tender gives change; a refund may
        /// not pass the refund due.
        /// </summary>
        public void ValidateOrderPaymentAmount(long orderId, decimal paymentAmount, int tenderId)
        {
            ValidateCurrencyAmount(paymentAmount);
            var order = GetValidOrder(orderId);
            var tender = GetValidTender(tenderId);
            // Sign decides the case: positive amounts are payments and negative ones are refunds,
            // both judged against order.Balance. With balance 10.00, a 15.00 payment passes only
            // on a change-giving tender. With balance -5.00, a -8.00 refund on such a tender
            // passes, and otherwise fails because -8 is less than -5. A zero amount passes every
            // check.
            if (paymentAmount > 0m && order.Balance <= 0m)
            {
                Fail(StateValidationErrorCode.NoBalanceDue);
            }

            if (paymentAmount < 0m && order.Balance >= 0m)
            {
                Fail(StateValidationErrorCode.NoRefundDue);
            }

            if (!tender.AllowChange)
            {
                if (paymentAmount > 0m && paymentAmount > order.Balance)
                {
                    Fail(StateValidationErrorCode.PaymentExceedsBalanceDueNoChange);
                }

                if (paymentAmount < 0m && paymentAmount < order.Balance)
                {
                    Fail(StateValidationErrorCode.PaymentExceedsRefundDueNoChange);
                }
            }
        }

        /// <summary>The new amount is checked against the balance as it would be without the old amount.</summary>
        public void ValidateOrderPaymentAdjustmentAmount(long orderId, decimal oldPaymentAmount, decimal newPaymentAmount, int tenderId)
        {
            ValidateCurrencyAmount(newPaymentAmount);
            var order = GetValidOrder(orderId);
            var tender = GetValidTender(tenderId);
            // Adding the old amount back gives the balance before this payment. For example,
            // balance 2.00 with an old amount of 8.00 gives 10.00, so a new amount of 12.00 needs
            // a change-giving tender. Negative new amounts are not checked against any balance.
            var balanceWithoutPayment = order.Balance + oldPaymentAmount;
            if (!tender.AllowChange && newPaymentAmount > 0m && newPaymentAmount > balanceWithoutPayment)
            {
                Fail(StateValidationErrorCode.PaymentExceedsBalanceDueNoChange);
            }
        }

        public void ValidateOrderTill(long orderId, int tillNumber)
        {
            var order = GetValidOrder(orderId);
            // Till number 0 marks an order with no till: training orders must use it and all other
            // orders must not.
            if (order.Training && tillNumber != 0)
            {
                Fail(StateValidationErrorCode.TillNotAllowedForTrainingOrder);
            }

            if (!order.Training && tillNumber == 0)
            {
                Fail(StateValidationErrorCode.TillRequiredForNonTrainingOrder);
            }
        }

        public void ValidateOrderTip(long orderId, decimal tipAmount)
        {
            GetValidOrder(orderId);
            // The order must exist but may be closed. Tips must be zero or more and in whole
            // cents: 1.25 passes, while 1.255 and -1 fail.
            if (tipAmount < 0m || decimal.Round(tipAmount, 2) != tipAmount)
            {
                Fail(StateValidationErrorCode.TipAmountInvalid);
            }
        }

        #endregion

        #region Parties, tenders, terminals and tills

        public Party GetValidParty(long partyId)
        {
            var party = _state.Parties.GetById(partyId);
            if (party == null)
            {
                Fail(StateValidationErrorCode.PartyNotFound);
            }

            return party;
        }

        public void ValidateParty(long partyId)
        {
            GetValidParty(partyId);
        }

        public Tender GetValidTender(int tenderId)
        {
            Tender tender;
            // An unknown id fails before Active is read. An inactive tender fails with its own
            // code.
            if (!_settings.Tenders.TryGetValue(tenderId, out tender))
            {
                Fail(StateValidationErrorCode.TenderNotFound);
            }

            if (!tender.Active)
            {
                Fail(StateValidationErrorCode.TenderNotActive);
            }

            return tender;
        }

        public void ValidateTender(int tenderId)
        {
            GetValidTender(tenderId);
        }

        public void ValidateTenderAllowsTips(int tenderId)
        {
            if (!GetValidTender(tenderId).AllowTips)
            {
                Fail(StateValidationErrorCode.TipsNotEnabledForTender);
            }
        }

        private Pos.Clients.Terminal GetValidTerminal(int terminalId)
        {
            Pos.Clients.Terminal terminal;
            if (!_settings.Terminals.TryGetValue(terminalId, out terminal))
            {
                Fail(StateValidationErrorCode.TerminalNotFound);
            }

            if (!terminal.Active)
            {
                Fail(StateValidationErrorCode.TerminalNotActive);
            }

            return terminal;
        }

        public void ValidateTerminal(int terminalId)
        {
            GetValidTerminal(terminalId);
        }

        /// <summary>
        /// Both terminal-type checks first require a known, active terminal. Only an
        /// OrderingTerminal may modify orders.
        /// </summary>
        public void ValidateTerminalCanModifyOrders(int terminalId)
        {
            if (!(GetValidTerminal(terminalId) is OrderingTerminal))
            {
                Fail(StateValidationErrorCode.TerminalTypeMismatch);
            }
        }

        /// <summary>
        /// Only a RegisterTerminal may process payments. Any other active terminal gives
        /// TerminalTypeMismatch.
        /// </summary>
        public void ValidateTerminalCanProcessPayments(int terminalId)
        {
            if (!(GetValidTerminal(terminalId) is RegisterTerminal))
            {
                Fail(StateValidationErrorCode.TerminalTypeMismatch);
            }
        }

        /// <summary>
        /// With checkDrawerTill false, a checked-out till is returned. ValidateTillIsOpen uses this
        /// so a checked-out till reports TillNotOpen instead of TillNotUsableAfterCheckout.
        /// </summary>
        public Till GetValidTill(int tillNumber, bool checkDrawerTill = true)
        {
            var till = _state.Tills.GetByNumber(tillNumber);
            if (till == null)
            {
                Fail(StateValidationErrorCode.TillNotFound);
            }

            if (checkDrawerTill && till.CheckedOut)
            {
                Fail(StateValidationErrorCode.TillNotUsableAfterCheckout);
            }

            return till;
        }

        public void ValidateTill(int tillNumber, bool checkDrawerTill = true)
        {
            GetValidTill(tillNumber, checkDrawerTill);
        }

        public void ValidateTillIsOpen(int tillNumber)
        {
            if (GetValidTill(tillNumber, false).CheckedOut)
            {
                Fail(StateValidationErrorCode.TillNotOpen);
            }
        }

        #endregion

        /// <summary>Amounts carry whole cents only.</summary>
        public void ValidateCurrencyAmount(decimal amount)
        {
            // Rounding to two places changes any value that has more decimals: 3.10 passes and
            // 3.105 fails. Negative amounts are allowed here.
            if (decimal.Round(amount, 2) != amount)
            {
                Fail(StateValidationErrorCode.AmountInvalid);
            }
        }
    }
}
