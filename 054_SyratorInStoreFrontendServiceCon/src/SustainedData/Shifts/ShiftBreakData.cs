/*
 * One break within a shift; EndTime is nullable, so a break can have a start without an end.
 */
using System;

namespace Syrator.InStoreFrontendService.Contracts.SustainedData.Shifts
{
	public class ShiftBreakData
	{
		public int BreakNumber { get; set; }
		public DateTimeOffset StartTime { get; set; }
		public DateTimeOffset? EndTime { get; set; }
		public int TypeId { get; set; }
		public bool Paid { get; set; }
	}
}
