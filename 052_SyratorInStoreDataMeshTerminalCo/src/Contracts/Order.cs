using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// An order as sent in an in-store data snapshot.
	/// </summary>
	public class Order
	{
		public long Id { get; set; }
		public List<OrderBump> Bumps { get; set; }
		public List<OrderItem> Items { get; set; }
	}
}
