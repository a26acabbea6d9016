using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A kitchen order of an order bumped from a kitchen queue.
	/// </summary>
	public class OrderBump
	{
		public DateTimeOffset BumpTime { get; set; }
		public int KitchenQueueId { get; set; }
		public int SendNumber { get; set; }
		public DateTimeOffset SendTime { get; set; }
	}
}
