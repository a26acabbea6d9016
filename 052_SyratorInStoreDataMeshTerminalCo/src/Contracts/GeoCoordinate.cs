namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A point on the map.
	/// </summary>
	public class GeoCoordinate
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}
