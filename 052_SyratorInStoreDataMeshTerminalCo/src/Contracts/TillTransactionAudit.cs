using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A paid-in or paid-out entry of a till.
	/// </summary>
	public class TillTransactionAudit
	{
		public int Number { get; set; }
		public decimal Amount { get; set; }
		public string Description { get; set; }
		public int EmployeeId { get; set; }
		public int PettyAccountId { get; set; }
		public PettyAccountType PettyAccountType { get; set; }
		public DateTimeOffset TransactionTime { get; set; }
	}
}
