namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A named value.
	/// </summary>
	public class NameValuePair
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
