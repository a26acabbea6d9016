namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A tax on a surcharge.
	/// </summary>
	public class OrderSurchargeTax
	{
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public int TaxId { get; set; }
	}
}
