namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The gift card an order sells.
	/// </summary>
	public class GiftCard
	{
	}
}
