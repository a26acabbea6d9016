namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The share of an order promotion on one item.
	/// </summary>
	public class OrderItemPromotion
	{
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public int OrderPromotionId { get; set; }
	}
}
