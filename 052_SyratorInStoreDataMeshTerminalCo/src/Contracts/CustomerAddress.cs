/*
 * Plain data holder for one address, with no behavior. Every text field may be null.
 */
namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A delivery address.
	/// </summary>
	public class CustomerAddress
	{
		public int Id { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string Company { get; set; }
		public string Country { get; set; }
		public string Notes { get; set; }
		public string PostalCode { get; set; }
		public string State { get; set; }
	}
}
