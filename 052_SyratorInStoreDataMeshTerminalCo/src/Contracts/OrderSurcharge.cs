namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A surcharge on an order.
	/// </summary>
	public class OrderSurcharge
	{
		public int? ApproverEmployeeId { get; set; }
		public int? EmployeeId { get; set; }
	}
}
