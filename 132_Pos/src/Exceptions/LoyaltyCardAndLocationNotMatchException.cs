/*
 * PosException subtype that can be created with or without a message.
 */
namespace Pos.Exceptions
{
    public class LoyaltyCardAndLocationNotMatchException : PosException
    {
        public LoyaltyCardAndLocationNotMatchException() : base() { }
        public LoyaltyCardAndLocationNotMatchException(string message) : base(message) { }
    }
}
