using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The void of an item.
	/// </summary>
	public class OrderItemVoid
	{
		public int? ApproverEmployeeId { get; set; }
		public DateTimeOffset VoidTime { get; set; }
	}
}
