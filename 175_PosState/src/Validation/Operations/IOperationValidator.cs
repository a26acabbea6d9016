using Microsoft.Extensions.Logging;
using Pos.State.Ordering;
using System;
using System.Collections.Generic;

namespace Pos.State.Validation.Operations
{   
    /// <summary>
    /// Execute returns nothing, so a failed check cannot be reported through a return value. Each
    /// validator holds only what its factory method passed in.
    /// </summary>
    public interface IOperationValidator
    {
        void Execute();
    }

    /// <summary>
    /// Each method builds a validator for one operation from the given arguments. Running the
    /// checks is left to Execute.
    /// </summary>
    public interface IOperationValidatorFactory
    {
        /// <summary>
        /// Creates a deposit validator
        /// </summary>
        /// <param name="orderBalance">Order balance</param>
        /// <param name="tenderId">Tender id</param>
        /// <param name="tillNumber">Till number</param>
        /// <returns>Deposit validator</returns> 
        IOperationValidator CreateAddOrderDepositValidator(decimal orderBalance, int tenderId, int tillNumber);

        /// <summary>
        /// This is the only factory method that takes a logger factory, so a caller must supply one
        /// here.
        /// </summary>
        IOperationValidator CreatePreviousDaysRegisterOrderValidator(PersistedRegisterOrder persistedOrder, ILoggerFactory loggerFactory);

        /// <summary>
        /// Creates a cash drawer assignment validator
        /// </summary>
        /// <param name="employeeId">Employee id</param>
        /// <param name="tillNumber">Till number</param>
        /// <returns>Assignment validator</returns>
        IOperationValidator CreateAssignCashDrawerValidator(int employeeId, int tillNumber);

        /// <summary>
        /// Creates a validator for clocking in an employee
        /// </summary>
        /// <param name="employeeInformationProvider">Employee information</param>
        /// <returns>Validator</returns>
        IOperationValidator CreateClockInValidator(IEmployeeInformationProvider employeeInformationProvider);

        /// <summary>
        /// Creates a validator for clocking out an employee
        /// </summary>
        /// <param name="employeeInformationProvider">Employee information</param>
        /// <returns>Validator</returns>
        IOperationValidator CreateClockOutValidator(int employeeId, IEmployeeInformationProvider employeeInformationProvider, int currentTerminalId, IEnumerable<int> loggedInTerminalIds, bool isAutoClockout = false);

        /// <summary>
        /// Creates a validator for combining two orders
        /// </summary>
        /// <param name="destinationOrderId">Order to combine into</param>
        /// <param name="sourceOrderId">Order to combine</param>
        /// <returns>Validator</returns>
        IOperationValidator CreateCombineOrdersValidator(long destinationOrderId, long sourceOrderId);

        /// <summary>
        /// Creates a validator for deleting an employee's shift    
        /// </summary>
        /// <param name="employeeId">Employee id</param>
        /// <param name="shiftId">Employee shift id</param>
        /// <returns>Validator</returns>
        IOperationValidator CreateDeleteShiftValidator(Guid shiftId, int employeeId);

        /// <summary>
        /// Creates an order send validator
        /// </summary>
        /// <param name="orderId">Order id</param>
        /// <returns>Order send validator</returns>
        IOperationValidator CreateOrderSendValidator(long orderId, int employeeId);

        /// <summary>
        /// Creates a cash drawer reassignment validator
        /// </summary>
        /// <param name="cashDrawerId">Cash drawer id</param>
        /// <param name="originalEmployeeId">Original employee id</param>
        /// <param name="newEmployeeId">New employee id</param>
        /// <param name="tillNumber">Till number</param>
        /// <returns>Reassignment validator</returns>
        IOperationValidator CreateReassignCashDrawerValidator(int cashDrawerId, int originalEmployeeId, int newEmployeeId, int tillNumber);
    }
}
