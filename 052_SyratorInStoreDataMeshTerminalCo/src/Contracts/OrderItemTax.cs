namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A tax on one item.
	/// </summary>
	public class OrderItemTax
	{
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public bool IsInclusive { get; set; }
		public int TaxId { get; set; }
	}
}
