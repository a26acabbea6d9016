using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// When a future order is picked up, or was cancelled.
	/// </summary>
	public class FutureOrderDetail
	{
		public DateTimeOffset? CancelledTime { get; set; }
		public DateTimeOffset PickupTime { get; set; }
	}
}
