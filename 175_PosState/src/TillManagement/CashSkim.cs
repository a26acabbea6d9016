/*
 * Records one amount of cash taken out of a till, with who took it, which till it came from, which
 * manager was involved and when it happened. The same six fields are written and read through the
 * ISerialize reader and writer, one after another in a fixed order.
 */
using System;
using Syrator.Foundation;

namespace Pos.State
{
    /// <summary>
    /// Cash a manager took out of a till during the day.
    /// </summary>
    public class CashSkim : ISerialize
    {
        /// <summary>
        /// Leaves every property at its default value until the setters or Read fill them in.
        /// </summary>
        public CashSkim()
        {
        }

        public CashSkim(int id, DateTime transactionTime, int employeeId, int tillNumber, decimal amount, int managerId)
        {
            Id = id;
            TransactionTime = transactionTime;
            EmployeeID = employeeId;
            TillNumber = tillNumber;
            Amount = amount;
            ManagerId = managerId;
        }

        public int Id { get; set; }

        public DateTime TransactionTime { get; set; }

        public int EmployeeID { get; set; }

        public int TillNumber { get; set; }

        public decimal Amount { get; set; }

        public int ManagerId { get; set; }

        /// <summary>
        /// Reads the fields in exactly the order Write writes them. If either method's order
        /// changes, the other will misread data written by it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            TransactionTime = reader.ReadDateTime();
            EmployeeID = reader.ReadInt32();
            TillNumber = reader.ReadInt32();
            Amount = reader.ReadDecimal();
            ManagerId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteDateTime(TransactionTime);
            writer.WriteInt32(EmployeeID);
            writer.WriteInt32(TillNumber);
            writer.WriteDecimal(Amount);
            writer.WriteInt32(ManagerId);
        }
    }
}
