/*
 * Plain records of a worked shift and its breaks: dates and times, employee, job, pay period and
 * rate, declared tips, and a deleted flag. Each break links back to its shift through ShiftId.
 */
using System;
using System.Collections.Generic;

namespace Pos.Historical.Labor
{
    public class HistoricalShift
    {
        public DateTime BusinessDate { get; set; }
        public DateTime ClockOutBusinessDate { get; set; }
        public decimal DeclaredTips { get; set; }
        public int EmployeeId { get; set; }
        public DateTime EndTime { get; set; }
        public Guid Id { get; set; }
        public bool IsDeleted { get; set; }
        public int JobId { get; set; }
        public Guid LocationId { get; set; }
        public DateTimeOffset ModifiedTime { get; set; }
        public byte Number { get; set; }
        public Guid PayPeriodId { get; set; }
        public decimal PayRate { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Initialized to an empty list so a new shift can be enumerated, or have breaks added,
        /// without a null check.
        /// </summary>
        public List<HistoricalBreak> Breaks { get; set; } = new List<HistoricalBreak>();
    }

    public class HistoricalBreak
    {
        public DateTime EndTime { get; set; }
        public bool IsPaid { get; set; }
        public byte Number { get; set; }
        public Guid ShiftId { get; set; }
        public DateTime StartTime { get; set; }
        public int TypeId { get; set; }
    }
}
