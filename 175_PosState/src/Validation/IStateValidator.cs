using Syrator;
using Pos.State.Ordering;

namespace Pos.State.Validation
{
    /// <summary>
    /// Lookup and check methods for state entities. Each one throws when validation fails, so
    /// callers that get past a call can rely on the check having passed.
    /// </summary>
    public interface IStateValidator
    {
        /// <summary>
        /// Get an employee and verify their validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <returns>The valid employee.</returns>
        Employee GetValidEmployee(int employeeId);

        /// <summary>
        /// Gets an order and verifies its validity.  If the validation fails, an exceptions is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <returns>The valid order.</returns>
        Order GetValidOrder(long orderId);

        /// <summary>
        /// Get an order deposit and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="order">The order to search for the deposit.</param>
        /// <param name="depositId">The deposit identifier.</param>
        /// <param name="errorOnDeleted">Throw an exception if the deposit has been deleted.</param>
        /// <returns>The valid deposit.</returns>
        OrderDeposit GetValidOrderDeposit(Order order, int depositId, bool errorOnDeleted = true);

        /// <summary>
        /// Get a payment detail from an order deposit and verify its validity.  If the validation fails, an
        /// exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="depositId">The deposit identifier.</param>
        /// <param name="paymentDetailId">The payment detail identifier.</param>
        /// <returns>The valid payment detail.</returns>
        PaymentDetail GetValidOrderDepositPaymentDetail(long orderId, int depositId, int paymentDetailId);

        /// <summary>
        /// Get an order item and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="orderItemId">The order item identifier.</param>
        /// <returns>The valid order item.</returns>
        OrderItem GetValidOrderItem(long orderId, int orderItemId);

        /// <summary>
        /// Get an order payment and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="paymentId">The payment identifier.</param>
        /// <param name="errorOnDeleted">Throw an exception if the payment has been deleted.</param>
        /// <returns>The valid order payment.</returns>
        IPayment GetValidOrderPayment(long orderId, int paymentId, bool errorOnDeleted = true);

        /// <summary>
        /// Get an order payment detail and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="paymentId">The payment identifier.</param>
        /// <param name="paymentDetailId">The payment detail identifier.</param>
        /// <returns>The valid payment detail.</returns>
        PaymentDetail GetValidOrderPaymentDetail(long orderId, int paymentId, int paymentDetailId);

        /// <summary>
        /// Get a party and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="partyId">The party identifier.</param>
        /// <returns>The valid party.</returns>
        Party GetValidParty(long partyId);

        /// <summary>
        /// Get a tender and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="tenderId">The tender identifier.</param>
        /// <returns>The valid tender.</returns>
        Tender GetValidTender(int tenderId);

        /// <summary>
        /// Get a till and verify its validity.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="tillNumber">The till number.</param>
        /// <param name="checkDrawerTill">Check if the till is drawer till.</param>
        /// <returns>The valid till.</returns>
        Till GetValidTill(int tillNumber, bool checkDrawerTill = true);

        /// <summary>
        /// Does the employee have a type level security right.  Note: This method only checks the current 
        /// job id of the employee.  
        /// NOTE:
        ///     Employee Proctoring exists to help beginning users NOT break anything. Security testing is not part
        ///     of Employee Proctoring and therefore no security tests are performed for a proctored
        ///     employee when the proctor does something that is allowed by the Security Right. For
        ///     example, a proctor might void an item that isn't allowed by the employee's security
        ///     rights. This wouldn't be allowed in real life but is in Proctoring mode.
        /// </summary>
        /// <param name="employeeId">Does this employee.</param>
        /// <param name="type">Have this type.</param>
        /// <returns>If they have the type.</returns>
        bool EmployeeCurrentJobHasSecurityLevelType(int employeeId, SecurityLevelType type);

        /// <summary>
        /// Does the employee have a type level security right.
        /// NOTE: Proctoring: "Employee Proctoring exists to help beginning users NOT break anything.
        /// Security testing is not part of Employee Proctoring and therefore no security tests are performed
        /// for a proctored employee when the proctor does something that is allowed by the Security Right.
        /// For example, a proctor might void an item that isn't allowed by the employee's security rights.
        /// This wouldn't be allowed in real life but is in Proctoring mode."  
        /// </summary>
        /// <param name="employeeId">Does this employee.</param>
        /// <param name="jobId">with this job.</param>
        /// <param name="type">Have this type.</param>
        /// <returns>If they have the type.</returns>
        bool EmployeeHasSecurityLevelType(int employeeId, int jobId, SecurityLevelType type);

        /// <summary>
        /// Validate that the currency amount is valid.  Currently this means that the amount is NOT null or
        /// the string 'NaN'.
        /// </summary>
        /// <param name="amount">The currency amount.</param>
        void ValidateCurrencyAmount(decimal amount);

        /// <summary>
        /// Validate the employee exists, is valid, and clocked in.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        void ValidateEmployee(int employeeId);

        /// <summary>
        /// Validate the employee is able to modify the order.  If validation fails an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="orderId">The order identifier.</param>
        void ValidateEmployeeCanModifyOrder(int employeeId, long orderId);

        /// <summary>
        /// Validate the employee is able to modify the order.  If validation fails an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="order">The order.</param>
        void ValidateEmployeeCanModifyOrder(int employeeId, Order order);

        /// <summary>
        /// Validate an employee and terminal can process an payments.  If validation fails an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="terminalId">The terminal identifier.</param>
        /// <param name="orderId">The order identifier.</param>
        void ValidateEmployeeCanProcessPayments(int employeeId, int terminalId, long orderId);

        /// <summary>
        /// Validate the employee is clocked in and assert a break is not in progress.  If the validation fails, 
        /// an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="checkBreak">Check if the employee break is in progress.</param>
        void ValidateEmployeeClockedIn(int employeeId, bool checkBreak = true);

        /// <summary>
        /// Validates an employee has a particular security right.
        /// NOTE: Proctoring: "Employee Proctoring exists to help beginning users NOT break anything.
        /// Security testing is not part of Employee Proctoring and therefore no security tests are performed
        /// for a proctored employee when the proctor does something that is allowed by the Security Right.
        /// For example, a proctor might void an item that isn't allowed by the employee's security rights.
        /// This wouldn't be allowed in real life but is in Proctoring mode."  
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="right">The right to verify.</param>
        void ValidateEmployeeHasRight(int employeeId, SecurityLevelType right);

        /// <summary>
        /// Validates an employee has a particular security right with a particular job.
        /// NOTE: Proctoring: "Employee Proctoring exists to help beginning users NOT break anything.
        /// Security testing is not part of Employee Proctoring and therefore no security tests are performed
        /// for a proctored employee when the proctor does something that is allowed by the Security Right.
        /// For example, a proctor might void an item that isn't allowed by the employee's security rights.
        /// This wouldn't be allowed in real life but is in Proctoring mode."  
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="right">The right to verify.</param>
        void ValidateEmployeeHasRight(int employeeId, int jobId, SecurityLevelType right);

        /// <summary>
        /// Validate the employee is not currently training.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        void ValidateEmployeeNotTraining(int employeeId);

        /// <summary>
        /// Validate the employee will be able to process payments for the till and terminal.  This,
        /// for example, will allow a runnner to process a payment for a different till but with
        /// the register/early tablet as a payment device.  If validation fails an exception is thrown.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="terminalId">The terminal identifier.</param>
        /// <param name="tillNumber">The till number.</param>
        void ValidateEmployeeTill(int employeeId, int terminalId, int tillNumber);

        /// <summary>
        /// Validate an order.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        void ValidateOrder(long orderId);

        /// <summary>
        /// Validate an order deposit.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="depositId">The deposit identifier.</param>
        /// <param name="errorOnDeleted">Will the validation fail if the deposit has been deleted.</param>
        void ValidateOrderDeposit(long orderId, int depositId, bool errorOnDeleted);

        /// <summary>
        /// Validate an order deposit.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="depositId">The deposit identifier.</param>
        /// <param name="errorOnDeleted">Will the validation fail if the deposit has been deleted.</param>
        void ValidateOrderDeposit(Order order, int depositId, bool errorOnDeleted);

        /// <summary>
        /// Validate an order is open.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        void ValidateOrderIsOpen(long orderId);

        /// <summary>
        /// Validate an order is open.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="order">The order being validated.</param>
        void ValidateOrderIsOpen(Order order);

        /// <summary>
        /// Validate an order item.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="orderItemId">The order item identifier.</param>
        void ValidateOrderItem(long orderId, int orderItemId);

        /// <summary>
        /// Validate an order payment.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="paymentId">The payment identifier.</param>
        /// <param name="errorOnDeleted">Will the validation fail if the payment has been deleted.</param>
        void ValidateOrderPayment(long orderId, int paymentId, bool errorOnDeleted);

        /// <summary>
        /// Validate a potential payment adjustment.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="oldPaymentAmount">The old payment amount that will be removed.</param>
        /// <param name="newPaymentAmount">The new payment amount.</param>
        /// <param name="tenderId">The tender identifier (currently not used).</param>
        void ValidateOrderPaymentAdjustmentAmount(long orderId, decimal oldPaymentAmount,
                                                  decimal newPaymentAmount, int tenderId);

        /// <summary>
        /// Validate a potential payment.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="paymentAmount">The payment amount.</param>
        /// <param name="tenderId">The tender identifier (currently not used).</param>
        void ValidateOrderPaymentAmount(long orderId, decimal paymentAmount, int tenderId);

        /// <summary>
        /// Validate an order is associated with a till.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="tillNumber">The till number.</param>
        void ValidateOrderTill(long orderId, int tillNumber);

        /// <summary>
        /// Validate the potential tip amount.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="orderId">The order identifier.</param>
        /// <param name="tipAmount">The tips for the order.</param>
        void ValidateOrderTip(long orderId, decimal tipAmount);

        /// <summary>
        /// Validate a party.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="partyId">The party identifier.</param>
        void ValidateParty(long partyId);

        /// <summary>
        /// Validate a tender.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="tenderId">The tender identifier.</param>
        void ValidateTender(int tenderId);

        /// <summary>
        /// Validate a tender allows a tip to be attached.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="tenderId">The tender identifier.</param>
        void ValidateTenderAllowsTips(int tenderId);

        /// <summary>
        /// Validate a terminal.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="terminalId">The terminal identifier.</param>
        void ValidateTerminal(int terminalId);

        /// <summary>
        /// Validate a terminal can process modifiy orders.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="terminalId">The terminal identifier.</param>
        void ValidateTerminalCanModifyOrders(int terminalId);

        /// <summary>
        /// Validate a terminal can process modifiy payments.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="terminalId">The terminal identifier.</param>
        void ValidateTerminalCanProcessPayments(int terminalId);

        /// <summary>
        /// Validate a till.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="tillNumber">The till number.</param>
        /// <param name="checkDrawerTill">Check if till is drawer till.</param>
        void ValidateTill(int tillNumber, bool checkDrawerTill = true);

        /// <summary>
        /// Validate a till is open.  If the validation fails, an exception is thrown.
        /// </summary>
        /// <param name="tillNumber">The till number.</param>
        void ValidateTillIsOpen(int tillNumber);
    }
}
