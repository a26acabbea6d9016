namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The brand of a credit card (named as the register's card types).
	/// </summary>
	public enum OrderPaymentCardType
	{
		None,
		MasterCard,
		Visa,
		AmericanExpress,
		Diners,
		Discover,
		EnRoute,
		JCB,
		Private,
		CashBenefit,
		FoodBenefit,
	}
}
