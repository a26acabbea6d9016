namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The ledger side of a till entry: paid in is receivable, paid out is payable.
	/// </summary>
	public enum PettyAccountType
	{
		Receivable,
		Payable,
	}
}
