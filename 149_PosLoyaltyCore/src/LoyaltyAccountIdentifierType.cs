/*
 * Kinds of identifier by which a loyalty account can be given.
 */
namespace Pos.Loyalty.Core
{
	public enum LoyaltyAccountIdentifierType
	{
		AccountNumber,
		CardData,
		EmailAddress,
		PhoneNumber,
		QRCode,
		CardNumber
	}
}
