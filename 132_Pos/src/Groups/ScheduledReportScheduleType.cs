/*
 * Report schedule kinds in a byte: EndOfDay is 0, SpecificTime is 1.
 */
namespace Pos.Groups {
	#region ScheduledReportScheduleType

	public enum ScheduledReportScheduleType : byte {
		EndOfDay,
		SpecificTime
	}

	#endregion
}
