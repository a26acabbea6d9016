/*
 * Defines the two ways a customer can be looked up.
 */
namespace Pos.ExternalPayments.LevelUp
{
    public class LevelUpEnums
    {
        public enum CustomerLookupMode
        {
            CardNumber = 0,
            PhoneNumber = 1
        }
    }
}
