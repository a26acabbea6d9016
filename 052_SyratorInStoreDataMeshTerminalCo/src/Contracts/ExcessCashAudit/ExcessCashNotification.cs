using System;

namespace Syrator.InStoreDataMesh.Contracts.ExcessCashAudit
{
	/// <summary>
	/// A prompt to skim a cash drawer that holds more cash than allowed.
	/// </summary>
	public class ExcessCashNotification
	{
		public int? EmployeeId { get; set; }
		public decimal ExcessCashAmount { get; set; }
		public DateTimeOffset PromptInitiated { get; set; }
		public int TillNumber { get; set; }
		public Guid? UserId { get; set; }
	}
}
