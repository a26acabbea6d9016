namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The merchant account a card payment went to (named as the register's account types).
	/// </summary>
	public enum OrderPaymentMerchantAccountType
	{
		Primary,
		ECommerce,
		Unknown,
	}
}
