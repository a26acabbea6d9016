/*
 * Data contract for a guest party, with its contact details, timestamps, employees, lane and
 * table. It has no behavior.
 */
using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A guest party.
	/// </summary>
	public class Party
	{
		public long Id { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Size is a decimal, not an integer.
		/// </summary>
		public decimal Size { get; set; }
		public string ContactMethod { get; set; }
		public string ContactData { get; set; }
		public string Notes { get; set; }
		public DateTimeOffset CreatedTime { get; set; }
		public DateTimeOffset? ArrivalTime { get; set; }
		public DateTimeOffset? ContactedTime { get; set; }
		public DateTimeOffset? SeatedTime { get; set; }
		public DateTimeOffset? DepartureTime { get; set; }
		public int OwnerEmployeeId { get; set; }
		public int? FromEmployeeId { get; set; }
		public int? ToEmployeeId { get; set; }
		public int LaneId { get; set; }
		public int LaneNumber { get; set; }
		public int? TableId { get; set; }
		/// <summary>
		/// The minute fields are shorts, so they hold at most 32767.
		/// </summary>
		public short MinutesEstimated { get; set; }
		public short MinutesQuoted { get; set; }
		public short OriginalMinutesQuoted { get; set; }
	}
}
