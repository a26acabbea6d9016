/*
 * Carries the details of a cash skim from a till: transaction number, business date, employee,
 * till, amount, event time and approving manager id. Only the event time passes through a guard;
 * the other values are stored as given, including zero. Setters are private, so values cannot
 * change after construction.
 */
using System;

namespace Pos.State.Processing
{
    public class SkimCashEventArgs : EventArgs
    {
        public int TransactionNumber { get; private set; }

        public DateTime BusinessDate { get; private set; }

        public int EmployeeID { get; private set; }

        public DateTime EventTime { get; private set; }

        public int TillNumber { get; private set; }

        public decimal Amount { get; private set; }

        public int ManagerId { get; private set; }

        public SkimCashEventArgs(int transactionNumber, DateTime businessDate, int employeeID, int tillNumber, decimal amount, DateTime eventTime, int managerId)
        {
            TransactionNumber = transactionNumber;
            BusinessDate = businessDate;
            EmployeeID = employeeID;
            EventTime = Utilities.Guard.ArgumentNotNull(eventTime, nameof(eventTime));
            TillNumber = tillNumber;
            Amount = amount;
            ManagerId = managerId;
        }
    }
}
