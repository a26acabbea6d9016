/*
 * A LoyaltyException subtype taking only a message, so communication failures can be caught on
 * their own.
 */
namespace Pos.Loyalty.Core
{
    public class LoyaltyProviderCommunicationException : LoyaltyException
    {
        public LoyaltyProviderCommunicationException(string message) : base(message) { }
    }
}
