/*
 * PosException subtype that can be created with or without a message.
 */
namespace Pos.Exceptions
{
    public class LoyaltyPlanAndLocationNotMatchException : PosException
    {
        public LoyaltyPlanAndLocationNotMatchException() : base() { }
        public LoyaltyPlanAndLocationNotMatchException(string message) : base(message) { }
    }
}
