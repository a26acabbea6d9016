/*
 * Holds an amount with a count; the amount constructor starts the count at one.
 */
namespace Pos.Register.Printing
{
	internal class CountAndAmount
	{
		public decimal Amount { get; set; }

		public int Count { get; set; }

		public CountAndAmount()
		{
		}

		public CountAndAmount(decimal amount)
		{
			Amount = amount;
			Count = 1;
		}
	}
}
