using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// An order item bumped from a kitchen queue.
	/// </summary>
	public class OrderItemBump
	{
		public DateTimeOffset BumpTime { get; set; }
		public DateTimeOffset? FireTime { get; set; }
		public int KitchenQueueId { get; set; }
		public int OrderItemId { get; set; }
		public int SendNumber { get; set; }
		public DateTimeOffset? SendTime { get; set; }
	}
}
