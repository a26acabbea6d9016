namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The share of an order donation on one item.
	/// </summary>
	public class OrderItemDonation
	{
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public int OrderDonationId { get; set; }
	}
}
