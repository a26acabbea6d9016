/*
 * Builds a display name from the first and last names, falling back to the username when both are
 * null or empty.
 */
namespace Pos.Global.Security
{
	public class UserHelper
	{
		internal static string GetDisplayName(string username, string firstName, string lastName)
		{
			if (string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(lastName))
			{
				return username;
			}
			if (string.IsNullOrEmpty(firstName))
			{
				return lastName;
			}
			if (string.IsNullOrEmpty(lastName))
			{
				return firstName;
			}
			return firstName + " " + lastName;
		}
	}
}
