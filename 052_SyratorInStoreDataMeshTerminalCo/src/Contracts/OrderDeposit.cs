namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A deposit on an order; the card token is sent encrypted.
	/// </summary>
	public class OrderDeposit
	{
		public byte[] CreditCardToken { get; set; }
		public int? OriginalOrderDepositId { get; set; }
	}
}
