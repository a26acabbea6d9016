/*
 * Describes one line item with its price, flags for deletion and voiding, a note and optional
 * composite links. Modifiers and Discounts start as empty lists, so they are non-null unless set
 * to null.
 */
using System.Collections.Generic;

namespace Chef.Common.Persistence.Historical
{
	public class OrderItem
	{
		public int Id { get; set; }
		public int ItemId { get; set; }
		public string Description { get; set; }
		public int DestinationId { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsVoided { get; set; }
		public decimal Price { get; set; }
		public int? CompositeComponentId {get;set;}
		public int? CompositeOrderItemId {get;set;}
		public string Note { get; set; }
		public IList<OrderItemModifier> Modifiers { get; set; } = new List<OrderItemModifier>();
		public IList<OrderItemDiscount> Discounts { get; set; } = new List<OrderItemDiscount>();
	}
}
