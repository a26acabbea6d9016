/*
 * Byte-backed redemption options numbered 0 to 2, then 128 to 136; bytes 3 to 127 and above 136
 * match no member.
 */
namespace Pos.Loyalty
{
    public enum RewardRedemptionOptions : byte
    {
        None        = 0,
        Required    = 1,
        Multiple    = 2,
        Undefined   = 128,
        Automatic = 129,
        AutomaticUnlessDisabled = 130,
        AutomaticUnlessEnabled = 131,
        SelectedByCustomer = 132,
        EnterValues = 133,
        UseOneClick = 134,
        SelectRewards = 135,
        GiveOneClick = 136,
    }
}
