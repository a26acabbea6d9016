/*
 * Holds one expiration entry: the date kept as a string and the quantity expiring.
 */
namespace Pos.Loyalty.Paytronix
{
	public class ExpirationDateQuantity
	{
		public string Date
		{
			get;
			set;
		}

		public decimal Quantity
		{
			get;
			set;
		}

		public ExpirationDateQuantity(string date, decimal quantity)
		{
			Date = date;
			Quantity = quantity;
		}
	}
}
