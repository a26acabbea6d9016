using System;

namespace Syrator.InStoreDataMesh.Contracts.ExcessCashAudit
{
	/// <summary>
	/// A skim of cash from a till's drawer.
	/// </summary>
	public class SkimEvent
	{
		public TimeSpan Duration { get; set; }
		public int? EmployeeId { get; set; }
		public decimal SkimAmount { get; set; }
		public DateTimeOffset SkimTime { get; set; }
		public int TillNumber { get; set; }
		public int TillTransactionNumber { get; set; }
		public Guid? UserId { get; set; }
	}
}
