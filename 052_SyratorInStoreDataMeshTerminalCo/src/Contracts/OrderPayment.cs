namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A payment of an order; the expiration date is sent encrypted.
	/// </summary>
	public class OrderPayment
	{
		public string CardHolderName { get; set; }
		public string CardNumber { get; set; }
		public OrderPaymentCardType? CardType { get; set; }
		public string CheckNumber { get; set; }
		public byte[] ExpirationDate { get; set; }
		public int? HouseAccountId { get; set; }
		public OrderPaymentMerchantAccountType? MerchantAccountType { get; set; }
		public bool? WasCardPresent { get; set; }
	}
}
