/*
 * One employee shift at a location, with job, pay rate, declared tips, breaks and edit history.
 * EndTime, PayPeriodId and ClockOutBusinessDate are nullable, so a shift may lack an end, a pay
 * period or a clock-out date. Breaks and Edits start as empty lists.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.SustainedData.Shifts
{
	public class ShiftData
	{
		public Guid Id { get; set; }
		public DateTime BusinessDate { get; set; }
		public int EmployeeId { get; set; }
		public int Number { get; set; }
		public DateTimeOffset StartTime { get; set; }
		public DateTimeOffset? EndTime { get; set; }
		public Guid LocationId { get; set; }
		public int JobId { get; set; }
		public decimal PayRate { get; set; }
		public Guid? PayPeriodId { get; set; }
		public decimal DeclaredTips { get; set; }
		public bool IsDeleted { get; set; }
		public DateTime? ClockOutBusinessDate { get; set; }
		public DateTimeOffset ModifiedTime { get; set; }
		public List<ShiftBreakData> Breaks { get; set; } = new List<ShiftBreakData>();
		public List<ShiftEditData> Edits { get; set; } = new List<ShiftEditData>();
	}
}
