/*
 * Holds one row of an account search result: the card number as printed, its masked form for
 * display, and the first and last names. All values are set only by the constructor, and
 * AccountLookupWindow builds one of these per result row and returns the chosen one.
 */
namespace Pos.Loyalty.Paytronix
{
	/// <summary>
	/// One account row in AccountLookupWindow.
	/// </summary>
	public class AccountBinder
	{
		public AccountBinder(string printedCardNumber, string maskedCardNumber, string firstName, string lastName)
		{
			PrintedCardNumber = printedCardNumber;
			MaskedCardNumber = maskedCardNumber;
			FirstName = firstName;
			LastName = lastName;
		}

		public string PrintedCardNumber { get; private set; }

		public string MaskedCardNumber { get; private set; }

		public string FirstName { get; private set; }

		public string LastName { get; private set; }
	}
}
