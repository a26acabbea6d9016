/*
 * Holds Givex connection settings built from a user id, password, token and address list.
 */
using System.Collections.Generic;
using Syrator.Credit;

namespace Syrator.Payment.Givex
{
	public class GivexConnectionProperties : ConnectionProperties
	{
		public List<string> Addresses => _addresses;

		public GivexConnectionProperties(string userId, string password, string token, List<string> addresses)
		{
			// The caller's list is stored, not copied, so later changes to it show through
			// Addresses.
			this._addresses = addresses;
			Password = password;
			Token = token;
			UserId = userId;
		}
	}
}
