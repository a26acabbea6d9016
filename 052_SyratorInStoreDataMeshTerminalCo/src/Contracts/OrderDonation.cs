namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A donation on an order.
	/// </summary>
	public class OrderDonation
	{
		public int? ApproverEmployeeId { get; set; }
	}
}
