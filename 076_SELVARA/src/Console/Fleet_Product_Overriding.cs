namespace SELVARA.Console
{
	using System;

	/// <summary>
	/// Field positions 0 to 4. With no Max member, the count is BankCode + 1.
	/// </summary>
	public enum Fleet_Product_Overriding : int
	{
		BankName=0,
		OrigPOSCode=1,
		DestPOSCode=2,
		StoreNumber=3,	//not in nettandem currently.. but fipayII format specifies field
		BankCode=4,
	}
}
