using System.Collections.Generic;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A modifier of an item, with its own modifiers.
	/// </summary>
	public class OrderItemModifier
	{
		public List<OrderItemModifier> Modifiers { get; set; }
		public int ParentItemId { get; set; }
		public List<OrderItemPromotion> Promotions { get; set; }
		public List<OrderItemTax> Taxes { get; set; }
	}
}
