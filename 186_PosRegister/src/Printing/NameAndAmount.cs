/*
 * Pairs a name fixed at construction with an amount that callers can change afterwards.
 */
namespace Pos.Register.Printing
{
	internal class NameAndAmount
	{
		private readonly string _name;

		internal decimal Amount { get; set; }

		internal string Name => _name;

		internal NameAndAmount(string name, decimal amount)
		{
			_name = name;
			Amount = amount;
		}
	}
}
