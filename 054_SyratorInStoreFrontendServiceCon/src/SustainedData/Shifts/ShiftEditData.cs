/*
 * Records one change to a shift field: who made it, as an employee or optional user id, when, the
 * old and new values, and why.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.SustainedData.Shifts
{
	public class ShiftEditData
	{
		public int EditedByEmployeeId { get; set; }
		public Guid? EditedByUserId { get; set; }
		public DateTimeOffset EditTime { get; set; }
		public string Field { get; set; }
		public string NewValue { get; set; }
		public string OriginalValue { get; set; }
		public string Reason { get; set; }
	}
}
