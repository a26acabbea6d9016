using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// An item of an order.
	/// </summary>
	public class OrderItem
	{
		public int Id { get; set; }
		public List<OrderItemBump> Bumps { get; set; }
	}
}
