/*
 * Records one change to a shift field: who made it, when and why, with the old and new values as
 * strings. It is excluded from XML serialization.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable, XmlSerializeIgnore]
	public class ShiftEdit
	{
		public Guid ShiftId { get; set; }
		public ShiftField Field { get; set; }
		public int EditByEmployeeId { get; set; }
		public Guid EditByUserId { get; set; }
		public DateTime EditTime { get; set; }
		public string EditReason { get; set; }
		public string OriginalValue { get; set; }
		public string NewValue { get; set; }
	}
}
