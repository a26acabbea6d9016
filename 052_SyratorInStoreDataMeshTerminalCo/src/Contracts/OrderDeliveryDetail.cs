namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// Where a delivery order goes.
	/// </summary>
	public class OrderDeliveryDetail
	{
		public GeoCoordinate GeoCoordinate { get; set; }
	}
}
