/*
 * Holds one order-level discount: its amount, name and two separate ids.
 */
namespace Chef.Common.Persistence.Historical
{
	public class OrderDiscount
	{
		public decimal Amount { get; set; }
		public int DiscountId { get; set; }
		public string Name { get; set; }
		public int OrderDiscountId { get; set; }
	}
}
