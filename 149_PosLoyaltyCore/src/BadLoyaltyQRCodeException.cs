/*
 * A LoyaltyException subtype built from a message alone, for bad loyalty QR codes.
 */
namespace Pos.Loyalty.Core
{
    public class BadLoyaltyQRCodeException : LoyaltyException
    {
        public BadLoyaltyQRCodeException(string message) : base(message) { }
    }
}
