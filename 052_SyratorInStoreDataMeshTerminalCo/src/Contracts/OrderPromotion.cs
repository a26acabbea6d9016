using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A promotion on an order.
	/// </summary>
	public class OrderPromotion
	{
		public int? ApproverEmployeeId { get; set; }
		public Guid? CustomerId { get; set; }
		public int? EmployeeId { get; set; }
	}
}
