using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A discount on an order.
	/// </summary>
	public class OrderDiscount
	{
		public int? ApproverEmployeeId { get; set; }
		public Guid? CustomerId { get; set; }
		public int? ForEmployeeId { get; set; }
		public int? LoyaltyAwardId { get; set; }
	}
}
