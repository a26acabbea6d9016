/*
 * Holds one discount amount on an item, with two ids.
 */
namespace Chef.Common.Persistence.Historical
{
	public class OrderItemDiscount
	{
		public decimal Amount { get; set; }
		public int Id { get; set; }
		public int OrderDiscountId { get; set; }
	}
}
