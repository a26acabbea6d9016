namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The share of an order discount on one item.
	/// </summary>
	public class OrderItemDiscount
	{
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public int OrderDiscountId { get; set; }
	}
}
