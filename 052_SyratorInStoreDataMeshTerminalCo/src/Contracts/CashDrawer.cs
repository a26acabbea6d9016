namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A cash drawer as sent in an in-store data snapshot.
	/// </summary>
	public class CashDrawer
	{
		public int Id { get; set; }
		public decimal CashInDrawer { get; set; }
		public int? TillNumber { get; set; }
	}
}
