/*
 * Describes one modifier on an item: its price, text, item and group ids, parent id and an
 * exception flag.
 */
namespace Chef.Common.Persistence.Historical
{
	public class OrderItemModifier
	{
		public bool IsExceptionModifier { get; set; }
		public int ModifierCodeId { get; set; }
		public int ModifierGroupId { get; set; }
		public int ParentId { get; set; }
		public int Id { get; set; }
		public int ItemId { get; set; }
		public string Description { get; set; }
		public decimal Price { get; set; }
	}
}
